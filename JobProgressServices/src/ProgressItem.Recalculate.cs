/*
 * Recomputes a progress item's to-date quantities, hours, dates, costs and derived ratios from its
 * sorted detail records and, where it has no progress or costs of its own, from its children. One
 * pass over the details builds running and in-range totals, writes each detail's cumulative
 * quantity columns and tracks the actual start and finish. Children then supply weighted percent
 * complete, dates, hours and cost arrays, reading the values each child last stored. The results
 * go into the item's properties and member cost arrays, and production rates, commitment values
 * and budget columns are refreshed last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// Summary description for ProgressItem.
	/// </summary>
	public partial class ProgressItem: BusinessObject, IComparable<ProgressItem>, TalvoNix.JobServices.GUI.ICollapsibleItem, IProductionValues
	{
		/// <summary>
		/// Calculates all the quantities.
		/// </summary>
		/// <returns>true if any changes are made; false if they are not.</returns>
		internal bool Recalculate()
		{
			bool isSomethingChanged = false;
			// All work below runs inside one BatchHelper scope built from the job, this item's
			// factory and the detail factory, which is disposed only after the final column
			// updates.
			using (new BatchHelper(mJob, mFactory, ProgressItemDetailFactory.GetFactory()))
			{
				// Running total of completed quantity over the details; it is replaced by a value
				// rolled up from the children when this item has no progress of its own.
				Quantity quantityComplete = new Quantity(this);
				double manHoursProgress = 0;
				double equipHoursProgress = 0;
				double manHoursCompleteNode = 0;
				double equipHoursCompleteNode = 0;
				double manHoursComplete = 0;
				double equipHoursComplete = 0;
				double hoursComplete = 0;
				double shiftsComplete = 0;
				double daysComplete = 0;

				// The Range totals count only details inside the current period, and the
				// ProductivityCompletePeriod totals count only details whose period contains the
				// last productive day; both feed CalculateProduction.
				double manHoursCompleteRange = 0;
				double manHoursProductivityCompletePeriod = 0;
				double equipHoursCompleteRange = 0;
				double equipHoursProductivityCompletePeriod = 0;
				double hoursCompleteRange = 0;
				double hoursProductivityCompletePeriod = 0;
				double shiftsCompleteRange = 0;
				double shiftsProductivityCompletePeriod = 0;
				double daysCompleteRange = 0;
				double daysProductivityCompletePeriod = 0;

				Quantity quantityProductivityCompletePeriod = new Quantity(this);

				Quantity quantityCompleteRange = new Quantity(this);

				bool hasCostsRecorded = false;
				bool hasProgressRecorded = false;
				bool hasManHoursRecorded = false;
				bool hasEquipHoursRecorded = false;

				// Both dates start as EmptyDateTime so that the first IsNull check takes the first
				// candidate date.
				DateTime lastProductiveGoodActualStart = DataAccessManager.EmptyDateTime;
				DateTime lastProductiveGoodActualFinish = DataAccessManager.EmptyDateTime;

				// These arrays stay null until something contributes; a null array later leaves
				// the matching member cost array null.
				double[] actualTotalCosts = null;
				double[] changeOrderTotalCosts = null;
				double[] ignoreAccrualTotalCosts = null;
				double[] actualTotalCostsRange = null;
				double[] changeOrderTotalCostsRange = null;
				double[] commitedTotalCosts = null;

				MostRecentDetailDate = GetMostRecentDetailDate();

				DateTime periodBegin, periodEnd;
				GetCurrentRange(out periodBegin, out periodEnd);

				// Details are processed in sorted order because the per-detail to-date and
				// remaining columns are running totals up to and including each detail.
				ArrayList details = SortedDetails;
				if (details.Count > 0)
				{
					// A detail whose period contains this day, inclusive at both ends, also feeds
					// the productivity-period totals.
					DateTime lastProductiveDay = GetLastProductiveDay(true);

					for (int i = 0; i < details.Count; ++i)
					{
						ProgressItemDetail detail = (ProgressItemDetail)details[i];
                        double duration = detail.Duration;
                        // For example, 20 hours at 10 hours per shift gives 2 shifts, and at 2
                        // shifts per day that is 1 day.
                        double shifts = GetGoodValue((duration / detail.HoursPerShift));
                        double days = GetGoodValue(shifts / detail.ShiftsPerDay);
						double manHours = detail.ManHours;
						double equipHours = detail.EquipHours;

						quantityComplete.Add(detail.QuantityCompletePeriod);

						bool isInRange = IsInRange(detail, periodBegin, periodEnd, i);
						if (isInRange)
						{
							quantityCompleteRange.Add(detail.QuantityCompletePeriod);
						}

						Quantity currentBudgetQuantity = (mJob.IsPercentCompleteByCurrentEstimate || !mJob.IsOriginalBudgetEstablished) ? QuantityPlanned : CurrentBudgetQuantity;

						// The detail stores the cumulative quantity through itself, with zero
						// stored as the detail's ZeroQuantityObject.
						detail.SetColumnValueDirect(
							"QuantityCompleteToDate",
							BusinessObject.IsZero(quantityComplete)
								? detail.ZeroQuantityObject
								: new Quantity(detail, quantityComplete));

						// For example, with a budget of 100 and 30 completed through this detail,
						// the detail's remaining quantity is 70.
						double quantityRemaining = currentBudgetQuantity.StoredValue - quantityComplete.StoredValue;
						detail.SetColumnValueDirect(
							"QuantityRemaining",
							BusinessObject.IsZero(quantityRemaining)
								? detail.ZeroQuantityObject
                                : new Quantity(detail, quantityRemaining, ViewDependentValueType.Tentative));

						// With the same numbers, 30 / 100 * 100 gives 30 percent, which is then
						// capped.
						detail.SetColumnValueDirect(
							"QuantityCompletePercent",
							GetCappedQuantityCompletePercent((GetGoodValue(quantityComplete / currentBudgetQuantity)) * 100));

						// IsProductive with true decides whether man and equipment hours count;
						// with false it decides whether duration, shifts and days count.
						if (IsProductive(detail, true))
						{
							manHoursProgress += manHours;
							equipHoursProgress += equipHours;
							if (isInRange)
							{
								manHoursCompleteRange += manHours;
								equipHoursCompleteRange += equipHours;
							}
						}

						if (IsProductive(detail, false))
						{
							hoursComplete += duration;
							shiftsComplete += shifts;
							daysComplete += days;
							if (isInRange)
							{
								hoursCompleteRange += duration;
								shiftsCompleteRange += shifts;
								daysCompleteRange += days;
							}
						}

						// While quantity remains after this detail, any finish found so far is
						// cleared, so a finish survives only from details after the remaining
						// quantity reaches zero or below.
						if (!BusinessObject.IsLessThanOrEqualToZero(quantityRemaining))
						{
							lastProductiveGoodActualFinish = DataAccessManager.EmptyDateTime;
						}

						// Keeps the earliest non-empty PeriodStart seen.
						if (IsNull(lastProductiveGoodActualStart)
							|| !IsNull(detail.PeriodStart) && (detail.PeriodStart < lastProductiveGoodActualStart))
						{
							lastProductiveGoodActualStart = detail.PeriodStart;
						}

						// Uses the QuantityRemaining written to this detail above: a finish is
						// taken from a detail's PeriodEnd only when its running remaining is zero
						// or less, and only replaces an empty finish or a later one.
						if (IsNull(lastProductiveGoodActualFinish)
							|| (!IsNull(detail.PeriodEnd) && (detail.PeriodEnd < lastProductiveGoodActualFinish)))
						{
							if (BusinessObject.IsLessThanOrEqualToZero(detail.QuantityRemaining))
							{
								lastProductiveGoodActualFinish = detail.PeriodEnd;
							}
						}

						if (!BusinessObject.IsZero(detail.QuantityCompletePeriod))
						{
							hasProgressRecorded = true;
						}

						if (!BusinessObject.IsZero(manHours))
						{
							hasManHoursRecorded = true;
						}

						if (!BusinessObject.IsZero(equipHours))
						{
							hasEquipHoursRecorded = true;
						}

						// The arrays are passed by ref, so each detail's cost adds to the totals
						// already gathered.
						if (detail.GetCostContribution(ref actualTotalCosts, ref changeOrderTotalCosts))
						{
							//Recalculate costs
							hasCostsRecorded = true;

							if (IsNull(lastProductiveGoodActualStart)
								|| !IsNull(detail.PeriodStart) && (detail.PeriodStart < lastProductiveGoodActualStart))
							{
								lastProductiveGoodActualStart = detail.PeriodStart;
							}

							// Range cost totals are collected only for the average forecast method
							// with a nonzero ForecastAverageRangeOption, and only for in-range
							// details.
							if (((ForecastMethod.IsAverage) && (ForecastAverageRangeOption != 0)) && isInRange)
							{
								detail.GetCostContribution(ref actualTotalCostsRange, ref changeOrderTotalCostsRange);
							}
						}

						if ((detail.PeriodStart <= lastProductiveDay) && (lastProductiveDay <= detail.PeriodEnd))
						{
							if (IsProductive(detail, true))
							{
								manHoursProductivityCompletePeriod += manHours;
								equipHoursProductivityCompletePeriod += equipHours;
								quantityProductivityCompletePeriod.Add(detail.QuantityCompletePeriod);
							}

							if (IsProductive(detail, false))
							{
								shiftsProductivityCompletePeriod += shifts;
								daysProductivityCompletePeriod += days;
								hoursProductivityCompletePeriod += detail.Duration;
							}
						}
					}
				}

				manHoursCompleteNode = manHoursProgress;
				equipHoursCompleteNode = equipHoursProgress;

				// Only changes to the two recorded flags make the method return true; other
				// recalculated values do not.
				isSomethingChanged |= ((hasCostsRecorded != HasCostsRecorded) || (hasProgressRecorded != HasProgressRecorded));
				HasCostsRecorded = hasCostsRecorded;
				HasProgressRecorded = hasProgressRecorded;

				HasManHoursRecorded = hasManHoursRecorded;
				HasEquipHoursRecorded = hasEquipHoursRecorded;

				List<ProgressItem> children = GetChildren(false, false).OfType<ProgressItem>().ToList();

				// These flags read the children's stored flags recursively; the costs and progress
				// flags stay false whenever this item records costs or progress itself.
				HasChildrenWithCostsRecorded = !HasCostsRecorded && children
					.Any(child => child.HasCostsRecorded || child.HasChildrenWithCostsRecorded);
				HasChildrenWithProgressRecorded = !hasProgressRecorded && children
					.Any(child => child.HasProgressRecorded || child.HasChildrenWithProgressRecorded);
				HasChildrenWithManHoursRecorded = children
					.Any(child => child.HasManHoursRecorded || child.HasChildrenWithManHoursRecorded);
				HasChildrenWithEquipHoursRecorded = children
					.Any(child => child.HasEquipHoursRecorded || child.HasChildrenWithEquipHoursRecorded);

				// Measured in percentage points, from 0 up; each child adds its share weighted by
				// its part of this item's planned or budgeted amounts.
				double totalPercentComplete = 0;
				// The progress rollup and the cost rollup are independent: either runs when this
				// item lacks that kind of data.
				if (!hasProgressRecorded || !hasCostsRecorded)
				{
					ArrayList childrenWithProgressRecorded = ChildrenWithProgressRecorded;
					ArrayList childrenWithCostsRecorded = ChildrenWithCostsRecorded;

					bool isLastProductiveGoodActualFinishEmpty = IsNull(lastProductiveGoodActualFinish);
					foreach (ProgressItem progressItem in childrenWithProgressRecorded)
					{
						if (!hasProgressRecorded)
						{
							double totalCostPlanned, currentBudgetTotalCost, manHoursPlanned, currentBudgetManHours;
							// An account item with cost-item children weighs them against the sums
							// over the account's leaf assigned cost items rather than its own
							// planned values.
							if (this is AccountProgressItem && progressItem is CostItemProgressItem)
							{
								List<CostItem> assigned = AccountProgressItem.GetLeafAssignedCostItems(Account);
								totalCostPlanned = assigned.Sum(c => c.TotalCost);
								currentBudgetTotalCost = assigned.Sum(c => c.CurrentBudgetTotalCost);
								// The job setting decides whether planned man hours leave
								// maintenance out.
								manHoursPlanned = assigned.Sum(c => mJob.ExcludeMaintenanceFromPlannedManHours ? c.ManHoursSummary : c.ManHoursSummaryWithMaintenance);
								currentBudgetManHours = assigned.Sum(c => c.CurrentBudgetManHours);
							}
							else
							{
								totalCostPlanned = TotalCostPlanned;
								currentBudgetTotalCost = CurrentBudgetTotalCost;
								manHoursPlanned = ManHoursPlanned;
								currentBudgetManHours = CurrentBudgetManHours;
							}

							// Four weightings: man hours or cost, each by current budget or by
							// planned amounts. For example, a child with 40 of 100 planned man
							// hours at 50 percent complete adds 0.4 * 50 = 20 points.
							if (mJob.IsPercentCompleteByManHourContribution)
							{
								if (IsContributionWeightedByCurrentBudgetSupported
                                    && mJob.IsManHourContributionWeightedByCurrentBudget
									&& mJob.IsOriginalBudgetEstablished)
								{
									totalPercentComplete +=
										((GetGoodValue(progressItem.CurrentBudgetManHours / currentBudgetManHours) *
										progressItem.QuantityCompletePercent));
								}
								else
								{
									totalPercentComplete +=
										(GetGoodValue(progressItem.ManHoursPlanned / manHoursPlanned)
										* progressItem.QuantityCompletePercent);
								}
							}
							else
							{
								if (IsContributionWeightedByCurrentBudgetSupported
									&& mJob.IsCostContributionWeightedByCurrentBudget
									&& mJob.IsOriginalBudgetEstablished)
								{
									totalPercentComplete +=
										((GetGoodValue(progressItem.CurrentBudgetTotalCost / currentBudgetTotalCost) *
										progressItem.QuantityCompletePercent));
								}
								else
								{
									totalPercentComplete +=
										(GetGoodValue(progressItem.TotalCostPlanned / totalCostPlanned)
										* progressItem.QuantityCompletePercent);
								}
							}

							// Children's days, hours and shifts are added only while rolling up
							// progress, on top of any from this item's details.
							daysComplete += progressItem.DaysComplete;
							hoursComplete += progressItem.HoursComplete;
							shiftsComplete += progressItem.ShiftsComplete;
						}

						// The start date takes the earliest StartActual across children, even when
						// this item has its own progress.
						if (IsNull(lastProductiveGoodActualStart)
							|| !IsNull(progressItem.StartActual) && (progressItem.StartActual < lastProductiveGoodActualStart))
						{
							lastProductiveGoodActualStart = progressItem.StartActual;
						}

						// A child with nonzero planned quantity and no actual finish means the
						// work is not finished, so the finish is cleared and stays empty.
						if (isLastProductiveGoodActualFinishEmpty
							&& IsNull(progressItem.FinishActual)
							&& (progressItem.QuantityPlanned.Value != 0))
						{
							isLastProductiveGoodActualFinishEmpty = false;
							lastProductiveGoodActualFinish = DataAccessManager.EmptyDateTime;
						}

						// Otherwise the finish becomes the latest FinishActual among the children.
						if (isLastProductiveGoodActualFinishEmpty)
						{
							if (IsNull(lastProductiveGoodActualFinish)
								|| !IsNull(progressItem.FinishActual) && (progressItem.FinishActual > lastProductiveGoodActualFinish))
							{
								lastProductiveGoodActualFinish = progressItem.FinishActual;
							}
						}
					}

					if (!hasProgressRecorded)
					{
						// For example, 20 rolled-up points on a planned quantity of 200 gives 40
						// completed.
						quantityComplete = (totalPercentComplete * QuantityPlanned) / 100;
					}

					if (!hasCostsRecorded)
					{
						// Children's actual totals go into commitedTotalCosts, their
						// ignore-accrual totals into changeOrderTotalCosts and their range totals
						// into ignoreAccrualTotalCosts; the merges below route these to
						// mActualTotalCosts, mIgnoreAccrualTotalCosts and mActualTotalCostsRange.
						AddCosts(ref commitedTotalCosts, childrenWithCostsRecorded.OfType<ProgressItem>(), item => item.mActualTotalCosts);
						AddCosts(ref changeOrderTotalCosts, childrenWithCostsRecorded.OfType<ProgressItem>(), item => item.mIgnoreAccrualTotalCosts);
						AddCosts(ref ignoreAccrualTotalCosts, childrenWithCostsRecorded.OfType<ProgressItem>(), item => item.mActualTotalCostsRange);
					}
				}

				// Man and equipment hours roll up from children even when this item has its
				// own progress and costs. Cost-item children under an account add only their
				// node hours, which come from their own details.
				foreach (ProgressItem progressItem in ChildrenWithManHoursRecorded.OfType<ProgressItem>().ToList())
				{
					if (this is AccountProgressItem && progressItem is CostItemProgressItem)
					{
						manHoursComplete += progressItem.ManHoursCompleteNode;
						equipHoursComplete += progressItem.EquipHoursCompleteNode;
					}
					else
					{
						manHoursComplete += progressItem.ManHoursComplete;
						equipHoursComplete += progressItem.EquipHoursComplete;
					}
				}

				if ((actualTotalCosts != null) || (commitedTotalCosts != null))
				{
					// The member array is prepared by InitializeCostsArray, and then each source
					// is added per cost category index, up to that source's length.
					CostCategoryManager.InitializeCostsArray(ref mActualTotalCosts);
					if (actualTotalCosts != null)
					{
						for (int i = 0; i < actualTotalCosts.Length; ++i)
						{
							mActualTotalCosts[i] += actualTotalCosts[i];
						}
					}

					if (commitedTotalCosts != null)
					{
						for (int i = 0; i < commitedTotalCosts.Length; ++i)
						{
							mActualTotalCosts[i] += commitedTotalCosts[i];
						}
					}
				}
				else
				{
					// With no detail or child costs, the member array is cleared so that cost
					// queries see no actuals.
					mActualTotalCosts = null;
				}

				if ((actualTotalCostsRange != null) || (ignoreAccrualTotalCosts != null))
				{
					CostCategoryManager.InitializeCostsArray(ref mActualTotalCostsRange);
					if (actualTotalCostsRange != null)
					{
						for (int i = 0; i < actualTotalCostsRange.Length; ++i)
						{
							mActualTotalCostsRange[i] += actualTotalCostsRange[i];
						}
					}

					if (ignoreAccrualTotalCosts != null)
					{
						for (int i = 0; i < ignoreAccrualTotalCosts.Length; ++i)
						{
							mActualTotalCostsRange[i] += ignoreAccrualTotalCosts[i];
						}
					}
				}
				else
				{
					mActualTotalCostsRange = null;
				}

				if (changeOrderTotalCosts != null)
				{
					CostCategoryManager.InitializeCostsArray(ref mIgnoreAccrualTotalCosts);
					// Copies either the details' change-order totals or the children's
					// ignore-accrual totals, whichever reached changeOrderTotalCosts.
					Array.Copy(changeOrderTotalCosts, mIgnoreAccrualTotalCosts, changeOrderTotalCosts.Length);
				}
				else
				{
					mIgnoreAccrualTotalCosts = null;
				}

				// For example, 12 node man hours plus 30 from children gives 42 man hours
				// complete.
				manHoursProgress = manHoursCompleteNode + manHoursComplete;
				equipHoursProgress = equipHoursCompleteNode + equipHoursComplete;

				StartActual = lastProductiveGoodActualStart;
				FinishActual = lastProductiveGoodActualFinish;

				QuantityComplete = quantityComplete;
				mQuantityCompleteRange = quantityCompleteRange;

				if (!hasProgressRecorded)
				{
					QuantityCompletePercent = GetCappedQuantityCompletePercent(totalPercentComplete);
				}
				else
				{
					Quantity criteria = (mJob.IsPercentCompleteByCurrentEstimate || !mJob.IsOriginalBudgetEstablished) ? QuantityPlanned : CurrentBudgetQuantity;
					QuantityCompletePercent = GetCappedQuantityCompletePercent((GetGoodValue(QuantityComplete / criteria)) * 100);
				}

				// The item's remaining quantity is always measured against QuantityPlanned, and a
				// separate figure against CurrentBudgetQuantity follows.
				Quantity calcRemaining = QuantityPlanned - QuantityComplete;
				QuantityRemaining = (BusinessObject.IsZero(calcRemaining)) ? ZeroQuantityObject : calcRemaining;

				Quantity calcEstimatedRemaining = CurrentBudgetQuantity - QuantityComplete;
				CurrentBudgetQuantityRemaining = (BusinessObject.IsZero(calcEstimatedRemaining)) ? ZeroQuantityObject : calcEstimatedRemaining;

				// Returns 0 when either side is zero, before any division.
				CurrentBudgetQuantityCompletePercent = BusinessObject.IsZero(QuantityComplete) || BusinessObject.IsZero(CurrentBudgetQuantity) ? 0 :
					GetCappedQuantityCompletePercent((GetGoodValue(QuantityComplete / CurrentBudgetQuantity)) * 100);

				// When quantity was rolled up from children, every detail is overwritten: its
				// period quantity becomes zero and it shows the item's percent, to-date and
				// remaining quantities.
				if (!hasProgressRecorded && !BusinessObject.IsZero(QuantityComplete))
				{
					foreach (ProgressItemDetail detail in details)
					{
						detail.SetColumnValueDirect("QuantityCompletePeriod", detail.ZeroQuantityObject);
						detail.SetColumnValueDirect("QuantityCompletePercent", QuantityCompletePercent);
						detail.SetColumnValueDirect("QuantityCompleteToDate", new Quantity(detail, QuantityComplete));
						detail.SetColumnValueDirect("QuantityRemaining", new Quantity(detail, QuantityRemaining));
					}
				}

				// For example, 20 planned days at 25 percent complete gives 5 days planned to
				// date, which is compared with the days actually spent.
				DaysComplete = daysComplete;
				DaysRemaining = DaysPlanned - daysComplete;
				DaysCompletePercent = (GetGoodValue(daysComplete / DaysPlanned)) * 100;
				DaysPlannedToDate = DaysPlanned * QuantityCompletePercent / 100;
				DaysVariance = GetVariance(DaysPlannedToDate, daysComplete, true);
				DaysVariancePercent = GetVariancePercent(DaysVariance, DaysPlannedToDate);

				HoursComplete = hoursComplete;
				ShiftsComplete = shiftsComplete;

				ManHoursComplete = manHoursProgress;
				ManHoursCompleteNode = manHoursCompleteNode;
				ManHoursRemaining = ManHoursPlanned - ManHoursComplete;
				ManHoursCompletePercent = (GetGoodValue(ManHoursComplete / ManHoursPlanned)) * 100;
				// In summation mode, when any child has progress, planned-to-date man hours are
				// the sum of the children's stored values instead of planned man hours scaled by
				// percent complete.
				if (mJob.IsManHourRollUpBySummation && HasChildrenWithProgressRecorded)
				{
					ManHoursPlannedToDate = children.Sum(x => x.ManHoursPlannedToDate);
				}
				else
				{
					ManHoursPlannedToDate = (GetGoodValue(ManHoursPlanned * QuantityCompletePercent)) / 100;
				}
				// For example, 50 man hours planned to date against 40 spent gives a performance
				// factor of 1.25 and a burn rate of 0.8.
				PerformanceFactor = GetGoodValue(ManHoursPlannedToDate / ManHoursComplete);
				ManHoursBurnRate = GetGoodValue(ManHoursComplete / ManHoursPlannedToDate);
				ManHoursVarianceToDate = GetVariance(ManHoursPlannedToDate, ManHoursComplete, true);
				ManHoursVarianceToDatePercent = GetVariancePercent(ManHoursVarianceToDate, ManHoursPlannedToDate);

				CurrentBudgetManHoursRemaining = CurrentBudgetManHours - ManHoursComplete;
				CurrentBudgetManHoursCompletePercent = (GetGoodValue(ManHoursComplete / CurrentBudgetManHours)) * 100;
				if (mJob.IsManHourRollUpBySummation && HasChildrenWithProgressRecorded)
				{
					CurrentBudgetManHoursToDate = children.Sum(x => x.CurrentBudgetManHoursToDate);
				}
				else
				{
					CurrentBudgetManHoursToDate = (GetGoodValue(CurrentBudgetManHours * QuantityCompletePercent)) / 100;
				}
				CurrentBudgetPerformanceFactor = GetGoodValue(CurrentBudgetManHoursToDate / ManHoursComplete);
				CurrentBudgetManHoursBurnRate = GetGoodValue(ManHoursComplete / CurrentBudgetManHoursToDate);
				CurrentBudgetManHoursVarianceToDate = GetVariance(CurrentBudgetManHoursToDate, ManHoursComplete, true);
				CurrentBudgetManHoursVarianceToDatePercent = GetVariancePercent(CurrentBudgetManHoursVarianceToDate, CurrentBudgetManHoursToDate);

				// The labor category index is looked up once and cached for later recalculations.
				if (mLaborCostCategoryIndex < 0)
				{
					mLaborCostCategoryIndex = CostCategoryManager.GetCostCategoryIndex("Labor");
				}

				// Current-budget labor cost times actual man hours, divided by actual labor cost
				// times current-budget man hours.
				CompFactorToDate = GetGoodValue((GetCurrentBudgetTotalCost(mLaborCostCategoryIndex) * ManHoursComplete) / (GetTotalCostActual(mLaborCostCategoryIndex) * CurrentBudgetManHours));
				LaborEfficiencyIndexToDate = ProductivityToDate * CompFactorToDate;

				EquipHoursComplete = equipHoursProgress;
				EquipHoursCompleteNode = equipHoursCompleteNode;
				EquipHoursRemaining = EquipHoursPlanned - EquipHoursComplete;
				EquipHoursCompletePercent = (GetGoodValue(EquipHoursComplete / EquipHoursPlanned)) * 100;
				EquipHoursPlannedToDate = (GetGoodValue(EquipHoursPlanned * QuantityCompletePercent)) / 100;
				EquipHoursVarianceToDate = GetVariance(EquipHoursPlannedToDate, EquipHoursComplete, true);
				EquipHoursVarianceToDatePercent = GetVariancePercent(EquipHoursVarianceToDate, EquipHoursPlannedToDate);

				// The first five calls compute amounts per unit and the last five, with true,
				// units per amount, all from the same totals, range and productivity-period
				// values.
				CalculateProduction("DaysPerUM", daysComplete, quantityComplete, daysCompleteRange, quantityCompleteRange, daysProductivityCompletePeriod, quantityProductivityCompletePeriod, false);
				CalculateProduction("ShiftsPerUM", shiftsComplete, quantityComplete, shiftsCompleteRange, quantityCompleteRange, shiftsProductivityCompletePeriod, quantityProductivityCompletePeriod, false);
				CalculateProduction("HoursPerUM", hoursComplete, quantityComplete, hoursCompleteRange, quantityCompleteRange, hoursProductivityCompletePeriod, quantityProductivityCompletePeriod, false);
				CalculateProduction("ManHoursPerUM", manHoursProgress, quantityComplete, manHoursCompleteRange, quantityCompleteRange, manHoursProductivityCompletePeriod, quantityProductivityCompletePeriod, false);
				CalculateProduction("EquipHoursPerUM", equipHoursProgress, quantityComplete, equipHoursCompleteRange, quantityCompleteRange, equipHoursProductivityCompletePeriod, quantityProductivityCompletePeriod, false);

				CalculateProduction("UMPerDay", daysComplete, quantityComplete, daysCompleteRange, quantityCompleteRange, daysProductivityCompletePeriod, quantityProductivityCompletePeriod, true);
				CalculateProduction("UMPerShift", shiftsComplete, quantityComplete, shiftsCompleteRange, quantityCompleteRange, shiftsProductivityCompletePeriod, quantityProductivityCompletePeriod, true);
				CalculateProduction("UMPerHour", hoursComplete, quantityComplete, hoursCompleteRange, quantityCompleteRange, hoursProductivityCompletePeriod, quantityProductivityCompletePeriod, true);
				CalculateProduction("UMPerManHour", manHoursProgress, quantityComplete, manHoursCompleteRange, quantityCompleteRange, manHoursProductivityCompletePeriod, quantityProductivityCompletePeriod, true);
				CalculateProduction("UMPerEquipHour", equipHoursProgress, quantityComplete, equipHoursCompleteRange, quantityCompleteRange, equipHoursProductivityCompletePeriod, quantityProductivityCompletePeriod, true);

				// Planned cost per category is scaled by percent complete, so 1000 planned at 30
				// percent gives 300; at 0 percent the initialized array is left unchanged.
				double[] totalCostsPlanned = GetTotalCostsPlanned();
				if (totalCostsPlanned != null)
				{
					CostCategoryManager.InitializeCostsArray(ref mPlannedToDateTotalCosts);
					if (QuantityCompletePercent != 0)
					{
						for (int i = 0; i < mPlannedToDateTotalCosts.Length; ++i)
						{
							mPlannedToDateTotalCosts[i] = (GetGoodValue(totalCostsPlanned[i] * QuantityCompletePercent)) / 100;
						}
					}
				}
				else
				{
					mPlannedToDateTotalCosts = null;
				}

				// Category index 0 is used for the total cost figures here.
				TotalCostActual = GetTotalCostActual(0);
				TotalCostPlannedToDate = GetTotalCostPlannedToDate(0);
				TotalCostVariance = GetVariance(TotalCostPlannedToDate, TotalCostActual, true);
				TotalCostVariancePercent = GetVariancePercent(TotalCostVariance, TotalCostPlannedToDate);
				TotalCostRemaining = TotalCostPlanned - TotalCostActual;
				TotalCostRemainingPercent = (GetGoodValue(TotalCostRemaining / TotalCostPlanned)) * 100;
				TotalCostCompletePercent = (GetGoodValue(TotalCostActual / TotalCostPlanned)) * 100;

				CurrentBudgetTotalCostVariance = GetVariance(CurrentBudgetTotalCostEarnedToDate, TotalCostActual, true);
				CurrentBudgetTotalCostVariancePercent = GetVariancePercent(CurrentBudgetTotalCostVariance, CurrentBudgetTotalCostEarnedToDate);
				CurrentBudgetTotalCostRemaining = CurrentBudgetTotalCost - TotalCostActual;
				CurrentBudgetTotalCostRemainingPercent = (GetGoodValue(CurrentBudgetTotalCostRemaining / CurrentBudgetTotalCost)) * 100;
				CurrentBudgetTotalCostCompletePercent = (GetGoodValue(TotalCostActual / CurrentBudgetTotalCost)) * 100;

				// Unit costs divide by completed quantity, and remaining unit cost divides by
				// remaining quantity.
				UnitCostActual = GetGoodValue(TotalCostActual / QuantityComplete);
				UnitCostPlannedToDate = GetGoodValue(TotalCostPlannedToDate / QuantityComplete);
				UnitCostVariance = GetVariance(UnitCostPlannedToDate, UnitCostActual, true);
				UnitCostVariancePercent = GetVariancePercent((Quantity)UnitCostVariance, (Quantity)UnitCostPlannedToDate);
				UnitCostRemaining = GetGoodValue(TotalCostRemaining / QuantityRemaining);
				UnitCostCompletePercent = GetGoodValue((Quantity)UnitCostActual / (Quantity)UnitCostPlanned) * 100;

				CurrentBudgetUnitCostVariance = GetVariance(CurrentBudgetUnitCostEarnedToDate, UnitCostActual, true);
				CurrentBudgetUnitCostVariancePercent = GetVariancePercent((Quantity)CurrentBudgetUnitCostVariance, (Quantity)CurrentBudgetUnitCostEarnedToDate);
				CurrentBudgetUnitCostRemaining = GetGoodValue(CurrentBudgetTotalCostRemaining / CurrentBudgetQuantityRemaining);
				CurrentBudgetUnitCostCompletePercent = GetGoodValue((Quantity)UnitCostActual / (Quantity)CurrentBudgetUnitCost) * 100;

				// Runs last so that it sees every value set above.
				UpdateProductionColumnValues();

				RecalcCommitmentValues();
				RecalcCommitmentText();
				OnBudgetColumnsUpdated();
			}
			return isSomethingChanged;
		}
	}
}
