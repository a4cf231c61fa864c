/*
 * Edits the properties of one or more jobs in a tabbed form. Init binds each control to a job
 * column through a RecordDialogController, and HandleBusinessObjectsSet re-reads the edited jobs.
 * It then enables, disables or removes features depending on whether exactly one fully loaded job
 * is selected. Most edits go through the controller's bindings, or through request objects pushed
 * on its UndoController so they can be undone. Factory events for jobs, users, resource filters
 * and resource assemblies are subscribed during setup, several are marshalled to the GUI thread
 * behind a pending flag, and they are unsubscribed in HDDispose. Shift rates and schedule tag
 * toggles run as static worker methods, invoked by name, that return an inverse request carrying
 * the old values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Views.Base;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.NetworkServices.Common;
using TalvoNix.ResourceServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.ActiveDirectoryServices;

namespace TalvoNix.ResourceServices.GUI
{
	/// <summary>
	/// Implements IRecordDialog so a RecordDialogController can drive it. Init may run more than
	/// once on one instance: only the first call binds controls and hooks most events, and each
	/// call refreshes the state that depends on the selected jobs.
	/// </summary>
	public class JobPropertiesDialog : TalvoNix.UserInterface.JobPropertiesForm, IRecordDialog
	{
		/// <summary>
		/// A check-box row in one resource filter list. It carries the resource type, field, filter
		/// type and value needed to create a ResourceFilter when the user checks it. RealFilter
		/// points at the stored filter when one exists, so the row is checked exactly when
		/// RealFilter is not null.
		/// </summary>
		private class ResourceFilterListViewItem : ListViewItem
		{
			public FilterableObjectTypes ResourceType;

			public FilterFields FilterField;

			public FilterTypes FilterType;

			public string Description;

			/// <summary>
			/// Null when no stored filter matches this row. The RealFilter setter keeps Checked and
			/// Tag in step with it.
			/// </summary>
			private ResourceFilter mRealFilter;

			/// <summary>
			/// Caption fixed at construction from the filter type; used as Text and returned by
			/// ToString.
			/// </summary>
			private string mDisplayString;

			public ResourceFilter RealFilter
			{
				get
				{
					return mRealFilter;
				}
				set
				{
					mRealFilter = value;
					// Tag holds the checked state as a boxed bool so the sorter can group checked
					// rows first. When the item already sits in a list view, changing Checked
					// raises ItemCheck, which is why RefreshListView sets
					// mIgnoreResourceFilterCheckedChanged while it assigns filters.
					Tag = (Checked = mRealFilter != null);
				}
			}

			/// <summary>
			/// Builds a row from an existing stored filter, copying its type, field and
			/// description. The row starts checked because RealFilter is then non-null.
			/// </summary>
			public ResourceFilterListViewItem(ResourceFilter filter)
				: this(filter.ResourceType, filter.FilterField, filter.FilterType, filter.Description)
			{
				RealFilter = filter;
			}

			/// <summary>
			/// Only Value rows keep the description. All, None, Blanks and NonBlanks rows store an
			/// empty description and show a fixed caption, so a Blanks row built with description
			/// "X" still displays UIContent.FilterBlanks and later passes "" to SetFilter.
			/// </summary>
			public ResourceFilterListViewItem(FilterableObjectTypes resourceType, FilterFields field, FilterTypes type, string description)
			{
				this.ResourceType = resourceType;
				FilterField = field;
				FilterType = type;
				if (type == FilterTypes.Value)
				{
					Description = description;
				}
				else
				{
					Description = "";
				}
				// If FilterType matches none of these cases, mDisplayString stays null and Text is
				// set to null.
				switch (FilterType)
				{
				case FilterTypes.All:
					mDisplayString = UIContent.FilterAll;
					break;
				case FilterTypes.None:
					mDisplayString = UIContent.FilterNone;
					break;
				case FilterTypes.Blanks:
					mDisplayString = UIContent.FilterBlanks;
					break;
				case FilterTypes.NonBlanks:
					mDisplayString = UIContent.FilterNonBlanks;
					break;
				case FilterTypes.Value:
					mDisplayString = Description;
					break;
				}
				Text = mDisplayString;
			}

			public override string ToString()
			{
				return mDisplayString;
			}
		}

        /// <summary>
        /// Raised by the plug-days button with the first selected job as argument. Because the
        /// event is static, a handler attached once receives clicks from every instance of this
        /// dialog.
        /// </summary>
        public static event JobEventHandler RecalculatePlugDays;
		/// <summary>
		/// Comparer for the filter lists. Rows are grouped by filter type first, then checked rows
		/// come before unchecked ones, and only then are rows ordered by text in the current
		/// direction. Constructing it installs it on the list view and hooks that list's column
		/// clicks.
		/// </summary>
		private class ResourceFilterListViewSorter : IComparer
		{
			private int mColumnIndex;

			private ListView mListView;

			private SortOrder mSorting;

			public SortOrder Sorting
			{
				get
				{
					return mSorting;
				}
				set
				{
					mSorting = value;
				}
			}

			public int ColumnIndex
			{
				get
				{
					return mColumnIndex;
				}
				set
				{
					mColumnIndex = value;
				}
			}

			public ResourceFilterListViewSorter(ListView listView, int columnIndex)
			{
				mColumnIndex = columnIndex;
				mListView = listView;
				// Installing itself as ListViewItemSorter makes every Sort call on the list use
				// Compare, including the one at the end of RefreshListView.
				mListView.ListViewItemSorter = this;
				mListView.ColumnClick += HandleClick;
				// The starting direction is copied from the list view's Sorting at construction
				// time.
				mSorting = mListView.Sorting;
			}

			int IComparer.Compare(object a, object b)
			{
				int num = 0;
				ResourceFilterListViewItem resourceFilterListViewItem = (ResourceFilterListViewItem)a;
				ResourceFilterListViewItem resourceFilterListViewItem2 = (ResourceFilterListViewItem)b;
				// Filter types compare by their numeric enum values, so the group order follows
				// the enum numbering whatever the text direction is.
				num = ((int)resourceFilterListViewItem.FilterType).CompareTo((int)resourceFilterListViewItem2.FilterType);
				if (num == 0)
				{
					bool check = resourceFilterListViewItem.Tag != null && (bool)resourceFilterListViewItem.Tag;
					// The operands are swapped so that a checked row sorts first. If a is checked
					// and b is not, false.CompareTo(true) gives -1 and a goes first. A null Tag
					// counts as unchecked.
					num = ((resourceFilterListViewItem2.Tag != null && (bool)resourceFilterListViewItem2.Tag).CompareTo(check));
					if (num == 0)
					{
						// When Sorting is None, num stays 0, so rows of the same type and check
						// state keep no defined order among themselves.
						switch (mSorting)
						{
						case SortOrder.Ascending:
							num = resourceFilterListViewItem.Text.CompareTo(resourceFilterListViewItem2.Text);
							break;
						case SortOrder.Descending:
							num = resourceFilterListViewItem2.Text.CompareTo(resourceFilterListViewItem.Text);
							break;
						}
					}
				}
				return num;
			}

			/// <summary>
			/// Clicking the current column flips the direction, and clicking another column makes
			/// that column current with ascending order. Compare only reads Text, so the column
			/// index only decides whether a click toggles. Exceptions from sorting are logged
			/// instead of propagating to the click.
			/// </summary>
			public void HandleClick(object sender, ColumnClickEventArgs e)
			{
				try
				{
					if (mColumnIndex == e.Column)
					{
						mSorting = ((mSorting == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending);
					}
					else
					{
						mColumnIndex = e.Column;
						mSorting = SortOrder.Ascending;
					}
					((ListView)sender).Sort();
				}
				catch (Exception ex)
				{
					LogManager.Log(ex);
				}
			}
		}

		/// <summary>
		/// True only during the Init call that first receives a controller. It gates the one-time
		/// binding and event hookup.
		/// </summary>
		private bool mIsFirstInit;

		/// <summary>
		/// Owns the bindings, the undo stack and the list of edited jobs. Assigned on every Init
		/// call.
		/// </summary>
		private RecordDialogController mRecordDialogController;

		/// <summary>
		/// The controller's Job. Shift-rate and schedule-tag requests name it as the job being
		/// mutated, while mFirstJob is the record the worker methods actually write to.
		/// </summary>
		private Job mJob;

		/// <summary>
		/// The first edited job, or null when the controller returns an empty list. Single-job
		/// features such as users, filters, grids and the maintenance assembly read and write only
		/// this job.
		/// </summary>
		private Job mFirstJob;

		/// <summary>
		/// All edited jobs, as returned by GetBusinessObjects. Exposed through Jobs and passed to
		/// the column events that apply to every selected job.
		/// </summary>
		private ArrayList mJobs;

		/// <summary>
		/// True when more than one job is edited. Grids, filter lists, user access and lookups are
		/// disabled or removed in that case.
		/// </summary>
		private bool mIsMultiSelect;

		/// <summary>
		/// True only if every edited job reports IsLoaded. When false, the OK button is captioned
		/// Save and HandleCommitted saves the jobs itself.
		/// </summary>
		private bool mAreAllJobsLoaded;

		/// <summary>
		/// Register controllers for the grid tabs. Each is created once for a single loaded job,
		/// kept across later Init calls, and added as a child of the undo controller so grid edits
		/// share the dialog's undo stack.
		/// </summary>
		private RegisterController mFuelCostRegisterController;

		private RegisterController mScheduleLoginRegisterController;

		private RegisterController mForecastMethodRegisterController1;

		private RegisterController mForecastMethodRegisterController2;

		private RegisterController mAlternatesRegisterController;

		/// <summary>
		/// Resource type currently selected in lvwResourceTypes. RefreshListViews sets it and
		/// RefreshListView reads it.
		/// </summary>
		private FilterableObjectTypes mCurrentResourceType;

		/// <summary>
		/// One delegate instance, so the same handler can be attached to several factories and
		/// later removed from each of them in HDDispose. It stays null until the resource filter
		/// lists are first set up.
		/// </summary>
		private BusinessObjectFactory.BusinessObjectsChangedEventHandler mFilteredObjectsChangedHandler;

		/// <summary>
		/// Set while RefreshListView rebuilds items, so the ItemCheck events raised by assigning
		/// RealFilter neither create nor clear filters.
		/// </summary>
		private bool mIgnoreResourceFilterCheckedChanged;

		/// <summary>
		/// Maps each lookup factory to the list view that shows its values. It stays null until the
		/// resource filter tab is first set up, and its values are the lists RefreshListViews
		/// walks.
		/// </summary>
		private Hashtable mListViewsByFactory;

		/// <summary>
		/// Kept so the binding can be pointed at the first job for a single selection, or disabled
		/// otherwise.
		/// </summary>
		private LookUpEditPropertyBinding mDefaultCurrencyBinding;

		private LookUpEditPropertyBinding mScheduleCurrencyBinding;

		/// <summary>
		/// Kept so the QueryPopUp handlers can reload the binding's choices.
		/// </summary>
		private ComboBoxEditPropertyBinding mScheduleInstanceBinding;

		private ComboBoxEditPropertyBinding mScheduleDatabaseBinding;

		private LookUpEditPropertyBinding mEquipMaintenanceAssemblyBinding;

		/// <summary>
		/// Restrict-access binding. It is disabled on cloud deployments each time the form becomes
		/// visible.
		/// </summary>
		private CheckBoxPropertyBinding mRestrictUsers;

		/// <summary>
		/// Each of these flags is true while a refresh is queued with BeginInvoke, so a burst of
		/// factory events queues only one refresh. The refresh method clears its own flag when it
		/// runs.
		/// </summary>
		private bool mIsRefreshResourceFiltersInvoked;

		private bool mIsSetupUserAccessInvoked;

		private bool mIsSetupResourceAssembliesInvoked;

		/// <summary>
		/// Read-only bindings for the schedule tag text boxes, in the order of
		/// PrimaveraScheduleHelper.JobScheduleTagColumnNames. The toggle button reads their column
		/// names.
		/// </summary>
		private List<ControlPropertyBinding> mScheduleTagPropertyBindings = new List<ControlPropertyBinding>();

		/// <summary>
		/// When true, the first tag button click offers to refresh the tag choices. It is set back
		/// to true whenever an edited job's ScheduleDatabase changes.
		/// </summary>
		private bool mPromptToRefreshScheduleTags = true;

		public JobPropertiesDialog()
		{
		}

		void IRecordDialog.Init(RecordDialogController controller)
		{
			// A dialog reused with a new controller still holds the old one, so only the first
			// Init binds controls and subscribes. Later calls refresh only the state that depends
			// on the jobs.
			mIsFirstInit = mRecordDialogController == null;
			mRecordDialogController = controller;
			mJob = mRecordDialogController.Job;
			if (mIsFirstInit)
			{
				BindControls();
				SetBillingMarkupVisible();
				SetAutoArchiveVisible();
				// Each label shows the configured caption of its cost category followed by a
				// colon; a caption "Labor" gives "Labor:".
				lblLaborCostCategory.Text = string.Format("{0}:", CostCategoryManager.GetCostCategory("Labor").Caption);
				lblOECostCategory.Text = string.Format("{0}:", CostCategoryManager.GetCostCategory("Owned Equipment").Caption);
				lblRECostCategory.Text = string.Format("{0}:", CostCategoryManager.GetCostCategory("Rented Equipment").Caption);
				lblSuppliesCostCategory.Text = string.Format("{0}:", CostCategoryManager.GetCostCategory("Supplies").Caption);
				lblMaterialsCostCategory.Text = string.Format("{0}:", CostCategoryManager.GetCostCategory("Materials").Caption);
				lblSubcontractCostCategory.Text = string.Format("{0}:", CostCategoryManager.GetCostCategory("Subcontract").Caption);
				lblFeesCostCategory.Text = string.Format("{0}:", CostCategoryManager.GetCostCategory("Fees").Caption);
				lblAllowanceCostCategory.Text = string.Format("{0}:", CostCategoryManager.GetCostCategory("Allowance").Caption);
				lblCustomCategory1CostCategory.Text = string.Format("{0}:", CostCategoryManager.GetCostCategory("Custom Category1").Caption);
				lblUndefinedCostCategory.Text = string.Format("{0}:", CostCategoryManager.GetCostCategory("Undefined Total").Caption);
				// The auto-save text includes the interval only when a positive force-save
				// interval is configured. With 0, the check box keeps its designer text.
				if (AppConfiguration.Instance.ForceSaveIntervalMinutes > 0)
				{
					chkAutoSave.Text = string.Format(UIContent.JobPropertiesDialogAutoSaveCheckBoxText, AppConfiguration.Instance.ForceSaveIntervalMinutes);
				}
				btnAddUser.Click += HandleAddUsers;
				btnRemoveUser.Click += HandleRemoveUsers;
				chkIsProtectionEnabled.CheckedChanged += HandleIsProtectionEnabledCheckedChanged;
				chkAutoSave.CheckedChanged += HandleAutoSaveCheckedChanged;
				chkUpdatePrimaveraCalendars.CheckedChanged += HandleScheduleCalendarCheckedChanged;
				chkScheduleCreateCostItems.CheckedChanged += HandleScheduleCalendarCheckedChanged;
				rbIsScheduleResourcesNone.CheckedChanged += HandleResourcesToScheduleCheckChanged;
				// Called directly with isInitializing true, so the schedule resource groups match
				// the radio button without showing bubble help.
				HandleResourcesToScheduleChanged(isInitializing: true);
				chkIsScheduleRollUpPlugDaysAutoCalculate.CheckedChanged += HandleIsScheduleRollUpPlugDaysAutoCalculateCheckedChanged;
				btnScheduleTagsToggleIncludeAll.Click += HandleScheduleTagsToggleIncludeAll;
				btnScheduleTagsRefresh.Click += HandleScheduleTagsRefresh;
				chkAutomaticPhaseCodes.CheckedChanged += HandleAutomaticPhaseCodesCheckChanged;
				// Run once by hand so the starting-number controls match the check box before any
				// user change.
				HandleAutomaticPhaseCodesCheckChanged(null, null);
				// BusinessObjectsSet fires when the controller changes the edited jobs.
				// HandleBusinessObjectsSet then re-derives all selection-dependent state, and
				// Committed lets unloaded jobs be saved.
				mRecordDialogController.BusinessObjectsSet += HandleBusinessObjectsSet;
				mRecordDialogController.Committed += HandleCommitted;
				((BusinessObjectFactory)JobFactory.GetFactory()).BusinessObjectsUpdated += HandleJobsUpdated;
				((BusinessObjectFactory)UserFactory.GetFactory()).BusinessObjectsCreated += HandleUsersCreated;
				((BusinessObjectFactory)UserFactory.GetFactory()).BusinessObjectsDeleted += HandleUsersDeleted;
				((BusinessObjectFactory)UserFactory.GetFactory()).BusinessObjectsUpdated += HandleUsersUpdated;
				mRecordDialogController.ControlToFocusRequested += mRecordDialogController_ControlToFocusRequested;
				cboSchedule.SelectedIndexChanged += cboSchedule_SelectedIndexChanged;
				cboScheduleInstance.QueryPopUp += cboScheduleInstance_QueryPopUp;
				cboScheduleDatabase.QueryPopUp += cboScheduleDatabase_QueryPopUp;
				// All schedule tag buttons share one handler. It finds the column from the
				// button's position in mScheduleTagButtons.
				foreach (System.Windows.Forms.Button mScheduleTagButton in mScheduleTagButtons)
				{
					mScheduleTagButton.Click += HandleScheduleTagButtonClick;
				}
				btnRecalculatePlugDays.Click += btnRecalculatePlugDays_Click;
				btnShiftRateCalculator.Click += btnShiftRateCalculator_Click;
			}
			// Tag labels are refreshed on every Init from the cost item column captions, cut to 50
			// characters; a 60-character caption keeps its first 50 characters, then a colon is
			// added. mScheduleTagLabels must hold at least as many labels as there are tag
			// columns.
			BusinessObjectFactory factory = BusinessObjectManager.Instance.GetFactory("CostItems");
			for (int i = 0; i < PrimaveraScheduleHelper.CostItemTagColumnNames.Length; i++)
			{
				string cleanCaption = factory.GetColumnInfo(PrimaveraScheduleHelper.CostItemTagColumnNames[i]).CleanCaption;
				if (cleanCaption.Length > 50)
				{
					cleanCaption = cleanCaption.Substring(0, 50);
				}
				mScheduleTagLabels[i].Text = string.Format("{0}:", cleanCaption);
			}
			// Called directly, not through the event, so the form reflects the controller's
			// current jobs before it is shown.
			HandleBusinessObjectsSet(null, null);
			// The caption and display-text handlers are attached on every Init call, not only the
			// first.
			mCaptionController.CustomizeFormCaption += mCaptionController_CustomizeFormCaption;
			mCaptionController.CustomizeTabCaption += mCaptionController_CustomizeTabCaption;
			lkupDefaultMaintenanceLaborAssembly.CustomDisplayText += HandleDefaultMaintenanceLaborAssemblyCustomDisplayText;
			// Auto-save is hidden on cloud deployments whatever value the binding holds.
			if (AppConfiguration.Instance.IsCloudDeployment)
			{
				chkAutoSave.Visible = false;
			}
		}

		/// <summary>
		/// When the job holds an assembly code but no assembly UID (Guid.Empty), the lookup shows
		/// the stored code instead of a blank; code "M-01" with an empty UID displays "M-01".
		/// </summary>
		private void HandleDefaultMaintenanceLaborAssemblyCustomDisplayText(object sender, CustomDisplayTextEventArgs e)
		{
			if (!string.IsNullOrEmpty(mFirstJob.DefaultMaintenanceLaborAssemblyCode) && mFirstJob.DefaultMaintenanceLaborAssemblyUID == Guid.Empty)
			{
				e.DisplayText = mFirstJob.DefaultMaintenanceLaborAssemblyCode;
			}
		}

		private void HandleScheduleCalendarCheckedChanged(object sender, EventArgs e)
		{
			// Warns only about user actions: IsUpdatingControls is true while the controller
			// pushes values into controls. Both boxes must be checked, so the message appears when
			// the second one is checked.
			if (mRecordDialogController != null && !mRecordDialogController.IsUpdatingControls && chkUpdatePrimaveraCalendars.Checked && chkScheduleCreateCostItems.Checked)
			{
				string text = string.Format(UIContent.WarningScheduleCalendarsOverwrite, chkScheduleCreateCostItems.Text, chkUpdatePrimaveraCalendars.Text);
				Utility.MessageBoxShow(this, text, UIContent.Attention, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// The tab caption is the multi-edit title for several jobs, the plain dialog name for one
		/// job, and null when there is no job.
		/// </summary>
		private string mCaptionController_CustomizeTabCaption(CaptionController sender, Form form, string proposedCaption)
		{
			if (mIsMultiSelect)
			{
				return UIContent.JobPropertiesDialogTitleMultiEdit;
			}
			if (mFirstJob != null)
			{
				return DefaultFormCaptions.JobPropertiesDialog;
			}
			return null;
		}

		/// <summary>
		/// For a single job, the form caption adds that job's readable code and description to the
		/// dialog name.
		/// </summary>
		private string mCaptionController_CustomizeFormCaption(CaptionController sender, Form form, string proposedCaption)
		{
			if (mIsMultiSelect)
			{
				return UIContent.JobPropertiesDialogTitleMultiEdit;
			}
			if (mFirstJob != null)
			{
				return CaptionController.AddJobInfoToCaption(DefaultFormCaptions.JobPropertiesDialog, mFirstJob.ReadableCode, mFirstJob.Description);
			}
			return null;
		}

		/// <summary>
		/// Returns the list set by HandleBusinessObjectsSet; null before the first Init.
		/// </summary>
		public override ArrayList Jobs
		{
			get
			{
				return mJobs;
			}
		}

		/// <summary>
		/// Binds each control to a job column by name through the controller. The third argument,
		/// where given, is the label that goes with the control. The returned binding is kept only
		/// where later code must switch its job, disable it, reload its choices or mark it
		/// read-only.
		/// </summary>
		private void BindControls()
		{
			mRecordDialogController.BindControlToProperty(txtCode, "Code");
			mRecordDialogController.BindControlToProperty(txtDescription, "Description");
			mRecordDialogController.BindControlToProperty(lkupStatus, "StatusUID");
			mRecordDialogController.BindControlToProperty(txtNotes, "Notes");
			mRecordDialogController.BindControlToProperty(chkAutoSave, "IsAutoSaveEnabled");
			mRecordDialogController.BindControlToProperty(txtAutoArchiveFilename, "AutoArchiveFilename");
			mRecordDialogController.BindControlToProperty(chkIsProtectionEnabled, "IsProtectionEnabled");
			// The cast assumes the controller creates a CheckBoxPropertyBinding for a check box.
			// The binding is kept so OnVisibleChanged can disable it.
			mRestrictUsers = (CheckBoxPropertyBinding)mRecordDialogController.BindControlToProperty(chkRestrictUsers, "RestrictAccess");
			mRecordDialogController.BindControlToProperty(chkAllowBidWizardUsers, "AllowAccessBidWizard");
			mRecordDialogController.BindControlToProperty(txtProtectionPassword, "ProtectionPassword");
			mRecordDialogController.BindControlToProperty(lblCreatedBy, "CreatorUserName");
			mRecordDialogController.BindControlToProperty(lblLastSaved, "LastSaved");
			mRecordDialogController.BindControlToProperty(lblDataSource, "SourceJobCode");
			mRecordDialogController.BindControlToProperty(txtJobLocation, "Location", lblJobLocation);
			mRecordDialogController.BindControlToProperty(txtJobCity, "City", lblJobCity);
			mRecordDialogController.BindControlToProperty(txtCounty, "County", lblCounty);
			mRecordDialogController.BindControlToProperty(cboCountry, "Country", lblCountry);
			mRecordDialogController.BindControlToProperty(cboState, "State", lblState);
			mRecordDialogController.BindControlToProperty(txtLatitude, "Latitude", lblJobLatitude);
			mRecordDialogController.BindControlToProperty(txtLongitude, "Longitude", lblJobLongitude);
			mRecordDialogController.BindControlToProperty(txtJobType, "Type", lblJobType);
			mRecordDialogController.BindControlToProperty(lkupEngineer, "EngineerUID", lblEngineer);
			mRecordDialogController.BindControlToProperty(lkupOwner, "OwnerUID", lblOwner);
			mRecordDialogController.BindControlToProperty(lkupArchitect, "ArchitectUID", lblArchitect);
			mRecordDialogController.BindControlToProperty(txtContractDuration, "ContractDuration", lblContractDuration);
			mRecordDialogController.BindControlToProperty(cboTimeMeasure, "TimeMeasure", lblTimeMeasure);
			mRecordDialogController.BindControlToProperty(dateEdForecastStart, "FcastStart", lblForecastStart);
			mRecordDialogController.BindControlToProperty(dateEdForecastFinish, "FcastFinish", lblForecastFinish);
			mRecordDialogController.BindControlToProperty(txtDuration, "Duration", lblDuration);
			mRecordDialogController.BindControlToProperty(dateEdBidDate, "BidDate", lblBidDate);
			mRecordDialogController.BindControlToProperty(txtBidTime, "BidTime", lblBidTime);
			mRecordDialogController.BindControlToProperty(lkupEstimator, "EstimatorUID", lblEstimator);
			mRecordDialogController.BindControlToProperty(txtBidLocation, "BidLocation", lblBidLocation);
			mRecordDialogController.BindControlToProperty(txtOwnersEstimate, "OwnersEstimate", lblOwnersEstimate);
			mRecordDialogController.BindControlToProperty(txtOpeningType, "OpeningType", lblOpeningType);
			mRecordDialogController.BindControlToProperty(txtProposalType, "ProposalType", lblProposalType);
			mRecordDialogController.BindControlToProperty(txtPlanHolders, "PlanHolders", lblPlanHolders);
			mRecordDialogController.BindControlToProperty(txtLiquidDamages, "LiquidDamages", lblLiquidDamages);
			mRecordDialogController.BindControlToProperty(lkupUM, "UMUID", lblUM);
			mRecordDialogController.BindControlToProperty(lkupContactLookUpEdit, "RFQContactUID", lblRFQContact);
			mRecordDialogController.BindControlToProperty(txtWorkHrsPerShift, "WorkHoursPerShift");
			mRecordDialogController.BindControlToProperty(txtPayHrsPerShift, "PayHoursPerShift");
			mRecordDialogController.BindControlToProperty(txtShiftsPerDay, "ShiftsPerDay");
			mRecordDialogController.BindControlToProperty(txtDaysPerWeek, "DaysPerWeek");
			mRecordDialogController.BindControlToProperty(txtWageScale1, "WageScale1");
			mRecordDialogController.BindControlToProperty(txtWageScale2, "WageScale2");
			mRecordDialogController.BindControlToProperty(txtWageScale3, "WageScale3");
			mRecordDialogController.BindControlToProperty(chkPayItemLocked, "PayItemLocked");
			mRecordDialogController.BindControlToProperty(txtbxPricePrecision, "PricePrecision");
			mRecordDialogController.BindControlToProperty(chkActivatePbsLog, "TrackingChanges");
			mRecordDialogController.BindControlToProperty(chkActivateQuantityFlagging, "IsQuantityFlagActive");
			mRecordDialogController.BindControlToProperty(chkMaintainCBSStructure, "IsMaintainingCBSStructure");
			mRecordDialogController.BindControlToProperty(txtMaintainCBSLevel, "MaintainCBSLevel");
			mRecordDialogController.BindControlToProperty(radioChangeDays, "IsChangeDaysWhenManCountChanges");
			mRecordDialogController.BindControlToProperty(chkPreserveOriginalDataSource, "PreserveOriginalDataSource");
			mRecordDialogController.BindControlToProperty(txtStandardTax, "StandardTax");
			mDefaultCurrencyBinding = (LookUpEditPropertyBinding)mRecordDialogController.BindControlToProperty(lkupCurrency, "DefaultCurrencyUID");
			mRecordDialogController.BindControlToProperty(lblCurrencyName, "DefaultCurrencyName");
			mRecordDialogController.BindControlToProperty(lkupCertificationAuthority, "CertificationAuthorityUID");
			mRecordDialogController.BindControlToProperty(txtMbe, "MBE", lblMbe);
			mRecordDialogController.BindControlToProperty(txtWbe, "WBE", lblWbe);
			mRecordDialogController.BindControlToProperty(txtDbe, "DBE", lblDbe);
			mRecordDialogController.BindControlToProperty(txtObe1, "OBE1", lblObe1);
			mRecordDialogController.BindControlToProperty(txtObe2, "OBE2", lblObe2);
			mRecordDialogController.BindControlToProperty(txtObe3, "OBE3", lblObe3);
			mRecordDialogController.BindControlToProperty(txtObe4, "OBE4", lblObe4);
			mRecordDialogController.BindControlToProperty(txtObe5, "OBE5", lblObe5);
			mRecordDialogController.BindControlToProperty(txtObe6, "OBE6", lblObe6);
			mRecordDialogController.BindControlToProperty(txtObe7, "OBE7", lblObe7);
			mRecordDialogController.BindControlToProperty(txtBillingMarkupLabor, "BillingMarkupLabor");
			mRecordDialogController.BindControlToProperty(txtBillingMarkupOwnedEquip, "BillingMarkupOwnedEquip");
			mRecordDialogController.BindControlToProperty(txtBillingMarkupRentedEquip, "BillingMarkupRentedEquip");
			mRecordDialogController.BindControlToProperty(txtBillingMarkupMaterial, "BillingMarkupMaterial");
			mRecordDialogController.BindControlToProperty(txtBillingMarkupInstalledEquip, "BillingMarkupInstalledEquip");
			mRecordDialogController.BindControlToProperty(txtBillingMarkupSupply, "BillingMarkupSupply");
			mRecordDialogController.BindControlToProperty(txtBillingMarkupUnique, "BillingMarkupUnique");
			mRecordDialogController.BindControlToProperty(txtBillingMarkupSubcontract, "BillingMarkupSubcontract");
			mRecordDialogController.BindControlToProperty(txtBillingMarkupAdHoc, "BillingMarkupAdHoc");
			mRecordDialogController.BindControlToProperty(rbTrackAccountCode, "IsTrackingByAccount");
			mRecordDialogController.BindControlToProperty(rbTrackPhaseCode, "IsUsingPhaseCodes");
			mRecordDialogController.BindControlToProperty(rbTrackCBSCode, "IsUsingCbsCodes");
			mRecordDialogController.BindControlToProperty(chkIsPhaseCodeReadOnlyForAsBuilt, "IsPhaseCodeReadOnlyWhenAsBuilt");
			mRecordDialogController.BindControlToProperty(chkAutomaticPhaseCodes, "IsPhaseCodeAutoGenerated");
			mRecordDialogController.BindControlToProperty(txtPhaseCodeStartingNumber, "PhaseCodeStartingNumber");
			mRecordDialogController.BindControlToProperty(rbPercentCompleteCost, "IsPercentCompleteByCostContribution");
			mRecordDialogController.BindControlToProperty(rbPercentCompleteManHour, "IsPercentCompleteByManHourContribution");
			mRecordDialogController.BindControlToProperty(chkUsePlugDaysPlannedProduction, "IsUsingPlugDaysForPlannedProduction");
			mRecordDialogController.BindControlToProperty(rbForAnyItem, "IsTrackingAllowedForAnyItem");
			mRecordDialogController.BindControlToProperty(rbUseItemSettings, "IsTrackingAllowedBasedOnItemSettings");
			mRecordDialogController.BindControlToProperty(rbPercentCompleteCE, "IsPercentCompleteByCurrentEstimate");
			mRecordDialogController.BindControlToProperty(rbPercentCompleteCB, "IsPercentCompleteByCurrentBudget");
			mRecordDialogController.BindControlToProperty(chkCapPercentComplete, "IsEarnedToDateValueCappedByBudget");
			mRecordDialogController.BindControlToProperty(chkAllowForecastMethodRestricttion, "IsForecastMethodRestrictionAllowed");
			mRecordDialogController.BindControlToProperty(chkExcludeForecastItemFuelAccountCost, "ExcludeForecastItemFuelAccountCost");
			mRecordDialogController.BindControlToProperty(cmbCostContributionWeightedBy, "CostContributionWeightedBy");
			mRecordDialogController.BindControlToProperty(cmbManHourContributionWeightedBy, "ManHourContributionWeightedBy");
			mRecordDialogController.BindControlToProperty(chkExcludeMaintenanceFromPlannedManHours, "ExcludeMaintenanceFromPlannedManHours");
			mRecordDialogController.BindControlToProperty(chkIsManHourRollUpBySummation, "IsManHourRollUpBySummation");

			// Both percent-complete captions use one format string, filled with the custom
			// current-estimate and current-budget titles.
			rbPercentCompleteCE.Text = string.Format(UIContent.JobPropertiesDialogPercentCompleteAsPercentageOfQuantity, CustomTitlesManager.CurrentEstimateTitle);
			rbPercentCompleteCB.Text = string.Format(UIContent.JobPropertiesDialogPercentCompleteAsPercentageOfQuantity, CustomTitlesManager.CurrentBudgetTitle);

			mRecordDialogController.BindControlToProperty(cboSchedule, "Schedule");
			mScheduleCurrencyBinding = (LookUpEditPropertyBinding)mRecordDialogController.BindControlToProperty(lkupScheduleCurrency, "ScheduleCurrencyUID");
			mRecordDialogController.BindControlToProperty(lblScheduleCurrencyName, "ScheduleCurrencyName");
			mRecordDialogController.BindControlToProperty(chkIsSchedulePlugDaysAlways, "IsSchedulePlugDaysAlways");
			mRecordDialogController.BindControlToProperty(chkIsScheduleRollUpPlugDaysAutoCalculate, "IsScheduleRollUpPlugDaysAutoCalculate");
			mRecordDialogController.BindControlToProperty(rbIsScheduleRollUpPlugDaysLongest, "IsScheduleRollUpPlugDaysLongest");
			mRecordDialogController.BindControlToProperty(rbIsScheduleRollUpPlugDaysTotal, "IsScheduleRollUpPlugDaysTotal");
			mRecordDialogController.BindControlToProperty(chkSynchronizeScheduleLogic, "IsScheduleRelations");
			mRecordDialogController.BindControlToProperty(rbScheduleLogicHDtoP6, "IsScheduleRelationsFromEstimate");
			mRecordDialogController.BindControlToProperty(rbScheduleLogicP6toHD, "IsScheduleRelationsFromPrimavera");
			mRecordDialogController.BindControlToProperty(chkScheduleCreateCostItems, "CanScheduleCreateCostItems");
			mRecordDialogController.BindControlToProperty(cboScheduleDurationType, "ScheduleDurationTypeText");
			mRecordDialogController.BindControlToProperty(rbScheduleLoginPredefined, "IsScheduleLoginPredefined");
			mRecordDialogController.BindControlToProperty(lkupPredefinedScheduleLogin, "ScheduleLoginUID");
			// The predefined-login lookup hides its New button.
			mRecordDialogController.GetLookUpController((DevExpress.XtraEditors.LookUpEdit)lkupPredefinedScheduleLogin).CanDisplayNewButton = false;
			mScheduleInstanceBinding = (ComboBoxEditPropertyBinding)mRecordDialogController.BindControlToProperty(cboScheduleInstance, "ScheduleServerInstanceName");
			mScheduleDatabaseBinding = (ComboBoxEditPropertyBinding)mRecordDialogController.BindControlToProperty(cboScheduleDatabase, "ScheduleDatabase");
			mRecordDialogController.BindControlToProperty(txtScheduleUserName, "ScheduleUserName");
			mRecordDialogController.BindControlToProperty(txtSchedulePassword, "SchedulePassword");
			mRecordDialogController.BindControlToProperty(rbScheduleScheduleID, "IsScheduleID");
			mRecordDialogController.BindControlToProperty(chkUpdateScheduleID, "IsScheduleIDFromPrimavera");
			mRecordDialogController.BindControlToProperty(chkUpdateSchedulePlannedStart, "IsScheduleJobStartDate");
			mRecordDialogController.BindControlToProperty(chkIsScheduleSuspendedItems, "IsScheduleSuspendedItems");
			mRecordDialogController.BindControlToProperty(rbScheduleSuperiorAndTerminal, "IsScheduleSuperiors");
			mRecordDialogController.BindControlToProperty(rbScheduleBudgetedUnitsPlug, "IsScheduleResourcesUsingPlugDays");
			mRecordDialogController.BindControlToProperty(chkScheduleAccountCodes, "IsScheduleResourcesAccountCodes");
			mRecordDialogController.BindControlToProperty(rbIsScheduleResourcesAll, "IsScheduleResourcesAll");
			mRecordDialogController.BindControlToProperty(rbIsScheduleResourcesScheduled, "IsScheduleResourcesScheduled");
			mRecordDialogController.BindControlToProperty(rbIsScheduleResourcesNone, "IsScheduleResourcesNone");
			mRecordDialogController.BindControlToProperty(cboScheduleLabor, "ScheduleLaborTypeText");
			mRecordDialogController.BindControlToProperty(cboScheduleConstructionEquipment, "ScheduleConstructionEquipmentTypeText");
			mRecordDialogController.BindControlToProperty(cboScheduleRentedConstructionEquipment, "ScheduleRentedConstructionEquipmentTypeText");
			mRecordDialogController.BindControlToProperty(cboScheduleInstalledMaterial, "ScheduleInstalledMaterialTypeText");
			mRecordDialogController.BindControlToProperty(cboScheduleInstalledEquipment, "ScheduleInstalledEquipmentTypeText");
			mRecordDialogController.BindControlToProperty(cboScheduleSupplies, "ScheduleSuppliesTypeText");
			mRecordDialogController.BindControlToProperty(cboScheduleUnique, "ScheduleUniqueTypeText");
			mRecordDialogController.BindControlToProperty(chkSchedulePriceLabor, "IsScheduleLaborCosts");
			mRecordDialogController.BindControlToProperty(chkSchedulePriceConstructionEquipment, "IsScheduleConstructionEquipmentCosts");
			mRecordDialogController.BindControlToProperty(chkSchedulePriceRentedConstructionEquipment, "IsScheduleRentedConstructionEquipmentCosts");
			mRecordDialogController.BindControlToProperty(chkSchedulePriceInstalledMaterial, "IsScheduleInstalledMaterialCosts");
			mRecordDialogController.BindControlToProperty(chkSchedulePriceInstalledEquipment, "IsScheduleInstalledEquipmentCosts");
			mRecordDialogController.BindControlToProperty(chkSchedulePriceSupplies, "IsScheduleSuppliesCosts");
			mRecordDialogController.BindControlToProperty(chkSchedulePriceUnique, "IsScheduleUniqueCosts");
			mRecordDialogController.BindControlToProperty(chkIsScheduleBudgetedCosts, "IsScheduleBudgetedCosts");
			mRecordDialogController.BindControlToProperty(cboPrimaveraExpenseCategoryLabor, "PrimaveraExpenseCategoryLabor");
			mRecordDialogController.BindControlToProperty(cboPrimaveraExpenseCategoryOwnedEquipment, "PrimaveraExpenseCategoryOwnedEquipment");
			mRecordDialogController.BindControlToProperty(cboPrimaveraExpenseCategoryRentedEquipment, "PrimaveraExpenseCategoryRentedEquipment");
			mRecordDialogController.BindControlToProperty(cboPrimaveraExpenseCategorySubcontract, "PrimaveraExpenseCategorySubcontract");
			mRecordDialogController.BindControlToProperty(cboPrimaveraExpenseCategoryMaterials, "PrimaveraExpenseCategoryMaterials");
			mRecordDialogController.BindControlToProperty(cboPrimaveraExpenseCategorySupplies, "PrimaveraExpenseCategorySupplies");
			mRecordDialogController.BindControlToProperty(cboPrimaveraExpenseCategoryFees, "PrimaveraExpenseCategoryFees");
			mRecordDialogController.BindControlToProperty(cboPrimaveraExpenseCategoryAllowance, "PrimaveraExpenseCategoryAllowance");
			mRecordDialogController.BindControlToProperty(cboPrimaveraExpenseCategoryCustomCategory1, "PrimaveraExpenseCategoryCustomCategory1");
			mRecordDialogController.BindControlToProperty(cboPrimaveraExpenseCategoryUndefined, "PrimaveraExpenseCategoryUndefined");
			mRecordDialogController.BindControlToProperty(rbSchedulePercentCompleteNone, "IsSchedulePhysicalPercentCompleteNone");
			mRecordDialogController.BindControlToProperty(rbSchedulePercentCompleteUpdatePrimavera, "IsSchedulePhysicalPercentComplete");
			mRecordDialogController.BindControlToProperty(rbSchedulePercentCompleteUpdateHD, "IsSchedulePhysicalPercentCompleteFromPrimavera");
			mRecordDialogController.BindControlToProperty(chkScheduleActualStartDate, "IsScheduleActualStartDate");
			mRecordDialogController.BindControlToProperty(chkScheduleActualFinishDate, "IsScheduleActualFinishDate");
			mRecordDialogController.BindControlToProperty(chkScheduleTags, "IsScheduleTags");
			// Tag text boxes are bound read-only, so users cannot type into them; the tag buttons
			// and the toggle button set their values instead. The index j pairs each text box with
			// the column of the same position.
			for (int j = 0; j < PrimaveraScheduleHelper.JobScheduleTagColumnNames.Length; j++)
			{
				ControlPropertyBinding controlPropertyBinding = mRecordDialogController.BindControlToProperty(mScheduleTagTextBoxes[j], PrimaveraScheduleHelper.JobScheduleTagColumnNames[j]);
				controlPropertyBinding.IsReadOnly = true;
				mScheduleTagPropertyBindings.Add(controlPropertyBinding);
			}
			mRecordDialogController.BindControlToProperty(chkUpdatePrimaveraCalendars, "IsScheduleCalendars");
			mRecordDialogController.BindControlToProperty(rbOwnerSubmitEndOfJob, "SubmitToOwnerAtEnd");
			mRecordDialogController.BindControlToProperty(rbOwnerSubmitDayOfMonth, "SubmitToOwnerAtDay");
			mRecordDialogController.BindControlToProperty(rbOwnerSubmitNDays, "SubmitToOwnerAtDays");
			mRecordDialogController.BindControlToProperty(rbOwnerSubmitNWeeks, "SubmitToOwnerAtWeeks");
			mRecordDialogController.BindControlToProperty(txtOwnerSubmitDayOfMonth, "SubmitToOwnerDay");
			mRecordDialogController.BindControlToProperty(txtOwnerSubmitDays, "SubmitToOwnerDays");
			mRecordDialogController.BindControlToProperty(txtOwnerSubmitWeeks, "SubmitToOwnerWeeks");
			mRecordDialogController.BindControlToProperty(txtOwnerDaysElapsed, "DaysBeforeCashReceived");
			mRecordDialogController.BindControlToProperty(txtOwnerRetainPercent, "OwnerRetainRate");
			mRecordDialogController.BindControlToProperty(rbOwnerReleaseAtEnd, "OwnerReleaseAtEnd");
			mRecordDialogController.BindControlToProperty(dateOwnerRelease, "OwnerReleaseDate");
			mRecordDialogController.BindControlToProperty(rbVendorSubmitEndOfJob, "SubmitToYouAtEnd");
			mRecordDialogController.BindControlToProperty(rbVendorSubmitDayOfMonth, "SubmitToYouAtDay");
			mRecordDialogController.BindControlToProperty(rbVendorSubmitNDays, "SubmitToYouAtDays");
			mRecordDialogController.BindControlToProperty(rbVendorSubmitNWeeks, "SubmitToYouAtWeeks");
			mRecordDialogController.BindControlToProperty(txtVendorSubmitDayOfMonth, "SubmitToYouDay");
			mRecordDialogController.BindControlToProperty(txtVendorSubmitDays, "SubmitToYouDays");
			mRecordDialogController.BindControlToProperty(txtVendorSubmitWeeks, "SubmitToYouWeeks");
			mRecordDialogController.BindControlToProperty(txtVendorDaysElapsed, "DaysBeforeCashPaid");
			mRecordDialogController.BindControlToProperty(txtVendorRetainPercent, "YourRetainRate");
			mRecordDialogController.BindControlToProperty(rbVendorReleaseAtEnd, "YouReleaseAtEnd");
			mRecordDialogController.BindControlToProperty(dateVendorRelease, "YourReleaseDate");
			mRecordDialogController.BindControlToProperty(cbCostTimingUnawarded, "CostTimingForResources");
			mRecordDialogController.BindControlToProperty(cbCostDistributionForRevenue, "CostDistributionForRevenue");
			mRecordDialogController.BindControlToProperty(txtBorrowRate, "BorrowRate");
			mRecordDialogController.BindControlToProperty(txtEarnRate, "EarnRate");
			mRecordDialogController.BindControlToProperty(rbCashBid, "CashUsesPayQuantity");
			mRecordDialogController.BindControlToProperty(cmbCashFlowPeriod, "CashFlowPeriod");
			mRecordDialogController.BindControlToProperty(cmbCashFlowDates, "CashFlowDates");
			mRecordDialogController.BindControlToProperty(lkupJobOptCustomer, "OptCustomerTagUID", lblJobOptCustomer);
			mRecordDialogController.BindControlToProperty(lkupJobOptEstimator, "OptEstimatorTagUID", lblJobOptEstimator);
			mRecordDialogController.BindControlToProperty(lkupJobOptDistrictOffice, "OptDistrictOfficeTagUID", lblJobOptDistrictOffice);
			mRecordDialogController.BindControlToProperty(lkupJobOptSalesOffice, "OptSalesOfficeTagUID", lblJobOptSalesOffice);
			mRecordDialogController.BindControlToProperty(lkupJobOptJobStatus, "OptJobStatusTagUID", lblJobOptJobStatus);
			mRecordDialogController.BindControlToProperty(lkupJobOptNew2, "OptNew2TagUID", lblJobOptNew2);
			mRecordDialogController.BindControlToProperty(lkupJobOptBidType, "OptBidTypeTagUID", lblJobOptBidType);
			mRecordDialogController.BindControlToProperty(dtJobOptBidDueDate, "OptBidDueDate", lblJobOptBidDueDate);
			mRecordDialogController.BindControlToProperty(dtJobOptProposalExpirationDate, "OptProposalExpirationDate", lblJobOptProposalExpirationDate);
			mRecordDialogController.BindControlToProperty(dtJobOptMobilizationStartDate, "OptMobilizationStartDate", lblJobOptMobilizationStartDate);
			mRecordDialogController.BindControlToProperty(dtJobOptOutageStartDate, "OptOutageStartDate", lblJobOptOutageStartDate);
			mRecordDialogController.BindControlToProperty(dtJobOptOutageFinishDate, "OptOutageFinishDate", lblJobOptOutageFinishDate);
			mRecordDialogController.BindControlToProperty(dtJobOptDemobilizationEndDate, "OptDemobilizationEndDate", lblJobOptDemobilizationEndDate);
			mRecordDialogController.BindControlToProperty(dtJobOptPrepareDate, "OptPrepareDate", lblJobOptPrepareDate);
			mRecordDialogController.BindControlToProperty(dtJobOptNew3, "OptNew3Date", lblJobOptNew3);
			mRecordDialogController.BindControlToProperty(dtJobOptNew4, "OptNew4Date", lblJobOptNew4);
			mRecordDialogController.BindControlToProperty(txtJobOptPlant, "OptPlant", lblJobOptPlant);
			mRecordDialogController.BindControlToProperty(txtJobOptCity, "OptCity", lblJobOptCity);
			mRecordDialogController.BindControlToProperty(cboJobOptState, "OptState", lblJobOptState);
			mRecordDialogController.BindControlToProperty(txtJobOptOldContract, "OptOldContract", lblJobOptOldContract);
			mRecordDialogController.BindControlToProperty(txtJobOptNewContract, "OptNewContract", lblJobOptNewContract);
			mRecordDialogController.BindControlToProperty(txtJobOptSWO, "OptSWO", lblJobOptSWO);
			mRecordDialogController.BindControlToProperty(txtJobOptWorkDays, "OptWorkDays", lblJobOptWorkDays);
			mRecordDialogController.BindControlToProperty(txtJobOptNew5, "OptNew5", lblJobOptNew5);
			mRecordDialogController.BindControlToProperty(rbSpreadByIndividualCostCategory, "IsSpreadingIndirectCostsByIndividualCostCategory");
			mRecordDialogController.BindControlToProperty(rbSpreadByTopLevelCostCategory, "IsSpreadingIndirectCostsByTopLevelCostCategory");
			mRecordDialogController.BindControlToProperty(rbSpreadByDirectCostContribution, "IsSpreadingIndirectCostsByDirectCostContribution");
			mRecordDialogController.BindControlToProperty(rbForecastProfitBasedOnCurrentUnitProfits, "IsForecastProfitBasedOnCurrentUnitProfits");
			mRecordDialogController.BindControlToProperty(rbForecastProfitBasedOnForecastPrice, "IsForecastProfitBasedOnForecastPrice");
			mRecordDialogController.BindControlToProperty(rbBusinessOverheadIsMarkup, "IsBusinessOverheadMarkup");
			mRecordDialogController.BindControlToProperty(rbBusinessOverheadIsIndirectCost, "IsBusinessOverheadIndirectCost");
			mRecordDialogController.BindControlToProperty(rbKeepDependentMarkupWithSource, "IsDependentMarkupKeptWithSource");
			mRecordDialogController.BindControlToProperty(rbDistributeDependentMarkup, "IsDependentMarkupDistributed");
			mRecordDialogController.BindControlToProperty(rbPriceCalcBilling, "IsPriceCalcUsingBillingRates");
			mRecordDialogController.BindControlToProperty(rbPriceCalcCost, "IsPriceCalcUsingChargeRates");
			mRecordDialogController.BindControlToProperty(chkAutoCalcMaintLaborManHours, "AutoCalcMaintenanceLaborManHours");
			mRecordDialogController.BindControlToProperty(chkIsMaintenanceSummarizedToEmploymentAccount, "IsMaintenanceSummarizedToEmploymentAccount");
			mEquipMaintenanceAssemblyBinding = (LookUpEditPropertyBinding)mRecordDialogController.BindControlToProperty(lkupDefaultMaintenanceLaborAssembly, "DefaultMaintenanceLaborAssemblyUID");
			mRecordDialogController.BindControlToProperty(lblDefaultMaintenanceLaborAssemblyCode, "DefaultMaintenanceLaborAssemblyCode");
			// Limits the maintenance labor assembly lookup to rows whose ManCount is not zero.
			// This is also why HandleResourceAssembliesChanged watches ManCount.
			BusinessObjectLookUpController lookUpController = mRecordDialogController.GetLookUpController(lkupDefaultMaintenanceLaborAssembly);
			if (lookUpController != null)
			{
				TalvoNix.JobServices.Filter filter = new TalvoNix.JobServices.Filter();
				filter.AddCondition("ManCount", TalvoNix.DataAccess.Condition.OperatorType.NotEqual, 0);
				lookUpController.RowFilter = filter;
			}
			mRecordDialogController.BindControlToProperty(rbMaintShiftArrangementsStandard, "IsMaintenanceShiftArrangementsStandard");
			mRecordDialogController.BindControlToProperty(rbMaintShiftArrangementsCostItem, "IsMaintenanceShiftArrangementsCostItem");
			mRecordDialogController.BindControlToProperty(rbMaintShiftArrangementsCustom, "IsMaintenanceShiftArrangementsCustom");
			mRecordDialogController.BindControlToProperty(txtMaintWorkHrsPerShift, "MaintenanceWorkHoursPerShift");
			mRecordDialogController.BindControlToProperty(txtMaintPayHrsPerShift, "MaintenancePayHoursPerShift");
			mRecordDialogController.BindControlToProperty(txtMaintWageScale1, "MaintenanceWageScale1");
			mRecordDialogController.BindControlToProperty(txtMaintWageScale2, "MaintenanceWageScale2");
			mRecordDialogController.BindControlToProperty(txtMaintWageScale3, "MaintenanceWageScale3");
			mRecordDialogController.BindControlToProperty(cboBenchmarkDSAsEstimated, "BenchmarkDataSourceAsEstimated");
			mRecordDialogController.BindControlToProperty(cboBenchmarkDSAsBuilt, "BenchmarkDataSourceAsBuilt");
			mRecordDialogController.BindControlToProperty(cboBenchmarkXAxisField, "BenchmarkXAxisField");
			mRecordDialogController.BindControlToProperty(cboBenchmarkYAxisField, "BenchmarkYAxisField");
			mRecordDialogController.BindControlToProperty(lblBenchmarkDSAsEstimatedCIMatchingCriteriaFilterText, "BenchmarkAsEstimatedItemFilterText");
			mRecordDialogController.BindControlToProperty(lblBenchmarkDSAsEstimatedAcctCodeMatchingCriteriaFilterText, "BenchmarkAsEstimatedAccountFilterText");
			mRecordDialogController.BindControlToProperty(lblBenchmarkDSAsEstimatedJobsFilterFilterText, "BenchmarkAsEstimatedJobFilterText");
			mRecordDialogController.BindControlToProperty(lblBenchmarkDSAsBuiltCIMatchingCriteriaFilterText, "BenchmarkAsBuiltItemFilterText");
			mRecordDialogController.BindControlToProperty(lblBenchmarkDSAsBuiltAcctCodeMatchingCriteriaFilterText, "BenchmarkAsBuiltAccountFilterText");
			mRecordDialogController.BindControlToProperty(lblBenchmarkDSAsBuiltJobsFilterFilterText, "BenchmarkAsBuiltJobFilterText");
			mRecordDialogController.BindControlToProperty(rbHistoricalDataAverageWeighted, "IsBenchmarkAverageWeighted");
			mRecordDialogController.BindControlToProperty(chkBenchmarkCostPerUnit, "IsBenchmarkCostPerUnit");
			mRecordDialogController.BindControlToProperty(chkBenchmarkManHoursPerUnit, "IsBenchmarkManHoursPerUnit");
			mRecordDialogController.BindControlToProperty(chkBenchmarkUnitsPerManHour, "IsBenchmarkUnitsPerManHour");
			mRecordDialogController.BindControlToProperty(rbBenchmarkClassifyStdDev, "IsBenchmarkFlagStandardDeviation");
			mRecordDialogController.BindControlToProperty(nudBenchmarkGreenPercent, "BenchmarkFlagPercentLow");
			mRecordDialogController.BindControlToProperty(nudBenchmarkYellowPercent, "BenchmarkFlagPercentMed");
			mRecordDialogController.BindControlToProperty(nudBenchmarkRedPercent, "BenchmarkFlagPercentHigh");
			mRecordDialogController.BindControlToProperty(nudBenchmarkGreenStdDev, "BenchmarkFlagStdDevLow");
			mRecordDialogController.BindControlToProperty(nudBenchmarkYellowStdDev, "BenchmarkFlagStdDevMed");
			mRecordDialogController.BindControlToProperty(nudBenchmarkRedStdDev, "BenchmarkFlagStdDevHigh");
			mRecordDialogController.BindControlToProperty(nudHistoricalDataPointsMinimum, "BenchmarkDataPointsMinimum");
			// Each benchmark filter button opens the filter editor for its data source and filter
			// kind. Their enabled state comes from ToggleBenchmarkDataSourceFilterButtons.
			btnEditBenchmarkDSAsEstimatedCIMatchingCriteria.Click += btnEditBenchmarkAsEstimatedItemFilter_Click;
			btnEditBenchmarkDSAsEstimatedAcctCodeMatchingCriteria.Click += btnEditBenchmarkAsEstimatedAccountFilter_Click;
			btnEditBenchmarkDSAsEstimatedJobsFilter.Click += btnEditBenchmarkAsEstimatedJobFilter_Click;
			btnEditBenchmarkDSAsBuiltCIMatchingCriteria.Click += btnEditBenchmarkAsBuiltItemFilter_Click;
			btnEditBenchmarkDSAsBuiltAcctCodeMatchingCriteria.Click += btnEditBenchmarkAsBuiltAccountFilter_Click;
			btnEditBenchmarkDSAsBuiltJobsFilter.Click += btnEditBenchmarkAsBuiltJobFilter_Click;
			// The three colour buttons share one handler, which derives the job column from the
			// suffix of the button's name.
			btnBenchmarkColorLow.Click += HandleBenchmarkColorButtonClick;
			btnBenchmarkColorMed.Click += HandleBenchmarkColorButtonClick;
			btnBenchmarkColorHigh.Click += HandleBenchmarkColorButtonClick;
		}

		private void HandleBusinessObjectsSet(object sender, EventArgs e)
		{
			// Unhooks from the previous first job before replacing it, so that job's assembly
			// changes stop reaching this dialog.
			if (mFirstJob != null)
			{
				ResourceAssemblyFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(mFirstJob, HandleResourceAssembliesChanged);
			}
			mJobs = mRecordDialogController.GetBusinessObjects();
			// mFirstJob is null for an empty selection.
			mFirstJob = ((mJobs.Count == 0) ? null : ((Job)mJobs[0]));
			mIsMultiSelect = mJobs.Count > 1;
			mAreAllJobsLoaded = true;
			// Stops at the first unloaded job; for jobs that are loaded, unloaded, loaded, the
			// loop ends after two checks with false.
			for (int i = 0; i < mJobs.Count && mAreAllJobsLoaded; i++)
			{
				mAreAllJobsLoaded = ((Job)mJobs[i]).IsLoaded;
			}
			// Assembly changes are tracked only for a single selected job, matching
			// SetupMaintenanceAssembly, which binds the lookup only in that case.
			if (mFirstJob != null && !mIsMultiSelect)
			{
				ResourceAssemblyFactory.GetFactory().AddBusinessObjectsChangedEventHandler(mFirstJob, HandleResourceAssembliesChanged);
			}
			// Unloaded jobs are saved by HandleCommitted, so the button reads Save instead of OK.
			btnOk.Text = (mAreAllJobsLoaded ? UIContent.ButtonOkText : UIContent.ButtonSaveText);
			SetupUserAccess();
			SetupResourceFilters();
			btnShiftRateCalculator.Enabled = !mIsMultiSelect && mAreAllJobsLoaded;
			ToggleBenchmarkAsEstimatedFilterButtons();
			ToggleBenchmarkAsBuiltFilterButtons();
			// The currency lookups work only for one loaded job, and both bindings point at it.
			// Otherwise read-only name labels replace the lookups and both bindings are disabled.
			if (!mIsMultiSelect && mAreAllJobsLoaded)
			{
				lblCurrencyName.Visible = (lblScheduleCurrencyName.Visible = false);
				lkupCurrency.Visible = (lkupScheduleCurrency.Visible = true);
				mDefaultCurrencyBinding.Job = (mScheduleCurrencyBinding.Job = mFirstJob);
			}
			else
			{
				lblCurrencyName.Visible = (lblScheduleCurrencyName.Visible = true);
				lkupCurrency.Visible = (lkupScheduleCurrency.Visible = false);
				mDefaultCurrencyBinding.Disable();
				mScheduleCurrencyBinding.Disable();
			}
			SetupMaintenanceAssembly();
			chkShowMaintLaborManHoursOnCbs.Visible = false;
			// Grid tabs are created or removed by SetupRegisterController. This method never
			// re-adds a removed page, so a later single selection on the same form does not bring
			// a removed tab back.
			SetupRegisterController(tabMain, tabpgFuelCost, gridFuelCosts, FuelCostFactory.GetFactory(), null, ref mFuelCostRegisterController);
			SetupRegisterController(tabMain, tabpgAlternates, gridAlternates, BusinessObjectManager.Instance.GetFactory("Alternates"), null, ref mAlternatesRegisterController);
			// New alternates rows keep IsActive read-only while they are being inserted.
			gridAlternates.ReadOnlyWhenInsertColumns = new[] { "IsActive" };
			SetupForecastMethodRegisterController(gridForecastMethods1, ref mForecastMethodRegisterController1);
			SetupForecastMethodRegisterController(gridForecastMethods2, ref mForecastMethodRegisterController2);
			// The predefined schedule logins grid appears only for a single loaded library job.
			if (mFirstJob.IsLibraryJob && !mIsMultiSelect && mAreAllJobsLoaded)
			{
				grpScheduleLogins.Visible = true;
				if (mScheduleLoginRegisterController == null)
				{
					// Created once. The two combo editors in its grid load instance and database
					// names when their drop-downs open.
					mScheduleLoginRegisterController = new RegisterController(mFirstJob, this, ScheduleLoginFactory.GetFactory(), gridPredefinedScheduleLogins);
					mRecordDialogController.UndoController.AddChildController(mScheduleLoginRegisterController);
					((RepositoryItemComboBox)gridPredefinedScheduleLogins.PrimaryView.Columns["DatabaseName"].ColumnEdit).QueryPopUp += HandlePredefinedLoginDatabaseNamePopup;
					((RepositoryItemComboBox)gridPredefinedScheduleLogins.PrimaryView.Columns["ScheduleServerInstanceName"].ColumnEdit).QueryPopUp += HandlePredefinedLoginInstanceNamePopup;
				}
			}
			else
			{
				grpScheduleLogins.Visible = false;
			}
			// Re-run so the recalculate button follows the new selection state as well as the
			// check box.
			HandleIsScheduleRollUpPlugDaysAutoCalculateCheckedChanged(null, null);
			UpdateScheduleTagsEnabled();
			RefreshBenchmarkColorButtons();
			mCaptionController.RefreshFormCaption();
		}

		private void ToggleBenchmarkAsEstimatedFilterButtons()
		{
			ToggleBenchmarkDataSourceFilterButtons(mFirstJob?.GetBenchmarkDataSourceAsEstimated(), btnEditBenchmarkDSAsEstimatedCIMatchingCriteria, btnEditBenchmarkDSAsEstimatedAcctCodeMatchingCriteria, btnEditBenchmarkDSAsEstimatedJobsFilter);
		}

		private void ToggleBenchmarkAsBuiltFilterButtons()
		{
			ToggleBenchmarkDataSourceFilterButtons(mFirstJob?.GetBenchmarkDataSourceAsBuilt(), btnEditBenchmarkDSAsBuiltCIMatchingCriteria, btnEditBenchmarkDSAsBuiltAcctCodeMatchingCriteria, btnEditBenchmarkDSAsBuiltJobsFilter);
		}

		/// <summary>
		/// A button is enabled only for a single selection whose data source reports at least one
		/// column of that kind. A null column collection counts as none, because a null count
		/// compared with 0 yields false.
		/// </summary>
		private void ToggleBenchmarkDataSourceFilterButtons(IBenchmarkDataSource benchmarkDataSource, System.Windows.Forms.Button buttonCostItemMatching, System.Windows.Forms.Button buttonAccountCodeMatching, System.Windows.Forms.Button buttonJobFilter)
		{
            // Guards calls queued by HandleJobsUpdated that run after the form is disposed.
            if (base.IsDisposed) return;
			bool flag = benchmarkDataSource != null;
			bool flag2 = !mIsMultiSelect && flag && (benchmarkDataSource.GetCostItemMatchingColumns()?.Count > 0);
			bool flag3 = !mIsMultiSelect && flag && (benchmarkDataSource.GetAccountMatchingColumns()?.Count > 0);
			bool enabled = !mIsMultiSelect && flag && (benchmarkDataSource.GetJobFilterColumns()?.Count > 0);
			buttonCostItemMatching.Enabled = flag2;
			buttonAccountCodeMatching.Enabled = flag3;
			buttonJobFilter.Enabled = enabled;
		}

		/// <summary>
		/// Runs for both forecast-method grids each time a view loads. The first grid hides the two
		/// by-user columns and the second hides IsMethodAllowed. Both then block column hiding,
		/// moving, resizing, filtering, grouping and sorting, and hide the filter panel, footer and
		/// group panel.
		/// </summary>
		private void HandleGridForecastMethodsViewLoaded(GridViewEx gridView)
		{
			if (gridView == gridForecastMethods1.PrimaryView || gridView == gridForecastMethods2.PrimaryView)
			{
				if (gridView == gridForecastMethods1.PrimaryView)
				{
					string[] array = new string[2] { "IsMethodAllowedAboveProgressByUser", "IsMethodAllowedAboveCostsByUser" };
					foreach (string columnName in array)
					{
						gridView.HideColumn(columnName);
					}
				}
				else if (gridView == gridForecastMethods2.PrimaryView)
				{
					string[] array = new string[1] { "IsMethodAllowed" };
					foreach (string columnName2 in array)
					{
						gridView.HideColumn(columnName2);
					}
				}
				foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridView.Columns.OfType<DevExpress.XtraGrid.Columns.GridColumn>())
				{
					column.OptionsColumn.AllowShowHide = false;
					column.OptionsColumn.ShowInCustomizationForm = false;
				}
				gridView.OptionsCustomization.AllowColumnMoving = false;
				gridView.OptionsCustomization.AllowColumnResizing = false;
				gridView.OptionsCustomization.AllowFilter = false;
				gridView.OptionsCustomization.AllowGroup = false;
				gridView.OptionsCustomization.AllowQuickHideColumns = false;
				gridView.OptionsCustomization.AllowSort = false;
				gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
				gridView.OptionsView.ShowFooter = false;
				gridView.OptionsView.ShowGroupPanel = false;
			}
		}

		private void HandleCommitted(object sender, EventArgs e)
		{
			// When some job is unloaded and the record has pending edits, a shallow copy of mJobs
			// is handed to the factory to save from the GUI.
			if (!mAreAllJobsLoaded && mRecordDialogController.IsRecordDirty)
			{
				JobFactory.GetFactory().SaveJobsFromGUI((ArrayList)mJobs.Clone());
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Each time the form is shown, the caption is refreshed, restrict-access is disabled
			// on cloud deployments, and a resize pass is forced through OnResize.
			if (base.Visible)
			{
				mCaptionController.RefreshFormCaption();
				if (AppConfiguration.Instance.IsCloudDeployment)
				{
					mRestrictUsers.Disable();
				}
				OnResize(e);
			}
		}

		/// <summary>
		/// Both forecast grids share this path. The setup delegate detaches before attaching so
		/// ViewLoaded never carries the handler twice, then applies the layout once to the view
		/// that is already loaded.
		/// </summary>
		private void SetupForecastMethodRegisterController(GridControlEx gridForecastMethods, ref RegisterController registerController)
		{
			SetupRegisterController(tabJobTracking, tpJobTrackingForecastMethods, gridForecastMethods, ForecastMethodFactory.GetFactory(), delegate(GridControlEx grid)
			{
				grid.ViewLoaded -= HandleGridForecastMethodsViewLoaded;
				grid.ViewLoaded += HandleGridForecastMethodsViewLoaded;
				HandleGridForecastMethodsViewLoaded(grid.PrimaryView);
			}, ref registerController);
		}

		/// <summary>
		/// Acts only while the page is still present. For a single loaded job the controller is
		/// created once, runs the optional grid setup, and is kept. For any other selection the
		/// page is removed and the first tab selected, and later calls skip it because Contains
		/// then returns false.
		/// </summary>
		private void SetupRegisterController(TabControlEx tabControl, TabPageEx tabpg, GridControlEx grid, BusinessObjectFactory factory, Action<GridControlEx> setupGrid, ref RegisterController registerController)
		{
			if (tabControl.TabPages.Contains(tabpg))
			{
				if (!mIsMultiSelect && mAreAllJobsLoaded)
				{
					if (registerController == null)
					{
						registerController = new RegisterController(mFirstJob, this, factory, grid);
						mRecordDialogController.UndoController.AddChildController(registerController);
						if (setupGrid != null)
						{
							setupGrid(grid);
						}
					}
				}
				else
				{
					tabControl.TabPages.Remove(tabpg);
					tabControl.SelectedTabPageIndex = 0;
				}
			}
		}

		private void HandleJobsUpdated(BusinessObjectsUpdatedEventArgs args)
		{
			// flag records that RestrictAccess changed on the single loaded job, and flag2 that
			// IsScheduleTags changed on any edited job. Despite its name, scheduleTagsChanged
			// tracks changes to benchmark colour columns.
			bool flag = false;
			bool flag2 = false;
			bool scheduleTagsChanged = false;
			bool benchmarkAsEstimatedFiltersChanged = false;
			bool benchmarkAsBuiltFiltersChanged = false;
			foreach (BusinessObjectUpdatedEventArgs updatedArgs in args.UpdatedArgsList)
			{
				// Restriction changes matter only when user access is editable, that is for one
				// loaded job.
				if (!mIsMultiSelect && mAreAllJobsLoaded && mFirstJob == updatedArgs.UpdatedObject && updatedArgs.IsChanged("RestrictAccess"))
				{
					flag = true;
				}
				if (mJobs != null && mJobs.Contains(updatedArgs.UpdatedObject))
				{
					if (updatedArgs.IsChanged("ScheduleDatabase"))
					{
						mPromptToRefreshScheduleTags = true;
					}
					if (updatedArgs.IsChanged("IsScheduleTags"))
					{
						flag2 = true;
					}
					// Any column whose name starts with BenchmarkFlagColor, for example
					// BenchmarkFlagColorLow, marks the colour buttons for refresh.
					if (updatedArgs.ColumnNames.OfType<string>().Any((string columnName) => columnName.StartsWith("BenchmarkFlagColor")))
					{
						scheduleTagsChanged = true;
					}
					if (updatedArgs.IsChanged("BenchmarkDataSourceAsEstimated"))
					{
						benchmarkAsEstimatedFiltersChanged = true;
					}
					if (updatedArgs.IsChanged("BenchmarkDataSourceAsBuilt"))
					{
						benchmarkAsBuiltFiltersChanged = true;
					}
				}
			}
			if (flag)
			{
				// Rebuilds the user list because the list and its buttons are enabled only while
				// RestrictAccess is set.
				HandleUsersChanged(mFirstJob);
			}
			if (flag2)
			{
				// The remaining refreshes are queued through GuiThreadInvoker rather than run
				// inline. Each is queued at most once per event, however many jobs changed.
				GuiThreadInvoker.BeginInvoke(new MethodInvoker(UpdateScheduleTagsEnabled));
			}
			if (scheduleTagsChanged)
			{
				GuiThreadInvoker.BeginInvoke(new MethodInvoker(RefreshBenchmarkColorButtons));
			}
			if (benchmarkAsEstimatedFiltersChanged)
			{
				GuiThreadInvoker.BeginInvoke(new MethodInvoker(ToggleBenchmarkAsEstimatedFilterButtons));
			}
			if (benchmarkAsBuiltFiltersChanged)
			{
				GuiThreadInvoker.BeginInvoke(new MethodInvoker(ToggleBenchmarkAsBuiltFilterButtons));
			}
		}

		private void SetBillingMarkupVisible()
		{
			// Billing markups are shown only with the Estimating module. Resource captions have
			// the readable-name extra text removed, and each label gets a single trailing colon:
			// "Labor" becomes "Labor:", while a caption already ending in ":" is left as is.
			if (SecurityManager.Instance.HasModule(ModuleFlags.Estimating))
			{
				grpBillingMarkups.Visible = true;
				foreach (var tuple in new[]
				         {
					         new Tuple<Label, string>(
						         lblBillingMarkupLabor, UIContent.ReadableNameLaborResource.Replace(UIContent.ReadableNameResourceExtraText, "")),
					         new Tuple<Label, string>(
						         lblBillingMarkupOwnedEquip, UIContent.ReadableNameEquipmentResource.Replace(UIContent.ReadableNameResourceExtraText, "")),
					         new Tuple<Label, string>(
						         lblBillingMarkupRentedEquip,
						         UIContent.ReadableNameRentedEquipmentResource.Replace(UIContent.ReadableNameResourceExtraText, "")),
					         new Tuple<Label, string>(
						         lblBillingMarkupMaterial,
						         UIContent.ReadableNameInstalledMaterialResource.Replace(UIContent.ReadableNameResourceExtraText, "")),
					         new Tuple<Label, string>(
						         lblBillingMarkupInstalledEquip,
						         UIContent.ReadableNameInstalledEquipmentResource.Replace(UIContent.ReadableNameResourceExtraText, "")),
					         new Tuple<Label, string>(
						         lblBillingMarkupSupply, UIContent.ReadableNameSupplyResource.Replace(UIContent.ReadableNameResourceExtraText, "")),
					         new Tuple<Label, string>(
						         lblBillingMarkupUnique, UIContent.ReadableNameUniqueResource.Replace(UIContent.ReadableNameResourceExtraText, "")),
					         new Tuple<Label, string>(
						         lblBillingMarkupSubcontract, UIContent.JobPropertiesDialogLabelBillingSubcontract),
					         new Tuple<Label, string>(
						         lblBillingMarkupAdHoc, UIContent.JobPropertiesDialogLabelBillingMarkup)
				         })
				{
					var text = tuple.Item2;
					if (!text.EndsWith(":"))
					{
						text = string.Format("{0}:", text);
					}
					tuple.Item1.Text = text;
				}
			}
			else
			{
				grpBillingMarkups.Visible = false;
			}
		}

		private void SetAutoArchiveVisible()
		{
			// Runs on the first Init only. On network deployments, or when any edited job is a
			// snapshot or template, the archive path controls are hidden. The auto-save panel
			// moves by the text box bottom minus the panel bottom, and the notes box grows by the
			// same amount; bottoms of 200 and 170 move the panel 30 pixels and add 30 to the notes
			// height.
			if (AppConfiguration.Instance.IsNetworkDeployment || mRecordDialogController.GetBusinessObjects().OfType<Job>()
				    .Any((Job x) => x.IsSnapshot || x.IsTemplate))
			{
				lblAutoArchiveFileName.Visible = (txtAutoArchiveFilename.Visible = (btnBrowse.Visible = false));
				var num = txtAutoArchiveFilename.Bottom - flpAutoSave.Bottom;
				flpAutoSave.Top += num;
				txtNotes.Height += num;
			}
			else
			{
				// The Browse handler is attached only when the archive path controls stay visible.
				btnBrowse.Click += btnBrowse_Click;
			}
		}

		private void SetupResourceFilters()
		{
			// Visibility and enablement are reset on each call before the selection-specific
			// changes below.
			btnImportFilteredResources.Visible = true;
			grpResourceFilter.Enabled = true;
			if (mFirstJob.IsLibraryJob)
			{
				btnImportFilteredResources.Visible = false;
			}
			else
			{
				// For non-library jobs the import button is aligned with the top of the resource
				// type list.
				btnImportFilteredResources.Top = lvwResourceTypes.Top;
			}
			// For multi-selection or unloaded jobs the group is disabled and the one-time list
			// setup below is postponed until a single loaded job is shown.
			if (mIsMultiSelect || !mAreAllJobsLoaded)
			{
				grpResourceFilter.Enabled = false;
				return;
			}
			// One-time setup: tags each value list with its filter field, builds the resource type
			// list, subscribes to changes of the "HDLibrary" job's data and to filter creation and
			// deletion, and prepares the four value lists.
			if (mListViewsByFactory == null)
			{
				mListViewsByFactory = new Hashtable();
				lvwResourceFiles.Tag = FilterFields.ResourceFile;
				lvwGeographicAreas.Tag = FilterFields.GeographicArea;
				lvwWageZones.Tag = FilterFields.WageZone;
				lvwCategories.Tag = FilterFields.OrganizationalCategory;
				// A zero-width first column holds the numeric enum value, which RefreshListViews
				// parses back. The visible second column shows the type's name.
				System.Windows.Forms.ColumnHeader columnHeader = new System.Windows.Forms.ColumnHeader();
				columnHeader.Width = 0;
				lvwResourceTypes.Columns.Add(columnHeader);
				System.Windows.Forms.ColumnHeader columnHeader2 = new System.Windows.Forms.ColumnHeader();
				columnHeader2.Text = UIContent.ResourceType;
				columnHeader2.Width = lvwResourceTypes.Width - 4;
				lvwResourceTypes.Columns.Add(columnHeader2);
				FilterableObjectTypes[] orderedFilterableObjectTypes = ResourceFilter.GetOrderedFilterableObjectTypes();
				for (int i = 0; i < orderedFilterableObjectTypes.Length; i++)
				{
					FilterableObjectTypes filterableObjectTypes = orderedFilterableObjectTypes[i];
					lvwResourceTypes.Items.Add(new System.Windows.Forms.ListViewItem(new string[2]
					{
						((int)filterableObjectTypes).ToString(),
						ResourceFilter.GetFilterableObjectTypeText(filterableObjectTypes)
					}));
				}
				// The first type is selected before SelectedIndexChanged is hooked, so no refresh
				// runs before the value lists exist.
				lvwResourceTypes.Items[0].Selected = true;
				lvwResourceTypes.SelectedIndexChanged += HandleListViewSelectedIndexChanged;
				mFilteredObjectsChangedHandler = HandleFilteredObjectsChanged;
				ResourceFactory.GetFactory().AddBusinessObjectsChangedEventHandler(Job.LoadJob("HDLibrary", true, false), mFilteredObjectsChangedHandler);
				ResourceAssemblyFactory.GetFactory().AddBusinessObjectsChangedEventHandler(Job.LoadJob("HDLibrary", true, false), mFilteredObjectsChangedHandler);
				((BusinessObjectFactory)ResourceFilterFactory.GetFactory()).BusinessObjectsCreated += HandleResourceFiltersCreated;
				((BusinessObjectFactory)ResourceFilterFactory.GetFactory()).BusinessObjectsDeleted += HandleResourceFiltersDeleted;
				PrepareListView(lvwResourceFiles, FilterFields.ResourceFile, ResourceFileFactory.GetFactory());
				PrepareListView(lvwGeographicAreas, FilterFields.GeographicArea, GeographicAreaFactory.GetFactory());
				PrepareListView(lvwWageZones, FilterFields.WageZone, WageZoneFactory.GetFactory());
				PrepareListView(lvwCategories, FilterFields.OrganizationalCategory, OrganizationalCategoryFactory.GetFactory());
				tabMain.SelectedPageChanged += HandleTabControlSelectedIndexChanged;
				btnImportFilteredResources.Click += HandleImportFilteredResourcesClick;
			}
			// Runs on every call, so a new first job shows its own filters.
			RefreshListViews();
		}

		private void HandleResourceFiltersCreated(BusinessObjectsCreatedEventArgs args)
		{
			HandleResourceFiltersChanged(args.Job);
		}

		private void HandleResourceFiltersDeleted(BusinessObjectsDeletedEventArgs args)
		{
			HandleResourceFiltersChanged(args.Job);
		}

		private void HandleResourceFiltersChanged(Job job)
		{
			// Queues one RefreshListViews per burst. It does so only for filters of the current
			// first job, and only while the filter group is enabled and the form has a live
			// handle; RefreshListViews clears the flag.
			if (!mIsRefreshResourceFiltersInvoked && !IsHDDisposed && IsHandleCreated && grpResourceFilter.Enabled && job == mFirstJob)
			{
				mIsRefreshResourceFiltersInvoked = true;
				BeginInvoke(new MethodInvoker(RefreshListViews));
			}
		}

		private void HandleImportFilteredResourcesClick(object sender, EventArgs e)
		{
			// Copies "HDLibrary" records that pass this job's filters into the job.
			ResourceFilterFactory factory = ResourceFilterFactory.GetFactory();
			ArrayList filteredResources;
			ArrayList filteredResourceAssemblies;
			ArrayList filteredCostItemAssemblies;
			ArrayList filteredCostItemAssemblyTables;
			// The four queries run under the business object thread lock, released in finally so a
			// failing query does not leave the lock held.
			BusinessObjectFactory.LockBusinessObjectThread();
			try
			{
				filteredResources = factory.GetFilteredResources(Job.LoadJob("HDLibrary", true, false), mFirstJob);
				filteredResourceAssemblies = factory.GetFilteredResourceAssemblies(Job.LoadJob("HDLibrary", true, false), mFirstJob);
				filteredCostItemAssemblies = factory.GetFilteredCostItemAssemblies(Job.LoadJob("HDLibrary", true, false), mFirstJob);
				filteredCostItemAssemblyTables = factory.GetFilteredCostItemAssemblyTables(Job.LoadJob("HDLibrary", true, false), mFirstJob);
			}
			finally
			{
				BusinessObjectFactory.UnlockBusinessObjectThread();
			}
			// Nothing is inserted, and the cursor is not changed, when all four result sets are
			// empty.
			if (filteredResources.Count > 0 || filteredResourceAssemblies.Count > 0 || filteredCostItemAssemblies.Count > 0 || filteredCostItemAssemblyTables.Count > 0)
			{
				Cursor current = Cursor.Current;
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					// Each non-empty set is inserted with the Backup flag. Assembly tables are
					// inserted before cost item assemblies, and the previous cursor is restored
					// even if an insert throws.
					if (filteredResources.Count > 0)
					{
						ResourceFactory.GetFactory().InsertBusinessObjects(mFirstJob, null, filteredResources, BusinessObjectFactory.InsertActionFlags.Backup);
					}
					if (filteredResourceAssemblies.Count > 0)
					{
						ResourceAssemblyFactory.GetFactory().InsertBusinessObjects(mFirstJob, null, filteredResourceAssemblies, BusinessObjectFactory.InsertActionFlags.Backup);
					}
					if (filteredCostItemAssemblyTables.Count > 0)
					{
						BusinessObjectManager.Instance.GetFactory("CostItemAssemblyTables").InsertBusinessObjects(mFirstJob, null, filteredCostItemAssemblyTables, BusinessObjectFactory.InsertActionFlags.Backup);
					}
					if (filteredCostItemAssemblies.Count > 0)
					{
						BusinessObjectManager.Instance.GetFactory("CostItemAssemblies").InsertBusinessObjects(mFirstJob, null, filteredCostItemAssemblies, BusinessObjectFactory.InsertActionFlags.Backup);
					}
				}
				finally
				{
					Cursor.Current = current;
				}
			}
		}

		private void HandleTabControlSelectedIndexChanged(object sender, TabPageChangedEventArgs e)
		{
			// Resizes only when the cost basis tab becomes selected.
			if (tabMain.SelectedTabPage == tabpgCostBasis)
			{
				OnResize(e);
			}
		}

		private void PrepareListView(ListView listView, FilterFields field, BusinessObjectFactory factory)
		{
			// The column is titled with the resource field's caption, except for ResourceFileUID,
			// which uses a fixed caption. Line breaks are then removed from the title.
			string fieldName = ResourceFilter.GetFieldName(field);
			string text = null;
			if (fieldName == "ResourceFileUID")
			{
				text = UIContent.JobPropertiesDialogResourceAssemblyFilterColumnCaption;
			}
			else
			{
				ColumnInfo columnInfo = ResourceFactory.GetFactory().GetColumnInfo(ResourceFilter.GetFieldName(field));
				text = columnInfo.mCaption;
			}
			text = Utility.RemoveLineFeedCarriageReturn(text);
			System.Windows.Forms.ColumnHeader columnHeader = new System.Windows.Forms.ColumnHeader();
			columnHeader.Text = text;
			columnHeader.Width = listView.Width - 4;
			listView.Columns.Add(columnHeader);
			// Each value list also refreshes when its own lookup data changes in the "HDLibrary"
			// job.
			factory.AddBusinessObjectsChangedEventHandler(Job.LoadJob("HDLibrary", true, false), mFilteredObjectsChangedHandler);
			mListViewsByFactory[factory] = listView;
			// The sorter is not stored; the list view holds it through ListViewItemSorter and the
			// ColumnClick subscription.
			new ResourceFilterListViewSorter(listView, columnHeader.Index);
			listView.Sorting = SortOrder.Ascending;
			listView.ItemCheck += HandleListViewItemCheck;
		}

		private void HandleListViewSelectedIndexChanged(object sender, EventArgs e)
		{
			RefreshListViews();
		}

		private void RefreshListViews()
		{
			if (!base.IsDisposed)
			{
				// Cleared first, so events that arrive during the refresh can queue another one.
				mIsRefreshResourceFiltersInvoked = false;
				if (lvwResourceTypes.SelectedItems.Count > 0)
				{
					// Parses the enum number held in the hidden first column of the selected row.
					mCurrentResourceType = (FilterableObjectTypes)int.Parse(lvwResourceTypes.SelectedItems[0].Text);
					// When a None filter is stored for this type, its field is the only one whose
					// list is rebuilt, and every other list is emptied. When there is no None
					// filter, every list is rebuilt.
					ResourceFilter resourceFilter = ResourceFilterFactory.GetFactory().GetResourceFilter(mFirstJob, mCurrentResourceType, FilterTypes.None);
					foreach (System.Windows.Forms.ListView value in mListViewsByFactory.Values)
					{
						if (resourceFilter != null)
						{
							FilterFields filterField = resourceFilter.FilterField;
							if (!filterField.Equals(value.Tag))
							{
								value.Items.Clear();
								continue;
							}
						}
						RefreshListView(value);
					}
					return;
				}
				// With no type selected, every value list is emptied.
				foreach (object value2 in mListViewsByFactory.Values)
				{
					((System.Windows.Forms.ListView)value2).Items.Clear();
				}
			}
		}

		private void RefreshListView(System.Windows.Forms.ListView listView)
		{
			// Holds the business object thread lock and suppresses check handling for the whole
			// rebuild.
			BusinessObjectFactory.LockBusinessObjectThread();
			mIgnoreResourceFilterCheckedChanged = true;
			listView.Items.Clear();
			FilterFields filterField = (FilterFields)listView.Tag;
			BusinessObjectFactory resourceFactory = ResourceFilter.GetOwnerFactory(mCurrentResourceType);
			ResourceFilterFactory resourceFilterFactory = ResourceFilterFactory.GetFactory();
			// Resources of the current type from the "HDLibrary" job that the job's other filters
			// leave visible, plus the filters stored for this field.
			ArrayList filteredResources = resourceFilterFactory.GetFilteredResources(Job.LoadJob("HDLibrary", true, false), mFirstJob, resourceFactory, mCurrentResourceType, filterField);
			ArrayList resourceFilters = resourceFilterFactory.GetResourceFilters(mFirstJob, mCurrentResourceType, filterField);
			ArrayList arrayList = new ArrayList();
			int num = -1;
			string fieldName = ResourceFilter.GetFieldName(filterField);
			// The column info names the factory that owns the field's values; it turns each GUID
			// into its description.
			BusinessObjectFactory factory = resourceFactory.GetColumnInfo(fieldName).Factory;
			// All and None rows are added first, and each is checked when a matching stored filter
			// exists.
			ResourceFilterListViewItem item = new ResourceFilterListViewItem(mCurrentResourceType, filterField, FilterTypes.All, null);
			listView.Items.Add(item);
			item.RealFilter = resourceFilterFactory.GetResourceFilter(mFirstJob, mCurrentResourceType, filterField, FilterTypes.All, null);
			ResourceFilterListViewItem item2 = new ResourceFilterListViewItem(mCurrentResourceType, filterField, FilterTypes.None, null);
			listView.Items.Add(item2);
			item2.RealFilter = resourceFilterFactory.GetResourceFilter(mFirstJob, mCurrentResourceType, filterField, FilterTypes.None, null);
			ResourceFilterListViewItem resourceFilterListViewItem = null;
			ResourceFilterListViewItem resourceFilterListViewItem2 = null;
			// For each resource, an empty GUID adds one Blanks row the first time it is seen. Any
			// other GUID adds one NonBlanks row the first time, then one Value row per distinct
			// description.
			foreach (object item3 in filteredResources)
			{
				Guid columnGuid = ((IFilterable)item3).GetColumnGuid(fieldName);
				if (Guid.Empty.Equals(columnGuid))
				{
					if (resourceFilterListViewItem == null)
					{
						resourceFilterListViewItem = new ResourceFilterListViewItem(mCurrentResourceType, filterField, FilterTypes.Blanks, null);
						listView.Items.Add(resourceFilterListViewItem);
						resourceFilterListViewItem.RealFilter = resourceFilterFactory.GetResourceFilter(mFirstJob, mCurrentResourceType, filterField, FilterTypes.Blanks, null);
					}
					continue;
				}
				if (resourceFilterListViewItem2 == null)
				{
					resourceFilterListViewItem2 = new ResourceFilterListViewItem(mCurrentResourceType, filterField, FilterTypes.NonBlanks, null);
					listView.Items.Add(resourceFilterListViewItem2);
					resourceFilterListViewItem2.RealFilter = resourceFilterFactory.GetResourceFilter(mFirstJob, mCurrentResourceType, filterField, FilterTypes.NonBlanks, null);
				}
				BareDescription bareDescription = (BareDescription)factory.GetBusinessObject(Job.LoadJob("HDLibrary", true, false), columnGuid);
				// A GUID with no matching description object is logged at debug level and skipped.
				if (bareDescription == null)
				{
					LogManager.Log(Level.Debug, "{0} with UID {1} does not exist!!!", factory, columnGuid);
					continue;
				}
				string description = bareDescription.Description;
				// arrayList stays sorted so BinarySearch can detect duplicates. On a miss it
				// returns the bitwise complement of the insert point: searching "B" in ["A","C"]
				// returns -2, and ~(-2) = 1 inserts it between them.
				num = arrayList.BinarySearch(description);
				if (num >= 0) continue;
				ResourceFilterListViewItem resourceFilterListViewItem3 = new ResourceFilterListViewItem(mCurrentResourceType, filterField, FilterTypes.Value, description);
				listView.Items.Add(resourceFilterListViewItem3);
				arrayList.Insert(~num, description);
				resourceFilterListViewItem3.RealFilter = resourceFilterFactory.GetResourceFilter(mFirstJob, mCurrentResourceType, filterField, FilterTypes.Value, description);
			}
			// Stored filters whose value no longer appears among the resources are still listed,
			// in grey, so they can be unchecked. Blanks and NonBlanks filters are added this way
			// only if the resource pass did not already add them.
			foreach (object item4 in resourceFilters)
			{
				ResourceFilter resourceFilter = (ResourceFilter)item4;
				if (resourceFilter.FilterType == FilterTypes.Value)
				{
					num = arrayList.BinarySearch(resourceFilter.Description);
					if (num < 0)
					{
						ResourceFilterListViewItem resourceFilterListViewItem3 = new ResourceFilterListViewItem(resourceFilter);
						resourceFilterListViewItem3.RealFilter = resourceFilter;
						resourceFilterListViewItem3.ForeColor = Color.Gray;
						listView.Items.Add(resourceFilterListViewItem3);
						arrayList.Insert(~num, resourceFilter.Description);
					}
				}
				else if (resourceFilter.FilterType == FilterTypes.Blanks && resourceFilterListViewItem == null)
				{
					resourceFilterListViewItem = new ResourceFilterListViewItem(resourceFilter);
					listView.Items.Add(resourceFilterListViewItem);
					resourceFilterListViewItem.RealFilter = resourceFilter;
					resourceFilterListViewItem.ForeColor = Color.Gray;
				}
				else if (resourceFilter.FilterType == FilterTypes.NonBlanks && resourceFilterListViewItem2 == null)
				{
					resourceFilterListViewItem2 = new ResourceFilterListViewItem(resourceFilter);
					listView.Items.Add(resourceFilterListViewItem2);
					resourceFilterListViewItem2.RealFilter = resourceFilter;
					resourceFilterListViewItem2.ForeColor = Color.Gray;
				}
			}
			// Sorting applies ResourceFilterListViewSorter: type order, then checked rows, then
			// text.
			listView.Sort();
			mIgnoreResourceFilterCheckedChanged = false;
			BusinessObjectFactory.UnlockBusinessObjectThread();
		}

		private void HandleListViewItemCheck(object sender, ItemCheckEventArgs e)
		{
			// Checking a row with no stored filter creates one from its type, field, filter type
			// and description. Unchecking a row with a stored filter clears that filter. The lists
			// are rebuilt afterwards through the created and deleted events, not here.
			if (!mIgnoreResourceFilterCheckedChanged)
			{
				ResourceFilterListViewItem resourceFilterListViewItem = (ResourceFilterListViewItem)((System.Windows.Forms.ListView)sender).Items[e.Index];
				if (e.NewValue == CheckState.Checked && resourceFilterListViewItem.RealFilter == null)
				{
					ResourceFilterFactory.GetFactory().SetFilter(mFirstJob, resourceFilterListViewItem.ResourceType, resourceFilterListViewItem.FilterField, resourceFilterListViewItem.FilterType, resourceFilterListViewItem.Description);
				}
				else if (e.NewValue == CheckState.Unchecked && resourceFilterListViewItem.RealFilter != null)
				{
					ResourceFilterFactory.GetFactory().ClearFilter(resourceFilterListViewItem.RealFilter);
				}
			}
		}

		private void HandleFilteredObjectsChanged(BusinessObjectsChangedEventArgs e)
		{
			// Off the GUI thread the refresh is queued when a handle exists and dropped otherwise;
			// on the GUI thread the lists refresh at once.
			if (InvokeRequired)
			{
				if (IsHandleCreated)
				{
					BeginInvoke(new MethodInvoker(RefreshListViews));
				}
			}
			else
			{
				RefreshListViews();
			}
		}

		private void SetupUserAccess()
		{
			if (!base.IsDisposed)
			{
				// Cleared first so later user changes can queue another rebuild.
				mIsSetupUserAccessInvoked = false;
				lbUsersAllowed.Items.Clear();
				bool flag = !mIsMultiSelect && mAreAllJobsLoaded;
				if (flag)
				{
					UserFactory factory = UserFactory.GetFactory();
					List<DirectoryEntryInfo> usersAllowedToAccessJobs = new List<DirectoryEntryInfo>();
					// The job's stored users become directory entries, sorted by their ToString
					// text.
					foreach (User businessObject in factory.GetBusinessObjects(mFirstJob))
					{
						usersAllowedToAccessJobs.Add(businessObject.GetDirectoryEntryInfo());
					}
					usersAllowedToAccessJobs.Sort(DirectoryEntryInfo.ComparerToString.Instance);
					lbUsersAllowed.Items.AddRange(usersAllowedToAccessJobs.ToArray());
				}
				chkRestrictUsers.Enabled = flag;
				// The add and remove buttons and the list are usable only for a single loaded job
				// with RestrictAccess set. The restrict check box itself needs only the single
				// loaded job.
				btnRemoveUser.Enabled = (btnAddUser.Enabled = (lbUsersAllowed.Enabled = flag && mFirstJob.RestrictAccess));
			}
		}

		private void HandleUsersCreated(BusinessObjectsCreatedEventArgs args)
		{
			HandleUsersChanged(args.Job);
		}

		private void HandleUsersDeleted(BusinessObjectsDeletedEventArgs args)
		{
			HandleUsersChanged(args.Job);
		}

		private void HandleUsersUpdated(BusinessObjectsUpdatedEventArgs args)
		{
			HandleUsersChanged(args.Job);
		}

		private void HandleUsersChanged(Job job)
		{
			// Same single-pending pattern as HandleResourceFiltersChanged, limited to the first
			// job and to an enabled user access group.
			if (!mIsSetupUserAccessInvoked && !IsHDDisposed && IsHandleCreated && grpUserAccess.Enabled && job == mFirstJob)
			{
				mIsSetupUserAccessInvoked = true;
				BeginInvoke(new MethodInvoker(SetupUserAccess));
			}
		}

		private void HandleAddUsers(object sender, EventArgs args)
		{
			// Errors from the directory picker are shown and leave the selection null, so nothing
			// is added. A non-empty pick becomes an undoable request stamped with the current
			// user.
			DirectoryEntryInfo[] directoryEntryInfos = null;
			try
			{
				directoryEntryInfos = ActiveDirectoryUtility.PromptForDirectoryObjects(this, allowUserSelection: true, allowComputerSelection: false, allowMultiSelect: true);
			}
			catch (Exception ex)
			{
				ErrorHandler.Instance.ShowError(ex.Message);
			}
			if (directoryEntryInfos != null && directoryEntryInfos.Length != 0)
			{
				IRequest request = UserFactory.GetFactory().AddUsers(mFirstJob, directoryEntryInfos, DirectoryEntryInfo.GetCurrentUser());
				mRecordDialogController.UndoController.Push(request);
			}
		}

		private void HandleRemoveUsers(object sender, EventArgs args)
		{
			System.Collections.ICollection selectedItems = lbUsersAllowed.SelectedItems;
			if (selectedItems.Count > 0)
			{
				// The selected list entries are the DirectoryEntryInfo objects added by
				// SetupUserAccess, copied into a typed array for the request.
				DirectoryEntryInfo[] users = (DirectoryEntryInfo[])new ArrayList(selectedItems).ToArray(typeof(DirectoryEntryInfo));
				IRequest request = UserFactory.GetFactory().RemoveUsers(mFirstJob, users, DirectoryEntryInfo.GetCurrentUser());
				mRecordDialogController.UndoController.Push(request);
			}
		}

		private void HandleAutomaticPhaseCodesCheckChanged(object sender, EventArgs e)
		{
			// The starting-number label and box are visible only while automatic phase codes are
			// checked.
			lblStartingNumber.Visible = (txtPhaseCodeStartingNumber.Visible = chkAutomaticPhaseCodes.Checked);
		}

		private void HandleResourceAssembliesChanged(BusinessObjectsChangedEventArgs e)
		{
			// Only changes to Code or ManCount of the first job's assemblies schedule a refresh,
			// once per burst. ManCount matters because the lookup hides assemblies with zero
			// ManCount, and base.IsAlive stops scheduling after the form is gone.
			if (!mIsSetupResourceAssembliesInvoked && base.IsAlive && e.Job == mFirstJob && e.GetAffectedBusinessObjects(new[] { "Code", "ManCount" }, null).Any())
			{
				mIsSetupResourceAssembliesInvoked = true;
				GuiThreadInvoker.BeginInvoke(new System.Action(SetupMaintenanceAssembly));
			}
		}

		private void SetupMaintenanceAssembly()
		{
			if (base.IsDisposed)
			{
				return;
			}
			// Cleared first so later assembly changes can queue another refresh.
			mIsSetupResourceAssembliesInvoked = false;
			// For a single loaded job the lookup is bound to it and refreshed from the job.
			// Otherwise a read-only code label replaces the lookup and the binding is disabled.
			if (!mIsMultiSelect && mAreAllJobsLoaded)
			{
				lblDefaultMaintenanceLaborAssemblyCode.Visible = false;
				lkupDefaultMaintenanceLaborAssembly.Visible = true;
				mEquipMaintenanceAssemblyBinding.Job = mFirstJob;
				mRecordDialogController.UpdateControl(mEquipMaintenanceAssemblyBinding.PropertyOrColumnName);
			}
			else
			{
				lblDefaultMaintenanceLaborAssemblyCode.Visible = true;
				lkupDefaultMaintenanceLaborAssembly.Visible = false;
				mEquipMaintenanceAssemblyBinding.Disable();
			}
		}

		private void HandleAutoSaveCheckedChanged(object sender, EventArgs e)
		{
			// Shown only when the user checks the box, not when the controller fills the control.
			// Both bubble helps in this pair use the same key string.
			if (chkAutoSave.Checked && !mRecordDialogController.IsUpdatingControls)
			{
				BubbleHelp.Show("NeverDisplayBubbleHelpForEstimateProtectionInfo", UIContent.JobPropertiesDialogAutoSaveBubbleHelp, chkAutoSave);
			}
		}

		private void HandleIsProtectionEnabledCheckedChanged(object sender, EventArgs e)
		{
			if (chkIsProtectionEnabled.Checked && !mRecordDialogController.IsUpdatingControls)
			{
				BubbleHelp.Show("NeverDisplayBubbleHelpForEstimateProtectionInfo", UIContent.EstimateProtectionInfo, chkIsProtectionEnabled);
			}
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			// A null path means the prompt was cancelled. Otherwise the path is set through the
			// controller, following the same path as a typed value.
			string text = Utility.PromptForAutoArchivePath(this, txtAutoArchiveFilename.Text);
			if (text != null)
			{
                mRecordDialogController.SetPropertyValue(txtAutoArchiveFilename, text, new CancelEventArgs());
			}
		}

		/// <summary>
		/// Unhooks the shared filter handler from every factory it may have joined, the assembly
		/// handler from the first job, and the factory events hooked in Init and
		/// SetupResourceFilters. A subscription left in place would keep this form referenced by
		/// those factories after it closes.
		/// </summary>
		public override void HDDispose()
		{
			if (mFilteredObjectsChangedHandler != null)
			{
				ResourceFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(Job.LoadJob("HDLibrary", true, false), mFilteredObjectsChangedHandler);
				ResourceAssemblyFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(Job.LoadJob("HDLibrary", true, false), mFilteredObjectsChangedHandler);
				ResourceFileFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(Job.LoadJob("HDLibrary", true, false), mFilteredObjectsChangedHandler);
				GeographicAreaFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(Job.LoadJob("HDLibrary", true, false), mFilteredObjectsChangedHandler);
				WageZoneFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(Job.LoadJob("HDLibrary", true, false), mFilteredObjectsChangedHandler);
				OrganizationalCategoryFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(Job.LoadJob("HDLibrary", true, false), mFilteredObjectsChangedHandler);
			}
			if (mFirstJob != null)
			{
				ResourceAssemblyFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(mFirstJob, HandleResourceAssembliesChanged);
			}
			if (mListViewsByFactory != null)
			{
				mListViewsByFactory.Clear();
			}
			((BusinessObjectFactory)JobFactory.GetFactory()).BusinessObjectsUpdated -= HandleJobsUpdated;
			((BusinessObjectFactory)UserFactory.GetFactory()).BusinessObjectsCreated -= HandleUsersCreated;
			((BusinessObjectFactory)UserFactory.GetFactory()).BusinessObjectsDeleted -= HandleUsersDeleted;
			((BusinessObjectFactory)UserFactory.GetFactory()).BusinessObjectsUpdated -= HandleUsersUpdated;
			((BusinessObjectFactory)ResourceFilterFactory.GetFactory()).BusinessObjectsCreated -= HandleResourceFiltersCreated;
			((BusinessObjectFactory)ResourceFilterFactory.GetFactory()).BusinessObjectsDeleted -= HandleResourceFiltersDeleted;
			base.HDDispose();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private void mRecordDialogController_ControlToFocusRequested(RecordDialogController controller, ControlToFocusRequestedEventArgs e)
		{
			// The status lookup receives focus when the controller asks for a control to focus.
			e.ControlToFocus = lkupStatus;
		}

        private void btnRecalculatePlugDays_Click(object sender, EventArgs e)
        {
            // Does nothing without subscribers; only the first job is passed.
            if (RecalculatePlugDays != null)
                RecalculatePlugDays(mFirstJob);
        }

		private void btnShiftRateCalculator_Click(object sender, EventArgs e)
		{
			// Stops with an access-denied message when the shift-rate calculator action is not
			// authorized.
			if (!ActionDestinationRepository.Instance.GetActionDestination("ShiftRateCalculatorDialog").IsAuthorized)
			{
				ErrorHandler.Instance.ShowError(UIContent.Attention, UIContent.AccessDeniedTitle);
				return;
			}
			Job job = (Job)mJobs[0];
			// Finds the cost item with WbsCode "0" and the shift rate calculators attached to it.
			// When there are none, one is created through a waiting work request, and flag tells
			// ShowRecordDialog the record is new.
			BusinessObject businessObject = BusinessObjectManager.Instance.GetFactory("CostItems").GetBusinessObject(job, "WbsCode", "0");
			BusinessObjectFactory factory = BusinessObjectManager.Instance.GetFactory("ShiftRateCalculators");
			ArrayList arrayList = new ArrayList(factory.GetBusinessObjects(job, "CostItemUID", businessObject.UID));
			bool flag = false;
			if (arrayList.Count == 0)
			{
				BusinessObject item = (BusinessObject)BusinessObjectFactory.RequestWork(new Job[1] { job }, factory, "CreateShiftRateCalculator", wait: true, job, "", businessObject.UID);
				arrayList.Add(item);
				flag = true;
			}
			BusinessObject businessObject2 = null;
			Form form = (Form)DialogManager.Instance.ShowRecordDialog(job, arrayList, null, flag, re_throw_exception: true);
			// Only after the dialog closes with OK is the first calculator that is not deleted
			// used.
			if (form != null && form.DialogResult == DialogResult.OK)
			{
				foreach (BusinessObject item2 in arrayList)
				{
					if (item2 != null && !item2.IsDeleted)
					{
						businessObject2 = item2;
						break;
					}
				}
			}
			if (businessObject2 != null)
			{
				// Six values in the fixed order ApplyShiftRates reads by index: work hours, pay
				// hours, shifts per day, days per week, then Scale1 and Scale2, which become
				// WageScale1 and WageScale2.
				double[] newValues = new[]
				                     {
					                     businessObject2.GetColumnDouble("WorkHoursPerShift"),
					                     businessObject2.GetColumnDouble("PayHoursPerShift"),
					                     businessObject2.GetColumnDouble("ShiftsPerDay"),
					                     businessObject2.GetColumnDouble("DaysPerWeek"),
					                     businessObject2.GetColumnDouble("Scale1"),
					                     businessObject2.GetColumnDouble("Scale2")
				                     };
				// Both the controller's job and the first job are listed as affected, but only
				// mJob as mutated; ApplyShiftRates mirrors this with JobAttachedTo.
				Job[] affectedJobs = new[]
				                     {
					                     mJob, mFirstJob
				                     };
				Job[] mutatedJobs = new Job[1] { mJob };
				// The request runs ApplyShiftRates by name with mFirstJob and the values, and is
				// pushed for undo. The bound controls are then refreshed from the job.
				IRequest request = BusinessObjectFactory.RequestWorkCommon(BusinessObjectRequestManager.CreateWorkRequest(affectedJobs, mutatedJobs, GetType(), "ApplyShiftRates", isLogged: false, isUndoSupported: true, isInLibraryJob: false, preExecute: true, null, mFirstJob, newValues));
				mRecordDialogController.UndoController.Push(request);
				mRecordDialogController.UpdateControlGUI("WorkHoursPerShift", "PayHoursPerShift", "ShiftsPerDay", "DaysPerWeek", "WageScale1", "WageScale2", "WageScale3");
			}
		}

		/// <summary>
		/// Saves the six current values, writes the new ones, and returns a request that calls this
		/// method again with the saved values. Running that request restores them:
		/// WorkHoursPerShift changed from 8 to 10 yields an undo request carrying 8.
		/// </summary>
		private static IRequest ApplyShiftRates(Job job, double[] newValues)
		{
			IRequest result = null;
			try
			{
				// The six writes are grouped in a batch on the attached job, and EndBatchOperation
				// runs in finally even if a setter throws.
				JobFactory.GetFactory().BeginBatchOperation(job.JobAttachedTo);
				double[] data = new[]
				                {
					                job.WorkHoursPerShift,
					                job.PayHoursPerShift,
					                job.ShiftsPerDay,
					                job.DaysPerWeek,
					                job.WageScale1,
					                job.WageScale2
				                };
				job.WorkHoursPerShift = newValues[0];
				job.PayHoursPerShift = newValues[1];
				job.ShiftsPerDay = newValues[2];
				job.DaysPerWeek = newValues[3];
				job.WageScale1 = newValues[4];
				job.WageScale2 = newValues[5];
				Job[] affectedJobs = new[] { job.JobAttachedTo, job };
				Job[] mutatedJobs = new Job[1] { job.JobAttachedTo };
				result = BusinessObjectRequestManager.CreateWorkRequest(affectedJobs, mutatedJobs, typeof(JobPropertiesDialog), "ApplyShiftRates", isLogged: false, isUndoSupported: true, isInLibraryJob: false, preExecute: true, null, job, data);
				return result;
			}
			finally
			{
				JobFactory.GetFactory().EndBatchOperation(job.JobAttachedTo);
			}
		}

		private void HandleIsScheduleRollUpPlugDaysAutoCalculateCheckedChanged(object sender, EventArgs e)
		{
			// Plug-day recalculation needs a single loaded job with auto-calculate checked.
			btnRecalculatePlugDays.Enabled = (lblRecalculatePlugDays.Enabled = !mIsMultiSelect && mAreAllJobsLoaded && chkIsScheduleRollUpPlugDaysAutoCalculate.Checked);
		}

		private void HandleScheduleTagsRefresh(object sender, EventArgs e)
		{
			RefreshScheduleTags();
		}

		private void RefreshScheduleTags()
		{
			// Every edited job must share the first job's instance and database names, compared
			// with string.Compare, so case differences count. An empty database name is also
			// rejected. Then tag choices are requested for the first job and tag titles refreshed
			// for all edited jobs.
			IScheduleLogin scheduleLogin = mFirstJob.GetScheduleLogin();
			string text = scheduleLogin.ScheduleServerInstanceName;
			string text2 = scheduleLogin.DatabaseName;
			foreach (object job in mJobs)
			{
				scheduleLogin = ((Job)job).GetScheduleLogin();
				if (string.Compare(scheduleLogin.DatabaseName, text2) != 0 || string.Compare(scheduleLogin.ScheduleServerInstanceName, text) != 0)
				{
					ErrorHandler.Instance.ShowError(UIContent.JobPropertiesDialogErrorRefreshScheduleTagsDifferentDatabase);
					return;
				}
			}
			if (string.IsNullOrEmpty(text2))
			{
				ErrorHandler.Instance.ShowError(UIContent.JobPropertiesDialogErrorRefreshScheduleTagsNullDatabase);
				return;
			}
			PrimaveraScheduleHelper.RequestRefreshScheduleCostItemTagChoices(mFirstJob);
			PrimaveraScheduleHelper.RefreshCustomScheduleCostItemTagTitles(mJobs);
		}

		private void HandleScheduleTagsToggleIncludeAll(object sender, EventArgs e)
		{
			try
			{
				bool flag = false;
				// Stops at the first unmapped box. With any unmapped value every tag is set to
				// IncludeAll; only when all are mapped are they all set to DoNotInclude. Two
				// mapped boxes and one unmapped one give IncludeAll.
				for (int i = 0; i < mScheduleTagTextBoxes.Count && !flag; i++)
				{
					if (!PrimaveraScheduleHelper.IsScheduleTagMapped(mScheduleTagTextBoxes[i].Text))
					{
						flag = true;
					}
				}
				PrimaveraScheduleHelper.ScheduleTagFieldType scheduleTagFieldType = (flag ? PrimaveraScheduleHelper.ScheduleTagFieldType.IncludeAll : PrimaveraScheduleHelper.ScheduleTagFieldType.DoNotInclude);
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				foreach (ControlPropertyBinding mScheduleTagPropertyBinding in mScheduleTagPropertyBindings)
				{
					// Each value is the enum's integer written as text, keyed by the bound column
					// name.
					dictionary.Add(mScheduleTagPropertyBinding.PropertyOrColumnName, ((int)scheduleTagFieldType).ToString());
				}
				// Runs ToggleScheduleTags on the first job through a waiting request, pushes the
				// returned undo request, then redraws every tag box. Any failure is handed to the
				// error handler.
				IRequest request = (IRequest)BusinessObjectFactory.RequestWork(new Job[1] { mJob }, GetType(), "ToggleScheduleTags", wait: true, mFirstJob, dictionary);
				mRecordDialogController.UndoController.Push(request);
				List<string> list = new List<string>();
				foreach (ControlPropertyBinding mScheduleTagPropertyBinding2 in mScheduleTagPropertyBindings)
				{
					list.Add(mScheduleTagPropertyBinding2.PropertyOrColumnName);
				}
				mRecordDialogController.UpdateControlGUI(list.ToArray());
			}
			catch (Exception exception)
			{
				ErrorHandler.Instance.HandleException(exception);
			}
		}

		/// <summary>
		/// Records each column's current string, writes the new value directly, and returns a
		/// request that calls this method with the old values, so running it restores them. The
		/// batch on the attached job ends in finally.
		/// </summary>
		private static IRequest ToggleScheduleTags(Job job, Dictionary<string, string> newSettings)
		{
			IRequest result = null;
			try
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				JobFactory.GetFactory().BeginBatchOperation(job.JobAttachedTo);
				foreach (KeyValuePair<string, string> newSetting in newSettings)
				{
					dictionary.Add(newSetting.Key, job.GetColumnString(newSetting.Key));
                    job.SetColumnValueDirect(newSetting.Key, newSetting.Value);
				}
				result = BusinessObjectFactory.GetWorkRequest(new Job[1] { job.JobAttachedTo }, typeof(JobPropertiesDialog), "ToggleScheduleTags", isLogged: false, isUndoSupported: true, isInLibraryJob: false, preExecute: true, null, null, job, dictionary);
				return result;
			}
			finally
			{
				JobFactory.GetFactory().EndBatchOperation(job.JobAttachedTo);
			}
		}

		private void UpdateScheduleTagsEnabled()
		{
			if (base.IsDisposed || mFirstJob == null) return;
			bool flag = mFirstJob.IsScheduleTags;
			// ANDs IsScheduleTags over all jobs. The iterator reads job i before incrementing, and
			// the loop stops at the first false; for jobs true, false, true, flag becomes false
			// after reading the second job.
			for (int i = 1; i < mJobs.Count && flag; flag = ((Job)mJobs[i]).IsScheduleTags, i++)
			{
			}
			btnScheduleTagsToggleIncludeAll.Enabled = flag;
			btnScheduleTagsRefresh.Enabled = flag;
			foreach (System.Windows.Forms.Button mScheduleTagButton in mScheduleTagButtons)
			{
				mScheduleTagButton.Enabled = flag;
			}
		}

		private void cboSchedule_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!base.IsDisposed)
			{
                // The schedule integrator is looked up by the selected name. The extended options
                // are visible only when one is found and reports HasExtendedOptions.
                IScheduleIntegrator schedulerIntegrator = JobFactory.GetFactory().GetScheduler(cboSchedule.SelectedItem as string);
                SetScheduleOptionsVisible(schedulerIntegrator != null && schedulerIntegrator.HasExtendedOptions);
			}
		}

		private void cboScheduleInstance_QueryPopUp(object sender, CancelEventArgs e)
		{
			// Instance names are reloaded every time the drop-down opens.
			PrimaveraScheduleHelper.RequestRefreshScheduleServerInstanceNames();
			mScheduleInstanceBinding.RefreshChoices();
		}

		private void cboScheduleDatabase_QueryPopUp(object sender, CancelEventArgs e)
		{
			// Database choices load only while the list is empty. A predefined login supplies its
			// instance name, while a custom login uses the pending proposed value, so an unsaved
			// instance edit is honoured.
			if (cboScheduleDatabase.Properties.Items.Count == 0)
			{
				string text = mFirstJob.GetScheduleLogin().ScheduleServerInstanceName;
				if (!mFirstJob.IsScheduleLoginPredefined)
				{
					text = mFirstJob.GetColumnValueOrProposedValue("ScheduleServerInstanceName") as string;
				}
				PrimaveraScheduleHelper.RequestRefreshScheduleDatabaseChoices(text);
				mScheduleDatabaseBinding.RefreshChoices();
			}
		}

		private void HandlePredefinedLoginDatabaseNamePopup(object sender, CancelEventArgs e)
		{
			DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit = (DevExpress.XtraEditors.ComboBoxEdit)sender;
			// Loads the focused login row's database names once, while the editor's list is empty,
			// using that row's pending instance name.
			if (comboBoxEdit.Properties.Items.Count == 0)
			{
				ScheduleLogin scheduleLogin = gridPredefinedScheduleLogins.PrimaryView.GetFocusedRow() as ScheduleLogin;
				if (scheduleLogin != null)
				{
					PrimaveraScheduleHelper.RequestRefreshScheduleDatabaseChoices(scheduleLogin.GetColumnValueOrProposedValue("ScheduleServerInstanceName") as string);
					object[] predefinedValues = ((BusinessObjectFactory)ScheduleLoginFactory.GetFactory()).GetPredefinedValues("DatabaseName", new ArrayList(new object[] { scheduleLogin }));
					comboBoxEdit.Properties.Items.AddRange(predefinedValues);
				}
			}
		}

		private void HandlePredefinedLoginInstanceNamePopup(object sender, CancelEventArgs e)
		{
			DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit = (DevExpress.XtraEditors.ComboBoxEdit)sender;
			// Instance names are cleared and reloaded on every open, unlike database names.
			PrimaveraScheduleHelper.RequestRefreshScheduleServerInstanceNames();
			object[] predefinedValues = ((BusinessObjectFactory)ScheduleLoginFactory.GetFactory()).GetPredefinedValues("ScheduleServerInstanceName");
			comboBoxEdit.Properties.Items.Clear();
			comboBoxEdit.Properties.Items.AddRange(predefinedValues);
		}

		private void HandleScheduleTagButtonClick(object sender, EventArgs e)
		{
			// Offers once to refresh tag choices when the first job has a database but no tag
			// values loaded. The prompt is not repeated until ScheduleDatabase changes.
			if (mPromptToRefreshScheduleTags && !string.IsNullOrEmpty(mFirstJob.GetScheduleLogin().DatabaseName) && !PrimaveraScheduleHelper.HasScheduleTagUdfsLoaded(mFirstJob.UID))
			{
				if (DialogResult.Yes == Utility.MessageBoxShow(this, UIContent.JobPropertiesDialogPromptRefreshActivityCodes, UIContent.Attention, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					RefreshScheduleTags();
				}
				mPromptToRefreshScheduleTags = false;
			}
			// The button's index in mScheduleTagButtons selects both the tag column and the text
			// box to update. A null choice means the mapping dialog was cancelled.
			int num = mScheduleTagButtons.IndexOf((System.Windows.Forms.Button)sender);
			string columnName = PrimaveraScheduleHelper.JobScheduleTagColumnNames[num];
			PrimaveraScheduleHelper.ScheduleTagChoice scheduleTagChoice = ScheduleTagMappingDialog.PromptForScheduleTagChoice(this, columnName, mJobs);
			if (scheduleTagChoice != null)
			{
                mRecordDialogController.SetPropertyValue(mScheduleTagTextBoxes[num], scheduleTagChoice, new CancelEventArgs());
			}
		}

		private void HandleResourcesToScheduleCheckChanged(object sender, EventArgs e)
		{
			HandleResourcesToScheduleChanged(isInitializing: false);
		}

		private void HandleResourcesToScheduleChanged(bool isInitializing)
		{
			// The four resource groups are enabled unless "none" is selected. Bubble help appears
			// only for a user change to another option, not during initialization or control
			// updates.
			bool flag = !rbIsScheduleResourcesNone.Checked;
			grpScheduleResourceAccountCodes.Enabled = flag;
			grpScheduleResourceBudgetedUnits.Enabled = flag;
			grpPrimaveraResourceTypes.Enabled = flag;
			grpPrimaveraPricePerUnit.Enabled = flag;
			if (!isInitializing && !rbIsScheduleResourcesNone.Checked && !mRecordDialogController.IsUpdatingControls)
			{
				BubbleHelp bubbleHelp = BubbleHelp.Show("NeverDisplayBubbleHelpForSchedulResourcesInfo", UIContent.SchedulePrimaveraResourcesInfo, rbIsScheduleResourcesNone.Parent);
				if (bubbleHelp != null)
				{
					bubbleHelp.VisibleChanged += HandleBubbleHelpVisibleChanged;
				}
			}
		}

		/// <summary>
		/// Detaches itself once the bubble hides, so the handler no longer holds the subscription.
		/// </summary>
		private static void HandleBubbleHelpVisibleChanged(object sender, EventArgs e)
		{
			if (!((Control)sender).Visible)
			{
				((Control)sender).VisibleChanged -= HandleBubbleHelpVisibleChanged;
			}
		}

		private void btnEditBenchmarkAsEstimatedItemFilter_Click(object sender, EventArgs e)
		{
			// Each of the six filter buttons passes its data source, filter column name, current
			// filter and candidate columns. A null data source yields null columns, and
			// EditBenchmarkFilter then does nothing.
			IBenchmarkDataSource benchmarkDataSourceAsEstimated = mFirstJob.GetBenchmarkDataSourceAsEstimated();
			string text = "BenchmarkAsEstimatedCostItemFilter";
			TalvoNix.JobServices.Filter benchmarkAsEstimatedCostItemFilter = mFirstJob.BenchmarkAsEstimatedCostItemFilter;
			System.ComponentModel.PropertyDescriptorCollection costItemMatchingColumns = ((benchmarkDataSourceAsEstimated != null) ? benchmarkDataSourceAsEstimated.GetCostItemMatchingColumns() : null);
			EditBenchmarkFilter(benchmarkDataSourceAsEstimated, text, benchmarkAsEstimatedCostItemFilter, costItemMatchingColumns, null);
		}

		private void btnEditBenchmarkAsEstimatedAccountFilter_Click(object sender, EventArgs e)
		{
			IBenchmarkDataSource benchmarkDataSourceAsEstimated = mFirstJob.GetBenchmarkDataSourceAsEstimated();
			string text = "BenchmarkAsEstimatedAccountFilter";
			TalvoNix.JobServices.Filter benchmarkAsEstimatedAccountFilter = mFirstJob.BenchmarkAsEstimatedAccountFilter;
			System.ComponentModel.PropertyDescriptorCollection accountMatchingColumns = ((benchmarkDataSourceAsEstimated != null) ? benchmarkDataSourceAsEstimated.GetAccountMatchingColumns() : null);
			EditBenchmarkFilter(benchmarkDataSourceAsEstimated, text, benchmarkAsEstimatedAccountFilter, accountMatchingColumns, null);
		}

		private void btnEditBenchmarkAsEstimatedJobFilter_Click(object sender, EventArgs e)
		{
			IBenchmarkDataSource benchmarkDataSourceAsEstimated = mFirstJob.GetBenchmarkDataSourceAsEstimated();
			string text = "BenchmarkAsEstimatedJobFilter";
			TalvoNix.JobServices.Filter benchmarkAsEstimatedJobFilter = mFirstJob.BenchmarkAsEstimatedJobFilter;
			System.ComponentModel.PropertyDescriptorCollection jobFilterColumns = ((benchmarkDataSourceAsEstimated != null) ? benchmarkDataSourceAsEstimated.GetJobFilterColumns() : null);
			EditBenchmarkFilter(benchmarkDataSourceAsEstimated, text, benchmarkAsEstimatedJobFilter, jobFilterColumns, HandleGetBenchmarkAsEstimatedFilterColumnValues);
		}

		private void btnEditBenchmarkAsBuiltItemFilter_Click(object sender, EventArgs e)
		{
			IBenchmarkDataSource benchmarkDataSourceAsBuilt = mFirstJob.GetBenchmarkDataSourceAsBuilt();
			string text = "BenchmarkAsBuiltCostItemFilter";
			TalvoNix.JobServices.Filter benchmarkAsBuiltCostItemFilter = mFirstJob.BenchmarkAsBuiltCostItemFilter;
			System.ComponentModel.PropertyDescriptorCollection costItemMatchingColumns = ((benchmarkDataSourceAsBuilt != null) ? benchmarkDataSourceAsBuilt.GetCostItemMatchingColumns() : null);
			EditBenchmarkFilter(benchmarkDataSourceAsBuilt, text, benchmarkAsBuiltCostItemFilter, costItemMatchingColumns, null);
		}

		private void btnEditBenchmarkAsBuiltAccountFilter_Click(object sender, EventArgs e)
		{
			IBenchmarkDataSource benchmarkDataSourceAsBuilt = mFirstJob.GetBenchmarkDataSourceAsBuilt();
			string text = "BenchmarkAsBuiltAccountFilter";
			TalvoNix.JobServices.Filter benchmarkAsBuiltAccountFilter = mFirstJob.BenchmarkAsBuiltAccountFilter;
			System.ComponentModel.PropertyDescriptorCollection accountMatchingColumns = ((benchmarkDataSourceAsBuilt != null) ? benchmarkDataSourceAsBuilt.GetAccountMatchingColumns() : null);
			EditBenchmarkFilter(benchmarkDataSourceAsBuilt, text, benchmarkAsBuiltAccountFilter, accountMatchingColumns, null);
		}

		private void btnEditBenchmarkAsBuiltJobFilter_Click(object sender, EventArgs e)
		{
			IBenchmarkDataSource benchmarkDataSourceAsBuilt = mFirstJob.GetBenchmarkDataSourceAsBuilt();
			string text = "BenchmarkAsBuiltJobFilter";
			TalvoNix.JobServices.Filter benchmarkAsBuiltJobFilter = mFirstJob.BenchmarkAsBuiltJobFilter;
			System.ComponentModel.PropertyDescriptorCollection jobFilterColumns = ((benchmarkDataSourceAsBuilt != null) ? benchmarkDataSourceAsBuilt.GetJobFilterColumns() : null);
			EditBenchmarkFilter(benchmarkDataSourceAsBuilt, text, benchmarkAsBuiltJobFilter, jobFilterColumns, HandleGetBenchmarkAsBuiltFilterColumnValues);
		}

		private void EditBenchmarkFilter(IBenchmarkDataSource benchmarkDataSource, string filterColumnName, TalvoNix.JobServices.Filter currentFilter, System.ComponentModel.PropertyDescriptorCollection filterColumns, FilterForm.GetColumnValueChoicesHandler getColumnValuesHandler)
		{
			// Nothing happens when the data source offers no columns.
			if (filterColumns == null)
			{
				return;
			}
			// The third FilterForm argument is true only when no value-choice handler is given.
			// Only the job-filter buttons pass a handler.
			using (FilterForm filterForm = new FilterForm(currentFilter, filterColumns, getColumnValuesHandler == null))
			{
				if (getColumnValuesHandler != null)
				{
					try
					{
						// If Authenticate throws, the error is shown and the form still opens, but
						// without the value-choice handler. Removing that unattached handler later
						// is a no-op.
						if (benchmarkDataSource != null)
						{
							benchmarkDataSource.Authenticate();
						}
						filterForm.GetColumnValueChoices += getColumnValuesHandler;
					}
					catch (System.Exception ex)
					{
						ErrorHandler.Instance.ShowError(ex.Message, ex.InnerException?.Message);
					}
				}
				if (filterForm.ShowDialog() == DialogResult.OK)
				{
					// On OK the new filter is written to every edited job as a user edit, and the
					// returned request goes on the undo stack.
					IRequest item = JobFactory.GetFactory().ProcessDataColumnEvent(mJobs, filterColumnName, filterForm.GetFilter(), InputSource.User, out var _);
					mRecordDialogController.UndoController.Push(item);
				}
				if (getColumnValuesHandler != null)
				{
					filterForm.GetColumnValueChoices -= getColumnValuesHandler;
				}
			}
		}

		private object[] HandleGetBenchmarkAsEstimatedFilterColumnValues(string columnName)
		{
			// Returns null when the first job has no as-estimated source, or after showing the
			// error when the source throws an ApplicationException; other exception types
			// propagate to the caller.
			IBenchmarkDataSource benchmarkDataSourceAsEstimated = mFirstJob.GetBenchmarkDataSourceAsEstimated();
			try
			{
				return (object[])benchmarkDataSourceAsEstimated?.GetJobFilterChoices(columnName);
			}
			catch (System.ApplicationException ex)
			{
				ErrorHandler.Instance.ShowError(ex.Message, ex.InnerException?.Message);
				return null;
			}
		}

		private object[] HandleGetBenchmarkAsBuiltFilterColumnValues(string columnName)
		{
			// Same rules as the as-estimated version, using the as-built data source.
			IBenchmarkDataSource benchmarkDataSourceAsBuilt = mFirstJob.GetBenchmarkDataSourceAsBuilt();
			try
			{
				return (object[])benchmarkDataSourceAsBuilt?.GetJobFilterChoices(columnName);
			}
			catch (System.ApplicationException ex)
			{
				ErrorHandler.Instance.ShowError(ex.Message, ex.InnerException?.Message);
				return null;
			}
		}

		private void HandleBenchmarkColorButtonClick(object sender, EventArgs e)
		{
			System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
            using (System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog())
            {
                colorDialog.FullOpen = true;
                colorDialog.Color = button.BackColor;
                if (colorDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The suffix of the button name gives the column: btnBenchmarkColorMed yields
                    // BenchmarkFlagColorMed. The colour is stored as its ARGB integer on every
                    // edited job and pushed for undo.
                    string text = button.Name.Substring("btnBenchmarkColor".Length);
                    string columnName = "BenchmarkFlagColor" + text;
                    bool isCalculationChanged;
                    IRequest item = ((BusinessObjectFactory)JobFactory.GetFactory()).ProcessDataColumnEvent(mJobs, columnName, colorDialog.Color.ToArgb(), InputSource.User, out isCalculationChanged);
                    mRecordDialogController.UndoController.Push(item);
                }
            }
		}

		private void RefreshBenchmarkColorButtons()
		{
            if (base.IsDisposed) return;
            // The buttons are disabled for a multi-selection or when there is no job. Otherwise
            // each button's back colour is the stored ARGB value for its level.
            if (mIsMultiSelect || mFirstJob == null)
            {
                btnBenchmarkColorLow.Enabled = false;
                btnBenchmarkColorMed.Enabled = false;
                btnBenchmarkColorHigh.Enabled = false;
            }
            else
            {
                btnBenchmarkColorLow.Enabled = true;
                btnBenchmarkColorMed.Enabled = true;
                btnBenchmarkColorHigh.Enabled = true;
                btnBenchmarkColorLow.BackColor = System.Drawing.Color.FromArgb(mFirstJob.BenchmarkFlagColorLow);
                btnBenchmarkColorMed.BackColor = System.Drawing.Color.FromArgb(mFirstJob.BenchmarkFlagColorMed);
                btnBenchmarkColorHigh.BackColor = System.Drawing.Color.FromArgb(mFirstJob.BenchmarkFlagColorHigh);
            }
		}
	}
}
