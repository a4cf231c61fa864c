/*
 * Edits a resource assembly record with three parts: bound detail fields, a grid of the assembly's
 * members, and a tree of unit and total cost per cost category. A RecordDialogController drives it
 * through Init and its BusinessObjectsSet event, which Init also calls directly to pick up the
 * current selection. With exactly one assembly selected, the member grid is filtered to it and the
 * cost tree is recalculated; with none or several, the grid is disabled and costs are left alone.
 * Costs are also recalculated when the assembly's total cost, currency or quantity changes, when a
 * currency code is edited, and when the job's display currency changes. HDDispose unhooks the
 * handlers subscribed here.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices.GUI
{
    public class ResourceAssemblyDialog : ResourceAssemblyRecordForm, IRecordDialog, INavigableRecord
    {
        #region Constant Definitions

        /// <summary>
        /// Column names of the cost summary table. The unit cost and total cost names are also used
        /// as assembly property names in Init and HandleAssemblyUpdated.
        /// </summary>
        private const string TreeColumnNameCostCategoryInstance = "CostCategoryInstance";
        private const string TreeColumnNameUID = "UID";
        private const string TreeColumnNameParentUID = "ParentUID";
        private const string TreeColumnNameCostCategoryCaption = "Caption";
        private const string TreeColumnNameUnitCost = "UnitCost";
        private const string TreeColumnNameTotalCost = "TotalCost";

        #endregion

        #region Private Fields
        /// <summary>
        /// Created on the first single selection and reused after that. It is registered as a child
        /// of the dialog's undo controller.
        /// </summary>
        private RegisterController mMembersRegisterController;

        private RecordDialogController mRecordDialogController;

        private Job mJob;

        /// <summary>
        /// The single selected assembly, or null when none or several are selected. Its update
        /// event is hooked only while it is held here.
        /// </summary>
        private ResourceAssembly mResourceAssembly;

        /// <summary>
        /// Set when more than one record is selected. It disables the member grid and stops all
        /// cost refreshes.
        /// </summary>
        private bool mMultiselect;

        /// <summary>
        /// Null until BuildCostTree runs. Init uses that null to know the tree and member grid
        /// columns still need setting up, and RefreshCostSummary returns early while it is null.
        /// </summary>
        private DataTable mCostsTable;

        /// <summary>
        /// Summed cost of one assembly unit, indexed by CostCategory.Index.
        /// </summary>
        private double[] mUnitCost;

        /// <summary>
        /// mUnitCost multiplied by the assembly quantity, using the same indexing.
        /// </summary>
        private double[] mTotalCost;

        /// <summary>
        /// Key under which the cost tree's custom captions and layout are restored and saved.
        /// </summary>
        private const string mTreeLayoutKey = "ResourceAssemblyDialog.treeCosts";

        /// <summary>
        /// Controls are bound only on the first Init; the tree and member grid are set up on the
        /// first Init with a single selection. Later Inits only switch records.
        /// </summary>
        private bool mIsFirstInit = true;

        #endregion

        #region Constructors

        public ResourceAssemblyDialog()
        {
            btnPrevious.Text = RecordDialogController.mPrevText;
            btnNext.Text = RecordDialogController.mNextText;
            // Subscribed for the dialog's whole lifetime and removed in HDDispose.
            AppConfiguration.Instance.CurrentDisplayCurrencyChanged += HandleCurrentDisplayCurrencyChanged;
            tabControl.SelectedTabPage = tpAssemblyDetails;
        }

        #endregion

        #region Event Handlers

        private void HandleCurrentDisplayCurrencyChanged(object sender, CurrentDisplayCurrencyChangedEventArgs e)
        {
            // The event fires for any job, so changes for other jobs are ignored. When mJob is
            // null, only an event whose JobCode is null gets through.
            if (e.JobCode != mJob?.Code)
            {
                return;
            }
            if (IsAlive && !mMultiselect)
            {
                RefreshCostSummary();
            }
        }

        private void HandleCurrenciesUpdated(BusinessObjectsUpdatedEventArgs e)
        {
            if (IsAlive && !mMultiselect)
            {
                foreach (BusinessObjectUpdatedEventArgs objectArgs in e.UpdatedArgsList)
                {
                    if (objectArgs.Contains("Code"))
                    {
                        // Code change is an edit to Currency.Code, but don't use Code because it's Job.Code (dyanmic) for Currencies
                        GuiThreadInvoker.BeginInvoke(new MethodInvoker(RefreshCostSummary));
                        return;
                    }
                }
            }
        }

        public void Init(RecordDialogController controller)
        {
            // When a new controller is given, the old controller's event and the currency handler
            // registered for the current mJob are removed first, before HandleBusinessObjectsSet
            // can change mJob.
            if(mRecordDialogController != null)
            {
                mRecordDialogController.BusinessObjectsSet -= HandleBusinessObjectsSet;
                CurrencyFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(mJob, HandleCurrenciesUpdated);
            }
            mRecordDialogController = controller;
            // Called directly so that mJob, mMultiselect and mResourceAssembly reflect the new
            // controller before the setup below; the subscription then covers later selection
            // changes.
            HandleBusinessObjectsSet(controller, EventArgs.Empty);
            mRecordDialogController.BusinessObjectsSet += HandleBusinessObjectsSet;
            if (mIsFirstInit)
            {
                controller.BindControlToProperty(txtCode, "Code");
                controller.BindControlToProperty(txtDescription, "Description");
                controller.BindControlToProperty(txtQuantity, "Quantity");
                controller.BindControlToProperty(lkupUnitOfMeasure, "UnitOfMeasureUID");
                controller.BindControlToProperty(lkupOrganizationalCategory, "OrganizationalCategoryUID");
                controller.BindControlToProperty(lkupWageZone, "WageZoneUID");
                controller.BindControlToProperty(lblManCount, "ManCount");
                controller.BindControlToProperty(lblEquipCount, "EquipmentCount");
                controller.BindControlToProperty(lkupGeographicArea, "GeographicAreaUID");
                controller.BindControlToProperty(lkupResourceFile, "ResourceFileUID");
                controller.BindControlToProperty(lkupTag1, "Tag1UID", lblTag1);
                controller.BindControlToProperty(lkupTag2, "Tag2UID", lblTag2);
                controller.BindControlToProperty(lkupTag3, "Tag3UID", lblTag3);
                // Binds the assembly's UnitCost property, the same name as the tree's unit cost
                // column.
                controller.BindControlToProperty(lblUnitCost, TreeColumnNameUnitCost);
                controller.BindControlToProperty(lkupCurrency, "CurrencyUID");
                controller.BindControlToProperty(txtLastChangedBy, "LastChangedBy");
                controller.BindControlToProperty(txtLastChangedOn, "LastChanged");
                controller.BindControlToProperty(txtNotes, "Notes");
            }

            // The tree and member grid are set up on the first Init with a single selection.
            if (!mMultiselect && mCostsTable == null)
            {
                    // Build the tree in the resources tab
                    BuildCostTree();
                    // Holds the owning assembly's UID for every member row. It is kept out of
                    // sight both in the grid and in the column customization form.
                    GridColumn hiddenIdColumn = grid.AddColumn(grid.PrimaryView, "ResourceAssemblyUID", "", -1, null, true);
                    hiddenIdColumn.VisibleIndex = -1;
                    hiddenIdColumn.OptionsColumn.ShowInCustomizationForm = false;

                    // When a new member row is inserted, ResourceUID is the only column that can
                    // be written.
                    grid.WriteWhenInsertColumns = new string[1] { "ResourceUID" };
                    int i = 0;
                    // Sized for every column except ResourceUID and filled from the front. Columns
                    // that are already read-only are skipped, so any slots they would have taken
                    // stay empty at the end.
                    string[] readOnlyWhenInsert = new string[grid.PrimaryView.Columns.Count - 1];
                    foreach (GridColumn column in grid.PrimaryView.Columns)
                    {
                        if (column.FieldName != "ResourceUID" && !column.ReadOnly)
                        {
                            readOnlyWhenInsert[i++] = column.FieldName;
                        }
                    }
                    grid.ReadOnlyWhenInsertColumns = readOnlyWhenInsert;
            }
            if (!mMultiselect)
            {
                // Needed because the first selection handling ran before the tree existed and so
                // returned without filling it.
                RefreshCostSummary();
            }

            grid.Enabled = !mMultiselect;
            // Registered with the current mJob on each Init; the next Init or HDDispose removes
            // it.
            CurrencyFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(mJob, HandleCurrenciesUpdated);
            mIsFirstInit = false;
        }

        private void HandleBusinessObjectsSet(object sender, EventArgs e)
        {
            if (mResourceAssembly != null)
            {
                // The previous assembly is unhooked so its later updates no longer refresh this
                // dialog.
                mResourceAssembly.BusinessObjectUpdated -= HandleAssemblyUpdated;
            }
            mResourceAssembly = null;
            System.Collections.ArrayList businessObjects = mRecordDialogController.GetBusinessObjects();
            mMultiselect = businessObjects != null && businessObjects.Count > 1;
            mJob = mRecordDialogController.Job;
            // With no selection or a multiple selection, the member grid is disabled and its
            // filter set to a null assembly.
            if (businessObjects == null || businessObjects.Count == 0 || mMultiselect)
            {
                if (mMembersRegisterController != null)
                {
                    mMembersRegisterController.GridControl.Enabled = false;
                    mMembersRegisterController.SetDefaultFilter("ResourceAssemblyUID", (BusinessObject)null);
                }
            }
            else if (businessObjects != null && businessObjects.Count == 1)
            {
                mResourceAssembly = (ResourceAssembly)businessObjects[0];
                mResourceAssembly.BusinessObjectUpdated += HandleAssemblyUpdated;
                if (mMembersRegisterController == null)
                {
                    // Filters members on ResourceAssemblyUID equal to the selected assembly's UID.
                    // It adds an "InsertResource" action handled by the member factory's action
                    // consumer, and joins the dialog's undo handling so member edits undo with the
                    // record.
                    mMembersRegisterController = new RegisterController(mJob, this, ResourceAssemblyMemberFactory.GetFactory(), grid, businessObjects, false, "ResourceAssemblyUID", mResourceAssembly.UID);
                    mMembersRegisterController.AddAction("InsertResource", "Insert Resource...", ResourceAssemblyMemberFactory.GetFactory().ActionConsumer, "HandleInsertResource");
                    mRecordDialogController.UndoController.AddChildController(mMembersRegisterController);
                }
                else
                {
                    // The existing controller is pointed at the newly selected assembly rather
                    // than rebuilt.
                    mMembersRegisterController.SetDefaultFilter("ResourceAssemblyUID", mResourceAssembly);
                    mMembersRegisterController.RecordBusinessObjects = businessObjects;
                }
                mMembersRegisterController.GridControl.Enabled = true;
                RefreshCostSummary();
            }
        }

        /// <summary>
        /// Called when the dialog is no longer used.
        /// </summary>
        public override void HDDispose()
        {
            if (mRecordDialogController != null)
            {
                mRecordDialogController.BusinessObjectsSet -= HandleBusinessObjectsSet;
            }
            if (this.mResourceAssembly != null)
            {
                this.mResourceAssembly.BusinessObjectUpdated -= HandleAssemblyUpdated;
            }
            CurrencyFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(mJob, HandleCurrenciesUpdated);
            AppConfiguration.Instance.CurrentDisplayCurrencyChanged -= HandleCurrentDisplayCurrencyChanged;
            base.HDDispose();
        }

        private void HandleAssemblyUpdated(BusinessObjectUpdatedEventArgs e)
        {
            // Only these three properties change the cost figures.
            if (e.Contains(TreeColumnNameTotalCost) || e.Contains("CurrencyUID") || e.Contains("Quantity"))
            {
                GuiThreadInvoker.BeginInvoke(new MethodInvoker(RefreshCostSummary));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Bulds the cost summary tree.
        /// </summary>
        private void BuildCostTree()
        {
            mCostsTable = new DataTable();
            mCostsTable.Columns.Add(TreeColumnNameUID, typeof(int));
            mCostsTable.Columns.Add(TreeColumnNameParentUID, typeof(int));
            mCostsTable.Columns.Add(TreeColumnNameCostCategoryInstance, typeof(CostCategory));
            mCostsTable.Columns.Add(TreeColumnNameCostCategoryCaption, typeof(string));
            mCostsTable.Columns.Add(TreeColumnNameUnitCost, typeof(double));
            mCostsTable.Columns.Add(TreeColumnNameTotalCost, typeof(double));
            mCostsTable.BeginLoadData();

            foreach (CostCategory costCategory in CostCategoryManager.CostCategories)
            {
                // One row per cost category. Roots get parent -1 to match the tree's RootValue.
                // The category instance is stored so RefreshCostSummary can read its Index, and
                // costs start at 0.
                mCostsTable.Rows.Add(new object[] { costCategory.UID, (costCategory.Parent == null) ? -1 : costCategory.Parent.UID, costCategory, costCategory.Caption, 0, 0 });
            }

            mCostsTable.EndLoadData();

            treeCosts.KeyFieldName = TreeColumnNameUID;
            treeCosts.ParentFieldName = TreeColumnNameParentUID;
            treeCosts.RootValue = -1;
            treeCosts.DataSource = mCostsTable;
            treeCosts.PopulateColumns();
            treeCosts.OptionsBehavior.Editable = false;
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn column in treeCosts.Columns)
            {
                column.OptionsColumn.AllowMove = false;
                column.OptionsColumn.AllowSort = false;
                // Hides the int UID and parent columns and the category instance column, leaving
                // only the caption and the two cost columns visible.
                if (column.ColumnType != typeof(string) && column.ColumnType != typeof(double))
                {
                    column.VisibleIndex = -1;
                }
            }
            treeCosts.Columns[TreeColumnNameCostCategoryCaption].Caption = UIContent.ResourceAssemblyRecordCostSummaryCategory;
            treeCosts.Columns[TreeColumnNameUnitCost].Caption = UIContent.ResourceAssemblyRecordCostSummaryUnitCost;
            treeCosts.Columns[TreeColumnNameTotalCost].Caption = UIContent.ResourceAssemblyRecordCostSummaryTotalCost;
            treeCosts.Nodes.FirstNode.Expanded = true;

            // Captions are applied before the saved layout for the same key is restored.
            treeCosts.InitCustomCaptions(mTreeLayoutKey);
            treeCosts.InitLayout(mTreeLayoutKey);
        }

        /// <summary>
        /// Fires when the form has been shown or hidden.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/>
        /// that contains the event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The tree layout is saved each time the form is hidden, under the key it was restored
            // from.
            if (false == Visible)
            {
                treeCosts.SaveLayout();
            }
        }

        /// <summary>
        /// Refreshes the cost summary tree.  Cost is stored per cost category.
        /// </summary>
        private void RefreshCostSummary()
        {
            // Events posted with BeginInvoke can arrive after disposal, while nothing is
            // single-selected, or before the tree is built.
            if (IsHDDisposed || mResourceAssembly == null || mCostsTable == null)
            {
                return;
            }

            // Both arrays go through CostCategoryManager before each pass, because the loop below
            // only adds into them.
            CostCategoryManager.InitializeCostsArray(ref mUnitCost);
            CostCategoryManager.InitializeCostsArray(ref mTotalCost);

            foreach (ResourceAssemblyMember member in mResourceAssembly.Members)
            {
                Resource resource = member.GetResource();
                if (resource == null)
                {
                    continue;
                }
                // Gives the cost of one resource unit per category. Members without a resource and
                // null category entries are skipped.
                UnitQuantity[] unitCosts = resource.GetUnitCosts(1, false);
                double memberQuantity = member.Quantity.DisplayValue;
                for (int i = 0; i < unitCosts.Length; i++)
                {
                    if (unitCosts[i] != null)
                    {
                        // For example, a member quantity of 2 and a category unit cost of 10 add
                        // 20 to that category.
                        mUnitCost[i] += memberQuantity * unitCosts[i].DisplayValue;
                    }
                }
            }

            double assemblyQuantity = mResourceAssembly.Quantity.DisplayValue;
            for (int i = 0; i < mUnitCost.Length; i++)
            {
                // For example, a category unit cost of 20 and an assembly quantity of 3 give a
                // total of 60.
                mTotalCost[i] = mUnitCost[i] * assemblyQuantity;
            }

            treeCosts.BeginUpdate();
            Currency displayCurrency = mResourceAssembly.DisplayedCurrency;
            // Formats are reapplied on every refresh so the columns follow the assembly's current
            // displayed currency. Unit cost uses high precision and total cost low precision.
            mDpController.AddTreeListColumn(treeCosts.Columns[TreeColumnNameUnitCost], DecimalPrecision.eHigh, FieldFormat.eMoney, displayCurrency);
            mDpController.AddTreeListColumn(treeCosts.Columns[TreeColumnNameTotalCost], DecimalPrecision.eLow, FieldFormat.eMoney, displayCurrency);
            mCostsTable.BeginLoadData();

            try
            {
                foreach (DataRow row in mCostsTable.Rows)
                {
                    CostCategory c = (CostCategory)row[TreeColumnNameCostCategoryInstance];
                    // The row's category Index picks the array slot, and both values are converted
                    // through the assembly before display.
                    row[TreeColumnNameUnitCost] = mResourceAssembly.GetDisplayedTotalCostValue(mUnitCost[c.Index]);
                    row[TreeColumnNameTotalCost] = mResourceAssembly.GetDisplayedTotalCostValue(mTotalCost[c.Index]);
                }
            }
            finally
            {
                // Runs even if filling a row throws, so the table and tree are not left in load or
                // update mode.
                mCostsTable.EndLoadData();
                treeCosts.EndUpdate();

            }
        }

        #endregion
    }
}
