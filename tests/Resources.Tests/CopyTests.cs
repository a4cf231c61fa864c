using System;
using System.Collections;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using Xunit;

namespace TalvoNix.Tests
{
	public class CopyTests
	{
		[Fact]
		public void ResourceCopiedByADropIntoAnotherJobKeepsItsCostsInBothJobs()
		{
			Job source = ResourceFixture.CreateJob();
			Job destination = ResourceFixture.CreateJob();
			Resource labour = (Resource)BusinessObjectFactory.RequestWork(new[] { source }, ResourceFactory.GetFactory(), "CreateResource", true, source, "CARP", LaborResource.ResourceTypeID);
			BusinessObjectFactory.RequestWork(new[] { source }, typeof(ResourceRecordDialogController), "SetResourceCosts", true, new ArrayList { labour }, new ArrayList { 1 }, ResourceFixture.kLaborBase, 33.0);

			DragDropData drop = new DragDropData
			{
				Job = destination,
				ParentBusinessObjects = new ArrayList(),
				BusinessObjects = new ArrayList { labour },
				InsertAction = BusinessObjectFactory.InsertActionFlags.Copy,
			};
			ArrayList copies = (ArrayList)BusinessObjectFactory.RequestWork(new[] { destination }, ResourceFactory.GetFactory(), "ProcessDragDrop", true, drop);

			Resource copy = Assert.IsType<LaborResource>(Assert.Single(copies));
			Assert.Same(destination, copy.JobAttachedTo);
			Assert.Equal("CARP", copy.Code);
			Assert.Equal(33.0, copy.GetUnitCost(1, ResourceFixture.kTotal).StoredValue);
			Assert.False(labour.IsDeleted);
			Assert.Equal(33.0, labour.GetUnitCost(1, ResourceFixture.kTotal).StoredValue);
		}
	}
}
