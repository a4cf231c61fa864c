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

		[Fact]
		public void LibraryContactIsItsOwnLikeInstanceInTheLibraryJob()
		{
			ResourceFixture.Initialize();
			Job library = MainInterface.Startup.OpenLibraryJob();
			Contact contact = (Contact)BusinessObjectFactory.RequestWork(new[] { library }, ContactFactory.GetFactory(), "CreateDefaultBusinessObject", true, library);

			BusinessObject like = (BusinessObject)BusinessObjectFactory.RequestWork(new[] { library }, contact, "GetLikeInstance", true, library, null);

			Assert.Same(contact, like);
		}

		[Fact]
		public void WorkersCompOverrideCopiedIntoAJobWithOtherAreasKeepsEachAreasRate()
		{
			Job source = ResourceFixture.CreateJob();
			Job destination = ResourceFixture.CreateJob();
			BusinessObjectFactory.RequestWork(new[] { source }, GeographicAreaFactory.GetFactory(), "CreateGeographicArea", true, source, "North");
			BusinessObjectFactory.RequestWork(new[] { source }, GeographicAreaFactory.GetFactory(), "CreateGeographicArea", true, source, "South");
			BusinessObjectFactory.RequestWork(new[] { destination }, GeographicAreaFactory.GetFactory(), "CreateGeographicArea", true, destination, "Middle");
			BusinessObjectFactory.RequestWork(new[] { destination }, GeographicAreaFactory.GetFactory(), "CreateGeographicArea", true, destination, "South");
			WorkersCompOverride roofers = (WorkersCompOverride)BusinessObjectFactory.RequestWork(new[] { source }, WorkersCompOverrideFactory.GetFactory(), "CreateWorkersCompOverride", true, source, "Roofers");
			// The source job's areas sort as North, South.
			BusinessObjectFactory.RequestWork(new[] { source }, roofers, "SetRate", true, 0, 1.5);
			BusinessObjectFactory.RequestWork(new[] { source }, roofers, "SetRate", true, 1, 2.5);

			DragDropData drop = new DragDropData
			{
				Job = destination,
				ParentBusinessObjects = new ArrayList(),
				BusinessObjects = new ArrayList { roofers },
				InsertAction = BusinessObjectFactory.InsertActionFlags.Copy,
			};
			ArrayList copies = (ArrayList)BusinessObjectFactory.RequestWork(new[] { destination }, WorkersCompOverrideFactory.GetFactory(), "ProcessDragDrop", true, drop);

			WorkersCompOverride copy = Assert.IsType<WorkersCompOverride>(Assert.Single(copies));
			GeographicAreaFactory areas = GeographicAreaFactory.GetFactory();
			Assert.Equal(1.5, copy.GetRate(areas.GetGeographicArea(destination, "North").UID));
			Assert.Equal(2.5, copy.GetRate(areas.GetGeographicArea(destination, "South").UID));
			Assert.NotEqual(1.5, copy.GetRate(areas.GetGeographicArea(destination, "Middle").UID));
		}
	}
}
