using System.Data;
using TalvoNix.DataAccess;
using TalvoNix.JobProgressServices;
using TalvoNix.JobServices;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>The profit figures of a progress item on a tracked job whose file holds one cost item (100 Each).</summary>
	public class ProfitRemainingTests
	{
		private static void SetProfit(ProgressItem item, double planned, double actual)
		{
			item.TotalProfitPlanned = planned;
			item.TotalProfitActual = actual;
		}

		[Fact]
		public void ProgressItem_ProfitRemaining_IsPlannedLessActual()
		{
			DataTable items = UIFixture.NewJobWithCostItems("PIProfit", 100.0);
			DataAccessManager.SaveDataSet(items.DataSet);
			Job job = Job.LoadJob("PIProfit");
			UIFixture.ActivateJobTracking(job);
			ProgressItem item = UIFixture.GetItem(job, "1");
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(ProfitRemainingTests), "SetProfit", true, item, 10000.0, 4000.0);
			Assert.Equal(6000.0, item.TotalProfitRemaining, 6);
			Assert.Equal(6000.0, item.GetDisplayedTotalProfitRemaining(0), 6);
			job.Close();
		}
	}
}
