/*
 * Decides which grid columns count as forecast columns, works out whether progress items and their
 * relatives may record costs and progress, recalculates forecasts and displayed costs, and
 * switches job tracking on and off. Privilege flags are set per item first, then pushed down the
 * tree from the root and up the tree from every item. Recalculation requests are queued per job in
 * lists kept in mUidComparer order. Activation registers change handlers on several other
 * factories; deactivation detaches them and deletes every progress item of the job. Per-job sets
 * and the static IsHandlingJobReady flag hold state between these calls and are cleared on job
 * close.
 */
namespace TalvoNix.JobProgressServices
{
	using System ;
	using System.Collections ;
	using System.Collections.Generic;
	using System.Linq;

	using TalvoNix.CostItemServices;
	using TalvoNix.DataFoundationServices;
	using TalvoNix.JobServices ;
	using TalvoNix.PayItemServices;
	using TalvoNix.QuoteServices;
	using TalvoNix.ResourceServices;
	using TalvoNix.SecurityServices ;
	using TalvoNix.UserInterface ;
	using TalvoNix.TimesheetServices;
	
	public partial class ProgressItemFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
	{		
		/// <summary>
		/// The lookup set is built on the first call and reused afterwards; a null column name
		/// always answers false.
		/// </summary>
		public bool IsForecastColumn(string columnName)
		{
			if(mForecastColumns == null)
			{
				mForecastColumns = new LinkedHashSet<string>
				{
					"ManHoursForecast",
					"ManHoursForecastVariance",
					"ManHoursForecastVariancePercent",
					"CurrentBudgetManHoursForecastVariance",
					"CurrentBudgetManHoursForecastVariancePercent",
					"EquipHoursForecast",
					"EquipHoursForecastVariance",
					"EquipHoursForecastVariancePercent",
					"TotalCostForecast",
					"TotalCostForecastVariance",
					"TotalCostForecastVariancePercent",
					"CurrentBudgetTotalCostForecastVariance",
					"CurrentBudgetTotalCostForecastVariancePercent",
					"UnitCostForecast",
					"UnitCostForecastVariance",
					"UnitCostForecastVariancePercent",
					"CurrentBudgetUnitCostForecastVariance",
					"CurrentBudgetUnitCostForecastVariancePercent",
					"TotalCostEstimateToComplete",
					"UnitCostEstimateToComplete",
				};

				// Adds ten indexed names, suffixes @0 through @9, so only category indexes 0 to 9
				// are recognised.
				for(int i = 0; i < 10; i++)
					mForecastColumns.Add("_TopLevelCategoryTotalCostForecast@" + i);
			}
			return columnName != null && mForecastColumns.Contains(columnName);
		}

		/// <summary>
		/// Cost-item progress items are handled before account progress items, each type in a
		/// separate pass with its own hierarchy walks.
		/// </summary>
		private void UpdatePrivileges(Job job)
		{
			UpdatePrivileges<CostItemProgressItem>(job);
			UpdatePrivileges<AccountProgressItem>(job);
		}

