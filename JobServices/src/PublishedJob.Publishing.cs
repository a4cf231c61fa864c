using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Publishing jobs to the timesheet warehouse (kept in the library job): each published job with the
	/// items timesheets may be entered against (PublishedCostItems) and its currencies
	/// (PublishedCurrencies).
	/// </summary>
	public partial class PublishedJob
	{
		private PublishedJob(Job job, PublishedJobFactory factory)
			: base(job, factory)
		{
		}

		/// <summary>The UID of the job that was published.</summary>
		[DatabaseColumn("JobUID", SqlDbType.UniqueIdentifier, 16, IsReadOnly = true)]
		public Guid JobUID
		{
			get { return GetColumnGuid("JobUID"); }
		}

		[DatabaseColumn("IsTrackingByAccount", SqlDbType.Bit, 1, IsReadOnly = true)]
		public bool IsTrackingByAccount
		{
			get { return GetColumnBool("IsTrackingByAccount"); }
		}

		[DatabaseColumn("IsUsingPhaseCodes", SqlDbType.Bit, 1, IsReadOnly = true)]
		public bool IsUsingPhaseCodes
		{
			get { return GetColumnBool("IsUsingPhaseCodes"); }
		}

		internal static PublishedJob Create(Job libraryJob, PublishedJobFactory factory)
		{
			return new PublishedJob(libraryJob, factory);
		}
	}

	public partial class PublishedJobFactory
	{
		/// <summary>What is published of one job.</summary>
		[Serializable]
		public class PublishedJobInfo
		{
			public string Code;
			public string Description;
			public Guid UID;
			public bool IsTrackingByAccount;
			public bool IsUsingPhaseCodes;
			/// <summary>PublishedCostItemInfo: the job's cost items (or accounts, when it tracks by account).</summary>
			public ArrayList PublishedCostItemInfos;
			/// <summary>PublishedCurrencyInfo: the job's currencies.</summary>
			public ArrayList PublishedCurrencyInfos;
			/// <summary>True when the timesheets already entered under the job's code are moved onto this job.</summary>
			public bool RefreshExistingTimesheets;
		}

		/// <summary>One item (cost item or account) of a published job.</summary>
		[Serializable]
		public class PublishedCostItemInfo
		{
			public string PhaseCode;
			public string WbsCode;
			public string AccountCode;
			public string PayItemNumber;
			public string Description;
			public string PlannedUM;
			public string Currency;
			public string HiddenSort;
			public string HiddenSort2;
			public string Tag1;
			public string Tag2;
			public string Tag3;
			public string Tag4;
			public string Tag5;
			public string Tag6;
			public string Tag7;
			public string Tag8;
			public string Tag9;
			public string Tag10;
			public string Tag11;
			public string Tag12;
			public string Tag13;
			public string Tag14;
			public string Tag15;
			public Guid ItemUID;
			public bool IsCostItem;
			public bool IsTimeAndExpensesItem;
			public double PlannedQuantity;
			public double PlannedLaborEquipmentTotalCost;
			public double CurrentBudgetTotalCost;
			public double CurrentBudgetManHours;
			public double CurrentBudgetUnitCost;
			public double CurrentBudgetQuantity;
			public DateTime StartDate;
			public DateTime EarlyStartDate;
			public DateTime LateStartDate;
			public DateTime ActualStartDate;
		}

		/// <summary>One currency of a published job.</summary>
		[Serializable]
		public class PublishedCurrencyInfo
		{
			public string Name;
			public string Code;
			public double ConversionRate;
			public string DecimalSeparator;
			public string DigitGroupingSeparator;
			public int PositiveValuePattern;
			public int NegativeValuePattern;
			public int DigitGroupSize;
		}

		/// <summary>
		/// Publishes the jobs into the library job: a job published before (same code) is updated,
		/// and its items and currencies are replaced by the ones given.
		/// </summary>
		public void PublishJobs(ArrayList jobInfos)
		{
			Job libraryJob = JobFactory.LibraryJob;
			foreach (PublishedJobInfo info in jobInfos)
			{
				PublishedJob publishedJob = (PublishedJob)GetBusinessObject(libraryJob, "Code", info.Code);
				if (publishedJob == null)
				{
					publishedJob = PublishedJob.Create(libraryJob, this);
					publishedJob.SetColumnValueDirect("Code", info.Code);
				}
				publishedJob.SetColumnValueDirect(BusinessObject.kDescription, info.Description);
				publishedJob.SetColumnValueDirect("JobUID", info.UID);
				publishedJob.SetColumnValueDirect("IsTrackingByAccount", info.IsTrackingByAccount);
				publishedJob.SetColumnValueDirect("IsUsingPhaseCodes", info.IsUsingPhaseCodes);
				publishedJob.SetColumnValueDirect("LastPublishedDate", DateTime.Now);

				PublishedCostItemFactory.GetFactory().ReplaceItems(libraryJob, info);
				PublishedCurrencyFactory.GetFactory().ReplaceCurrencies(libraryJob, info);
			}
		}

		/// <summary>Removes the published jobs of those codes, with their items and currencies.</summary>
		public void DeletePublishedJobs(IList<string> jobCodes)
		{
			Job libraryJob = JobFactory.LibraryJob;
			foreach (string jobCode in jobCodes)
			{
				PublishedCostItemFactory.GetFactory().DeleteItems(libraryJob, jobCode);
				PublishedCurrencyFactory.GetFactory().DeleteCurrencies(libraryJob, jobCode);
				PublishedJob publishedJob = (PublishedJob)GetBusinessObject(libraryJob, "Code", jobCode);
				if (publishedJob != null)
				{
					publishedJob.Delete(this, true);
				}
			}
		}
	}

	/// <summary>An item (cost item or account) of a published job that timesheets are entered against.</summary>
	[Serializable]
	public class PublishedCostItem : BusinessObject
	{
		protected internal PublishedCostItem()
		{
		}

		internal PublishedCostItem(Job job, PublishedCostItemFactory factory)
			: base(job, factory)
		{
		}

		protected internal PublishedCostItem(Job job, object[] columnValues, PublishedCostItemFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("PublishedJobCode", SqlDbType.NVarChar, 30, IsReadOnly = true)]
		public string PublishedJobCode
		{
			get { return GetColumnString("PublishedJobCode"); }
		}

		[DatabaseColumn("PhaseCode", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string PhaseCode
		{
			get { return GetColumnString("PhaseCode"); }
		}

		[DatabaseColumn("WbsCode", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string WbsCode
		{
			get { return GetColumnString("WbsCode"); }
		}

		[DatabaseColumn("AccountCode", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string AccountCode
		{
			get { return GetColumnString("AccountCode"); }
		}

		[DatabaseColumn("PayItemNumber", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string PayItemNumber
		{
			get { return GetColumnString("PayItemNumber"); }
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 255, IsReadOnly = true)]
		public string Description
		{
			get { return GetColumnString("Description"); }
		}

		[DatabaseColumn("PlannedUM", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string PlannedUM
		{
			get { return GetColumnString("PlannedUM"); }
		}

		[DatabaseColumn("Currency", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Currency
		{
			get { return GetColumnString("Currency"); }
		}

		[DatabaseColumn("HiddenSort", SqlDbType.NVarChar, 255, IsReadOnly = true)]
		public string HiddenSort
		{
			get { return GetColumnString("HiddenSort"); }
		}

		[DatabaseColumn("HiddenSort2", SqlDbType.NVarChar, 255, IsReadOnly = true)]
		public string HiddenSort2
		{
			get { return GetColumnString("HiddenSort2"); }
		}

		[DatabaseColumn("Tag1", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag1
		{
			get { return GetColumnString("Tag1"); }
		}

		[DatabaseColumn("Tag2", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag2
		{
			get { return GetColumnString("Tag2"); }
		}

		[DatabaseColumn("Tag3", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag3
		{
			get { return GetColumnString("Tag3"); }
		}

		[DatabaseColumn("Tag4", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag4
		{
			get { return GetColumnString("Tag4"); }
		}

		[DatabaseColumn("Tag5", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag5
		{
			get { return GetColumnString("Tag5"); }
		}

		[DatabaseColumn("Tag6", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag6
		{
			get { return GetColumnString("Tag6"); }
		}

		[DatabaseColumn("Tag7", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag7
		{
			get { return GetColumnString("Tag7"); }
		}

		[DatabaseColumn("Tag8", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag8
		{
			get { return GetColumnString("Tag8"); }
		}

		[DatabaseColumn("Tag9", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag9
		{
			get { return GetColumnString("Tag9"); }
		}

		[DatabaseColumn("Tag10", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag10
		{
			get { return GetColumnString("Tag10"); }
		}

		[DatabaseColumn("Tag11", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag11
		{
			get { return GetColumnString("Tag11"); }
		}

		[DatabaseColumn("Tag12", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag12
		{
			get { return GetColumnString("Tag12"); }
		}

		[DatabaseColumn("Tag13", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag13
		{
			get { return GetColumnString("Tag13"); }
		}

		[DatabaseColumn("Tag14", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag14
		{
			get { return GetColumnString("Tag14"); }
		}

		[DatabaseColumn("Tag15", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Tag15
		{
			get { return GetColumnString("Tag15"); }
		}

		[DatabaseColumn("PublishedJobUID", SqlDbType.UniqueIdentifier, 16, IsReadOnly = true)]
		public Guid PublishedJobUID
		{
			get { return GetColumnGuid("PublishedJobUID"); }
		}

		[DatabaseColumn("ItemUID", SqlDbType.UniqueIdentifier, 16, IsReadOnly = true)]
		public Guid ItemUID
		{
			get { return GetColumnGuid("ItemUID"); }
		}

		[DatabaseColumn("IsCostItem", SqlDbType.Bit, 1, IsReadOnly = true)]
		public bool IsCostItem
		{
			get { return GetColumnBool("IsCostItem"); }
		}

		[DatabaseColumn("IsTimeExpensesItem", SqlDbType.Bit, 1, IsReadOnly = true)]
		public bool IsTimeExpensesItem
		{
			get { return GetColumnBool("IsTimeExpensesItem"); }
		}

		[DatabaseColumn("PlannedQuantity", SqlDbType.Float, 8, IsReadOnly = true)]
		public double PlannedQuantity
		{
			get { return GetColumnDouble("PlannedQuantity"); }
		}

		[DatabaseColumn("PlannedLaborEquipmentTotalCost", SqlDbType.Float, 8, IsReadOnly = true)]
		public double PlannedLaborEquipmentTotalCost
		{
			get { return GetColumnDouble("PlannedLaborEquipmentTotalCost"); }
		}

		[DatabaseColumn("CurrentBudgetTotalCost", SqlDbType.Float, 8, IsReadOnly = true)]
		public double CurrentBudgetTotalCost
		{
			get { return GetColumnDouble("CurrentBudgetTotalCost"); }
		}

		[DatabaseColumn("CurrentBudgetManHours", SqlDbType.Float, 8, IsReadOnly = true)]
		public double CurrentBudgetManHours
		{
			get { return GetColumnDouble("CurrentBudgetManHours"); }
		}

		[DatabaseColumn("CurrentBudgetUnitCost", SqlDbType.Float, 8, IsReadOnly = true)]
		public double CurrentBudgetUnitCost
		{
			get { return GetColumnDouble("CurrentBudgetUnitCost"); }
		}

		[DatabaseColumn("CurrentBudgetQuantity", SqlDbType.Float, 8, IsReadOnly = true)]
		public double CurrentBudgetQuantity
		{
			get { return GetColumnDouble("CurrentBudgetQuantity"); }
		}

		[DatabaseColumn("StartDate", SqlDbType.DateTime, 8, IsReadOnly = true)]
		public DateTime StartDate
		{
			get { return GetColumnDateTime("StartDate"); }
		}

		[DatabaseColumn("EarlyStartDate", SqlDbType.DateTime, 8, IsReadOnly = true)]
		public DateTime EarlyStartDate
		{
			get { return GetColumnDateTime("EarlyStartDate"); }
		}

		[DatabaseColumn("LateStartDate", SqlDbType.DateTime, 8, IsReadOnly = true)]
		public DateTime LateStartDate
		{
			get { return GetColumnDateTime("LateStartDate"); }
		}

		[DatabaseColumn("ActualStartDate", SqlDbType.DateTime, 8, IsReadOnly = true)]
		public DateTime ActualStartDate
		{
			get { return GetColumnDateTime("ActualStartDate"); }
		}

		public override string ToString()
		{
			return PhaseCode;
		}
	}

	public class PublishedCostItemFactory : BusinessObjectFactory
	{
		private static readonly PublishedCostItemFactory mInstance = new PublishedCostItemFactory();

		private PublishedCostItemFactory()
		{
		}

		public static PublishedCostItemFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new PublishedCostItem(), "PublishedCostItems");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new PublishedCostItem(job, columnValues, this);
		}

		internal void DeleteItems(Job libraryJob, string jobCode)
		{
			foreach (PublishedCostItem item in GetBusinessObjects(libraryJob, "PublishedJobCode", jobCode))
			{
				item.Delete(this, true);
			}
		}

		internal void ReplaceItems(Job libraryJob, PublishedJobFactory.PublishedJobInfo jobInfo)
		{
			DeleteItems(libraryJob, jobInfo.Code);
			if (jobInfo.PublishedCostItemInfos == null)
			{
				return;
			}
			foreach (PublishedJobFactory.PublishedCostItemInfo info in jobInfo.PublishedCostItemInfos)
			{
				PublishedCostItem item = new PublishedCostItem(libraryJob, this);
				item.SetColumnValueDirect("PublishedJobCode", jobInfo.Code);
				item.SetColumnValueDirect("PublishedJobUID", jobInfo.UID);
				item.SetColumnValueDirect("PhaseCode", info.PhaseCode);
				item.SetColumnValueDirect("WbsCode", info.WbsCode);
				item.SetColumnValueDirect("AccountCode", info.AccountCode);
				item.SetColumnValueDirect("PayItemNumber", info.PayItemNumber);
				item.SetColumnValueDirect("Description", info.Description);
				item.SetColumnValueDirect("PlannedUM", info.PlannedUM);
				item.SetColumnValueDirect("Currency", info.Currency);
				item.SetColumnValueDirect("HiddenSort", info.HiddenSort);
				item.SetColumnValueDirect("HiddenSort2", info.HiddenSort2);
				item.SetColumnValueDirect("Tag1", info.Tag1);
				item.SetColumnValueDirect("Tag2", info.Tag2);
				item.SetColumnValueDirect("Tag3", info.Tag3);
				item.SetColumnValueDirect("Tag4", info.Tag4);
				item.SetColumnValueDirect("Tag5", info.Tag5);
				item.SetColumnValueDirect("Tag6", info.Tag6);
				item.SetColumnValueDirect("Tag7", info.Tag7);
				item.SetColumnValueDirect("Tag8", info.Tag8);
				item.SetColumnValueDirect("Tag9", info.Tag9);
				item.SetColumnValueDirect("Tag10", info.Tag10);
				item.SetColumnValueDirect("Tag11", info.Tag11);
				item.SetColumnValueDirect("Tag12", info.Tag12);
				item.SetColumnValueDirect("Tag13", info.Tag13);
				item.SetColumnValueDirect("Tag14", info.Tag14);
				item.SetColumnValueDirect("Tag15", info.Tag15);
				item.SetColumnValueDirect("ItemUID", info.ItemUID);
				item.SetColumnValueDirect("IsCostItem", info.IsCostItem);
				item.SetColumnValueDirect("IsTimeExpensesItem", info.IsTimeAndExpensesItem);
				item.SetColumnValueDirect("PlannedQuantity", info.PlannedQuantity);
				item.SetColumnValueDirect("PlannedLaborEquipmentTotalCost", info.PlannedLaborEquipmentTotalCost);
				item.SetColumnValueDirect("CurrentBudgetTotalCost", info.CurrentBudgetTotalCost);
				item.SetColumnValueDirect("CurrentBudgetManHours", info.CurrentBudgetManHours);
				item.SetColumnValueDirect("CurrentBudgetUnitCost", info.CurrentBudgetUnitCost);
				item.SetColumnValueDirect("CurrentBudgetQuantity", info.CurrentBudgetQuantity);
				item.SetColumnValueDirect("StartDate", info.StartDate);
				item.SetColumnValueDirect("EarlyStartDate", info.EarlyStartDate);
				item.SetColumnValueDirect("LateStartDate", info.LateStartDate);
				item.SetColumnValueDirect("ActualStartDate", info.ActualStartDate);
			}
		}
	}

	/// <summary>A currency of a published job.</summary>
	[Serializable]
	public class PublishedCurrency : BusinessObject
	{
		protected internal PublishedCurrency()
		{
		}

		internal PublishedCurrency(Job job, PublishedCurrencyFactory factory)
			: base(job, factory)
		{
		}

		protected internal PublishedCurrency(Job job, object[] columnValues, PublishedCurrencyFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("PublishedJobCode", SqlDbType.NVarChar, 30, IsReadOnly = true)]
		public string PublishedJobCode
		{
			get { return GetColumnString("PublishedJobCode"); }
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string Name
		{
			get { return GetColumnString("Name"); }
		}

		[DatabaseColumn("Code", SqlDbType.NVarChar, 10, IsReadOnly = true)]
		public string Code
		{
			get { return GetColumnString("Code"); }
		}

		[DatabaseColumn("ConversionRate", SqlDbType.Float, 8, IsReadOnly = true)]
		public double ConversionRate
		{
			get { return GetColumnDouble("ConversionRate"); }
		}

		[DatabaseColumn("DecimalSeparator", SqlDbType.NVarChar, 5, IsReadOnly = true)]
		public string DecimalSeparator
		{
			get { return GetColumnString("DecimalSeparator"); }
		}

		[DatabaseColumn("DigitGroupingSeparator", SqlDbType.NVarChar, 5, IsReadOnly = true)]
		public string DigitGroupingSeparator
		{
			get { return GetColumnString("DigitGroupingSeparator"); }
		}

		[DatabaseColumn("PositiveValuePattern", SqlDbType.Int, 4, IsReadOnly = true)]
		public int PositiveValuePattern
		{
			get { return GetColumnInt("PositiveValuePattern"); }
		}

		[DatabaseColumn("NegativeValuePattern", SqlDbType.Int, 4, IsReadOnly = true)]
		public int NegativeValuePattern
		{
			get { return GetColumnInt("NegativeValuePattern"); }
		}

		[DatabaseColumn("DigitGroupSize", SqlDbType.Int, 4, IsReadOnly = true)]
		public int DigitGroupSize
		{
			get { return GetColumnInt("DigitGroupSize"); }
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class PublishedCurrencyFactory : BusinessObjectFactory
	{
		private static readonly PublishedCurrencyFactory mInstance = new PublishedCurrencyFactory();

		private PublishedCurrencyFactory()
		{
		}

		public static PublishedCurrencyFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new PublishedCurrency(), "PublishedCurrencies");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new PublishedCurrency(job, columnValues, this);
		}

		internal void DeleteCurrencies(Job libraryJob, string jobCode)
		{
			foreach (PublishedCurrency currency in GetBusinessObjects(libraryJob, "PublishedJobCode", jobCode))
			{
				currency.Delete(this, true);
			}
		}

		internal void ReplaceCurrencies(Job libraryJob, PublishedJobFactory.PublishedJobInfo jobInfo)
		{
			DeleteCurrencies(libraryJob, jobInfo.Code);
			if (jobInfo.PublishedCurrencyInfos == null)
			{
				return;
			}
			foreach (PublishedJobFactory.PublishedCurrencyInfo info in jobInfo.PublishedCurrencyInfos)
			{
				PublishedCurrency currency = new PublishedCurrency(libraryJob, this);
				currency.SetColumnValueDirect("PublishedJobCode", jobInfo.Code);
				currency.SetColumnValueDirect("Name", info.Name);
				currency.SetColumnValueDirect("Code", info.Code);
				currency.SetColumnValueDirect("ConversionRate", info.ConversionRate);
				currency.SetColumnValueDirect("DecimalSeparator", info.DecimalSeparator);
				currency.SetColumnValueDirect("DigitGroupingSeparator", info.DigitGroupingSeparator);
				currency.SetColumnValueDirect("PositiveValuePattern", info.PositiveValuePattern);
				currency.SetColumnValueDirect("NegativeValuePattern", info.NegativeValuePattern);
				currency.SetColumnValueDirect("DigitGroupSize", info.DigitGroupSize);
			}
		}
	}
}
