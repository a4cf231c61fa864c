/*
 * Upgrade helpers that recompute derived columns on progress-item and cost-item rows in a DataSet
 * by walking their parent/child hierarchies. Flags about descendants (children with man or
 * equipment hours, children that can record costs or progress) are pushed upward from a row to its
 * ancestors. HashSets of finished UIDs end each upward walk early. Flags about ancestors (parent
 * with something recorded, parent can record) are pushed downward through child lists.
 * UpgradeHelper indexes the tables once so these walks can find rows by UID, parent UID or cost
 * item UID. The file also sets as-built choices per cost item, rolls planned-to-date costs into
 * accounts and legs, and maps columns to enumerations and predefined values.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using TalvoNix.UtilityServices.Configuration;
using TalvoNix.CommonStrings;
using TalvoNix.SecurityServices;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.CostItemServices;
using TalvoNix.TimesheetServices;
using TalvoNix.QuoteServices;

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// Business object factory for the JobProgressServices.
	/// </summary>
	public partial class ProgressItemFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
	{		
		#region Class Methods
        #region Upgrade HasChildrenWithManEquipHoursRecorded Methods
        /// <summary>
        /// Walks upward from row toward the root. The incoming flags mean a descendant has hours of
        /// that kind. A true flag sets this row's HasChildrenWith flag. A false flag is replaced by
        /// this row's own HasXXXRecorded value, since that makes it a child with hours for its
        /// parent. For example, a leaf with man hours called with (false, false) leaves its own
        /// columns alone, but its parent and every further ancestor get
        /// HasChildrenWithManHoursRecorded = true.
        /// </summary>
        private void UpgradeHasChildrenWithManEquipHoursRecorded(
            DataRow row, bool hasManHoursRecorded, bool hasEquipHoursRecorded,
            HashSet<Guid> upgradedManHourUids, HashSet<Guid> upgradedEquipHourUids, UpgradeHelper upgradeHelper)
        {
            Guid uid = DataAccessManager.GetSafeDbGuid(row[TableColumns.UID]);
            // Both kinds were already propagated from this row upward, so repeating the walk would
            // change nothing.
            if (upgradedManHourUids.Contains(uid) && upgradedEquipHourUids.Contains(uid))
            {
                return;
            }

            bool changed = false;

            if (hasManHoursRecorded)
            {
                // Add returns false when this row was already marked by an earlier walk. changed
                // then stays false for man hours, which lets the walk stop here unless equipment
                // hours still need to go up.
                if (upgradedManHourUids.Add(uid))
                {
                    row[TableColumns.HasChildrenWithManHoursRecorded] = true;
                    changed = true;
                }
            }
            else if (DataAccessManager.GetSafeDbBool(row[TableColumns.HasManHoursRecorded]))
            {
                // The row's own hours make its parent a row with a child that has hours. The flag
                // is carried upward without setting this row's own children flag.
                hasManHoursRecorded = true;
                changed = true;
            }

            if (hasEquipHoursRecorded)
            {
                if (upgradedEquipHourUids.Add(uid))
                {
                    row[TableColumns.HasChildrenWithEquipHoursRecorded] = true;
                    changed = true;
                }
            }
            else if (DataAccessManager.GetSafeDbBool(row[TableColumns.HasEquipHoursRecorded]))
            {
                hasEquipHoursRecorded = true;
                changed = true;
            }

            // The walk goes on only if this row changed. It ends at the root or at any ParentUID
            // that GetProgressItemRowByUid cannot find, because that lookup returns null.
            if (changed)
            {
                Guid parentProgressItemUid = DataAccessManager.GetSafeDbGuid(row[TableColumns.ParentUID]);
                DataRow parentProgressItemRow = upgradeHelper.GetProgressItemRowByUid(parentProgressItemUid);
                if (parentProgressItemRow != null)
                {
                    this.UpgradeHasChildrenWithManEquipHoursRecorded(
                        parentProgressItemRow, hasManHoursRecorded, hasEquipHoursRecorded,
                        upgradedManHourUids, upgradedEquipHourUids, upgradeHelper);
                }
            }
        }
        #endregion Upgrade HasChildrenWithManEquipHoursRecorded Methods

        #region Upgrade AllowAsBuiltChoices Methods
        /// <summary>
        /// Works top-down from a cost item. It reads the linked progress item's HasCostsRecorded
        /// and HasProgressRecorded to get the recorded choice, then checks it against allowedChoice
        /// from the parent with CostItem.IsValid to set isDelta. It writes both through
        /// UpgradeAllowAsBuiltChoice, then narrows allowedChoice for the children and recurses. For
        /// example, a parent allowed CostsAndProgress that records costs only passes ProgressOnly
        /// to each child.
        /// </summary>
        private void UpgradeAllowAsBuiltChoicesRecursively(
            DataRow costItemRow, Dictionary<Guid, DataRow> costItemRowByUid, Dictionary<Guid, List<Guid>> costItemUidsByParentUid,
            Dictionary<Guid, DataRow> progressItemRowByCostItemUid, CostItem.AllowAsBuiltChoices allowedChoice)
        {
            // Deleted and detached cost items are skipped, and their whole subtree with them,
            // because the recursion happens only inside this block.
            if (costItemRow.RowState != DataRowState.Deleted && 
                costItemRow.RowState != DataRowState.Detached)
            {
                Guid costItemUid = DataAccessManager.GetSafeDbGuid(costItemRow[TableColumns.UID]);
                // A cost item with no leg progress item indexed under its UID gets null here. Both
                // flags then read false and the recorded choice is None.
                DataRow progressItemRow = progressItemRowByCostItemUid.ContainsKey(costItemUid) ? progressItemRowByCostItemUid[costItemUid] : null;
                bool hasCosts = (progressItemRow == null) ? false : DataAccessManager.GetSafeDbBool(progressItemRow[TableColumns.HasCostsRecorded]);
                bool hasProgress = (progressItemRow == null) ? false : DataAccessManager.GetSafeDbBool(progressItemRow[TableColumns.HasProgressRecorded]);

                // Mapping of the two flags: both give CostsAndProgress, costs only gives
                // CostsOnly, progress only gives ProgressOnly, and neither gives None.
                CostItem.AllowAsBuiltChoices record = CostItem.AllowAsBuiltChoices.None;
                if (hasCosts && hasProgress)
                {
                    record = CostItem.AllowAsBuiltChoices.CostsAndProgress;
                }
                else if (hasCosts)
                {
                    record = CostItem.AllowAsBuiltChoices.CostsOnly;
                }
                else if (hasProgress)
                {
                    record = CostItem.AllowAsBuiltChoices.ProgressOnly;
                }

                // isDelta is true when CostItem.IsValid rejects the recorded choice under the
                // choice allowed from above. The flag is stored on the progress item and logged.
                bool isDelta = !CostItem.IsValid(allowedChoice, record);
                if (isDelta)
                {
                    LogManager.Log(Level.Verbose, "ProgressItemFactory.UpgradeAllowAsBuiltChoicesRecursively(): ProgressItem UID={0} WbsCode={1} Required={2} Allowed={3} IsDelta={4}",
                        DataAccessManager.GetSafeDbGuid(progressItemRow[TableColumns.UID]),
                        DataAccessManager.GetSafeDbString(progressItemRow[TableColumns.WbsCode]),
                        System.Enum.GetName(typeof(CostItem.AllowAsBuiltChoices), record),
                        System.Enum.GetName(typeof(CostItem.AllowAsBuiltChoices), allowedChoice),
                        isDelta);
                }

                List<Guid> childCostItemUids;
                // Leaf case: the cost item has no entry in the children map, or a null or empty
                // list. Only its own row is written.
                if (!costItemUidsByParentUid.TryGetValue(costItemUid, out childCostItemUids) || childCostItemUids == null || !childCostItemUids.Any())
                {
                    this.UpgradeAllowAsBuiltChoice(costItemRow, progressItemRow, record, isDelta);
                }
                else
                {
                    // We want to reconcile the record choices of this CostItem and its children.
                    //   In the typical case, the child choices are either a subset 
                    //   of the parent choice or non-overlapping with the parent choice.
                    //
                    //   In the irregular case, which arises only from data corruption
                    //   (i.e., delta-ness should never be persisted as data),
                    //   a child choice may be a superset of the parent choice,
                    //   and then the parent's allowed choices must be set to none.

                    if (hasCosts && hasProgress)
                    {
                        // Parent has subset Progress,subset Costs. 
                        // A would-be allowed child always would have to be a subset of costs-and-progress,
                        // which is not possible, so a would-be allowed child would have to be a superset.
                        this.UpgradeAllowAsBuiltChoice(costItemRow, progressItemRow, record, isDelta);
                        // This reassignment affects only what the children receive. The row itself
                        // was already written with its recorded choice and isDelta.
                        allowedChoice = CostItem.AllowAsBuiltChoices.None;
                    }
                    else if (hasCosts && !hasProgress)
                    {
                        // Parent has subset Costs, no Progress.
                        this.UpgradeAllowAsBuiltChoice(costItemRow, progressItemRow, record, isDelta);
                        if (allowedChoice == CostItem.AllowAsBuiltChoices.CostsAndProgress)
                        {
                            // Parent has subset Costs, no Progress.
                            // A child would unexpectedly be allowed Costs&&Progress if the parent is allowed Progress&&Costs.
                            // A child would unexpectedly be allowed Progress if the parent is allowed Progress only.
                            allowedChoice = CostItem.AllowAsBuiltChoices.ProgressOnly;
                        }
                        else
                        {
                            // Parent has subset Costs, no Progress.
                            //   Children do not model Costs.
                            allowedChoice = CostItem.AllowAsBuiltChoices.None;
                        }
                    }
                    else if (!hasCosts && hasProgress)
                    {
                        // Parent has no Costs, subset Progress.
                        this.UpgradeAllowAsBuiltChoice(costItemRow, progressItemRow, record, isDelta);
                        if (allowedChoice == CostItem.AllowAsBuiltChoices.CostsAndProgress)
                        {
                            // Parent has no Costs, subset Progress.
                            // A child would unexpectedly be allowed Progress&&Costs if the parent is allowed Progress&&Costs.
                            // A child would unexpectedly be allowed Costs if the parent is allowed Costs only.
                            allowedChoice = CostItem.AllowAsBuiltChoices.CostsOnly;
                        }
                        else
                        {
                            // Parent has no Costs and subset Progress.
                            //   Children do not model Progress.
                            allowedChoice = CostItem.AllowAsBuiltChoices.None;
                        }
                    }
                    else
                    {
                        // Parent has no Costs and no Progress
                        this.UpgradeAllowAsBuiltChoice(costItemRow, progressItemRow, record, isDelta);
                    }

                    // Every child receives the same narrowed allowedChoice. Child UIDs with no row
                    // in costItemRowByUid are skipped. In the branch with neither costs nor
                    // progress, allowedChoice reaches the children unchanged.
                    foreach (Guid childCostItemUid in childCostItemUids)
                    {
                        if (costItemRowByUid.ContainsKey(childCostItemUid))
                        {
                            this.UpgradeAllowAsBuiltChoicesRecursively(costItemRowByUid[childCostItemUid], costItemRowByUid, costItemUidsByParentUid, progressItemRowByCostItemUid, allowedChoice);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes choice to the cost item row every time. When a progress item exists, it also gets
        /// the choice id, IsDelta and two derived permissions. CostsOnly gives CanRecordCosts true
        /// and CanRecordProgress false. CostsAndProgress gives both true. None gives both false.
        /// </summary>
        private void UpgradeAllowAsBuiltChoice(DataRow costItemRow, DataRow progressItemRow, CostItem.AllowAsBuiltChoices choice, bool isDelta)
        {
            Guid costItemUid = DataAccessManager.GetSafeDbGuid(costItemRow[TableColumns.UID]);
            if (progressItemRow != null)
            {
                progressItemRow[TableColumns.AllowAsBuiltChoiceId] = (int)choice;
                progressItemRow[TableColumns.CanRecordCosts] = (choice == CostItem.AllowAsBuiltChoices.CostsAndProgress || choice == CostItem.AllowAsBuiltChoices.CostsOnly);
                progressItemRow[TableColumns.CanRecordProgress] = (choice == CostItem.AllowAsBuiltChoices.CostsAndProgress || choice == CostItem.AllowAsBuiltChoices.ProgressOnly);
                progressItemRow[TableColumns.IsDelta] = isDelta;
            }
            costItemRow[TableColumns.AllowAsBuiltChoiceId] = (int)choice;
        }
        #endregion Upgrade AllowAsBuiltChoices Methods
        #region Upgrade PlannedToDateCosts Methods
        /// <summary>
        /// Rolls planned-to-date cost up from child legs into account and leg rows and recomputes
        /// their variances. upgradedUids is an ArrayList kept sorted by Guid, so BinarySearch can
        /// tell whether a row was already processed. A row reached again, for example through both
        /// its account and its parent leg, is skipped.
        /// </summary>
        private void UpgradePlannedToDateCosts(DataRow row, ArrayList upgradedUids)
        {
            if (row.RowState != DataRowState.Deleted &&
                row.RowState != DataRowState.Detached)
            {
                Guid rowUid = DataAccessManager.GetSafeDbGuid(row[TableColumns.UID]);
                // BinarySearch returns the bitwise complement of the insertion point when the UID
                // is missing. For example, searching b in [a, c] returns ~1 = -2, and ~(-2) = 1
                // inserts b between them so the list stays sorted.
                int index = upgradedUids.BinarySearch(rowUid);
                if (index < 0) // row was not already upgraded
                {
                    upgradedUids.Insert(~index, rowUid);

                    DataRow[] childRows = null;
                    int predefinedId = DataAccessManager.GetSafeDbInt(row[TableColumns.PredefinedID]);
                    // An account row takes its children from legs anywhere in the table with the
                    // same AccountUID that are not suspended and have HasCostsRecorded. A leg row
                    // takes only its direct non-suspended child legs. Any other predefined id
                    // leaves childRows null, so the row is marked as done but not changed.
                    if (predefinedId == (int)ProgressItem.PredefinedItemIds.Account)
                    {
                        // DataTable.Select filter expression. The GUID is quoted as a string
                        // literal and the booleans are written as false and true.
                        childRows = row.Table.Select(string.Format("{0} = '{1}' AND {2} = {3} AND {4} = false AND {5} = true",
                            TableColumns.AccountUID, DataAccessManager.GetSafeDbGuid(row[TableColumns.AccountUID]),
                            TableColumns.PredefinedID, (int)ProgressItem.PredefinedItemIds.Leg,
                            TableColumns.IsSuspended,
                            TableColumns.HasCostsRecorded));
                    }
                    else if (predefinedId == (int)ProgressItem.PredefinedItemIds.Leg)
                    {
                        childRows = row.Table.Select(string.Format("{0} = '{1}' AND {2} = {3} AND {4} = false",
                            TableColumns.ParentUID, rowUid,
                            TableColumns.PredefinedID, (int)ProgressItem.PredefinedItemIds.Leg,
                            TableColumns.IsSuspended));
                    }
                    
                    if (childRows != null && childRows.Length > 0)
                    {
                        double totalCostPlannedToDate = 0.0;
                        foreach (DataRow childRow in childRows)
                        {
                            // The child is upgraded before its TotalCostPlannedToDate is read, so
                            // a leg child contributes the total already rolled up from its own
                            // children.
                            this.UpgradePlannedToDateCosts(childRow, upgradedUids);
                            totalCostPlannedToDate += DataAccessManager.GetSafeDbDouble(childRow[TableColumns.TotalCostPlannedToDate]);
                        }

                        // Worked example: children planned 100 and 50 give a total of 150. With
                        // TotalCostActual 120, the variance is 30 and the percent is 30 / 150 *
                        // 100 = 20.
                        double totalCostVariance = totalCostPlannedToDate - DataAccessManager.GetSafeDbDouble(row[TableColumns.TotalCostActual]);
                        // Double division by a zero total yields Infinity or NaN rather than
                        // throwing. Each ratio is passed through GetGoodValue before it is scaled
                        // to a percent.
                        double totalCostVariancePercent = GetGoodValue(totalCostVariance / totalCostPlannedToDate) * 100;
                        double totalCostForecastVariancePercent = GetGoodValue(DataAccessManager.GetSafeDbDouble(row[TableColumns.TotalCostForecastVariance]) / totalCostPlannedToDate) * 100;

                        // Unit planned cost is the rolled-up total over QuantityComplete. With 150
                        // and 10 it is 15. With UnitCostActual 12 the unit variance is 3 and the
                        // unit percent is 3 / 15 * 100 = 20.
                        double unitCostPlannedToDate = GetGoodValue(totalCostPlannedToDate / DataAccessManager.GetSafeDbDouble(row[TableColumns.QuantityComplete]));
                        double unitCostVariance = unitCostPlannedToDate - DataAccessManager.GetSafeDbDouble(row[TableColumns.UnitCostActual]);
                        double unitCostVariancePercent = GetGoodValue(unitCostVariance / unitCostPlannedToDate) * 100;
                        double unitCostForecastVariancePercent = GetGoodValue(DataAccessManager.GetSafeDbDouble(row[TableColumns.UnitCostForecastVariance]) / unitCostPlannedToDate) * 100;

			            // All eight values are computed before any write, so this row's old
			            // TotalCostPlannedToDate is replaced by the child sum only after the other
			            // ratios have used the new total.
			            row[TableColumns.TotalCostPlannedToDate] = totalCostPlannedToDate;
			            row[TableColumns.TotalCostVariance] = totalCostVariance;
			            row[TableColumns.TotalCostVariancePercent] = totalCostVariancePercent;
			            row[TableColumns.TotalCostForecastVariancePercent] = totalCostForecastVariancePercent;

			            row[TableColumns.UnitCostPlannedToDate] = unitCostPlannedToDate;
			            row[TableColumns.UnitCostVariance] = unitCostVariance;
			            row[TableColumns.UnitCostVariancePercent] = unitCostVariancePercent;
			            row[TableColumns.UnitCostForecastVariancePercent] = unitCostForecastVariancePercent;
			        }
			    }
			}
		}
		#endregion Upgrade PlannedToDateCosts Methods
        #region Upgrade HasParentWithXXXRecorded Methods
        /// <summary>
        /// Top-down walk. Each row's four HasParentWith columns receive the incoming values, which
        /// say whether any ancestor recorded that kind of data. The row then adds its own recorded
        /// flags before passing them to its children. For example, starting at the root with four
        /// false values, a root with HasCostsRecorded gives every descendant leg
        /// HasParentWithCostsRecorded = true, while the root itself keeps false.
        /// </summary>
        private void UpgradeHasParentWithXXXRecorded(
            DataRow row, bool hasParentWithCostsRecorded, bool hasParentWithProgressRecorded,
            bool hasParentWithManHoursRecorded, bool hasParentWithEquipHoursRecorded,
            UpgradeHelper upgradeHelper)
        {
            row[TableColumns.HasParentWithCostsRecorded] = hasParentWithCostsRecorded;
            row[TableColumns.HasParentWithProgressRecorded] = hasParentWithProgressRecorded;
            row[TableColumns.HasParentWithManHoursRecorded] = hasParentWithManHoursRecorded;
            row[TableColumns.HasParentWithEquipHoursRecorded] = hasParentWithEquipHoursRecorded;

            // Once a flag is true it stays true for the whole subtree below. A false flag is only
            // ever replaced by this row's own value.
            if (!hasParentWithCostsRecorded && DataAccessManager.GetSafeDbBool(row[TableColumns.HasCostsRecorded]))
            {
                hasParentWithCostsRecorded = true;
            }

            if (!hasParentWithProgressRecorded && DataAccessManager.GetSafeDbBool(row[TableColumns.HasProgressRecorded]))
            {
                hasParentWithProgressRecorded = true;
            }

            if (!hasParentWithManHoursRecorded && DataAccessManager.GetSafeDbBool(row[TableColumns.HasManHoursRecorded]))
            {
                hasParentWithManHoursRecorded = true;
            }

            if (!hasParentWithEquipHoursRecorded && DataAccessManager.GetSafeDbBool(row[TableColumns.HasEquipHoursRecorded]))
            {
                hasParentWithEquipHoursRecorded = true;
            }

            // Only leg rows with a parent are indexed as children, so the walk reaches leg
            // descendants only. A null list means this row has no indexed children.
            List<DataRow> childProgressItemRows = upgradeHelper.GetProgressItemRowsByParentUid(DataAccessManager.GetSafeDbGuid(row[TableColumns.UID]));
            if (childProgressItemRows != null)
            {
                foreach (DataRow childProgressItemRow in childProgressItemRows)
                {
                    this.UpgradeHasParentWithXXXRecorded(
                        childProgressItemRow, hasParentWithCostsRecorded, hasParentWithProgressRecorded,
                        hasParentWithManHoursRecorded, hasParentWithEquipHoursRecorded, upgradeHelper);
                }
            }
        }
        #endregion Upgrade HasParentWithXXXRecorded Methods
        #region Upgrade CanParentRecordXXX Methods
        /// <summary>
        /// Top-down walk with nullable flags. Null means that flag is neither written nor changed
        /// anywhere in this subtree. True is written and stays true below. False is written, then
        /// replaced by the row's own CanRecord value for its children. For example, a root call
        /// with (false, null) writes CanParentRecordCosts = false on the root. If the root's
        /// CanRecordCosts is true, every descendant gets true.
        /// </summary>
        private void UpgradeCanParentRecordXXX(DataRow row, bool? canParentRecordCosts, bool? canParentRecordProgress,
            UpgradeHelper upgradeHelper)
        {
            if (canParentRecordCosts != null)
            {
                row[TableColumns.CanParentRecordCosts] = canParentRecordCosts.Value;
            }

            if (canParentRecordProgress != null)
            {
                row[TableColumns.CanParentRecordProgress] = canParentRecordProgress.Value;
            }

            // Re-reading only when the value is false keeps an inherited true in place for the
            // rest of the subtree.
            if (canParentRecordCosts != null && !canParentRecordCosts.Value)
            {
                canParentRecordCosts = DataAccessManager.GetSafeDbBool(row[TableColumns.CanRecordCosts]);
            }

            if (canParentRecordProgress != null && !canParentRecordProgress.Value)
            {
                canParentRecordProgress = DataAccessManager.GetSafeDbBool(row[TableColumns.CanRecordProgress]);
            }

            List<DataRow> childProgressItemRows = upgradeHelper.GetProgressItemRowsByParentUid(DataAccessManager.GetSafeDbGuid(row[TableColumns.UID]));
            if (childProgressItemRows != null)
            {
                foreach (DataRow childProgressItemRow in childProgressItemRows)
                {
                    this.UpgradeCanParentRecordXXX(childProgressItemRow, canParentRecordCosts, canParentRecordProgress, upgradeHelper);
                }
            }
        }
        #endregion Upgrade CanParentRecordXXX Methods
        #region Upgrade CanChildrenRecordXXX Methods
        /// <summary>
        /// Upward walk like the man/equipment-hours one, but for CanRecordCosts and
        /// CanRecordProgress. A null set turns that kind off completely: it is neither written nor
        /// propagated. For example, passing null for upgradedProgressUids upgrades only
        /// CanChildrenRecordCosts.
        /// </summary>
        private void UpgradeCanChildrenRecordXXX(DataRow row, bool canRecordCosts, bool canRecordProgress,
            HashSet<Guid> upgradedCostUids, HashSet<Guid> upgradedProgressUids, 
            UpgradeHelper upgradeHelper)
        {
            // Set CanChildrenRecordCosts if not already done
            // If ParentUid is populated, then walk up the chain setting 
            //   CanChildrenRecordCosts if not already done

            Guid uid = DataAccessManager.GetSafeDbGuid(row[TableColumns.UID]);
            // A null set counts as already done, so a call with both sets null returns at once.
            if ((upgradedCostUids == null || upgradedCostUids.Contains(uid)) &&
                (upgradedProgressUids == null || upgradedProgressUids.Contains(uid)))
            {
                return;
            }

            bool changed = false;

            if (upgradedCostUids != null)
            {
                if (canRecordCosts)
                {
                    // Add returning false means the ancestors above this row were already marked
                    // for costs, so no change is recorded for that kind.
                    if (upgradedCostUids.Add(uid))
                    {
                        row[TableColumns.CanChildrenRecordCosts] = true;
                        changed = true;
                    }
                }
                else if (DataAccessManager.GetSafeDbBool(row[TableColumns.CanRecordCosts]))
                {
                    // A row that can record costs itself makes its parent a row with a child that
                    // can. The flag is carried upward without setting this row's own
                    // CanChildrenRecordCosts.
                    canRecordCosts = true;
                    changed = true;
                }
            }

            if (upgradedProgressUids != null)
            {
                if (canRecordProgress)
                {
                    if (upgradedProgressUids.Add(uid))
                    {
                        row[TableColumns.CanChildrenRecordProgress] = true;
                        changed = true;
                    }
                }
                else if (DataAccessManager.GetSafeDbBool(row[TableColumns.CanRecordProgress]))
                {
                    canRecordProgress = true;
                    changed = true;
                }
            }

            // The walk continues only on change. It ends at the root or at a parent UID with no
            // indexed row.
            if (changed)
            {
                Guid parentProgressItemUid = DataAccessManager.GetSafeDbGuid(row[TableColumns.ParentUID]);
                DataRow parentProgressItemRow = upgradeHelper.GetProgressItemRowByUid(parentProgressItemUid);
                if (parentProgressItemRow != null)
                {
                    this.UpgradeCanChildrenRecordXXX(parentProgressItemRow, canRecordCosts, canRecordProgress, upgradedCostUids, upgradedProgressUids, upgradeHelper);
                }
            }
        }
        #endregion Upgrade CanChildrenRecordXXX Methods
		#endregion Class Methods
		
		#region Overriding Methods
        /// <summary>
        /// Gets the type for a particular enumerated column.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public override Type GetEnumeration(string columnName)
        {
            // Columns listed here resolve to their enum types. Every other column is left to the
            // base factory.
            if (columnName == TableColumns.PredefinedID)
            {
                return typeof(ProgressItem.PredefinedItemIds);
            }
            else if (columnName == TableColumns.ProductionDriver)
            {
                return typeof(CostItem.ProductionDrivers);
            }
            else if (columnName == TableColumns.AllowAsBuiltChoiceId)
            {
                return typeof(CostItem.AllowAsBuiltChoices);
            }
            else if (columnName == TableColumns.ForecastAverageRangeIntervalType)
            {
                return typeof(ProgressItem.ForecastAverageRangeIntervalTypes);
            }
            else if (columnName == TableColumns.ForecastAverageRangeOption)
            {
                return typeof(ProgressItem.ForecastAverageRangeOptions);
            }

            return base.GetEnumeration(columnName);
        }

        /// <summary>
        /// Populates the predefined values for a column.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        protected override object[] GetPredefinedValuesInternal(string columnName)
        {
            // The displayed production driver and the AllowAsBuiltChoice display column get their
            // choice lists here. The enum-typed AllowAsBuiltChoiceId column is handled in
            // GetEnumeration instead.
            if (columnName == TableColumns.DisplayedProductionDriver)
            {
                return mPredefinedProductionDrivers;
            }
            else if (columnName == TableColumns.AllowAsBuiltChoice)
            {
                return CostItemFactory.PredefinedAllowAsBuiltChoices;
            }

            return base.GetPredefinedValuesInternal(columnName);
        }
        #endregion Overriding Methods

        /// <summary>
        /// Mutable settings holder: an enabled switch plus start and end dates, which are nullable
        /// so either may be left unset.
        /// </summary>
        public class DateFilterSettings
        {
            public bool Enabled;
            public DateTime? StartDate;
            public DateTime? EndDate;
        }

		/// <summary>
		/// Builds lookup dictionaries once from the progress-item table and its sibling tables in
		/// the same DataSet. The recursive upgrade methods use it for parent, child and cost-item
		/// lookups instead of scanning tables. Rows in the Deleted or Detached state are left out
		/// of every index.
		/// </summary>
		private class UpgradeHelper
		{
            /// <summary>
            /// Two-way map between forecast method UID and description. If two methods share a
            /// description, the one read last wins in the reverse map.
            /// </summary>
            private Dictionary<Guid, string> mForecastMethodDescriptionByUid = new Dictionary<Guid, string>();
            private Dictionary<string, Guid> mForecastMethodUidByDescription = new Dictionary<string, Guid>();
            /// <summary>
            /// Child lists keyed by parent UID. Only leg rows with a non-empty ParentUID are added,
            /// in table order.
            /// </summary>
            private Dictionary<Guid, List<DataRow>> mProgressItemRowsByParentUid = new Dictionary<Guid, List<DataRow>>();
            /// <summary>
            /// Cost item UID to leg row. A later leg with the same CostItemUID overwrites an
            /// earlier one.
            /// </summary>
            private Dictionary<Guid, DataRow> mProgressItemRowByCostItemUid = new Dictionary<Guid,DataRow>();
            /// <summary>
            /// Holds every live progress item of any predefined id, unlike the leg-only maps.
            /// </summary>
            private Dictionary<Guid, DataRow> mProgressItemRowByUid = new Dictionary<Guid,DataRow>();

            /// <summary>
            /// Progress items that have HasCostsRecorded, or that have at least one detail row with
            /// an expense row.
            /// </summary>
            private Dictionary<Guid, DataRow> mProgressItemsWithCostsOrExpensesByUid = new Dictionary<Guid, DataRow>();

            public UpgradeHelper(DataTable progressItemsTable)
            {
                // The forecast method, detail and detail-expense tables must be in the same
                // DataSet as progressItemsTable, looked up by each factory's TableName. The cast
                // is what exposes TableName on the forecast method and expense factories.
                foreach (DataRow forecastMethodRow in progressItemsTable.DataSet.Tables[((BusinessObjectFactory)ForecastMethodFactory.GetFactory()).TableName].Rows.OfType<DataRow>())
                {
                    if (forecastMethodRow.RowState != DataRowState.Deleted && 
                        forecastMethodRow.RowState != DataRowState.Detached)
                    {
                        Guid forecastMethodUid = DataAccessManager.GetSafeDbGuid(forecastMethodRow[TableColumns.UID]);
                        string forecastMethodDescription = DataAccessManager.GetSafeDbString(forecastMethodRow[TableColumns.Description]);
                        this.mForecastMethodDescriptionByUid[forecastMethodUid] = forecastMethodDescription;
                        this.mForecastMethodUidByDescription[forecastMethodDescription] = forecastMethodUid;
                    }
                }

                var progressItemDetailTable = progressItemsTable.DataSet.Tables[ProgressItemDetailFactory.GetFactory().TableName];

                var progressItemExpensesTable = progressItemsTable.DataSet.Tables[((BusinessObjectFactory)ProgressItemDetailExpenseFactory.GetFactory()).TableName];
                foreach (DataRow progressItemRow in progressItemsTable.Rows.OfType<DataRow>())
                {
                    if (progressItemRow.RowState != DataRowState.Deleted && 
                        progressItemRow.RowState != DataRowState.Detached)
                    {
                        Guid progressItemUid = DataAccessManager.GetSafeDbGuid(progressItemRow[TableColumns.UID]);
                        mProgressItemRowByUid[progressItemUid] = progressItemRow;

                        // HasCostsRecorded is checked first, so the Select scans over details and
                        // their expenses run only for rows without that flag. Any() stops at the
                        // first detail with an expense.
                        if (DataAccessManager.GetSafeDbBool(progressItemRow[TableColumns.HasCostsRecorded])
                            || progressItemDetailTable.Select(string.Format("{0}={1}",
                                TableColumns.ProgressItemUID, DataAccessManager.PrepForSql(progressItemUid)))
                            .Any(dr => progressItemExpensesTable.Select(string.Format("{0}={1}",
                                TableColumns.ProgressItemDetailUID, DataAccessManager.PrepForSql(DataAccessManager.GetSafeDbGuid(dr[TableColumns.UID])))).Any()))
                        {
                            this.mProgressItemsWithCostsOrExpensesByUid[progressItemUid] = progressItemRow;
                        }

                        if (DataAccessManager.GetSafeDbInt(progressItemRow[TableColumns.PredefinedID]) == (int)ProgressItem.PredefinedItemIds.Leg)
                        {
                            Guid costItemUid = DataAccessManager.GetSafeDbGuid(progressItemRow[TableColumns.CostItemUID]);
                            this.mProgressItemRowByCostItemUid[costItemUid] = progressItemRow;

                            Guid parentProgressItemUid = DataAccessManager.GetSafeDbGuid(progressItemRow[TableColumns.ParentUID]);
                            // A leg with an empty ParentUID is taken as the root. If several legs
                            // have one, the last one read becomes RootProgressItemRow.
                            if (parentProgressItemUid == Guid.Empty)
                            {
                                this.RootProgressItemRow = progressItemRow;
                            }
                            else
                            {
                                List<DataRow> childProgressItemRows;
                                // The list is created on first use for each parent, so every key
                                // in the map has at least one child.
                                if (!this.mProgressItemRowsByParentUid.TryGetValue(parentProgressItemUid, out childProgressItemRows) || childProgressItemRows == null)
                                {
                                    childProgressItemRows = new List<DataRow>();
                                    this.mProgressItemRowsByParentUid[parentProgressItemUid] = childProgressItemRows;
                                }

                                childProgressItemRows.Add(progressItemRow);
                            }
                        }
                    }
                }
            }


            /// <summary>
            /// Returns the dictionary's live value collection, with one row per progress item UID.
            /// </summary>
            public IEnumerable<DataRow> GetProgressItemsWithCostsOrExpenses()
            {
                return this.mProgressItemsWithCostsOrExpensesByUid.Values;
            }

            /// <summary>
            /// True when progressItem is a leg and some other row with a different UID has a
            /// WbsCode that CostItem.IsSameLeg matches. Non-leg items and a null WbsCode give
            /// false. The loop stops at the first match.
            /// </summary>
            public static bool IsAnySameLeg(DataRow progressItem, IEnumerable<DataRow> otherProgressItems)
            {
                bool isAnySameLeg = false;

                if (DataAccessManager.GetSafeDbInt(progressItem[TableColumns.PredefinedID]) == (int)ProgressItem.PredefinedItemIds.Leg)
                {
                    string wbsCode = DataAccessManager.GetSafeDbString(progressItem[TableColumns.WbsCode]);
                    if (wbsCode != null)
                    {
                        foreach (DataRow otherProgressItem in otherProgressItems)
                        {
                            if (!object.Equals(otherProgressItem[TableColumns.UID], progressItem[TableColumns.UID]) && 
                                CostItem.IsSameLeg(wbsCode, DataAccessManager.GetSafeDbString(otherProgressItem[TableColumns.WbsCode])))
                            {
                                isAnySameLeg = true;
                                break;
                            }
                        }
                    }
                }

                return isAnySameLeg;
            }

            /// <summary>
            /// Returns null for an unknown UID.
            /// </summary>
            public string GetForecastMethodDescription(Guid forecastMethodUid)
            {
                if (!this.mForecastMethodDescriptionByUid.ContainsKey(forecastMethodUid))
                {
                    return null;
                }

                return this.mForecastMethodDescriptionByUid[forecastMethodUid];
            }

            /// <summary>
            /// Returns Guid.Empty for a null or unknown description. The null check is needed
            /// because Dictionary.ContainsKey throws on a null key.
            /// </summary>
            public Guid GetForecastMethodUid(string forecastMethodDescription)
            {
                if (forecastMethodDescription == null || !this.mForecastMethodUidByDescription.ContainsKey(forecastMethodDescription))
                {
                    return Guid.Empty;
                }

                return this.mForecastMethodUidByDescription[forecastMethodDescription];
            }

            /// <summary>
            /// Set only while the constructor indexes legs. It stays null if no leg has an empty
            /// ParentUID.
            /// </summary>
            public DataRow RootProgressItemRow
            {
                get;
                private set;
            }

            /// <summary>
            /// Returns the stored list itself, not a copy, or null when the parent has no indexed
            /// leg children.
            /// </summary>
            public List<DataRow> GetProgressItemRowsByParentUid(Guid parentUid)
            {
                if (!this.mProgressItemRowsByParentUid.ContainsKey(parentUid))
                {
                    return null;
                }

                return this.mProgressItemRowsByParentUid[parentUid];
            }

            public DataRow GetProgressItemRowByCostItemUid(Guid costItemUid)
            {
                if (!this.mProgressItemRowByCostItemUid.ContainsKey(costItemUid))
                {
                    return null;
                }

                return this.mProgressItemRowByCostItemUid[costItemUid];
            }

            /// <summary>
            /// The upward walks rely on the null returned for an unknown UID to end at the root.
            /// </summary>
            public DataRow GetProgressItemRowByUid(Guid uid)
            {
                if (!this.mProgressItemRowByUid.ContainsKey(uid))
                {
                    return null;
                }

                return this.mProgressItemRowByUid[uid];
            }
        }

        private partial class DownloadValidator : IDisposable
        {
            /// <summary>
            /// State for a download validation run: the job, the factory instance, the downloaded
            /// timesheet data, and whether orphan details are to be deleted.
            /// </summary>
            private Job mJob;
            private ProgressItemFactory mFactory;
            private DownloadedTimesheetData mTimesheetDetails;
            private bool mDeleteOrphanDetails;

            /// <summary>
            /// Per-progress-item caches of whether costs and progress exist, keyed by ProgressItem,
            /// so lookups use that type's equality.
            /// </summary>
            private Dictionary<ProgressItem, bool> mHasCostsByProgressItem;
            private Dictionary<ProgressItem, bool> mHasProgressByProgressItem;

            /// <summary>
            /// Matching per-progress-item caches of whether costs and progress are allowed.
            /// </summary>
            private Dictionary<ProgressItem, bool> mCanHaveCostsByProgressItem;
            private Dictionary<ProgressItem, bool> mCanHaveProgressByProgressItem;

            /// <summary>
            /// Details grouped by progress item, each kept in an untyped ArrayList.
            /// </summary>
            private Dictionary<ProgressItem, ArrayList> mDetailsByProgressItem;

            /// <summary>
            /// Stores the arguments, takes the shared factory from GetFactory, and starts every
            /// cache empty. Nothing is loaded or validated here.
            /// </summary>
            public DownloadValidator(Job job, DownloadedTimesheetData timesheetDetails, bool deleteOrphanDetails)
            {
                this.mJob = job;
                this.mFactory = ProgressItemFactory.GetFactory();
                this.mTimesheetDetails = timesheetDetails;
                this.mDeleteOrphanDetails = deleteOrphanDetails;

                this.mHasCostsByProgressItem = new Dictionary<ProgressItem, bool>();
                this.mHasProgressByProgressItem = new Dictionary<ProgressItem, bool>();

                this.mCanHaveCostsByProgressItem = new Dictionary<ProgressItem, bool>();
                this.mCanHaveProgressByProgressItem = new Dictionary<ProgressItem, bool>();

                this.mDetailsByProgressItem = new Dictionary<ProgressItem, ArrayList>();
            }            
        }
    }
}