		/// <summary>
		/// Sets CanRecordCosts, CanRecordProgress and IsDelta on every item of type T, then derives
		/// the parent and children flags from them. progressItems is a deferred LINQ query, so each
		/// loop below enumerates GetBusinessObjects again.
		/// </summary>
		private void UpdatePrivileges<T>(Job job) where T : ProgressItem
		{
			var progressItems = GetBusinessObjects(job).OfType<T>();

			if(job.IsTrackingAllowedForAnyItem)
			{
				// Materialised once so the per-item IsAnySameLeg checks below do not re-query;
				// expenses count as costs here.
				var itemsHavingCosts = GetBusinessObjects(job).OfType<T>().Where(progressItem => progressItem.HasCostsRecorded || progressItem.HasExpenses).ToList();
				var itemsHavingProgress = GetBusinessObjects(job, "HasProgressRecorded", true).OfType<T>().ToList();
				
				foreach(var progressItem in progressItems)
				{
					// An item may record only when IsAnySameLeg finds no match among the items
					// that already hold costs or progress.
					progressItem.CanRecordCosts = !progressItem.IsAnySameLeg(itemsHavingCosts.Cast<ProgressItem>());
					progressItem.CanRecordProgress = !progressItem.IsAnySameLeg(itemsHavingProgress.Cast<ProgressItem>());
					// IsDelta marks an item that holds data it can no longer record; for example
					// HasCostsRecorded true with CanRecordCosts false gives true, whatever the
					// progress values are.
					progressItem.IsDelta = !progressItem.CanRecordCosts && (progressItem.HasCostsRecorded || progressItem.HasExpenses) ||
						progressItem.HasProgressRecorded && !progressItem.CanRecordProgress;
				}
			}
			else
			{
				// Without item-level tracking each item decides its own rights through
				// GetCanRecordCosts and GetCanRecordProgress.
				foreach(var progressItem in progressItems)
				{
					progressItem.CanRecordCosts = progressItem.GetCanRecordCosts();
					progressItem.CanRecordProgress = progressItem.GetCanRecordProgress();
					progressItem.IsDelta = !progressItem.CanRecordCosts && (progressItem.HasCostsRecorded || progressItem.HasExpenses) ||
						progressItem.HasProgressRecorded && !progressItem.CanRecordProgress;
				}
			}

			// Only the first item with no parent starts the downward pass, with both inherited
			// flags false.
			var parentItem = progressItems.FirstOrDefault(pi => pi.Parent == null);
			if(parentItem != null)
				UpdateCanParentRecordXXX(job, parentItem, false, false);
			var processedCosts = new HashSet<ProgressItem>();
			var processedProgress = new HashSet<ProgressItem>();
			// The upward walks share the two processed sets, so an ancestor already reached on
			// both axes stops later walks early.
			foreach(var progressItem in progressItems.OrderByDescending(pi => pi.HiddenSort))
				UpdateCanChildrenRecordXXX(progressItem, false, false, processedCosts, processedProgress);
		}

		/// <summary>
		/// Stores the inherited flags on the item and then passes them to its children. Once the
		/// item or any ancestor can record, true sticks for the whole subtree. Example: root false,
		/// child A with CanRecordCosts true: A gets CanParentRecordCosts false, A's children and
		/// grandchildren get true.
		/// </summary>
		private void UpdateCanParentRecordXXX(Job job, ProgressItem progressItem, bool canParentRecordCosts, bool canParentRecordProgress)
		{
			progressItem.CanParentRecordCosts = canParentRecordCosts;
			progressItem.CanParentRecordProgress = canParentRecordProgress;

			if(!canParentRecordCosts)
				canParentRecordCosts = progressItem.CanRecordCosts;

			if(!canParentRecordProgress)
				canParentRecordProgress = progressItem.CanRecordProgress;

			// Children are found by querying ParentUID, so recursion depth equals tree depth.
			foreach(var pi in GetBusinessObjects(job, "ParentUID", progressItem.UID).OfType<ProgressItem>())
				UpdateCanParentRecordXXX(job, pi, canParentRecordCosts, canParentRecordProgress);
		}

