using System;
using System.Collections;
using System.Linq;
using TalvoNix.JobServices;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>Publishing jobs to the timesheet warehouse kept in the library job.</summary>
	public class PublishedJobTests
	{
		private static bool mFactoriesInitialized;

		private static PublishedJobFactory.PublishedJobInfo CreateJobInfo(Guid uid, params string[] phaseCodes)
		{
			PublishedJobFactory.PublishedJobInfo info = new PublishedJobFactory.PublishedJobInfo();
			info.Code = "J100";
			info.Description = "Bridge";
			info.UID = uid;
			info.PublishedCostItemInfos = new ArrayList(phaseCodes.Select(code => new PublishedJobFactory.PublishedCostItemInfo { PhaseCode = code, IsCostItem = true, PlannedQuantity = 10 }).ToList());
			info.PublishedCurrencyInfos = new ArrayList { new PublishedJobFactory.PublishedCurrencyInfo { Name = "CAD", ConversionRate = 1.0 } };
			return info;
		}

		[Fact]
		public void RepublishingReplacesTheItemsAndUnpublishingRemovesTheJobWithThem()
		{
			JobFixture.Initialize();
			if (!mFactoriesInitialized)
			{
				mFactoriesInitialized = true;
				PublishedJobFactory.Initialize();
				PublishedCostItemFactory.Initialize();
				PublishedCurrencyFactory.Initialize();
			}
			Job library = JobFixture.CreateJobFile("HDLibrary");
			Assert.Same(library, JobFactory.LibraryJob);
			Guid jobUid = Guid.NewGuid();

			PublishedJobFactory.GetFactory().PublishJobs(new ArrayList { CreateJobInfo(jobUid, "10.1", "10.2") });
			PublishedJobFactory.GetFactory().PublishJobs(new ArrayList { CreateJobInfo(jobUid, "20.1") });

			PublishedJob published = (PublishedJob)PublishedJobFactory.GetFactory().GetBusinessObjects(library).Cast<PublishedJob>().Single();
			Assert.Equal(jobUid, published.JobUID);
			Assert.Equal(new[] { "20.1" }, PublishedCostItemFactory.GetFactory().GetBusinessObjects(library, "PublishedJobCode", "J100").Cast<PublishedCostItem>().Select(i => i.PhaseCode));
			Assert.Single(PublishedCurrencyFactory.GetFactory().GetBusinessObjects(library, "PublishedJobCode", "J100"));

			PublishedJobFactory.GetFactory().DeletePublishedJobs(new[] { "J100" });

			Assert.Equal(0, PublishedJobFactory.GetFactory().GetBusinessObjectsCount(library));
			Assert.Equal(0, PublishedCostItemFactory.GetFactory().GetBusinessObjectsCount(library));
			Assert.Equal(0, PublishedCurrencyFactory.GetFactory().GetBusinessObjectsCount(library));
		}
	}
}
