/*
 * Decides which actual-resource actions are enabled and visible for a grid selection, and carries
 * out activation, deactivation and user-account assignment. Activation and deactivation go as
 * background work to the factory's SetIsActive, and deactivation is first confirmed by the user
 * unless a stored response exists.
 */
using TalvoNix.SecurityServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices.GUI
{
	public class ActualResourceFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
		private string ConfirmDeactivateResource = "ConfirmDeactivateResource";

		public ActualResourceFactoryActionConsumer(ActualResourceFactory factory) : base(factory)
		{
		}

		public override bool IsActionEnabled(Action action, ActionEventArgs e)
		{
			bool isActionEnabled = base.IsActionEnabled(action, e);

			// Every ActionEventArgs passed in must be a BusinessObjectActionEventArgs, because
			// this cast throws InvalidCastException for any other type.
			BusinessObjectActionEventArgs boae = (BusinessObjectActionEventArgs)e;

			if (isActionEnabled)
			{
				// Activate or Deactivate is enabled only if at least one selected resource is not
				// already in the target state. For example, with two active resources selected,
				// EditActivate is disabled and EditDeactivate is enabled.
				if (action.Identifier == "EditActivate" || action.Identifier == "EditDeactivate")
				{
					bool activateResource = (action.Identifier == "EditActivate");

					isActionEnabled = false;

					if (!boae.IsEmptySelection)
					{
						foreach (ActualResource ar in boae.SelectedObjects)
						{
							if (ar.IsActive != activateResource)
							{
								isActionEnabled = true;
								break;
							}
						}
					}
				}
			}

			// Assigning a user account works on a single resource, so any other selection count
			// disables it.
			if (isActionEnabled && action.Identifier == "EditAssignUserAccount" && boae.SelectedObjectCount != 1)
			{
				isActionEnabled = false;
			}

			return isActionEnabled;
		}

		public override bool IsActionVisible(Action action, ActionEventArgs e)
		{
			BusinessObjectActionEventArgs boae = (BusinessObjectActionEventArgs)e;

			if (action.Identifier == "EditAssignUserAccount")
			{
				if (boae.Grid.Name == "gridMachines")
				{
					return false;
				}
			}

			return base.IsActionVisible(action, e);
		}

		/// <summary>
		/// ActualResourceRegisterDialog.LoadGrid registers this handler by name for both
		/// EditActivate and EditDeactivate, so that string must match this method's name.
		/// </summary>
		private void HandleActivateDeactivate(object sender, BusinessObjectActionEventArgs e)
		{
			bool activate = (e.Action.Identifier == "EditActivate");

			if (!activate)
			{
				var answers = UserPreferences.GetUserResponse(ConfirmDeactivateResource);

				// A non-empty stored response skips the prompt. Otherwise, declining the
				// confirmation returns without requesting any work.
				if (!((answers != null && answers.Length > 0) || BusinessObjectManager.Instance.GetConfirmationFromUser(ConfirmDeactivateResource, UIContent.ActualResourceFactoryActionConsumerPromptDeactivate, null, false, true)))
				{
					return;
				}
			}

			BusinessObjectRequestManager.RequestWork(e.JobArray, ActualResourceFactory.GetFactory(), "SetIsActive", null, new object[] { e.Job, e.SelectedObjects, activate });
		}

		private void HandleAssignUserAccount(object sender, BusinessObjectActionEventArgs e)
		{
			ActualResource actualResource = (ActualResource)e.SelectedObjects[0];
			ActualResourceUtil.AssignUserAccount(e.Job, actualResource, e.ParentForm);
		}
	}
}
