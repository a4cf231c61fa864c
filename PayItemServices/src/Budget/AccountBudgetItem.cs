using System;
using System.Data;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;

namespace TalvoNix.PayItemServices.Budget
{
	/// <summary>
	/// The budget of an account in a job: its original budget and its current one (the original plus
	/// the changes recorded since), as quantity, man hours, unit cost and total cost, the total cost
	/// also per cost category.
	/// </summary>
	public class AccountBudgetItem : BusinessObject, IAccountBudgetItem
	{
		internal const int kNumberOfCategories = 103;

		public AccountBudgetItem()
		{
		}

		protected internal AccountBudgetItem(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("AccountUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory", IsMainRelation = true)]
		public Guid AccountUID
		{
			get { return GetColumnGuid("AccountUID"); }
			set { SetColumnValueDirect("AccountUID", value); }
		}

		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, IsCurrencyColumn = true)]
		public Guid BudgetCurrencyUID
		{
			get { return GetColumnGuid("CurrencyUID"); }
			set { SetColumnValueDirect("CurrencyUID", value); }
		}

		#region Original budget

		[DatabaseColumn("OriginalQuantity", SqlDbType.Float, 8)]
		public Quantity OriginalQuantity
		{
			get { return new Quantity(this, GetColumnDouble("OriginalQuantity"), ViewDependentValueType.StoredValue); }
			set { SetColumnValueDirect("OriginalQuantity", value.StoredValue); }
		}

		[DatabaseColumn("OriginalManHours", SqlDbType.Float, 8)]
		public double OriginalManHours
		{
			get { return GetColumnDouble("OriginalManHours"); }
			set { SetColumnValueDirect("OriginalManHours", value); }
		}

		/// <summary>The original total cost per unit of the original quantity (0 without a quantity).</summary>
		public UnitQuantity OriginalUnitCost
		{
			get { return new UnitQuantity(this, GetGoodValue(OriginalTotalCost / OriginalQuantity.StoredValue)); }
		}

		[DatabaseColumn("OriginalTotalCost", SqlDbType.Float, 8)]
		public double OriginalTotalCost
		{
			get { return GetColumnDouble("OriginalTotalCost"); }
			set { SetColumnValueDirect("OriginalTotalCost", value); }
		}

		/// <summary>The original total cost of the cost category.</summary>
		[DatabaseColumn("_OriginalTotalCostValue@", SqlDbType.Float, 8, NumberOfIndices = kNumberOfCategories)]
		public double GetOriginalTotalCostValue(int categoryIndex)
		{
			return GetColumnDouble("_OriginalTotalCostValue@" + categoryIndex);
		}

		#endregion

		#region Current budget

		[DatabaseColumn("CurrentQuantity", SqlDbType.Float, 8)]
		public Quantity CurrentQuantity
		{
			get { return new Quantity(this, GetColumnDouble("CurrentQuantity"), ViewDependentValueType.StoredValue); }
			set { SetColumnValueDirect("CurrentQuantity", value.StoredValue); }
		}

		[DatabaseColumn("CurrentManHours", SqlDbType.Float, 8)]
		public double CurrentManHours
		{
			get { return GetColumnDouble("CurrentManHours"); }
			set { SetColumnValueDirect("CurrentManHours", value); }
		}

		/// <summary>The current total cost per unit of the current quantity (0 without a quantity).</summary>
		public UnitQuantity CurrentUnitCost
		{
			get { return new UnitQuantity(this, GetGoodValue(CurrentTotalCost / CurrentQuantity.StoredValue)); }
		}

		[DatabaseColumn("CurrentTotalCost", SqlDbType.Float, 8)]
		public double CurrentTotalCost
		{
			get { return GetColumnDouble("CurrentTotalCost"); }
			set { SetColumnValueDirect("CurrentTotalCost", value); }
		}

		/// <summary>The current total cost of the cost category.</summary>
		[DatabaseColumn("_CurrentTotalCostValue@", SqlDbType.Float, 8, NumberOfIndices = kNumberOfCategories)]
		public double GetCurrentTotalCostValue(int categoryIndex)
		{
			return GetColumnDouble("_CurrentTotalCostValue@" + categoryIndex);
		}

		#endregion

		#region IAccountBudgetItem

		/// <summary>True while the budget holds the original values only (no changes recorded).</summary>
		[DatabaseColumn("IsOriginal", SqlDbType.Bit, 1)]
		public bool IsOriginal
		{
			get { return GetColumnBool("IsOriginal"); }
			set { SetColumnValueDirect("IsOriginal", value); }
		}

		[DatabaseColumn("IsNodeOriginal", SqlDbType.Bit, 1)]
		public bool IsNodeOriginal
		{
			get { return GetColumnBool("IsNodeOriginal"); }
			set { SetColumnValueDirect("IsNodeOriginal", value); }
		}

		[DatabaseColumn("HasChangesRecorded", SqlDbType.Bit, 1)]
		public bool HasChangesRecorded
		{
			get { return GetColumnBool("HasChangesRecorded"); }
			set { SetColumnValueDirect("HasChangesRecorded", value); }
		}

		[DatabaseColumn("IsCurrentBudgetQuantityDelta", SqlDbType.Bit, 1)]
		public bool IsCurrentBudgetQuantityDelta
		{
			get { return GetColumnBool("IsCurrentBudgetQuantityDelta"); }
			set { SetColumnValueDirect("IsCurrentBudgetQuantityDelta", value); }
		}

		[DatabaseColumn("IsCurrentBudgetManHoursDelta", SqlDbType.Bit, 1)]
		public bool IsCurrentBudgetManHoursDelta
		{
			get { return GetColumnBool("IsCurrentBudgetManHoursDelta"); }
			set { SetColumnValueDirect("IsCurrentBudgetManHoursDelta", value); }
		}

		[DatabaseColumn("IsCurrentBudgetTotalCostDelta", SqlDbType.Bit, 1)]
		public bool IsCurrentBudgetTotalCostDelta
		{
			get { return GetColumnBool("IsCurrentBudgetTotalCostDelta"); }
			set { SetColumnValueDirect("IsCurrentBudgetTotalCostDelta", value); }
		}

		/// <summary>An account's budget item keeps no detail rows of its own.</summary>
		public BusinessObject[] GetDetails()
		{
			return new BusinessObject[0];
		}

		#endregion

		/// <summary>Tells the account of a change of its budget: of the original values (Original..., IsOriginal, IsNodeOriginal) or of the current ones.</summary>
		protected override void OnBusinessObjectUpdatedEx(string columnName, object oldValue, object newValue, bool alwaysFireEvent)
		{
			Account account = AccountFactory.GetFactory().GetAccount(mJob, AccountUID);
			if (account != null)
			{
				bool original = columnName.Contains("Original");
				account.OnBudgetUpdated(original, !original);
			}
		}
	}

	/// <summary>
	/// Creates and holds the account budget items of each job (table AccountBudgetItems).
	/// </summary>
	public class AccountBudgetItemFactory : BusinessObjectFactory, IAccountBudgetItemFactory
	{
		private static readonly AccountBudgetItemFactory mInstance = new AccountBudgetItemFactory();

		private AccountBudgetItemFactory()
		{
		}

		public static AccountBudgetItemFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new AccountBudgetItem(), "AccountBudgetItems");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new AccountBudgetItem(job, columnValues, this);
		}

		/// <summary>The job's budget item of the account; null when the account has none.</summary>
		public AccountBudgetItem GetBudgetItem(Job job, Account account)
		{
			foreach (AccountBudgetItem item in GetBusinessObjects(job, "AccountUID", account.UID))
			{
				return item;
			}
			return null;
		}

		IAccountBudgetItem IAccountBudgetItemFactory.GetIAccountBudgetItem(Job job, Account account)
		{
			return GetBudgetItem(job, account);
		}
	}
}
