using System;
using System.Data;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;

namespace TalvoNix.MainInterface
{
	/// <summary>
	/// The tables of the parts that are not in this build (cost items, account utilizations,
	/// progress, employments, budgets), which 011's objects look up by table name: each holds
	/// just the columns 011 reads, and the jobs hold no rows of them. A table that a part in the
	/// build holds (Estimate.exe starts them first) is left to that part.
	/// </summary>
	public class MissingPartsFactory : BusinessObjectFactory, IAccountBudgetItemFactory
	{
		private MissingPartsFactory()
		{
		}

		public static void InitializeAll()
		{
			Register(new CostItemRow(), "CostItems");
			Register(new AccountRow(), "AccountUtilizations");
			Register(new ProgressItemRow(), "ProgressItems");
			Register(new ProgressItemDetailRow(), "ProgressItemDetails");
			Register(new BusinessObjectRow(), "ResourceEmployments");
			Register(new BusinessObjectRow(), "AccountBudgetItems");
			Register(new AlternateRow(), "Alternates");
		}

		/// <summary>Registers the stand-in table unless a part in the build already holds it.</summary>
		private static void Register(BusinessObject prototype, string tableName)
		{
			if (BusinessObjectManager.Instance.GetFactory(tableName) == null)
			{
				new MissingPartsFactory().Init(prototype, tableName);
			}
		}

		/// <summary>No account has budget items while the budget part is not in the build.</summary>
		public IAccountBudgetItem GetIAccountBudgetItem(Job job, Account account)
		{
			return null;
		}

		private class BusinessObjectRow : BusinessObject
		{
		}

		private class AccountRow : BusinessObject
		{
			[DatabaseColumn("AccountUID", SqlDbType.UniqueIdentifier, 16)]
			public Guid AccountUID => GetColumnGuid("AccountUID");
		}

		private class ProgressItemRow : AccountRow
		{
			[DatabaseColumn("CostItemUID", SqlDbType.UniqueIdentifier, 16)]
			public Guid CostItemUID => GetColumnGuid("CostItemUID");

			[DatabaseColumn("HasDetails", SqlDbType.Bit, 1)]
			public bool HasDetails => GetColumnBool("HasDetails");
		}

		private class ProgressItemDetailRow : BusinessObject
		{
			[DatabaseColumn("ProgressItemUID", SqlDbType.UniqueIdentifier, 16)]
			public Guid ProgressItemUID => GetColumnGuid("ProgressItemUID");
		}

		private class AlternateRow : BusinessObject
		{
			[DatabaseColumn("Description", SqlDbType.NVarChar, 255, HumanReadableIndex = 0)]
			public string Description => GetColumnString("Description");

			[DatabaseColumn("IsActive", SqlDbType.Bit, 1, HumanReadableIndex = 1)]
			public bool IsActive => GetColumnBool("IsActive");
		}

		private class CostItemRow : BusinessObject
		{
			[DatabaseColumn("IsLeaf", SqlDbType.Bit, 1)]
			public bool IsLeaf => GetColumnBool("IsLeaf");

			[DatabaseColumn("IsCBSItem", SqlDbType.Bit, 1)]
			public bool IsCBSItem => GetColumnBool("IsCBSItem");

			[DatabaseColumn("IsSuspended", SqlDbType.Bit, 1)]
			public bool IsSuspended => GetColumnBool("IsSuspended");

			[DatabaseColumn("UnitCost", SqlDbType.Float, 8)]
			public double UnitCost => GetColumnDouble("UnitCost");

			[DatabaseColumn("TakeOffQuantity", SqlDbType.Float, 8)]
			public double TakeOffQuantity => GetColumnDouble("TakeOffQuantity");

			[DatabaseColumn("ScheduleTag1", SqlDbType.NVarChar, 100)]
			public string ScheduleTag1 => GetColumnString("ScheduleTag1");

			[DatabaseColumn("ScheduleTag2", SqlDbType.NVarChar, 100)]
			public string ScheduleTag2 => GetColumnString("ScheduleTag2");

			[DatabaseColumn("ScheduleTag3", SqlDbType.NVarChar, 100)]
			public string ScheduleTag3 => GetColumnString("ScheduleTag3");

			[DatabaseColumn("ScheduleTag4", SqlDbType.NVarChar, 100)]
			public string ScheduleTag4 => GetColumnString("ScheduleTag4");

			[DatabaseColumn("ScheduleTag5", SqlDbType.NVarChar, 100)]
			public string ScheduleTag5 => GetColumnString("ScheduleTag5");
		}
	}
}
