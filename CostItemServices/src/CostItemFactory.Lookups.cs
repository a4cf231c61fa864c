using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;

namespace TalvoNix.CostItemServices
{
	public partial class CostItem
	{
		/// <summary>The PredefinedID numbers as int constants (PredefinedID is an int column).</summary>
		public static class PredefinedIDs
		{
			public const int Allowances = (int)PredefinedItemIds.Allowances;
		}

		/// <summary>The kinds of cost item, as stored in CostItemType.</summary>
		public static class CostItemTypes
		{
			public const int LaborClassification = 2;
		}

		[DatabaseColumn("CostSourceUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.CostSourceFactory")]
		public Guid CostSourceUID
		{
			get { return GetColumnGuid("CostSourceUID"); }
			set { SetSafeDbGuidDirect("CostSourceUID", value); }
		}

		/// <summary>Where the item's costs come from (detail, plug, quote); null when none is set.</summary>
		public CostSource CostSource
		{
			get { return CostSourceFactory.GetFactory().GetCostSource(mJob, CostSourceUID); }
		}
	}

	public partial class CostItemFactory
	{
		public CostItem GetCostItem(Job job, Guid uid)
		{
			return (uid == Guid.Empty ? null : GetBusinessObject(job, uid) as CostItem);
		}

		/// <summary>The top of the job's cost breakdown (the job total): its master cost item, else the connected item without a parent.</summary>
		public CostItem GetRootCostItem(Job job)
		{
			CostItem master = GetCostItemFromPredefinedId(job, CostItem.PredefinedItemIds.MasterCostItem);
			if (master != null)
			{
				return master;
			}
			return GetBusinessObjects(job).Cast<CostItem>().FirstOrDefault(ci => ci.ParentUID == Guid.Empty && !ci.IsDisconnected);
		}

		/// <summary>The cost items that are the locked cost item of none of the job's pay items.</summary>
		public List<CostItem> GetUnassignedCostItems(Job job)
		{
			HashSet<CostItem> assigned = new HashSet<CostItem>(PayItemFactory.GetFactory().GetBusinessObjects(job).Cast<PayItem>()
				.Select(payItem => payItem.LockedCostItem).Where(ci => ci != null));
			return GetBusinessObjects(job).Cast<CostItem>().Where(ci => !assigned.Contains(ci)).ToList();
		}

		/// <summary>
		/// A new cost item outside the cost breakdown (disconnected, under no parent) that details the
		/// forecast of the connected item: it takes its units of measure and currency.
		/// </summary>
		public CostItem CreateDisconnectedForecastDetailCostItem(Job job, CostItem connectedItem, string description)
		{
			CostItem costItem = new CostItem(job, this);
			costItem.BeginEdit();
			try
			{
				costItem.SetColumnValueDirect("IsDisconnected", true);
				costItem.PredefinedID = (int)CostItem.PredefinedItemIds.Allowances;
				costItem.SetColumnValueDirect("Description", description);
				if (connectedItem != null)
				{
					costItem.UnitOfMeasureUID = connectedItem.UnitOfMeasureUID;
					costItem.AlternateUnitOfMeasureUID = connectedItem.AlternateUnitOfMeasureUID;
					costItem.CurrencyUID = connectedItem.CurrencyUID;
				}
			}
			finally
			{
				costItem.EndEdit();
			}
			return costItem;
		}
	}
}
