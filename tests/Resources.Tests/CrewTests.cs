using System;
using System.Collections;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.UserInterface;
using Xunit;

namespace TalvoNix.Tests
{
	public class CrewTests
	{
		[Fact]
		public void CrewUnitCostIsTheSumOfItsMembersQuantityTimesUnitCost()
		{
			Job job = ResourceFixture.CreateJob();
			Job[] jobs = { job };
			Resource carpenter = (Resource)BusinessObjectFactory.RequestWork(jobs, ResourceFactory.GetFactory(), "CreateResource", true, job, "CARP", LaborResource.ResourceTypeID);
			Resource labourer = (Resource)BusinessObjectFactory.RequestWork(jobs, ResourceFactory.GetFactory(), "CreateResource", true, job, "LAB", LaborResource.ResourceTypeID);
			BusinessObjectFactory.RequestWork(jobs, typeof(ResourceRecordDialogController), "SetResourceCosts", true, new ArrayList { carpenter }, new ArrayList { 1 }, ResourceFixture.kLaborBase, 40.0);
			BusinessObjectFactory.RequestWork(jobs, typeof(ResourceRecordDialogController), "SetResourceCosts", true, new ArrayList { labourer }, new ArrayList { 1 }, ResourceFixture.kLaborBase, 25.0);

			ResourceAssembly crew = (ResourceAssembly)BusinessObjectFactory.RequestWork(jobs, ResourceAssemblyFactory.GetFactory(), "CreateResourceAssembly", true, job, "CREW1");
			ResourceAssemblyMember carpenters = (ResourceAssemblyMember)BusinessObjectFactory.RequestWork(jobs, ResourceAssemblyMemberFactory.GetFactory(), "CreateResourceAssemblyMember", true, job, carpenter.UID, crew);
			ResourceAssemblyMember labourers = (ResourceAssemblyMember)BusinessObjectFactory.RequestWork(jobs, ResourceAssemblyMemberFactory.GetFactory(), "CreateResourceAssemblyMember", true, job, labourer.UID, crew);
			BusinessObjectRequestManager.RequestWorkOnProperty(jobs, carpenters, "Quantity", new Quantity(carpenters, 2.0));
			BusinessObjectRequestManager.RequestWorkOnProperty(jobs, labourers, "Quantity", new Quantity(labourers, 1.0));

			Assert.Equal(2, crew.Members.Count);
			Assert.Equal(105.0, crew.UnitCost.StoredValue);
		}

		[Fact]
		public void CrewDialogOpenedOnTwoCrews_NewShowsTheNewCrewsCostSummaryAndMembers()
		{
			Job job = ResourceFixture.CreateJob();
			Job[] jobs = { job };
			ResourceAssembly one = (ResourceAssembly)BusinessObjectFactory.RequestWork(jobs, ResourceAssemblyFactory.GetFactory(), "CreateResourceAssembly", true, job, "CREW1");
			ResourceAssembly two = (ResourceAssembly)BusinessObjectFactory.RequestWork(jobs, ResourceAssemblyFactory.GetFactory(), "CreateResourceAssembly", true, job, "CREW2");
			ResourceAssemblyDialog dialog = (ResourceAssemblyDialog)DialogManager.CreateRecordDialog(job, new ArrayList { one, two }, null);
			dialog.Show();
			Application.DoEvents();
			Assert.False(dialog.grid.Enabled);

			dialog.btnNew.PerformClick();
			Application.DoEvents();
			Assert.NotEqual(0, dialog.treeCosts.Nodes.Count);
			Assert.True(dialog.grid.Enabled);
			dialog.btnCancel.PerformClick();
		}
	}
}
