using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>
	/// Framework rules job progress rests on: picking the lowest of selected tree items, and batches
	/// that begin only when asked.
	/// </summary>
	public class JobProgressSupportTests
	{
		private static Account NewAccount(Job job, string code)
		{
			return AccountFactory.GetFactory().CreateAccount(job, code, "Account " + code, 0,
				UnitOfMeasureFactory.GetFactory().GetEachUM(job), CurrencyFactory.GetFactory().GetDefaultCurrency(job), null, 1);
		}

		[Fact]
		public void RemoveParents_KeepsOnlyTheLowestSelectedItemsOfEachLeg()
		{
			Job job = JobFixture.CreateJobFile("REMOVEPARENTS");
			Account top = NewAccount(job, "10");
			NewAccount(job, "10.2");
			Account low = NewAccount(job, "10.2.5");
			Account other = NewAccount(job, "30");

			// "10" is an ancestor of "10.2.5" (through "10.2", which is not selected).
			Assert.Equal(new[] { low, other }, BusinessObjectFactory.RemoveParents(new[] { top, low, other }).ToArray());

			ArrayList list = new ArrayList { other, top, low };
			BusinessObjectFactory.RemoveParents(list);
			Assert.Equal(new object[] { other, low }, list.ToArray());
		}

		[Fact]
		public void DeferredBatch_ReportsChangesAtOnceUntilBegun_ThenWhenItEnds()
		{
			Job job = JobFixture.CreateJobFile("DEFERREDBATCH");
			List<int> reported = new List<int>();
			BusinessObjectFactory.BusinessObjectsChangedEventHandler handler = e => reported.Add(e.CreatedArgsList.Count);
			AccountFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, handler);
			try
			{
				using (BatchHelper batch = new BatchHelper(job, true, AccountFactory.GetFactory()))
				{
					NewAccount(job, "40");
					Assert.Equal(new[] { 1 }, reported);

					batch.BeginBatchOperation();
					NewAccount(job, "50");
					NewAccount(job, "60");
					Assert.Equal(new[] { 1 }, reported);
				}
				Assert.Equal(new[] { 1, 2 }, reported);
			}
			finally
			{
				AccountFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, handler);
			}
		}
	}
}
