using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>
	/// 011's reference data of a job, on job files in a temporary jobs folder.
	/// </summary>
	public class DataFoundationTests
	{
		private static Account NewAccount(Job job, string code, double quantity)
		{
			return AccountFactory.GetFactory().CreateAccount(job, code, "Account " + code, quantity,
				UnitOfMeasureFactory.GetFactory().GetEachUM(job), CurrencyFactory.GetFactory().GetDefaultCurrency(job), null, 1);
		}

		/// <summary>
		/// A new roll-up takes its code in the batch it is created in, as a new row of a register
		/// does: the hierarchy is rebuilt when the batch ends.
		/// </summary>
		private static QuantityRollUp NewRollUp(Job job, string code)
		{
			using (new BatchHelper(job, QuantityRollUpFactory.GetFactory()))
			{
				QuantityRollUp rollUp = QuantityRollUpFactory.GetFactory().CreateQuantityRollUp(job);
				rollUp.Code = code;
				return rollUp;
			}
		}

		[Fact]
		public void Accounts_FollowSeparatorHierarchy_RefuseDisallowedMove_AndRollUpChildQuantities()
		{
			Job job = JobFixture.CreateJobFile("ACCOUNTS");
			Account parent = NewAccount(job, "10", 0);
			Account child1 = NewAccount(job, "10.1", 3);
			Account child2 = NewAccount(job, "10.2", 4);
			Account other = NewAccount(job, "20", 0);

			Assert.Same(parent, child1.Parent);
			Assert.Equal(2, child2.HierarchyLevel);
			Assert.Null(other.Parent);
			Assert.True(Account.IsSameLeg(parent, child1));

			// A code under an existing account moves the account there.
			other.Code = "10.3";
			Assert.Same(parent, other.Parent);

			// A handler that refuses moves under "10" keeps the code as it was.
			EventHandler<IsMoveAllowedEventArgs> refuse = (s, e) =>
			{
				if (e.Parents.Contains(parent))
				{
					e.AddErrorMessage("no moves under 10");
				}
			};
			AccountFactory.IsMoveAllowed += refuse;
			try
			{
				Account moving = NewAccount(job, "30", 0);
				moving.Code = "10.4";
				Assert.Equal("30", moving.Code);
				Assert.Null(moving.Parent);
			}
			finally
			{
				AccountFactory.IsMoveAllowed -= refuse;
			}

			// The calculated parent quantity sums the contributing children, and a child's change
			// is reported as a change of the parent's quantity.
			child1.IsQuantityContributorPrimary = true;
			child2.IsQuantityContributorPrimary = true;
			parent.IsQuantityCalculated = true;
			Assert.Equal(7, parent.Quantity.StoredValue);
			Assert.True(parent.IsColumnReadOnly("Quantity", InputSource.Imported));

			var updated = new List<BusinessObject>();
			BusinessObjectFactory.BusinessObjectsChangedEventHandler handler = e =>
				updated.AddRange(e.UpdatedArgsList.Where(u => u.ColumnName == "Quantity").Select(u => u.AffectedBusinessObject));
			AccountFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, handler);
			child2.Quantity = new Quantity(child2, 10, ViewDependentValueType.Displayed);
			AccountFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, handler);

			Assert.Contains(parent, updated);
			Assert.Equal(13, parent.Quantity.StoredValue);
			job.Close();
		}

		[Fact]
		public void HierarchySeparator_ChangesUnderTheBidMasterLock_AndRebuildsLoadedJobs()
		{
			Job job = JobFixture.CreateJobFile("SEPARATOR");
			Account parent = NewAccount(job, "10", 0);
			Account child = NewAccount(job, "10-1", 0);
			Assert.Null(child.Parent);

			// While another task holds the BidMaster lock the separator stays.
			Assert.True(BusinessObjectFactory.RequestJobLock(BidMaster.StaticCode, BidMaster.StaticUID, "test", false));
			AccountFactory.SetHierarchySeparator("-");
			BusinessObjectFactory.UnlockJob(BidMaster.StaticCode);
			Assert.Equal(".", AccountFactory.GetHierarchySeparator());

			Action<string> change = separator =>
			{
				using (var done = new System.Threading.ManualResetEventSlim())
				{
					BusinessObjectFactory.BusinessObjectsChangedEventHandler handler = e => done.Set();
					AccountFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, handler);
					AccountFactory.SetHierarchySeparator(separator);
					Assert.True(done.Wait(5000));
					AccountFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, handler);
				}
			};
			change("-");
			try
			{
				Assert.Equal("-", Utility.AccountHierarchySeparator);
				Assert.Same(parent, child.Parent);
			}
			finally
			{
				change(".");
			}
			Assert.Null(child.Parent);
			job.Close();
		}

		[Fact]
		public void WbsDetails_FormTreeUnderRoot_WithRolledUpQuantities()
		{
			Job job = JobFixture.CreateJobFile("WBS");
			Wbs wbs = WbsFactory.GetFactory().CreateWbs(job, "W1");
			WbsDetail root = wbs.GetDetails().Single();
			Assert.Equal(WbsDetailFactory.RootCode, root.Code);
			Assert.True(root.IsRoot);

			Func<string, double, WbsDetail> newDetail = (code, quantity) =>
			{
				WbsDetail detail = WbsDetailFactory.GetFactory().CreateWbsDetail(job);
				detail.WbsUID = wbs.UID;
				detail.Code = code;
				detail.Quantity = new Quantity(detail, quantity, ViewDependentValueType.StoredValue);
				return detail;
			};
			WbsDetail d1 = newDetail("1", 0);
			WbsDetail d11 = newDetail("1.1", 2);
			WbsDetail d12 = newDetail("1.2", 5);
			WbsDetail d2 = newDetail("2", 1);

			Assert.Same(root, d1.Parent);
			Assert.Same(d1, d11.Parent);
			Assert.Equal(2, d12.HierarchyLevel);
			Assert.Equal(new[] { d1, d2 }, root.Children.Cast<WbsDetail>().OrderBy(d => d.Code));

			QuantityRollUp rollUp = NewRollUp(job, "R");
			foreach (WbsDetail detail in new[] { d1, d11, d12 })
			{
				detail.QuantityRollUpUID = rollUp.UID;
			}
			d1.IsQuantityRolledUp = true;

			Assert.Equal(7, d1.Quantity.StoredValue);
			Assert.True(d1.IsColumnReadOnly("Quantity", InputSource.Script));
			Assert.False(root.CanBeDeleted);

			// A WBS deletes its details with it, the root included.
			wbs.Delete();
			Assert.Equal(0, WbsDetailFactory.GetFactory().GetBusinessObjectsCount(job));
			job.Close();
		}

		[Fact]
		public void PriceCategories_KeepDisplayOrder_AndAtMostTen()
		{
			Job job = JobFixture.CreateJobFile("PRICES");
			PriceCategoryFactory factory = PriceCategoryFactory.GetFactory();
			PriceCategory a = factory.CreatePriceCategory(job, "A");
			PriceCategory b = factory.CreatePriceCategory(job, "B");
			PriceCategory c = factory.CreatePriceCategory(job, "C");
			Assert.Equal(new[] { 1, 2, 3 }, new[] { a.DisplayOrder, b.DisplayOrder, c.DisplayOrder });

			c.DisplayOrder = 1;
			Assert.Equal(new[] { c, a, b }, factory.GetPriceCategories(job));

			a.Delete();
			Assert.Equal(new[] { 1, 2 }, factory.GetPriceCategories(job).Select(p => p.DisplayOrder));

			for (int i = 0; i < 8; i++)
			{
				factory.CreatePriceCategory(job, "P" + i);
			}
			Assert.Equal(PriceCategoryFactory.MaxNumberOfPriceCategories, factory.GetBusinessObjectsCount(job));

			// An eleventh category copied in from another job is refused.
			Job other = JobFixture.CreateJobFile("PRICES2");
			PriceCategory extra = factory.CreatePriceCategory(other, "Extra");
			Assert.Null(extra.CloneTo(job, false));
			Assert.Equal(10, factory.GetBusinessObjectsCount(job));
			other.Close();
			job.Close();
		}

		[Fact]
		public void PriceCategoryAssignments_AreSetByAWorkRequest_AndBlockDeletion()
		{
			Job job = JobFixture.CreateJobFile("ASSIGN");
			PriceCategory labour = PriceCategoryFactory.GetFactory().CreatePriceCategory(job, "Labour");
			using (var done = new System.Threading.ManualResetEventSlim())
			{
				BusinessObjectFactory.BusinessObjectsChangedEventHandler handler = e => done.Set();
				PriceCategoryFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, handler);
				PriceCategoryFactory.GetFactory().SetAssignments(job, new Dictionary<Guid, List<CostCategory>>
				{
					{ labour.UID, new List<CostCategory> { new CostCategory(3, "Labour", "Labour") } },
				});
				Assert.True(done.Wait(5000));
				PriceCategoryFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, handler);
			}

			PriceCategoryAssignment assignment = (PriceCategoryAssignment)PriceCategoryAssignmentFactory.GetFactory().GetPriceCategoryAssignments(job, labour.UID).Cast<object>().Single();
			Assert.Equal(3, assignment.CostCategoryIndex);
			Assert.True(labour.IsUtilized);
			Assert.Throws<BusinessObjectDeleteException>(() => labour.Delete());
			Assert.Throws<BusinessObjectDeleteException>(() => assignment.Delete());
			job.Close();
		}

		[Fact]
		public void QuantityRollUpsAndLaborBurdenClasses_CreateEditDelete()
		{
			Job job = JobFixture.CreateJobFile("ROLLUPS");
			QuantityRollUpFactory rollUps = QuantityRollUpFactory.GetFactory();
			QuantityRollUp top = NewRollUp(job, "A");
			QuantityRollUp sub = NewRollUp(job, "A.1");
			Assert.Same(top, sub.Parent);
			Assert.True(top.HasChildren);

			sub.Code = "B";
			Assert.Null(sub.Parent);
			Assert.False(top.HasChildren);

			top.Delete();
			Assert.Null(rollUps.GetQuantityRollUp(job, "A"));
			Assert.Same(sub, rollUps.GetQuantityRollUp(job, "B"));

			LaborBurdenClassFactory classes = LaborBurdenClassFactory.GetFactory();
			LaborBurdenClass burden = classes.CreateLaborBurdenClass(job, "L1", "Union", 12.5, "G1");
			Assert.Throws<TalvoNix.DataAccess.DataAccessException>(() => classes.CreateLaborBurdenClass(job, "L1", "Again", 1, "G1"));
			burden.AddOnRatePercent = 15;
			Assert.Equal(15, classes.GetLaborBurdenClass(job, "L1").AddOnRatePercent);
			burden.Delete();
			Assert.Null(classes.GetLaborBurdenClass(job, "L1"));
			job.Close();
		}

		[Fact]
		public void Job_SavedClosedAndLoaded_KeepsItsObjects()
		{
			Job job = JobFixture.CreateJobFile("ROUNDTRIP");
			Account parent = NewAccount(job, "10", 0);
			NewAccount(job, "10.1", 6).IsQuantityContributorPrimary = true;
			parent.IsQuantityCalculated = true;
			Wbs wbs = WbsFactory.GetFactory().CreateWbs(job, "W1");
			WbsDetail detail = WbsDetailFactory.GetFactory().CreateWbsDetail(job);
			detail.WbsUID = wbs.UID;
			detail.Code = "1";
			PriceCategoryFactory.GetFactory().CreatePriceCategory(job, "First");
			PriceCategoryFactory.GetFactory().CreatePriceCategory(job, "Second").DisplayOrder = 1;
			LaborBurdenClassFactory.GetFactory().CreateLaborBurdenClass(job, "L1", "Union", 12.5, "G1");
			Assert.True(job.IsJobDirty);
			job.Save();
			Assert.False(job.IsJobDirty);
			job.Close();

			Job loaded = Job.LoadJob("ROUNDTRIP");
			Assert.NotSame(job, loaded);
			Account loadedParent = AccountFactory.GetFactory().GetAccount(loaded, "10");
			Assert.Equal("Account 10", loadedParent.Description);
			Assert.Same(loadedParent, AccountFactory.GetFactory().GetAccount(loaded, "10.1").Parent);
			Assert.Equal(6, loadedParent.Quantity.StoredValue);
			Assert.Equal(JobFixture.EachUID, loadedParent.UnitOfMeasureUID);
			Wbs loadedWbs = (Wbs)WbsFactory.GetFactory().GetBusinessObject(loaded, "Code", "W1");
			Assert.Equal(new[] { WbsDetailFactory.RootCode, "1" }, loadedWbs.GetDetails().Select(d => d.Code).OrderBy(c => c));
			Assert.Equal(new[] { "Second", "First" }, PriceCategoryFactory.GetFactory().GetPriceCategories(loaded).Select(p => p.Description));
			Assert.Equal(12.5, LaborBurdenClassFactory.GetFactory().GetLaborBurdenClass(loaded, "L1").AddOnRatePercent);
			Assert.False(loaded.IsJobDirty);
			loaded.Close();
		}

		[Fact]
		public void OlderJobs_AreUpgradedOnLoad()
		{
			// 2003: accounts saved without a unit of measure take "Each".
			Job old2003 = JobFixture.CreateJobFile("OLD2003", "2003.1", data =>
			{
				DataTable accounts = data.Tables.Add("Accounts");
				accounts.Columns.Add("UID", typeof(Guid));
				accounts.Columns.Add("Code", typeof(string));
				accounts.Columns.Add("UnitOfMeasureUID", typeof(Guid));
				accounts.Columns.Add("AlternateUnitOfMeasureUID", typeof(Guid));
				accounts.Rows.Add(Guid.NewGuid(), "10", DBNull.Value, DBNull.Value);
			});
			Account account = AccountFactory.GetFactory().GetAccount(old2003, "10");
			Assert.Equal(JobFixture.EachUID, account.UnitOfMeasureUID);
			Assert.Equal(JobFixture.EachUID, account.AlternateUnitOfMeasureUID);
			Assert.True(old2003.IsJobDirty);
			old2003.Close();

			// 20.0: a WBS saved before root details existed gets its root.
			Guid wbsUid = Guid.NewGuid();
			Job old20 = JobFixture.CreateJobFile("OLD20", "20.0", data =>
			{
				DataTable wbses = data.Tables.Add("Wbses");
				wbses.Columns.Add("UID", typeof(Guid));
				wbses.Columns.Add("Code", typeof(string));
				wbses.Columns.Add("HierarchySeparator", typeof(string));
				wbses.Rows.Add(wbsUid, "W1", ".");
			});
			WbsDetail root = WbsFactory.GetFactory().GetWbs(old20, wbsUid).GetDetails().Single();
			Assert.True(root.IsRoot);
			Assert.Equal(1, root.Quantity.StoredValue);
			Assert.Equal(JobFixture.CurrencyUID, root.CurrencyUID);
			old20.Close();

			// 17.0: older still, its WBS gets the later steps too, the root among them.
			Guid wbs17Uid = Guid.NewGuid();
			Job old17 = JobFixture.CreateJobFile("OLD17", "17.0", data =>
			{
				DataTable wbses = data.Tables.Add("Wbses");
				wbses.Columns.Add("UID", typeof(Guid));
				wbses.Columns.Add("Code", typeof(string));
				wbses.Columns.Add("HierarchySeparator", typeof(string));
				wbses.Rows.Add(wbs17Uid, "W1", ".");
			});
			Assert.True(WbsFactory.GetFactory().GetWbs(old17, wbs17Uid).GetDetails().Single().IsRoot);
			old17.Close();
		}
	}
}
