/*
 * Drives the resource record dialog: it binds form controls to resource properties and builds an
 * editable cost tree of unit costs and per-category determinants for one or more resources at a
 * chosen wage scale. Init reads which categories and determinants the first resource contributes
 * to, builds the DataTable behind treeCosts and subscribes to factory and configuration events.
 * LoadCostDataTableWork fills that table from PrepareCostsAndDeterminants, which merges values
 * across resources and scales and turns disagreements into NaN. Cell edits are mapped back to cost
 * or determinant indexes and applied by static batch methods queued through RequestWork.
 */
#region DisableWarnings
#pragma warning disable 1591
#endregion

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Data;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;

using TalvoNix.JobServices;
using TalvoNix.DataAccess;
using TalvoNix.UserInterface;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;
using BillingRateDriver = TalvoNix.ResourceServices.BillingInfoDrivers;

namespace TalvoNix.ResourceServices
{
  /// <summary>
  /// Every resource-wide choice (which controls show, which categories and determinants exist,
  /// which optional columns are built) is taken from ResourceZero, the first entry of mResources,
  /// while the values shown are merged across all edited resources.
  /// </summary>
  public class ResourceRecordDialogController : RecordDialogController
  {
    /// <summary>
    /// The dialog form passed to the constructor, cast once there; the constructor throws
    /// InvalidCastException if the parent control is not a ResourceRecordForm.
    /// </summary>
    private ResourceRecordForm mParentForm = null;

    #region Collections
    /// <summary>
    /// Resources being edited; ResourceZero reads index 0. The factory event handlers iterate a
    /// clone of this list so a change to it during their loop does not break enumeration.
    /// </summary>
    public ArrayList mResources;
    /// <summary>
    /// Cost categories ResourceZero contributes to; each becomes one row of mCostData, keyed by its
    /// UID.
    /// </summary>
    public ArrayList mCostCategories;
    /// <summary>
    /// UIDs of categories that are the parent of another listed category and are listed themselves;
    /// only these become parent nodes, and any other parented category is attached to the row whose
    /// UID is CostDataRootUid.
    /// </summary>
    public ArrayList mParentCostUids;

    /// <summary>
    /// Amount determinants; each Index addresses the array returned by GetAmountDeterminants. The
    /// bool and Guid lists below work the same way with their own arrays.
    /// </summary>
    private ArrayList mDoubleDeterminants;
    private ArrayList mBoolDeterminants;
    private ArrayList mGuidDeterminants;

    /// <summary>
    /// Scale numbers an edit is written to, rebuilt by RefreshScalesArray; SetResourceCosts and
    /// SetResourceDeterminants loop over exactly these.
    /// </summary>
    private ArrayList mScales;

    /// <summary>
    /// Maps a category UID to a CostUidToDeterminantIndexes; an entry exists only for categories
    /// that own at least one listed determinant, so a lookup can return null.
    /// </summary>
    private Hashtable mCostDeterminantMap;
    /// <summary>
    /// Maps category and determinant UIDs to their Index in the matching value array; both kinds
    /// share this one table, so their UIDs must not collide.
    /// </summary>
    private Hashtable mUidToIndexMap;
    #endregion

    /// <summary>
    /// Backing table for treeCosts: five fixed columns, then optional determinant columns in a
    /// fixed order that LoadCostDataTableWork relies on when it computes column ordinals.
    /// </summary>
    private DataTable mCostData;

    /// <summary>
    /// Resource type of ResourceZero, set in HandleBusinessObjectsSet and passed to
    /// CreateNewBusinessObjectWork so new records match the type being edited.
    /// </summary>
    private int mResourceType;
    /// <summary>
    /// Number of fixed columns (5), which is also the ordinal of the first optional determinant
    /// column.
    /// </summary>
    private int mStaticColumnMaxIndex;
    /// <summary>
    /// Scale the dialog opens on: 0 selects the All Scales tab, 1..n selects that scale's tab.
    /// </summary>
    private int mOpenToScale;
    /// <summary>
    /// Lowest NumberOfScales among the edited resources, as set by SetupScaleTabs; read by
    /// SelectedScale, the billing tab and the billing indicators.
    /// </summary>
    private int mScalesShown;

    /// <summary>
    /// True while the All Scales tab is selected; values are then merged over scales
    /// 1..SelectedScale and edits go to all of them.
    /// </summary>
    private bool mIsShowingAllScales = false;
    /// <summary>
    /// Set once the form is about to close, so removals during teardown skip reloading the table.
    /// </summary>
    private bool mIgnoreIndividualObjectRemoved = false;
    /// <summary>
    /// Re-entrancy guard: while set, LoadCostDataTableWork returns at once and HandleValueChanged
    /// does nothing, so loads triggered during a load or during a base value change are dropped.
    /// </summary>
    private bool mIsCostTableUpdating = false;
    /// <summary>
    /// This flag and the four after it are set when any listed category owns a determinant of that
    /// kind; they decide which optional columns CreateCostDataTable adds and the ordinal offsets
    /// used while loading.
    /// </summary>
    private bool mHasPercentDeterminant = false;
    private bool mHasIsPercentDeterminant = false;
    private bool mHasIsTaxedDeterminant = false;
    private bool mHasIsInsuredDeterminant = false;
    private bool mHasIsStandardDeterminant = false;
    private bool mHasIsByConsumptionDeterminant = false;

    /// <summary>
    /// Image combo editor for the Is Percent column, created in Init only when that column exists.
    /// </summary>
    private RepositoryItemImageComboBox repositoryItemIndicator;

    /// <summary>
    /// UID of the tree's root category row; categories whose parent is not listed are placed under
    /// it, and input info is given only for rows with a larger UID.
    /// </summary>
    private const int CostDataRootUid = 0;
    /// <summary>
    /// Parent value meaning no parent; it is also the tree's RootValue, so such rows are top-level
    /// nodes. OtherUID holds it when a category has no Other.
    /// </summary>
    private const int CostDataNullUid = -1;
    /// <summary>
    /// Bools are stored as 1.0 and 0.0 in the table so that NaN can mark a value that differs
    /// across resources or scales.
    /// </summary>
    private const double TrueDouble = 1.0;
    private const double FalseDouble = 0.0;
    /// <summary>
    /// Percent column width relative to Amount; for example an Amount column of 100 px gives a
    /// Percent column of 90 px.
    /// </summary>
    private const float PercentVsAmountColumnWidthRatio = 0.9f;
    private const int TreeToGroupBoxAlignmentPixels = 5;

    /// <summary>
    /// Field names of the key, parent and Other columns; the first two are also handed to the tree
    /// as KeyFieldName and ParentFieldName.
    /// </summary>
    private const string CostDataKeyFieldName = "UID";
    private const string CostDataParentFieldName = "ParentUID";
    private const string CostDataOtherFieldName = "OtherUID";

    private const int ParentGridStep = 4;

    /// <summary>
    /// True when the only Percent determinant belongs to the category that also owns Is Standard;
    /// then neither the Is Percent nor the Percent column is created, while the tax group box is
    /// shown because Is Standard exists.
    /// </summary>
    private bool mHidePercentTreeColumn = false;

    /// <summary>
    /// UID of the category owning the Is Standard determinant, or -1 if there is none.
    /// </summary>
    private int mIsStandardCostUid = -1;
    private int mIsByConsumptionCostUid = -1;

    /// <summary>
    /// Taken from the form; registers number formats for the Amount, Percent and minority percent
    /// controls.
    /// </summary>
    private DecimalPrecisionController mDpController = null;

    private ResourceCostFactory mResourceCostFactory = null;
    /// <summary>
    /// Handler delegates are kept in fields so HDDispose can unregister the same instances that
    /// were registered.
    /// </summary>
    private BusinessObjectFactory.BusinessObjectsUpdatedEventHandler mResourceCostsUpdatedHandler = null;
    private BusinessObjectFactory.BusinessObjectsUpdatedEventHandler mResourcesUpdatedHandler = null;
    private BusinessObjectFactory.BusinessObjectsUpdatedEventHandler mCurrenciesUpdatedHandler = null;
    private BusinessObjectFactory.BusinessObjectsChangedEventHandler mFuelTypeChangedHandler = null;
    private EventHandler<CurrentDisplayCurrencyChangedEventArgs> mCurrentDisplayCurrencyChangedHandler = null;
    private EventHandler<UnitOfMeasureViewModeUpdatedEventArgs> mUnitOfMasureViewModeUpdatedHandler = null;

    /// <summary>
    /// Only wires tree and form events and selects the Costs tab; data structures and bindings are
    /// built later in Init.
    /// </summary>
    public ResourceRecordDialogController(Job job, Control parentControl, BusinessObjectFactory factory, Type businessObjectType, int openToScale)
        : base(job, parentControl, factory, businessObjectType)
    {
      mParentForm = (ResourceRecordForm)parentControl;
      mDpController = mParentForm.DecimalPrecisionController;
      mOpenToScale = openToScale;

      //setup delegates
      mParentForm.treeCosts.GetNodeDisplayValue += HandleTreeListGetNodeDisplayValue;
      mParentForm.treeCosts.CustomNodeCellEdit += HandleTreeListGetCustomNodeCellEdit;
      mParentForm.treeCosts.NodeCellStyle += HandleTreeListGetCustomNodeCellStyle;
      mParentForm.treeCosts.FocusedNodeChanged += HandleTreeListFocusedNodeChanged;
      mParentForm.treeCosts.CellValueChanged += HandleCellValueChanged;
      mParentForm.treeCosts.Leave += HandleTreeListLeft;
      // The Costs tab is selected before SelectedPageChanged is hooked two lines below, so this
      // selection does not raise the fuel help bubble.
      mParentForm.tabResourceProperties.SelectedTabPage = mParentForm.tabpgCosts;
      FormAboutToClose += HandleFormAboutToClose;
      mParentForm.tabResourceProperties.SelectedPageChanged += HandleResourcePropertiesSelectedTabIndexChanged;
      mParentForm.VisibleChanged += HandleParentFormVisibleChanged;
    }

    /// <summary>
    /// Saves the cost tree layout each time the form is hidden.
    /// </summary>
    private void HandleParentFormVisibleChanged(Object sender, EventArgs e)
    {
      if (!mParentForm.Visible)
      {
        mParentForm.treeCosts.SaveLayout();
      }
    }

    /// <summary>
    /// When the form becomes visible, reruns the tab-change logic so the fuel help bubble can
    /// appear for the Costs tab that is already selected.
    /// </summary>
    protected override void OnParentFormIsVisibleInternal()
    {
      if (mParentForm.Visible)
      {
        HandleResourcePropertiesSelectedTabIndexChanged(mParentForm.tabResourceProperties, EventArgs.Empty);
      }
    }

    private void HandleResourcePropertiesSelectedTabIndexChanged(Object sender, EventArgs e)
    {
      // The fuel explanation bubble is shown only when the Costs tab is active and the fuel type
      // lookup is visible.
      if (mParentForm.tabResourceProperties.SelectedTabPage == mParentForm.tabpgCosts && mParentForm.lkupFuelType.Visible)
      {
        BubbleHelp.Show("ResourceRecordFuelExplanation", UIContent.ResourceRecordFuelExplanation, mParentForm.lkupFuelType);
      }
    }

