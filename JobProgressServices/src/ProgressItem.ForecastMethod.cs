/*
 * Manages how a progress item forecasts its remaining work. It checks candidate forecast methods
 * against the job's tracking mode and the item's own state, picks the first valid default, and
 * stores the chosen method by UID. Changing that UID, the notes or the average-range settings
 * triggers recalculation and forecast history, and registers an undo work request. The detailed
 * method is backed by a separate cost item that is created, kept in step and deleted here. Three
 * cached fields hold shared state: mForecastMethod, mForecastItem and the re-entry flag
 * mUpdatingForecastItem.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.ResourceServices;
using TalvoNix.UserInterface;
using TalvoNix.CostItemServices;
using TalvoNix.PayItemServices;
using TalvoNix.DataFoundationServices;
using TalvoNix.DataAccess;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.JobProgressServices
{
	#region ProgressItem

	public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
	{
		[DatabaseColumn("EquipHoursVarianceToDatePercent", SqlDbType.Float, 8, HumanReadableIndex = 46, DecimalPrecision = UserInterface.DecimalPrecision.Three, FieldFormat = UserInterface.FieldFormat.Percentage, IsDisplayedInLookUpEdit = false)]
		public double EquipHoursVarianceToDatePercent
		{
			get { return GetColumnDouble("EquipHoursVarianceToDatePercent"); }
			set { SetColumnValueDirect("EquipHoursVarianceToDatePercent", value); }
		}

		/// <summary>
		/// This column and the next three are flagged IsDatabaseColumn = false, unlike the
		/// variance-to-date percent above, but they are still read and written through the same
		/// column accessors.
		/// </summary>
		[DatabaseColumn("EquipHoursForecast", SqlDbType.Float, 8, HumanReadableIndex = 47, IsDatabaseColumn = false, DecimalPrecision = UserInterface.DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		public double EquipHoursForecast
		{
			get { return GetColumnDouble("EquipHoursForecast"); }
			set { SetColumnValueDirect("EquipHoursForecast", value); }
		}

		[DatabaseColumn("EquipHoursForecastVariance", SqlDbType.Float, 8, HumanReadableIndex = 48, IsDatabaseColumn = false, DecimalPrecision = UserInterface.DecimalPrecision.Two, IsDisplayedInLookUpEdit = false)]
		public double EquipHoursForecastVariance
		{
			get { return GetColumnDouble("EquipHoursForecastVariance"); }
			set { SetColumnValueDirect("EquipHoursForecastVariance", value); }
		}

		[DatabaseColumn("EquipHoursForecastVariancePercent", SqlDbType.Float, 8, HumanReadableIndex = 49, IsDatabaseColumn = false, DecimalPrecision = UserInterface.DecimalPrecision.Three, FieldFormat = UserInterface.FieldFormat.Percentage, IsDisplayedInLookUpEdit = false)]
		public double EquipHoursForecastVariancePercent
		{
			get { return GetColumnDouble("EquipHoursForecastVariancePercent"); }
			set { SetColumnValueDirect("EquipHoursForecastVariancePercent", value); }
		}

		[DatabaseColumn("EquipHoursCompleteNode", SqlDbType.Float, 8, IsDatabaseColumn = false)]
		public double EquipHoursCompleteNode
		{
			get { return GetColumnDouble("EquipHoursCompleteNode"); }
			set { SetColumnValueDirect("EquipHoursCompleteNode", value); }
		}

		[DatabaseColumn("IsForecastActive", SqlDbType.Bit, 1, IsDatabaseColumn = false)]
		public bool IsForecastActive
		{
			get { return GetColumnBool("IsForecastActive"); }
			set { SetColumnValueDirect("IsForecastActive", value); }
		}

		/// <summary>
		/// Validates the method currently assigned to this item; returns null when it is valid or
		/// when no method is assigned.
		/// </summary>
		internal string ValidateForecastMethod()
		{
			return ValidateForecastMethod(ForecastMethod);
		}

		/// <summary>
		/// A null method is never allowed. When the job allows tracking for any item, the check
		/// uses what the children have actually recorded; otherwise it uses what the children are
		/// able to record.
		/// </summary>
		public bool IsForecastMethodAllowed(ForecastMethod forecastMethod)
		{
			if (forecastMethod == null)
				return false;

			if (mJob.IsTrackingAllowedForAnyItem)
				return forecastMethod.GetIsMethodAllowed(HasChildrenWithProgressRecorded, HasChildrenWithCostsRecorded);
			else
				return forecastMethod.GetIsMethodAllowed(CanChildrenRecordProgress, CanChildrenRecordCosts);
		}

		/// <summary>
		/// Returns null when the method passes, otherwise the messages joined with "\n" and ending
		/// with the will-not-change message. Only the first matching branch of the chain runs, and
		/// the allowed check comes first, so a disallowed method yields one message plus the
		/// trailer. A null method returns null. For example, a subordinates method on a suspended
		/// item gives the suspended message, then the trailer.
		/// </summary>
		internal string ValidateForecastMethod(ForecastMethod forecastMethod)
		{
			var errors = new List<string>();

			if (forecastMethod != null)
			{
				if (!IsForecastMethodAllowed(forecastMethod))
				{
					errors.Add(string.Format(UIContent.ForecastMethodInvalidJobProperties, forecastMethod));
				}
				else if (forecastMethod.IsPlug)
				{
					if (!HasPlugForecast)
						errors.Add(string.Format(UIContent.ForecastMethodDoesNotExistSingleItem, UIContent.ForecastMethodPlug));
				}
				else if (forecastMethod.IsDetailed)
				{
					if (this.ForecastItem == null)
						errors.Add(string.Format(UIContent.ForecastMethodDoesNotExistSingleItem, UIContent.ForecastMethodDetailed));
				}
				else if (forecastMethod.IsSubordinates)
				{
					// The children are only examined when the item is neither suspended nor
					// blocked by costs; the query itself runs before those checks.
					var children = mFactory.GetBusinessObjects(mJob, "ParentUID", this.UID).OfType<ProgressItem>();
					if (this.IsSuspended)
						errors.Add(UIContent.ForecastMethodInvalidSubordinatesSuspended);
					else if (mJob.IsTrackingAllowedForAnyItem && this.HasCostsRecorded || !mJob.IsTrackingAllowedForAnyItem && this.CanRecordCosts)
						errors.Add(UIContent.ForecastMethodInvalidSubordinatesHasCostsRecorded);
					else if (!children.Any())
						errors.Add(UIContent.ForecastMethodInvalidSubordinatesNoChildren);
				}
				else if (forecastMethod.IsPlanned)
				{
					if (mJob.IsTrackingAllowedForAnyItem && this.HasParentWithProgressRecorded || !mJob.IsTrackingAllowedForAnyItem && this.CanParentRecordProgress)
						errors.Add(UIContent.ForecastMethodInvalidCurrentEstimateItemBelowProgress);
				}
				else if (forecastMethod.IsCurrentBudget)
				{
					// The current-budget branch can add two messages: one for the missing original
					// budget and one for a parent that records progress.
					if (!mJob.IsOriginalBudgetEstablished)
						errors.Add(string.Format(UIContent.ForecastMethodInvalidCurrentBudgetJobHasNoBudget, CustomTitlesManager.OriginalBudgetTitle));
					if (mJob.IsTrackingAllowedForAnyItem && this.HasParentWithProgressRecorded || !mJob.IsTrackingAllowedForAnyItem && this.CanParentRecordProgress)
						errors.Add(UIContent.ForecastMethodInvalidCurrentBudgetItemBelowProgress);
				}
				else if (forecastMethod.IsMostRecent)
				{
					if (mJob.IsTrackingAllowedForAnyItem && !this.HasProgressRecorded || !mJob.IsTrackingAllowedForAnyItem && !this.CanRecordProgress)
						errors.Add(UIContent.ForecastMethodInvalidMostRecentNoProgressRecorded);
				}
				else if (forecastMethod.IsAverage)
				{
					if (mJob.IsTrackingAllowedForAnyItem && this.HasParentWithProgressRecorded || !mJob.IsTrackingAllowedForAnyItem && this.CanParentRecordProgress)
						errors.Add(UIContent.ForecastMethodInvalidAverageItemBelowProgress);
				}
			}
			if (errors != null && errors.Any())
			{
				errors.Add(UIContent.ForecastMethodWillNotChange);
				return string.Join("\n", errors.ToArray());
			}
			return null;
		}

		/// <summary>
		/// Picks the first candidate for which ValidateForecastMethod returns null or empty.
		/// Returns null if no candidate validates, including the None method.
		/// </summary>
		internal ForecastMethod GetValidDefaultForecastMethod()
		{
			return GetDefaultForecastMethods().FirstOrDefault(fm => string.IsNullOrEmpty(ValidateForecastMethod(fm)));
		}

		/// <summary>
		/// Candidates are produced lazily and in priority order, so FirstOrDefault stops fetching
		/// at the first valid one. For example, a job with an established budget that measures
		/// percent complete by current budget yields Subordinates, CurrentBudget, None. A job with
		/// no original budget yields Subordinates, Planned, None.
		/// </summary>
		protected virtual IEnumerable<ForecastMethod> GetDefaultForecastMethods()
		{
			yield return ForecastMethodFactory.GetFactory().GetSubordinatesForecastMethod(mJob);
			if (mJob.IsPercentCompleteByCurrentEstimate || !mJob.IsOriginalBudgetEstablished)
				yield return ForecastMethodFactory.GetFactory().GetPlannedForecastMethod(mJob);
			if (mJob.IsPercentCompleteByCurrentBudget && mJob.IsOriginalBudgetEstablished)
				yield return ForecastMethodFactory.GetFactory().GetCurrentBudgetForecastMethod(mJob);
			yield return ForecastMethodFactory.GetFactory().GetNoneForecastMethod(mJob);
		}

		[DatabaseColumn("ForecastMethodUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.ForecastMethodFactory", HumanReadableIndex = 63, IsDisplayedInLookUpEdit = false)]
		public Guid ForecastMethodUID
		{
			get { return GetColumnGuid("ForecastMethodUID"); }
			set
			{
				// Batches the progress-item and plug-forecast factories, so the column change and
				// the work it triggers are grouped.
				using (new BatchHelper(mJob, new BusinessObjectFactory[] { mFactory, ProgressItemPlugForecastFactory.GetFactory() }))
				{
					// Clears the cached method so the ForecastMethod getter looks up the new UID.
					mForecastMethod = null;

					// History and recalculation follow only when SetColumnValueDirect reports
					// true. Otherwise the only effect is the cleared cache.
					if (SetColumnValueDirect("ForecastMethodUID", value))
					{
						// The history item is created first so it can be handed to
						// RequestForecastHistory after recalculation has been requested.
						ForecastHistoryItem forecastHistoryItem = CreateForecastHistoryItem();

						RequestRecalculation();
						RequestForecastHistory(forecastHistoryItem);
					}
				}
			}
		}
		/// <summary>
		/// Runs only inside a current business request that is not itself an undo, and otherwise
		/// returns null. It captures the previous changed-date, changed-by and user UID before
		/// SetForecastMethodChangedInfo overwrites them. It then registers a work request that
		/// calls the same method with those old values and the new history item, which restores
		/// them and deletes the item on undo.
		/// </summary>
		private ForecastHistoryItem CreateForecastHistoryItem()
		{
			ForecastHistoryItem forecastHistoryItem = null;
			if ((BusinessObjectFactory.CurrentBusinessRequest != null)
				&& (BusinessObjectFactory.CurrentBusinessRequest.UndoOfRequestUID == Guid.Empty))
			{
				DateTime previousDateTime = ForecastMethodChangedDate;
				string previousUserName = ForecastMethodChangedBy ?? string.Empty;
				Guid previousUserUID = ForecastMethodByUserUID;
				forecastHistoryItem = SetForecastMethodChangedInfo(BusinessObjectRequestProcessor.CurrentRequest.Time,
					BusinessObjectRequestProcessor.CurrentRequestData.UserName,
					ForecastMethodUID, null);

				// When there is no history item, the Type object stands in for the null argument.
				// The undo is registered with the request data's factory, falling back to this
				// item's factory.
				var request = BusinessObjectFactory.GetWorkRequest(new Job[] { mJob }, this, "SetForecastMethodChangedInfo",
					false, true, false, false, "Undo changing Forecast Method for " + this, null,
					previousDateTime, previousUserName, previousUserUID, forecastHistoryItem ?? (typeof(ForecastHistoryItem) as object));
				((BusinessObjectFactory.CurrentRequest.Data as IBusinessObjectRequestData).Factory ?? this.Factory).OnUndoCustomWorkRequest(mJob, BusinessObjectFactory.CurrentRequest.UID, request);
			}
			return forecastHistoryItem;
		}

		[DatabaseColumn("ForecastMethodByUserUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid ForecastMethodByUserUID
		{
			get { return GetColumnGuid("ForecastMethodByUserUID"); }
			set
			{
				SetColumnValueDirect("ForecastMethodByUserUID", value);
			}
		}
		/// <summary>
		/// Serves both directions. A forward call passes a null history item, creates a new item
		/// and returns it. The undo call passes the item to delete and gets null back.
		/// </summary>
		private ForecastHistoryItem SetForecastMethodChangedInfo(DateTime dt, string userName, Guid forecastMethodByUserUID, ForecastHistoryItem historyItem)
		{
			using (new BatchHelper(mJob, new BusinessObjectFactory[] { mFactory, ForecastHistoryItemFactory.GetFactory() }))
			{
				SetColumnValueDirect("ForecastMethodChangedDate", dt);
				SetColumnValueDirect("ForecastMethodChangedBy", userName);
				SetColumnValueDirect("ForecastMethodByUserUID", forecastMethodByUserUID);

				if (historyItem != null) //we are undoing - delete that history item
				{
					historyItem.Delete(this, true);
					historyItem = null;
				}
				else
					historyItem = ForecastHistoryItemFactory.GetFactory().CreateForecastHistoryItem(mJob, this);
				return historyItem;
			}
		}

		/// <summary>
		/// The method object is cached in mForecastMethod and reloaded whenever the cache is empty
		/// or its UID differs from the column. When the column holds Guid.Empty no lookup is made,
		/// and the cached field is returned as it stands.
		/// </summary>
		public ForecastMethod ForecastMethod
		{
			get
			{
				if (mForecastMethod == null || !mForecastMethod.UID.Equals(ForecastMethodUID))
				{
					Guid noGuid = Guid.Empty;
					if (!noGuid.Equals(ForecastMethodUID))
						mForecastMethod = ForecastMethodFactory.GetFactory().GetForecastMethod(mJob, ForecastMethodUID);
				}
				return mForecastMethod;
			}
			// Both cases route through ForecastMethodUID, so assigning here also triggers history
			// and recalculation; null is stored as Guid.Empty.
			set
			{
				if (value == null)
					ForecastMethodUID = Guid.Empty;
				else
					ForecastMethodUID = value.UID;
			}
		}

		[DatabaseColumn("ForecastItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.CostItemServices.CostItemFactory", IsOwner = true)]
		public Guid ForecastItemUID
		{
			get { return GetColumnGuid("ForecastItemUID"); }
			set { SetColumnValueDirect("ForecastItemUID", ConvertGuid(value)); }
		}

		/// <summary>
		/// Loads the cost item on first read and reuses it afterwards. If that item has been
		/// deleted, the cache is dropped, null is returned, and the lookup repeats on the next
		/// read.
		/// </summary>
		public CostItem ForecastItem
		{
			get
			{
				if (mForecastItem == null)
				{
					mForecastItem = CostItemFactory.GetFactory().GetCostItem(mJob, ForecastItemUID);
				}

				if (mForecastItem != null && mForecastItem.IsDeleted)
					mForecastItem = null;

				return mForecastItem;
			}
		}

		/// <summary>
		/// Rescales the detailed forecast cost item by the same factor, so its values follow the
		/// progress item's unit-of-measure change.
		/// </summary>
		protected override void ConvertUnitOfMeasureDependentColumnValues(BusinessObject umProvider, double factor)
		{
			base.ConvertUnitOfMeasureDependentColumnValues(umProvider, factor);

			if (ForecastItem != null)
				ForecastItem.ConvertUMExternal(factor);
		}

		/// <summary>
		/// Copies the unit of measure, alternate unit and currency from Trackable, the account from
		/// this item, and the generated description onto the forecast item. It writes only when at
		/// least one of these differs. The mUpdatingForecastItem flag blocks re-entry while those
		/// setters run.
		/// </summary>
		public void SyncForecastItem()
		{
			CostItem item = this.ForecastItem;

			if (this.ForecastItem != null
				&& !mUpdatingForecastItem)
			{
				// The cast throws if a forecast item exists while Trackable is not a
				// BusinessObject.
				BusinessObject t = (BusinessObject)this.Trackable;
				string description = GetForecastItemDescription();

				bool sync =
					this.ForecastItem.UnitOfMeasureUID != t.UnitOfMeasureUID
					||
					item.AlternateUnitOfMeasureUID != t.AlternateUnitOfMeasureUID
					||
					item.CurrencyUID != t.CurrencyUID
					||
					item.DefaultAccountUID != this.AccountUID
					||
					item.Description != description
					;

				if (sync)
				{
					mUpdatingForecastItem = true;

					using (new BatchHelper(mJob, new BusinessObjectFactory[] { CostItemFactory.GetFactory() }))
					{
						item.UnitOfMeasureUID = t.UnitOfMeasureUID;
						item.AlternateUnitOfMeasureUID = t.AlternateUnitOfMeasureUID;
						item.CurrencyUID = t.CurrencyUID;
						item.DefaultAccountUID = this.AccountUID;
						item.Description = description;
					}
				}
			}
			// Cleared at the end of every call, whether or not an update took place.
			mUpdatingForecastItem = false;
		}

		/// <summary>
		/// Does nothing when a live forecast item already exists.
		/// </summary>
		public void CreateForecastItem()
		{
			if (this.ForecastItem == null)
			{
				CostItem forecastItem = CostItemFactory.GetFactory().CreateDisconnectedForecastDetailCostItem(mJob, this.Trackable as CostItem, GetForecastItemDescription());
				// The UID is stored before SyncForecastItem so the ForecastItem getter can resolve
				// the new cost item.
				this.ForecastItemUID = forecastItem.UID;
				SyncForecastItem();
				using (new BatchHelper(mJob, new BusinessObjectFactory[] { CostItemFactory.GetFactory() }))
				{
					// The take-off quantity is the remaining quantity for the detailed ETC, or 1
					// when that is zero. For example, a remaining quantity of 250 gives 250, and 0
					// gives 1.0.
					if (!IsZero(this.QuantityRemainingForDetailedETC))
					{
						this.ForecastItem.TakeOffQuantity = new Quantity(forecastItem, this.QuantityRemainingForDetailedETC);
					}
					else
					{
						this.ForecastItem.TakeOffQuantity = new Quantity(forecastItem, 1.0, ViewDependentValueType.Default);
					}

					// Any resource employment driven by periods is switched to the fixed cost
					// driver.
					foreach (ResourceEmployment employment in forecastItem.Employments.OfType<ResourceEmployment>().Where((e) =>
						{ return e.CostDriver.IsPeriods; }))
						employment.CostDriver = CostDriverFactory.GetFactory().GetFixedCostDriver(mJob);

				}
			}
		}

		/// <summary>
		/// The cache must be cleared explicitly here, because the getter reuses a loaded item and
		/// does not reload it when the UID changes.
		/// </summary>
		public void UndoCreateForecastItem()
		{
			if (this.ForecastItem != null)
			{
				this.ForecastItem.Delete();
				this.ForecastItemUID = Guid.Empty;
				mForecastItem = null;
			}
		}

		/// <summary>
		/// Builds "Detailed Forecast for &lt;ReadableName&gt; &lt;code&gt;", using the WBS code for
		/// a cost-item trackable and the account code for an account. With neither, the text ends
		/// in a trailing space. For example, "Excavation" on a cost item with WBS "1.2" gives
		/// "Detailed Forecast for Excavation 1.2".
		/// </summary>
		private string GetForecastItemDescription()
		{
			CostItem paren = this.Trackable as CostItem;
			DataFoundationServices.Account acc = this.Trackable as DataFoundationServices.Account;

			string userfriendlyTrk = paren != null ? paren.WbsCode : acc == null ? null : acc.Code;
			return string.Format("Detailed Forecast for {0} {1}", this.ReadableName, userfriendlyTrk);
		}

		/// <summary>
		/// Both change flags are computed before any column is written, and all five range columns
		/// are always written. Dates count as changed only under the Dates option and interval
		/// values only under the Interval option. For example, keeping Interval and moving the
		/// interval from 3 to 4 sets changedSettings.
		/// </summary>
		public void SetForecastAverageRangeOptions(ForecastAverageRangeOptions option, DateTime rangeStart, DateTime rangeEnd, ForecastAverageRangeIntervalTypes intervalType, int interval, ForecastMethod forecastMethod)
		{
			bool changedGuid = forecastMethod != null && forecastMethod.UID != this.ForecastMethodUID;
			bool changedSettings = ((int)option != this.ForecastAverageRangeOption
				|| option == ForecastAverageRangeOptions.Dates && (rangeStart != this.ForecastAverageRangeStart || rangeEnd != this.ForecastAverageRangeEnd)
				|| option == ForecastAverageRangeOptions.Interval && ((int)intervalType != this.ForecastAverageRangeIntervalType || interval != this.ForecastAverageRangeInterval));

			this.ForecastAverageRangeOption = (int)option;
			this.ForecastAverageRangeStart = rangeStart;
			this.ForecastAverageRangeEnd = rangeEnd;
			this.ForecastAverageRangeIntervalType = (int)intervalType;
			this.ForecastAverageRangeInterval = interval;

			// A new method goes through the ForecastMethodUID setter. Changed settings under an
			// average method record history and recalculate directly. Only the remaining case
			// refreshes the display text here.
			if (changedGuid)
				this.ForecastMethodUID = forecastMethod.UID;
			else if (changedSettings && this.ForecastMethod.IsAverage)
			{
				ForecastHistoryItem forecastHistoryItem = CreateForecastHistoryItem();

				RequestRecalculation();
				RequestForecastHistory(forecastHistoryItem);
			}
			else
				this.ForecastAverageRangeSettings = GetForecastAverageRangeSettingsText();
		}

		/// <summary>
		/// Interval 2 with type Week gives "2" plus the localized week name; the Dates option gives
		/// "start - end" from the column texts; any other option gives the none text.
		/// </summary>
		private string GetForecastAverageRangeSettingsText()
		{
			string s;
			if (ForecastAverageRangeOption == (int)ForecastAverageRangeOptions.Interval)
				s = string.Format("{0} {1}", ForecastAverageRangeInterval, Factory.MapLocalizedValue("ForecastAverageRangeIntervalType", ((ForecastAverageRangeIntervalTypes)ForecastAverageRangeIntervalType).ToString("G"), false));
			else if (ForecastAverageRangeOption == (int)ForecastAverageRangeOptions.Dates)
				s = string.Format("{0} - {1}", GetColumnValueText("ForecastAverageRangeStart"), GetColumnValueText("ForecastAverageRangeEnd"));
			else
				s = UIContent.ForecastAverageRangeOptionNone;
			return s;
		}

		[DatabaseColumn("ForecastAverageRangeStart", SqlDbType.DateTime, 8, IsDateOnly = true)]
		public DateTime ForecastAverageRangeStart
		{
			get { return GetColumnDateTime("ForecastAverageRangeStart"); }
			set { SetColumnValueDirect("ForecastAverageRangeStart", value); }
		}

		[DatabaseColumn("ForecastAverageRangeEnd", SqlDbType.DateTime, 8, IsDateOnly = true)]
		public DateTime ForecastAverageRangeEnd
		{
			get { return GetColumnDateTime("ForecastAverageRangeEnd"); }
			set { SetColumnValueDirect("ForecastAverageRangeEnd", value); }
		}

		[DatabaseColumn("ForecastAverageRangeIntervalType", SqlDbType.Int, 4, IsEnumeration = true, IsLocalized = true)]
		public int ForecastAverageRangeIntervalType
		{
			get { return GetColumnInt("ForecastAverageRangeIntervalType"); }
			set { SetColumnValueDirect("ForecastAverageRangeIntervalType", value); }
		}

		[DatabaseColumn("ForecastAverageRangeInterval", SqlDbType.Int, 4)]
		public int ForecastAverageRangeInterval
		{
			get { return GetColumnInt("ForecastAverageRangeInterval"); }
			set { SetColumnValueDirect("ForecastAverageRangeInterval", value); }
		}

		[DatabaseColumn("ForecastAverageRangeOption", SqlDbType.Int, 4, IsEnumeration = true, IsLocalized = true)]
		public int ForecastAverageRangeOption
		{
			get { return GetColumnInt("ForecastAverageRangeOption"); }
			set { SetColumnValueDirect("ForecastAverageRangeOption", value); }
		}

		/// <summary>
		/// A read-only display value filled from GetForecastAverageRangeSettingsText rather than
		/// entered by the user.
		/// </summary>
		[DatabaseColumn("ForecastAverageRangeSettings", SqlDbType.NVarChar, 200, HumanReadableIndex = 63.01f, IsDatabaseColumn = false, IsReadOnly = true)]
		public string ForecastAverageRangeSettings
		{
			get { return GetColumnString("ForecastAverageRangeSettings"); }
			set { SetColumnValueDirect("ForecastAverageRangeSettings", value); }
		}

		/// <summary>
		/// Both outputs start as EmptyDateTime and stay empty for any other option. Under the Dates
		/// option, each non-empty bound is copied. Under the Interval option, the range ends at
		/// MostRecentDetailDate and counts back from it; if there is no detail date, both stay
		/// empty.
		/// </summary>
		internal void GetCurrentRange(out DateTime rangeStart, out DateTime rangeEnd)
		{
			rangeStart = DataAccessManager.EmptyDateTime;
			rangeEnd = DataAccessManager.EmptyDateTime;

			if (ForecastAverageRangeOption == (int)ForecastAverageRangeOptions.Dates)
			{
				if (ForecastAverageRangeStart != DataAccessManager.EmptyDateTime)
					rangeStart = ForecastAverageRangeStart;
				if (ForecastAverageRangeEnd != DataAccessManager.EmptyDateTime)
					rangeEnd = ForecastAverageRangeEnd;
			}
			else if (ForecastAverageRangeOption == (int)ForecastAverageRangeOptions.Interval)
			{
				if (MostRecentDetailDate != DataAccessManager.EmptyDateTime)
				{
					ForecastAverageRangeIntervalTypes type = (ForecastAverageRangeIntervalTypes)ForecastAverageRangeIntervalType;
					int interval = ForecastAverageRangeInterval;
					rangeEnd = MostRecentDetailDate;
					// For example, interval 2 of type Week puts rangeStart 14 days before
					// rangeEnd. AddMonths clamps the day to the length of the target month. An
					// exception from the date arithmetic is swallowed and leaves rangeStart empty.
					try
					{
						if (type == ForecastAverageRangeIntervalTypes.Day)
							rangeStart = rangeEnd.AddDays(-interval);
						else if (type == ForecastAverageRangeIntervalTypes.Week)
							rangeStart = rangeEnd.AddDays(-7 * interval);
						else if (type == ForecastAverageRangeIntervalTypes.Month)
							rangeStart = rangeEnd.AddMonths(-1 * interval);
						else if (type == ForecastAverageRangeIntervalTypes.Year)
							rangeStart = rangeEnd.AddYears(-1 * interval);
					}
					catch { }
				}
			}
		}

		[DatabaseColumn("ForecastMethodChangedDate", SqlDbType.DateTime, 8, UseDateTimeEditor = true, IsReadOnly = true)]
		public DateTime ForecastMethodChangedDate
		{
			get { return GetColumnDateTime("ForecastMethodChangedDate"); }
			set { SetColumnValueDirect("ForecastMethodChangedDate", value); }
		}

		[DatabaseColumn("ForecastMethodChangedBy", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string ForecastMethodChangedBy
		{
			get { return GetColumnString("ForecastMethodChangedBy"); }
			set { SetColumnValueDirect("ForecastMethodChangedBy", value); }
		}

		/// <summary>
		/// When the notes actually change, a history item is recorded and the plug forecast is told
		/// about the change with the previous and new notes. No recalculation is requested.
		/// </summary>
		[DatabaseColumn("ForecastMethodChangeNotes", SqlDbType.NVarChar, int.MaxValue)]
		public string ForecastMethodChangeNotes
		{
			get { return GetColumnString("ForecastMethodChangeNotes"); }
			set
			{
				string previousNotes = ForecastMethodChangeNotes;
				if (SetColumnValueDirect("ForecastMethodChangeNotes", value))
				{
					ForecastHistoryItem forecastHistoryItem = CreateForecastHistoryItem();

					RequestForecastHistory(forecastHistoryItem);

					if (PlugForecast != null)
						PlugForecast.OnBusinessObjectUpdated("ChangeNotes", previousNotes, value, true);
				}
			}
		}

		/// <summary>
		/// Reads and writes the same notes column, but skips the history and plug-forecast
		/// notification done by ForecastMethodChangeNotes.
		/// </summary>
		[DatabaseColumn("ForecastMethodChangeNotes1", SqlDbType.NVarChar, int.MaxValue, IsDatabaseColumn = false)]
		public string ForecastMethodChangeNotes1
		{
			get { return GetColumnString("ForecastMethodChangeNotes"); }
			set { SetColumnValueDirect("ForecastMethodChangeNotes", value); }
		}

		/// <summary>
		/// Indicates whether this <see cref="ProgressItem"/> has a <see cref="PlugForecast"/>.
		/// </summary>
		public bool HasPlugForecast
		{
			get { return PlugForecast != null; }
		}

		/// <summary>
		/// Returns null outside a current request. Otherwise it snapshots the current forecast
		/// values, applies newValues through UpdateForecastValuesCore, and returns a work request
		/// that replays UpdateForecastValuesCore with the snapshot and the resulting history item.
		/// </summary>
		public IRequest UpdateForecastValues(ForecastValues newValues)
		{
			IRequest request = null;
			if (BusinessObjectRequestProcessor.CurrentRequest != null && BusinessObjectRequestProcessor.CurrentRequestData != null)
			{
				ForecastMethod currentForecastMethod = this.ForecastMethod;
				ForecastMethod previousForecastMethod = ForecastMethodFactory.GetFactory().GetForecastMethod(mJob,
					newValues.ForecastMethodUid);

				ForecastValues previousForecastValues = new ForecastValues
				{
					ForecastMethodUid = currentForecastMethod.UID,
					ForecastMethodByUserUid = this.ForecastMethodByUserUID,
					ForecastMethodChangedBy = this.ForecastMethodChangedBy,
					ForecastMethodChangedDate = this.ForecastMethodChangedDate,
					ForecastMethodChangeNotes = this.ForecastMethodChangeNotes,
					IsForecastMethodChangeNotes = true,
					IsForecastMethodUid = !ReferenceEquals(currentForecastMethod, previousForecastMethod),
					HasPlugForecast = this.HasPlugForecast
				};

				// The snapshot copies these flags from newValues, so undo restores the same fields
				// that the update changes.
				previousForecastValues.IsManHoursForecast = newValues.IsManHoursForecast;
				previousForecastValues.IsPlugForecastTotalCosts = newValues.IsPlugForecastTotalCosts;

				if (previousForecastValues.IsManHoursForecast || previousForecastValues.IsPlugForecastTotalCosts)
				{
					previousForecastValues.ManHoursForecast = this.ManHoursForecastPlug;

					// The cached plug cost array is cloned so that later edits to it leave the
					// snapshot unchanged. Failing that, the stored plug costs or a fresh cost
					// array are used.
					if (currentForecastMethod.IsPlug && mForecastTotalCosts != null)
					{
						previousForecastValues.PlugForecastTotalCosts = (double[])mForecastTotalCosts.Clone();
					}
					else
					{
						double[] values = GetPlugForecastTotalCosts();
						if (values != null)
							previousForecastValues.PlugForecastTotalCosts = values;
						else
							previousForecastValues.PlugForecastTotalCosts = CostCategoryManager.CreateCostsArray();
					}
				}

				newValues.ForecastMethodUid = previousForecastMethod.UID;
				newValues.ForecastMethodByUserUid = previousForecastMethod.UID;
				newValues.IsForecastMethodUid = previousForecastValues.IsForecastMethodUid;
				// The change is stamped with the user and time of the current request.
				newValues.ForecastMethodChangedBy = BusinessObjectRequestProcessor.CurrentRequestData.UserName;
				newValues.ForecastMethodChangedDate = BusinessObjectRequestProcessor.CurrentRequest.Time;

				ForecastHistoryItem previousForecastHistoryItem = this.UpdateForecastValuesCore(newValues, null);

				request = BusinessObjectFactory.GetWorkRequest(new Job[] { mJob }, this, "UpdateForecastValuesCore",
					false, true, false, false, "Undo changes to Forecast" + this, null, previousForecastValues,
					previousForecastHistoryItem ?? (typeof(ForecastHistoryItem) as object));
			}
			return request;
		}
	}
	#endregion
}
