/*
 * Turns one job's batch of change notifications for cost items, accounts, pay items, commitments,
 * employments and add-ons into updates of that job's progress items. A first pass only sorts UIDs
 * into the sets declared at the top of HandleParentObjectsChanged. AddToLists and AddNotEmpty pull
 * in the accounts each cost item touches, and parent chains are walked so ancestors are queued
 * too. If anything was collected, a second pass runs inside one BatchHelper batch and deletes,
 * creates and gathers progress items in a fixed order. The gathered items are then synchronized in
 * descending full-path order and recalculation is requested, with commitment text, virtual columns
 * and profit refreshed last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalvoNix.CostItemServices;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;
using TalvoNix.QuoteServices;

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// Creates progress item reflecting the job's cost structure.
	/// </summary>
	public partial class ProgressItemFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
	{
		private void HandleParentObjectsChanged(Job job, List<BusinessObjectsChangedEventArgs> argsList)
		{
			var costItemFactory = CostItemFactory.GetFactory();
			AccountFactory accountFactory = AccountFactory.GetFactory();

			// A plain list, not a set: the deletion loop below checks Contains itself so each
			// deleted UID is stored once even though that loop runs once per ancestor.
			List<Guid> costItemUidsToRemove = new List<Guid>();
			LinkedHashSet<Guid> costItemUidsToAdd = new LinkedHashSet<Guid>();
			LinkedHashSet<Guid> costItemUidsToUpdate = new LinkedHashSet<Guid>();
			LinkedHashSet<Guid> forecastItemUidsToUpdate = new LinkedHashSet<Guid>();
			LinkedHashSet<Guid> taskCodesCostItemUidsToUpdate = new LinkedHashSet<Guid>();

			LinkedHashSet<Guid> costItemUidsToUpdateForTaskCode = new LinkedHashSet<Guid>();
			// Accounts in this set get progress items created if missing; accounts in
			// accountUidsToUpdateForAccount only have existing items recalculated.
			LinkedHashSet<Guid> accountUidsToUpdateForIsUtilized = new LinkedHashSet<Guid>();
			LinkedHashSet<Guid> accountUidsToRemoveFromIsUtilized = new LinkedHashSet<Guid>();
			LinkedHashSet<Guid> accountUidsToUpdateForAccount = new LinkedHashSet<Guid>();
			LinkedHashSet<Guid> accountUidsToUpdateForTaskCode = new LinkedHashSet<Guid>();
			LinkedHashSet<Guid> commitmentCostItemUids = new LinkedHashSet<Guid>();

			// Keeps a copy of each cost item or account update batch so RaiseVirtualColumnsUpdated
			// can be called for every updated object at the end, whether or not any filter below
			// matched it.
			List<ArrayList> accountsGroupedByCbsByUpdatedArgs = new List<ArrayList>();

			// Filled during the batch, possibly with duplicates; it is made distinct before
			// synchronizing.
			List<ProgressItem> progressItemsToRecalculate = new List<ProgressItem>();
			List<ProgressItem> progressItemsToRemoveFromTaskCodeCalculation = new List<ProgressItem>();

			bool jobPriveligesNeedToBeUpdated = false;
			// Set when a pay-item-locked job sees a price, forecast quantity or total cost change;
			// cleared again if a general recalculation is requested, so CalculateProfit runs only
			// when nothing else was recalculated.
			bool payItemCalculated = false;

			// The loop only records UIDs and flags. No progress item is created, deleted or
			// recalculated until the batch block below, so one object changed by several event
			// args is handled once there.
			foreach (BusinessObjectsChangedEventArgs bo in argsList)
			{
				if (bo.CreatedArgsList.Count > 0)
				{
					if (bo.Factory == costItemFactory)
					{
						// Также для строк CBS добавляем родителей вплоть до конца.
						foreach (CostItem ci in bo.CreatedArgsList.OfType<BusinessObjectCreatedEventArgs>().Select(args => args.AffectedBusinessObject).OfType<CostItem>().Where(item => item.CostItemType != 0))
						{
							jobPriveligesNeedToBeUpdated = true;

							costItemUidsToAdd.Add(ci.UID);

							// Walks from the new item up through Parent, queuing each ancestor and
							// its accounts. Example: a new item C under B under A queues C, B and
							// A, but only C goes into costItemUidsToAdd.
							for (CostItem costItem = ci; costItem != null; costItem = (CostItem)costItem.Parent)
							{
								AddToLists(costItemUidsToUpdate, accountUidsToUpdateForAccount, costItem);
							}
						}
					}
					else if (bo.Factory == accountFactory)
					{
						jobPriveligesNeedToBeUpdated = true;

						foreach (Guid accountUid in bo.CreatedArgsList.OfType<BusinessObjectCreatedEventArgs>().Select(args => args.AffectedBusinessObject.UID))
						{
							accountUidsToUpdateForIsUtilized.Add(accountUid);
						}
					}
					else if (bo.Factory is CommitmentDetailFactory)
					{
						// A created commitment contributes the cost items of all its details; a
						// created detail contributes its own cost item.
						foreach (CostItem costItem in GetCostItemsFromCommitmentArgs(bo.CreatedArgsList))
						{
							AddToLists(costItemUidsToUpdate, accountUidsToUpdateForAccount, costItem);

							commitmentCostItemUids.Add(costItem.UID);
						}
					}
				}

				if (bo.DeletedArgsList.Count > 0)
				{
					if (bo.Factory == costItemFactory)
					{
						// Также для строк CBS добавляем родителей вплоть до конца.
						foreach (CostItem costItem in bo.DeletedArgsList.OfType<BusinessObjectDeletedEventArgs>().Select(args => args.AffectedBusinessObject).OfType<CostItem>().Where(ci => ci.CostItemType != 0))
						{
							// The deleted item is recorded once, then every ancestor still in the
							// job is queued for update so its totals drop the removed child. Type
							// 0 is skipped here, as on creation.
							for (CostItem currentCostItem = costItem; currentCostItem != null; currentCostItem = costItemFactory.GetCostItem(job, currentCostItem.ParentUID))
							{
								jobPriveligesNeedToBeUpdated = true;

								if (!costItemUidsToRemove.Contains(costItem.UID))
								{
									costItemUidsToRemove.Add(costItem.UID);
								}

								AddToLists(costItemUidsToUpdate, accountUidsToUpdateForAccount, currentCostItem);
							}
						}
					}
					else if (bo.Factory == AccountFactory.GetFactory())
					{
						jobPriveligesNeedToBeUpdated = true;

						foreach (Guid accountUid in bo.DeletedArgsList.OfType<BusinessObjectDeletedEventArgs>().Select(args => args.AffectedBusinessObject.UID))
						{
							accountUidsToRemoveFromIsUtilized.Add(accountUid);
						}
					}
					else if (bo.Factory is CommitmentDetailFactory)
					{
						foreach (CostItem costItem in GetCostItemsFromCommitmentArgs(bo.DeletedArgsList))
						{
							AddToLists(costItemUidsToUpdate, accountUidsToUpdateForAccount, costItem);

							commitmentCostItemUids.Add(costItem.UID);
						}
					}
				}

				if (bo.UpdatedArgsList.Count > 0)
				{
					// The factory type, not the object type, decides whether the batch is kept for
					// the later virtual-column notification.
					if (bo.Factory is CostItemFactory || bo.Factory is AccountFactory)
					{
						accountsGroupedByCbsByUpdatedArgs.Add(new ArrayList(bo.UpdatedArgsList));
					}

					foreach (BusinessObjectUpdatedEventArgs args in bo.UpdatedArgsList)
					{
						if (args.UpdatedObject is CostItem)
						{
							CostItem costItem = (CostItem)args.UpdatedObject;

							// Для CBS-строк делать что-то нужно только при протягивании изменений на производные -
							// объекты Progress.
							if (costItem.IsCBSItem)
							{
								// Either column changing enters this branch, and each column is
								// then checked on its own because only one of them may have
								// changed.
								if (args.IsChanged("DefaultAccountUID", "ParentUID"))
								{
									BusinessObjectUpdatedEventArgs.Column columnOldAccountUid = args.GetColumn("DefaultAccountUID");

									if (columnOldAccountUid is { IsChanged: true })
									{
										// The item's current accounts are queued through
										// AddToLists, and the old default account is added too so
										// its progress item loses this item's share.
										AddToLists(costItemUidsToUpdate, accountUidsToUpdateForAccount, costItem);
										AddNotEmpty(accountUidsToUpdateForAccount, (Guid)columnOldAccountUid.OldValue);
									}

									BusinessObjectUpdatedEventArgs.Column columnOldParentCostItemUid = args.GetColumn("ParentUID");

									if (columnOldParentCostItemUid is { IsChanged: true })
									{
										// Example: item X moved from P1 to P2. The first walk
										// queues P1 and every ancestor of P1; the second walk
										// starts at X and queues X, P2 and P2's ancestors, so both
										// old and new branches are recalculated.
										Guid parentCostItemUid = (Guid)columnOldParentCostItemUid.OldValue;
										costItemUidsToUpdate.Add(parentCostItemUid);

										CostItem parentCostItem = costItemFactory.GetCostItem(job, parentCostItemUid);
										while (parentCostItem != null)
										{
											AddToLists(costItemUidsToUpdate, accountUidsToUpdateForAccount, parentCostItem);
											parentCostItem = costItemFactory.GetCostItem(job, parentCostItem.ParentUID);
										}

										CostItem currentCostItem = costItem;
										while (currentCostItem != null)
										{
											AddToLists(costItemUidsToUpdate, accountUidsToUpdateForAccount, currentCostItem);
											currentCostItem = costItemFactory.GetCostItem(job, currentCostItem.ParentUID);
										}
									}
								}
								else if (args.Contains("UnitOfMeasureUID", "AlternateUnitOfMeasureUID", "TakeOffQuantity", "DaysSummary", "SchedulePlugDays", "PlugDays", "ManHoursSummary", "EquipHoursSummary", "DaysPerUMSummary",
												"ShiftsPerUMSummary", "HoursPerUMSummary", "ManHoursPerUMSummary", "EquipHoursPerUMSummary", "UMPerDaySummary", "UMPerShiftSummary", "UMPerHourSummary", "UMPerManHourSummary", "UMPerEquipHourSummary",
												"ShiftsPerDay", "HoursPerShift", "UnitCost", "TotalCost", "CostSourceUID", "PhaseCode", "IsSuspended", "AllowAsBuiltChoiceId", "AllowAsBuiltChoice") || args.Contains(c => CheckColumnIsWeight(job, c)))
								{
									AddToLists(costItemUidsToUpdate, accountUidsToUpdateForAccount, costItem);
									// TotalCost must actually have changed, not just be listed in
									// the args, and the flag is set at most once per call.
									if (!payItemCalculated && bo.Job.PayItemLocked && args.IsChanged("TotalCost"))
									{
										payItemCalculated = true;
									}

									if (args.Contains("AllowAsBuiltChoice"))
									{
										jobPriveligesNeedToBeUpdated = true;
									}
								}
								else
								{
									// Date changes affect task-code calculation only. The whole
									// chain up to the root goes into the task-code sets, which
									// later feed RemoveTasksFromHierarchy instead of
									// recalculation.
									if (args.IsChanged("Start", "Finish"))
									{
										CostItem currentCostItem = costItem;
										while (currentCostItem != null)
										{
											AddToLists(costItemUidsToUpdateForTaskCode, accountUidsToUpdateForTaskCode, currentCostItem);
											currentCostItem = costItemFactory.GetCostItem(job, currentCostItem.ParentUID);
										}
									}

									if (args.IsChanged("WbsCode", "Description"))
									{
										CostItem currentCostItem = costItem;
										while (currentCostItem != null)
										{
											// Null is passed for the account set, so only cost
											// item UIDs are collected; these items later get
											// HandleTrackableUpdated rather than a recalculation.
											AddToLists(taskCodesCostItemUidsToUpdate, null, currentCostItem);
											currentCostItem = costItemFactory.GetCostItem(job, currentCostItem.ParentUID);
										}
									}
								}
							}
							else if (costItem.PredefinedID == CostItem.PredefinedIDs.Allowances && args.Contains("UnitCost", "ManHoursPerUMSummary", "EquipHoursPerUMSummary"))
							{
								AddToLists(forecastItemUidsToUpdate, null, costItem);
							}
						}
						else if (args.UpdatedObject is Account)
						{
							if (args.Contains("Code", "Description", "UnitOfMeasureUID", "AlternateUnitOfMeasureUID", "Quantity", "ParentUID", "IsUtilized", "BudgetItemUID"))
							{
								accountUidsToUpdateForAccount.Add(args.UpdatedObject.UID);
							}

							// When the job is not tracked by account, an IsUtilized change decides
							// between creating and deleting the account's progress item, based on
							// IsUtilizedByCbsRecursive.
							if (!job.IsTrackingByAccount && args.Contains("IsUtilized"))
							{
								if (((Account)args.UpdatedObject).IsUtilizedByCbsRecursive)
								{
									accountUidsToUpdateForIsUtilized.Add(args.UpdatedObject.UID);
								}
								else
								{
									accountUidsToRemoveFromIsUtilized.Add(args.UpdatedObject.UID);
								}
							}

							if (args.IsChanged("ParentUID"))
							{
								Guid oldParentAccountUid = (Guid)args.GetOldValue("ParentUID");
								Guid newParentAccountUid = (Guid)args.GetNewValue("ParentUID");
								Account oldParentAccount = AccountFactory.GetFactory().GetAccount(job, oldParentAccountUid);
								Account newParentAccount = AccountFactory.GetFactory().GetAccount(job, newParentAccountUid);

								// The comparison is made on the looked-up accounts, so a change
								// whose old and new UIDs resolve to the same account, or both to
								// none, does nothing.
								if (oldParentAccount != newParentAccount)
								{
									if (!job.IsTrackingByAccount)
									{
										// Without account tracking, the old parent loses its
										// progress item only if nothing under it is still
										// utilized, and the new parent gains one only if it is
										// utilized.
										if (oldParentAccount != null && !oldParentAccount.IsUtilizedByCbsRecursive)
										{
											accountUidsToRemoveFromIsUtilized.Add(oldParentAccountUid);
										}

										if (newParentAccount != null && newParentAccount.IsUtilizedByCbsRecursive)
										{
											accountUidsToUpdateForIsUtilized.Add(newParentAccountUid);
										}
									}
									else
									{
										// With account tracking, both parents are simply
										// recalculated; a parent that no longer resolves in the
										// job is skipped.
										if (oldParentAccount != null)
										{
											accountUidsToUpdateForAccount.Add(oldParentAccountUid);
										}
										if (newParentAccount != null)
										{
											accountUidsToUpdateForAccount.Add(newParentAccountUid);
										}
									}
								}
							}
						}
						else if (args.UpdatedObject is PayItem)
						{
							if (!payItemCalculated && bo.Job.PayItemLocked && args.IsChanged("UnitPrice", "OriginalForecastQuantity"))
							{
								payItemCalculated = true;
							}
						}
						else if (args.UpdatedObject is Commitment)
						{
							// Header changes refresh commitment text for every linked cost item.
							// Only a status change also queues those cost items and their accounts
							// for recalculation.
							if (args.Contains("Code", "Description", "ContactUID", "CommitmentStatusId"))
							{
								foreach (CommitmentDetail commitmentDetail in ((Commitment)args.UpdatedObject).GetDetails().Where(cd => cd.CostItem != null))
								{
									CostItem costItem = commitmentDetail.CostItem;

									commitmentCostItemUids.Add(costItem.UID);

									if (args.Contains("CommitmentStatusId"))
									{
										AddToLists(costItemUidsToUpdate, accountUidsToUpdateForAccount, costItem);
									}
								}
							}
						}
						else if (args.UpdatedObject is CommitmentDetail)
						{
							if (args.IsChanged("CommittedCost"))
							{
								CommitmentDetail commitmentDetail = (CommitmentDetail)args.UpdatedObject;

								if (commitmentDetail.CostItem != null)
								{
									AddToLists(costItemUidsToUpdate, accountUidsToUpdateForAccount, commitmentDetail.CostItem);
								}
							}
						}
						else if (args.UpdatedObject is Employment employment)
						{
							// Both account links are checked. For a changed link the new and old
							// accounts are queued, empty values skipped; a fuel account change
							// also queues the employment's main account.
							foreach (string columnName in new[] { "AccountUID", "FuelAccountUID" })
							{
								BusinessObjectUpdatedEventArgs.Column column = args.GetColumn(columnName);

								if (column is { IsChanged: true })
								{
									AddNotEmpty(accountUidsToUpdateForAccount, (Guid)column.NewValue);
									AddNotEmpty(accountUidsToUpdateForAccount, (Guid)column.OldValue);

									if (columnName == "FuelAccountUID")
									{
										AddNotEmpty(accountUidsToUpdateForAccount, employment.AccountUID);
									}

									// Null is passed for the cost item set, so only the owning
									// cost item's accounts are queued. AddToLists ignores a lookup
									// that returned null.
									AddToLists(null, accountUidsToUpdateForAccount, (CostItem)costItemFactory.GetBusinessObject(job, args.UpdatedObject.GetColumnGuid("CostItemUID")));
								}
							}
						}
						else if (args.UpdatedObject is CostItemAddOn || args.UpdatedObject is TaxAddOn)
						{
							// Add-ons carry one account link, handled like an employment's: new,
							// old and the owning cost item's accounts are queued.
							BusinessObjectUpdatedEventArgs.Column column = args.GetColumn("AccountUID");

							if (column is { IsChanged: true })
							{
								AddNotEmpty(accountUidsToUpdateForAccount, (Guid)column.NewValue);
								AddNotEmpty(accountUidsToUpdateForAccount, (Guid)column.OldValue);

								AddToLists(null, accountUidsToUpdateForAccount, (CostItem)costItemFactory.GetBusinessObject(job, args.UpdatedObject.GetColumnGuid("CostItemUID")));
							}
						}
					}
				}
			}

			if (jobPriveligesNeedToBeUpdated)
			{
				// Recorded in the factory-wide map keyed by job; this method only ever sets the
				// entry to true.
				mJobsToUpdatePrivileges[job] = true;
			}

			// The batch is opened only when at least one flag is set or one collection has
			// entries; otherwise the call ends with nothing changed.
			if (jobPriveligesNeedToBeUpdated || payItemCalculated || costItemUidsToAdd?.Any() == true || costItemUidsToRemove?.Any() == true ||
				accountUidsToUpdateForAccount?.Any() == true || accountUidsToUpdateForIsUtilized?.Any() == true || accountUidsToRemoveFromIsUtilized?.Any() == true ||
				costItemUidsToUpdate?.Any() == true || forecastItemUidsToUpdate?.Any() == true || costItemUidsToUpdateForTaskCode?.Any() == true || commitmentCostItemUids?.Any() == true || accountUidsToUpdateForTaskCode?.Any() == true || taskCodesCostItemUidsToUpdate?.Any() == true ||
				accountsGroupedByCbsByUpdatedArgs?.Any() == true)
			{
				using (BatchHelper helper = new BatchHelper(job, true, this, ProgressItemPlugForecastFactory.GetFactory(), ProgressItemDetailFactory.GetFactory(), AccountFactory.GetFactory()))
				{
					// Constraints on this factory are disabled and the batch begun before any
					// progress item is deleted or created below.
					helper.DisableConstraints(this);
					helper.BeginBatchOperation();

					// Adds every ancestor of each queued account, but only when the job's account
					// hierarchy separator is non-empty. Ancestors are gathered in a separate list
					// and added after the loop, so the set being enumerated is not changed
					// mid-loop.
					if (accountUidsToUpdateForAccount?.Any() == true && !string.IsNullOrEmpty(AccountFactory.GetHierarchySeparator(job)))
					{
						List<Guid> accountUidsGoingToUpdate = new List<Guid>();

						foreach (Guid accountUid in accountUidsToUpdateForAccount)
						{
							Account account = AccountFactory.GetFactory().GetAccount(job, accountUid);

							while (account != null)
							{
								// The walk moves to the parent before testing, so the starting
								// account itself is never re-added.
								account = (Account)account.Parent;

								if (account != null && !accountUidsToUpdateForAccount.Contains(account.UID))
								{
									accountUidsGoingToUpdate.Add(account.UID);
								}
							}
						}

						foreach (Guid accountUid in accountUidsGoingToUpdate)
						{
							accountUidsToUpdateForAccount.Add(accountUid);
						}
					}

					// Необходимо вначале обработать строки, которые больше не accounts, чтобы строки, которые стали accounts, создались при
					// обработке списка accountUidsToUpdate (в противном случае существующие строки, которые стали accounts, будут удалены).
					if (accountUidsToRemoveFromIsUtilized?.Any() == true)
					{
						foreach (Guid accountUid in accountUidsToRemoveFromIsUtilized)
						{
							// An account being removed is taken out of both other account sets, so
							// no later step recreates or recalculates its progress item.
							accountUidsToUpdateForIsUtilized.Remove(accountUid);
							accountUidsToUpdateForAccount.Remove(accountUid);

							// Значение не просто проверить через IsUtilized, так как прогресс может быть удален в другом клиенте,
							// а в текущем может быть обновлен коллекции, то есть будет получен удаленный объект.
							Guid currentAccountUid = accountUid;
							// Deletes the account's progress item and, without account tracking,
							// climbs while each parent's account is no longer utilized. Example: C
							// under B under A, with C removed and B unutilized: C's and B's items
							// are deleted, and the climb stops at A if A is still utilized.
							while (currentAccountUid != Guid.Empty)
							{
								AccountProgressItem progressItem = GetBusinessObjects(job, "AccountUID", currentAccountUid).OfType<AccountProgressItem>().FirstOrDefault();

								currentAccountUid = Guid.Empty;

								if (progressItem != null)
								{
									progressItem.Delete(this, true);

									if (!job.IsTrackingByAccount)
									{
										ProgressItem parentProgressItem = (ProgressItem)progressItem.Parent;

										if (parentProgressItem != null && !parentProgressItem.Account.IsUtilizedByCbsRecursive)
										{
											currentAccountUid = parentProgressItem.AccountUID;
										}
									}
								}
							}
						}
					}

					if (accountUidsToUpdateForIsUtilized?.Any() == true)
					{
						foreach (Guid accountUid in accountUidsToUpdateForIsUtilized)
						{
							// Without account tracking, the walk climbs from the account, creating
							// missing progress items, and stops at the first unutilized ancestor.
							// With account tracking, the break below limits it to the account
							// itself.
							for (Account account = accountFactory.GetAccount(job, accountUid); account != null; account = (Account)account.Parent)
							{
								if (!job.IsTrackingByAccount && !account.IsUtilizedByCbsRecursive)
								{
									break;
								}
								
								ProgressItem accountProgressItem = GetProgressItem(job, account);

								if (accountProgressItem == null)
								{
									accountProgressItem = CreateProgressItem(job, account);
								}

								progressItemsToRecalculate.Add(accountProgressItem);

								if (job.IsTrackingByAccount)
								{
									break;
								}
							}
						}
					}

					// This set may now contain ancestors added above; only accounts that still
					// resolve and already have a progress item are recalculated.
					foreach (Guid accountUid in accountUidsToUpdateForAccount)
					{
						Account account = accountFactory.GetAccount(job, accountUid);

						if (account != null)
						{
							ProgressItem progressItem = GetProgressItem(job, account);

							if (progressItem != null)
							{
								progressItemsToRecalculate.Add(progressItem);
							}
						}
					}

					foreach (Guid accountUid in accountUidsToUpdateForTaskCode)
					{
						Account account = accountFactory.GetAccount(job, accountUid);

						if (account != null)
						{
							ProgressItem progressItem = GetProgressItem(job, account);

							if (progressItem != null)
							{
								progressItemsToRemoveFromTaskCodeCalculation.Add(progressItem);
							}
						}
					}

					if (costItemUidsToRemove?.Any() == true)
					{
						foreach (Guid costItemUid in costItemUidsToRemove)
						{
							// A cost item that was deleted is dropped from the add and update
							// sets, so it is not recreated or recalculated later in this batch.
							costItemUidsToAdd.Remove(costItemUid);
							costItemUidsToUpdate.Remove(costItemUid);

							// Значение не просто проверить через NeedProgress, так как прогресс может быть удален в другом клиенте,
							// а в текущем может быть обновлен коллекции, то есть будет получен удаленный объект.
							CostItemProgressItem costItemProg = GetBusinessObjects(job, "CostItemUID", costItemUid).OfType<CostItemProgressItem>().FirstOrDefault();

							if (costItemProg != null)
							{
								costItemProg.Delete(this, true);
							}
						}
					}

					if (costItemUidsToAdd?.Any() == true)
					{
						// Created cost items get a progress item if they have none; either way it
						// joins the recalculation list.
						foreach (Guid costItemUid in costItemUidsToAdd)
						{
							CostItem costItem = costItemFactory.GetCostItem(job, costItemUid);

							if (costItem != null)
							{
								ProgressItem progressItem = GetProgressItem(job, costItem);

								if (progressItem == null)
								{
									progressItem = CreateProgressItem(job, costItem);
								}

								progressItemsToRecalculate.Add(progressItem);
							}
						}
					}

					if (costItemUidsToUpdate?.Any() == true)
					{
						foreach (Guid costItemUid in costItemUidsToUpdate)
						{
							CostItem costItem = costItemFactory.GetCostItem(job, costItemUid);

							if (costItem != null)
							{
								ProgressItem costItemProgressItem = GetProgressItem(job, costItem);

								if (costItemProgressItem != null)
								{
									progressItemsToRecalculate.Add(costItemProgressItem);
								}
							}
						}
					}

					if (forecastItemUidsToUpdate?.Any() == true)
					{
						foreach (Guid itemUid in forecastItemUidsToUpdate)
						{
							// Every progress item whose ForecastItemUID matches is recalculated,
							// not only the first.
							foreach (ProgressItem progItem in GetBusinessObjects(job, "ForecastItemUID", itemUid))
							{
								progressItemsToRecalculate.Add(progItem);
							}
						}
					}

					if (costItemUidsToUpdateForTaskCode?.Any() == true)
					{
						foreach (Guid costItemUid in costItemUidsToUpdateForTaskCode)
						{
							CostItem costItem = costItemFactory.GetCostItem(job, costItemUid);

							if (costItem != null)
							{
								ProgressItem progressItem = GetProgressItem(job, costItem);

								if (progressItem != null)
								{
									progressItemsToRemoveFromTaskCodeCalculation.Add(progressItem);
								}
							}
						}
					}

					if (taskCodesCostItemUidsToUpdate?.Any() == true)
					{
						foreach (Guid costItemUid in taskCodesCostItemUidsToUpdate)
						{
							CostItem costItem = costItemFactory.GetCostItem(job, costItemUid);

							if (costItem != null)
							{
								ProgressItem progressItem = GetProgressItem(job, costItem);

								if (progressItem != null)
								{
									progressItem.HandleTrackableUpdated();
								}
							}
						}
					}

					// Task removal runs before Synchronize, so recalculation starts from
					// hierarchies without the old task data.
					if (progressItemsToRemoveFromTaskCodeCalculation.Any())
					{
						progressItemsToRemoveFromTaskCodeCalculation.ForEach(progressItem => progressItem.RemoveTasksFromHierarchy());
					}

					if (progressItemsToRecalculate.Any())
					{
						// Такие подменения нужны для синхронизации списков. Иначе при синхронизации может быть предпринята попытка добавить существующие строки.
						progressItemsToRecalculate = progressItemsToRecalculate.Distinct().ToList();
						
						// Descending string order places a path before any shorter path that is
						// its prefix, so an item whose full path extends another's is synchronized
						// before it.
						foreach (ProgressItem progressItem in progressItemsToRecalculate.OrderByDescending(pi => pi.GetFullPath()))
						{
							progressItem.Synchronize();
						}

						// Сперва нужно вызвать Synchronize, чтобы категории успели создаться и пересчитались поля, связанные с CBS-строками,
						// а затем уже вызов RequestRecalculation создаст запрос на пересчет общих сумм.
						RequestRecalculation(job, progressItemsToRecalculate);

						// Не будем пересчитывать прибыль, в надежде, что RequestRecalculation довольно быстро ее рассчитает.
						payItemCalculated = false;
					}

					if (commitmentCostItemUids?.Count > 0)
					{
						// UIDs that no longer resolve to a cost item, or whose cost item has no
						// progress item, are skipped. This runs after synchronization, so newly
						// created progress items are included.
						foreach (ProgressItem progressItem in commitmentCostItemUids.Select(job.GetCostItem).ToList().Where(ci => ci != null).Select(GetCostItemProgressItem).Where(pi => pi != null).ToList())
						{
							progressItem.RecalcCommitmentText();
						}
					}

					if (accountsGroupedByCbsByUpdatedArgs?.Any() == true)
					{
						foreach (ArrayList argsArray in accountsGroupedByCbsByUpdatedArgs)
						{
							foreach (BusinessObjectUpdatedEventArgs args in argsArray)
							{
								// The updated object is cast with as, so an object that is not
								// ITrackable passes null; the null-conditional call then skips
								// objects without a progress item.
								ProgressItem progressItem = GetProgressItem(job, args.UpdatedObject as ITrackable);
								progressItem?.RaiseVirtualColumnsUpdated(args);
							}
						}
					}

					// Reached only when no recalculation was requested above, since that path
					// clears the flag.
					if (payItemCalculated)
					{
						CalculateProfit(job);
					}
				}
			}
		}

		/// <summary>
		/// Собираем свод CostItem-ов к которым относится переданный список транзакций.
		/// </summary>
		private List<CostItem> GetCostItemsFromCommitmentArgs(IEnumerable argsList)
		{
			List<CostItem> result = new List<CostItem>();

			// Each argument holds either a whole Commitment, whose details are all used, or else
			// an object cast to CommitmentDetail. Details with no cost item are skipped.
			foreach (BusinessObjectEventArgs args in argsList)
			{
				foreach (CostItem costItem in (args.AffectedBusinessObject is Commitment ? ((Commitment)args.AffectedBusinessObject).GetDetails() : new[] { (CommitmentDetail)args.AffectedBusinessObject }).Where(cd => cd.CostItem != null).Select(cd => cd.CostItem))
				{
					result.Add(costItem);
				}
			}

			// Several details can point at the same cost item; Distinct keeps each one once.
			return result.Distinct().ToList();
		}

		private void AddToLists(LinkedHashSet<Guid> costItemUidsToUpdate, LinkedHashSet<Guid> accountUidsToUpdate, CostItem costItem)
		{
			// A null cost item adds nothing, and either collection may be null to fill only the
			// other one.
			if (costItem != null)
			{
				if (costItemUidsToUpdate != null)
				{
					costItemUidsToUpdate.Add(costItem.UID);
				}

				if (accountUidsToUpdate != null)
				{
					AddNotEmpty(accountUidsToUpdate, costItem.DefaultAccountUID);

					// Besides the default account, a labor classification adds its employments'
					// main and fuel accounts, a dependent item its add-on accounts, and a business
					// tax item its tax add-on accounts. Example: two employments add the default
					// account plus up to four more UIDs, with empty values skipped.
					if (costItem.CostItemType == CostItem.CostItemTypes.LaborClassification)
					{
						foreach (Employment employment in costItem.Employments)
						{
							AddNotEmpty(accountUidsToUpdate, employment.AccountUID);
							AddNotEmpty(accountUidsToUpdate, employment.FuelAccountUID);
						}
					}
					else if (costItem is DependentCostItem dependentCostItem)
					{
						foreach (CostItemAddOn costItemAddOn in dependentCostItem.AddOns)
						{
							AddNotEmpty(accountUidsToUpdate, costItemAddOn.AccountUID);
						}
					}
					else if (costItem is BusinessTaxCostItem businessTaxCostItem)
					{
						foreach (TaxAddOn taxAddOn in businessTaxCostItem.TaxAddOns)
						{
							AddNotEmpty(accountUidsToUpdate, taxAddOn.AccountUID);
						}
					}
				}
			}
		}

		private void AddNotEmpty(LinkedHashSet<Guid> list, Guid uid)
		{
			// Holds the Guid.Empty check in one place for AddToLists and the column-change
			// handlers above.
			if (uid != Guid.Empty)
			{
				list.Add(uid);
			}
		}
	}
}
