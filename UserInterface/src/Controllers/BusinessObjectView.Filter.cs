using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// A register's objects can be filtered by the dialog that shows them: the grid asks the
	/// FilterFit handlers for each row, and ResetItems has the rows read (and asked) anew.
	/// </summary>
	public partial class BusinessObjectView : IFilterFitSource, IBusinessObjectDataSource
	{
		/// <summary>Asked for each row's object whether the grid shows it.</summary>
		public event FilterFitEventHandler FilterFit;

		public bool HasFilterFitHandlers
		{
			get { return FilterFit != null; }
		}

		public void OnFilterFit(object sender, FilterFitEventArgs e)
		{
			FilterFit?.Invoke(sender, e);
		}

		/// <summary>Tells the grid to read every row again.</summary>
		public void ResetItems()
		{
			ResetBindings();
		}
	}
}
