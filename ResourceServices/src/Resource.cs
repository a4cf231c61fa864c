/*
 * Resource is a cost-item business object whose per-scale cost detail is held in ResourceCost
 * children, loaded lazily into an array indexed by scale minus one. Unit cost reads go through
 * GetUnitCost: an awarded resource answers from mQuoteCosts, which is rebuilt on demand from the
 * quote and summed up the category hierarchy; any other resource answers from the detail costs.
 * The CostSource and AwardeeUID setters both call CalculateIsAwarded, and a change from awarded to
 * not awarded runs Unaward, which resets the source to plug and drops the quote costs. After cost
 * changes, RefreshBillingInfo re-derives the billing rate, markup and markup percent of each scale
 * from whichever of them its driver column says was entered last. Equipment subclasses recompute
 * their scale-1 period, fuel and maintenance categories through CalcEquipmentCosts whenever a
 * period, hours, amount, fuel or currency value changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Summary description for Resource.
	/// </summary>
	[Serializable]
	public class Resource : BusinessObject, ICostItem, IQuoteable, IFilterable, IComparable
	{
		/// <summary>
		/// Shared zero-length array assigned after deletion; the Costs getter only reloads an empty
		/// array while IsDeleted is false, so a deleted resource keeps this instead of querying the
		/// factory again.
		/// </summary>
		private static readonly ResourceCost[] mEmptyCosts = new ResourceCost[0];

		/// <summary>
		/// GetDefaultCostCategoryName returns this name, and GetDefaultBillingRateCategoryIndex
		/// resolves it to find the category that receives billing rates.
		/// </summary>
		public const string TotalCostCategoryName = "Total";
		public const string UndefinedTotalCostCategoryName = "Undefined Total";
		public const string UndefinedSubcontractCostCategoryName = "Undefined Subcontract";
		public const string kFuelCostUID = "FuelCostUID";

		/// <summary>
		/// These suffixes are appended to a cost category name to form determinant names: a
		/// category "X" pairs with an amount determinant "X Percent" and a bool determinant "X Is
		/// Percent". The leading space is part of each name, so it must be kept when the two are
		/// joined.
		/// </summary>
		public const string CostDataPercentFieldName		    = " Percent";
		public const string CostDataIsPercentFieldName		    = " Is Percent";
		public const string CostDataIsTaxedFieldName			= " Is Taxed";
		public const string CostDataIsInsuredFieldName			= " Is Insured";
		public const string CostDataIsStandardFieldName			= " Is Standard";
		public const string CostDataIsByConsumptionFieldName	= " Is By Consumption";
		public const string CostDataFuelConsumptionFieldName	= " Consumption";

		/// <summary>
		/// These spell the same names as the PeriodTypes members whose names the PeriodType column
		/// parses and returns.
		/// </summary>
		internal const string PeriodTypeDaily = "Daily";
		internal const string PeriodTypeWeekly = "Weekly";
		internal const string PeriodTypeMonthly = "Monthly";
		internal const string PeriodTypeYearly = "Yearly";

		/// <summary>
		/// One ResourceCost per scale, where scale N sits at index N-1. It is null until LoadCosts
		/// runs, replaced by mEmptyCosts on delete and cleared in Dispose.
		/// </summary>
		protected ResourceCost[] mCosts;
		/// <summary>
		/// One quote unit cost per cost category, used only while awarded. Null means the values
		/// are stale: it is nulled on unit cost edits and on Unaward, and UpdateQuoteCostsIfNeeded
		/// rebuilds it on the next read.
		/// </summary>
		protected UnitQuantity[] mQuoteCosts;

		/// <summary>
		/// Cached result of CalculateIsAwarded; it is not a column, so the loading constructor and
		/// SetDefaultValues compute it.
		/// </summary>
		private bool mIsAwarded  = false;
		/// <summary>
		/// Set while QuotableObjectUtils.Award runs so that setters called during the award, which
		/// would otherwise call UpdateQuoteCosts, leave the quote costs alone until Award finishes.
		/// </summary>
		private bool mIsAwarding = false;
		/// <summary>
		/// Re-entry guard for Unaward: resetting CostSource inside Unaward calls
		/// CalculateIsAwarded, which could call Unaward again.
		/// </summary>
		private bool mIsUnawarding = false;

		/// <summary>
		/// Lazily built by FullCostDataIsByConsumptionFieldName on first read and never refreshed
		/// afterwards.
		/// </summary>
		private string mFullCostDataIsByConsumptionFieldName = null;

		/// <summary>
		/// Category indices this resource type contributes to, taken from the factory's shared
		/// table keyed by ResourceType; GetCompositeUnitCosts fills only these indices.
		/// </summary>
		internal ArrayList mCostCatIndicesContributedTo;

		// reserved for serialization
		protected internal Resource()
		{
		}

		/// <summary>
		/// Drops both cost arrays before base disposal so they are not kept alive through this
		/// object.
		/// </summary>
		protected override void Dispose()
		{
			mCosts = null;
			mQuoteCosts = null;

			base.Dispose();
		}

		/// <summary>
		/// Used for a new resource: the code is written directly, without passing through the Code
		/// property setter.
		/// </summary>
		protected internal Resource(Job job, string code, ResourceFactory factory)
			: base(job, factory)
		{
			SetColumnValueDirect("Code", code);
		}

		/// <summary>
		/// Used when loading stored column values; the awarded flag is not a column, so it is
		/// derived here from CostSource and AwardeeUID.
		/// </summary>
		protected internal Resource(Job job, object[] columnValues, ResourceFactory factory)
			: base(job, columnValues, factory)
		{
			CalculateIsAwarded();
		}

		/// <summary>
		/// Include starts true, and the contributed category indices are fetched for the current
		/// ResourceType.
		/// </summary>
		protected override void Init()
		{
			base.Init();

			Include = true;
			mCostCatIndicesContributedTo = (ArrayList)ResourceFactory.mResourceCategoryIndices[ResourceType];
		}

		/// <summary>
		/// A required Code is filled with a unique placeholder through MakeUnique; every other
		/// required column is left to the base class.
		/// </summary>
		protected override void PopulateRequiredField(string columnName)
		{
			if (columnName == "Code")
			{
				MakeUnique("[ENTER CODE]");
			}
			else
				base.PopulateRequiredField(columnName);
		}

		/// <summary>
		/// The plural display name comes from the factory, not from the instance.
		/// </summary>
		public override string PluralReadableName { get { return mFactory.HumanReadableName; } }

		#region Cloning And History

		/// <summary>
		/// Clones this resource into a job and carries its costs, award state, billing and fuel
		/// links across. While it runs, the resource factory skips default cost creation so
		/// CreateChildren does not add an empty scale-1 cost, and like-instance lookup on costs is
		/// disabled; both flags are restored in the finally block even when cloning throws. The
		/// base clone is asked for a copy (isMove false); a move is finished here by deleting the
		/// source after the clone is set up.
		/// </summary>
		public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned)
		{
			bool oldSkip = ResourceFactory.GetFactory().SkipResourceCostCreation;
			bool oldSkipLike = ResourceCostFactory.GetFactory().GetLikeInstanceEnabled;

			ResourceFactory.GetFactory().SkipResourceCostCreation = true;
			ResourceCostFactory.GetFactory().GetLikeInstanceEnabled = false;

			try
			{
				Resource clone = (Resource) base.CloneTo(job, false, out cloned);

				if (cloned)
				{
					// A clone placed in another job records the readable code of the job it came
					// from.
					if (job != mJob)
					{
						clone.SetColumnValueDirect("SourceJobCode", Job.GetReadableCode(mJob));
					}

					// When the clone's utilization count reads zero it gets a fresh zero quantity
					// built as a display value.
					if(clone.UtilizationCount.Value == 0)
					{
						clone.UtilizationCount = (Quantity)clone.CreateViewDependentValue("UtilizationCount", 0, ViewDependentValueType.DisplayValue);
					}

					// All costs are cloned inside one batch on the cost factory, and each copy
					// gets ResourceUID pointing at the clone.
					using (new BatchHelper(job, ResourceCostFactory.GetFactory()))
					{
						foreach (ResourceCost cost in Costs)
						{
							cost.CloneTo(job, isMove, out bool t, "ResourceUID", clone);
						}

						// The flag is read again here: OnCloneOverwrite can turn like-instance
						// lookup back on during the cost clones, in which case the reload is
						// skipped.
						if (!ResourceCostFactory.GetFactory().GetLikeInstanceEnabled)
						{
							clone.LoadCosts();
						}
					}

					// Award state is cleared in steps: recompute from the copied columns, unaward
					// if that came out true, empty the awardee, recompute again. Because
					// AwardeeUID is empty afterwards, the clone always ends not awarded.
					clone.CalculateIsAwarded();

					if (clone.IsAwarded)
					{
						clone.Unaward();
					}

					clone.AwardeeUID = Guid.Empty;
					clone.CalculateIsAwarded();

					// If the source was awarded and the factory asks for it, the source's quoted
					// value for each child category is written into scale 1 of the clone as
					// ordinary costs. Before that, equipment types lose their fuel cost link and
					// taxed types lose their tax settings, and BeginEdit/EndEdit wrap the writes.
					if (IsAwarded && ((ResourceFactory)mFactory).mCloneAwardedQuoteCosts)
					{
						//This catches Equipment and Contracted Equipment resources
						if (clone is IEquipmentResource)
						{
							clone.FuelCost = null;
						}

						//This catches Labor, Subcontract, Equipment and Contracted Equipment 
						if (clone is TaxedResource)
						{
							((TaxedResource)clone).IsTaxStandard = false;
							((TaxedResource)clone).SalesTaxRate = 0;
						}

						clone.BeginEdit();

						foreach (int childIndex in CostCategoryManager.ChildCostCategoryIndices)
						{
							clone.SetUnitCost(1, childIndex, GetQuoteUnitCost(childIndex).StoredValue);
						}

						clone.EndEdit();
					}

					// Equipment clones re-derive their computed categories from the copied period,
					// fuel and maintenance settings.
					if (clone is IEquipmentResource)
					{
						((IEquipmentResource)clone).CalcEquipmentCosts();
					}

					// The stored UnitCost column is refreshed from scale 1, category 0, and the
					// billing columns are then re-derived from it.
					clone.UnitCost = new UnitQuantity(clone, clone.GetUnitCost(1, 0));

					clone.RefreshBillingInfo();

					// For a move, the source is deleted after the clone exists; a refused delete
					// is swallowed, so the clone is still returned and the source stays.
					if (isMove)
					{
						try
						{
							Delete();
						}
						catch (BusinessObjectDeleteException)
						{
						}
					}

					// Utilization is moved from the source's quote group in its job to the clone's
					// quote group in the target job.
					QuoteGroupTagFactory.GetFactory().UpdateUtilization(mFactory, mJob, QuoteGroupUID, job, clone.QuoteGroupUID);

					clone.UpdateFuelAccountFields();

					// The clone's account, if any, is told that utilization changed.
					clone.Account?.OnUtilizationUpdated(false, true);
				}

				return clone;
			}
			finally
			{
				// Restores the flags saved on entry, whether or not cloning succeeded.
				ResourceFactory.GetFactory().SkipResourceCostCreation = oldSkip;
				ResourceCostFactory.GetFactory().GetLikeInstanceEnabled = oldSkipLike;
			}
		}

		/// <summary>
		/// Called when a clone overwrites an existing object; it re-enables like-instance lookup,
		/// which CloneTo then sees and skips LoadCosts on the clone.
		/// </summary>
		protected override void OnCloneOverwrite()
		{
			ResourceCostFactory.GetFactory().GetLikeInstanceEnabled = true;
		}

		public override Type GetRecordDialogType() { return typeof (ResourceRecordDialog); }
		public override Type GetRecordDialogControllerType() { return typeof (ResourceRecordDialogController); }
		public override object[] GetRecordDialogControllerArguments() { return new object[] { 1 }; }

		/// <summary>
		/// Finds the resource in the target job that corresponds to this one, or returns null. In a
		/// library job it matches on Code plus the file, area, wage zone and organizational
		/// category, each first translated to its counterpart in the target job; if any of them is
		/// set here but has no counterpart there, no match is attempted. In any other job the first
		/// resource with the same Code is taken.
		/// </summary>
		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			BusinessObject likeInstance = null;

			if (job.IsLibraryJob)
			{
				bool couldNotFindLikeTag = false;

				Guid resourceFileUid = GetLikeInstanceUID(job, "ResourceFileUID", ref couldNotFindLikeTag);
				Guid geographicAreaUID = GetLikeInstanceUID(job, "GeographicAreaUID", ref couldNotFindLikeTag);
				Guid wageZoneUID = GetLikeInstanceUID(job, "WageZoneUID", ref couldNotFindLikeTag);
				Guid organizationalCategoryUID = GetLikeInstanceUID(job, "OrganizationalCategoryUID", ref couldNotFindLikeTag);

				if (!couldNotFindLikeTag)
				{
					foreach (Resource resource in mFactory.GetBusinessObjects(job, "Code", Code))
					{
						if (resource.ResourceFileUID == resourceFileUid 
							&& resource.GeographicAreaUID == geographicAreaUID 
							&& resource.WageZoneUID == wageZoneUID
							&& resource.OrganizationalCategoryUID == organizationalCategoryUID
						)
						{
							likeInstance = resource;
							break;
						}
					}
				}
			}
			else
			{
				likeInstance = mFactory.GetBusinessObject(job, "Code", Code);
			}

			return likeInstance;
		}

		/// <summary>
		/// Looks up the object this resource references in columnName within its own job, then asks
		/// for that object's counterpart in the target job and returns its UID. An empty reference
		/// returns Guid.Empty without setting the flag, so a resource with no wage zone matches
		/// target resources with no wage zone. The flag is set only when the reference exists but
		/// has no counterpart.
		/// </summary>
		private Guid GetLikeInstanceUID(Job job, string columnName, ref bool couldNotFindLikeTag)
		{
			BusinessObject businessObject = mFactory.GetColumnInfo(columnName).Factory.GetBusinessObject(mJob, GetColumnGuid(columnName));

			BusinessObject likeInstance = null;

			if (businessObject != null)
			{
				likeInstance = businessObject.GetLikeInstance(job, null);

				if (likeInstance == null)
				{
					couldNotFindLikeTag = true;
				}
			}

			if (likeInstance != null)
			{
				return likeInstance.UID;
			}

			return Guid.Empty;
		}

		#endregion

		#region Defaults

		/// <summary>
		/// Fills every column of a new resource. UnitOfMeasure is set before the cost driver
		/// because GetDefaultCostDriver chooses by unit. The awarded flag is derived before the
		/// base defaults run.
		/// </summary>
		protected override void SetDefaultValues()
		{
			// The contributed category indices are fetched again here, as in Init.
			mCostCatIndicesContributedTo = (ArrayList)ResourceFactory.mResourceCategoryIndices[ResourceType];

			UnitOfMeasure = GetDefaultUnitOfMeasure();
			Currency = CurrencyFactory.GetFactory().GetDefaultCurrency(mJob);
			UnitCost = (UnitQuantity) CreateViewDependentValue("UnitCost", 0.0, ViewDependentValueType.StoredValue);
			UtilizationCount = (Quantity) CreateViewDependentValue("UtilizationCount", 0.0, ViewDependentValueType.StoredValue);
			DefaultQuantity = (Quantity) CreateViewDependentValue("DefaultQuantity", 0.0, ViewDependentValueType.StoredValue);
			ProductivityFactor = 1.0;
			CostSource = CostSourceFactory.GetFactory().GetPlugCostSource(mJob);
			// Cost curve and cost driver defaults come from the job; the driver depends on the
			// unit of measure set above.
			CostCurveUID =  GetDefaultCostCurve().UID;
			CostDriverUID = GetDefaultCostDriver().UID;
			IsSuspended = false;

			// The three award flag setters only write when given true, so the two false
			// assignments write nothing; setting AwardProportionately true writes it and clears
			// the other two.
			AwardToUndefined = false;
			AwardToUndefinedSubcontract = false;
			AwardProportionately = true;

			// Billing columns are written directly, skipping the BillingRate and Markup property
			// setters, which would run SetBillingInfo before any cost exists.
			SetColumnValueDirect("IsBillable", false);
			ChargeRate1 = (UnitQuantity) CreateViewDependentValue("ChargeRate1", 0.0, ViewDependentValueType.StoredValue);
			ChargeRate2 = (UnitQuantity) CreateViewDependentValue("ChargeRate2", 0.0, ViewDependentValueType.StoredValue);
			ChargeRate3 = (UnitQuantity) CreateViewDependentValue("ChargeRate3", 0.0, ViewDependentValueType.StoredValue);
			// All three scales start driven by charge rate, so each billing rate follows that
			// scale's cost until one of the other values is entered.
			BillingInfoDriver1 = BillingInfoDriver2 = BillingInfoDriver3 = (int)BillingInfoDrivers.ChargeRate;
			SetColumnValueDirect("BillingRate1", (UnitQuantity) CreateViewDependentValue("BillingRate1", 0.0, ViewDependentValueType.StoredValue));
			SetColumnValueDirect("BillingRate2", (UnitQuantity) CreateViewDependentValue("BillingRate2", 0.0, ViewDependentValueType.StoredValue));
			SetColumnValueDirect("BillingRate3", (UnitQuantity) CreateViewDependentValue("BillingRate3", 0.0, ViewDependentValueType.StoredValue));
			SetColumnValueDirect("BillingRateMarkup1", (UnitQuantity) CreateViewDependentValue("BillingRateMarkup1", 0.0, ViewDependentValueType.StoredValue));
			SetColumnValueDirect("BillingRateMarkup2", (UnitQuantity) CreateViewDependentValue("BillingRateMarkup2", 0.0, ViewDependentValueType.StoredValue));
			SetColumnValueDirect("BillingRateMarkup3", (UnitQuantity) CreateViewDependentValue("BillingRateMarkup3", 0.0, ViewDependentValueType.StoredValue));
			SetColumnValueDirect("BillingRateMarkupPercent1", 0);
			SetColumnValueDirect("BillingRateMarkupPercent2", 0);
			SetColumnValueDirect("BillingRateMarkupPercent3", 0);

			// Equipment-specific
			SetColumnValueDirect("IsNonHourlyPeriodEnabled", false);
			// Period values all start at zero with a daily period, which sets no equipment period
			// costs until IsNonHourlyPeriodEnabled is turned on.
			SetColumnValueDirect("PeriodTypeId", (int)PeriodTypes.Daily);

			SetColumnValueDirect("HoursPerDay", 0);
			SetColumnValueDirect("HoursPerWeek", 0);
			SetColumnValueDirect("HoursPerMonth", 0);
			SetColumnValueDirect("HoursPerYear", 0);
			SetColumnValueDirect("HoursPerPeriod", 0);

			SetColumnValueDirect("AmountPerDay", 0);
			SetColumnValueDirect("AmountPerWeek", 0);
			SetColumnValueDirect("AmountPerMonth", 0);
			SetColumnValueDirect("AmountPerYear", 0);
			SetColumnValueDirect("AmountPerPeriod", 0);

			// Labor, Equipment and Subcontract-specific
			SetColumnValueDirect("WastePercent", 0);

			// Equipment-specific
			if (this is IEquipmentResource)
			{
				// Only equipment resources take the job's maintenance labor auto-calculation
				// setting; all other types start with it off.
				SetColumnValueDirect("AutoCalcMaintenanceLaborManHours", mJob.AutoCalcMaintenanceLaborManHours);
			}
			else
			{
				SetColumnValueDirect("AutoCalcMaintenanceLaborManHours", false);
			}

			SetColumnValueDirect("UseDefaultMaintenanceLaborAssembly", true);
			SetColumnValueDirect("UseUniqueMaintenanceLaborAssembly", false);

			CalculateIsAwarded();

			base.SetDefaultValues();
		}

		/// <summary>
		/// Resources default to the curve the cost curve factory reports for employed cost items in
		/// this job.
		/// </summary>
		internal CostCurve GetDefaultCostCurve()
		{
			return CostCurveFactory.GetFactory().GetEmployedCostItemCostCurve(mJob);
		}

		/// <summary>
		/// Chooses the default driver from the unit of measure: an hour unit gives the duration
		/// driver, lump sum gives the fixed driver, and any other unit gives the quantity driver.
		/// </summary>
		internal CostDriver GetDefaultCostDriver()
		{
			if (UnitOfMeasure.IsHour)
			{
				return CostDriverFactory.GetFactory().GetDurationCostDriver(mJob);
			}
			else if (UnitOfMeasure.IsLumpSum)
			{
				return CostDriverFactory.GetFactory().GetFixedCostDriver(mJob);
			}
			else
			{
				return CostDriverFactory.GetFactory().GetQuantityCostDriver(mJob);
			}
		}

		/// <summary>
		/// Subclasses may override; the base default is the job's "each" unit.
		/// </summary>
		protected virtual UnitOfMeasure GetDefaultUnitOfMeasure()
		{
			return UnitOfMeasureFactory.GetFactory().GetEachUM(mJob);
		}
		#endregion

		#region Costs

		/// <summary>
		/// Reads this resource's costs from the factory and places each at index Scale-1, so the
		/// array order follows scale rather than load order; for example, costs loaded as scale 2
		/// then scale 1 land at indices 1 and 0. The array is sized by the count, so loaded scales
		/// must run from 1 to that count without gaps. UnitCost is then refreshed from scale 1,
		/// category 0, which is the quote value when awarded.
		/// </summary>
		protected internal void LoadCosts()
		{
			ArrayList costs = ResourceCostFactory.GetFactory().GetResourceCosts(mJob, this);

			mCosts = new ResourceCost[costs.Count];

			for (int i = 0; i < costs.Count; i++)
			{
				mCosts[((ResourceCost)costs[i]).Scale - 1] = (ResourceCost)costs[i];
			}

			UnitCost = new UnitQuantity(this, GetUnitCost(1, 0));
		}

		/// <summary>
		/// Loads on first use, and again whenever the array is empty while the resource is not
		/// deleted. A deleted resource keeps mEmptyCosts, so loops over Costs do nothing after
		/// deletion.
		/// </summary>
		public ResourceCost[] Costs
		{
			get
			{
				if (mCosts == null || (mCosts.Length == 0 && !IsDeleted))
					LoadCosts();

				return mCosts;
			}
		}

		/// <summary>
		/// Unlike most methods here, scaleIndex is zero-based: index 1 is scale 2. Indices outside
		/// the loaded range return 0.0, and the detail cost is read directly, so awarded status is
		/// not considered.
		/// </summary>
		public double GetResourceCostValue(int scaleIndex, int costCategoryIndex)
		{
			if (scaleIndex >= 0 && scaleIndex < Costs.Length)
				return Costs[scaleIndex].UnitCost[costCategoryIndex];
			else
				return 0.0;
		}

		//need to refresh UnitCost columns when UnitOfMeasure is edited
		protected override ArrayList GetUnitOfMeasureLinkedObjects()
		{
			// The costs, quote resource items and RFQ resource entries pointing at this UID all
			// carry unit-of-measure-based values and are handed back for refresh; null is returned
			// when there are none.
			ArrayList list = new ArrayList(Costs);
			list.AddRange(BusinessObjectManager.Instance.GetFactory("QuoteResourceItems").
				GetBusinessObjects(mJob, "ItemUID", UID));

			list.AddRange(BusinessObjectManager.Instance.GetFactory("RFQResources").
				GetBusinessObjects(mJob, "ItemUID", UID));

			return list.Count > 0 ? list : null;
		}

        //need to refresh UnitCost columns when Currency is edited
        protected override ArrayList GetCurrencyLinkedObjects()
        {
            // Only the costs carry currency-based values here; null is returned when there are
            // none.
            ArrayList list = new ArrayList(Costs);
            return list.Count > 0 ? list : null;
        }

        //Covers the issue with model resources
		public virtual string GetResourceType()
		{
			// Subclasses may override; this marker string and the -1 id below are what the base
			// class reports.
			return "<Resource Base Class>";
		}

        public virtual int GetResourceTypeID()
        {
            return -1;
        }
#endregion

		#region Cost Categories and Determinants

		/// <summary>
		/// Looks up the category named by GetDefaultCostCategoryName and returns the index of its
		/// Other member; GetCompositeUnitCosts puts billing rates into this category.
		/// </summary>
		public int GetDefaultBillingRateCategoryIndex()
		{
            return CostCategoryManager.GetCostCategory(GetDefaultCostCategoryName()).Other.Index;
		}
 
        /// <summary>
        /// Resources are generally created with a ResourceCost whose Total category is selected.
        /// </summary>
        /// <returns></returns>
        protected virtual string GetDefaultCostCategoryName()
        {
            return TotalCostCategoryName;
        }
        #endregion

		/// <summary>
		/// Reading this loads the costs if needed.
		/// </summary>
		public int NumberOfScales
		{
			get
			{
				return Costs.Length;
			}
		}

		#region Deletion

		/// <summary>
		/// Each cost is deleted, then the array is replaced by mEmptyCosts so the Costs getter does
		/// not reload the deleted costs. Quote and RFQ entries for this resource are then deleted.
		/// No arguments are passed on to PostDelete.
		/// </summary>
		protected override object[] DeleteEx(object caller)
		{
			foreach (ResourceCost cost in Costs)
			{
				cost.Delete(this, true);
			}

			mCosts = mEmptyCosts;

			QuotableObjectUtils.Delete(this, BusinessObjectManager.Instance.GetFactory("QuoteResourceItems"), BusinessObjectManager.Instance.GetFactory("RFQResources"));

			return null;
		}

		/// <summary>
		/// After deletion, the account this resource belonged to is told its utilization changed.
		/// </summary>
		protected override void PostDelete(object caller, object[] args)
		{
			if (AccountUID != Guid.Empty)
			{
				AccountFactory.GetFactory().GetAccount(mJob, AccountUID).OnUtilizationUpdated(false, true);
			}
		}

		/// <summary>
		/// Quoteable resource types check their quote and RFQ entries and may ask for confirmation
		/// using the given message key; other types use only the base check.
		/// </summary>
		public override void VerifyCanBeDeleted()
		{
			if (IsQuoteable)
			{
				QuotableObjectUtils.VerifyCanBeDeleted(this, BusinessObjectManager.Instance.GetFactory("QuoteResourceItems"), BusinessObjectManager.Instance.GetFactory("RFQResources"), "ConfirmDeleteResourceQuoteItems");
			}
			else
			{
				base.VerifyCanBeDeleted();
			}
		}
		#endregion

		#region History

		public override bool UseSnapshots { get { return true; } }

		/// <summary>
		/// The resource's own columns are stored first, then each cost is stored under the same
		/// snapshot id so they can be restored together.
		/// </summary>
		protected override void StoreSnapshotEx(Guid snapshotId)
		{
			base.StoreSnapshotEx(snapshotId);

			foreach (var cost in Costs)
			{
				cost.StoreSnapshot(snapshotId);
			}
		}

		/// <summary>
		/// Costs are restored before the resource's own columns. For equipment, FuelCostUID is read
		/// from the snapshot's raw column array and set through its property, which relinks fuel
		/// and recomputes equipment costs. After the base restore, each scale is handed to
		/// HandleCostEdited, UnitCost is refreshed from scale 1 and the billing columns are
		/// re-derived.
		/// </summary>
		protected override void RestoreSnapshotEx(Guid snapshotId)
		{
			foreach (var cost in Costs)
			{
				cost.RestoreSnapshot(snapshotId);
			}

			if (this is IEquipmentResource)
			{
				Snapshot snapshot = (Snapshot)Snapshots[snapshotId];
				if (snapshot != null)
				{
					FuelCostUID = (Guid)((object[])snapshot.mColumnValues)[(int)mFactory.mColumnValueIndices["FuelCostUID"]];
				}
			}

			base.RestoreSnapshotEx(snapshotId);

			foreach(var cost in Costs)
			{
				HandleCostEdited(cost.Scale);
			}

			UnitCost = new UnitQuantity(this, GetUnitCost(1, 0));

			RefreshBillingInfo();
		}

		/// <summary>
		/// Snapshots are removed from the resource first and then from each cost.
		/// </summary>
		public override void RemoveSnapshot(Guid snapshotId)
		{
			base.RemoveSnapshot(snapshotId);

			foreach(var cost in Costs) 
			{
				cost.RemoveSnapshot(snapshotId);
			}
		}

		#endregion

		#region Public interface for building estimates

		//sums the costs of any children
		public UnitQuantity GetSummarizedUnitCost(int scale, int costCategoryIndex)
		{
			UnitQuantity cost = new UnitQuantity(this);

			CostCategory category = CostCategoryManager.GetCostCategory(costCategoryIndex);

			if (category.HasChildren)
			{
				foreach(CostCategory child in category.Children)
				{
					cost.Add(GetSummarizedUnitCost(scale, child.Index));
				}
			}
			else
			{
				cost.Add(GetUnitCost(scale, costCategoryIndex, true));
			}

			return cost;
		}

		//input must be in the base currency (and therefore this method is now final)
		public void SetDisplayedUnitCost(int scale, int costCategoryIndex, double newCost)
		{
			// The displayed value is converted to its stored form before it is written to the
			// scale and category.
			SetUnitCost(scale, costCategoryIndex, GetStoredUnitCostValue(newCost));
		}

		/// <summary>
		/// Gets the unit costs for all cost categories this Resource contributes to, using actual detail costs
		/// </summary>
		/// <param name="scale"></param>
		/// <returns></returns>
		public double[] GetStoredUnitCostValues(int scale, bool forceDetail = false)
		{
			// The array has a slot for every category, but only those this resource type
			// contributes to are filled; the others stay as created.
			double[] unitCostValues = CostCategoryManager.CreateCostsArray();

            foreach (CostCategory category in GetCostCategoriesContributedTo())
			{
				unitCostValues[category.Index] = GetUnitCost(scale, category.Index, forceDetail).StoredValue;
			}

			return unitCostValues;
		}

		/// <summary>
		/// Builds per-category costs weighted by scale. Detail costs give result[c] = sum over s of
		/// cost[s][c] times scaleWeights[s], for s below both the weight count and the cost count;
		/// for example, two scales with 40 and 60 in a category and weights 0.75 and 0.25 give 30 +
		/// 15 = 45. Awarded resources use quote costs and only scaleWeights[0]. With billing rates,
		/// costs are marked up, or, when the cost is zero, the billing rate itself is placed in the
		/// default billing category and rolled up.
		/// </summary>
		public double[] GetCompositeUnitCosts(double[] scaleWeights, bool useBillingRates)
		{
			double[] result = CostCategoryManager.CreateCostsArray();

			if (!useBillingRates)
			{
				if (IsAwarded)
				{
					UpdateQuoteCostsIfNeeded();

					foreach (int index in mCostCatIndicesContributedTo)
					{
						// Quote costs have a single set of values, so only the first weight
						// applies; a null slot contributes 0.
						result[index] = mQuoteCosts[index] != null ? mQuoteCosts[index].StoredValue * scaleWeights[0] : 0;
					}
				}
				else
				{
					for (int s = 0; s < scaleWeights.Length && s < Costs.Length; s++)
					{
						ResourceCost resourceCost = Costs[s];

						foreach (int index in mCostCatIndicesContributedTo)
						{
							result[index] += resourceCost.mUnitCostIndexer[index] * scaleWeights[s];
						}
					}
				}
			}
			else
			{
				if (IsAwarded)
				{
					UpdateQuoteCostsIfNeeded();

					// If quote costs are 0, use billing rate markup with a guaranteed valid total
					if (mQuoteCosts[0].StoredValue != 0.0)
					{
						// Committed with bill rate markup, use quote costs
						double totalMarkup = 1.0 + (0.01f * GetColumnDouble("BillingRateMarkupPercent1"));

						foreach (int index in mCostCatIndicesContributedTo)
						{
							result[index] = mQuoteCosts[index] != null ? totalMarkup * mQuoteCosts[index].StoredValue * scaleWeights[0] : 0;
						}
					}
					else
					{
						UnitQuantity unitCost = GetColumnUnitQuantity("BillingRate1");
						// The whole billing rate goes into one category, and Summarize then adds
						// it to that category's parents, using a copy as the source so the input
						// is not changed while it is read.
						result[GetDefaultBillingRateCategoryIndex()] += unitCost.StoredValue * scaleWeights[0];
                        CostCategoryManager.Summarize((double[])result.Clone(), result);
					}
				}
				else
				{
					// A non-zero stored UnitCost means the detail costs are marked up with each
					// scale's own percent column.
					if (!object.Equals(((Quantity)UnitCost).StoredValue, 0.0))
					{
						// Normal with bill rate markup, use component costs
						for (int s = 0; s < scaleWeights.Length && s < Costs.Length; s++)
						{
							ResourceCost resourceCost = Costs[s];
							double totalMarkup = 1.0 + (0.01f * GetColumnDouble("BillingRateMarkupPercent" + (s + 1)));

							foreach (int index in mCostCatIndicesContributedTo)
							{
								result[index] += resourceCost.mUnitCostIndexer[index] * scaleWeights[s] * totalMarkup;
							}
						}
					}
					else
					{
						// Using plug with unit cost of 0, use bill rate
                        int rateIndex = GetDefaultBillingRateCategoryIndex();
						// With a zero unit cost, each scale's billing rate, weighted, is added to
						// the default billing category and then rolled up like the awarded case.
						for (int s = 0; s < scaleWeights.Length && s < Costs.Length; s++)
						{
							UnitQuantity unitCost = GetColumnUnitQuantity("BillingRate" + (s + 1));

							result[rateIndex] += unitCost.StoredValue * scaleWeights[s];
						}
                        CostCategoryManager.Summarize((double[])result.Clone(), result);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the value from the cost item at the specified scale, taking into consideration whether the cost
		/// source is a plug or a computed quote cost.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="costCategoryIndex"></param>
		/// <returns></returns>
		public UnitQuantity GetUnitCost(int scale, int costCategoryIndex)
		{
			return GetUnitCost(scale, costCategoryIndex, false);
		}

        /// <summary>
        /// Unless forceDetail is set, an awarded resource returns the quote cost for the category
        /// whatever scale is asked. Otherwise scale is one-based and read from that scale's cost; a
        /// scale beyond the loaded count returns the shared zero value, so scale 3 on a resource
        /// with two scales gives zero.
        /// </summary>
        public UnitQuantity GetUnitCost(int scale, int costCategoryIndex, bool forceDetail)
		{
			if (!forceDetail && IsAwarded)
			{
				return GetQuoteUnitCost(costCategoryIndex);
			}
			else if (scale <= Costs.Length)
			{
                return new UnitQuantity(
					this,
					Costs[scale - 1].UnitCost[costCategoryIndex],
					ViewDependentValueType.StoredValue);
			}
			else
			{
				return ZeroUnitQuantityObject;
			}
		}

		/// <summary>
		/// Sets the unit cost for the given scale and cost category.  This will invalidate
		/// any summarized costs and markups.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="costCategoryIndex"></param>
		/// <param name="newCost"></param>
		public void SetUnitCost(int scale, int costCategoryIndex, double newCost)
		{
			// Scales beyond the loaded count are ignored without error.
			if (scale <= Costs.Length)
			{
				Costs[scale - 1].UnitCost[costCategoryIndex] = newCost;
			}
		}

	    
       /// <summary>
          /// Gets the costs of this cost item in its current unit of measure.
          /// </summary>
          /// <param name="scale"></param>
          /// <returns></returns>
          public UnitQuantity[] GetUnitCosts(int scale, bool forceDetail)
          {
              // Only categories this resource type contributes to are filled; the other slots stay
              // as created.
              UnitQuantity[] unitCosts = CostCategoryManager.CreateArray<UnitQuantity>();

              foreach (CostCategory category in GetCostCategoriesContributedTo())
				unitCosts[category.Index] = GetUnitCost(scale, category.Index, forceDetail);

              return unitCosts;
          }

          /// <summary>
          /// Gets the unit costs in the display currency for the given scale and for the specified cost categories.
          /// </summary>
          public double[] GetDisplayedUnitCosts(int scale, bool forceDetail)
          {
              // Each value is converted through GetDisplayedUnitCostValue, with the same award
              // rules as GetUnitCost.
              double[] unitCostValues = CostCategoryManager.CreateCostsArray();

              foreach (CostCategory category in GetCostCategoriesContributedTo())
				unitCostValues[category.Index] = GetDisplayedUnitCostValue(GetUnitCost(scale, category.Index, forceDetail));

              return unitCostValues;
          }
		
        public int GetNumberOfScales()
		{
			return NumberOfScales;
		}

		public UnitQuantity GetUnitCost(int scale, string costCategoryName)
		{
			return GetUnitCost(scale, costCategoryName, false);
	  }

	  public UnitQuantity GetUnitCost(int scale, string costCategoryName, bool forceDetail)
	  {
	    // The name must match an existing category; there is no null check before the index is
	    // read.
	    CostCategory category = CostCategoryManager.GetCostCategory(costCategoryName);

		return GetUnitCost(scale, category.Index, forceDetail);
      }

      public void SetUnitCost(int scale, string costCategoryName, double newCost)
      {
          // The name must match an existing category, as in the getter above.
          CostCategory category = CostCategoryManager.GetCostCategory(costCategoryName);

		  SetUnitCost(scale, category.Index, newCost);
	  }
	  #endregion

		#region Misc.
		
		/// <summary>
		/// Always throws, for every scale and category.
		/// </summary>
		public void SetTotalCost(int scale, int costCategoryIndex, double newCost)
		{
			throw new InvalidOperationException("Total costs not supported by Resource (the Resource must be employed to develop a cost)");
		}

		/// <summary>
		/// Gets the value of the amount determinant that has the specified index, for the specified scale.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantIndex"></param>
		/// <returns></returns>
		public double GetAmountDeterminant(int scale, int determinantIndex)
		{
			double retVal = 0.0;

			// Scales beyond the loaded count read as 0.0; the bool and Guid versions below give
			// false and Guid.Empty by the same rule.
			if (scale <= Costs.Length)
			{
				retVal = Costs[scale - 1].DeterminantAmount[determinantIndex];
			}

			return retVal;
		}

		/// <summary>
		/// Gets the value of the boolean determinant that has the specified index, for the specified scale.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantIndex"></param>
		/// <returns></returns>
		public bool GetBoolDeterminant(int scale, int determinantIndex)
		{
			bool retVal = false;

			if (scale <= Costs.Length)
			{
				retVal = Costs[scale - 1].DeterminantBool[determinantIndex];
			}

			return retVal;
		}

		/// <summary>
		/// Gets the value of the guid determinant that has the specified index, for the specified scale.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantIndex"></param>
		/// <returns></returns>
		public Guid GetGuidDeterminant(int scale, int determinantIndex)
		{
			Guid retVal = Guid.Empty;

			if (scale <= Costs.Length)
			{
				retVal = Costs[scale - 1].DeterminantGuid[determinantIndex];
			}

			return retVal;
		}

		/// <summary>
		/// Gets the values stored in an array of the determinants that contribute to this resource type.
		/// </summary>
		/// <param name="scale"></param>
		/// <returns></returns>
		public double[] GetAmountDeterminants(int scale)
		{
			// The array covers every amount determinant, but only those this resource type
			// contributes to are read; the bool and Guid versions below work the same way.
			double[] amountDetsCopy = new double[CostCategoryManager.NumberOfAmountDeterminants];

            foreach (Determinant det in GetAmountDeterminantsContributedTo())
			{
				amountDetsCopy[det.Index] = GetAmountDeterminant(scale, det.Index);
			}

			return amountDetsCopy;
		}

		/// <summary>
		/// Gets the values stored in an array of the determinants that contribute to this resource type.
		/// </summary>
		/// <param name="scale"></param>
		/// <returns></returns>
		public bool[] GetBoolDeterminants(int scale)
		{
			bool[] boolDetsCopy = new bool[CostCategoryManager.NumberOfBoolDeterminants];

            foreach (Determinant det in GetBoolDeterminantsContributedTo())
			{
				boolDetsCopy[det.Index] = GetBoolDeterminant(scale, det.Index);
			}

			return boolDetsCopy;
		}

		/// <summary>
		/// Gets the values stored in an array of the determinants that contribute to this resource type.
		/// </summary>
		/// <param name="scale"></param>
		/// <returns></returns>
		public Guid[] GetGuidDeterminants(int scale)
		{
			Guid[] guidDetsCopy = new Guid[CostCategoryManager.NumberOfGuidDeterminants];

            foreach (Determinant det in GetGuidDeterminantsContributedTo())
			{
				guidDetsCopy[det.Index] = GetGuidDeterminant(scale, det.Index);
			}

			return guidDetsCopy;
		}

		/// <summary>
		/// Gets the value of the amount determinant that has the specified name, for the specified scale.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantIndex"></param>
		/// <returns></returns>
		public double GetAmountDeterminant(int scale, string determinantName)
		{
			// An unknown name returns the default value here, whereas the named setters below
			// require the name to exist.
			Determinant determinant = CostCategoryManager.GetAmountDeterminant(determinantName);
			if (determinant == null)
			{
				return 0.0;
			}

			return GetAmountDeterminant(scale, determinant.Index);
		}

		/// <summary>
		/// Gets the value of the boolean determinant that has the specified name, for the specified scale.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantIndex"></param>
		/// <returns></returns>
		public bool GetBoolDeterminant(int scale, string determinantName)
		{
			Determinant determinant = CostCategoryManager.GetBoolDeterminant(determinantName);
			if (determinant == null)
			{
				return false;
			}

			return GetBoolDeterminant(scale, determinant.Index);
		}

		/// <summary>
		/// Gets the value of the guid determinant that has the specified name, for the specified scale.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantIndex"></param>
		/// <returns></returns>
		public Guid GetGuidDeterminant(int scale, string determinantName)
		{
			Determinant determinant = CostCategoryManager.GetGuidDeterminant(determinantName);
			if (determinant == null)
			{
				return Guid.Empty;
			}

			return GetGuidDeterminant(scale, determinant.Index);
		}

		/// <summary>
		/// Sets the amount determinant for the specified scale. 
		/// The determinant will be marked as edited by the user.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantIndex"></param>
		/// <param name="newCost"></param>
		public void SetAmountDeterminant(int scale, int determinantIndex, double newAmount)
		{
			// Scales beyond the loaded count are ignored; the bool and Guid setters follow the
			// same rule.
			if (scale <= Costs.Length)
			{
				Costs[scale - 1].DeterminantAmount[determinantIndex] = newAmount;
			}
		}

		/// <summary>
		/// Sets the boolean determinant for the specified scale.
		/// The determinant will be marked as edited by the user.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantIndex"></param>
		/// <param name="newCost"></param>
		public void SetBoolDeterminant(int scale, int determinantIndex, bool newValue)
		{
			if (scale <= Costs.Length)
			{
				Costs[scale - 1].DeterminantBool[determinantIndex] = newValue;
			}
        }

		/// <summary>
		/// Sets the guid determinant for the specified scale.
		/// The determinant will be marked as edited by the user.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantIndex"></param>
		/// <param name="newCost"></param>
		public void SetGuidDeterminant(int scale, int determinantIndex, Guid newValue)
		{
			if (scale <= Costs.Length)
			{
				Costs[scale - 1].DeterminantGuid[determinantIndex] = newValue;
			}
		}

		/// <summary>
		/// Sets the amount determinant for the specified scale. 
		/// The determinant will be marked as edited by the user.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantName"></param>
		/// <param name="newAmount"></param>
		public void SetAmountDeterminant(int scale, string determinantName, double newAmount)
		{
			// There is no null check, so an unknown determinant name fails when its index is read.
			Determinant determinant = CostCategoryManager.GetAmountDeterminant(determinantName);

			SetAmountDeterminant(scale, determinant.Index, newAmount);
		}

		/// <summary>
		/// Sets the boolean determinant for the specified scale. 
		/// The determinant will be marked as edited by the user.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantName"></param>
		/// <param name="newValue"></param>
		public void SetBoolDeterminant(int scale, string determinantName, bool newValue)
		{
			Determinant determinant = CostCategoryManager.GetBoolDeterminant(determinantName);

			SetBoolDeterminant(scale, determinant.Index, newValue);
		}

		/// <summary>
		/// Sets the guid determinant for the specified scale. 
		/// The determinant will be marked as edited by the user.
		/// </summary>
		/// <param name="scale"></param>
		/// <param name="determinantName"></param>
		/// <param name="newValue"></param>
		public void SetGuidDeterminant(int scale, string determinantName, Guid newValue)
		{
			Determinant determinant = CostCategoryManager.GetGuidDeterminant(determinantName);

			SetGuidDeterminant(scale, determinant.Index, newValue);
		}

		//Called when a cost item is edited
		protected internal virtual void HandleCostEdited(int scale)
		{
		}

		//Called when a cost is edited.
        protected internal virtual void HandleUnitCostChanged(int scale, int categoryIndex, double newValue)
		{
			CostCategory category = CostCategoryManager.GetCostCategory(categoryIndex);

			if (category != null)
			{
				if (this is IEquipmentResource && category.Name == CostDataFuelFieldName)
				{
					SetFuelCostUID(Guid.Empty);
				}
				if (this is IEquipmentResource && category.Name == CostDataMaintenanceLaborFieldName)
				{
					SetAutoCalcMaintenanceLaborManHours(false);
				}

				Determinant det = CostCategoryManager.GetAmountDeterminant(category.Name + CostDataPercentFieldName);
				if (det != null)
				{
					Determinant isPercent = CostCategoryManager.GetBoolDeterminant(category.Name + CostDataIsPercentFieldName);
					Costs[scale-1].DeterminantBool[isPercent.Index, true] = false;
				}

				mQuoteCosts = null; // need to re-compute since unit cost changed
			}
		}

		//Called when a determinant value is edited.
        protected internal virtual void HandleAmountDeterminantChanged(int scale, int determinantIndex, double newValue)
        {
            if (!IsEditInProgress)
            {
	            Determinant det = CostCategoryManager.GetAmountDeterminant(determinantIndex);
	            if (det != null)
	            {
	                if (det.Name.EndsWith(CostDataPercentFieldName))
	                {
	                    Determinant isPercent = CostCategoryManager.GetBoolDeterminant(det.Name.Substring(0, det.Name.IndexOf(CostDataPercentFieldName)) + CostDataIsPercentFieldName);
	                    if (isPercent != null)
	                    {
	                        if (newValue == 0.0)
	                        {
								Costs[scale - 1].DeterminantBool[isPercent.Index, true] = false;

								CostCategory category = CostCategoryManager.GetCostCategory(det.Name.Substring(0, det.Name.IndexOf(CostDataPercentFieldName)));
								if (category != null)
								{
									//to avoid setting user field to changed...
									Costs[scale - 1].UnitCost[category.Index, true] = 0.0;
								}
	                        }
	                        else
	                        {
	                            Costs[scale - 1].DeterminantBool[isPercent.Index, true] = true;
	                        }
	                    }
	                }
				}
			}
		}

		/// <summary>
		/// This and the next two handlers are empty hooks here.
		/// </summary>
		protected internal virtual void HandleBoolDeterminantChanged(int scale, int determinantIndex, bool newValue)
        {
            // Nothing by default
        }

        protected internal virtual void HandleGuidDeterminantChanged(int scale, int determinantIndex, Guid newValue)
        {
            // Nothing by default
        }

        protected internal virtual void HandleCategoryCleared(int scale, CostCategory category)
        {
            // Nothing by default
        }
#endregion

		#region Taxes

		/// <summary>
		/// Subclasses may override; the base rate is the job's standard tax, which TaxRate also
		/// reports.
		/// </summary>
		public virtual double GetStandardTaxRate()
		{
			return mJob.StandardTax;
		}

		#endregion

		#region Column Accessors

		/// <summary>
		/// Not a stored column: it reads ReadableName, and writes are ignored.
		/// </summary>
		[DatabaseColumn("ResourceTypeString", SqlDbType.NVarChar, 60, Fixed = FixedColumn.True, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 0.0f)]
		public string ResourceTypeString
		{
			get
			{
				return ReadableName; 
			}
			set
			{
			}
		}

		[DatabaseColumn("Code", SqlDbType.NVarChar, 30, IsUnique = true, UniqueAppliesToLibrary = false, IsUniqueDescriptor = true, IsDisplayField = true, HumanReadableIndex = 0.1f, IsAllCaps = true)]
		public string Code
		{
			get { return GetColumnString("Code"); }
			set { SetColumnValueDirect("Code", value); }
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 1000, HumanReadableIndex = 1, UseMemoEditor = false)]
		public string Description
		{
			get { return GetColumnString("Description"); }
			set { SetColumnValueDirect("Description", value);}
		}

		[DatabaseColumn("ChildInfo", SqlDbType.NVarChar, 50)]
		public string ChildInfo
		{
			get { return GetColumnString("ChildInfo"); }
			set { SetColumnValueDirect("ChildInfo", value); }
		}

		[DatabaseColumn("ResourceType", SqlDbType.Int, 4)]
		public int ResourceType
		{
			get { return GetColumnInt("ResourceType"); }
			set { SetColumnValueDirect("ResourceType", value); }
		}

		/// <summary>
		/// The stored int is cast straight to the filter enum, so ResourceType values must match
		/// FilterableObjectTypes.
		/// </summary>
		FilterableObjectTypes IFilterable.ResourceType => (FilterableObjectTypes)ResourceType;

		[DatabaseColumn("MinorityGoalAllowance", SqlDbType.Float, 8, HumanReadableIndex = 9.31f, IsDisplayedInLookUpEdit = false)]
		public double MinorityGoalAllowance
		{
			get { return GetColumnDouble("MinorityGoalAllowance"); }
			set
			{
				// Negative input is clamped, so setting -5 stores 0.
				if (value < 0) value = 0;

				SetColumnValueDirect("MinorityGoalAllowance", value);
			}
		}

		[DatabaseColumn("ManHoursPerUnit", SqlDbType.Float, 8)]
		[ViewDependentColumn("ManHoursPerUnit", ViewDependency.UnitOfMeasure, IsUnitValue = true)]
		public UnitQuantity ManHoursPerUnit
		{
			get { return GetColumnUnitQuantity("ManHoursPerUnit"); }
			set { SetColumnValueDirect("ManHoursPerUnit", value); }
		}

		[DatabaseColumn("EquipmentHoursPerUnit", SqlDbType.Float, 8)]
		[ViewDependentColumn("EquipmentHoursPerUnit", ViewDependency.UnitOfMeasure, IsUnitValue = true)]
		public UnitQuantity EquipmentHoursPerUnit
		{
			get { return GetColumnUnitQuantity("EquipmentHoursPerUnit"); }
			set { SetColumnValueDirect("EquipmentHoursPerUnit", value); }
		}

		[DatabaseColumn("AwardeeTaxRate", SqlDbType.Float, 8)]
		public double AwardeeTaxRate
		{
			get { return GetColumnDouble("AwardeeTaxRate"); }
			set {  SetColumnValueDirect("AwardeeTaxRate", value); }
		}
		
		[DatabaseColumn("PlugTaxRate", SqlDbType.Float, 8)]
		public double PlugTaxRate
		{
			get { return GetColumnDouble("PlugTaxRate"); }
			set {  SetColumnValueDirect("PlugTaxRate", value); }
		}

		[DatabaseColumn("AwardeeRate", SqlDbType.Float, 8)]
		public double AwardeeRate
		{
			get { return GetColumnDouble("AwardeeRate"); }
			set {  SetColumnValueDirect("AwardeeRate", value); }
		}

		[DatabaseColumn("ParentUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid ParentUID
		{
			get { return GetColumnGuid("ParentUID"); }
			set { SetColumnValueDirect("ParentUID", value); }
		}

		[DatabaseColumn("ResourceFileUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ResourceFileFactory", HumanReadableIndex = 2, IsDisplayedInLookUpEdit = false)]
		public Guid ResourceFileUID
		{
			get { return GetColumnGuid("ResourceFileUID"); }
			set { SetColumnValueDirect("ResourceFileUID", value); }
		}

		/// <summary>
		/// Setting null clears the UID; the other object-valued properties in this class follow the
		/// same pattern.
		/// </summary>
		public ResourceFile ResourceFile { get { return ResourceFileFactory.GetFactory().GetResourceFile(mJob, ResourceFileUID); } set { if (value == null) ResourceFileUID = Guid.Empty; else ResourceFileUID = value.UID; } }

		[DatabaseColumn("OrganizationalCategoryUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.OrganizationalCategoryFactory", HumanReadableIndex = 6, IsDisplayedInLookUpEdit = false)]
		public Guid OrganizationalCategoryUID
		{
			get { return GetColumnGuid("OrganizationalCategoryUID"); }
			set { SetColumnValueDirect("OrganizationalCategoryUID", value); }
		}

		public OrganizationalCategory OrganizationalCategory { get { return OrganizationalCategoryFactory.GetFactory().GetOrganizationalCategory(mJob, OrganizationalCategoryUID); } set { if (value == null) OrganizationalCategoryUID = Guid.Empty; else OrganizationalCategoryUID = value.UID; } }

		[DatabaseColumn("OperatorUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OperatorUID
		{
			get { return GetColumnGuid("OperatorUID"); }
			set { SetSafeDbGuidDirect("OperatorUID", value); }
		}

		[DatabaseColumn("Tag1UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 10, IsDisplayedInLookUpEdit = false)]
		public Guid Tag1UID
		{
			get { return GetColumnGuid("Tag1UID"); }
			set { SetSafeDbGuidDirect("Tag1UID", value); }
		}

		public UserTag Tag1 { get { return UserTagFactory.GetFactory().GetUserTag(mJob, Tag1UID); } set { if (value == null) Tag1UID = Guid.Empty; else Tag1UID = value.UID; } }

		[DatabaseColumn("Tag2UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 11, IsDisplayedInLookUpEdit = false)]
		public Guid Tag2UID
		{
			get { return GetColumnGuid("Tag2UID"); }
			set { SetSafeDbGuidDirect("Tag2UID", value); }
		}

		public UserTag Tag2 { get { return UserTagFactory.GetFactory().GetUserTag(mJob, Tag2UID); } set { if (value == null) Tag2UID = Guid.Empty; else Tag2UID = value.UID; } }

		[DatabaseColumn("Tag3UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 12, IsDisplayedInLookUpEdit = false)]
		public Guid Tag3UID
		{
			get { return GetColumnGuid("Tag3UID"); }
			set { SetSafeDbGuidDirect("Tag3UID", value); }
		}

		public UserTag Tag3 { get { return UserTagFactory.GetFactory().GetUserTag(mJob, Tag3UID); } set { if (value == null) Tag3UID = Guid.Empty; else Tag3UID = value.UID; } }

		[DatabaseColumn("QuoteGroupUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.QuoteGroupTagFactory", HumanReadableIndex = 9, IsDisplayedInLookUpEdit = false, OverrideFixed = false)]
		public Guid QuoteGroupUID
		{
			get { return GetColumnGuid("QuoteGroupUID"); }
			set
			{
				// The old group is captured before the write so that, when SetColumnValueDirect
				// reports a change, utilization can be moved from the old group to the new one.
				Guid oldQuoteGroupUID = QuoteGroupUID;

				bool valueChanged = SetColumnValueDirect("QuoteGroupUID", ConvertGuid(value));

				if (valueChanged)
				{
					QuoteGroupTagFactory.GetFactory().UpdateUtilization(mFactory, mJob, oldQuoteGroupUID, mJob, QuoteGroupUID);
				}
			}
		}

		public QuoteGroupTag QuoteGroup { get { return QuoteGroupTagFactory.GetFactory().GetQuoteGroupTag(mJob, QuoteGroupUID); } set { if (value == null) QuoteGroupUID = Guid.Empty; else QuoteGroupUID = value.UID; } }
		
		[DatabaseColumn("GeographicAreaUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.GeographicAreaFactory", HumanReadableIndex = 7, IsDisplayedInLookUpEdit = false)]
		public Guid GeographicAreaUID
		{
			get { return GetColumnGuid("GeographicAreaUID"); }
			set { SetSafeDbGuidDirect("GeographicAreaUID", value); }
		}

		public GeographicArea GeographicArea { get { return GeographicAreaFactory.GetFactory().GetGeographicArea(mJob, GeographicAreaUID); } set { if (value == null) GeographicAreaUID = Guid.Empty; else GeographicAreaUID = value.UID; } }

		[DatabaseColumn("WageZoneUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.WageZoneFactory", HumanReadableIndex = 8, IsDisplayedInLookUpEdit = false)]
		public Guid WageZoneUID
		{
			get { return GetColumnGuid("WageZoneUID"); }
			set { SetSafeDbGuidDirect("WageZoneUID", value); }
		}

		public WageZone WageZone { get { return WageZoneFactory.GetFactory().GetWageZone(mJob, WageZoneUID); } set { if (value == null) WageZoneUID = Guid.Empty; else WageZoneUID = value.UID; } }

		[DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", HumanReadableIndex = 3, IsUnitOfMeasureColumn = true, IsNullAllowed = false)]
		public override Guid UnitOfMeasureUID
		{
			get { return GetColumnGuid("UnitOfMeasureUID"); }
			set
			{
				// Only when the write reports a change: switching to a lump-sum unit forces the
				// fixed cost driver, which IsCostDriverUIDEnabled then locks.
				if (SetColumnValueDirect("UnitOfMeasureUID", value))
				{
					if (UnitOfMeasure.IsLumpSum)
					{
						CostDriverUID = CostDriverFactory.GetFactory().GetFixedCostDriver(mJob).UID;
					}
				}
			}
		}

		[DatabaseColumn("AccountUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 9.1f, IsPickSettingColumnValue = true, PickRegisterImageName = "FoundationSetupData.svg", FactoryName = "TalvoNix.DataFoundationServices.AccountFactory", IsDisplayedInLookUpEdit = false)]
		public Guid AccountUID
		{
			get { return GetColumnGuid("AccountUID"); }
			set
			{
				// Both the previous and the new account, when non-empty, are told utilization
				// changed, so each recomputes its totals.
				Guid old = AccountUID;

				SetColumnValueDirect("AccountUID", value);

				Guid now = AccountUID;

				if (old != Guid.Empty)
				{
					AccountFactory.GetFactory().GetAccount(mJob, old).OnUtilizationUpdated(false, true);
				}

				if (now != Guid.Empty)
				{
					AccountFactory.GetFactory().GetAccount(mJob, now).OnUtilizationUpdated(false, true);
				}
			}
		}

		public Account Account { get { return AccountFactory.GetFactory().GetAccount(mJob, AccountUID); } set { if (value == null) AccountUID = Guid.Empty; else AccountUID = value.UID; } }


		[DatabaseColumn("CostDriverUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 9.2f, IsNullAllowed = false, FactoryName = "TalvoNix.ResourceServices.CostDriverFactory", EnablingProperty = "IsCostDriverUIDEnabled", IsDisplayedInLookUpEdit = false)]
		public virtual Guid CostDriverUID
		{
			get { return GetColumnGuid("CostDriverUID"); }
			set
			{
				SetColumnValueDirect("CostDriverUID", value);
			}
		}

		/// <summary>
		/// A missing unit of measure leaves the driver editable; only a lump-sum unit disables it.
		/// </summary>
		public bool IsCostDriverUIDEnabled { get { return !(UnitOfMeasure != null && UnitOfMeasure.IsLumpSum); } }

		public CostDriver CostDriver { get { return CostDriverFactory.GetFactory().GetCostDriver(mJob, CostDriverUID); } set { if (value == null) CostDriverUID = Guid.Empty; else CostDriverUID = value.UID; } }

		[DatabaseColumn("CostCurveUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 9.3f, IsNullAllowed = true, FactoryName = "TalvoNix.ResourceServices.CostCurveFactory", IsDisplayedInLookUpEdit = false)]
		public Guid CostCurveUID
		{
			get { return GetColumnGuid("CostCurveUID"); }
			set { SetColumnValueDirect("CostCurveUID", value);	}
		}

		public CostCurve CostCurve { get { return CostCurveFactory.GetFactory().GetCostCurve(mJob, CostCurveUID); } set { if (value == null) CostCurveUID = Guid.Empty; else CostCurveUID = value.UID; } }

		[DatabaseColumn("DefaultQuantity", SqlDbType.Float, 8, HumanReadableIndex = 3.1f, DecimalPrecision = DecimalPrecision.Productivity, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("DefaultQuantity", ViewDependency.UnitOfMeasure)]
		public Quantity DefaultQuantity
		{
			get { return GetColumnQuantity("DefaultQuantity"); }
			set { SetColumnValueDirect("DefaultQuantity", value); } 
		}

		[DatabaseColumn("WastePercent", SqlDbType.Float, 8, HumanReadableIndex = 3.30f, DecimalPrecision = DecimalPrecision.Percent, IsDisplayedInLookUpEdit = false, EnablingProperty = "CanHaveWaste")]
		public double WastePercent
		{
			get { return GetColumnDouble("WastePercent"); }
			set { SetColumnValueDirect("WastePercent", value); }
		}

		public bool CanHaveWaste
		{
			// Labor, equipment and rented equipment cannot carry waste; GetDisplayColumnValueEx
			// also hides the value for them.
			get { return ResourceType != (int)FilterableObjectTypes.Labor && ResourceType != (int)FilterableObjectTypes.Equipment && ResourceType != (int)FilterableObjectTypes.RentedEquipment; }
		}


		[DatabaseColumn("QuantityRollUpUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 3.03f, IsPickSettingColumnValue = true, PickRegisterImageName = "Rollup.svg", FactoryName = "TalvoNix.DataFoundationServices.QuantityRollUpFactory", IsDisplayedInLookUpEdit = false, EnablingProperty = "CanHaveRollUp")]
		public Guid QuantityRollUpUID
		{
			get { return GetColumnGuid("QuantityRollUpUID"); }
			set
			{
				// When the roll-up changes, an update for UnitOfMeasureUID is raised with its
				// current value so that listeners keyed on the unit refresh.
				if (SetColumnValueDirect("QuantityRollUpUID", ConvertGuid(value)))
				{
					OnBusinessObjectUpdated("UnitOfMeasureUID", UnitOfMeasureUID);
				}
			}
		}

		public QuantityRollUp QuantityRollUp { get { return QuantityRollUpFactory.GetFactory().GetQuantityRollUp(mJob, QuantityRollUpUID); } }

		[DatabaseColumn("QuantityRollUpDescription", SqlDbType.NVarChar, 300, IsDatabaseColumn = false, HumanReadableIndex = 3.04f, IsReadOnly = true, IsDisplayedInLookUpEdit = false, UseMemoEditor = false)]
		public string QuantityRollUpDescription { get { return QuantityRollUp?.Description;  } }

		public bool CanHaveRollUp
		{
			// A roll-up is allowed only when the unit is not hours and the driver is not duration;
			// GetValidChoicesFilter applies the reverse rule once a roll-up is set. CostDriver
			// must resolve to an object here.
			get { return !UnitOfMeasure.IsHour && !CostDriver.IsDuration; }
		}



		[DatabaseColumn("ProductivityFactor", SqlDbType.Float, 8, HumanReadableIndex = 3.05f , DecimalPrecision = DecimalPrecision.Productivity, IsDisplayedInLookUpEdit = false, EnablingProperty = "CanHaveProductivityFactor")]
		public double ProductivityFactor
		{
			get { return GetColumnDouble("ProductivityFactor"); }
			set { SetColumnValueDirect("ProductivityFactor", value); }
		}

		public bool CanHaveProductivityFactor
		{
			// Only labor, equipment and rented equipment use a productivity factor;
			// PreProcessDataColumnEvent rejects values of zero or less.
			get { return (ResourceType == (int)FilterableObjectTypes.Equipment || ResourceType == (int)FilterableObjectTypes.Labor || ResourceType == (int)FilterableObjectTypes.RentedEquipment); }
		}

		[DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsDisplayedInLookUpEdit = false)]
		public override Guid AlternateUnitOfMeasureUID
		{
			get { return GetColumnGuid("AlternateUnitOfMeasureUID"); }
			set { SetColumnValueDirect("AlternateUnitOfMeasureUID", value); }
		}


		[DatabaseColumn("FuelCostUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 13, FactoryName = "TalvoNix.ResourceServices.FuelCostFactory", IsDisplayedInLookUpEdit = false)]
		public Guid FuelCostUID
		{
			get { return GetColumnGuid("FuelCostUID"); }
			// After relinking, equipment recomputes its fuel-based category.
			set
			{
				SetFuelCostUID(value);

				if (this is IEquipmentResource)
				{
					((IEquipmentResource)this).CalcEquipmentCosts();
				}
			}
		}

		/// <summary>
		/// Writes the fuel cost link and refreshes the fuel account columns. When the user is
		/// interacting and no import is running, gaining a fuel cost shows one tip and losing it
		/// shows another; switching from one fuel cost to another shows no tip.
		/// </summary>
		private void SetFuelCostUID(Guid value)
		{
			if (UIHelper.IsUserInteractionAllowed && !JobFactory.GetFactory().IsImporting)
			{
				FuelCost oldObj = FuelCost;

				SetSafeDbGuidDirect("FuelCostUID", value);

				FuelCost newObj = FuelCost;

				string tipCode = null;

				if (oldObj == null && newObj != null)
				{
					tipCode = UIContent.ResourceFuelCostSourceType;
				}
				else if (oldObj != null && newObj == null)
				{
					tipCode = UIContent.ResourceFuelCostSourcePlug;
				}

				if (tipCode != null)
				{
					BubbleHelp.Show("FuelCostSourceChanged", tipCode, null);
				}
			}
			else
			{
				SetSafeDbGuidDirect("FuelCostUID", value);
			}

			UpdateFuelAccountFields();
		}

		public FuelCost FuelCost { get { return FuelCostFactory.GetFactory().GetFuelCost(mJob, FuelCostUID); } set { if (value == null) FuelCostUID = Guid.Empty; else FuelCostUID = value.UID; } }

		/// <summary>
		/// Takes the account UID and description from the linked fuel cost's account, or Guid.Empty
		/// and null when there is no fuel cost or account. Both columns are written only when one
		/// differs, inside a batch on the employment and progress item factories.
		/// </summary>
		public void UpdateFuelAccountFields()
		{
			Guid newUid = Guid.Empty;
			string newDesc = null;

			var fuelCost = FuelCost;
			if (fuelCost != null)
			{
				var account = AccountFactory.GetFactory().GetAccount(mJob, fuelCost.AccountUID);
				if (account != null)
				{
					newUid = account.UID;
					newDesc = account.Description;
				}
			}

			if (FuelAccountUID != newUid || FuelAccountDescription != newDesc)
			{
				using (new BatchHelper(mJob, BusinessObjectManager.Instance.GetFactory("ResourceEmployments"), BusinessObjectManager.Instance.GetFactory("ProgressItems")))
				{
					FuelAccountUID = newUid;
					FuelAccountDescription = newDesc;
				}
			}
		}

		[DatabaseColumn("FuelAccountUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 13.1f, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory", IsPickSettingColumnValue = true, PickRegisterImageName = "FoundationSetupData.svg")]
		public Guid FuelAccountUID
		{
			get { return GetColumnGuid("FuelAccountUID");	}
			set { SetColumnValueDirect("FuelAccountUID", value); }
		}

		[DatabaseColumn("FuelAccountDescription", SqlDbType.NVarChar, 300, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false)]
		public string FuelAccountDescription
		{
			get { return GetColumnString("FuelAccountDescription"); }
			set { SetColumnValueDirect("FuelAccountDescription", value); }
		}

		[DatabaseColumn("UserField1", SqlDbType.NVarChar, 50, HumanReadableIndex = 25, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserField1 { get { return GetColumnString("UserField1"); } set { SetColumnValueDirect("UserField1", value); } }

		[DatabaseColumn("UserField2", SqlDbType.NVarChar, 50, HumanReadableIndex = 25.01f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserField2 { get { return GetColumnString("UserField2");} set { SetColumnValueDirect("UserField2", value); } }

		[DatabaseColumn("UserField3", SqlDbType.NVarChar, 50, HumanReadableIndex = 25.02f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserField3 { get { return GetColumnString("UserField3"); } set { SetColumnValueDirect("UserField3", value); } }

		[DatabaseColumn("UserField4", SqlDbType.NVarChar, 50, HumanReadableIndex = 25.03f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserField4 { get { return GetColumnString("UserField4"); } set { SetColumnValueDirect("UserField4", value); } }

		[DatabaseColumn("UserField5", SqlDbType.NVarChar, 50, HumanReadableIndex = 25.04f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserField5 { get { return GetColumnString("UserField5"); } set { SetColumnValueDirect("UserField5", value); } }

		[DatabaseColumn("UserField6", SqlDbType.NVarChar, 50, HumanReadableIndex = 25.05f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserField6 { get { return GetColumnString("UserField6"); } set { SetColumnValueDirect("UserField6", value); } }

		[DatabaseColumn("UserField7", SqlDbType.NVarChar, 50, HumanReadableIndex = 25.06f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserField7 { get { return GetColumnString("UserField7"); } set { SetColumnValueDirect("UserField7", value); } }

		[DatabaseColumn("UserField8", SqlDbType.NVarChar, 50, HumanReadableIndex = 25.07f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserField8 { get { return GetColumnString("UserField8"); } set { SetColumnValueDirect("UserField8", value); } }

		[DatabaseColumn("UserField9", SqlDbType.NVarChar, 50, HumanReadableIndex = 25.08f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserField9 { get { return GetColumnString("UserField9"); } set { SetColumnValueDirect("UserField9", value); } }

		[DatabaseColumn("UserField10", SqlDbType.NVarChar, 50, HumanReadableIndex = 25.09f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserField10 { get { return GetColumnString("UserField10"); } set { SetColumnValueDirect("UserField10", value); } }

		[DatabaseColumn("Notes", SqlDbType.NVarChar, 4000, HumanReadableIndex = 25.2f, IsDisplayedInLookUpEdit = false)]
		public string Notes
		{
			get { return GetColumnString("Notes"); }
			set
			{
				SetColumnValueDirect("Notes", value);
			}
		}

		#endregion

		#region Cost Categories

		/// <summary>
		/// Gets the Cost Categories contributed to by this resource type.
		/// </summary>
		/// <returns></returns>
		public ArrayList GetCostCategoriesContributedTo()
        {
            // The lists come from the factory, keyed by ResourceType, and are shared by every
            // resource of that type; the determinant lists below work the same way.
            return ((ResourceFactory)mFactory).GetCostCategoriesContributedTo(ResourceType);
        }

        /// <summary>
        /// Gets the Amount Determinants contributed to by this resource type.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetAmountDeterminantsContributedTo()
        {
            return ((ResourceFactory)mFactory).GetAmountDeterminantsContributedTo(ResourceType);
        }

        /// <summary>
        /// Gets the Guid Determinants contributed to by this resource type.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetGuidDeterminantsContributedTo()
        {
            return ((ResourceFactory)mFactory).GetGuidDeterminantsContributedTo(ResourceType);
        }

        /// <summary>
        /// Gets the Bool Determinants contributed to by this resource type.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetBoolDeterminantsContributedTo()
        {
            return ((ResourceFactory)mFactory).GetBoolDeterminantsContributedTo(ResourceType);
        }
		#endregion

		#region Managing Costs

		protected override void CreateChildren()
		{
			// Unless CloneTo has set the skip flag, a resource without a scale-1 cost gets one
			// created and loaded, so a new resource starts with exactly one scale.
			if (!((ResourceFactory)mFactory).SkipResourceCostCreation)
			{
				if (null == ResourceCostFactory.GetFactory().GetResourceCost(mJob, this, 1))
				{
					ResourceCostFactory.GetFactory().CreateResourceCost(mJob, this, 1);
					LoadCosts();
				}
			}
		}
      
        protected void SummarizeCosts(int scale)
        {
            // Scale is one-based; scales beyond the loaded count are ignored.
            if (scale <= Costs.Length)
            {
                Costs[scale - 1].SummarizeCosts();
            }
		}

        /// <summary>
        /// Read-only to users; LoadCosts, CloneTo, Unaward, RestoreSnapshotEx and
        /// SummarizeQuoteCosts write it from scale 1, category 0, or from the quote total.
        /// </summary>
        [DatabaseColumn("UnitCost", SqlDbType.Float, 8, HumanReadableIndex = 4.35f, IsReadOnly = true, FieldFormat = FieldFormat.Money)]
        [ViewDependentColumn("UnitCost", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
        public UnitQuantity UnitCost
        {
            get { return GetColumnUnitQuantity("UnitCost"); }
            set { SetColumnValueDirect("UnitCost", value); }
        }

        [DatabaseColumn("UnitCostScale2", SqlDbType.Float, 8, HumanReadableIndex = 4.36f, IsReadOnly = true, IsDatabaseColumn = false, FieldFormat = FieldFormat.Money, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UnitCostScale2", ViewDependency.UnitOfMeasure | ViewDependency.Currency)]
        public double UnitCostScale2
        {
            get
            {
                // Only labor reports a second-scale cost; other types give 0. The value is read
                // with zero-based index 1, which is scale 2, and ignores award status;
                // UnitCostScale3 reads index 2 in the same way.
                if (ResourceType != (int)FilterableObjectTypes.Labor)
                {
                    return 0;
                }

                return GetResourceCostValue(1, 0);
            }
        }

        [DatabaseColumn("UnitCostScale3", SqlDbType.Float, 8, HumanReadableIndex = 4.37f, IsReadOnly = true, IsDatabaseColumn = false, FieldFormat = FieldFormat.Money, IsDisplayedInLookUpEdit = false)]
        [ViewDependentColumn("UnitCostScale3", ViewDependency.UnitOfMeasure | ViewDependency.Currency)]
        public double UnitCostScale3
        {
            get
            {
                if (ResourceType != (int)FilterableObjectTypes.Labor)
                {
                    return 0;
                }

                return GetResourceCostValue(2, 0);
            }
        }

        public double DisplayedUnitCost
        {
			get { return UnitCost.DisplayValue; }
		}

		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, IsCurrencyColumn = true, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", HumanReadableIndex = 4.05f, IsNullAllowed = false, EnablingProperty = "IsCurrencyUIDEnabled")]
		public override Guid CurrencyUID
		{
			get { return GetColumnGuid("CurrencyUID"); }
			set { SetColumnValueDirect("CurrencyUID", value);}
		}

		//sets the CurrencyUID and pulls any other currency based items in sync
		private void SetCurrencyUID(Guid value, bool updateOriginalCurrencyUid)
		{
            SetColumnValueDirect("CurrencyUID", value);

            if (updateOriginalCurrencyUid)
            {
                SetColumnValueDirect("OriginalCurrencyUID", value);
			}
		}

		[DatabaseColumn("UtilizationCount", SqlDbType.Float, 8, HumanReadableIndex = 5, IsReadOnly = true, IsCloneable = false, DecimalPrecision = DecimalPrecision.Productivity, SummaryFormat = "{0:n}", IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("UtilizationCount", ViewDependency.UnitOfMeasure)]
		public Quantity UtilizationCount
		{
			get { return GetColumnQuantity("UtilizationCount"); }
			set
			{
				// While a job is upgrading and not yet ready, the old and new display values are
				// reported to the factory before the write.
				if (!mJob.IsJobReady && BusinessObjectManager.Instance.IsJobUpgrading(mJob.Code))
				{
					ResourceFactory.GetFactory().AddUtilizationUpgradedResource(this, UtilizationCount.DisplayValue, value.DisplayValue);
				}

				SetColumnValueDirect("UtilizationCount", value);
			}
		}

        [DatabaseColumn("UtilizationCountFromDependents", SqlDbType.Float, 8, IsReadOnly = true, IsCloneable = false)]
        [ViewDependentColumn("UtilizationCountFromDependents", ViewDependency.UnitOfMeasure)]
        public Quantity UtilizationCountFromDependents
        {
            get { return GetColumnQuantity("UtilizationCountFromDependents"); }
            set { SetColumnValueDirect("UtilizationCountFromDependents", value); }
        }



        /// <summary>
        /// The base class reports false or 0 and ignores writes; IsColumnReadOnly also locks
        /// IsUsingWageScaleFactors for everything but labor.
        /// </summary>
        [DatabaseColumn("IsUsingWageScaleFactors", SqlDbType.Bit, 1, HumanReadableIndex = 4.1f, IsDisplayedInLookUpEdit = false)]
        public virtual bool IsUsingWageScaleFactors { get { return false;	} set {} }

		[DatabaseColumn("WageScale2Factor", SqlDbType.Float, 8, HumanReadableIndex = 4.2f, DecimalPrecision = DecimalPrecision.Productivity, EnablingProperty = "IsUsingWageScaleFactors", IsDisplayedInLookUpEdit = false)]
		public virtual double WageScale2Factor { get { return 0; } set {} }

		[DatabaseColumn("WageScale3Factor", SqlDbType.Float, 8, HumanReadableIndex = 4.3f, DecimalPrecision = DecimalPrecision.Productivity, EnablingProperty = "IsUsingWageScaleFactors", IsDisplayedInLookUpEdit = false)]
		public virtual double WageScale3Factor { get { return 0; } set {} }
        #endregion

		#region IQuoteable

		//returns 0 if not yet awarded
        protected internal UnitQuantity GetQuoteUnitCost(int categoryIndex)
        {
			if(IsAwarded)
			{
				UpdateQuoteCostsIfNeeded();

				return mQuoteCosts[categoryIndex];
			}
			else
			{
				return ZeroUnitQuantityObject;
			}
        }

		private void CalculateIsAwarded()
		{
			bool oldAwarded = mIsAwarded;

			// Awarded means a cost source exists, it is a quote source and an awardee is set; for
			// example, clearing AwardeeUID on an awarded resource makes this false.
			mIsAwarded = CostSource != null && CostSource.IsQuote && AwardeeUID != Guid.Empty;

			// Only a change from awarded to not awarded triggers Unaward; becoming awarded has no
			// side effect here.
			if(oldAwarded && !mIsAwarded)
			{
				Unaward();
			}
		}

		public bool IsSuspendedInQuotes
		{
			get
			{
				return IsSuspended;
			}
		}

		public UnitQuantity PlugUnitCost
		{
			get
			{
				// Forces the detail path, so scale 1, category 0 is returned even when awarded.
				return GetUnitCost(1, 0, true);
			}
		}

		public UnitQuantity DetailUnitCost
		{
			get
			{
				return ZeroUnitQuantityObject;
			}
		}

		public double DisplayedDetailUnitCost
		{
			get
			{
				return 0;
			}
		}

		public double DisplayedPlugUnitCost
		{
			get
			{
				return GetDisplayedUnitCostValue(PlugUnitCost);
			}
		}

		[DatabaseColumn("IsSuspended", SqlDbType.Bit, 1)]
		public bool IsSuspended { get { return GetColumnBool("IsSuspended"); } set { SetColumnValueDirect("IsSuspended", value); } }

		public Quantity Quantity { get { return UtilizationCount; } }
		
		public bool IsUtilized { get { return UtilizationCount.StoredValue != 0; } }

		public virtual string QuantityColumnName {  get { return "UtilizationCount"; } }

		public double DisplayedQuantity
		{
			get
			{
				return Quantity.DisplayValue;
			}
		}

		public double DbeAllowance
		{
			get
			{
				return MinorityGoalAllowance;
			}
		}

		public double TaxRate
		{
			get
			{
				return GetStandardTaxRate();
			}
		}

		/// <summary>
		/// The base class never refuses an award.
		/// </summary>
		public virtual bool IsAwardable(out string reasonWhyNot)
		{
			reasonWhyNot = null;
			return true;
		}

		public bool IsAwarded
		{
			get
			{
				return mIsAwarded;
			}
		}

		[DatabaseColumn("IsLocked", SqlDbType.Bit, 1)]
		public bool IsLocked { get { return GetColumnBool("IsLocked"); } set { SetColumnValueDirect("IsLocked", value); } }

		[DatabaseColumn("AwardeeUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid AwardeeUID
		{
			get { return GetColumnGuid("AwardeeUID"); }
			set
			{
				// Every write re-evaluates the awarded state, which may run Unaward.
				SetColumnValueDirect("AwardeeUID", value);

				CalculateIsAwarded();
			}
		}

		[DatabaseColumn("AwardeeDBEType", SqlDbType.Int, 4, IsEnumeration = true)]
		public int AwardeeDBEType { get { return GetColumnInt("AwardeeDBEType"); } set { SetColumnValueDirect("AwardeeDBEType", value); } }

		public void ChangeCurrency(Guid currencyUid)
		{
			// An empty or unchanged currency is ignored. OriginalCurrencyUID is written before the
			// lookup, so it is updated even when the target currency is not found and the currency
			// stays as it was.
			if (currencyUid != Guid.Empty && currencyUid != CurrencyUID)
			{
				mFactory.BeginBatchOperation(mJob);

				try
				{
					OriginalCurrencyUID = CurrencyUID;

					if (CurrencyFactory.GetFactory().GetCurrency(mJob, currencyUid) != null)
					{
						SetCurrencyUID(currencyUid, false);
					}
				}
				finally
				{
					mFactory.EndBatchOperation(mJob);
				}
			}
		}

		public void RestoreCurrency()
		{
			// Switches back only if the original currency still exists; OriginalCurrencyUID itself
			// is left unchanged.
			if (CurrencyFactory.GetFactory().GetCurrency(mJob, OriginalCurrencyUID) != null)
			{
				SetCurrencyUID(OriginalCurrencyUID, false);
			}
		}

		public void Award(IQuoteItem quoteItem, Guid currencyUid)
		{
			// While the flag is set, UpdateQuoteCosts does nothing, so the quote column writes
			// made during QuotableObjectUtils.Award do not each recompute; one recompute runs
			// after the flag is cleared.
			mIsAwarding = true;

			if (mQuoteCosts == null)
			{
				mQuoteCosts = CostCategoryManager.CreateArray<UnitQuantity>();
			}

			QuotableObjectUtils.Award(this, quoteItem, currencyUid);

			mIsAwarding = false;

			UpdateQuoteCosts();
		}
		
		/// <summary>
		/// Resets the source to plug, which calls CalculateIsAwarded again; the guard stops that
		/// nested call. Quote costs are dropped, and because mIsAwarded is false by then, UnitCost
		/// is refreshed from the detail costs, then billing is re-derived.
		/// </summary>
		private void Unaward()
		{
			if (!mIsUnawarding)
			{
				mIsUnawarding = true;

				if (!CostSource.IsPlug)
				{
					CostSource = CostSourceFactory.GetFactory().GetPlugCostSource(mJob);
				}

				mQuoteCosts = null;

				QuotableObjectUtils.Unaward(this);

				UnitCost = new UnitQuantity(this, GetUnitCost(1, 0));

				RefreshBillingInfo();

				mIsUnawarding = false;
			}
		}

		/// <summary>
		/// Turns raw per-category quote values into summarized ones. Every slot is reset to zero,
		/// and each leaf category's raw value is added to its own slot and to every ancestor found
		/// by following CostHierarchy until the index goes negative. For example, leaf 5 whose
		/// parent chain is 2, then 0, then -1 adds its raw value to slots 5, 2 and 0. Raw values
		/// stored on non-leaf categories are discarded.
		/// </summary>
		protected void SummarizeQuoteCosts()
		{
			if (mQuoteCosts != null)
			{
				UnitQuantity[] mNonSummarizedQuoteCosts = (UnitQuantity[])mQuoteCosts.Clone();

				for (int index = 0; index < CostCategoryManager.CostCategories.Count; ++index)
				{
					mQuoteCosts[index] = new UnitQuantity(this);
				}

				foreach (CostCategory parentCategory in CostCategoryManager.CostCategories)
				{
					if (!parentCategory.HasChildren)
					{
						int parentIndex = parentCategory.Index;

						if (mNonSummarizedQuoteCosts[parentIndex] != null)
						{
							mQuoteCosts[parentIndex].Add(mNonSummarizedQuoteCosts[parentIndex]);

							for (int categoryIndex = CostCategoryManager.CostHierarchy[parentCategory.Index];
								0 <= categoryIndex;
								categoryIndex = CostCategoryManager.CostHierarchy[categoryIndex])
							{
								mQuoteCosts[categoryIndex].Add(mNonSummarizedQuoteCosts[parentIndex]);
							}
						}
					}
				}

				if (IsAwarded)
				{
					bool wasProportionatelyWeighted = false;

					// During a job upgrade with proportional awarding, a resource whose unit cost
					// was zero and becomes non-zero once set to the quote total is reported to the
					// factory.
					if (BusinessObjectManager.Instance.IsJobUpgrading(mJob.Code) && AwardProportionately)
					{
						wasProportionatelyWeighted = BusinessObject.IsZero(UnitCost.Value);
					}

					UnitCost = mQuoteCosts[0];

					if (wasProportionatelyWeighted && !BusinessObject.IsZero(UnitCost.Value))
					{
						ResourceFactory.GetFactory().AddZeroCostUpgradedResource(this);
					}
				}
			}
		}

		public CostSource CostSource { get { return CostSourceFactory.GetFactory().GetCostSource(mJob, CostSourceUID); } set { if (value == null) CostSourceUID = Guid.Empty; else CostSourceUID = value.UID; } }

		[DatabaseColumn("CostSourceUID", SqlDbType.UniqueIdentifier, 16, IsNullAllowed = false, FactoryName = "TalvoNix.JobServices.CostSourceFactory")]
		public Guid CostSourceUID
		{
			get { return GetColumnGuid("CostSourceUID"); }
			set
			{
				// Every write re-evaluates the awarded state, so switching away from a quote
				// source unawards the resource.
				SetColumnValueDirect("CostSourceUID", value);

				CalculateIsAwarded();
			}
		}

		/// <summary>
		/// Counts quote resource items pointing at this UID; any count above zero means quotes
		/// exist.
		/// </summary>
		public bool HasQuotes { get { return BusinessObjectManager.Instance.GetFactory("QuoteResourceItems").GetBusinessObjectsCount(mJob, "ItemUID", UID) > 0; } }

		/// <summary>
		/// Only the first three tags map to columns; the remaining tag and user-defined members
		/// answer Guid.Empty or an empty string.
		/// </summary>
		public Guid UserTag1UID
		{
			get { return this.Tag1UID; }
		}

		public Guid UserTag2UID
		{
			get { return this.Tag2UID; }
		}

		public Guid UserTag3UID
		{
			get { return this.Tag3UID; }
		}

		public Guid UserTag4UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag5UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag6UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag7UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag8UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag9UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag10UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag11UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag12UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag13UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag14UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag15UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag16UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag17UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag18UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag19UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag20UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag21UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag22UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag23UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag24UID
		{
			get { return Guid.Empty; }
		}

		public Guid UserTag25UID
		{
			get { return Guid.Empty; }
		}

		public string UserDefined1
		{
			get { return string.Empty; }
		}

		public string UserDefined2
		{
			get { return string.Empty; }
		}

		public string UserDefined3
		{
			get { return string.Empty; }
		}

		public string UserDefined4
		{
			get { return string.Empty; }
		}

		public string UserDefined5
		{
			get { return string.Empty; }
		}

		public string UserDefined6
		{
			get { return string.Empty; }
		}

		public string UserDefined7
		{
			get { return string.Empty; }
		}

		public string UserDefined8
		{
			get { return string.Empty; }
		}

		public string UserDefined9
		{
			get { return string.Empty; }
		}

		public string UserDefined10
		{
			get { return string.Empty; }
		}

		public string UserDefined11
		{
			get { return string.Empty; }
		}

		public string UserDefined12
		{
			get { return string.Empty; }
		}

		public string UserDefined13
		{
			get { return string.Empty; }
		}

		public string UserDefined14
		{
			get { return string.Empty; }
		}

		public string UserDefined15
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Five subclass types count as quoteable; this decides the delete check and whether
		/// QuoteGroupUID and MinorityGoalAllowance are read-only.
		/// </summary>
		public bool IsQuoteable { get { return (this is RentedEquipmentResource || this is InstalledMaterialResource || this is InstalledEquipmentResource || this is SupplyResource || this is UniqueResource); } }

		public string ItemCode { get { return this.Code; } }

		public UnitQuantity GetUnitCostValue(CostSource costSource)
		{
			// A non-quote source gives the detail cost; a quote source uses GetUnitCost, which
			// still falls back to detail when not yet awarded.
			if (!costSource.IsQuote)
			{
				return PlugUnitCost;
			}
			else
			{
				return GetUnitCost(1, 0);
			}
		}

        public virtual string[] QuoteCostCategories { get { return new string[0]; } }

		/// <summary>
		/// Creates the array and fills it only when it is missing; during Award the fill is skipped
		/// by UpdateQuoteCosts, so the array stays as created until Award finishes.
		/// </summary>
		private void UpdateQuoteCostsIfNeeded()
		{
			if(mQuoteCosts == null)
			{
				mQuoteCosts = CostCategoryManager.CreateArray<UnitQuantity>();
				UpdateQuoteCosts();
			}
		}

		public void UpdateQuoteCosts()
		{
			// Skipped when no quote array exists or an award is in progress. Otherwise the
			// subclass stores raw values, they are summarized up the hierarchy, and the billing
			// columns are re-derived.
			if (mQuoteCosts != null && !mIsAwarding)
			{
				StoreQuoteCosts();
				SummarizeQuoteCosts();

				RefreshBillingInfo();
			}
		}

		/// <summary>
		/// The base implementation stores nothing, so the summarized quote costs of a plain
		/// Resource stay zero.
		/// </summary>
		protected virtual void StoreQuoteCosts()
		{
		}

		[DatabaseColumn("OriginalCurrencyUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid OriginalCurrencyUID { get { return GetColumnGuid("OriginalCurrencyUID"); } set { SetColumnValueDirect("OriginalCurrencyUID", value); } }

		[DatabaseColumn("QuotedQuantity", SqlDbType.Float, 8)]
		[ViewDependentColumn("QuotedQuantity", ViewDependency.UnitOfMeasure)]
		public Quantity QuotedQuantity
		{
			get { return GetColumnQuantity("QuotedQuantity"); }
			set { SetColumnValueDirect("QuotedQuantity", value); }
		}

		[DatabaseColumn("QuotedPrice", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.Money, FieldFormat = FieldFormat.Money)]
		[ViewDependentColumn("QuotedPrice", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity QuotedPrice
		{
			get { return GetColumnUnitQuantity("QuotedPrice"); }
			set
			{
				// While awarded, each quote column write recomputes quote costs; QuotedBond,
				// QuotedTaxes, QuotedTotal and QuotedConditions below do the same.
				SetColumnValueDirect("QuotedPrice", value);

				if (IsAwarded)
				{
					UpdateQuoteCosts();
				}
			}
		}

		[DatabaseColumn("QuotedBond", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.Money, FieldFormat = FieldFormat.Money)]
		[ViewDependentColumn("QuotedBond", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity QuotedBond
		{
			get { return GetColumnUnitQuantity("QuotedBond"); }
			set
			{
				SetColumnValueDirect("QuotedBond", value);

				if (IsAwarded)
				{
					UpdateQuoteCosts();
				}
			}
		}

		[DatabaseColumn("QuotedTaxes", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.Money, FieldFormat = FieldFormat.Money)]
		[ViewDependentColumn("QuotedTaxes", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity QuotedTaxes
		{
			get { return GetColumnUnitQuantity("QuotedTaxes"); }
			set
			{
				SetColumnValueDirect("QuotedTaxes", value);

				if (IsAwarded)
				{
					UpdateQuoteCosts();
				}
			}
		}

		[DatabaseColumn("QuotedTotal", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.Money, FieldFormat = FieldFormat.Money)]
		[ViewDependentColumn("QuotedTotal", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity QuotedTotal
		{
			get { return GetColumnUnitQuantity("QuotedTotal"); }
			set
			{
				SetColumnValueDirect("QuotedTotal", value);

				if (IsAwarded)
				{
					UpdateQuoteCosts();
				}
			}
		}

		[DatabaseColumn("QuotedConditions", SqlDbType.Float, 8, DecimalPrecision = DecimalPrecision.Money, FieldFormat = FieldFormat.Money)]
		[ViewDependentColumn("QuotedConditions", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity QuotedConditions
		{
			get { return GetColumnUnitQuantity("QuotedConditions"); }
			set
			{
				SetColumnValueDirect("QuotedConditions", value);

				if (IsAwarded)
				{
					UpdateQuoteCosts();
				}
			}
		}

		[DatabaseColumn("QuotedCompanyName", SqlDbType.NVarChar, 200, HumanReadableIndex = 9.02f, IsReadOnly = true, IsDisplayedInLookUpEdit = false)]
		public string QuotedCompanyName { get { return GetColumnString("QuotedCompanyName"); } set { SetColumnValueDirect("QuotedCompanyName", value); } }

		[DatabaseColumn("QuotedContactName", SqlDbType.NVarChar, 80)]
		public string QuotedContactName { get { return GetColumnString("QuotedContactName"); } set { SetColumnValueDirect("QuotedContactName", value); } }

		[DatabaseColumn("QuotedBusinessPhoneNumber", SqlDbType.NVarChar, 25)]
		public string QuotedBusinessPhoneNumber { get { return GetColumnString("QuotedBusinessPhoneNumber"); } set { SetColumnValueDirect("QuotedBusinessPhoneNumber", value); } }


		#endregion

		#region Fuel Consumption

		/// <summary>
		/// The base class returns empty strings; equipment cost calculation, HandleUnitCostChanged
		/// and IsPeriodTypeAwareCategory look categories up by these names.
		/// </summary>
		public virtual string CostDataEquipmentFieldName { get { return string.Empty; } }
		public virtual string CostDataUndefinedEquipmentFieldName { get { return string.Empty; } } 
		public virtual string CostDataOperationFieldName { get { return string.Empty; } }
		public virtual string CostDataFuelFieldName { get { return string.Empty; } }
		public virtual string CostDataMaintenanceLaborFieldName { get { return string.Empty; } }

		protected string FullCostDataIsByConsumptionFieldName
		{
			get
			{
				// Cached on first read, so a later change in CostDataFuelFieldName is not
				// reflected.
				if (mFullCostDataIsByConsumptionFieldName == null)
				{
					mFullCostDataIsByConsumptionFieldName = CostDataFuelFieldName + CostDataIsByConsumptionFieldName;
				}

				return mFullCostDataIsByConsumptionFieldName;
			}
		}

		public virtual bool IsFuelConsumptionEnabled
		{
			get { return false; }
		}

		public virtual bool IsTaxableResource
		{
			get
			{
				return false;
			}
		}

		public override BusinessObject GetUnitOfMeasureProvider(string columnName)
		{
			// The fuel consumption column takes its unit from the linked fuel cost; every other
			// column uses the default provider.
			if (columnName == "FuelConsumption")
			{
				return FuelCost;
			}

			return DefaultUnitOfMeasureProvider;
		}

		#endregion

		#region Equipment

		#region FuelConsumption

		/// <summary>
		/// A quantity whose unit provider is the owning resource's fuel cost. GetFuelCostValue
		/// multiplies the fuel cost's stored cost by the stored consumption, so a cost of 3.0 with
		/// a consumption of 4 gives 12; with no fuel cost it gives 0.
		/// </summary>
		[Serializable]
		private class FuelConsumptionRate : Quantity
		{
			public FuelConsumptionRate(Resource resource, double value, ViewDependentValueType valueType) : base (resource, value, valueType) { }
			protected FuelConsumptionRate(SerializationInfo info, StreamingContext context) : base(info, context) { }

			public UnitQuantity GetFuelCostValue()
			{
				double storedValue = UnitOfMeasureProvider != null ? ((FuelCost)UnitOfMeasureProvider).Cost.StoredValue * StoredValue : 0.0;
				return new UnitQuantity(ParentObject, storedValue, ViewDependentValueType.StoredValue);
			}

			protected override BusinessObject UnitOfMeasureProvider
			{
				get { return ParentObject is Resource ? ((Resource)ParentObject).FuelCost : null; }
			}
		}

		protected override IViewDependentValue CreateViewDependentValue(ColumnInfo info, double columnValue, ViewDependentValueType valueType)
		{
			// The FuelConsumption column gets this subclass so that CalcEquipmentCosts can cast
			// the value and price it.
			if (info.mColumnName == "FuelConsumption")
			{
				return new FuelConsumptionRate(this, columnValue, valueType); 
			}

			return base.CreateViewDependentValue(info, columnValue, valueType);
		}
		
		internal void OnFuelConsumptionUpdated()
		{
			// Old and new values are the same objects, so these calls serve only to make listeners
			// refresh the two columns.
			OnBusinessObjectUpdated("FuelConsumption", FuelConsumption, FuelConsumption, true);
			OnBusinessObjectUpdated("FuelTypeUnitOfMeasureName", FuelTypeUnitOfMeasureName, FuelTypeUnitOfMeasureName, true);
		}

		[DatabaseColumn("FuelConsumption", SqlDbType.Float, 8, HumanReadableIndex = 14, DecimalPrecision = DecimalPrecision.Productivity, EnablingProperty = "IsFuelConsumptionEnabled", IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("FuelConsumption", ViewDependency.UnitOfMeasure)]
		public Quantity FuelConsumption
		{
			get { return GetColumnQuantity("FuelConsumption");	}
			set
			{
				try
				{
					// The write and the equipment recompute share one batch, and the batch is
					// closed even if the recompute throws.
					Factory.BeginBatchOperation(mJob);

					SetColumnValueDirect("FuelConsumption", value);

					if (this is IEquipmentResource)
					{
						((IEquipmentResource)this).CalcEquipmentCosts();
					}
				}
				finally
				{
					Factory.EndBatchOperation(mJob);
				}
			}
		}

		[DatabaseColumn("FuelTypeUnitOfMeasureName", SqlDbType.NVarChar, 100 + 10, IsDatabaseColumn = false, HumanReadableIndex = 15, IsReadOnly = true, IsDisplayedInLookUpEdit = false)]
		public string FuelTypeUnitOfMeasureName
		{
			get
			{
				string ret = null;

				if (this is IEquipmentResource)
				{
					// Formats the fuel unit over the resource's unit, using the plugged-fuel
					// caption when no fuel cost is linked; non-equipment resources return null.
					ret = string.Format("{0}/{1}", FuelCost != null ? FuelCost.DisplayedUnitOfMeasure.GetDisplayColumnValue("Name").ToString() : UIContent.UnitOfMeasureFuelTypePlugged, DisplayedUnitOfMeasure.GetDisplayColumnValue("Name"));
				}

				return ret;
			}
		}
		
        public override void BeginEditEx()
        {
	        base.BeginEditEx();

	        // On the business object thread, costs already loaded join the edit after the base;
	        // EndEditEx ends them before the base, in reverse order.
	        if (BusinessObjectFactory.IsBusinessObjectThread && mCosts != null)
	        {
		        foreach (var cost in mCosts)
		        {
			        cost.BeginEdit();
		        }
	        }
        }

        public override void EndEditEx()
        {
	        if (BusinessObjectFactory.IsBusinessObjectThread && mCosts != null)
	        {
		        foreach (var cost in mCosts)
		        {
			        cost.EndEdit();
		        }
	        }

	        base.EndEditEx();
        }

        /// <summary>
        /// Hides columns that do not apply by returning null. Non-equipment hides fuel, period and
        /// utilization columns. Equipment shows 0 consumption without a fuel cost, and each
        /// Utilized column only for the active period type with non-hourly periods on. Waste and
        /// productivity are hidden where not allowed, except while filter values are sought, and
        /// Include is answered by a dependent cost item view context.
        /// </summary>
        protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
        {
			if (!(this is IEquipmentResource))
			{
				if (columnName == "FuelConsumption" ||
					columnName == "FuelCostUID" ||
					columnName == "FuelTypeUnitOfMeasureName" ||
					columnName == "AmountPerPeriod" ||
					columnName.StartsWith("HoursPer") ||
					columnName.StartsWith("Utilized"))
				{
					return null;
				}
			}
			else
			{
				if (columnName == "FuelConsumption")
				{
					return FuelCost == null ? 0 : FuelConsumption.DisplayValue;
				}

				if (columnName == "UtilizedDays")
				{
					if (!IsNonHourlyPeriodEnabled || PeriodTypeId != (int)PeriodTypes.Daily)
						return null;
				}

				if (columnName == "UtilizedWeeks")
				{
					if (!IsNonHourlyPeriodEnabled || PeriodTypeId != (int)PeriodTypes.Weekly)
						return null;
				}

				if (columnName == "UtilizedMonths")
				{
					if (!IsNonHourlyPeriodEnabled || PeriodTypeId != (int)PeriodTypes.Monthly)
						return null;
				}

				if (columnName == "UtilizedYears")
				{
					if (!IsNonHourlyPeriodEnabled || PeriodTypeId != (int)PeriodTypes.Yearly)
						return null;
				}
			}

			if (!IsSeekingFilterValue)
			{
				if (columnName == "WastePercent" && !CanHaveWaste)
					return null;

				if (columnName == "ProductivityFactor" && !CanHaveProductivityFactor)
					return null;
			}

			if (columnName == "Include" && ViewContext is IDependentCostItem)
	        {
		        return ((IDependentCostItem) ViewContext).IsIncluded(this);
	        }

	        return base.GetDisplayColumnValueEx(info, columnName);
        }

		#endregion

		#endregion

		#region Award Preferences

		/// <summary>
		/// AwardToUndefined, AwardToUndefinedSubcontract and AwardProportionately exclude each
		/// other: setting one true, when it reports a change, clears the other two. Setting any of
		/// them false writes nothing, so turning AwardToUndefined off leaves it on.
		/// </summary>
		[DatabaseColumn("AwardToUndefined", SqlDbType.Bit, 1)]
		public bool AwardToUndefined
		{
			get
			{
				return GetColumnBool("AwardToUndefined");
			}
			set
			{
				if (value && SetColumnValueDirect("AwardToUndefined", value))
				{
					SetColumnValueDirect("AwardToUndefinedSubcontract", false);
					SetColumnValueDirect("AwardProportionately", false);
				}
			}
		}

        [DatabaseColumn("AwardToUndefinedSubcontract", SqlDbType.Bit, 1)]
        public bool AwardToUndefinedSubcontract
        {
            get
            {
                return GetColumnBool("AwardToUndefinedSubcontract");
            }
            set
            {
				if (value && SetColumnValueDirect("AwardToUndefinedSubcontract", value))
				{
					SetColumnValueDirect("AwardToUndefined", false);
					SetColumnValueDirect("AwardProportionately", false);
				}
			}
        }

        [DatabaseColumn("AwardProportionately", SqlDbType.Bit, 1)]
        public bool AwardProportionately
        {
            get
            {
                return GetColumnBool("AwardProportionately");
            }
            set
            {
				if (value && SetColumnValueDirect("AwardProportionately", value))
				{
					SetColumnValueDirect("AwardToUndefined", false);
					SetColumnValueDirect("AwardToUndefinedSubcontract", false);
				}
			}
		}


        #endregion

		#region Billing

		[DatabaseColumn("IsBillable", SqlDbType.Bit, 1)]
		public bool IsBillable
		{
			get
			{
				return GetColumnBool("IsBillable");
			}
			set
			{
				SetColumnValueDirect("IsBillable", value);
			}
		}

		/// <summary>
		/// Read-only; SetBillingInfo writes it with a copy of the scale's cost. ChargeRate2 and
		/// ChargeRate3 below follow the same rule.
		/// </summary>
		[DatabaseColumn("ChargeRate1", SqlDbType.Float, 8, IsReadOnly = true, FieldFormat = FieldFormat.Money)]
		[ViewDependentColumn("ChargeRate1", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity ChargeRate1
		{
			get { return GetColumnUnitQuantity("ChargeRate1"); }
			set { SetColumnValueDirect("ChargeRate1", value); }
		}

		[DatabaseColumn("ChargeRate2", SqlDbType.Float, 8, IsReadOnly = true, FieldFormat = FieldFormat.Money)]
		[ViewDependentColumn("ChargeRate2", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity ChargeRate2
		{
			get { return GetColumnUnitQuantity("ChargeRate2"); }
			set { SetColumnValueDirect("ChargeRate2", value); }
		}

		[DatabaseColumn("ChargeRate3", SqlDbType.Float, 8, IsReadOnly = true, FieldFormat = FieldFormat.Money)]
		[ViewDependentColumn("ChargeRate3", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity ChargeRate3
		{
			get { return GetColumnUnitQuantity("ChargeRate3"); }
			set { SetColumnValueDirect("ChargeRate3", value); }
		}

		[DatabaseColumn("BillingRate1", SqlDbType.Float, 8, HumanReadableIndex = 28.4f, FieldFormat = FieldFormat.Money, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("BillingRate1", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity BillingRate1
		{
			get
			{
				return GetColumnUnitQuantity("BillingRate1");
			}
			set
			{
				// Entering a billing rate makes it the driver for scale 1; the other billing and
				// markup setters below do the same for their scales.
				SetBillingInfo(1, BillingInfoDrivers.BillingRate, value);
			}
		}

		[DatabaseColumn("BillingRate2", SqlDbType.Float, 8, HumanReadableIndex = 28.5f, FieldFormat = FieldFormat.Money, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("BillingRate2", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity BillingRate2
		{
			get
			{
				return GetColumnUnitQuantity("BillingRate2");
			}
			set
			{
				SetBillingInfo(2, BillingInfoDrivers.BillingRate, value);
			}
		}

		[DatabaseColumn("BillingRate3", SqlDbType.Float, 8, HumanReadableIndex = 28.6f, FieldFormat = FieldFormat.Money, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("BillingRate3", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity BillingRate3
		{
			get
			{
				return GetColumnUnitQuantity("BillingRate3");
			}
			set
			{
				SetBillingInfo(3, BillingInfoDrivers.BillingRate, value);
			}
		}

		[DatabaseColumn("BillingRateMarkup1", SqlDbType.Float, 8, HumanReadableIndex = 28.41f, FieldFormat = FieldFormat.Money, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("BillingRateMarkup1", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity BillingRateMarkup1
		{
			get
			{
				return GetColumnUnitQuantity("BillingRateMarkup1");
			}
			set
			{
				SetBillingInfo(1, BillingInfoDrivers.Markup, value);
			}
		}

		[DatabaseColumn("BillingRateMarkup2", SqlDbType.Float, 8, HumanReadableIndex = 28.51f, FieldFormat = FieldFormat.Money, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("BillingRateMarkup2", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity BillingRateMarkup2
		{
			get
			{
				return GetColumnUnitQuantity("BillingRateMarkup2");
			}
			set
			{
				SetBillingInfo(2, BillingInfoDrivers.Markup, value);
			}
		}

		[DatabaseColumn("BillingRateMarkup3", SqlDbType.Float, 8, HumanReadableIndex = 28.61f, FieldFormat = FieldFormat.Money, IsDisplayedInLookUpEdit = false)]
		[ViewDependentColumn("BillingRateMarkup3", ViewDependency.UnitOfMeasure | ViewDependency.Currency, IsUnitValue = true)]
		public UnitQuantity BillingRateMarkup3
		{
			get
			{
				return GetColumnUnitQuantity("BillingRateMarkup3");
			}
			set
			{
				SetBillingInfo(3, BillingInfoDrivers.Markup, value);
			}
		}

        [DatabaseColumn("BillingRateMarkupPercent1", SqlDbType.Float, 8, HumanReadableIndex=28.42f, DecimalPrecision = DecimalPrecision.Percent, IsDisplayedInLookUpEdit = false)]
		public double BillingRateMarkupPercent1
        {
            get { return GetColumnDouble("BillingRateMarkupPercent1"); }
            set { SetBillingInfo(1, BillingInfoDrivers.PercentMarkup, value); }
        }

        [DatabaseColumn("BillingRateMarkupPercent2", SqlDbType.Float, 8, HumanReadableIndex = 28.52f, DecimalPrecision = DecimalPrecision.Percent, IsDisplayedInLookUpEdit = false)]
        public double BillingRateMarkupPercent2
        {
            get { return GetColumnDouble("BillingRateMarkupPercent2"); }
            set { SetBillingInfo(2, BillingInfoDrivers.PercentMarkup, value); }
        }

        [DatabaseColumn("BillingRateMarkupPercent3", SqlDbType.Float, 8, HumanReadableIndex = 28.62f, DecimalPrecision = DecimalPrecision.Percent, IsDisplayedInLookUpEdit = false)]
        public double BillingRateMarkupPercent3
        {
            get { return GetColumnDouble("BillingRateMarkupPercent3"); }
            set { SetBillingInfo(3, BillingInfoDrivers.PercentMarkup, value); }
        }

		/// <summary>
		/// Re-derives the billing rate, markup and markup percent of one scale from the value its
		/// driver names. It must run on the business object thread, and scales outside 1 to 3 are
		/// ignored. A null columnValue reuses the stored input, which is how RefreshBillingInfo
		/// recalculates.
		/// </summary>
		public void SetBillingInfo(int scale, BillingInfoDrivers driver, object columnValue)
		{
			if (!BusinessObjectFactory.IsBusinessObjectThread)
			{
				throw new ApplicationException("Attempt to call Resource.SetBillingInfo() from non-BO thread");
			}

			if (scale >= 1 && scale <= 3)
			{
				string rateColumnName = "BillingRate" + scale;
				string markupColumnName = "BillingRateMarkup" + scale;
				string markupPercentColumnName = "BillingRateMarkupPercent" + scale;
				string driverColumnName = "BillingInfoDriver" + scale;
				string chargeRateColumnName = "ChargeRate" + scale;

				double oldChargeRate = GetColumnUnitQuantity(chargeRateColumnName).StoredValue;
				double oldBillingRate = GetColumnUnitQuantity(rateColumnName).StoredValue;
				double oldMarkup = GetColumnUnitQuantity(markupColumnName).StoredValue;
				double oldPercentMarkup = GetColumnDouble(markupPercentColumnName);

				mFactory.BeginBatchOperation(mJob);

				UnitQuantity totalCost;

				// Scale 1 of an awarded resource is priced from QuotedTotal; every other case uses
				// the scale's detail cost in category 0.
				if (IsAwarded && scale == 1)
				{
					totalCost = QuotedTotal;
				}
				else
				{
					totalCost = GetUnitCost(scale, 0, true);
				}

				switch (driver)
				{
					// The billing rate becomes a copy of the cost itself, with markup and percent
					// computed as their difference.
					case BillingInfoDrivers.ChargeRate:
					{
						UnitQuantity total = (UnitQuantity)totalCost.Clone();
						UnitQuantity markup = total - totalCost;
						double percentMarkup = totalCost.StoredValue == 0 ? 0 : (markup / totalCost) * 100;

						SetColumnValueDirect(rateColumnName, total);
						SetColumnValueDirect(markupColumnName, markup);
						SetColumnValueDirect(markupPercentColumnName, percentMarkup);
						break;
					}
					// Rate 100 on cost 80 gives markup 20 and 25 percent; a zero cost gives 0
					// percent instead of dividing by zero.
					case BillingInfoDrivers.BillingRate:
					{
						if (columnValue != null)
						{
							SetColumnValueDirect(rateColumnName, columnValue);
						}

						UnitQuantity markup = GetColumnUnitQuantity(rateColumnName) - totalCost;
						double percentMarkup = totalCost.StoredValue == 0 ? 0 : (markup / totalCost) * 100;

						SetColumnValueDirect(markupColumnName, markup);
						SetColumnValueDirect(markupPercentColumnName, percentMarkup);
						break;
					}
					// Markup 20 on cost 80 gives a rate of 100 and 25 percent.
					case BillingInfoDrivers.Markup:
					{
						if (columnValue != null)
						{
							SetColumnValueDirect(markupColumnName, columnValue);
						}

						UnitQuantity markup = GetColumnUnitQuantity(markupColumnName);
						UnitQuantity total = markup + totalCost;
						double percentMarkup = totalCost.StoredValue == 0 ? 0 : (markup / totalCost) * 100;

						SetColumnValueDirect(rateColumnName, total);
						SetColumnValueDirect(markupPercentColumnName, percentMarkup);
						break;
					}
					// 25 percent on cost 80 gives markup 20 and a rate of 100.
					case BillingInfoDrivers.PercentMarkup:
					{
						if (columnValue != null)
						{
							SetColumnValueDirect(markupPercentColumnName, columnValue);
						}

						double percentMarkup = GetColumnDouble(markupPercentColumnName);
						UnitQuantity markup = totalCost  * (percentMarkup / 100.0);
						UnitQuantity total = markup + totalCost;

						SetColumnValueDirect(rateColumnName, total);
						SetColumnValueDirect(markupColumnName, markup);

						break;
					}
				}
				 
				// The driver column records which input was used, so later refreshes keep it fixed
				// and recompute the rest.
				SetColumnValueDirect(driverColumnName, driver);
				SetColumnValueDirect(chargeRateColumnName, (UnitQuantity)totalCost.Clone());

				mFactory.EndBatchOperation(mJob);

				var resourceCost = ResourceCostFactory.GetFactory().GetResourceCost(mJob, this, scale);

				// The scale's ResourceCost is notified only if one of its four billing values
				// moved by more than 1e-8 from the values read before the batch, which avoids
				// update traffic on unchanged values.
				if (Math.Abs(oldChargeRate - resourceCost.ChargeRate.StoredValue) > 0.00000001
					|| Math.Abs(oldBillingRate - resourceCost.BillingRate.StoredValue) > 0.00000001
					|| Math.Abs(oldMarkup - resourceCost.BillingRateMarkup.StoredValue) > 0.00000001
					|| Math.Abs(oldPercentMarkup - resourceCost.BillingRateMarkupPercent) > 0.00000001)
				{
					resourceCost.OnBusinessObjectUpdated("ChargeRate", resourceCost.ChargeRate);
				}
			}
		}

		/// <summary>
		/// Runs SetBillingInfo for every loaded scale with its stored driver and no new value, so
		/// the derived columns follow a changed cost; SetBillingInfo ignores scales beyond 3.
		/// </summary>
		protected internal void RefreshBillingInfo()
		{
			for (int i = 1; i <= NumberOfScales; ++i)
			{
				SetBillingInfo(i, (BillingInfoDrivers)GetColumnInt("BillingInfoDriver" + i), null);
			}
		}

        [DatabaseColumn("BillingInfoDriver1", SqlDbType.Int, 4, IsEnumeration = true)]
        public int BillingInfoDriver1 { get { return GetColumnInt("BillingInfoDriver1");	} set { SetColumnValueDirect("BillingInfoDriver1", value); } }

        [DatabaseColumn("BillingInfoDriver2", SqlDbType.Int, 4, IsEnumeration = true)]
        public int BillingInfoDriver2 { get { return GetColumnInt("BillingInfoDriver2"); } set { SetColumnValueDirect("BillingInfoDriver2", value); } }

        [DatabaseColumn("BillingInfoDriver3", SqlDbType.Int, 4, IsEnumeration = true)]
        public int BillingInfoDriver3 { get { return GetColumnInt("BillingInfoDriver3"); } set { SetColumnValueDirect("BillingInfoDriver3", value); } }
		#endregion

		#region Period Types

		[DatabaseColumn("IsNonHourlyPeriodEnabled", SqlDbType.Bit, 1, HumanReadableIndex = 16)]
		public bool IsNonHourlyPeriodEnabled
		{
			get { return GetColumnBool("IsNonHourlyPeriodEnabled"); }
			set
			{
				// Equipment writes the flag and recomputes its period costs in one batch, closed
				// even on failure; other types just write the flag.
				if (this is IEquipmentResource)
				{
					try
					{
						mFactory.BeginBatchOperation(mJob);

						SetColumnValueDirect("IsNonHourlyPeriodEnabled", value);
						((IEquipmentResource)this).CalcEquipmentCosts();
					}
					finally
					{
						mFactory.EndBatchOperation(mJob);
					}
				}
				else
				{
					SetColumnValueDirect("IsNonHourlyPeriodEnabled", value);
				}
			}
		}

		public enum PeriodTypes { Daily = 0, Weekly = 1, Monthly = 2, Yearly = 3 };

		[DatabaseColumn("PeriodTypeId", SqlDbType.Int, 4, IsEnumeration = true)]
		public int PeriodTypeId
		{
			get { return GetColumnInt("PeriodTypeId"); }
			set
			{
				if (this is IEquipmentResource)
				{
					try
					{
						mFactory.BeginBatchOperation(mJob);

						SetColumnValueDirect("PeriodTypeId", value);
						((IEquipmentResource)this).CalcEquipmentCosts();
					}
					finally
					{
						mFactory.EndBatchOperation(mJob);
					}
				}
				else
				{
					SetColumnValueDirect("PeriodTypeId", value);
				}
			}
		}

		[DatabaseColumn("PeriodType", SqlDbType.NVarChar, 20, IsDatabaseColumn = false, UsePredefinedValues = true, IsLocalized = true, HumanReadableIndex = 17)]
		public string PeriodType
		{
			// The stored id is shown as the enum member name.
			get { return Enum.GetName(typeof(PeriodTypes), (PeriodTypes)PeriodTypeId); }
			set
			{
				var oldValue = PeriodType;

				PeriodTypes newValue;
				// Parsing is case-sensitive, and an unknown string is ignored; a valid one sets
				// the id and raises updates for the period columns derived from it.
				if (Enum.TryParse(value, false, out newValue))
				{
					PeriodTypeId = (int)newValue;
					OnBusinessObjectUpdated("PeriodType", oldValue, PeriodType);
					OnBusinessObjectUpdated("AmountPerPeriod", 0, AmountPerPeriod, true);
					OnBusinessObjectUpdated("HoursPerPeriod", 0, HoursPerPeriod, true);
					OnBusinessObjectUpdated("UtilizedPeriods", 0, UtilizedPeriods, true);
				}
			}
		}

		[DatabaseColumn("AmountPerDay", SqlDbType.Float, 8)]
		[ViewDependentColumn("AmountPerDay", ViewDependency.Currency)]
		public double AmountPerDay
		{
			get { return GetColumnDouble("AmountPerDay"); }
			set { SetColumnValueDirect("AmountPerDay", value); }
		}

		[DatabaseColumn("AmountPerWeek", SqlDbType.Float, 8)]
		[ViewDependentColumn("AmountPerWeek", ViewDependency.Currency)]
		public double AmountPerWeek
		{
			get { return GetColumnDouble("AmountPerWeek"); }
			set { SetColumnValueDirect("AmountPerWeek", value); }
		}

		[DatabaseColumn("AmountPerMonth", SqlDbType.Float, 8)]
		[ViewDependentColumn("AmountPerMonth", ViewDependency.Currency)]
		public double AmountPerMonth
		{
			get { return GetColumnDouble("AmountPerMonth"); }
			set { SetColumnValueDirect("AmountPerMonth", value); }
		}

		[DatabaseColumn("AmountPerYear", SqlDbType.Float, 8)]
		[ViewDependentColumn("AmountPerYear", ViewDependency.Currency)]
		public double AmountPerYear
		{
			get { return GetColumnDouble("AmountPerYear"); }
			set { SetColumnValueDirect("AmountPerYear", value); }
		}

		[DatabaseColumn("AmountPerPeriod", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 18, DecimalPrecision = DecimalPrecision.Money, FieldFormat = FieldFormat.Money)]
		[ViewDependentColumn("AmountPerPeriod", ViewDependency.Currency)]
		public double AmountPerPeriod
		{
			// Reads the per-period column chosen by PeriodTypeId; an id outside the enum gives
			// 0.0.
			get
			{
				if (PeriodTypeId == (int)PeriodTypes.Yearly)
				{
					return AmountPerYear;
				}
				else if (PeriodTypeId == (int)PeriodTypes.Monthly)
				{
					return AmountPerMonth;
				}
				else if (PeriodTypeId == (int)PeriodTypes.Weekly)
				{
					return AmountPerWeek;
				}
				else if (PeriodTypeId == (int)PeriodTypes.Daily)
				{
					return AmountPerDay;
				}
				else
				{
					return 0.0;
				}
			}
			set
			{
				double oldValue = AmountPerPeriod;

				try
				{
					mFactory.BeginBatchOperation(mJob);

					// The value goes into AmountPerPeriod and into the per-type column chosen by
					// PeriodTypeId, so the id must be a PeriodTypes value for the second write to
					// have a column name.
					SetColumnValueDirect("AmountPerPeriod", value);

					string colName = null;
				
					if (PeriodTypeId == (int)PeriodTypes.Daily)
					{
						colName = "AmountPerDay";
					}
					else if (PeriodTypeId == (int)PeriodTypes.Weekly)
					{
						colName = "AmountPerWeek";
					}
					else if (PeriodTypeId == (int)PeriodTypes.Monthly)
					{
						colName = "AmountPerMonth";
					}
					else if (PeriodTypeId == (int)PeriodTypes.Yearly)
					{
						colName = "AmountPerYear";
					}
				
					SetColumnValueDirect(colName, value);

					if (this is IEquipmentResource)
					{
						((IEquipmentResource)this).CalcEquipmentCosts();
					}

					// Registers a custom undo with the old value unless the current request is
					// itself an undo, which would otherwise record the undo as a new change.
					if(BusinessObjectFactory.CurrentColumnChangeRequest != null
						&& BusinessObjectFactory.CurrentColumnChangeRequest.UndoOfRequestUID == Guid.Empty)
					{
						mFactory.OnUndoCustomColumnChangeRequest(mJob, BusinessObjectFactory.CurrentRequest.UID, UID, colName, value, oldValue);
					}
				}
				finally
				{
					mFactory.EndBatchOperation(mJob);
				}
				
				// After the batch, only the Utilized column for the active period type, plus
				// UtilizedPeriods, is announced.
				if (PeriodTypeId == (int)PeriodTypes.Yearly)
				{
					OnBusinessObjectUpdated("UtilizedYears", 0, UtilizedYears, true);
				}
				else if (PeriodTypeId == (int)PeriodTypes.Monthly)
				{
					OnBusinessObjectUpdated("UtilizedMonths", 0, UtilizedMonths, true);
				}
				else if (PeriodTypeId == (int)PeriodTypes.Weekly)
				{
					OnBusinessObjectUpdated("UtilizedWeeks", 0, UtilizedWeeks, true);
				}
				else if (PeriodTypeId == (int)PeriodTypes.Daily)
				{
					OnBusinessObjectUpdated("UtilizedDays", 0, UtilizedDays, true);
				}
				OnBusinessObjectUpdated("UtilizedPeriods", 0, UtilizedPeriods, true);
			}
		}

		/// <summary>
		/// Recomputes scale 1 only, within one edit closed in finally. With non-hourly periods, the
		/// equipment category's children are cleared and the undefined equipment category gets
		/// AmountPerPeriod divided by HoursPerPeriod through GetGoodValue; 800 per day over 8 hours
		/// gives 100. Fuel gets consumption times fuel cost, an auto-calculated maintenance labor
		/// category is set to 0, taxed types recalculate taxes, and scale 1 is summarized.
		/// </summary>
		public void CalcEquipmentCosts()
		{
			try
			{
				Costs[0].BeginEdit();

				if(IsNonHourlyPeriodEnabled)
				{
					CostCategory eqCat = CostCategoryManager.GetCostCategory(CostDataEquipmentFieldName);
					if(eqCat != null)
						Costs[0].ClearChildCosts(eqCat, true);

					// Each category lookup is skipped when the index comes back negative.
					int undefinedEqCatIdx = CostCategoryManager.GetCostCategoryIndex(CostDataUndefinedEquipmentFieldName);
					if(undefinedEqCatIdx >= 0)
						Costs[0].UnitCost[undefinedEqCatIdx, true] = GetGoodValue(AmountPerPeriod / HoursPerPeriod);
				}

				if (IsFuelConsumptionEnabled)
				{
					int feCatIdx = CostCategoryManager.GetCostCategoryIndex(CostDataFuelFieldName);
					if (feCatIdx >= 0)
						Costs[0].UnitCost[feCatIdx, true] = ((FuelConsumptionRate)FuelConsumption).GetFuelCostValue().StoredValue;
				}

				if(AutoCalcMaintenanceLaborManHours)
				{
					int mlCatIdx = CostCategoryManager.GetCostCategoryIndex(CostDataMaintenanceLaborFieldName);
					if(mlCatIdx >= 0)
						Costs[0].UnitCost[mlCatIdx, true] = 0;
				}

				if (this is TaxedResource)
				{
					((TaxedResource)this).CalcTaxes(1);
				}

				SummarizeCosts(1);
			}
			finally
			{
				Costs[0].EndEdit();
			}

			if (IsFuelConsumptionEnabled)
			{
				OnBusinessObjectUpdated("FuelTypeUnitOfMeasureName", FuelTypeUnitOfMeasureName, FuelTypeUnitOfMeasureName, true);
			}
		}

		//special rule for Equipment Rates style cost categories
		public bool IsPeriodTypeAwareCategory(CostCategory cat)
		{
			if (cat.Name == CostDataEquipmentFieldName)
				return true;
			else
			{
				// Get the Equipment Rates category
				CostCategory eqCat = CostCategoryManager.GetCostCategory(CostDataEquipmentFieldName);
				if (eqCat != null)
				{
					// Check if cat is a child category of the Equipment Rates category
					for (CostCategory iter = cat.Parent; iter != null; iter = iter.Parent)
					{
						if (iter == eqCat)
							return true;
					}
				}
			}

			return false;
		}

		[DatabaseColumn("HoursPerYear", SqlDbType.Float, 8)]
		public double HoursPerYear
		{
			get { return GetColumnDouble("HoursPerYear"); }
			set { SetColumnValueDirect("HoursPerYear", value); }
		}

		[DatabaseColumn("HoursPerMonth", SqlDbType.Float, 8)]
		public double HoursPerMonth
		{
			get { return GetColumnDouble("HoursPerMonth"); }
			set { SetColumnValueDirect("HoursPerMonth", value); }
		}

		[DatabaseColumn("HoursPerWeek", SqlDbType.Float, 8)]
		public double HoursPerWeek
		{
			get { return GetColumnDouble("HoursPerWeek"); }
			set { SetColumnValueDirect("HoursPerWeek", value); }
		}

		[DatabaseColumn("HoursPerDay", SqlDbType.Float, 8)]
		public double HoursPerDay
		{
			get { return GetColumnDouble("HoursPerDay"); }
			set { SetColumnValueDirect("HoursPerDay", value); }
		}

		[DatabaseColumn("HoursPerPeriod", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 19)]
		public double HoursPerPeriod
		{
			get
			{
				if (PeriodTypeId == (int)PeriodTypes.Yearly)
				{
					return HoursPerYear;
				}
				else if (PeriodTypeId == (int)PeriodTypes.Monthly)
				{
					return HoursPerMonth;
				}
				else if (PeriodTypeId == (int)PeriodTypes.Weekly)
				{
					return HoursPerWeek;
				}
				else if (PeriodTypeId == (int)PeriodTypes.Daily)
				{
					return HoursPerDay;
				}
				else // Hourly, lump sum, quantity: 1 is a safe divisor
				{
					return 1.0;
				}
			}
			set
			{
				// Works like the AmountPerPeriod setter: it writes the period value and the
				// per-type column, recomputes equipment, records undo and announces the Utilized
				// columns.
				double oldValue = HoursPerPeriod;

				try
				{
					mFactory.BeginBatchOperation(mJob);

					SetColumnValueDirect("HoursPerPeriod", value);

					string colName = null;
		
					if (PeriodTypeId == (int)PeriodTypes.Daily)
					{
						colName = "HoursPerDay";
					}
					else if (PeriodTypeId == (int)PeriodTypes.Weekly)
					{
						colName = "HoursPerWeek";
					}
					else if (PeriodTypeId == (int)PeriodTypes.Monthly)
					{
						colName = "HoursPerMonth";
					}
					else if (PeriodTypeId == (int)PeriodTypes.Yearly)
					{
						colName = "HoursPerYear";
					}
		
					SetColumnValueDirect(colName, value);

					if (this is IEquipmentResource)
					{
						((IEquipmentResource)this).CalcEquipmentCosts();
					}

					if(BusinessObjectFactory.CurrentColumnChangeRequest != null
						&& BusinessObjectFactory.CurrentColumnChangeRequest.UndoOfRequestUID == Guid.Empty)
					{
						mFactory.OnUndoCustomColumnChangeRequest(mJob, BusinessObjectFactory.CurrentRequest.UID, UID, colName, value, oldValue);
					}
				}
				finally
				{
					mFactory.EndBatchOperation(mJob);
				}

				if(PeriodTypeId == (int)PeriodTypes.Yearly)
				{
					OnBusinessObjectUpdated("UtilizedYears", 0, UtilizedYears, true);
				}
				else if(PeriodTypeId == (int)PeriodTypes.Monthly)
				{
					OnBusinessObjectUpdated("UtilizedMonths", 0, UtilizedMonths, true);
				}
				else if(PeriodTypeId == (int)PeriodTypes.Weekly)
				{
					OnBusinessObjectUpdated("UtilizedWeeks", 0, UtilizedWeeks, true);
				}
				else if(PeriodTypeId == (int)PeriodTypes.Daily)
				{
					OnBusinessObjectUpdated("UtilizedDays", 0, UtilizedDays, true);
				}
				OnBusinessObjectUpdated("UtilizedPeriods", 0, UtilizedPeriods, true);
			}
		}

		[DatabaseColumn("UtilizedDays", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 20, DecimalPrecision = DecimalPrecision.Productivity, SummaryFormat = "{0:n}", IsDisplayedInLookUpEdit = false)]
		public double UtilizedDays
		{
			// Each Utilized column is non-zero only for equipment whose active period matches;
			// UtilizedPeriods follows whichever type is active.
			get { return GetUtilizedPeriods(PeriodTypes.Daily, HoursPerDay); }
		}

		[DatabaseColumn("UtilizedWeeks", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 21, DecimalPrecision = DecimalPrecision.Productivity, SummaryFormat = "{0:n}", IsDisplayedInLookUpEdit = false)]
		public double UtilizedWeeks
		{
			get { return GetUtilizedPeriods(PeriodTypes.Weekly, HoursPerWeek); }
		}

		[DatabaseColumn("UtilizedMonths", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 22, DecimalPrecision = DecimalPrecision.Productivity, SummaryFormat = "{0:n}", IsDisplayedInLookUpEdit = false)]
		public double UtilizedMonths
		{
			get { return GetUtilizedPeriods(PeriodTypes.Monthly, HoursPerMonth); }
		}

		[DatabaseColumn("UtilizedYears", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 23, DecimalPrecision = DecimalPrecision.Productivity, SummaryFormat = "{0:n}", IsDisplayedInLookUpEdit = false)]
		public double UtilizedYears
		{
			get { return GetUtilizedPeriods(PeriodTypes.Yearly, HoursPerYear); }
		}

		[DatabaseColumn("UtilizedPeriods", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true)]
		public double UtilizedPeriods
		{
			get { return GetUtilizedPeriods((PeriodTypes)PeriodTypeId, HoursPerPeriod); }
		}
		#endregion

		#region Change Tracking

		[DatabaseColumn("LastChanged", SqlDbType.DateTime, 8, IsDateDefaultNow = true, IsReadOnly = true, HumanReadableIndex = 30, IsDisplayedInLookUpEdit = false)]
		public DateTime LastChanged { get { return GetColumnDateTime("LastChanged"); } set { SetColumnValueDirect("LastChanged", value.ToUniversalTime()); } }

		[DatabaseColumn("LastChangedBy", SqlDbType.NVarChar, 50, IsReadOnly = true, HumanReadableIndex = 31, IsDisplayedInLookUpEdit = false)]
		public string LastChangedBy { get { return GetColumnString("LastChangedBy"); } set { SetColumnValueDirect("LastChangedBy", value); } }

		[DatabaseColumn("SourceJobCode", SqlDbType.NVarChar, 200, IsReadOnly = true, HumanReadableIndex = 32, IsDisplayedInLookUpEdit = false)]
		public string SourceJobCode { get { return GetColumnString("SourceJobCode"); } set { SetColumnValueDirect("SourceJobCode", value); } }

		[DatabaseColumn("SourceSystemName", SqlDbType.NVarChar, 200, IsReadOnly = true, HumanReadableIndex = 33, IsDisplayedInLookUpEdit = false)]
		public string SourceSystemName { get { return GetColumnString("SourceSystemName"); } set { SetColumnValueDirect("SourceSystemName", value); } }

		[DatabaseColumn("SourceSystemID", SqlDbType.NVarChar, 50, IsDisplayedInLookUpEdit = false)]
		public string SourceSystemID { get { return GetColumnString("SourceSystemID"); } set { SetColumnValueDirect("SourceSystemID", value); } }
		#endregion

		/// <summary>
		/// Utilization in display units divided by hours per period, through GetGoodValue: 120
		/// hours at 8 hours per day gives 15 days. Non-equipment resources and inactive period
		/// types give 0.
		/// </summary>
		private double GetUtilizedPeriods(PeriodTypes periodType, double hoursPerPeriod)
		{
			if (!(this is IEquipmentResource) || PeriodTypeId != (int)periodType)
				return 0;

			return GetGoodValue(UtilizationCount.DisplayValue / hoursPerPeriod);
		}

		/// <summary>
		/// Locks columns that do not apply to this type or state: wage scale factors outside labor,
		/// quote columns on non-quoteable types, and fuel or period columns on non-equipment.
		/// Period inputs also lock while non-hourly periods are off, auto-calculation when the job
		/// disables it, and the unique assembly unless auto-calculation and unique assembly are
		/// both on.
		/// </summary>
		public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
		{
			if (columnName == "IsUsingWageScaleFactors" && !(this is LaborResource))
			{
				return true;
			}

			if (columnName == "QuoteGroupUID" || columnName == "MinorityGoalAllowance")
			{
				if (!IsQuoteable)
				{
					return true;
				}
			}

			if (columnName == "FuelCostUID" && !(this is IEquipmentResource))
			{
				return true;
			}

			if (columnName == "IsNonHourlyPeriodEnabled" && !(this is IEquipmentResource))
			{
				return true;
			}

			if (columnName == "PeriodType" || columnName == "AmountPerPeriod" || columnName.StartsWith("HoursPer"))
			{
				if (!(this is IEquipmentResource) || !IsNonHourlyPeriodEnabled)
				{
					return true;
				}
			}

			if (columnName == "AutoCalcMaintenanceLaborManHours")
			{
				if (!(this is IEquipmentResource) || !mJob.AutoCalcMaintenanceLaborManHours)
				{
					return true;
				}
			}

			if (columnName == "MaintenanceLaborAssemblyUID")
			{
				if (!(this is IEquipmentResource) || !ActualAutoCalcMaintenanceLaborManHours || !UseUniqueMaintenanceLaborAssembly)
				{
					return true;
				}
			}

			return base.IsColumnReadOnly(columnName, inputSource);
		}

		public override bool IsOkToAskWhenChangingUnitOfMeasure
		{
			// The user is asked about converting values on a unit or currency change only when
			// there is a non-zero unit cost to convert.
			get { return !BusinessObject.IsZero(UnitCost); }
		}

		public override bool IsOkToAskWhenChangingCurrency
		{
			get { return !BusinessObject.IsZero(UnitCost); }
		}

		/// <param name="currencyProvider">The BO which provides the new currency, here it is probably always this, but this allows subclasses which have a different relationship with this to use this.</param>
		/// <param name="factor"></param>
		protected override void ConvertCurrencyDependentColumnValues(BusinessObject currencyProvider, double factor)
		{
			// After the base converts currency-dependent columns, equipment recomputes its period
			// and fuel categories in the new currency.
			base.ConvertCurrencyDependentColumnValues(currencyProvider, factor);

			if (this is IEquipmentResource)
			{
				((IEquipmentResource)this).CalcEquipmentCosts();
			}
		}

		public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource, ref object proposedValue, ref ValidationResult validationResult)
		{
			// Extra rules run only when the base accepts the value, and only on double proposals.
			// A negative maintenance man-hour factor on equipment and a productivity factor of
			// zero or less are rejected with errors added to the result, which is created if
			// missing.
			bool retVal = base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult);

			if (validationResult == null)
				validationResult = new ValidationResult();

			if (retVal)
			{
				// No negative factors please
				if (columnName == "MaintenanceManHourFactor" && this is IEquipmentResource &&
					proposedValue is double && ((double)proposedValue) < 0.0)
				{
					validationResult.AddError(columnName, GetHumanReadableName(columnName), UIContent.ValidateNumericNegative);
					retVal = false;
				}
				if (columnName == "ProductivityFactor" && proposedValue is double && ((double)proposedValue) <= 0.0)
				{
					validationResult.AddError(columnName, GetHumanReadableName(columnName), UIContent.ValidateNumericValueMustBePositive);
					retVal = false;
				}
			}

			return retVal;
		}

		/// <summary>
		/// The base class reports no tax and ignores writes; CloneTo sets these on taxed resources
		/// when copying awarded quote costs.
		/// </summary>
		[DatabaseColumn("IsTaxStandard", SqlDbType.Bit, 1, IsDatabaseColumn = false, HumanReadableIndex = 9.32f, EnablingProperty = "IsTaxableResource", IsDisplayedInLookUpEdit = false)]
		public virtual bool IsTaxStandard { get { return false; } set {} }

		[DatabaseColumn("SalesTaxRate", SqlDbType.Float, 8, IsDatabaseColumn = false, HumanReadableIndex = 9.33f, DecimalPrecision = DecimalPrecision.Percent, EnablingProperty = "IsTaxableResource", IsDisplayedInLookUpEdit = false)]
		public virtual double SalesTaxRate { get { return 0; } set {} }

		[DatabaseColumn("AutoCalcMaintenanceLaborManHours", SqlDbType.Bit, 1, HumanReadableIndex = 100, EnablingProperty = "DefaultAutoCalcMaintenanceLaborManHours")]
		public virtual bool AutoCalcMaintenanceLaborManHours
		{
			get { return GetColumnBool("AutoCalcMaintenanceLaborManHours"); }
			set
			{
				// Equipment costs are recomputed only when the flag changed and is now on; turning
				// it off does not recompute.
				if (SetAutoCalcMaintenanceLaborManHours(value) && AutoCalcMaintenanceLaborManHours && this is IEquipmentResource)
				{
					((IEquipmentResource)this).CalcEquipmentCosts();
				}
			}
		}

		/// <summary>
		/// Inside one batch, writes the flag and, only if the write reports a change, raises
		/// updates on the dependent maintenance columns with their current values and returns true.
		/// The tip reads the maintenance labor category's caption, so that category must exist
		/// whenever the tip is shown.
		/// </summary>
		private bool SetAutoCalcMaintenanceLaborManHours(bool value)
		{
			using (new BatchHelper(mJob, mFactory))
			{
				if (SetColumnValueDirect("AutoCalcMaintenanceLaborManHours", value))
				{
					Guid oldActualMaintenanceLaborAssemblyUID = ActualMaintenanceLaborAssemblyUID;
					OnBusinessObjectUpdated("ActualMaintenanceLaborAssemblyUID", oldActualMaintenanceLaborAssemblyUID, oldActualMaintenanceLaborAssemblyUID, true);

					bool oldActualAutoCalcMaintenanceLaborManHours = ActualAutoCalcMaintenanceLaborManHours;
					OnBusinessObjectUpdated("ActualAutoCalcMaintenanceLaborManHours", oldActualAutoCalcMaintenanceLaborManHours, oldActualAutoCalcMaintenanceLaborManHours, true);

					bool oldUseDefaultMaintenanceLaborAssembly = UseDefaultMaintenanceLaborAssembly;
					OnBusinessObjectUpdated("UseDefaultMaintenanceLaborAssembly", oldUseDefaultMaintenanceLaborAssembly, oldUseDefaultMaintenanceLaborAssembly, true);

					bool oldUseUniqueMaintenanceLaborAssembly = UseUniqueMaintenanceLaborAssembly;
					OnBusinessObjectUpdated("UseUniqueMaintenanceLaborAssembly", oldUseUniqueMaintenanceLaborAssembly, oldUseUniqueMaintenanceLaborAssembly, true);

					Guid oldMaintenanceLaborAssemblyUID = MaintenanceLaborAssemblyUID;
					OnBusinessObjectUpdated("MaintenanceLaborAssemblyUID", oldMaintenanceLaborAssemblyUID, oldMaintenanceLaborAssemblyUID, true);

					double oldMaintenanceManHourFactor = MaintenanceManHourFactor;
					OnBusinessObjectUpdated("MaintenanceManHourFactor", oldMaintenanceManHourFactor, oldMaintenanceManHourFactor, true);

					if (UIHelper.IsUserInteractionAllowed && !JobFactory.GetFactory().IsImporting)
					{
						var maintenanceLaborCostCat = CostCategoryManager.GetCostCategory(CostDataMaintenanceLaborFieldName);
						var tipText = AutoCalcMaintenanceLaborManHours ? string.Format(UIContent.ResourceMaintenanceLaborCostOn, maintenanceLaborCostCat.Caption) : string.Format(UIContent.ResourceMaintenanceLaborCostOff, maintenanceLaborCostCat.Caption);
						BubbleHelp.Show("AutoCalcMaintenanceLaborManHoursChanged", tipText, null);
					}

					return true;
				}
			}

			return false;
		}
		
		[DatabaseColumn("DefaultAutoCalcMaintenanceLaborManHours", SqlDbType.Bit, 1, IsDatabaseColumn = false)]
		public bool DefaultAutoCalcMaintenanceLaborManHours
		{
			get { return mJob.AutoCalcMaintenanceLaborManHours; }
		}

		[DatabaseColumn("ActualAutoCalcMaintenanceLaborManHours", SqlDbType.Bit, 1, IsDatabaseColumn = false)]
		public bool ActualAutoCalcMaintenanceLaborManHours
		{
			// Auto-calculation is in effect only when both the job default and the resource's own
			// flag are on.
			get { return DefaultAutoCalcMaintenanceLaborManHours && AutoCalcMaintenanceLaborManHours; }
		}

		[DatabaseColumn("MaintenanceLaborAssemblyUID", SqlDbType.UniqueIdentifier, 16, EnablingProperty = "ActualAutoCalcMaintenanceLaborManHours", FactoryName = "TalvoNix.ResourceServices.ResourceAssemblyFactory", PickRegisterImageName = "ResourceAssemblies.svg", IsPickSettingColumnValue = true, HumanReadableIndex = 100.2f)]
		public virtual Guid MaintenanceLaborAssemblyUID
		{
			get { return GetColumnGuid("MaintenanceLaborAssemblyUID"); }
			set
			{
				// Only a changed assembly makes the derived actual assembly column refresh.
				if (SetColumnValueDirect("MaintenanceLaborAssemblyUID", value))
				{
					Guid oldValue = ActualMaintenanceLaborAssemblyUID;
					OnBusinessObjectUpdated("ActualMaintenanceLaborAssemblyUID", oldValue, oldValue, true);
				}
			}
		}

		[DatabaseColumn("DefaultMaintenanceLaborAssemblyUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, IsReadOnly = true, FactoryName = "TalvoNix.ResourceServices.ResourceAssemblyFactory", PickRegisterImageName = "ResourceAssemblies.svg", IsPickSettingColumnValue = true)]
		public virtual Guid DefaultMaintenanceLaborAssemblyUID
		{
			get { return mJob.DefaultMaintenanceLaborAssemblyUID; }
		}

		[DatabaseColumn("ActualMaintenanceLaborAssemblyUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, IsReadOnly = true, FactoryName = "TalvoNix.ResourceServices.ResourceAssemblyFactory")]
		public virtual Guid ActualMaintenanceLaborAssemblyUID
		{
			// Empty when auto-calculation is not in effect; otherwise the resource's own assembly
			// when the default is not used, else the job's default assembly.
			get
			{
				if (!ActualAutoCalcMaintenanceLaborManHours)
				{
					return Guid.Empty;
				}

				if (!UseDefaultMaintenanceLaborAssembly)
				{
					return MaintenanceLaborAssemblyUID;
				}

				return DefaultMaintenanceLaborAssemblyUID;
			}
		}

		[DatabaseColumn("UseDefaultMaintenanceLaborAssembly", SqlDbType.Bit, 1, EnablingProperty = "ActualAutoCalcMaintenanceLaborManHours", HumanReadableIndex = 100.1f)]
		public virtual bool UseDefaultMaintenanceLaborAssembly
		{
			get { return GetColumnBool("UseDefaultMaintenanceLaborAssembly"); }
			set
			{
				using (new BatchHelper(mJob, mFactory))
				{
					// UseDefault and UseUnique are kept opposite: a change to one writes the
					// negation into the other and refreshes the assembly columns;
					// UseUniqueMaintenanceLaborAssembly below mirrors this.
					if (SetColumnValueDirect("UseDefaultMaintenanceLaborAssembly", value))
					{
						SetColumnValueDirect("UseUniqueMaintenanceLaborAssembly", !value);

						Guid oldValue = ActualMaintenanceLaborAssemblyUID;
						OnBusinessObjectUpdated("ActualMaintenanceLaborAssemblyUID", oldValue, oldValue, true);

						Guid oldMaintenanceLaborAssemblyUID = MaintenanceLaborAssemblyUID;
						OnBusinessObjectUpdated("MaintenanceLaborAssemblyUID", oldMaintenanceLaborAssemblyUID, oldMaintenanceLaborAssemblyUID, true);
					}
				}
			}
		}

		[DatabaseColumn("UseUniqueMaintenanceLaborAssembly", SqlDbType.Bit, 1, EnablingProperty = "ActualAutoCalcMaintenanceLaborManHours")]
		public virtual bool UseUniqueMaintenanceLaborAssembly
		{
			get { return GetColumnBool("UseUniqueMaintenanceLaborAssembly"); }
			set
			{
				using (new BatchHelper(mJob, mFactory))
				{
					if (SetColumnValueDirect("UseUniqueMaintenanceLaborAssembly", value))
					{
						SetColumnValueDirect("UseDefaultMaintenanceLaborAssembly", !value);

						Guid oldValue = ActualMaintenanceLaborAssemblyUID;
						OnBusinessObjectUpdated("ActualMaintenanceLaborAssemblyUID", oldValue, oldValue, true);

						Guid oldMaintenanceLaborAssemblyUID = MaintenanceLaborAssemblyUID;
						OnBusinessObjectUpdated("MaintenanceLaborAssemblyUID", oldMaintenanceLaborAssemblyUID, oldMaintenanceLaborAssemblyUID, true);
					}
				}
			}
		}

		[DatabaseColumn("MaintenanceManHourFactor", SqlDbType.Float, 8, EnablingProperty = "ActualAutoCalcMaintenanceLaborManHours", HumanReadableIndex = 100.4f)]
		public virtual double MaintenanceManHourFactor
		{
			get { return GetColumnDouble("MaintenanceManHourFactor"); }
			set { SetColumnValueDirect("MaintenanceManHourFactor", value); }
		}

		[DatabaseColumn("MaintenanceManHours", SqlDbType.Float, 8, IsReadOnly = true, HumanReadableIndex = 100.5f, IsCloneable = false, DecimalPrecision = DecimalPrecision.Productivity, SummaryFormat = "{0:n}", IsDisplayedInLookUpEdit = false)]
		public virtual double MaintenanceManHours
		{
			get { return GetColumnDouble("MaintenanceManHours"); }
			set { SetColumnValueDirect("MaintenanceManHours", value); }
		}

		[DatabaseColumn("HasExcelLinks", SqlDbType.Bit, 1, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 90, IsDisplayedInLookUpEdit = false)]
		public bool HasExcelLinks
		{
			get
			{
				// True if the resource or any of its costs has Excel links; reading it loads the
				// costs.
				return
					base.GetHasExcelLinks() ||
					Costs.Any(c => c.GetHasExcelLinks());
			}
		}

		/// <summary>
		/// Assembly choices are limited to those with a ManCount above 0, and cost curves exclude
		/// two descriptions. When a roll-up is set, the duration driver and the hour unit are
		/// excluded. Without a roll-up, the CostDriverUID and UnitOfMeasureUID branches leave the
		/// filter null instead of asking the base class.
		/// </summary>
		public override Filter GetValidChoicesFilter(ColumnInfo columnInfo)
		{
			Filter retVal = null;

			if (columnInfo.mColumnName == "MaintenanceLaborAssemblyUID")
			{
				retVal = new Filter();
				retVal.AddCondition("ManCount", Condition.OperatorType.Greater, 0);
			}
			else if (columnInfo.mColumnName == "CostCurveUID")
			{
				retVal = new Filter();
				retVal.AddCondition("Description", Condition.OperatorType.NotEquals, Condition.BooleanType.And, "Cost Item Periods");
				retVal.AddCondition("Description", Condition.OperatorType.NotEquals, Condition.BooleanType.And, "Resource Periods");
			}
			else if(columnInfo.mColumnName == "CostDriverUID")
			{
				if(QuantityRollUpUID != Guid.Empty)
				{
					retVal = new Filter();
					retVal.AddCondition("UID", Condition.OperatorType.NotEquals, Condition.BooleanType.And,
					                    ((BusinessObject)CostDriverFactory.GetFactory().GetDurationCostDriver(mJob)).UID).IsLiteral = true;
					return retVal;
				}
			}
			else if(columnInfo.mColumnName == "UnitOfMeasureUID")
			{
				if(QuantityRollUpUID != Guid.Empty)
				{
					retVal = new Filter();
					retVal.AddCondition("UID", Condition.OperatorType.NotEquals, Condition.BooleanType.And,
					                    ((BusinessObject)UnitOfMeasureFactory.GetFactory().GetHourUM(mJob)).UID).IsLiteral = true;
					return retVal;
				}
			}
			else
			{
				retVal = base.GetValidChoicesFilter(columnInfo);
			}

			return retVal;
		}

		#region ICostItem Members

		[DatabaseColumn("Include", SqlDbType.Bit, 1, IsPlaceholder = true, IsViewContextRequired = true)]
		public virtual bool Include
		{
			// The getter always reports true; writes go to a placeholder column, and
			// GetDisplayColumnValueEx answers Include from a dependent cost item view context.
			get { return true; }
			set { SetColumnValueDirect("Include", value); }
		}

		public double[] GetDisplayedTotalCosts(int scale)
		{
			// Always throws, for any scale.
			throw new InvalidOperationException("Total costs not supported by Resource (the Resource must be employed to develop a cost)");
		}

		public double[] GetDisplayedUnitCosts(int scale)
		{
			// Detail is not forced, so an awarded resource reports its quote costs.
			return GetDisplayedUnitCosts(scale, false);
		}

		#endregion

		#region IQuoteable Members

		/// <summary>
		/// These explicit members forward the interface calls to the inherited members of the same
		/// name.
		/// </summary>
		bool IQuoteable.IsDeleted => IsDeleted;

		double IQuoteable.GetDisplayedTotalCostValue(double storedValue) => GetDisplayedTotalCostValue(storedValue);

		double IQuoteable.GetDisplayedUnitCostValue(double storedValue) => GetDisplayedUnitCostValue(storedValue);

		double IQuoteable.GetDisplayedUnitCostValue(UnitQuantity value) => GetDisplayedUnitCostValue(value);

		#pragma warning disable 1591, 419, 1573, 1571, 1587
		UnitOfMeasure IQuoteable.DisplayedUnitOfMeasure => DisplayedUnitOfMeasure;
		#pragma warning restore 1591, 419, 1573, 1571, 1587

		#endregion

		#region IFilterable Members

		Guid IFilterable.GetColumnGuid(string columnName) => GetColumnGuid(columnName);

		#endregion
	}
}
