/*
 * Provides the register window for resource assemblies and their members, plus actions to filter
 * the list by a resource, copy assemblies to the library job and copy them in from another job.
 * Init must run first: it stores the job and builds the RegisterController that the filter helpers
 * and IsActionVisible rely on. Choosing a resource writes its code as a filter on the hidden
 * FilterByResource column and subscribes HandleViewFilterFit. That handler keeps only assemblies
 * that have a member with that code. When the filter is cleared or has no value, the handler is
 * detached, with mIsFilterFitHandler tracking whether it is subscribed.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraGrid.Columns;

using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;
using TalvoNix.SecurityServices;
using TalvoNix.UtilityServices.Configuration;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;

using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.ResourceServices.GUI
{
	public class ResourceAssemblyRegisterDialog : ResourceAssemblyRegisterForm, IRegisterDialog
	{
		/// <summary>
		/// Serves as both the registered handler key and the identifier that IsActionEnabled and
		/// IsActionVisible test.
		/// </summary>
		private const string CopyToLibrary = "CopyToLibrary";
		/// <summary>
		/// Name of the action looked up on the main dialog's type; CopyToLibrary is enabled only
		/// while that action is enabled.
		/// </summary>
		private const string LibraryResourceAssembly = "LibraryResourceAssembly";

		private Job mJob;
		private RegisterController mRegisterController;
		/// <summary>
		/// Created once in the constructor so that attaching and removing always refer to one
		/// handler instance.
		/// </summary>
		private readonly FilterFitEventHandler mFilterFitHandler;
		/// <summary>
		/// True while mFilterFitHandler is subscribed to the view's FilterFit, which keeps it from
		/// being added twice.
		/// </summary>
		private bool mIsFilterFitHandler;

		public ResourceAssemblyRegisterDialog()
			: base()
		{
            mFilterFitHandler = HandleViewFilterFit;

			// The window's actions; CopyToLibrary is the identifier IsActionEnabled and IsActionVisible check.
			ActionManager.AddActionHandler("FilterByResource", (sender, e) => menuItemFilterByResource_Click(sender, e as BusinessObjectActionEventArgs));
			ActionManager.AddActionHandler("FilterClear", menuItemFilterClear_Click);
			ActionManager.AddActionHandler(CopyToLibrary, mnuItemCopyToLibrary_Click);
			ActionManager.AddActionHandler("CopyFromJob", mnuItemCopyFromJob_Click);
		}

		#region IRegisterDialog Members

		/// <summary>
		/// The factory argument is not used; the controller is built from the assembly and member
		/// factories instead.
		/// </summary>
		public void Init(Job job, BusinessObjectFactory factory)
		{
			mJob = job;

			// Create the register controller
			mRegisterController = new RegisterController(mJob, this, new BusinessObjectFactory[] { ResourceAssemblyFactory.GetFactory(), ResourceAssemblyMemberFactory.GetFactory() }, grid, null, false);
			// Adds an Insert Resource command that is routed to HandleInsertResource on the
			// assembly factory's action consumer.
			mRegisterController.AddAction("InsertResource", "Insert Resource...", ResourceAssemblyFactory.GetFactory().ActionConsumer, "HandleInsertResource");

            // Multi-select is turned on only when the grid has a detail view.
            if (grid.DetailViewCount > 0)
            {
                ((GridView)grid.GetDetailView(0)).OptionsSelection.MultiSelect = true;
            }

            grid.PrimaryView.HideColumn("FilterByResource");
            // The column is hidden again each time the primary view is reloaded, through
            // HandleViewLoaded.
            grid.ViewLoaded += HandleViewLoaded;
		}

		#endregion

		#region IDisposable Members

		public override void HDDispose()
		{
			// Unsubscribes the handler added in Init before the base class releases the form.
			grid.ViewLoaded -= HandleViewLoaded;
			base.HDDispose();
		}

		#endregion

		#region Action handling

		public override bool IsActionEnabled(Action action, ActionEventArgs e)
		{
			if (action.Identifier == CopyToLibrary)
			{
				// The main dialog must be an HDBaseForm, because the cast here is unchecked.
				HDBaseForm registerForm = (HDBaseForm)e.GetMainDialog();
				Action libraryAssemblyAction = ActionRepository.Instance.GetAction(registerForm.GetType(), LibraryResourceAssembly);
				ActionEventArgs libraryAssemblyActionArgs = new ActionEventArgs(libraryAssemblyAction, registerForm, null, InterfaceFlags.Spreadsheet);

				// If the library action is disabled there, CopyToLibrary is refused without asking
				// the base class.
				if (!libraryAssemblyAction.GetIsEnabled(registerForm, null, null, libraryAssemblyActionArgs))
				{
					return false;
				}
			}

			return base.IsActionEnabled(action, e);
		}

		public override bool IsActionVisible(Action action, ActionEventArgs e)
		{
			// A library job cannot copy into itself, so the action is hidden there.
			if (action.Identifier == CopyToLibrary && mJob.IsLibraryJob)
			{
				return false;
			}

			return base.IsActionVisible(action, e);
		}

		public void menuItemFilterByResource_Click(object sender, BusinessObjectActionEventArgs e)
		{
			GridColumn filterColumn = grid.PrimaryView.Columns["FilterByResource"];
			if (filterColumn == null)
			{
				return;
			}

			// Pre-fills the picker with the code that is currently filtered on, if there is one.
			string code = Convert.ToString((filterColumn.FilterInfo as ColumnFilterInfoEx)?.GetFirstFilterValue());

			Resource selectedResource = null;
			using (FilterByResourceDialog dialog = new FilterByResourceDialog(mJob, code))
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					selectedResource = dialog.SelectedResource;
				}
			}

			// On cancel or no selection, the filter that is already applied stays as it is.
			if (selectedResource == null)
			{
				return;
			}

			SetColumnFilterInfo(filterColumn, selectedResource.Code);
			// Set the filter first; attaching the handler then resets the items so every row is
			// tested against the new code.
			AttachFilterFitHandler();
		}
		public void menuItemFilterClear_Click(object sender, EventArgs e)
		{
			// Detach first so the custom test stops before the user filter is cleared.
			RemoveFilterFitHandler();
			grid.ClearUserFilter(grid.PrimaryView);
		}

        public void mnuItemCopyToLibrary_Click(object sender, EventArgs e)
		{
			// Does nothing when no library job exists.
			if (JobFactory.LibraryJob != null)
			{
				using (CopyResourceAssembliesDialog aDlg = new CopyResourceAssembliesDialog(mJob, JobFactory.LibraryJob))
				{
					aDlg.ShowDialog(this);
				}
			}
		}

		public void mnuItemCopyFromJob_Click(object sender, EventArgs e)
		{
			// wasAlreadyLoaded tells whether the picked job was open before; only a job loaded
			// here is closed afterwards.
			Job selectedJob = CopyBusinessObjectsDialog.PromptForAndLoadSourceJob(this, mJob, out bool wasAlreadyLoaded);
			if (selectedJob != null)
			{
				try
				{
					using (CopyResourceAssembliesDialog aDlg = new CopyResourceAssembliesDialog(selectedJob, mJob))
					{
						aDlg.ShowDialog(this);
					}
				}
				finally
				{
					// Runs in finally, so a job loaded just for this copy is closed even if the
					// dialog throws.
					if (!wasAlreadyLoaded)
					{
						selectedJob.Close();
					}
				}
			}
		}

		/// <summary>
		/// Each value adds one Equal condition on the column's field; the filter action passes a
		/// single resource code.
		/// </summary>
		private void SetColumnFilterInfo(GridColumn column, params object[] values)
		{
			Filter filter = new Filter();
			foreach (object value in values)
			{
				filter.AddCondition(column.FieldName, Condition.OperatorType.Equal, value);
			}

			column.FilterInfo = new ColumnFilterInfoEx(filter, null);
		}

		private void AttachFilterFitHandler()
		{
			if (mIsFilterFitHandler)
			{
				return;
			}

			mRegisterController.View.FilterFit += mFilterFitHandler;
			mIsFilterFitHandler = true;
			// Resetting after subscribing makes the view re-run FilterFit over all rows.
			mRegisterController.View.ResetItems();
		}

		private void RemoveFilterFitHandler()
		{
			if (!mIsFilterFitHandler)
			{
				return;
			}

			mRegisterController.View.FilterFit -= mFilterFitHandler;
			mIsFilterFitHandler = false;
		}

		/// <summary>
		/// For example, with filter value "crane", an assembly with members "CRANE" and "TRUCK"
		/// fits, and one with only "TRUCK" does not.
		/// </summary>
		public void HandleViewFilterFit(object sender, FilterFitEventArgs e)
		{
			bool handled = false;

			ColumnFilterInfo filterInfo = grid.PrimaryView.Columns["FilterByResource"]?.FilterInfo;
			ColumnFilterInfoEx filterInfoEx = filterInfo as ColumnFilterInfoEx;
			string filterCriteria = Convert.ToString(filterInfoEx?.GetFirstFilterValue());
			if (!string.IsNullOrWhiteSpace(filterCriteria))
			{
				handled = true;
				// Only narrows: a row that other filters already rejected is never let back in,
				// and rows that are not ResourceAssembly are left alone.
				if (e.IsFilterFit)
				{
					ResourceAssembly resourceAssembly = e.BusinessObject as ResourceAssembly;
					if (resourceAssembly != null)
					{
						e.IsFilterFit = resourceAssembly.Members.OfType<ResourceAssemblyMember>().Any(m => string.Equals(m.Code, filterCriteria, StringComparison.InvariantCultureIgnoreCase));
					}
				}
			}

			// A blank or missing filter value means the custom filter is finished, so the handler
			// removes itself.
			if (!handled)
			{
				RemoveFilterFitHandler();
			}
		}

		public void HandleViewLoaded(GridViewEx view)
		{
			if (view == grid.PrimaryView)
			{
				view.HideColumn("FilterByResource");
			}
		}

		#endregion
	}

}
