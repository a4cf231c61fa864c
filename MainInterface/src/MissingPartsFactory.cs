using System;
using System.Data;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;

namespace TalvoNix.MainInterface
{
	/// <summary>
	/// The tables that 011's objects look up by table name and no part in the build holds (account
	/// utilizations, alternates; progress and budgets where their parts are not started): each holds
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
			Register(new AccountRow(), "AccountUtilizations");
			Register(new ProgressItemRow(), "ProgressItems");
			Register(new ProgressItemDetailRow(), "ProgressItemDetails");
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
	}
}