    /// <summary>
    /// Order matters here: mResources must be filled before anything reads ResourceZero, and
    /// InitializeScalesCostsAndDeterminantsOhMy must create mCostData and its tree columns before
    /// the tree's DataSource is set and before the Is Percent column lookup further down.
    /// </summary>
    protected override void Init()
    {
      #region Hook up each control; because we will need to access these throughout
      // The lookups bound here with the extra true argument follow the same pattern; tag lookups
      // and user fields also pass their caption label.
      BindControlToProperty(mParentForm.lkupResourceFile, "ResourceFileUID", true);
      BindControlToProperty(mParentForm.lkupGeographicArea, "GeographicAreaUID", true);
      BindControlToProperty(mParentForm.lkupWageZone, "WageZoneUID", true);
      BindControlToProperty(mParentForm.lkupOrganizationalCategory, "OrganizationalCategoryUID", true);      
      BindControlToProperty(mParentForm.lkupAccount, "AccountUID", true);
      BindControlToProperty(mParentForm.lkupCostDriver, "CostDriverUID", true);
      BindControlToProperty(mParentForm.lkupCostCurve, "CostCurveUID", true);
      BindControlToProperty(mParentForm.lkupCurrency, "CurrencyUID", true);

      BindControlToProperty(mParentForm.lkupQuantityRollUp, "QuantityRollUpUID", true);

      BindControlToProperty(mParentForm.lkupTag1, "Tag1UID", true, mParentForm.label6);
      BindControlToProperty(mParentForm.lkupTag2, "Tag2UID", true, mParentForm.label9);
      BindControlToProperty(mParentForm.lkupTag3, "Tag3UID", true, mParentForm.label8);

      BindControlToProperty(mParentForm.txtUserField1, "UserField1", mParentForm.lblUserField1);
      BindControlToProperty(mParentForm.txtUserField2, "UserField2", mParentForm.lblUserField2);
      BindControlToProperty(mParentForm.txtUserField3, "UserField3", mParentForm.lblUserField3);
      BindControlToProperty(mParentForm.txtUserField4, "UserField4", mParentForm.lblUserField4);
      BindControlToProperty(mParentForm.txtUserField5, "UserField5", mParentForm.lblUserField5);
      BindControlToProperty(mParentForm.txtUserField6, "UserField6", mParentForm.lblUserField6);
      BindControlToProperty(mParentForm.txtUserField7, "UserField7", mParentForm.lblUserField7);
      BindControlToProperty(mParentForm.txtUserField8, "UserField8", mParentForm.lblUserField8);
      BindControlToProperty(mParentForm.txtUserField9, "UserField9", mParentForm.lblUserField9);
      BindControlToProperty(mParentForm.txtUserField10, "UserField10", mParentForm.lblUserField10);

      BindControlToProperty(mParentForm.txtNotes, "Notes", mParentForm.lblNotes);
      BindControlToProperty(mParentForm.txtCode, "Code");
      BindControlToProperty(mParentForm.txtDescription, "Description");

      BindControlToProperty(mParentForm.txtDefaultQuantity, "DefaultQuantity");
      BindControlToProperty(mParentForm.txtDefaultWastePercent, "WastePercent");
      BindControlToProperty(mParentForm.txtDefaultProductivityFactor, "ProductivityFactor");

      BindControlToProperty(mParentForm.lblLastChangedBy, "LastChangedBy");
      BindControlToProperty(mParentForm.lblLastChangedOn, "LastChanged");

      BindControlToProperty(mParentForm.lblQuoteCompany, "QuotedCompanyName");
      BindControlToProperty(mParentForm.lblQuoteContact, "QuotedContactName");
      BindControlToProperty(mParentForm.lblQuotePhoneNumber, "QuotedBusinessPhoneNumber");
      BindControlToProperty(mParentForm.lblQuoteSummaryUnitPriceValue, "QuotedPrice");
      BindControlToProperty(mParentForm.lblQuoteSummaryBondValue, "QuotedBond");
      BindControlToProperty(mParentForm.lblQuoteSummaryTaxesValue, "QuotedTaxes");
      BindControlToProperty(mParentForm.lblQuoteSummaryTotalValue, "QuotedTotal");
      BindControlToProperty(mParentForm.lblQuoteSummaryConditionsValue, "QuotedConditions");

      BindControlToProperty(mParentForm.lblChargeRate1, "ChargeRate1");
      BindControlToProperty(mParentForm.lblChargeRate2, "ChargeRate2");
      BindControlToProperty(mParentForm.lblChargeRate3, "ChargeRate3");

      BindControlToProperty(mParentForm.txtBillingRate1, "BillingRate1");
      BindControlToProperty(mParentForm.txtBillingRate2, "BillingRate2");
      BindControlToProperty(mParentForm.txtBillingRate3, "BillingRate3");

      BindControlToProperty(mParentForm.txtBillingRateMarkup1, "BillingRateMarkup1");
      BindControlToProperty(mParentForm.txtBillingRateMarkup2, "BillingRateMarkup2");
      BindControlToProperty(mParentForm.txtBillingRateMarkup3, "BillingRateMarkup3");

      BindControlToProperty(mParentForm.txtBillingRateMarkupPercent1, "BillingRateMarkupPercent1");
      BindControlToProperty(mParentForm.txtBillingRateMarkupPercent2, "BillingRateMarkupPercent2");
      BindControlToProperty(mParentForm.txtBillingRateMarkupPercent, "BillingRateMarkupPercent3");
      #endregion

      // Cost updates are listened for from here on; HandleBusinessObjectChanged switches this
      // handler off and on again around a fuel type change.
      mResourceCostFactory = ResourceCostFactory.GetFactory();
      mResourceCostsUpdatedHandler = new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(HandleResourceCostsUpdated);
      EnableResourceCostsHandler(true);

      mFuelTypeChangedHandler = new BusinessObjectFactory.BusinessObjectsChangedEventHandler(HandleFuelCostChanged);

      // One handler serves both fuel cost and unit of measure changes and only refreshes the fuel
      // label.
      FuelCostFactory.GetFactory().AddBusinessObjectsChangedEventHandler(mJob, mFuelTypeChangedHandler);
      UnitOfMeasureFactory.GetFactory().AddBusinessObjectsChangedEventHandler(mJob, mFuelTypeChangedHandler);

      // Each time the base class updates its bound controls, the fuel label is refreshed too.
      ControlsUpdated += HandleControlsUpdated;

      mParentForm.treeCosts.SetColumnToolTip(" Is Percent", UIContent.ToolTipIsPercentTreeListColumn);

      // Copies the base class's object list; afterwards HandleBusinessObjectsSet and
      // HandleBusinessObjectRemoved keep mResources in step with it.
      mResources = new ArrayList(mObjects);

      PrepareUnitOfMeasure();
      PrepareQuoteFields();
      // Builds scale tabs, billing tab, category and determinant maps, and creates mCostData with
      // its tree columns.
      InitializeScalesCostsAndDeterminantsOhMy();
      InitializeWasteDisplay();
      InitializeProductivityFactorDisplay();
      UpdateQuantityRollUpDisplay();

      // The tree builds its hierarchy from UID and ParentUID; rows whose ParentUID equals the
      // RootValue -1 become top-level nodes.
      mParentForm.treeCosts.KeyFieldName = CostDataKeyFieldName;
      mParentForm.treeCosts.ParentFieldName = CostDataParentFieldName;
      mParentForm.treeCosts.RootValue = CostDataNullUid;
      mParentForm.treeCosts.DataSource = mCostData.DefaultView;

      // Wage scale factor controls are bound only for labor resources; the instruction text has
      // its Labor Base wording replaced with that category's current caption.
      if (ResourceZero is LaborResource)
      {
        BindControlToProperty(mParentForm.chkIsUsingWageScaleFactors, "IsUsingWageScaleFactors");
        BindControlToProperty(mParentForm.txtWageScale2Factor, "WageScale2Factor");
        BindControlToProperty(mParentForm.txtWageScale3Factor, "WageScale3Factor");
        mParentForm.lblWageScaleFactorsInstructions.Text = mParentForm.lblWageScaleFactorsInstructions.Text.Replace("Labor Base", CostCategoryManager.GetCostCategory("Labor Base").Caption);        
      }

      // Fuel, non-hourly period and maintenance labor controls are bound only for resources
      // implementing IEquipmentResource.
      if (ResourceZero is IEquipmentResource)
      {
        BindControlToProperty(mParentForm.lkupFuelType, "FuelCostUID");
        BindControlToProperty(mParentForm.txtGph, "FuelConsumption");
        BindControlToProperty(mParentForm.lblGph, "FuelTypeUnitOfMeasureName");
        BindControlToProperty(mParentForm.lkupFuelAccount, "FuelAccountUID");
        BindControlToProperty(mParentForm.lblFuelAccountDescription, "FuelAccountDescription");

        BindControlToProperty(mParentForm.chkIsNonHourlyPeriodEnabled, "IsNonHourlyPeriodEnabled");
        BindControlToProperty(mParentForm.cmbPeriodType, "PeriodType");
        BindControlToProperty(mParentForm.txtAmountPerPeriod, "AmountPerPeriod");
        BindControlToProperty(mParentForm.txtHoursPerPeriod, "HoursPerPeriod");
        BindControlToProperty(mParentForm.lblUtilizedCount, "UtilizationCount");
        BindControlToProperty(mParentForm.lblUtilizedPeriods, "UtilizedPeriods");

        BindControlToProperty(mParentForm.chkAutoCalcMaintLabor, "AutoCalcMaintenanceLaborManHours");
        BindControlToProperty(mParentForm.rbUseJobDefaultMaintLaborAssembly, "UseDefaultMaintenanceLaborAssembly");
        BindControlToProperty(mParentForm.rbUseUniqueMaintLaborAssembly, "UseUniqueMaintenanceLaborAssembly");
        BindControlToProperty(mParentForm.txtMaintManHourFactor, "MaintenanceManHourFactor");
        BindControlToProperty(mParentForm.lkupDefaultMaintenanceLaborAssembly, "DefaultMaintenanceLaborAssemblyUID");
        BindControlToProperty(mParentForm.lkupUniqueMaintenanceLaborAssembly, "MaintenanceLaborAssemblyUID");

        // The unique maintenance labor assembly lookup lists only assemblies whose ManCount is
        // greater than zero.
        BusinessObjectLookUpController lookUpController = GetLookUpController(mParentForm.lkupUniqueMaintenanceLaborAssembly);
        if (lookUpController != null)
        {
          Filter filter = new Filter();
          filter.AddCondition("ManCount", Condition.OperatorType.GREATER_THAN, 0);
          lookUpController.RowFilter = filter;
        }

        // The non-hourly period check box caption is a format string filled with the resource's
        // equipment field name.
        mParentForm.chkIsNonHourlyPeriodEnabled.Text = String.Format(UIContent.ResourceRecordCheckBoxNonHourlyPeriod, ResourceZero.CostDataEquipmentFieldName);
      }

      // Assigned late in Init; UpdateBillingIndicators and UpdateCostAndQuoteTabs do nothing while
      // this field is null.
      mResourcesUpdatedHandler = new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(HandleResourcesUpdated);
      ResourceFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(mJob, mResourcesUpdatedHandler);

      mCurrenciesUpdatedHandler = new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(HandleCurrenciesUpdated);
      CurrencyFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(mJob, mCurrenciesUpdatedHandler);

      mCurrentDisplayCurrencyChangedHandler = new EventHandler<CurrentDisplayCurrencyChangedEventArgs>(HandleCurrentDisplayCurrencyChanged);
      AppConfiguration.Instance.CurrentDisplayCurrencyChanged += mCurrentDisplayCurrencyChangedHandler;

      mUnitOfMasureViewModeUpdatedHandler = new EventHandler<UnitOfMeasureViewModeUpdatedEventArgs>(HandleUnitOfMasureViewModeUpdated);
      AppConfiguration.Instance.UnitOfMeasureViewModeUpdated += mUnitOfMasureViewModeUpdatedHandler;

      // The column exists only if CreateCostDataTable added it, so the image editor is attached
      // only when Is Percent is shown.
      TreeListColumn percentColumn = mParentForm.treeCosts.Columns[" Is Percent"];
      if (percentColumn != null)
      {
        this.repositoryItemIndicator = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
        DevExpress.Utils.ImageCollection ds = new DevExpress.Utils.ImageCollection();
        ds.AddImage(Utility.GetImage("DriverRight.svg", true));
        ds.AddImage(Utility.GetImage("DriverLeft.svg", true));
        ds.AddImage(new System.Drawing.Bitmap(1, 1));

        this.repositoryItemIndicator.SmallImages = ds;
        // Item values 1.0 and 0.0 match the TrueDouble and FalseDouble stored in the table, so a
        // stored value selects its image; the third item uses a blank 1x1 image.
        this.repositoryItemIndicator.Items.Add("Right", 1.0d, 0);
        this.repositoryItemIndicator.Items.Add("Left", 0.0d, 1);
        this.repositoryItemIndicator.Items.Add("Varies", null, 2);
        // Hides the editor's drop-down button, leaving only the image in the cell.
        this.repositoryItemIndicator.Buttons[0].Visible = false;
        this.repositoryItemIndicator.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;

        // The editor is also added to the tree's repository items so the tree owns it alongside
        // the column.
        percentColumn.ColumnEdit = repositoryItemIndicator;
        mParentForm.treeCosts.RepositoryItems.Add(repositoryItemIndicator);
      }

      // A cost tree cell editor that loses the focus is closed, so its value is written.
      mParentForm.ritxtPercent.LostFocus += RepositoryItem_LostFocus;
      mParentForm.richkEdit.LostFocus += RepositoryItem_LostFocus;

      // Layout and custom captions are stored per resource type, so each type keeps its own column
      // arrangement; for example type 2 uses the key ResourceRecordDialog2.treeCosts.
      string layoutKey = "ResourceRecordDialog" + ResourceZero.ResourceType.ToString() + ".treeCosts";
      mParentForm.treeCosts.InitCustomCaptions(layoutKey, new string[] { " Is Percent" });
      mParentForm.treeCosts.InitLayout(layoutKey);
    }

