namespace TalvoNix.UserInterface
{
	public partial class SavedViewManager
	{
		/// <summary>True once a saved view was loaded into the grid.</summary>
		public bool IsSavedViewLoaded { get; private set; }
	}
}