		/// <summary>
		/// Walks upward from an item to tell ancestors that some descendant can record. A true
		/// argument means a descendant below can record. An ancestor is added to a processed set
		/// the first time it receives true on that axis; it returns at once only when it is in both
		/// sets.
		/// </summary>
		private void UpdateCanChildrenRecordXXX(ProgressItem progressItem, bool canChildrenRecordCosts, bool canChildrenRecordProgress, HashSet<ProgressItem> processedCosts,
			HashSet<ProgressItem> processedProgress)
		{
			if(processedCosts.Contains(progressItem) && processedProgress.Contains(progressItem))
				return;

			var childrenCanRecord = false; //meant at least one child can record
			// Left null so the child-count query runs at most once, shared by the cost and
			// progress branches.
			bool? hasChildren = null;
			var costsChanged = false;

			// When a descendant can record, the item's CanChildrenRecordCosts becomes true. When
			// the item itself can record, true goes to the parent but the item's own flag is not
			// set by this call.
			if(canChildrenRecordCosts)
			{
				// Add returns false for an ancestor already reached, so childrenCanRecord stays
				// false on this axis and the walk does not repeat above it.
				if(processedCosts.Add(progressItem))
				{
					costsChanged = true;
					childrenCanRecord = true;
				}
			}
			else if(progressItem.CanRecordCosts)
			{
				canChildrenRecordCosts = true;
				childrenCanRecord = true;
			}
			else if(progressItem.JobAttachedTo.IsTrackingAllowedBasedOnItemSettings && !progressItem.CanParentRecordCosts)
			{
				if(!hasChildren.HasValue)
					hasChildren = GetBusinessObjectsCount(progressItem.JobAttachedTo, "ParentUID", progressItem.UID) > 0;
				if(!hasChildren.Value)
				{
					costsChanged = true;
					canChildrenRecordCosts = true;
					childrenCanRecord = true;
				}
			}

			var progressChanged = false;
			if(canChildrenRecordProgress)
			{
				if(processedProgress.Add(progressItem))
				{
					progressChanged = true;
					childrenCanRecord = true;
				}
			}
			else if(progressItem.CanRecordProgress)
			{
				canChildrenRecordProgress = true;
				childrenCanRecord = true;
			}
			else if(progressItem.JobAttachedTo.IsTrackingAllowedBasedOnItemSettings && !progressItem.CanParentRecordProgress)
			{
				if(!hasChildren.HasValue)
					hasChildren = GetBusinessObjectsCount(progressItem.JobAttachedTo, "ParentUID", progressItem.UID) > 0;
				if(!hasChildren.Value)
				{
					progressChanged = true;
					canChildrenRecordProgress = true;
					childrenCanRecord = true;
				}
			}

			// Also keeps a true set by an earlier walk through this item.
			progressItem.CanChildrenRecordCosts = costsChanged || processedCosts.Contains(progressItem);
			progressItem.CanChildrenRecordProgress = progressChanged || processedProgress.Contains(progressItem);

			// Continues only when something new was found on either axis and the parent is a
			// ProgressItem. Example: leaf L can record costs; its parent P is added to
			// processedCosts, gets CanChildrenRecordCosts true, and the walk climbs to P's parent.
			// A second leaf under P then finds P already in the set.
			if(childrenCanRecord && progressItem.Parent is ProgressItem)
				UpdateCanChildrenRecordXXX((ProgressItem)progressItem.Parent, canChildrenRecordCosts, canChildrenRecordProgress, processedCosts, processedProgress);
		}

		/// <summary>
		/// Works in three passes: settle each item's forecast method, update active flags, then
		/// recalculate forecasts with those settled values.
		/// </summary>
		private void RecalculateForecast(ForecastValuesHolder forecastValuesHolder)
		{
			foreach(var progressItem in forecastValuesHolder.GetProgressItems(true))
			{
				var uid = Guid.Empty;
				// Guid.Empty means the user picked no method; a user pick is copied into
				// ForecastMethodUID only when it differs from the current value.
				if(!uid.Equals(progressItem.ForecastMethodByUserUID))
				{
					if(!progressItem.ForecastMethodUID.Equals(progressItem.ForecastMethodByUserUID))
							progressItem.SetColumnValueDirect("ForecastMethodUID", progressItem.ForecastMethodByUserUID);
				}

				uid = Guid.Empty;
				// With no user pick, or any message from ValidateForecastMethod, the valid default
				// method replaces the value. A user pick that fails validation is therefore
				// overridden.
				if(uid.Equals(progressItem.ForecastMethodByUserUID) || !String.IsNullOrEmpty(progressItem.ValidateForecastMethod()))
					progressItem.SetColumnValueDirect("ForecastMethodUID", progressItem.GetValidDefaultForecastMethod().UID);
			}

			// Starts null and is passed by ref, so one set can be shared by every call in the
			// loop.
			HashSet<Guid> processedUIDs = null;
			foreach(var progressItem in forecastValuesHolder.GetProgressItems(false))
				UpdateIsForecastActive(progressItem, null, ref processedUIDs);

			// Forecasts are recalculated only after every method and active flag has been settled
			// above. The production columns then show the driver's new forecast rate.
			foreach(var progressItem in forecastValuesHolder.GetProgressItems(true))
			{
				progressItem.RecalculateForecast();
				progressItem.UpdateProductionColumnValues();
				progressItem.OnBusinessObjectUpdated("TotalCostForecast", progressItem.TotalCostForecast);

				if(progressItem.HasPlugForecast)
					progressItem.PlugForecast.OnBusinessObjectUpdated("WbsCode", progressItem.PlugForecast.WbsCode);
			}
		}