    /// <summary>
    /// Delegates to the base class's lookup of an open dialog for the given business objects.
    /// </summary>
    public static Form GetVisibleDialog(ArrayList businessObjects)
    {
      return RecordDialogController.GetVisibleDialog(businessObjects);
    }

    /// <summary>
    /// Only installed equipment, installed material, supply and unique resources bind a unit of
    /// measure; for the others the lookup and label are hidden and the description box grows to the
    /// lookup's right edge.
    /// </summary>
    private void PrepareUnitOfMeasure()
    {
      if (ResourceZero is InstalledEquipmentResource || ResourceZero is InstalledMaterialResource || ResourceZero is SupplyResource || ResourceZero is UniqueResource)
      {
        BindControlToProperty(mParentForm.lkupUnitOfMeasure, "UnitOfMeasureUID");
      }
      else
      {
        // hide labels
        mParentForm.SuspendLayout();

        mParentForm.lblUm.Visible = false;
        mParentForm.lkupUnitOfMeasure.Visible = false;

        // Example: description right edge 300 and lookup right edge 420 widen the description by
        // 120 px; it never shrinks.
        if (mParentForm.txtDescription.Right < mParentForm.lkupUnitOfMeasure.Right)
        {
          mParentForm.txtDescription.Width += mParentForm.lkupUnitOfMeasure.Right - mParentForm.txtDescription.Right;
        }

        // ResumeLayout(false) applies the visibility and size changes without forcing an immediate
        // layout pass.
        mParentForm.ResumeLayout(false);
      }
    }

    /// <summary>
    /// Quoteable resources get the quote group, minority percent and award options bound; other
    /// resources lose those controls and the Quote tab page is removed.
    /// </summary>
    private void PrepareQuoteFields()
    {
      if (ResourceZero.IsQuoteable)
      {
        BindControlToProperty(mParentForm.lkupQuoteGroupTag, "QuoteGroupUID", true);
        BindControlToProperty(mParentForm.txtMinorityPercent, "MinorityGoalAllowance");
        mDpController.AddControl(mParentForm.txtMinorityPercent, DecimalPrecision.QuoteMinorityGoalAllowance);

        // The Award to Undefined caption is a format string filled with the caption of the first
        // quote cost category, or of Undefined Total when the resource has no quote categories.
        mParentForm.rbAwardUndefined.Text = String.Format(mParentForm.rbAwardUndefined.Text, CostCategoryManager.GetCostCategory(ResourceZero.QuoteCostCategories == null ? "Undefined Total" : ResourceZero.QuoteCostCategories[0]).Caption);
        // Only unique resources offer awarding to an undefined subcontract.
        if (ResourceZero is UniqueResource)
        {
          mParentForm.rbAwardUndefinedSubcontract.Text = String.Format(mParentForm.rbAwardUndefinedSubcontract.Text, CostCategoryManager.GetCostCategory("Undefined Subcontract").Caption);
        }
        else
        {
          // With the subcontract option hidden, Award Proportionately moves up into its place.
          mParentForm.rbAwardUndefinedSubcontract.Visible = false;
          mParentForm.rbAwardProportionately.Top = mParentForm.rbAwardUndefinedSubcontract.Top;
        }
        BindControlToProperty(mParentForm.rbAwardUndefinedSubcontract, "AwardToUndefinedSubcontract");
        BindControlToProperty(mParentForm.rbAwardUndefined, "AwardToUndefined");
        BindControlToProperty(mParentForm.rbAwardProportionately, "AwardProportionately");
      }
      else
      {
        // hide labels
        mParentForm.SuspendLayout();

        mParentForm.lblQuoteGroupTag.Visible = false;
        mParentForm.lkupQuoteGroupTag.Visible = false;
        mParentForm.lblMinorityPercent.Visible = false;
        mParentForm.txtMinorityPercent.Visible = false;


        mParentForm.tabpgCosts.ImageIndex = -1;

        mParentForm.tabResourceProperties.TabPages.Remove(mParentForm.tabpgQuote);

        mParentForm.ResumeLayout(false);
      }
    }

    /// <summary>
    /// Waste percent is hidden for labor, equipment and rented equipment resources.
    /// </summary>
    private void InitializeWasteDisplay()
    {
      if (ResourceZero is LaborResource || ResourceZero is EquipmentResource || ResourceZero is RentedEquipmentResource)
      {
        // hide labels
        mParentForm.SuspendLayout();

        mParentForm.lblDefaultWastePercent.Visible = false;
        mParentForm.txtDefaultWastePercent.Visible = false;

        mParentForm.ResumeLayout();
      }
    }

    /// <summary>
    /// Productivity factor is shown only for labor, equipment and rented equipment, the reverse of
    /// the waste and quantity roll-up rules.
    /// </summary>
    private void InitializeProductivityFactorDisplay()
    {
      if (!(ResourceZero is LaborResource) && !(ResourceZero is EquipmentResource) && !(ResourceZero is RentedEquipmentResource))
      {
        // hide labels
        mParentForm.SuspendLayout();

        mParentForm.lblDefaultProductivityFactor.Visible = false;
        mParentForm.txtDefaultProductivityFactor.Visible = false;

        mParentForm.ResumeLayout();
      }
    }

    /// <summary>
    /// Quantity roll-up is hidden for the same three resource kinds as waste percent.
    /// </summary>
    private void UpdateQuantityRollUpDisplay()
    {
      if (ResourceZero is LaborResource || ResourceZero is EquipmentResource || ResourceZero is RentedEquipmentResource)
      {
        // hide labels
        mParentForm.SuspendLayout();

        mParentForm.lblQuantityRollUp.Visible = false;
        mParentForm.lkupQuantityRollUp.Visible = false;

        mParentForm.ResumeLayout();
      }
    }

    /// <summary>
    /// Builds scale and billing tabs, collects ResourceZero's categories and determinants, fills
    /// mUidToIndexMap, mParentCostUids and mCostDeterminantMap, sets the Has flags, and only then
    /// creates the table and optional UI that depend on those flags.
    /// </summary>
    private void InitializeScalesCostsAndDeterminantsOhMy()
    {
      // SetupScaleTabs must run first because it sets mScalesShown, which SetupBillingInfoTab
      // reads.
      SetupScaleTabs();
      SetupBillingInfoTab();

      mCostCategories = ResourceZero.GetCostCategoriesContributedTo();
      mDoubleDeterminants = ResourceZero.GetAmountDeterminantsContributedTo();
      mBoolDeterminants = ResourceZero.GetBoolDeterminantsContributedTo();
      mGuidDeterminants = ResourceZero.GetGuidDeterminantsContributedTo();

      // Capacity covers every category and determinant, since all their UIDs go into this one map.
      mUidToIndexMap = new Hashtable(mCostCategories.Count + mDoubleDeterminants.Count + mBoolDeterminants.Count + mGuidDeterminants.Count);
      mParentCostUids = new ArrayList();
      foreach (CostCategory costCategory in mCostCategories)
      {
        // A parent is recorded only if it is itself a listed category; the Contains check keeps
        // each parent UID once even when it has several children.
        if (costCategory.Parent != null && !mParentCostUids.Contains(costCategory.Parent.UID) && mCostCategories.Contains(costCategory.Parent))
        {
          mParentCostUids.Add(costCategory.Parent.UID);
        }
        mUidToIndexMap[costCategory.UID] = costCategory.Index;
      }

      // Keyed by category UID, so at most one entry per listed category.
      mCostDeterminantMap = new Hashtable(mCostCategories.Count);

      // Count of Percent determinants on listed categories and the category owning the first one;
      // both decide mHidePercentTreeColumn after the loops.
      int percentPresentCount = 0;
      int costUidWithPercent = -1;
      foreach (Determinant amountDeterminant in mDoubleDeterminants)
      {
        mUidToIndexMap[amountDeterminant.UID] = amountDeterminant.Index;

        // Determinants whose parent is not a listed category still get an index mapping but no
        // tree cell.
        if (mCostCategories.Contains(amountDeterminant.Parent))
        {
          CostUidToDeterminantIndexes costDeterminantMap = (CostUidToDeterminantIndexes)mCostDeterminantMap[amountDeterminant.Parent.UID];
          if (costDeterminantMap == null)
          {
            costDeterminantMap = new CostUidToDeterminantIndexes();
            mCostDeterminantMap[amountDeterminant.Parent.UID] = costDeterminantMap;
          }
          // Matching is by substring of the name; if a category has several matching determinants,
          // the last one's index stays in mPercentIndex.
          if (amountDeterminant.Name.IndexOf(" Percent") > -1)
          {
            percentPresentCount++;
            if (percentPresentCount == 1)
            {
              costUidWithPercent = amountDeterminant.Parent.UID;
            }
            costDeterminantMap.mPercentIndex = amountDeterminant.Index;
            if (!mHasPercentDeterminant)
            {
              mHasPercentDeterminant = true;
            }
          }
        }
      }

      foreach (Determinant boolDeterminant in mBoolDeterminants)
      {
        mUidToIndexMap[boolDeterminant.UID] = boolDeterminant.Index;

        if (mCostCategories.Contains(boolDeterminant.Parent))
        {
          CostUidToDeterminantIndexes costDeterminantMap = (CostUidToDeterminantIndexes)mCostDeterminantMap[boolDeterminant.Parent.UID];
          if (costDeterminantMap == null)
          {
            costDeterminantMap = new CostUidToDeterminantIndexes();
            mCostDeterminantMap[boolDeterminant.Parent.UID] = costDeterminantMap;
          }
          // Checked in this else-if order, so a name containing more than one of these phrases is
          // classed by the first match.
          if (boolDeterminant.Name.IndexOf(" Is Percent") > -1)
          {
            costDeterminantMap.mIsPercentIndex = boolDeterminant.Index;
            if (!mHasIsPercentDeterminant)
            {
              mHasIsPercentDeterminant = true;
            }
          }
          else if (boolDeterminant.Name.IndexOf(" Is Taxed") > -1)
          {
            costDeterminantMap.mIsTaxedIndex = boolDeterminant.Index;
            if (!mHasIsTaxedDeterminant)
            {
              mHasIsTaxedDeterminant = true;
            }
          }
          else if (boolDeterminant.Name.IndexOf(" Is Insured") > -1)
          {
            costDeterminantMap.mIsInsuredIndex = boolDeterminant.Index;
            if (!mHasIsInsuredDeterminant)
            {
              mHasIsInsuredDeterminant = true;
            }
          }
          else if (boolDeterminant.Name.IndexOf(" Is Standard") > -1)
          {
            // Remembers which category owns Is Standard; compared with costUidWithPercent below.
            mIsStandardCostUid = boolDeterminant.Parent.UID;
            costDeterminantMap.mIsStandardIndex = boolDeterminant.Index;
            if (!mHasIsStandardDeterminant)
            {
              mHasIsStandardDeterminant = true;
            }
          }
          else if (boolDeterminant.Name.IndexOf(" Is By Consumption") > -1)
          {
            mIsByConsumptionCostUid = boolDeterminant.Parent.UID;
            costDeterminantMap.mIsByConsumptionIndex = boolDeterminant.Index;
            if (!mHasIsByConsumptionDeterminant)
            {
              mHasIsByConsumptionDeterminant = true;
            }
          }
        }
      }

      // Guid determinants only ensure a map entry exists; no tree column is built from them.
      foreach (Determinant guidDeterminant in mGuidDeterminants)
      {
        mUidToIndexMap[guidDeterminant.UID] = guidDeterminant.Index;

        if (mCostCategories.Contains(guidDeterminant.Parent))
        {
          CostUidToDeterminantIndexes costDeterminantMap = (CostUidToDeterminantIndexes)mCostDeterminantMap[guidDeterminant.Parent.UID];
          if (costDeterminantMap == null)
          {
            costDeterminantMap = new CostUidToDeterminantIndexes();
            mCostDeterminantMap[guidDeterminant.Parent.UID] = costDeterminantMap;
          }
        }
      }

      // Example: one Percent determinant on the same category as Is Standard hides both percent
      // columns; a second Percent determinant anywhere, or one on another category, keeps them.
      if (percentPresentCount == 1 && mHasIsStandardDeterminant && costUidWithPercent == mIsStandardCostUid)
      {
        mHidePercentTreeColumn = true;
      }

      // Both calls read the flags and maps built above.
      CreateCostDataTable();
      PrepareOptionalDeterminantUI();
    }

