/*
 * Shows one progress item, either a cost item or an account, taken from a record dialog
 * controller. The form binds its header, status, man-hour, equipment-hour, production and forecast
 * controls to that item's properties, and fills four cost trees from two DataTables with one row
 * per cost category. Init must run first: it subscribes to controller and global events, stores
 * the first business object and builds the tables. HandleBusinessObjectsSet re-points the form
 * when the record changes, and HandleFormAboutToClose removes the subscriptions.
 * mShowCurrentEstimate selects whether labels and tree columns use current-estimate or
 * current-budget properties. Plug forecasts are edited through the nested PlugForecastHelper,
 * detailed forecasts through an embedded forecast item dialog, and both modes end through Update
 * or Cancel, which push requests onto the controller's undo stack.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using TalvoNix.CostItemServices;
using TalvoNix.CostItemServices.GUI;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.NetworkServices.Common;
using TalvoNix.SecurityServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using Action = TalvoNix.SecurityServices.Action;
using Utility = TalvoNix.UserInterface.Utility;

#endregion

namespace TalvoNix.JobProgressServices.GUI
{
   /// <summary>
   /// This form provides functionality to record progress and costs for CostItems and Accounts.
   /// </summary>
   public class JobProgressRecordDialog : JobProgressRecordForm, IRecordDialog, INavigableRecord, IDockingForm
   {
      #region Variables and Fields

      /// <summary>
      /// Row keys for the cost trees. Rows that carry a CostCategory instance are treated as
      /// CostCategoryKey rows. Rows without one are recognised by their "Cost Category" text, which
      /// is compared with the Quantity and Man-Hours keys both here and in PlugForecastHelper.
      /// CostTreeKeyQuantity is also used as the property name bound to the account header's
      /// quantity box.
      /// </summary>
      private const string CostTreeKeyCostCategory = "CostCategory";
      private const string CostTreeKeyQuantity = "Quantity";
      private const string CostTreeKeyManHours = "Man-Hours";

      /// <summary>
      /// Key values for rows that have no cost category. RootNodeUID is the parent of the top-level
      /// categories. The quantity and man-hours rows use their own UIDs. RootNodeParentUID becomes
      /// the tree's root value when a synthetic root row is added. All of these share the
      /// CostCategoryUID key column with real categories, so a category whose UID equals one of
      /// them would share that key.
      /// </summary>
      private const int RootNodeUID = 555;
      private const int QuantityNodeUID = 444;
      private const int ManHoursNodeUID = 333;
      private const int RootNodeParentUID = 999;
      /// <summary>
      /// Decimal places used by the rounder on every displayed tree value, before the value is
      /// tested with BusinessObject.IsZero and snapped to 0.
      /// </summary>
      private const int RoundingPrecision = 10;

      /// <summary>
      /// Init sets this from whether a controller was already stored. When true, it gates the
      /// one-time control and global event subscriptions, the reading of the view preference, and
      /// the preselection of the detailed forecast tab.
      /// </summary>
      protected bool mIsFirstTime = true; // used to determine whether or not to call menu set up

      /// <summary>
      /// The outer controller. It owns the progress item, most label bindings and the undo stack
      /// that every forecast, production-driver and average-range request is pushed onto.
      /// </summary>
      protected RecordDialogController mRecordDialogController;
      /// <summary>
      /// A second controller that shows the underlying cost item or account in the header, with
      /// every field read-only. InitHeaderControl creates it once, choosing the cost item or
      /// account factory from the first item's type, and registers it as a child of the outer undo
      /// controller.
      /// </summary>
      protected RecordDialogController mTrackableRecordDialogController;
      /// <summary>
      /// Drives the details grid. It is created on the first Init that has an item, and later calls
      /// only change its ProgressItemUID filter and its record list.
      /// </summary>
      protected RegisterController mProgressItemDetailRegisterController;

      /// <summary>
      /// Refreshed from the controller in Init and HandleBusinessObjectsSet. mJobArray is passed to
      /// every work request this form makes.
      /// </summary>
      protected Job mJob;
      protected Job[] mJobArray = null;
      /// <summary>
      /// The first business object of the controller, or null when the controller has none. Many
      /// members read it without a null check, so they expect Init or HandleBusinessObjectsSet to
      /// have stored an item.
      /// </summary>
      protected ProgressItem mProgressItem;

      /// <summary>
      /// Formats the Quantity and Man-Hours cells of the forecast tree with two decimals in
      /// HandleGetTreeListNodeDisplayValue. Cost cells keep the column's own format.
      /// </summary>
      private DecimalPrecisionController.FormatInfo mQuantityFormatInfo =
         new DecimalPrecisionController.FormatInfo(DecimalPrecision.Two, FieldFormat.Standard);

      /// <summary>
      /// True shows current-estimate properties, false shows current-budget properties. It decides
      /// which property names labels and tree columns bind to, and which variance baseline a new
      /// plug snapshot uses.
      /// </summary>
      private bool mShowCurrentEstimate = true;

      /// <summary>
      /// Created once by InitProductionDrivers and then used as the combo box's item list. Later
      /// calls only rewrite each entry's description for the current unit of measure.
      /// </summary>
      private ProductionDriverInfo[] mProductionDrivers;
      /// <summary>
      /// mCostDetailsTable backs the total cost, unit cost and forecast summary trees.
      /// mForecastDetailsTable backs only the forecast details tree, which also has a synthetic
      /// root row and quantity and man-hours rows.
      /// </summary>
      private DataTable mCostDetailsTable;
      private DataTable mForecastDetailsTable;
      /// <summary>
      /// Filled lazily by the TreeLists property with the three display trees followed by the
      /// forecast details tree.
      /// </summary>
      private TreeList[] mTreeLists;

      /// <summary>
      /// Kept so that UpdateEditControlsCommon can lock the forecast method and notes read-only
      /// while an edit is active, and so that InitForecastDetailsControl can detach its filter
      /// handler from the old binding.
      /// </summary>
      private ControlPropertyBinding mForecastMethodBinding;
      private ControlPropertyBinding mForecastNotesBinding;

      /// <summary>
      /// Exists only while a plug edit session runs and is null otherwise.
      /// IsForecastDetailsCellReadOnly treats a null helper as making every cell read-only.
      /// </summary>
      private PlugForecastHelper mPlugForecastHelper;
      /// <summary>
      /// The embedded detailed forecast dialog. ShowForecastItemControl creates it when the item
      /// has a forecast item, and CloseForecastItemControl removes it, either discarding or
      /// committing its changes.
      /// </summary>
      private ForecastItemRecordDialog mForecastItemControl;

      /// <summary>
      /// Set only around the forced switch in ForceShowCurrentEstimate. While it is true, the
      /// setter of UserPreferenceShowCurrentBudget does not save the preference.
      /// </summary>
      private bool mChangingEstimateBudget;

      #endregion

      #region Editing forecast properties

      /// <summary>
      /// Set in HandleEditPlugForecastClick and cleared only in EndEditForecast. While it is true,
      /// tree values come from mPlugForecastHelper and the two view actions are disabled.
      /// </summary>
      public bool IsEditingPlug { get; private set; }

      /// <summary>
      /// Set in HandleEditDetailedForecastClick and cleared only in EndEditForecast. While it is
      /// true, the embedded forecast item dialog is editable.
      /// </summary>
      public bool IsEditingDetail { get; private set; }

      /// <summary>
      /// Both edit buttons are disabled while this is true, so only one of the two modes can be
      /// active at a time.
      /// </summary>
      public bool IsEditingForecast
      {
         get { return (IsEditingPlug || IsEditingDetail); }
      }

      /// <summary>
      /// False when no helper exists, so checks combining it with IsEditingPlug never dereference a
      /// null helper.
      /// </summary>
      private bool IsPlugEditorDirty
      {
         get { return (mPlugForecastHelper != null) && mPlugForecastHelper.IsDirty; }
      }

      /// <summary>
      /// True whenever a detailed-forecast control exists. Unlike the plug editor, there is no
      /// per-change tracking.
      /// </summary>
      private bool IsDetailEditorDirty => (mForecastItemControl != null);

      #endregion

      #region Constructor/Destructor
      //-----------------------------------------------------------------------
      // Constructor/Finalize
      //-----------------------------------------------------------------------

      public JobProgressRecordDialog()
      {
         // The navigation buttons take their captions from UIContent instead of designer text.
         btnPrev.Text = UIContent.ButtonPrev;
         btnNext.Text = UIContent.ButtonNext;

         // The precision event is detached in Dispose, so the form does not remain referenced by
         // DecimalPrecisionController after disposal.
         DecimalPrecisionController.Changed += HandleDecimalPrecisionChanged;

         // The window's actions (its ribbon's commands).
         ActionManager.AddActionHandler("NewDirectEntry", HandleNewDirectEntry);
         ActionManager.AddActionHandler("DefaultDataBlocks", HandleDefaultDataBlocks);
         ActionManager.AddActionHandler("Print", HandlePrint);
         ActionManager.AddActionHandler("PrintPreview", HandlePrintPreview);
         // Both view actions share one handler, which tells them apart by the action's Identifier.
         ActionManager.AddActionHandler("ViewCurrentEstimate", HandleToggleEstimateBudget);
         ActionManager.AddActionHandler("ViewCurrentBudget", HandleToggleEstimateBudget);
      }

      /// <summary>
      /// Type tests on the stored item. With no item both are false, so both the cost-item and the
      /// account branches below are skipped.
      /// </summary>
      private bool IsCostItem => mProgressItem is CostItemProgressItem;

      private bool IsAccount => mProgressItem is AccountProgressItem;

      /// <summary>
      /// Replaces the quantity format with a new two-decimal standard format whenever decimal
      /// precision settings change.
      /// </summary>
      private void HandleDecimalPrecisionChanged(object sender, EventArgs e)
      {
         mQuantityFormatInfo = new DecimalPrecisionController.FormatInfo(DecimalPrecision.Two, FieldFormat.Standard);
      }

      #endregion

      #region Init methods

      //-----------------------------------------------------------------------
      // Init methods tied to the controller "events"
      //-----------------------------------------------------------------------

      public void Init(RecordDialogController controller)
      {
         // The first call wires everything up. Later calls come from reuse with another controller
         // and move the same handlers from the stored controller to the new one.
         mIsFirstTime = (mRecordDialogController == null);

         if (!mIsFirstTime)
         {
            // The handlers are removed from the controller that is still stored before the field
            // is replaced. Otherwise the previous controller would keep calling into this form.
            mRecordDialogController.FormAboutToClose -= HandleFormAboutToClose;
            mRecordDialogController.BusinessObjectsSet -= HandleBusinessObjectsSet;
            mRecordDialogController.PostValidate -= HandleRecordDialogControllerPostValidate;
            mRecordDialogController.IsRecordDirty2 -= HandleRecordDialogControllerIsRecordDirty2;
            mRecordDialogController = controller;
         }
         else
         {
            mRecordDialogController = controller;
            // The saved view is read only on first use, so a later Init with another controller
            // keeps whichever view the user is looking at.
            mShowCurrentEstimate = UserPreferenceShowCurrentBudget;
         }

         // These four controller subscriptions are made on every Init, which matches the removal
         // from the previous controller above and the removal in HandleFormAboutToClose.
         mRecordDialogController.FormAboutToClose += HandleFormAboutToClose;
         mRecordDialogController.BusinessObjectsSet += HandleBusinessObjectsSet;
         mRecordDialogController.PostValidate += HandleRecordDialogControllerPostValidate;
         mRecordDialogController.IsRecordDirty2 += HandleRecordDialogControllerIsRecordDirty2;

         // The job fields are read after the controller is stored, because every later init step
         // and request uses them.
         mJob = mRecordDialogController.Job;
         mJobArray = mRecordDialogController.JobArray;

         // The handler is detached from the previous item before the reference is replaced, so old
         // items stop driving this form.
         if (mProgressItem != null)
            mProgressItem.BusinessObjectUpdated -= HandleProgressItemUpdated;

         // Only the first element becomes mProgressItem. The whole list is handed to the detail
         // register controller as its record objects.
         ArrayList progressItems = mRecordDialogController.GetBusinessObjects();

         if (progressItems != null && progressItems.Count > 0)
         {
            mProgressItem = (ProgressItem)progressItems[0];
            // The register controller is filtered on ProgressItemUID, so the details grid lists
            // only the current item's details.
            if (mProgressItemDetailRegisterController == null)
            {
               mProgressItemDetailRegisterController = new RegisterController(mJob, this,
                  ProgressItemDetailFactory.GetFactory(), gridDetails,
                  progressItems, false, "ProgressItemUID", mProgressItem.UID);
               // The read-only handler locks progress columns in the grid when the item is
               // suspended or cannot record progress.
               mProgressItemDetailRegisterController.AddBusinessObjectReadOnlyHandler(HandleIsDetailColumnReadOnly);
               ActionManager.AddActionConsumer(this, gridDetails.PrimaryView, mProgressItemDetailRegisterController);
               // The grid keeps a hidden descending sort on PeriodEnd, which lists the most recent
               // periods first.
               gridDetails.PrimaryView.EnableHiddenSortColumn("HiddenSort", "PeriodEnd", DevExpress.Data.ColumnSortOrder.Descending, true);
               // Registered as a child of the outer undo controller, so edits in the details grid
               // undo together with the rest of the dialog.
               mRecordDialogController.UndoController.AddChildController(mProgressItemDetailRegisterController);
            }
            else
            {
               // On reuse, the existing register controller is pointed at the new item and its
               // list instead of being rebuilt.
               mProgressItemDetailRegisterController.SetDefaultFilter("ProgressItemUID", mProgressItem);
               mProgressItemDetailRegisterController.RecordBusinessObjects = progressItems;
            }

            // The init steps bind labels to properties of the newly stored item.
            InitHeaderControl();
            InitProductionDetailsControl();
            InitProgressStatusControl();
            InitManHourDetailsControl();
            InitEquipHourDetailsControl();

            // Rebinds the forecast method, notes and change-info controls and refreshes the method
            // lookup's filter for the new item.
            InitForecastDetailsControl();

            // InitProductionDrivers runs after the status control is initialised, because its
            // selection handler rebinds production labels that InitProgressStatusControl shows or
            // hides.
            InitProductionDrivers();

            // The item is subscribed last. The matching unsubscribe happens at the start of Init,
            // in HandleBusinessObjectsSet and in HandleFormAboutToClose.
            mProgressItem.BusinessObjectUpdated += HandleProgressItemUpdated;
         }
         else
         {
            // With no business objects, the form keeps the previous job fields but drops the item.
            // The chart methods return early on a null item.
            mProgressItem = null;
         }

         // Control and global event subscriptions are added only once. HandleFormAboutToClose
         // removes them.
         if (mIsFirstTime)
         {
            // Columns are built before CreateCostDetailsTables binds the tables, because binding
            // best-fits the tree's visible columns when no saved layout exists.
            CreateCostDetailsTreeColumns();

            // CloseUp fires when the user closes the driver drop-down. InitProductionDrivers also
            // calls the same handler directly after setting the selection.
            mProductionDetailsControl.cmbProductionDriver.CloseUp += HandleProductionDriverSelected;

            // One handler serves all three graph buttons and tells them apart by sender.
            mProductionDetailsControl.btnGraph.Click += HandleGraphButtonClicked;
            mManHourDetailsControl.btnGraph.Click += HandleGraphButtonClicked;
            mEquipHourDetailsControl.btnGraph.Click += HandleGraphButtonClicked;

            // These four buttons drive the forecast edit cycle: start plug edit, start detailed
            // edit, apply the edit, or abandon it.
            mForecastDetailsControl.btnEditPlugForecast.Click += HandleEditPlugForecastClick;
            mForecastDetailsControl.btnEditDetailedForecast.Click += HandleEditDetailedForecastClick;
            mForecastDetailsControl.btnUpdateForecast.Click += HandleUpdateForecastClick;
            mForecastDetailsControl.btnCancelEdit.Click += HandleCancelEditForecastClick;

            // History opens a register of forecast history items, and the range button opens the
            // average-performance range dialog.
            mForecastDetailsControl.btnShowHistory.Click += HandleShowForecastHistory;
            mForecastDetailsControl.btnAveragePerformanceRange.Click += HandleAveragePerformanceRange;

            // These configuration and factory events outlive the form, so HandleFormAboutToClose
            // removes each one.
            AppConfiguration.Instance.UnitOfMeasureViewModeUpdated += HandleUnitOfMeasureViewMode;
            AppConfiguration.Instance.CurrentDisplayCurrencyChanged += HandleCurrentDisplayCurrencyChanged;
            ProgressItemFactory.GetFactory().AccruedCostsModeChanged += HandleAccruedCostsModeChanged;
            ProgressItemFactory.GetFactory().DateFilterSettingsChanged += HandleDateFilterSettingsChanged;

            // The detail and currency handlers are registered per job, keyed by mJob as it stands
            // now. The close handler removes them for the mJob stored at close.
            ProgressItemDetailFactory.GetFactory().AddBusinessObjectsChangedEventHandler(
               mJob, HandleDetailsChanged);
            CurrencyFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(
               mJob, HandleCurrenciesUpdated);
            // This handler receives updates for every job, and HandleJobsUpdated keeps only those
            // whose code matches mJob.
            JobFactory.GetFactory().BusinessObjectsUpdated += HandleJobsUpdated;
         }

         // Call this even if it's not the first time because it doesn't work to merge
         // in one menu and then unmerge the items in the other.
         CreateCostDetailsTables();

         // Charts are redrawn for the newly stored item. Each redraw re-posts itself to the GUI
         // thread when it is called from another thread.
         RedrawHourCharts();
         RedrawProductionChart();

         // Shows the details grid only when CanHaveDetails holds for the new item.
         ShowOrHideDetails();
         // EndEditForecast clears any edit mode left over from the previous item, drops the plug
         // helper and resets the edit buttons and read-only styles.
         EndEditForecast();

         // Tab captions carry the estimate or budget abbreviated title, so they are rewritten for
         // the current view.
         UpdateTabCaptions();

         // Enables the average-performance range button for the new item.
         RefreshAveragePerformanceRangeEnabled();

         if (mProgressItem != null)
         {
            // This runs with false so an existing forecast item is shown without one being
            // created. It is then made read-only until editing starts.
            ShowForecastItemControl(false);
            HideForecastItemControl();

            // Only on first open does the detailed tab (index 1) get preselected for items that
            // use a detailed forecast.
            if (mIsFirstTime && mProgressItem.ForecastMethod.IsDetailed)
               mForecastDetailsControl.tabControl1.SelectedTabPageIndex = 1;
         }
      }

      /// <summary>
      /// The controller calls this when it asks whether the record is dirty. The business objects
      /// and snapshots it passes are not consulted.
      /// </summary>
      private bool HandleRecordDialogControllerIsRecordDirty2(BusinessObject[] businessObjects, Guid[] snapshots)
      {
         // A dirty forecast editor makes the record count as dirty, so navigation or close goes
         // through validation.
         return ((IsEditingPlug && IsPlugEditorDirty) || (IsEditingDetail && IsDetailEditorDirty));
      }

      /// <summary>
      /// PostValidate returning false stops the controller from closing or saving.
      /// </summary>
      private bool HandleRecordDialogControllerPostValidate(Job job, ArrayList businessObjects)
      {
         // Closing or saving is blocked while a forecast edit has unapplied changes. The user has
         // to update or cancel first.
         if ((IsEditingPlug && IsPlugEditorDirty) || (IsEditingDetail && IsDetailEditorDirty))
         {
            // Shown with an attention caption and the common validation title, telling the user to
            // finish or cancel the forecast edit.
            ErrorHandler.Instance.ShowError(
               UIContent.Attention, UIContent.CommonValidation, UIContent.JobProgressRecordDialogClosingInEditForecastMode);
            return false;
         }

         return true;
      }

      /// <summary>
      /// Lists forecast history records for the current item only, by filtering on its UID.
      /// </summary>
      private void HandleShowForecastHistory(object sender, EventArgs e)
      {
         // The condition compares ProgressItemUID for equality with the item's UID, with IsLiteral
         // set on the condition.
         var filter = new Filter();
         filter.AddCondition("ProgressItemUID", Condition.OperatorType.Equals, mProgressItem.UID).IsLiteral = true;

         // The history register is shown without selection, with this form as owner.
         DialogManager.Instance.ShowSelectionRegisterDialog(
            mJob, ForecastHistoryItemFactory.GetFactory(), false, this, filter);
      }

      /// <summary>
      /// Opens the range options dialog for this single item. When the user cancels, the dialog
      /// returns false and nothing changes.
      /// </summary>
      private void HandleAveragePerformanceRange(object sender, EventArgs e)
      {
         // The out values give the chosen range option, optional start and end dates, interval
         // type and length, and whether the average forecast method should be applied as well.
         if (JobProgressRegisterDialog.ShowRangeOptionsDialog(new List<ProgressItem>() { mProgressItem }, true,
            out ProgressItem.ForecastAverageRangeOptions rangeOption, out DateTime? rangeStart, out DateTime? rangeEnd,
            out ProgressItem.ForecastAverageRangeIntervalTypes rangeIntervalType, out int rangeInterval,
            out bool applyToAll))
         {
            // When applyToAll is chosen, the job's average forecast method is included in the
            // request. Otherwise the method slot gets no method.
            var forecastMethod = applyToAll ?
               ForecastMethodFactory.GetFactory().GetAverageForecastMethod(mJob) :
               null;

            // These are the current values, captured before anything runs, and are what an undo
            // restores.
            var undoArguments = new object[]
            {
               (ProgressItem.ForecastAverageRangeOptions)mProgressItem.ForecastAverageRangeOption,
               mProgressItem.ForecastAverageRangeStart,
               mProgressItem.ForecastAverageRangeEnd,
               (ProgressItem.ForecastAverageRangeIntervalTypes)mProgressItem.ForecastAverageRangeIntervalType,
               mProgressItem.ForecastAverageRangeInterval,
               mProgressItem.ForecastMethod
            };

            // Null dates are sent as DataAccessManager.EmptyDateTime, and a missing method is sent
            // as typeof(ForecastMethod), so every argument slot holds a non-null value.
            var arguments = new object[]
            {
               rangeOption,
               rangeStart ?? DataAccessManager.EmptyDateTime,
               rangeEnd ?? DataAccessManager.EmptyDateTime,
               rangeIntervalType,
               rangeInterval,
               (object)forecastMethod ?? typeof(ForecastMethod)
            };

            // The request executed now carries the new arguments. The one pushed on the undo stack
            // carries the old values and is linked to it by UndoOfRequestUID.
            var undoRequest = BusinessObjectRequestManager.CreateWorkRequest(mJobArray, mJobArray, mProgressItem,
               "SetForecastAverageRangeOptions", false, true, false, false, "Set Average Performance Range Options", arguments);
            // This request carries the previous values in undoArguments and is never executed
            // here.
            var request = BusinessObjectRequestManager.CreateWorkRequest(mJobArray, mJobArray, mProgressItem,
               "SetForecastAverageRangeOptions", false, true, false, false, "Set Average Performance Range Options", undoArguments);

            ((IBusinessObjectRequestData)request.Data).UndoOfRequestUID = undoRequest.UID;

            // Only the request that applies the new values is executed here. The other one is just
            // stored for undo.
            BusinessObjectFactory.RequestWorkCommon(undoRequest);
            // Only the request holding the previous values is placed on the undo stack, so undo
            // restores the range settings and method captured before the change.
            mRecordDialogController.UndoController.Push(request);
         }
      }

      /// <summary>
      /// Called after Init and after every item update. The button is enabled in each case.
      /// </summary>
      private void RefreshAveragePerformanceRangeEnabled()
      {
         mForecastDetailsControl.btnAveragePerformanceRange.Enabled = true;
      }

      /// <summary>
      /// Applies the active edit. Plug edits send helper totals and man-hours, and detailed edits
      /// commit the embedded dialog. Both record the change of forecast method with notes.
      /// </summary>
      private void HandleUpdateForecastClick(object sender, EventArgs e)
      {
         if (IsEditingPlug && IsPlugEditorDirty || IsEditingDetail && IsDetailEditorDirty)
         {
            // The target method is the job's plug method in plug mode and the job's detailed
            // method in detailed mode.
            ForecastMethod forecastMethod = IsEditingPlug ?
               ForecastMethodFactory.GetFactory().GetPlugForecastMethod(mJob) :
               ForecastMethodFactory.GetFactory().GetDetailedForecastMethod(mJob);

            // If the item does not allow the target method, the error is shown, no request is
            // built, and the edit still ends below.
            if (IsManualForecastAllowed(forecastMethod))
            {
               // If notes exist the user may keep them. If none exist, or the user declines, the
               // notes dialog is required, and cancelling it aborts the update.
               string notes = mProgressItem.ForecastMethodChangeNotes;
               // forceUpdateNotes marks the notes as changed in the request. tryingToUpdate
               // becomes false only when the notes dialog is cancelled.
               bool forceUpdateNotes = false;
               bool tryingToUpdate = true;

               // Empty notes always require the notes dialog.
               if (string.IsNullOrEmpty(notes))
               {
                  forceUpdateNotes = true;
               }
               else
               {
                  // Answering No discards the stored notes and requires new ones from the dialog.
                  if (Utility.MessageBoxShow(UIContent.ForecastMethodNotesKeepPrompt, UIContent.Attention,
                     MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                  {
                     notes = null;
                     forceUpdateNotes = true;
                  }
                  else
                     forceUpdateNotes = false;
               }

               if (forceUpdateNotes)
               {
                  // The notes dialog is given both the item's current method and the target
                  // method.
                  using (var notesDialog = new ForecastNotesEntryDialog(mProgressItem.ForecastMethod, forecastMethod))
                  {
                     if (notesDialog.ShowDialog(this) == DialogResult.OK)
                     {
                        notes = notesDialog.Notes;
                     }
                     else
                     {
                        // Cancelling the notes dialog skips the forecast request. The
                        // detailed-editor steps and EndEditForecast below still run.
                        forceUpdateNotes = false;
                        tryingToUpdate = false;
                     }
                  }
               }

               // Reached after notes were kept, or after the notes dialog returned OK.
               if (tryingToUpdate)
               {
                  // A confirmation is shown only when the update would switch the item to a
                  // different forecast method.
                  if ((mProgressItem.ForecastMethod == forecastMethod) ||
                      (Utility.MessageBoxShow(
                     string.Format(UIContent.JobProgressRecordPlugForecastUpdated, forecastMethod),
                        UIContent.Attention, MessageBoxButtons.OKCancel) == DialogResult.OK))
                  {
                     // This is checked again because job properties may have changed while the
                     // prompts were open.
                     if (IsManualForecastAllowed(forecastMethod))
                     {
                        // Holds the values sent with UpdateForecastValues. Each Is flag tells the
                        // receiver which value counts as changed.
                        ForecastValues forecastValues;

                        if (IsEditingPlug)
                        {
                           // For plug edits the request carries a copy of the helper's totals and
                           // its man-hour forecast, with the helper's own dirty flags.
                           // HasPlugForecast is set to true.
                           forecastValues = new ForecastValues()
                           {
                              ForecastMethodUid = forecastMethod.UID,
                              ForecastMethodChangeNotes = notes,
                              IsForecastMethodChangeNotes = forceUpdateNotes,
                              PlugForecastTotalCosts = mPlugForecastHelper.GetForecastTotalCosts(),
                              IsPlugForecastTotalCosts = mPlugForecastHelper.IsDirtyForecastTotalCosts,
                              ManHoursForecast = mPlugForecastHelper.GetManHoursForecast(),
                              IsManHoursForecast = mPlugForecastHelper.IsDirtyManHoursForecast,
                              HasPlugForecast = true
                           };
                        }
                        else
                        {
                           // For detailed edits only the method and the notes are sent. The
                           // detailed values are committed through the embedded dialog's
                           // controller below, and HasPlugForecast keeps the item's current value.
                           forecastValues = new ForecastValues()
                           {
                              ForecastMethodUid = forecastMethod.UID,
                              ForecastMethodChangeNotes = notes,
                              IsForecastMethodChangeNotes = forceUpdateNotes,
                              HasPlugForecast = mProgressItem.HasPlugForecast
                           };
                        }

                        // The request is pushed for undo only when RequestWork returns an
                        // IRequest. Other results leave the undo stack untouched.
                        var request = BusinessObjectFactory.RequestWork(
                           mJobArray, mProgressItem, "UpdateForecastValues", true, false, 
                           "Update Forecast for " + mProgressItem, forecastValues) as IRequest;
                        if (request != null)
                        {
                           mRecordDialogController.UndoController.Push(request);
                        }
                     }
                  }
               }
            }

            if (IsEditingDetail)
            {
               // Have to add the undo requests after the current request, so they'll happen first for undos.
               List<IRequest> undoRequests = mForecastItemControl.Controller.UndoController.ClearUndoWithContents();
               // Entries are pushed from the end of the list to its start, so the list's first
               // entry ends up on top of the outer stack.
               for (int i = undoRequests.Count - 1; i >= 0; i--)
               {
                  mRecordDialogController.UndoController.Push(undoRequests[i]);
               }

               // Commit happens after the undo entries are moved, so the child controller's
               // history is already empty when it commits.
               mForecastItemControl.Controller.Commit(false);

               // Reloads the embedded dialog on the item's forecast item after the commit. It is
               // then made read-only by EndEditForecast.
               ShowForecastItemControl(false);
            }
         }

         // This runs on every path, including when nothing was dirty, so Update also ends edit
         // mode.
         EndEditForecast();
      }

      /// <summary>
      /// Detailed changes are discarded by resetting the embedded controller. Plug changes are
      /// discarded by dropping the helper in EndEditForecast, since the helper only changes its own
      /// arrays.
      /// </summary>
      private void HandleCancelEditForecastClick(object sender, EventArgs e)
      {
         // Reset(false) discards the child controller's pending changes, and the dialog is then
         // reloaded on the forecast item.
         if (IsEditingDetail)
         {
            mForecastItemControl.Controller.Reset(false);
            ShowForecastItemControl(false);
         }

         // Ending the edit restores the bindings, buttons and tree values taken from the item.
         if (IsEditingForecast)
            EndEditForecast();
      }

      /// <summary>
      /// Starts a plug edit only when no edit is active and the item allows the job's plug method.
      /// </summary>
      private void HandleEditPlugForecastClick(object sender, EventArgs e)
      {
         if (!IsEditingForecast)
         {
            // The plug method is looked up for the current job, so the allow check uses the job's
            // own method object.
            ForecastMethod plugForecastMethod = ForecastMethodFactory.GetFactory().GetPlugForecastMethod(mJob);

            if (IsManualForecastAllowed(plugForecastMethod))
            {
               // Any helper left from before is detached first, so its dirty events no longer
               // reach the button logic.
               if (mPlugForecastHelper != null)
                  mPlugForecastHelper.IsDirtyChanged -= HandlePlugForecastIsDirtyChanged;

               // The flag is set before the snapshot, but tree values are only read again in
               // UpdateEditControlsCommon, after the helper is filled.
               IsEditingPlug = true;

               // A new helper is created for each edit session, so snapshots from an earlier
               // session are never reused.
               mPlugForecastHelper = new PlugForecastHelper();
               mPlugForecastHelper.IsDirtyChanged += HandlePlugForecastIsDirtyChanged;

               // The snapshot must be taken before UpdateEditControlsCommon, because redrawing the
               // trees reads the helper's arrays.
               mPlugForecastHelper.TakeSnapshot(this, mProgressItem);

               // Switches to the plug tab, whose tree is the only one
               // IsForecastDetailsCellReadOnly can unlock.
               mForecastDetailsControl.tabControl1.SelectedTabPage = mForecastDetailsControl.tabPagePlug;

               // Locks the method and notes bindings, updates the buttons and redraws the trees
               // from the helper.
               UpdateEditControlsCommon();
            }
         }
      }

      /// <summary>
      /// Starts a detailed edit only when no edit is active and the item allows the job's detailed
      /// method.
      /// </summary>
      private void HandleEditDetailedForecastClick(object sender, EventArgs e)
      {
         if (!IsEditingForecast)
         {
            ForecastMethod detailedForecastMethod = ForecastMethodFactory.GetFactory().GetDetailedForecastMethod(mJob);

            if (IsManualForecastAllowed(detailedForecastMethod))
            {
               // The flag is set before the dialog is shown, so the dirty checks already treat the
               // detailed editor as open.
               IsEditingDetail = true;
               // Passing true asks for a forecast item to be created when the item has none.
               ShowForecastItemControl(true);
               mForecastDetailsControl.tabControl1.SelectedTabPage = mForecastDetailsControl.tabPageDetailed;
               UpdateEditControlsCommon();
            }
         }
      }

      /// <summary>
      /// Returns whether the item accepts the given method. On refusal, the error is shown with the
      /// same formatted text as both caption and message.
      /// </summary>
      private bool IsManualForecastAllowed(ForecastMethod manualForecastMethod)
      {
         if (!mProgressItem.IsForecastMethodAllowed(manualForecastMethod))
         {
            // The method is formatted into the message so the user sees which method the job
            // properties do not allow.
            string invalidValues = string.Format(UIContent.ForecastMethodInvalidJobProperties, manualForecastMethod);
            ErrorHandler.Instance.ShowError(invalidValues, invalidValues);
            return false;
         }

         return true;
      }

      private void EndEditForecast()
      {
         // The flags are cleared before the helper is dropped, so the cell-value getters stop
         // consulting it.
         IsEditingPlug = IsEditingDetail = false;

         // The helper's event is detached before the reference is dropped, so a late dirty
         // notification cannot reach this form.
         if (mPlugForecastHelper != null)
         {
            mPlugForecastHelper.IsDirtyChanged -= HandlePlugForecastIsDirtyChanged;
            mPlugForecastHelper = null;
         }

         // The embedded detailed dialog stays on its tab but becomes read-only.
         HideForecastItemControl();

         // This runs after the flags and helper are cleared, so it re-enables the bindings and
         // rebuilds the tree values from the item.
         UpdateEditControlsCommon();
      }

      /// <summary>
      /// Brings every edit-dependent control in line with the current flags. It runs at every start
      /// and end of an edit.
      /// </summary>
      private void UpdateEditControlsCommon()
      {
         // While any edit is active, the method and notes cannot be changed directly, because
         // Update sets them.
         if (IsEditingForecast)
         {
            mForecastMethodBinding.SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
            mForecastNotesBinding.SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
         }
         else
         {
            mForecastNotesBinding.ClearPermanentDisplayStyle();
            mForecastMethodBinding.ClearPermanentDisplayStyle();
         }

         // The controls are updated so the new display style shows at once.
         mRecordDialogController.UpdateControl(mForecastMethodBinding.PropertyOrColumnName);
         mRecordDialogController.UpdateControl(mForecastNotesBinding.PropertyOrColumnName);

         // The edit buttons need an item and no active edit.
         mForecastDetailsControl.btnEditPlugForecast.Enabled =
            mForecastDetailsControl.btnEditDetailedForecast.Enabled = (mProgressItem != null) && !IsEditingForecast;
         // Update is enabled only when the active editor reports changes. In plug mode
         // HandlePlugForecastIsDirtyChanged also changes it after each edit.
         mForecastDetailsControl.btnUpdateForecast.Enabled = (IsEditingPlug && IsPlugEditorDirty) ||
            IsEditingDetail && IsDetailEditorDirty;
         // Cancel is available in either edit mode.
         mForecastDetailsControl.btnCancelEdit.Enabled = IsEditingForecast;

         // Recomputes every tree cell. While IsEditingPlug is true the values come from the
         // helper.
         UpdateCostDetails(false);
         // Replays the focus handler so each column's read-only state matches the new helper
         // state.
         RefreshFocusedTreeListNode(mForecastDetailsControl.costTree.treeListEx1);

         mForecastDetailsControl.costTree.treeListEx1.Refresh();
         // Re-evaluates IsActionEnabled, which disables both view actions during a plug edit.
         ActionManager.UpdateActionAvailability();

         // Without an original budget, the current-budget view cannot stay selected. The switch is
         // deferred so it runs after the current UI update finishes.
         if (!IsEditingPlug && !mShowCurrentEstimate && !mJob.IsOriginalBudgetEstablished)
         {
            GuiThreadInvoker.BeginInvoke(new MethodInvoker(ForceShowCurrentEstimate));
         }
      }

      private void HandlePlugForecastIsDirtyChanged(object sender, PlugForecastIsDirtyChangedEventArgs e)
      {
         // The update is marshalled to the GUI thread. By then editing may have ended, which
         // RefreshUpdateForecastButton checks.
         GuiThreadInvoker.BeginInvoke(new Action<bool>(RefreshUpdateForecastButton), e.IsDirty);
      }

      /// <summary>
      /// Runs on the GUI thread after the post in HandlePlugForecastIsDirtyChanged.
      /// </summary>
      private void RefreshUpdateForecastButton(bool enable)
      {
         // A dirty notification arriving after the edit ended, or after the form closed, is
         // ignored.
         if (IsAlive && IsEditingPlug)
         {
            mForecastDetailsControl.btnUpdateForecast.Enabled = enable;
         }
      }

      #endregion

      #region Detailed forecast methods used while editing detailed forecast


      /// <summary>
      /// Shows the item's forecast item in the embedded dialog. createItem decides whether a
      /// missing forecast item is requested first. Without an item, or without a forecast item when
      /// createItem is false, nothing is shown.
      /// </summary>
      private void ShowForecastItemControl(bool createItem)
      {
         if (mProgressItem == null)
         {
            return;
         }

         // Without a forecast item, nothing happens unless creation was asked for.
         if (mProgressItem.ForecastItem == null)
         {
            if (!createItem)
            {
               return;
            }
            // The forecast item is created on request only. It is then read back from the progress
            // item, so creation that fails leaves nothing shown.
            BusinessObjectFactory.RequestWork(mJobArray, mProgressItem,
               "CreateForecastItem", true, false, "Create Forecast item for " + mProgressItem);
         }

         // Read again after the possible request, since creation is observed only through the
         // progress item.
         CostItem forecastItem = mProgressItem.ForecastItem;

         if (forecastItem != null)
         {
            // The embedded controller works on a one-element list holding the forecast item.
            ArrayList list = new ArrayList { forecastItem };

            // The embedded dialog and its controller are built only once and reused for later
            // items.
            if (mForecastItemControl == null)
            {
               // Passed to SetBusinessObjects under this name.
               const bool progressItemsBusinessObjectsSet = false;
               // Hosted as a child control: not top-level, borderless, filling the tab, with its
               // ribbon hidden.
               mForecastItemControl = new ForecastItemRecordDialog
               {
                  Dock = DockStyle.Fill,
                  FormBorderStyle = FormBorderStyle.None,
                  Ribbon = { Visible = false },
                  TopLevel = false
               };

               // The embedded dialog gets its own controller over CostItemFactory. Its undo
               // history is moved to the outer stack when Update is pressed.
               var controller = new RecordDialogController(mJob, mForecastItemControl,
                  CostItemFactory.GetFactory(), typeof(CostItem));
               // The forecast item becomes the only record of the embedded controller.
               controller.SetBusinessObjects(list, progressItemsBusinessObjectsSet, false);
               mForecastItemControl.Init(controller);
               // Creates the embedded dialog's action interface.
               mForecastItemControl.ActionManager.CreateInterface();

               // These three headers are bound to the outer controller as read-only, so they show
               // the progress item's ETC values rather than the forecast item's own.
               mRecordDialogController.BindControlToProperty(
                  mForecastItemControl.HeaderMain.txtRemainingQuantity, "QuantityRemainingForDetailedETC").IsReadOnly = true;
               mRecordDialogController.BindControlToProperty(
                  mForecastItemControl.HeaderMain.txtUnitETC, "UnitCostEstimateToComplete").IsReadOnly = true;
               mRecordDialogController.BindControlToProperty(
                  mForecastItemControl.HeaderMain.txtTotalETC, "TotalCostEstimateToComplete").IsReadOnly = true;
               // The three outer-controller bindings are drawn at once so the headers do not start
               // empty.
               mRecordDialogController.UpdateControlGUI(true, new string[] {
                  "QuantityRemainingForDetailedETC",
                  "UnitCostEstimateToComplete",
                  "TotalCostEstimateToComplete"});

               // Fills the embedded dialog's own bound controls from the forecast item.
               controller.UpdateControls(true);

               // Adding the dialog to the detailed tab page puts it on screen.
               mForecastDetailsControl.tabPageDetailed.Controls.Add(mForecastItemControl);

               mForecastItemControl.Visible = true;
            }
            else
            {
               // A reused dialog is made editable and moved to the current forecast item. Callers
               // that only want to show it call HideForecastItemControl afterwards.
               mForecastItemControl.SetIsEditable(true);
               mForecastItemControl.Controller.NavigateToBusinessObject(list, false);
            }
         }
      }

      /// <summary>
      /// Makes the embedded dialog read-only but leaves it in place. A missing or disposed dialog
      /// is skipped.
      /// </summary>
      private void HideForecastItemControl()
      {
         if (mForecastItemControl != null
            && !mForecastItemControl.IsDisposed)
            mForecastItemControl.SetIsEditable(false);
      }

      /// <summary>
      /// Removes the embedded dialog. cancel decides whether its pending changes are discarded or
      /// committed.
      /// </summary>
      private void CloseForecastItemControl(bool cancel)
      {
         if (mForecastItemControl != null)
         {
            // The field is cleared first, so no handler running during remove, reset or commit
            // sees a half-torn-down control.
            ForecastItemRecordDialog control = mForecastItemControl;
            mForecastItemControl = null;
            mForecastDetailsControl.tabPageDetailed.Controls.Remove(control);

            if (control != null && !control.IsDisposed)
            {
               // Passing null unbinds, so the outer controller stops updating controls that belong
               // to the removed dialog.
               mRecordDialogController.BindControlToProperty(
                  control.HeaderMain.txtRemainingQuantity, null);
               mRecordDialogController.BindControlToProperty(
                  control.HeaderMain.txtUnitETC, null);
               mRecordDialogController.BindControlToProperty(
                  control.HeaderMain.txtTotalETC, null);

               // Reset(true) discards and Commit(true) keeps the embedded controller's changes.
               // HandleFormAboutToClose passes cancel only for a Cancel dialog result.
               if (cancel)
                  control.Controller.Reset(true);
               else
                  control.Controller.Commit(true);
            }
         }
      }

      #endregion

      #region Init methods called from the Init method

      /// <summary>
      /// Initializes the header control.
      /// </summary>
      protected virtual void InitHeaderControl()
      {
         // The percent and quantity labels are bound on the outer controller, so they show
         // progress values for both item types.
         mRecordDialogController.BindControlToProperty(lblPercentComplete, "QuantityCompletePercent");
         mRecordDialogController.BindControlToProperty(lblQtyCompleted, "QuantityComplete");

         // Cost items get estimate-titled captions and show every header field.
         if (IsCostItem)
         {
            // The captions include the configured current-estimate abbreviation.
            mCostItemHeaderControl.lblCbsCode.Text = UIContent.CostItemTrackingRecordCbsCode;
            mCostItemHeaderControl.lblTakeOffQty.Text = string.Format(
               UIContent.CostItemTrackingRecordForecastQuantity, CustomTitlesManager.CurrentEstimateAbbreviatedTitle);
            mCostItemHeaderControl.lblTotalCost.Text = string.Format(
               UIContent.CostItemTrackingRecordForecastTotalCost, CustomTitlesManager.CurrentEstimateAbbreviatedTitle);
            mCostItemHeaderControl.lblUnitCost.Text = string.Format(
               UIContent.CostItemTrackingRecordForecastUnitCost, CustomTitlesManager.CurrentEstimateAbbreviatedTitle);

            // Updates that should happen when this is a cost item
            mCostItemHeaderControl.lblPhaseCode.Visible = true;
            mCostItemHeaderControl.txtPhaseCode.Visible = true;
            mCostItemHeaderControl.lblCode.Visible = true;
            mCostItemHeaderControl.txtCode.Visible = true;
            mCostItemHeaderControl.lblPayItemAssignment.Visible = true;
            mCostItemHeaderControl.lkupPayItemAssignment.Visible = true;
            mCostItemHeaderControl.lblBidQty.Visible = true;
            mCostItemHeaderControl.txtPayQty.Visible = true;
            mCostItemHeaderControl.lblUnitCost.Visible = true;
            mCostItemHeaderControl.txtUnitCost.Visible = true;
            mCostItemHeaderControl.lblTotalCost.Visible = true;
            mCostItemHeaderControl.txtTotalCost.Visible = true;
            mCostItemHeaderControl.lblCostSource.Visible = true;
            mCostItemHeaderControl.lkupCostSource.Visible = true;
            mCostItemHeaderControl.lblCostSegment.Visible = true;
            mCostItemHeaderControl.lkupCostSegment.Visible = true;
            mCostItemHeaderControl.lblCurrency.Visible = true;
            mCostItemHeaderControl.lkupCurrency.Visible = true;

            // Created only once. Later calls only hand it the new underlying object.
            if (mTrackableRecordDialogController == null)
            {
               // The header controller reads the underlying cost item, not the progress item.
               mTrackableRecordDialogController = new RecordDialogController(mJob, mCostItemHeaderControl,
                  CostItemFactory.GetFactory(), typeof(CostItem));

               // As a child undo controller, header changes join the dialog's undo.
               mRecordDialogController.UndoController.AddChildController(mTrackableRecordDialogController);

               // Every header field is bound with a permanent read-only style, so the header never
               // edits the cost item.
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtCbsCode,
                  "WbsCode").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtPhaseCode,
                  "PhaseCode").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtCode,
                  "Code").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtDescription,
                  "Description").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.lkupPayItemAssignment,
                  "PayItemUID").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtPayQty,
                  "PayQuantity").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtTakeOffQty,
                  "TakeOffQuantity").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.lkupUM,
                  "UnitOfMeasureUID").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtUnitCost,
                  "UnitCost").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtTotalCost,
                  "TotalCost").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.lkupCostSource,
                  "CostSourceUID").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.lkupCostSegment,
                  "CostSegmentUID").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.lkupCurrency,
                  "CurrencyUID").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
            }

            // Each call points the header at the current progress item's cost item.
            mTrackableRecordDialogController.SetBusinessObjects(new ArrayList { ((CostItemProgressItem)mProgressItem).CostItem }, false);
         }
         else if (IsAccount)
         {
            // Accounts get account captions, a smaller header and only code, description,
            // quantity, unit of measure and currency.
            mCostItemHeaderControl.lblCbsCode.Text = UIContent.AccountTrackingRecordAccountCode;
            mCostItemHeaderControl.lblTakeOffQty.Text = UIContent.AccountTrackingRecordQuantity;

            // Updates that should happen when this is an account
            mCostItemHeaderControl.lblPhaseCode.Visible = false;
            mCostItemHeaderControl.txtPhaseCode.Visible = false;
            mCostItemHeaderControl.lblCode.Visible = false;
            mCostItemHeaderControl.txtCode.Visible = false;
            mCostItemHeaderControl.lblPayItemAssignment.Visible = false;
            mCostItemHeaderControl.lkupPayItemAssignment.Visible = false;
            mCostItemHeaderControl.lblBidQty.Visible = false;
            mCostItemHeaderControl.txtPayQty.Visible = false;
            mCostItemHeaderControl.lblUnitCost.Visible = false;
            mCostItemHeaderControl.txtUnitCost.Visible = false;
            mCostItemHeaderControl.lblTotalCost.Visible = false;
            mCostItemHeaderControl.txtTotalCost.Visible = false;
            mCostItemHeaderControl.lblCostSource.Visible = false;
            mCostItemHeaderControl.lkupCostSource.Visible = false;
            mCostItemHeaderControl.lblCostSegment.Visible = false;
            mCostItemHeaderControl.lkupCostSegment.Visible = false;
            mCostItemHeaderControl.lblCurrency.Visible = true;
            mCostItemHeaderControl.lkupCurrency.Visible = true;
            // Description and currency are moved into the places of hidden controls, so the
            // account layout has no gaps.
            mCostItemHeaderControl.lblDescription.Location = mCostItemHeaderControl.lblCode.Location;
            mCostItemHeaderControl.txtDescription.Location = mCostItemHeaderControl.txtCode.Location;
            mCostItemHeaderControl.lblCurrency.Location = mCostItemHeaderControl.lblCostSegment.Location;
            mCostItemHeaderControl.lkupCurrency.Location = mCostItemHeaderControl.lkupCostSegment.Location;

            if (mTrackableRecordDialogController == null)
            {
               // This halves only when the controller is first created. Without the guard, every
               // reinit would shrink the header again.
               mCostItemHeaderControl.Height /= 2;
               // For accounts the header controller reads Account objects through AccountFactory.
               mTrackableRecordDialogController = new RecordDialogController(mJob, mCostItemHeaderControl,
                  AccountFactory.GetFactory(), typeof(Account));

               mRecordDialogController.UndoController.AddChildController(mTrackableRecordDialogController);

               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtCbsCode,
                  "Code").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtDescription,
                  "Description").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               // The account quantity is bound to the property named by CostTreeKeyQuantity.
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.txtTakeOffQty,
                  CostTreeKeyQuantity).SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.lkupUM,
                  "UnitOfMeasureUID").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
               mTrackableRecordDialogController.BindControlToProperty(
                  mCostItemHeaderControl.lkupCurrency,
                  "CurrencyUID").SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
            }

            // Each call points the header at the current progress item's account.
            mTrackableRecordDialogController.SetBusinessObjects(new ArrayList { ((AccountProgressItem)mProgressItem).Account }, false);
         }
      }

      /// <summary>
      /// Initializes the production details control.
      /// </summary>
      protected virtual void InitProductionDetailsControl()
      {
         // Planned production and variance labels apply only to cost items. Accounts hide them and
         // move the remaining labels up.
         if (IsCostItem)
         {
            // Updates that should happen when this is a cost item
            mProductionDetailsControl.lblPlannedProductionTitle.Visible = true;
            mProductionDetailsControl.lblPlannedProduction.Visible = true;
            mProductionDetailsControl.lblVarianceAverageTitle.Visible = true;
            mProductionDetailsControl.lblVarianceAverageValue.Visible = true;
            mProductionDetailsControl.lblVarianceAveragePercent.Visible = true;
            mProductionDetailsControl.lblVarianceMostRecentTitle.Visible = true;
            mProductionDetailsControl.lblVarianceMostRecentValue.Visible = true;
            mProductionDetailsControl.lblVarianceMostRecentPercent.Visible = true;
            mProductionDetailsControl.label1.Visible = true;
            mProductionDetailsControl.label2.Visible = true;
         }
         else if (IsAccount)
         {
            // Updates that should happen when this is an account
            mProductionDetailsControl.lblPlannedProductionTitle.Visible = false;
            mProductionDetailsControl.lblPlannedProduction.Visible = false;
            mProductionDetailsControl.lblVarianceAverageTitle.Visible = false;
            mProductionDetailsControl.lblVarianceAverageValue.Visible = false;
            mProductionDetailsControl.lblVarianceAveragePercent.Visible = false;
            mProductionDetailsControl.lblVarianceMostRecentTitle.Visible = false;
            mProductionDetailsControl.lblVarianceMostRecentValue.Visible = false;
            mProductionDetailsControl.lblVarianceMostRecentPercent.Visible = false;
            mProductionDetailsControl.label1.Visible = false;
            mProductionDetailsControl.label2.Visible = false;

            // Fixed pixel positions close the gap left by the hidden planned and variance rows.
            mProductionDetailsControl.lblAvgAsBuiltProductionTitle.Location = new Point(120, 40);
            mProductionDetailsControl.lblAverageAsBuiltProduction.Location = new Point(320, 40);
            mProductionDetailsControl.lblMostRecentProductionTitle.Location = new Point(120, 64);
            mProductionDetailsControl.lblMostRecentProduction.Location = new Point(320, 64);
         }
      }

      /// <summary>
      /// Shows profit labels only when the job has PayItemLocked, and hides every profit label
      /// otherwise. When called from another thread it re-posts itself.
      /// </summary>
      private void ShowOrHideProfitValues()
      {
         // Returns at once when IsHDDisposed is true, before any posting.
         if (IsHDDisposed)
         {
            return;
         }
         if (!GuiThreadInvoker.InvokeRequired)
         {
            if (!IsDisposed)
            {
               // The unit and total profit rows get different first arguments to ShowControls.
               if (mJob.PayItemLocked)
               {
                  mProgressStatusControl.ShowControls(false, false,
                     mProgressStatusControl.lblUnitProfitActual,
                     mProgressStatusControl.lblUnitProfitActual2,
                     mProgressStatusControl.lblUnitProfitPercentComplete,
                     mProgressStatusControl.lblUnitProfitPlanned,
                     mProgressStatusControl.lblUnitProfitRemaining,
                     mProgressStatusControl.lblUnitProfitVariance,
                     mProgressStatusControl.lblUnitProfitVariancePercent);

                  mProgressStatusControl.ShowControls(true, false,
                     mProgressStatusControl.lblTotalProfitActual,
                     mProgressStatusControl.lblTotalProfitActual2,
                     mProgressStatusControl.lblTotalProfitPercentComplete,
                     mProgressStatusControl.lblTotalProfitPlanned,
                     mProgressStatusControl.lblTotalProfitRemaining,
                     mProgressStatusControl.lblTotalProfitVariance,
                     mProgressStatusControl.lblTotalProfitVariancePercent);
               }
               else
               {
                  // Without locked pay items, every profit label is hidden, including the
                  // planned-to-date ones.
                  mProgressStatusControl.HideControls(
                     mProgressStatusControl.lblTotalProfitActual,
                     mProgressStatusControl.lblTotalProfitActual2,
                     mProgressStatusControl.lblTotalProfitPercentComplete,
                     mProgressStatusControl.lblTotalProfitPlanned,
                     mProgressStatusControl.lblTotalProfitPlannedToDate,
                     mProgressStatusControl.lblTotalProfitRemaining,
                     mProgressStatusControl.lblTotalProfitVariance,
                     mProgressStatusControl.lblTotalProfitVariancePercent,
                     mProgressStatusControl.lblUnitProfitActual,
                     mProgressStatusControl.lblUnitProfitActual2,
                     mProgressStatusControl.lblUnitProfitPercentComplete,
                     mProgressStatusControl.lblUnitProfitPlanned,
                     mProgressStatusControl.lblUnitProfitPlannedToDate,
                     mProgressStatusControl.lblUnitProfitRemaining,
                     mProgressStatusControl.lblUnitProfitVariance,
                     mProgressStatusControl.lblUnitProfitVariancePercent);
               }
            }
         }
         else
         {
            // Posted to the GUI thread, where the call takes the direct branch.
            GuiThreadInvoker.BeginInvoke(new MethodInvoker(ShowOrHideProfitValues));
         }
      }

      /// <summary>
      /// Binds the status grid for the current view and item type, and sets legend and profit
      /// visibility. It is called from Init, from the view toggle and when the job's pay-item or
      /// percent-complete settings change.
      /// </summary>
      protected virtual void InitProgressStatusControl()
      {
         ShowOrHideProfitValues();

         mProgressStatusControl.lblPercentCompleteColumn.Text = UIContent.JobProgressStatusControl_lblPercentCompleteColumn;
         mProgressStatusControl.lblPlannedColumn.Text = UIContent.JobProgressStatusControl_lblPlannedColumn;
         mProgressStatusControl.lblPlanned2Column.Text = UIContent.JobProgressStatusControl_lblPlanned2Column;
         // In the estimate view, planned, remaining, percent and variance labels bind to the plain
         // property names.
         if (mShowCurrentEstimate)
         {
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblQuantityPlanned, "QuantityPlanned");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblQuantityActual, "QuantityComplete");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblQuantityRemaining, "QuantityRemaining");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblQuantityPercentComplete, "QuantityCompletePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursPlanned, "ManHoursPlanned");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursActual, "ManHoursComplete");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursRemaining, "ManHoursRemaining");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursPercentComplete, "ManHoursCompletePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursPlannedToDate, "ManHoursPlannedToDate");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursActual2, "ManHoursComplete");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursVariance, "ManHoursVarianceToDate");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursVariancePercent, "ManHoursVarianceToDatePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostPlanned, "UnitCostPlanned");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostActual, "UnitCostActual");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostRemaining, "UnitCostRemaining");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostPercentComplete, "UnitCostCompletePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostPlannedToDate, "UnitCostPlannedToDate");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostActual2, "UnitCostActual");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostVariance, "UnitCostVariance");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostVariancePercent, "UnitCostVariancePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostPlanned, "TotalCostPlanned");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostActual, "TotalCostActual");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostRemaining, "TotalCostRemaining");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostPercentComplete, "TotalCostCompletePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostPlannedToDate, "TotalCostPlannedToDate");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostActual2, "TotalCostActual");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostVariance, "TotalCostVariance");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostVariancePercent, "TotalCostVariancePercent");
         }
         else
         {
            // In the budget view, the same labels bind to CurrentBudget properties. Actual values
            // such as QuantityComplete and TotalCostActual keep the same properties in both views.
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblQuantityPlanned, "CurrentBudgetQuantity");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblQuantityActual, "QuantityComplete");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblQuantityRemaining, "CurrentBudgetQuantityRemaining");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblQuantityPercentComplete, "QuantityCompletePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursPlanned, "CurrentBudgetManHours");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursActual, "ManHoursComplete");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursRemaining, "CurrentBudgetManHoursRemaining");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursPercentComplete, "CurrentBudgetManHoursCompletePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursPlannedToDate, "CurrentBudgetManHoursToDate");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursActual2, "ManHoursComplete");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursVariance, "CurrentBudgetManHoursVarianceToDate");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblManHoursVariancePercent, "CurrentBudgetManHoursVarianceToDatePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostPlanned, "CurrentBudgetUnitCost");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostActual, "UnitCostActual");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostRemaining, "CurrentBudgetUnitCostRemaining");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostPercentComplete, "CurrentBudgetUnitCostCompletePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostPlannedToDate, "CurrentBudgetUnitCostEarnedToDate");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostActual2, "UnitCostActual");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostVariance, "CurrentBudgetUnitCostVariance");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblUnitCostVariancePercent, "CurrentBudgetUnitCostVariancePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostPlanned, "CurrentBudgetTotalCost");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostActual, "TotalCostActual");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostRemaining, "CurrentBudgetTotalCostRemaining");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostPercentComplete, "CurrentBudgetTotalCostCompletePercent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostPlannedToDate, "CurrentBudgetTotalCostEarnedToDate");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostActual2, "TotalCostActual");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostVariance, "CurrentBudgetTotalCostVariance");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblTotalCostVariancePercent, "CurrentBudgetTotalCostVariancePercent");
         }
         // Dates, equipment hours and profit use the same properties in both views.
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblStartDatePlanned, "StartPlanned");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblStartDateActual, "StartActual");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblFinishDatePlanned, "FinishPlanned");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblFinishDateActual, "FinishActual");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblEquipHoursPlanned, "EquipHoursPlanned");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblEquipHoursActual, "EquipHoursComplete");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblEquipHoursRemaining, "EquipHoursRemaining");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblEquipHoursPercentComplete, "EquipHoursCompletePercent");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblEquipHoursPlannedToDate, "EquipHoursPlannedToDate");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblEquipHoursActual2, "EquipHoursComplete");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblEquipHoursVariance, "EquipHoursVarianceToDate");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblEquipHoursVariancePercent, "EquipHoursVarianceToDatePercent");
         // The profit labels are bound even when ShowOrHideProfitValues hid them, so they hold
         // values when the job's pay items become locked.
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblUnitProfitPlanned, "UnitProfitPlanned");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblUnitProfitActual, "UnitProfitActual");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblUnitProfitRemaining, "UnitProfitRemaining");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblUnitProfitPercentComplete, "UnitProfitCompletePercent");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblUnitProfitPlannedToDate, "UnitProfitPlannedToDate");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblUnitProfitActual2, "UnitProfitActual");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblUnitProfitVariance, "UnitProfitVariance");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblUnitProfitVariancePercent, "UnitProfitVariancePercent");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblTotalProfitPlanned, "TotalProfitPlanned");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblTotalProfitActual, "TotalProfitActual");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblTotalProfitRemaining, "TotalProfitRemaining");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblTotalProfitPercentComplete, "TotalProfitCompletePercent");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblTotalProfitPlannedToDate, "TotalProfitPlannedToDate");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblTotalProfitActual2, "TotalProfitActual");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblTotalProfitVariance, "TotalProfitVariance");
         mRecordDialogController.BindControlToProperty(
            mProgressStatusControl.lblTotalProfitVariancePercent, "TotalProfitVariancePercent");

         // The legend appears when the displayed basis differs from the one percent complete is
         // measured by. Without an original budget, current estimate is treated as that basis.
         bool showBudgetPercentLegend = (mShowCurrentEstimate !=
            (mJob.IsPercentCompleteByCurrentEstimate || !mJob.IsOriginalBudgetEstablished));
         // For example, showing the budget view (false) on a job that measures by current estimate
         // (true) gives false != true, so the legend appears. Showing the estimate view on the
         // same job gives true != true, so it stays hidden.
         mProgressStatusControl.lblPercentCompleteColor.Visible =
            mProgressStatusControl.lblPercentCompleteLegend.Visible = showBudgetPercentLegend;
         if (showBudgetPercentLegend)
         {
            // The legend names the basis that percent complete is measured by: the estimate title
            // when the job measures by current estimate, otherwise the budget title.
            mProgressStatusControl.lblPercentCompleteLegend.Text = string.Format(
               UIContent.JobProgressStatusControl_lblPercentCompleteLegend,
               mJob.IsPercentCompleteByCurrentEstimate ? CustomTitlesManager.CurrentEstimateAbbreviatedTitle : CustomTitlesManager.CurrentBudgetAbbreviatedTitle);
         }

         // The to-date labels receive showBudgetPercentLegend as the second argument, while the
         // other ShowControls calls here pass false.
         mProgressStatusControl.ShowControls(true, showBudgetPercentLegend,
            mProgressStatusControl.lblQuantityPercentComplete,
            mProgressStatusControl.lblProductionPlannedToDate,
            mProgressStatusControl.lblEquipHoursPlannedToDate,
            mProgressStatusControl.lblTotalCostPlannedToDate);

         mProgressStatusControl.ShowControls(false, showBudgetPercentLegend,
            mProgressStatusControl.lblDurationPlannedToDate,
            mProgressStatusControl.lblManHoursPlannedToDate,
            mProgressStatusControl.lblUnitCostPlannedToDate);

         // The planned-to-date profit labels follow the same PayItemLocked rule as the other
         // profit labels.
         if (mJob.PayItemLocked)
         {
            mProgressStatusControl.ShowControls(false, showBudgetPercentLegend, // show this one here since it looks more consistent for the layout
               mProgressStatusControl.lblUnitProfitPlannedToDate);
            mProgressStatusControl.ShowControls(true, showBudgetPercentLegend, // show this one here since it looks more consistent for the layout
               mProgressStatusControl.lblTotalProfitPlannedToDate);

         }
         else
         {
            mProgressStatusControl.HideControls(
               mProgressStatusControl.lblUnitProfitPlannedToDate,
               mProgressStatusControl.lblTotalProfitPlannedToDate);
         }

         // Cost items show and bind the duration and production rows.
         if (IsCostItem)
         {
            //Updates that should happen when this is a cost item
            mProgressStatusControl.ShowControls(false, false,
               mProgressStatusControl.lblDurationPlanned,
               mProgressStatusControl.lblDurationActual,
               mProgressStatusControl.lblDurationRemaining,
               mProgressStatusControl.lblDurationPercentComplete,
               mProgressStatusControl.lblDurationVariance,
               mProgressStatusControl.lblDurationVariancePercent
               );

            mProgressStatusControl.ShowControls(true, false,
               mProgressStatusControl.lblProductionPlanned,
               mProgressStatusControl.lblProductionActual,
               mProgressStatusControl.lblProductionActual2,
               mProgressStatusControl.lblProductionVariance,
               mProgressStatusControl.lblProductionVariancePercent,
               mProgressStatusControl.lblProductionName
               );

            // The duration labels are bound on every call, because this method also runs after a
            // view switch.
            mRecordDialogController.BindControlToProperty(mProgressStatusControl.lblDurationPlanned, "DaysPlanned");
            mRecordDialogController.BindControlToProperty(mProgressStatusControl.lblDurationActual, "DaysComplete");
            mRecordDialogController.BindControlToProperty(mProgressStatusControl.lblDurationActual2, "DaysComplete");
            mRecordDialogController.BindControlToProperty(mProgressStatusControl.lblDurationRemaining, "DaysRemaining");
            mRecordDialogController.BindControlToProperty(mProgressStatusControl.lblDurationPercentComplete, "DaysCompletePercent");
            mRecordDialogController.BindControlToProperty(mProgressStatusControl.lblDurationPlannedToDate, "DaysPlannedToDate");
            mRecordDialogController.BindControlToProperty(mProgressStatusControl.lblDurationVariance, "DaysVariance");
            mRecordDialogController.BindControlToProperty(mProgressStatusControl.lblDurationVariancePercent, "DaysVariancePercent");
         }
         else if (IsAccount)
         {
            //Updates that should happen when this is an account
            mProgressStatusControl.HideControls(
               mProgressStatusControl.lblDurationPlanned,
               mProgressStatusControl.lblDurationRemaining,
               mProgressStatusControl.lblDurationPercentComplete,
               mProgressStatusControl.lblDurationPlannedToDate,
               mProgressStatusControl.lblDurationVariance,
               mProgressStatusControl.lblDurationVariancePercent,
               mProgressStatusControl.lblProductionPlanned,
               mProgressStatusControl.lblProductionPlannedToDate,
               mProgressStatusControl.lblProductionVariance,
               mProgressStatusControl.lblProductionVariancePercent
               );

            // Accounts keep only actual duration and actual production. The planned, remaining and
            // variance duration and production labels are hidden above.
            mProgressStatusControl.ShowControls(false, false,
               mProgressStatusControl.lblDurationActual,
               mProgressStatusControl.lblDurationActual2);

            mRecordDialogController.BindControlToProperty(mProgressStatusControl.lblDurationActual, "DaysComplete");
            mRecordDialogController.BindControlToProperty(mProgressStatusControl.lblDurationActual2, "DaysComplete");

            // The production name label stays visible for accounts. HandleProductionDriverSelected
            // fills it.
            mProgressStatusControl.ShowControls(true, false,
               mProgressStatusControl.lblProductionActual,
               mProgressStatusControl.lblProductionActual2,
               mProgressStatusControl.lblProductionName
               );
         }
      }

      /// <summary>
      /// Binds the man-hour panel to estimate or budget properties and sets its labels to match.
      /// </summary>
      private void InitManHourDetailsControl()
      {
         // The estimate view labels the panel "Planned". The budget view uses the budget
         // abbreviation.
         if (mShowCurrentEstimate)
         {
            mManHourDetailsControl.SetLabels(UIContent.Planned, UIContent.Man);
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPlannedCompletion, "ManHoursPlanned");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPlannedToDate, "ManHoursPlannedToDate");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblExpendedToDate, "ManHoursComplete");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPercentPlannedExpended, "ManHoursCompletePercent");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblVarianceToDate, "ManHoursVarianceToDate");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPercentVarianceToDate, "ManHoursVarianceToDatePercent");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPlannedRemaining, "ManHoursRemaining");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblForecastAtCompletion, "ManHoursForecast");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblVarianceCompletion, "ManHoursForecastVariance");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPercentVarianceCompletion, "ManHoursForecastVariancePercent");
         }
         else
         {
            // In the budget view, planned, to-date, percent, variance and remaining man-hours come
            // from CurrentBudget properties.
            mManHourDetailsControl.SetLabels(CustomTitlesManager.CurrentBudgetAbbreviatedTitle, UIContent.Man);
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPlannedCompletion, "CurrentBudgetManHours");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPlannedToDate, "CurrentBudgetManHoursToDate");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblExpendedToDate, "ManHoursComplete");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPercentPlannedExpended, "CurrentBudgetManHoursCompletePercent");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblVarianceToDate, "CurrentBudgetManHoursVarianceToDate");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPercentVarianceToDate, "CurrentBudgetManHoursVarianceToDatePercent");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPlannedRemaining, "CurrentBudgetManHoursRemaining");
            // The forecast at completion is ManHoursForecast in both views. Only its variance
            // changes baseline.
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblForecastAtCompletion, "ManHoursForecast");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblVarianceCompletion, "CurrentBudgetManHoursForecastVariance");
            mRecordDialogController.BindControlToProperty(
               mManHourDetailsControl.lblPercentVarianceCompletion, "CurrentBudgetManHoursForecastVariancePercent");
         }
      }

      /// <summary>
      /// Equipment hours have no budget variant, so this binding is the same in both views and the
      /// view toggle does not call it again.
      /// </summary>
      private void InitEquipHourDetailsControl()
      {
         mRecordDialogController.BindControlToProperty(
            mEquipHourDetailsControl.lblPlannedCompletion, "EquipHoursPlanned");
         mRecordDialogController.BindControlToProperty(
            mEquipHourDetailsControl.lblPlannedToDate, "EquipHoursPlannedToDate");
         mRecordDialogController.BindControlToProperty(
            mEquipHourDetailsControl.lblExpendedToDate, "EquipHoursComplete");
         mRecordDialogController.BindControlToProperty(
            mEquipHourDetailsControl.lblPercentPlannedExpended, "EquipHoursCompletePercent");
         mRecordDialogController.BindControlToProperty(
            mEquipHourDetailsControl.lblVarianceToDate, "EquipHoursVarianceToDate");
         mRecordDialogController.BindControlToProperty(
            mEquipHourDetailsControl.lblPercentVarianceToDate, "EquipHoursVarianceToDatePercent");
         mRecordDialogController.BindControlToProperty(
            mEquipHourDetailsControl.lblPlannedRemaining, "EquipHoursRemaining");
         mRecordDialogController.BindControlToProperty(
            mEquipHourDetailsControl.lblForecastAtCompletion, "EquipHoursForecast");
         mRecordDialogController.BindControlToProperty(
            mEquipHourDetailsControl.lblVarianceCompletion, "EquipHoursForecastVariance");
         mRecordDialogController.BindControlToProperty(
            mEquipHourDetailsControl.lblPercentVarianceCompletion, "EquipHoursForecastVariancePercent");
      }

      /// <summary>
      /// Rebinds the forecast method lookup, notes and change info to the current item.
      /// </summary>
      private void InitForecastDetailsControl()
      {
         // Skipped on the first call, when no binding exists yet.
         if (mForecastMethodBinding != null)
         {
            ((LookUpEditPropertyBinding)mForecastMethodBinding).LookUpController.RemoveFilterFitHandler(HandleForecastMethodLookUpControllerFilterFit);
         }

         // The filter handler is removed from the old binding before rebinding, so repeated init
         // does not stack handlers.
         mForecastMethodBinding = mRecordDialogController.BindControlToProperty(
            mForecastDetailsControl.lkupForecastMethod, "ForecastMethodUID");
         ((LookUpEditPropertyBinding)mForecastMethodBinding).LookUpController.AddFilterFitHandler(HandleForecastMethodLookUpControllerFilterFit);
         // We need to refresh because of the filter fit handler we added above.
         ((LookUpEditPropertyBinding)mForecastMethodBinding).LookUpController.RefreshDataSource();

         // Who changed the forecast method and when are shown as read-only information.
         mRecordDialogController.BindControlToProperty(
            mForecastDetailsControl.lblLastChangedBy, "ForecastMethodChangedBy");
         mRecordDialogController.BindControlToProperty(
            mForecastDetailsControl.lblLastChangedOn, "ForecastMethodChangedDate");
         // The notes binding is kept so UpdateEditControlsCommon can lock it during edits.
         mForecastNotesBinding = mRecordDialogController.BindControlToProperty(
            mForecastDetailsControl.txtNotes, "ForecastMethodChangeNotes");
      }

      /// <summary>
      /// Called for each forecast method while the lookup filters its list. With no item, every
      /// method is filtered out.
      /// </summary>
      private void HandleForecastMethodLookUpControllerFilterFit(object sender, FilterFitEventArgs e)
      {
         // The &= keeps earlier filter results. A method is offered only if it is allowed for the
         // current item.
         e.IsFilterFit &= mProgressItem != null && mProgressItem.IsForecastMethodAllowed(e.BusinessObject as ForecastMethod);
      }

      #endregion

      #region Properties, methods and event handlers

      /// <summary>
      /// Decides whether the details grid is shown and whether NewDirectEntry is enabled.
      /// </summary>
      protected bool CanHaveDetails
      {
         get
         {
            // Cost items have details only when the job does not track by account and the item is
            // not suspended. Accounts have them only when the job does.
            return IsCostItem ? !mJob.IsTrackingByAccount && !mProgressItem.IsSuspended :
               IsAccount && mJob.IsTrackingByAccount;
         }
      }

      /// <summary>
      /// Gives 0 for a cost item and 1 otherwise, including when no item is stored.
      /// </summary>
      protected int OtherItemType
      {
         get { return IsCostItem ? 0 : 1; }
      }

      /// <summary>
      /// Only created or deleted details change grid and production tab visibility. Plain updates
      /// are ignored here.
      /// </summary>
      private void HandleDetailsChanged(BusinessObjectsChangedEventArgs e)
      {
         if (e.CreatedArgsList.Count > 0 ||
            e.DeletedArgsList.Count > 0)
         {
            ShowOrHideDetails();
            ShowOrHideProductionDetailsTab();
         }
      }

      /// <summary>
      /// Adds per-form conditions on top of the base availability, and also sets the view actions'
      /// captions and check marks.
      /// </summary>
      public override bool IsActionEnabled(Action action, ActionEventArgs e)
      {
         // The base result decides first. A false result is returned without any of the checks
         // below.
         bool result = base.IsActionEnabled(action, e);

         if (result)
         {
            // Only actions whose menu command is a ToolStripMenuItem are adjusted. Others keep the
            // base result.
            var repositoryItem = ((BusinessObjectActionEventArgs)e).ActionManager.GetMenuCommand(action.Identifier) as ToolStripMenuItem;

            if (repositoryItem != null)
            {
               switch (action.Identifier)
               {
                  // New direct entries are only possible when this item can have details.
                  case "NewDirectEntry":
                     if (!CanHaveDetails)
                        result = false;
                     break;

                  // The caption is rebuilt from the configured estimate title on each availability
                  // check, and the ribbon item gets the same text.
                  case "ViewCurrentEstimate":
                     {
                        repositoryItem.Text = string.Format(UIContent.JobProgressRecordDialogActionViewCaption,
                              CustomTitlesManager.CurrentEstimateTitle);
                        Ribbon.Items[action.Identifier].Caption = repositoryItem.Text;
                        ActionManager.SetCheckStatus(action.Identifier, mShowCurrentEstimate);

                        // The view cannot change during a plug edit, because the helper's variance
                        // baseline was fixed at snapshot time.
                        if (IsEditingPlug)
                           result = false;

                        break;
                     }

                  // The budget view also needs an established original budget.
                  case "ViewCurrentBudget":
                     {
                        repositoryItem.Text = string.Format(UIContent.JobProgressRecordDialogActionViewCaption,
                              CustomTitlesManager.CurrentBudgetTitle);
                        Ribbon.Items[action.Identifier].Caption = repositoryItem.Text;
                        ActionManager.SetCheckStatus(action.Identifier, !mShowCurrentEstimate);

                        // Either condition disables the budget view.
                        if (IsEditingPlug ||
                           !mJob.IsOriginalBudgetEstablished)
                           result = false;

                        break;
                     }
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Posted from UpdateEditControlsCommon and HandleJobsUpdated. It switches to the estimate
      /// view, or rebuilds the view in place when the estimate view is already shown. It does
      /// nothing during a plug edit or after the form closed.
      /// </summary>
      private void ForceShowCurrentEstimate()
      {
         if (IsAlive &&
            !IsEditingPlug)
         {
            if (!mShowCurrentEstimate)
            {
               // The action is looked up so it can be passed as the sender the toggle handler
               // inspects.
               var viewCurrent = ActionRepository.Instance.GetAction(GetType(), "ViewCurrentEstimate");

               if (viewCurrent != null)
               {
                  // The flag stops this forced switch from being saved as the user's preference.
                  mChangingEstimateBudget = true;

                  HandleToggleEstimateBudget(viewCurrent, EventArgs.Empty);

                  mChangingEstimateBudget = false;
               }
            }
            else
            {
               // Already on the estimate view: everything is rebuilt, for example after the
               // original-budget state changed.
               HandleToggleEstimateBudgetInternal();
            }
         }
      }

      /// <summary>
      /// Handles both view actions: it flips the view, rebuilds the bindings and trees, and saves
      /// the choice.
      /// </summary>
      private void HandleToggleEstimateBudget(object sender, EventArgs e)
      {
         if (IsAlive)
         {
            // The sender must be the Action, since its Identifier decides which view was asked
            // for.
            bool isViewCurrent = (((Action)sender).Identifier == "ViewCurrentEstimate");

            // Selecting the view that is already shown does nothing, so the preference is not
            // rewritten.
            if ((isViewCurrent &&
                  mShowCurrentEstimate) ||
               (!isViewCurrent &&
                  !mShowCurrentEstimate))
               return;

            // The view is only flipped when the chosen view is not already shown.
            mShowCurrentEstimate = !mShowCurrentEstimate;

            // The rebuild reads the new value of mShowCurrentEstimate.
            HandleToggleEstimateBudgetInternal();

            // The choice is saved unless mChangingEstimateBudget is set.
            UserPreferenceShowCurrentBudget = !mShowCurrentEstimate;
         }
      }

      /// <summary>
      /// The stored string is true when the budget view was chosen. The getter negates it, so it
      /// returns the value for mShowCurrentEstimate, while the setter receives
      /// !mShowCurrentEstimate. For example, stored "True" makes the getter return false, and Init
      /// then opens the budget view.
      /// </summary>
      private Boolean UserPreferenceShowCurrentBudget
      {
         get
         {
            // A missing or unparsable preference reads as false, so the current estimate is shown
            // by default.
            Boolean.TryParse(UserPreferences.GetUserPreference("JobTrackingShowCurrentBudget"), out Boolean userPreference);
            return !userPreference;
         }
         // Writes the string form of the boolean under the JobTrackingShowCurrentBudget key.
         set
         {
            if (!mChangingEstimateBudget)
               UserPreferences.SaveUserPreference("JobTrackingShowCurrentBudget", value.ToString());
         }
      }

      /// <summary>
      /// Rebuilds everything that depends on the view: captions, header and status bindings,
      /// man-hour and forecast bindings, production bindings, tree columns and tree data.
      /// </summary>
      private void HandleToggleEstimateBudgetInternal()
      {
         // Captions come first, so the tabs show the new title while the rest is rebuilt.
         UpdateTabCaptions();

         InitHeaderControl();
         InitProductionDetailsControl();
         InitProgressStatusControl();
         InitManHourDetailsControl();
         InitForecastDetailsControl();

         // Re-selects the current driver, which rebinds the production labels to the properties of
         // the new view.
         InitProductionDrivers();

         // Data sources are cleared before the columns are rebuilt. UpdateCostDetails(true)
         // rebinds them.
         foreach (var treeList in TreeLists)
            treeList.DataSource = null;

         // Columns are rebuilt with the field names of the new view.
         CreateCostDetailsTreeColumns();

         UpdateCostDetails(true);

         // Refreshes the view actions' check marks and enabled state.
         ActionManager.UpdateActionAvailability();

         // The full repaint is posted so it runs after the rebuild has finished.
         GuiThreadInvoker.BeginInvoke(new MethodInvoker(Refresh));
      }

      /// <summary>
      /// Rewrites each tab caption as the active view's abbreviated title followed by the stored
      /// caption.
      /// </summary>
      private void UpdateTabCaptions()
      {
         foreach (var tab in new TabPageEx[] { tpCurrentStatus, tpProductionDetails, tpManHourDetails, tpEquipHourDetails, tpTotalCostDetails,
               tpUnitCostDetails, tpForecastSummary, tpForecastDetails })
         {
            // The stored caption is looked up by the tab's name for this form's type.
            var caption = CaptionController.GetChildCaption(GetType(), tab.Name);
            // A stored "CE " prefix is stripped, so the caption is not doubled when the current
            // title is prepended.
            if (caption.StartsWith("CE "))
               caption = caption.Substring("CE ".Length);
            // For example, with an estimate title "CE", a stored "CE Totals" becomes "Totals" and
            // is then shown as "CE Totals".
            tab.Text = string.Format("{0} {1}",
               mShowCurrentEstimate ? CustomTitlesManager.CurrentEstimateAbbreviatedTitle : CustomTitlesManager.CurrentBudgetAbbreviatedTitle,
               caption);
         }
      }

      /// <summary>
      /// Shows or hides the details grid according to CanHaveDetails. When called from another
      /// thread it re-posts itself, and it does nothing once the form is gone.
      /// </summary>
      private void ShowOrHideDetails()
      {
         if (IsAlive)
         {
            if (GuiThreadInvoker.InvokeRequired)
            {
               GuiThreadInvoker.BeginInvoke(new MethodInvoker(ShowOrHideDetails));
            }
            else
            {
               // Reached only on the GUI thread.
               gridDetails.Visible = CanHaveDetails;
            }
         }
      }

      /// <summary>
      /// Runs when the controller switches records, for example on navigation. It re-points the
      /// item, the grid and the production drivers, and ends any forecast edit of the previous
      /// item.
      /// </summary>
      protected void HandleBusinessObjectsSet(object sender, EventArgs e)
      {
         if (mProgressItem != null)
            mProgressItem.BusinessObjectUpdated -= HandleProgressItemUpdated;

         // A controller with no business objects leads to the else branch, which clears
         // mProgressItem.
         if (mRecordDialogController != null
            && mRecordDialogController.GetBusinessObjects().Count > 0)
         {
            ArrayList progressItems = mRecordDialogController.GetBusinessObjects();

            // The job fields follow the controller, since navigation may reach an item of another
            // job.
            mJob = mRecordDialogController.Job;
            mJobArray = mRecordDialogController.JobArray;

            if (progressItems != null && progressItems.Count > 0)
            {
               mProgressItem = (ProgressItem)progressItems[0];
               // The grid is filtered to the new item.
               mProgressItemDetailRegisterController.SetDefaultFilter("ProgressItemUID", mProgressItem);
               mProgressItemDetailRegisterController.RecordBusinessObjects = progressItems;
               // Updates the driver list and the selection for the new item.
               InitProductionDrivers();
               // Any edit of the previous item is abandoned before the embedded dialog is closed.
               EndEditForecast();
               // Passing false commits the embedded dialog's pending changes to the previous
               // forecast item and removes it. The next ShowForecastItemControl call builds a new
               // dialog.
               CloseForecastItemControl(false);

               mProgressItem.BusinessObjectUpdated += HandleProgressItemUpdated;
            }
         }
         else
         {
            // Without objects, no item is stored and the job fields keep their previous values.
            mProgressItem = null;
         }

         // Grid and production tab visibility are set for the new item, or for no item.
         ShowOrHideDetails();
         ShowOrHideProductionDetailsTab();
      }

      /// <summary>
      /// Prepares the driver combo for the item's unit of measure, selects the item's driver and
      /// applies it. When called from another thread it re-posts itself.
      /// </summary>
      private void InitProductionDrivers()
      {
         if (IsAlive)
         {
            if (GuiThreadInvoker.InvokeRequired)
            {
               GuiThreadInvoker.BeginInvoke(new MethodInvoker(InitProductionDrivers));
            }
            else
            {
               // The unit name goes into every driver description, so the descriptions change with
               // the unit of measure.
               string umName = mProgressItem.DisplayedUnitOfMeasure.Name;

               // The list and the combo box are configured only the first time.
               if (mProductionDrivers == null)
               {
                  mProductionDrivers = new[] {
                     new ProductionDriverInfo(CostItem.ProductionDrivers.UMPerDay, "UMPerDay", UIContent.ProductionUMPerDay, umName),
                     new ProductionDriverInfo(CostItem.ProductionDrivers.UMPerShift, "UMPerShift", UIContent.ProductionUMPerShift, umName),
                     new ProductionDriverInfo(CostItem.ProductionDrivers.UMPerHour, "UMPerHour", UIContent.ProductionUMPerHour, umName),
                     new ProductionDriverInfo(CostItem.ProductionDrivers.UMPerManHour, "UMPerManHour", UIContent.ProductionUMPerManHour, umName),
                     new ProductionDriverInfo(CostItem.ProductionDrivers.UMPerEquipHour, "UMPerEquipHour", UIContent.ProductionUMPerEquipHour, umName),
                     new ProductionDriverInfo(CostItem.ProductionDrivers.DaysPerUM, "DaysPerUM", UIContent.ProductionDaysPerUM, umName),
                     new ProductionDriverInfo(CostItem.ProductionDrivers.ShiftsPerUM, "ShiftsPerUM", UIContent.ProductionShiftsPerUM, umName),
                     new ProductionDriverInfo(CostItem.ProductionDrivers.HoursPerUM, "HoursPerUM", UIContent.ProductionHoursPerUM, umName),
                     new ProductionDriverInfo(CostItem.ProductionDrivers.ManHoursPerUM, "ManHoursPerUM", UIContent.ProductionManHoursPerUM, umName),
                     new ProductionDriverInfo(CostItem.ProductionDrivers.EquipHoursPerUM, "EquipHoursPerUM", UIContent.ProductionEquipHoursPerUM, umName)
                  };

                  // The combo box gets the ProductionDriverInfo list. Their ToString gives the
                  // shown text.
                  Utility.ConfigureComboBox(null, mProductionDetailsControl.cmbProductionDriver.Properties, mProductionDrivers, false, false);
               }
               else
               {
                  // Later calls update the descriptions in place, which keeps the combo's items
                  // the same objects.
                  foreach (ProductionDriverInfo info in mProductionDrivers)
                  {
                     info.UpdateDescription(umName);
                  }
               }

               int currentProductionDriver = mProgressItem.ProductionDriver;
               // An unknown driver falls back to the first entry, which is units per day.
               int selectedIndex = Array.FindIndex(mProductionDrivers, driver => ((int)driver.ProductionDriver) == currentProductionDriver);

               if (selectedIndex < 0)
               {
                  selectedIndex = 0;
               }

               // Resetting to -1 first makes setting the same index register as a change.
               mProductionDetailsControl.cmbProductionDriver.SelectedIndex = -1;
               mProductionDetailsControl.cmbProductionDriver.SelectedIndex = selectedIndex;

               // The handler is called directly because setting SelectedIndex does not raise
               // CloseUp. This applies the driver and rebinds the production labels.
               HandleProductionDriverSelected(mProductionDetailsControl.cmbProductionDriver,
                  new DevExpress.XtraEditors.Controls.CloseUpEventArgs(mProductionDetailsControl.cmbProductionDriver.SelectedItem));
            }
         }
      }

      /// <summary>
      /// The CloseUp handler. Values that are not driver entries, or a missing item, are ignored.
      /// </summary>
      private void HandleProductionDriverSelected(object sender,
         DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
      {
         ProductionDriverInfo info = e.Value as ProductionDriverInfo;

         if (info != null &&
            mProgressItem != null)
         {
            HandleProductionDriverSelected(info);
            // All controls are refreshed after the driver change, since bound production values
            // depend on it.
            mRecordDialogController.UpdateControls(true);
         }
      }

      /// <summary>
      /// Applies a chosen driver: it records a property change when the driver differs, then binds
      /// the production labels for the current view and item type. It is virtual so derived forms
      /// can change the bindings.
      /// </summary>
      protected virtual void HandleProductionDriverSelected(ProductionDriverInfo info)
      {
         if (info != null &&
            mProgressItem != null)
         {
            // Work is requested only on a real change, so selecting the same driver adds nothing
            // to undo.
            if (mProgressItem.ProductionDriver != (int)info.ProductionDriver)
            {
               // The request sets ProductionDriver on the item, and the returned request is pushed
               // so the change can be undone.
               mRecordDialogController.UndoController.Push(
                  BusinessObjectFactory.RequestWorkOnProperty(
                     mJobArray, mProgressItem, "ProductionDriver", true,
                     (int)info.ProductionDriver));
            }

            // Average and most-recent production are bound for both item types.
            mRecordDialogController.BindControlToProperty(
               mProductionDetailsControl.lblAverageAsBuiltProduction, "ProductionAverage");
            mRecordDialogController.BindControlToProperty(
               mProductionDetailsControl.lblMostRecentProduction, "ProductionMostRecent");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblProductionActual, "ProductionAverage");
            mRecordDialogController.BindControlToProperty(
               mProgressStatusControl.lblProductionActual2, "ProductionAverage");

            // The status grid names the driver, for example units per day.
            mProgressStatusControl.lblProductionName.Text = info.Description;

            // Planned and variance production are bound only for cost items, using estimate or
            // budget properties.
            if (IsCostItem)
            {
               if (mShowCurrentEstimate)
               {
                  mRecordDialogController.BindControlToProperty(
                     mProgressStatusControl.lblProductionPlanned, "ProductionPlanned");
                  mRecordDialogController.BindControlToProperty(
                     mProgressStatusControl.lblProductionPlannedToDate, "ProductionPlannedToDate");
                  mRecordDialogController.BindControlToProperty(
                     mProgressStatusControl.lblProductionVariance, "ProductionAverageVariance");
                  mRecordDialogController.BindControlToProperty(
                     mProgressStatusControl.lblProductionVariancePercent,
                     "ProductionAverageVariancePercent");
                  mRecordDialogController.BindControlToProperty(
                     mProductionDetailsControl.lblPlannedProduction,
                     "ProductionPlanned");
                  mRecordDialogController.BindControlToProperty(
                     mProductionDetailsControl.lblVarianceAverageValue,
                     "ProductionAverageVariance");
                  mRecordDialogController.BindControlToProperty(
                     mProductionDetailsControl.lblVarianceAveragePercent,
                     "ProductionAverageVariancePercent");
                  mRecordDialogController.BindControlToProperty(
                     mProductionDetailsControl.lblVarianceMostRecentValue,
                     "ProductionMostRecentVariance");
                  mRecordDialogController.BindControlToProperty(
                     mProductionDetailsControl.lblVarianceMostRecentPercent,
                     "ProductionMostRecentVariancePercent");
               }
               else
               {
                  // The budget view uses the CurrentBudget production properties.
                  mRecordDialogController.BindControlToProperty(
                     mProgressStatusControl.lblProductionPlanned, "ProductionCurrentBudget");
                  mRecordDialogController.BindControlToProperty(
                     mProgressStatusControl.lblProductionPlannedToDate, "ProductionCurrentBudgetToDate");
                  mRecordDialogController.BindControlToProperty(
                     mProgressStatusControl.lblProductionVariance, "ProductionAverageVarianceCurrentBudget");
                  mRecordDialogController.BindControlToProperty(
                     mProgressStatusControl.lblProductionVariancePercent,
                     "ProductionAverageVariancePercentCurrentBudget");
                  mRecordDialogController.BindControlToProperty(
                     mProductionDetailsControl.lblPlannedProduction,
                     "ProductionCurrentBudget");
                  mRecordDialogController.BindControlToProperty(
                     mProductionDetailsControl.lblVarianceAverageValue,
                     "ProductionAverageVarianceCurrentBudget");
                  mRecordDialogController.BindControlToProperty(
                     mProductionDetailsControl.lblVarianceAveragePercent,
                     "ProductionAverageVariancePercentCurrentBudget");
                  mRecordDialogController.BindControlToProperty(
                     mProductionDetailsControl.lblVarianceMostRecentValue,
                     "ProductionMostRecentVarianceCurrentBudget");
                  mRecordDialogController.BindControlToProperty(
                     mProductionDetailsControl.lblVarianceMostRecentPercent,
                     "ProductionMostRecentVariancePercentCurrentBudget");

               }
            }
         }
      }

      /// <summary>
      /// A display-currency change reformats the trees, but only for this job's code.
      /// </summary>
      private void HandleCurrentDisplayCurrencyChanged(object sender,
         TalvoNix.UtilityServices.Configuration.CurrentDisplayCurrencyChangedEventArgs e)
      {
         // Events for other jobs are ignored.
         if (e.JobCode != mJob?.Code)
            return;

         UpdateCostDetails(false);
      }

      /// <summary>
      /// A new unit-of-measure view changes driver descriptions and tree values.
      /// </summary>
      private void HandleUnitOfMeasureViewMode(object sender,
         TalvoNix.UtilityServices.Configuration.UnitOfMeasureViewModeUpdatedEventArgs e)
      {
         InitProductionDrivers();

         UpdateCostDetails(false);
      }

      /// <summary>
      /// A change of accrued-costs mode refreshes all bound controls and the trees.
      /// </summary>
      private void HandleAccruedCostsModeChanged(object sender, EventArgs e)
      {
         // This is the parameterless UpdateControls overload.
         mRecordDialogController.UpdateControls();
         UpdateCostDetails(false);
      }

      /// <summary>
      /// Date filter changes are handled like accrued-cost changes, followed by a grid layout
      /// refresh.
      /// </summary>
      private void HandleDateFilterSettingsChanged(object sender, EventArgs e)
      {
         HandleAccruedCostsModeChanged(sender, e);

         // Have to force refresh layout because the style formatting won't be correct
         gridDetails.RefreshLayout();
      }

      /// <summary>
      /// Refreshes the trees once when any updated currency's Code changed.
      /// </summary>
      private void HandleCurrenciesUpdated(BusinessObjectsUpdatedEventArgs e)
      {
         foreach (BusinessObjectUpdatedEventArgs args in e.UpdatedArgsList)
         {
            // Only a currency code change alters the displayed values, so one refresh is enough.
            if (args.Contains("Code"))
            {
               UpdateCostDetails(false);
               break;
            }
         }
      }

      /// <summary>
      /// Reacts to changes of the stored item. The work runs on the GUI thread, and nothing happens
      /// after the form is gone.
      /// </summary>
      private void HandleProgressItemUpdated(BusinessObjectUpdatedEventArgs e)
      {
         if (IsAlive)
         {
            if (GuiThreadInvoker.InvokeRequired)
            {
               // This is marshalled to the GUI thread with the same arguments. It re-enters and
               // takes the else branch.
               GuiThreadInvoker.BeginInvoke(new Action<BusinessObjectUpdatedEventArgs>(HandleProgressItemUpdated), e);
            }
            else
            {
               // The unit of measure or driver changed, so the driver descriptions and the
               // selection are rebuilt.
               if (e.Contains("UnitOfMeasureUID") || e.Contains("ProductionDriver"))
               {
                  InitProductionDrivers();
               }

               if (e.Contains("CurrencyUID")
                  || e.Contains("QuantityRemaining")
                  || e.Contains("CurrentBudgetQuantityRemaining"))
               {
                  // These properties won't be updated in GUI unless they've changed
                  mRecordDialogController.UpdateControls(true);
               }
               else if (AppConfiguration.Instance.IsDisplayAccruedCosts &&
                  AppConfiguration.Instance.IsAccruedCostsAny)
               {
                  // Must update the ones that are dependent on date range filtering
                  mRecordDialogController.UpdateControls(false);
               }

               // Trees and hour charts are refreshed on every item update, whatever changed.
               UpdateCostDetails(false);
               RedrawHourCharts();

               if (e.Contains("IsSuspended"))
               {
                  // Show or hide detail tab based on whether or not the item is suspended
                  ShowOrHideDetails();
               }

               // The production tab depends on leaf and progress state, so its visibility is
               // checked on every update.
               ShowOrHideProductionDetailsTab();

               RefreshAveragePerformanceRangeEnabled();
            }
         }
      }

      /// <summary>
      /// Handles job updates. Pay-item and percent-complete changes rebind the status grid, and a
      /// change of IsOriginalBudgetEstablished checks the view.
      /// </summary>
      private void HandleJobsUpdated(BusinessObjectsUpdatedEventArgs arg)
      {
         foreach (BusinessObjectUpdatedEventArgs args in arg.UpdatedArgsList)
         {
            // Every updated object in the list is cast to Job.
            Job j = (Job)args.UpdatedObject;
            // Only loaded, ready updates for this job are acted on.
            if (j.IsLoaded
               && j.IsJobReady
               && mJob.Code == j.Code)
            {
               // These two job properties control profit visibility and the percent-complete
               // legend, so the status grid is rebound.
               if (args.IsChanged(new[] { "PayItemLocked", "IsPercentCompleteByCurrentEstimate" }))
               {
                  // Posted so the rebinding runs on the GUI thread and is skipped if the form has
                  // closed by then.
                  GuiThreadInvoker.BeginInvoke(new System.Action(
                      () =>
                      {
                         if (IsAlive)
                         {
                            InitProgressStatusControl();
                            mRecordDialogController.UpdateControls(true);
                         }
                      }));
               }
               // Without an original budget the budget view is not allowed, so the view is checked
               // again. This is skipped during a plug edit.
               if (args.IsChanged("IsOriginalBudgetEstablished") &&
                  !IsEditingPlug)
               {
                  GuiThreadInvoker.BeginInvoke(new MethodInvoker(ForceShowCurrentEstimate));
               }
            }
         }
      }

      #endregion

      #region Methods that happen when this form closes

      //-----------------------------------------------------------------------
      // Methods that deal with the closing of this form
      //-----------------------------------------------------------------------

      protected override void OnFormClosing(FormClosingEventArgs e)
      {
         // The base runs first and may cancel the close.
         base.OnFormClosing(e);

         // The factory is told about the close only when it goes ahead, matching
         // HandleJobTrackingFormOpened in OnLoad.
         if (!e.Cancel)
         {
            ProgressItemFactory.GetFactory().HandleJobTrackingFormClosed(mJob);
         }
      }

      /// <summary>
      /// Undoes the subscriptions made in Init and closes the embedded forecast dialog.
      /// </summary>
      private void HandleFormAboutToClose(object sender, EventArgs e)
      {
         SaveLayout();
         // Each control handler added on the first Init is removed here.
         mProductionDetailsControl.cmbProductionDriver.CloseUp -= HandleProductionDriverSelected;

         mProductionDetailsControl.btnGraph.Click -= HandleGraphButtonClicked;
         mManHourDetailsControl.btnGraph.Click -= HandleGraphButtonClicked;
         mEquipHourDetailsControl.btnGraph.Click -= HandleGraphButtonClicked;

         mForecastDetailsControl.btnEditPlugForecast.Click -= HandleEditPlugForecastClick;
         mForecastDetailsControl.btnEditDetailedForecast.Click -= HandleEditDetailedForecastClick;
         mForecastDetailsControl.btnUpdateForecast.Click -= HandleUpdateForecastClick;
         mForecastDetailsControl.btnCancelEdit.Click -= HandleCancelEditForecastClick;

         mForecastDetailsControl.btnShowHistory.Click -= HandleShowForecastHistory;
         mForecastDetailsControl.btnAveragePerformanceRange.Click -= HandleAveragePerformanceRange;

         // The controller handlers are removed from the controller stored now.
         mRecordDialogController.FormAboutToClose -= HandleFormAboutToClose;
         mRecordDialogController.BusinessObjectsSet -= HandleBusinessObjectsSet;
         mRecordDialogController.PostValidate -= HandleRecordDialogControllerPostValidate;
         mRecordDialogController.IsRecordDirty2 -= HandleRecordDialogControllerIsRecordDirty2;

         // The item's update handler is removed from the item stored now.
         if (mProgressItem != null)
            mProgressItem.BusinessObjectUpdated -= HandleProgressItemUpdated;

         // The per-job handlers are removed for the mJob stored now.
         ProgressItemDetailFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(
            mJob, HandleDetailsChanged);
         CurrencyFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(
            mJob, HandleCurrenciesUpdated);
         ProgressItemFactory.GetFactory().AccruedCostsModeChanged -= HandleAccruedCostsModeChanged;
         ProgressItemFactory.GetFactory().DateFilterSettingsChanged -= HandleDateFilterSettingsChanged;

         // The configuration and job-factory events outlive the form, so they must be removed
         // here.
         AppConfiguration.Instance.UnitOfMeasureViewModeUpdated -= HandleUnitOfMeasureViewMode;
         AppConfiguration.Instance.CurrentDisplayCurrencyChanged -= HandleCurrentDisplayCurrencyChanged;

         JobFactory.GetFactory().BusinessObjectsUpdated -= HandleJobsUpdated;

         // Cancelling the dialog discards forecast item edits. Any other result commits them.
         CloseForecastItemControl(DialogResult == DialogResult.Cancel);
      }

      #endregion

      #region Methods that happen when this form opens

      //-----------------------------------------------------------------------
      // Methods that deal with the opening or restoring of this form
      //-----------------------------------------------------------------------

      protected override void OnLoad(EventArgs e)
      {
         // The factory is told that a tracking form for mJob opened, before the base load runs.
         ProgressItemFactory.GetFactory().HandleJobTrackingFormOpened(mJob);

         // The base load runs before the layout is restored.
         base.OnLoad(e);

         // Restores the production tab state and the embedded dialog's default blocks.
         LoadLayout();
      }

      private void SaveLayout()
      {
      }

      /// <summary>
      /// Suspends layout while the contents are restored, and resumes with an immediate layout
      /// pass.
      /// </summary>
      private void LoadLayout()
      {
         SuspendLayout();

         // this method resets the magic contents of this control, but
         // DOES NOT reset the docking manager contents.
         RestoreMagicContents();

         ResumeLayout(true);
      }

      /// <summary>
      /// Restores the magic contents of this control.
      /// </summary>
      protected virtual void RestoreMagicContents()
      {
         // The production tab is added or removed according to the current item.
         ShowOrHideProductionDetailsTab();

         // The embedded dialog only exists after detailed forecast use. Without it, only the tab
         // state is restored.
         if (mForecastItemControl != null)
         {
            mForecastItemControl.RestoreDefaultDataBlocks();
         }
      }

      #endregion

      #region Enabling/disabling controls

      //-----------------------------------------------------------------------
      // Methods that deal with the enabling or disabling of items within this
      // control
      //-----------------------------------------------------------------------

      private ActionDestination mProductionDetailsTabActionDestination;

      /// <summary>
      /// Looked up once and cached. A null destination counts as authorized in
      /// ShowOrHideProductionDetailsTab.
      /// </summary>
      private ActionDestination ProductionDetailsTabActionDestination
      {
         get
         {
            // The destination is found by the production tab's name under this form's type.
            if (mProductionDetailsTabActionDestination == null)
            {
               mProductionDetailsTabActionDestination =
                  ActionDestinationRepository.Instance.GetChildActionDestination(
                     typeof(JobProgressRecordDialog), tpProductionDetails.Name);
            }

            return mProductionDetailsTabActionDestination;
         }
      }

      /// <summary>
      /// Adds or removes the production details tab for the current item. When called from another
      /// thread it re-posts itself.
      /// </summary>
      protected void ShowOrHideProductionDetailsTab()
      {
         if (IsAlive)
         {
            if (GuiThreadInvoker.InvokeRequired)
            {
               GuiThreadInvoker.BeginInvoke(new MethodInvoker(ShowOrHideProductionDetailsTab));
            }
            else
            {
               // Cost items show the tab unless one of the hiding rules applies. Accounts never
               // show it.
               if (IsCostItem)
               {
                  // Visible unless the cost item is missing, is a predefined item other than IDs 6
                  // and 7, or is a non-leaf without recorded progress.
                  bool visible = true;
                  var costItem = ((CostItemProgressItem)mProgressItem).CostItem;

                  // The production tab is hidden for predefined items other than IDs 6 and 7, and
                  // for non-leaf items that have no progress recorded.
                  if (costItem == null
                     || costItem.IsPredefined && costItem.PredefinedID != 6
                        && costItem.PredefinedID != 7
                     || !mProgressItem.IsLeaf && !mProgressItem.HasProgressRecorded)
                  {
                     visible = false;
                  }

                  // Showing the tab also needs the user to be authorized for it.
                  if (visible)
                  {
                     // The tab is inserted right after Current Status. For example, when Current
                     // Status is at index 0, the production tab goes to index 1.
                     if (!tabControl.TabPages.Contains(tpProductionDetails)
                        && (ProductionDetailsTabActionDestination == null || ProductionDetailsTabActionDestination.IsAuthorized))
                     {
                        // Inserted only when missing, so repeated calls do not add the tab twice.
                        tabControl.TabPages.Insert(
                           tabControl.TabPages.IndexOf(tpCurrentStatus) + 1,
                           tpProductionDetails);
                     }
                  }
                  else
                  {
                     if (tabControl.TabPages.Contains(tpProductionDetails))
                     {
                        tabControl.TabPages.Remove(tpProductionDetails);
                     }
                  }
               }
               else if (IsAccount)
               {
                  // For accounts the tab is removed without a check.
                  tabControl.TabPages.Remove(tpProductionDetails);
               }
            }
         }
      }

      #endregion

      #region New actions

      /// <summary>
      /// The default-blocks action reruns the layout restore.
      /// </summary>
      protected void HandleDefaultDataBlocks(object sender, EventArgs e)
      {
         LoadLayout();
      }

      //-----------------------------------------------------------------------
      // Methods that deal with "Actions"
      //-----------------------------------------------------------------------

      protected void HandleNewDirectEntry(object sender, EventArgs e)
      {
         // Opens a new detail record through the register controller. IsActionEnabled disables
         // this action when CanHaveDetails is false.
         mProgressItemDetailRegisterController.CreateNewBusinessObjectAndOpen();
      }

      #endregion

      #region Cost detail tree methods

      /// <summary>
      /// Replays the focus change for the focused node, so per-column read-only flags are
      /// recalculated. It does nothing for a disposed tree.
      /// </summary>
      public void RefreshFocusedTreeListNode(TreeListEx treeList)
      {
         if (!treeList.IsDisposed)
         {
            // The same node is passed as old and new, since only the recalculation matters.
            HandleTreeListFocusedNodeChanged(treeList,
               new FocusedNodeChangedEventArgs(treeList.FocusedNode, treeList.FocusedNode));
         }
      }

      /// <summary>
      /// Picks the field lists for the current view and rebuilds all four trees' columns. Only the
      /// forecast details tree gets editing handlers.
      /// </summary>
      private void CreateCostDetailsTreeColumns()
      {
         // The estimate view uses planned and plain variance columns.
         if (mShowCurrentEstimate)
         {
            CreateCostDetailsTreeColumns(mTotalCostDetailsControl, true, new[] {
               "Cost Category",
               "TotalCostPlanned",
               "PercentOfPlanned",
               "TotalCostPlannedToDate",
               "TotalCostActual",
               "TotalCostVariance",
               "TotalCostVariancePercent",
               "TotalCostRemaining",
               "TotalCostRemainingPercent",
               "TotalCostCompletePercent",
            });

            CreateCostDetailsTreeColumns(mUnitCostDetailsControl, true, new[] {
               "Cost Category",
               "UnitCostPlanned",
               "PercentOfPlanned",
               "UnitCostPlannedToDate",
               "UnitCostActual",
               "UnitCostVariance",
               "UnitCostVariancePercent",
               "TotalCostRemaining",
               "TotalCostRemainingPercent",
               "TotalCostCompletePercent",
            });

            CreateCostDetailsTreeColumns(mForecastCostSummaryControl, true, new[] {
               "Cost Category",
               "TotalCostPlanned",
               "TotalCostForecast",
               "TotalCostForecastVariance",
               "TotalCostForecastVariancePercent",
               "UnitCostPlanned",
               "UnitCostForecast",
               "UnitCostForecastVariance",
               "UnitCostForecastVariancePercent",
               "TotalProfitPlanned",
               "TotalProfitForecast",
               "TotalProfitForecastVariance",
               "TotalProfitForecastVariancePercent"
            });

            // The forecast details tree has the same columns in both views, except that its
            // variance columns use the budget names in the budget view. The cell-change handler
            // accepts both names.
            CreateCostDetailsTreeColumns(mForecastDetailsControl.costTree, false, new[] {
               "Cost Category",
               "TotalCostPlanned",
               "CurrentBudgetTotalCost",
               "CurrentBudgetUnitCost",
               "TotalCostActual",
               "UnitCostActual",
               "TotalCostVariance",
               "TotalCostForecastSLRemaining",
               "TotalCostForecastAdjustment",
               "UnitCostForecast",
               "TotalCostForecast",
               "TotalCostForecastVariance",
               "UnitCostEstimateToComplete",
               "TotalCostEstimateToComplete",
               "ImprovementFactor"
            });
         }
         else
         {
            // The budget view swaps planned columns for CurrentBudget ones. Actual and forecast
            // columns stay the same.
            CreateCostDetailsTreeColumns(mTotalCostDetailsControl, true, new[] {
               "Cost Category",
               "CurrentBudgetTotalCost",
               "CurrentBudgetPercentOfPlanned",
               "CurrentBudgetTotalCostEarnedToDate",
               "TotalCostActual",
               "CurrentBudgetTotalCostVariance",
               "CurrentBudgetTotalCostVariancePercent",
               "CurrentBudgetTotalCostRemaining",
               "CurrentBudgetTotalCostRemainingPercent",
               "CurrentBudgetTotalCostCompletePercent",
            });

            CreateCostDetailsTreeColumns(mUnitCostDetailsControl, true, new[] {
               "Cost Category",
               "CurrentBudgetUnitCost",
               "CurrentBudgetPercentOfPlanned",
               "CurrentBudgetUnitCostEarnedToDate",
               "UnitCostActual",
               "CurrentBudgetUnitCostVariance",
               "CurrentBudgetUnitCostVariancePercent",
               "CurrentBudgetTotalCostRemaining",
               "CurrentBudgetTotalCostRemainingPercent",
               "CurrentBudgetTotalCostCompletePercent",
            });

            CreateCostDetailsTreeColumns(mForecastCostSummaryControl, true, new[] {
               "Cost Category",
               "CurrentBudgetTotalCost",
               "TotalCostForecast",
               "CurrentBudgetTotalCostForecastVariance",
               "CurrentBudgetTotalCostForecastVariancePercent",
               "CurrentBudgetUnitCost",
               "UnitCostForecast",
               "CurrentBudgetUnitCostForecastVariance",
               "CurrentBudgetUnitCostForecastVariancePercent",
               "TotalProfitPlanned",
               "TotalProfitForecast",
               "TotalProfitForecastVariance",
               "TotalProfitForecastVariancePercent"
            });

            // Budget-view forecast columns. Plug edits of the variance column are accepted under
            // either name.
            CreateCostDetailsTreeColumns(mForecastDetailsControl.costTree, false, new[] {
               "Cost Category",
               "TotalCostPlanned",
               "CurrentBudgetTotalCost",
               "CurrentBudgetUnitCost",
               "TotalCostActual",
               "UnitCostActual",
               "CurrentBudgetTotalCostVariance",
               "TotalCostForecastSLRemaining",
               "TotalCostForecastAdjustment",
               "UnitCostForecast",
               "TotalCostForecast",
               "CurrentBudgetTotalCostForecastVariance",
               "UnitCostEstimateToComplete",
               "TotalCostEstimateToComplete",
               "ImprovementFactor"
            });
         }
      }

      /// <summary>
      /// Clears one tree's columns and adds one column per field name in order. Every column starts
      /// read-only.
      /// </summary>
      private void CreateCostDetailsTreeColumns(CostTreeControl costTreeControl, bool readOnly,
         string[] fieldNames)
      {
         // The return value is discarded. Only the call itself takes place here.
         costTreeControl.FindForm();
         // BeginUpdate and EndUpdate batch the column changes into one redraw.
         costTreeControl.treeListEx1.BeginUpdate();

         // Auto width is turned off and the header is 40 pixels tall, which lets AddTreeListColumn
         // keep line breaks in captions.
         costTreeControl.treeListEx1.OptionsView.AutoWidth = false;
         costTreeControl.treeListEx1.ColumnPanelRowHeight = 40;

         // Existing columns are removed, so the new list replaces the previous view's columns.
         costTreeControl.treeListEx1.Columns.Clear();

         foreach (string fieldName in fieldNames)
         {
            // Currency columns are formatted with the item's displayed currency.
            TreeListColumn col = AddTreeListColumn(costTreeControl, fieldName, mProgressItem.DisplayedCurrency);

            // Percent-of-planned captions name the view's abbreviated title.
            if (fieldName == "PercentOfPlanned")
            {
               col.Caption = string.Format(UIContent.JobProgressRecordTreeColumnPercentOfPlanned,
                  CustomTitlesManager.CurrentEstimateAbbreviatedTitle);
            }
            else if (fieldName == "CurrentBudgetPercentOfPlanned")
            {
               col.Caption = string.Format(UIContent.JobProgressRecordTreeColumnPercentOfPlanned,
                  CustomTitlesManager.CurrentBudgetAbbreviatedTitle);
            }

            // Columns start read-only. HandleTreeListFocusedNodeChanged unlocks editable cells per
            // row.
            TreeListEx.SetColumnReadOnly(col, true);
         }

         // Every tree gets the cell-style handler, which colours read-only, focused and negative
         // cells.
         costTreeControl.treeListEx1.NodeCellStyle +=
            HandleGetCustomNodeCellStyle;

         // Only the forecast-details tree gets editing handlers. The other trees are display only.
         if (!readOnly)
         {
            // The focus handler recalculates which columns of the focused row may be edited.
            costTreeControl.treeListEx1.FocusedNodeChanged +=
               HandleTreeListFocusedNodeChanged;
            costTreeControl.treeListEx1.CellValueChanged +=
               HandleTreeListCellValueChanged;
            // The display-value handler formats quantity and man-hours cells.
            costTreeControl.treeListEx1.GetNodeDisplayValue +=
               HandleGetTreeListNodeDisplayValue;
         }

         // Ends the batched update started above.
         costTreeControl.treeListEx1.EndUpdate();
      }

      /// <summary>
      /// Creates one column. Caption, format and precision come from the factory's column info, or
      /// from a rule based on the field name.
      /// </summary>
      private TreeListColumn AddTreeListColumn(CostTreeControl control, string fieldName, ICurrency currency)
      {
         string caption = fieldName;
         FieldFormat fieldFormat = FieldFormat.Standard;
         DecimalPrecision decimalPrecision = DecimalPrecision.One;

         // The progress item factory supplies the caption and format for known field names.
         ColumnInfo colInfo = ProgressItemFactory.GetFactory().GetColumnInfo(fieldName);

         // With column info, its caption replaces the field name.
         if (colInfo != null)
         {
            caption = colInfo.mCaption;
            fieldFormat = colInfo.FieldFormat;
            decimalPrecision = colInfo.DecimalPrecision;
         }
         else if (fieldName.IndexOf("Percent") > -1)
         {
            // Without column info, any field name containing "Percent" is shown as a percentage
            // with three decimals. Other names use the standard format with one decimal and the
            // field name as caption.
            fieldFormat = FieldFormat.Percent;
            decimalPrecision = DecimalPrecision.Three;
         }

         // The column's field name is the DataTable column name, so it must match a column of the
         // cost tables.
         TreeListColumn column = control.treeListEx1.Columns.AddField(fieldName);

         // The row height is set to 40 earlier in the caller, so captions normally keep their line
         // breaks.
         if (control.treeListEx1.ColumnPanelRowHeight < 30)
         {
            caption = Utility.RemoveLineFeedCarriageReturn(caption); // remove newlines
         }

         column.Caption = caption;
         // The read-only repository editor is the default, and editable cells get their editor
         // state from SetColumnReadOnly.
         column.ColumnEdit = control.repositoryItemReadOnly;
         // Setting VisibleIndex to the column count keeps the columns in the order of the field
         // list.
         column.VisibleIndex = control.treeListEx1.Columns.Count;

         // Users cannot move, sort or hide these columns through the customization form.
         column.OptionsColumn.AllowMove = false;
         column.OptionsColumn.AllowMoveToCustomizationForm = false;
         column.OptionsColumn.AllowSort = false;
         column.OptionsColumn.ShowInCustomizationForm = false;

         // Only currency columns are registered with the item's currency. UpdateCostDetails
         // refreshes them when the displayed currency changes.
         if (fieldFormat == FieldFormat.Currency)
         {
            mDpController.AddTreeListColumn(column, decimalPrecision, fieldFormat, currency);
         }
         else
         {
            mDpController.AddTreeListColumn(column, decimalPrecision, fieldFormat);
         }

         // The tooltip repeats the caption.
         control.treeListEx1.SetColumnToolTip(fieldName, caption);
         return column;
      }

      /// <summary>
      /// Colours one cell by its read-only state, focus and sign. The Cost Category column is
      /// treated as read-only and never negative.
      /// </summary>
      private void HandleGetCustomNodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
      {
         // The sender is the TreeListEx that raised the event.
         var treeList = sender as TreeListEx;

         // These defaults apply to the Cost Category column, which is not examined below.
         bool readOnly = true;
         bool negative = false;
         // The highlight is skipped for the focused cell itself, so the editor keeps its own look.
         bool focused = e.Node.Selected &&
            e.Column != treeList.FocusedColumn;

         // Only value columns are checked for editability and sign.
         if (e.Column.FieldName != "Cost Category")
         {
            object value = null;

            CostCategory costCategory =
               e.Node["CostCategoryInstance"] as CostCategory;
            // Category rows use the CostCategory key, other rows use their caption text as key.
            var key = (costCategory != null) ? CostTreeKeyCostCategory :
               e.Node["Cost Category"] as string;
            // Non-category rows use index -1.
            int index = (costCategory != null) ? costCategory.Index : -1;

            if (costCategory != null)
            {
               // The value is computed again instead of read from the row. Percent columns are not
               // converted to currency.
               value = GetDisplayedCostValue(e.Column.FieldName, index,
                  !e.Column.FieldName.Contains("Percent"));
            }
            else if (key == CostTreeKeyQuantity || key == CostTreeKeyManHours)
            {
               // Quantity and man-hours rows take their values from the non-cost map or from the
               // helper.
               value = GetDisplayedNonCostValue(key, e.Column.FieldName);
            }

            // A cell is editable only during a plug edit, on the plug tab, and where the helper
            // allows it.
            if (!IsForecastDetailsCellReadOnly(treeList, key, e.Column.FieldName, index))
            {
               readOnly = false;
            }

            // Values within IsZero tolerance of zero are not coloured negative.
            if (value is double && (double)value < 0 && !BusinessObject.IsZero((double)value))
            {
               negative = true;
            }
         }

         // Focused editable cells get ColorHSB and focused read-only cells get ColorHR. Unfocused
         // read-only cells get ColorR. Unfocused editable cells keep the default.
         Color? backColor = null;
         if (focused)
         {
            // The focused cell itself is excluded through focused, so the active editor keeps its
            // own look.
            backColor = readOnly ?
               Variation.ColorHR :
               Variation.ColorHSB;
         }
         else if (readOnly)
         {
            // Unfocused read-only cells are tinted, so editable cells stand out during a plug
            // edit.
            backColor = Variation.ColorR;
         }

         if (backColor.HasValue)
         {
            e.Appearance.Options.UseBackColor = true;
            e.Appearance.BackColor = backColor.Value;
         }

         // Focused cells use ColorHS text. Negative values use ColorN text.
         Color? foreColor = null;
         if (focused)
         {
            // Focus colour takes priority over the negative colour.
            foreColor = Variation.ColorHS;
         }
         else if (negative)
         {
            foreColor = Variation.ColorN;
         }

         if (foreColor.HasValue)
         {
            e.Appearance.Options.UseForeColor = true;
            e.Appearance.ForeColor = foreColor.Value;
         }
      }

      /// <summary>
      /// Read-only state is set per column, so it is recalculated for the focused row each time
      /// focus moves. An editor left open on a now read-only column is closed.
      /// </summary>
      private void HandleTreeListFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
      {
         if (IsAlive)
         {
            var treeList = sender as TreeListEx;

            // Uses the tree's focus, not the event's node arguments.
            TreeListNode node = treeList.FocusedNode;
            TreeListColumn col = treeList.FocusedColumn;

            // With no focused node, the column flags keep their previous values.
            if (node != null)
            {
               CostCategory costCategory =
                  node["CostCategoryInstance"] as CostCategory;
               var key = (costCategory != null) ? CostTreeKeyCostCategory :
                  node["Cost Category"] as string;
               int index = (costCategory != null) ? costCategory.Index : -1;

               // Each column is unlocked or locked for the row's key and category index.
               foreach (TreeListColumn column in treeList.Columns)
               {
                  TreeListEx.SetColumnReadOnly(column,
                     IsForecastDetailsCellReadOnly(treeList, key, column.FieldName, index));
               }
            }

            // An open editor in a column that is now read-only is closed, so no value can be typed
            // into it.
            if (col != null &&
               col.ReadOnly &&
               treeList.ActiveEditor != null)
            {
               treeList.HideEditor();
            }
         }
      }

      /// <summary>
      /// Applies an edited forecast tree cell to the plug helper and posts a tree refresh. A helper
      /// exists here because cells are only editable during a plug edit.
      /// </summary>
      private void HandleTreeListCellValueChanged(object sender, CellValueChangedEventArgs e)
      {
         bool update = false;

         var treeList = sender as TreeListEx;

         // The focused column names the field, and the event's column gives the format.
         TreeListNode node = treeList.FocusedNode;
         TreeListColumn col = treeList.FocusedColumn;

         // Without a focused node or column, the edit is ignored.
         if (node != null && col != null)
         {
            // The column's format provider is used to parse the text, so typed currency symbols
            // and separators are accepted.
            IFormatProvider formatProvider = null;

            if (e.Column.Format != null)
            {
               formatProvider = e.Column.Format.Format;
            }

            double value;
            // Text that fails to parse gives 0 and is applied as 0.
            Double.TryParse(e.Value.ToString(), NumberStyles.Currency, formatProvider, out value);

            // The field name chooses which helper setter receives the value.
            string fieldName = col.FieldName;

            CostCategory costCategory =
               node["CostCategoryInstance"] as CostCategory;

            // Category rows map columns to cost setters by index. Man-Hours rows map them to
            // man-hour setters. Quantity rows are never editable, so they are not handled.
            if (costCategory != null)
            {
               int index = costCategory.Index;

               // Unit forecast entries become totals by multiplying by the snapshot planned
               // quantity.
               if (fieldName == "UnitCostForecast")
               {
                  mPlugForecastHelper.SetForecastUnitCost(mProgressItem, index, value);
                  update = true;
               }
               else if (fieldName == "TotalCostForecast")
               {
                  mPlugForecastHelper.SetForecastTotalCost(mProgressItem, index, value);
                  update = true;
               }
               else if (fieldName == "TotalCostForecastAdjustment")
               {
                  mPlugForecastHelper.SetForecastTotalCostAdjustment(mProgressItem, index, value);
                  update = true;
               }
               else if (fieldName == "TotalCostForecastVariance" ||
                  fieldName == "CurrentBudgetTotalCostForecastVariance")
               {
                  // Both variance column names reach the same setter.
                  mPlugForecastHelper.SetForecastTotalCostVariance(mProgressItem, index, value);
                  update = true;
               }
               else if (fieldName == "ImprovementFactor")
               {
                  // The improvement factor is a ratio and is not converted to currency.
                  mPlugForecastHelper.SetImprovementFactor(index, value);
                  update = true;
               }
               else if (fieldName == "UnitCostEstimateToComplete")
               {
                  mPlugForecastHelper.SetUnitCostEstimateToComplete(mProgressItem, index, value);
                  update = true;
               }
               else if (fieldName == "TotalCostEstimateToComplete")
               {
                  mPlugForecastHelper.SetTotalCostEstimateToComplete(mProgressItem, index, value);
                  update = true;
               }
            }
            else if (node["Cost Category"] as string == CostTreeKeyManHours)
            {
               // On the Man-Hours row, the total forecast column holds hours.
               if (fieldName == "TotalCostForecast")
               {
                  mPlugForecastHelper.SetManHoursForecast(mProgressItem, value);
                  update = true;
               }
               else if (fieldName == "TotalCostForecastVariance" ||
                  fieldName == "CurrentBudgetTotalCostForecastVariance")
               {
                  mPlugForecastHelper.SetManHoursForecastVariance(mProgressItem, value);
                  update = true;
               }
               else if (fieldName == "TotalCostForecastAdjustment")
               {
                  mPlugForecastHelper.SetManHoursAdjustment(mProgressItem, value);
                  update = true;
               }
               else if (fieldName == "ImprovementFactor")
               {
                  mPlugForecastHelper.SetManHoursImprovementFactor(mProgressItem, value);
                  update = true;
               }
            }
         }

         // update is set only when a recognised column was edited. The posted call recomputes just
         // the forecast tree without rebinding.
         if (update)
         {
            // Wait to update the cost details until after the edit has been committed
            GuiThreadInvoker.BeginInvoke(new Action<TreeListEx, DataTable, bool>(UpdateCostDetails),
               mForecastDetailsControl.costTree.treeListEx1,
               mForecastDetailsTable, false);
         }
      }

      /// <summary>
      /// Handles a formatting event on the the quantity and man hours keys.
      /// </summary>
      private void HandleGetTreeListNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
      {
         // Only the node is needed. The column is checked next.
         TreeListNode node = e.Node;

         // The caption column keeps its text.
         if (e.Column.FieldName != "Cost Category")
         {
            CostCategory costCategory =
               node["CostCategoryInstance"] as CostCategory;
            if (costCategory == null)
            {
               string key = node["Cost Category"] as string;

               // Quantity and Man-Hours rows hold counts, not money, so they ignore the column's
               // currency format and show two decimals.
               if (key == CostTreeKeyQuantity || key == CostTreeKeyManHours)
               {
                  // Only double values are reformatted. DBNull cells stay empty.
                  if (e.Value is double)
                  {
                     e.Value = ((double)e.Value).ToString(
                        mQuantityFormatInfo.FormatString,
                        mQuantityFormatInfo.CurrencyFormatProvider);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Used by the cell-style and focus handlers. The plug-tab check goes two parents up from the
      /// tree list, so the tree's nesting inside the tab page is part of this rule.
      /// </summary>
      private bool IsForecastDetailsCellReadOnly(TreeListEx treeList, string key, string fieldName, int index)
      {
         // A cell can only be edited during plug editing, and only in the tree hosted on the plug
         // tab.
         return mPlugForecastHelper == null ||
            treeList.Parent.Parent != mForecastDetailsControl.tabPagePlug ||
            mPlugForecastHelper.IsForecastDetailsCellReadOnly(mProgressItem, key, fieldName, index);
      }

      /// <summary>
      /// Maps a row key and a column name to the item property or calculation shown in the Quantity
      /// and Man-Hours rows. Unlisted columns show empty. For example, Man-Hours
      /// TotalCostForecastSLRemaining is ManHoursPerUMAverage × QuantityRemaining, so 2 × 40 gives
      /// 80.
      /// </summary>
      private static readonly Dictionary<string, Dictionary<string, NonCostColumnInfo>> mNonCostColumnNameMap =
         new Dictionary<string, Dictionary<string, NonCostColumnInfo>>()
         {
            {
               CostTreeKeyQuantity,
               new Dictionary<string, NonCostColumnInfo>()
               {
                  { "CurrentBudgetTotalCost", new NonCostColumnInfo() { PropertyName = "CurrentBudgetQuantity" } },
                  { "TotalCostPlanned", new NonCostColumnInfo() { PropertyName = "QuantityPlanned" } },
                  { "TotalCostActual", new NonCostColumnInfo() { PropertyName = "QuantityComplete" } },
                  { "TotalCostForecastSLRemaining", new NonCostColumnInfo() { PropertyName = "QuantityRemaining" } },
                  { "TotalCostForecast", new NonCostColumnInfo() { PropertyName = "QuantityPlanned" } }
               }
            },
            {
               CostTreeKeyManHours,
               new Dictionary<string, NonCostColumnInfo>()
               {
                  { "CurrentBudgetTotalCost", new NonCostColumnInfo() { PropertyName = "CurrentBudgetManHours" } },
                  { "TotalCostPlanned", new NonCostColumnInfo() { PropertyName = "ManHoursPlanned" } },
                  { "TotalCostActual", new NonCostColumnInfo() { PropertyName = "ManHoursComplete" } },
                  { "TotalCostVariance", new NonCostColumnInfo() { PropertyName = "ManHoursVarianceToDate" } },
                  { "CurrentBudgetTotalCostVariance", new NonCostColumnInfo() { PropertyName = "CurrentBudgetManHoursVarianceToDate" } },
                  { "TotalCostForecastSLRemaining", new NonCostColumnInfo() { Getter = (ProgressItem pi) => pi.ManHoursPerUMAverage * pi.QuantityRemaining } },
                  { "TotalCostForecast", new NonCostColumnInfo() { PropertyName = "ManHoursForecast" } },
                  { "TotalCostForecastVariance", new NonCostColumnInfo() { PropertyName = "ManHoursForecastVariance" } },
                  { "CurrentBudgetTotalCostForecastVariance", new NonCostColumnInfo() { PropertyName = "CurrentBudgetManHoursForecastVariance" } },
                  { "ImprovementFactor", new NonCostColumnInfo() { Getter = (ProgressItem pi) => pi.GetGoodValue((pi.ManHoursForecast - pi.ManHoursComplete) / (pi.ManHoursPerUMAverage * pi.QuantityRemaining)) } },
                  { "TotalCostForecastAdjustment", new NonCostColumnInfo() { Getter = (ProgressItem pi) => pi.ManHoursForecast - pi.ManHoursComplete - (pi.ManHoursPerUMAverage * pi.QuantityRemaining) } }
               }
            }
         };

      #region Nested type: NonCostColumnInfo

      /// <summary>
      /// One entry of the non-cost map: either a property name read through GetDisplayColumnValue,
      /// or a getter that computes the value.
      /// </summary>
      public class NonCostColumnInfo
      {
         /// <summary>
         /// Also used as the key for the date-filtered lookup. The column name is used when it is
         /// null.
         /// </summary>
         public string PropertyName { get; set; }
         /// <summary>
         /// When set, the getter takes priority over PropertyName for the item's own values.
         /// </summary>
         public Func<ProgressItem, double> Getter { get; set; }
      }

      #endregion

      /// <summary>
      /// The production button redraws the production chart. Either hour button redraws both hour
      /// charts.
      /// </summary>
      private void HandleGraphButtonClicked(object sender, EventArgs e)
      {
         if (sender == mProductionDetailsControl.btnGraph)
         {
            RedrawProductionChart();
         }
         else if (sender == mManHourDetailsControl.btnGraph ||
            sender == mEquipHourDetailsControl.btnGraph)
         {
            RedrawHourCharts();
         }
      }

      #endregion

      #region Cost detail table methods

      /// <summary>
      /// Locks detail grid columns: every column when the item is suspended, and the progress
      /// columns when progress cannot be recorded. It only ever sets readOnly to true and never
      /// clears it.
      /// </summary>
      private void HandleIsDetailColumnReadOnly(
         BusinessObject businessObject, ColumnInfo columnInfo, ref bool readOnly)
      {
         if (mProgressItem != null)
         {
            // The six listed columns are the progress entries that CanRecordProgress controls.
            if (mProgressItem.IsSuspended || (!mProgressItem.CanRecordProgress && (
               columnInfo.mColumnName == "QuantityCompletePeriod" ||
               columnInfo.mColumnName == "QuantityCompletePercent" ||
               columnInfo.mColumnName == "QuantityCompleteToDate" ||
               columnInfo.mColumnName == "QuantityRemaining" ||
               columnInfo.mColumnName == "ManHours" ||
               columnInfo.mColumnName == "EquipHours"
               ))
            )
            {
               readOnly = true;
            }
         }
      }

      /// <summary>
      /// Lazily built list of the four trees, in the order total cost, unit cost, forecast summary,
      /// forecast details.
      /// </summary>
      protected TreeList[] TreeLists
      {
         get
         {
            if (mTreeLists == null)
            {
               // The array holds the tree controls themselves, so it stays valid while the form
               // exists.
               mTreeLists = new TreeList[] {
                  mTotalCostDetailsControl.treeListEx1,
                  mUnitCostDetailsControl.treeListEx1,
                  mForecastCostSummaryControl.treeListEx1,
                  mForecastDetailsControl.costTree.treeListEx1
               };
            }

            return mTreeLists;
         }
      }

      /// <summary>
      /// When the form is hidden, each tree saves its layout. InitLayout in CreateCostsDetailsTable
      /// restores it.
      /// </summary>
      protected override void OnVisibleChanged(EventArgs e)
      {
         base.OnVisibleChanged(e);

         // Layouts are saved only when visibility is lost.
         if (!Visible)
         {
            foreach (TreeList list in mTreeLists)
            {
               ((TreeListEx)list).SaveLayout();
            }
         }
      }

      /// <summary>
      /// Detaches handlers that can outlive the form and releases the trees' data sources.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            // DecimalPrecisionController is subscribed in the constructor, so it is detached here.
            DecimalPrecisionController.Changed -= HandleDecimalPrecisionChanged;

            if (mProgressItemDetailRegisterController != null)
            {
               mProgressItemDetailRegisterController.RemoveBusinessObjectReadOnlyHandler(
                  HandleIsDetailColumnReadOnly);
            }

            if (mPlugForecastHelper != null)
            {
               mPlugForecastHelper.IsDirtyChanged -= HandlePlugForecastIsDirtyChanged;
            }

            // Each tree's data source is released through DataAccessManager. The two cost tables
            // are shared, so the same table may be passed more than once.
            foreach (TreeList treeList in TreeLists)
            {
               DataAccessManager.DisposeDataSource(treeList.DataSource);
            }
         }

         base.Dispose(disposing);
      }

      #endregion

      #region Hour and production drivers methods

      /// <summary>
      /// Redraws the man-hour and equipment-hour charts from the item's values. When called from
      /// another thread it re-posts itself.
      /// </summary>
      private void RedrawHourCharts()
      {
         // IsHDDisposed is checked first, so a disposed form is never marshalled onto.
         if (IsHDDisposed || mProgressItem == null)
         {
            return;
         }
         // The form is checked again for disposal after a possible post.
         if (!GuiThreadInvoker.InvokeRequired)
         {
            if (!IsDisposed)
            {
               // Each chart gets planned, completed and forecast hours.
               mManHourDetailsControl.DrawChart(
                  mProgressItem.ManHoursPlanned,
                  mProgressItem.ManHoursComplete,
                  mProgressItem.ManHoursForecast);

               // Equipment hours use the same three values.
               mEquipHourDetailsControl.DrawChart(
                  mProgressItem.EquipHoursPlanned,
                  mProgressItem.EquipHoursComplete,
                  mProgressItem.EquipHoursForecast);
            }
         }
         else
         {
            GuiThreadInvoker.BeginInvoke(new MethodInvoker(RedrawHourCharts));
         }
      }

      /// <summary>
      /// Asks for production data and redraws the production chart. When called from another thread
      /// it re-posts itself.
      /// </summary>
      private void RedrawProductionChart()
      {
         if (IsHDDisposed ||
            mProgressItem == null)
         {
            return;
         }

         if (!GuiThreadInvoker.InvokeRequired)
         {
            if (!IsDisposed)
            {
               // A synchronous request supplies the chart data each time. It is not cached.
               var data = (ProgressItem.ProductionData)BusinessObjectFactory.RequestWork(
                  null, mProgressItem, "GetProductionData", true, true);

               // The chart draws three series, planned, average and most recent, against the days
               // axis.
               mProductionDetailsControl.DrawChart(
                  data.Days,
                  data.PlannedValues,
                  data.AverageValues,
                  data.MostRecentValues);
            }
         }
         else
         {
            GuiThreadInvoker.BeginInvoke(new MethodInvoker(RedrawProductionChart));
         }
      }

      #region Nested type: ProductionDriverInfo

      /// <summary>
      /// Describes one production driver in the combo box. The description is rebuilt when the unit
      /// of measure changes.
      /// </summary>
      public class ProductionDriverInfo
      {
         /// <summary>
         /// The driver value compared with ProgressItem.ProductionDriver and sent in the property
         /// request.
         /// </summary>
         public CostItem.ProductionDrivers ProductionDriver { get; private set; }
         public string ColumnName { get; private set; }
         public string FormatString { get; private set; }
         public string Description { get; private set; }

         /// <summary>
         /// The format string gets the unit name as {0}. The description is computed at
         /// construction.
         /// </summary>
         public ProductionDriverInfo(CostItem.ProductionDrivers driver, string columnName, string formatString,
            string umName)
         {
            ProductionDriver = driver;
            ColumnName = columnName;
            FormatString = formatString;
            UpdateDescription(umName);
         }

         /// <summary>
         /// Without a format string, the description is just the unit name.
         /// </summary>
         public ProductionDriverInfo(CostItem.ProductionDrivers driver, string columnName, string umName)
            : this(driver, columnName, null, umName)
         {
            // do nothing.
         }

         /// <summary>
         /// For example, a format "{0} per day" with unit "m" gives "m per day".
         /// </summary>
         public void UpdateDescription(string umName)
         {
            // With no format string, the description is just the unit name.
            Description = String.IsNullOrEmpty(FormatString) ? umName :
               String.Format(FormatString, umName);
         }

         // We need to override the ToString method in order for the combo box and other possible code to convert this
         // type to a string. Otherwise, the type would just be represented by its class name, and it would require the
         // extra SelectedItem cast to string everywhere to get around a save problem.
         public override string ToString()
         {
            // The combo box shows this text.
            return Description;
         }
      }

      #endregion

      #endregion

      #region Cost detail calculation methods

      /// <summary>
      /// Creates both cost tables on first use and binds the trees. Later calls keep the existing
      /// tables.
      /// </summary>
      private void CreateCostDetailsTables()
      {
         if (!IsHDDisposed)
         {
            if (!GuiThreadInvoker.InvokeRequired)
            {
               // If any tree is disposed, nothing is built.
               foreach (TreeList t in TreeLists)
               {
                  if (t.IsDisposed)
                  {
                     return;
                  }
               }
               // The three display trees share one table without synthetic rows.
               if (mCostDetailsTable == null)
               {
                  mCostDetailsTable = CreateCostsDetailsTable(
                     new TreeListEx[] {
                        mTotalCostDetailsControl.treeListEx1,
                        mUnitCostDetailsControl.treeListEx1,
                        mForecastCostSummaryControl.treeListEx1},
                     false, false);
               }

               // The forecast details tree gets its own table with root, quantity and man-hours
               // rows.
               if (mForecastDetailsTable == null)
               {
                  mForecastDetailsTable = CreateCostsDetailsTable(
                     new TreeListEx[] {
                        mForecastDetailsControl.costTree.treeListEx1},
                     true, true);
               }
            }
            else
            {
               GuiThreadInvoker.BeginInvoke(new MethodInvoker(CreateCostDetailsTables));
            }
         }
      }

      /// <summary>
      /// Builds one table holding every value column any view needs, adds the rows, and binds each
      /// given tree to it.
      /// </summary>
      private DataTable CreateCostsDetailsTable(IEnumerable<TreeListEx> treeLists,
        bool quantity, bool manHours)
      {
         // Plain cost tables root at RootNodeUID. The forecast table adds a synthetic root, so its
         // tree roots one level higher.
         int rootUid = RootNodeUID;

         // The table has columns for both views, so switching views needs only new tree columns
         // and not a new table.
         DataTable table = new DataTable("CostDetails");
         // CostCategoryUID is the tree's key field, and it also holds the synthetic UIDs of
         // non-category rows.
         table.Columns.Add(new DataColumn("CostCategoryUID", typeof(Int32)));
         // Holds the CostCategory object. It is null for synthetic rows, which is how handlers
         // tell row kinds apart.
         table.Columns.Add(new DataColumn("CostCategoryInstance", typeof(CostCategory)));
         // ParentUID is the tree's parent field and links each row to its parent row.
         table.Columns.Add(new DataColumn("ParentUID", typeof(Int32)));
         // The caption column. Synthetic rows store their key text here.
         table.Columns.Add(new DataColumn("Cost Category", typeof(string)));
         // Value columns are doubles. Cells that have no value hold DBNull.
         table.Columns.Add(new DataColumn("TotalCostPlanned", typeof(double)));
         table.Columns.Add(new DataColumn("UnitCostPlanned", typeof(double)));
         table.Columns.Add(new DataColumn("PercentOfPlanned", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostPlannedToDate", typeof(double)));
         table.Columns.Add(new DataColumn("UnitCostPlannedToDate", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostActual", typeof(double)));
         table.Columns.Add(new DataColumn("UnitCostActual", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostVariance", typeof(double)));
         table.Columns.Add(new DataColumn("UnitCostVariance", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostVariancePercent", typeof(double)));
         table.Columns.Add(new DataColumn("UnitCostVariancePercent", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostRemaining", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostRemainingPercent", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostCompletePercent", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostForecast", typeof(double)));
         table.Columns.Add(new DataColumn("UnitCostForecast", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostEstimateToComplete", typeof(double)));
         table.Columns.Add(new DataColumn("UnitCostEstimateToComplete", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostForecastVariance", typeof(double)));
         table.Columns.Add(new DataColumn("UnitCostForecastVariance", typeof(double)));
         table.Columns.Add(new DataColumn("TotalCostForecastVariancePercent", typeof(double)));
         table.Columns.Add(new DataColumn("UnitCostForecastVariancePercent", typeof(double)));
         table.Columns.Add(new DataColumn("TotalProfitPlanned", typeof(double)));
         table.Columns.Add(new DataColumn("TotalProfitForecast", typeof(double)));
         table.Columns.Add(new DataColumn("TotalProfitForecastVariance", typeof(double)));
         table.Columns.Add(new DataColumn("TotalProfitForecastVariancePercent", typeof(double)));
         // New for ForecastDetails
         table.Columns.Add(new DataColumn("TotalCostForecastSLRemaining", typeof(double)));
         // Adjustment and improvement factor are derived from forecast, actual and SL remaining.
         table.Columns.Add(new DataColumn("TotalCostForecastAdjustment", typeof(double)));
         table.Columns.Add(new DataColumn("ImprovementFactor", typeof(double)));
         // AKA old
         table.Columns.Add(new DataColumn("CurrentBudgetTotalCost", typeof(double)));
         // The CurrentBudget columns serve the budget view.
         table.Columns.Add(new DataColumn("CurrentBudgetUnitCost", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetPercentOfPlanned", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetTotalCostEarnedToDate", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetUnitCostEarnedToDate", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetTotalCostVariance", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetTotalCostVariancePercent", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetUnitCostVariance", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetUnitCostVariancePercent", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetTotalCostRemaining", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetTotalCostRemainingPercent", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetTotalCostCompletePercent", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetTotalCostForecastVariance", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetTotalCostForecastVariancePercent", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetUnitCostForecastVariance", typeof(double)));
         table.Columns.Add(new DataColumn("CurrentBudgetUnitCostForecastVariancePercent", typeof(double)));
         // 3.2.8 Account quantities tracking
         table.BeginLoadData();
         // Only created for the forecast table.
         DataRow rootRow = null;
         // For example, in the forecast table the root row has UID 555 and parent 999, and the
         // tree root is 999. The root row is then the only top node, and top-level categories hang
         // below it.
         if (quantity || manHours)
         {
            rootUid = RootNodeParentUID;
            rootRow = table.NewRow();
            // The root row uses RootNodeUID, so categories without a parent hang under it.
            rootRow["CostCategoryUID"] = RootNodeUID;
            // rootUid is now RootNodeParentUID, so the root row's parent equals the tree root
            // value.
            rootRow["ParentUID"] = rootUid;
            rootRow["Cost Category"] = UIContent.JobProgressRecordDialogForecastDetailsRootNodeCaption;
            rootRow["CostCategoryInstance"] = null;
            table.Rows.Add(rootRow);
         }

         // Create and add rows to hold cost values
         foreach (CostCategory costCategory in CostCategoryManager.CostCategories)
         {
            // One row per cost category, linked to its parent category.
            DataRow row = table.NewRow();

            row["CostCategoryUID"] = costCategory.UID;
            // Top-level categories hang under RootNodeUID. That is the synthetic root in forecast
            // tables and the tree root in others.
            row["ParentUID"] = (costCategory.Parent != null ?
               costCategory.Parent.UID : RootNodeUID);
            // Line breaks are removed so captions fit a single tree row.
            row["Cost Category"] = Utility.RemoveLineFeedCarriageReturn(costCategory.Caption);
            row["CostCategoryInstance"] = costCategory;

            // Values are filled as the row is created.
            UpdateCostRow(row, costCategory.Index);

            table.Rows.Add(row);
         }

         // The Man-Hours row hangs under the synthetic root with its own UID and is filled from
         // the non-cost map.
         if (manHours)
         {
            DataRow row = table.NewRow();

            // ManHoursNodeUID keeps this row distinct in the key column.
            row["CostCategoryUID"] = ManHoursNodeUID;
            row["ParentUID"] = RootNodeUID;
            row["Cost Category"] = CostTreeKeyManHours;
            row["CostCategoryInstance"] = null;

            UpdateManHoursRow(row);

            table.Rows.Add(row);
         }

         // The Quantity row is built the same way as the Man-Hours row.
         if (quantity)
         {
            DataRow row = table.NewRow();

            row["CostCategoryUID"] = QuantityNodeUID;
            row["ParentUID"] = RootNodeUID;
            row["Cost Category"] = CostTreeKeyQuantity;
            row["CostCategoryInstance"] = null;

            UpdateQuantityRow(row);

            table.Rows.Add(row);
         }

         // Ends bulk loading before the table is bound.
         table.EndLoadData();

         // Bind all tree lists to the new table
         foreach (TreeListEx treeListEx in treeLists)
         {
            treeListEx.BeginUpdate();

            // The trees build their hierarchy from CostCategoryUID and ParentUID, starting at
            // rootUid.
            treeListEx.ParentFieldName = "ParentUID";
            // Plain tables root at RootNodeUID, forecast tables at RootNodeParentUID.
            treeListEx.RootValue = rootUid;
            treeListEx.KeyFieldName = "CostCategoryUID";
            treeListEx.DataSource = table;

            // expand the root node
            treeListEx.Nodes.FirstNode.Expanded = true;
            // With synthetic rows the first node is the synthetic root, so its children are
            // expanded as well.
            if (quantity || manHours)
            {
               foreach (TreeListNode child in treeListEx.Nodes.FirstNode.Nodes)
               {
                  child.Expanded = true;
               }
            }

            treeListEx.EndUpdate();

            // The layout name uses the tree's parent control name, so each tree control keeps a
            // separate saved layout.
            string name = "JobProgressRecord." + treeListEx.Parent.Name;

            // Custom captions are loaded under the same name.
            treeListEx.InitCustomCaptions(name);
            // The columns are best-fit only when no saved layout was restored.
            if (!treeListEx.InitLayout(name))
            {
               // Best fit controls manually, if there's no restored layout.
               // Don't need to save at the end, since it'll happen when dialog is closed.
               treeListEx.BeginUpdate();
               BestFitTreeListColumns(treeListEx);
               treeListEx.EndUpdate();
            }
         }

         return table;
      }

      /// <summary>
      /// Recomputes all four trees' values, and rebinds them when reload is true. When called from
      /// another thread it re-posts itself, and it does nothing once the form is gone.
      /// </summary>
      private void UpdateCostDetails(bool reload)
      {
         if (!IsHDDisposed)
         {
            if (!GuiThreadInvoker.InvokeRequired)
            {
               foreach (var tree in TreeLists)
                  tree.BeginUpdate();

               // Currency-formatted columns pick up the item's displayed currency before values
               // are written.
               mDpController.RefreshCurrencyFormattedTreeListColumns(mProgressItem.DisplayedCurrency);

               // The three display trees share mCostDetailsTable. The forecast tree uses its own
               // table.
               UpdateCostDetails(mTotalCostDetailsControl.treeListEx1, mCostDetailsTable, reload);
               UpdateCostDetails(mUnitCostDetailsControl.treeListEx1, mCostDetailsTable, reload);
               UpdateCostDetails(mForecastCostSummaryControl.treeListEx1, mCostDetailsTable, reload);

               // The forecast tree is updated with its own table, which includes the quantity and
               // man-hours rows.
               UpdateCostDetails(mForecastDetailsControl.costTree.treeListEx1, mForecastDetailsTable, reload);

               foreach (var tree in TreeLists)
                  tree.EndUpdate();
            }
            else
            {
               GuiThreadInvoker.BeginInvoke(new Action<bool>(UpdateCostDetails), reload);
            }
         }
      }

      private void UpdateCostDetails(TreeListEx treeList, DataTable table, bool reload)
      {
         // Records whether the tree was bound, before any change.
         bool hadDataSource = (treeList.DataSource != null);
         bool foundQuantity = false;
         bool foundManHours = false;
         // The root value is captured before the data source is cleared and is restored on rebind.
         object rootUID = treeList.RootValue;

         // The data source must be cleared before the same table is rebound, or the tree does not
         // reload.
         if (reload && hadDataSource)
         {
            // Must set data source to null first
            treeList.DataSource = null;
         }

         // Rebinding sets the same parent, key and root fields as the original binding.
         if (reload)
         {
            treeList.BeginUpdate();

            treeList.ParentFieldName = "ParentUID";
            treeList.RootValue = rootUID;
            treeList.KeyFieldName = "CostCategoryUID";
            treeList.DataSource = table;

            treeList.EndUpdate();
         }

         // Update costs before calling UpdateCostColumns below -- otherwise, may get a best 
         // fit column size twice when it should only be once.
         treeList.BeginUpdate();

         // Every row is recomputed. Unchanged cells are skipped in UpdateDataColumn.
         foreach (DataRow row in table.Rows)
         {
            // Column can be null
            CostCategory costCategory = row["CostCategoryInstance"] as CostCategory;
            // Category rows are filled from cost values.
            if (costCategory != null)
            {
               UpdateCostRow(row, costCategory.Index);
            }
            else
            {
               // Synthetic rows are recognised by their key text.
               string key = row["Cost Category"] as string;

               if (key == CostTreeKeyQuantity)
               {
                  UpdateQuantityRow(row);
                  foundQuantity = true;
               }
               else if (key == CostTreeKeyManHours)
               {
                  UpdateManHoursRow(row);
                  foundManHours = true;
               }
            }
         }

         // A rebound tree starts collapsed, so its top nodes are expanded again.
         if (reload)
         {
            // expand the root node
            treeList.Nodes.FirstNode.Expanded = true;

            // Only trees with synthetic rows expand one level deeper.
            if (foundQuantity || foundManHours)
            {
               foreach (TreeListNode child in treeList.Nodes.FirstNode.Nodes)
               {
                  child.Expanded = true;
               }
            }
         }

         treeList.EndUpdate();
      }

      /// <summary>
      /// Best-fits every visible value column and gives the caption column a fixed width of 200
      /// pixels.
      /// </summary>
      private void BestFitTreeListColumns(TreeListEx treeList)
      {
         foreach (TreeListColumn col in treeList.VisibleColumns)
         {
            if (col.FieldName != "Cost Category")
            {
               col.BestFit();
            }
            else
            {
               // The caption column gets a fixed width instead of a fit to its longest caption.
               col.Width = 200;
            }
         }
      }

      /// <summary>
      /// Fills every value column of a category row. The last argument is true for money columns
      /// and false for percentages and the improvement factor.
      /// </summary>
      private void UpdateCostRow(DataRow row, int index)
      {
         // Estimate-view columns come first, then budget-view columns, so one row serves either
         // view.
         UpdateCostDataColumn(row, "TotalCostPlanned", index, true);
         UpdateCostDataColumn(row, "UnitCostPlanned", index, true);
         UpdateCostDataColumn(row, "TotalCostPlannedToDate", index, true);
         UpdateCostDataColumn(row, "UnitCostPlannedToDate", index, true);
         UpdateCostDataColumn(row, "TotalCostActual", index, true);
         UpdateCostDataColumn(row, "UnitCostActual", index, true);
         // Percentages are not converted to currency.
         UpdateCostDataColumn(row, "PercentOfPlanned", index, false);
         UpdateCostDataColumn(row, "TotalCostVariance", index, true);
         UpdateCostDataColumn(row, "UnitCostVariance", index, true);
         UpdateCostDataColumn(row, "TotalCostVariancePercent", index, false);
         UpdateCostDataColumn(row, "UnitCostVariancePercent", index, false);
         UpdateCostDataColumn(row, "TotalCostRemaining", index, true);
         UpdateCostDataColumn(row, "TotalCostRemainingPercent", index, false);
         UpdateCostDataColumn(row, "TotalCostCompletePercent", index, false);
         UpdateCostDataColumn(row, "TotalCostForecast", index, true);
         UpdateCostDataColumn(row, "UnitCostForecast", index, true);
         UpdateCostDataColumn(row, "TotalCostEstimateToComplete", index, true);
         UpdateCostDataColumn(row, "UnitCostEstimateToComplete", index, true);
         UpdateCostDataColumn(row, "TotalCostForecastVariance", index, true);
         UpdateCostDataColumn(row, "UnitCostForecastVariance", index, true);
         UpdateCostDataColumn(row, "TotalCostForecastVariancePercent", index, false);
         UpdateCostDataColumn(row, "UnitCostForecastVariancePercent", index, false);
         UpdateCostDataColumn(row, "TotalProfitPlanned", index, true);
         UpdateCostDataColumn(row, "TotalProfitForecast", index, true);
         UpdateCostDataColumn(row, "TotalProfitForecastVariance", index, true);
         UpdateCostDataColumn(row, "TotalProfitForecastVariancePercent", index, false);
         UpdateCostDataColumn(row, "TotalCostForecastSLRemaining", index, true);
         UpdateCostDataColumn(row, "TotalCostForecastAdjustment", index, true);
         // The improvement factor is a ratio, so it is not converted to currency.
         UpdateCostDataColumn(row, "ImprovementFactor", index, false);
         UpdateCostDataColumn(row, "CurrentBudgetTotalCost", index, true);
         UpdateCostDataColumn(row, "CurrentBudgetUnitCost", index, true);
         UpdateCostDataColumn(row, "CurrentBudgetTotalCostEarnedToDate", index, true);
         UpdateCostDataColumn(row, "CurrentBudgetUnitCostEarnedToDate", index, true);
         UpdateCostDataColumn(row, "CurrentBudgetPercentOfPlanned", index, false);
         UpdateCostDataColumn(row, "CurrentBudgetTotalCostVariance", index, true);
         UpdateCostDataColumn(row, "CurrentBudgetUnitCostVariance", index, true);
         UpdateCostDataColumn(row, "CurrentBudgetTotalCostVariancePercent", index, false);
         UpdateCostDataColumn(row, "CurrentBudgetUnitCostVariancePercent", index, false);
         UpdateCostDataColumn(row, "CurrentBudgetTotalCostRemaining", index, true);
         UpdateCostDataColumn(row, "CurrentBudgetTotalCostRemainingPercent", index, false);
         UpdateCostDataColumn(row, "CurrentBudgetTotalCostCompletePercent", index, false);
         UpdateCostDataColumn(row, "CurrentBudgetTotalCostForecastVariance", index, true);
         UpdateCostDataColumn(row, "CurrentBudgetUnitCostForecastVariance", index, true);
         UpdateCostDataColumn(row, "CurrentBudgetTotalCostForecastVariancePercent", index, false);
         UpdateCostDataColumn(row, "CurrentBudgetUnitCostForecastVariancePercent", index, false);
      }

      /// <summary>
      /// Fills only the columns listed for Quantity in the non-cost map. Other cells stay DBNull.
      /// </summary>
      private void UpdateQuantityRow(DataRow row)
      {
         // Update quantity row -- only update columns that have meaningful info
         UpdateQuantityDataColumn(row, "CurrentBudgetTotalCost");
         UpdateQuantityDataColumn(row, "TotalCostPlanned");
         UpdateQuantityDataColumn(row, "TotalCostActual");
         UpdateQuantityDataColumn(row, "TotalCostForecastSLRemaining");
         UpdateQuantityDataColumn(row, "TotalCostForecast");
      }

      /// <summary>
      /// Fills the Man-Hours row's columns. The variance columns are chosen by view.
      /// </summary>
      private void UpdateManHoursRow(DataRow row)
      {
         UpdateManHoursDataColumn(row, "CurrentBudgetTotalCost");
         UpdateManHoursDataColumn(row, "TotalCostPlanned");
         UpdateManHoursDataColumn(row, "TotalCostActual");
         // Only the variance column of the current view is written. The other keeps its last
         // value.
         if (mShowCurrentEstimate)
            UpdateManHoursDataColumn(row, "TotalCostVariance");
         else
            UpdateManHoursDataColumn(row, "CurrentBudgetTotalCostVariance");
         UpdateManHoursDataColumn(row, "TotalCostForecastSLRemaining");
         UpdateManHoursDataColumn(row, "TotalCostForecast");
         // The forecast variance column is chosen by view in the same way.
         if (mShowCurrentEstimate)
            UpdateManHoursDataColumn(row, "TotalCostForecastVariance");
         else
            UpdateManHoursDataColumn(row, "CurrentBudgetTotalCostForecastVariance");
         UpdateManHoursDataColumn(row, "ImprovementFactor");
         UpdateManHoursDataColumn(row, "TotalCostForecastAdjustment");
      }

      /// <summary>
      /// Writes a category's displayed cost into one cell.
      /// </summary>
      private void UpdateCostDataColumn(DataRow row, string columnName, int index,
         bool isCurrencyDependent)
      {
         UpdateDataColumn(row, columnName,
            GetDisplayedCostValue(columnName, index, isCurrencyDependent));
      }

      /// <summary>
      /// Writes a quantity value into one cell of the Quantity row.
      /// </summary>
      private void UpdateQuantityDataColumn(DataRow row, string columnName)
      {
         UpdateDataColumn(row, columnName, GetDisplayedNonCostValue(CostTreeKeyQuantity, columnName));
      }

      /// <summary>
      /// Writes a man-hour value into one cell of the Man-Hours row.
      /// </summary>
      private void UpdateManHoursDataColumn(DataRow row, string columnName)
      {
         UpdateDataColumn(row, columnName, GetDisplayedNonCostValue(CostTreeKeyManHours, columnName));
      }

      /// <summary>
      /// Writes a value into a cell only when it differs from the current content.
      /// </summary>
      private void UpdateDataColumn(DataRow row, string columnName, object value)
      {
         // Unchanged cells are not written, which avoids redundant change notifications on every
         // refresh.
         if (!Object.Equals(row[columnName], value))
         {
            row[columnName] = value;
         }
      }

      /// <summary>
      /// Gives a category's value as displayed, or DBNull without an item. The result is a double,
      /// rounded and converted to currency when asked.
      /// </summary>
      private object GetDisplayedCostValue(string columnName, int costCategoryIndex,
         bool isCurrencyDependent)
      {
         // DBNull gives an empty cell.
         object value = Convert.DBNull;

         // Without an item, nothing is computed.
         if (mProgressItem != null)
         {
            bool handled = false;
            // doubleValue is only used once one of the sources below has handled the column.
            double doubleValue = 0.0f;

            // While editing a plug forecast, the helper values take priority, then date-filtered
            // values, then stored ones.
            if (IsEditingPlug)
            {
               doubleValue = mPlugForecastHelper.GetDisplayedValue(mProgressItem,
                  CostTreeKeyCostCategory, columnName, costCategoryIndex, out handled);
            }

            if (!handled && mProgressItem.DateFilteredValues != null)
            {
               doubleValue = mProgressItem.GetDateFilteredCategoryValue(
                  columnName, costCategoryIndex, out handled);
            }

            if (!handled)
            {
               // Stored cost values are the last source.
               doubleValue = mProgressItem.GetDisplayedCost(columnName, costCategoryIndex);
            }

            // Currency conversion runs after the source is chosen. Helper unit values have already
            // been converted for the unit-of-measure view.
            if (isCurrencyDependent)
            {
               doubleValue = CurrencyValue.GetDisplayValue(doubleValue, mProgressItem.DisplayedCurrency);
            }

            // Values are rounded to 10 places and near-zeros are snapped to 0, so -0.0000000001
            // does not show as negative.
            doubleValue = TalvoNix.UtilityServices.Configuration.Rounder.RegularRounder.Round(doubleValue, RoundingPrecision);

            // For example, -0.00000000001 rounds to 0 at ten places and then tests as zero.
            if (BusinessObject.IsZero(doubleValue))
            {
               doubleValue = 0;
            }

            value = doubleValue;
         }

         return value;
      }

      /// <summary>
      /// Looks up the property or calculation for a row key and column. Any missing key or column
      /// gives DBNull.
      /// </summary>
      private object GetDisplayedNonCostValue(string key, string columnName)
      {
         Dictionary<string, NonCostColumnInfo> dict;
         NonCostColumnInfo info;

         // Each lookup step must succeed, otherwise the cell stays empty.
         if (key != null &&
            columnName != null &&
            mNonCostColumnNameMap.TryGetValue(key, out dict) &&
            dict != null &&
            dict.TryGetValue(columnName, out info) &&
            info != null)
         {
            return GetDisplayedNonCostValue(key, columnName, info.PropertyName, info.Getter);
         }

         // Unmapped columns are empty.
         return Convert.DBNull;
      }

      /// <summary>
      /// Takes values from the same sources as cost values, in the same order, but without currency
      /// conversion. Non-double results are returned unrounded.
      /// </summary>
      private object GetDisplayedNonCostValue(string key, string columnName, string propertyName,
         Func<ProgressItem, double> getter)
      {
         object value = Convert.DBNull;

         if (mProgressItem != null)
         {
            bool handled = false;

            // The helper is asked with index -1, since these rows have no category.
            if (IsEditingPlug)
            {
               value = mPlugForecastHelper.GetDisplayedValue(mProgressItem,
                  key, columnName, -1, out handled);
            }

            if (!handled && mProgressItem.DateFilteredValues != null)
            {
               // The date-filtered value is looked up by property name, or by column name when no
               // property name is set.
               value = mProgressItem.GetDateFilteredValue(null, propertyName ?? columnName, out handled);
            }

            if (!handled)
            {
               // The getter wins over the property name for the item's own value.
               if (getter != null)
               {
                  value = getter(mProgressItem);
               }
               else
               {
                  // A missing property shows as DBNull, which gives an empty cell.
                  value = mProgressItem.GetDisplayColumnValue(propertyName ?? columnName) ?? Convert.DBNull;
               }
            }

            // Only doubles are rounded and snapped to zero.
            if (value is double)
            {
               value = TalvoNix.UtilityServices.Configuration.Rounder.RegularRounder.Round((double)value, RoundingPrecision);

               if (BusinessObject.IsZero((double)value))
               {
                  value = 0;
               }
            }
         }

         return value;
      }

      #endregion

      #region Plug forecast editing

      /// <summary>
      /// Carried by the helper's IsDirtyChanged event. IsDirty is true when either the forecast
      /// totals or the man-hours differ.
      /// </summary>
      public class PlugForecastIsDirtyChangedEventArgs : EventArgs
      {
         public bool IsDirtyManHoursForecast { get; set; }
         public bool IsDirtyForecastTotalCosts { get; set; }

         /// <summary>
         /// The dialog uses IsDirty to enable its Update button.
         /// </summary>
         public bool IsDirty
         {
            get { return IsDirtyForecastTotalCosts || IsDirtyManHoursForecast; }
         }
      }

      // This is a nested class for clarity's sake, since it's a big class
      public class PlugForecastHelper
      {
         /// <summary>
         /// Lazily built map of editable key and column pairs, with a per-index test.
         /// </summary>
         private Dictionary<string, Dictionary<string, Func<int, bool>>> mEditableForecastDetailsColumns;

         // When editing, these four hold all the manually entered values
         private double[] mImmediateCosts;
         /// <summary>
         /// mSummarizedCosts is passed by reference with mImmediateCosts to
         /// ProgressItem.SetCostCategoryValue. Both start null in each new helper.
         /// </summary>
         private double[] mSummarizedCosts;
         /// <summary>
         /// The forecast totals as they were at snapshot time. IsDirtyForecastTotalCosts compares
         /// against them.
         /// </summary>
         private double[] mOrigForecastTotalCosts;
         /// <summary>
         /// The man-hour forecast at snapshot time. IsDirtyManHoursForecast compares against it.
         /// </summary>
         private double mOrigManHoursForecast;

         // These hold the calculated display values.
         private double[] mForecastTotalCosts;
         /// <summary>
         /// SL remaining is fixed at snapshot time and is not changed by edits.
         /// </summary>
         private double[] mForecastTotalCostSLRemaining;
         private double[] mForecastTotalCostAdjustments;
         private double[] mForecastTotalCostVariances;
         private double[] mImprovementFactors;

         // These are just to capture a snapshot of the display at the beginning of editing.
         private double[] mActualTotalCosts;
         private double[] mPlannedTotalCosts;
         private double[] mCurrentBudgetTotalCosts;
         private double[] mTotalCostVariances;
         /// <summary>
         /// Quantities in stored units. They divide totals into unit values and multiply unit
         /// entries into totals.
         /// </summary>
         private double mQuantityPlanned;
         private double mQuantityComplete;
         private double mQuantityRemaining;
         private double mCurrentBudgetQuantity;
         /// <summary>
         /// The budget man-hours serve as variance baseline when the snapshot was taken in the
         /// budget view.
         /// </summary>
         private double mCurrentBudgetManHours;

         // Get manhour-specific values
         private double mManHoursPlanned;
         /// <summary>
         /// Completed man-hours stay fixed during the edit. Adjustment and factor are computed from
         /// them.
         /// </summary>
         private double mManHoursComplete;
         private double mManHoursVarianceToDate;
         private double mManHoursRemaining;
         /// <summary>
         /// mManHoursAdjustment is recomputed by RefreshForecastAdjustments.
         /// </summary>
         private double mManHoursAdjustment;
         private double mManHoursForecast;
         private double mManHoursForecastVariance;
         /// <summary>
         /// mManHoursImprovementFactor is recomputed by RefreshImprovementFactors.
         /// </summary>
         private double mManHoursImprovementFactor;

         // Flags for mimicking detail page logic
         private bool mIsCalculateVarianceFromCurrentEstimate;
         /// <summary>
         /// True when the item's method was plug at snapshot time. When false, both dirty flags are
         /// always true.
         /// </summary>
         private bool mIsManualForecast;

         /// <summary>
         /// Raised after each edit, and once at snapshot time when the item's method is not plug.
         /// </summary>
         public event EventHandler<PlugForecastIsDirtyChangedEventArgs> IsDirtyChanged;

         /// <summary>
         /// Nulls the editable-column map and the cost arrays. The scalar snapshots and
         /// mImprovementFactors keep their values.
         /// </summary>
         public void Clear()
         {
            mEditableForecastDetailsColumns = null;

            mImmediateCosts = null;
            mSummarizedCosts = null;
            mOrigForecastTotalCosts = null;
            mForecastTotalCostAdjustments = null;

            mForecastTotalCosts = null;
            mForecastTotalCostSLRemaining = null;
            mForecastTotalCostVariances = null;

            mActualTotalCosts = null;
            mPlannedTotalCosts = null;
            mCurrentBudgetTotalCosts = null;
            mTotalCostVariances = null;
         }

         /// <summary>
         /// Copies everything one edit session needs from the item and the dialog, then computes
         /// the derived columns.
         /// </summary>
         public void TakeSnapshot(JobProgressRecordDialog dialog, ProgressItem progressItem)
         {
            // The variance baseline is taken from the dialog's view now. The view actions stay
            // disabled during the edit.
            mIsCalculateVarianceFromCurrentEstimate = dialog.mShowCurrentEstimate;
            // Decides whether the edit counts as dirty from the start.
            mIsManualForecast = progressItem.ForecastMethod.IsPlug;

            // The man-hour baseline is kept separately from the man-hour value being edited.
            mOrigManHoursForecast = progressItem.ManHoursForecast;
            // Original totals per category, used for dirty checks and as the start of the editable
            // array.
            Initialize(ref mOrigForecastTotalCosts, progressItem, (pi, i) => pi.GetTotalCostForecast(i));

            // StoredValue gives quantities in stored units. GetDisplayedValue converts them for
            // display.
            mQuantityPlanned = progressItem.QuantityPlanned.StoredValue;
            mCurrentBudgetQuantity = progressItem.CurrentBudgetQuantity.StoredValue;
            mQuantityComplete = progressItem.QuantityComplete.StoredValue;
            mQuantityRemaining = progressItem.QuantityRemaining.StoredValue;

            // Manhour-specific values
            mManHoursPlanned = progressItem.ManHoursPlanned;
            mCurrentBudgetManHours = progressItem.CurrentBudgetManHours;
            mManHoursComplete = progressItem.ManHoursComplete;
            mManHoursVarianceToDate = progressItem.ManHoursVarianceToDate;
            // Remaining man-hours are the average rate times remaining quantity, for example 2.5 ×
            // 40 gives 100, the same formula the non-cost map uses.
            mManHoursRemaining = progressItem.ManHoursPerUMAverage * progressItem.QuantityRemaining;
            // The edited man-hours start at the original forecast.
            mManHoursForecast = mOrigManHoursForecast;

            // This copies the original forecast through the lambda, so the editable array starts
            // equal to the original. It must run after mOrigForecastTotalCosts is filled, or the
            // lambda would read a null array.
            Initialize(ref mForecastTotalCosts, progressItem, (pi, i) => mOrigForecastTotalCosts[i]);
            // SL remaining per category is read once and stays fixed.
            Initialize(ref mForecastTotalCostSLRemaining, progressItem,
               (pi, i) => pi.GetTotalCostForecastSLRemaining(i));

            // Actual, planned, budget and variance totals are snapshots for display and for
            // inverting edits.
            Initialize(ref mActualTotalCosts, progressItem, (pi, i) => pi.GetTotalCostActual(i));
            Initialize(ref mPlannedTotalCosts, progressItem, (pi, i) => pi.GetTotalCostPlanned(i));
            Initialize(ref mCurrentBudgetTotalCosts, progressItem, (pi, i) => pi.GetCurrentBudgetTotalCost(i));
            // The to-date variance is taken from the item, whatever the view.
            Initialize(ref mTotalCostVariances, progressItem, (pi, i) => pi.GetTotalCostVariance(i));

            // The order matters: variances, adjustments and improvement factors all derive from
            // mForecastTotalCosts and the snapshot arrays, which must all be populated first.
            RefreshForecastVariances();
            RefreshForecastAdjustments();
            RefreshImprovementFactors();

            // When the item's method is not plug, the values must always be saved, so listeners
            // are told at once that the editor is dirty. This lets Update be pressed without
            // editing a cell.
            if (!this.mIsManualForecast)
            {
               OnIsDirtyChanged();
            }
         }

         /// <summary>
         /// Gives the helper's value for a row key, column and category index, with handled set to
         /// false for unlisted columns. Unit values and quantity values are converted for the
         /// unit-of-measure view.
         /// </summary>
         public double GetDisplayedValue(ProgressItem progressItem, string key, string columnName,
            int index, out bool handled)
         {
            // The caller's default path runs only when no case matches, because handled is set to
            // false there.
            handled = true;
            // 0 is returned for unlisted columns, together with handled set to false.
            double displayedValue = 0.0f;
            bool isCurrencyDependent = false;
            bool isQuantityDependent = false;

            // Category rows read the snapshot and the edited arrays by index.
            if (key == CostTreeKeyCostCategory)
            {
               switch (columnName)
               {
                  case "TotalCostPlanned":
                     displayedValue = mPlannedTotalCosts[index];
                     break;

                  case "CurrentBudgetTotalCost":
                     displayedValue = mCurrentBudgetTotalCosts[index];
                     break;

                  case "CurrentBudgetUnitCost":
                     // Unit values divide a total by a snapshot quantity, and a zero quantity
                     // shows 0. For example, 1200 over 40 units gives 30.
                     displayedValue = (BusinessObject.IsZero(mCurrentBudgetQuantity)) ?
                        0.0f : mCurrentBudgetTotalCosts[index] / mCurrentBudgetQuantity;
                     isCurrencyDependent = true;
                     break;

                  case "TotalCostActual":
                     displayedValue = mActualTotalCosts[index];
                     break;

                  case "UnitCostActual":
                     displayedValue = (BusinessObject.IsZero(mQuantityComplete)) ?
                        0.0f : mActualTotalCosts[index] / mQuantityComplete;
                     isCurrencyDependent = true;
                     break;

                  // Both to-date variance names show the same snapshot array.
                  case "TotalCostVariance":
                  case "CurrentBudgetTotalCostVariance":
                     displayedValue = mTotalCostVariances[index];
                     break;

                  case "TotalCostForecastSLRemaining":
                     displayedValue = mForecastTotalCostSLRemaining[index];
                     break;

                  case "TotalCostForecastAdjustment":
                     displayedValue = mForecastTotalCostAdjustments[index];
                     break;

                  // The unit forecast divides by planned quantity, for example 1000 over 40 gives
                  // 25. A zero quantity shows 0.
                  case "UnitCostForecast":
                     displayedValue = (BusinessObject.IsZero(mQuantityPlanned)) ?
                        0.0f : mForecastTotalCosts[index] / mQuantityPlanned;
                     isCurrencyDependent = true;
                     break;

                  // Totals are returned in stored currency. GetDisplayedCostValue converts them.
                  case "TotalCostForecast":
                     displayedValue = mForecastTotalCosts[index];
                     break;

                  case "UnitCostEstimateToComplete":
                     // Unit ETC = (forecast − actual) / remaining quantity. For example, (1000 −
                     // 600) / 20 gives 20.
                     displayedValue = (BusinessObject.IsZero(mQuantityRemaining)) ?
                        0.0f : (mForecastTotalCosts[index] - mActualTotalCosts[index]) / mQuantityRemaining;
                     isCurrencyDependent = true;
                     break;

                  // For example, a forecast of 1000 and an actual of 600 give an ETC of 400.
                  case "TotalCostEstimateToComplete":
                     displayedValue = (mForecastTotalCosts[index] - mActualTotalCosts[index]);
                     break;

                  // Forecast variances use the baseline fixed at snapshot time.
                  case "TotalCostForecastVariance":
                  case "CurrentBudgetTotalCostForecastVariance":
                     displayedValue = mForecastTotalCostVariances[index];
                     break;

                  // Improvement factors are kept current by RefreshImprovementFactors.
                  case "ImprovementFactor":
                     displayedValue = mImprovementFactors[index];
                     break;

                  default:
                     handled = false;
                     break;
               }
            }
            else if (key == CostTreeKeyQuantity)
            {
               // Quantity values are converted with the currency flag false.
               isQuantityDependent = true;

               switch (columnName)
               {
                  case "TotalCostPlanned":
                     displayedValue = mQuantityPlanned;
                     break;

                  case "CurrentBudgetTotalCost":
                     displayedValue = mCurrentBudgetQuantity;
                     break;

                  case "TotalCostActual":
                     displayedValue = mQuantityComplete;
                     break;

                  case "TotalCostForecastSLRemaining":
                     displayedValue = mQuantityRemaining;
                     break;

                  // The Quantity row's forecast shows planned quantity, since forecasts do not
                  // change quantity.
                  case "TotalCostForecast":
                     displayedValue = mQuantityPlanned;
                     break;

                  default:
                     handled = false;
                     break;
               }
            }
            else if (key == CostTreeKeyManHours)
            {
               // Man-hour values are returned without conversion.
               switch (columnName)
               {
                  case "TotalCostPlanned":
                     displayedValue = mManHoursPlanned;
                     break;
                  
                  case "CurrentBudgetTotalCost":
                     displayedValue = mCurrentBudgetManHours;
                     break;

                  case "TotalCostActual":
                     displayedValue = mManHoursComplete;
                     break;

                  // Both to-date variance names show the snapshot man-hour variance.
                  case "TotalCostVariance":
                  case "CurrentBudgetTotalCostVariance":
                     displayedValue = mManHoursVarianceToDate;
                     break;

                  // Remaining man-hours were computed at snapshot time.
                  case "TotalCostForecastSLRemaining":
                     displayedValue = mManHoursRemaining;
                     break;

                  // The adjustment is recomputed after each man-hour edit.
                  case "TotalCostForecastAdjustment":
                     displayedValue = mManHoursAdjustment;
                     break;

                  // The edited man-hour forecast.
                  case "TotalCostForecast":
                     displayedValue = mManHoursForecast;
                     break;

                  case "TotalCostForecastVariance":
                  case "CurrentBudgetTotalCostForecastVariance":
                     displayedValue = mManHoursForecastVariance;
                     break;

                  case "ImprovementFactor":
                     displayedValue = mManHoursImprovementFactor;
                     break;

                  default:
                     handled = false;
                     break;
               }
            }

            // Only unit and quantity values are converted for the unit-of-measure view here.
            // Currency conversion of totals is done by the caller.
            if (handled)
            {
               if (isCurrencyDependent)
               {
                  displayedValue = Quantity.GetDisplayValue(
                     displayedValue, progressItem, true, ViewDependentValueType.Unit);
               }
               else if (isQuantityDependent)
               {
                  displayedValue = Quantity.GetDisplayValue(
                     displayedValue, progressItem, false, ViewDependentValueType.Unit);
               }
            }

            return displayedValue;
         }

         /// <summary>
         /// Allocates the array through CostCategoryManager and fills each index from the getter.
         /// progressItem may be null when the getter does not use it, as in the Refresh methods.
         /// </summary>
         private void Initialize(ref double[] array, ProgressItem progressItem, Func<ProgressItem, int, double> getter)
         {
            // The array is recreated on every call, so the refreshes never keep stale entries.
            CostCategoryManager.InitializeCostsArray(ref array);

            // A null getter leaves the array as CostCategoryManager initialised it.
            if (getter != null)
            {
               for (int i = 0; i < array.Length; i++)
               {
                  array[i] = getter(progressItem, i);
               }
            }
         }

         /// <summary>
         /// Takes the whole array from a getter, or initialises an empty one when the getter is
         /// null.
         /// </summary>
         private void Initialize(ref double[] array, ProgressItem progressItem, Func<ProgressItem, double[]> getter)
         {
            if (getter != null)
            {
               array = getter(progressItem);
            }
            else
            {
               CostCategoryManager.InitializeCostsArray(ref array);
            }
         }

         /// <summary>
         /// Adjustment is forecast minus actual minus SL remaining, for example 900 − 300 − 500
         /// gives 100.
         /// </summary>
         private void RefreshForecastAdjustments()
         {
            Initialize(ref mForecastTotalCostAdjustments, null,
               (pi, i) => (mForecastTotalCosts[i] - mActualTotalCosts[i] - mForecastTotalCostSLRemaining[i]));

            // Man-hours follow the same formula, for example 210 − 120 − 80 gives 10.
            mManHoursAdjustment = mManHoursForecast - mManHoursComplete - mManHoursRemaining;
         }

         /// <summary>
         /// Variance is baseline minus forecast, so a positive value means below the baseline. For
         /// example, 1000 − 900 gives 100.
         /// </summary>
         private void RefreshForecastVariances()
         {
            Initialize(ref mForecastTotalCostVariances, null,
               (pi, i) => mIsCalculateVarianceFromCurrentEstimate ?
                  mPlannedTotalCosts[i] - mForecastTotalCosts[i] :
                  mCurrentBudgetTotalCosts[i] - mForecastTotalCosts[i]);

            // Man-hour variance uses planned or budget hours in the same way.
            mManHoursForecastVariance = (mIsCalculateVarianceFromCurrentEstimate ?
               mManHoursPlanned : mCurrentBudgetManHours) - mManHoursForecast;
         }

         /// <summary>
         /// For example, forecast 900, actual 300 and SL remaining 500 give a factor of (900 − 300)
         /// / 500 = 1.2.
         /// </summary>
         private void RefreshImprovementFactors()
         {
            // A zero SL remaining gives a factor of 0 instead of dividing by zero.
            Initialize(ref mImprovementFactors, null,
               (pi, i) => BusinessObject.IsZero(mForecastTotalCostSLRemaining[i]) ?
                  0.0d :
                  (mForecastTotalCosts[i] - mActualTotalCosts[i]) / mForecastTotalCostSLRemaining[i]);

            // The man-hour factor uses the same formula, with remaining man-hours as divisor.
            mManHoursImprovementFactor = BusinessObject.IsZero(mManHoursRemaining) ?
               0.0d :
               (mManHoursForecast - mManHoursComplete) / mManHoursRemaining;
         }

         /// <summary>
         /// Turns a unit forecast into a total. The entry is converted to a stored unit cost,
         /// multiplied by the planned quantity, and passed to SetForecastTotalCost.
         /// </summary>
         public void SetForecastUnitCost(ProgressItem progressItem, int index, double value)
         {
            // Converts the displayed unit cost back to stored units.
            double storedValue = Quantity.GetStoredValue(value, progressItem, true,
               ViewDependentValueType.Cost);

            // For example, 25 per unit over 40 planned units gives a total of 1000.
            SetForecastTotalCost(progressItem, index, mQuantityPlanned * storedValue);
         }

         /// <summary>
         /// Sets one category's forecast total: leaves directly, and parents by scaling all their
         /// leaves.
         /// </summary>
         public void SetForecastTotalCost(ProgressItem progressItem, int index, double value)
         {
            // The display currency is converted to stored currency before any arithmetic.
            value = CurrencyValue.GetStoredValue(value, progressItem.DisplayedCurrency);

            // The category decides whether the value is written directly or spread over children.
            CostCategory cc = CostCategoryManager.GetCostCategory(index);

            // A leaf, or a parent whose forecast is zero, takes the value directly, since there is
            // no ratio to spread. For example, parent 0 with a new value of 500 sets 500 on that
            // category.
            if (BusinessObject.IsZero(mForecastTotalCosts[index]) ||
               !cc.HasChildren)
            {
               SetForecastCostCategoryValue(index, value, null);
            }
            else
            {
               // The parent's children are scaled by the same ratio, so their proportions are
               // kept. For example, a parent of 1000 with children 600 and 400, set to 1500, gives
               // a ratio of 1.5 and children of 900 and 600.
               double ratio = value / mForecastTotalCosts[index];
               // The adjuster multiplies each leaf's current forecast by the ratio, passed as v.
               UpdateForecastTotalCostsRecursively(cc, ratio,
                  (i, v) => (v * mForecastTotalCosts[i]));
            }

            // Every setter ends with the same three refreshes and a dirty notification. A new
            // setter must do the same, or the derived columns and the Update button would go
            // stale.
            RefreshForecastVariances();
            RefreshForecastAdjustments();
            RefreshImprovementFactors();
            OnIsDirtyChanged();
         }

         /// <summary>
         /// Sets one category's adjustment by turning it into a forecast total, with the same leaf
         /// and parent rules as the other setters.
         /// </summary>
         public void SetForecastTotalCostAdjustment(ProgressItem progressItem, int index, double value)
         {
            // Converted to stored currency first.
            value = CurrencyValue.GetStoredValue(value, progressItem.DisplayedCurrency);

            CostCategory cc = CostCategoryManager.GetCostCategory(index);

            if (BusinessObject.IsZero(mForecastTotalCosts[index]) ||
               !cc.HasChildren)
            {
               // For a leaf, adjustment = forecast − actual − SL remaining, so forecast =
               // adjustment + actual + SL remaining. For example, 50 + 300 + 200 gives 550.
               SetForecastCostCategoryValue(index, value,
                  (i, v) => (v + mActualTotalCosts[i] + mForecastTotalCostSLRemaining[i]));
            }
            else if (BusinessObject.IsZero(value))
            {
               // A zero adjustment cannot be turned into a ratio, so each leaf is reset to actual
               // + SL remaining, which is the forecast whose adjustment is zero. The ratio of 1.0
               // only avoids the zero-ratio branch.
               UpdateForecastTotalCostsRecursively(cc, 1.0d,
                  (i, v) => (mActualTotalCosts[i] + mForecastTotalCostSLRemaining[i]));
            }
            else
            {
               // The adjustment is turned back into a target total for this category before the
               // ratio is taken. For example, adjustment 100, actual 400, SL remaining 500 and
               // forecast 800 give a target of 1000 and a ratio of 1.25.
               value = value + mActualTotalCosts[index] + mForecastTotalCostSLRemaining[index];
               double ratio = value / mForecastTotalCosts[index];
               UpdateForecastTotalCostsRecursively(cc, ratio,
                  (i, v) => (v * mForecastTotalCosts[i]));
            }

            RefreshForecastVariances();
            RefreshForecastAdjustments();
            RefreshImprovementFactors();
            OnIsDirtyChanged();
         }

         /// <summary>
         /// Sets one category's forecast variance against the snapshot baseline.
         /// </summary>
         public void SetForecastTotalCostVariance(ProgressItem progressItem, int index, double value)
         {
            // The variance is converted to stored currency.
            value = CurrencyValue.GetStoredValue(value, progressItem.DisplayedCurrency);

            CostCategory cc = CostCategoryManager.GetCostCategory(index);

            if (BusinessObject.IsZero(mForecastTotalCosts[index]) ||
               !cc.HasChildren)
            {
               // Variance = baseline − forecast, so forecast = baseline − variance. The baseline
               // is planned or current budget, depending on the view in effect when the snapshot
               // was taken.
               SetForecastCostCategoryValue(index, value,
                  (i, v) => ((mIsCalculateVarianceFromCurrentEstimate ?
                     mPlannedTotalCosts[i] : mCurrentBudgetTotalCosts[i]) - v));
            }
            else if (BusinessObject.IsZero(value))
            {
               // A zero variance means the forecast equals the baseline, so each leaf is set to
               // its own baseline.
               UpdateForecastTotalCostsRecursively(cc, 1.0d,
                  (i, v) => (mIsCalculateVarianceFromCurrentEstimate ?
                     mPlannedTotalCosts[i] : mCurrentBudgetTotalCosts[i]));
            }
            else
            {
               // Update takes the new total cost, not the same as variance
               value = (mIsCalculateVarianceFromCurrentEstimate ?
                  mPlannedTotalCosts[index] : mCurrentBudgetTotalCosts[index]) -
                  value;
               // For example, baseline 1000 and variance 200 give a target of 800. With a current
               // forecast of 1000 the ratio is 0.8.
               double ratio = value / mForecastTotalCosts[index];
               UpdateForecastTotalCostsRecursively(cc, ratio,
                  (i, v) => (v * mForecastTotalCosts[i]));
            }

            RefreshForecastVariances();
            RefreshForecastAdjustments();
            RefreshImprovementFactors();
            OnIsDirtyChanged();
         }

         /// <summary>
         /// Turns a unit ETC into a total ETC by multiplying by the snapshot remaining quantity,
         /// for example 20 × 20 gives 400.
         /// </summary>
         public void SetUnitCostEstimateToComplete(ProgressItem progressItem, int index, double value)
         {
            double storedValue = Quantity.GetStoredValue(value, progressItem, true,
               ViewDependentValueType.Cost);

            // The stored unit cost times remaining quantity becomes the total ETC.
            SetTotalCostEstimateToComplete(progressItem, index, mQuantityRemaining * storedValue);
         }

         /// <summary>
         /// Sets one category's ETC, which is forecast minus actual.
         /// </summary>
         public void SetTotalCostEstimateToComplete(ProgressItem progressItem, int index, double value)
         {
            // The ETC is converted to stored currency.
            value = CurrencyValue.GetStoredValue(value, progressItem.DisplayedCurrency);

            CostCategory cc = CostCategoryManager.GetCostCategory(index);

            if (BusinessObject.IsZero(mForecastTotalCosts[index]) ||
               !cc.HasChildren)
            {
               // ETC = forecast − actual, so a leaf's forecast becomes actual + ETC.
               SetForecastCostCategoryValue(index, value,
                  (i, v) => (mActualTotalCosts[i] + v));
            }
            else if (BusinessObject.IsZero(value))
            {
               // A zero ETC means nothing is left to spend, so each leaf's forecast collapses to
               // its actual cost.
               UpdateForecastTotalCostsRecursively(cc, 1.0d,
                  (i, v) => (mActualTotalCosts[i]));
            }
            else
            {
               // Update takes the new total cost, not the same as variance
               double ratio = (value + mActualTotalCosts[index]) / mForecastTotalCosts[index];
               // For example, ETC 500, actual 400 and forecast 800 give (500 + 400) / 800 = 1.125.
               UpdateForecastTotalCostsRecursively(cc, ratio,
                  (i, v) => (v * mForecastTotalCosts[i]));
            }

            RefreshForecastVariances();
            RefreshForecastAdjustments();
            RefreshImprovementFactors();
            OnIsDirtyChanged();
         }

         /// <summary>
         /// Sets one category's improvement factor. A factor is a ratio, so no currency conversion
         /// takes place.
         /// </summary>
         public void SetImprovementFactor(int index, double value)
         {
            CostCategory cc = CostCategoryManager.GetCostCategory(index);

            if (BusinessObject.IsZero(mForecastTotalCosts[index]) ||
               !cc.HasChildren)
            {
               // Improvement factor = (forecast − actual) / SL remaining, so forecast = factor ×
               // SL remaining + actual. For example, 1.2 × 500 + 300 gives 900.
               SetForecastCostCategoryValue(index, value,
                  (i, v) => (v * mForecastTotalCostSLRemaining[i] + mActualTotalCosts[i]));
            }
            else if (BusinessObject.IsZero(value))
            {
               // A zero factor means no remaining cost, so each leaf is set to its actual cost.
               UpdateForecastTotalCostsRecursively(cc, 1.0d,
                  (i, v) => (mActualTotalCosts[i]));
            }
            else
            {
               // For example, factor 1.5, SL remaining 400 and actual 300 give a target of 900.
               // With a current forecast of 600 the ratio is 1.5.
               value = value * mForecastTotalCostSLRemaining[index] + mActualTotalCosts[index];
               double ratio = value / mForecastTotalCosts[index];
               UpdateForecastTotalCostsRecursively(cc, ratio,
                  (i, v) => (v * mForecastTotalCosts[i]));
            }

            RefreshForecastVariances();
            RefreshForecastAdjustments();
            RefreshImprovementFactors();
            OnIsDirtyChanged();
         }

         /// <summary>
         /// Sets the man-hour forecast and scales labour costs by the same ratio.
         /// </summary>
         public void SetManHoursForecast(ProgressItem progressItem, double value)
         {
            // Labour leaf forecasts scale by new ÷ old man-hours, so cost tracks hours. For
            // example, going from 200 to 250 hours multiplies the labour costs by 1.25.
            // GetGoodValue guards the division when the old forecast is zero.
            double refactoredData = progressItem.GetGoodValue(value / mManHoursForecast);

            // This relies on a cost category named "Labor" existing. The man-hours row has no cost
            // category of its own.
            UpdateForecastTotalCostsRecursively(CostCategoryManager.GetCostCategory("Labor"), refactoredData,
               (i, v) => (v * mForecastTotalCosts[i]));

            // This is assigned after the scaling, because the ratio above must use the previous
            // man-hour forecast.
            mManHoursForecast = value;

            RefreshForecastVariances();
            RefreshForecastAdjustments();
            RefreshImprovementFactors();
            OnIsDirtyChanged();
         }

         /// <summary>
         /// Sets the man-hour adjustment by turning it into a forecast.
         /// </summary>
         public void SetManHoursAdjustment(ProgressItem progressItem, double value)
         {
            // Adjustment = forecast − complete − remaining, so the new forecast is adjustment +
            // complete + remaining. For example, 10 + 120 + 80 gives 210.
            double newManHoursForecast = value + mManHoursComplete + mManHoursRemaining;

            SetManHoursForecast(progressItem, newManHoursForecast);
         }

         /// <summary>
         /// Sets the man-hour variance and rescales each labour leaf's variance by the same ratio.
         /// </summary>
         public void SetManHoursForecastVariance(ProgressItem progressItem, double value)
         {
            // The ratio is taken against the previous man-hour variance before it is overwritten
            // below. The labour costs are then rebuilt as baseline − variance × ratio for each
            // leaf.
            double refactoredData = progressItem.GetGoodValue(value / mManHoursForecastVariance);

            // For example, variance going from -20 to -40 gives a ratio of 2. A leaf with baseline
            // 1000 and variance -100 becomes 1000 − (−100 × 2) = 1200.
            UpdateForecastTotalCostsRecursively(CostCategoryManager.GetCostCategory("Labor"), refactoredData,
               (i, v) => ((mIsCalculateVarianceFromCurrentEstimate ?
                  mPlannedTotalCosts[i] : mCurrentBudgetTotalCosts[i])
                  - mForecastTotalCostVariances[i] * v));

            // Stored before the forecast is derived from it.
            mManHoursForecastVariance = value;
            // The forecast hours are recomputed from the chosen baseline and the new variance, so
            // the later refreshes work from a consistent forecast.
            mManHoursForecast = progressItem.GetVariance(
               mIsCalculateVarianceFromCurrentEstimate ? mManHoursPlanned : mCurrentBudgetManHours,
               mManHoursForecastVariance, true);

            RefreshForecastVariances();
            RefreshForecastAdjustments();
            RefreshImprovementFactors();
            OnIsDirtyChanged();
         }

         public void SetManHoursImprovementFactor(ProgressItem progressItem,
            double value)
         {
            // This inverts the improvement factor: forecast = factor × remaining + complete. For
            // example, 1.1 × 80 + 120 gives 208.
            double newManHoursForecast = value * mManHoursRemaining + mManHoursComplete;

            SetManHoursForecast(progressItem, newManHoursForecast);
         }

         /// <summary>
         /// Walks the category tree depth first and writes every leaf through
         /// SetForecastCostCategoryValue.
         /// </summary>
         private void UpdateForecastTotalCostsRecursively(CostCategory category, double ratio,
            Func<int, double, double> adjuster)
         {
            // Only leaves are written. Parent totals are expected to be rebuilt by
            // SetCostCategoryValue through the immediate and summarized arrays.
            if (category.HasChildren)
            {
               foreach (CostCategory child in category.Children)
               {
                  UpdateForecastTotalCostsRecursively(child, ratio, adjuster);
               }
            }
            else
            {
               // A zero ratio writes 0 without calling the adjuster, so a category scaled to
               // nothing ends up at exactly 0 rather than at a multiple of its old value.
               if (BusinessObject.IsZero(ratio))
               {
                  SetForecastCostCategoryValue(category.Index, 0.0f, null);
               }
               else
               {
                  SetForecastCostCategoryValue(category.Index, ratio, adjuster);
               }
            }
         }

         /// <summary>
         /// Passes SetCostCategoryValue read and write access to mForecastTotalCosts through the
         /// lambdas below.
         /// </summary>
         private void SetForecastCostCategoryValue(int index, double value,
            Func<int, double, double> adjuster)
         {
            // All forecast writes pass through here, so mImmediateCosts and mSummarizedCosts stay
            // in step with mForecastTotalCosts.
            ProgressItem.SetCostCategoryValue(index, value, i => mForecastTotalCosts[i], adjuster,
               (i, v) => { mForecastTotalCosts[i] = v; },
               ref mImmediateCosts, ref mSummarizedCosts);
         }

         /// <summary>
         /// The man-hour value sent with UpdateForecastValues.
         /// </summary>
         public double GetManHoursForecast()
         {
            return mManHoursForecast;
         }

         /// <summary>
         /// For example, with a plug method and 200 hours both before and now, this is false.
         /// </summary>
         public bool IsDirtyManHoursForecast
         {
            // Need to always save, if it's not manual.
            get { return !mIsManualForecast || mManHoursForecast != mOrigManHoursForecast; }
         }

         public double[] GetForecastTotalCosts()
         {
            // A copy is returned, so the request built from it cannot be changed by further edits
            // in the helper.
            return (double[])mForecastTotalCosts.Clone();
         }

         /// <summary>
         /// Compares each edited total with its original, using exact inequality over the first 103
         /// entries.
         /// </summary>
         public bool IsDirtyForecastTotalCosts
         {
            get
            {
               // Need to always save, if it's not manual.
               if (!mIsManualForecast)
               {
                  return true;
               }
               // Any difference makes the totals dirty.
               for (int i = 0; i < 103; ++i)
               {
                  if (mForecastTotalCosts[i] != mOrigForecastTotalCosts[i])
                  {
                     return true;
                  }
               }
               return false;
            }
         }

         /// <summary>
         /// The dialog's Update button and its dirty checks use this.
         /// </summary>
         public bool IsDirty
         {
            get
            {
               return IsDirtyManHoursForecast ||
                  IsDirtyForecastTotalCosts;
            }
         }

         /// <summary>
         /// Raises IsDirtyChanged synchronously on the calling thread. The dialog's handler posts
         /// the button change to the GUI thread.
         /// </summary>
         private void OnIsDirtyChanged()
         {
            if (IsDirtyChanged != null)
            {
               // Both flags are forced true when the method is not plug, matching the properties.
               IsDirtyChanged(this, new PlugForecastIsDirtyChangedEventArgs()
               {
                  IsDirtyManHoursForecast = !mIsManualForecast || IsDirtyManHoursForecast,
                  IsDirtyForecastTotalCosts = !mIsManualForecast || IsDirtyForecastTotalCosts
               });
            }
         }

         /// <summary>
         /// Returns false, meaning editable, only for a listed key and column whose per-index test
         /// passes.
         /// </summary>
         public bool IsForecastDetailsCellReadOnly(ProgressItem progressItem, string key,
            string fieldName, int index)
         {
            Dictionary<string, Func<int, bool>> colDict = null;
            Func<int, bool> readOnlyTest = null;

            // A cell is editable only when the key and column are listed and the per-row test
            // passes. Anything missing or null counts as read-only.
            return (progressItem == null ||
               key == null ||
               fieldName == null ||
               !EditableForecastDetailsColumns.TryGetValue(key, out colDict) ||
               colDict == null ||
               !colDict.TryGetValue(fieldName, out readOnlyTest) ||
               readOnlyTest != null && !readOnlyTest(index));
         }

         /// <summary>
         /// Lists the editable columns. The improvement factor of a category is editable only when
         /// its SL remaining is not zero, since with zero SL remaining a factor cannot change a
         /// leaf's forecast.
         /// </summary>
         private Dictionary<string, Dictionary<string, Func<int, bool>>> EditableForecastDetailsColumns
         {
            get
            {
               // Built lazily and cleared by Clear. The lambdas read the live
               // mForecastTotalCostSLRemaining array of this helper.
               if (mEditableForecastDetailsColumns == null)
               {
                  // The Quantity key is not listed, so quantity cells are never editable.
                  mEditableForecastDetailsColumns = new Dictionary<string, Dictionary<string, Func<int, bool>>>()
                  {
                     {
                        CostTreeKeyCostCategory, new Dictionary<string, Func<int, bool>>() {
                           { "TotalCostForecastAdjustment", index => true },
                           { "UnitCostForecast", index => true },
                           { "TotalCostForecast", index => true },
                           { "TotalCostForecastVariance", index => true },
                           { "UnitCostEstimateToComplete", index => true },
                           { "TotalCostEstimateToComplete", index => true },
                           { "ImprovementFactor", index => !BusinessObject.IsZero(mForecastTotalCostSLRemaining[index]) } } },
                     {
                        CostTreeKeyManHours, new Dictionary<string, Func<int, bool>>() {
                           { "TotalCostForecast", index => true },
                           { "TotalCostForecastVariance", index => true },
                           { "TotalCostForecastAdjustment", index => true },
                           { "ImprovementFactor", index => true } } }
                  };
               }

               return mEditableForecastDetailsColumns;
            }
         }
      }

      #endregion

      #region IDockingForm Members

      /// <summary>
      /// Explicit interface property.
      /// </summary>
      DockManager IDockingForm.DockManager
      {
         get
         {
            // Docking is delegated to the embedded forecast item dialog. This is null until that
            // dialog exists.
            return ((IDockingForm)mForecastItemControl)?.DockManager;
         }
      }

      #endregion

      #region Print methods

      /// <summary>
      /// Prints the form at a fixed size of 987 by 628.
      /// </summary>
      protected void HandlePrint(object sender, EventArgs e)
      {
         PrintForm printer = new PrintForm(this);

         // The same size is used for the print preview.
         printer.PrintSize = new Size(987, 628);

         printer.Print();
      }

      /// <summary>
      /// Shows a print preview of the form at the same fixed size as printing.
      /// </summary>
      protected void HandlePrintPreview(object sender, EventArgs e)
      {
         PrintForm printer = new PrintForm(this);

         printer.PrintSize = new Size(987, 628);

         printer.PrintPreview();
      }

      #endregion
   }
}
