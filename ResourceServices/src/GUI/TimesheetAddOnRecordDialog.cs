/*
 * Record window for timesheet add-ons that shows a cost-category tree with one unit cost per
 * category across the selected add-ons. A DataTable built once from CostCategoryManager feeds the
 * tree. UpdateTree fills it with the common value, or a variation marker where add-ons differ. An
 * edited cell is parsed and passed to BusinessObjectFactory.RequestWork, which runs the static
 * SetAmounts over every selected add-on. Init can be called again with a new controller, so
 * controller and job handlers move to it, while the AppConfiguration and InputController handlers
 * are added once and removed in HDDispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;
using TalvoNix.DataFoundationServices;
using TalvoNix.UtilityServices.Configuration;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;


namespace TalvoNix.ResourceServices.GUI
{
    public class TimesheetAddOnRecordDialog
        : TimesheetAddOnRecordForm, IRecordDialog, INavigableRecord
    {
        /// <summary>
        /// Null until the first Init; whether it is null decides if Init builds the tree or only
        /// swaps controllers.
        /// </summary>
        private RecordDialogController mDialogController;
        private bool mIsMultiselect;
        /// <summary>
        /// Add-ons currently shown. Refilled from the controller in Init and whenever
        /// BusinessObjectsSet fires.
        /// </summary>
        private ArrayList mSelectedObjects;

        /// <summary>
        /// Handlers kept in fields so the same delegate instances can later be removed from the
        /// controller and the factory.
        /// </summary>
        private EventHandler mBusinessObjectsSetHandler;
        private EventHandler mFormAboutToCloseHandler;
        private BusinessObjectFactory.BusinessObjectsUpdatedEventHandler mBusinessObjectsUpdatedHandler;

        /// <summary>
        /// Cached delegate for queuing UpdateTree onto the GUI thread.
        /// </summary>
        private MethodInvoker mUpdateTreeInvoker;

        /// <summary>
        /// One row per cost category: UID as key, parent UID (-1 for roots), Index into each
        /// add-on's unit-cost array, and the shown UnitCost.
        /// </summary>
        private DataTable mAmountTable;


        public TimesheetAddOnRecordDialog()
            : base()
        {
            mBusinessObjectsSetHandler = new EventHandler(HandleBusinessObjectsSet);
            mFormAboutToCloseHandler = new EventHandler(HandleFormAboutToClose);
            mBusinessObjectsUpdatedHandler = new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(HandleBusinessObjectsUpdated);

            mUpdateTreeInvoker = new MethodInvoker(UpdateTree);
        }

        public void Init(RecordDialogController controller)
        {
            mSelectedObjects = controller.GetBusinessObjects();
            mIsMultiselect = (mSelectedObjects.Count > 1);

            // Only the first call binds the controls, subscribes to AppConfiguration and builds
            // the tree. InitTree reads mDialogController's displayed currency, so it must come
            // after the assignment.
            if (mDialogController == null)
            {
                mDialogController = controller;

                AppConfiguration.Instance.CurrentDisplayCurrencyChanged += HandleCurrentDisplayCurrencyChanged;
                AppConfiguration.Instance.UnitOfMeasureViewModeUpdated += HandleUnitOfMeasureViewModeUpdated;

                mDialogController.BindControlToProperty(txtDescription, "Description");
                mDialogController.BindControlToProperty(lkupCurrency, "CurrencyUID");

                this.InitTree();
            }
            else
            {
                // Handlers are removed from the old controller and its job before the common
                // re-add below, so a reused dialog never receives each event twice.
                mDialogController.BusinessObjectsSet -= mBusinessObjectsSetHandler;
                mDialogController.FormAboutToClose -= mFormAboutToCloseHandler;

                TimesheetAddOnFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(
                    mDialogController.Job, mBusinessObjectsUpdatedHandler);
                mDialogController = controller;
            }

            // Both paths end subscribed to the current controller and its job, then fill the tree.
            mDialogController.BusinessObjectsSet += mBusinessObjectsSetHandler;
            mDialogController.FormAboutToClose += mFormAboutToCloseHandler;

            TimesheetAddOnFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(
                mDialogController.Job, mBusinessObjectsUpdatedHandler);

            this.UpdateTree();
        }

        protected void HandleBusinessObjectsSet(object sender, EventArgs e)
        {
            if (mDialogController != null)
            {
                mSelectedObjects = mDialogController.GetBusinessObjects();
                mIsMultiselect = (mSelectedObjects.Count > 1);

                UpdateTree();
            }
        }

        private void HandleBusinessObjectsUpdated(BusinessObjectsUpdatedEventArgs e)
        {
            // Refreshes at most once per event, and only when an updated object is one of the
            // shown add-ons.
            foreach (BusinessObjectUpdatedEventArgs currentElement in e.UpdatedArgsList)
            {
                if (mSelectedObjects.Contains(currentElement.UpdatedObject))
                {
                    UpdateTree();
                    break;
                }
            }
        }

        private void InitTree()
        {
            mAmountTable = new DataTable("TimesheetAddOnAmounts");
            mAmountTable.Columns.Add("CostCategoryUID", typeof(int));
            mAmountTable.Columns.Add("ParentUID", typeof(int));
            mAmountTable.Columns.Add("Index", typeof(int));
            mAmountTable.Columns.Add("CategoryName", typeof(string));
            mAmountTable.Columns.Add("Caption", typeof(string));
            mAmountTable.Columns.Add("UnitCost", typeof(double));
            mAmountTable.Columns.Add("CostCategoryInstance", typeof(CostCategory));

            mAmountTable.PrimaryKey = new DataColumn[] { mAmountTable.Columns["CostCategoryUID"] };

            mAmountTable.BeginLoadData();

            foreach (CostCategory category in CostCategoryManager.CostCategories)
            {
                DataRow row = mAmountTable.NewRow();
                row["CostCategoryUID"] = category.UID;
                // Roots get -1, which matches RootValue below, so the tree nests rows by
                // ParentUID.
                row["ParentUID"] = category.Parent == null ? -1 : category.Parent.UID;
                row["Index"] = category.Index;
                row["CategoryName"] = category.Name;
                row["Caption"] = category.Caption;
                // Placeholder; UpdateTree writes the real values.
                row["UnitCost"] = 0.0;
                row["CostCategoryInstance"] = category;

                mAmountTable.Rows.Add(row);
            }

            mAmountTable.EndLoadData();

			this.tlAmount.ParentFieldName = "ParentUID";
			this.tlAmount.KeyFieldName = "CostCategoryUID";
			this.tlAmount.RootValue = -1;

			this.tlAmount.DataSource = this.mAmountTable;

			// The caption column is always read-only. UnitCost's read-only state is switched per
			// focused node by UpdateReadOnlyTreeListColumns.
			TreeListColumn col = this.tlAmount.Columns.AddField("Caption");
            TreeListEx.SetColumnReadOnly(col, true);
			col.Caption = UIContent.CostCategory;
			col.OptionsColumn.AllowMove = false;
            col.OptionsColumn.AllowSort = false;
			col.VisibleIndex = 0;
            col.BestFit();


			col = this.tlAmount.Columns.AddField("UnitCost");
            col.Caption = UIContent.CostCategoryTreeControllerCaptionUnitCost;
			col.OptionsColumn.AllowMove = false;
			col.OptionsColumn.AllowSort = false;
			col.VisibleIndex = 1;
            col.BestFit();
			// Registers currency formatting with cost-per-unit precision in the displayed
			// currency. RefreshCurrencyDependentTreeColumns re-registers it before each fill.
			this.mDpController.AddTreeListColumn(col, DecimalPrecision.CostPerUnit, FieldFormat.Currency, this.mDialogController.DisplayedCurrency);

			// Expands the first root node; this needs at least one cost category.
			tlAmount.Nodes[0].Expanded = true;
			tlAmount.BestFitColumns();

            tlAmount.GetNodeDisplayValue +=tlAmount_GetNodeDisplayValue;
			tlAmount.NodeCellStyle += tlAmount_GetCustomNodeCellStyle;
			tlAmount.CellValueChanged += tlAmount_CellValueChanged;
			tlAmount.FocusedNodeChanged += tlAmount_FocusedNodeChanged;
            
            // Subscriptions on the InputController singleton, removed in HDDispose rather than
            // when the form closes.
            InputController.Instance.InputControlInfoRequested += HandleInputControlInfoRequested;
            InputController.Instance.InputStatusChanged += HandleInputStatusChanged;
		}

		/// <summary>
		/// Re-registers each currency-formatted column with its existing precision and field format
		/// but the controller's current displayed currency.
		/// </summary>
		private void RefreshCurrencyDependentTreeColumns(TreeListEx treeList)
		{
			foreach (TreeListColumn column in treeList.Columns)
			{
				var formatInfo = this.mDpController.GetFormatInfo(column);

				if (formatInfo != null && formatInfo.IsCurrency)
				{
					this.mDpController.AddTreeListColumn(column, formatInfo.Precision, formatInfo.FieldFormat, this.mDialogController.DisplayedCurrency);
				}
			}
		}

        private void UpdateTree()
        {
            if (!this.IsHDDisposed)
            {
                // From another thread, the refresh is queued on the GUI thread and this call
                // returns at once.
                if (GuiThreadInvoker.InvokeRequired)
                {
                    GuiThreadInvoker.BeginInvoke(mUpdateTreeInvoker);
                    return;
                }

                // An empty or missing selection leaves the tree as it is.
                if (mSelectedObjects != null && mSelectedObjects.Count > 0)
                {
                    RefreshCurrencyDependentTreeColumns(this.tlAmount);
                    mAmountTable.BeginLoadData();
                    tlAmount.BeginUpdate();

                    // Costs in different currencies are not compared, so every cell gets the
                    // variation marker.
                    if (mDialogController.HaveDifferentValues("CurrencyUID"))
                    {
                        foreach (DataRow row in mAmountTable.Rows)
                        {
                            row["UnitCost"] = double.NaN;
                        }
                    }
                    else
                    {
						var unitCosts = new List<double[]>(mSelectedObjects.Count);

                        foreach (TimesheetAddOn addon in mSelectedObjects)
                        {
							// Each add-on yields one displayed unit cost per category index, read
							// below through the row's Index.
							unitCosts.Add(addon.GetDisplayedUnitCosts(-1));
                        }

                        foreach (DataRow row in mAmountTable.Rows)
                        {
                            int index = (int)row["Index"];
                            bool isEqual = true;

							double currentUnitCost = unitCosts[0][index];

                            // Compares each later add-on with the first within 1e-8 and stops at
                            // the first mismatch. Example: 12.5 and 12.5 give 12.5, while 12.5 and
                            // 13.0 give NaN, which is shown as variation text.
                            for (int iSel = 1; (isEqual && iSel < mSelectedObjects.Count); iSel++)
                            {
								isEqual = Math.Abs(currentUnitCost - unitCosts[iSel][index]) < 1e-8;
                            }

                            row["UnitCost"] = isEqual ? currentUnitCost : double.NaN;
                        }
                    }

                    tlAmount.EndUpdate();
                    mAmountTable.EndLoadData();

                    // Read-only state depends on the focused node and the currency mix, so it is
                    // recomputed after each fill.
                    UpdateReadOnlyTreeListColumns();
                }
            }
        }

        private void UpdateReadOnlyTreeListColumns()
        {
            if (!this.IsHDDisposed)
            {
                if (this.tlAmount.FocusedNode != null)
                {
                    CostCategory category = (CostCategory)this.tlAmount.FocusedNode["CostCategoryInstance"];

                    // Root categories and mixed-currency selections are never editable. Otherwise
                    // UnitCost follows the InputController lock for the key Amount@UID, such as
                    // Amount@42 for UID 42, which is the same key HandleInputControlInfoRequested
                    // reports.
                    if (category.Parent == null || mDialogController.HaveDifferentValues("CurrencyUID"))
                    {
                        TreeListEx.SetColumnReadOnly(this.tlAmount.Columns["UnitCost"], true);
                    }
                    else
                    {
                        string columnName = String.Format("Amount@{0}", category.UID);
                        TreeListEx.SetColumnReadOnly(this.tlAmount.Columns["UnitCost"], InputController.Instance.IsInputLocked(
                            mDialogController.GetBusinessObjects(), columnName));
                    }
                }
            }
        }

        private void tlAmount_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            if (e.Column.FieldName == "UnitCost")
            {
                // Uses double.NaN.Equals because NaN == NaN is false, while Equals treats two NaN
                // values as equal. A value that is not a boxed double never matches.
                if (double.NaN.Equals(e.Value)) e.Value = Variation.VariationText;
            }
        }

        private void tlAmount_GetCustomNodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Column.FieldName == "UnitCost")
            {
                // Same NaN test as the display handler; variation cells get Variation.ColorV.
                if (double.NaN.Equals(e.Node[e.Column.FieldName]))
                {
                    e.Appearance.Options.UseForeColor = true;
                    e.Appearance.ForeColor = Variation.ColorV;
                }
            }
        }

        private void tlAmount_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            double val = 0.0;
            IFormatProvider fp = DataAccess.CurrencyUtils.CreateCurrencyFormatProvider(this.mDialogController.DisplayedCurrency);

            // Parses with the displayed currency's format provider. On a parse error the tree is
            // refilled from the add-ons, which drops the typed value.
            if (NumberParser.ParseDoubleReturnError(e.Value.ToString(), out val, fp) != null)
            {
				UpdateTree();
				return;	
            }

            int  index = (int)e.Node["Index"];

            // The type, the name SetAmounts and the last three arguments match the static method
            // below, which writes the value at the row's category index on every selected add-on.
            BusinessObjectFactory.RequestWork(mDialogController.JobArray, typeof(TimesheetAddOnRecordDialog), "SetAmounts", 
                true, false, mSelectedObjects, index, val);

            mDialogController.SetRecordDirty();
        }

        private static void SetAmounts(ArrayList addons, int index, double amount)
        {
            // The job comes from the first add-on, so the list must be non-empty. All add-ons are
            // updated inside one batch on that job.
            Job job = ((TimesheetAddOn)addons[0]).JobAttachedTo;

            TimesheetAddOnFactory.GetFactory().BeginBatchOperation(job);

            foreach (TimesheetAddOn currentElement in addons)
            {
                // The entered value is in display terms and is converted by GetStoredUnitCostValue
                // before being stored.
                currentElement.SetAmount(index, currentElement.GetStoredUnitCostValue(amount));
            }

            TimesheetAddOnFactory.GetFactory().EndBatchOperation(job);
        }

        private void tlAmount_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            this.UpdateReadOnlyTreeListColumns();   
        }

        private void HandleInputControlInfoRequested(InputControlEventArgs e)
        {
            // Answers only for this tree. With no focused column or node, input is disabled.
            if (e.Control == tlAmount)
            {
                if ((tlAmount.FocusedColumn != null) && (tlAmount.FocusedNode != null))
                {
                    int costCategoryUID = (int)tlAmount.FocusedNode["CostCategoryUID"];

                    e.ColumnName = String.Format("Amount@{0}", costCategoryUID);
                    e.BusinessObjects = mDialogController.GetBusinessObjects();
                }
                else
                {
                    e.Enabled = false;
                }
            }
        }

        private void HandleInputStatusChanged(InputStatusEventArgs e)
        {
            if (!this.IsHDDisposed && e.Control == this.tlAmount)
            {
                // Like UpdateTree, queues the work on the GUI thread when called from another
                // thread.
                if (GuiThreadInvoker.InvokeRequired)
                {
                    GuiThreadInvoker.BeginInvoke(new MethodInvoker(this.UpdateReadOnlyTreeListColumns));
                    return;
                }

                this.UpdateReadOnlyTreeListColumns();
            }
        }

        private void HandleCurrentDisplayCurrencyChanged(object sender, CurrentDisplayCurrencyChangedEventArgs e)
        {
            // Ignores currency changes for other jobs. With no controller or job, the code
            // compares against null.
            if (e.JobCode != this.mDialogController?.Job?.Code)
            {
                return;
            }

            UpdateTree();
        }

        private void HandleUnitOfMeasureViewModeUpdated(object sender, UnitOfMeasureViewModeUpdatedEventArgs e)
        {
            UpdateTree();
        }

        private void HandleFormAboutToClose(object sender, EventArgs e)
        {
            // Detaches only from the controller and factory; the AppConfiguration and
            // InputController handlers stay until HDDispose.
            mDialogController.BusinessObjectsSet -= mBusinessObjectsSetHandler;
            mDialogController.FormAboutToClose -= mFormAboutToCloseHandler;

            TimesheetAddOnFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(
                mDialogController.Job, mBusinessObjectsUpdatedHandler);
        }   

        public override void HDDispose()
        {
            // Removes the singleton subscriptions; otherwise the singletons would keep this dialog
            // reachable and keep calling it after disposal.
            InputController.Instance.InputControlInfoRequested -= HandleInputControlInfoRequested;
            InputController.Instance.InputStatusChanged -= HandleInputStatusChanged;
            AppConfiguration.Instance.CurrentDisplayCurrencyChanged -= HandleCurrentDisplayCurrencyChanged;
            AppConfiguration.Instance.UnitOfMeasureViewModeUpdated -= this.HandleUnitOfMeasureViewModeUpdated;

            base.HDDispose();
        }
    }
}
