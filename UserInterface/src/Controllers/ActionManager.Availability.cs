using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;

namespace TalvoNix.UserInterface
{
	/// <summary>A window may hide an action of its registers; it may only turn currentValue off.</summary>
	public delegate void IsActionVisibleEventHandler(BusinessObjectActionEventArgs e, ref bool currentValue);

	public static partial class ActionManager
	{
		/// <summary>
		/// Asked whether an action of a register is shown; only the handlers of the window the
		/// register is in are asked.
		/// </summary>
		public static event IsActionVisibleEventHandler IsActionVisible;

		internal static bool RaiseIsActionVisible(SecurityServices.Action action, BusinessObjectActionEventArgs e)
		{
			IsActionVisibleEventHandler handlers = IsActionVisible;
			bool isVisible = true;
			if (handlers == null || e.ParentForm == null)
			{
				return isVisible;
			}
			e.Action = action;
			foreach (IsActionVisibleEventHandler handler in handlers.GetInvocationList())
			{
				Control target = handler.Target as Control;
				if (target != null && (target == e.ParentForm || target.Contains(e.ParentForm)) && !target.IsDisposed)
				{
					handler(e, ref isVisible);
				}
			}
			return isVisible;
		}

		/// <summary>Shows and enables the commands of every open register anew (e.g. after the selection mode or tab changed).</summary>
		public static void UpdateActionAvailability()
		{
			foreach (RegisterController controller in RegisterController.GetLiveControllers())
			{
				controller.UpdateActions();
			}
		}

		/// <summary>
		/// Runs the action of the active window (when the window allows it), as if the user chose
		/// it through the interface.
		/// </summary>
		public static void DoAction(string identifier, InterfaceFlags chosenInterface)
		{
			Form form = Form.ActiveForm;
			if (form == null)
			{
				return;
			}
			SecurityServices.Action action = ActionRepository.Instance.GetAction(form.GetType(), identifier);
			ActionEventArgs e = new ActionEventArgs(action, form, null, chosenInterface);
			if (action.GetIsEnabled(form, null, null, e))
			{
				action.Execute(e);
			}
		}
	}
}

namespace TalvoNix.JobServices.GUI
{
	public partial class BusinessObjectActionEventArgs
	{
		/// <summary>The register controller the action was asked about in.</summary>
		public TalvoNix.UserInterface.RegisterController Controller { get; internal set; }
	}
}