		/// <summary>
		/// Percent complete comes from the item's own QuantityCompletePercent when progress is
		/// recorded. Otherwise it comes from the holder's stored value, or 0 when the holder has no
		/// entry for the item.
		/// </summary>
		private void RecalculateDisplayedTotalCosts(ForecastValuesHolder forecastValuesHolder)
		{
			foreach(var progressItem in forecastValuesHolder.GetProgressItems(true))
			{
				ForecastValues forecastValues = forecastValuesHolder.GetForecastValues(progressItem);

				var percentComplete = progressItem.HasProgressRecorded ? progressItem.QuantityCompletePercent :
					(forecastValues != null ? forecastValues.PercentComplete : 0);

				progressItem.RecalculateDisplayedTotalCosts(percentComplete);
				
				// The TotalCostActual update event is not raised while HandleJobReady is running.
				if(!IsHandlingJobReady)
					progressItem.OnBusinessObjectUpdated("TotalCostActual", progressItem.TotalCostActual, progressItem.TotalCostActual, true);
			}
		}

		/// <summary>
		/// Registers an item in the holder with a target percent complete, then spreads to related
		/// items. Recursion happens only when the entry is new or its percent differs by exact
		/// double comparison, which stops repeated additions. Example: item X at 40 gives each
		/// descendant 40; each ancestor gets its own QuantityCompletePercent.
		/// </summary>
		private void AddToItemsList(ProgressItem progressItem, ForecastValuesHolder forecastValuesHolder, double percentComplete, bool addChildren, bool addParents, bool addAccount)
		{
			var forecastValues = forecastValuesHolder.GetForecastValues(progressItem);

			if(forecastValues == null || forecastValues.PercentComplete != percentComplete)
			{
				if(forecastValues == null)
				{
					forecastValues = new ForecastValues();
					forecastValuesHolder.Add(progressItem, forecastValues);
				}

				forecastValues.PercentComplete = percentComplete;

				// Only cost-item progress items with an Account pull in their account progress
				// item, which uses its own percent and does not spread further.
				if(addAccount && progressItem is CostItemProgressItem && progressItem.Account != null)
				{
					var accountProgressItem = GetProgressItem(progressItem.JobAttachedTo, progressItem.Account);
					if(accountProgressItem != null)
						AddToItemsList(accountProgressItem, forecastValuesHolder, accountProgressItem.QuantityCompletePercent, false, false, false);
				}

				if(addChildren)
				{
					// Children are called with addChildren true and nothing else, so the whole
					// subtree gets the same percent.
					foreach(ProgressItem childProgressItem in progressItem.ChildProgressItems)
						AddToItemsList(childProgressItem, forecastValuesHolder, percentComplete, true, false, false);
				}

				if(addParents)
				{
					// Walks every ancestor until a parent that is not a ProgressItem; ancestors do
					// not spread further themselves.
					for(var parentProgressItem = progressItem.Parent as ProgressItem; parentProgressItem != null; parentProgressItem = parentProgressItem.Parent as ProgressItem)
						AddToItemsList(parentProgressItem, forecastValuesHolder, parentProgressItem.QuantityCompletePercent, false, false, false);
				}
			}
		}