    /// <summary>
    /// Scans update notifications for edited resources and sets up to three flags: cost source
    /// changed (quoteable only), billing drivers changed, and currency or unit of measure changed.
    /// Each matching refresh then runs once after the scan.
    /// </summary>
    private void HandleResourcesUpdated(BusinessObjectsUpdatedEventArgs args)
    {
      try
      {
        ArrayList myResources = (ArrayList)mResources.Clone();

        Resource resource = ResourceZero;
        bool updateCosts = false;
        bool updateBillingIndicators = false;
        bool resourceCostLook = false;

        if (resource != null)
        {
          bool quotable = resource.IsQuoteable;

          // The loop stops early once the cost-look and billing flags are both set and the
          // cost-source flag is either set or irrelevant because the resource is not quoteable.
          for (int i = 0; (!(resourceCostLook && updateBillingIndicators) || (!updateCosts && quotable)) && i < args.UpdatedArgsList.Count; i++)
          {
            BusinessObjectUpdatedEventArgs updatedArgs = (BusinessObjectUpdatedEventArgs)args.UpdatedArgsList[i];
            if (myResources.Contains(updatedArgs.UpdatedObject))
            {
              if (quotable && updatedArgs.Contains("CostSourceUID"))
              {
                updateCosts = true;
              }

              if (updatedArgs.Contains("BillingInfoDriver1") || updatedArgs.Contains("BillingInfoDriver2") || updatedArgs.Contains("BillingInfoDriver3"))
              {
                updateBillingIndicators = true;
              }

              if (updatedArgs.Contains("CurrencyUID") || updatedArgs.Contains("UnitOfMeasureUID") || updatedArgs.Contains("AlternateUnitOfMeasureUID"))
              {
                resourceCostLook = true;
              }
            }
          }
        }

        if (updateCosts)
        {
          UpdateCostAndQuoteTabs();
        }

        if (updateBillingIndicators)
        {
          UpdateBillingIndicators();
        }

        if (resourceCostLook)
        {
          LoadCostDataTable();
        }
      }
      catch (NullReferenceException ex)
      {
        // possible race condition here
        LogManager.Log(ex);
      }
    }

