using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.SecurityServices
{
	/// <summary>
	/// A place of the program a user can be sent to (a dialog, or a part of one such as a tab page),
	/// known by name. Where roles are used (AppConfiguration.UseRoles), only members of the users'
	/// or the administrators' group may reach it.
	/// </summary>
	public class ActionDestination
	{
		internal ActionDestination(string name)
		{
			Name = name;
		}

		/// <summary>The dialog's type name (or the name it is asked for by), e.g. "ShiftRateCalculatorDialog".</summary>
		public string Name { get; private set; }

		/// <summary>True when the current user may reach the destination.</summary>
		public bool IsAuthorized
		{
			get
			{
				AppConfiguration configuration = AppConfiguration.Instance;
				if (!configuration.UseRoles)
				{
					return true;
				}
				return IsCurrentUserInGroup(configuration.UsersGroup) || IsCurrentUserInGroup(configuration.AdminsGroup);
			}
		}

		private static bool IsCurrentUserInGroup(string group)
		{
			if (String.IsNullOrEmpty(group))
			{
				return false;
			}
			try
			{
				using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
				{
					return new WindowsPrincipal(identity).IsInRole(group);
				}
			}
			catch (Exception ex)
			{
				LogManager.Log(Level.Warning, "The membership of the group {0} could not be checked: {1}", group, ex.Message);
				return false;
			}
		}
	}

	/// <summary>A part of a dialog (e.g. a tab page, by its control name) the user can be sent to.</summary>
	public class ChildActionDestination : ActionDestination
	{
		internal ChildActionDestination(string name, string childName)
			: base(name)
		{
			ChildName = childName;
		}

		/// <summary>The name of the part's control in the dialog.</summary>
		public string ChildName { get; private set; }

		/// <summary>Brings the part forward in the open dialog: its tab page (and those it sits in) becomes the selected one.</summary>
		public void Select(Form form)
		{
			Control child = form.Controls.Find(ChildName, true).FirstOrDefault();
			for (Control control = child; control != null && control != form; control = control.Parent)
			{
				TabPage tabPage = control as TabPage;
				if (tabPage != null && tabPage.Parent is TabControl)
				{
					((TabControl)tabPage.Parent).SelectedTab = tabPage;
				}
				else if (control.Parent != null && control.Parent.GetType().GetProperty("SelectedTabPage") != null)
				{
					control.Parent.GetType().GetProperty("SelectedTabPage").SetValue(control.Parent, control, null);
				}
			}
			if (child != null)
			{
				child.Focus();
			}
		}
	}

	/// <summary>The destinations of the program, one object a name.</summary>
	public class ActionDestinationRepository
	{
		private static readonly ActionDestinationRepository mInstance = new ActionDestinationRepository();
		private readonly Dictionary<string, ActionDestination> mDestinations = new Dictionary<string, ActionDestination>(StringComparer.Ordinal);

		private ActionDestinationRepository()
		{
		}

		public static ActionDestinationRepository Instance
		{
			get { return mInstance; }
		}

		/// <summary>The destination of the dialog type.</summary>
		public ActionDestination GetActionDestination(Type dialogType)
		{
			return GetActionDestination(dialogType.Name);
		}

		/// <summary>The destination of that name (a dialog's type name).</summary>
		public ActionDestination GetActionDestination(string name)
		{
			lock (mDestinations)
			{
				ActionDestination destination;
				if (!mDestinations.TryGetValue(name, out destination))
				{
					destination = new ActionDestination(name);
					mDestinations.Add(name, destination);
				}
				return destination;
			}
		}

		/// <summary>The destination of the part (control name) of the dialog type.</summary>
		public ChildActionDestination GetChildActionDestination(Type dialogType, string childName)
		{
			string key = dialogType.Name + "|" + childName;
			lock (mDestinations)
			{
				ActionDestination destination;
				if (!mDestinations.TryGetValue(key, out destination))
				{
					destination = new ChildActionDestination(dialogType.Name, childName);
					mDestinations.Add(key, destination);
				}
				return (ChildActionDestination)destination;
			}
		}
	}
}
