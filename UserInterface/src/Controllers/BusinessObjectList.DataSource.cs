using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>The register's list behind its grid, asked by dialogs to show its rows anew.</summary>
	internal partial class BusinessObjectList : IBusinessObjectDataSource
	{
		/// <summary>Tells the grid to read every row again.</summary>
		public void ResetItems()
		{
			ResetBindings();
		}
	}
}
