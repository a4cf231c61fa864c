/*
 * Provides shared helpers that make register grid columns match a factory's fields and the current
 * cost categories. Each column is found by field name: an existing one only gets a fresh caption,
 * and a missing one is added hidden. PopulateCostCategoryColumns keeps one unit-cost column per
 * category, with fields named "_UnitCost@" plus a number. It adds missing ones next to their
 * neighbours and refreshes captions. Optionally it makes them read-only with sum summaries, and it
 * disposes columns whose number no longer matches a category.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices.GUI
{
    public static class ResourceDetailRegisterUtility
    {
        /// <summary>
        /// Cached, and rebuilt when the number of cost categories grows past its length.
        /// </summary>
        private static string[] mIndexedColumnNames;

        /// <summary>
        /// Grows only: a drop in the category count keeps the longer cached array. For three
        /// categories the names are "_UnitCost@0", "_UnitCost@1" and "_UnitCost@2".
        /// </summary>
        public static string[] IndexedColumnNames
        {
            get
            {
                if (mIndexedColumnNames == null || mIndexedColumnNames.Length < CostCategoryManager.NumberOfCostCategories)
                {
                    mIndexedColumnNames = CostCategoryManager.CreateArray<string>();
                    for (int i = 0; i < CostCategoryManager.NumberOfCostCategories; i++)
                    {
                        mIndexedColumnNames[i] = "_UnitCost@" + i;
                    }
                }

                return mIndexedColumnNames;
            }
        }

        /// <summary>
        /// Same as the three-argument form, plus registering the column's decimal precision and
        /// display format with dpController.
        /// </summary>
        public static GridColumn SetupResourceColumn(GridControlEx grid, DecimalPrecisionController dpController, BusinessObjectFactory factory, string columnName, DecimalPrecision decimalPrecision, FieldFormat fieldFormat)
        {
            GridColumn gridColumn = SetupResourceColumn(grid, factory, columnName);
            dpController.AddGridColumn(gridColumn, decimalPrecision, fieldFormat);
            return gridColumn;
        }

        public static GridColumn SetupResourceColumn(GridControlEx grid, BusinessObjectFactory factory, string columnName)
        {
            return SetupResourceColumn(grid, factory, columnName, null);
        }

        public static GridColumn SetupMemoResourceColumn(GridControlEx grid, BusinessObjectFactory factory, string columnName)
        {
            return SetupResourceColumn(grid, factory, columnName, grid.MemoEditor);
        }

        public static GridColumn SetupCheckResourceColumn(GridControlEx grid, BusinessObjectFactory factory, string columnName)
        {
            return SetupResourceColumn(grid, factory, columnName, grid.CheckEditor);
        }

        /// <summary>
        /// The caption always comes from the factory. A new column uses the given editor, or
        /// TextEditor when it is null, and VisibleIndex -1 leaves it hidden. An existing column
        /// keeps its editor and position.
        /// </summary>
        public static GridColumn SetupResourceColumn(GridControlEx grid, BusinessObjectFactory factory, string columnName, RepositoryItem editor)
        {
            GridColumn gridColumn = grid.PrimaryView.Columns.ColumnByFieldName(columnName);

            string caption = factory.GetCaption(columnName);

            if (gridColumn == null)
            {
                gridColumn = grid.AddColumn(grid.PrimaryView, columnName, caption, editor != null ? editor : grid.TextEditor, true);
                gridColumn.VisibleIndex = -1;
            }
            else
            {
                gridColumn.Caption = caption;
            }

            return gridColumn;
        }

        /// <summary>
        /// captionCallback, when given, returns a format string into which the factory caption is
        /// placed as {0}.
        /// </summary>
        public static void PopulateCostCategoryColumns(Job job, GridControlEx grid, DecimalPrecisionController dpController, bool readOnly, Func<CostCategory, string> captionCallback = null)
        {
            ResourceCostFactory factory = ResourceCostFactory.GetFactory();
            var columnsToRefresh = (System.Collections.ArrayList)null;
            string prefix = "_UnitCost@";

            // Get the current cost cats
            columnsToRefresh = new System.Collections.ArrayList();
            // Snapshot of the categories in manager order; later steps index into this list.
            for (int i = 0; i < CostCategoryManager.NumberOfCostCategories; i++)
            {
                columnsToRefresh.Add(CostCategoryManager.GetCostCategory(i));
            }

            for (int i = 0; i < columnsToRefresh.Count; i++)
            {
                CostCategory costCategory = (CostCategory)columnsToRefresh[i];
                // The field name is chosen by the category's position in the list.
                string fieldName = IndexedColumnNames[i];
                GridColumn gridColumn = grid.PrimaryView.Columns.ColumnByFieldName(fieldName);

                if (gridColumn == null)
                {
                    string caption = factory.GetCaption(job, prefix, costCategory.Index);
                    // For example, a callback returning "Budget {0}" with factory caption "Labor"
                    // gives "Budget Labor".
                    string finalCaption = captionCallback != null ? string.Format(captionCallback(costCategory), caption) : caption;
                    gridColumn = grid.AddColumn(grid.PrimaryView, fieldName, finalCaption, null, true);

                    // A new first column is placed just before the next category's column; any
                    // other new column is placed just after the previous one. The first case reads
                    // the element at index 1, so it is skipped when there is only one category.
                    if (i == 0 && columnsToRefresh.Count > 1)
                    {
                        CostCategory nextCostCategory = (CostCategory)columnsToRefresh[i + 1];
                        GridColumn nextColumn = grid.PrimaryView.Columns.ColumnByFieldName(prefix + nextCostCategory.Index);
                        if (nextColumn != null)
                        {
                            // Takes the slot just before the next category's column, when that
                            // column already exists.
                            gridColumn.VisibleIndex = nextColumn.VisibleIndex - 1;
                        }
                    }
                    else if (i > 0)
                    {
                        CostCategory priorCostCategory = (CostCategory)columnsToRefresh[i - 1];
                        GridColumn priorColumn = grid.PrimaryView.Columns.ColumnByFieldName(prefix + priorCostCategory.Index);
                        if (priorColumn != null)
                        {
                            // Follows directly after the previous category's column, when that
                            // column exists.
                            gridColumn.VisibleIndex = priorColumn.VisibleIndex + 1;
                        }

                    }
                }
                else
                {
                    string caption = factory.GetCaption(job, prefix, costCategory.Index);
                    gridColumn.Caption = captionCallback != null ? string.Format(captionCallback(costCategory), caption) : caption;

                    // Existing columns are locked and lose their editor; new columns were already
                    // added with a null editor.
                    if (readOnly)
                    {
                        gridColumn.OptionsColumn.AllowEdit = false;
                        gridColumn.ColumnEdit = null;
                    }
                }

                // Read-only grids sum each unit-cost column both per group and in the footer,
                // formatted as currency.
                if (readOnly)
                {
                    grid.PrimaryView.GroupSummary.Add(DevExpress.Data.SummaryItemType.Sum, fieldName, gridColumn, "{0:C}");
                    gridColumn.SummaryItem.FieldName = fieldName;
                    gridColumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                    gridColumn.SummaryItem.DisplayFormat = "{0:C}";
                }

                ICurrency currency = UnitConversionServices.CurrencyFactory.GetFactory().GetDisplayCurrency(job, true);
                // Each column uses two decimals with the job's display currency as both
                // currencies.
                dpController.AddGridColumn(gridColumn, DecimalPrecision.Two, FieldFormat.Currency, currency, currency);
            }

            if (readOnly)
            {
                grid.PrimaryView.OptionsView.ShowFooter = true;
                grid.PrimaryView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;
            }

            // Remove any columns not in the cost category list anymore.
            int length = prefix.Length;
            var categoryIndexes = new System.Collections.Generic.List<int>();
            foreach (CostCategory category in columnsToRefresh)
            {
                categoryIndexes.Add(category.Index);
            }
            // Sorted because BinarySearch needs ascending order.
            categoryIndexes.Sort();
            for (int n = 0; n < grid.PrimaryView.Columns.Count; n++)
            {
                GridColumn currentColumn = grid.PrimaryView.Columns[n];
                if (currentColumn.FieldName.StartsWith(prefix))
                {
                    int index = int.Parse(currentColumn.FieldName.Substring(length));
                    // For example, with category indexes {0, 2}, a column "_UnitCost@1" is not
                    // found and is disposed.
                    if (categoryIndexes.BinarySearch(index) < 0)
                    {
                        currentColumn.Dispose();
                        // Steps back so slot n is checked again, since the column that followed
                        // now occupies it after the disposal.
                        n--;
                    }
                }
            }
        }
    }
}
