using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;

namespace TalvoNix.CostItemServices.GUI
{
	/// <summary>
	/// The register of a job's WBS views (WbsFactory names it as its register). The views are
	/// listed in code order, the order in which they are numbered as views.
	/// </summary>
	public class WbsViewRegisterDialog : StandardRegisterDialog
	{
		public override void Init(Job job, BusinessObjectFactory factory)
		{
			base.Init(job, factory);

			GridColumn codeColumn = gridControl.PrimaryView.Columns["Code"];

			if (codeColumn != null)
			{
				codeColumn.SortOrder = ColumnSortOrder.Ascending;
			}
		}
	}
}
