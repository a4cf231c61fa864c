namespace TalvoNix.CashFlowServices
{
	using DataFoundationServices;
	using DataAccess;
	using TalvoNix.CashFlowServices.GUI;
	using JobServices;
	using PayItemServices;
	using System;
	using System.Linq;
	using CostItemServices;
	using System.Collections;
	using System.Collections.Generic;
	using ResourceServices;
	using UnitConversionServices;
	using JobProgressServices;

	/// <summary>
	/// Summary description for CashFlowCalculator.
	/// </summary>
	public class CashFlowCalculator : ICashFlowCalculator
	{
		// the job for the cash flow costs
		private TalvoNix.JobServices.Job mJob;

		// indexes
		// Used to get to dtEndDate by adding the index of a day.
		internal DateTime mStartDay;
		// Used for the last day of a cash flow curve.
		internal DateTime mEndDay;

		// the computed cost values
		internal double[] mEarnedRevenue;
		internal double[] mEarnedCost;
		internal double[] mCashRevenue;
		internal double[] mCashCost;
		internal double[] mCashFlow;
		internal double[] mFinanceCost;
		internal double[] mAsBuiltCost;
		internal double[] mPlannedCostToDate;
		internal double[][] mEarnedCostByCategory;
		internal double[][] mAsBuiltCostByCategory;
		internal double[][] mPlannedCostByCategory;
		internal double[][] mResourceQuantities;
		internal double[][] mResourceCosts;
		internal double[][] mResourceAsBuiltQuantities;
		internal double[][] mResourceAsBuiltCosts;

		// indexes to define the chart values
		internal DateTime mActualEndDay;
		internal int mActualEndIndex;
		internal DateTime mActualStartDay;
		internal int mActualStartIndex;
		internal double mFinanceTotal;

		private double mConvergedBond;
		private double mConvergedBusinessTax;

		private Dictionary<string, double[]> mQuantityDistributions;

		private PBSItem mPBSItemTargetPrice;
		private PBSItemBond mPBSItemBond;
		private PBSItemBusinessTax mPBSItemBusinessTax;
		private PBSItemFinance mPBSItemFinance;

		public CashFlowCalculator(Job job)
		{
			this.mJob = job;
			this.mPBSItemTargetPrice = PBSItemFactory.GetFactory().GetPBSItem(this.mJob, PBSItemFactory.PredefinedID.TargetPrice);
		}

		private PBSItemBond BondPbsItem
		{
			get
			{
				if (mPBSItemBond == null)
				{
					mPBSItemBond = (PBSItemBond)PBSItemFactory.GetFactory().GetPBSItem(mJob, PBSItemFactory.PredefinedID.Bond);
				}
				else if (mPBSItemBond.IsDeleted)
				{
					mPBSItemBond = null;
				}
				return mPBSItemBond;
			}
		}

		private PBSItemBusinessTax BusinessTaxPbsItem
		{
			get
			{
				if (mPBSItemBusinessTax == null)
				{
					mPBSItemBusinessTax = (PBSItemBusinessTax)PBSItemFactory.GetFactory().GetPBSItem(mJob, PBSItemFactory.PredefinedID.BusinessTax);
				}
				else if (mPBSItemBusinessTax.IsDeleted)
				{
					mPBSItemBusinessTax = null;
				}
				return mPBSItemBusinessTax;
			}
		}

		private PBSItemFinance FinancePbsItem
		{
			get
			{
				if (mPBSItemFinance == null)
				{
					mPBSItemFinance = (PBSItemFinance)PBSItemFactory.GetFactory().GetPBSItem(mJob, PBSItemFactory.PredefinedID.Finance);
				}
				else if (mPBSItemFinance.IsDeleted)
				{
					mPBSItemFinance = null;
				}
				return mPBSItemFinance;
			}
		}

		/// <summary>
		/// Converges the cash flow values by adjusting the bond, business tax, and finance values.  Returns the new finance value.
		/// </summary>
		public double Converge()
		{
			return Converge(null, null);
		}

		/// <summary>
		/// Converges the cash flow values by adjusting the bond, business tax, and finance values.  Returns the new finance value.
		/// </summary>
		private double Converge(CostItem rangeStart, CostItem rangeEnd)
		{
			// The target price less bond, business tax and finance is the fixed base that the loop
			// below grosses up; those three are re-derived on every pass.
			double totalPrice = mPBSItemTargetPrice.TotalCost;

			// The remaining values are not known, so initialize them to the best possible guess, then iterate to convergence
			if (BondPbsItem != null)
			{
				totalPrice -= BondPbsItem.TotalCost;
			}
			if (BusinessTaxPbsItem != null)
			{
				totalPrice -= BusinessTaxPbsItem.TotalCost;
			}
			if (FinancePbsItem != null)
			{
				totalPrice -= FinancePbsItem.TotalCost;
			}
			// With a zero base, both the clamp range and the gross-up below would be zero, so no
			// iteration is attempted.
			if (totalPrice == 0)
			{
				return 0;
			}
			// Finance is clamped to ten times the base either way, so a diverging pass cannot run
			// away. For example, a base of 500,000 limits finance to the range -5,000,000 to
			// 5,000,000.
			double maxValue = totalPrice * 10;
			double minValue = -totalPrice * 10;

			// The rate is stored as a percent, so 5 becomes 0.05. With no business tax item, or
			// one with no linked cost item, the rate is zero and every gross-up below becomes a
			// no-op.
			double businessTaxRate = BusinessTaxPbsItem == null || BusinessTaxPbsItem.LinkedCostItem == null ? 0 : ((BusinessTaxCostItem)BusinessTaxPbsItem.LinkedCostItem).TotalBusinessTaxRate / 100;
			double finance = FinancePbsItem != null ? FinancePbsItem.TotalCost : 0;
			double bond = BondPbsItem != null ? BondPbsItem.TotalCost : 0;
			// Fixed-point iteration. Bond and finance each depend on the grossed-up total, which
			// depends on them in turn. The loop stops when neither moves by more than IsZero
			// allows, or after 1000 passes.
			for (int ii = 0; ii < 1000; ++ii)
			{
				var previousBond = bond;
				var previousFinance = finance;
				// The bond is priced on the full contract value, including business tax. For
				// example, a base plus bond plus finance of 950 at a 5% rate gives 950 / 0.95 =
				// 1000.
				bond = BondPbsItem == null ? 0 : BondPbsItem.GetBondAmount((bond + finance + totalPrice) / (1 - businessTaxRate));
				// The business tax argument is the grossed-up total times the rate. In the same
				// example it is 1000 * 0.05 = 50, which is 950 * 0.05 / 0.95. The report options
				// are null, so this pass only computes totals and no report arrays.
				finance = Calculate(bond, (bond + finance + totalPrice) * businessTaxRate / (1 - businessTaxRate), finance, rangeStart, rangeEnd, null);

				// Finance can never be now lower than totalPrice * -10 or finance can now be higher than totalPrice * 10;
				if (finance > maxValue)
				{
					finance = maxValue;
				}
				else if (finance < minValue)
				{
					finance = minValue;
				}
				// If going to stay the same then stop here.
				if (BusinessObject.IsZero(previousBond - bond) && BusinessObject.IsZero(previousFinance - finance))
				{
					break;
				}
			}
			mConvergedBond = bond;
			// Uses the same formula as the loop, so the tax matches the final bond and finance.
			mConvergedBusinessTax = (totalPrice + bond + finance) * businessTaxRate / (1 - businessTaxRate);
			return finance;
		}

		/// <summary>
		/// Calculates the details for a cash flow over range specified.
		/// </summary>
		/// <param name="rangeStart">The cost item to start calculating cash flow data, null for beginning of job.</param>
		/// <param name="rangeEnd">The cost item to stop calculating cash flow data, null for end of job.</param>
		/// <param name="reportOptions">Options selected in cash flow report options dialog</param>
		public double GenerateReport(CostItem rangeStart, CostItem rangeEnd, CashFlowOptions reportOptions)
		{
			// Converge total cost.
			if ((FinancePbsItem != null && FinancePbsItem.LinkedCostItem != null && FinancePbsItem.LinkedCostItem.CostSource.IsDetail)
				&& (FinancePbsItem.LinkedCostItem.IsScheduled
				|| (BondPbsItem != null && BondPbsItem.LinkedCostItem != null && BondPbsItem.LinkedCostItem.IsScheduled)
				|| (BusinessTaxPbsItem != null && BusinessTaxPbsItem.LinkedCostItem != null && BusinessTaxPbsItem.LinkedCostItem.IsScheduled)))
			{
				// Calculate the costs and bond so they converge.
				double financeCost = Converge();
				return Calculate(mConvergedBond, mConvergedBusinessTax, financeCost, rangeStart, rangeEnd, reportOptions);
			}
			else
			{
				return Calculate(double.NaN, double.NaN, double.NaN, rangeStart, rangeEnd, reportOptions);
			}
		}

		/// <summary>
		/// Calculates the details for a cash flow; start and end days.
		/// </summary>
		public double Calculate()
		{
			return Calculate(double.NaN, double.NaN, double.NaN, null, null, null);
		}

		#region Private Methods
		/// <summary>
		/// Calculates the details for a cash flow curve; start and end days, builds week and month boundary arrays,
		/// builds payment schedule.
		/// </summary>
		/// <param name="bondCost">The actual bond cost for the project.  If not known, then set to zero.</param>
		/// <param name="businessTaxCost">The actual business tax cost for the project.  If not known, then set to zero.</param>
		/// <param name="financeCost">The actual finance cost for the projectl  If not known, then set to zero.</param>
		/// <param name="rangeStart">The cost item to start calculating cash flow data, or null for the beginning of the job.</param>
		/// <param name="rangeEnd">The cost item to stop calculating cash flow data, or null for the end of the job.</param>
		/// <param name="reportOptions">Options selected in cash flow report options dialog.</param>
		/// <returns>The total finance cost.</returns>
		private double Calculate(double bondCost, double businessTaxCost, double financeCost, CostItem rangeStart, CostItem rangeEnd, CashFlowOptions reportOptions)
		{
			// A null report options value means a finance-only pass, as made from Converge and
			// Calculate(). No category, resource or as-built arrays are filled on such a pass.
			bool usingReportOptions = (reportOptions != null);
			bool isJobTracking = usingReportOptions && HasJobTracking &&
				  (reportOptions.AsBuiltCost || reportOptions.PlannedCostToDate || reportOptions.CategoryOptionsPlanned.Contains(true)
				  || reportOptions.CategoryOptionsAsBuilt.Contains(true) || (reportOptions.Resources &&
				  ((reportOptions.ChartTypeResourceAsBuiltQuantity > 0) || (reportOptions.ChartTypeResourceAsBuiltCost > 0))));

			double borrowRate = mJob.BorrowRate;
			double earnRate = mJob.EarnRate;
			// Without a report, the only output is finance cost. With both rates at zero, that is
			// always zero, so the curve is not built.
			if (!usingReportOptions && borrowRate == 0 && earnRate == 0)
			{
				return 0;
			}

			CostItem masterCostItem = CostItemFactory.GetFactory().GetCostItemFromPredefinedId(mJob, CostItem.PredefinedItemIds.MasterCostItem);
			DateTime masterStart;
			DateTime masterFinish;
			if (masterCostItem != null) masterCostItem.GetDatesForCashFlow(out masterStart, out masterFinish); else masterStart = masterFinish = DataAccessManager.EmptyDateTime;
			// Leaves mStartDay empty when the master item has no usable schedule. Callers can test
			// that to see that there is no curve.
			if (masterCostItem == null || !masterCostItem.IsScheduled || DataAccessManager.EmptyDateTime.Equals(masterStart) || DataAccessManager.EmptyDateTime.Equals(masterFinish))
			{
				mStartDay = DataAccessManager.EmptyDateTime;
				return 0;
			}

			bool submitToOwnerAtEnd = mJob.SubmitToOwnerAtEnd;
			// A value of -1 means this billing rule is off. The day of month is at least 1, and a
			// week count is turned into days.
			int submitToOwnerDayOfMonth = (mJob.SubmitToOwnerAtDay ? Math.Max(1, mJob.SubmitToOwnerDay) : -1);
			int submitToOwnerNumDays = -1;
			if (mJob.SubmitToOwnerAtDays)
			{
				submitToOwnerNumDays = mJob.SubmitToOwnerDays;
			}
			else if (mJob.SubmitToOwnerAtWeeks)
			{
				submitToOwnerNumDays = mJob.SubmitToOwnerWeeks * 7;
			}
			int daysBeforeOwnerPays = mJob.DaysBeforeCashReceived;
			double ownerRetainRate = mJob.OwnerRetainRate;
			bool ownerReleaseAtEnd = mJob.OwnerReleaseAtEnd;
			DateTime ownerReleaseDate = mJob.OwnerReleaseDate;

			bool submitToYouAtEnd = mJob.SubmitToYouAtEnd;
			int submitToYouDayOfMonth = mJob.SubmitToYouAtDay ? Math.Max(1, mJob.SubmitToYouDay) : -1;
			int submitToYouNumDays = -1;
			if (mJob.SubmitToYouAtDays)
			{
				submitToYouNumDays = mJob.SubmitToYouDays;
			}
			else if (mJob.SubmitToYouAtWeeks)
			{
				submitToYouNumDays = mJob.SubmitToYouWeeks * 7;
			}
			int daysBeforeYouPay = mJob.DaysBeforeCashPaid;
			double yourRetainRate = mJob.YourRetainRate;
			bool yourReleaseAtEnd = mJob.YouReleaseAtEnd;
			DateTime yourReleaseDate = mJob.YourReleaseDate;

			bool cashUsesPayQuantity = mJob.CashUsesPayQuantity;
			bool costTimingForResources = mJob.CostTimingForResources;

			// Using the report options means we are going to a report and that means we have
			//	a master cost item and we need to find the min start and max finish.  We also
			//	need to collect the level one items that are not suspended and not disconnected.
			//	The items will use their span, the averages are not really outliers ems.

			// Initialize so it can be used to set mStartDay and mEndDate.
			mStartDay = masterStart;
			DateTime endDate = masterFinish;

			// Collect level 1 items and begin and end schedule dates.
			var masterChildren = new ArrayList();
			DateTime maxProgress = endDate;

			var trackables = new List<ITrackable>();

			foreach (CostItem costItem in CostItemFactory.GetFactory().GetBusinessObjects(mJob))
			{
				// Items outside the HiddenSort range from rangeStart to rangeEnd are skipped. Both
				// ends are included, and a null end leaves that side open.
				if ((rangeStart != null && costItem.HiddenSort.CompareTo(rangeStart.HiddenSort) < 0)
					|| (rangeEnd != null && costItem.HiddenSort.CompareTo(rangeEnd.HiddenSort) > 0))
				{
					continue;
				}
				DateTime spanStart;
				DateTime spanFinish;
				costItem.GetDatesForCashFlow(out spanStart, out spanFinish);
				// Only scheduled, active, connected leaf items with both dates widen the curve and
				// contribute costs. Trackables are still gathered for every item in range.
				if (!costItem.IsSuspended && !costItem.IsDisconnected && costItem.IsScheduleLeaf
					&& !DataAccessManager.EmptyDateTime.Equals(spanStart)
					&& !DataAccessManager.EmptyDateTime.Equals(spanFinish)
					&& costItem.PredefinedID != (int)PredefinedItemType.MasterCostItem)
				{
					if (spanStart < mStartDay)
					{
						mStartDay = spanStart;
					}
					if (spanFinish > endDate)
					{
						endDate = spanFinish;
					}
					masterChildren.Add(costItem);
				}

				ITrackable trackable = null;
				if (!mJob.IsTrackingByAccount)
				{
					trackable = costItem;
				}
				else if (costItem.DefaultAccount != null)
				{
					// has to have a default account
					trackable = costItem.DefaultAccount;
				}

				if (trackable != null)
				{
					trackables.Add(trackable);
				}
			}

			var progressItems = new ArrayList();
			// A whole-job report by account uses every account, not just those reached through
			// cost items. The IndexOf test below keeps an account shared by several items from
			// being counted twice.
			if (this.mJob.IsTrackingByAccount && rangeStart == null && rangeEnd == null)
			{
				trackables.Clear();
				trackables.AddRange(DataFoundationServices.AccountFactory.GetFactory().GetBusinessObjects(mJob).Cast<ITrackable>());
			}
			foreach (ITrackable trackable in trackables)
			{
				// No progress is read unless a report asks for an as-built or planned-to-date
				// series.
				if (!isJobTracking)
				{
					continue;
				}
				ProgressItem progressItem = ProgressItemFactory.GetFactory().GetProgressItem(mJob, trackable);
				if (progressItem == null || progressItem.IsSuspended || DataAccessManager.EmptyDateTime.Equals(progressItem.StartActual))
				{
					continue;
				}
				if (!mJob.IsTrackingByAccount || progressItems.IndexOf(progressItem) < 0)
				{
					if (progressItem.StartActual < mStartDay)
					{
						mStartDay = progressItem.StartActual;
					}
					// The progress period ends push maxProgress out, so actual data past the
					// schedule still fits in the arrays.
					IEnumerable<ProgressItemDetail> details = progressItem.Details.Cast<ProgressItemDetail>();
					if (details.Count() > 0)
					{
						DateTime maxFinish = details.Max(d => d.PeriodEnd);
						if (maxFinish > maxProgress)
						{
							maxProgress = maxFinish;
						}
					}
					progressItems.Add(progressItem);
				}
			}
			// Sort the masterChildren and the progress details
			masterChildren.Sort();
			progressItems.Sort();

			// Find the ending date (2 months after the endDate of the job)
			mEndDay = endDate.AddMonths(2).AddDays(1 + Math.Max(daysBeforeOwnerPays, daysBeforeYouPay));

			// Specifically, the master ends when retention is paid, the job ends when the owner is paid,
			// and the curve ends when you are paid.
			if (ownerRetainRate != 0 && !ownerReleaseAtEnd && mEndDay < ownerReleaseDate)
			{
				mEndDay = ownerReleaseDate;
			}
			if (yourRetainRate != 0 && !yourReleaseAtEnd && mEndDay < yourReleaseDate)
			{
				mEndDay = yourReleaseDate;
			}
			// A release date before the scheduled finish is treated as release at the end.
			// Retainage is then paid with the final application, not on that early date.
			if (ownerReleaseDate < endDate)
			{
				ownerReleaseAtEnd = true;
			}
			if (yourReleaseDate < endDate)
			{
				yourReleaseAtEnd = true;
			}
			if (!ownerReleaseAtEnd && ownerReleaseDate > mEndDay)
			{
				mEndDay = ownerReleaseDate;
			}
			if (!yourReleaseAtEnd && yourReleaseDate > mEndDay)
			{
				mEndDay = yourReleaseDate;
			}
			// The end day needs to be after the last progress date.
			if (maxProgress >= mEndDay)
			{
				mEndDay = maxProgress.AddDays(1);
			}

			// Now that we have all the dates set up the collections and distributions
			var totalSpan = mEndDay.Subtract(mStartDay);
			// This counts days from start to end, both included. For example, a start of the 1st
			// and an end of the 10th give 10 slots. curveSpan is the length of every per-day
			// array.
			int curveSpan = totalSpan.Days + 1;
			if (curveSpan < 0)
			{
				return 0;
			}
			mEarnedRevenue = new double[curveSpan]; // definition: the money due at the END of the job
			mCashRevenue = new double[curveSpan]; // definition: the money due and payable
			mFinanceCost = new double[curveSpan];
			mEarnedCost = new double[curveSpan]; // definition: the money due (if less than one year, then the true cost, else the money due minus the finance cost
			mCashCost = new double[curveSpan]; // definition: the money due minus the finance cost
			mCashFlow = new double[curveSpan]; // definition: the cash need at the END of the job

			mQuantityDistributions = new Dictionary<string, double[]>();

			// Extra costs (such as retention and finance)
			double[] extraCost = new double[curveSpan];
			// Costs are kept in two buckets. extraCost is paid through GetCash, with your delay
			// and retainage. employmentCost is treated as paid on the day it is earned.
			double[] employmentCost = new double[curveSpan];

			var categories = GetCostCategories();

			string resourceFieldName = null;
			List<ResourceGroupInfo> resourceGroups = null;
			string[] resourceDisplayValues = null;
			if (usingReportOptions)
			{
				resourceFieldName = reportOptions.ResourceGroupFieldName;
				resourceGroups = reportOptions.SelectedResourceGroups;
				resourceDisplayValues = new string[resourceGroups.Count];

				// Only initialize as-built cost when necessary
				mAsBuiltCost = reportOptions.AsBuiltCost ? new double[curveSpan] : null;
				mPlannedCostToDate = reportOptions.PlannedCostToDate ? new double[curveSpan] : null;
				// Each category array is null unless that category is chosen, so every use below
				// checks for null.
				mEarnedCostByCategory = BuildCategoryArray(reportOptions.CategoryOptions, curveSpan);
				mAsBuiltCostByCategory = BuildCategoryArray(reportOptions.CategoryOptionsAsBuilt, curveSpan);
				mPlannedCostByCategory = BuildCategoryArray(reportOptions.CategoryOptionsPlanned, curveSpan);

				// setup resource arrays
				if (resourceFieldName != null && resourceGroups != null && resourceGroups.Count > 0)
				{
					// fill display values array
					for (int i = 0; i < resourceGroups.Count; i++)
					{
						// Display values are upper-cased so lookups by resource value ignore case.
						resourceDisplayValues[i] = resourceGroups[i].DisplayValue.ToUpper();
						resourceGroups[i].UpdateForJob(mJob);
					}

					// for backwards compatibility, initialize only if the chart type is not none
					mResourceQuantities = (reportOptions.ChartTypeResourceQuantity > 0 ? BuildResourceArray(resourceDisplayValues.Length, curveSpan) : null);
					mResourceCosts = (reportOptions.ChartTypeResourceCost > 0 ? BuildResourceArray(resourceDisplayValues.Length, curveSpan) : null);
					mResourceAsBuiltQuantities =
						(HasJobTracking && reportOptions.ChartTypeResourceAsBuiltQuantity > 0 ? BuildResourceArray(resourceDisplayValues.Length, curveSpan) : null);
					mResourceAsBuiltCosts =
						(HasJobTracking && reportOptions.ChartTypeResourceAsBuiltCost > 0 ? BuildResourceArray(resourceDisplayValues.Length, curveSpan) : null);
				}
			}

			// Collect earned revenue and earned cost (the money due).
			totalSpan = endDate.Subtract(mStartDay);
			int masterSpan = totalSpan.Days;
			double totalRevenue = 0;
			double payItemTotal = 0;
			int earliestCostItemStart = int.MaxValue;
			int latestCostItemFinish = 0;
			foreach (CostItem childItem in masterChildren)
			{
				// Determine item start and finish and its span in months.
				DateTime itemStart;
				DateTime itemFinish;
				childItem.GetDatesForCashFlow(out itemStart, out itemFinish);

				totalSpan = itemFinish.Subtract(itemStart);
				// Both dates are included. For example, an item from the 3rd to the 5th has a span
				// of 3, starting at its offset from mStartDay.
				int itemSpan = totalSpan.Days + 1;
				totalSpan = itemStart.Subtract(mStartDay);
				int itemStartIndex = totalSpan.Days;

				latestCostItemFinish = Math.Max(latestCostItemFinish, itemStartIndex + itemSpan);
				earliestCostItemStart = Math.Min(earliestCostItemStart, itemStartIndex);

				var childItems = new ArrayList();
				if (childItem.IsLeaf)
				{
					childItems.Add(childItem);
				}
				else
				{
					GetChildLeafItems(childItems, childItem);
				}

				foreach (CostItem leafItem in childItems)
				{
					// Look for revenue based on revenue timing and revenue percent.
					if (leafItem.PayItem != null)
					{
						var revenueTiming = (RevenueTiming)RevenueTimingFactory.GetFactory().GetBusinessObject(mJob, leafItem.RevenueTimingUID);
						double revenuePercent = 0.01 * leafItem.RevenuePercent;
						// Revenue from the pay item.
						double payItemRevenue = revenuePercent * (leafItem.PayItem.UnitPrice * (cashUsesPayQuantity ? leafItem.PayItem.OriginalPayQuantity : leafItem.PayItem.OriginalForecastQuantity));
						payItemTotal += payItemRevenue;
						// totalRevenue always uses the original pay quantity. The distributed
						// revenue may use the forecast quantity instead, depending on
						// CashUsesPayQuantity.
						totalRevenue += revenuePercent * (leafItem.PayItem.UnitPrice * leafItem.PayItem.OriginalPayQuantity);

						// If using distribution based on cost, then just add the totals into the mEarnedRevenue; otherwise
						// it should be distributed to the mEarnedRevenue collection based on the revenue type.
						if (mJob.CostDistributionForRevenue)
						{
							AddEarnedCost(mEarnedRevenue, payItemRevenue, leafItem, null, itemStartIndex, itemStart, itemFinish);
						}
						else if (revenueTiming == null || revenueTiming.IsDuration)
						{
							double revenuePerDay = payItemRevenue / itemSpan;
							for (int itemIndex = 0; itemIndex < itemSpan; itemIndex++)
							{
								mEarnedRevenue[itemStartIndex + itemIndex] += revenuePerDay;
							}
						}
						else if (revenueTiming.IsStart)
						{
							mEarnedRevenue[itemStartIndex] += payItemRevenue;
						}
						else if (revenueTiming.IsFinish)
						{
							mEarnedRevenue[itemStartIndex + itemSpan - 1] += payItemRevenue;
						}
					}
					// Fetch cost information from either cost costs or employment costs.
					double goodFactor = (cashUsesPayQuantity ? leafItem.GetGoodValue(leafItem.PayQuantity / leafItem.TakeOffQuantity) : 1);
					if (leafItem.CostSource.IsQuote)
					{
						double itemCost = leafItem.TotalCost * goodFactor;
						AddEarnedCost(extraCost, itemCost, leafItem, null, itemStartIndex, itemStart, itemFinish);
						if (usingReportOptions)
						{
							for (int categoryIndex = 0; categoryIndex < categories.Length; ++categoryIndex)
							{
								double[] costArray = mEarnedCostByCategory[categoryIndex];
								if (costArray != null)
								{
									AddEarnedCost(costArray, leafItem.GetTotalCost(categories[categoryIndex]) * goodFactor, leafItem, null, itemStartIndex, itemStart, itemFinish);
								}
							}
						}
					}
					else if (leafItem is DependentCostItem && leafItem.CostSource.IsDetail) // spud bucket
					{
						foreach (CostItemAddOn addOn in ((DependentCostItem)leafItem).AddOns)
						{
							double[] addOnCosts = addOn.GetTotalCosts();

							DateTime addOnStart = itemStart;
							DateTime addOnFinish = itemFinish;
							int addOnStartIndex = itemStartIndex;

							// With cost timing for resources, only the first two cost categories,
							// labor and owned equipment, count as employment cost paid at once.
							// The rest goes through the payment schedule.
							if (costTimingForResources)
							{
								double addOnEmploymentCost = addOnCosts[categories[0].Index] + addOnCosts[categories[1].Index];
								AddEarnedCost(employmentCost, addOnEmploymentCost, leafItem, addOn, addOnStartIndex, addOnStart, addOnFinish);
								AddEarnedCost(extraCost, addOn.TotalCost - addOnEmploymentCost, leafItem, addOn, addOnStartIndex, addOnStart, addOnFinish);
							}
							else
							{
								AddEarnedCost(employmentCost, addOn.TotalCost, leafItem, addOn, addOnStartIndex, addOnStart, addOnFinish);
							}

							if (usingReportOptions)
							{
								for (int categoryIndex = 0; categoryIndex < categories.Length; ++categoryIndex)
								{
									double[] costArray = mEarnedCostByCategory[categoryIndex];
									if (costArray != null)
									{
										AddEarnedCost(costArray, addOnCosts[categories[categoryIndex].Index], leafItem, addOn, addOnStartIndex, addOnStart, addOnFinish);
									}
								}
							}
						}
					}
					else if (leafItem.CostSource.IsPlug || leafItem.CostItemType != CostItemType.EMPLOYED)
					{
						double itemCost = leafItem.TotalCost * goodFactor;
						// During convergence, the bond, tax and finance items take the values
						// under trial in place of their stored totals.
						if (leafItem.PredefinedID == (int)PBSItemPredefinedID.BusinessTax && !double.IsNaN(businessTaxCost))
						{
							itemCost = businessTaxCost;
						}
						else if (leafItem.PredefinedID == (int)PBSItemPredefinedID.Bond && !double.IsNaN(bondCost))
						{
							itemCost = bondCost;
						}
						else if (leafItem.PredefinedID == (int)PBSItemPredefinedID.Finance && !double.IsNaN(financeCost))
						{
							itemCost = financeCost;
						}

						if (costTimingForResources)
						{
							double employmentCost1 = goodFactor * (leafItem.GetTotalCost(categories[0]) + leafItem.GetTotalCost(categories[1]));
							AddEarnedCost(employmentCost, employmentCost1, leafItem, null, itemStartIndex, itemStart, itemFinish);
							AddEarnedCost(extraCost, itemCost - employmentCost1, leafItem, null, itemStartIndex, itemStart, itemFinish);
						}
						else
						{
							AddEarnedCost(employmentCost, itemCost, leafItem, null, itemStartIndex, itemStart, itemFinish);
						}

						if (usingReportOptions)
						{
							for (int categoryIndex = 0; categoryIndex < categories.Length; ++categoryIndex)
							{
								double[] costArray = mEarnedCostByCategory[categoryIndex];
								if (costArray != null)
								{
									AddEarnedCost(costArray, leafItem.GetTotalCost(categories[categoryIndex]) * goodFactor, leafItem, null, itemStartIndex, itemStart, itemFinish);
								}
							}
						}
					}
					else
					{
						foreach (Employment employment in leafItem.Employments)
						{
							// Assembly employments are skipped, so only direct resource employment
							// is counted.
							if (employment is AssemblyEmployment) // we don't want assembly resources, only direct employment resources
							{
								continue;
							}
							// A fixed cost driver does not scale with quantity, so it ignores
							// goodFactor.
							double employedFactor = (employment.CostDriver.IsFixed ? 1.0 : goodFactor);
							bool isExternalResource = employment.Resource != null && (employment.Resource is LaborResource || employment.Resource is EquipmentResource);

							// A resource with an awardee is billed to you, so all its cost follows
							// your payment delay and retainage.
							if (employment.Resource != null && employment.Resource.AwardeeUID != Guid.Empty)
							{
								AddEarnedCost(extraCost, employment.TotalCost * employedFactor, leafItem, employment, itemStartIndex, itemStart, itemFinish);
							}
							else if (isExternalResource || !costTimingForResources)
							{
								AddEarnedCost(employmentCost, employment.TotalCost * employedFactor, leafItem, employment, itemStartIndex, itemStart, itemFinish);
							}
							else
							{
								double employment1Cost = employedFactor * (employment.GetEmployedCost(categories[0].Index) + employment.GetEmployedCost(categories[1].Index));
								double employment2Cost = employment.TotalCost * employedFactor - employment1Cost;

								AddEarnedCost(employmentCost, employment1Cost, leafItem, employment, itemStartIndex, itemStart, itemFinish);
								AddEarnedCost(extraCost, employment2Cost, leafItem, employment, itemStartIndex, itemStart, itemFinish);
							}
							if (usingReportOptions)
							{
								for (int categoryIndex = 0; categoryIndex < categories.Length; ++categoryIndex)
								{
									double[] costArray = mEarnedCostByCategory[categoryIndex];
									if (costArray != null)
									{
										AddEarnedCost(costArray, employment.GetEmployedCost(categories[categoryIndex].Index) * employedFactor, leafItem, employment, itemStartIndex, itemStart, itemFinish);
									}
								}

								if (mResourceQuantities != null)
								{
									AddResourceQuantity(resourceFieldName, resourceDisplayValues, resourceGroups, employment, employedFactor, itemStartIndex, itemStart, itemFinish);
								}

								if (mResourceCosts != null)
								{
									AddResourceCost(resourceFieldName, resourceDisplayValues, employment, employedFactor, itemStartIndex, itemStart, itemFinish);
								}
							}
						}

						// Category 0 is the total adjustment amount. Its employment share is split
						// off the same way as for the cost categories.
						double adjustmentCost = leafItem.GetAdjustmentAmount(0) * goodFactor;
						if (costTimingForResources)
						{
							double totalEmploymentCost = goodFactor * (leafItem.GetAdjustmentAmount(categories[0].Index) + leafItem.GetAdjustmentAmount(categories[1].Index));
							double remainderCost = adjustmentCost - totalEmploymentCost;
							AddEarnedCost(employmentCost, totalEmploymentCost, leafItem, null, itemStartIndex, itemStart, itemFinish);
							AddEarnedCost(extraCost, remainderCost, leafItem, null, itemStartIndex, itemStart, itemFinish);
						}
						else
						{
							AddEarnedCost(employmentCost, adjustmentCost, leafItem, null, itemStartIndex, itemStart, itemFinish);
						}
						if (usingReportOptions)
						{
							for (int categoryIndex = 0; categoryIndex < categories.Length; ++categoryIndex)
							{
								double[] costArray = mEarnedCostByCategory[categoryIndex];
								if (costArray != null)
								{
									AddEarnedCost(costArray, leafItem.GetAdjustmentAmount(categories[categoryIndex].Index) * goodFactor, leafItem, null, itemStartIndex, itemStart, itemFinish);
								}
							}
						}
					}
				}
			}

			#region Resource As-Built Quantity, Cost

			// loop above, has to suck up a lot of time doing the distribution and lambda calcs
			// adding in a separate loop for location of bottleneck

			if (usingReportOptions && isJobTracking) // resources
			{
				foreach (ProgressItem progressItem in progressItems)
				{
					foreach (ProgressItemDetail progressDetail in progressItem.Details)
					{
						// Actual periods are spread evenly across their days, both included,
						// counted from mStartDay.
						TimeSpan progressTotalSpan = progressDetail.PeriodStart.Subtract(mStartDay);
						int detailStartIndex = progressTotalSpan.Days;
						progressTotalSpan = progressDetail.PeriodEnd.Subtract(progressDetail.PeriodStart);
						int detailSpan = progressTotalSpan.Days + 1;

						if (mAsBuiltCost != null)
						{
							AddAsBuiltCost(mAsBuiltCost, progressDetail.TotalCost, detailStartIndex, detailSpan);
						}

						if (mAsBuiltCostByCategory != null)
						{
							for (int i = 0; i < categories.Length; ++i)
							{
								if (mAsBuiltCostByCategory[i] != null)
								{
									AddAsBuiltCost(mAsBuiltCostByCategory[i], progressDetail.GetTotalCost(categories[i].Index), detailStartIndex, detailSpan);
								}
							}
						}

						// Planned cost to date is the planned total times the share of the planned
						// quantity completed in this period.
						double percentComplete = progressDetail.QuantityPlanned.StoredValue == 0 ? 0 : progressDetail.QuantityCompletePeriod / progressDetail.QuantityPlanned;
						if (mPlannedCostToDate != null)
						{
							AddAsBuiltCost(mPlannedCostToDate, progressDetail.ProgressItem.TotalCostPlanned * percentComplete, detailStartIndex, detailSpan);
						}

						if (mPlannedCostByCategory != null)
						{
							for (int i = 0; i < categories.Length; ++i)
							{
								if (mPlannedCostByCategory[i] != null)
								{
									AddAsBuiltCost(mPlannedCostByCategory[i], progressDetail.ProgressItem.GetTotalCostPlanned(categories[i].Index) * percentComplete, detailStartIndex, detailSpan);
								}
							}
						}

						if (mResourceAsBuiltCosts != null)
						{
							foreach (ProgressItemDetailExpense expense in progressDetail.Expenses)
							{
								AddExpenseCost(resourceFieldName, resourceDisplayValues, expense, detailStartIndex, detailSpan);
							}
						}
						if (mResourceAsBuiltQuantities != null)
						{
							foreach (ProgressItemDetailExpense expense in progressDetail.Expenses)
							{
								AddExpenseQuantity(resourceFieldName, resourceDisplayValues, resourceGroups, expense, detailStartIndex, detailSpan);
							}
						}
						// Actual periods also widen the charted range beyond the scheduled items.
						latestCostItemFinish = Math.Max(latestCostItemFinish, detailStartIndex + detailSpan);
						earliestCostItemStart = Math.Min(earliestCostItemStart, detailStartIndex);
					}
				}
			}

			#endregion Resource As-Built Quantity, Cost

			// Apply the running total to the arrays earned revenue, earned cost, cash revenue, and extra cost.
			ApplyRunningTotal(mEarnedRevenue);
			ApplyRunningTotal(extraCost);
			ApplyRunningTotal(employmentCost);
			if (usingReportOptions)
			{
				for (int i = 0; i < categories.Length; ++i)
				{
					ApplyRunningTotal(mEarnedCostByCategory[i]);
				}
				if (isJobTracking)
				{
					ApplyRunningTotal(mAsBuiltCost);
					ApplyRunningTotal(mPlannedCostToDate);
					for (int i = 0; i < categories.Length; ++i)
					{
						ApplyRunningTotal(mAsBuiltCostByCategory[i]);
						ApplyRunningTotal(mPlannedCostByCategory[i]);
					}
				}
			}

			// Calculate the cash and finance cost.
			// Calculate the cash revenue.

			GetCash(mEarnedRevenue, mCashRevenue, masterSpan, daysBeforeOwnerPays, ownerRetainRate, submitToOwnerAtEnd, submitToOwnerDayOfMonth, submitToOwnerNumDays, ownerReleaseAtEnd, ownerReleaseDate);
			ApplyRunningTotal(mCashRevenue);

			// Last item of the arrays is by reference and is the final value.
			GetCash(extraCost, mCashCost, masterSpan, daysBeforeYouPay, yourRetainRate, submitToYouAtEnd, submitToYouDayOfMonth, submitToYouNumDays, yourReleaseAtEnd, yourReleaseDate);

			double employmentCostSum = 0;

			for (int ii = 0; ii < curveSpan; ++ii)
			{
				// employmentCost is already cumulative and is paid as earned, so it goes into cash
				// cost unchanged. The GetCash receipts are summed into employmentCostSum.
				mEarnedCost[ii] = extraCost[ii] + employmentCost[ii];
				employmentCostSum += mCashCost[ii];
				mCashCost[ii] = employmentCost[ii] + employmentCostSum;
			}

			// The index to use.
			int usedEndIndex = masterSpan;
			double revenue = mCashRevenue[curveSpan - 1];
			double cost = mCashCost[curveSpan - 1];

			// Go backward through the mCashRevenue and mCashCost arrays.
			for (int ii = curveSpan - 2; ii >= 0; --ii)
			{
				if (mCashRevenue[ii] != revenue || mCashCost[ii] != cost)
				{
					// We found the place to end
					usedEndIndex = ii + 1;
					break;
				}
			}

			int maxEarliestLatest = Math.Max(latestCostItemFinish, usedEndIndex);
			// Convert from an annual rate to a daily rate.
			double dailyLendingRate = earnRate / 36525;
			double dailyBorrowingRate = borrowRate / 36525;
			double totalFinance = 0;
			// Calculate the cash flow and the borrowing and lending cost.
			for (int ii = 0; ii <= maxEarliestLatest; ++ii)
			{
				// A positive value means cost paid exceeds revenue received, so the money is
				// borrowed. A negative value means a surplus earns interest, which gives a
				// negative finance cost.
				double cashFlow = mCashCost[ii] - mCashRevenue[ii];
				mCashFlow[ii] = -cashFlow;
				if (cashFlow < 0)
				{
					mFinanceCost[ii] = cashFlow * dailyLendingRate;
				}
				else
				{
					mFinanceCost[ii] = cashFlow * dailyBorrowingRate;
				}
				totalFinance += mFinanceCost[ii];
			}

			// Make mFinanceCost a running total
			for (int ii = 1; ii < curveSpan; ++ii)
			{
				mFinanceCost[ii] += mFinanceCost[ii - 1];
			}

			// assign the end values
			mActualEndIndex = maxEarliestLatest;
			mActualEndDay = mStartDay.AddDays(maxEarliestLatest);
			// convert MAX to 0 for actual start index
			if (earliestCostItemStart == int.MaxValue)
			{
				earliestCostItemStart = 0;
			}
			mActualStartIndex = earliestCostItemStart;
			mActualStartDay = mStartDay.AddDays(mActualStartIndex);
			mFinanceTotal = totalFinance;
			return totalFinance;
		}

		/// <summary>
		/// Small routine to apply the running total for the mEarnedRevenue, mEarnedCost, mCashRevenue, and mCashCost arrays.
		/// </summary>
		/// <param name="target">One of the cost arrays.</param>
		public void ApplyRunningTotal(double[] target)
		{
			// Null is allowed because unselected category and report arrays are left null.
			if (target != null)
			{
				for (int i = 1; i < target.Length; ++i)
				{
					target[i] += target[i - 1];
				}
			}
		}

		private void AddEarnedCost(double[] target, double totalCost, CostItem costItem, BusinessObject costItemDetail, int startIndex, DateTime start, DateTime finish)
		{
			// Skipping zero amounts also avoids building and caching a distribution that would not
			// be used.
			if (BusinessObject.IsZero(totalCost))
			{
				// no need for this
				return;
			}
			double[] distribution = GetDistribution(costItem, costItemDetail, start, finish);
			for (int ii = 0; ii < distribution.Length; ++ii)
			{
				// The distribution holds one fraction per day from start to finish, written from
				// startIndex onward.
				target[startIndex + ii] += totalCost * distribution[ii];
			}
		}

		private double[] GetDistribution(CostItem costItem, BusinessObject costItemDetail, DateTime start, DateTime finish)
		{
			CostItem usedCostItem = null;
			Employment usedEmployment = null;
			CostCurve costCurve = null;

			var rollUpCostItem = costItem.GetParentScheduleRolledUpTo();

			// Distribution sources are chosen in this order: period quantities of the rolled-up
			// schedule parent, then the item's own period quantities, then the employment's
			// resource periods, then the detail's cost curve. The item's default curve is used
			// last, also when the detail curve is the one named "Employed Cost Item".
			if (rollUpCostItem != null && rollUpCostItem.UsePeriodQuantities)
			{
				usedCostItem = rollUpCostItem;
			}
			else if (costItem.UsePeriodQuantities)
			{
				usedCostItem = costItem;
			}
			else
			{
				var employment = costItemDetail as Employment;
				if (employment != null && employment.IsUsingResourcePeriods)
				{
					usedEmployment = employment;
				}
				else if (costItemDetail != null)
				{
					costCurve = CostCurveFactory.GetFactory().GetCostCurve(costItem.JobAttachedTo, costItemDetail.GetColumnGuid("CostCurveUID"));
				}
				if (costCurve == null || costCurve.Description == "Employed Cost Item")
				{
					costCurve = costItem.DefaultCostCurve;
				}
			}

			// The cache key is the date pair plus the UID of the chosen source. The same source
			// over the same dates reuses one array, and the cache is rebuilt on each Calculate.
			string startFinishStamp = start.ToString("MMddyyyy") + finish.ToString("MMddyyyy");
			string key = startFinishStamp + (usedCostItem == null ? (usedEmployment == null ? costCurve : (BusinessObject)usedEmployment) : usedCostItem).UID;
			double[] distribution;
			mQuantityDistributions.TryGetValue(key, out distribution);
			if (distribution == null)
			{
				if (usedCostItem != null)
				{
					distribution = usedCostItem.GetPeriodQuantityDistribution(start, finish);
				}
				else if (usedEmployment != null)
				{
					distribution = usedEmployment.GetPeriodQuantityDistribution(start, finish);
				}
				else
				{
					distribution = costCurve.GetCostCurveDistribution(start, finish);
				}

				mQuantityDistributions[key] = distribution;
			}
			return distribution;
		}

		/// <summary>
		/// Calculates the cash based on the retainage, the delay, and the reserve schedule
		/// </summary>
		private void GetCash(double[] earned, double[] cash, int jobEndIndex, int daysBeforeCash, double retainRate, bool submitAtEnd, int submitDayOfMonth, int submitDays, bool releaseAtEnd, DateTime releaseDate)
		{
			int earnedLength = earned.Length;
			double retainage = 0.01 * retainRate;
			double retainageTotal = 0;

			if (submitAtEnd)
			{
				// Billing only at the end makes one payment of the whole cumulative total. It
				// falls the day after the job end plus the payment delay.
				cash[jobEndIndex + daysBeforeCash + 1] = earned[earnedLength - 1];
			}
			else
			{
				double lastAppTotal = 0;
				// first element is the base date shifted start date, subtract days before cash for the last one, reversing what we did at the top
				// however, it has to be at least one day after the end of the drawing anyway.  I am not increasing the end of the array past the drawing end,
				// because if it ends exactly at the month end the second app should not come a month later, it should be two weeks later.
				int earnedLengthMinusDBC = earnedLength - daysBeforeCash;

				for (int ii = 0; ii < earnedLengthMinusDBC; ++ii) // submitDay will be greater than zero on the base date
				{
					bool doSubmit = false;
					// Day 0 never submits, since an application covers earnings up to the day
					// before.
					if (ii > 0)
					{
						if (submitDayOfMonth > 0)
						{
							// Check if day of the month.
							DateTime submitDay = mStartDay.AddDays(ii);
							// Apps are generally being submitted for the end of month including the following month day 1
							// Because being submitted on the following day means being submitted at the begiining of the next month.
							doSubmit = (submitDay.AddDays(1).Day == 1 ? submitDay.Day <= submitDayOfMonth : submitDay.Day == submitDayOfMonth);
						}
						else if (submitDays > 0)
						{
							// Check for scalar multiple.
							doSubmit = ((ii % submitDays) == 0);
						}
					}

					if (doSubmit)
					{
						// Each application is the cumulative earned amount through the previous
						// day, less what was already billed.
						double app = earned[ii - 1] - lastAppTotal;

						// Store the amount based on the retainage.
						cash[ii + daysBeforeCash] = app * (1 - retainage);
						retainageTotal += app * retainage;
						lastAppTotal = earned[ii - 1];
						// If it is past the end of the job,
						if (ii > jobEndIndex)
						{
							// if this is a retainage job then there is a final application
							// to collect all of the remaining retained money.
							if (!releaseAtEnd)
							{
								break;
							}
							// Otherwise, store the retained money in the last application.
							cash[ii + daysBeforeCash] += retainageTotal;
							break;
						}
					}
				}
			}
			if (!releaseAtEnd)
			{
				// Retainage not released at the end is paid in one lump on the release date,
				// offset from mStartDay.
				int releaseday = releaseDate.Subtract(mStartDay).Days;
				cash[releaseday] += retainageTotal;
			}
		}

		/// <summary>
		/// Adds the unit quantities of an employment to mResourceQuantities for the specified resource.
		/// </summary>
		/// <param name="fieldName">The field name and resource group to add the employment to.</param>
		/// <param name="displayValues">The selected resources.</param>
		/// <param name="resourceGroupInfos"></param>
		/// <param name="employment"></param>
		/// <param name="quantityFactor"></param>
		/// <param name="startIndex"></param>
		/// <param name="itemStart"></param>
		/// <param name="itemFinish"></param>
		private void AddResourceQuantity(string fieldName, string[] displayValues, List<ResourceGroupInfo> resourceGroupInfos,
		  Employment employment, double quantityFactor, int startIndex, DateTime itemStart, DateTime itemFinish)
		{
			if (employment.Resource != null)
			{
				// Get employment and fuel resource.
				string[] fields = fieldName != "AccountUID" || employment.Resource.FuelCost == null || employment.FuelAccountUID == Guid.Empty ?
					new[] { fieldName } : new[] { "AccountUID", "FuelAccountUID" };
				for (int fieldIndex = 0; fieldIndex < fields.Length; ++fieldIndex)
				{
					bool isFuelField = fields[fieldIndex] == "FuelAccountUID";
					bool isFuelCostField = fields[fieldIndex] == "FuelCostUID";
					string displayValue = ResourceGroupInfo.GetEmploymentDisplayValue(employment, fields[fieldIndex]);
					if (!string.IsNullOrEmpty(displayValue)) // Resource can have no value (no fuel account)
					{
						int index = Array.IndexOf(displayValues, displayValue.ToUpper());
						if (index >= 0 && resourceGroupInfos[index].DisplayedUnitOfMeasure != null)
						{
							UnitOfMeasure fuelCostUOM = isFuelField || isFuelCostField ? employment.Resource.FuelCost.DisplayedUnitOfMeasure : employment.Resource.DisplayedUnitOfMeasure;
							// A group whose measurement type differs from the employment's is
							// marked as having no unit and is skipped. Unlike units cannot be
							// added.
							if (resourceGroupInfos[index].DisplayedUnitOfMeasure != null &&
								resourceGroupInfos[index].DisplayedUnitOfMeasure.MeasurementTypeUID != fuelCostUOM.MeasurementTypeUID)
							{
								// This resources unit type does not match the employments
								resourceGroupInfos[index].SetUMNull();
								continue;
							}
							var usedQuantities = mResourceQuantities[index];

							double quantity = quantityFactor * (isFuelField || isFuelCostField ? employment.GetEmployedFuelQuantity().DisplayValue : (employment.IsHourly ? employment.ActualWorkHours : employment.Quantity.DisplayValue));

							if (resourceGroupInfos[index].DisplayedUnitOfMeasure.UID != fuelCostUOM.UID)
							{
								// Convert if UOM is not the same.
								UnitOfMeasure displayUOM = resourceGroupInfos[index].DisplayedUnitOfMeasure;
								// This converts through unit factors. For example, 2 units of
								// factor 1000 shown in a unit of factor 1 become 2000.
								quantity = (displayUOM == null ? 0 : (quantity * fuelCostUOM.Factor / displayUOM.Factor));
							}

							double[] distribution = GetDistribution(employment.CostItem, employment, itemStart, itemFinish);
							for (int ii = 0; ii < distribution.Length; ++ii)
							{
								usedQuantities[startIndex + ii] += quantity * distribution[ii];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the cost of an employment to a mResourceCosts for the specified resource.
		/// </summary>
		/// <param name="fieldName">Which class of resource this is.  May have different values.</param>
		/// <param name="displayValues">Resources of this class that are requested to be part of this cash flor curve.</param>
		/// <param name="employment">Employment to examine for resources.</param>
		/// <param name="quantityFactor">Should cost be adjusted?</param>
		/// <param name="startIndex">Date to use for cash flow curve.</param>
		/// <param name="itemStart">Start date of an employment; used to apply a distribution.</param>
		/// <param name="itemFinish">Finish date of an employment; used to apply a distribution.</param>
		private void AddResourceCost(string fieldName, object[] displayValues, Employment employment, double quantityFactor, int startIndex, DateTime itemStart, DateTime itemFinish)
		{
			if (employment.Resource != null)
			{
				// Get employment and fuel resource.
				string[] fields = fieldName != "AccountUID" || employment.Resource.FuelCost == null || employment.FuelAccountUID == Guid.Empty ?
					new[] { fieldName } : new[] { "AccountUID", "FuelAccountUID" };
				for (int fieldIndex = 0; fieldIndex < fields.Length; ++fieldIndex)
				{
					string displayValue = ResourceGroupInfo.GetEmploymentDisplayValue(employment, fields[fieldIndex]);
					if (!string.IsNullOrEmpty(displayValue)) // Resource can have no value (no fuel account)
					{
						int index = Array.IndexOf(displayValues, displayValue.ToUpper());
						if (index >= 0)
						{
							var usedCosts = mResourceCosts[index];

							double resourceCost;
							if (fields[fieldIndex] == "FuelCostUID")
							{
								resourceCost = employment.GetEmployedFuelCost(0);
							}
							else if (fields.Length == 1)
							{
								resourceCost = employment.TotalCost;
							}
							else if (fieldIndex == 0)
							{
								resourceCost = employment.GetEmployedNonFuelCost(0);
							}
							else
							{
								resourceCost = employment.GetEmployedFuelCost(0);
							}
							AddEarnedCost(usedCosts, resourceCost * quantityFactor, employment.CostItem, employment, startIndex, itemStart, itemFinish);
						}
					}
				}
			}
		}

		private void AddAsBuiltCost(double[] target, double totalCost, int startIndex, int itemSpan)
		{
			if (BusinessObject.IsZero(totalCost))
			{
				// no need for this
				return;
			}
			// Cost is spread evenly over the period. For example, 300 over 3 days adds 100 a day.
			double cost = totalCost / itemSpan;
			for (int ii = 0; ii < itemSpan; ++ii)
			{
				target[startIndex + ii] += cost;
			}
		}

		private void AddAsBuiltQuantity(double[] target, double quantity, int startIndex, int itemSpan)
		{
			if (BusinessObject.IsZero(quantity))
			{
				// no need for this
				return;
			}
			double cost = quantity / itemSpan;
			for (int ii = 0; ii < itemSpan; ++ii)
			{
				target[startIndex + ii] += cost;
			}
		}

		private void AddExpenseCost(string fieldName, object[] displayValues, ProgressItemDetailExpense expense, int startIndex, int itemSpan)
		{
			if (ResourceGroupInfo.CanHaveAsBuiltCost(fieldName) && (expense.Resource != null))
			{
				// Get employment and fuel resource.
				string displayValue = ResourceGroupInfo.GetExpenseDisplayValue(expense, fieldName);
				if (!string.IsNullOrEmpty(displayValue)) // Resource can have no value (no fuel account)
				{
					int index = Array.IndexOf(displayValues, displayValue.ToUpper());
					if (index >= 0)
					{
						var usedCosts = mResourceAsBuiltCosts[index];
						AddAsBuiltCost(usedCosts, expense.TotalCost, startIndex, itemSpan);
					}
				}
			}
		}

		private void AddExpenseQuantity(string fieldName, string[] displayValues, List<ResourceGroupInfo> resourceGroupInfos, ProgressItemDetailExpense expense, int detailStartIndex, int detailSpan)
		{
			if (ResourceGroupInfo.CanHaveAsBuiltQuantity(fieldName) && (expense.Resource != null))
			{
				// Get employment and fuel resource.
				string displayValue = ResourceGroupInfo.GetExpenseDisplayValue(expense, fieldName);
				if (!string.IsNullOrEmpty(displayValue)) // Resource can have no value (no fuel account)
				{
					int index = Array.IndexOf(displayValues, displayValue.ToUpper());
					if (index >= 0 && resourceGroupInfos[index].DisplayedUnitOfMeasure != null)
					{
						// Unlike measurement types mark the group as having no unit, and the
						// expense is dropped.
						if (resourceGroupInfos[index].DisplayedUnitOfMeasure.MeasurementTypeUID != expense.Resource.DisplayedUnitOfMeasure.MeasurementTypeUID)
						{
							// This resources unit type does not match the employments
							resourceGroupInfos[index].SetUMNull();
							return;
						}
						var usedQuantities = mResourceAsBuiltQuantities[index];

						// Employee or machine expenses count their three hour fields as quantity.
						// Other expenses use their quantity.
						double quantity = expense.IsEmployeeMachineExpense ? expense.Hours + expense.Hours2 + expense.Hours3 : expense.Quantity.DisplayValue;
						if (resourceGroupInfos[index].DisplayedUnitOfMeasure.UID != expense.Resource.DisplayedUnitOfMeasureUID)
						{
							//convert
							UnitOfMeasure displayUOM = resourceGroupInfos[index].DisplayedUnitOfMeasure;
							quantity = displayUOM == null ? 0 : (quantity * expense.Resource.DisplayedUnitOfMeasure.Factor / displayUOM.Factor);
						}
						AddAsBuiltQuantity(usedQuantities, quantity, detailStartIndex, detailSpan);
					}
				}
			}
		}

		/// <summary>
		/// The data to store costs of resources.
		/// </summary>
		/// <returns></returns>
		private double[][] BuildResourceArray(int count, int span)
		{
			var resourceArray = new double[count][];
			for (int ii = 0; ii < count; ++ii)
			{
				resourceArray[ii] = new double[span];
			}
			return resourceArray;
		}

		/// <summary>
		/// The data to store costs of cost categories.
		/// </summary>
		private double[][] BuildCategoryArray(bool[] options, int span)
		{
			// Only chosen categories get arrays. Unchosen ones stay null, and callers check for
			// that.
			var categoryArray = new double[options.Length][];
			for (int ii = 0; ii < options.Length; ++ii)
			{
				if (options[ii])
				{
					categoryArray[ii] = new double[span];
				}
			}

			return categoryArray;
		}

		/// <summary>
		/// Gets all of the child cost items of the master cost item in spatial order.
		/// </summary>
		/// <param name="costItems">The list of the child cost items.</param>
		/// <param name="costItem">The current item to add if it is a leaf, suspended items will not be included.</param>
		private void GetChildLeafItems(ArrayList costItems, CostItem costItem)
		{
			// A suspended item drops its whole subtree.
			if (!costItem.IsSuspended)
			{
				if (costItem.IsLeaf)
				{
					costItems.Add(costItem);
					return;
				}
				foreach (CostItem childItem in costItem.ChildCostItems)
				{
					GetChildLeafItems(costItems, childItem);
				}
			}
		}

		internal static CostCategory[] GetCostCategories()
		{
			// The order matters. Index 0 is labor and index 1 is owned equipment, which are the
			// employment share when cost timing is for resources. The category option arrays are
			// read by the same positions.
			return new[] {
				CostCategoryManager.GetCostCategory("Labor")
				, CostCategoryManager.GetCostCategory("Owned Equipment")
				, CostCategoryManager.GetCostCategory("Rented Equipment")
				, CostCategoryManager.GetCostCategory("Supplies")
				, CostCategoryManager.GetCostCategory("Materials")
				,CostCategoryManager.GetCostCategory("Subcontract")
				, CostCategoryManager.GetCostCategory("Fees")
				, CostCategoryManager.GetCostCategory("Allowance")
				, CostCategoryManager.GetCostCategory("Custom Category1")
				, CostCategoryManager.GetCostCategory("Undefined Total")};
		}


		private bool HasJobTracking
		{
			get
			{
				return true;
			}
		}

		#endregion Private Methods
	}
}
