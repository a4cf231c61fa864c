namespace TalvoNix.UserInterface
{
	public partial class HDBaseForm
	{
		private GridViewEx mGridView;

		/// <summary>True once the window was made a register to pick objects from (ActivateSelectionMode).</summary>
		public bool IsSelectionModeActive { get; private set; }

		/// <summary>The grid view the window's commands and selection work on (the shown tab's).</summary>
		public GridViewEx GridView
		{
			get { return mGridView; }
		}

		/// <summary>Makes the view the one the window works on; in selection mode its hidden filter is applied anew.</summary>
		public void SetGridView(GridViewEx gridView)
		{
			mGridView = gridView;
			if (IsSelectionModeActive)
			{
				SetSelectionHiddenFilter();
			}
		}
	}
}
