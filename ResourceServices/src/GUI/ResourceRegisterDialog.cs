/*
 * Resource register window that shows the resource grids on tabs, one tab per resource type, and
 * wires menu actions for filtering, cost details, utilization and copying resources between jobs.
 * Init sets each grid's read-only-on-insert columns and then creates the
 * ResourceRegisterController, so Init must run before anything that reaches mController. When
 * selection mode starts with a different filter, ActivateSelectionMode scans the filter text for
 * ResourceType conditions and shows only the matching tabs. IsActionEnabled and IsActionVisible
 * turn off actions that do not apply in selection mode or in the library job.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using TalvoNix.UserInterface;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.DataFoundationServices;
using DevExpress.XtraGrid;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace TalvoNix.ResourceServices.GUI
{
	public class ResourceRegisterDialog : ResourceRegisterForm, IRegisterDialog
	{
		private Job						mJob;
		private ResourceRegisterController mController;
		/// <summary>
		/// Tabs in the same order as mResourceTypes. ActivateSelectionMode indexes
		/// mTabControl.TabPages with the mResourceTypes index, so the control's tab order must
		/// match this order.
		/// </summary>
		private TabPageEx[]				mTabPages;
		/// <summary>
		/// Numeric FilterableObjectTypes values searched for in the filter text, one per tab
		/// position.
		/// </summary>
		private int[]					mResourceTypes;

		public ResourceRegisterDialog() : base()
		{
			mTabPages = new TabPageEx[] { resourceRegisterControl.mTabPageAll, 
			resourceRegisterControl.mTabPageLabor, resourceRegisterControl.mTabPageEquipment, resourceRegisterControl.mTabPageRentedEquipment,
			resourceRegisterControl.mTabPageInstalledMaterial, resourceRegisterControl.mTabPageInstalledEquipment, resourceRegisterControl.mTabPageSupply, 
			resourceRegisterControl.mTabPageUnique };
			
			// Index 0 pairs None (no resource type) with the All tab. Reordering either array hides or shows the
			// wrong tab.
			mResourceTypes = new int[] { (int)FilterableObjectTypes.None, (int)FilterableObjectTypes.Labor, 
			(int)FilterableObjectTypes.Equipment, (int)FilterableObjectTypes.RentedEquipment, (int)FilterableObjectTypes.InstalledMaterial,
			(int)FilterableObjectTypes.InstalledEquipment, (int)FilterableObjectTypes.Supply, (int)FilterableObjectTypes.Unique };

			// The window's actions; CostDetails, Utilization, CopyToLibrary and ImportResourcesFrom (copy from a
			// job) are the identifiers IsActionEnabled and IsActionVisible check.
			ActionManager.AddActionHandler("FilterClear", menuItemFilterClear_Click);
			ActionManager.AddActionHandler("FilterUtilized", menuItemFilterUtilized_Click);
			ActionManager.AddActionHandler("FilterNotUtilized", menuItemFilterNotUtilized_Click);
			ActionManager.AddActionHandler("FilterHasExcelLinks", menuItemFilterFilterHasExcelLink_Click);
			ActionManager.AddActionHandler("CostDetails", menuItemCostDetails_Click);
			ActionManager.AddActionHandler("Utilization", menuItemUtilization_Click);
			ActionManager.AddActionHandler("CopyToLibrary", mnuItemCopyToLibrary_Click);
			ActionManager.AddActionHandler("ImportResourcesFrom", mnuItemCopyFromJob_Click);
		}

		#region IRegisterDialog Members

		/// <summary>
		/// Stores the job and sets the insert-time read-only columns on every grid before building
		/// the controller over resourceRegisterControl.
		/// </summary>
		public void Init(Job job, JobServices.BusinessObjectFactory factory)
		{
			mJob = job;

			foreach (UserInterface.GridControlEx gridControl in resourceRegisterControl.Grids)
			{
                // The Labor, Equipment and RentedEquipment grids also lock UnitOfMeasureUID and
                // QuantityRollUpUID while a row is inserted. Every other grid locks only
                // FuelConsumption and IsTaxStandard.
                if (gridControl == resourceRegisterControl.gridLabor || 
                    gridControl == resourceRegisterControl.gridEquipment || 
                    gridControl == resourceRegisterControl.gridRentedEquipment)
                {
                    gridControl.ReadOnlyWhenInsertColumns = new string[] { "UnitOfMeasureUID", "FuelConsumption", "IsTaxStandard", "QuantityRollUpUID" };
                }
                else
                {
                    gridControl.ReadOnlyWhenInsertColumns = new string[] { "FuelConsumption", "IsTaxStandard" };
                }
			}

			mController = new ResourceRegisterController(mJob, this, resourceRegisterControl, false);
		}
		#endregion

		/// <summary>
		/// Skips grids that are already disposed, so none is disposed twice, then runs the base
		/// teardown.
		/// </summary>
		public override void HDDispose()
		{
			foreach (GridControlEx gridControl in resourceRegisterControl.Grids)
			{
				if (!gridControl.IsDisposed)
				{
					gridControl.Dispose();
				}
			}

			base.HDDispose();
		}

        public override bool CanShowMenu
        {
            get
            {
                return true;
            }    
        }

        public override void ActivateSelectionMode(bool allowMultiSelect, JobServices.Filter filter)
        {
            // Compared before the base call, so it shows whether the incoming filter differs from
            // the one held until now. Tab visibility is recomputed only when it differs.
            bool isFilterChanged = !object.Equals(filter, this.mFilter);

            base.ActivateSelectionMode(allowMultiSelect, filter);

            if (isFilterChanged)
            {
                // Every tab starts out visible, so a null filter or one without conditions shows
                // all of them.
                foreach (XtraTabPage tabPage in this.resourceRegisterControl.mTabControl.TabPages)
                {
                    tabPage.PageVisible = true; // reset visibility
                }
                if (this.mFilter != null && this.mFilter.Conditions.Count > 0) 
                {
                    string t = this.mFilter.ToString().Trim();

                    // NOT EQUAL is tested first because every NOT EQUAL condition also contains
                    // the text EQUAL. A tab whose type appears in a NOT EQUAL condition is hidden,
                    // and the rest are shown.
                    if (t.IndexOf("NOT EQUAL") > -1)
                    {
                        for (int index = 0; index < mResourceTypes.Length; ++index)
                        {
                            if (t.IndexOf(string.Format("[ResourceType] NOT EQUAL {0}", mResourceTypes[index])) > -1)
                            {
                                this.resourceRegisterControl.mTabControl.TabPages[index].PageVisible = false;
                            }
                            else
                            {
                                this.resourceRegisterControl.mTabControl.TabPages[index].PageVisible = true;
                            }
                        }
                    }
                    else if (t.IndexOf("EQUAL") > -1)
                    {
                        // Only tabs whose type appears in an EQUAL condition stay visible.
                        // Example: text with [ResourceType] EQUAL 1 and [ResourceType] EQUAL 2
                        // leaves Labor and Equipment visible and hides the others, including index
                        // 0.
                        for (int index = 0; index < mResourceTypes.Length; ++index)
                        {
                            if (t.IndexOf(string.Format("[ResourceType] EQUAL {0}", mResourceTypes[index])) > -1)
                            {
                                this.resourceRegisterControl.mTabControl.TabPages[index].PageVisible = true;
                            }
                            else
                            {
                                this.resourceRegisterControl.mTabControl.TabPages[index].PageVisible = false;
                            }
                        }
                    }

                    // Take all tabs into account in case we have a partially failed filter match (i.e. Unit=ST, that doesn't match with
                    // any labor rows
                    var allTabPage = this.resourceRegisterControl.mTabControl.TabPages[0];

                    // Overrides the All tab's earlier result: it is shown only when more than one
                    // other tab is visible. With only Labor visible the count is 1, so All is
                    // hidden. With Labor and Equipment the count is 2, so All is shown.
                    allTabPage.PageVisible = this.resourceRegisterControl.mTabControl.TabPages.Count(tp => tp != allTabPage && tp.PageVisible) > 1;

                    // Refresh the selected tab page so its contents show up properly, but only
                    // if there is a visible tab and the selected one is visible
                    if (this.resourceRegisterControl.mTabControl.TabPages.Any(tp => tp.PageVisible) 
                        && this.resourceRegisterControl.mTabControl.SelectedTabPage.PageVisible)
                    {
                        this.resourceRegisterControl.mTabControl.SelectedTabPage.Refresh();
                    }
                }
                
                // If the SelectedTabPage is hidden, select the first visible tab
                if (this.resourceRegisterControl.mTabControl.TabPages.Any(tp => tp.PageVisible) 
                    && !this.resourceRegisterControl.mTabControl.SelectedTabPage.PageVisible)
                {
                    // Picks the leftmost visible tab; the Any check above guarantees one exists.
                    this.resourceRegisterControl.mTabControl.SelectedTabPage = this.resourceRegisterControl.mTabControl.TabPages
                        .Where(tabPage => tabPage.PageVisible).FirstOrDefault();
                }
            }

            // Runs on every call, whether or not the filter changed, so the controller always
            // reacts to the current tab and mode.
            this.mController.HandleSelectedIndexChanged(null, null);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (!this.Visible)
            {
                // After the dialog has been closed, refresh the data displayed for user
                // in case the filtered state was left on at the close time, but a new display
                // of this window won't use the filter (thus, the data might be actually different)
                if (this.IsSelectionModeActive && this.mJob != null)
                {
                    // Looks up the register dialog that DialogManager holds for this job and the
                    // resource factory, which may be this same instance, and reruns its
                    // controller's selected-index handling.
                    var registerDialog = DialogManager.Instance.GetRegisterDialog(this.mJob, JobServices.BusinessObjectManager.Instance.GetFactory(DataModelID.Resources)) as ResourceRegisterDialog;
                    
                    if (registerDialog != null)
                    {
                        registerDialog.mController.HandleSelectedIndexChanged(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Compares by reference against the All tab's grid.
        /// </summary>
        internal bool IsAllGrid(GridControlEx grid)
        {
            return grid == this.resourceRegisterControl.gridAll;
        }

        private void menuItemFilterClear_Click(object sender, EventArgs e)
        {
            using (new WaitCursor())
            {
                // Clears only the active grid's user filter; other tabs keep theirs.
                resourceRegisterControl.ActiveGrid.ClearUserFilter(resourceRegisterControl.ActiveGrid.PrimaryView);
            }
        }

        private void menuItemFilterUtilized_Click(object sender, EventArgs e)
        {
            var filter = new JobServices.Filter();
            // Filters the active grid's primary view to rows with UtilizationCount above zero, set
            // on that column, then shows the filter help.
            filter.AddCondition("UtilizationCount", DataAccess.Condition.OperatorType.GreaterThan, 0.0);

            this.resourceRegisterControl.ActiveGrid.PrimaryView.Columns["UtilizationCount"].FilterInfo = new ColumnFilterInfoEx(filter);
            HDBaseForm.ShowFilterHelp(this.resourceRegisterControl);
        }

        private void menuItemFilterNotUtilized_Click(object sender, EventArgs e)
        {
            var filter = new JobServices.Filter();
            // Opposite of the utilized filter: keeps only rows whose UtilizationCount equals zero.
            filter.AddCondition("UtilizationCount", DataAccess.Condition.OperatorType.Equal, 0.0);

            this.resourceRegisterControl.ActiveGrid.PrimaryView.Columns["UtilizationCount"].FilterInfo = new ColumnFilterInfoEx(filter);
            HDBaseForm.ShowFilterHelp(this.resourceRegisterControl);
        }

        private void menuItemFilterFilterHasExcelLink_Click(object sender, EventArgs e)
        {
            var filter = new JobServices.Filter();
            filter.AddCondition("HasExcelLinks", DataAccess.Condition.OperatorType.Equal, true);

            this.resourceRegisterControl.ActiveGrid.PrimaryView.Columns["HasExcelLinks"].FilterInfo = new ColumnFilterInfoEx(filter);
            HDBaseForm.ShowFilterHelp(this.resourceRegisterControl);
        }
		
        private void menuItemCostDetails_Click(object sender, EventArgs e)
		{
			DialogManager.Instance.ShowRegisterDialog(mJob, ResourceCostFactory.GetFactory());
		}

		private void menuItemUtilization_Click(object sender, EventArgs e)
		{
            DialogManager.Instance.ShowRegisterDialog(this.mJob, JobServices.BusinessObjectManager.Instance.GetFactory(DataModelID.EmploymentCosts));
		}

		private void mnuItemCopyToLibrary_Click(object sender, EventArgs e)
		{
			// Does nothing when there is no library job. Otherwise it copies from this dialog's
			// job into the library job.
			if (JobFactory.LibraryJob != null)
			{
				using (CopyResourcesDialog dialog = new CopyResourcesDialog(mJob, JobFactory.LibraryJob))
				{
					dialog.ShowDialog(this);
				}
			}
		}

		private void mnuItemCopyFromJob_Click(object sender, EventArgs e)
		{
			Job job;
			bool isLoaded;

			// The prompt returns the source job, or null, which ends the action. Through isLoaded
			// it reports whether that job was already loaded.
			job = JobServices.GUI.CopyBusinessObjectsDialog.PromptForAndLoadSourceJob(this, mJob, out isLoaded);
			if (job != null)
			{
				try
				{
					// The copy runs from the chosen job into this dialog's job, the opposite
					// direction to CopyToLibrary.
					using (CopyResourcesDialog dialog = new CopyResourcesDialog(job, mJob))
					{
						dialog.ShowDialog(this);
					}
				}
				finally
				{
					// A job that was not already loaded is closed here, even if the copy dialog
					// throws. A job that was already loaded stays open.
					if (!isLoaded)
					{
						job.Close();
					}
				}
			}
		}

		public override bool IsActionEnabled(SecurityServices.Action action, SecurityServices.ActionEventArgs e)
		{
			// Since we cannot disable run time defined actions for copying from Business Object sets
			// of showing Cost Details and Utilization we need to disable it when copy from library (in that job)
			// or when in HDToolKit selection mode

			if (!IsSelectionModeActive)
			{
				// Outside selection mode, CopyToLibrary is enabled only when the owning form's
				// LibraryResourceRates action is enabled for that form. In every other case the
				// base decides.
				if (action.Identifier == "CopyToLibrary")
				{
					HDBaseForm ownerForm = (HDBaseForm)e.GetMainDialog();
					SecurityServices.Action libraryResourceRatesAction =
						SecurityServices.ActionRepository.Instance.GetAction(
						ownerForm.GetType(), "LibraryResourceRates");

					SecurityServices.ActionEventArgs actionArgs =
						new SecurityServices.ActionEventArgs(libraryResourceRatesAction, ownerForm, null, SecurityServices.InterfaceFlags.MenuItem);

					if (!libraryResourceRatesAction.GetIsEnabled(ownerForm, null, null, actionArgs))
					{
						return false;
					}
				}
			}

			return base.IsActionEnabled(action, e);
		}

		public override bool IsActionVisible(SecurityServices.Action action, SecurityServices.ActionEventArgs e)
		{
			// Starts from the base result; the checks below can only turn visibility off.
			bool	visible = base.IsActionVisible(action, e);
			string	identifier;

			if (visible && IsSelectionModeActive)
			{
				identifier = action.Identifier;
				// In selection mode these five identifiers, InfoMine among them, are hidden.
				if (identifier == "CostDetails" || identifier == "Utilization" || identifier == "CopyToLibrary" || action.Identifier == "InfoMine" || identifier == "ImportResourcesFrom")
				{
					visible = false;
				}
			}

			// CopyToLibrary is also hidden whenever this dialog's job is the library job, in or
			// out of selection mode.
			if (visible && action.Identifier == "CopyToLibrary"
				&& mJob.IsLibraryJob)
			{
				visible = false;
			}

			return visible;
		}
	}
}
