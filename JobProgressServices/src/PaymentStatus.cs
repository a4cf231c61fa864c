/*
 * Rolls up payment progress for one pay item of a job into stored quantity and revenue columns,
 * and exposes the pay item's own fields as read-only grid columns. Calculate drives the roll-up:
 * it calls GetProgressValues, which walks the progress items from GetProgressItems and spreads
 * percent complete and billable expenses over individual days. It then merges those day totals
 * with the detail records from GetOrderedDetails. AddOrReviseDetail writes detail records and
 * DeleteEx removes them. The pay item is loaded on first use and cached in mPayItem until Dispose
 * clears it.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using System.Windows.Forms;

using TalvoNix;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.PayItemServices;
using TalvoNix.QuoteServices;
using TalvoNix.ResourceServices;
using TalvoNix.TimesheetServices;


#endregion

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// Columns marked IsDatabaseColumn=false are not stored on this record; their getters read
	/// through to the pay item or derive from other columns each time they are read.
	/// </summary>
	[Serializable()]
	public class PaymentStatus : BusinessObject
	{
		/// <summary>
		/// Cache for the PayItem property, filled on first access and cleared by Dispose.
		/// </summary>
		private PayItem mPayItem;

		protected internal PaymentStatus() 
		{ }

		/// <summary>
		/// Only the pay item's UID is stored here; the PayItem object itself is fetched lazily by
		/// the PayItem property when first needed.
		/// </summary>
		protected internal PaymentStatus(Job job, PayItem payItem, PaymentStatusFactory factory) 
			: base(job, factory) 
		{
			PayItemUID = payItem.UID;
		}

		/// <summary>
		/// Used when loading an existing row; PayItemUID and the stored progress columns come from
		/// columnValues through the base constructor.
		/// </summary>
		protected internal PaymentStatus(Job job, object[] columnValues, PaymentStatusFactory factory)
			: base(job, columnValues, factory)
		{
		}

		protected override void Dispose()
		{
			// Clearing the cache means any later PayItem access goes back to the factory instead
			// of holding the old object.
			mPayItem = null;

			// Always call the base method.
			base.Dispose();
		}

		public override Type GetRecordDialogType()
		{
			// Return null to indicate no dialog.
			return null;
		}

		/// <summary>
		/// For time-and-expenses pay items, hides percent columns and any column whose name starts
		/// with "Quantity" other than "Quantity" itself. For example, "QuantityComplete" and
		/// "PercentComplete" return null, while "Quantity", "ForecastQuantity" and "RevenueEarned"
		/// fall through to the base lookup.
		/// </summary>
		protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
		{
			if (PayItem.PaymentMethod.IsTimeAndExpenses)
			{
				if ((columnName != "Quantity" && columnName.StartsWith("Quantity")) ||
					columnName.StartsWith("Percent"))
				{
					return null;
				}
			}

			return base.GetDisplayColumnValueEx(info, columnName);
		}

		#region Database columns

		#region DatabaseColumnUID methods

		/// <summary>
		/// Declared unique, so each pay item is linked to at most one payment status record through
		/// this column.
		/// </summary>
		[DatabaseColumn("PayItemUID", SqlDbType.UniqueIdentifier, 16, IsUnique=true)]
		public Guid PayItemUID
		{
			get { return GetColumnGuid("PayItemUID"); }
			set	{ SetColumnValueDirect("PayItemUID", value); }
		}

		#endregion

		#region Other object references

		/// <summary>
		/// Loads the pay item through PayItemFactory using the job and PayItemUID. If the factory
		/// returns null, the cache stays null and the next access asks again. Most getters below
		/// dereference the result directly; only UnitOfMeasureUID and AlternateUnitOfMeasureUID
		/// test it for null.
		/// </summary>
		public PayItem PayItem
		{
			get
			{
				if (mPayItem == null)
					mPayItem = PayItemFactory.GetFactory().GetPayItem(mJob, PayItemUID);
				return mPayItem;
			}
		}

		#endregion

		public bool IsTimeAndExpenses { get { return PayItem.PaymentMethod.IsTimeAndExpenses; } }

		#region Payitem columns

		[DatabaseColumn("PositionCode", SqlDbType.NVarChar, 100,
			IsReadOnly=true, IsDatabaseColumn=false,
			HumanReadableIndex = 1f, Fixed = FixedColumn.Left)]
		public string PositionCode
		{
			get { return PayItem.PositionCode; }
		}

		[DatabaseColumn("HiddenSort", SqlDbType.NVarChar, 100,
			 IsDatabaseColumn = false)]
		public string HiddenSort
		{
			get { return PayItem.HiddenSort; }
		}

		[DatabaseColumn("LineID", SqlDbType.NVarChar, 100,
			IsReadOnly = true, IsDatabaseColumn = false,
			HumanReadableIndex = 3f)]
		public string LineID
		{
			get { return PayItem.LineID; }
		}

		[DatabaseColumn("PayItemID", SqlDbType.NVarChar, 100,
			IsReadOnly = true, IsDatabaseColumn = false,
			HumanReadableIndex = 2f, IsDisplayField = true)]
		public string PayItemID
		{
			get { return PayItem.PayItemID; }
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 5000,
			IsReadOnly = true, IsDatabaseColumn = false, UseMemoEditor = false,
			HumanReadableIndex = 4f)]
		public string Description
		{
			get { return PayItem.Description; }
		}

		[DatabaseColumn("PaymentMethod", SqlDbType.NVarChar, 50,
			IsReadOnly=true, IsDatabaseColumn=false, HumanReadableIndex=5f, IsLocalized = true)]
		public string PaymentMethod
		{
			get { return PayItem.PaymentMethod.TypeName; }
		}

		/// <summary>
		/// Original pay quantity; it is the denominator of PercentCompleteBid, while
		/// ForecastQuantity feeds PercentComplete and Calculate.
		/// </summary>
		[DatabaseColumn("Quantity", SqlDbType.Float, 8,
			HumanReadableIndex=6f, IsReadOnly=true, IsDatabaseColumn=false,
			DecimalPrecision=DecimalPrecision.Quantity)]
		[ViewDependentColumn("Quantity", ViewDependency.OriginalDataDependent)]
		public Quantity Quantity
		{
			get { return PayItem.OriginalPayQuantity; }
		}

		[DatabaseColumn("ForecastQuantity", SqlDbType.Float, 8, 
			HumanReadableIndex = 7f, IsReadOnly = true, IsDatabaseColumn = false,
			DecimalPrecision = DecimalPrecision.Quantity)]
		[ViewDependentColumn("ForecastQuantity", ViewDependency.OriginalDataDependent)]
		public Quantity ForecastQuantity
		{
			get { return PayItem.OriginalForecastQuantity; }
		}

		[DatabaseColumn("UnitPrice", SqlDbType.Float, 8,
			HumanReadableIndex = 8f, IsReadOnly = true, IsDatabaseColumn = false,
			DecimalPrecision = DecimalPrecision.Money, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("UnitPrice", ViewDependency.OriginalDataDependent | ViewDependency.ForecastDataDependent)]
		public UnitQuantity UnitPrice
		{
			get { return PayItem.UnitPrice; }
		}

		[DatabaseColumn("TotalPrice", SqlDbType.Float, 8,
			HumanReadableIndex = 9f, IsReadOnly = true, IsDatabaseColumn = false,
			DecimalPrecision = DecimalPrecision.Money, FieldFormat = FieldFormat.Currency,
			SummaryFormat = "{0:C}")]
		[ViewDependentColumn("TotalPrice", ViewDependency.ForecastDataDependent)]
		public double TotalPrice
		{
			get { return PayItem.TotalPrice; }
		}

		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16,
			HumanReadableIndex=10f, IsReadOnly=true, IsDatabaseColumn=false,
			FactoryName="TalvoNix.UnitConversionServices.CurrencyFactory",
			IsNullAllowed = false, EnablingProperty="IsCurrencyUIDEnabled", IsCurrencyColumn=true)]
		public override Guid CurrencyUID
		{
			get { return PayItem.CurrencyUID; }
		}

		[DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16,
			HumanReadableIndex=11f, IsReadOnly=true, IsDatabaseColumn=false,
			FactoryName="TalvoNix.UnitConversionServices.UnitOfMeasureFactory",
			IsUnitOfMeasureColumn=true)]
		public override Guid UnitOfMeasureUID
		{
			get { return (PayItem != null) ? PayItem.UnitOfMeasureUID : Guid.Empty; }
		}

		[DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16,
			 IsDatabaseColumn = false,
			FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid AlternateUnitOfMeasureUID
		{
			get { return (PayItem != null) ? PayItem.AlternateUnitOfMeasureUID : Guid.Empty; }
		}

		[DatabaseColumn("Tag1", SqlDbType.NVarChar, 260,
			HumanReadableIndex=51f, IsReadOnly=true, IsDatabaseColumn=false)]
		public string Tag1
		{
			get { return GetPayItemTag(PayItem.UserTag1UID); }
		}

		[DatabaseColumn("Tag2", SqlDbType.NVarChar, 260,
			HumanReadableIndex=52f, IsReadOnly=true, IsDatabaseColumn=false)]
		public string Tag2
		{
			get { return GetPayItemTag(PayItem.UserTag2UID); }
		}

		[DatabaseColumn("Tag3", SqlDbType.NVarChar, 260,
			HumanReadableIndex=53f, IsReadOnly=true, IsDatabaseColumn=false)]
		public string Tag3
		{
			get { return GetPayItemTag(PayItem.UserTag3UID); }
		}
		
		/// <summary>
		/// Resolves a user tag UID to its Code. It returns an empty string when the factory finds
		/// no tag, for example when the pay item has no tag set in that slot.
		/// </summary>
		private string GetPayItemTag(Guid tagUID)
		{
			var tag = UserTagFactory.GetFactory().GetUserTag(mJob, tagUID);
			return tag == null ? "" : tag.Code;
		}
		
		[DatabaseColumn("IsLeaf", SqlDbType.Bit, 1,
			IsReadOnly=true, IsDatabaseColumn=false)]
		public bool IsLeaf
		{
			get { return PayItem.IsLeaf; }
		}
		#endregion

		/// <summary>
		/// Written by Calculate as the latest PeriodEnd among the detail records, or EmptyDateTime
		/// when there are none.
		/// </summary>
		[DatabaseColumn("PeriodEndLastEntry", SqlDbType.DateTime, 8, 
			HumanReadableIndex=20f, IsReadOnly=true, 
			IsDisplayedInLookUpEdit=false, UseDateTimeEditor=true, IsDateOnly=true)]
		public DateTime PeriodEndLastEntry
		{
			get { return GetColumnDateTime("PeriodEndLastEntry"); }
			set	{ SetColumnValueDirect("PeriodEndLastEntry", value); }
		}		

		/// <summary>
		/// Stored value set by Calculate from the day-by-day percent totals, or directly through
		/// the PercentComplete setter.
		/// </summary>
		[DatabaseColumn("QuantityComplete", SqlDbType.Float, 8, 
			HumanReadableIndex=23f, IsReadOnly=true, DecimalPrecision=DecimalPrecision.Quantity)]
		[ViewDependentColumn("QuantityComplete", ViewDependency.OriginalDataDependent)]
		public Quantity QuantityComplete
		{
			get { return GetColumnQuantity("QuantityComplete"); }
			set { SetColumnValueDirect("QuantityComplete", value); }
		}

		[DatabaseColumn("PercentCompleteBid", SqlDbType.Float, 8, 
			HumanReadableIndex=24f, IsReadOnly=true, IsDatabaseColumn=false,
			DecimalPrecision=DecimalPrecision.Quantity, FieldFormat=FieldFormat.Percent)]
		public double PercentCompleteBid
		{
			// Percent of the original pay quantity, with 0 returned instead of dividing by zero.
			// For example, 30 complete against an original quantity of 120 gives 25.
			get { return PayItem.OriginalPayQuantity.Value != 0 ? 100 * QuantityComplete / PayItem.OriginalPayQuantity : 0; }
		}

		[DatabaseColumn("PercentComplete", SqlDbType.Float, 8, 
			HumanReadableIndex=25f, IsReadOnly=true, IsDatabaseColumn=false, 
			DecimalPrecision=DecimalPrecision.Quantity, FieldFormat=FieldFormat.Percent)]
		public double PercentComplete
		{
			// Percent of the forecast quantity rather than the original one. The setter stores the
			// percent and also rewrites QuantityComplete, so the getter reproduces the value set.
			// For example, setting 40 with a forecast of 200 stores QuantityComplete 80, and 100 *
			// 80 / 200 reads back as 40.
			get { return PayItem.OriginalForecastQuantity.Value != 0 ? 100 * QuantityComplete / PayItem.OriginalForecastQuantity : 0; }
			set { 
				SetColumnValueDirect("PercentComplete", value);
				QuantityComplete = value * PayItem.OriginalForecastQuantity / 100;
			}
		}
		
		[DatabaseColumn("QuantityAccepted", SqlDbType.Float, 8,
			HumanReadableIndex=26f, IsReadOnly=true, DecimalPrecision=DecimalPrecision.Quantity)]
		[ViewDependentColumn("QuantityAccepted", ViewDependency.OriginalDataDependent)]
		public Quantity QuantityAccepted
		{
			get { return GetColumnQuantity("QuantityAccepted"); }
			set { SetColumnValueDirect("QuantityAccepted", value); }
		}

		[DatabaseColumn("QuantityBilled", SqlDbType.Float, 8,
			HumanReadableIndex=27f, IsReadOnly=true, DecimalPrecision=DecimalPrecision.Quantity)]
		[ViewDependentColumn("QuantityBilled", ViewDependency.OriginalDataDependent)]
		public Quantity QuantityBilled
		{
			get { return GetColumnQuantity("QuantityBilled"); }
			set { SetColumnValueDirect("QuantityBilled", value); }
		}

		[DatabaseColumn("QuantityUnbilled", SqlDbType.Float, 8,
			HumanReadableIndex=27f, IsReadOnly=true, IsDatabaseColumn=false, 
			DecimalPrecision=DecimalPrecision.Quantity)]
		[ViewDependentColumn("QuantityUnbilled", ViewDependency.OriginalDataDependent)]
		public Quantity QuantityUnbilled
		{
			// Accepted quantity not yet billed, derived from the two stored columns rather than
			// stored itself.
			get { return QuantityAccepted - QuantityBilled; }
		}

		[DatabaseColumn("QuantityPending", SqlDbType.Float, 8, 
			HumanReadableIndex=22f, IsReadOnly=true, IsDatabaseColumn=false, 
			DecimalPrecision=DecimalPrecision.Quantity)]
		[ViewDependentColumn("QuantityPending", ViewDependency.OriginalDataDependent)]
		public Quantity QuantityPending
		{
			// Quantity complete but not yet accepted.
			get { return QuantityComplete - QuantityAccepted; }
		}

		/// <summary>
		/// Stored revenue columns, all overwritten by Calculate; the Pending and Unbilled columns
		/// are derived from them.
		/// </summary>
		[DatabaseColumn("RevenueEarned", SqlDbType.Float, 8,
			HumanReadableIndex=29f, IsReadOnly=true, 
			DecimalPrecision=DecimalPrecision.Money,
			FieldFormat=FieldFormat.Currency, SummaryFormat="{0:C}")]
		[ViewDependentColumn("RevenueEarned", ViewDependency.ForecastDataDependent)]
		public double RevenueEarned
		{
			get { return GetColumnDouble("RevenueEarned"); }
			set { SetColumnValueDirect("RevenueEarned", value);	}
		}

		[DatabaseColumn("RevenueAccepted", SqlDbType.Float, 8,
			HumanReadableIndex=30f, IsReadOnly=true, 
			DecimalPrecision=DecimalPrecision.Money,
			FieldFormat=FieldFormat.Currency, SummaryFormat="{0:C}")]
		[ViewDependentColumn("RevenueAccepted", ViewDependency.ForecastDataDependent)]
		public double RevenueAccepted
		{
			get { return GetColumnDouble("RevenueAccepted"); }
			set	{ SetColumnValueDirect("RevenueAccepted", value); }
		}

		[DatabaseColumn("RevenuePending", SqlDbType.Float, 8,
			HumanReadableIndex=31f, IsReadOnly=true, IsDatabaseColumn=false, 
			DecimalPrecision=DecimalPrecision.Money,
			FieldFormat=FieldFormat.Currency, SummaryFormat="{0:C}")]
		[ViewDependentColumn("RevenuePending", ViewDependency.ForecastDataDependent)]
		public double RevenuePending
		{
			// Earned revenue that has not yet been accepted.
			get { return RevenueEarned - RevenueAccepted; }
		}

		[DatabaseColumn("RevenueBilled", SqlDbType.Float, 8,
			HumanReadableIndex=33f, IsReadOnly=true, 
			DecimalPrecision=DecimalPrecision.Money,
			FieldFormat=FieldFormat.Currency, SummaryFormat="{0:C}")]
		[ViewDependentColumn("RevenueBilled", ViewDependency.ForecastDataDependent)]
		public double RevenueBilled
		{
			get { return GetColumnDouble("RevenueBilled"); }
			set	{ SetColumnValueDirect("RevenueBilled", value);	}
		}

		[DatabaseColumn("RevenueUnbilled", SqlDbType.Float, 8,
			HumanReadableIndex=33f, IsReadOnly=true, IsDatabaseColumn=false, 
			DecimalPrecision=DecimalPrecision.Money,
			FieldFormat=FieldFormat.Currency, SummaryFormat="{0:C}")]
		[ViewDependentColumn("RevenueUnbilled", ViewDependency.ForecastDataDependent)]
		public double RevenueUnbilled
		{
			// Accepted revenue that has not yet been billed.
			get { return RevenueAccepted - RevenueBilled; }
		}
		#endregion

		/// <summary>
		/// Builds two fresh dictionaries keyed by day: the percent of revenue earned and the
		/// billable expense amounts. Both stay empty when job tracking is not active. Values from
		/// several progress items landing on the same day are summed through AddValue.
		/// </summary>
		public void GetProgressValues(
			out Dictionary<DateTime,double> percentCompleteByDate,
			out Dictionary<DateTime,double> expenseByDate)
		{
			percentCompleteByDate = new Dictionary<DateTime,double>();
			expenseByDate = new Dictionary<DateTime,double>();

			if (mJob.IsJobTrackingActive)
			{
				foreach (ProgressItem item in GetProgressItems())
				{
					if (item.HasProgressRecorded)
					{
						// Get revenue timing.  Yeah, its a bit of a mess.
						double revenuePercent;
						RevenueTiming revenueTiming;
						// A cost item supplies its own revenue percent and revenue timing. Any
						// other trackable earns the full 100 percent under percent-complete
						// timing.
						if (item.Trackable is CostItem)
						{
							var costItem = (CostItem)item.Trackable;
							revenuePercent = costItem.RevenuePercent;
							revenueTiming = RevenueTimingFactory.GetFactory().
								GetRevenueTiming(mJob, costItem.RevenueTimingUID);
						}
						else
						{
							// Otherwise the full amount uses percent complete revenue timing
							revenuePercent = 100;
							revenueTiming = RevenueTimingFactory.GetFactory().GetPercentCompleteRevenueTiming(mJob);
						}

						// First, revenue by duration
						if (revenueTiming == null || revenueTiming.IsDuration)
						{
							// Duration timing, which is also used when no timing is found, spreads
							// each detail's share evenly over the days it covers. The share is
							// revenuePercent times QuantityCompletePeriod, divided by
							// QuantityPlanned. A timing that is neither duration, start nor finish
							// adds nothing.
							foreach (ProgressItemDetail detail in item.Details)
							{
								// Counts days inclusively, and an end before the start still gives
								// 1. For example, a detail running from day 0 to day 4 gives 5
								// divisions. With revenuePercent 100, QuantityCompletePeriod 50
								// and QuantityPlanned 200, each day receives 5, or 25 in total.
								int divisions = 1 + Math.Max(
									(detail.PeriodEnd.Subtract(detail.PeriodStart)).Days, 0);
								for (int i=0; i<divisions; i++)
									AddValue(percentCompleteByDate, detail.PeriodStart.AddDays(i),
										GetGoodValue(revenuePercent * detail.QuantityCompletePeriod
												/ (divisions * detail.QuantityPlanned)));
							}
						}
						// Else, revenue by milestones (Start, Finish)
						else if (revenueTiming.IsStart)
						{
							// Start milestone: the whole revenue percent lands on the actual start
							// date once any completion has been recorded.
							if (item.QuantityCompletePercent > 0)
								AddValue(percentCompleteByDate, item.StartActual, revenuePercent);
						}
						else if (revenueTiming.IsFinish)
						{
							// Finish milestone: the whole revenue percent lands on the actual
							// finish date, but only once that date is no longer the empty date.
							if (!DataAccessManager.EmptyDateTime.Equals(item.FinishActual))
								AddValue(percentCompleteByDate, item.FinishActual, revenuePercent);
						}
					}

					// Billable expenses for time and expenses pay items
					if (IsTimeAndExpenses)
					{
						// This loop runs for every progress item, including those without recorded
						// progress. Each billable expense's total with markup is split evenly over
						// the detail's inclusive day count, as in the revenue loop above.
						foreach (ProgressItemDetail detail in item.Details)
						{
							foreach (ProgressItemDetailExpense expense in detail.Expenses)
							{
								if (expense.IsBillable)
								{
									int divisions = 1 + Math.Max(
										(detail.PeriodEnd.Subtract(detail.PeriodStart)).Days, 0);
									for (int i=0; i<divisions; i++)
										AddValue(expenseByDate, detail.PeriodStart.AddDays(i),
											GetGoodValue(expense.GetBillingTotalWithMarkup() / divisions));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Accumulates rather than replaces. TryGetValue leaves current at 0 for a new date, so the
		/// first value for a day is stored as is.
		/// </summary>
		private void AddValue(Dictionary<DateTime,double> target, DateTime date, double value)
		{
			double current;
			target.TryGetValue(date, out current);
			target[date] = current + value;
		}

		/// <summary>
		/// Recomputes every stored progress column from the progress items and detail records; the
		/// Pending and Unbilled columns follow from these results.
		/// </summary>
		public void Calculate()
		{
			Dictionary<DateTime, double> percentCompleteByDate, expenseByDate;
			GetProgressValues(out percentCompleteByDate, out expenseByDate);

			// Details ordered by period end
			var details = GetOrderedDetails();

			// When there are no day values and no details, the else branch zeroes the quantities
			// and revenues but leaves PeriodEndLastEntry unchanged.
			if (percentCompleteByDate.Any() || expenseByDate.Any() || details.Any())
			{
				PeriodEndLastEntry = (details.Count == 0) ? DataAccessManager.EmptyDateTime
					: details.Max(d => d.PeriodEnd);

				// The day values are percents, so their sum is scaled to a fraction. For example,
				// day values totalling 60 give 0.6; with a forecast quantity of 200 this makes
				// QuantityComplete 120, and with a unit price of 10 it makes RevenueEarned 1200.
				double percentComplete = 0.01 * percentCompleteByDate.Sum(p => p.Value);

				// Works on stored values and wraps the results through GetQuantity as
				// original-view quantities.
				QuantityComplete = GetQuantity(percentComplete * PayItem.OriginalForecastQuantity.StoredValue);
				QuantityAccepted = GetQuantity(details.Sum(d => d.QuantityAcceptedPeriod.StoredValue));
				// Billed quantity counts only the accepted quantities of details flagged as
				// billed; accepted quantity counts every detail.
				QuantityBilled = GetQuantity(details.Where(d => d.IsBilled).Sum(d => d.QuantityAcceptedPeriod.StoredValue));

				// For time and expenses, revenue earned comes from the billable expenses
				RevenueEarned = IsTimeAndExpenses ? expenseByDate.Sum(p => p.Value)
					: percentComplete * PayItem.UnitPrice * PayItem.OriginalForecastQuantity;
				// Accepted and billed revenue are summed from the details the same way as the
				// matching quantities.
				RevenueAccepted = details.Sum(d => d.RevenueAcceptedPeriod);
				RevenueBilled = details.Where(d => d.IsBilled).Sum(d => d.RevenueAcceptedPeriod);
			}
			else
			{
				// Resets to a zero quantity object rather than leaving the earlier values in
				// place.
				QuantityComplete = QuantityAccepted = QuantityBilled = ZeroQuantityObject;
				RevenueEarned = RevenueAccepted = RevenueBilled = 0;
			}
		}

		/// <summary>
		/// Wraps a raw number as a Quantity owned by this record, tagged as an original value.
		/// </summary>
		private Quantity GetQuantity(double val)
		{
			return new Quantity(this, val,
				TalvoNix.JobServices.ViewDependentValueType.OriginalValue);
		}

		/// <summary>
		/// Reuses the detail named by ExistingDetailUID when it is set and the factory finds it.
		/// Otherwise it creates a new detail linked to this payment status. Either way every
		/// period, quantity, revenue and comment field is overwritten from info. Quantities are
		/// wrapped through GetQuantity as original values.
		/// </summary>
		internal PaymentStatusDetail AddOrReviseDetail(PaymentStatusNewRecordInfo info)
		{
			// Check for existing
			PaymentStatusDetail detail = null;
			if (info.ExistingDetailUID != Guid.Empty)
				detail = PaymentStatusDetailFactory.GetFactory().
					GetPaymentStatusDetail(mJob, info.ExistingDetailUID);

			// Create a new detail record if none exists
			if (detail == null)
				detail = PaymentStatusDetailFactory.GetFactory().
					CreatePaymentStatusDetail(mJob, this);

			detail.PeriodStart = info.PeriodStart;
			detail.PeriodEnd = info.PeriodEnd;
			detail.QuantityCompletePeriod = GetQuantity(info.QuantityCompletePeriod);
			detail.QuantityCompleteToDate = GetQuantity(info.QuantityCompleteToDate);
			detail.QuantityAcceptedPeriod = GetQuantity(info.QuantityAcceptedPeriod);
			detail.QuantityAcceptedToDate = GetQuantity(info.QuantityAcceptedToDate);
			detail.RevenueEarnedPeriod = info.RevenueEarnedPeriod;
			detail.RevenueEarnedToDate = info.RevenueEarnedToDate;
			detail.RevenueAcceptedPeriod = info.RevenueAcceptedPeriod;
			detail.RevenueAcceptedToDate = info.RevenueAcceptedToDate;
			detail.Comment = info.Comment;

			return detail;
		}

		/// <summary>
		/// When tracking by account, returns at most one item, the progress item for the pay item's
		/// account. Otherwise it returns one item per revenue-driving cost item of the pay item.
		/// Null results from the factory are skipped, so the list may be empty.
		/// </summary>
		public List<ProgressItem> GetProgressItems()
		{
			var progressItems = new List<ProgressItem>();
			if (mJob.IsTrackingByAccount)
			{
				var account = PayItem.Account;
				if (account != null)
				{
					var pi = ProgressItemFactory.GetFactory().GetProgressItem(mJob, account);
					if (pi != null) progressItems.Add(pi);
				}
			}
			else
			{
				// Use all cost items that are associated with this pay item
				foreach (var costItem in PayItem.GetRevenueDrivingCostItems(true))
				{
					var pi = ProgressItemFactory.GetFactory().GetProgressItem(mJob, costItem);
					if (pi != null) progressItems.Add(pi);
				}
			}
			return progressItems;
		}

		/// <summary>
		/// Fetches every detail whose PaymentStatusUID matches this record and sorts them by
		/// PeriodEnd, earliest first.
		/// </summary>
		public List<PaymentStatusDetail> GetOrderedDetails()
		{
			return PaymentStatusDetailFactory.GetFactory().
				GetBusinessObjects(mJob, "PaymentStatusUID", UID).Cast<PaymentStatusDetail>().
				OrderBy(d => d.PeriodEnd).ToList();
		}

		/// <summary>
		/// Deletes each of this record's detail records, passing this record as the caller, and
		/// returns null.
		/// </summary>
		protected override object[] DeleteEx(object caller)
		{
			foreach (var detail in GetOrderedDetails())
				detail.Delete(this, true);
			return null;
		}
	}
}
