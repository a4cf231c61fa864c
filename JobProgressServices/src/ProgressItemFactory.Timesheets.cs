/*
 * Keeps job progress tracking in step with job changes, imports downloaded timesheets into
 * tracking details, and sets the as-built recording choices down the cost item tree. Job update
 * events trigger either a profit recalculation or a resynchronize. A timesheet download fetches
 * data through the timesheet factory, has it verified and then created as details through
 * RequestWork, and dialogs decide whether it goes ahead. The as-built switch walks cost items from
 * the root, passing each child only the choices its parent did not take, and either just reports
 * conflicts or also writes the choices back inside a batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using TalvoNix.JobServices;
using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.ResourceServices;
using TalvoNix.PayItemServices;
using TalvoNix.SecurityServices;
using TalvoNix.TimesheetServices;
using TalvoNix.NetworkServices.Common;


namespace TalvoNix.JobProgressServices
{
    /// <summary>
    /// Factory class to manage <see cref="ProgressItem"/> objects.
    /// </summary>
    public partial class ProgressItemFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
	{
		//*****************************************************************************
		//
		// HandleJobsUpdated
		//
		//*****************************************************************************
		private void HandleJobsUpdated(BusinessObjectsUpdatedEventArgs arg)
		{
			foreach (var updatedArgs in arg.UpdatedArgsList)
			{
				Job updatedJob = (Job)updatedArgs.UpdatedObject;

				// Only loaded, ready, actively tracked jobs that are neither bid master nor
				// library jobs react here; any other job skips both steps.
				if (!updatedJob.IsBidMaster && !updatedJob.IsLibraryJob && updatedJob.IsLoaded && updatedJob.IsJobReady && updatedJob.IsJobTrackingActive)
				{
					if (updatedArgs.IsChanged("PayItemLocked"))
						CalculateProfit(updatedJob);

					// A change to any one of these tracking settings forces a resynchronize; the
					// flag tells Synchronize whether the original budget flag was among the
					// changes.
					if (updatedArgs.IsChanged("IsPercentCompleteByCostContribution",
												"IsUsingPlugDaysForPlannedProduction",
												"IsOriginalBudgetEstablished",
												"IsTrackingAllowedForAnyItem",
												"IsPercentCompleteByCurrentEstimate",
												"IsEarnedToDateValueCappedByBudget",
												"IsTrackingByAccount",
												"CostContributionWeightedBy",
												"ManHourContributionWeightedBy",
												"ExcludeMaintenanceFromPlannedManHours",
												"IsManHourRollUpBySummation",
												"IsMaintenanceSummarizedToEmploymentAccount",
												"ExcludeForecastItemFuelAccountCost"))
						Synchronize(updatedJob, updatedArgs.IsChanged("IsOriginalBudgetEstablished"));
				}
			}
		}

		//*****************************************************************************
		//
		// HandleRemoveCostDetails
		//
		//*****************************************************************************
		private void HandleRemoveCostDetails(Job job)
		{
			// true.Equals returns false for a null or non-boolean work result, so tracking is
			// switched off only when the deactivation work returns true.
			if (true.Equals(RequestWork(new Job[] {job}, this, "DeactivateJobTrackingWork", true, false, String.Format("De-activating job tracking for the job '{0}'", job.ReadableName), job, false)))
				BusinessObjectRequestManager.RequestWorkOnProperty(BidMaster.JobArray, job, "IsJobTrackingActive", false);
		}
		#region Importing tracking
		//*****************************************************************************
		//
		// DownloadTimesheets
		//
		// This method downloads timesheets and imports applicable details into the tracking.
		//*****************************************************************************
		public void DownloadTimesheets(Job job, DateTime startDate)
		{
			// Runs only off the business object thread, and only when the library job can be
			// loaded; otherwise nothing happens.
			if (!BusinessObjectFactory.IsBusinessObjectThread && (Job.LoadJob("HDLibrary", true, false, false) != null))
			{
				Job libraryJob = JobFactory.LibraryJob;

				// This return comes before the try, so EndDownloadIntoJobTracking is not called
				// when no library job is available.
				if (libraryJob == null) return;

                try
				{

					using (WaitCursor waitCursor = new WaitCursor())
					{
						bool isJobTrackingFormOpened = false;

						try
                        {
							// Taken before the download starts; this same stamp is saved as the
							// last download time and passed on to detail creation.
							DateTime utcTimeStamp = BusinessObjectFactory.GetUTCTime();
							// An empty start date asks for a full download; verification may then
							// delete orphan details, and the import goes ahead even when no
							// timesheets come back.
							bool emptyStartDate = startDate.Equals(DataAccessManager.EmptyDateTime);

							DownloadedTimesheetData timesheetDetails = TimesheetFactory.GetFactory().BeginDownloadIntoJobTracking(libraryJob, job.Code, startDate);

							// For a dated download that returns zero timesheets, nothing further
							// happens and the tracking form is not opened.
							if (timesheetDetails != null && (emptyStartDate || timesheetDetails.Count > 0))
							{
								HandleJobTrackingFormOpened(job);
								// Recorded so the finally block closes the tracking form only if
								// it was opened.
								isJobTrackingFormOpened = true;

								// Verification runs through RequestWork with no job array, and its
								// result decides which of the four branches below is taken.
								VerificationResult verificationResult = (VerificationResult)BusinessObjectFactory.RequestWork((Job[])null, this, "VerifyDownloadedData", true, true, null,
																									 job, timesheetDetails, emptyStartDate);

								if (verificationResult != null)
								{
									bool updateData = false;

									if (verificationResult.mIsValid)
                                    {
										if (verificationResult.mMissingCurrencies.Count == 0)
										{
											updateData = true;
										}
										else
										{
											bool[] responses = UserPreferences.GetUserResponse("TimesheetDownloadMissingCurrenciesResponseCode");

											// Any stored response counts as never ask again, so
											// the import proceeds without showing the missing
											// currency list.
											bool isNeverAskMeAgain = (responses != null && responses.Length > 0);

											if (isNeverAskMeAgain)
											{
												updateData = true;
											}
											else
											{
												using (TimesheetDownloadMissingCurrenciesForm frm = new TimesheetDownloadMissingCurrenciesForm())
												{
													frm.PopulateCurrencyList(verificationResult.mMissingCurrencies.ConvertAll<ICurrency>(c => c));

													// Cancelling leaves updateData false and skips
													// saving the preference, because isNeverAskMeAgain
													// is read from the form only on OK.
													if (frm.ShowDialog() == DialogResult.OK)
													{
														isNeverAskMeAgain = frm.IsNeverAskMeAgain;
														updateData = true;
													}
												}

												DialogManager.Instance.ActiveMdiParent?.Refresh();

												if (isNeverAskMeAgain)
                                                {
													UserPreferences.SaveUserResponse("TimesheetDownloadMissingCurrenciesResponseCode", true);
                                                }
											}
										}
									}
									else if (verificationResult.mIsModeMismatch)
									{
										// A tracking method mismatch only warns; the first format
										// argument is the job's own mode and the second is the
										// other mode.
										Utility.MessageBoxShow(String.Format(UIContent.TimesheetDownloadJobTrackingMethodMismatch,
																	job.IsTrackingByAccount ? "By Accounts" : "By Cost Items",
																	job.IsTrackingByAccount ? "Cost Items" : "Accounts"),
																	UIContent.WarningMessage, MessageBoxButtons.OK);
									}
									else if (verificationResult.mProgressItemDetailInfos.Count > 0 && verificationResult.mOffendingTimesheetNumbers.Count > 0)
									{
										// When data is invalid but some details are importable and
										// offending timesheets are named, OK imports the rest; for
										// example, offending numbers 12 and 15 are listed as "12,
										// 15".
										if (Utility.MessageBoxShow(string.Format(job.IsTrackingAllowedForAnyItem ?
																					UIContent.TimesheetDownloadDetailRulesViolated :
																					UIContent.TimesheetDownloadDetailRulesViolatedAllowAsBuilt,
																string.Join(", ", verificationResult.mOffendingTimesheetNumbers.Select(n => n.ToString()).ToArray())),
																UIContent.Attention, MessageBoxButtons.OKCancel) == DialogResult.OK)
										{
											updateData = true;
                                        }
									}
									else
									{
										// Invalid data that leaves nothing to import, or names no
										// offending timesheet, only warns and imports nothing.
										Utility.MessageBoxShow(job.IsTrackingAllowedForAnyItem ? UIContent.TimesheetDownloadDetailRulesViolatedNoData :
																								 UIContent.TimesheetDownloadDetailRulesViolatedNoDataAllowAsBuilt,
																UIContent.WarningMessage, MessageBoxButtons.OK);

									}

									if (updateData)
									{
										// The download time is saved before the details are
										// created.
										Utility.SaveLastTimesheetDownloadTime(job.Code, utcTimeStamp);

										bool confirmationResponse = false;
										BusinessObjectManager.Instance.GetConfirmationFromUser("TimesheetDownloadCurrencyRatesCode",
																					 UIContent.TimesheetDownloadCurrencyRateWarning, null,
																					 true, true, true, ref confirmationResponse);

										// Creation runs as work on the job and receives the
										// verification result and the stamp taken before the
										// download.
										BusinessObjectFactory.
                                        RequestWork(new Job[] { job }, this, "CreateProgressItemDetails", true, false, job, verificationResult, utcTimeStamp);

										// A non-null message is shown after the details have been
										// created.
										string errorMessage = verificationResult.GetErrorMessage(job);

										if (errorMessage != null)
											ErrorHandler.Instance.ShowError(UIContent.Attention,
																			UIContent.TimesheetDownloadDataMismatch,
																			errorMessage);
									}
								} // if (verificationResult != null)
							} // if (timesheetDetails != null ...
						} 
						catch (Exception ex)
						{
							// A failure in download, verification or import is logged and
							// reported, and the finally blocks still close the form and end the
							// download.
							LogManager.Log(ex);
							ErrorHandler.Instance.ShowError(UIContent.OperationAborted, UIContent.TimesheetDownloadGenericError, ex.Message);
                        }
                        finally
                        {
							if (isJobTrackingFormOpened)
								HandleJobTrackingFormClosed(job);
						}
					}
				}
				finally
                {
					// Paired with BeginDownloadIntoJobTracking, and it runs even when the download
					// or a later step throws.
					TimesheetFactory.GetFactory().EndDownloadIntoJobTracking(libraryJob);
				}
			}
		}

		//*****************************************************************************
		//
		// CreateProgressItemDetails
		//
		//*****************************************************************************
		private void CreateProgressItemDetails(Job job, VerificationResult result, DateTime downloadDate)
		{
			// All detail deletes and creates happen inside one batch over these three factories.
			using (new BatchHelper(job, this, ProgressItemDetailFactory.GetFactory(), ProgressItemDetailExpenseFactory.GetFactory()))
			{
				// The progress bar is shown only for more than five details; for example, six
				// details show it and five do not.
				bool useProgressBar = (result.mProgressItemDetailInfos != null && result.mProgressItemDetailInfos.Count > 5);

				try
                {
					if (useProgressBar)
						ProgressBarDialog.Instance.Init(result.mProgressItemDetailInfos.Count, UIContent.ProgressItemFactoryCreateDetailsProgressTitle);

					// Drains the delete list from the front, so the result's list is left empty; a
					// UID with no matching detail is simply dropped.
					while (result.mDetailsToDeleteUids.Count > 0)
					{
						ProgressItemDetail pcpid = ProgressItemDetailFactory.GetFactory().GetProgressItemDetail(job, result.mDetailsToDeleteUids[0]);
						if (pcpid != null)
							pcpid.Delete();

						result.mDetailsToDeleteUids.RemoveAt(0);
					}

					foreach (DownloadedTimesheetInfo ptsInfo in result.mProgressItemDetailInfos)
					{
						if (useProgressBar)
							ProgressBarDialog.Instance.Step(UIContent.ProgressItemFactoryCreateDetailsProgressStep);

						// Create the detail, since all the data is already checked.
						ProgressItem taskBO = GetProgressItem(job, ptsInfo.ProgressItemUID);

						// An info whose progress item is not found is skipped; every other info
						// becomes a timesheet detail initialised from that info.
						if (taskBO != null)
							ProgressItemDetailFactory.GetFactory().CreateProgressItemDetail(job,
										taskBO,
										ProgressItemDetail.DetailTypes.Timesheet)
								.Init(ptsInfo);
					}
				}
                finally
                {
					if (useProgressBar)
						ProgressBarDialog.Instance.WorkCompleted();
				}
			}
		}
		#endregion

		#region Verify timesheets
		private VerificationResult VerifyDownloadedData(Job job, DownloadedTimesheetData timesheetDetails, bool deleteOrphanDetails)
		{
			// The validator is disposed once Validate returns; deleteOrphanDetails is true for a
			// full download.
			using (var downloadValidator = new DownloadValidator(job, timesheetDetails, deleteOrphanDetails))
			{
				return downloadValidator.Validate();
			}
		}
		#endregion

		#region Checks if job needs to be switched to auto mode
		/// <summary>
		/// Returns the conflict messages; a library job has none and gets an empty array.
		/// </summary>
		public string[] SwitchToAutoStatus(Job job, bool validateOnly)
		{
			if (job.IsLibraryJob)
				return new string[] { };

			// An applying call from off the business object thread is marshalled through
			// RequestWork, while a validating call runs directly on the calling thread.
			if (!validateOnly && !IsBusinessObjectThread)
			{
				return (string[])RequestWork(new Job[] { job }, this, "SwitchToAutoStatusWork", true, false, String.Empty, job, validateOnly);
			}
			else
			{
				return SwitchToAutoStatusWork(job, validateOnly);
			}
		}
		private string[] SwitchToAutoStatusWork(Job job, bool validateOnly)
		{
			using (BatchHelper batchHelper = new BatchHelper(job, true, CostItemFactory.GetFactory(), this))
			{
				if (!validateOnly)
				{
					// Only an applying run begins a batch operation, because validation writes
					// nothing.
					batchHelper.BeginBatchOperation();
				}

				List<string> errors = null;

				// The root starts with every choice allowed.
				SwitchToAutoStatusRecursively(job, CostItemFactory.GetFactory().GetRootCostItem(job),
											  CostItem.AllowAsBuiltChoices.All,
											  ref errors,
											  validateOnly);

				return errors != null ? errors.ToArray() : new string[] { };
			}
		}

		/// <summary>
		/// Decides each cost item's as-built choice from its recorded data and from what its parent
		/// left allowed, then recurses with a narrowed allowance so that a category taken by an
		/// item is removed from what its children may take.
		/// </summary>
		private void SwitchToAutoStatusRecursively(Job job, CostItem costItem,
													CostItem.AllowAsBuiltChoices allowedChoice,
													ref List<string> errors,
													bool validateOnly)
		{
			if (errors == null)
				errors = new List<string>();

			ProgressItem progressItem = GetProgressItem(job, costItem);

			// Without a progress item, nothing counts as recorded.
			bool hasCosts = (progressItem != null && progressItem.HasCostsRecorded);
			bool hasProgress = (progressItem != null && progressItem.HasProgressRecorded);

			bool allowCosts = allowedChoice == CostItem.AllowAsBuiltChoices.All ||
							  allowedChoice == CostItem.AllowAsBuiltChoices.Costs;
			bool allowProgress = allowedChoice == CostItem.AllowAsBuiltChoices.All ||
							     allowedChoice == CostItem.AllowAsBuiltChoices.Progress;

			// currentChoice describes what has actually been recorded; for example, costs without
			// progress gives Costs.
			CostItem.AllowAsBuiltChoices currentChoice = CostItem.AllowAsBuiltChoices.None;

			if (hasCosts && hasProgress)
				currentChoice = CostItem.AllowAsBuiltChoices.All;
			else if (hasCosts)
				currentChoice = CostItem.AllowAsBuiltChoices.Costs;
			else if (hasProgress)
				currentChoice = CostItem.AllowAsBuiltChoices.Progress;

			// Delta marks an item whose recorded data does not fit the allowance, and the
			// conflicts below force it to true.
			bool isDelta = (!CostItem.IsValid(allowedChoice, currentChoice));

			// Recorded costs under an allowance of Progress or None are a conflict; for example,
			// an allowance of Progress with costs recorded reports the item together with
			// "Progress".
			if (hasCosts && !allowCosts)
			{
				errors.Add(String.Format(UIContent.SwitchToAutoStatusConflictHasCosts,
										 costItem, Enum.GetName(typeof(CostItem.AllowAsBuiltChoices), allowedChoice)));

				isDelta = true;
			}

			if (hasProgress && !allowProgress)
			{
				errors.Add(String.Format(UIContent.SwitchToAutoStatusConflictHasProgress,
										 costItem, Enum.GetName(typeof(CostItem.AllowAsBuiltChoices), allowedChoice)));

				isDelta = true;
			}

			CostItem.AllowAsBuiltChoices requiredChoice;

			requiredChoice = SwitchToAutoStatus(costItem, progressItem, allowedChoice, currentChoice, isDelta, validateOnly);

			// Children get what this item did not take: taking All leaves None, Costs leaves
			// Progress, Progress leaves Costs, and taking None leaves All.
			if (allowedChoice == CostItem.AllowAsBuiltChoices.All)
			{
				if (requiredChoice == CostItem.AllowAsBuiltChoices.All)
				{
					allowedChoice = CostItem.AllowAsBuiltChoices.None;
				}
				else if (requiredChoice == CostItem.AllowAsBuiltChoices.Costs)
				{
					allowedChoice = CostItem.AllowAsBuiltChoices.Progress;
				}
				else if (requiredChoice == CostItem.AllowAsBuiltChoices.Progress)
				{
					allowedChoice = CostItem.AllowAsBuiltChoices.Costs;
				}
			}
			else
			{
				// Under a single-category allowance, taking any choice leaves None for the
				// children, and an allowance of None passes down unchanged.
				if (allowedChoice == CostItem.AllowAsBuiltChoices.Costs || allowedChoice == CostItem.AllowAsBuiltChoices.Progress)
				{
					if (requiredChoice == CostItem.AllowAsBuiltChoices.All ||
						requiredChoice == CostItem.AllowAsBuiltChoices.Costs ||
						requiredChoice == CostItem.AllowAsBuiltChoices.Progress)
					{
						allowedChoice = CostItem.AllowAsBuiltChoices.None;
					}
				}
			}

			foreach (CostItem childCostItem in costItem.ChildCostItems)
			{
				SwitchToAutoStatusRecursively(job, childCostItem, allowedChoice, ref errors, validateOnly);
			}
		}
		/// <summary>
		/// The parameter named requiredChoice receives the choice implied by recorded data, while a
		/// delta item gets the whole allowance instead.
		/// </summary>
		private CostItem.AllowAsBuiltChoices SwitchToAutoStatus(CostItem costItem,
																ProgressItem progressItem,
																CostItem.AllowAsBuiltChoices allowedChoice,
																CostItem.AllowAsBuiltChoices requiredChoice,
																bool isDelta,
																bool validateOnly)
		{
			CostItem.AllowAsBuiltChoices currentChoice = (CostItem.AllowAsBuiltChoices)costItem.AllowAsBuiltChoiceId;

			bool allowAsBuiltChoiceByUser = costItem.IsAllowAsBuiltChoiceByUser;

			CostItem.AllowAsBuiltChoices choice =
					(isDelta ? allowedChoice : requiredChoice);

			// A choice stored by the user can override the computed one; a stored None leaves the
			// computed choice as it is.
			if (allowAsBuiltChoiceByUser)
			{
				switch (currentChoice)
				{
					// A stored All always yields the allowance.
					case CostItem.AllowAsBuiltChoices.All:
						{
							choice = allowedChoice;
							break;
						}
					case CostItem.AllowAsBuiltChoices.Costs:
						{
							// With everything allowed, a stored Costs merges with a computed
							// Progress into All, and any other computed choice gives back Costs;
							// for example, no recorded data gives Costs.
							if (allowedChoice == CostItem.AllowAsBuiltChoices.All)
							{
								if (choice == CostItem.AllowAsBuiltChoices.Progress)
									choice = CostItem.AllowAsBuiltChoices.All;
								else
									choice = currentChoice;
							}
							else if (allowedChoice == CostItem.AllowAsBuiltChoices.Costs)
							{
								choice = currentChoice;
							}

							break;
						}
					case CostItem.AllowAsBuiltChoices.Progress:
						{
							// Mirrors the Costs case with the two categories swapped.
							if (allowedChoice == CostItem.AllowAsBuiltChoices.All)
							{
								if (choice == CostItem.AllowAsBuiltChoices.Costs)
									choice = CostItem.AllowAsBuiltChoices.All;
								else
									choice = currentChoice;
							}
							else if (allowedChoice == CostItem.AllowAsBuiltChoices.Progress)
							{
								choice = currentChoice;
							}
							break;
						}
				}
			}

			// Validation only returns the choice, while an applying run writes it to both the
			// progress item flags and the cost item.
			if (!validateOnly)
			{
				if (progressItem != null)
				{
					progressItem.AllowAsBuiltChoiceId = (int)choice;
					// For example, Costs enables cost recording and disables progress recording.
					progressItem.CanRecordCosts = (choice == CostItem.AllowAsBuiltChoices.All || choice == CostItem.AllowAsBuiltChoices.Costs);
					progressItem.CanRecordProgress = (choice == CostItem.AllowAsBuiltChoices.All || choice == CostItem.AllowAsBuiltChoices.Progress);
					progressItem.IsDelta = isDelta;
				}

				costItem.AllowAsBuiltChoiceId = (int)choice;
			}

			return choice;
		}
		#endregion
	}
}
