/*
 * Shows a job's payment status records on a Requests tab and its payment approvals on an Approvals
 * tab, each grid driven by a RegisterController that Init builds. Init must run before the form
 * loads, because the handlers, OnLoad, OnClosing and HDDispose all use the job it stores. The
 * constructor maps string action identifiers to menu handlers. Handlers then read substrings of
 * the identifier to pick a variant: replace or append, prior or current, selected rows or all.
 * IsActionVisible uses the same sorted identifier lists to hide actions that belong to the other
 * tab. Changes go back through the payment factories, either directly or via
 * BusinessObjectFactory.RequestWork.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.PayItemServices;
using TalvoNix.ResourceServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

#endregion

namespace TalvoNix.JobProgressServices.GUI
{
	/// <summary>
	/// Interface to display payment status information in a job.
	/// </summary>
	public class PaymentStatusDialog : PaymentStatusForm, IRegisterDialog
	{
		#region Fields

		/// <summary>
		/// Set by Init and read by every action handler, the open and close notifications, and the
		/// contact subscription.
		/// </summary>
		private Job mJob = null;
		/// <summary>
		/// One-element array wrapping mJob, passed as the job list to every RequestWork call.
		/// </summary>
		private Job[] mJobArray = null;
		private RegisterController mPaymentStatusRegisterController = null;
		private RegisterController mPaymentApprovalRegisterController = null;
		/// <summary>
		/// Built once in the constructor so that the same delegate instance can be subscribed in
		/// Init, removed in HDDispose, and reposted by BeginInvoke.
		/// </summary>
		private BusinessObjectFactory.BusinessObjectsUpdatedEventHandler mContactsUpdatedHandler = null;
		/// <summary>
		/// Starts false, so IsBilled cells stay read-only until the toggle action sets this to
		/// true.
		/// </summary>
		private bool mIsBilledEditable = false;

		#region ActionID's

		/// <summary>
		/// mnuItemSetApprove_Click parses these strings, so their wording is behaviour: "Prior"
		/// clears the claimed flag, "Current" clears the paid flag, and a "Selected" suffix limits
		/// the work to the selected rows.
		/// </summary>
		public const string ActionApproveCurrentAll = "ApproveCurrentAll";
		public const string ActionApproveThisAll = "ApproveThisAll";
		public const string ActionApprovePriorAll = "ApprovePriorAll";
		public const string ActionApproveTotalAll = "ApproveTotalAll";
		public const string ActionApproveSelected = "ApproveSelected";
		public const string ActionApproveCurrentSelected = "ApproveCurrentSelected";
		public const string ActionApprovePriorSelected = "ApprovePriorSelected";
		public const string ActionApproveTotalSelected = "ApproveTotalSelected";

		/// <summary>
		/// The "Selected" suffix decides whether the selected approval rows are passed along or the
		/// whole job is updated.
		/// </summary>
		public const string ActionUpdateApprovedAll = "UpdateApprovedAll";
		public const string ActionUpdateApprovedSelected = "UpdateApprovedSelected";

		/// <summary>
		/// Replace identifiers share the AddNew handlers, which tell them apart by comparing
		/// against ActionReplaceAll or ActionReplaceSelected.
		/// </summary>
		public const string ActionAddNewAll = "AddNewAll";
		public const string ActionAddNewSelected = "AddNewSelected";
		public const string ActionReplaceAll = "ReplaceAll";
		public const string ActionReplaceSelected = "ReplaceSelected";
		public const string ActionDeleteAll = "DeleteAll";
		public const string ActionDeleteSelected = "DeleteSelected";
		public const string ActionToggleIsBilledEditable = "ToggleIsBilledEditable";
		public const string ActionUpdateIsBilledAll = "UpdateIsBilledAll";
		public const string ActionUpdateIsBilledSelected = "UpdateIsBilledSelected";

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Lazily built, sorted list of Requests-tab identifiers, searched by IsActionVisible.
		/// </summary>
		private static string[] mRequestActionIDs = null;
		public static string[] RequestActionIDs
		{
			get
			{
				if (mRequestActionIDs == null)
				{
					mRequestActionIDs = new string[] { ActionAddNewAll, ActionAddNewSelected, 
						ActionReplaceAll, ActionReplaceSelected,  ActionDeleteAll, ActionDeleteSelected,  
						ActionToggleIsBilledEditable, ActionUpdateIsBilledAll, ActionUpdateIsBilledSelected };

					// Array.BinarySearch needs a sorted array, so without this sort lookups could
					// miss identifiers that are present.
					Array.Sort(mRequestActionIDs);
				}
				return mRequestActionIDs;
			}
		}

		private static string[] mApprovalActionIDs = null;
		public static string[] ApprovalActionIDs
		{
			get
			{
				if (mApprovalActionIDs == null)
				{
					// Also includes the UpdateApproved identifiers, so those are hidden on the
					// Requests tab as well.
					mApprovalActionIDs = new string[] {
						ActionApproveCurrentAll, ActionApproveThisAll, ActionApprovePriorAll, ActionApproveTotalAll,
						ActionApproveSelected, ActionApproveCurrentSelected, ActionApprovePriorSelected,
						ActionApproveTotalSelected, ActionUpdateApprovedAll, ActionUpdateApprovedSelected };

					Array.Sort(mApprovalActionIDs);
				}
				return mApprovalActionIDs;
			}
		}

		/// <summary>
		/// Returns whether the Request tab is active.
		/// </summary>
		internal bool IsRequestTab
		{
			get
			{
				// A null selected page counts as the Requests tab, so the Requests rules apply
				// before any tab is chosen.
				return tabControl1.SelectedTabPage == null || tabControl1.SelectedTabPage == tabRequests; 
			}
		}

		/// <summary>
		/// Returns whether the Approvals tab is active.
		/// </summary>
		internal bool IsApprovalTab
		{
			get
			{
				return tabControl1.SelectedTabPage == tabApprovals;
			}
		}

		#endregion

		#region Constructors

		public PaymentStatusDialog()
		{
            mContactsUpdatedHandler = new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(HandleContactsUpdated);

			// The window's actions, under the identifiers their handlers check.
			ActionManager.AddActionHandler(ActionAddNewAll, mnuItemAddNewAll_Click);
			// Replace uses the same handler as AddNew; the handler reads the identifier to set its
			// replace flag.
			ActionManager.AddActionHandler(ActionReplaceAll, mnuItemAddNewAll_Click);
			ActionManager.AddActionHandler(ActionAddNewSelected, mnuItemAddNewSelected_Click);
			ActionManager.AddActionHandler(ActionReplaceSelected, mnuItemAddNewSelected_Click);
			ActionManager.AddActionHandler(ActionDeleteAll, mnuItemDeleteAll_Click);
			ActionManager.AddActionHandler(ActionDeleteSelected, mnuItemDeleteSelected_Click);
			ActionManager.AddActionHandler(ActionUpdateIsBilledAll, mnuItemUpdateIsBilledAll_Click);
			ActionManager.AddActionHandler(ActionUpdateIsBilledSelected, mnuItemUpdateIsBilledSelected_Click);
			ActionManager.AddActionHandler(ActionToggleIsBilledEditable, mnuItemToggleIsBilledEditable_Click);
			// All eight approve variants share one handler, which derives its flags from the
			// identifier text.
			foreach (string identifier in new[] { ActionApproveCurrentAll, ActionApproveThisAll, ActionApprovePriorAll, ActionApproveTotalAll,
				ActionApproveSelected, ActionApproveCurrentSelected, ActionApprovePriorSelected, ActionApproveTotalSelected })
			{
				ActionManager.AddActionHandler(identifier, mnuItemSetApprove_Click);
			}
			ActionManager.AddActionHandler(ActionUpdateApprovedAll, mnuItemUpdateApproved_Click);
			ActionManager.AddActionHandler(ActionUpdateApprovedSelected, mnuItemUpdateApproved_Click);
		}

		#endregion

		#region IRegisterDialog

		public void Init(Job job, BusinessObjectFactory trash)
		{
			mJob = job;
			mJobArray = new Job[] { mJob };

			// Binds the Requests grid to the payment status and payment status detail factories
			// for this job.
			mPaymentStatusRegisterController = new RegisterController(mJob, this, new BusinessObjectFactory[]
				{ PaymentStatusFactory.GetFactory(), PaymentStatusDetailFactory.GetFactory() }, 
				gridPaymentStatus, null, false, null, null);
			mPaymentStatusRegisterController.AllowNewItemRow = false;

			// Consulted per cell, so the IsBilled column's editability can follow
			// mIsBilledEditable.
			mPaymentStatusRegisterController.AddBusinessObjectReadOnlyHandler(

				new RegisterController.BusinessObjectReadOnlyEventHandler
				(mPaymentStatusRegisterController_IsBusinessObjectReadOnly));

			// Keeps rows ordered by PositionCode through a hidden column; HandleDelete lists items
			// in the same HiddenSort order.
			gridPaymentStatus.PrimaryView.EnableHiddenSortColumn("HiddenSort", "PositionCode", ColumnSortOrder.Ascending, false);

			// Only show leaf items.
			Filter filter = new Filter();
			filter.AddCondition("IsLeaf", Condition.OperatorType.Equal, true);

			// The leaf-only filter is applied to the view first, then ResetItems rebuilds the rows
			// under it.
			mPaymentStatusRegisterController.View.SetRawFilter(filter);
			mPaymentStatusRegisterController.View.ResetItems();

			// Rebuilds the items each time this view reports an update.
			mPaymentStatusRegisterController.View.BusinessObjectViewUpdated += HandlePaymentStatusBusinessObjectViewUpdated;

			gridPaymentStatus.ViewLoaded += HandleSavedViewLoaded;
			// Called directly for the current view, because ViewLoaded only covers views loaded
			// later; multi-select is what gives the "Selected" actions more than one row.
			HandleSavedViewLoaded(gridPaymentStatus.PrimaryView);

			mPaymentApprovalRegisterController = new RegisterController(mJob, this, new BusinessObjectFactory[]
				{ PaymentApprovalFactory.GetFactory(), PaymentApprovalDetailFactory.GetFactory() }, 
				gridPaymentApproval, null, false, null, null);
			mPaymentApprovalRegisterController.AllowNewItemRow = false;

			// Defaults to ascending Seller order only when no saved view was loaded and no sort is
			// set, so a user's saved sort is kept.
			if (!mPaymentApprovalRegisterController.IsSavedViewLoaded &&
				gridPaymentApproval.PrimaryView.SortedColumns.Count == 0)
			{
				GridColumn sortColumn = gridPaymentApproval.PrimaryView.Columns.ColumnByFieldName("Seller");
				sortColumn.SortIndex = 0;
				sortColumn.SortOrder = ColumnSortOrder.Ascending;
			}

			gridPaymentApproval.ViewLoaded += HandleSavedViewLoaded;
			HandleSavedViewLoaded(gridPaymentApproval.PrimaryView);

			// The subscription is tied to this job and is removed with the same job and delegate
			// in HDDispose.
			ContactFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(mJob, mContactsUpdatedHandler);
		}

		private void HandlePaymentStatusBusinessObjectViewUpdated(IHDObjectView view)
		{
			mPaymentStatusRegisterController.View.ResetItems();
		}

		private void HandleSavedViewLoaded(TalvoNix.UserInterface.GridViewEx gridView)
		{
			gridView.OptionsSelection.MultiSelect = true;
		}

		protected override void OnLoad(EventArgs e)
		{
			// Paired with HandleJobTrackingFormClosed in OnClosing.
			ProgressItemFactory.GetFactory().HandleJobTrackingFormOpened(mJob);
			base.OnLoad(e);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// The base call runs first so that its handlers can set Cancel; a cancelled close
			// sends no closed notification.
			base.OnClosing(e);
			if (!e.Cancel)
			{
				ProgressItemFactory.GetFactory().HandleJobTrackingFormClosed(mJob);
			}
		}

        private void HandleContactsUpdated(BusinessObjectsUpdatedEventArgs e)
        {
            if (!IsHDDisposed)
            {
                // Off the GUI thread, the same handler is queued onto it and this call returns, so
                // the refresh runs once, on the GUI thread.
                if (GuiThreadInvoker.InvokeRequired)
                {
                    GuiThreadInvoker.BeginInvoke(mContactsUpdatedHandler, e);
                    return;
                }

                // Checked again because the form may have been disposed while the call was queued.
                if (!this.IsDisposed)
                {
                    // Only the Approvals grid is refreshed, and only while its tab is active.
                    if (IsApprovalTab)
                    {
                        // Do this instead of calling Gridcontrol.RefreshRows because when the grids are in card view
                        // both the Gridcontrol.RefreshRows and the GridView.RefreshRow methods don't do anything unless
                        // FocusedRowHandle is the row selected by the user.  Also unlike FocusedRowHandle, SelectedRowHandles
                        // are persists between BeginUpdate and EndUpdate calls.

                        mPaymentApprovalRegisterController.GridControl.BeginUpdate();
                        mPaymentApprovalRegisterController.GridControl.EndUpdate();
                    }
                }
            }
        }

		public override void HDDispose()
		{
            if (mContactsUpdatedHandler != null)
                ContactFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(mJob, mContactsUpdatedHandler);

			base.HDDispose();
		}

		public override bool IsActionVisible(TalvoNix.SecurityServices.Action action, TalvoNix.SecurityServices.ActionEventArgs e)
		{
			// Starts from the base result and can only turn visibility off, never on.
			bool visible = base.IsActionVisible(action, e);
			// The cast assumes every action argument here is a BusinessObjectActionEventArgs.
			BusinessObjectActionEventArgs arg = (BusinessObjectActionEventArgs)e;

			if (visible && arg.Action.IsMenu)
			{
				/// Hide menu items that have no use on the current tab.
				if (IsRequestTab)
				{
					// For example, on the Requests tab "DeleteSelected" is found here, and it is
					// hidden if no payment status rows are selected.
					if (Array.BinarySearch(RequestActionIDs, arg.Action.Identifier) >= 0)
					{
						if (arg.Action.Identifier.EndsWith("Selected"))
						{
							ArrayList selectedBos = mPaymentStatusRegisterController.GetSelectedBusinessObjects();
							if (selectedBos == null || selectedBos.Count == 0)
								visible = false;
						}
					}

					// Approval actions are always hidden on the Requests tab, whatever the
					// selection.
					if (visible && Array.BinarySearch(ApprovalActionIDs, arg.Action.Identifier) >= 0)
						visible = false;
				}
				else if (IsApprovalTab)
				{
					if (Array.BinarySearch(ApprovalActionIDs, arg.Action.Identifier) >= 0)
					{
						if (arg.Action.Identifier.EndsWith("Selected"))
						{
							ArrayList selectedBos = mPaymentApprovalRegisterController.GetSelectedBusinessObjects();
							if (selectedBos == null || selectedBos.Count == 0)
								visible = false;
						}
					}

					// Mirror rule: request actions are hidden on the Approvals tab.
					if (visible && Array.BinarySearch(RequestActionIDs, arg.Action.Identifier) >= 0)
						visible = false;
				}
			}

			return visible;
		}

		#endregion

		#region Event Handlers

		private void mnuItemAddNewAll_Click(object sender, TalvoNix.SecurityServices.ActionEventArgs e)
		{
			bool replace = e.Action.Identifier == ActionReplaceAll;

			// Add to all leaf pay items.

			PaymentStatusFactory factory = PaymentStatusFactory.GetFactory();
			// Takes every payment status object the factory returns for the job, ignoring the grid
			// selection.
			ArrayList bos = factory.GetBusinessObjects(mJob);

			HandleAddNew(bos, replace);
		}

		private void mnuItemAddNewSelected_Click(object sender, TalvoNix.SecurityServices.ActionEventArgs e)
		{
			bool replace = e.Action.Identifier == ActionReplaceSelected;

			ArrayList bos = mPaymentStatusRegisterController.GetSelectedBusinessObjects();
			// An empty or null selection does nothing, with no message.
			if (bos != null && bos.Count > 0)
			{
				HandleAddNew(bos, replace);
			}
		}

		private void mnuItemDeleteAll_Click(object sender, TalvoNix.SecurityServices.ActionEventArgs e)
		{
			// Delete for all leaf pay items.

			PaymentStatusFactory factory = PaymentStatusFactory.GetFactory();
			ArrayList bos = factory.GetBusinessObjects(mJob);

			HandleDelete(bos);
		}

		private void mnuItemDeleteSelected_Click(object sender, TalvoNix.SecurityServices.ActionEventArgs e)
		{
			ArrayList bos = mPaymentStatusRegisterController.GetSelectedBusinessObjects();
			if (bos != null && bos.Count > 0)
			{
				HandleDelete(bos);
			}
		}

		private void mnuItemUpdateIsBilledAll_Click(object sender, ActionEventArgs e)
		{
			// Update for all leaf pay items.

			PaymentStatusFactory factory = PaymentStatusFactory.GetFactory();
			ArrayList bos = factory.GetBusinessObjects(mJob);

			UpdateIsBilled(bos);
		}

		private void mnuItemUpdateIsBilledSelected_Click(object sender, ActionEventArgs e)
		{
			ArrayList bos = mPaymentStatusRegisterController.GetSelectedBusinessObjects();
			// UpdateIsBilled does its own null and empty check, so this handler passes the
			// selection straight through.
			UpdateIsBilled(bos);
		}

		private void UpdateIsBilled(ArrayList selectedObjects)
		{
			if (selectedObjects != null && selectedObjects.Count > 0)
			{
				// Asks the payment status factory to run its SetIsBilled work for this job on the
				// given objects.
				BusinessObjectFactory.RequestWork(mJobArray, PaymentStatusFactory.GetFactory(),
					"SetIsBilled", true, false, mJob, selectedObjects);
			}
		}

		private void mnuItemToggleIsBilledEditable_Click(object sender, ActionEventArgs e)
		{
			mIsBilledEditable = true;
			// Refreshes the layout so the grid asks the read-only handler again and IsBilled cells
			// become editable.
			gridPaymentStatus.RefreshLayout();
		}

		private void mPaymentStatusRegisterController_IsBusinessObjectReadOnly(BusinessObject businessObject, ColumnInfo info, ref bool readOnly)
		{
			// Only the IsBilled column is affected; other columns keep the read-only value the
			// controller passed in.
			if (info.mColumnName == "IsBilled")
			{
				readOnly = !mIsBilledEditable;
			}
		}

		/// <summary>
		/// Handles adding pay items to the details.
		/// </summary>
		/// <param name="items">The pay items to add.</param>
		/// <param name="replace">If true, remove the existing details, rather than append new ones.</param>
		private void HandleAddNew(ArrayList items, bool replace)
		{
			try
			{
				Job job = mJob;

				using (PaymentStatusNewDialog dialog = new PaymentStatusNewDialog())
				{
					dialog.Init(job, items, replace);
					// The dialog's action interface is created before it is shown.
					dialog.ActionManager.CreateInterface();

					// Details are written only when the user confirms with OK; cancelling leaves
					// the job unchanged.
					if (dialog.ShowDialog(this) == DialogResult.OK)
					{
						PaymentStatusNewRecordInfo[] infos = dialog.GetNewRecordInfos();
						// The replace flag is passed on so that the factory replaces existing
						// details rather than appending.
						PaymentStatusFactory.GetFactory().AddOrReviseDetails(job, infos, replace);
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are logged and then reported through the shared error handler; they are
				// not rethrown.
				LogManager.Log(ex);
				ErrorHandler.Instance.HandleException(ex);
			}
		}

		/// <summary>
		/// Handles deleting pay item details.
		/// </summary>
		/// <param name="items">The pay item details to delete.</param>
		private void HandleDelete(ArrayList items)
		{
			ArrayList detailsToRemove = new ArrayList();

			// Create the message and details to remove.

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// The item list starts with two line breaks and later ends with one more, then is
			// inserted into the confirmation message.
			sb.AppendLine().AppendLine();

			foreach (PaymentStatus item in items.Cast<PaymentStatus>().OrderBy(i => i.HiddenSort))
			{
				// Only the last detail in each item's ordered list is removed; items with no
				// details are neither listed nor deleted.
				List<PaymentStatusDetail> details = item.GetOrderedDetails();
				if (details.Count > 0)
				{
					detailsToRemove.Add(details.Last());
					sb.Append(item.PayItemID).Append(" ").AppendLine(item.Description);
				}
			}

			// When no selected item has details, no prompt appears and nothing is deleted.
			if (detailsToRemove.Count > 0)
			{
				sb.AppendLine();
				string message = string.Format(UIContent.PaymentStatusConfirmDelete, sb.ToString());
				bool proceed = false;
				using (HDYesNoForm f = new HDYesNoForm(ConfirmationOptions.YesNo, ConfirmationCode.Yes, message, UIContent.Attention))
				{
					f.ShowDialog();
					// Any answer other than Yes, including closing the form, leaves proceed false.
					if (f.ConfirmationResult.mCode.Equals(ConfirmationCode.Yes))
						proceed = true;
				}

				if (proceed)
				{
					PaymentStatusFactory.GetFactory().DeleteDetails(mJob, detailsToRemove);
				}
			}
		}

		#endregion

		#region PaymentApprovalRegisterController Event Handlers

		private void mnuItemSetApprove_Click(object sender, TalvoNix.SecurityServices.ActionEventArgs e)
		{
			// Worked example: "ApprovePriorAll" gives approveClaimed false and approvePaid true,
			// "ApproveCurrentSelected" gives true and false, and "ApproveTotalAll" or
			// "ApproveThisAll" give both true.
			bool approveClaimed = e.Action.Identifier.IndexOf("Prior") < 0;
			bool approvePaid = e.Action.Identifier.IndexOf("Current") < 0;

			if (e.Action.Identifier.EndsWith("Selected"))
			{
				ArrayList bos = mPaymentApprovalRegisterController.GetSelectedBusinessObjects();
				if (bos != null && bos.Count > 0)
				{
					BusinessObjectFactory.RequestWork(mJobArray, PaymentApprovalFactory.GetFactory(),
						"SetApprove", true, false, mJob, approveClaimed, approvePaid, bos);
				}
			}
			else
			{
				// The "All" form passes no object list, so the factory works on the whole job.
				BusinessObjectFactory.RequestWork(mJobArray, PaymentApprovalFactory.GetFactory(),
					"SetApprove", true, false, mJob, approveClaimed, approvePaid);
			}
		}

		private void mnuItemUpdateApproved_Click(object sender, TalvoNix.SecurityServices.ActionEventArgs e)
		{
			// Same selected-or-all split as approval, with no flags to derive.
			if (e.Action.Identifier.EndsWith("Selected"))
			{
				ArrayList bos = mPaymentApprovalRegisterController.GetSelectedBusinessObjects();
				if (bos != null && bos.Count > 0)
				{
					BusinessObjectFactory.RequestWork(mJobArray, PaymentApprovalFactory.GetFactory(),
						"UpdateApproved", true, false, mJob, bos);
				}
			}
			else
			{
				BusinessObjectFactory.RequestWork(mJobArray, PaymentApprovalFactory.GetFactory(),
					"UpdateApproved", true, false, mJob);
			}
		}
		#endregion
	}
}
