/*
 * Details form for a WBS record with an embedded grid of its detail records. Init binds the header
 * fields once, then on every call points the detail grid at the current selection. With exactly
 * one WBS the grid is enabled and filtered to that WBS's details; otherwise it is disabled. The
 * grid's register controller and collapsible-grid controller are created the first time a single
 * WBS is shown and reused after that.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class WbsRecordDialog : WbsRecordForm, IRecordDialog, INavigableRecord
	{
		private RecordDialogController mDialogController;
		/// <summary>
		/// Null until Init first sees exactly one WBS; from then on it is kept and re-filtered
		/// rather than rebuilt.
		/// </summary>
		private RegisterController mDetailsRegisterController;
        private CollapsibleGridController mDetailsCollapsibleGridController;
        private Job mJob;

		public WbsRecordDialog()
		{
			// The menu item restores the form's default layout.
			menuItemViewDefaultDataBlocks.Click += new EventHandler(HandleViewDefaultDataBlocks);
		}

		public void Init(RecordDialogController controller)
		{
			if (mDialogController == null)
			{
				controller.BindControlToProperty(txtCode, "Code", lblCode);
				controller.BindControlToProperty(txtDescription, "Description", lblDescription);
				controller.BindControlToProperty(txtHierarchySeparator, "HierarchySeparator", lblHierarchySeparator);
				controller.BindControlToProperty(lkupTag1, "UserTag1UID", lblTag1);
				controller.BindControlToProperty(lkupTag2, "UserTag2UID", lblTag2);
				controller.BindControlToProperty(lkupTag3, "UserTag3UID", lblTag3);
				controller.BindControlToProperty(txtUdf1, "UserDefined1", lblUdf1);
				controller.BindControlToProperty(txtUdf2, "UserDefined2", lblUdf2);
				controller.BindControlToProperty(txtUdf3, "UserDefined3", lblUdf3);
				controller.BindControlToProperty(txtNotes, "Notes");
				controller.BindControlToProperty(txtLastChangedBy, "LastChangedBy", lblLastChangedByTitle);
				controller.BindControlToProperty(txtLastChangedOn, "LastChanged", lblLastChangedOnTitle);
			}
			mDialogController = controller;
            // Refreshed on every call, since the register controller built below takes it.
            mJob = controller.Job;

			var wbses = controller.GetBusinessObjects();
			// Covers an empty selection and a multi-selection alike, e.g. two WBS records open
			// together leave the grid disabled with its WbsUID filter cleared.
			if (wbses == null || wbses.Count != 1)
			{
				gridDetails.Enabled = false;
				if (mDetailsRegisterController != null)
				{
					mDetailsRegisterController.SetDefaultFilter("WbsUID", null);
				}
			}
			else
			{
				gridDetails.Enabled = true;
				BusinessObject obj = (BusinessObject)wbses[0];
				if (mDetailsRegisterController == null)
				{
				    mDetailsRegisterController = new RegisterController(mJob, gridDetails.Parent, WbsDetailFactory.GetFactory(), gridDetails, wbses, false, "WbsUID", obj.UID);
				    mDialogController.UndoController.AddChildController(mDetailsRegisterController);
				    gridDetails.PrimaryView.EnableHiddenSortColumn("HiddenSort", "Code");

				    mDetailsCollapsibleGridController = new CollapsibleGridController(mJob, mDetailsRegisterController, WbsDetailFactory.GetFactory(), true, true);
                    mDetailsCollapsibleGridController.FilterColumnName = "WbsUID";
                    mDetailsCollapsibleGridController.FilterValue = obj.UID;
                    ActionManager.AddActionConsumer(mDetailsCollapsibleGridController, gridDetails.PrimaryView, mDetailsRegisterController);
                }
				else
				{
					// Reuse path: both the filter and the record list move to the newly shown WBS.
					mDetailsRegisterController.SetDefaultFilter("WbsUID", obj.UID);
					mDetailsRegisterController.RecordBusinessObjects = wbses;
				}
			}
		}

		private void HandleViewDefaultDataBlocks(object sender, EventArgs e)
		{
			RestoreDefaultLayout();
		}
	}
}
