namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layouts (saved views) of a grid; tells its listeners when a view was loaded into the grid.
	/// </summary>
	public partial class SavedViewManager
	{
		public delegate void SavedViewLoadedHandler(GridControlEx grid);

		private readonly GridControlEx mGrid;

		public event SavedViewLoadedHandler SavedViewLoaded;

		public SavedViewManager(GridControlEx grid)
		{
			mGrid = grid;
		}

		/// <summary>Tells the listeners that the grid shows a (re)loaded view.</summary>
		public void OnSavedViewLoaded()
		{
			IsSavedViewLoaded = true;
			SavedViewLoaded?.Invoke(mGrid);
			mGrid.OnViewLoaded();
		}
	}
}