    /// <summary>
    /// Re-posts itself to the GUI thread when needed. Hides all nine indicator labels, then for
    /// each shown scale makes visible the label matching ResourceZero's driver for that scale; a
    /// driver value without a case leaves that scale's labels hidden.
    /// </summary>
    private void UpdateBillingIndicators()
    {
      if (!IsHDDisposed)
      {
        if (GuiThreadInvoker.InvokeRequired)
        {
          GuiThreadInvoker.BeginInvoke(new MethodInvoker(UpdateBillingIndicators));
        }
        else if (mResourcesUpdatedHandler != null)
        {
          mParentForm.lblIndicatorRate1.Visible = false;
          mParentForm.lblIndicatorRate2.Visible = false;
          mParentForm.lblIndicatorRate3.Visible = false;

          mParentForm.lblIndicatorMarkup1.Visible = false;
          mParentForm.lblIndicatorMarkup2.Visible = false;
          mParentForm.lblIndicatorMarkup3.Visible = false;

          mParentForm.lblIndicatorMarkupPercent1.Visible = false;
          mParentForm.lblIndicatorMarkupPercent2.Visible = false;
          mParentForm.lblIndicatorMarkupPercent3.Visible = false;

          // Scales beyond mScalesShown keep every indicator hidden; with 2 scales only drivers 1
          // and 2 are shown.
          if (mScalesShown > 2)
          {
            switch (ResourceZero.BillingInfoDriver3)
            {
              case (int)BillingRateDriver.BillingRate:
                mParentForm.lblIndicatorRate3.Visible = true;
                break;
              case (int)BillingRateDriver.BillingMarkup:
                mParentForm.lblIndicatorMarkup3.Visible = true;
                break;
              case (int)BillingRateDriver.BillingMarkupPercent:
                mParentForm.lblIndicatorMarkupPercent3.Visible = true;
                break;
            }
          }
          if (mScalesShown > 1)
          {
            switch (ResourceZero.BillingInfoDriver2)
            {
              case (int)BillingRateDriver.BillingRate:
                mParentForm.lblIndicatorRate2.Visible = true;
                break;
              case (int)BillingRateDriver.BillingMarkup:
                mParentForm.lblIndicatorMarkup2.Visible = true;
                break;
              case (int)BillingRateDriver.BillingMarkupPercent:
                mParentForm.lblIndicatorMarkupPercent2.Visible = true;
                break;
            }
          }
          if (mScalesShown > 0)
          {
            switch (ResourceZero.BillingInfoDriver1)
            {
              case (int)BillingRateDriver.BillingRate:
                mParentForm.lblIndicatorRate1.Visible = true;
                break;
              case (int)BillingRateDriver.BillingMarkup:
                mParentForm.lblIndicatorMarkup1.Visible = true;
                break;
              case (int)BillingRateDriver.BillingMarkupPercent:
                mParentForm.lblIndicatorMarkupPercent1.Visible = true;
                break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets the Costs and Quote tab images from the cost source and, unless navigation is in
    /// progress, selects the matching tab. Re-posts itself to the GUI thread when needed.
    /// </summary>
    private void UpdateCostAndQuoteTabs()
    {
      if (!IsHDDisposed)
      {
        if (GuiThreadInvoker.InvokeRequired)
        {
          GuiThreadInvoker.BeginInvoke(new MethodInvoker(UpdateCostAndQuoteTabs));
        }
        else if (mResourcesUpdatedHandler != null)
        {
          bool isQuote = ResourceZero.CostSource.IsQuote;
          // Cost source is a quote: Costs 0, Quote 3; otherwise Costs 2, Quote 1. If the edited
          // resources disagree, both fall back to 0 and 1 and no tab is selected.
          int costsTabImageIndex = isQuote ? 0 : 2;
          int quoteTabImageIndex = isQuote ? 3 : 1;

          // The tab is not switched automatically while the base class is handling navigation.
          bool selectTab = !IsHandlingNavigation;

          for (int i = 1; i < mResources.Count; i++)
          {
            if (isQuote != ((Resource)mResources[i]).CostSource.IsQuote)
            {
              costsTabImageIndex = 0;
              quoteTabImageIndex = 1;
              selectTab = false;
              break;
            }
          }

          mParentForm.tabpgCosts.ImageIndex = costsTabImageIndex;
          mParentForm.tabpgQuote.ImageIndex = quoteTabImageIndex;

          if (selectTab)
          {
            // Not a quote gives 2 > 1, selecting Costs; a quote gives 0 > 3 false, selecting
            // Quote.
            SetSelectedTab(costsTabImageIndex > quoteTabImageIndex);
          }
        }
      }
    }

    /// <summary>
    /// The page-change handler is detached during the switch so a programmatic selection does not
    /// raise the fuel help bubble, then attached again.
    /// </summary>
    public void SetSelectedTab(bool costsTab)
    {
      mParentForm.tabResourceProperties.SelectedPageChanged -= HandleResourcePropertiesSelectedTabIndexChanged;
      mParentForm.tabResourceProperties.SelectedTabPage = (costsTab ? mParentForm.tabpgCosts : mParentForm.tabpgQuote);
      mParentForm.tabResourceProperties.SelectedPageChanged += HandleResourcePropertiesSelectedTabIndexChanged;
    }

    /// <summary>
    /// Returns null when mResources is empty; most callers dereference it directly, so they need at
    /// least one resource.
    /// </summary>
    private Resource ResourceZero
    {
      get
      {
        Resource resource = null;
        if (mResources.Count > 0)
        {
          resource = (Resource)mResources[0];
        }
        return resource;
      }
    }

    /// <summary>
    /// Builds one tab per scale plus All Scales, or hides the tab strip for a single scale, and
    /// sets mScalesShown and mScales.
    /// </summary>
    private void SetupScaleTabs()
    {
      // Assumed: edited resources all have an identical number of wage scales (only scales 1, 2, and 3 are supported, and in that order)
      int numberOfScales = ResourceZero.NumberOfScales;
      // Uses the smallest scale count; resources with 3 and 2 scales give 2 tabs.
      for (int i = 1; i < mResources.Count; i++)
      {
        if (((Resource)mResources[i]).NumberOfScales < numberOfScales)
        {
          numberOfScales = ((Resource)mResources[i]).NumberOfScales;
        }
      }

      // With a single scale there is no tab strip and SelectedScale is always 1.
      if (numberOfScales == 1)
      {
        mParentForm.tabScales.Visible = false;

        // reduce height of the Billing Rate tab so images are better centered
        TableLayoutRowStyleCollection styles = mParentForm.tlpChargeRateTab.RowStyles;
        // Collapses the first row of the charge rate layout to zero height.
        styles[0].SizeType = SizeType.Absolute;
        styles[0].Height = 0.0f;
      }
      else
      {
        mParentForm.tabScales.Visible = true;
        // All Scales is removed and added back after the numbered tabs so it is always last, which
        // SelectedScale relies on.
        mParentForm.tabScales.TabPages.Remove(mParentForm.tabpgAllScales);

        for (int i = 1; i <= numberOfScales; i++)
        {
          // Tab for scale i; its index i-1 maps back to scale i in SelectedScale.
          TabPageEx tabPage = new TabPageEx(string.Format(UIContent.ResourceRecordTabPageWageScale, i.ToString()));
          mParentForm.tabScales.TabPages.Add(tabPage);
          if (i == mOpenToScale)
          {
            mParentForm.tabScales.SelectedTabPage = tabPage;
          }
        }

        mParentForm.tabScales.TabPages.Add(mParentForm.tabpgAllScales);
        // An openToScale of 0 opens on All Scales; a value with no matching tab leaves the current
        // selection.
        if (mOpenToScale == 0)
        {
          mParentForm.tabScales.SelectedTabPage = mParentForm.tabpgAllScales;
          mIsShowingAllScales = true;
        }

        // Hooked after the tabs are built so the setup selections do not trigger a reload before
        // mCostData exists.
        mParentForm.tabScales.SelectedPageChanged += HandleSelectedScaleTabIndexChanged;
      }
      mScalesShown = numberOfScales;
      mScales = new ArrayList();
      RefreshScalesArray();
    }



    /// <summary>
    /// Hides every control in the billing rate layout and moves each down 8 px, then shows the four
    /// column headers and, for each shown scale, its charge rate label and three billing inputs.
    /// </summary>
    private void SetupBillingInfoTab()
    {
      mParentForm.SuspendLayout();

      foreach (Control controlToHide in mParentForm.tlpBillingRate.Controls)
      {
        controlToHide.Visible = false;
        controlToHide.Top += 8;
      }
      mParentForm.lblBillingRateMarkupPercent.Visible = true;
      mParentForm.lblBillingRateMarkup.Visible = true;
      mParentForm.lblBillingRate.Visible = true;
      mParentForm.lblChargeRate.Visible = true;

      for (int i = 1; i <= mScalesShown; i++)
      {
        if (i == 1)
        {
          // The scale 1 caption appears only when there is more than one scale; captions for
          // scales 2 and 3 always show with their rows.
          if (mScalesShown > 1)
          {
            mParentForm.lblScale1.Visible = true;
          }

          mParentForm.lblChargeRate1.Visible = true;

          mParentForm.txtBillingRate1.Visible = true;
          mParentForm.txtBillingRateMarkup1.Visible = true;
          mParentForm.txtBillingRateMarkupPercent1.Visible = true;
        }
        else if (i == 2)
        {
          mParentForm.lblScale2.Visible = true;

          mParentForm.lblChargeRate2.Visible = true;

          mParentForm.txtBillingRate2.Visible = true;
          mParentForm.txtBillingRateMarkup2.Visible = true;
          mParentForm.txtBillingRateMarkupPercent2.Visible = true;
        }
        else if (i == 3)
        {
          mParentForm.lblScale3.Visible = true;

          mParentForm.lblChargeRate3.Visible = true;

          mParentForm.txtBillingRate3.Visible = true;
          mParentForm.txtBillingRateMarkup3.Visible = true;
          // Scale 3 uses txtBillingRateMarkupPercent, the same control bound to
          // BillingRateMarkupPercent3 in Init.
          mParentForm.txtBillingRateMarkupPercent.Visible = true;
        }
      }

      mParentForm.ResumeLayout(false);
    }

    /// <summary>
    /// Closes any open cell editor first so a pending edit is written while mScales still lists the
    /// previously shown scales; then reloads values for the new selection, rebuilds mScales and
    /// recomputes read-only columns.
    /// </summary>
    private void HandleSelectedScaleTabIndexChanged(Object sender, EventArgs e)
    {
      mIsShowingAllScales = (mParentForm.tabScales.SelectedTabPage == mParentForm.tabpgAllScales);

      mParentForm.treeCosts.CloseEditor();
      LoadCostDataTable();

      RefreshScalesArray();
      UpdateTreeReadOnly();
    }

    /// <summary>
    /// Example: with 3 scales, All Scales gives [1, 2, 3] and the scale 2 tab gives [2].
    /// </summary>
    private void RefreshScalesArray()
    {
      mScales.Clear();
      for (int i = (mIsShowingAllScales ? 1 : SelectedScale); i <= SelectedScale; i++)
      {
        mScales.Add(i);
      }
    }

    /// <summary>
    /// 1 when there is a single scale. In All Scales mode it is the highest scale, TabPages.Count -
    /// 1 (3 scale tabs plus All Scales gives 3); otherwise the selected tab index plus 1.
    /// </summary>
    private int SelectedScale
    {
      get
      {
        int scale = 1;
        if (mScalesShown > 1)
        {
          if (mIsShowingAllScales)
          {
            scale = mParentForm.tabScales.TabPages.Count - 1;
          }
          else
          {
            scale = mParentForm.tabScales.SelectedTabPageIndex + 1;
          }
        }
        return scale;
      }
    }

    /// <summary>
    /// Adds the five fixed columns, then the optional determinant columns in the order Is Percent,
    /// Percent, Is Taxed, Is Insured, each guarded by its flag and paired with a tree column. This
    /// order must stay in step with the ordinal arithmetic in LoadCostDataTableWork.
    /// </summary>
    private void CreateCostDataTable()
    {
      mCostData = new DataTable("CostData");
      mCostData.Columns.Add(CostDataKeyFieldName, typeof(int));
      mCostData.Columns.Add(CostDataParentFieldName, typeof(int));
      mCostData.Columns.Add(CostDataOtherFieldName, typeof(int));
      mCostData.Columns.Add("Category", typeof(string));
      mCostData.Columns.Add("Amount", typeof(double));

      // Equals 5 here, the ordinal of the first optional column.
      mStaticColumnMaxIndex = mCostData.Columns.Count;

      // Tree column changes are bracketed by BeginInit and EndInit.
      mParentForm.treeCosts.BeginInit();

      if (mHasIsPercentDeterminant && !mHidePercentTreeColumn)
      {
        mCostData.Columns.Add(" Is Percent", typeof(double));

        TreeListColumn isPercentColumn = mParentForm.treeCosts.Columns.AddField(" Is Percent");
        {
          isPercentColumn.Caption = null;
          isPercentColumn.OptionsColumn.AllowSize = true;
          // Is Percent is always read-only in the tree and shows a header image instead of a
          // caption.
          TreeListEx.SetColumnReadOnly(isPercentColumn, true);
          isPercentColumn.ImageOptions.Image = ImageUtility.GetImage("DriverLeftRight.svg", new System.Drawing.Size(24, 24), true);
          isPercentColumn.ImageOptions.Alignment = System.Drawing.StringAlignment.Center;

          isPercentColumn.BestFit();
        }
      }

      if (mHasPercentDeterminant && !mHidePercentTreeColumn)
      {
        mCostData.Columns.Add(" Percent", typeof(double));

        TreeListColumn percentColumn = mParentForm.treeCosts.Columns.AddField(" Percent");
        {
          percentColumn.Caption = UIContent.ResourceRecordTreeColumnPercent;
          percentColumn.ColumnEdit = mParentForm.ritxtPercent;
          // Percent values use wage scale decimal precision.
          percentColumn.Width = (int)(mParentForm.colAmount.Width * PercentVsAmountColumnWidthRatio);
          mDpController.AddTreeListColumn(mParentForm.treeCosts.Columns[" Percent"], DecimalPrecision.WageScale, FieldFormat.Numeric);
        }
      }

      if (mHasIsTaxedDeterminant)
      {
        mCostData.Columns.Add(" Is Taxed", typeof(double));

        TreeListColumn isTaxedColumn = mParentForm.treeCosts.Columns.AddField(" Is Taxed");
        {
          isTaxedColumn.Caption = UIContent.ResourceRecordTreeColumnTaxed;
          isTaxedColumn.ColumnEdit = mParentForm.richkEdit;
          isTaxedColumn.BestFit();
        }
      }

      if (mHasIsInsuredDeterminant)
      {
        mCostData.Columns.Add(" Is Insured", typeof(double));

        TreeListColumn isInsuredColumn = mParentForm.treeCosts.Columns.AddField(" Is Insured");
        {
          isInsuredColumn.Caption = UIContent.ResourceRecordTreeColumnInsured;
          isInsuredColumn.ColumnEdit = mParentForm.richkEdit;
          isInsuredColumn.BestFit();
        }
      }

      // Makes every column immovable and gives each hidden column after Amount the next visible
      // index, so new determinant columns follow Amount; with Category 0 and Amount 1, Percent
      // becomes 2 and Is Taxed 3.
      bool foundAmountColumn = false;
      int currentVisibleIndex = -1;
      foreach (TreeListColumn treeColumn in mParentForm.treeCosts.Columns)
      {
        treeColumn.OptionsColumn.AllowMove = false;
        if (treeColumn.VisibleIndex > -1)
        {
          currentVisibleIndex++;
        }
        if (treeColumn.FieldName == mParentForm.colAmount.FieldName)
        {
          foundAmountColumn = true;
        }
        else if (foundAmountColumn && treeColumn.VisibleIndex == -1)
        {
          currentVisibleIndex++;
          treeColumn.VisibleIndex = currentVisibleIndex;
        }
      }

      // The UID primary key lets LoadCostDataTableWork, GetColumnName and HandleCellValueChanged
      // find rows with Rows.Find.
      mCostData.PrimaryKey = new DataColumn[] { mCostData.Columns[CostDataKeyFieldName] };

      mParentForm.treeCosts.EndInit();
    }

    /// <summary>
    /// Shows the labor groups only for labor, the fuel, maintenance and period groups only for
    /// equipment, and the tax group whenever an Is Standard determinant exists; the two tax
    /// controls are bound only in that case.
    /// </summary>
    private void PrepareOptionalDeterminantUI()
    {
      bool isLaborResource = ResourceZero is LaborResource;
      bool isEquipmentResource = ResourceZero is IEquipmentResource;
      bool isTaxedResource = mHasIsStandardDeterminant;

      mParentForm.grpLaborNotes.Visible = isLaborResource;
      mParentForm.grpWageFactors.Visible = isLaborResource;
      mParentForm.grpFuel.Visible = isEquipmentResource;
      mParentForm.grpTax.Visible = isTaxedResource;
      mParentForm.grpMaintLabor.Visible = isEquipmentResource;
      mParentForm.grpEquipPeriodTypes.Visible = isEquipmentResource;

      if (isTaxedResource)
      {
        BindControlToProperty(mParentForm.chkApplyStandardTax, "IsTaxStandard");
        BindControlToProperty(mParentForm.txtUniqueSalesTaxRate, "SalesTaxRate");
      }
    }

    /// <summary>
    /// Adds or removes the stored resource cost handler for this job.
    /// </summary>
    private void EnableResourceCostsHandler(bool enable)
    {
      if (enable)
      {
        mResourceCostFactory.AddBusinessObjectsUpdatedEventHandler(mJob, mResourceCostsUpdatedHandler);
      }
      else
      {
        mResourceCostFactory.RemoveBusinessObjectsUpdatedEventHandler(mJob, mResourceCostsUpdatedHandler);
      }
    }

    /// <summary>
    /// Reloads once if any updated cost belongs to an edited resource; the break stops after the
    /// first match so one batch causes one reload.
    /// </summary>
    private void HandleResourceCostsUpdated(BusinessObjectsUpdatedEventArgs e)
    {
      try
      {
        ArrayList myResources = (ArrayList)mResources.Clone();
        foreach (BusinessObjectUpdatedEventArgs args in e.UpdatedArgsList)
        {
          ResourceCost resourceCost = (ResourceCost)args.UpdatedObject;
          if (myResources.Contains(resourceCost.Resource))
          {
            HandleResourceCostsUpdatedInternal();
            break;
          }
        }
      }
      // possible race condition here
      catch (NullReferenceException) { }
    }

    /// <summary>
    /// Re-posts itself to the GUI thread when needed, then loads the table directly and recomputes
    /// read-only columns.
    /// </summary>
    private void HandleResourceCostsUpdatedInternal()
    {
      if (!IsHDDisposed)
      {
        if (GuiThreadInvoker.InvokeRequired)
        {
          GuiThreadInvoker.BeginInvoke(new MethodInvoker(HandleResourceCostsUpdatedInternal));
        }
        else
        {
          LoadCostDataTableWork();
          UpdateTreeReadOnly();
        }
      }
    }

    /// <summary>
    /// Runs CreateNewBusinessObjectWork, named by string, through RequestWork with the job and
    /// mResourceType.
    /// </summary>
    public override BusinessObject CreateNewBusinessObject()
    {
      return (BusinessObject)BusinessObjectFactory.RequestWork(mJobArray,
                                          GetType(),
                                          "CreateNewBusinessObjectWork",
                                          true,
                                          false,
                                          mJob,
                                          mResourceType);
    }

    private static BusinessObject CreateNewBusinessObjectWork(Job job, int resourceType)
    {
      // The job's current resource type is switched just for this call so the factory creates the
      // type being edited, then the old type is restored.
      int oldResourceType = ResourceFactory.GetCurrentResourceType(job);
      ResourceFactory.SetCurrentResourceType(job, resourceType);
      BusinessObject resource = ResourceFactory.GetFactory().CreateDefaultBusinessObject(job, null);
      ResourceFactory.SetCurrentResourceType(job, oldResourceType);    
              
      return resource;              
    }                               

    /// <summary>
    /// Replaces the edited resources with the base class's new list and refreshes tree, read-only
    /// state, tabs and indicators. mResources is null until Init runs, so an earlier call does
    /// nothing.
    /// </summary>
    protected override void HandleBusinessObjectsSet()
    {
      if (mResources != null)
      {
        mResources.Clear();
        mResources.AddRange(mObjects);
        mResourceType = ResourceZero.ResourceType;
        LoadCostDataTable();
        UpdateTreeReadOnly();
        // Expands the first tree node, which needs the table to have produced at least one row.
        mParentForm.treeCosts.Nodes.FirstNode.Expanded = true;
        UpdateCostAndQuoteTabs();
        UpdateBillingIndicators();
      }
    }

    /// <summary>
    /// Drops the removed resource and refreshes; when the last one is removed, nothing is
    /// refreshed.
    /// </summary>
    protected override void HandleBusinessObjectRemoved(BusinessObject businessObject)
    {
      // if we're dying anyways, no point
      if (!mIgnoreIndividualObjectRemoved)
      {
        mResources.Remove(businessObject);
        if (mResources.Count > 0)
        {
          LoadCostDataTable();
          UpdateCostAndQuoteTabs();
          UpdateBillingIndicators();
        }
      }
    }

    private void HandleFormAboutToClose(object sender, EventArgs e)
    {
      mIgnoreIndividualObjectRemoved = true;
    }

    private void HandleCurrentDisplayCurrencyChanged(object sender, CurrentDisplayCurrencyChangedEventArgs e)
    {
      // mJob?.Code is null when there is no job, so the event is then handled only if its JobCode
      // is also null.
      if (e.JobCode != mJob?.Code)
      {
        return;
      }

      LoadCostDataTable();
    }

    /// <summary>
    /// The Amount column's currency and unit formatting depend on this setting, so the table is
    /// reloaded.
    /// </summary>
    private void HandleUnitOfMasureViewModeUpdated(object sender, UnitOfMeasureViewModeUpdatedEventArgs e)
    {
      LoadCostDataTable();
    }

    /// <summary>
    /// Reloads only when a currency whose Code changed is the displayed currency of one of the
    /// edited resources.
    /// </summary>
    private void HandleCurrenciesUpdated(BusinessObjectsUpdatedEventArgs e)
    {
      if (ResourceZero != null)
      {
        ArrayList myResources = (ArrayList)mResources.Clone();
        bool refreshUI = false;

        foreach (BusinessObjectUpdatedEventArgs args in e.UpdatedArgsList)
        {
          if (args.Contains("Code"))
          {
            foreach (Resource resource in myResources)
            {
              if (object.Equals(resource.DisplayedCurrency, args.UpdatedObject))
              {
                refreshUI = true;
                break;
              }
            }
          }
        }

        if (refreshUI)
        {
          LoadCostDataTable();
        }
      }
    }

    /// <summary>
    /// Loads on the GUI thread; off it, BeginInvoke queues the load and returns at once, so the
    /// table is not yet updated when this method returns.
    /// </summary>
    private void LoadCostDataTable()
    {
      if (GuiThreadInvoker.InvokeRequired)
      {
        GuiThreadInvoker.BeginInvoke(new MethodInvoker(LoadCostDataTableWork));
      }
      else
      {
        LoadCostDataTableWork();
      }
    }

    /// <summary>
    /// Fills or refreshes one row per listed category: parent links, caption, merged amount and
    /// determinant cells. Skipped after disposal and while another load or value change holds
    /// mIsCostTableUpdating.
    /// </summary>
    private void LoadCostDataTableWork()
    {
      if (!IsHDDisposed && !mIsCostTableUpdating)
      {
        // When the displayed currency varies across resources, every Amount is stored as NaN and
        // shown as variation text.
        bool isUnitVaries = DisplayedCurrency == CurrencyUtils.VariesCurrency;
        // The Amount format is registered again on each load so it follows the current displayed
        // currency.
        mDpController.AddTreeListColumn(mParentForm.colAmount, DecimalPrecision.ResourceUnitCostRate, FieldFormat.Currency, DisplayedCurrency);
        mIsCostTableUpdating = true;

        double[] amounts = new double[mCostCategories.Count];
        double[] amountDeterminants = new double[mDoubleDeterminants.Count];
        double[] boolDeterminants = new double[mBoolDeterminants.Count];
        Guid[] guidDeterminants = new Guid[mGuidDeterminants.Count];

        PrepareCostsAndDeterminants(out amounts, out amountDeterminants, out boolDeterminants, out guidDeterminants);

        // The first load adds rows; later loads overwrite rows found by UID, keeping the existing
        // tree nodes.
        bool reloadingCostData = (mCostData.Rows.Count > 0);

        mCostData.BeginLoadData();
        mParentForm.treeCosts.BeginUpdate();
        int index = -1;
        object[] itemArray;
        foreach (CostCategory costCategory in mCostCategories)
        {
          // Converts the category UID to the index used in the amounts array.
          index = (int)mUidToIndexMap[costCategory.UID];

          itemArray = new object[mCostData.Columns.Count];
          itemArray[mCostData.Columns[CostDataKeyFieldName].Ordinal] = costCategory.UID;

          // No parent gives -1 (top-level); a listed parent gives its UID; an unlisted parent
          // gives 0, placing the row under the root row.
          itemArray[mCostData.Columns[CostDataParentFieldName].Ordinal] = costCategory.Parent == null ? CostDataNullUid : mParentCostUids.Contains(costCategory.Parent.UID) ? costCategory.Parent.UID : CostDataRootUid;
          itemArray[mCostData.Columns[CostDataOtherFieldName].Ordinal] = costCategory.Other == null ? CostDataNullUid : costCategory.Other.UID;

          itemArray[mCostData.Columns[mParentForm.colCategory.FieldName].Ordinal] = costCategory.Caption;
          // The category and amount cells are placed by the form columns' field names, which must
          // match columns in mCostData.
          itemArray[mCostData.Columns[mParentForm.colAmount.FieldName].Ordinal] = isUnitVaries ? double.NaN : amounts[index];

          if (mCostDeterminantMap[costCategory.UID] != null)
          {
            CostUidToDeterminantIndexes determinantMap = (CostUidToDeterminantIndexes)mCostDeterminantMap[costCategory.UID];

            if (determinantMap.mIsPercentIndex != -1 && !mHidePercentTreeColumn)
            {
              // Is Percent, when shown, sits at ordinal mStaticColumnMaxIndex, which is 5.
              itemArray[mStaticColumnMaxIndex] = boolDeterminants[determinantMap.mIsPercentIndex];
            }

            double percentAmount = double.NaN;
            if (determinantMap.mPercentIndex != -1)
            {
              percentAmount = amountDeterminants[determinantMap.mPercentIndex];
              if (!mHidePercentTreeColumn)
              {
                // Percent follows Is Percent when that exists: ordinal 6 with Is Percent, 5
                // without.
                itemArray[mStaticColumnMaxIndex + (mHasIsPercentDeterminant ? 1 : 0)] = percentAmount;
              }
            }

            // A category owning Is Standard fills no cell; it refreshes the tax standard and sales
            // tax controls instead.
            if (determinantMap.mIsStandardIndex != -1)
            {
              UpdateControl("IsTaxStandard");
              UpdateControl("SalesTaxRate");
            }

            if (determinantMap.mIsTaxedIndex != -1)
            {
              // Is Taxed is at 5 plus one for each shown percent column; with both shown it is 7.
              itemArray[mStaticColumnMaxIndex + (mHasIsPercentDeterminant && !mHidePercentTreeColumn ? 1 : 0) + (mHasPercentDeterminant && !mHidePercentTreeColumn ? 1 : 0)] =
                  boolDeterminants[determinantMap.mIsTaxedIndex];
            }

            if (determinantMap.mIsInsuredIndex != -1)
            {
              // Is Insured follows Is Taxed; with both percent columns and Is Taxed present it is
              // 8.
              itemArray[mStaticColumnMaxIndex + (mHasIsPercentDeterminant && !mHidePercentTreeColumn ? 1 : 0) + (mHasPercentDeterminant && !mHidePercentTreeColumn ? 1 : 0) +
                  (mHasIsTaxedDeterminant ? 1 : 0)] = boolDeterminants[determinantMap.mIsInsuredIndex];
            }
          }

          // Cells left null in itemArray become DBNull, which marks a determinant the category
          // lacks and locks that cell.
          if (reloadingCostData)
          {
            mCostData.Rows.Find(costCategory.UID).ItemArray = itemArray;
          }
          else
          {
            mCostData.Rows.Add(itemArray);
          }
        }

        mCostData.EndLoadData();
        mParentForm.treeCosts.EndUpdate();

        // Cleared after both EndLoadData and EndUpdate so later loads can run.
        mIsCostTableUpdating = false;
      }
    }

    /// <summary>
    /// Starts from ResourceZero at SelectedScale, with bools turned into 1.0 and 0.0. When several
    /// resources are edited, or All Scales is shown with more than one scale, every other resource
    /// and scale pair is compared and any differing entry is replaced by NaN.
    /// </summary>
    private void PrepareCostsAndDeterminants(out double[] costs, out double[] doubleDeterminants, out double[] boolDeterminants, out Guid[] guidDeterminants)
    {
      costs = ResourceZero.GetDisplayedUnitCosts(SelectedScale, true);
      doubleDeterminants = ResourceZero.GetAmountDeterminants(SelectedScale);
      bool[] myBoolDeterminants = ResourceZero.GetBoolDeterminants(SelectedScale);

      guidDeterminants = ResourceZero.GetGuidDeterminants(SelectedScale);

      boolDeterminants = new double[myBoolDeterminants.Length];
      for (int j = 0; j < myBoolDeterminants.Length; j++)
      {
        boolDeterminants[j] = myBoolDeterminants[j] ? TrueDouble : FalseDouble;
      }

      // With one resource and one scale in view, ResourceZero's values are returned unchanged.
      if ((SelectedScale > 1 && mIsShowingAllScales) || mResources.Count > 1)
      {
        double[] tempCosts;
        double[] tempDoubleDeterminants;
        // Allocated once and reused for every pair, sized like ResourceZero's bool array.
        double[] tempBoolDeterminants = new double[boolDeterminants.Length];
        bool[] tempOriginalBoolDeterminants;
        Guid[] tempGuidDeterminants;

        for (int i = 0; i < mResources.Count; i++)
        {
          // In All Scales mode each resource is compared over scales 1..SelectedScale; otherwise
          // only at the selected scale.
          for (int resourceScale = (mIsShowingAllScales ? 1 : SelectedScale); resourceScale <= SelectedScale; resourceScale++)
          {
            // the first resource's selected scale has already been loaded above
            if (i != 0 || resourceScale != SelectedScale)
            {
              tempCosts = ((Resource)mResources[i]).GetDisplayedUnitCosts(resourceScale, true);
              tempDoubleDeterminants = ((Resource)mResources[i]).GetAmountDeterminants(resourceScale);
              tempOriginalBoolDeterminants = ((Resource)mResources[i]).GetBoolDeterminants(resourceScale);
              tempGuidDeterminants = ((Resource)mResources[i]).GetGuidDeterminants(resourceScale);

              for (int j = 0; j < tempOriginalBoolDeterminants.Length; j++)
              {
                tempBoolDeterminants[j] = tempOriginalBoolDeterminants[j] ? TrueDouble : FalseDouble;
              }

              for (int j = 0; j < costs.Length; j++)
              {
                // double.Equals treats NaN as equal to NaN, so a marked entry stays marked.
                // Example: one resource at 20.00 and another at 25.00 give NaN, shown as variation
                // text; two at 20.00 keep 20.00.
                if (!costs[j].Equals(double.NaN) && costs[j] != tempCosts[j])
                {
                  costs[j] = double.NaN;
                }
              }

              for (int j = 0; j < doubleDeterminants.Length; j++)
              {
                if (!doubleDeterminants[j].Equals(double.NaN) && !doubleDeterminants[j].Equals(tempDoubleDeterminants[j]))
                {
                  doubleDeterminants[j] = double.NaN;
                }
              }

              for (int j = 0; j < boolDeterminants.Length; j++)
              {
                if (!boolDeterminants[j].Equals(double.NaN) && !boolDeterminants[j].Equals(tempBoolDeterminants[j]))
                {
                  boolDeterminants[j] = double.NaN;
                }
              }

              for (int j = 0; j < guidDeterminants.Length; j++)
              {
                if (!guidDeterminants[j].Equals(double.NaN) && !guidDeterminants[j].Equals(tempGuidDeterminants[j]))
                {
                  guidDeterminants[j] = Variation.VariationGuid;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Amount and Percent cells holding NaN display the variation text instead of a number.
    /// </summary>
    private void HandleTreeListGetNodeDisplayValue(object sender, DevExpress.XtraTreeList.GetNodeDisplayValueEventArgs e)
    {
      if (e.Column.FieldName == mParentForm.colAmount.FieldName || e.Column.FieldName == " Percent")
      {
        if (!Convert.IsDBNull(e.Value) && e.Value.Equals(double.NaN))
        {
          e.Value = Variation.VariationText;
        }
      }
    }

    /// <summary>
    /// Amount and Percent cells holding NaN are drawn in the variation color; DBNull cells are left
    /// alone.
    /// </summary>
    private void HandleTreeListGetCustomNodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
    {
      if (!Convert.IsDBNull(e.Node[e.Column.FieldName]))
      {
        if (e.Column.FieldName == mParentForm.colAmount.FieldName || e.Column.FieldName == " Percent")
        {
          if (e.Node[e.Column.FieldName].Equals(double.NaN))
          {
            ModifyAppearence(e.Appearance, Variation.ColorV, e.Appearance.Font, e.Appearance.TextOptions.HAlignment);
          }
        }
      }
    }

    /// <summary>
    /// Cells holding DBNull, where the category lacks that determinant, get the locked editor
    /// instead of the column's own editor.
    /// </summary>
    private void HandleTreeListGetCustomNodeCellEdit(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
    {
      if (e.RepositoryItem != null && Convert.IsDBNull(e.Node[e.Column.FieldName]))
      {
        e.RepositoryItem = mParentForm.ritxtLocked;
      }
    }

    /// <summary>
    /// For the focused row, makes each column at or right of Amount read-only when its cell is
    /// DBNull, any affected cost reports it read-only, or it is Amount while the currency varies;
    /// unmapped columns are read-only.
    /// </summary>
    private void HandleTreeListFocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
    {
      if (e.Node != null)
      {
        int uid = (int)e.Node[CostDataKeyFieldName];
        bool isUnitVaries = DisplayedCurrency == CurrencyUtils.VariesCurrency;

        foreach (TreeListColumn column in mParentForm.treeCosts.Columns)
        {
          // Only columns from Amount rightwards are considered; columns to its left keep their
          // settings.
          if (column.VisibleIndex >= mParentForm.colAmount.VisibleIndex)
          {
            string columnName = GetColumnName(uid, column.FieldName);
            if (columnName != null)
            {
              TreeListEx.SetColumnReadOnly(column, Convert.IsDBNull(e.Node[column.FieldName]) || IsColumnReadOnly(columnName) ||
                  (isUnitVaries && column.FieldName == mParentForm.colAmount.FieldName));
            }
            else
            {
              TreeListEx.SetColumnReadOnly(column, true);
            }
          }
        }
      }
    }

    /// <summary>
    /// True if any affected ResourceCost reports the column read-only for user input; in All Scales
    /// mode that is every cost of every resource, otherwise each resource's cost at the selected
    /// scale.
    /// </summary>
    private bool IsColumnReadOnly(string columnName)
    {
      if (columnName != null)
      {
        ArrayList resourceCosts = new ArrayList();
        if (mIsShowingAllScales)
        {
          foreach (Resource resource in mResources)
          {
            foreach (ResourceCost resourceCost in resource.Costs)
            {
              resourceCosts.Add(resourceCost);
            }
          }
        }
        else
        {
          // Costs is indexed by scale minus 1, so scale 2 reads Costs[1].
          int scaleSelected = SelectedScale - 1;
          foreach (Resource resource in mResources)
          {
            resourceCosts.Add(resource.Costs[scaleSelected]);
          }
        }

        foreach (ResourceCost resourceCost in resourceCosts)
        {
          if (resourceCost.IsColumnReadOnly(columnName, InputSource.User))
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Turns on the font, fore color and text option overrides so the given values take effect.
    /// </summary>
    private void ModifyAppearence(DevExpress.Utils.AppearanceObject appearance, System.Drawing.Color foreColor, System.Drawing.Font font, DevExpress.Utils.HorzAlignment horzAlignment)
    {
      appearance.Options.UseFont = true;
      appearance.Options.UseForeColor = true;
      appearance.Options.UseTextOptions = true;
      appearance.Font = font;
      appearance.ForeColor = foreColor;
      appearance.TextOptions.HAlignment = horzAlignment;
    }

    /// <summary>
    /// Writes the edited value back by closing the active editor.
    /// </summary>
    private void RepositoryItem_LostFocus(object sender, EventArgs e)
    {
      mParentForm.treeCosts.CloseEditor();
    }

    /// <summary>
    /// A fuel type change is applied with the resource cost handler switched off, so the cost
    /// updates it causes do not each reload the table; one explicit reload follows.
    /// </summary>
    protected override void HandleBusinessObjectChanged(Object sender, BusinessObject newValue)
    {
      if (((BusinessObjectLookUpController)sender).LookUp == mParentForm.lkupFuelType)
      {
        EnableResourceCostsHandler(false);
        base.HandleBusinessObjectChanged(sender, newValue);
        EnableResourceCostsHandler(true);
        LoadCostDataTable();
        UpdateFuelLabel();
      }
      else
      {
        base.HandleBusinessObjectChanged(sender, newValue);
      }
    }

    private void HandleFuelCostChanged(BusinessObjectsChangedEventArgs e)
    {
      UpdateFuelLabel();
    }

    private void HandleControlsUpdated(object sender, EventArgs e)
    {
      UpdateFuelLabel();
    }

    private void UpdateFuelLabel()
    {
    }

    private void UpdateTreeReadOnly()
    {
      HandleTreeListFocusedNodeChanged(mParentForm.treeCosts, new DevExpress.XtraTreeList.FocusedNodeChangedEventArgs(null, mParentForm.treeCosts.FocusedNode));
    }

    #region HandleValueChanged

    /// <summary>
    /// The guard flag is held while the base class writes the value, so notifications it causes do
    /// not reload mid-change; one load follows. Skipped while the base is updating controls or
    /// another load or change is running.
    /// </summary>
    protected override void HandleValueChanged(Object sender, EventArgs args)
    {
      if (!mIsCostTableUpdating && ResourceZero != null && !IsUpdatingControls)
      {
        mIsCostTableUpdating = true;
        base.HandleValueChanged(sender, args);
        mIsCostTableUpdating = false;

        LoadCostDataTableWork();
      }
    }

    #endregion HandleValueChanged

    #region HandleCellValueChanged

    /// <summary>
    /// Parses the edited cell, then either reverts it when the target is read-only or writes it to
    /// the resources as a unit cost or determinant, according to the focused column.
    /// </summary>
    private void HandleCellValueChanged(Object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
    {
      try
      {
        if (mParentForm.treeCosts.FocusedColumn != null && mParentForm.treeCosts.FocusedNode != null)
        {
          string columnName = mParentForm.treeCosts.FocusedColumn.FieldName;

          // The node key is the category UID, not an array index; the index comes from
          // mUidToIndexMap.
          int baseCostIndex = (int)mParentForm.treeCosts.FocusedNode[CostDataKeyFieldName];
          DataRow dataRow = mCostData.Rows.Find(baseCostIndex);
          string indexedColumnName = GetColumnName(baseCostIndex, columnName);

          IFormatProvider formatProvider = null;
          if (mParentForm.treeCosts.FocusedColumn.Format != null)
          {
            formatProvider = mParentForm.treeCosts.FocusedColumn.Format.Format;
          }
          // Null, DBNull or empty input becomes 0; otherwise the text is parsed with the column's
          // format provider, allowing surrounding spaces, a sign, a decimal point, thousands
          // separators and an exponent.
          double newAmount = (Convert.IsDBNull(e.Value) || e.Value == null || e.Value.ToString().Length == 0) ? FalseDouble :
              NumberParser.ParseDouble(e.Value.ToString(), formatProvider, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign |
              NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent);

          // An edit to a read-only target is undone by recomputing read-only columns and reloading
          // the table from the resources.
          if (IsColumnReadOnly(indexedColumnName))
          {
            UpdateTreeReadOnly();
            LoadCostDataTable();
          }
          else if (columnName == mParentForm.colAmount.FieldName)
          {
            SetResourceCost((int)mUidToIndexMap[dataRow[CostDataKeyFieldName]], newAmount);
          }
          else
          {
            // The four determinant cases below look their index up in this map entry.
            CostUidToDeterminantIndexes costDeterminantMap = (CostUidToDeterminantIndexes)mCostDeterminantMap[(int)dataRow[CostDataKeyFieldName]];
            switch (mParentForm.treeCosts.FocusedColumn.FieldName)
            {
              case " Percent":
                SetResourceDeterminant(costDeterminantMap.mPercentIndex, newAmount);
                break;
              case " Is Insured":
                // Bool columns compare the parsed number with 1.0, so any other value writes
                // false.
                SetResourceDeterminant(costDeterminantMap.mIsInsuredIndex, newAmount == TrueDouble, "Is Insured");
                break;
              case " Is Standard":
                SetResourceDeterminant(costDeterminantMap.mIsStandardIndex, newAmount == TrueDouble, "Is Standard");
                break;
              case " Is Taxed":
                SetResourceDeterminant(costDeterminantMap.mIsTaxedIndex, newAmount == TrueDouble, "Is Taxed");
                break;
            }
          }
        }
      }
      catch (FormatException)
      {
      }
      catch (Exception ex)
      {
        // Failures other than a parse error are logged at production level and shown to the user;
        // a parse error is ignored.
        LogManager.Log(Level.PRODUCTION, ex);
        ErrorHandler.Instance.ShowError(UIContent.RepositoryItemUnexpectedError, ex.Message);
      }
    }

    #endregion HandleCellValueChanged	
		
    #region Leave
			
    private void HandleTreeListLeft(Object sender, EventArgs e)
    {
    }

    #endregion Leave
		
    #region Setting Resource Costs and Determinants Properly

    /// <summary>
    /// Builds the task name before requesting the work so it records the values before the change,
    /// then queues static SetResourceCosts with the resources and mScales and marks the record
    /// dirty.
    /// </summary>
    private void SetResourceCost(int index, double amount)
    {
      String taskName = GenerateResourceTaskName(index, amount);
      // The target method is named by string; the arguments after the task name must match the
      // SetResourceCosts parameter list.
      BusinessObjectFactory.RequestWork(mJobArray, GetType(), "SetResourceCosts", false, false, taskName, mResources, mScales, index, amount);
      SetRecordDirty();
    }

    /// <summary>
    /// Builds the log text for a unit cost change: with one resource a single formatted entry, with
    /// several a notes string listing each resource's old value.
    /// </summary>
    private string GenerateResourceTaskName(int index, double amount)
    {
      String taskName = "";
      Resource resource = null;
      String costName = ((CostCategory)CostCategoryManager.CostCategories[index]).Caption;

      if (mResources.Count == 1)
      {
        resource = (Resource)mResources[0];
        // Old values are read at scale 1, whatever scales are being edited.
        UnitQuantity oldUnitCost = resource.GetUnitCost(1, index, false);
        IFormatProvider formatProvider;
        string format = DecimalPrecisionController.GetFormatString(DecimalPrecision.ResourceUnitCostRate, FieldFormat.Currency, resource.DisplayedCurrency, out formatProvider);

        taskName = BusinessObjectFactory.ConstructFormattedLogEntry(resource.Costs[0],
            costName,
            oldUnitCost,
            amount,
            null,
            formatProvider,
            format);
      }
      else
      {
        StringBuilder oldResourceValuesDescriptor = new StringBuilder("Multiple resources modified: ");
        IFormatProvider formatProvider = null;
        string format = null;
        ICurrency displayedCurrency = null;
        for (int i = 0; i < mResources.Count; i++)
        {
          resource = (Resource)mResources[i];
          ICurrency tempDisplayedCurrency = resource.DisplayedCurrency;

          // The common currency is kept only while every resource displays the same currency
          // instance; one difference sets it to null.
          if (i == 0)
          {
            displayedCurrency = tempDisplayedCurrency;
          }
          else if (!ReferenceEquals(displayedCurrency, tempDisplayedCurrency))
          {
            displayedCurrency = null;
          }

          format = DecimalPrecisionController.GetFormatString(DecimalPrecision.ResourceUnitCostRate, FieldFormat.Currency, tempDisplayedCurrency, out formatProvider);
          oldResourceValuesDescriptor.AppendFormat("{0} OldValue: {1}; ", resource, string.Format(formatProvider, format, resource.GetUnitCost(1, index)));
        }

        // Removes the trailing semicolon and space, then caps the notes at 2000 characters.
        oldResourceValuesDescriptor.Remove(oldResourceValuesDescriptor.Length - 2, 2);
        if (oldResourceValuesDescriptor.Length > 2000)
        {
          oldResourceValuesDescriptor.Length = 2000;
        }

        // Mixed currencies fall back to the job's display currency for formatting the new value.
        if (displayedCurrency == null)
        {
          displayedCurrency = CurrencyFactory.GetFactory().GetDisplayCurrency(mJob, true);
        }
        format = DecimalPrecisionController.GetFormatString(DecimalPrecision.ResourceUnitCostRate, FieldFormat.Currency, displayedCurrency, out formatProvider);
        taskName = BusinessObjectFactory.ConstructFormattedLogEntry(ResourceCostFactory.GetFactory().ToString(),
            ((Resource)mResources[0]).ReadableName + " (see Notes)",
            costName,
            "see Notes",
            amount,
            oldResourceValuesDescriptor.ToString(),
            formatProvider,
            format);
      }
      return taskName;
    }

    /// <summary>
    /// Picks the determinant lookup by the runtime type of value (double, bool or Guid); doubles
    /// also get a percent format. Old values come from scale 1: one resource is named directly,
    /// several are listed in notes capped at 2000 characters.
    /// </summary>
    private string GenerateDeterminantTaskName(int index, Object value, string attribute)
    {
      string taskName = "";
      Determinant determinant = null;
      string format = null;
      Object attributeValue = null;
      if (value is Double)
      {
        determinant = CostCategoryManager.GetAmountDeterminant(index);
        format = DecimalPrecisionController.GetFormatString(DecimalPrecision.WageScale, FieldFormat.Percent);
        attributeValue = 0;
      }
      else if (value is Boolean)
      {
        determinant = CostCategoryManager.GetBoolDeterminant(index);
        attributeValue = false;
      }
      else if (value is Guid)
      {
        determinant = CostCategoryManager.GetGuidDeterminant(index);
        attributeValue = Guid.Empty;
      }
      // The optional attribute, such as Is Taxed, is appended to the descriptor.
      string attributeDescriptor = attribute == null ? "Set Resource Determinants" : "Set Resource Determinants: " + attribute;

      if (mResources.Count == 1)
      {
        Resource resource = (Resource)mResources[0];
        if (value is Double)
        {
          attributeValue = resource.GetAmountDeterminant(1, index);
        }
        else if (value is Boolean)
        {
          attributeValue = resource.GetBoolDeterminant(1, index);
        }
        else if (value is Guid)
        {
          attributeValue = resource.GetGuidDeterminant(1, index);
        }

        attributeDescriptor = BusinessObjectFactory.ConstructLogDescriptor(resource) + " " + attributeDescriptor;

        taskName = BusinessObjectFactory.ConstructFormattedLogEntry(ResourceFactory.GetFactory().ToString(), attributeDescriptor, determinant.Name, attributeValue, value, null, null, format);
      }
      else
      {
        StringBuilder oldResourceValuesDescriptor = new StringBuilder("Multiple resources modified: ");
        foreach (Resource resource in mResources)
        {
          if (value is Double)
          {
            attributeValue = resource.GetAmountDeterminant(1, index);
            if (format != null)
            {
              attributeValue = ((double)attributeValue).ToString(format);
            }
          }
          else if (value is Boolean)
          {
            attributeValue = resource.GetBoolDeterminant(1, index);
          }
          else if (value is Guid)
          {
            attributeValue = resource.GetGuidDeterminant(1, index);
          }
          oldResourceValuesDescriptor.AppendFormat("{0} Old Value: {1}; ", resource, attributeValue);
        }
        oldResourceValuesDescriptor.Remove(oldResourceValuesDescriptor.Length - 2, 2);
        if (oldResourceValuesDescriptor.Length > 2000)
        {
          oldResourceValuesDescriptor.Length = 2000;
        }

        taskName = BusinessObjectFactory.ConstructFormattedLogEntry(ResourceFactory.GetFactory().ToString(), attributeDescriptor + " (see Notes)", determinant.Name, "see Notes", value, oldResourceValuesDescriptor.ToString(), null, format);
      }
      return taskName;
    }

    /// <summary>
    /// Each overload builds its task name, queues the matching static SetResourceDeterminants
    /// overload for mScales and marks the record dirty.
    /// </summary>
    private void SetResourceDeterminant(int index, double val)
    {
      string taskName = GenerateDeterminantTaskName(index, val, null);
      BusinessObjectFactory.RequestWork(mJobArray, GetType(), "SetResourceDeterminants", false, false, taskName, mResources, mScales, index, val);
      SetRecordDirty();
    }

    private void SetResourceDeterminant(int index, bool val, string attribute)
    {
      string taskName = GenerateDeterminantTaskName(index, val, attribute);
      BusinessObjectFactory.RequestWork(mJobArray, GetType(), "SetResourceDeterminants", false, false, taskName, mResources, mScales, index, val);
      SetRecordDirty();
    }

    private void SetResourceDeterminant(int index, Guid val)
    {
      string taskName = GenerateDeterminantTaskName(index, val, null);
      BusinessObjectFactory.RequestWork(mJobArray, GetType(), "SetResourceDeterminants", false, false, taskName, mResources, mScales, index, val);
      SetRecordDirty();
    }

    /// <summary>
    /// Runs as the queued work: every resource and scale write happens inside one batch on the
    /// first resource's job, so resources must not be empty. Two resources with scales [1, 2, 3]
    /// make 6 SetDisplayedUnitCost calls.
    /// </summary>
    private static void SetResourceCosts(ArrayList resources, ArrayList scales, int index, double amount)
    {
      Job job = ((Resource)resources[0]).JobAttachedTo;
      ResourceFactory.GetFactory().BeginBatchOperation(job);
      foreach (Resource resource in resources)
      {
        foreach (int scale in scales)
        {
          resource.SetDisplayedUnitCost(scale, index, amount);
        }
      }
      ResourceFactory.GetFactory().EndBatchOperation(job);
    }

    /// <summary>
    /// Same batch pattern as SetResourceCosts, writing an amount determinant for each resource and
    /// scale.
    /// </summary>
    private static void SetResourceDeterminants(ArrayList resources, ArrayList scales, int index, double val)
    {
      Job job = ((Resource)resources[0]).JobAttachedTo;
      ResourceFactory.GetFactory().BeginBatchOperation(job);
      foreach (Resource resource in resources)
      {
        foreach (int scale in scales)
        {
          resource.SetAmountDeterminant(scale, index, val);
        }
      }
      ResourceFactory.GetFactory().EndBatchOperation(job);
    }

    /// <summary>
    /// Same batch pattern, writing a bool determinant.
    /// </summary>
    private static void SetResourceDeterminants(ArrayList resources, ArrayList scales, int index, bool val)
    {
      Job job = ((Resource)resources[0]).JobAttachedTo;
      ResourceFactory.GetFactory().BeginBatchOperation(job);
      foreach (Resource resource in resources)
      {
        foreach (int scale in scales)
        {
          resource.SetBoolDeterminant(scale, index, val);
        }
      }
      ResourceFactory.GetFactory().EndBatchOperation(job);
    }

    /// <summary>
    /// Same batch pattern, writing a Guid determinant.
    /// </summary>
    private static void SetResourceDeterminants(ArrayList resources, ArrayList scales, int index, Guid val)
    {
      Job job = ((Resource)resources[0]).JobAttachedTo;
      ResourceFactory.GetFactory().BeginBatchOperation(job);
      foreach (Resource resource in resources)
      {
        foreach (int scale in scales)
        {
          resource.SetGuidDeterminant(scale, index, val);
        }
      }
      ResourceFactory.GetFactory().EndBatchOperation(job);
    }

    #endregion Setting Resource Costs and Determinants Properly
		
		
    /// <summary>
    /// For the cost tree, reports the business column name of the focused cell and the ResourceCost
    /// objects it affects; when no name applies the input is disabled. Other controls go to the
    /// base class.
    /// </summary>
    protected override void HandleInputControlInfoRequested(InputControlEventArgs e)
    {
      if (!IsHDDisposed && e.Control == mParentForm.treeCosts && mResources != null && mParentForm.treeCosts.FocusedColumn != null && mParentForm.treeCosts.FocusedNode != null)
      {
        int baseCostIndex = (int)mParentForm.treeCosts.FocusedNode[CostDataKeyFieldName];

        // Rows with a UID not above CostDataRootUid, including the root row, get no column name
        // and are disabled below.
        if (baseCostIndex > CostDataRootUid)
        {
          e.ColumnName = GetColumnName(baseCostIndex, mParentForm.treeCosts.FocusedColumn.FieldName);

          if (e.ColumnName != null)
          {
            ArrayList resourceCosts = new ArrayList();
            if (mIsShowingAllScales)
            {
              foreach (Resource resource in mResources)
              {
                foreach (ResourceCost resourceCost in resource.Costs)
                {
                  resourceCosts.Add(resourceCost);
                }
              }
            }
            else
            {
              int scaleSelected = SelectedScale - 1;
              foreach (Resource resource in mResources)
              {
                // Deleted resources are skipped only in single-scale mode; All Scales mode
                // includes every resource.
                if (!resource.IsDeleted)
                {
                  resourceCosts.Add(resource.Costs[scaleSelected]);
                }
              }
            }
            e.BusinessObjects = resourceCosts;
          }
        }

        if (e.ColumnName == null)
        {
          e.Enabled = false;
        }
      }
      else
      {
        base.HandleInputControlInfoRequested(e);
      }
    }

    /// <summary>
    /// Maps a category UID and tree field to a ResourceCost column name: Amount becomes _UnitCost@
    /// plus the category index (index 4 gives _UnitCost@4), determinant fields become
    /// _DeterminantAmount@ or _DeterminantBool@ plus the determinant index. Returns null when the
    /// category lacks that determinant or the field is not handled, as with Is Percent.
    /// </summary>
    private string GetColumnName(int baseCostIndex, string treeFieldName)
    {
      string name = null;

      DataRow dataRow = mCostData.Rows.Find(baseCostIndex);
      if (treeFieldName == mParentForm.colAmount.FieldName)
      {
        name = "_UnitCost@" + mUidToIndexMap[dataRow[CostDataKeyFieldName]].ToString();
      }
      else
      {
        CostUidToDeterminantIndexes costDeterminantMap = (CostUidToDeterminantIndexes)mCostDeterminantMap[(int)dataRow[CostDataKeyFieldName]];

        if (costDeterminantMap != null)
        {
          switch (treeFieldName)
          {
            case " Percent":
              if (costDeterminantMap.mPercentIndex > -1)
              {
                name = "_DeterminantAmount@" + costDeterminantMap.mPercentIndex.ToString();
              }
              break;

            case " Is Insured":
              if (costDeterminantMap.mIsInsuredIndex > -1)
              {
                name = "_DeterminantBool@" + costDeterminantMap.mIsInsuredIndex.ToString();
              }
              break;
            case " Is Standard":
              if (costDeterminantMap.mIsStandardIndex > -1)
              {
                name = "_DeterminantBool@" + costDeterminantMap.mIsStandardIndex.ToString();
              }
              break;

            case " Is Taxed":
              if (costDeterminantMap.mIsTaxedIndex > -1)
              {
                name = "_DeterminantBool@" + costDeterminantMap.mIsTaxedIndex.ToString();
              }
              break;
          }
        }
      }
      return name;
    }

    /// <summary>
    /// Re-posts the event to the GUI thread through the base class's delegate; status changes for
    /// treeCosts that concern an edited resource recompute read-only columns, all others go to the
    /// base class.
    /// </summary>
    protected override void HandleInputStatusChanged(InputStatusEventArgs e)
    {
      if (!IsHDDisposed)
      {
        if (GuiThreadInvoker.InvokeRequired)
        {
          GuiThreadInvoker.BeginInvoke(mInputStatusChangedEventHandler, e);
        }
        else if (e.ControlName == "treeCosts" && e.ContainsAnyOf(mResources))
        {
          UpdateTreeReadOnly();
        }
        else
        {
          base.HandleInputStatusChanged(e);
        }
      }
    }

    /// <summary>
    /// Unregisters the configuration, factory, tree and form handlers using the stored delegates,
    /// then empties and disposes the cost table before base disposal.
    /// </summary>
    public override void HDDispose()
    {
      AppConfiguration.Instance.CurrentDisplayCurrencyChanged -= mCurrentDisplayCurrencyChangedHandler;
      AppConfiguration.Instance.UnitOfMeasureViewModeUpdated -= mUnitOfMasureViewModeUpdatedHandler;

      // Removed without a null check, so this needs Init to have run.
      mResourceCostFactory.RemoveBusinessObjectsUpdatedEventHandler(mJob, mResourceCostsUpdatedHandler);
      if (mResourcesUpdatedHandler != null)
      {
        ResourceFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(mJob, mResourcesUpdatedHandler);
      }
      CurrencyFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(mJob, mCurrenciesUpdatedHandler);

      FuelCostFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(mJob, mFuelTypeChangedHandler);
      UnitOfMeasureFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(mJob, mFuelTypeChangedHandler);

      mParentForm.treeCosts.GetNodeDisplayValue -= HandleTreeListGetNodeDisplayValue;
      mParentForm.treeCosts.CustomNodeCellEdit -= HandleTreeListGetCustomNodeCellEdit;
      mParentForm.treeCosts.NodeCellStyle -= HandleTreeListGetCustomNodeCellStyle;
      mParentForm.treeCosts.FocusedNodeChanged -= HandleTreeListFocusedNodeChanged;
      mParentForm.treeCosts.CellValueChanged -= HandleCellValueChanged;
      mParentForm.treeCosts.Leave -= HandleTreeListLeft;
      mParentForm.VisibleChanged -= HandleParentFormVisibleChanged;
      FormAboutToClose -= HandleFormAboutToClose;
      ControlsUpdated -= HandleControlsUpdated;

      // The table is null if Init never ran.
      if (mCostData != null)
      {
        mCostData.Clear();
        mCostData.PrimaryKey = null;
        mCostData.Rows.Clear();
        mCostData.Columns.Clear();
        mCostData.Constraints.Clear();
        mCostData.ParentRelations.Clear();
        mCostData.Dispose();
      }

      base.HDDispose();
    }

    /// <summary>
    /// Utility class that represents the map of cost UIDs to indexes for their respective determinants.
    /// </summary>
    private class CostUidToDeterminantIndexes
    {
      public CostUidToDeterminantIndexes()
      {
      }
      /// <summary>
      /// -1 means the category has no determinant of that kind; otherwise the value indexes the
      /// matching determinant array.
      /// </summary>
      public int mPercentIndex = -1;
      public int mIsPercentIndex = -1;
      public int mIsTaxedIndex = -1;
      public int mIsInsuredIndex = -1;
      public int mIsStandardIndex = -1;
      public int mIsByConsumptionIndex = -1;
    }
  }
}
#region DisableWarnings
#pragma warning restore 1591
#endregion
