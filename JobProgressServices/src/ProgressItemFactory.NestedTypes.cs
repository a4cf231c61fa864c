using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// Factory implementation for getting and creating (and saving)
	/// <see cref="TalvoNix.JobServices.ProgressItem"/> type objects.
	/// </summary>
	/// <remarks>Progress items are organised in hierarchical structures which
	/// are only available relative to a specific job.</remarks>
	public partial class ProgressItemFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
	{
		private partial class DownloadValidator : IDisposable
		{
			/// <summary>
			/// Returns a result that stays valid with empty lists when there are no timesheet
			/// details. Every list in the result is kept sorted and unique so that BinarySearch
			/// works on it later, and mIsValid ends up false on a mode mismatch or on a conflict
			/// with costs or progress already recorded.
			/// </summary>
			public VerificationResult Validate()
			{
				VerificationResult result = new VerificationResult();

				if (mTimesheetDetails != null)
				{
					// Cache the job tracking mode
					bool isTrackingByAccount = mJob.IsTrackingByAccount;
					bool isUsingPhaseCodes = mJob.IsUsingPhaseCodes;

					// Cache all the existing details
					ArrayList details = ProgressItemDetailFactory.GetFactory().GetBusinessObjects(mJob,
						"DetailType",
						1);

					// Need to get the progress item uids of all the underlying progress items
					// so that we can delete all progeress items and recalc them from scratch
					List<Guid> progressItemUids = new List<Guid>();

					if (mDeleteOrphanDetails)
					{
						// Search for details whose sequences and line items are not part any in the
						// timesheets we are goign downlad, which indicates orphan timesheet details
						// which should be deleted if they exist
						List<Guid> detailUidsToDelete = new List<Guid>();

						// Loop through all the details and determine which details are orphans
						foreach (ProgressItemDetail detail in details)
						{
							bool matched = false;

							// Loop through the downloaded timesheets and look for a match against this detail
							foreach (DownloadedTimesheetInfo timesheet in mTimesheetDetails)
							{
								string phaseCode = timesheet.PhaseCode;
								ProgressItem progressItem = detail.ProgressItem;

								// See if this detail is for this timesheet
								if (detail.TimesheetUID == timesheet.TimesheetUID)
								{
									// If the detail is for phase codes and the timesheet phase codes are the same then delete
									// Otherwise if the detail is for wbs codes and the timesheet wbs codes are the same then delete
									if ((isUsingPhaseCodes && phaseCode == progressItem.PhaseCode) ||
										(!isUsingPhaseCodes && progressItem.WbsCode == phaseCode))
									{
										matched = true;
										break;
									}
								}
							}

							// If we didn't find a match then this detail is an orphan - find out what progress item it links to
							if (!matched)
							{
								// Insert the uids in the correct sorted order so we don't delete the same detail twice
								int index = detailUidsToDelete.BinarySearch(detail.UID);
								if (index < 0)
								{
									// The bitwise complement of a negative BinarySearch result is
									// the insertion point, so the list stays sorted without
									// duplicates. Every later BinarySearch on these lists relies
									// on that order.
									detailUidsToDelete.Insert(~index, detail.UID);
								}

								// Since this detail links to a progress item then record the progress item uid so
								// we can recalculate and get rid of the progress item if necessary
								index = progressItemUids.BinarySearch(detail.ProgressItemUID);
								if (index < 0)
								{
									progressItemUids.Insert(~index, detail.ProgressItemUID);
								}
							}
						}

						// The count is taken here, before the details of the downloaded timesheets
						// are added to the same delete list below, so it counts only orphans.
						result.mOrphanDetailsCount = detailUidsToDelete.Count;
						result.mDetailsToDeleteUids.AddRange(detailUidsToDelete);
					}

					// Construct a list of unique timesheet uids to see what needs deleting
					List<Guid> timesheetUids = new List<Guid>();

					// Also need to get and compare the reference numbers and use that to delete timesheets to ensure that
					// entries from other databases with different guids for the same reference number are removed
					List<int> referenceNumbers = new List<int>();

					// Uniquely sort the timesheetUids and reference numbers
					foreach (DownloadedTimesheetInfo timesheetInfo in mTimesheetDetails)
					{
						int index = timesheetUids.BinarySearch(timesheetInfo.TimesheetUID);

						if (index < 0)
						{
							timesheetUids.Insert(~index, timesheetInfo.TimesheetUID);
						}

						// Cannot store timesheet numbers as decimal accurately
						int referenceNumber = Timesheet.GetReferenceNumber(timesheetInfo.TimesheetNumber);
						// Matching on the integer reference number also catches details whose
						// timesheet has a different uid but the same number.
						index = referenceNumbers.BinarySearch(referenceNumber);

						if (index < 0)
						{
							referenceNumbers.Insert(~index, referenceNumber);
						}
					}

					// Consute the details and search for any that link to timesheet uids or timesheet
					// numbers that we are about to download.  These details need to be removed as they will
					// be handled in the download code.
					foreach (ProgressItemDetail detail in details)
					{
						// Existing details of any timesheet in this download are deleted, because
						// the download writes them again. Their progress items are recorded so
						// they get recalculated.
						if (timesheetUids.BinarySearch(detail.TimesheetUID) >= 0 ||
							referenceNumbers.BinarySearch(Timesheet.GetReferenceNumber(detail.TimesheetNumber)) >= 0)
						{
							// Add this detail uid for deletion
							int index = result.mDetailsToDeleteUids.BinarySearch(detail.UID);
							if (index < 0)
							{
								result.mDetailsToDeleteUids.Insert(~index, detail.UID);
							}

							// Since this detail links to a progress item then record the progress item uid so
							// we can recalculate and get rid of the progress item if necessary
							index = progressItemUids.BinarySearch(detail.ProgressItemUID);
							if (index < 0)
							{
								progressItemUids.Insert(~index, detail.ProgressItemUID);
							}
						}
					}

					// Need to group the details by progress item for creating/updating etc of the
					// underlying progress items.
					// Also need to record if this is a cost item or an account dependening on which mode
					// of tracking the job is running in.
					// These lists will be added to later if the progress items do not exist.
					Dictionary<ProgressItem, DownloadedTimesheetData> progressItems = new Dictionary<ProgressItem, DownloadedTimesheetData>();

					// We need to run through the details list and remove
					// all those that do not have matching cbs or bgt accounts
					// so that the handling algorithm later does not have to
					for (int index = 0; index < mTimesheetDetails.Count; index++)
					{
						DownloadedTimesheetInfo detailInfo = mTimesheetDetails[index];

						ITrackable trackable = null;

						// Since we only allow quantity against Activity, we do not have to check for any other types
						if (!detailInfo.IsTimesheetEmpty && detailInfo.PhaseCode != null)
						{
							List<string> missingCodes = null;
							bool addCodes = false;

							// Mixed mode tracking case
							if (detailInfo.IsCostItem)
							{
								if (isTrackingByAccount)
								{
									// Trying to load a cost item in by-account tracking mode => error
									result.mIsModeMismatch = true;
								}
								else
								{
									// Account by-operation tracking case
									if (isUsingPhaseCodes)
									{
										// With phase codes only the first cost item carrying the
										// code is used.
										trackable = CostItemFactory.GetFactory().GetBusinessObjects(mJob,
											"PhaseCode",
											detailInfo.PhaseCode).OfType<ITrackable>().FirstOrDefault();
									}
									else
									{
										trackable = CostItemFactory.GetFactory().GetCostItem(mJob, detailInfo.ItemUID);
									}

									missingCodes = result.mMissingCostItemCodes;
									addCodes = true;
								}
							}
							else
							{
								// Non cost account by-account tracking case
								if (isTrackingByAccount)
								{
									trackable = (ITrackable)AccountFactory.GetFactory().GetBusinessObject(mJob, "Code", detailInfo.PhaseCode);
									missingCodes = result.mMissingAccountCodes;
									addCodes = true;
								}
								else
								{
									// Trying to load a non-cost account in cost item operation tracking mode => error
									result.mIsModeMismatch = true;
								}
							}

							if (addCodes)
							{
								if (trackable != null)
								{
									// Look for the actual progress item but do not create it if it does not exist
									// If we cannot find it then delete this entry from the import as we cannot do anything with it
									ProgressItem progressItem = mFactory.GetProgressItem(mJob, trackable);

									if (progressItem != null)
									{
										// Link the timesheet detail to the phase code progress item so we can reuse it for
										// import processing
										detailInfo.ProgressItemUID = progressItem.UID;

										DownloadedTimesheetData pidInfos;

										// A stored null entry is treated the same as a missing
										// one.
										if (!progressItems.TryGetValue(progressItem, out pidInfos) || pidInfos == null)
										{
											pidInfos = new DownloadedTimesheetData();
											progressItems[progressItem] = pidInfos;
										}

										pidInfos.Add(detailInfo);
									}
									else
									{
										// The progress item is not created here, so a line whose
										// item does not exist yet is dropped from the import.
										trackable = null;
									}
								}
								else
								{
									// Account by account tracking that is missing an account (expected) or cost by operation that is
									// missing a cost item (suspect it is highly unlikely)
									int insertIndex = missingCodes.BinarySearch(detailInfo.PhaseCode.Trim());
									if (insertIndex < 0)
									{
										missingCodes.Insert(~insertIndex, detailInfo.PhaseCode.Trim());
									}
								}
							}
						}

						// This also removes lines that were flagged as a mode mismatch.
						if (trackable == null)
						{
							// Remove this detail from the list - do not bother to keep track of
							// the details as they are not needed later on
							mTimesheetDetails.RemoveAt(index--);
						}
					}

					foreach (DownloadedTimesheetInfo info in mTimesheetDetails)
					{
						// Currencies are checked only for the lines that survived the filtering
						// above.
						result.PopulateMissingCurrencies(mJob, info);
					}

					// On a mismatch nothing else is checked, and mProgressItemDetailInfos keeps
					// its empty default.
					if (result.mIsModeMismatch)
					{
						result.mIsValid = false;
					}
					else
					{
						bool isRecordedCostsOrProgress = false;

						// Discover which progress items have recorded costs to check for an error condition
						List<ProgressItem> progressItemList = progressItems.Keys.OfType<ProgressItem>().ToList();
						// Sorted with ProgressItem's own ordering so the BinarySearch below can
						// find keys.
						progressItemList.Sort();

						// Cache the progress items
						IOrderedEnumerable<ProgressItem> progressItemsSorted = mFactory.GetBusinessObjects(mJob).OfType<ProgressItem>().ToList()
							.OrderBy(progressItem => progressItem.HiddenSort);

						List<ProgressItem> costsRecordedList = new List<ProgressItem>();
						List<ProgressItem> progressRecordedList = new List<ProgressItem>();

						foreach (ProgressItem progressItem in progressItemsSorted)
						{
							bool hasCostsRecorded = progressItem.HasCostsRecorded;
							bool hasProgressRecorded = progressItem.HasProgressRecorded;
							bool canRecordCosts = progressItem.CanRecordCosts;
							bool canRecordProgress = progressItem.CanRecordProgress;

							ArrayList itemDetails = new ArrayList(progressItem.Details);

							// Do we need to check this progress item for recorded costs
							if (progressItemList.BinarySearch(progressItem) >= 0
								|| progressItemUids.BinarySearch(progressItem.UID) >= 0)
							{
								hasCostsRecorded = false;
								hasProgressRecorded = false;

								// Remove any details that we intend to delete
								for (int detailIndex = 0; detailIndex < itemDetails.Count; detailIndex++)
								{
									ProgressItemDetail detail = (ProgressItemDetail)itemDetails[detailIndex];

									// If this detail is going to be deleted then remove it from the list
									if (result.mDetailsToDeleteUids.BinarySearch(detail.UID) >= 0)
									{
										// The index is stepped back after RemoveAt so the next
										// detail is not skipped.
										itemDetails.RemoveAt(detailIndex--);
									}
									else
									{
										// Are we still looking for recorded information for costs or progress
										if (!hasCostsRecorded || !hasProgressRecorded)
										{
											// Check if this detail has costs or not
											if (!hasCostsRecorded && !BusinessObject.IsZero(detail.TotalCost))
											{
												// This progress item has costs recorded in it
												hasCostsRecorded = true;

												// Add this progress item to the list of progress items that already
												// have recorded costs
												costsRecordedList.Add(progressItem);
											}

											// Check if this detail has progress or not
											if (!hasProgressRecorded && !BusinessObject.IsZero(detail.QuantityCompletePeriod))
											{
												// This progress item has progress recorded in it
												hasProgressRecorded = true;

												// Add this progress item to the list of progress items that already
												// have recorded progress
												progressRecordedList.Add(progressItem);
											}
										}
									}
								}
							}
							else
							{
								// This progress item does not need checking so if it has recorded data then record it
								if (hasCostsRecorded)
								{
									costsRecordedList.Add(progressItem);
								}

								// Same for progress
								if (hasProgressRecorded)
								{
									progressRecordedList.Add(progressItem);
								}
							}

							// Save the has costs status
							mHasCostsByProgressItem[progressItem] = hasCostsRecorded;

							// Same for progress
							mHasProgressByProgressItem[progressItem] = hasProgressRecorded;

							// Save the can record costs status
							mCanHaveCostsByProgressItem[progressItem] = canRecordCosts;

							// Same for progress
							mCanHaveProgressByProgressItem[progressItem] = canRecordProgress;

							// Save the cleaned up details
							mDetailsByProgressItem[progressItem] = itemDetails;
						}

						// Cleanup operation for the list so it is already sorted so we can use these lists in a binary search below
						costsRecordedList.Sort();
						progressRecordedList.Sort();

						// Only do this expensive code if the job is tracking one or more items
						if (mJob.IsTrackingAllowedForAnyItem)
						{
							// Go through all progress items that do not allow data to be recorded in to to see
							// if they are the same code as any progress item which already has recorded data
							foreach (ProgressItem progressItem in progressItemsSorted)
							{
								if (!mCanHaveCostsByProgressItem[progressItem])
								{
									// If this progress items code matches a code that has
									// already ben recorded with costs then we need to allow it in just
									// this session
									mCanHaveCostsByProgressItem[progressItem] = !progressItem.IsAnySameLeg(costsRecordedList);
								}

								// Same as above for progress items
								if (!mCanHaveProgressByProgressItem[progressItem])
								{
									// If this progress item's leg matches a leg that has
									// already ben tracked with costs then we need to allow progress in just
									// this session
									mCanHaveProgressByProgressItem[progressItem] = !progressItem.IsAnySameLeg(progressRecordedList);
								}
							}
						}

						// Go through all progress items about to have costs imported
						// and see if any are above or below progress items with recorded costs
						// which are not in our offensive timesheets
						foreach (ProgressItem progressItem in progressItemList)
						{
							DownloadedTimesheetData detailInfoList = progressItems[progressItem];

							// Passing the offending list makes AreCostsRecorded add the numbers of
							// this item's timesheets that carry non-zero costs.
							if (!mCanHaveCostsByProgressItem[progressItem] &&
								AreCostsRecorded(progressItem, detailInfoList, result.mOffendingTimesheetNumbers))
							{
								// At least 1 of the progress items above/below this
								// progress item has recorded costs
								isRecordedCostsOrProgress = true;
							}

							// Do the same as above with regards to progress being recorded
							if (!mCanHaveProgressByProgressItem[progressItem] &&
								IsProgressRecorded(progressItem, detailInfoList, result.mOffendingTimesheetNumbers))
							{
								// At least 1 of the progress items above/below this
								// progress item has recorded progress
								isRecordedCostsOrProgress = true;
							}
						}

						// Now go through all progress items which have recorded data and see if
						// importing costs or progress against this progress item is going to put
						// costs or progress against a related progress item.

						// Do the above logic if none of the progress items with costs imported
						// into them already are above or below a progress item with recorded costs
						// (except the offending timesheets)
						if (!isRecordedCostsOrProgress)
						{
							// The items are compared in pairs, each pair once (inner index greater
							// than outer), so this costs about n squared over n over two checks.
							// The outer item is tested with a null list so its own timesheets are
							// not marked. Only the related inner item's timesheets are added to
							// the offending numbers.
							for (int progressItemIndex = 0; progressItemIndex < progressItemList.Count; progressItemIndex++)
							{
								// Get the detail info list again
								ProgressItem progressItem = progressItemList[progressItemIndex];
								DownloadedTimesheetData detailInfoList = progressItems[progressItem];

								bool areCostsRecorded = AreCostsRecorded(progressItem, detailInfoList, null);
								bool isProgressRecorded = IsProgressRecorded(progressItem, detailInfoList, null);

								// Do we have any progress recorded in this progress item?
								if (areCostsRecorded || isProgressRecorded)
								{
									// As long as this is not the last progress item in the list
									if (progressItemIndex + 1 < progressItemList.Count)
									{
										for (int progressItemIndexInner = progressItemIndex + 1; progressItemIndexInner < progressItemList.Count; progressItemIndexInner++)
										{
											ProgressItem progressItemInner = progressItemList[progressItemIndexInner];

											// See if this progress item is a related progress item above or below us
											// If not, then we ignore this progress item
											if (progressItemInner.IsAbove(progressItem) ||
												progressItemInner.IsBelow(progressItem))
											{
												DownloadedTimesheetData detailInfoListInner = progressItems[progressItemInner];

												if (areCostsRecorded && AreCostsRecorded(progressItemInner, detailInfoListInner, result.mOffendingTimesheetNumbers))
												{
													// At least 1 of the progress items above/below this
													// progress item has recorded costs
													isRecordedCostsOrProgress = true;
												}

												// Do the same as above for progress
												if (isProgressRecorded && IsProgressRecorded(progressItemInner, detailInfoListInner, result.mOffendingTimesheetNumbers))
												{
													// At least 1 of the progress items above/below this
													// progress item has recorded progress
													isRecordedCostsOrProgress = true;
												}
											}
										}
									}
								}
							}
						}

						// Now fix the DownloadedTimesheetInfo entries to eliminate any timesheet lines that are in
						// the offending timesheets or that are not linked to a progress item.
						for (int i = 0; i < mTimesheetDetails.Count; i++)
						{
							DownloadedTimesheetInfo timesheetInfo = mTimesheetDetails[i];

							// Lines with no linked progress item (Guid.Empty) are dropped. So are
							// lines from any offending timesheet. The offending list is kept
							// sorted by the inserts in the helpers.
							if (timesheetInfo.ProgressItemUID.Equals(Guid.Empty)
								|| result.mOffendingTimesheetNumbers.BinarySearch(timesheetInfo.TimesheetNumber) >= 0)
							{
								mTimesheetDetails.RemoveAt(i--);
							}
						}

						// Offending timesheets have already been cut from the details, but the
						// result is still invalid when any conflict was found.
						result.mIsValid = !isRecordedCostsOrProgress;
						result.mProgressItemDetailInfos = mTimesheetDetails;
					}
				}

				return result;
			}

			/// <summary>
			/// Returns true when progress is already stored for the item or any downloaded line has
			/// a non-zero quantity. The loop does not stop at the first hit, so every offending
			/// timesheet number is recorded. A null list means only test, record nothing.
			/// </summary>
			private bool IsProgressRecorded(ProgressItem progressItem, DownloadedTimesheetData detailInfoList, List<double> offendingTimesheetNumbers)
			{
				// Do the exact same as areCostsRecorded except for progress items with progress
				bool isProgressRecorded = mHasProgressByProgressItem[progressItem];

				// Check to see if any of the detail infos have non zero quantities
				if (!isProgressRecorded)
				{
					foreach (DownloadedTimesheetInfo info in detailInfoList)
					{
						if (!BusinessObject.IsZero(info.Quantity))
						{
							// We have recorded progress on a progress item above us or
							// below us that is not already in the imported costs
							// or that we have not already been informed is an offending timesheet
							if (offendingTimesheetNumbers != null)
							{
								int index = offendingTimesheetNumbers.BinarySearch(info.TimesheetNumber);

								if (index < 0)
								{
									offendingTimesheetNumbers.Insert(~index, info.TimesheetNumber);
								}
							}

							isProgressRecorded = true;
						}
					}
				}

				return isProgressRecorded;
			}

			/// <summary>
			/// Same rules as IsProgressRecorded, using TotalCost instead of Quantity.
			/// </summary>
			private bool AreCostsRecorded(ProgressItem progressItem, DownloadedTimesheetData detailInfoList, List<double> offendingTimesheetNumbers)
			{
				// Get the "recorded" status for the progress item so we don't need to keep searching at lower levels of the
				// progress item costs hierarchy
				bool isCostsRecorded = mHasCostsByProgressItem[progressItem];

				// Check to see if any of the detail infos are non zero costs
				if (!isCostsRecorded)
				{
					foreach (DownloadedTimesheetInfo info in detailInfoList)
					{
						if (!BusinessObject.IsZero(info.TotalCost))
						{
							// We have recorded costs on a progress item above us or
							// below us that is not already in the imported costs
							// or that we have not already been informed is an offending timesheet
							if (offendingTimesheetNumbers != null)
							{
								int index = offendingTimesheetNumbers.BinarySearch(info.TimesheetNumber);

								if (index < 0)
								{
									offendingTimesheetNumbers.Insert(~index, info.TimesheetNumber);
								}
							}

							isCostsRecorded = true;
						}
					}
				}

				return isCostsRecorded;
			}

			#region IDisposable implementation

			/// <summary>
			/// Only drops references. The validator cannot be used again after this.
			/// </summary>
			public void Dispose()
			{
				mJob = null;
				mTimesheetDetails = null;
				mHasCostsByProgressItem = null;
				mHasProgressByProgressItem = null;
				mCanHaveCostsByProgressItem = null;
				mCanHaveProgressByProgressItem = null;
				mDetailsByProgressItem = null;
			}

			#endregion
		}

		[Serializable]
		private class VerificationResult
		{
			public bool mIsValid;
			public bool mIsModeMismatch;
			public int mOrphanDetailsCount;
			public List<Guid> mDetailsToDeleteUids;
			public List<string> mMissingAccountCodes;
			public List<string> mMissingCostItemCodes;
			public List<double> mOffendingTimesheetNumbers;
			public List<CurrencyInfo> mMissingCurrencies;
			public DownloadedTimesheetData mProgressItemDetailInfos;

			/// <summary>
			/// A new result counts as valid until Validate finds a problem.
			/// </summary>
			public VerificationResult()
			{
				mIsValid = true;
				mIsModeMismatch = false;

				mOrphanDetailsCount = 0;
				mDetailsToDeleteUids = new List<Guid>();
				mMissingAccountCodes = new List<string>();
				mMissingCostItemCodes = new List<string>();
				mOffendingTimesheetNumbers = new List<double>();
				mMissingCurrencies = new List<CurrencyInfo>();
				mProgressItemDetailInfos = new DownloadedTimesheetData();
			}

			#region Public methods

			public void PopulateMissingCurrencies(Job job, DownloadedTimesheetInfo info)
			{
				if (info != null)
				{
					List<string> currencyNames = null;

					AddMisingCurrency(job, info.Currency, ref currencyNames);

					foreach (ExpenseInfo expenseInfo in info.Expenses)
					{
						AddMisingCurrency(job, expenseInfo.Currency, ref currencyNames);
					}
				}
			}

			private void AddMisingCurrency(Job job, ICurrency currency, ref List<string> currencyNames)
			{
				if (DownloadedTimesheetInfo.RecreateJobCurrency(job, currency, false) == null)
				{
					if (currencyNames == null)
					{
						currencyNames = new List<string>();
					}

					int index = currencyNames.BinarySearch(currency.Name);
					if (index < 0)
					{
						currencyNames.Insert(~index, currency.Name);
						mMissingCurrencies.Insert(~index, new CurrencyInfo(currency));
					}
				}
			}

			/// <summary>
			/// Returns null when there is nothing to report. Sections are separated by a blank line
			/// and the listed codes are indented by a tab.
			/// </summary>
			public string GetErrorMessage(Job job)
			{
				List<string> retValue = new List<string>();
				bool isTrackingByAccount = job.IsTrackingByAccount;
				bool isUsingPhaseCodes = job.IsUsingPhaseCodes;

				if (mOrphanDetailsCount > 0)
				{
					retValue.Add(UIContent.TimesheetDownloadOrphanDetailsFound);
				}

				if (mIsModeMismatch)
				{
					retValue.Add(string.Format(UIContent.TimesheetDownloadJobTrackingMethodMismatch,
						isTrackingByAccount ? UIContent.ProgressItemFactoryByAccounts : UIContent.ProgressItemFactoryByCostItems,
						isTrackingByAccount ? UIContent.ProgressItemFactoryCostItems : UIContent.ProgressItemFactoryAccounts));
				}

				if (mMissingCostItemCodes.Count > 0)
				{
					string temp = string.Format(UIContent.ProgressItemFactoryMissingCostItems,
						isUsingPhaseCodes ? UIContent.ProgressItemFactoryPhaseCodes : UIContent.ProgressItemFactoryCbsCodes);
					
					retValue.Add(string.Format("{0}\n\t{1}", temp, string.Join(", ", mMissingCostItemCodes.ToArray())));
				}

				if (mMissingAccountCodes.Count > 0)
				{
					retValue.Add(string.Format("{0}\n\t{1}", UIContent.ProgressItemFactoryMissingAccounts, string.Join(", ", mMissingAccountCodes.ToArray())));
				}

				if (retValue.Count > 0)
				{
					return string.Join("\n\n", retValue.ToArray());
				}

				return null;
			}

			#endregion
		}

		/// <summary>
		/// Encapsulation of forecast information for progress items.
		/// </summary>
		private class ForecastValuesHolder : IEnumerable<KeyValuePair<ProgressItem, ForecastValues>>
		{
			private List<ProgressItem> mProgressItemsAsc = null;
			private List<ProgressItem> mProgressItemsDesc = null;
			private Dictionary<ProgressItem, ForecastValues> mForecastValuesByProgressItem = null;

			public ForecastValuesHolder() :
				this(null)
			{
			}

			/// <summary>
			/// ToDictionary throws if the same progress item appears twice. Every item starts with
			/// null values until Add is called.
			/// </summary>
			public ForecastValuesHolder(IEnumerable<ProgressItem> progressItems)
			{
				if (progressItems != null)
				{
					mForecastValuesByProgressItem = progressItems.ToDictionary(pi => pi, pi => default(ForecastValues));
				}
				else
				{
					mForecastValuesByProgressItem = new Dictionary<ProgressItem, ForecastValues>();
				}
			}

			#region Public methods

			/// <summary>
			/// A null item or null values are ignored, but the cached sort lists are still cleared.
			/// </summary>
			public void Add(ProgressItem progressItem, ForecastValues values)
			{
				if (progressItem != null && values != null)
				{
					mForecastValuesByProgressItem[progressItem] = values;
				}

				mProgressItemsAsc = mProgressItemsDesc = null;
			}

			/// <summary>
			/// Returns the progress items held, excluding those scheduled for deletion,
			/// sorted in ascending or descending order.
			/// </summary>
			public IEnumerable<ProgressItem> GetProgressItems(bool descending)
			{
				// The sorted lists are cached until Add or Merge changes the keys. When the
				// opposite order is cached it is copied and reversed rather than sorted again.
				// Callers receive the cached list itself.
				if (descending)
				{
					if (mProgressItemsDesc == null)
					{
						if (mProgressItemsAsc == null)
						{
							mProgressItemsDesc = new List<ProgressItem>(
								from progressItem in mForecastValuesByProgressItem.Keys
								where !progressItem.IsDeleted && !progressItem.IsDeleting
								orderby progressItem descending
                                select progressItem);
						}
						else
						{
							mProgressItemsDesc = new List<ProgressItem>(mProgressItemsAsc);
							mProgressItemsDesc.Reverse();
						}
					}

					return mProgressItemsDesc;
				}
				else
				{
					if (mProgressItemsAsc == null)
					{
						if (mProgressItemsDesc == null)
						{
							mProgressItemsAsc = new List<ProgressItem>(
								from progressItem in mForecastValuesByProgressItem.Keys
								where !progressItem.IsDeleted && !progressItem.IsDeleting
								orderby progressItem
                                select progressItem);
						}
						else
						{
							mProgressItemsAsc = new List<ProgressItem>(mProgressItemsDesc);
							mProgressItemsAsc.Reverse();
						}
					}

					return mProgressItemsAsc;
				}
			}

			/// <summary>
			/// Returns the progress items of the given type held, excluding those scheduled
			/// for deletion, sorted in ascending or descending order.
			/// </summary>
			public IEnumerable<T> GetProgressItems<T>(bool descending)
				where T : ProgressItem
			{
				// Not cached, so the query is filtered and sorted again on each enumeration.
				if (descending)
				{
					return from progressItem in mForecastValuesByProgressItem.Keys.OfType<T>()
						   where !progressItem.IsDeleted && !progressItem.IsDeleting
						   orderby progressItem descending
						   select progressItem;
				}

				return from progressItem in mForecastValuesByProgressItem.Keys.OfType<T>()
					   where !progressItem.IsDeleted && !progressItem.IsDeleting
					   orderby progressItem ascending
					   select progressItem;
			}

			public ForecastValues GetForecastValues(ProgressItem progressItem)
			{
				ForecastValues retValue = null;

				if (progressItem != null)
				{
					// Returns null both for an unknown item and for an item still holding its null
					// placeholder.
					mForecastValuesByProgressItem.TryGetValue(progressItem, out retValue);
				}

				return retValue;
			}

			/// <summary>
			/// Entries already present win. Only keys missing from this holder are copied across,
			/// and the same holder is returned for chaining.
			/// </summary>
			public ForecastValuesHolder Merge(ForecastValuesHolder other)
			{
				if (other != null)
				{
					foreach (KeyValuePair<ProgressItem, ForecastValues> kvp in other)
					{
						if (!mForecastValuesByProgressItem.ContainsKey(kvp.Key))
						{
							mForecastValuesByProgressItem[kvp.Key] = kvp.Value;
							mProgressItemsAsc = mProgressItemsDesc = null; // Reset lists
						}
					}
				}

				return this;
			}

			#endregion

			#region IEnumerable<KeyValuePair<ProgressItem,ForecastValues>> Members

			public IEnumerator<KeyValuePair<ProgressItem, ForecastValues>> GetEnumerator()
			{
				foreach (KeyValuePair<ProgressItem, ForecastValues> kvp in mForecastValuesByProgressItem)
				{
					yield return kvp;
				}
			}

			#endregion

			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			#endregion
		}

		private class ForecastValues
		{
			public double PercentComplete { get; set; }
		}

		#region Inner commands class overrides

		protected class GetCommand : GetBusinessObjectCommand
		{
			/// <summary>
			/// Gets a progress item for the given cost item or account.
			/// </summary>
			/// <param name="trackable">The cost item or account the progress item tracks.</param>
			public GetCommand(ITrackable trackable)
				: base()
			{
				// A cost item is looked up by its own uid together with its default account. An
				// account is looked up with Guid.Empty as the cost item. Any other trackable sets
				// no column values.
				if (trackable is CostItem)
				{
					mColumnValues["CostItemUID"] = ((CostItem)trackable).UID;
					mColumnValues["AccountUID"] = ((CostItem)trackable).DefaultAccountUID;
				}
				else if (trackable is Account)
				{
					mColumnValues["CostItemUID"] = Guid.Empty;
					mColumnValues["AccountUID"] = ((Account)trackable).UID;
				}
			}
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			private Job mJob;
			private ITrackable mTrackable;

			/// <summary>
			/// Creates a progress item for the given cost item or account.
			/// </summary>
			/// <param name="job">A valid, initialised job object.</param>
			/// <param name="trackable">The cost item or account the progress item tracks.</param>
			public CreateCommand(Job job, ITrackable trackable) :
				base()
			{
				mJob = job;
				mTrackable = trackable;
			}

			/// <summary>
			/// Creates a new progress item for the cost item or account.
			/// </summary>
			/// <returns>The new business object</returns>
			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				// The factory must be a ProgressItemFactory, otherwise the cast throws.
				if (mTrackable is CostItem)
				{
					// Create a new progress item using the corresponding cost item as the parent
					return new CostItemProgressItem(mJob, (CostItem)mTrackable, (ProgressItemFactory)factory);
				}

				if (mTrackable is Account)
				{
					// Create a new progress item using the corresponding account as the parent
					return new AccountProgressItem(mJob, (Account)mTrackable, (ProgressItemFactory)factory);
				}

				// Any trackable that is neither a cost item nor an account yields no object.
				return null;
			}

			/// <summary>
			/// Returns true, this object needs to reset the timestamp on
			/// the new object regardless of whether we have handed it back
			/// a locked object.
			/// </summary>
			public override bool IsAlwaysCreateNew
			{
				get
				{
					return true;
				}
			}
		}
		#endregion
	}
}
