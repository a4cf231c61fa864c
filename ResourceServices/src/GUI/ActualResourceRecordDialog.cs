/*
 * Edits one or more actual resources in a record dialog driven by a RecordDialogController. Init
 * binds the controls to resource properties once. It then retunes the resource lookup filter, the
 * user-account lookup, the role and account fields and the icon whenever the mix of employees and
 * machines among the records changes. Whenever the controller's records are replaced, a single
 * record gets a child register of its job assignments, while several records or none disable that
 * grid. Visibility handling hides actions that have no grid, and the EditOpen action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.DataAccess;
using TalvoNix.ActiveDirectoryServices;
using System.ComponentModel;

namespace TalvoNix.ResourceServices.GUI
{
	public class ActualResourceRecordDialog : TalvoNix.UserInterface.ActualResourceRecordForm, IRecordDialog , INavigableRecord
	{
		private Job mJob;
		private RecordDialogController mRecordDialogController;
		private bool mFirstTime = true;

		private bool mIsMultiselect;

		private bool mIsEmployees;
		private bool mIsMachines;
		private RegisterController mJobAssignmentsRegisterController;

		public ActualResourceRecordDialog()
		{
			btnPrev.Text = RecordDialogController.mPrevText;
			btnNext.Text = RecordDialogController.mNextText;

			ActionManager.IsActionVisible += HandleIsActionVisible;
		}

		public void Init(RecordDialogController controller)
		{
			// Detaches from any previous controller before attaching the new one, so a repeated
			// Init does not leave the old controller driving this dialog.
			if (mRecordDialogController != null)
			{
				mRecordDialogController.BusinessObjectsSet -= new EventHandler(HandleBusinessObjectsSet);
			}

			mJob = controller.Job;
			mRecordDialogController = controller;


			// Runs the handler once for the records already set, since the subscription below only
			// sees later changes.
			HandleBusinessObjectsSet(controller, EventArgs.Empty);
			mRecordDialogController.BusinessObjectsSet += new EventHandler(HandleBusinessObjectsSet);

			ArrayList actualResources = controller.GetBusinessObjects();
			bool isEmployees = false;
			bool isMachines = false;


			// Scanning stops once both an employee and a machine have been seen. Other resource
			// types set neither flag.
			foreach (ActualResource ar in actualResources)
			{
				if (ar.ActualResourceType == (int)ActualResourceTypes.Employee)
				{
					isEmployees = true;
				}
				else if (ar.ActualResourceType == (int)ActualResourceTypes.Machine)
				{
					isMachines = true;
				}

				if (isEmployees && isMachines)
				{
					break;
				}
			}

			if (mFirstTime)
			{
				controller.BindControlToProperty(txtIDNumber, "IdentificationNumber");
				controller.BindControlToProperty(txtName, "Name");
				controller.BindControlToProperty(lkupResource, "ResourceUID");
				controller.BindControlToProperty(lblDescription, "Description");

				controller.BindControlToProperty(lkupUserTag1, "UserTag1UID", lblUserTag1);
				controller.BindControlToProperty(lkupUserTag2, "UserTag2UID", lblUserTag2);
				controller.BindControlToProperty(lkupUserTag3, "UserTag3UID", lblUserTag3);

				controller.BindControlToProperty(lkupAddOn1, "TimesheetAddOn1UID");
				controller.BindControlToProperty(lkupAddOn2, "TimesheetAddOn2UID");
				controller.BindControlToProperty(lkupAddOn3, "TimesheetAddOn3UID");

				controller.BindControlToProperty(lkupPayrollCode, "PayrollCodeUID");
				controller.BindControlToProperty(txtNotes, "Note");
				controller.BindControlToProperty(lblLastChangedBy, "LastChangedBy");
				controller.BindControlToProperty(lblLastChangedOn, "LastChanged");

				controller.BindControlToProperty(lkupRole, "EmployeeRoleUID");
				controller.BindControlToProperty(lkupADUser, "UserAccountUID");
			}

			// The lookup filters, field visibility and icon depend only on the employee/machine
			// mix. They are therefore rebuilt only on the first call, or when that mix differs
			// from the last one.
			if (mFirstTime || isEmployees != mIsEmployees || isMachines != mIsMachines)
			{
				mIsEmployees = isEmployees;
				mIsMachines = isMachines;

				BusinessObjectLookUpController boluc = controller.GetLookUpController(lkupResource);

				if (boluc != null)
				{
					ArrayList resourceTypes = new ArrayList();

					if (mIsEmployees)
					{
						resourceTypes.AddRange(ActualResourceFactory.GetFactory().GetSupportedResourceTypes(ActualResourceTypes.Employee));
					}

					if (mIsMachines)
					{
						resourceTypes.AddRange(ActualResourceFactory.GetFactory().GetSupportedResourceTypes(ActualResourceTypes.Machine));
					}

					// Builds an OR of equality conditions over the supported types. With types a
					// and b it reads ResourceType = a OR ResourceType = b, and the first condition
					// is added without a Boolean operator.
					Filter resourceTypesFilter = new Filter();

					if (resourceTypes.Count > 0)
					{
						resourceTypesFilter.AddCondition("ResourceType", Condition.OperatorType.EqualTo, resourceTypes[0]);
					}

					for (int i = 1; i < resourceTypes.Count; i++)
					{
						resourceTypesFilter.AddCondition("ResourceType", Condition.OperatorType.EqualTo, Condition.BooleanType.Or, resourceTypes[i]);
					}


					boluc.CanDisplayNewButton = false;
					boluc.RowFilter = resourceTypesFilter;
				}

				boluc = controller.GetLookUpController(lkupADUser);

				if (boluc != null)
				{
					boluc.CanDisplayNewButton = false;
					boluc.IsPickRegister = true;
					boluc.CustomPopupRequest += new BusinessObjectLookUpController.CustomPopupRequestHandler(HandleCustomPopupAssignUserAccount);
				}

				// Role and user account apply to employees, so these fields are shown whenever any
				// employee is among the records, even in a mixed selection.
				lblRole.Visible = lkupRole.Visible = isEmployees;
				lblADUser.Visible = lkupADUser.Visible = isEmployees;

				UpdateIcon();
			}

			mFirstTime = false;
		}

		private void HandleCustomPopupAssignUserAccount(BusinessObjectLookUpController sender)
		{
			// Assigns the account to the first record only.
			ActualResourceUtil.AssignUserAccount(mJob, (ActualResource)mRecordDialogController.GetBusinessObjects()[0], this);
		}

		private void HandleBusinessObjectsSet(object sender, EventArgs e)
		{
			ArrayList businessObjects;

			businessObjects = mRecordDialogController.GetBusinessObjects();

			mIsMultiselect = businessObjects != null && businessObjects.Count > 1;

			// Job assignments are shown for a single record only. With no records or several, the
			// grid is disabled and the register's default filter on ActualResourceUID is cleared.
			if (businessObjects == null || businessObjects.Count == 0 || mIsMultiselect)
			{
				gridAssignedJobs.Enabled = false;
				if (mJobAssignmentsRegisterController != null)
				{
					mJobAssignmentsRegisterController.SetDefaultFilter("ActualResourceUID", null);
				}

				return;
			}

			gridAssignedJobs.Enabled = true;

			ActualResource actualResource = businessObjects[0] as ActualResource;

			// The assignments register is created once, filtered to this resource's UID and joined
			// to the dialog's undo controller. Later record changes only retarget its filter and
			// records.
			if (mJobAssignmentsRegisterController == null)
			{
				mJobAssignmentsRegisterController = new RegisterController(
					mJob,
					this,
					PublishedJobActualResourceAssignmentFactory.GetFactory(),
					gridAssignedJobs,
					businessObjects,
					false,
					"ActualResourceUID", actualResource.UID);

				mRecordDialogController.UndoController.AddChildController(mJobAssignmentsRegisterController);

				gridAssignedJobs.ReadOnlyWhenInsertColumns = new string[] { "EmployeeRoleUID" };
			}
			else
			{
				mJobAssignmentsRegisterController.SetDefaultFilter("ActualResourceUID", actualResource);
				mJobAssignmentsRegisterController.RecordBusinessObjects = businessObjects;
			}
		}

		private void UpdateIcon()
		{
			// Mixed selections use the application icon. With neither type present, the icon is
			// left as it was.
			if (mIsEmployees && mIsMachines)
			{
				this.Icon = Utility.GetAppIcon();
			}
			else if (mIsEmployees)
			{
				this.Icon = Utility.GetIcon("Labor.svg");
			}
			else if (mIsMachines)
			{
				this.Icon = Utility.GetIcon("Equipment.svg");
			}
		}

		protected override void HandleVisualStyleChanged()
		{
			// Reapplies the type icon on a style change, before the base handler runs.
			UpdateIcon();
			base.HandleVisualStyleChanged();
		}

		private void HandleIsActionVisible(BusinessObjectActionEventArgs e, ref bool currentValue)
		{
			// Only ever narrows visibility: an action that is already hidden stays hidden, and a
			// visible one is hidden when it has no grid or is EditOpen.
			if (currentValue)
			{
				if (e.Grid == null)
				{
					currentValue = false;
				}
				else if (e.Action.Identifier == "EditOpen")
				{
					currentValue = false;
				}
			}
		}
	}
}
