using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.UserInterface;
using Xunit;

namespace TalvoNix.Tests
{
	public class RegisterTests
	{
		[Fact]
		public void ResourceCostRegisterShowsAColumnPerCostCategoryAndTheJobsCosts()
		{
			Job job = ResourceFixture.CreateJob();
			Resource labour = (Resource)BusinessObjectFactory.RequestWork(new[] { job }, ResourceFactory.GetFactory(), "CreateResource", true, job, "CARP", LaborResource.ResourceTypeID);

			using (ResourceCostRegisterDialog register = (ResourceCostRegisterDialog)DialogManager.CreateRegisterDialog(job, ResourceCostFactory.GetFactory(), ResourceCostFactory.GetFactory().GetRegisterDialogType()))
			{
				register.Show();
				Application.DoEvents();

				GridViewEx view = register.gridResourceCosts.PrimaryView;
				Assert.NotNull(view.Columns.ColumnByFieldName("_UnitCost@" + ResourceFixture.kLaborBase));
				Assert.NotNull(view.Columns.ColumnByFieldName("_UnitCost@" + ResourceFixture.kMaterials));
				Assert.Equal(labour.Costs.Length, view.RowCount);
			}
		}
	}
}