		public override bool HasDisplayLevels
		{
			get { return true; }
		}

		/// <summary>
		/// Handlers are detached and per-job flags dropped before the base close, so no state for
		/// this job survives the close.
		/// </summary>
		public override void HandleJobClosing(Job job)
		{
			DetachEventHandlers(job);

			mIsDeactivatingJobTracking.Remove(job);
			mIsConvertingCurrencyDependentColumnValues.Remove(job);
			mDateFilterSettingsByJob.Remove(job);

			base.HandleJobClosing(job);
		}

		/// <summary>
		/// During an upgrade, library jobs get tracking off and other jobs that already have
		/// progress items get it on. The date filter is loaded in every case.
		/// </summary>
		public override void PostJobLoaded(Job job)
		{
			base.PostJobLoaded(job);

			if(BusinessObjectManager.Instance.IsJobUpgrading(job.Code))
			{
				if(job.IsLibraryJob)
					job.IsJobTrackingActive = false;
				else if(!job.IsJobTrackingActive && GetBusinessObjectsCount(job) > 0)
					job.IsJobTrackingActive = true;
			}

			LoadDateFilter(job);
		}

		/// <summary>
		/// Static, so it covers every job and is true only inside HandleJobReady.
		/// </summary>
		internal static bool IsHandlingJobReady { get; private set; }
		
		/// <summary>
		/// Runs the activation steps again with the job's current active flag, so a tracked job
		/// gets its synchronisation and handlers when it becomes ready. The finally resets the flag
		/// even when activation throws.
		/// </summary>
		public override void HandleJobReady(Job job)
		{
			try
			{
				IsHandlingJobReady = true;

				ActivateJobTrackingPrivate(job, job.IsJobTrackingActive);

				base.HandleJobReady(job);
			}
			finally
			{
				IsHandlingJobReady = false;
			}
		}

		/// <summary>
		/// Insert decisions and inserts for progress items are handed to the detail factory.
		/// </summary>
		public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			return ProgressItemDetailFactory.GetFactory().GetAllowedInsertAction(job, source, dest);
		}

