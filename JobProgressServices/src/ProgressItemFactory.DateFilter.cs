using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using TalvoNix.ActiveDirectoryServices;
using TalvoNix.CostItemServices;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;
using TalvoNix.QuoteServices;
using TalvoNix.ResourceServices;
using TalvoNix.SecurityServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// Object factory class containing all the ProgressItem objects
	/// </summary>
	public partial class ProgressItemFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
	{
		#region DetachEventHandlers

		/// <summary>
		///     <see cref="BusinessObjectFactory.DetachEventHandlers" />
		/// </summary>
		private void DetachEventHandlers(Job job)
		{
			ForecastMethodFactory foreMethIO = ForecastMethodFactory.GetFactory();
			foreMethIO.RemoveBusinessObjectsUpdatedEventHandler(job, HandleForecastMethodsUpdated);
			CostItemFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, HandleParentObjectsChanged);
			AccountFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, HandleParentObjectsChanged);
			PayItemFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, HandleParentObjectsChanged);
			CommitmentFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, HandleParentObjectsChanged);
			CommitmentDetailFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, HandleParentObjectsChanged);
			EmploymentFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, HandleParentObjectsChanged);
			CostItemAddOnFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, HandleParentObjectsChanged);
			TaxAddOnFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, HandleParentObjectsChanged);

			mProgressItemsToRecalculate.Remove(job);
			mForecastHistoryItems.Remove(job);
		}
		#endregion

		/// <summary>
		/// Creates the job tracking task name for the job that is passed in
		/// </summary>
		/// <param name="job">The job to create the job tracking task name for</param>
		/// <returns>The full job tracking task name</returns>
		private string CreateJobTrackingTaskName(Job job)
		{
			return string.Format(UIContent.JobTrackingTaskName, job.Code);
		}

		/// <summary>
		/// Attempts to get the task lock for the job tracking task for the specified job
		/// </summary>
		/// <param name="job">The job to request the job tracking task lock for</param>
		/// <returns>Null if the lock was obtained, otherwise the user that has the lock</returns>
		private string RequestJobTrackingTaskLock(Job job)
		{
			string user = RequestTaskLock(CreateJobTrackingTaskName(job));
			if (user != null && UIHelper.IsUserInteractionAllowed)
			{
				ErrorHandler.Instance.ShowError(UIContent.Attention, UIContent.JobTrackingAnotherUserCreatingOrDeleting, string.Format(UIContent.JobTrackingAnotherUserCreatingOrDeletingDetails, user, job.Code));
			}
			return user;
		}

		#region EventHandlers

		/// <summary>
		/// This method detects changes made on the client that affect the Progress Items and reconciles these changes with the existing Progress Items.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">AccruedCostsModeUpdatedEventArgs</param>
		private void HandleAccruedCostsModeUpdated(object sender, AccruedCostsModeUpdatedEventArgs e)
		{
			// Runs on the business object thread. Jobs are sorted so they are processed in a
			// stable order; bid masters, library jobs and jobs without active tracking are
			// skipped.
			if (IsBusinessObjectThread)
			{
				ArrayList jobs = new ArrayList(mInstances.Keys);
				jobs.Sort();
				foreach (Job job in jobs)
				{
					if (!job.IsBidMaster && !job.IsLibraryJob && job.IsJobTrackingActive)
					{
						using (new BatchHelper(job, this))
						{
							bool isTrackingByAccount = job.IsTrackingByAccount;
							ForecastValuesHolder forecastValuesHolder = new ForecastValuesHolder();

							ArrayList progressItems = GetBusinessObjects(job);
							progressItems.Sort();
							for (int i = 0; i < progressItems.Count; i++)
							{
								ProgressItem progressItem = (ProgressItem) progressItems[i];
								bool hasProgressRecorded = progressItem.HasProgressRecorded;

								AddToItemsList(progressItem, forecastValuesHolder,
												progressItem.QuantityCompletePercent, hasProgressRecorded, false,
												isTrackingByAccount == false);

								if (hasProgressRecorded)
								{
									int j = i + 1;
									// Drops following rows on the same leg as an item with
									// recorded progress, so they keep the percent it gave them in
									// both passes. The loop condition requires one of the
									// pair to be a cost-item row; two account rows on the same leg
									// are both kept here.
									while (j < progressItems.Count && (progressItem is CostItemProgressItem || progressItems[j] is CostItemProgressItem) && progressItem.IsSameLeg((ProgressItem) progressItems[j]))
									{
										progressItems.RemoveAt(j);
										// Each removal shifts only the rows after i down, so i
										// still points at the current row; j stays fixed because
										// the next candidate slides into position j.
									}
								}
							}

							// Second pass over the rows left after the leg removals. Rows
							// surviving both passes are added to the holder twice.
							foreach (ProgressItem progressItem in progressItems)
							{
								AddToItemsList(progressItem, forecastValuesHolder,
								               progressItem.QuantityCompletePercent,
								               progressItem.HasProgressRecorded, false,
								               isTrackingByAccount == false);
							}
							RecalculateDisplayedTotalCosts(forecastValuesHolder);
							// Date-filtered values depend on the totals just recalculated, so they
							// are refreshed afterwards, reusing the rows already collected instead
							// of reloading them.
							if (IsDateFilterActive(job))
							{
								HandleDateFilterUpdated(job, new ArrayList(forecastValuesHolder.GetProgressItems(false).ToList()));
							}
						}
					}
				}
			}
			else if ((AppConfiguration.Instance.IsDisplayAccruedCosts && (AppConfiguration.Instance.IsAccruedCostsAny || e.IsAnyCategoryChanged)) || (!AppConfiguration.Instance.IsDisplayAccruedCosts && AppConfiguration.Instance.IsAccruedCostsAny && e.IsDisplayModeChanged))
			{
				// On the UI side the work is only queued, and only when accrued costs are
				// displayed and some category is accrued or changed, or when accrued costs just
				// stopped being displayed. The queued call re-enters this method on the business
				// object thread.
				RequestWork(null, this, "HandleAccruedCostsModeUpdated", true, true, "", sender, e);

				if (AccruedCostsModeChanged != null)
				{
					AccruedCostsModeChanged(this, EventArgs.Empty);
				}
			}
		}
		
		#endregion

		#region Date Filter

		/// <summary>
		/// Checks if Date Filter is set to active for the job
		/// </summary>
		/// <param name="job">The Proposal that uses the Date Filter</param>
		/// <returns><b>true</b> if the Date Filter is enabled on the specified Proposal; otherwise, <b>false</b></returns>
		public bool IsDateFilterActive(Job job)
		{
			return GetDateFilter(job).Enabled;
		}

		#endregion



		#region GetCaption methods

		/// <summary>
		/// <see cref="BusinessObjectFactory.GetCaption(TalvoNix.JobServices.Job,string,int)"/>
		/// </summary>
		public override string GetCaption(Job job, string baseColumnName, int index)
		{
			string caption = null;
			if (CostCategoryManager.NumberOfCostCategories > 0)
			{
				if (baseColumnName == "TopLevelCategoryTotalCostForecast")
				{
					CostCategory category = CostCategoryManager.GetCostCategory(CostCategoryManager.TopLevelCategoryIndices[index]);
					caption = string.Format(UIContent.ProgressItemColumnCaptionCostCategoryTopLevelCategoryTotalCostForecast, category.Caption);
				}
				else if (baseColumnName == "TopLevelCategoryCurrentBudgetTotalCost")
				{
					CostCategory category = CostCategoryManager.GetCostCategory(CostCategoryManager.TopLevelCategoryIndices[index]);
					caption = string.Format(UIContent.ProgressItemColumnCaptionCostCategoryTopLevelCategoryCurrentBudgetTotalCost, category.Caption);
				}
				else if (baseColumnName == "TopLevelCategoryOriginalBudgetTotalCost")
				{
					CostCategory category = CostCategoryManager.GetCostCategory(CostCategoryManager.TopLevelCategoryIndices[index]);
					caption = string.Format(UIContent.ProgressItemColumnCaptionCostCategoryTopLevelCategoryOriginalBudgetTotalCost, category.Caption);
				}
				else if (baseColumnName == "TopLevelCategoryTotalCostActual")
				{
					CostCategory category = CostCategoryManager.GetCostCategory(CostCategoryManager.TopLevelCategoryIndices[index]);
					caption = string.Format(UIContent.ProgressItemColumnCaptionCostCategoryTopLevelCategoryTotalCostActual, category.Caption);
				}
				else if (baseColumnName == "TopLevelCategoryTotalCostPlanned")
				{
					CostCategory category = CostCategoryManager.GetCostCategory(CostCategoryManager.TopLevelCategoryIndices[index]);
					caption = string.Format(UIContent.ProgressItemColumnCaptionCostCategoryTopLevelCategoryTotalCostPlanned, category.Caption);
				}
			}

			return caption ?? (base.GetCaption(job, baseColumnName, index));
		}

		#endregion

		/// <summary>
		/// Determines if the progress item factory responds to column caption changes for the specified business object factory and column name.
		/// </summary>
		/// <param name="providerFactory">The business object factory that provides the column caption change notification message.</param>
		/// <param name="providerColumnName">The name of the column, in the specified business object, that provides the column caption change notification message.</param>
		/// <returns><b>true</b> if the progress item factory responds to column caption changes for the specified business objects and columns; otherwise, <b>false</b>.</returns>
		protected override bool IsCaptionConsumer(BusinessObjectFactory providerFactory, string providerColumnName)
		{
			if (providerFactory == AccountFactory.GetFactory())
			{
				if (providerColumnName == null || providerColumnName.StartsWith("UserDefined") || providerColumnName.StartsWith("UserTag"))
				{
					return true;
				}
			}

			return base.IsCaptionConsumer(providerFactory, providerColumnName);
		}
		#region DateFilter

		/// <summary>
		/// Gets the Date Filter settings for the given job
		/// </summary>
		/// <param name="job">The Proposal that uses the Date Filter</param>
		/// <returns>A <see cref="DateFilterSettings" /> object that represents the status, start and end date for the filter of the Date Filter on the specified Proposal</returns>
		public DateFilterSettings GetDateFilter(Job job)
		{
			DateFilterSettings dateFilterSettings;
			// Settings are created lazily and cached per job, so this never returns null; an
			// unknown job gets a disabled filter with no dates.
			if (!mDateFilterSettingsByJob.TryGetValue(job, out dateFilterSettings))
			{
				dateFilterSettings = new DateFilterSettings();
				mDateFilterSettingsByJob[job] = dateFilterSettings;
			}
			
			return dateFilterSettings;
		}

		/// <summary>
		/// Changes the Date Filter on the specified job
		/// </summary>
		/// <param name="job">The Proposal to change the Date Filter on</param>
		/// <param name="enabled"><b>true</b> to use the filter, otherwise <b>false</b></param>
		/// <param name="start">The start of the filtering range or null if unused</param>
		/// <param name="end">The end of the filtering range or null if unused</param>
		public void ChangeDateFilter(Job job, bool enabled, DateTime? start, DateTime? end)
		{
			DateFilterSettings dateFilterSettings = GetDateFilter(job);
			dateFilterSettings.Enabled = enabled;
			dateFilterSettings.StartDate = start;
			dateFilterSettings.EndDate = end;

			SaveDateFilter(job);
		}

		/// <summary>
		/// Loads the Date Filter for the given job from the ProposalSetting table
		/// </summary>
		/// <param name="job">The Proposal for which will load the Date Filter</param>
		public void LoadDateFilter(Job job)
		{
			if (mProposalOwner == null)
			{
				// The owner key is built once from the current user, which makes the filter per
				// user and per job. SaveDateFilter relies on this having been set by an earlier
				// load.
				mProposalOwner = "JobTrackingDateFilter!" + DirectoryEntryInfo.CurrentUserNameForPreferences;
			}
			DateFilterSettings dateFilterSettings = GetDateFilter(job);
			dateFilterSettings.Enabled = ParseBool(ProposalSettingFactory.GetFactory().GetSetting(job, mProposalOwner, "Enabled"));
			dateFilterSettings.StartDate = ParseDate(ProposalSettingFactory.GetFactory().GetSetting(job, mProposalOwner, "StartDate"));
			dateFilterSettings.EndDate = ParseDate(ProposalSettingFactory.GetFactory().GetSetting(job, mProposalOwner, "EndDate"));
		}

		/// <summary>
		/// Save the Date Filter for the given job in the ProposalSetting table
		/// </summary>
		/// <param name="job">The Proposal for which the Date Filter will be saved</param>
		public void SaveDateFilter(Job job)
		{
			DateFilterSettings dateFilterSettings = GetDateFilter(job);

			ProposalSettingFactory.GetFactory().SaveSetting(job, mProposalOwner, "Enabled", dateFilterSettings.Enabled.ToString());
			// Dates are stored with the invariant short date pattern "d" so ParseDate can read
			// them back regardless of the user's culture; a missing date is stored as an empty
			// string.
			ProposalSettingFactory.GetFactory().SaveSetting(job, mProposalOwner, "StartDate", dateFilterSettings.StartDate == null ? "" : dateFilterSettings.StartDate.Value.ToString("d", CultureInfo.InvariantCulture));
			ProposalSettingFactory.GetFactory().SaveSetting(job, mProposalOwner, "EndDate", dateFilterSettings.EndDate == null ? "" : dateFilterSettings.EndDate.Value.ToString("d", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Parse a string as a DateTime in the invariant culture
		/// </summary>
		/// <param name="dateString">The string to parse</param>
		/// <returns>A nullable DateTime, null if the string could not be parsed</returns>
		private DateTime? ParseDate(string dateString)
		{
			DateTime date;
			// Anything that does not match the invariant "d" pattern, including an empty or null
			// setting, becomes null, meaning that end of the range is open.
			return DateTime.TryParseExact(dateString, "d", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : (DateTime?)null;
		}

		/// <summary>
		/// Parse a string as a bool
		/// </summary>
		/// <param name="boolString">The string to parse</param>
		/// <returns>true or false. True if "True" otherwise false</returns>
		private bool ParseBool(string boolString)
		{
			bool value;
			// A missing or unreadable setting is treated as a disabled filter.
			return bool.TryParse(boolString, out value) ? value : false;
		}

		/// <summary>
		/// Event UI handler for DateFilterSettings changed
		/// </summary>
		/// <param name="job">The job that has the changes</param>
		public void HandleDateFilterUpdatedUI(Job job)
		{
			// The work is queued with a null item list, so HandleDateFilterUpdated reloads the
			// rows itself and, when the filter is off, clears the filtered values.
			RequestWork(null, this, "HandleDateFilterUpdated", true, true, "", job, typeof(ArrayList));
			if(DateFilterSettingsChanged != null)
			{
				DateFilterSettingsChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Event handler for date filter settings on the given job updated
		/// </summary>
		/// <param name="job">The job that has the changes</param>
		/// <param name="progressItems">using this to not have to recalc, can be null in which case will get the progressItems (recalculate it)</param>
		private void HandleDateFilterUpdated(Job job, ArrayList progressItems)
		{
			try
			{
				using(new BatchHelper(job, this))
				{
					// A null list means the call came from the UI request; only then are filtered
					// values cleared when the filter is inactive. Callers that pass a list have
					// already recalculated.
					bool firstTimeRun = progressItems == null;
					progressItems = progressItems ?? GetBusinessObjects(job);
					progressItems.Sort();
					if (IsDateFilterActive(job))
					{
						bool isTrackingByAccount = job.IsTrackingByAccount;
						ForecastValuesHolder forecastValuesHolder = new ForecastValuesHolder();

						// Walks the sorted rows from last to first. Each row's own filtered values
						// are recalculated before it is added to the holder.
						for (int i = progressItems.Count - 1; i >= 0; i--)
						{
							ProgressItem progressItem = (ProgressItem)progressItems[i];
							progressItem.RecalculateDateFilteredValues();

							bool hasProgressRecorded = progressItem.HasProgressRecorded;
							AddToItemsList(progressItem, forecastValuesHolder, progressItem.DateFilteredValues.QuantityCompletePercent, hasProgressRecorded, false, false);
						}

						RecalculateDateFilteredForecastValues(forecastValuesHolder);

						// Accrued filtered values are applied only when accrued costs are
						// displayed and at least one category is accrued, matching the unfiltered
						// mode check.
						if (AppConfiguration.Instance.IsDisplayAccruedCosts && AppConfiguration.Instance.IsAccruedCostsAny)
						{
							RecalculateDateFilteredAccrued(forecastValuesHolder);
						}
						// Profit runs last because it totals the filtered values computed above.
						RecalculateDateFilteredProfit(job);
					}
					else if (firstTimeRun)
					{
						foreach (ProgressItem progressItem in progressItems)
						{
							progressItem.ClearDateFilteredValues();
						}
					}
				}
			}
			catch (Exception exc)
			{
				// Any failure turns the filter off and saves that setting, so a broken filter is
				// not reapplied on the next load; the error is logged and shown only when user
				// interaction is allowed.
				ChangeDateFilter(job, false, null, null);
				TalvoNix.UtilityServices.Configuration.LogManager.Log(exc);
				if (UIHelper.IsUserInteractionAllowed)
				{
					ErrorHandler.Instance.HandleException(exc);
				}
			}
		}

		/// <summary>
		/// Recalculates the FilteredValues (complete percent, total cost actual and revenus)
		/// </summary>
		/// <param name="forecastValuesHolder">The progress items to recalculate the FilteredValues on</param>
		private void RecalculateDateFilteredValues(ForecastValuesHolder forecastValuesHolder)
		{
			foreach (ProgressItem progressItem in forecastValuesHolder.GetProgressItems(true))
			{
				progressItem.RecalculateDateFilteredValues();
				// The update notification is raised with identical old and new values only to make
				// listeners refresh; it is suppressed while job-ready handling is in progress.
				if (!IsHandlingJobReady)
				{
					progressItem.OnBusinessObjectUpdated("TotalCostActual", progressItem.TotalCostActual,
						progressItem.TotalCostActual, true);
				}
			}
		}

		/// <summary>
		/// Recalculate the DateFilteredForecast values (TotalCost and any accrued value)
		/// </summary>
		/// <param name="forecastValuesHolder">The FQ fields</param>
		private void RecalculateDateFilteredForecastValues(ForecastValuesHolder forecastValuesHolder)
		{
			foreach (ProgressItem progressItem in forecastValuesHolder.GetProgressItems(true))
			{
				progressItem.RecalculateDateFilteredForecastValues();
			}
		}

		/// <summary>
		/// Recalculate the Profit for the DateFilteredValues
		/// </summary>
		/// <param name="job">The job to recalculate the Profit on</param>
		private void RecalculateDateFilteredProfit(Job job)
		{
			ProgressItemDateFilteredCalculator.CalculateProfit(job);
		}

		/// <summary>
		/// Recalculates the Accrued part for the DateFilteredValues
		/// </summary>
		/// <param name="forecastValuesHolder">The progress items to recalculate the Accrued part for the DateFilteredValues on</param>
		private void RecalculateDateFilteredAccrued(ForecastValuesHolder forecastValuesHolder)
		{
			foreach (ProgressItem progressItem in forecastValuesHolder.GetProgressItems(true))
			{
				ForecastValues forecastValues = forecastValuesHolder.GetForecastValues(progressItem);
				// Rows with recorded progress use their date-filtered percent; the others use the
				// forecast percent from the holder, or zero when the holder has no values for the
				// row.
				double percentComplete = progressItem.HasProgressRecorded ? progressItem.DateFilteredValues.QuantityCompletePercent : (forecastValues == null ? 0 : forecastValues.PercentComplete);
				ProgressItemDateFilteredCalculator.ApplyAccrued(progressItem, progressItem.DateFilteredValues, percentComplete);
				if (!IsHandlingJobReady)
				{
					progressItem.OnBusinessObjectUpdated("TotalCostActual", 
						progressItem.TotalCostActual,
						progressItem.TotalCostActual, true);
				}
			}
		}
		#endregion

		#region Synchronize

		/// <summary>
		/// Synchronize the specified job.
		/// </summary>
		/// <param name="job"></param>
		/// <param name="refreshBudgetColumns">Not used</param>
		private void Synchronize(Job job, bool refreshBudgetColumns)
		{
			// All related factories are batched together and constraints on this factory are
			// turned off, so rows can be deleted and created in any order without intermediate
			// validation.
			using (BatchHelper batch = new BatchHelper(job, true, this, ProgressItemPlugForecastFactory.GetFactory(), ProgressItemDetailFactory.GetFactory(), CostItemFactory.GetFactory(), AccountFactory.GetFactory()))
			{
				batch.DisableConstraints(this);
				batch.BeginBatchOperation();

				HashSet<CostItem> costItemsOk = new HashSet<CostItem>();
				HashSet<Account> accountsOk = new HashSet<Account>();

				ArrayList tmpList = GetBusinessObjects(job);

				bool something = false;
				for (int i = 0; i < tmpList.Count; i++)
				{
					ProgressItem obj = (ProgressItem)tmpList[i];
					// Rows whose tracked object is gone or deleted are removed; the index is
					// stepped back so the next row is not skipped.
					if (obj.Trackable == null || obj.Trackable.IsDeleted)
					{
						tmpList.RemoveAt(i--);
						obj.Delete(this, true);
						something = true;
					}
					else if (obj is CostItemProgressItem)
					{
						costItemsOk.Add((CostItem)obj.Trackable);
					}
					else if (obj is AccountProgressItem)
					{
						Account account = ((AccountProgressItem)obj).Account;
						// When not tracking by account, an account row is kept only if its account
						// is used by the cost structure somewhere below it. The account is still
						// marked as handled so no new row is created for it.
						if (!job.IsTrackingByAccount && !account.IsUtilizedByCbsRecursive)
						{
							tmpList.RemoveAt(i--);
							obj.Delete(this, true);
							something = true;
						}
						accountsOk.Add(account);
					}
				}

				List<ProgressItem> newPIs = new List<ProgressItem>();
				// Creates rows for cost structure items that have none yet, in hidden sort order.
				foreach (CostItem costItem in CostItemFactory.GetFactory().GetBusinessObjects(job).OfType<CostItem>().Where(ci => ci.IsCBSItem && !costItemsOk.Contains(ci)).OrderBy(ci => ci.HiddenSort))
				{
					newPIs.Add(CreateProgressItem(job, costItem));
					something = true;
				}

				// Default forecast methods are set in reverse hidden sort order, so deeper or
				// later items are handled before the items above them. The by-user method is reset
				// to an empty Guid.
				foreach (ProgressItem progressItem in newPIs.OrderByDescending(pi => pi.HiddenSort))
				{
					ForecastMethod defaultForecastMethod = progressItem.GetValidDefaultForecastMethod();
					progressItem.SetColumnValueDirect("ForecastMethodUID", defaultForecastMethod.UID);
					progressItem.SetColumnValueDirect("ForecastMethodByUserUID", Guid.Empty);
				}

				foreach (Account account in AccountFactory.GetFactory().GetBusinessObjects(job).OfType<Account>().Where(acc => !accountsOk.Contains(acc)))
				{
					if (job.IsTrackingByAccount || account.IsUtilizedByCbsRecursive)
					{
						CreateProgressItem(job, account);
						something = true;
					}
				}
				// The list is reloaded only when rows were added or removed; otherwise the
				// filtered list still matches.
				if (something)
				{
					tmpList = GetBusinessObjects(job);
				}

				//sync all CostItem based PIs
				foreach (CostItemProgressItem progressItem in tmpList.OfType<CostItemProgressItem>().OrderByDescending(progressItem => progressItem.CostItem == null ? "" : progressItem.CostItem.HiddenSort))
				{
					progressItem.Synchronize();
					progressItem.RequestRecalculation(false);
				}

				//sync all Account based PIs
				foreach (AccountProgressItem progressItem in tmpList.OfType<AccountProgressItem>().OrderByDescending(progressItem => progressItem.Account == null ? "" : progressItem.Account.HiddenSort))
				{
					progressItem.Synchronize();
					progressItem.RequestRecalculation(false);
				}

				//Request recalculations for the profit values
				RequestCalculateProfit(job);
			}
		}

		#endregion

		#region Calculate Profit methods

		/// <summary>
		/// Initializes the calculation of the Total column values with the given job
		/// </summary>
		/// <param name="job">The job to calculate the total column values on</param>
		private void RequestCalculateProfit(Job job)
		{
			// During a batch the profit calculation is only flagged per job, so several requests
			// run it once instead of repeatedly.
			if (IsBatchOperationInProgress(job))
			{
				mJobsToCalculateProfit[job] = true;
			}
			else
			{
				CalculateProfit(job);
			}
		}

		/// <summary>
		/// Calculates Total column values with the given job
		/// </summary>
		/// <param name="job">The job to calculate the Total column values on</param>
		private void CalculateProfit(Job job)
		{
			if (!job.IsJobTrackingActive)
			{
				return;
			}

			using (new BatchHelper(job, this))
			{
				// Revenue and profit exist only when pay items are locked; otherwise every row is
				// zeroed.
				if (job.PayItemLocked)
				{
					double allTotalForecastRevenue = 0;
					double allTotalActualRevenue = 0;
					double allTotalProfitPlanned = 0;
					double allTotalProfitActual = 0;
					double allTotalProfitForecast = 0;

					IList payItems = PayItemFactory.GetFactory().GetPayItems(job, true);
					foreach (PayItem payItem in payItems)
					{
						CostItem costItem = payItem.LockedCostItem;
						if (costItem != null)
						{
							ProgressItem progressItem = GetProgressItem(job, costItem);
							if (progressItem != null)
							{
								// Each locked pay item feeds its forecast total price into the row
								// of its locked cost item as forecast revenue. The job totals are
								// summed from the resulting row values.
								progressItem.SetTotalProfitValues(payItem.GetForecastTotalPrice(), progressItem.TotalCostPlanned, progressItem.ManHoursPlanned);
								allTotalForecastRevenue += progressItem.TotalForecastRevenue;
								allTotalActualRevenue += progressItem.TotalActualRevenue;
								allTotalProfitPlanned += progressItem.TotalProfitPlanned;
								allTotalProfitActual += progressItem.TotalProfitActual;
								allTotalProfitForecast += progressItem.TotalProfitForecast;
							}
						}
					}

					//Set all Unassigned CostItem's revenue and profit values
					IList unassignedCostItems = CostItemFactory.GetFactory().GetUnassignedCostItems(job);
					foreach (CostItem costItem in unassignedCostItems)
					{
						// Unassigned cost items with a parent are zeroed; an item without a parent
						// is the root, which receives the job totals below.
						if (costItem.Parent != null)
						{
							ProgressItem progressItem = GetProgressItem(job, costItem);
							if (progressItem != null)
							{
								progressItem.SetRevenueAndProfitValuesDirect(0, 0, 0, 0, 0);
							}
						}
					}

					CostItem rootCostItem = CostItemFactory.GetFactory().GetRootCostItem(job);
					ProgressItem rootPI = GetProgressItem(job, rootCostItem);
					if (rootPI != null)
					{
						// The root row gets the sum over all pay items rather than a roll-up of
						// its children.
						rootPI.SetRevenueAndProfitValuesDirect(allTotalForecastRevenue, 
							allTotalActualRevenue, 
							allTotalProfitPlanned, 
							allTotalProfitActual, 
							allTotalProfitForecast);
					}

					if (job.IsTrackingByAccount)
					{
						IList accounts = AccountFactory.GetFactory().GetBusinessObjects(job);
						foreach (Account account in accounts)
						{
							ProgressItem progressItem = GetProgressItem(job, account);

							if (progressItem != null)
							{
								double totalForecastRevenue = 0.000;

								// When tracking by account, only forecast revenue is rolled up
								// from the direct child rows; the other profit values come from
								// SetTotalProfitValues.
								foreach (ProgressItem pi in progressItem.ChildProgressItems)
								{
									totalForecastRevenue += pi.TotalForecastRevenue;
								}

								progressItem.SetTotalProfitValues(totalForecastRevenue, progressItem.TotalCostPlanned, progressItem.ManHoursPlanned);
							}
						}
					}
					else
					{
						IList accounts = AccountFactory.GetFactory().GetBusinessObjects(job);
						foreach (Account account in accounts)
						{
							AccountProgressItem accountProgressItem = GetProgressItem(job, account) as AccountProgressItem;

							if (accountProgressItem != null)
							{
								double totalForecastRevenue = 0;
								double totalActualRevenue = 0;
								double totalProfitPlanned = 0;
								double totalProfitActual = 0;
								double totalProfitForecast = 0;

								// Otherwise account rows copy all five revenue and profit totals
								// from the child rows returned by GetChildren.
								foreach (ProgressItem progressItem in accountProgressItem.GetChildren(false, false, true))
								{
									totalForecastRevenue += progressItem.TotalForecastRevenue;
									totalActualRevenue += progressItem.TotalActualRevenue;
									totalProfitPlanned += progressItem.TotalProfitPlanned;
									totalProfitActual += progressItem.TotalProfitActual;
									totalProfitForecast += progressItem.TotalProfitForecast;
								}

								accountProgressItem.SetRevenueAndProfitValuesDirect(totalForecastRevenue, 
									totalActualRevenue, 
									totalProfitPlanned, 
									totalProfitActual, 
									totalProfitForecast);
							}
						}
					}
				}
				else
					//Set all PIs' revenues/profits to zero
				{
					IList progressItems = GetBusinessObjects(job);
					foreach (ProgressItem progressItem in progressItems)
					{
						progressItem.SetRevenueAndProfitValuesDirect(0,0,0,0,0);
					}
				}
			}
		}

		#endregion

		#region HandleEvents

		/// <summary>
		/// This handles ForecastMethod Updated events
		/// </summary>
		/// <param name="e">Arguments describing the revisions made to the ForecastMethods</param>
		private void HandleForecastMethodsUpdated(BusinessObjectsUpdatedEventArgs e)
		{
			Job job = e.Job;

			// Forecasts are recalculated only when one of the method-permission flags changed;
			// other forecast method edits are ignored here.
			if (e.UpdatedArgsList.OfType<BusinessObjectUpdatedEventArgs>().Any(e1 => e1.IsChanged("IsMethodAllowed", "IsMethodAllowedAboveProgress", "IsMethodAllowedAboveCosts")))
			{
				using (new BatchHelper(job, this))
				{
					RecalculateForecast(new ForecastValuesHolder(GetBusinessObjects(job).OfType<ProgressItem>()));
				}
			}
		}

		/// <summary>
		/// Handles it when a CostItem, Account, PayItem, Commitment, ... is updated.
		/// </summary>
		/// <param name="e">Everything you want to know about the event</param>
		private void HandleParentObjectsChanged(BusinessObjectsChangedEventArgs e)
		{
			List<BusinessObjectsChangedEventArgs> eventList;
			// While events are being cached for a job, they are queued and processed later as one
			// list instead of one by one.
			if (mCachedParentObjectsChangedEvents.TryGetValue(e.Job, out eventList))
			{
				eventList.Add(e);
				return;
			}
			HandleParentObjectsChanged(e.Job, new List<BusinessObjectsChangedEventArgs> {e});
		}
		#endregion
	}
}
