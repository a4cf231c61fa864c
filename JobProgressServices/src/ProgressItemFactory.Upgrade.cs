/*
 * Migrates the row values of a job's progress item table and its related tables (cost items,
 * progress details, detail expenses, forecast history and forecast methods) inside one DataSet.
 * UpgradeData runs its steps in a fixed order, and most of them run only when
 * originalVersionNumber is older than that step's threshold. Some steps read flags that an earlier
 * step has just written: the forecast method checks read HasParentWithProgressRecorded, which is
 * set immediately before them. Flag propagation looks up each cost item's progress row through an
 * UpgradeHelper built from the table. It then climbs ParentUID links, and sets of already-updated
 * UIDs cut off repeated climbs. The forecast helpers pick the first valid method from a preference
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;
using Configuration = TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItemFactory
        : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
    {
        /// <summary>
        /// Steps are independent if blocks checked one after another, so data several versions old
        /// passes through every step newer than it, oldest first. The library-job deletion and the
        /// final forecast method replacement have no version check and run on every call.
        /// </summary>
        protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
        {
            #region UpgradeData_asof_2005.2.0
            // IsVersionOlder compares originalVersionNumber with the literal threshold, so data at
            // or above 2005.2 skips this block.
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2005.2"))
            {
                // One list is shared by both loops, so Leg rows are added before Account rows in
                // whatever UpgradePlannedToDateCosts puts into it.
                ArrayList snapshotItems = new ArrayList();

                // Only rows without recorded costs are passed on; rows with HasCostsRecorded true
                // keep their values.
                foreach (DataRow row in table.Select(string.Format("HasCostsRecorded = false AND PredefinedID = {0}", (int)ProgressItem.PredefinedItemIds.Leg)))
                    UpgradePlannedToDateCosts(row, snapshotItems);

                // Account rows are done second, after every Leg row.
                foreach (DataRow row in table.Select(string.Format("HasCostsRecorded = false AND PredefinedID = {0}", (int)ProgressItem.PredefinedItemIds.Account)))
                    UpgradePlannedToDateCosts(row, snapshotItems);
            }
            #endregion UpgradeData_asof_2005.2.0
            #region UpgradeData_asof_12.0.0.22
            // Sets the as-built choice on both kinds of progress row. Account rows get a flat
            // value, and Leg rows get values that come down the cost item tree.
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.0.0.22"))
            {
                #region Set AllowAsBuiltChoice on printing prog items.
                foreach (DataRow row in table.Select($"PredefinedID = {(int)ProgressItem.PredefinedItemIds.Account}"))
                {
                    // Writing to a Deleted row throws, and a Detached row is no longer in the
                    // table, so both states are skipped here and in the later loops.
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        // Every live Account row gets MANUALLY with IsDelta false, whatever it
                        // held before.
                        row["AllowAsBuiltChoiceId"] = (int)CostItem.AllowAsBuiltChoices.MANUALLY;
                        row["IsDelta"] = false;
                    }
                }
                #endregion Set AllowAsBuiltChoice on printing prog items.
                #region Set AllowAsBuiltChoice on the non-printing prog items.
                {
                    // Sorting by HiddenSort makes the first row the start of the tree walk below.
                    // A null filter returns all current rows.
                    var costItemRows = table.DataSet.Tables[CostItemFactory.GetFactory().TableName].Select(
                        filterExpression: null, sort: "HiddenSort");

                    // With no cost items there is no tree, and the whole Leg-row part is skipped.
                    var firstCostItemRow = costItemRows.FirstOrDefault();
                    if (firstCostItemRow != null)
                    {
                        // Map the CostItem.UID to CostItemRow.
                        var costItemUidsMap
                            = costItemRows.ToDictionary(
                                row => DataAccessManager.GetSafeDbGuid(row["UID"]), row => row);

                        // Map the CostItem.ParentUID to all its immediate CostItem.UID children.
                        // NOTE: Children come in arbitrary order.
                        var costItemParentUidsMap
                            = new Dictionary<Guid, List<Guid>>();

                        // Builds the parent-to-children lists in a single pass over the UID map.
                        // ToDictionary above throws ArgumentException if two cost items share a
                        // UID.
                        foreach (var kvp in costItemUidsMap)
                        {
                            Guid costItemUid = kvp.Key;
                            Guid parentUid = DataAccessManager.GetSafeDbGuid(kvp.Value["ParentUID"]);
                            // A ParentUID that is empty or not among the cost items leaves the
                            // item out of every child list, so such an item is treated as top
                            // level.
                            if (parentUid != Guid.Empty && costItemUidsMap.ContainsKey(parentUid))
                            {
                                List<Guid> immediateChildCostItemUids;
                                // The null check also replaces a list that was stored as null. In
                                // practice only a missing key creates a new list, since this code
                                // never stores null.
                                if (!costItemParentUidsMap.TryGetValue(parentUid, out immediateChildCostItemUids) || immediateChildCostItemUids == null)
                                {
                                    immediateChildCostItemUids = new List<Guid>();
                                    costItemParentUidsMap[parentUid] = immediateChildCostItemUids;
                                }

                                immediateChildCostItemUids.Add(costItemUid);
                            }
                        }

                        // Map the CostItem.UID to MAIN ProgressItemRow.
                        var progressItemUidsMap
                            = table.Select($"PredefinedID = {(int)ProgressItem.PredefinedItemIds.Leg}")
                                .ToDictionary(row => DataAccessManager.GetSafeDbGuid(row["CostItemUID"]), row => row);

                        // The Leg progress rows are keyed by their CostItemUID, and a duplicate
                        // key throws. The walk starts at the first cost item by HiddenSort and
                        // uses MANUALLY as the starting choice, with the three maps passed for
                        // parent, child and progress-row lookups.
                        UpgradeAllowAsBuiltChoicesRecursively(
                            firstCostItemRow,
                            costItemUidsMap,
                            costItemParentUidsMap,
                            progressItemUidsMap,
                            CostItem.AllowAsBuiltChoices.MANUALLY);
                    }
                }
                #endregion Set AllowAsBuiltChoice on the non-printing prog items.
            }
            #endregion UpgradeData_asof_12.0.0.22
            #region UpgradeData_asof_12.0.0.24
            // Rebuilds HasChildrenWithCostsRecorded and HasChildrenWithProgressRecorded by
            // climbing from every progress row that has its own costs or progress. The two sets
            // are shared across all calls, so each ancestor is marked at most once per flag.
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.0.0.24"))
            {
                var upgradeHelper = new UpgradeHelper(table);
                var processedCostUids = new HashSet<Guid>();
                var processedProgressUids = new HashSet<Guid>();

                // We need to traverse the cost items rows in reverse DFS order.
                foreach (var costItemRow in table.DataSet.Tables[CostItemFactory.GetFactory().TableName]
                    .Select(filterExpression: null, sort: "HiddenSort DESC"))
                {
                    // Get the UIDs and rows in question.
                    var costItemUid = DataAccessManager.GetSafeDbGuid(costItemRow["UID"]);
                    // Cost items with no matching progress row are skipped.
                    var progressItemRow = upgradeHelper.GetProgressItemRowByCostItemUid(costItemUid);
                    if (progressItemRow != null)
                    {
                        // Passing false for both flags makes the callee start from this row's own
                        // HasCostsRecorded and HasProgressRecorded values.
                        UpgradeHasChildrenWithCostsProgressRecorded(
                            progressItemRow,
                            hasCostsRecorded: false,
                            hasProgressRecorded: false,
                            upgradedCostUids: processedCostUids,
                            upgradedProgressUids: processedProgressUids,
                            upgradeHelper: upgradeHelper);
                    }
                }

                // Upgrade the printing rows.
                foreach (var row in table.Select($"PredefinedID = {(int)ProgressItem.PredefinedItemIds.Account}"))
                {
                    // Account rows never have children flags, so they are cleared after the climb.
                    // The climb may have reached them.
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        row["HasChildrenWithCostsRecorded"] = false;
                        row["HasChildrenWithProgressRecorded"] = false;
                    }
                }
            }
            #endregion UpgradeData_asof_12.0.0.24
            #region UpgradeData_asof_12.0.0.25
            // Recomputes the hours flags from the detail rows. Each live progress row is true when
            // at least one of its details has ManHours (or EquipHours) that BusinessObject.IsZero
            // does not treat as zero. A row with no details gets false for both.
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.0.0.25"))
            {
                DataTable detailTable = table.DataSet.Tables[ProgressItemDetailFactory.GetFactory().TableName];

                foreach (DataRow row in table.Rows.OfType<DataRow>())
                {
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        // The man-hours and equip-hours checks each run their own Select with the
                        // same ProgressItemUID filter.
                        row["HasManHoursRecorded"]
                            = detailTable.Select(
                                $"ProgressItemUID={DataAccessManager.PrepForSql(DataAccessManager.GetSafeDbGuid(row["UID"]))}")
                                .Any(detail => !BusinessObject.IsZero(DataAccessManager.GetSafeDbDouble(detail["ManHours"])));

                        row["HasEquipHoursRecorded"]
                            = detailTable.Select(
                                $"ProgressItemUID={DataAccessManager.PrepForSql(DataAccessManager.GetSafeDbGuid(row["UID"]))}")
                                .Any(detail => !BusinessObject.IsZero(DataAccessManager.GetSafeDbDouble(detail["EquipHours"])));
                    }
                }

            }
            #endregion UpgradeData_asof_12.0.0.25
            #region UpgradeData_asof_12.0.0.27
            // Library jobs lose all progress data on every call. Forecast history, detail expenses
            // and details are deleted first, and the progress item rows last.
            if (job.IsLibraryJob)
            {
                foreach (DataRow row in table.DataSet.Tables[ForecastHistoryItemFactory.GetFactory().TableName].Rows.OfType<DataRow>())
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached) row.Delete();

                foreach (DataRow row in table.DataSet.Tables[ProgressItemDetailExpenseFactory.GetFactory().TableName].Rows.OfType<DataRow>())
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached) row.Delete();

                foreach (DataRow row in table.DataSet.Tables[ProgressItemDetailFactory.GetFactory().TableName].Rows.OfType<DataRow>())
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached) row.Delete();

                foreach (DataRow row in table.Rows.OfType<DataRow>())
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached) row.Delete();
            }
            #endregion UpgradeData_asof_12.0.0.27
            #region UpgradeData_asof_12.0.0.28
            // Rows.OfType includes rows in every state, Deleted ones too. So this block runs only
            // when the detail table holds no rows at all, and it then deletes the forecast history
            // and every progress item.
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.0.0.28") &&
                 !table.DataSet.Tables[ProgressItemDetailFactory.GetFactory().TableName].Rows.OfType<DataRow>().Any())
            {
                foreach (DataRow row in table.DataSet.Tables[ForecastHistoryItemFactory.GetFactory().TableName].Rows.OfType<DataRow>())
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached) row.Delete();

                foreach (DataRow row in table.Rows.OfType<DataRow>())
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached) row.Delete();
            }
            #endregion UpgradeData_asof_12.0.0.28
            #region UpgradeData_asof_12.0.0.31
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.0.0.31"))
            {
                if (table.Rows.OfType<DataRow>().Any(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached))
                {
                    var upgradeHelper = new UpgradeHelper(table);
                    var processedManHoursUids = new HashSet<Guid>();
                    var processedEquipHoursUids = new HashSet<Guid>();

                    // We need to traverse the cost items rows in reverse DFS order.
                    foreach (var costItemRow in table.DataSet.Tables[CostItemFactory.GetFactory().TableName]
                        .Select(filterExpression: null, sort: "HiddenSort DESC"))
                    {
                        // Get the UIDs and rows in question.
                        var costItemUid = DataAccessManager.GetSafeDbGuid(costItemRow["UID"]);
                        var progressItemRow = upgradeHelper.GetProgressItemRowByCostItemUid(costItemUid);
                        if (progressItemRow != null)
                        {
                            // Both hour flags start false so the callee can read them from this
                            // row. The two sets keep ancestors from being marked twice.
                            UpgradeHasChildrenWithManEquipHoursRecorded(
                                progressItemRow,
                                hasManHoursRecorded: false,
                                hasEquipHoursRecorded: false,
                                upgradedManHourUids: processedManHoursUids,
                                upgradedEquipHourUids: processedEquipHoursUids,
                                upgradeHelper: upgradeHelper);
                        }
                    }

                    // Upgrade the printing rows.
                    foreach (var row in table.Select($"PredefinedID = {(int)ProgressItem.PredefinedItemIds.Account}"))
                    {
                        // Account rows are cleared afterwards, as in the costs/progress step.
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            row["HasChildrenWithManHoursRecorded"] = false;
                            row["HasChildrenWithEquipHoursRecorded"] = false;
                        }
                    }
                }
            }
            #endregion UpgradeData_asof_12.0.0.31
            #region UpgradeData_asof_12.0.0.34
            // Sets the HasParentWith flags first, because the forecast method validity rules below
            // read HasParentWithProgressRecorded. Running the forecast checks before the flags are
            // set would judge rows on stale values.
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.0.0.34"))
            {
                if (table.Rows.OfType<DataRow>().Any(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached))
                {
                    var upgradeHelper = new UpgradeHelper(table);

                    // Account rows get all four parent flags cleared. The top-down walk below sets
                    // them on the rows it reaches.
                    foreach (var row in table.Select($"PredefinedID = {(int)ProgressItem.PredefinedItemIds.Account}"))
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            row["HasParentWithCostsRecorded"] = false;
                            row["HasParentWithProgressRecorded"] = false;
                            row["HasParentWithManHoursRecorded"] = false;
                            row["HasParentWithEquipHoursRecorded"] = false;
                        }
                    }

                    // The parent-flag walk starts at the helper's root row with all four inherited
                    // flags false. Without a root row the parent flags are not set.
                    if (upgradeHelper.RootProgressItemRow != null)
                    {
                        UpgradeHasParentWithXXXRecorded(
                            upgradeHelper.RootProgressItemRow,
                            hasParentWithCostsRecorded: false,
                            hasParentWithProgressRecorded: false,
                            hasParentWithManHoursRecorded: false,
                            hasParentWithEquipHoursRecorded: false,
                            upgradeHelper: upgradeHelper);
                    }

                    // Account rows whose current forecast method fails the rules are given the
                    // first valid method from the preference list.
                    foreach (var row in table.Select($"PredefinedID = {(int)ProgressItem.PredefinedItemIds.Account}"))
                    {
                        if (row.RowState != DataRowState.Deleted
                            && row.RowState != DataRowState.Detached
                            && !IsForecastMethodValid(job, row, upgradeHelper))
                        {
                            row["ForecastMethodUID"] = GetValidForecastMethodUid(job, row, upgradeHelper);
                        }
                    }

                    // Then every progress row found through a cost item is checked the same way,
                    // leaves first because of the HiddenSort DESC order. The Subordinates rule
                    // reads the children's methods, so children are fixed before their parents.
                    foreach (var costItemRow in table.DataSet.Tables[CostItemFactory.GetFactory().TableName]
                        .Select(filterExpression: null, sort: "HiddenSort DESC"))
                    {
                        var costItemUid = DataAccessManager.GetSafeDbGuid(costItemRow["UID"]);
                        var progressItemRow = upgradeHelper.GetProgressItemRowByCostItemUid(costItemUid);
                        if (progressItemRow != null && !IsForecastMethodValid(job, progressItemRow, upgradeHelper))
                        {
                            progressItemRow["ForecastMethodUID"] = GetValidForecastMethodUid(job, progressItemRow, upgradeHelper);
                        }
                    }
                }
            }
            #endregion UpgradeData_asof_12.0.0.34
            #region UpgradeData_asof_12.0.0.39
            // Rebuilds the CanParentRecord and CanChildrenRecord flags. Account rows are cleared
            // first, then the parent flags are pushed down from the root and the children flags
            // are climbed up from every row.
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.0.0.39"))
            {
                if (table.Rows.OfType<DataRow>().Any(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached))
                {
                    foreach (var row in table.Select($"PredefinedID = {(int)ProgressItem.PredefinedItemIds.Account}"))
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            row["CanParentRecordCosts"] = false;
                            row["CanParentRecordProgress"] = false;
                            row["CanChildrenRecordCosts"] = false;
                            row["CanChildrenRecordProgress"] = false;
                        }
                    }

                    {
                        var upgradeHelper = new UpgradeHelper(table);

                        // Both parent flags start false at the root. The walk is skipped when
                        // there is no root row.
                        if (upgradeHelper.RootProgressItemRow != null)
                        {
                            UpgradeCanParentRecordXXX(
                                row: upgradeHelper.RootProgressItemRow,
                                canParentRecordCosts: false,
                                canParentRecordProgress: false,
                                upgradeHelper: upgradeHelper);
                        }

                        {
                            var processedParentUids = new HashSet<Guid>();
                            var processedChildrenUids = new HashSet<Guid>();

                            // We need to traverse the cost items rows in reverse DFS order.
                            foreach (var costItemRow in table.DataSet.Tables[CostItemFactory.GetFactory().TableName]
                                .Select(filterExpression: null, sort: "HiddenSort DESC"))
                            {
                                // Get the UIDs and rows in question.
                                var costItemUid = DataAccessManager.GetSafeDbGuid(costItemRow["UID"]);
                                var progressItemRow = upgradeHelper.GetProgressItemRowByCostItemUid(costItemUid);
                                if (progressItemRow != null)
                                {
                                    // The two sets are handed to UpgradeCanChildrenRecordXXX as
                                    // they stand and are shared across all rows of this pass.
                                    UpgradeCanChildrenRecordXXX(
                                        progressItemRow,
                                        canRecordCosts: false,
                                        canRecordProgress: false,
                                        upgradedCostUids: processedChildrenUids,
                                        upgradedProgressUids: processedParentUids,
                                        upgradeHelper: upgradeHelper);
                                }
                            }

                            // Every live progress row, Account rows included, copies its current
                            // ForecastMethodUID into ForecastMethodByUserUID.
                            foreach (var row in table.Rows.OfType<DataRow>())
                            {
                                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                                {
                                    row["ForecastMethodByUserUID"] = DataAccessManager.GetSafeDbGuid(row["ForecastMethodUID"]);
                                }
                            }
                        }
                    }
                }
            }
            #endregion UpgradeData_asof_12.0.0.39
            #region UpgradeData_asof_12.1.0.5
            // Turns off CanRecordCosts on Leg rows that share a leg with a row holding costs or
            // expenses. The parent and children cost flags are then propagated again.
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.1.0.5"))
            {
                if (table.Rows.OfType<DataRow>().Any(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached))
                {
                    var upgradeHelper = new UpgradeHelper(table);

                    // ToList materialises the rows once, so IsAnySameLeg scans a fixed list for
                    // every Leg row.
                    var rowsWithCostsOrExpenses = upgradeHelper.GetProgressItemsWithCostsOrExpenses().ToList();

                    // Only Leg rows that currently allow costs are checked. A true flag with a
                    // matching leg becomes false, and every other row keeps its value.
                    foreach (var row in table.Select($"PredefinedID = {(int)ProgressItem.PredefinedItemIds.Leg}"))
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                            && DataAccessManager.GetSafeDbBool(row["CanRecordCosts"]) == true
                            && UpgradeHelper.IsAnySameLeg(row, rowsWithCostsOrExpenses))
                        {
                            row["CanRecordCosts"] = false;
                        }
                    }

                    if (upgradeHelper.RootProgressItemRow != null)
                    {
                        UpgradeCanParentRecordXXX(
                            row: upgradeHelper.RootProgressItemRow,
                            canParentRecordCosts: false,
                            canParentRecordProgress: null,
                            upgradeHelper: upgradeHelper);
                    }

                    {
                        // The progress set is null here, while the children set is new for this
                        // pass.
                        HashSet<Guid> processedParentUids = null;
                        var processedChildrenUids = new HashSet<Guid>();

                        // We need to traverse the cost items rows in reverse DFS order.
                        foreach (var costItemRow in table.DataSet.Tables[CostItemFactory.GetFactory().TableName]
                            .Select(filterExpression: null, sort: "HiddenSort DESC"))
                        {
                            // Get the UIDs and rows in question.
                            var costItemUid = DataAccessManager.GetSafeDbGuid(costItemRow["UID"]);
                            var progressItemRow = upgradeHelper.GetProgressItemRowByCostItemUid(costItemUid);
                            if (progressItemRow != null)
                            {
                                UpgradeCanChildrenRecordXXX(
                                    progressItemRow,
                                    canRecordCosts: false,
                                    canRecordProgress: false,
                                    upgradedCostUids: processedChildrenUids,
                                    upgradedProgressUids: processedParentUids,
                                    upgradeHelper: upgradeHelper);
                            }
                        }
                    }
                }
            }
            #endregion UpgradeData_asof_12.1.0.5
            #region UpgradeData_asof_13.0.0.20
            // Splits the old ForecastAverageRangeOption into an option and an interval type.
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "13.0.0.20"))
            {
                if (table.Rows.OfType<DataRow>().Any(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached))
                {
                    foreach (var row in table.Rows.OfType<DataRow>())
                    {
                        if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        {
                            var safeOption = DataAccessManager.GetSafeDbInt(row["ForecastAverageRangeOption"]);
                            // Values above 1 become option 2, and the old value moves to
                            // ForecastAverageRangeIntervalType. For example, 4 becomes option 2
                            // with interval type 4. Values 0 and 1 stay as they are.
                            if (safeOption > 1)
                            {
                                row["ForecastAverageRangeOption"] = 2;
                                row["ForecastAverageRangeIntervalType"] = safeOption;
                            }
                        }
                    }
                }
            }
            #endregion UpgradeData_asof_13.0.0.20
            // Runs on every call with no version check. Once the old method row is deleted,
            // DataTable.Select skips it, so later calls find nothing to do.
            UpgradeMostRecentProductionForecastMethod(job, table);
        }

        /// <summary>
        /// Replaces the 'Most Recent Production' forecast method with 'Latest As-Built Production'.
        /// It rewrites the progress item and forecast history references, then deletes the old
        /// method row. If only the old method exists, it logs an alert and changes nothing.
        /// </summary>
        private static void UpgradeMostRecentProductionForecastMethod(Job job, DataTable table)
        {
            var forecastMethodsTable = table.DataSet.Tables[ForecastMethodFactory.GetFactory().TableName];
            var historyItemTable = table.DataSet.Tables[ForecastHistoryItemFactory.GetFactory().TableName];
            // FirstOrDefault takes the first match, so only that one row is replaced if several
            // share the description.
            var mostRecentProductionForecastMethodTasksRow = forecastMethodsTable.Select($"Description = 'Most Recent Production'").FirstOrDefault();
            if (mostRecentProductionForecastMethodTasksRow != null)
            {
                var latestAsBuiltProductionForecastMethodRow = forecastMethodsTable.Select(
                    $"Description = {DataAccessManager.PrepForSql("Latest As-Built Production")}").FirstOrDefault();

                if (latestAsBuiltProductionForecastMethodRow != null)
                {
                    var latestAsBuiltProductionForecastMethodUid = DataAccessManager.GetSafeDbGuid(latestAsBuiltProductionForecastMethodRow["UID"]);
                    var mostRecentProductionForecastMethodUid = DataAccessManager.GetSafeDbGuid(mostRecentProductionForecastMethodTasksRow["UID"]);
                    // The OR filter finds rows that use the old method in either column. The
                    // checks below then rewrite only the column that matches, so the other column
                    // keeps its value.
                    var progressItemRows =
                        table.Select($"ForecastMethodUID={DataAccessManager.PrepForSql(mostRecentProductionForecastMethodUid)} OR ForecastMethodByUserUID={DataAccessManager.PrepForSql(mostRecentProductionForecastMethodUid)}");

                    foreach (var progressItemRow in progressItemRows)
                    {
                        if (DataAccessManager.GetSafeDbGuid(progressItemRow["ForecastMethodUID"]) == mostRecentProductionForecastMethodUid)
                        {
                            progressItemRow["ForecastMethodUID"] = latestAsBuiltProductionForecastMethodUid;
                        }
                        if (DataAccessManager.GetSafeDbGuid(progressItemRow["ForecastMethodByUserUID"]) == mostRecentProductionForecastMethodUid)
                        {
                            progressItemRow["ForecastMethodByUserUID"] = latestAsBuiltProductionForecastMethodUid;
                        }
                    }

                    // History items are matched only on ForecastMethodUID, since that is the only
                    // method column they are read by here.
                    var historyItemRows = historyItemTable.Select($"ForecastMethodUID={DataAccessManager.PrepForSql(mostRecentProductionForecastMethodUid)}");

                    foreach (var historyItemRow in historyItemRows)
                    {
                        historyItemRow["ForecastMethodUID"] = latestAsBuiltProductionForecastMethodUid;
                    }

                    // The method row is deleted only after every reference has been moved to the
                    // replacement.
                    mostRecentProductionForecastMethodTasksRow.Delete();
                }
                else
                {
                    // Without the replacement method, the progress and history rows keep pointing
                    // at the old method and the old row stays. The job code is logged so the job
                    // can be found.
                    Configuration.LogManager.Log(
                        Level.Alert,
                        "ProgressItemFactory.UpgradeData: Forecast Method with Description '{0}' was not found in the job '{1}'",
                        "Latest As-Built Production",
                        job.Code);
                }
            }
        }

        /// <summary>
        /// Looks up the description for the row's ForecastMethodUID. An empty or missing
        /// description counts as invalid, so such rows are always reassigned by the caller.
        /// </summary>
        private bool IsForecastMethodValid(Job job, DataRow progressItemRow, UpgradeHelper upgradeHelper)
        {
            var forecastMethodUid = DataAccessManager.GetSafeDbGuid(progressItemRow["ForecastMethodUID"]);
            var forecastMethodDescription = upgradeHelper.GetForecastMethodDescription(forecastMethodUid);

            return !string.IsNullOrEmpty(forecastMethodDescription)
                && IsForecastMethodValid(job, progressItemRow, forecastMethodDescription, upgradeHelper);
        }

        /// <summary>
        /// True only when the row's method description is "None", compared case-insensitively. The
        /// Subordinates rule uses it to reject parents that have any child without a method.
        /// </summary>
        private bool IsForecastMethodNone(DataRow progressItemRow, UpgradeHelper upgradeHelper)
        {
            var forecastMethodUid = DataAccessManager.GetSafeDbGuid(progressItemRow["ForecastMethodUID"]);
            var forecastMethodDescription = upgradeHelper.GetForecastMethodDescription(forecastMethodUid);

            return !string.IsNullOrEmpty(forecastMethodDescription)
                && "None".Equals(
                    forecastMethodDescription, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Validity rules by description, compared case-insensitively. None is always valid. Plug
        /// needs a HasPlugForecast column that is true. Latest As-Built needs the row's own
        /// progress. Planned Production and Avg As-Built need no parent progress. Current Budget
        /// also needs an established original budget. Any unlisted description is invalid.
        /// </summary>
        private bool IsForecastMethodValid(Job job, DataRow progressItemRow, string forecastMethodDescription, UpgradeHelper upgradeHelper)
        {
            if ("None".Equals(
                    forecastMethodDescription, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            if ("Plug (Fixed)".Equals(
                    forecastMethodDescription, StringComparison.InvariantCultureIgnoreCase))
            {
                // A table without the HasPlugForecast column makes Plug (Fixed) invalid instead of
                // throwing on the missing column.
                return progressItemRow.Table.Columns["HasPlugForecast"] != null
                    && DataAccessManager.GetSafeDbBool(progressItemRow["HasPlugForecast"]);
            }

            if ("Subordinates".Equals(
                    forecastMethodDescription, StringComparison.InvariantCultureIgnoreCase))
            {
                // Subordinates needs a row that is not suspended, has no costs of its own and has
                // no parent with progress. If any of these is true, control falls to the final
                // false.
                if (!DataAccessManager.GetSafeDbBool(progressItemRow["IsSuspended"])
                    && !DataAccessManager.GetSafeDbBool(progressItemRow["HasCostsRecorded"])
                    && !DataAccessManager.GetSafeDbBool(progressItemRow["HasParentWithProgressRecorded"]))
                {
                    var immediateChildProgressItemRows = upgradeHelper.GetProgressItemRowsByParentUid(
                        DataAccessManager.GetSafeDbGuid(progressItemRow["UID"]));

                    // The row also needs at least one immediate child, and no child may use None.
                    // A leaf row, or a parent with one None child, is invalid.
                    if (immediateChildProgressItemRows != null
                        && immediateChildProgressItemRows.Any()
                        && !immediateChildProgressItemRows.Any(cr => IsForecastMethodNone(cr, upgradeHelper)))
                    {
                        return true;
                    }
                }
            }
            else if ("Planned Production".Equals(
                    forecastMethodDescription, StringComparison.InvariantCultureIgnoreCase))
            {
                return !DataAccessManager.GetSafeDbBool(progressItemRow["HasParentWithProgressRecorded"]);
            }
            else if ("Current Budget".Equals(
                    forecastMethodDescription, StringComparison.InvariantCultureIgnoreCase))
            {
                return job.IsOriginalBudgetEstablished
                    && !DataAccessManager.GetSafeDbBool(progressItemRow["HasParentWithProgressRecorded"]);
            }
            else if ("Latest As-Built Production".Equals(
                    forecastMethodDescription, StringComparison.InvariantCultureIgnoreCase))
            {
                return DataAccessManager.GetSafeDbBool(progressItemRow["HasProgressRecorded"]);
            }
            else if ("Avg As-Built Production".Equals(
                    forecastMethodDescription, StringComparison.InvariantCultureIgnoreCase))
            {
                return !DataAccessManager.GetSafeDbBool(progressItemRow["HasParentWithProgressRecorded"]);
            }

            // Reached by a failed Subordinates check or a description not listed above.
            return false;
        }

        /// <summary>
        /// Picks the first description in the preference list that passes IsForecastMethodValid and
        /// maps it to a UID through the helper. None is last and always valid, so a description is
        /// always found. For example, a row with parent progress and no plug fails Subordinates,
        /// Planned Production and Plug, and gets None.
        /// </summary>
        private Guid GetValidForecastMethodUid(Job job, DataRow progressItemRow, UpgradeHelper upgradeHelper)
        {
            var forecastMethodDescription = GetValidForecastMethods(job, progressItemRow, upgradeHelper)
                .FirstOrDefault(s => IsForecastMethodValid(job, progressItemRow, s, upgradeHelper));

            return upgradeHelper.GetForecastMethodUid(forecastMethodDescription);
        }

        /// <summary>
        /// Builds the preference order Subordinates, then one budget-based method, then Plug
        /// (Fixed), then None. Latest As-Built and Avg As-Built are never offered, so they are kept
        /// only when a row already holds them and passes the rules.
        /// </summary>
        private List<string> GetValidForecastMethods(Job job, DataRow progressItemRow, UpgradeHelper upgradeHelper)
        {
            var forecastMethodDescriptions = new List<string>();

            forecastMethodDescriptions.Add("Subordinates");

            // Current Budget is offered only when the job measures percent complete by current
            // budget and the original budget is established. In every other case Planned
            // Production takes its place.
            if (job.IsPercentCompleteByCurrentBudget && job.IsOriginalBudgetEstablished)
            {
                forecastMethodDescriptions.Add("Current Budget");
            }
            else
            {
                forecastMethodDescriptions.Add("Planned Production");
            }

            forecastMethodDescriptions.Add("Plug (Fixed)");
            forecastMethodDescriptions.Add("None");

            return forecastMethodDescriptions;
        }

        /// <summary>
        /// Climbs from a progress row to its ancestors through ParentUID. Flags passed in mark the
        /// current row's children flags, and false flags are first taken from the row's own values.
        /// For example, a leaf with HasCostsRecorded true sets HasChildrenWithCostsRecorded on its
        /// parent and grandparent and adds them to upgradedCostUids. A second such leaf stops at
        /// the parent, because the Add there returns false.
        /// </summary>
        private void UpgradeHasChildrenWithCostsProgressRecorded(
            DataRow row,
            bool hasCostsRecorded,
            bool hasProgressRecorded,
            HashSet<Guid> upgradedCostUids,
            HashSet<Guid> upgradedProgressUids,
            UpgradeHelper upgradeHelper)
        {
            var costItemUid = DataAccessManager.GetSafeDbGuid(row["UID"]);

            // A row already marked for both flags has had both marks carried above it, so the
            // climb ends here.
            if (upgradedCostUids.Contains(costItemUid) && upgradedProgressUids.Contains(costItemUid))
                return;

            var costItemModified = false;

            // A true flag means a descendant has costs. The set's Add both records this row and
            // reports whether the mark is new, so an already-marked row neither writes nor
            // continues because of costs.
            if (hasCostsRecorded)
            {
                if (upgradedCostUids.Add(costItemUid))
                {
                    row["HasChildrenWithCostsRecorded"] = true;
                    costItemModified = true;
                }
            }
            else if (DataAccessManager.GetSafeDbBool(row["HasCostsRecorded"]))
            {
                hasCostsRecorded = true;
                costItemModified = true;
            }

            // Progress is handled in the same way and independently of costs. A row already marked
            // for costs can still continue upward because of new progress.
            if (hasProgressRecorded)
            {
                if (upgradedProgressUids.Add(costItemUid))
                {
                    row["HasChildrenWithProgressRecorded"] = true;
                    costItemModified = true;
                }
            }
            else if (DataAccessManager.GetSafeDbBool(row["HasProgressRecorded"]))
            {
                hasProgressRecorded = true;
                costItemModified = true;
            }

            // The climb continues only if this row gained a mark or started carrying a flag.
            // Otherwise its ancestors already have everything this row would pass on.
            if (costItemModified)
            {
                // The parent is found by the progress row's ParentUID. With no parent row, such as
                // at the top of the tree, the climb ends.
                var parentUid = DataAccessManager.GetSafeDbGuid(row["ParentUID"]);
                var parentProgressItemRow = upgradeHelper.GetProgressItemRowByUid(parentUid);
                if (parentProgressItemRow != null)
                {
                    UpgradeHasChildrenWithCostsProgressRecorded(
                        parentProgressItemRow,
                        hasCostsRecorded,
                        hasProgressRecorded,
                        upgradedCostUids,
                        upgradedProgressUids,
                        upgradeHelper);
                }
            }
        }
    }
}
