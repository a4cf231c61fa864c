using System;
using System.Collections;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using Xunit;

namespace TalvoNix.Tests
{
	public class ResourceTests
	{
		private static Resource CreateResource(Job job, string code, int resourceType)
		{
			return (Resource)BusinessObjectFactory.RequestWork(new[] { job }, ResourceFactory.GetFactory(), "CreateResource", true, job, code, resourceType);
		}

		/// <summary>The resource record dialog's edit of a cost of the resources (on the business-object thread).</summary>
		private static void SetCost(Job job, Resource resource, int categoryIndex, double amount)
		{
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(ResourceRecordDialogController), "SetResourceCosts", true,
				new ArrayList { resource }, new ArrayList { 1 }, categoryIndex, amount);
		}

		[Fact]
		public void LabourResourceSumsItsCategoryCostsIntoItsUnitCost()
		{
			Job job = ResourceFixture.CreateJob();
			Resource labour = CreateResource(job, "CARP", LaborResource.ResourceTypeID);

			SetCost(job, labour, ResourceFixture.kLaborBase, 42.5);

			Assert.IsType<LaborResource>(labour);
			Assert.Equal(42.5, labour.GetUnitCost(1, ResourceFixture.kLabor).StoredValue);
			Assert.Equal(42.5, labour.GetUnitCost(1, ResourceFixture.kTotal).StoredValue);
			Assert.Equal(42.5, labour.UnitCost.StoredValue);
		}

		[Fact]
		public void NewResourceTypedIntoTheRegisterTakesTheTypedValueThroughAColumnChange()
		{
			Job job = ResourceFixture.CreateJob();

			Resource resource = (Resource)BusinessObjectFactory.RequestWork(new[] { job }, ResourceFactory.GetFactory(), "PreCreateBusinessObjectWork", true,
				job, LaborResource.ResourceTypeID, "Description", "Carpenter");

			Assert.IsType<LaborResource>(resource);
			Assert.Equal("Carpenter", resource.Description);
		}

		[Fact]
		public void BillingRateDerivesMarkupAndPercentFromTheBaseCost()
		{
			Job job = ResourceFixture.CreateJob();
			Resource labour = CreateResource(job, "ELEC", LaborResource.ResourceTypeID);
			SetCost(job, labour, ResourceFixture.kLaborBase, 40.0);

			BusinessObjectFactory.RequestWork(new[] { job }, labour, "SetBillingInfo", true, 1, BillingInfoDrivers.BillingRate, new UnitQuantity(labour, 50.0));

			Assert.Equal(10.0, labour.GetColumnUnitQuantity("BillingRateMarkup1").StoredValue, 6);
			Assert.Equal(25.0, labour.BillingRateMarkupPercent1, 6);
		}

		[Fact]
		public void BillingRateOnAZeroBaseCostGivesZeroPercentNotADivisionByZero()
		{
			Job job = ResourceFixture.CreateJob();
			Resource labour = CreateResource(job, "FREE", LaborResource.ResourceTypeID);

			BusinessObjectFactory.RequestWork(new[] { job }, labour, "SetBillingInfo", true, 1, BillingInfoDrivers.BillingRate, new UnitQuantity(labour, 50.0));

			Assert.Equal(50.0, labour.GetColumnUnitQuantity("BillingRateMarkup1").StoredValue, 6);
			Assert.Equal(0.0, labour.BillingRateMarkupPercent1);
		}
	}
}
