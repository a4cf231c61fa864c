/*
 * Hosts one job's progress register as two grids, one of account progress items and one of cost
 * item progress items. Each grid gets its own RegisterController, and a TabInfo keyed by its tab
 * page records that controller with the item type and the tracking mode under which bulk edits are
 * allowed. Init must run before the form is shown, because every handler reads the job it stores.
 * Actions are registered with the ActionManager in the constructor and gated by IsActionEnabled.
 * Custom column filters keep their test functions in mFilterFunctions, which HandleViewFilterFit
 * applies row by row. Bulk edits are sent to BusinessObjectFactory.RequestWork, which names the
 * static SetForecastMethod and SetRangeOptions methods by string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using TalvoNix.CostItemServices;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.TimesheetServices.GUI;
using TalvoNix.UserInterface;
using TalvoNix.SecurityServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.CostItemServices.GUI;
using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.JobProgressServices.GUI
{
	/// <summary>
	/// Bound to a single job from Init onwards; the constructor only wires events and actions, so
	/// the grids and tab map are empty until Init runs.
	/// </summary>
	public class JobProgressRegisterDialog : JobProgressForm
	{
		/// <summary>
		/// Null until Init; HandleJobsUpdated checks for null because the job factory event can
		/// fire before Init.
		/// </summary>
		Job mJob;
		/// <summary>
		/// One-element array built alongside mJob and passed to RequestWork as the set of jobs the
		/// queued work applies to.
		/// </summary>
		Job[] mJobArray;

		/// <summary>
		/// The accounts grid's collapsible controller is only stored; the CBS-level, leaves and
		/// non-leaves filters use the cost items controller.
		/// </summary>
		CollapsibleGridController mCollapsibleGridControllerAccounts;
		CollapsibleGridController mCollapsibleGridControllerCostItems;

		/// <summary>
		/// Maps each registered TabPageEx to its TabInfo; filled by PrepareAndLoadGrid. A tab page
		/// that was never registered looks up as null, so CurrentTab and everything built on it
		/// return null for it.
		/// </summary>
		private System.Collections.Specialized.ListDictionary mTabInfosByTab = new System.Collections.Specialized.ListDictionary();
		/// <summary>
		/// Keyed by filter column field name. A function is added the first time its filter is used
		/// and is then kept. Each function reads the filter value from the column's filter info on
		/// every call, so one stored function serves every later choice of value.
		/// </summary>
		private Dictionary<string, FilterFunction> mFilterFunctions = new Dictionary<string, FilterFunction>();

		public JobProgressRegisterDialog()
		{
			// Removed again in Dispose, together with the job update handler and the actual-dates
			// handler that Init adds.
			ProgressItemFactory.GetFactory().AccruedCostsModeChanged += new System.EventHandler(HandleAccruedCostsModeChanged);

			JobFactory.GetFactory().BusinessObjectsUpdated += new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(HandleJobsUpdated);

			// The window's actions: under the identifiers IsActionEnabled checks, SetAsBuiltDates (which it does not check) after its handler.
			ActionManager.AddActionHandler("SetForecastMethod", HandleSetForecastMethod);
			ActionManager.AddActionHandler("SetForecastMethodSelected", HandleSetForecastMethodForSelected);
			ActionManager.AddActionHandler("SetRangeOption", HandleSetRangeOption);
			ActionManager.AddActionHandler("SetRangeOptionSelected", HandleSetRangeOptionForSelected);
			ActionManager.AddActionHandler("EditPlugForecastSelected", HandleEditPlugForecast);
			ActionManager.AddActionHandler("SetProductionDriver", HandleSetProductionDriver);
			ActionManager.AddActionHandler("SetProductionDriverSelected", HandleSetProductionDriverForSelected);
			ActionManager.AddActionHandler("SetAsBuiltDates", HandleSetAsBuiltDates);
			// The lambdas adapt the plain EventArgs signature to handlers that take
			// BusinessObjectActionEventArgs; the as cast yields null for any other argument type.
			ActionManager.AddActionHandler("FilterJobTrackingByUtilizedHasAsBuiltEntries",
				(sender, e) => HandleFilterByUtilizedHasAsBuiltEntriesTrackingItems(sender, e as BusinessObjectActionEventArgs));
			ActionManager.AddActionHandler("FilterJobTrackingResource", (sender, e) => menuItemFilterResource_Click(sender, e as BusinessObjectActionEventArgs));
			ActionManager.AddActionHandler("FilterJobTrackingAssembly", (sender, e) => menuItemFilterAssembly_Click(sender, e as BusinessObjectActionEventArgs));
			ActionManager.AddActionHandler("FilterJobTrackingCBSLevel", menuItemFilterCBSLevel_Click);
			ActionManager.AddActionHandler("FilterJobTrackingLeaves", menuItemFilterLeaves_Click);
			ActionManager.AddActionHandler("FilterJobTrackingNonLeaves", menuItemFilterNonLeaves_Click);
			ActionManager.AddActionHandler("FilterJobTrackingClear", menuItemFilterClear_Click);
			ActionManager.AddActionHandler("FilterJobTrackingAsBuiltResource", (sender, e) => menuItemFilterAsBuiltResource_Click(sender, e as BusinessObjectActionEventArgs));
			ActionManager.AddActionHandler("FilterJobTrackingAsBuiltActualResource", (sender, e) => menuItemFilterAsBuiltActualResource_Click(sender, e as BusinessObjectActionEventArgs));
			ActionManager.AddActionHandler("FilterJobTrackingAsBuiltDateRange", menuItemFilterAsBuiltDateRange_Click);
			ActionManager.AddActionHandler("FilterJobTrackingAsBuiltCostRange", (sender, e) => menuItemFilterAsBuiltCostRange_Click(sender, e as BusinessObjectActionEventArgs));
			ActionManager.AddActionHandler("FilterJobTrackingAsBuiltExpenseTag", (sender, e) => menuItemFilterAsBuiltExpenseTag_Click(sender, e as BusinessObjectActionEventArgs));
			ActionManager.AddActionHandler("FilterJobTrackingAsBuiltTimesheetTag", (sender, e) => menuItemFilterAsBuiltTimesheetTag_Click(sender, e as BusinessObjectActionEventArgs));
		}

		/// <summary>
		/// Closes the register when this job's IsJobTrackingActive flag changes on a loaded, ready
		/// job. Jobs are matched by Code, not by reference.
		/// </summary>
		private void HandleJobsUpdated(BusinessObjectsUpdatedEventArgs arg)
		{
			if (mJob != null)
			{
				foreach (BusinessObjectUpdatedEventArgs jobInfo in arg.UpdatedArgsList)
				{
					Job job = (Job)jobInfo.UpdatedObject;
					if (job.IsLoaded && job.IsJobReady && mJob.Code == job.Code && jobInfo.IsChanged("IsJobTrackingActive"))
					{
						// The factory event may arrive on another thread, so the close is queued
						// to the GUI thread. IsAlive is tested inside the queued call because the
						// form may already be gone when it runs.
						GuiThreadInvoker.BeginInvoke(new System.Action(() =>
						{
							if (IsAlive)
							{
								Close();
							}
						}));
					}
				}
			}
		}

		/// <summary>
		/// Loads the register for a job. The progress bar is set up for 3 steps to match the three
		/// Step calls below. The finally block closes the bar even when loading throws.
		/// </summary>
		public void Init(Job job)
		{
			using (new WaitCursor())
			{
				try
				{
					ProgressBarDialog.Instance.Init(3, UIContent.JobProgressRegisterTitle);

					mJob = job;
					mJobArray = new Job[] { mJob };

					// Runs before any grid is loaded and reads the job's date filter and actual
					// date range straight from the factory.
					RefreshDatePanel();

					ProgressBarDialog.Instance.Step(UIContent.ProgressBarCalculating);
					// Paired with HandleJobTrackingFormClosed in OnClosing.
					ProgressItemFactory.GetFactory().HandleJobTrackingFormOpened(mJob);

					ProgressBarDialog.Instance.Step(UIContent.JobProgressRegisterProgressBarAccounts);
					// The accounts tab's edit actions apply only when the job tracks by account,
					// and the cost items tab's only when it does not. The lambda is stored in
					// TabInfo and evaluated each time an action runs, so it follows later changes
					// to the job.
					PrepareAndLoadGrid(this.tabAccounts, this.gridAccounts,
						ProgressItem.PredefinedItemIds.Account,
						j => j.IsTrackingByAccount);
					((IBusinessObjectDataSource)gridAccounts.MainView.DataSource).ResetItems();

					ProgressBarDialog.Instance.Step(UIContent.JobProgressRegisterProgressBarCostItems);
					PrepareAndLoadGrid(this.tabCostItems, this.gridCostItems,
						ProgressItem.PredefinedItemIds.CostItem,
						j => !j.IsTrackingByAccount);
					((IBusinessObjectDataSource)gridCostItems.MainView.DataSource).ResetItems();

					// Keeps the date panel current as actual dates change; removed in Dispose.
					ProgressItemFactory.GetFactory().AddBusinessObjectsChangedEventHandler(mJob, HandleActualDatesChanged);
				}
				finally
				{
					ProgressBarDialog.Instance.WorkCompleted();
				}
			}
		}

		/// <summary>
		/// Null when no tab is selected or the selected page is not registered.
		/// </summary>
		private RegisterController CurrentController
		{
			get
			{
				var tabInfo = CurrentTab;
				return tabInfo == null ? null : tabInfo.Controller;
			}
		}

		/// <summary>
		/// Falls back to CostItem when there is no current tab.
		/// </summary>
		private ProgressItem.PredefinedItemIds CurrentProgressItemType
		{
			get
			{
				var tabInfo = CurrentTab;
				return tabInfo == null ? ProgressItem.PredefinedItemIds.CostItem : tabInfo.ProgressItemType;
			}
		}

		private TabInfo CurrentTab
		{
			get
			{
				return tabs.SelectedTabPage == null ? null : (TabInfo)mTabInfosByTab[tabs.SelectedTabPage];
			}
		}

		/// <summary>
		/// Opens on the accounts tab for an account-tracked job and on the cost items tab
		/// otherwise. The tab is switched only when it differs from the current one and is still
		/// among the tab pages.
		/// </summary>
		private void SelectDefaultTab()
		{
			var defaultTab = mJob.IsTrackingByAccount ? tabAccounts : tabCostItems;
			if (ReferenceEquals(defaultTab, tabs.SelectedTabPage) == false
				&& tabs.TabPages.Contains(defaultTab))
			{
				tabs.SelectedTabPage = defaultTab;
			}
		}

		/// <summary>
		/// Returns true when the progress item passes the custom filter; filterInfo carries the
		/// values the user chose for that column.
		/// </summary>
		private delegate bool FilterFunction(ProgressItem progressItem, ColumnFilterInfoEx filterInfo);
		/// <summary>
		/// Builds a RegisterController over the progress item and progress item detail factories,
		/// restricted to rows whose PredefinedID equals progressItemType. It then wires view setup,
		/// records the tab in mTabInfosByTab, attaches a collapsible grid controller and registers
		/// both with the ActionManager.
		/// </summary>
		private void PrepareAndLoadGrid(TabPageEx tabPage,
			GridControlEx grid,
			ProgressItem.PredefinedItemIds progressItemType,
			Func<Job, bool> isTrackingModeActive)
		{
			RegisterController controller = new RegisterController(mJob, this,
					new BusinessObjectFactory[] { ProgressItemFactory.GetFactory(), ProgressItemDetailFactory.GetFactory() },
					null, grid, null, false,
					"PredefinedID", (int)progressItemType, false);
			// HandleIsBusinessObjectReadOnly leaves only the production driver column editable on
			// progress items.
			controller.AddBusinessObjectReadOnlyHandler(HandleIsBusinessObjectReadOnly);
			controller.AllowNewItemRow = false;

			grid.ViewLoaded += new GridControlEx.ViewLoadedHandler(HandleSavedViewLoaded);
			// ViewLoaded fires only for views loaded later, so the view already in place is set up
			// here directly.
			HandleSavedViewLoaded(grid.PrimaryView);
			grid.CaptionsRefreshed += new System.EventHandler(HandleGridCaptionsRefreshed);

			mTabInfosByTab[tabPage] = new TabInfo(controller, progressItemType, isTrackingModeActive);

			CollapsibleGridController collapsibleGridController = null;
			// A reference comparison on the grid decides which collapsible controller field is
			// set; the two grids use different constructor overloads.
			if (grid == gridCostItems)
			{
				mCollapsibleGridControllerCostItems = collapsibleGridController = new CollapsibleGridController(
					mJob, controller,
					ProgressItemFactory.GetFactory(),
					false);
			}
			else
			{
				mCollapsibleGridControllerAccounts = collapsibleGridController = new CollapsibleGridController(mJob, controller,
					ProgressItemFactory.GetFactory(),
					false, false);

			}
			// Lets the ActionManager route actions to the collapsible controller for this grid's
			// primary view and register controller.
			base.ActionManager.AddActionConsumer(collapsibleGridController, grid.PrimaryView, controller);

			grid.PrimaryView.MasterRowExpanding += new MasterRowCanExpandEventHandler(HandleMasterRowCanExpand);
		}

		/// <summary>
		/// Permits expansion of master rows that have detail rows; for empty rows Allow is left
		/// unchanged.
		/// </summary>
		private void HandleMasterRowCanExpand(object sender, MasterRowCanExpandEventArgs e)
		{
			GridView view = (GridView)sender;
			if (!view.IsMasterRowEmpty(e.RowHandle))
			{
				e.Allow = true;
			}
		}

		/// <summary>
		/// A null object is read-only. A ProgressItem is read-only in every column except
		/// DisplayedProductionDriver; for example, its ForecastMethod cell is locked while its
		/// production driver cell is left as the caller set it. For other objects, such as details,
		/// the incoming value stands.
		/// </summary>
		private void HandleIsBusinessObjectReadOnly(BusinessObject businessObject, ColumnInfo info, ref bool readOnly)
		{
			if (businessObject == null
				|| (businessObject is ProgressItem && info.mColumnName != "DisplayedProductionDriver"))
			{
				readOnly = true;
			}
		}

		/// <summary>
		/// Only the accounts grid is set up again after a caption refresh, which reapplies its
		/// account captions and hidden columns.
		/// </summary>
		private void HandleGridCaptionsRefreshed(object sender, System.EventArgs e)
		{
			if (sender == gridAccounts)
			{
				HandleSavedViewLoaded(gridAccounts.PrimaryView);
			}
		}

		/// <summary>
		/// Primary views sort by WbsCode ascending and detail views by PeriodEnd descending, both
		/// through a hidden sort column; both allow multi-select. For primary views it also hides
		/// the filter columns and works out whether a custom filter is already active.
		/// </summary>
		private void HandleSavedViewLoaded(GridViewEx gridView)
		{
			if (gridView.IsDetailView == false)
			{
				gridView.EnableHiddenSortColumn("HiddenSort", "WbsCode", DevExpress.Data.ColumnSortOrder.Ascending, true);

				const string FilterByPrefix = "FilterBy";

				GridColumn wbsColumn;
				// On the accounts view, WbsCode is captioned as the account code and columns that
				// do not apply to accounts are hidden.
				if (gridView == gridAccounts.PrimaryView)
				{
					if ((wbsColumn = gridView.Columns["WbsCode"]) != null)
					{
						wbsColumn.Caption = AccountFactory.GetFactory().GetCaption("Code");
					}

					string[] hideFields = { "IsLeaf", "OptionalCode", "PhaseCode",
										  "IsSuspended", "DefaultAccountUID",
										  "CostSegmentUID",
										};

					foreach (string fieldName in hideFields)
					{
						// The wbsColumn variable is reused here only as the lookup result for each
						// field to hide.
						wbsColumn = gridView.Columns[fieldName];
						if (wbsColumn != null)
						{
							gridView.HideColumn(fieldName);
						}
					}

					// User tags 1 to 20 take the account factory's captions and 21 to 25 are
					// hidden; for example, i = 20 captions UserTag20UID and i = 21 hides
					// UserTag21UID.
					for (int i = 1; i <= 25; i++)
					{
						string tag = String.Format("UserTag{0}UID", i);
						if (i < 21)
						{
							gridView.Columns.ColumnByFieldName(tag).Caption = AccountFactory.GetFactory().GetCaption(tag);
						}
						else
						{
							gridView.HideColumn(tag);
						}
					}

					// Same split for user-defined fields: 1 to 10 are captioned and 11 to 15 are
					// hidden.
					for (int i = 1; i <= 15; i++)
					{
						string userDefined = String.Format("UserDefined{0}", i);
						if (i < 11)
						{
							gridView.Columns.ColumnByFieldName(userDefined).Caption =
								AccountFactory.GetFactory().GetCaption(userDefined);
						}
						else
						{
							gridView.HideColumn(userDefined);
						}
					}
				}
				else if (gridView == gridCostItems.PrimaryView)
				{
					gridView.HideColumn("IsUtilized");
					gridView.HideColumn("IsAccountUtilizedByCbsRecursive");
				}

				// Every FilterBy column is hidden. If any of them still holds a filter, for
				// example from a saved view, the FilterFit handler is attached and the items are
				// reset so the filter is applied again.
				bool filtering = false;
				string[] filterColumnNames = ProgressItemFactory.GetFactory().ColumnNames.Where(c => c.StartsWith(FilterByPrefix)).ToArray();
				foreach (string filterColumn in filterColumnNames)
				{
					GridColumn column = gridView.Columns[filterColumn];
					if (column != null)
					{
						gridView.HideColumn(filterColumn);
						// FilterByResource and FilterByAssembly do not count on the accounts view,
						// because their menu handlers act only on the cost items grid.
						if (gridView != gridAccounts.PrimaryView
							|| (filterColumn != "FilterByResource" && filterColumn != "FilterByAssembly"))
						{
							ColumnFilterInfoEx columnFilterInfoEx = column.FilterInfo as ColumnFilterInfoEx;
							filtering |= (columnFilterInfoEx != null && columnFilterInfoEx.Filter != null);
						}
					}
				}

				BusinessObjectView view = (BusinessObjectView)gridView.DataSource;

				if (filtering)
				{
					view.FilterFit += new FilterFitEventHandler(HandleViewFilterFit);
					view.ResetItems();
				}
				else
				{
					// Delegates with the same target and method compare equal, so this fresh
					// instance matches any earlier subscription.
					view.FilterFit -= new FilterFitEventHandler(HandleViewFilterFit);
				}

				gridView.OptionsSelection.MultiSelect = true;
			}
			else
			{
				gridView.EnableHiddenSortColumn("HiddenSort", "PeriodEnd", DevExpress.Data.ColumnSortOrder.Descending, true);
				gridView.OptionsSelection.MultiSelect = true;
			}
		}

		/// <summary>
		/// Chooses the default tab once the base load has run and the tab pages exist.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			SelectDefaultTab();
		}

		/// <summary>
		/// Multi-select is set again on each activation, on every primary view and on the first
		/// detail view where one exists.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);

			foreach (TabInfo tabInfo in mTabInfosByTab.Values)
			{
				tabInfo.Controller.GridControl.PrimaryView.OptionsSelection.MultiSelect = true;
				if (tabInfo.Controller.GridControl.DetailViewCount > 0)
				{
					tabInfo.Controller.GridControl.GetDetailView(0).OptionsSelection.MultiSelect = true;
				}
			}
		}

		/// <summary>
		/// Tells the factory the form closed only when neither the base class nor another handler
		/// cancelled the close.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);

			if (!e.Cancel)
			{
				ProgressItemFactory.GetFactory().HandleJobTrackingFormClosed(mJob);
			}
		}

		/// <summary>
		/// A change of accrued costs mode alters the computed values, so every tab's items are
		/// reset.
		/// </summary>
		private void HandleAccruedCostsModeChanged(object sender, System.EventArgs e)
		{
			foreach (TabInfo tabInfo in mTabInfosByTab.Values)
			{
				tabInfo.Controller.View.ResetItems();
			}
		}

		/// <summary>
		/// The finally block makes sure the base dispose runs even if an unsubscription throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					ProgressItemFactory.GetFactory().AccruedCostsModeChanged -= new System.EventHandler(HandleAccruedCostsModeChanged);
					ProgressItemFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(mJob, HandleActualDatesChanged);
					JobFactory.GetFactory().BusinessObjectsUpdated -= new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(HandleJobsUpdated);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// After the lock check it asks for download options, checks the job's published timesheet
		/// status and, if allowed, downloads timesheets up to the chosen date. It then refreshes
		/// the main window and gives focus back to this dialog.
		/// </summary>
		private void DownloadTimesheets(object sender, System.EventArgs e)
		{
			// RequestTaskLock returns the user who already holds the lock, or null when the lock
			// was granted. The finally block unlocks the task only when this call was granted it,
			// so the early return leaves another user's lock in place.
			string currentUser = BusinessObjectFactory.RequestTaskLock("DownloadTimesheets" + mJob.Code);
			try
			{
				if (currentUser != null)
				{
					ErrorHandler.Instance.ShowError(UIContent.Attention,
						UIContent.TimesheetDownloadJobInUse,
						string.Format(UIContent.TimesheetDownloadJobInUseByUser, currentUser, mJob.Code));
					return;
				}

				bool downloadTimesheets = false;
				// Stays EmptyDateTime only when the options dialog is cancelled, and in that case
				// no download happens.
				DateTime dateFilter = DataAccessManager.EmptyDateTime;
				using (TimesheetDownloadOptionsDialog dlg = new TimesheetDownloadOptionsDialog(this.mJob, BusinessObjectFactory.GetUTCTime()))
				{
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						downloadTimesheets = true;
						dateFilter = dlg.SelectedDate;
					}
				}
				// Refreshes the main window even when the options dialog was cancelled.
				DialogManager.Instance.RefreshMainMdiWindow();
				if (downloadTimesheets)
				{
					PublishedJobStatus status = TimesheetServer.Instance.GetJobStatus(mJob.Code, mJob.UID, false);
					// Stops with a warning when timesheets are published under this job's code but
					// not for this job.
					if (status.IsTimesheetExistForJobCode && !status.IsTimesheetExistForThisJob)
					{
						Utility.MessageBoxShow(this, String.Format(UIContent.TimesheetDownloadTimesheetsExist, mJob.Code, mJob.Code),
							   UIContent.WarningMessage,
							   MessageBoxButtons.OK);
						return;
					}
					ProgressItemFactory.GetFactory().DownloadTimesheets(mJob, dateFilter);
					DialogManager.Instance.RefreshMainMdiWindow();
					Select();
				}
			}
			finally
			{
				if (currentUser == null)
				{
					BusinessObjectFactory.UnlockTask("DownloadTimesheets" + mJob.Code);
				}
			}
		}

		private void HandleSetForecastMethod(object sender, System.EventArgs e)
		{
			HandleSetForecastMethodPrivate(false);
		}

		private void HandleSetForecastMethodForSelected(object sender, EventArgs e)
		{
			HandleSetForecastMethodPrivate(true);
		}

		/// <summary>
		/// Gathers either the selection or all of the job's progress items and keeps only those of
		/// the current tab's type. It then asks for a method, drops the items that fail validation,
		/// and queues SetForecastMethod.
		/// </summary>
		private void HandleSetForecastMethodPrivate(bool onlySelected)
		{
			TabInfo tabInfo = CurrentTab;
			if (tabInfo != null && tabInfo.IsTrackingModeActive(mJob))
			{
				ProgressItem.PredefinedItemIds progressItemType = tabInfo.ProgressItemType;

				ArrayList allProgressItems = onlySelected
					? CurrentTab.Controller.GetSelectedBusinessObjects()
					: ProgressItemFactory.GetFactory().GetBusinessObjects(mJob);
				if (allProgressItems != null)
				{
					// For example, on the accounts tab a selection that mixes account and cost
					// item rows keeps only the Account rows; detail rows are dropped by the type
					// test.
					IEnumerable<ProgressItem> progressItems = allProgressItems.OfType<ProgressItem>().Where(progressItem => progressItem.PredefinedID == (int)progressItemType);

					if (progressItems.Any())
					{
						// Stays null when the dialog is cancelled, which skips the update.
						ForecastMethod forecastMethod = null;

						bool result = false;
						string notes = null;
						using (ForecastMethodSelectionDialog dlg = new ForecastMethodSelectionDialog(mJob, onlySelected))
						{
							if (dlg.ShowDialog(this) == DialogResult.OK)
							{
								forecastMethod = dlg.SelectedForecastMethod;
								// Notes are written only when the user chose not to keep the
								// current notes; this flag becomes setNotes in SetForecastMethod.
								result = !dlg.KeepCurrentNotes;
								notes = dlg.Notes;
							}
						}

						DialogManager.Instance.RefreshMainMdiWindow();

						if (forecastMethod != null)
						{
							// Keeps the items with an empty validation message, ordered by
							// HiddenSort. The messages for the others have already been shown by
							// CheckForecastMethodValidity.
							allProgressItems = new ArrayList(CheckForecastMethodValidity(progressItems, forecastMethod).Where(e => string.IsNullOrEmpty(e.Value)).Select(e => e.Key).OrderBy(pi => pi.HiddenSort).ToArray());
							if (allProgressItems.Count > 0)
							{
								// RequestWork invokes the static method named here on this type.
								// The trailing arguments must stay in the order of its parameters:
								// job, items, method, setNotes, notes.
								BusinessObjectFactory.RequestWork(mJobArray, GetType(), "SetForecastMethod",
									true, false, string.Format("Setting Forecast Method for {0}", onlySelected ? "selected items" : "all items in the job"),
									mJob, allProgressItems, forecastMethod, result, (object)notes ?? typeof(string));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns every item mapped to its validation message, valid items included, and shows one
		/// error box if any item failed. When all failures share a message, that message is the
		/// title and the failing items are listed one per line. Otherwise a generic title lists
		/// each item with its own message. For example, two items failing with the same text
		/// produce that text over two item names.
		/// </summary>
		private Dictionary<ProgressItem, string> CheckForecastMethodValidity(IEnumerable<ProgressItem> progressItems, ForecastMethod forecastMethod)
		{
			var errors = progressItems.ToDictionary(pi => pi, pi=>pi.ValidateForecastMethod(forecastMethod));
			var errorsPresent = errors.Where(e => !string.IsNullOrEmpty(e.Value));
			if (errorsPresent.Any())
			{
				var distinctErrors = errorsPresent.Select(e => e.Value).Distinct();
				if (distinctErrors.Count()==1)
				{
					ErrorHandler.Instance.ShowError(distinctErrors.First(), string.Join("\n",errorsPresent.Select(e=>e.Key).OrderBy(pi=>pi.HiddenSort).Select(pi=>pi.ToString()).ToArray()));
				}
				else
				{
					ErrorHandler.Instance.ShowError(UIContent.InvalidDataEntered, string.Join("\n",errorsPresent.OrderBy(e=>e.Key.HiddenSort).Select(e=>string.Format("{0}:\t{1}", e.Key.ToString(), e.Value)).ToArray()));
				}
			}
			return errors;
		}

		/// <summary>
		/// Runs as queued work with the arguments given in HandleSetForecastMethodPrivate. Every
		/// assignment is made inside a BatchHelper scope for the job and the progress item factory.
		/// </summary>
		private static void SetForecastMethod(Job job, ArrayList progressItems, ForecastMethod forecastMethod, bool setNotes, string notes)
		{
			using (new BatchHelper(job, ProgressItemFactory.GetFactory()))
			{
				foreach (ProgressItem progressItem in progressItems)
				{
					progressItem.ForecastMethod = forecastMethod;
					if (setNotes)
					{
						progressItem.ForecastMethodChangeNotes1 = notes;
					}
				}
			}
		}

		private void HandleSetRangeOption(object sender, System.EventArgs e)
		{
			HandleSetRangeOptionCommon(false);
		}

		private void HandleSetRangeOptionForSelected(object sender, EventArgs e)
		{
			HandleSetRangeOptionCommon(true);
		}

		/// <summary>
		/// Same gathering as for forecast methods. The items are sorted by HiddenSort, so the first
		/// one supplies the dialog's default option and interval.
		/// </summary>
		private void HandleSetRangeOptionCommon(bool onlySelected)
		{
			if (CurrentTab.IsTrackingModeActive(mJob))
			{
				ArrayList allProgressItems = onlySelected
					? CurrentTab.Controller.GetSelectedBusinessObjects()
					: ProgressItemFactory.GetFactory().GetBusinessObjects(mJob);
				if (allProgressItems != null)
				{
					int currentType = (int)CurrentTab.ProgressItemType;
					var progressItems = allProgressItems.Cast<ProgressItem>()
													    .Where(p => p.PredefinedID == currentType)
													    .OrderBy(p => p.HiddenSort)
													    .ToList();

					ProgressItem.ForecastAverageRangeOptions option;
					DateTime? start;
					DateTime? end;
					ProgressItem.ForecastAverageRangeIntervalTypes intervalType;
					int interval;
					bool changeForecastMethod;
					// The Count test comes first because ShowRangeOptionsDialog reads the first
					// item.
					if (progressItems.Count > 0 && ShowRangeOptionsDialog(progressItems, onlySelected, out option, out start, out end, out intervalType, out interval, out changeForecastMethod))
					{
						if (changeForecastMethod)
						{
							// Only when the method changes to the average method are invalid items
							// dropped. Otherwise every item of the current tab's type is used.
							allProgressItems = new ArrayList(CheckForecastMethodValidity(progressItems, ForecastMethodFactory.GetFactory().GetAverageForecastMethod(mJob)).Where(e => string.IsNullOrEmpty(e.Value)).Select(e => e.Key).OrderBy(pi => pi.HiddenSort).ToArray());
						}
						else
						{
							allProgressItems = new ArrayList(progressItems);
						}
						if (allProgressItems.Count>0)
						{
							// Null range ends become EmptyDateTime because SetRangeOptions takes
							// non-nullable dates.
							BusinessObjectFactory.RequestWork(mJobArray, GetType(), "SetRangeOptions",
							   true, false,
							   string.Format("Setting Forecast Range Options for {0}", onlySelected ? "selected items" : "all items in the job"),
							   mJob, allProgressItems, option, start ?? DataAccessManager.EmptyDateTime, end ?? DataAccessManager.EmptyDateTime, intervalType, interval, changeForecastMethod);
						}
					}
				}
			}
		}

		/// <summary>
		/// The average method is looked up once. It is passed only when the method is to change;
		/// otherwise null goes to SetForecastAverageRangeOptions.
		/// </summary>
		private static void SetRangeOptions(Job job, ArrayList progressItems, ProgressItem.ForecastAverageRangeOptions option, DateTime rangeStart, DateTime rangeEnd, ProgressItem.ForecastAverageRangeIntervalTypes intervalType, int interval, bool changeForecastMethod)
		{
			using (new BatchHelper(job, ProgressItemFactory.GetFactory()))
			{
				ForecastMethod averageForecastMethod = ForecastMethodFactory.GetFactory().GetAverageForecastMethod(job);
				foreach (ProgressItem progressItem in progressItems)
				{
					progressItem.SetForecastAverageRangeOptions(option, rangeStart, rangeEnd, intervalType, interval, changeForecastMethod ? averageForecastMethod : null);
				}
			}
		}

		/// <summary>
		/// Fills the range dialog with defaults and returns false when it is cancelled. If any item
		/// does not use an average method, a Yes/No/Cancel prompt follows: Yes also switches those
		/// items to the average method, No applies the range options alone, and Cancel abandons the
		/// change.
		/// </summary>
		internal static bool ShowRangeOptionsDialog(List<ProgressItem> progressItems, bool onlySelected, out ProgressItem.ForecastAverageRangeOptions option, out DateTime? rangeStart, out DateTime? rangeEnd, out ProgressItem.ForecastAverageRangeIntervalTypes intervalType, out int interval, out bool changeForecastMethod)
		{
			Job job = progressItems.First().JobAttachedTo;

			// The range start falls back in steps: the earliest stored range start, then the
			// earliest actual start, then the job's forecast start. Min over nullable values skips
			// nulls, so with two items of which only one has an actual start, that one is used.
			rangeStart = rangeStart = progressItems.Min(p => ToNullable(p.ForecastAverageRangeStart));
			if (!rangeStart.HasValue)
			{
				rangeStart = progressItems.Min(p => ToNullable(p.StartActual));
			}
			if (!rangeStart.HasValue)
			{
				rangeStart = ToNullable(job.ForecastStart);
			}

			// The range end falls back the same way: the latest stored range end, then the latest
			// detail date, then the job's forecast finish.
			rangeEnd = rangeEnd = progressItems.Max(p => ToNullable(p.ForecastAverageRangeEnd));
			if (!rangeEnd.HasValue)
			{
				rangeEnd = progressItems.Max(p => ToNullable(p.MostRecentDetailDate));
			}
			if (!rangeEnd.HasValue)
			{
				rangeEnd = ToNullable(job.ForecastFinish);
			}

			changeForecastMethod = false;
			option = (ProgressItem.ForecastAverageRangeOptions)progressItems[0].ForecastAverageRangeOption;
			intervalType = (ProgressItem.ForecastAverageRangeIntervalTypes)progressItems[0].ForecastAverageRangeIntervalType;
			interval = progressItems[0].ForecastAverageRangeInterval;
			using (ForecastAverageRangeOptionDialog dlg = new ForecastAverageRangeOptionDialog())
			{
				dlg.SelectedOption = option;
				dlg.RangeStart = rangeStart;
				dlg.RangeEnd = rangeEnd;
				dlg.IntervalType = intervalType;
				dlg.Interval = interval;
				// Worked out before the dialog is shown, from the forecast methods the items have
				// now.
				bool methodMismatch = progressItems.Any(p => p.ForecastMethod.IsAverage == false);
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					option = dlg.SelectedOption;
					rangeStart = dlg.RangeStart;
					rangeEnd = dlg.RangeEnd;
					intervalType = dlg.IntervalType;
					interval = dlg.Interval;
					if (methodMismatch)
					{
						DialogResult result = Utility.MessageBoxShow(onlySelected ? UIContent.ForecastAverageRangeChangeMethodSelected : UIContent.ForecastAverageRangeChangeMethodAll, UIContent.Attention, MessageBoxButtons.YesNoCancel);
						if (result == DialogResult.Cancel)
						{
							return false;
						}
						if (result == DialogResult.Yes)
						{
							changeForecastMethod = true;
						}
					}
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Turns the EmptyDateTime value into null, so the Min and Max calls above skip unset
		/// dates.
		/// </summary>
		private static DateTime? ToNullable(DateTime date)
		{
			return date == DataAccessManager.EmptyDateTime ? (DateTime?)null : date;
		}

		/// <summary>
		/// Opens the job's cached plug forecast register with the selected objects. IsActionEnabled
		/// keeps EditPlugForecastSelected disabled while that cached dialog exists, and the close
		/// handler re-evaluates the actions.
		/// </summary>
		private void HandleEditPlugForecast(object sender, System.EventArgs e)
		{
			ArrayList progressItems = CurrentTab.Controller.GetSelectedBusinessObjects();
			if (progressItems != null)
			{
				Form dialog = DialogManager.Instance.ShowFormAndCache(mJob,
					typeof(ProgressItemPlugForecastRegisterDialog), mJob, progressItems);
				dialog.FormClosed += new FormClosedEventHandler(HandlePlugForecastRegisterClosed);
			}
		}

		private void HandlePlugForecastRegisterClosed(object sender, System.EventArgs e)
		{
			((Form)sender).FormClosed -= new FormClosedEventHandler(HandlePlugForecastRegisterClosed);
			if (ActionManager != null)
			{
				ActionManager.UpdateActionAvailability();
			}
		}

		private void HandleSetProductionDriver(object sender, EventArgs e)
		{
			HandleSetProductionDriverPrivate(false);
		}

		private void HandleSetProductionDriverForSelected(object sender, EventArgs e)
		{
			HandleSetProductionDriverPrivate(true);
		}

		/// <summary>
		/// Applies a chosen production driver to the current tab's items through
		/// ProcessDataColumnEvent, as Import input on DisplayedProductionDriver. That is the one
		/// progress item column left editable by HandleIsBusinessObjectReadOnly.
		/// </summary>
		private void HandleSetProductionDriverPrivate(bool onlySelected)
		{
			TabInfo tabInfo = CurrentTab;
			// The enabled check also rules out a null tab, so tabInfo can be read below.
			if (IsSetProductionDriverEnabled())
			{
				ProgressItem.PredefinedItemIds progressItemType = tabInfo.ProgressItemType;
				ArrayList allProgressItems = onlySelected
					? CurrentTab.Controller.GetSelectedBusinessObjects()
					: ProgressItemFactory.GetFactory().GetBusinessObjects(mJob);
				if (allProgressItems != null)
				{
					IEnumerable<ProgressItem> progressItems = allProgressItems.OfType<ProgressItem>().Where(progressItem => progressItem.PredefinedID == (int)progressItemType);
					if (progressItems.Any())
					{
						string productionDriver = null;
						using (ProductionDriverSelectionDialog dlg = new ProductionDriverSelectionDialog(onlySelected))
						{
							if (dlg.ShowDialog(this) == DialogResult.OK)
							{
								productionDriver = dlg.SelectedProductionDriver;
							}
						}

						DialogManager.Instance.RefreshMainMdiWindow();

						if (string.IsNullOrEmpty(productionDriver) == false)
						{
							bool disregardWarnings;
							ProgressItemFactory.GetFactory().ProcessDataColumnEvent(new ArrayList(progressItems.ToArray()),
								"DisplayedProductionDriver",
								productionDriver, InputSource.Import, out disregardWarnings);
						}
					}
				}
			}
		}

		/// <summary>
		/// An account-tracked job allows production drivers on the accounts tab only; a job tracked
		/// by cost item allows them on both tabs.
		/// </summary>
		private bool IsSetProductionDriverEnabled()
		{
			TabInfo tabInfo = CurrentTab;
			return tabInfo != null && (tabInfo.ProgressItemType != ProgressItem.PredefinedItemIds.CostItem || !mJob.IsTrackingByAccount);
		}

        /// <summary>
        /// Works only on the cost items tab and pre-selects the resource code already in the
        /// filter. A row passes when its cost item has a non-dependent resource employment with the
        /// chosen code.
        /// </summary>
        private void menuItemFilterResource_Click(object sender, BusinessObjectActionEventArgs e)
        {
            if (CurrentController.GridControl != gridCostItems)
            {
                return;
            }
            GridColumn column = gridCostItems.PrimaryView.Columns["FilterByResource"];
            ColumnFilterInfoEx columnFilterInfoEx = column.FilterInfo as ColumnFilterInfoEx;
            string selectedCode = columnFilterInfoEx == null ? "" : Convert.ToString(columnFilterInfoEx.GetFirstFilterValue());

            Resource selectedResource = null;
            using (FilterByResourceDialog dlg = new FilterByResourceDialog(mJob, selectedCode))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    selectedResource = dlg.SelectedResource;
                }
            }
            if (selectedResource != null)
            {
                if (!mFilterFunctions.ContainsKey(column.FieldName))
                {
                    mFilterFunctions[column.FieldName] = delegate(ProgressItem progressItem, ColumnFilterInfoEx filterInfo)
                    {
                        // The code comes from the column filter at call time, not from the
                        // selectedResource captured here.
                        string filterResourceCode = Convert.ToString(filterInfo.GetFirstFilterValue());
                        CostItem costItem = CostItemFactory.GetFactory().GetCostItem(progressItem.JobAttachedTo, progressItem.CostItemUID);
                        return (costItem != null && costItem.Employments.OfType<ResourceEmployment>()
                            .Any(employment => employment.Code == filterResourceCode && employment.IsDependentEmployment == false));
                    };
                }
                SetFilterHandler(column, selectedResource.Code);
            }
        }

        /// <summary>
        /// Same pattern as the resource filter, matched against non-dependent assembly employments.
        /// </summary>
        private void menuItemFilterAssembly_Click(object sender, BusinessObjectActionEventArgs e)
        {
            if (CurrentController.GridControl != gridCostItems)
            {
                return;
            }
            GridColumn column = gridCostItems.PrimaryView.Columns["FilterByAssembly"];
            ColumnFilterInfoEx columnFilterInfoEx = column.FilterInfo as ColumnFilterInfoEx;
            string selectedCode = columnFilterInfoEx == null ? "" : Convert.ToString(columnFilterInfoEx.GetFirstFilterValue());

            ResourceAssembly selectedAssembly = null;
            using (FilterByAssemblyDialog dlg = new FilterByAssemblyDialog(mJob, selectedCode))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    selectedAssembly = dlg.SelectedAssembly;
                }
            }
            if (selectedAssembly != null)
            {
                if (!mFilterFunctions.ContainsKey(column.FieldName))
                {
                    mFilterFunctions[column.FieldName] = delegate(ProgressItem progressItem, ColumnFilterInfoEx filterInfo)
                    {
                        string filterAssemblyCode = Convert.ToString(filterInfo.GetFirstFilterValue());
                        CostItem costItem = CostItemFactory.GetFactory().GetCostItem(progressItem.JobAttachedTo, progressItem.CostItemUID);
                        return (costItem != null && costItem.Employments.OfType<AssemblyEmployment>()
                            .Any(employment => employment.Code == filterAssemblyCode && employment.IsDependentEmployment == false));
                    };
                }
                SetFilterHandler(column, selectedAssembly.Code);
            }
        }

		/// <summary>
		/// Filters to a CBS level through the cost items grid's collapsible controller; it acts
		/// only on the cost items tab.
		/// </summary>
		private void menuItemFilterCBSLevel_Click(object sender, System.EventArgs e)
		{
			if (CurrentController.GridControl != gridCostItems)
			{
				return;
			}
			CostItemGUIUtils.FilterToCbsLevel(this, gridCostItems, mCollapsibleGridControllerCostItems);
		}

		private void menuItemFilterLeaves_Click(object sender, System.EventArgs e)
		{
			if (CurrentController.GridControl != gridCostItems)
			{
				return;
			}
			CostItemGUIUtils.FilterToLeaves(gridCostItems, mCollapsibleGridControllerCostItems);
		}

		private void menuItemFilterNonLeaves_Click(object sender, System.EventArgs e)
		{
			if (CurrentController.GridControl != gridCostItems)
			{
				return;
			}
			CostItemGUIUtils.FilterToNonLeaves(gridCostItems, mCollapsibleGridControllerCostItems);
		}

		/// <summary>
		/// Clears the user filters on both primary views and the current view's hidden filter, with
		/// updates suspended until all are done. The stored functions stay in mFilterFunctions, but
		/// HandleViewFilterFit runs only those whose column still has a filter.
		/// </summary>
		private void menuItemFilterClear_Click(object sender, System.EventArgs e)
		{
			GridControlEx gridControl = CurrentController.GridControl;

			using (new WaitCursor())
			{
				gridControl.BeginUpdate();
				gridControl.ClearUserFilter(gridCostItems.PrimaryView);
				gridControl.ClearUserFilter(gridAccounts.PrimaryView);
				gridControl.PrimaryView.HiddenFilter = null;
				gridControl.EndUpdate();
			}
		}
		
		/// <summary>
		/// Works on whichever tab is current. A row passes when any of its details has an expense
		/// whose resource code equals the chosen one.
		/// </summary>
		private void menuItemFilterAsBuiltResource_Click(object sender, BusinessObjectActionEventArgs e)
		{
			GridColumn column = CurrentController.GridControl.PrimaryView.Columns["FilterByAsBuiltResource"];
			ColumnFilterInfoEx columnFilterInfoEx = column.FilterInfo as ColumnFilterInfoEx;
			string selectedCode = columnFilterInfoEx == null ? "" : Convert.ToString(columnFilterInfoEx.GetFirstFilterValue());

			Resource selectedResource = null;
			string text = UIContent.JobProgressRegisterDialogPromptFilterByResources;
			using (FilterByResourceDialog dlg = new FilterByResourceDialog(mJob, selectedCode, text))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					selectedResource = dlg.SelectedResource;
				}
			}
			if (selectedResource != null)
			{
				if (!mFilterFunctions.ContainsKey(column.FieldName))
				{
					mFilterFunctions[column.FieldName] = delegate(ProgressItem progressItem, ColumnFilterInfoEx filterInfo)
					{
						string filterResourceCode = Convert.ToString(filterInfo.GetFirstFilterValue());
						return progressItem.Details.Cast<ProgressItemDetail>().Any(detail =>
							detail.Expenses.Cast<ProgressItemDetailExpense>().Any(expense =>
								expense.Resource != null && expense.Resource.Code == filterResourceCode));
					};
				}
				SetFilterHandler(column, selectedResource.Code);
			}
		}

		/// <summary>
		/// Actual resources are chosen from the library job. A row passes when an expense's
		/// EmployeeMachineID equals the chosen identification number.
		/// </summary>
		private void menuItemFilterAsBuiltActualResource_Click(object sender, BusinessObjectActionEventArgs e)
		{
			GridColumn column = CurrentController.GridControl.PrimaryView.Columns["FilterByAsBuiltActualResource"];
			ColumnFilterInfoEx columnFilterInfoEx = column.FilterInfo as ColumnFilterInfoEx;
			string selectedIdentificationNumber = columnFilterInfoEx == null ? "" : Convert.ToString(columnFilterInfoEx.GetFirstFilterValue());

			string text = UIContent.JobProgressRegisterDialogPromptFilterByActualResources;
			ActualResource selectedActualResource = null;
			using (FilterByActualResourceDialog dlg = new FilterByActualResourceDialog(JobFactory.LibraryJob, selectedIdentificationNumber, text))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					selectedActualResource = dlg.SelectedActualResource;
				}
			}
			if (selectedActualResource != null)
			{
				if (!mFilterFunctions.ContainsKey(column.FieldName))
				{
					mFilterFunctions[column.FieldName] = delegate(ProgressItem progressItem, ColumnFilterInfoEx filterInfo)
					{
						string filterActualResourceID = Convert.ToString(filterInfo.GetFirstFilterValue());
						return progressItem.Details.Cast<ProgressItemDetail>().Any(detail =>
							detail.Expenses.Cast<ProgressItemDetailExpense>().Any(expense => expense.EmployeeMachineID == filterActualResourceID));
					};
				}
				SetFilterHandler(column, selectedActualResource.IdentificationNumber);
			}
		}

		/// <summary>
		/// A stored filter prefills the dialog only when it has both conditions. The filter is
		/// applied when either end is set, which includes the old range after a cancel.
		/// </summary>
		private void menuItemFilterAsBuiltDateRange_Click(object sender, System.EventArgs e)
		{
			GridColumn column = CurrentController.GridControl.PrimaryView.Columns["FilterByAsBuiltDateRange"];
			ColumnFilterInfoEx columnFilterInfoEx = column.FilterInfo as ColumnFilterInfoEx;
			DateTime? rangeStart = null, rangeEnd = null;
			if (columnFilterInfoEx != null && columnFilterInfoEx.Filter != null && columnFilterInfoEx.Filter.Conditions.Count >= 2)
			{
				rangeStart = (DateTime?)columnFilterInfoEx.Filter.Conditions[0].FilterValue;
				rangeEnd = (DateTime?)columnFilterInfoEx.Filter.Conditions[1].FilterValue;
			}
			using (FilterByDateDialog dlg = new FilterByDateDialog(mJob, rangeStart, rangeEnd))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					rangeStart = dlg.RangeStart;
					rangeEnd = dlg.RangeEnd;
				}
			}
			if (rangeStart.HasValue || rangeEnd.HasValue)
			{
				if (!mFilterFunctions.ContainsKey(column.FieldName))
				{
					// A detail passes when its period overlaps the range, and a null end is open.
					// For example, with only a start S set, a detail passes when its PeriodEnd is
					// on or after S.
					mFilterFunctions[column.FieldName] = delegate(ProgressItem progressItem, ColumnFilterInfoEx filterInfo)
					{
						DateTime? filterStart = (DateTime?)filterInfo.Filter.Conditions[0].FilterValue;
						DateTime? filterEnd = (DateTime?)filterInfo.Filter.Conditions[1].FilterValue;
						return progressItem.Details.Cast<ProgressItemDetail>().Any(detail =>
							(filterStart == null || detail.PeriodEnd >= filterStart) &&
							(filterEnd == null || detail.PeriodStart <= filterEnd));
					};
				}
				// Both values become conditions in the order start, end, even when one is null, so
				// the function above can read them at indexes 0 and 1.
				SetFilterHandler(column, rangeStart, rangeEnd);
			}
		}

		/// <summary>
		/// Defaults to 0 to 0 and applies only when the dialog returns OK. Bounds are inclusive, so
		/// with a range of 100 to 500 an expense totalling 500 passes.
		/// </summary>
		private void menuItemFilterAsBuiltCostRange_Click(object sender, BusinessObjectActionEventArgs e)
		{
			GridColumn column = CurrentController.GridControl.PrimaryView.Columns["FilterByAsBuiltCostRange"];
			ColumnFilterInfoEx columnFilterInfoEx = column.FilterInfo as ColumnFilterInfoEx;
			double rangeStart = 0, rangeEnd = 0;
			if (columnFilterInfoEx != null && columnFilterInfoEx.Filter != null && columnFilterInfoEx.Filter.Conditions.Count >= 2)
			{
				rangeStart = (double)columnFilterInfoEx.Filter.Conditions[0].FilterValue;
				rangeEnd = (double)columnFilterInfoEx.Filter.Conditions[1].FilterValue;
			}
			bool ok = false;
			using (FilterByCostDialog dlg = new FilterByCostDialog(mJob, rangeStart, rangeEnd))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					rangeStart = dlg.RangeStart;
					rangeEnd = dlg.RangeEnd;
					ok = true;
				}
			}
			if (ok)
			{
				if (!mFilterFunctions.ContainsKey(column.FieldName))
				{
					mFilterFunctions[column.FieldName] = delegate(ProgressItem progressItem, ColumnFilterInfoEx filterInfo)
					{
						double filterStart = (double)filterInfo.Filter.Conditions[0].FilterValue;
						double filterEnd = (double)filterInfo.Filter.Conditions[1].FilterValue;
						return progressItem.Details.Cast<ProgressItemDetail>().Any(detail =>
							detail.Expenses.Cast<ProgressItemDetailExpense>().Any(expense =>
							{
								double cost = (double)expense.GetFilterableColumnValue("TotalCost");
								return cost >= filterStart && cost <= filterEnd;
							}));
					};
				}
				SetFilterHandler(column, rangeStart, rangeEnd);
			}
		}

		private void menuItemFilterAsBuiltExpenseTag_Click(object sender, BusinessObjectActionEventArgs e)
		{
			HandleFilterByTag(e, "FilterByAsBuiltExpenseTag", UIContent.JobProgressRegisterDialogPromptFilterByExpenseTag, false);
		}

		private void menuItemFilterAsBuiltTimesheetTag_Click(object sender, BusinessObjectActionEventArgs e)
		{
			HandleFilterByTag(e, "FilterByAsBuiltTimesheetTag", UIContent.JobProgressRegisterDialogPromptFilterByTimesheetTag, true);
		}

		/// <summary>
		/// Shared by the expense and timesheet tag filters. A row passes when one of the relevant
		/// details has an expense carrying the chosen tag code.
		/// </summary>
		private void HandleFilterByTag(BusinessObjectActionEventArgs e, string columnName, string dialogText, bool isTimesheet)
		{
			GridColumn column = CurrentController.GridControl.PrimaryView.Columns[columnName];
			ColumnFilterInfoEx columnFilterInfoEx = column.FilterInfo as ColumnFilterInfoEx;
			string selectedCode = columnFilterInfoEx == null ? "" : Convert.ToString(columnFilterInfoEx.GetFirstFilterValue());

			UserTag selectedUserTag = null;
			using (FilterByTagDialog dlg = new FilterByTagDialog(mJob, selectedCode, dialogText))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					selectedUserTag = dlg.SelectedUserTag;
				}
			}
			if (selectedUserTag != null)
			{
				if (!mFilterFunctions.ContainsKey(column.FieldName))
				{
					mFilterFunctions[column.FieldName] = delegate(ProgressItem progressItem, ColumnFilterInfoEx filterInfo)
					{
						string filterCode = Convert.ToString(filterInfo.GetFirstFilterValue());
						// The == operators group left to right, so the detail-type test yields a
						// bool that is compared with isTimesheet. With isTimesheet true only
						// OTTimesheet details count; with false every other detail type counts.
						return progressItem.Details.Cast<ProgressItemDetail>().Any(detail => detail.DetailType == (int)ProgressItemDetail.DetailTypes.OTTimesheet == isTimesheet &&
							detail.Expenses.Cast<ProgressItemDetailExpense>().Any(expense => ContainsTag(expense, filterCode)));
					};
				}
				SetFilterHandler(column, selectedUserTag.Code);
			}
		}

		/// <summary>
		/// Acts on the accounts tab only. The single filter set on the HasDetails column requires
		/// both HasDetails and IsAccountUtilizedByCbsRecursive to be true. It is built directly and
		/// adds no function to mFilterFunctions.
		/// </summary>
		private void HandleFilterByUtilizedHasAsBuiltEntriesTrackingItems(object sender, BusinessObjectActionEventArgs e)
		{
			if (CurrentController.GridControl != gridAccounts)
			{
				return;
			}
			GridColumn hasDetails = CurrentController.GridControl.PrimaryView.Columns["HasDetails"];
			GridColumn utilized = CurrentController.GridControl.PrimaryView.Columns["IsAccountUtilizedByCbsRecursive"];
			if (hasDetails != null && utilized != null)
			{
				Filter filter = new Filter();
				filter.AddCondition(hasDetails.FieldName, Condition.OperatorType.Equals, Condition.BooleanType.And, true);
				filter.AddCondition(utilized.FieldName, Condition.OperatorType.Equals, Condition.BooleanType.And, true);
				hasDetails.FilterInfo = new ColumnFilterInfoEx(filter, null);
			}
		}

		/// <summary>
		/// Tests the expense's three user tag slots. Each UID is resolved for the expense's job,
		/// UIDs that resolve to no tag are skipped, and codes are compared ignoring case.
		/// </summary>
		private bool ContainsTag(ProgressItemDetailExpense expense, string code)
		{
			foreach (Guid uID in new Guid[] { expense.UserTag1UID, expense.UserTag2UID, expense.UserTag3UID })
			{
				UserTag userTag = UserTagFactory.GetFactory().GetUserTag(expense.JobAttachedTo, uID);
				if (userTag != null && string.Compare(userTag.Code, code, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removing before adding leaves exactly one FilterFit subscription on the view. Each value
		/// becomes one Contains condition in argument order, for example start then end for the
		/// range filters. Assigning FilterInfo then sets the new filter on the column.
		/// </summary>
		private void SetFilterHandler(GridColumn column, params object[] values)
		{
			BusinessObjectView view = (BusinessObjectView)column.View.DataSource;

			view.FilterFit -= new FilterFitEventHandler(HandleViewFilterFit);
			view.FilterFit += new FilterFitEventHandler(HandleViewFilterFit);

			Filter filter = new Filter();
			foreach (object value in values)
			{
				filter.AddCondition(column.FieldName, Condition.OperatorType.Contains, value);
			}
			column.FilterInfo = new ColumnFilterInfoEx(filter, null);
		}

		/// <summary>
		/// Runs for every row the view tests. A row passes only if it already passed the grid
		/// filter and every custom filter whose column has an active filter. The loop stops at the
		/// first function that rejects the row. If no custom column is filtering at all, the
		/// handler unsubscribes itself and lets a row through that passed the grid filter, so it
		/// costs nothing until a filter is set again.
		/// </summary>
		public void HandleViewFilterFit(object sender, FilterFitEventArgs e)
		{
			// Stays false unless some stored function's column on the current primary view has a
			// filter.
			bool isFiltering = false;
			if (e.IsFilterFit)
			{
				ProgressItem progressItem = e.BusinessObject as ProgressItem;
				if (progressItem != null)
				{
					bool isFilterFit = true;
					foreach (KeyValuePair<string, FilterFunction> filterFunction in mFilterFunctions)
					{
						// Columns are looked up on the current tab's primary view; a function
						// whose column is not there counts as not filtering.
						GridColumn column = CurrentController.GridControl.PrimaryView.Columns[filterFunction.Key];
						ColumnFilterInfoEx columnFilterInfoEx = column == null ? null : column.FilterInfo as ColumnFilterInfoEx;
						bool filtering = columnFilterInfoEx != null && columnFilterInfoEx.Filter != null;
						isFilterFit &= (!filtering || filterFunction.Value(progressItem, columnFilterInfoEx));
						isFiltering |= filtering;
						if (!isFilterFit)
						{
							break;
						}
					}
					e.IsFilterFit = isFilterFit;
				}
			}
			// When no custom column is filtering, the handler detaches from the current tab's
			// view; SetFilterHandler or HandleSavedViewLoaded attaches it again.
			if (!isFiltering && e.IsFilterFit)
			{
				CurrentController.View.FilterFit -= new FilterFitEventHandler(HandleViewFilterFit);
				e.IsFilterFit = true;
			}

		}

		/// <summary>
		/// Checks run in order after the base check. An inactive job disables everything. The
		/// utilized filter needs an account-tracked job on the accounts tab. The other non-AsBuilt
		/// FilterJobTracking actions, except Clear, need the cost items tab. For example, on an
		/// account-tracked job's cost items tab, SetForecastMethod is disabled because that tab's
		/// tracking predicate is false.
		/// </summary>
		public override bool IsActionEnabled(Action action, ActionEventArgs e)
		{
			bool isActionEnabled = base.IsActionEnabled(action, e);
			if (isActionEnabled)
			{
				if (mJob.IsJobTrackingActive == false)
				{
					isActionEnabled = false;
				}
				else if (action.Identifier.Equals("FilterJobTrackingByUtilizedHasAsBuiltEntries"))
				{
					isActionEnabled = mJob.IsTrackingByAccount && CurrentController.GridControl == gridAccounts;
				}
				else if (action.Identifier.StartsWith("FilterJobTracking") &&
					!action.Identifier.StartsWith("FilterJobTrackingAsBuilt") &&
					action.Identifier != "FilterJobTrackingClear")
				{
					isActionEnabled = CurrentController.GridControl == gridCostItems;
				}
				else if (action.Identifier.StartsWith("SetForecastMethod") ||
					action.Identifier.StartsWith("SetRangeOption") ||
					action.Identifier.StartsWith("EditPlugForecast"))
				{
					TabInfo tabInfo = CurrentTab;
					if (tabInfo == null || tabInfo.IsTrackingModeActive(mJob) == false)
					{
						isActionEnabled = false;
					}
					else if (action.Identifier == "SetForecastMethodSelected" ||
						action.Identifier == "SetRangeOptionSelected" ||
						action.Identifier == "EditPlugForecastSelected")
					{
						// Selected variants also need at least one selected item of the tab's
						// type.
						ProgressItem.PredefinedItemIds progressItemType = tabInfo.ProgressItemType;
						ArrayList progressItems = tabInfo.Controller.GetSelectedBusinessObjects();
						if (progressItems == null || progressItems.OfType<ProgressItem>().Any(pi => pi.PredefinedID == (int)progressItemType) == false)
						{
							isActionEnabled = false;
						}
						else if (action.Identifier == "EditPlugForecastSelected" &&
							DialogManager.Instance.GetCachedDialog(mJob, typeof(ProgressItemPlugForecastRegisterDialog)) != null)
						{
							isActionEnabled = false;
						}
					}
				}
				else if (action.Identifier == "SetProductionDriver" || action.Identifier == "SetProductionDriverSelected")
				{
					isActionEnabled = IsSetProductionDriverEnabled();
				}
			}
			return isActionEnabled;
		}

		/// <summary>
		/// Finds the cost item's progress item and queues creation of a Direct detail for it, then
		/// opens that detail in a record dialog. Nothing happens when there is no progress item or
		/// no detail is returned.
		/// </summary>
		public static void AddDetailForCostItem(CostItem costItem)
		{
			Job job = costItem.JobAttachedTo;
			ProgressItem progressItem = ProgressItemFactory.GetFactory().GetProgressItem(job, costItem);
			if (progressItem != null)
			{
				ProgressItemDetail progressItemDetail = (ProgressItemDetail)BusinessObjectFactory.RequestWork(new Job[] { job },
					ProgressItemDetailFactory.GetFactory(), "CreateProgressItemDetail", true, job, progressItem,
					ProgressItemDetail.DetailTypes.Direct);
				if (progressItemDetail != null)
				{
					DialogManager.Instance.ShowRecordDialog(job, new ArrayList(new ProgressItemDetail[] { progressItemDetail }), true, false);
				}
			}
		}

		/// <summary>
		/// Prefills the as-built date dialog from the job's date filter. On OK it stores the new
		/// filter, notifies the factory, resets every tab and refreshes the date panel; on cancel
		/// nothing changes.
		/// </summary>
		private void HandleSetAsBuiltDates(object sender, System.EventArgs e)
		{
			using (JobProgressAsBuiltDateDialog dlg = new JobProgressAsBuiltDateDialog())
			{
				var settings = ProgressItemFactory.GetFactory().GetDateFilter(mJob);
				dlg.RangeEnabled = settings.Enabled;
				dlg.StartDate = settings.StartDate;
				dlg.EndDate = settings.EndDate;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					ProgressItemFactory.GetFactory().ChangeDateFilter(mJob, dlg.RangeEnabled, dlg.StartDate, dlg.EndDate);

					ProgressItemFactory.GetFactory().HandleDateFilterUpdatedUI(mJob);
					foreach (TabInfo tabInfo in mTabInfosByTab.Values)
					{
						tabInfo.Controller.View.ResetItems();
					}

					RefreshDatePanel();
				}
			}
		}

		/// <summary>
		/// The change event may come from another thread, so the refresh is queued to the GUI
		/// thread.
		/// </summary>
		private void HandleActualDatesChanged(BusinessObjectsChangedEventArgs args)
		{
			GuiThreadInvoker.BeginInvoke(new MethodInvoker(this.RefreshDatePanel));
		}

		/// <summary>
		/// Skips the work once the form is disposed, which a queued refresh can reach. The filter
		/// label is shown only while the filter is enabled, and missing dates print as empty text.
		/// </summary>
		private void RefreshDatePanel()
		{
			if (IsHDDisposed == false)
			{
				var settings = ProgressItemFactory.GetFactory().GetDateFilter(mJob);
				this.SuspendLayout();
				lblAsBuiltDateRange.Visible = settings.Enabled;
				if (settings.Enabled)
				{
					lblAsBuiltDateRange.Text = String.Format(UIContent.JobProgressRegisterDateFilterText,
														 !settings.StartDate.HasValue ? "" : settings.StartDate.Value.ToString("d"),
														 !settings.EndDate.HasValue ? "" : settings.EndDate.Value.ToString("d"));
				}

				DateTime? startActual, endActual;
				GetActualDateRangeInJob(this.mJob, out startActual, out endActual);
				string startActualText = string.Format(UIContent.JobProgressRegisterEarliestAsBuilt, !startActual.HasValue ? "" : startActual.Value.ToString("d"));
				string endActualText = string.Format(UIContent.JobProgressRegisterLatestAsBuilt, !endActual.HasValue ? "" : endActual.Value.ToString("d"));
				lblActualDateRange.Text = startActualText + "     " + endActualText;
				this.ResumeLayout();
			}
		}

		/// <summary>
		/// Looks only at non-suspended progress items that have a detail date. Both outputs stay
		/// null when no such item exists.
		/// </summary>
		private void GetActualDateRangeInJob(Job job, out DateTime? start, out DateTime? end)
		{
			start = end = null;

			var progressItems = ProgressItemFactory.GetFactory().GetBusinessObjects(job).Cast<ProgressItem>().Where(p => !p.IsSuspended && p.MostRecentDetailDate != DataAccessManager.EmptyDateTime).ToList();
			if (progressItems.Count > 0)
			{
				start = progressItems.Min(p => p.StartActual);
				end = progressItems.Max(p => p.MostRecentDetailDate);
			}
		}

		/// <summary>
		/// Ties a tab to its controller, its item type and the tracking-mode test; the values are
		/// set once in the constructor.
		/// </summary>
		private class TabInfo : DisposableBaseController
		{
			public RegisterController Controller { get; private set; }

			public ProgressItem.PredefinedItemIds ProgressItemType { get; private set; }

			public Func<Job, bool> IsTrackingModeActive { get; private set; }

			public TabInfo(RegisterController controller, ProgressItem.PredefinedItemIds progressItemType, Func<Job, bool> isTrackingModeActive)
			{
				Controller = controller;
				ProgressItemType = progressItemType;
				IsTrackingModeActive = isTrackingModeActive;
			}
		}
	}
}