		protected override bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			return ProgressItemDetailFactory.GetFactory().PreInsertProgressItemDetails(job, parentObjects, objects, action, userResponses);
		}

		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			return ProgressItemDetailFactory.GetFactory().InsertProgressItemDetails(job, parentObjects, objects, action, userResponses);
		}

		internal bool IsConvertingCurrencyDependentColumnValues(Job job)
		{
			return mIsConvertingCurrencyDependentColumnValues.Contains(job);
		}
		
		private void IsConvertingCurrencyDependentColumnValues(Job job, bool converting)
		{
			if(converting)
				mIsConvertingCurrencyDependentColumnValues.Add(job);
			else
				mIsConvertingCurrencyDependentColumnValues.Remove(job);
		}

		/// <summary>
		/// Runs inside one batch over the four progress factories and keeps the job flagged as
		/// converting while the base conversion runs. The flag is cleared in the finally, even on
		/// exception.
		/// </summary>
		protected override void ConvertCurrencyDependentColumnValues(Job job, IEnumerable<BusinessObject> businessObjects, double factor)
		{
			using(new BatchHelper(job, this, ProgressItemPlugForecastFactory.GetFactory(), ProgressItemDetailFactory.GetFactory(), ProgressItemDetailExpenseFactory.GetFactory()))
			{
				IsConvertingCurrencyDependentColumnValues(job, true);

				try
				{
					base.ConvertCurrencyDependentColumnValues(job, businessObjects, factor);

					var progressItems = businessObjects.OfType<ProgressItem>();

					//mark all details' costs as dirty - so the costs get recalculated in the RequestRecalculation

					foreach(var detail in progressItems.SelectMany(progressItem => progressItem.Details.OfType<ProgressItemDetail>()))
						detail.mIsCostDirty = true;

					// The cost-dirty details are recalculated when this queued request is
					// processed.
					RequestRecalculation(job, progressItems);
				}
				finally
				{
					IsConvertingCurrencyDependentColumnValues(job, false);
				}
			}
		}

		/// <summary>
		/// Queues cost-item items with their ancestors and the account items they refer to.
		/// Ancestors are taken out first, then every remaining item's parents are gathered and put
		/// back, without duplicates, ahead of the remaining items. Cost items are queued in
		/// descending HiddenSort order, account items afterwards by UID.
		/// </summary>
		protected internal void RequestRecalculation(Job job, IEnumerable<ProgressItem> progressItems)
		{
			IEnumerable<AccountProgressItem> accountPIs = null;
			IEnumerable<CostItemProgressItem> childPIs = progressItems.OfType<CostItemProgressItem>();
			if(childPIs.Any())
			{
				var nonParentCPIs = RemoveParentItems(childPIs); //remove ancestors from the list as they are included in the next call to ensure calculation order

				List<CostItemProgressItem> parentCPIs = null;
				foreach(CostItemProgressItem pi in nonParentCPIs)
					pi.GetParents(ref parentCPIs);

				if(parentCPIs != null) //add parents not already in the list
					childPIs = parentCPIs.Distinct<CostItemProgressItem>().Concat(nonParentCPIs);
			
				// For each distinct non-empty AccountUID, the first matching account progress item
				// is added; missing ones are dropped. An account item already in the input may
				// appear twice, but the per-item queue ignores duplicates.
				accountPIs = progressItems.OfType<AccountProgressItem>()
					.Concat(childPIs.Select(pi => pi.AccountUID).Where(uid => uid != Guid.Empty).Distinct().Select(uid => GetBusinessObjects(job, "AccountUID", uid).OfType<AccountProgressItem>().FirstOrDefault()).Where(api => api != null));
			}
			else
				accountPIs = progressItems.OfType<AccountProgressItem>();

			foreach(var progressItem in childPIs.OrderByDescending(pi => pi.HiddenSort))
				RequestRecalculation(progressItem);

			foreach(var progressItem in accountPIs.OrderBy(pi => pi.UID))
				RequestRecalculation(progressItem);
		}

		/// <summary>
		/// Sorts by HiddenSort and drops any item for which IsAbove holds against the next one,
		/// stepping back to recheck. Example: [A, A1, A1a, B] with A above A1 and A1 above A1a
		/// leaves [A1a, B]. Account items and empty or null input come back unchanged.
		/// </summary>
		private IEnumerable<T> RemoveParentItems<T>(IEnumerable<T> progressItems) where T : ProgressItem
		{
			if(progressItems == null || typeof(T) == typeof(AccountProgressItem) || !progressItems.Any())
				return progressItems;

			var results = progressItems.OrderBy(pi => pi.HiddenSort).ToList();
			for(int i = 0; i < results.Count - 1; i++)
			{
				if(results[i].IsAbove(results[i + 1]))
					results.RemoveAt(i--);
			}
			
			return results;
		}

		
		/// <summary>
		/// The per-job list is created on demand. A negative BinarySearch result is the complement
		/// of the insertion point, so inserting there keeps the list sorted. A non-negative result
		/// means the item is already queued and nothing is added. Null is ignored.
		/// </summary>
		protected internal void RequestRecalculation(ProgressItem progressItem)
		{
			if(progressItem != null)
			{
				ArrayList list;
				if(!mProgressItemsToRecalculate.TryGetValue(progressItem.JobAttachedTo, out list) || list == null)
				{
					list = new ArrayList();
					mProgressItemsToRecalculate[progressItem.JobAttachedTo] = list;
				}

				int insertIndex = list.BinarySearch(progressItem, mUidComparer);
				if(insertIndex < 0)
					list.Insert(~insertIndex, progressItem);
			}
		}

		/// <summary>
		/// Same queueing as for progress items, but deleted or deleting history items are skipped
		/// and the item's own factory comparer orders the list.
		/// </summary>
		protected internal void RequestForecastHistory(ForecastHistoryItem forecastHistoryItem)
		{
			if(forecastHistoryItem != null && !forecastHistoryItem.IsDeleted && !forecastHistoryItem.IsDeleting)
			{
				ArrayList list;
				if(!mForecastHistoryItems.TryGetValue(forecastHistoryItem.JobAttachedTo, out list) || list == null)
				{
					list = new ArrayList();
					mForecastHistoryItems[forecastHistoryItem.JobAttachedTo] = list;
				}

				int insertIndex = list.BinarySearch(forecastHistoryItem, forecastHistoryItem.Factory.mUidComparer);
				if(insertIndex < 0)
					list.Insert(~insertIndex, forecastHistoryItem);
			}
		}
		
		public void HandleJobTrackingFormOpened(Job job) {}
		public void HandleJobTrackingFormClosed(Job job) {}

		/// <summary>
		/// Must run off the business-object thread. Unloaded or library jobs, and jobs the
		/// allocation factory refuses, are left alone. A null lock result lets the work proceed,
		/// and the finally releases the lock only in that case.
		/// </summary>
		public void ActivateJobTracking(Job job, bool saveJob)
		{
			if(IsBusinessObjectThread)
				throw new InvalidOperationException("ActivateJobTracking cannot be called from the BO thread.");

			if(job.IsLoaded && !job.IsLibraryJob)
			{
				if(!AllocationAssignmentFactory.GetFactory().CanActivateJobTracking(job))
					return;

				string lockingComputer = null;

				try
				{
					lockingComputer = RequestJobTrackingTaskLock(job);
					if(lockingComputer == null && !job.IsJobTrackingActive)
					{
						using(new WaitCursor())
						{
							// Only a result equal to true counts as success; any other result,
							// including null, sets IsJobTrackingActive on no item and stops the
							// save.
							if(true.Equals(RequestWork(new Job[] {job}, this, "ActivateJobTrackingWork", true, false, String.Format("Activating job tracking for the job '{0}'", job.ReadableName), job)))
								BusinessObjectRequestManager.RequestWorkOnProperty(BidMaster.JobArray, job, "IsJobTrackingActive", true);
							else
								saveJob = false; //don't save if bad
						}
			
						if(saveJob)
							job.Save(true);

						DialogManager.Instance.RefreshMainMdiWindow();
					}
				}
				finally
				{
					if(lockingComputer == null)
						UnlockTask(CreateJobTrackingTaskName(job));
				}
			}
		}

		/// <summary>
		/// Passing the inverse of the active flag makes the work a no-op returning false for a job
		/// that is already active.
		/// </summary>
		private bool ActivateJobTrackingWork(Job job)
		{
			return ActivateJobTrackingPrivate(job, !job.IsJobTrackingActive);
		}

		/// <summary>
		/// Unallocates first, marks the job for a privilege update and synchronises. It then
		/// subscribes HandleParentObjectsChanged on eight factories and
		/// HandleForecastMethodsUpdated on forecast methods. Returns false, doing nothing, for an
		/// unloaded job or when canActivate is false.
		/// </summary>
		private bool ActivateJobTrackingPrivate(Job job, bool canActivate)
		{
			if(job.IsLoaded && canActivate)
			{
				AllocationAssignmentFactory.GetFactory().RequestUnallocate(job);

				mJobsToUpdatePrivileges[job] = true;

				Synchronize(job, true);

				GC.Collect();

				//register for parent object adds & deletes

				CostItemFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, new BusinessObjectsChangedEventHandler(HandleParentObjectsChanged));

				AccountFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, new BusinessObjectsChangedEventHandler(HandleParentObjectsChanged));

				PayItemFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, new BusinessObjectsChangedEventHandler(HandleParentObjectsChanged));
				CommitmentFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, new BusinessObjectsChangedEventHandler(HandleParentObjectsChanged));
				CommitmentDetailFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, new BusinessObjectsChangedEventHandler(HandleParentObjectsChanged));
				
				ForecastMethodFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(job, new BusinessObjectsUpdatedEventHandler(HandleForecastMethodsUpdated));

				EmploymentFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, new BusinessObjectsChangedEventHandler(HandleParentObjectsChanged));
				CostItemAddOnFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, new BusinessObjectsChangedEventHandler(HandleParentObjectsChanged));
				TaxAddOnFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, new BusinessObjectsChangedEventHandler(HandleParentObjectsChanged));
				

				return true;
			}
			return false;
		}

		/// <summary>
		/// Mirrors activation, but library jobs are not excluded and the job must currently be
		/// active.
		/// </summary>
		public void DeactivateJobTracking(Job job, bool saveJob)
		{
			if(IsBusinessObjectThread)
				throw new InvalidOperationException("DeactivateJobTracking cannot be called from the BO thread.");

			if(job.IsLoaded)
			{
				string lockingComputer = null;

				try
				{
					lockingComputer = RequestJobTrackingTaskLock(job);
					if(lockingComputer == null && job.IsJobTrackingActive)
					{
						using(new WaitCursor())
						{
							if(true.Equals(RequestWork(new Job[] {job}, this, "DeactivateJobTrackingWork", true, false, String.Format("De-activating job tracking for the job '{0}'", job.ReadableName), job, true)))
								BusinessObjectRequestManager.RequestWorkOnProperty(BidMaster.JobArray, job, "IsJobTrackingActive", false);
							else
								saveJob = false; //don't save if bad
						}
						
						if(saveJob)
							job.Save(true);

						DialogManager.Instance.RefreshMainMdiWindow();
					}
				}
				finally
				{
					if(lockingComputer == null)
						UnlockTask(CreateJobTrackingTaskName(job));
				}
			}
		}

		/// <summary>
		/// True only for an active job that is inside the deactivation work.
		/// </summary>
		internal bool IsDeactivatingJobTracking(Job job)
		{
			return job.IsJobTrackingActive && mIsDeactivatingJobTracking.Contains(job);
		}

		/// <summary>
		/// A job is added only while it is active; any other call removes it.
		/// </summary>
		private void IsDeactivatingJobTracking(Job job, bool deactivating)
		{
			if(deactivating && job.IsJobTrackingActive)
				mIsDeactivatingJobTracking.Add(job);
			else
				mIsDeactivatingJobTracking.Remove(job);
		}

		/// <summary>
		/// Detaches handlers, deletes every progress item of the job, resets account utilisation
		/// and zeroes commitment detail costs, each batch in its own factory scope. The
		/// deactivating flag is cleared in the finally. Returns false for an unloaded job, or an
		/// inactive one when onlyIfActive is set.
		/// </summary>
		private bool DeactivateJobTrackingWork(Job job, bool onlyIfActive)
		{
			var saveJob = false;
			
			if(job.IsLoaded)
			{
				if(!onlyIfActive || job.IsJobTrackingActive)
				{
					try
					{
						IsDeactivatingJobTracking(job, true);

						DetachEventHandlers(job);

						DeleteBusinessObjects(job, GetBusinessObjects(job), true, true);

						// True only when the delete left no progress items; the caller then clears
						// IsJobTrackingActive and may save.
						saveJob = GetBusinessObjectsCount(job) == 0;

						using(new BatchHelper(job, AccountFactory.GetFactory()))
						{
							foreach(Account account in AccountFactory.GetFactory().GetBusinessObjects(job))
								account.OnUtilizationUpdated(false, true);
						}

						using(new BatchHelper(job, CommitmentFactory.GetFactory(), CommitmentDetailFactory.GetFactory()))
						{
							foreach(CommitmentDetail commitmentDetail in CommitmentDetailFactory.GetFactory().GetBusinessObjects(job))
							{
								commitmentDetail.AsBuiltCost = 0;
								commitmentDetail.ForecastCost = 0;
							}
						}

						GC.Collect();
					}
					finally
					{
						IsDeactivatingJobTracking(job, false);
					}
				}	
			}

			return saveJob;
		}
	}
}
