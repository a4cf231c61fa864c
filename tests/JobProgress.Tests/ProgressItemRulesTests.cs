using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.JobProgressServices;
using TalvoNix.JobServices;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>The rules job tracking (018) works out for a job's progress items.</summary>
	public class ProgressItemRulesTests
	{
		/// <summary>A tracked job whose total holds an item allowed progress only and one allowed costs only: its progress items in cost-item order.</summary>
		private static ProgressItem[] CreateTrackedJob(string code)
		{
			JobTrackingTests.Initialize();
			DataSet data = JobFile.Create(code);
			DataTable costItems = JobFile.AddCostItems(data, 100.0, 20.0);
			costItems.Rows[1]["AllowAsBuiltChoiceId"] = (int)CostItem.AllowAsBuiltChoices.ProgressOnly;
			costItems.Rows[2]["AllowAsBuiltChoiceId"] = (int)CostItem.AllowAsBuiltChoices.CostsOnly;
			DataAccessManager.SaveDataSet(data);
			Job job = Job.LoadJob(code);
			Task activation = Task.Run(() => ProgressItemFactory.GetFactory().ActivateJobTracking(job, false));
			Assert.True(activation.Wait(TimeSpan.FromSeconds(60)), "activation did not end");
			activation.GetAwaiter().GetResult();
			return ProgressItemFactory.GetFactory().GetBusinessObjects(job).Cast<ProgressItem>().OrderBy(pi => pi.HiddenSort).ToArray();
		}

		[Fact]
		public void JobTotal_OverAProgressOnlyAndACostsOnlyItem_CanHaveChildrenRecordBoth()
		{
			ProgressItem[] items = CreateTrackedJob("PRIVILEGES");
			Assert.Equal(3, items.Length);
			Assert.True(items[0].CanChildrenRecordProgress);
			Assert.True(items[0].CanChildrenRecordCosts);
		}
	}
}
