using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.JobProgressServices;
using TalvoNix.JobServices;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>
	/// Payment status figures on a tracked job whose file holds two cost items (100 and 20 Each) and a pay item for
	/// each (P1, P2 at 12.5).
	/// </summary>
	public class PaymentStatusFigureTests
	{
		private static Job CreateTrackedJob(string code)
		{
			UIFixture.Initialize();
			DataSet data = JobFile.Create(code);
			JobFile.AddPayItems(data, JobFile.AddCostItems(data, 100.0, 20.0), 12.5);
			DataAccessManager.SaveDataSet(data);
			Job job = Job.LoadJob(code);
			UIFixture.ActivateJobTracking(job);
			return job;
		}

		private static PaymentStatus GetStatus(Job job, string payItemID)
		{
			return PaymentStatusFactory.GetFactory().GetBusinessObjects(job).Cast<PaymentStatus>().Single(ps => ps.PayItemID == payItemID);
		}

		/// <summary>A progress entry on the item of the WBS code for the days from start to end (on the business-object thread).</summary>
		private static void EnterProgress(Job job, string wbsCode, double quantity, DateTime start, DateTime end)
		{
			ProgressItemDetail detail = ProgressItemDetailFactory.GetFactory().CreateProgressItemDetail(job, UIFixture.GetItem(job, wbsCode), ProgressItemDetail.DetailTypes.Direct);
			detail.PeriodStart = start;
			detail.PeriodEnd = end;
			detail.QuantityCompletePeriod = new Quantity(detail, quantity);
		}

		private static void SetPercentComplete(PaymentStatus status, double percent)
		{
			status.PercentComplete = percent;
		}

		[Fact]
		public void PaymentStatus_PercentCompleteSet_GivesTheQuantityCompleteOfThatPercent()
		{
			Job job = CreateTrackedJob("PSPercent");
			PaymentStatus status = GetStatus(job, "P1");
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(PaymentStatusFigureTests), "SetPercentComplete", true, status, 25.0);
			Assert.Equal(25.0, status.QuantityComplete.StoredValue, 6);
			Assert.Equal(25.0, status.PercentComplete, 6);
			job.Close();
		}

		[Fact]
		public void PaymentStatus_ProgressOfAnEntryOverSeveralDays_IsSpreadOverItsDays()
		{
			Job job = CreateTrackedJob("PSSpread");
			DateTime start = new DateTime(2026, 3, 2);
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(PaymentStatusFigureTests), "EnterProgress", true, job, "1", 40.0, start, start.AddDays(3));
			GetStatus(job, "P1").GetProgressValues(out Dictionary<DateTime, double> percentCompleteByDate, out Dictionary<DateTime, double> expenseByDate);
			Assert.Equal(Enumerable.Range(0, 4).Select(i => start.AddDays(i)), percentCompleteByDate.Keys.OrderBy(d => d));
			Assert.All(percentCompleteByDate.Values, percent => Assert.Equal(10.0, percent, 6));
			job.Close();
		}
	}
}
