using System;
using System.Collections;
using System.Data;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>The kinds of cost item as stored in CostItem.CostItemType (see CostItem.CostItemTypes).</summary>
	public static class CostItemType
	{
		/// <summary>An item whose cost comes from the resources employed on it.</summary>
		public const int EMPLOYED = 3;
	}

	/// <summary>
	/// The schedule, distribution and cost figures the cash flow reads from a cost item.
	/// </summary>
	public partial class CostItem
	{
		/// <summary>True when the item's dates come from the schedule.</summary>
		[DatabaseColumn("IsScheduled", SqlDbType.Bit, 1)]
		public bool IsScheduled
		{
			get { return GetColumnBool("IsScheduled"); }
			set { SetColumnValueDirect("IsScheduled", value); }
		}

		[DatabaseColumn("EarlyStart", SqlDbType.DateTime, 8)]
		public DateTime EarlyStart
		{
			get { return GetColumnDateTime("EarlyStart"); }
			set { SetColumnValueDirect("EarlyStart", value); }
		}

		[DatabaseColumn("EarlyFinish", SqlDbType.DateTime, 8)]
		public DateTime EarlyFinish
		{
			get { return GetColumnDateTime("EarlyFinish"); }
			set { SetColumnValueDirect("EarlyFinish", value); }
		}

		/// <summary>The quantity the owner pays for (the take-off quantity unless another is set).</summary>
		[DatabaseColumn("PayQuantity", SqlDbType.Float, 8)]
		public Quantity PayQuantity
		{
			get { return GetColumnQuantity("PayQuantity"); }
			set { SetColumnValueDirect("PayQuantity", value); }
		}

		/// <summary>The cost curve that spreads the item's cost over its dates; empty for linear.</summary>
		[DatabaseColumn("DefaultCostCurveUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.CostCurveFactory")]
		public Guid DefaultCostCurveUID
		{
			get { return GetColumnGuid("DefaultCostCurveUID"); }
			set { SetSafeDbGuidDirect("DefaultCostCurveUID", value); }
		}

		/// <summary>Adjustments added to the item's cost by category (index 0: the total).</summary>
		[DatabaseColumn("_AdjustmentAmount@", SqlDbType.Float, 8, NumberOfIndices = kNumberOfCategories)]
		public double GetAdjustmentAmount(int categoryIndex)
		{
			return GetCategoryCost("_AdjustmentAmount@", categoryIndex);
		}

		public double GetTotalCost(CostCategory category)
		{
			return GetTotalCost(category.Index);
		}

		/// <summary>The item's default cost curve; the job's linear curve when it names none.</summary>
		public CostCurve DefaultCostCurve
		{
			get
			{
				CostCurve curve = (DefaultCostCurveUID == Guid.Empty ? null : CostCurveFactory.GetFactory().GetCostCurve(mJob, DefaultCostCurveUID));
				return curve ?? CostCurveFactory.GetFactory().GetCostCurve(mJob, CostCurve.Linear);
			}
		}

		/// <summary>True when the item's cost follows its own period quantities (curve "Cost Item Periods").</summary>
		public bool UsePeriodQuantities
		{
			get
			{
				CostCurve curve = DefaultCostCurve;
				return curve != null && curve.Description == CostCurve.CostItemPeriods;
			}
		}

		/// <summary>The account the item's costs post to; null when it has none.</summary>
		public Account DefaultAccount
		{
			get { return (DefaultAccountUID == Guid.Empty ? null : AccountFactory.GetFactory().GetBusinessObject(mJob, DefaultAccountUID) as Account); }
		}

		/// <summary>A scheduled item none of whose children is scheduled.</summary>
		public bool IsScheduleLeaf
		{
			get { return IsScheduled && !ChildCostItems.Cast<CostItem>().Any(child => child.IsScheduled); }
		}

		/// <summary>
		/// For an item without a schedule of its own: the nearest scheduled ancestor, whose dates it
		/// takes; null when the item is scheduled itself or no ancestor is.
		/// </summary>
		public CostItem GetParentScheduleRolledUpTo()
		{
			if (IsScheduled)
			{
				return null;
			}
			for (CostItem parent = CostItemFactory.GetFactory().GetCostItem(mJob, ParentUID); parent != null;
				parent = CostItemFactory.GetFactory().GetCostItem(mJob, parent.ParentUID))
			{
				if (parent.IsScheduled)
				{
					return parent;
				}
			}
			return null;
		}

		/// <summary>The dates the item's cost is spread over: its schedule's, else its rolled-up parent's, else none (EmptyDateTime).</summary>
		public void GetDatesForCashFlow(out DateTime start, out DateTime finish)
		{
			CostItem scheduled = (IsScheduled ? this : GetParentScheduleRolledUpTo());
			start = (scheduled == null ? DataAccessManager.EmptyDateTime : scheduled.EarlyStart);
			finish = (scheduled == null ? DataAccessManager.EmptyDateTime : scheduled.EarlyFinish);
		}

		/// <summary>The share of the item's quantity that falls on each day from start to finish, from its period quantities.</summary>
		public double[] GetPeriodQuantityDistribution(DateTime start, DateTime finish)
		{
			return PeriodQuantityFactory.GetFactory().GetDistribution(mJob, UID, start, finish);
		}
	}

	public partial class CostItemFactory
	{
		/// <summary>
		/// Makes the job's predefined cost item of that id again under the parent (e.g. the finance
		/// cost when it is included again); returns the one the job has when it has it.
		/// </summary>
		public CostItem ReproducePredefinedCostItem(Job job, CostItem.PredefinedItemIds predefinedId, CostItem parent)
		{
			CostItem costItem = GetCostItemFromPredefinedId(job, predefinedId);
			if (costItem != null)
			{
				return costItem;
			}
			costItem = (CostItem)CreateBusinessObject(job, new CreatePredefinedCommand(job, predefinedId), new GetBusinessObjectCommand());
			costItem.PredefinedID = (int)predefinedId;
			costItem.IsPredefined = true;
			costItem.Description = predefinedId.ToString();
			costItem.ParentUID = (parent == null ? Guid.Empty : parent.UID);
			costItem.CostSourceUID = CostSourceFactory.GetFactory().GetPlugCostSource(job).UID;
			return costItem;
		}

		/// <summary>The job's cost item of that WBS code; null when it has none.</summary>
		public CostItem GetCostItem(Job job, string wbsCode)
		{
			foreach (CostItem costItem in GetBusinessObjects(job, "WbsCode", wbsCode))
			{
				return costItem;
			}
			return null;
		}

		/// <summary>Deletes the job's predefined cost item of that id, if it has one.</summary>
		public void DeletePredefinedCostItem(Job job, CostItem.PredefinedItemIds predefinedId)
		{
			CostItem costItem = GetCostItemFromPredefinedId(job, predefinedId);
			if (costItem != null)
			{
				costItem.Delete();
			}
		}

		private class CreatePredefinedCommand : CreateBusinessObjectCommand
		{
			private readonly Job mJob;

			public CreatePredefinedCommand(Job job, CostItem.PredefinedItemIds predefinedId)
			{
				mJob = job;
			}

			public override bool IsAlwaysCreateNew
			{
				get { return true; }
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new CostItem(mJob, factory);
			}
		}
	}

	public partial class CostItemAddOn
	{
		[DatabaseColumn("_TotalCostValue@", SqlDbType.Float, 8, NumberOfIndices = CostItem.kNumberOfCategories)]
		public double GetTotalCost(int categoryIndex)
		{
			return GetColumnDouble("_TotalCostValue@" + categoryIndex);
		}

		/// <summary>The add-on's cost of each cost category, by category index.</summary>
		public double[] GetTotalCosts()
		{
			double[] costs = new double[CostItem.kNumberOfCategories];
			for (int i = 0; i < costs.Length; i++)
			{
				costs[i] = GetTotalCost(i);
			}
			return costs;
		}

		[DatabaseColumn("TotalCost", SqlDbType.Float, 8)]
		public double TotalCost
		{
			get { return GetColumnDouble("TotalCost"); }
			set { SetColumnValueDirect("TotalCost", value); }
		}
	}

	/// <summary>The resource, quantities and costs of an employment that the cash flow reads.</summary>
	public partial class Employment
	{
		[DatabaseColumn("ResourceUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ResourceFactory")]
		public Guid ResourceUID
		{
			get { return GetColumnGuid("ResourceUID"); }
			set { SetSafeDbGuidDirect("ResourceUID", value); }
		}

		/// <summary>The curve that spreads the employment's cost; "Resource Periods" spreads it by its period quantities.</summary>
		[DatabaseColumn("CostCurveUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.CostCurveFactory")]
		public Guid CostCurveUID
		{
			get { return GetColumnGuid("CostCurveUID"); }
			set { SetSafeDbGuidDirect("CostCurveUID", value); }
		}

		[DatabaseColumn("Quantity", SqlDbType.Float, 8)]
		public Quantity Quantity
		{
			get { return GetColumnQuantity("Quantity"); }
			set { SetColumnValueDirect("Quantity", value); }
		}

		[DatabaseColumn("FuelQuantity", SqlDbType.Float, 8)]
		public Quantity FuelQuantity
		{
			get { return GetColumnQuantity("FuelQuantity"); }
			set { SetColumnValueDirect("FuelQuantity", value); }
		}

		/// <summary>The hours the resource works on the item.</summary>
		[DatabaseColumn("ActualWorkHours", SqlDbType.Float, 8)]
		public double ActualWorkHours
		{
			get { return GetColumnDouble("ActualWorkHours"); }
			set { SetColumnValueDirect("ActualWorkHours", value); }
		}

		[DatabaseColumn("TotalCost", SqlDbType.Float, 8)]
		public double TotalCost
		{
			get { return GetColumnDouble("TotalCost"); }
			set { SetColumnValueDirect("TotalCost", value); }
		}

		/// <summary>The employment's cost of a cost category (fuel included).</summary>
		[DatabaseColumn("_EmployedCostValue@", SqlDbType.Float, 8, NumberOfIndices = CostItem.kNumberOfCategories)]
		public double GetEmployedCost(int categoryIndex)
		{
			return (categoryIndex < 0 || categoryIndex >= CostItem.kNumberOfCategories ? 0.0 : GetColumnDouble("_EmployedCostValue@" + categoryIndex));
		}

		/// <summary>The part of the employment's cost of a cost category that is fuel.</summary>
		[DatabaseColumn("_EmployedFuelCostValue@", SqlDbType.Float, 8, NumberOfIndices = CostItem.kNumberOfCategories)]
		public double GetEmployedFuelCost(int categoryIndex)
		{
			return (categoryIndex < 0 || categoryIndex >= CostItem.kNumberOfCategories ? 0.0 : GetColumnDouble("_EmployedFuelCostValue@" + categoryIndex));
		}

		public double GetEmployedNonFuelCost(int categoryIndex)
		{
			return GetEmployedCost(categoryIndex) - GetEmployedFuelCost(categoryIndex);
		}

		public Quantity GetEmployedFuelQuantity()
		{
			return FuelQuantity;
		}

		public Resource Resource
		{
			get { return (ResourceUID == Guid.Empty ? null : ResourceFactory.GetFactory().GetBusinessObject(mJob, ResourceUID) as Resource); }
		}

		public CostItem CostItem
		{
			get { return CostItemFactory.GetFactory().GetCostItem(mJob, CostItemUID); }
		}

		/// <summary>True when the employed resource is counted in hours.</summary>
		public bool IsHourly
		{
			get
			{
				Resource resource = Resource;
				return resource != null && resource.UnitOfMeasure != null && resource.UnitOfMeasure.IsHour;
			}
		}

		public bool IsUsingResourcePeriods
		{
			get
			{
				CostCurve curve = (CostCurveUID == Guid.Empty ? null : CostCurveFactory.GetFactory().GetCostCurve(mJob, CostCurveUID));
				return curve != null && curve.Description == CostCurve.ResourcePeriods;
			}
		}

		/// <summary>The share of the employment's quantity that falls on each day from start to finish, from its period quantities.</summary>
		public double[] GetPeriodQuantityDistribution(DateTime start, DateTime finish)
		{
			return PeriodQuantityFactory.GetFactory().GetDistribution(mJob, UID, start, finish);
		}
	}

	/// <summary>
	/// A quantity planned for a period (table PeriodQuantities) of a cost item or an employment
	/// (OwnerUID): the cash flow spreads the owner's cost like these quantities.
	/// </summary>
	public class PeriodQuantity : BusinessObject
	{
		public PeriodQuantity()
		{
		}

		protected internal PeriodQuantity(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("OwnerUID", SqlDbType.UniqueIdentifier, 16, IsOwner = true)]
		public Guid OwnerUID
		{
			get { return GetColumnGuid("OwnerUID"); }
			set { SetSafeDbGuidDirect("OwnerUID", value); }
		}

		[DatabaseColumn("PeriodStart", SqlDbType.DateTime, 8)]
		public DateTime PeriodStart
		{
			get { return GetColumnDateTime("PeriodStart"); }
			set { SetColumnValueDirect("PeriodStart", value); }
		}

		[DatabaseColumn("PeriodEnd", SqlDbType.DateTime, 8)]
		public DateTime PeriodEnd
		{
			get { return GetColumnDateTime("PeriodEnd"); }
			set { SetColumnValueDirect("PeriodEnd", value); }
		}

		[DatabaseColumn("Quantity", SqlDbType.Float, 8)]
		public double Quantity
		{
			get { return GetColumnDouble("Quantity"); }
			set { SetColumnValueDirect("Quantity", value); }
		}
	}

	public class PeriodQuantityFactory : BusinessObjectFactory
	{
		private static readonly PeriodQuantityFactory mInstance = new PeriodQuantityFactory();

		private PeriodQuantityFactory()
		{
		}

		public static PeriodQuantityFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new PeriodQuantity(), "PeriodQuantities");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new PeriodQuantity(job, columnValues, this);
		}

		/// <summary>
		/// The share of the owner's quantity on each day from start to finish (both included): each
		/// period's quantity is spread evenly over its days, the part inside the range counts. The
		/// shares add up to 1; with no quantity in the range the days share evenly.
		/// </summary>
		internal double[] GetDistribution(Job job, Guid ownerUid, DateTime start, DateTime finish)
		{
			int days = Math.Max(1, (int)(finish.Date - start.Date).TotalDays + 1);
			double[] distribution = new double[days];
			double total = 0;
			foreach (PeriodQuantity period in GetBusinessObjects(job, "OwnerUID", ownerUid))
			{
				int periodDays = Math.Max(1, (int)(period.PeriodEnd.Date - period.PeriodStart.Date).TotalDays + 1);
				double perDay = period.Quantity / periodDays;
				for (int i = 0; i < periodDays; i++)
				{
					int day = (int)(period.PeriodStart.Date.AddDays(i) - start.Date).TotalDays;
					if (day >= 0 && day < days)
					{
						distribution[day] += perDay;
						total += perDay;
					}
				}
			}
			for (int day = 0; day < days; day++)
			{
				distribution[day] = (total == 0 ? 1.0 / days : distribution[day] / total);
			}
			return distribution;
		}
	}
}
