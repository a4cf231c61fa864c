/*
 * Runs the tabbed resource register for one job. It builds one RegisterController for each typed
 * resource grid and one for the combined "all" grid, and keeps two Hashtables: grid to controller,
 * and controller to resource type code. GetResourceTypeFromGrid chains the two lookups. The
 * constructor must fill both maps through InitializeRegisterControllers before it subscribes grid
 * events and runs HandleViewLoaded and HandleSelectedIndexChanged, because both of those look
 * grids up in the maps. HandleViewLoaded and PopulateDetailColumns fit each grid's columns to its
 * resource type and the current cost categories, and HandleOpenBusinessObjectsRequest opens record
 * dialogs for the selected rows. HDDispose removes the handlers the constructor and initialization
 * attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using TalvoNix.JobServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
    /// <summary>
    /// HDDispose is overridden to detach every handler attached here before the base disposal runs.
    /// </summary>
    public class ResourceRegisterController : DisposableBaseController
    {
        /// <summary>
        /// This column is added to the labor and "all" detail views only, and it is the default
        /// ascending sort of labor detail views when they have no sort of their own.
        /// </summary>
        private const string WageScaleFieldName = "WageScale";
        /// <summary>
        /// Unit cost columns are named this prefix plus a cost category index, so "_UnitCost@3"
        /// belongs to category 3. The suffix is read back with Int32.Parse, so a column with this
        /// prefix and a non-numeric suffix throws.
        /// </summary>
        private const string UnitCostColumnFieldNameStart = "_UnitCost@";

        /// <summary>
        /// These codes are passed to each typed RegisterController after the field name
        /// "ResourceType", and to SetCurrentResourceType when a tab is selected. The
        /// mControllerResourceTypes map stores them per controller.
        /// </summary>
        private const int LaborResourceType = 1;
        private const int EquipmentResourceType = 2;
        private const int MaterialResourceType = 3;
        private const int SupplyResourceType = 4;
        private const int UniqueResourceType = 5;
        private const int InstalledEquipmentResourceType = 6;
        private const int RentedEquipmentResourceType = 7;
        /// <summary>
        /// This code marks the "all" grid. PopulateDetailColumns reads it to give that grid a unit
        /// cost column for every cost category rather than only the categories a type contributes
        /// to.
        /// </summary>
        private const int AllResourceTypes = -1;

        /// <summary>
        /// The job passed to every controller, factory call and record dialog opened from this
        /// register.
        /// </summary>
        private Job mJob;
        private Job[] mJobArray;
        private ResourceRegisterDialog mParentForm;
        private ResourceRegisterControl mRegisterControl;
        /// <summary>
        /// Taken from the parent form. Each cost, quantity and rate column is registered here so it
        /// shows with that precision and format.
        /// </summary>
        private DecimalPrecisionController mDpController;

        private ResourceFactory mResourceFactory;
        private ResourceCostFactory mResourceCostFactory;

        /// <summary>
        /// One controller per tab. InitializeRegisterControllers disposes and replaces all eight,
        /// so references held elsewhere go stale after a rebuild.
        /// </summary>
        private RegisterController mLaborRegisterController;
        private RegisterController mEquipmentRegisterController;
        private RegisterController mRentedEquipmentRegisterController;
        private RegisterController mInstalledEquipmentRegisterController;
        private RegisterController mInstalledMaterialRegisterController;
        private RegisterController mSupplyRegisterController;
        private RegisterController mUniqueRegisterController;
        private RegisterController mAllRegisterController;

        /// <summary>
        /// mGridControllers maps each grid control to its controller, and mControllerResourceTypes
        /// maps each controller to its type code. Both are cleared and refilled together. A
        /// non-empty mControllerResourceTypes is the sign that the controllers exist.
        /// </summary>
        private Hashtable mGridControllers = new Hashtable();
        private Hashtable mControllerResourceTypes = new Hashtable();

        /// <summary>
        /// These labor-only columns are hidden on every grid except the labor and "all" grids.
        /// </summary>
        private static readonly string[] mLaborColumnNamesToHide = new string[] { "UnitCostScale2", "UnitCostScale3", "IsUsingWageScaleFactors", "WageScale2Factor", "WageScale3Factor", 
            "BillingRate2", "BillingRateMarkup2", "BillingRateMarkupPercent2", "BillingRate3", "BillingRateMarkup3", "BillingRateMarkupPercent3" };

        /// <summary>
        /// These equipment-only columns are hidden on every grid except the "all", equipment and
        /// rented equipment grids.
        /// </summary>
        private static readonly string[] mEquipmentColumnNamesToHide = new string[] { "FuelCostUID", "FuelConsumption", "FuelTypeUnitOfMeasureName",
            "UtilizedDays", "UtilizedWeeks", "UtilizedMonths", "UtilizedYears", "IsNonHourlyPeriodEnabled", "PeriodType", "AmountPerPeriod", "HoursPerPeriod"};

        /// <summary>
        /// The handlers are kept in fields so that the same delegate instances can be removed on
        /// rebuild and in HDDispose.
        /// </summary>
        private SavedViewManager.SavedViewLoadedHandler mViewLoadedHandler;
        private RegisterController.OpenBusinessObjectsRequestEventHandler mOpenBusinessObjectsRequestHandler;
        private DragDropHelper.ModifyDragActionEventHandler mModifyDragActionHandler;
        private DragEventHandler mDragEnterHandler;

        /// <summary>
        /// The handlers must be created before InitializeRegisterControllers, because it attaches
        /// them to each controller. The controllers must exist before the grid loop, because
        /// HandleViewLoaded looks them up.
        /// </summary>
        public ResourceRegisterController(Job job, ResourceRegisterDialog parentForm, ResourceRegisterControl registerControl, bool includeJobView)
        {
            mJob = job;
            mJobArray = new Job[] { mJob };
            mParentForm = parentForm;
            // The parent form has to be stored first, because the precision controller is read
            // from it.
            mDpController = mParentForm.DecimalPrecisionController;

            mRegisterControl = registerControl;

            mViewLoadedHandler = new SavedViewManager.SavedViewLoadedHandler(HandleViewLoaded);
            mOpenBusinessObjectsRequestHandler = new RegisterController.OpenBusinessObjectsRequestEventHandler(HandleOpenBusinessObjectsRequest);
            mModifyDragActionHandler = new DragDropHelper.ModifyDragActionEventHandler(Grid_ModifyDragAction);
            mDragEnterHandler = new DragEventHandler(Grid_DragEnter);

            mResourceFactory = ResourceFactory.GetFactory();
            mResourceCostFactory = ResourceCostFactory.GetFactory();

            // Fills both maps and builds the columns of every grid.
            InitializeRegisterControllers();

            // Each grid is also passed once to HandleViewLoaded directly, so the current layout
            // gets the same column fixes that a later saved-view load would apply.
            foreach (GridControlEx grid in mRegisterControl.ResourceGrids)
            {
                grid.DragEnter += mDragEnterHandler;
                grid.SavedViewManager.SavedViewLoaded += mViewLoadedHandler;
                HandleViewLoaded(grid);
            }

            // The labor detail view gets its own sort order.
            mRegisterControl.gridLabor.ViewRegistered += new ViewOperationEventHandler(gridLabor_ViewRegistered);

            mRegisterControl.mTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(HandleSelectedIndexChanged);
            // Called once by hand so the factory's current resource type and the parent form's
            // grid view match the tab shown at start. It returns early while the tab control has
            // no pages.
            HandleSelectedIndexChanged(mParentForm, null);
        }

        /// <summary>
        /// Runs after a saved layout is loaded into a grid, and once per grid from the constructor.
        /// It restores the detail columns, hides the columns that do not apply to the grid's type,
        /// and reconciles the unit cost columns with the current cost categories.
        /// </summary>
        private void HandleViewLoaded(GridControlEx grid)
        {
            // Rebuilding needs the type lookups in the two maps, so it is skipped until the
            // controllers exist.
            if (mControllerResourceTypes.Count > 0)
            {
                // The layout may have been loaded after the columns were built, so rebuild the
                // detail columns to add back the fields the layout is missing.
                PopulateDetailColumns(grid, true);
            }

            // The type column is not needed for the all page.
            if (grid != mRegisterControl.gridAll)
            {
                grid.PrimaryView.HideColumn("ResourceTypeString");
            }
            else
            {
                // Only the first detail view of the "all" grid is made writable. A loaded layout
                // may reset this, so it is set again after every load.
                if (grid.DetailViewCount > 0)
                {
                    grid.GetDetailView(0).ReadOnly = false;
                }
            }

            // Labor billing and wage-scale columns stay visible only on the labor and "all" grids.
            if (grid != mRegisterControl.gridAll && grid != mRegisterControl.gridLabor)
            {
                foreach (string columnFieldName in mLaborColumnNamesToHide)
                {
                    grid.PrimaryView.HideColumn(columnFieldName);
                }
            }

            // Fuel, utilization and period columns stay visible only on the "all", equipment and
            // rented equipment grids.
            if (grid != mRegisterControl.gridAll && 
                grid != mRegisterControl.gridEquipment && 
                grid != mRegisterControl.gridRentedEquipment)
            {
                foreach (string columnFieldName in mEquipmentColumnNamesToHide)
                {
                    grid.PrimaryView.HideColumn(columnFieldName);
                }
            }

            // Quote columns are hidden on the labor and equipment grids only.
            if (grid == mRegisterControl.gridLabor ||
                grid == mRegisterControl.gridEquipment)
            {
                grid.PrimaryView.HideColumn("QuoteGroupUID");
                grid.PrimaryView.HideColumn("QuotedCompanyName");
            }

            // Detail views are gathered in two ways: by index, and by scanning grid.Views for
            // detail views. A view found both ways is processed twice, and the second pass finds
            // nothing left to remove and no caption to change.
            ArrayList views = new ArrayList();

            for (int i = 0; i < grid.DetailViewCount;i++)
            {
                views.Add(grid.GetDetailView(i));
            }

            // Legacy (bad) data....
            foreach (GridView view in grid.Views)
            {
                if (view.IsDetailView)
                {
                    views.Add(view);
                }
            }

            // For example, "_UnitCost@" has 10 characters, so Substring(10) of "_UnitCost@12"
            // gives "12".
            int baseNameLength = UnitCostColumnFieldNameStart.Length;

            // Holds the columns to drop from the current view. They are removed only after the
            // loop over view.Columns, so that collection is not changed while it is being
            // enumerated.
            ArrayList mutilatedViews = new ArrayList();
            foreach (GridView view in views)
            {                
                foreach (GridColumn column in view.Columns)
                {
                    if (column.FieldName.StartsWith(UnitCostColumnFieldNameStart))
                    {
                        // A null category means the index no longer names a cost category, and its
                        // column is queued for removal.
                        CostCategory category = CostCategoryManager.GetCostCategory(Int32.Parse(column.FieldName.Substring(baseNameLength)));
                        if (category == null)
                        {
                            // The cost category has been deleted, so its column goes.
                            mutilatedViews.Add(column);
                        }

                        else if (column.Caption != category.Caption)
                        {
                            // A renamed category updates the stored caption, and the column is
                            // refit to the new text.
                            column.Caption = category.Caption;
                            column.BestFit();
                        }
                    }
                    else    // Failsafe in case the saved layout no longer matches the fields.
                    {
                        // Every column without the unit cost prefix is refit as well.
                        column.BestFit();
                    }
                }
                

                // The queued columns are removed here, once enumeration of the view's columns has
                // finished.
                foreach (GridColumn column in mutilatedViews)
                {
                    view.Columns.Remove(column);
                }
                
                // Reset for next grid.
                mutilatedViews.Clear();
            }
        }

        /// <summary>
        /// Handles tab changes. If the user is leaving a different controller's grid, the pending
        /// row edit is committed first, and the tab switches back if that fails. Otherwise the
        /// factory's current resource type is updated, the parent form is given the new primary
        /// view, and the controller is remembered for the next change.
        /// </summary>
        internal void HandleSelectedIndexChanged(object sender, EventArgs args)
        {
            // Return since there aren't any tab pages. (typically this
            // code is called in the constructor before any tabs are added to this tab control)
            if (mRegisterControl.mTabControl.TabPages.Count == 0)
            {
                return;
            }

            // The grid should never be null except when the methods for adding and updating
            // grid are being called.

            GridControlEx grid = mRegisterControl.ActiveGrid;

            if (grid == null)
            {
                return;
            }

            // On the first call there is no previous controller, so no validation runs.
            // Reselecting the same controller's grid also skips it.
            if (mPreviouslyActiveController != null && mPreviouslyActiveController != mGridControllers[grid])
            {
                bool canProceed = true;
                try
                {
                    // Force the row to stop editing and thusly the current cell to run its validating events.
                    // This will inforce editing validation on cells, and roll back the current operation if validation doesn't pass.
                    canProceed = ((GridView)mPreviouslyActiveController.GridControl.FocusedView).UpdateCurrentRow();
                }
                catch (HideException)
                {
                    // Do nothing.  The user pressed the escape key but the row was in edit mode.
                    canProceed = false;
                }

                if (!canProceed)
                {
                    // The tab page has already been changed, so switch back to the grid the user was on.
                    mRegisterControl.ActiveGrid = mPreviouslyActiveController.GridControl;
                    return;
                }
            }

            // In selection mode, the current resource type is set only when the parent form can
            // show its menu.
            if (!IsSelectionMode || mParentForm.CanShowMenu)
            {
                if (mControllerResourceTypes.ContainsKey(mGridControllers[grid]))
                {
                    // The "all" grid is also in the map, so its code of -1 is passed the same way
                    // as a real type.
                    BusinessObjectFactory.RequestWork(null, typeof(ResourceFactory), "SetCurrentResourceType", true, true, mJob, GetResourceTypeFromGrid(grid));
                }
            }
            mParentForm.SetGridView(grid.PrimaryView);

            // Remembered so the next tab change can validate this grid's pending edit.
            mPreviouslyActiveController = (RegisterController)mGridControllers[grid];
        }

        /// <summary>
        /// This prevents the business object from being able to be written when certain conditions are present.
        /// </summary>
        /// <param name="businessObject"></param>
        /// <param name="info"></param>
        /// <param name="readOnly"></param>
        private void HandleIsBusinessObjectReadOnly(BusinessObject businessObject, ColumnInfo info, ref bool readOnly)
        {
            // Attached to the "all" controller only. It can turn readOnly on but never off, and
            // the "BillingRate" prefix also matches BillingRateMarkup, BillingRateMarkupPercent
            // and the numbered rate columns.
            if (businessObject is Resource)
            {
                if (readOnly == false)
                {
                    // The billing rate should only be modified in the resource cost register,
                    // not in the job resources register.
                    if (info.mColumnName.StartsWith("BillingRate"))
                    {
                        readOnly = true;
                    }
                }
            }
        }

        private bool IsSelectionMode
        {
            get
            {
                return mParentForm.IsSelectionModeActive;
            }
        }

        /// <summary>
        /// Builds or rebuilds all eight controllers and both maps. Progress is shown in ten steps,
        /// matching the ten Step calls (Labor through Finished) after Init(10). On a second call,
        /// the old controllers are detached and disposed first.
        /// </summary>
        private void InitializeRegisterControllers()
        {
            try
            {
                ProgressBarDialog.Instance.Init(10, UIContent.ResourceRegisterProgressInit);

                // This will unregister the registration made for the layout.
                // Since this may be called after the register has been created,
                // it is necesary to do this here.

                foreach (GridControlEx grid in mRegisterControl.Grids)
                {
                    // Redrawing of every grid is suspended until the matching EndUpdate loop at
                    // the end of the try block.
                    grid.BeginUpdate();
                }

                if (mControllerResourceTypes.Count > 0)
                {

                    // Both handlers are removed before HDDispose, so a disposed controller no
                    // longer calls into this class. Only then are the maps cleared.
                    foreach (RegisterController controller in mControllerResourceTypes.Keys)
                    {
                        controller.OpenBusinessObjectsRequest -= mOpenBusinessObjectsRequestHandler;
                        controller.DragHelper.ModifyDragAction -= mModifyDragActionHandler;
                        controller.HDDispose();
                    }
                    mControllerResourceTypes.Clear();
                    mGridControllers.Clear();
                }

                // Every controller gets both the resource and the resource cost factory.
                BusinessObjectFactory[] factories = new BusinessObjectFactory[] { mResourceFactory, mResourceCostFactory };

                ProgressBarDialog.Instance.Step(UIContent.ResourceRegisterProgressStepLabor);
                // Each typed controller is given "ResourceType" and its code. The "all" controller
                // below gets neither and has its new-item row turned off.
                mLaborRegisterController = new RegisterController(mJob, mRegisterControl, factories, mRegisterControl.gridLabor, null, false, "ResourceType", LaborResourceType);
                ProgressBarDialog.Instance.Step(UIContent.ResourceRegisterProgressStepEquipment);
                mEquipmentRegisterController = new RegisterController(mJob, mRegisterControl, factories, mRegisterControl.gridEquipment, null, false, "ResourceType", EquipmentResourceType);
                ProgressBarDialog.Instance.Step(UIContent.ResourceRegisterProgressStepRented);
                mRentedEquipmentRegisterController = new RegisterController(mJob, mRegisterControl, factories, mRegisterControl.gridRentedEquipment, null, false, "ResourceType", RentedEquipmentResourceType);
                ProgressBarDialog.Instance.Step(UIContent.ResourceRegisterProgressStepInstalledEquipment);
                mInstalledEquipmentRegisterController = new RegisterController(mJob, mRegisterControl, factories, mRegisterControl.gridInstalledEquipment, null, false, "ResourceType", InstalledEquipmentResourceType);
                ProgressBarDialog.Instance.Step(UIContent.ResourceRegisterProgressStepMaterial);
                mInstalledMaterialRegisterController = new RegisterController(mJob, mRegisterControl, factories, mRegisterControl.gridInstalledMaterial, null, false, "ResourceType", MaterialResourceType);
                ProgressBarDialog.Instance.Step(UIContent.ResourceRegisterProgressStepSupply);
                mSupplyRegisterController = new RegisterController(mJob, mRegisterControl, factories, mRegisterControl.gridSupply, null, false, "ResourceType", SupplyResourceType);
                ProgressBarDialog.Instance.Step(UIContent.ResourceRegisterProgressStepUnique);
                mUniqueRegisterController = new RegisterController(mJob, mRegisterControl, factories, mRegisterControl.gridUnique, null, false, "ResourceType", UniqueResourceType);
                ProgressBarDialog.Instance.Step(UIContent.ResourceRegisterProgressStepAll);
                mAllRegisterController = new RegisterController(mJob, mRegisterControl, factories, mRegisterControl.gridAll, null, false);
                mAllRegisterController.AllowNewItemRow = false;

                // Billing-rate editing is blocked only in the "all" grid.
                mAllRegisterController.AddBusinessObjectReadOnlyHandler(new RegisterController.BusinessObjectReadOnlyEventHandler(HandleIsBusinessObjectReadOnly));                
                ProgressBarDialog.Instance.Step(UIContent.ResourceRegisterProgressStepFormatting);

                // Each controller is mapped to its type code, with AllResourceTypes for the "all"
                // grid.
                mControllerResourceTypes[mLaborRegisterController] = LaborResourceType;
                mControllerResourceTypes[mEquipmentRegisterController] = EquipmentResourceType;
                mControllerResourceTypes[mRentedEquipmentRegisterController] = RentedEquipmentResourceType;
                mControllerResourceTypes[mInstalledEquipmentRegisterController] = InstalledEquipmentResourceType;
                mControllerResourceTypes[mInstalledMaterialRegisterController] = MaterialResourceType;
                mControllerResourceTypes[mSupplyRegisterController] = SupplyResourceType;
                mControllerResourceTypes[mUniqueRegisterController] = UniqueResourceType;
                mControllerResourceTypes[mAllRegisterController] = AllResourceTypes;

                // Each grid is mapped to its controller. Both maps must be complete before the
                // loop below, which calls GetResourceTypeFromGrid through PopulateDetailColumns.
                mGridControllers[mRegisterControl.gridLabor] = mLaborRegisterController;
                mGridControllers[mRegisterControl.gridEquipment] = mEquipmentRegisterController;
                mGridControllers[mRegisterControl.gridRentedEquipment] = mRentedEquipmentRegisterController;
                mGridControllers[mRegisterControl.gridInstalledEquipment] = mInstalledEquipmentRegisterController;
                mGridControllers[mRegisterControl.gridInstalledMaterial] = mInstalledMaterialRegisterController;
                mGridControllers[mRegisterControl.gridSupply] = mSupplyRegisterController;
                mGridControllers[mRegisterControl.gridUnique] = mUniqueRegisterController;
                mGridControllers[mRegisterControl.gridAll] = mAllRegisterController;

                // For each resource grid: primary-view precision is registered, the detail columns
                // are built, handlers and the copy action are attached, and drag-action changes
                // are hooked up outside selection mode.
                foreach (GridControlEx grid in mRegisterControl.ResourceGrids)
                {
                    mDpController.AddGridColumn(grid.PrimaryView.Columns["UnitCost"], DecimalPrecision.Cost, FieldFormat.Currency);                    
                    mDpController.AddGridColumn(grid.PrimaryView.Columns["UtilizationCount"], DecimalPrecision.Quantity, FieldFormat.Amount);
                    
                    // When the controller has already loaded a saved layout, rebuild is true. The
                    // layout's columns are then reconciled instead of the wage scale column being
                    // added again.
                    PopulateDetailColumns(grid, ((RegisterController)mGridControllers[grid]).IsSavedViewLoaded);
                    ((RegisterController)mGridControllers[grid]).OpenBusinessObjectsRequest += mOpenBusinessObjectsRequestHandler;
                    ((RegisterController)mGridControllers[grid]).AddAction("CopyToResourceFile", "Copy to Resource File...", mResourceFactory.ActionConsumer, "HandleCopyToResourceFile");

                    if (!IsSelectionMode)
                    {
                        ((RegisterController)mGridControllers[grid]).DragHelper.ModifyDragAction += mModifyDragActionHandler;
                    }
                }

                if (mRegisterControl.gridAll.DetailViewCount > 0)
                {
                    mRegisterControl.gridAll.GetDetailView(0).ReadOnly = false;
                }

                // The Excel import action is added to the labor controller only.
                mLaborRegisterController.AddAction(SecurityServices.ActionRepository.Instance.GetAction(mParentForm.GetType(), "ImportLaborExcel"),
                    "Import Labour Rates from Excel...", (sender, e) => ImportLaborExcel.Import(mJob));

                // Outside selection mode, a drop on the "all" grid switches to the All tab.
                if (!IsSelectionMode)
                {
                    mAllRegisterController.DragHelper.AfterDragDrop += new EventHandler(HandleGridAllAfterDragDrop);
                }

                ProgressBarDialog.Instance.Step(UIContent.ResourceRegisterProgressStepFinished);

                foreach (GridControlEx grid in mRegisterControl.Grids)
                {
                    grid.EndUpdate();
                }
            }
            finally
            {
                // WorkCompleted runs in the finally block, so the progress dialog is ended even
                // when building throws.
                ProgressBarDialog.Instance.WorkCompleted();
            }
        }

        /// <summary>
        /// Two lookups: grid to controller, then controller to its boxed int code. A grid missing
        /// from the map makes the second Hashtable lookup throw.
        /// </summary>
        private int GetResourceTypeFromGrid(GridControlEx grid)
        {
            return (int)mControllerResourceTypes[mGridControllers[grid]];
        }

        /// <summary>
        /// Fills the first detail view of a grid with a unit cost column for each cost category the
        /// grid's type contributes to, plus the charge and billing rate columns. When rebuild is
        /// true, new columns are placed next to their neighbours and columns for categories no
        /// longer contributed to are removed. Grids without detail views are left alone.
        /// </summary>
        private void PopulateDetailColumns(GridControlEx grid, bool rebuild)
        {
            if (grid.DetailViewCount > 0)
            {
                GridViewEx gridView = grid.GetDetailView(0);
                int resourceType = GetResourceTypeFromGrid(grid);

                // The wage scale column is added only on a first build. On a rebuild it is
                // expected to come from the layout.
                if (!rebuild)
                {
                    // Wage scale only applies to labor.
                    if (grid == mRegisterControl.gridLabor || grid == mRegisterControl.gridAll)
                    {
                        grid.AddColumn(gridView, WageScaleFieldName, ColumnCaptionManager.GetColumnCaption(mResourceCostFactory.TableName, WageScaleFieldName), grid.TextEditor, true);
                    }
                }

                ArrayList categoriesContributedTo = null;                
                string columnFieldName = UnitCostColumnFieldNameStart;                
                
                // The "all" grid gets every category by index, from 0 to NumberOfCostCategories -
                // 1.
                if (resourceType == AllResourceTypes)
                {
                    categoriesContributedTo = new ArrayList();
                    for (int i = 0; i < CostCategoryManager.NumberOfCostCategories; i++)
                    {
                        categoriesContributedTo.Add(CostCategoryManager.GetCostCategory(i));
                    }
                }
                else
                {
                    categoriesContributedTo = mResourceFactory.GetCostCategoriesContributedTo(resourceType);
                }

                GridColumn column = null;

                for (int i = 0; i < categoriesContributedTo.Count; i++)
                {
                    CostCategory category = (CostCategory)categoriesContributedTo[i];

                    // For example, category.Index 4 gives the field name "_UnitCost@4".
                    string fieldName = columnFieldName + category.Index.ToString();

                    column = gridView.Columns.ColumnByFieldName(fieldName);

                    // A column the layout already has is kept as it is. A new column is read-only
                    // only when its category has no parent.
                    if (column == null)
                    {
                        // Only top level cost categories are read only.
                        column = grid.AddColumn(gridView, fieldName, mResourceCostFactory.GetCaption(mJob, columnFieldName, category.Index), 
                            grid.TextEditor, category.Parent == null); 

                        // For example, if the categories come back as [5, 2, 7] and the column for
                        // 2 is new, it goes at the visible index of 5's column + 1. A new first
                        // column goes one before the second category's column. With no neighbour
                        // column, the position is left as AddColumn set it.
                        if (rebuild)
                        {
                        
                            // The categories aren't returned sorted based on their order which was reflected on the layout.
                            // This algorithm will try to preserve the order they existed previously.                        
                            if (i == 0)
                            {
                                // The first column is placed before the column that follows it.
                                if (categoriesContributedTo.Count > 1)
                                {
                                    CostCategory otherCategory = (CostCategory)categoriesContributedTo[i + 1];
                                    GridColumn otherColumn = gridView.Columns.ColumnByFieldName(columnFieldName + otherCategory.Index.ToString());
                                    if (otherColumn != null)
                                    {
                                        column.VisibleIndex = otherColumn.VisibleIndex - 1;
                                    }
                                }
                            }
                            else
                            {
                                CostCategory otherCategory = (CostCategory)categoriesContributedTo[i - 1];
                                GridColumn otherColumn = gridView.Columns.ColumnByFieldName(columnFieldName + otherCategory.Index.ToString());
                                if (otherColumn != null)
                                {
                                    column.VisibleIndex = otherColumn.VisibleIndex + 1;
                                }
                            }
                        }
                    }

                    // Precision is registered for existing columns as well as new ones, because
                    // the controller may not know about columns restored from a layout.
                    mDpController.AddGridColumn(column, DecimalPrecision.Cost, FieldFormat.Currency);
                }

                // Existing columns get the factory caption too, so a caption stored in a layout is
                // replaced.
                foreach (string fieldName in new string[] { "ChargeRate", "BillingRate", 
                    "BillingRateMarkup", "BillingRateMarkupPercent" })
                {
                    ColumnInfo info = mResourceCostFactory.GetColumnInfo(fieldName);

                    column = gridView.Columns.ColumnByFieldName(fieldName);
                    if (column == null)
                    {
                        // Unlike the rates, these are single entities (not an array of entities) with static caption text.
                        column = grid.AddColumn(gridView, fieldName, info.mCaption, grid.TextEditor, info.IsReadOnly(mJob)); 
                    }
                    column.Caption = info.mCaption;
                    mDpController.AddGridColumn(column, info.DecimalPrecision, info.FieldFormat);
                }

                // Only on rebuild: a column with the unit cost prefix whose parsed index is not
                // found among the contributed categories is disposed.
                if (rebuild)
                {
                    // Remove the unit cost columns whose cost categories this resource type no longer contributes to.

                    int baseNameLength = columnFieldName.Length;
                    // The list is sorted so BinarySearch can be used. A negative result means the
                    // parsed index was not found.
                    categoriesContributedTo.Sort();

                    for (int i = 0; i < gridView.Columns.Count; i++)
                    {
                        column = gridView.Columns[i];
                        if (column.FieldName.StartsWith(columnFieldName) && 
                            categoriesContributedTo.BinarySearch(Int32.Parse(column.FieldName.Substring(baseNameLength))) < 0)
                        {
                            // The i-- relies on disposal removing the column from Columns, so the
                            // next column moves into position i and is still checked.
                            column.Dispose();
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the controller mapped to the grid of the selected tab.
        /// </summary>
        public RegisterController GetCurrentRegisterController()
        {
            return (RegisterController)mGridControllers[mRegisterControl.ActiveGrid];
        }

        private void HandleGridAllAfterDragDrop(object sender, EventArgs e)
        {
            // Moves the user to the All tab after a drop on the "all" grid.
            mRegisterControl.mTabControl.SelectedTabPage = mRegisterControl.mTabPageAll;
        }

        /// <summary>
        /// The controller whose grid was active at the last successful tab change. It is null until
        /// the first change.
        /// </summary>
        private RegisterController mPreviouslyActiveController;

        /// <summary>
        /// Opens the record dialog for the rows a controller asks to open. In the "all" grid, mixed
        /// object types are rejected. Resource cost rows are replaced by their parent resources.
        /// For a single labor resource, the dialog parameter becomes the scale of the selected
        /// detail row. Errors are logged and rethrown.
        /// </summary>
        private void HandleOpenBusinessObjectsRequest(object sender, ArrayList businessObjects, bool isNew)
        {

            try
            {   
                bool canProceed = !IsSelectionMode || mParentForm.CanShowMenu;
                if (canProceed && mRegisterControl.ActiveGrid == mRegisterControl.gridAll)
                {
                    // The list is assumed to be non-empty. Any element whose type differs from the
                    // first element's type stops the request with an error.
                    Type firstType = businessObjects[0].GetType();
                    for (int i = 1; i < businessObjects.Count;i++)
                    {
                        if (!businessObjects[i].GetType().Equals(firstType))
                        {
                            canProceed = false;
                            ErrorHandler.Instance.ShowError(UIContent.ResourceRegisterErrorEditMultipleResourceTypes, "");
                            break;
                        }
                    }
                }

                if(canProceed)
                {
                    RegisterController controller = (RegisterController)sender;
                    // The parameter starts at 0 for labor and 1 otherwise. It is replaced below by
                    // a detail row's Scale when one labor resource is edited.
                    int parameter = (controller == mLaborRegisterController) ? 0 : 1;

                    if (businessObjects[0] is ResourceCost)
                    {
                        GridControlEx grid = controller.GridControl;
                        if (grid.FocusedView.IsDetailView)
                        {
                            // Selects the parent row of the focused detail row so the right resource is used.
                            grid.PrimaryView.ClearSelection();
                            // SourceRowHandle is the master row the focused detail view belongs
                            // to. Selecting it makes GetSelectedBusinessObjects return that
                            // resource rather than the cost row.
                            grid.PrimaryView.SelectRow(grid.FocusedView.SourceRowHandle);
                        }

                        // The request's list is replaced with the selected resources. A null
                        // result skips the dialog.
                        businessObjects = controller.GetSelectedBusinessObjects(false, false);

                        if (businessObjects != null)
                        {
                            // When editing a single labor row, the selected detail row supplies the scale.
                            if (controller == mLaborRegisterController && businessObjects.Count == 1)
                            {
                                GridView view = mRegisterControl.gridLabor.PrimaryView;
                                int[] rows = view.GetSelectedRows();
                                // The scale is read only when the first selected labor row is
                                // expanded, and it comes from the first selected row of its first
                                // detail view.
                                if (rows != null && view.GetMasterRowExpanded(rows[0]))
                                {
                                    GridView detailView = (GridView)view.GetDetailView(rows[0], 0);
                                    rows = detailView.GetSelectedRows();
                                    if (rows != null)
                                    {
                                        parameter = ((ResourceCost)detailView.GetRow(rows[0])).Scale;
                                    }
                                }
                            }
                        }
                    }

                    if (businessObjects != null && businessObjects.Count > 0)
                    {
                        Cursor current = Cursor.Current;
                        try
                        {
                            // A wait cursor is shown only for multiple objects. The previous
                            // cursor is restored in finally even if the dialog throws.
                            if (businessObjects.Count > 1)
                            {
                                Cursor.Current = Cursors.WaitCursor;
                            }
                            Type businessObjectType = ((BusinessObject)businessObjects[0]).GetRecordDialogType();

                            INavigator navigator = null;
                            // The "all" grid gets no navigator. Typed grids get one built from the
                            // controller and the dialog type.
                            if (controller != mAllRegisterController)
                            {
                                navigator = new GridNavigator(controller, businessObjectType);
                            }

                            DialogManager.Instance.ShowRecordDialog(mJob, businessObjectType, businessObjects, navigator, isNew, IsSelectionMode, false, parameter);
                        }
                        finally
                        {
                            Cursor.Current = current;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Logged here and rethrown unchanged.
                LogManager.Log(exc);
                throw;
            }
        }

        /// <summary>
        /// Runs when the labor grid registers a view. It sorts a labor detail view ascending by
        /// wage scale only if the view has no sorted columns, so a sort from a saved layout is
        /// kept.
        /// </summary>
        private void gridLabor_ViewRegistered(object sender, ViewOperationEventArgs e)
        {
            // Sort the labor detail view by wage scale when it has no sort of its own.

            if (e.View.IsDetailView && ((GridView)e.View).SortedColumns.Count == 0)
            {
                ((GridView)e.View).BeginSort();
                ((GridView)e.View).Columns[WageScaleFieldName].SortIndex = 0;
                ((GridView)e.View).Columns[WageScaleFieldName].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                ((GridView)e.View).EndSort();
                ((GridView)e.View).Columns[WageScaleFieldName].BestFit();
            }
        }

        /// <summary>
        /// On drag enter, switches to the tab that matches the dragged objects. Mixed types go to
        /// the All tab. The types are checked in the order below and the first match wins. A type
        /// that matches none leaves the tab unchanged. Any exception sets the drop effect to None
        /// and is logged.
        /// </summary>
        private void Grid_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent("BidBuildDragAndDropData"))
                {           
                    // The tab changes only when the resource factory allows some insert action for
                    // the first dragged object.
                    if ((int)mResourceFactory.GetAllowedInsertAction(mJob, DragDropHelper.GetFirstObjectFromArgs(e), null) > (int)BusinessObjectFactory.InsertActionFlags.NotAllowed)
                    {
                        BusinessObject obj = (BusinessObject)DragDropHelper.GetFirstObjectFromArgs(e);
                        foreach (BusinessObject bo in DragDropHelper.GetArrayListFromArgs(e))
                        {
                            if (obj != null && bo != null && obj.GetType() != bo.GetType())
                            {
                                mRegisterControl.mTabControl.SelectedTabPage = mRegisterControl.mTabPageAll;
                                return;
                            }
                        }

                        if ((obj is LaborResource))
                        {
                            mRegisterControl.mTabControl.SelectedTabPage = mRegisterControl.mTabPageLabor;
                        }
                        else if (obj is EquipmentResource)
                        {
                            mRegisterControl.mTabControl.SelectedTabPage = mRegisterControl.mTabPageEquipment;
                        }
                        else if (obj is RentedEquipmentResource)
                        {
                            mRegisterControl.mTabControl.SelectedTabPage = mRegisterControl.mTabPageRentedEquipment;
                        }
                        else if (obj is InstalledMaterialResource)
                        {
                            mRegisterControl.mTabControl.SelectedTabPage = mRegisterControl.mTabPageInstalledMaterial;
                        }
                        else if (obj is SupplyResource)
                        {
                            mRegisterControl.mTabControl.SelectedTabPage = mRegisterControl.mTabPageSupply;
                        }
                        else if (obj is InstalledEquipmentResource)
                        {
                            mRegisterControl.mTabControl.SelectedTabPage = mRegisterControl.mTabPageInstalledEquipment;
                        }
                        else if (obj is UniqueResource)
                        {
                            mRegisterControl.mTabControl.SelectedTabPage = mRegisterControl.mTabPageUnique;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                e.Effect = DragDropEffects.None;
                LogManager.Log(Level.Error, exp);
            }
        }

        /// <summary>
        /// A plain copy, with neither Ctrl nor Shift held, of an object already attached to this
        /// job is turned into no drop. Copies with a modifier key, and objects from other jobs,
        /// keep their effect.
        /// </summary>
        private void Grid_ModifyDragAction(object sender, DragEventArgs e, BusinessObjectFactory factory, BusinessObject source, BusinessObject destination)
        {
            if (e.Effect.Equals(DragDropEffects.Copy) && !DragDropHelper.IsControlHeld(e.KeyState) && !DragDropHelper.IsShiftHeld(e.KeyState))
            {
                if (source.JobAttachedTo.Equals(mJob))
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Removes the handlers attached by the constructor and InitializeRegisterControllers. The
        /// IsSelectionMode checks mirror the ones used when attaching, so they match only if the
        /// mode is the same as it was then.
        /// </summary>
        public override void HDDispose()
        {
            foreach (GridControlEx grid in mRegisterControl.ResourceGrids)
            {
                grid.DragEnter -= mDragEnterHandler;
                grid.SavedViewManager.SavedViewLoaded -= mViewLoadedHandler;

                ((RegisterController)mGridControllers[grid]).OpenBusinessObjectsRequest -= mOpenBusinessObjectsRequestHandler;
                if (!IsSelectionMode)
                {
                    ((RegisterController)mGridControllers[grid]).DragHelper.ModifyDragAction -= mModifyDragActionHandler;
                }
            }

            // Removing with a new delegate works because delegates compare equal when their target
            // and method match.
            mRegisterControl.gridLabor.ViewRegistered -= new ViewOperationEventHandler(gridLabor_ViewRegistered);

            if (!IsSelectionMode)
            {
                mAllRegisterController.DragHelper.AfterDragDrop -= new EventHandler(HandleGridAllAfterDragDrop);
            }

            mRegisterControl.mTabControl.SelectedPageChanged -= new DevExpress.XtraTab.TabPageChangedEventHandler(HandleSelectedIndexChanged);

            base.HDDispose();
        }
    }
}
