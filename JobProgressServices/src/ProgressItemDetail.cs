/*
 * Records one progress entry under a job's progress item: its period, quantities complete and
 * remaining, hours, currency, and cost totals summed from its child expense records. Column
 * setters write through SetColumnValueDirect inside a BatchHelper scope and then call
 * RequestRecalculation. That call marks the cached costs dirty and asks the parent progress item
 * to recalculate. Costs are cached in two per-category arrays, one for all expenses and one for
 * only the expenses that ignore accrual. GetCostContribution adds both arrays into the caller's
 * totals and can write TotalCost and UnitCost back. A static counter hands out detail numbers,
 * which are combined with PeriodEnd to form the HiddenSort key.
 */
namespace TalvoNix.JobProgressServices
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Linq;

	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Views.Grid;

	using TalvoNix.CostItemServices;
	using TalvoNix.DataAccess;
	using TalvoNix.JobServices;
	using TalvoNix.JobServices.GUI;
	using TalvoNix.ResourceServices;
	using TalvoNix.SecurityServices;
	using TalvoNix.TimesheetServices;
	using TalvoNix.UnitConversionServices;
	using TalvoNix.UserInterface;
	using TalvoNix.JobProgressServices.GUI;

	/// <summary>
	/// The cost values this type exposes through ICostItem are computed from the detail's child
	/// expense records.
	/// </summary>
	public class ProgressItemDetail : BusinessObject, ICostItem
	{
		protected internal ProgressItemDetail()
		{
		}

		/// <summary>
		/// Drops the cached parent and both cost arrays before base disposal, so this object no
		/// longer holds references to them.
		/// </summary>
		protected override void Dispose()
		{
			mProgressItem      = null;
			mCostValues        = null;
			mCostValuesIgnoreAccrual = null;

			base.Dispose();
		}

		/// <summary>
		/// Stored as an int in the DetailType column. OTTimesheet has the same value (1) as
		/// Timesheet, so every check against Timesheet also matches it, and the two cannot be told
		/// apart once stored.
		/// </summary>
		public enum DetailTypes
		{
			Direct = 0,
			Timesheet = 1,
			OTTimesheet = Timesheet
		}

		/// <summary>
		/// The ProgressItemUID setter already runs Init with the parent, but that happens before
		/// DetailType is assigned. Calling Init again afterwards lets the Entry label match the
		/// requested type.
		/// </summary>
		protected internal ProgressItemDetail(Job job, ProgressItem progressItem, DetailTypes type, ProgressItemDetailFactory factory)
			: base(job, factory)
		{
			this.ProgressItemUID                   = progressItem.UID;
			this.DetailType                        = (int)type;

			Init(progressItem);
		}

		/// <summary>
		/// Loaded records already carry their stored values, so only the HiddenSort key is
		/// refreshed from the stored PeriodEnd and DetailNumber.
		/// </summary>
		protected internal ProgressItemDetail(Job job, object[] columnValues,
			ProgressItemDetailFactory factory)
			: base(job, columnValues, factory)
		{
			UpdateHiddenSort();
		}

		/// <summary>
		/// Raises the shared counter to cover this record's number, so numbers handed out later by
		/// SetDefaultValues or CloneTo come after it. For example, loading details numbered 3, 7
		/// and 5 leaves the counter at 7, and the next new detail gets 8.
		/// </summary>
		protected override void Init()
		{
			if(DetailNumber > mMaxDetailNumber)
			{
				mMaxDetailNumber = DetailNumber;
			}

			if(IsNew)
			{
				// A null value or the empty date both count as "not entered". SetDefaultValues
				// uses these flags to decide which end of an inverted period to keep.
				mIsPeriodStartEntered = (GetColumnValue("PeriodStart") != null) && !DataAccessManager.EmptyDateTime.Equals(GetColumnValue("PeriodStart"));
				mIsPeriodEndEntered   = (GetColumnValue("PeriodEnd") != null) && !DataAccessManager.EmptyDateTime.Equals(GetColumnValue("PeriodEnd"));
			}
			else
			{
				// Existing records never have their period adjusted by SetDefaultValues, so both
				// flags are cleared.
				mIsPeriodStartEntered = false;
				mIsPeriodEndEntered   = false;
			}
		}

		/// <summary>
		/// Copies parent-derived values into this detail without requesting any validation. A null
		/// parent leaves the record unchanged.
		/// </summary>
		internal void Init(ProgressItem progressItem)
		{
			if(progressItem != null)
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					// Also matches OTTimesheet, because both enum members share the same value.
					if(DetailType == (int)DetailTypes.Timesheet)
					{
						SetColumnValueDirect("Entry", TimesheetEntry);
					}
					else
					{
						SetColumnValueDirect("Entry", DirectEntry);
					}

					// A currency that is already chosen is kept. Only an empty Guid takes the
					// parent's currency.
					if(CurrencyUID.Equals(Guid.Empty))
					{
						SetColumnValueDirect("CurrencyUID", progressItem.CurrencyUID);
					}

					SetColumnValueDirect("ItemType", progressItem.PredefinedID);
					// The planned quantity comes from the parent's QuantityPlanned when the job
					// measures percent complete by the current estimate, or when no original
					// budget is established yet. Otherwise it comes from the parent's
					// CurrentBudgetQuantity. Wrapping it with this as owner ties the Quantity to
					// this detail.
					SetColumnValueDirect("QuantityPlanned", mJob.IsPercentCompleteByCurrentEstimate || !mJob.IsOriginalBudgetEstablished ?
						new Quantity(this, progressItem.QuantityPlanned) : new Quantity(this, progressItem.CurrentBudgetQuantity));
					SetColumnValueDirect("ShiftsPerDay", progressItem.ShiftsPerDay);
					SetColumnValueDirect("HoursPerShift", progressItem.HoursPerShift);

					// Marks the cost cache dirty and asks the parent to recalculate, so the
					// parent's totals reflect the copied values.
					RequestRecalculation();
				}
			}
		}

		/// <summary>
		/// Re-pulls the planned quantity and shift values from the parent using the same rule as
		/// Init. This requires a non-null ProgressItem. It only marks costs dirty and does not ask
		/// the parent to recalculate.
		/// </summary>
		internal void Synchronize()
		{
			using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
			{
				SetColumnValueDirect("QuantityPlanned", mJob.IsPercentCompleteByCurrentEstimate || !mJob.IsOriginalBudgetEstablished ?
					new Quantity(this, this.ProgressItem.QuantityPlanned) : new Quantity(this, this.ProgressItem.CurrentBudgetQuantity));
				SetColumnValueDirect("ShiftsPerDay", this.ProgressItem.ShiftsPerDay);
				SetColumnValueDirect("HoursPerShift", this.ProgressItem.HoursPerShift);
				
				mIsCostDirty = true;
			}
		}

		protected override void SetDefaultValues()
		{
			using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
			{
				base.SetDefaultValues();

				// Fixes an inverted period by keeping whichever date was entered. If the start was
				// entered and falls after the defaulted end, the end moves up to the start. If
				// only the end was entered, the start moves back to it. If neither was entered,
				// the dates are left as they are.
				if(PeriodStart > PeriodEnd)
				{
					if(mIsPeriodStartEntered)
					{
						SetColumnValueDirect("PeriodEnd", PeriodStart);
					}
					else if(mIsPeriodEndEntered)
					{
						SetColumnValueDirect("PeriodStart", PeriodEnd);
					}
				}

				// The next number comes from the static counter, which is shared by every detail.
				// Each new detail therefore gets a number above any loaded or previously created
				// one.
				SetColumnValueDirect("DetailNumber", ++mMaxDetailNumber);
				SetColumnValueDirect("PreparedBy", BusinessObjectRequestProcessor.CurrentRequestData.UserName);
				SetColumnValueDirect("PreparedOn", BusinessObjectRequestProcessor.CurrentRequest.Time);

				// Runs after the number and dates are final, because HiddenSort is built from
				// both.
				UpdateHiddenSort();

				// When the factory supplies default parents, the first one becomes this detail's
				// parent and seeds its copied values. That element must be a ProgressItem, or the
				// cast fails.
				if(mFactory.DefaultParentBusinessObjects != null)
				{
					this.ProgressItemUID = ((ProgressItem)mFactory.DefaultParentBusinessObjects[0]).UID;

					Init(this.ProgressItem);
				}
			}
		}
		
		public override BusinessObject DefaultUnitOfMeasureProvider
		{
			get
			{
				// The default unit of measure comes from the parent's Trackable when that is a
				// BusinessObject. It is null when there is no parent or when Trackable is some
				// other type.
				return this.ProgressItem == null ? null : this.ProgressItem.Trackable as BusinessObject;
			}
		}

		public override Type GetRecordDialogType()
		{
			return typeof(JobProgressDetailRecordDialog);
		}

		/// <summary>
		/// Allocates each cost array once, then marks costs dirty so the next GetTotalCosts call
		/// recomputes from the expenses.
		/// </summary>
		protected override void CacheValues()
		{
			if(mCostValues == null)
			{
				mCostValues = CostCategoryManager.CreateCostsArray();
			}

			if(mCostValuesIgnoreAccrual == null)
			{
				mCostValuesIgnoreAccrual = CostCategoryManager.CreateCostsArray();
			}
			
			mIsCostDirty = true;
		}

		public override int CompareTo(object obj)
		{
			return base.CompareTo(obj);
		}

		protected override object[] DeleteEx(object caller)
		{
			// Deletes the child expenses first, iterating over a copy so the loop is not affected
			// if deleting changes the factory's expense list.
			foreach(object expenseObject in new ArrayList(this.Expenses))
			{
				ProgressItemDetailExpense expense = (ProgressItemDetailExpense)expenseObject;

					expense.Delete(this, true);
			}
			
			// Hands the parent to PostDelete, which runs after this record is gone.
			return new object[]{this.ProgressItem};
		}

		protected override void PostDelete(object caller, object[] args)
		{
			// Recalculation is skipped when the parent is missing or was deleted in the same
			// operation.
			ProgressItem progressItem = args[0] as ProgressItem;

			if(progressItem != null && !progressItem.IsDeleted)
			{
				progressItem.RequestRecalculation();
			}
		}

		public override UndeleteInfo GetUndeleteInfo()
		{
			// Lists the expenses so they are restored together with this detail.
			return new UndeleteInfo(this, (BusinessObject[])this.Expenses.ToArray(typeof(BusinessObject)));
		}

		/// <summary>
		/// Checks run in this order. If access is disabled, every column is read-only. If the
		/// parent is suspended, every column is read-only. Timesheet details keep only Note
		/// editable. The shift columns become editable for account items and for some cost items.
		/// The progress and hours columns lock when the parent cannot record progress.
		/// </summary>
		public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
		{
			if(!IsAccessDisabled)
			{
				bool value = base.IsColumnReadOnly(columnName, inputSource);

				// Suspension takes precedence over every column-specific rule below.
				if(this.ProgressItem.IsSuspended)
				{
					value = true;
				}
				else if(this.DetailType == (int)DetailTypes.Timesheet && columnName != "Note")
				{
					value = true;
				}
				else if(columnName == "ShiftsPerDay" || columnName == "HoursPerShift")
				{
					// The shift columns are marked IsReadOnly on their attributes. This branch
					// opens them for account progress items, and for cost-item progress items
					// whose cost item's PredefinedID is not 0, 1, 6 or 7. In every other case the
					// base value stands.
					if(this.ProgressItem is AccountProgressItem)
					{
						value = false;
					}
					else if(this.ProgressItem is CostItemProgressItem)
					{
						CostItem costItem = ((CostItemProgressItem)this.ProgressItem).CostItem;

						if(costItem.PredefinedID != 0 &&
						   costItem.PredefinedID != 1 &&
						   costItem.PredefinedID != 6 &&
						   costItem.PredefinedID != 7)
						{
							value = false;
						}
					}
				}
				else if(columnName == "QuantityCompletePeriod" || columnName == "QuantityCompletePercent" ||
					columnName == "QuantityCompleteToDate" || columnName == "QuantityRemaining" ||
					columnName == "ManHours" || columnName == "EquipHours")
				{
					// Covers the quantity, percent and hours columns, which all feed the period
					// quantity or Duration through their setters.
					if(!this.ProgressItem.CanRecordProgress)
					{
						value = true;
					}
				}

				return value;
			}

			return true;
		}

		/// <summary>
		/// The action destination for the record dialog is looked up once and cached statically for
		/// all details. If no destination exists, access is not disabled, and the lookup is
		/// repeated on each call while it keeps returning null.
		/// </summary>
		internal static bool IsAccessDisabled
		{
			get
			{
				if(mRecordActionDestination == null)
				{
					mRecordActionDestination = ActionDestinationRepository.Instance.GetActionDestination(typeof(JobProgressDetailRecordDialog));
				}

				return mRecordActionDestination != null && !mRecordActionDestination.IsAuthorized;
			}
		}

		public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned, string parentColumnName, BusinessObject newParent)
		{
			// The base clone is always made with isMove false. A move is completed below by
			// deleting this source record after its expenses are copied.
			using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory, ProgressItemDetailExpenseFactory.GetFactory()))
			{
				ProgressItemDetail detail = (ProgressItemDetail)base.CloneTo(job, false, out cloned, parentColumnName, newParent);

				// PreparedBy and PreparedOn are not cloneable columns, so the copy is stamped with
				// the current request's user and time. It also gets a fresh detail number.
				detail.SetColumnValueDirect("PreparedBy", BusinessObjectRequestProcessor.CurrentRequestData.UserName);
				detail.SetColumnValueDirect("PreparedOn", BusinessObjectRequestProcessor.CurrentRequest.Time);
				detail.SetColumnValueDirect("DetailNumber", ++mMaxDetailNumber);

				// A source detail that used its parent's currency carries that relationship over.
				// If the new parent uses another currency, the copy adopts it instead of keeping
				// the source currency.
				if(this.CurrencyUID == this.ProgressItem.CurrencyUID && detail.CurrencyUID != detail.ProgressItem.CurrencyUID)
				{
					detail.CurrencyUID = detail.ProgressItem.CurrencyUID;
				}

				// copy the quantity
				UnitOfMeasure baseUnit = this.UnitOfMeasure;
				UnitOfMeasure localUnit = detail.UnitOfMeasure;

				// Conversion is needed only when copying to another job or when the units differ.
				// Otherwise the cloned stored quantity is kept as is.
				if(job != mJob || localUnit != baseUnit)
				{
					// newParent must be a ProgressItem for this cast.
					double conversionFactor = ((ProgressItemDetailFactory)mFactory).GetUnitOfMeasureConversionFactor((ProgressItem)newParent);

					// Without a usable factor, convertible units copy the stored value, which is
					// interpreted in the stored unit. Non-convertible units copy the displayed
					// value, which is interpreted in the default unit.
					if(IsBadValue(conversionFactor) || conversionFactor <= 0)
					{
						if(localUnit.IsConvertible(baseUnit))
						{
							detail.SetColumnValueDirect("QuantityCompletePeriod", (Quantity)detail.CreateViewDependentValue("QuantityCompletePeriod", this.QuantityCompletePeriod.StoredValue,
								ViewDependentValueType.StoredValueInStoredUnit));
						}
						else
						{
							detail.SetColumnValueDirect("QuantityCompletePeriod", (Quantity)detail.CreateViewDependentValue("QuantityCompletePeriod", this.QuantityCompletePeriod.Value,
								ViewDependentValueType.ValueInDefaultUnit));
						}
					}
					else
					{
						// The factory factor is scaled by the ratio of the two unit factors. For
						// example, a local factor of 1, a base factor of 1000 and a factory factor
						// of 2 give 0.002. A stored quantity of 5000 then becomes 10.
						conversionFactor = localUnit.Factor / baseUnit.Factor * conversionFactor;

						detail.SetColumnValueDirect("QuantityCompletePeriod", (Quantity)detail.CreateViewDependentValue("QuantityCompletePeriod", conversionFactor * this.QuantityCompletePeriod.StoredValue,
							ViewDependentValueType.StoredValueInStoredUnit));
					}
				}

				// Runs after the new number is set. Init then re-derives the planned quantity and
				// shifts from the new parent.
				detail.UpdateHiddenSort();
				detail.Init(detail.ProgressItem);

				// Each expense is cloned under the new detail through its ProgressItemDetailUID
				// column, and isMove is passed through.
				foreach(object o in new ArrayList(this.Expenses))
				{
					bool lcloned;
					
					((ProgressItemDetailExpense)o).CloneTo(job, isMove, out lcloned, "ProgressItemDetailUID", detail);
				}

				// A BusinessObjectDeleteException leaves the source detail in place, and the clone
				// is still returned.
				if(isMove)
				{
					try
					{
						base.Delete();
					}
					catch(BusinessObjectDeleteException)
					{
					}
				}

				// Marks the clone's costs dirty and asks its new parent to recalculate.
				detail.RequestRecalculation();

				return detail;
			}
		}

		public override double GetGoodValue(double value)
		{
			// Rounding and validity of values are delegated to the parent progress item.
			return this.ProgressItem.GetGoodValue(value);
		}
		
		public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource, ref object proposedValue, ref ValidationResult validationResult)
		{
			// An empty date is rejected. A start after the current end, or an end before the
			// current start, is also rejected. Equal dates pass. On error, false is returned
			// without calling base processing.
			if(columnName == "PeriodStart" || columnName == "PeriodEnd")
			{
				DateTime dateValue = (DateTime)proposedValue;
				string error       = null;

				if(DataAccessManager.EmptyDateTime.Equals(dateValue))
				{
					error = UIContent.ProgressItemDetailValidateEmptyDate;
				}
				else if(columnName == "PeriodStart" && dateValue > PeriodEnd)
				{
					error = UIContent.ProgressItemDetailValidatePeriodStart;
				}
				else if(columnName == "PeriodEnd" && dateValue < PeriodStart)
				{
					error = UIContent.ProgressItemDetailValidatePeriodEnd;
				}

				if(!string.IsNullOrEmpty(error))
				{
					validationResult.AddError(columnName, this.ToString(), GetHumanReadableName(columnName), error);

					return false;
				}
			}

			return base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult);
		}

		#region Columns

		[DatabaseColumn("ProgressItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobProgressServices.ProgressItemFactory", IsMainRelation =true)]
		public Guid ProgressItemUID
		{
			get
			{
				return GetColumnGuid("ProgressItemUID");
			}
			set
			{
				// Clearing the cached parent forces the getter to fetch the new one. An empty UID
				// skips Init, so the previously copied values remain.
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					mProgressItem = null;

                    SetColumnValueDirect("ProgressItemUID", ConvertGuid(value));

					if(value != Guid.Empty)
					{
						Init(this.ProgressItem);
					}
				}
			}
		}

		public ProgressItem ProgressItem
		{
			get
			{
				// The parent is refetched whenever the stored UID differs from the cached item's
				// UID. With an empty UID nothing is fetched, so after the setter clears the cache
				// this returns null.
				if(mProgressItem == null || !mProgressItem.UID.Equals(this.ProgressItemUID))
				{
					if(!this.ProgressItemUID.Equals(Guid.Empty))
					{
						mProgressItem = ProgressItemFactory.GetFactory().GetProgressItem(mJob, this.ProgressItemUID);
					}
				}

				return mProgressItem;
			}
		}

		/// <summary>
		/// Holds DirectEntry or TimesheetEntry, set by Init according to DetailType.
		/// </summary>
		[DatabaseColumn("Entry", SqlDbType.NVarChar, 20, HumanReadableIndex=1, Fixed=FixedColumn.Yes, IsReadOnly=true, IsLocalized=true)]
		public string Entry
		{
			get
			{
				return GetColumnString("Entry");
			}
			set
			{
				SetColumnValueDirect("Entry", value);
			}
		}

		[DatabaseColumn("Foreman", SqlDbType.NVarChar, 200, HumanReadableIndex=1.1f)]
		public string Foreman
		{
			get
			{
				return GetColumnString("Foreman");
			}
			set
			{
				SetColumnValueDirect("Foreman", value);
			}
		}

		/// <summary>
		/// Holds a DetailTypes value as an int.
		/// </summary>
		[DatabaseColumn("DetailType", SqlDbType.Int, 4, IsEnumeration=true)]
		public int DetailType
		{
			get
			{
				return GetColumnInt("DetailType");
			}
			set
			{
				SetColumnValueDirect("DetailType", value);
			}
		}

		[DatabaseColumn("ItemType", SqlDbType.Int, 4, IsEnumeration=true)]
		public int ItemType
		{
			get
			{
				return GetColumnInt("ItemType");
			}
			set
			{
				SetColumnValueDirect("ItemType", value);
			}
		}

		[DatabaseColumn("TimesheetUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid TimesheetUID
		{
			get
			{
				return GetColumnGuid("TimesheetUID");
			}
			set
			{
                SetColumnValueDirect("TimesheetUID", ConvertGuid(value));
			}
		}

		[DatabaseColumn("TimesheetNumber", SqlDbType.Float, 8)]
		public double TimesheetNumber
		{
			get
			{
				return GetColumnDouble("TimesheetNumber");
			}
			set
			{
				SetColumnValueDirect("TimesheetNumber", value);
			}
		}

		[DatabaseColumn("PeriodStart", SqlDbType.DateTime, 8, HumanReadableIndex=2, UseDateTimeEditor = true, IsDateOnly = true, IsDateDefaultNow = true)]
		public DateTime PeriodStart
		{
			get
			{
				return GetColumnDateTime("PeriodStart");
			}
			set
			{
				// Unlike PeriodEnd, this setter leaves HiddenSort alone, because the start date is
				// not part of the sort key.
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					SetColumnValueDirect("PeriodStart", value);
					RequestRecalculation();
				}
			}
		}

		[DatabaseColumn("PeriodEnd", SqlDbType.DateTime, 8, HumanReadableIndex=3, UseDateTimeEditor = true, IsDateOnly = true, IsDateDefaultNow = true)]
		public DateTime PeriodEnd
		{
			get
			{
				return GetColumnDateTime("PeriodEnd");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					SetColumnValueDirect("PeriodEnd", value);
					// PeriodEnd is part of the sort key, so the key is refreshed before
					// recalculation.
					UpdateHiddenSort();
					RequestRecalculation();
				}
			}
		}

		[DatabaseColumn("DetailNumber", SqlDbType.Int, 4)]
		public int DetailNumber
		{
			get
			{
				return GetColumnInt("DetailNumber");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					SetColumnValueDirect("DetailNumber", value);
					// DetailNumber is added into the sort key, so the key is refreshed.
					UpdateHiddenSort();
				}
			}
		}

		/// <summary>
		/// Update the data source for <see cref="HiddenSort"/>
		/// </summary>
		public void UpdateHiddenSort()
		{
			// The key is PeriodEnd plus DetailNumber ticks (100 ns each). Details ending on the
			// same date therefore order by number; for example, detail 4 sorts before detail 9 on
			// that date. With an empty PeriodEnd the stored key is left unchanged.
			if(!DataAccessManager.EmptyDateTime.Equals(this.PeriodEnd))
			{
				SetColumnValueDirect("HiddenSort", this.PeriodEnd.AddTicks(this.DetailNumber));
			}
		}
		
		[DatabaseColumn("HiddenSort", SqlDbType.DateTime, 8)]
		public DateTime HiddenSort
		{
			get
			{
				// The getter computes the key from current values instead of reading the stored
				// column. With an empty PeriodEnd it returns that empty date.
				if(!DataAccessManager.EmptyDateTime.Equals(this.PeriodEnd))
				{
					return this.PeriodEnd.AddTicks(this.DetailNumber);
				}
				else
				{
					return this.PeriodEnd;
				}
			}
			set
			{
				SetColumnValueDirect("HiddenSort", value);
			}
		}

		[DatabaseColumn("Duration", SqlDbType.Float, 8, HumanReadableIndex=4, DecimalPrecision=DecimalPrecision.TwoDecimalPlaces)]
		public double Duration
		{
			get
			{
				return GetColumnDouble("Duration");
			}
			set
			{
				// Duration is also overwritten by the ManHours and EquipHours setters.
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					SetColumnValueDirect("Duration", value);
					RequestRecalculation();
				}
			}
		}

		[ViewDependentColumn("QuantityCompletePeriod", ViewDependency.UnitOfMeasure)]
		[DatabaseColumn("QuantityCompletePeriod", SqlDbType.Float, 8, HumanReadableIndex=5, DecimalPrecision=DecimalPrecision.TwoDecimalPlaces)]
		public Quantity QuantityCompletePeriod
		{
			get
			{
				return GetColumnQuantity("QuantityCompletePeriod");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					SetColumnValueDirect("QuantityCompletePeriod", value);
					RequestRecalculation();
				}
			}
		}

		[ViewDependentColumn("QuantityCompleteToDate", ViewDependency.UnitOfMeasure)]
		[DatabaseColumn("QuantityCompleteToDate", SqlDbType.Float, 8, HumanReadableIndex=6, DecimalPrecision=DecimalPrecision.TwoDecimalPlaces)]
		public Quantity QuantityCompleteToDate
		{
			get
			{
				return GetColumnQuantity("QuantityCompleteToDate");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					// To-date is written first, so the read below sees the new value. The period
					// quantity is the increase over the preceding detail of the same parent; for
					// example, a preceding 40 and this 65 give 25. The first detail's period
					// quantity equals its whole to-date.
					SetColumnValueDirect("QuantityCompleteToDate", value);

					ProgressItemDetail detail = this.ProgressItem.GetPrecedingDetail(this);

					if(detail != null)
					{
						SetColumnValueDirect("QuantityCompletePeriod", this.QuantityCompleteToDate - detail.QuantityCompleteToDate);
					}
					else
					{
						SetColumnValueDirect("QuantityCompletePeriod", this.QuantityCompleteToDate);
					}

					RequestRecalculation();
				}
			}
		}

		[ViewDependentColumn("QuantityRemaining", ViewDependency.UnitOfMeasure)]
		[DatabaseColumn("QuantityRemaining", SqlDbType.Float, 8, HumanReadableIndex=7, DecimalPrecision=DecimalPrecision.TwoDecimalPlaces)]
		public Quantity QuantityRemaining
		{
			get
			{
				return GetColumnQuantity("QuantityRemaining");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					// The period quantity is how much the remaining quantity dropped since the
					// preceding detail; for example, 30 then 18 gives 12. With no preceding detail
					// it is planned minus remaining, so 100 planned and 18 remaining give 82.
					SetColumnValueDirect("QuantityRemaining", value);

					ProgressItemDetail detail = this.ProgressItem.GetPrecedingDetail(this);

					if(detail != null)
					{
						SetColumnValueDirect("QuantityCompletePeriod", detail.QuantityRemaining - this.QuantityRemaining);
					}
					else
					{
						SetColumnValueDirect("QuantityCompletePeriod", QuantityPlanned - this.QuantityRemaining);
					}

					RequestRecalculation();
				}
			}
		}

		[DatabaseColumn("QuantityCompletePercent", SqlDbType.Float, 8, HumanReadableIndex=8)]
		public double QuantityCompletePercent
		{
			get
			{
				return GetColumnDouble("QuantityCompletePercent");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					// Goes through the QuantityCompleteToDate property, so the period quantity is
					// derived and recalculation requested there. For example, 25 percent of a
					// planned 80 sets to-date to 20.
					SetColumnValueDirect("QuantityCompletePercent", value);
					this.QuantityCompleteToDate = this.QuantityCompletePercent * this.QuantityPlanned / 100.0;
				}
			}
		}

		[ViewDependentColumn("QuantityPlanned", ViewDependency.UnitOfMeasure)]
		[DatabaseColumn("QuantityPlanned", SqlDbType.Float, 8, DecimalPrecision=DecimalPrecision.TwoDecimalPlaces)]
		public Quantity QuantityPlanned
		{
			get
			{
				return GetColumnQuantity("QuantityPlanned");
			}
			set
			{
				// No recalculation here. Planned values normally arrive from the parent through
				// Init or Synchronize.
				SetColumnValueDirect("QuantityPlanned", value);
			}
		}

		[DatabaseColumn("ManHours", SqlDbType.Float, 8, HumanReadableIndex=9)]
		public double ManHours
		{
			get
			{
				return GetColumnDouble("ManHours");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					SetColumnValueDirect("ManHours", value);

					//update the duration
					SetColumnValueDirect("Duration", Math.Max(ManHours, EquipHours));

					RequestRecalculation();
				}
			}
		}

		[DatabaseColumn("EquipHours", SqlDbType.Float, 8, HumanReadableIndex=10)]
		public double EquipHours
		{
			get
			{
				return GetColumnDouble("EquipHours");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					SetColumnValueDirect("EquipHours", value);

					//update the duration
					SetColumnValueDirect("Duration", Math.Max(ManHours, EquipHours));

					RequestRecalculation();
				}
			}
		}

		/// <summary>
		/// Written only by GetCostContribution and Init(DownloadedTimesheetInfo).
		/// </summary>
		[ViewDependentColumn("UnitCost", ViewDependency.IsDelta, IsUnitValue=true)]
		[DatabaseColumn("UnitCost", SqlDbType.Float, 8, HumanReadableIndex=11, IsReadOnly=true, DecimalPrecision = DecimalPrecision.OneDecimalPlace, FieldFormat = FieldFormat.MoneyCommas)]
		public UnitQuantity UnitCost
		{
			get
			{
				return GetColumnUnitQuantity("UnitCost");
			}
			set
			{
				SetColumnValueDirect("UnitCost", value);
			}
		}

		/// <summary>
		/// Set by GetCostContribution to the category 0 total of the expenses.
		/// </summary>
		[ViewDependentColumn("TotalCost", ViewDependency.UnitValue)]
		[DatabaseColumn("TotalCost", SqlDbType.Float, 8, HumanReadableIndex=12, IsReadOnly=true, DecimalPrecision=DecimalPrecision.NoDecimalPlaces, FieldFormat=FieldFormat.MoneyCommas)]
		public double TotalCost
		{
			get
			{
				return GetColumnDouble("TotalCost");
			}
			set
			{
				SetColumnValueDirect("TotalCost", value);
			}
		}

		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", HumanReadableIndex = 12.01f, IsNullAllowed = false, IsCurrencyColumn = true)]
		public override Guid CurrencyUID
		{
			get
			{
				return GetColumnGuid("CurrencyUID");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory, ProgressItemDetailExpenseFactory.GetFactory()))
				{
					// Expenses are updated only when SetColumnValueDirect returns true. Only
					// expenses whose currency is not a delta follow the new currency, then this
					// detail's own delta flag is recomputed against the parent.
					if(SetColumnValueDirect("CurrencyUID", value))
					{
						foreach(ProgressItemDetailExpense expense in GetCurrencyLinkedObjects())
						{
							expense.CurrencyUID = this.CurrencyUID;
						}

						this.CalculateIsDelta();
					}
				}
			}
		}

		/// <summary>
		/// Returns a copy, so removals do not touch the factory list. The i-- after RemoveAt keeps
		/// the index on the element that moved into the freed slot. For example, [A delta, B, C
		/// delta] becomes [B].
		/// </summary>
		protected override ArrayList GetCurrencyLinkedObjects()
		{
			ArrayList expenses = new ArrayList(this.Expenses);

			for(int i = 0 ; i < expenses.Count ; i++)
			{
				if(((ProgressItemDetailExpense)expenses[i]).IsDelta)
				{
					expenses.RemoveAt(i--);
				}
			}

			return expenses;
		}

		/// <summary>
		/// Stored values are not converted. Costs are recomputed from the expenses, so a
		/// recalculation request is enough.
		/// </summary>
		protected override void ConvertCurrencyDependentColumnValues(BusinessObject currencyProvider, double factor)
		{
			this.RequestRecalculation();
		}

		protected override bool IsConvertCurrencyValueRequiredInternal(ColumnInfo info, BusinessObject currencyProvider)
		{
			// No column of this type is converted directly when the currency changes.
			return false;
		}

		public override bool IsOkToAskWhenChangingCurrency
		{
			get
			{
				return false;
			}
		}

		[DatabaseColumn("IsDelta", SqlDbType.Bit, 1, IsDelta = true)]
		public override bool IsDelta
		{
			get
			{
				return GetColumnBool("IsDelta");
			}
			set
			{
				SetColumnValueDirect("IsDelta", value);
			}
		}

		private void CalculateIsDelta()
		{
			// True when this detail's currency differs from its parent's. Requires a non-null
			// ProgressItem.
			this.IsDelta = !this.CurrencyUID.Equals(this.ProgressItem.CurrencyUID);
		}

		/// <summary>
		/// The attribute marks this read-only, but IsColumnReadOnly can open it. The setter
		/// requests recalculation because shift values affect costing.
		/// </summary>
		[DatabaseColumn("ShiftsPerDay", SqlDbType.Float, 8, HumanReadableIndex=13, IsReadOnly=true, DecimalPrecision=DecimalPrecision.TwoDecimalPlaces)]
		public double ShiftsPerDay
		{
			get
			{
				return GetColumnDouble("ShiftsPerDay");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					SetColumnValueDirect("ShiftsPerDay", value);
					RequestRecalculation();
				}
			}
		}

		[DatabaseColumn("HoursPerShift", SqlDbType.Float, 8, HumanReadableIndex=14, IsReadOnly=true, DecimalPrecision=DecimalPrecision.TwoDecimalPlaces)]
		public double HoursPerShift
		{
			get
			{
				return GetColumnDouble("HoursPerShift");
			}
			set
			{
				using(new BatchHelper(mJob, ProgressItemFactory.GetFactory(), mFactory))
				{
					SetColumnValueDirect("HoursPerShift", value);
					RequestRecalculation();
				}
			}
		}
		
		[DatabaseColumn("Note", SqlDbType.NVarChar, 500, HumanReadableIndex=20)]
		public string Note
		{
			get
			{
				return GetColumnString("Note");
			}
			set
			{
				SetColumnValueDirect("Note", value);
			}
		}

		[DatabaseColumn("WeatherTagUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.WeatherTagFactory", HumanReadableIndex = 10.1f)]
		public Guid WeatherTagUID
		{
			get
			{
				return GetColumnGuid("WeatherTagUID");
			}
			set
			{
                SetColumnValueDirect("WeatherTagUID", ConvertGuid(value));
			}
		}

		[DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 17.01f, IsDisplayedInLookUpEdit = false)]
		public Guid UserTag1UID
		{
			get
			{
				return GetColumnGuid("UserTag1UID");
			}
			set
			{
                SetColumnValueDirect("UserTag1UID", ConvertGuid(value));
			}
		}

		[DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 17.02f, IsDisplayedInLookUpEdit = false)]
		public Guid UserTag2UID
		{
			get
			{
				return GetColumnGuid("UserTag2UID");
			}
			set
			{
                SetColumnValueDirect("UserTag2UID", ConvertGuid(value));
			}
		}

		[DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 17.03f, IsDisplayedInLookUpEdit = false)]
		public Guid UserTag3UID
		{
			get
			{
				return GetColumnGuid("UserTag3UID");
			}
			set
			{
                SetColumnValueDirect("UserTag3UID", ConvertGuid(value));
			}
		}

		[DatabaseColumn("UserTag4UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 17.04f, IsDisplayedInLookUpEdit = false)]
		public Guid UserTag4UID
		{
			get
			{
				return GetColumnGuid("UserTag4UID");
			}
			set
			{
                SetColumnValueDirect("UserTag4UID", ConvertGuid(value));
			}
		}

		[DatabaseColumn("UserTag5UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 17.05f, IsDisplayedInLookUpEdit = false)]
		public Guid UserTag5UID
		{
			get
			{
				return GetColumnGuid("UserTag5UID");
			}
			set
			{
                SetColumnValueDirect("UserTag5UID", ConvertGuid(value));
			}
		}

		[DatabaseColumn("UserDefined1", SqlDbType.NVarChar, 250, HumanReadableIndex=18.01f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined1
		{
			get
			{
				return GetColumnString("UserDefined1");
			}
			set
			{
				SetColumnValueDirect("UserDefined1", value);
			}
		}

		[DatabaseColumn("UserDefined2", SqlDbType.NVarChar, 250, HumanReadableIndex=18.02f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined2
		{
			get
			{
				return GetColumnString("UserDefined2");
			}
			set
			{
				SetColumnValueDirect("UserDefined2", value);
			}
		}

		[DatabaseColumn("UserDefined3", SqlDbType.NVarChar, 250, HumanReadableIndex=18.03f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined3
		{
			get
			{
				return GetColumnString("UserDefined3");
			}
			set
			{
				SetColumnValueDirect("UserDefined3", value);
			}
		}

		[DatabaseColumn("UserDefined4", SqlDbType.NVarChar, 250, HumanReadableIndex=18.04f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined4
		{
			get
			{
				return GetColumnString("UserDefined4");
			}
			set
			{
				SetColumnValueDirect("UserDefined4", value);
			}
		}

		[DatabaseColumn("UserDefined5", SqlDbType.NVarChar, 250, HumanReadableIndex=18.05f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined5
		{
			get
			{
				return GetColumnString("UserDefined5");
			}
			set
			{
				SetColumnValueDirect("UserDefined5", value);
			}
		}

		[DatabaseColumn("UserDefined6", SqlDbType.NVarChar, 250, HumanReadableIndex=18.06f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined6
		{
			get
			{
				return GetColumnString("UserDefined6");
			}
			set
			{
				SetColumnValueDirect("UserDefined6", value);
			}
		}

		[DatabaseColumn("UserDefined7", SqlDbType.NVarChar, 250, HumanReadableIndex=18.07f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined7
		{
			get
			{
				return GetColumnString("UserDefined7");
			}
			set
			{
				SetColumnValueDirect("UserDefined7", value);
			}
		}

		[DatabaseColumn("UserDefined8", SqlDbType.NVarChar, 250, HumanReadableIndex=18.08f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined8
		{
			get
			{
				return GetColumnString("UserDefined8");
			}
			set
			{
				SetColumnValueDirect("UserDefined8", value);
			}
		}

		[DatabaseColumn("UserDefined9", SqlDbType.NVarChar, 250, HumanReadableIndex=18.09f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined9
		{
			get
			{
				return GetColumnString("UserDefined9");
			}
			set
			{
				SetColumnValueDirect("UserDefined9", value);
			}
		}

		[DatabaseColumn("UserDefined10", SqlDbType.NVarChar, 250, HumanReadableIndex=18.1f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined10
		{
			get
			{
				return GetColumnString("UserDefined10");
			}
			set
			{
				SetColumnValueDirect("UserDefined10", value);
			}
		}

		[DatabaseColumn("LastChangedBy", SqlDbType.NVarChar, 50, IsReadOnly=true)]
		public string LastChangedBy
		{
			get
			{
				return GetColumnString("LastChangedBy");
			}
			set
			{
				SetColumnValueDirect("LastChangedBy", value);
			}
		}

		[DatabaseColumn("LastChanged", SqlDbType.DateTime, 8, IsReadOnly=true, IsDateDefaultNow = true)]
		public DateTime LastChanged
		{
			get
			{
				return GetColumnDateTime("LastChanged");
			}
			set
			{
				// Converted to UTC before storing; PreparedOn does the same.
				SetColumnValueDirect("LastChanged", value.ToUniversalTime());
			}
		}

		/// <summary>
		/// Not cloneable; CloneTo stamps a fresh value instead.
		/// </summary>
		[DatabaseColumn("PreparedBy", SqlDbType.NVarChar, 50, HumanReadableIndex=31, IsReadOnly=true, IsCloneable=false)]
		public string PreparedBy
		{
			get
			{
				return GetColumnString("PreparedBy");
			}
			set
			{
				SetColumnValueDirect("PreparedBy", value);
			}
		}

		[DatabaseColumn("PreparedOn", SqlDbType.DateTime, 8, HumanReadableIndex=32, IsReadOnly=true, IsDateDefaultNow = true, IsCloneable=false)]
		public DateTime PreparedOn
		{
			get
			{
				return GetColumnDateTime("PreparedOn");
			}
			set
			{
				SetColumnValueDirect("PreparedOn", value.ToUniversalTime());
			}
		}

		[DatabaseColumn("DataSource", SqlDbType.NVarChar, 200, IsReadOnly=true, IsDisplayedInLookUpEdit = false, HumanReadableIndex=50)]
		public string DataSource
		{
			get
			{
				return GetColumnString("DataSource");
			}
			set
			{
				SetColumnValueDirect("DataSource", value);
			}
		}

		/// <summary>
		/// Computed, not stored. A detail without a parent counts as suspended.
		/// </summary>
		[DatabaseColumn("IsSuspended", SqlDbType.Bit, 1, IsDatabaseColumn = false, IsReadOnly = true)]
		public bool IsSuspended
		{
			get
			{
				return this.ProgressItem == null ? true : this.ProgressItem.IsSuspended;
			}
		}

		/// <summary>
		/// Computed from the parent, defaulting to 1 when there is no parent.
		/// </summary>
		[DatabaseColumn("UnitOfMeasureFactor", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true)]
		public double UnitOfMeasureFactor
		{
			get
			{
				if(this.ProgressItem != null)
				{
					return this.ProgressItem.UnitOfMeasureFactor;
				}

				return 1;
			}
		}

		#endregion

		public UnitQuantity GetUnitCost(int index)
		{
			// Divides the category total by the period quantity, then lets the parent adjust the
			// result through GetGoodValue.
			return GetGoodValue(GetTotalCost(index) / this.QuantityCompletePeriod);
		}

		/// <summary>
		/// Returns 0 when no expense contributes a nonzero cost, because the cost array is null in
		/// that case.
		/// </summary>
		public double GetTotalCost(int index)
		{
			double[] cost = GetTotalCosts(false);

			if(cost == null)
			{
				return 0;
			}

			return cost[index];
		}

		public UnitQuantity[] GetUnitCosts()
		{
			// Returns null when the period quantity is zero or when there are no costs. Otherwise
			// each category total is divided by the period quantity.
			if(IsZero(this.QuantityCompletePeriod.StoredValue))
			{
				return null;
			}

			double[] cost = GetTotalCosts(false);

			if(cost != null)
			{
				return cost.Select<double, UnitQuantity>(c => c / this.QuantityCompletePeriod).ToArray();
			}

			return null;
		}

		/// <summary>
		/// While mIsCostDirty is set, every call rebuilds the requested array. The flag is not
		/// cleared here; only GetCostContribution with updateDetailCosts clears it. The returned
		/// array may be null.
		/// </summary>
		public double[] GetTotalCosts(bool ignoreAccrual)
		{
			if(ignoreAccrual)
			{
				if(mIsCostDirty)
				{
					mCostValuesIgnoreAccrual = GetCategoryTotalCosts(true);
				}
				
				return mCostValuesIgnoreAccrual;
			}

			if(mIsCostDirty)
			{
				mCostValues = GetCategoryTotalCosts(false);
			}
			
			return mCostValues;
		}

		private double[] GetCategoryTotalCosts(bool ignoreAccrual)
		{
			double[] result = null;

			// With ignoreAccrual true, only expenses that ignore accrual are summed; otherwise
			// every expense is.
			foreach (ProgressItemDetailExpense expense in Expenses.OfType<ProgressItemDetailExpense>().Where(expense => !ignoreAccrual || expense.IgnoreAccrual))
			{
				for(int c = 0 ; c < NumberOfCategories ; c++)
				{
					double cost = expense.GetTotalCost(c);

					// The array is allocated on the first nonzero cost, so null means no expense
					// had any nonzero category cost.
					if(!IsZero(cost))
					{
						if(result == null)
						{
							result = CostCategoryManager.CreateCostsArray();
						}

						result[c] += cost;
					}
				}
			}

			return result;
		}

		private double GetCategoryTotalCost(int costCategoryIndex, bool ignoreAccrual)
		{
			// Same filter as above, but for one category. Returns 0.0 when no expense matches.
			return Expenses.OfType<ProgressItemDetailExpense>().Where(expense => !ignoreAccrual || expense.IgnoreAccrual).Aggregate(0.0, (total, expense) => total + expense.GetTotalCost(costCategoryIndex));
		}

		public bool GetCostContribution(ref double[] costs, ref double[] costsIgnoreAccrual)
		{
			// Uses the overload that also writes TotalCost and UnitCost back, so it must run on
			// the business-object thread.
			return this.GetCostContribution(ref costs, ref costsIgnoreAccrual, true);
		}

		public bool GetCostContribution(ref double[] costs, ref double[] costsIgnoreAccrual, bool updateDetailCosts)
		{
			// Writing back costs is allowed only on the business-object thread; any other thread
			// gets an ApplicationException.
			if(updateDetailCosts && !BusinessObjectFactory.IsBusinessObjectThread)
			{
				throw new ApplicationException("Attempt to call ProgressItemDatail.GetCostContribution() from a non-BO thread with 'updateDetailCosts' = true");
			}

			double[] detailCosts = GetTotalCosts(false);
			double[] detailCostsIgnoreAccrual = GetTotalCosts(true);

			// Only the full cost set decides the result. Costs that ignore accrual are still added
			// below even when the result is false.
			bool result = detailCosts != null && detailCosts.Any(c => !IsZero(c));

			if(detailCosts != null)
			{
				// Caller arrays are allocated on demand, so one pair can accumulate totals across
				// many details.
				if(costs == null)
				{
					costs = CostCategoryManager.CreateCostsArray();
				}

				for(int i = 0 ; i < NumberOfCategories ; i++)
				{
					costs[i] += detailCosts[i];
				}
			}

			if(detailCostsIgnoreAccrual != null)
			{
				if(costsIgnoreAccrual == null)
				{
					costsIgnoreAccrual = CostCategoryManager.CreateCostsArray();
				}

				for(int i = 0 ; i < NumberOfCategories ; i++)
				{
					costsIgnoreAccrual[i] += detailCostsIgnoreAccrual[i];
				}
			}

			if(updateDetailCosts)
			{
				// Clearing the flag lets later GetTotalCosts calls reuse the cache until the next
				// RequestRecalculation. For example, costs of [120, 80, ...] with a period
				// quantity of 40 give TotalCost 120 and UnitCost 3. With no cost, UnitCost becomes
				// the zero unit quantity.
				mIsCostDirty = false;

				this.TotalCost = result ? detailCosts[0] : 0;
				this.UnitCost = result ? GetGoodValue(this.TotalCost / this.QuantityCompletePeriod) : this.ZeroUnitQuantityObject;
			}

			return result;
		}

		public void Init(DownloadedTimesheetInfo detailInfo)
		{
			using(new BatchHelper(mJob, mFactory, ProgressItemDetailExpenseFactory.GetFactory(), ProgressItemFactory.GetFactory()))
			{
				// Replaces all existing expenses with those from the downloaded timesheet.
				// Iterating over a copy avoids changes to the list during deletion.
				foreach(object o in new ArrayList(this.Expenses))
				{
					((ProgressItemDetailExpense)o).Delete();
				}

				Currency currency = detailInfo.RecreateCurrency(mJob);

				// Falls back to the job's default currency when the timesheet's currency cannot be
				// recreated.
				if(currency == null)
				{
					currency = CurrencyFactory.GetFactory().GetDefaultCurrency(mJob);
				}

                SetColumnValueDirect("CurrencyUID", currency.UID);
				SetColumnValueDirect("PeriodStart", detailInfo.PeriodStart);
				SetColumnValueDirect("PeriodEnd", detailInfo.PeriodEnd);
				UpdateHiddenSort();
				SetColumnValueDirect("TimesheetUID", ConvertGuid(detailInfo.TimesheetUID));
				SetColumnValueDirect("TimesheetNumber", detailInfo.TimesheetNumber);
				SetColumnValueDirect("Foreman", detailInfo.Foreman);
				SetColumnValueDirect("WeatherTagUID", detailInfo.RecreateWeatherTag(mJob));
				SetColumnValueDirect("Note", detailInfo.Notes);
				// Downloaded quantities and costs are given in default units. They are converted
				// to stored values before being written.
				SetColumnValueDirect("QuantityCompletePeriod", (Quantity)this.CreateViewDependentValue("QuantityCompletePeriod", detailInfo.Quantity,
						ViewDependentValueType.ValueInDefaultUnit));
				SetColumnValueDirect("ManHours", detailInfo.ManHours);
				SetColumnValueDirect("EquipHours", detailInfo.EquipHours);
				SetColumnValueDirect("TotalCost", CurrencyValue.GetStoredValue(detailInfo.TotalCost, this, ViewDependentValueType.ValueInDefaultUnit));
				// Computed from the TotalCost written on the previous line.
				SetColumnValueDirect("UnitCost", GetGoodValue(this.TotalCost / this.QuantityCompletePeriod));
				SetColumnValueDirect("Duration", detailInfo.Duration);

				foreach(ExpenseInfo expenseInfo in detailInfo.Expenses)
				{
					ProgressItemDetailExpenseFactory.GetFactory().CreateProgressItemDetailExpense(mJob, this, expenseInfo.ExpenseType).Init(expenseInfo);
				}

				RequestRecalculation();
			}
		}

		public ArrayList Expenses
		{
			get
			{
				// Fetched from the factory on every access; this detail keeps no list of its own.
				return ProgressItemDetailExpenseFactory.GetFactory().GetProgressItemDetailExpenses(mJob, this);
			}
		}

		public ArrayList ExpensesThatIgnoreAccrual
		{
			get
			{
				ArrayList expenses = this.Expenses;

				// An empty list is returned as it came from the factory. A non-empty list is
				// copied and filtered to the expenses that ignore accrual.
				if(expenses.Count > 0)
				{
					expenses = new ArrayList(expenses);

					for(int i = 0 ; i < expenses.Count ; i++)
					{
						if(!((ProgressItemDetailExpense)expenses[i]).IgnoreAccrual)
						{
							expenses.RemoveAt(i--);
						}
					}
				}

				return expenses;
			}
		}
		
		internal bool CanCreateExpenses
		{
			get
			{
				// Expenses can be created only on Direct details whose parent allows them, so
				// timesheet details cannot get new expenses here.
				return this.DetailType == (int)DetailTypes.Direct && this.ProgressItem != null && this.ProgressItem.CanCreateExpenses;
			}
		}

		public bool HasExpenses
		{
			get
			{
				return this.Expenses.Count > 0;
			}
		}

		public bool HasCostsRecorded
		{
			get
			{
				// Reads the stored TotalCost, which reflects the last GetCostContribution run with
				// updateDetailCosts.
				return !IsZero(this.TotalCost);
			}
		}

		public bool HasProgressRecorded
		{
			get
			{
				return !IsZero(this.QuantityCompletePeriod);
			}
		}

		public void RequestRecalculation()
		{
			// Requires a non-null ProgressItem. The dirty flag makes the next GetTotalCosts call
			// recompute from the expenses.
			mIsCostDirty = true;
			this.ProgressItem.RequestRecalculation();
		}

		#region ICostItem Members

		/// <summary>
		/// The scale argument of the ICostItem getters below is ignored.
		/// </summary>
		public int GetNumberOfScales()
		{
			// no scales
			return 0;
		}

		public void SetUnitCost(int scale, int costCategoryIndex, double newCost)
		{
		}

		public void SetDisplayedUnitCost(int scale, int costCategoryIndex, double newCost)
		{
		}

		public void SetTotalCost(int scale, int costCategoryIndex, double newCost)
		{
		}

		public double[] GetDisplayedTotalCosts(int scale)
		{
			// Returns a zero array instead of null when there are no costs.
			double[] costs = GetTotalCosts(false);

			if(costs != null)
			{
				return costs.Select(c => GetDisplayedTotalCostValue(c)).ToArray();
			}
			else
			{
				return CostCategoryManager.CreateCostsArray();
			}
		}

		public double[] GetDisplayedUnitCosts(int scale)
		{
			double[] costs = GetTotalCosts(false);

			// Divides by the stored period quantity. Returns zeros when there are no costs or the
			// quantity is zero.
			if(costs != null && !IsZero(this.QuantityCompletePeriod))
			{
				return costs.Select(c => GetDisplayedUnitCostValue(c / this.QuantityCompletePeriod.StoredValue)).ToArray();
			}
			else
			{
				return CostCategoryManager.CreateCostsArray();
			}
		}

		#endregion

		public override DisplayStyle GetDisplayStyle(string columnName)
		{
			DisplayStyle style = base.GetDisplayStyle(columnName);

			ProgressItemFactory.DateFilterSettings filterSettings = ProgressItemFactory.GetFactory().GetDateFilter(mJob);

			// When the job's date filter is on, a detail the filter excludes is shown grayed.
			if(filterSettings.Enabled)
			{
				if(!ProgressItemDateFilteredCalculator.DetailIsIncluded(filterSettings, this))
				{
					style = style | DisplayStyle.Grayed;
				}
			}

			return style;
		}

		/// <summary>
		/// Labels written into the Entry column by Init.
		/// </summary>
		internal const string DirectEntry       = "Direct Entry";
		internal const string TimesheetEntry    = "Timesheet";

		/// <summary>
		/// Upper bound of every per-category loop in this type.
		/// </summary>
		private const int      NumberOfCategories = 103;

		private ProgressItem   mProgressItem;
		
		private double[]       mCostValues;
		private double[]       mCostValuesIgnoreAccrual;

		/// <summary>
		/// Set by RequestRecalculation, Synchronize and CacheValues, and cleared only by
		/// GetCostContribution with updateDetailCosts.
		/// </summary>
		internal bool          mIsCostDirty;

		/// <summary>
		/// Static, so one counter is shared by every detail instance. It is raised by Init() and
		/// incremented by SetDefaultValues and CloneTo.
		/// </summary>
		private static int     mMaxDetailNumber;
		private bool           mIsPeriodStartEntered;
		private bool           mIsPeriodEndEntered;

        /// <summary>
        /// Cached for all details by IsAccessDisabled once the lookup returns a value.
        /// </summary>
        private static ActionDestination mRecordActionDestination;
	}
}
