/*
 * Shows employees, machines and groups as tabbed registers, each driven by its own
 * RegisterController and stored with its resource type in a per-tab TabInfo. Switching or
 * activating a tab asks ActualResourceFactory, as background work, to make that tab's type
 * current. In selection mode the groups tab is removed, one type tab can be hidden based on the
 * caller's filter, and employee rows can be limited to mAllowedEmployeeUIDs. The chosen rows come
 * back through SelectedRows. Init must run before the tab and activation handlers, since they read
 * the controllers and TabInfo entries it creates.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using TalvoNix.JobServices.GUI;
using TalvoNix.JobServices;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Grid;
using TalvoNix.DataAccess;
using System.Collections.Specialized;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Views.Base;
using System.Collections.Generic;
using System.Linq;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices.GUI
{
	public class ActualResourceRegisterDialog : TalvoNix.UserInterface.ActualResourceRegisterForm
	{
		#region Class TabInfo

		/// <summary>
		/// Pairs a tab's register controller with the resource type that HandleActivated and
		/// SelectTabBasedOnGrid send to the factory.
		/// </summary>
		private class TabInfo
		{
			private RegisterController mRegisterController;
			private ActualResourceTypes mActualResourceType;

			public TabInfo(RegisterController registerController, ActualResourceTypes actualResourceType)
			{
				this.mRegisterController = registerController;
				this.mActualResourceType = actualResourceType;
			}

			public RegisterController RegisterController
			{
				get
				{
					return this.mRegisterController;
				}
			}

			public ActualResourceTypes ActualResourceType
			{
				get
				{
					return this.mActualResourceType;
				}
			}
		}

		#endregion

		private Job mJob;

		private RegisterController mEmployeeRegisterController;
		private RegisterController mMachineRegisterController;
		private RegisterController mGroupsRegisterController;

		/// <summary>
		/// Maps each TabPageEx to its TabInfo. LoadGrid and LoadGroups fill it, and the groups tab
		/// gets an entry even when that tab is removed.
		/// </summary>
		private ListDictionary mTabInfoByTabPage = new ListDictionary();

		private bool mIsCaptionAppended = false;

		/// <summary>
		/// Set by ActivateSelectionMode. It decides whether GetSelectedRows returns the whole grid
		/// selection or just the focused row.
		/// </summary>
		private bool mMultiSelect = false;

		private BusinessObjectLookUpController mBusinessObjectLookUpController;

		/// <summary>
		/// The only employees that can show in the tree.  null for all.  Sorted.
		/// </summary>
		public static Guid[] mAllowedEmployeeUIDs = null;

		public ActualResourceRegisterDialog()
		{
		}


		public void Init(Job job)
		{
			Cursor previousCursor = Cursor.Current;

			try
			{
				mJob = job;

				bool hasGroups = GroupFactory.GetFactory().GetBusinessObjectsCount(mJob) > 0;
				// One progress step per load plus a finishing step: 4 when at least one group
				// exists and 3 otherwise, matching the Step calls below.
				ProgressBarDialog.Instance.Init(hasGroups ? 4 : 3, UIContent.ActualResourceRegisterDialogProgressInit);

				Cursor.Current = Cursors.WaitCursor;

				ProgressBarDialog.Instance.Step(UIContent.ActualResourceRegisterDialogProgressStepEmployees);
				LoadEmployees();

				ProgressBarDialog.Instance.Step(UIContent.ActualResourceRegisterDialogProgressStepMachines);
				LoadMachines();

				if (hasGroups) ProgressBarDialog.Instance.Step(UIContent.ActualResourceRegisterDialogProgressStepGroups);
				// Runs even without groups, so the groups controller and its TabInfo always exist;
				// only the tab itself is removed.
				LoadGroups(hasGroups);

				ProgressBarDialog.Instance.Step(UIContent.ActualResourceRegisterDialogProgressStepFinishing);

				Activated += HandleActivated;

				SelectTabBasedOnGrid(gridEmployees.PrimaryView);

				// Called directly so the activation state is applied now rather than on the next
				// Activated event.
				HandleActivated(this, null);

				tabs.SelectedPageChanged += new TabPageChangedEventHandler(HandleSelectedIndexChanged);

				gridMachines.ViewLoaded += new GridControlEx.ViewLoadedHandler(gridMachines_ViewLoaded);

				// Hides the employee-only columns on the machines view that is already loaded; the
				// ViewLoaded handler covers views loaded later.
				gridMachines_ViewLoaded(gridMachines.PrimaryView);

				// On the employee grid, the user-account lookup shows no new-record button. Its
				// popup instead raises the EditAssignUserAccount action through
				// HandleCustomPopupAssignUserAccount.
				this.mBusinessObjectLookUpController = this.mEmployeeRegisterController.GetBoluc(this.mEmployeeRegisterController.GridControl.PrimaryView, ActualResourceFactory.GetFactory(), "UserAccountUID");
				if (this.mBusinessObjectLookUpController != null)
				{
					this.mBusinessObjectLookUpController.CanDisplayNewButton = false;
					this.mBusinessObjectLookUpController.IsPickRegister = true;
					this.mBusinessObjectLookUpController.CustomPopupRequest += new BusinessObjectLookUpController.CustomPopupRequestHandler(HandleCustomPopupAssignUserAccount);
				}
			}
			finally
			{
				// Runs on success or on an exception, closing the progress dialog and restoring
				// the cursor saved on entry.
				ProgressBarDialog.Instance.WorkCompleted();
				Cursor.Current = previousCursor;
			}
		}

		private void HandleCustomPopupAssignUserAccount(BusinessObjectLookUpController sender)
		{
			ActionManager.DoAction("EditAssignUserAccount", TalvoNix.SecurityServices.InterfaceFlags.ExplicitUserRequest);
		}

		public override bool CanShowMenu
		{
			get
			{
				return true;
			}
		}
		public override void ActivateSelectionMode(bool allowMultiSelect, Filter filter)
		{
			mMultiSelect = allowMultiSelect;

			// Stored before the tabs change, so this tab can stay selected if it is still visible
			// afterwards.
			TabPageEx selectedTabPage = (TabPageEx)tabs.SelectedTabPage;

			// The groups tab is removed from the collection rather than hidden, so later
			// SelectedRows calls no longer read the groups grid.
			tabs.TabPages.Remove(tabPageGroups);

			foreach (XtraTabPage tabPage in tabs.TabPages)
			{
				tabPage.PageVisible = true;
			}

			// the modal form should type-ize the tree based on the calling assignment controller
			if (filter != null && filter.Conditions.Count > 0)
			{
				string filterText = filter.Conditions[0].ToString();
				// Only the text of the first condition is checked. A type-equals-1 clause hides
				// the machines tab, a type-equals-2 clause hides the employees tab, and any other
				// filter leaves both visible.
				if (filterText.Contains("[ActualResourceType] EQUAL 1"))
				{
					tabPageMachines.PageVisible = false;
				}
				else if (filterText.Contains("[ActualResourceType] EQUAL 2"))
				{
					tabPageEmployees.PageVisible = false;
				}

				if (selectedTabPage.PageVisible)
				{
					tabs.SelectedTabPage.Refresh();
				}
				else
				{
					// If the stored tab was hidden, the first visible tab is selected instead.
					tabs.SelectedTabPage = tabs.TabPages.Cast<XtraTabPage>().Where((XtraTabPage tabPage) => tabPage.PageVisible).FirstOrDefault();
				}
			}

			// Filter out the non-allowed machines and Groups
			filter = ActualResourceFactory.GetFactory().CreateValidActualResourceFilter(filter);

			// Removing the handler before the conditional add keeps exactly one FilterFit
			// subscription across repeated calls, and none when no allowed list is set.
			mEmployeeRegisterController.View.FilterFit -= HandleEmployeeFilterFit;

			if (mAllowedEmployeeUIDs != null)
			{
				mEmployeeRegisterController.View.FilterFit += HandleEmployeeFilterFit;
			}

			base.ActivateSelectionMode(allowMultiSelect, filter);

			// Clears the selection on all three grids, so each selection session starts empty.
			gridEmployees.PrimaryView.ClearSelection();
			gridMachines.PrimaryView.ClearSelection();
			gridGroups.PrimaryView.ClearSelection();
		}

		private void gridMachines_ViewLoaded(UserInterface.GridViewEx gridView)
		{
			gridView.HideColumn("EmployeeRoleUID");
			gridView.HideColumn("UserAccountUID");
		}

		protected override void SetSelectionHiddenFilter()
		{
			// The groups grid gets no selection hidden filter, while the other grids use the base
			// behavior.
			if (this.GridView == this.gridGroups.PrimaryView)
			{
				return;
			}

			base.SetSelectionHiddenFilter();
		}

		private void HandleEmployeeFilterFit(object sender, FilterFitEventArgs e)
		{
			// The &= means this handler can only reject rows that other handlers accepted. A row
			// stays when it has no business object, when no list is set, or when its UID is found;
			// BinarySearch returns a negative index when the UID is absent.
			e.IsFilterFit &= e.BusinessObject == null || mAllowedEmployeeUIDs == null || Array.BinarySearch(mAllowedEmployeeUIDs, e.BusinessObject.UID) > -1;
		}

		public override IEditableObject[] SelectedRows
		{
			get
			{
				ArrayList selectedRows = new ArrayList();
				IEditableObject[] employeeSelectedRows = null;
				IEditableObject[] machineSelectedRows = null;
				IEditableObject[] groupSelectedRows = null;

				// Only grids whose tab is still in the collection are read, so once selection mode
				// removes the groups tab, its grid is ignored.
				if (tabs.TabPages.Contains(tabPageEmployees))
				{
					employeeSelectedRows = GetSelectedRows(gridEmployees.PrimaryView);
				}

				if (tabs.TabPages.Contains(tabPageMachines))
				{
					machineSelectedRows = GetSelectedRows(gridMachines.PrimaryView);
				}

				if (tabs.TabPages.Contains(tabPageGroups))
				{
					groupSelectedRows = GetSelectedRows(gridGroups.PrimaryView);
				}

				// Any group selection takes precedence, and employee or machine rows are then
				// ignored. A single selected group is added twice, so one group row g gives [g,
				// g].
				if (groupSelectedRows != null && groupSelectedRows.Length > 0)
				{
					selectedRows.AddRange(groupSelectedRows);
					if (selectedRows.Count == 1)
					{
						selectedRows.Add(selectedRows[0]);
					}
				}
				else
				{
					if (employeeSelectedRows != null)
					{
						selectedRows.AddRange(employeeSelectedRows);
					}
					if (machineSelectedRows != null)
					{
						selectedRows.AddRange(machineSelectedRows);
					}
				}

				// Returns null rather than an empty array when nothing is selected.
				return selectedRows.Count > 0 ? (IEditableObject[])selectedRows.ToArray(typeof(IEditableObject)) : null;
			}
		}

		private IEditableObject[] GetSelectedRows(GridViewEx view)
		{
			IEditableObject[] selectedRows = null;

			if (view != null)
			{
				// Multi-select returns the grid's full selection. Single-select returns only the
				// focused row, or null when that row is invalid or is not an IEditableObject.
				if (mMultiSelect)
				{
					selectedRows = view.GridControlEx.GetSelectedRows();
				}
				else if (GridControlEx.IsValidRow(view, view.FocusedRowHandle))
				{
					IEditableObject eo = view.GetRow(view.FocusedRowHandle) as IEditableObject;
					if (eo != null)
					{
						selectedRows = new IEditableObject[] { eo };
					}
				}
			}

			return selectedRows;
		}

		private void HandleActivated(object sender, EventArgs e)
		{
			// A disabled form does nothing. In selection mode only action availability is
			// refreshed; otherwise a selected tab that has a TabInfo makes its resource type
			// current in the factory.
			if (this.Enabled)
			{
				if (IsSelectionModeActive)
				{
					// changing focus on selection mode based on clicked tab causes issues and confusion
					ActionManager.UpdateActionAvailability();
				}
				else if (tabs.SelectedTabPage != null && mTabInfoByTabPage.Contains(tabs.SelectedTabPage))
				{
					TabInfo tabInfo = (TabInfo)mTabInfoByTabPage[tabs.SelectedTabPage];

					BusinessObjectFactory.RequestWork(null, typeof(ActualResourceFactory), "SetCurrentActualResourceType", true, true, new object[] { this.mJob, tabInfo.ActualResourceType });
				}
			}
		}

		private void LoadEmployees()
		{
			this.mEmployeeRegisterController = this.LoadGrid(this.tabPageEmployees, this.gridEmployees, ActualResourceTypes.Employee);
		}

		private void LoadMachines()
		{
			this.mMachineRegisterController = this.LoadGrid(this.tabPageMachines, this.gridMachines, ActualResourceTypes.Machine);
		}

		private RegisterController LoadGrid(TabPageEx tabPage, GridControlEx grid, ActualResourceTypes actualResourceType)
		{
			RegisterController registerController;

			// Each type register is filtered by ActualResourceType equal to the enum's integer
			// value. It gets three actions handled by named methods on the factory's action
			// consumer.
			registerController = new RegisterController(mJob, this, ActualResourceFactory.GetFactory(), grid, null, false, "ActualResourceType", (int)actualResourceType);
			registerController.AddAction("EditActivate", "Activate", ActualResourceFactory.GetFactory().ActionConsumer, "HandleActivateDeactivate");
			registerController.AddAction("EditDeactivate", "Deactivate", ActualResourceFactory.GetFactory().ActionConsumer, "HandleActivateDeactivate");
			registerController.AddAction("EditAssignUserAccount", "Assign User Account...", ActualResourceFactory.GetFactory().ActionConsumer, "HandleAssignUserAccount");

			// restrict the ResourceUID lookup to only valid types
			BusinessObjectLookUpController boluc = registerController.GetBoluc(grid.PrimaryView, ActualResourceFactory.GetFactory(), "ResourceUID");
			if (boluc != null)
			{
				// Filter out resource types that are not allowed for employees or machines.
				Filter filter = new Filter();
				int[] resourceTypes = ActualResourceFactory.GetFactory().GetSupportedResourceTypes(actualResourceType);

				// Builds an OR filter over the supported types; with no supported types, the
				// filter is left without conditions.
				if (resourceTypes.Length > 0)
				{
					filter.AddCondition("ResourceType", Condition.OperatorType.EqualTo, resourceTypes[0]);
				}

				for (int i = 1; i < resourceTypes.Length; i++)
				{
					filter.AddCondition("ResourceType", Condition.OperatorType.EqualTo, Condition.BooleanType.Or, resourceTypes[i]);
				}

				boluc.CanDisplayNewButton = false;
				boluc.RowFilter = filter;
			}

			// Registering the TabInfo here is what lets tab changes report this type to the
			// factory.
			mTabInfoByTabPage[tabPage] = new TabInfo(registerController, actualResourceType);

			return registerController;
		}

        public void LoadGroups(bool hasGroups)
        {
			// The groups register spans both the group factory and the group member factory.
			this.mGroupsRegisterController = new RegisterController(mJob, this, new BusinessObjectFactory[] { GroupFactory.GetFactory(), GroupMemberFactory.GetFactory() }, gridGroups);

			// don't allow creating new records using the lookup control
			BusinessObjectLookUpController boluc = mGroupsRegisterController.GetBoluc(gridGroups.PrimaryView, ActualResourceFactory.GetFactory(), "ResourceUID");
			if (boluc != null)
			{
				boluc.CanDisplayNewButton = false;
			}

			mTabInfoByTabPage[tabPageGroups] = new TabInfo(mGroupsRegisterController, ActualResourceTypes.Group);

			if (!hasGroups && tabs.TabPages.Contains(tabPageGroups))
			{
				tabs.TabPages.Remove(tabPageGroups);
			}
        }

		public void SelectTabBasedOnGrid(GridViewEx gridView)
		{
			TabPageEx tabPageEx = null;

			// Maps a view to its tab by the grid control it belongs to; a view from any other grid
			// does nothing.
			if (gridView.GridControl.Equals(gridEmployees))
			{
				tabPageEx = tabPageEmployees;
			}
			else if (gridView.GridControl.Equals(gridMachines))
			{
				tabPageEx = tabPageMachines;
			}
			else if (gridView.GridControl.Equals(gridGroups))
			{
				tabPageEx = tabPageGroups;
			}

			if (tabPageEx != null)
			{
				TabInfo tabInfo = (TabInfo)mTabInfoByTabPage[tabPageEx];

				// If the tab is no longer in the collection, as with the removed groups tab, the
				// selection is left unchanged, but the factory update and SetGridView still run.
				SelectTabBasedOnName(tabPageEx.Name);

				if (tabInfo != null)
				{
					BusinessObjectFactory.RequestWork(null, typeof(ActualResourceFactory), "SetCurrentActualResourceType", true, true, new object[] { this.mJob, tabInfo.ActualResourceType });
				}
				SetGridView(gridView);
			}
		}

		public void SelectTabBasedOnName(string tabName)
		{
			int tabIndex;

			tabIndex = GetTabIndexBasedOnName(tabName);

			if (tabIndex >= 0)
			{
				tabs.SelectedTabPageIndex = tabIndex;
			}
		}

		public int GetTabIndexBasedOnName(string tabName)
		{
			foreach (TabPageEx tabPageEx in this.tabs.TabPages)
			{
				if (tabPageEx.Name.Equals(tabName))
				{
					// Searches by Name and returns the index in the current collection, or -1 when
					// the tab is absent.
					return this.tabs.TabPages.IndexOf(tabPageEx);
				}
			}

			return -1;
		}

		public TabControlEx TheTabControl
		{
			get
			{
				return tabs;
			}
		}

		public void SetTabFocus(int tabIndex)
		{
			// Out-of-range indexes are ignored.
			if (tabIndex >= 0 && tabIndex < TheTabControl.TabPages.Count)
			{
				TheTabControl.SelectedTabPageIndex = tabIndex;
			}
		}

		public bool IsCaptionAppended
		{
			get
			{
				return mIsCaptionAppended;
			}
			set
			{
				mIsCaptionAppended = true;
			}
		}

		public void AppendText(string textToAppend)
		{
			this.Text = Text + textToAppend;
		}

		private void HandleSelectedIndexChanged(object sender, TabPageChangedEventArgs e)
		{
			// In selection mode, availability is refreshed and the tab switch below is still
			// applied.
			if (IsSelectionModeActive)
			{
				// changing focus on selection mode based on clicked tab causes issues and confusion
				ActionManager.UpdateActionAvailability();
			}

			// Routes the newly selected tab through SelectTabBasedOnGrid, which updates the
			// factory's current type and the active grid view.
			if (tabs.SelectedTabPage == tabPageEmployees)
			{
				SelectTabBasedOnGrid(gridEmployees.PrimaryView);
			}
			else if (tabs.SelectedTabPage == tabPageMachines)
			{
				SelectTabBasedOnGrid(gridMachines.PrimaryView);
			}
			else if (tabs.SelectedTabPage == tabPageGroups)
			{
				SelectTabBasedOnGrid(gridGroups.PrimaryView);
			}
		}
	}
}
