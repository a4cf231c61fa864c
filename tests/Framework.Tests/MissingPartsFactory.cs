using System;
using System.Data;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;

namespace TalvoNix.Tests
{
	/// <summary>
	/// Test doubles for the tables of parts not in the build (cost items, employments, progress,
	/// budgets) that 011's objects look up by table name. They hold just the columns 011 reads and
	/// no rows.
	/// </summary>
	internal class MissingPartsFactory : BusinessObjectFactory, IAccountBudgetItemFactory
	{
		private MissingPartsFactory()
		{
		}

		public static void InitializeAll()
		{
			new MissingPartsFactory().Init(new CostItemRow(), "CostItems");
			new MissingPartsFactory().Init(new AccountRow(), "AccountUtilizations");
			new MissingPartsFactory().Init(new ProgressItemRow(), "ProgressItems");
			new MissingPartsFactory().Init(new ProgressItemDetailRow(), "ProgressItemDetails");
			new MissingPartsFactory().Init(new BusinessObjectRow(), "ResourceEmployments");
			new MissingPartsFactory().Init(new BusinessObjectRow(), "AccountBudgetItems");
		}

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

		private class CostItemRow : BusinessObject
		{
			[DatabaseColumn("IsLeaf", SqlDbType.Bit, 1)]
			public bool IsLeaf => GetColumnBool("IsLeaf");

			[DatabaseColumn("IsCBSItem", SqlDbType.Bit, 1)]
			public bool IsCBSItem => GetColumnBool("IsCBSItem");

			[DatabaseColumn("IsSuspended", SqlDbType.Bit, 1)]
			public bool IsSuspended => GetColumnBool("IsSuspended");

			[DatabaseColumn("TakeOffQuantity", SqlDbType.Float, 8)]
			public double TakeOffQuantity => GetColumnDouble("TakeOffQuantity");
		}
	}
}
