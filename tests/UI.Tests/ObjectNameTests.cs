using System.Collections;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.MainInterface;
using TalvoNix.ResourceServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.UserInterface;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>Objects are shown by their names (code, description), not by their type, where Estimate.exe lists them.</summary>
	public class ObjectNameTests
	{
		[Fact]
		public void GridCellsLookUpsAndRecordsMenu_ShowTheObjectsNames()
		{
			UIFixture.Initialize();
			using (MainForm main = new MainForm(null))
			{
				main.OpenJob("UIObjectNames");
				Job job = main.Job;
				Resource carpenter = (Resource)BusinessObjectFactory.RequestWork(new[] { job }, ResourceFactory.GetFactory(), "CreateResource", true, job, "CARP", LaborResource.ResourceTypeID);
				BusinessObjectFactory.RequestWork(new[] { job }, LaborBurdenClassFactory.GetFactory(), "CreateLaborBurdenClass", true, job, "LB1", "Burden", 1.0, "");

				// The Resources register's cost-curve cell shows the curve's description.
				using (ResourceRegisterDialog register = ResourceCommandTests.OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
				{
					GridViewEx view = register.resourceRegisterControl.gridAll.PrimaryView;
					Assert.Equal(carpenter.CostCurve.Description, view.GetRowCellDisplayText(view.GetVisibleRowHandle(0), view.Columns.ColumnByFieldName("CostCurveUID")));
				}

				// Resource Costs: the resource cell and the resource look-up show the resource's code.
				using (ResourceCostRegisterDialog register = ResourceCommandTests.OpenRegister<ResourceCostRegisterDialog>(job, ResourceCostFactory.GetFactory()))
				{
					GridViewEx view = register.gridResourceCosts.PrimaryView;
					GridColumn resourceColumn = view.Columns.ColumnByFieldName("ResourceUID");
					Assert.Equal("CARP", view.GetRowCellDisplayText(view.GetVisibleRowHandle(0), resourceColumn));
					IList items = (IList)((RepositoryItemLookUpEdit)resourceColumn.ColumnEdit).DataSource;
					Assert.Equal(new[] { "CARP" }, items.Cast<BusinessObjectLookUpController.LookUpItem>().Select(item => item.Text).ToArray());
				}

				// The Records menu lists the burden class by its code.
				ToolStripMenuItem records = (ToolStripMenuItem)main.MainMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "Re&cords");
				ToolStripMenuItem burdenClasses = (ToolStripMenuItem)records.DropDownItems["mnuRecord" + LaborBurdenClassFactory.GetFactory().TableName];
				main.Show();
				records.ShowDropDown();
				burdenClasses.ShowDropDown();
				Assert.Equal(new[] { "New...", "LB1" }, burdenClasses.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text).ToArray());
				burdenClasses.HideDropDown();
				records.HideDropDown();
				job.Close();
			}
		}
	}
}
