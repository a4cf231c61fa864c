using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// The commands of one window: a menu command (and a ribbon button when the window has a ribbon)
	/// per action of the window's type, enabled as the window says and run through the action; and,
	/// for the window's registers, what the application's ActionManager does.
	/// </summary>
	public class ActionManager
	{
		private readonly Form mForm;
		private readonly Dictionary<string, ToolStripMenuItem> mMenuCommands = new Dictionary<string, ToolStripMenuItem>();

		public ActionManager(Form form)
		{
			mForm = form;
		}

		/// <summary>Asked whether an action of a register of the window is shown (UserInterface.ActionManager.IsActionVisible).</summary>
		public event IsActionVisibleEventHandler IsActionVisible
		{
			add { UserInterface.ActionManager.IsActionVisible += value; }
			remove { UserInterface.ActionManager.IsActionVisible -= value; }
		}

		public void AddActionConsumer(IActionConsumer consumer, GridViewEx view, RegisterController controller)
		{
			UserInterface.ActionManager.AddActionConsumer(consumer, view, controller);
		}

		public void DoAction(string identifier, InterfaceFlags chosenInterface)
		{
			UserInterface.ActionManager.DoAction(identifier, chosenInterface);
		}

		/// <summary>Shows and enables the commands of the registers and of this window anew.</summary>
		public void UpdateActionAvailability()
		{
			UserInterface.ActionManager.UpdateActionAvailability();
			foreach (KeyValuePair<string, ToolStripMenuItem> pair in mMenuCommands)
			{
				pair.Value.Enabled = IsEnabled(ActionRepository.Instance.GetAction(mForm.GetType(), pair.Key), pair.Value);
			}
		}

		/// <summary>Makes the window's commands: one per action of its type that has none yet.</summary>
		public void CreateInterface()
		{
			RibbonControl ribbon = mForm.Controls.OfType<RibbonControl>().FirstOrDefault();
			foreach (SecurityServices.Action action in ActionRepository.Instance.GetActions(mForm.GetType()))
			{
				if (mMenuCommands.ContainsKey(action.Identifier))
				{
					continue;
				}
				ToolStripMenuItem menuCommand = new ToolStripMenuItem(action.Identifier);
				menuCommand.Name = action.Identifier;
				menuCommand.Click += (s, e) => Run(action, menuCommand);
				mMenuCommands.Add(action.Identifier, menuCommand);
				if (ribbon != null)
				{
					BarItem item = new BarItem(action.Identifier, menuCommand.Text);
					item.ItemClick += (s, e) => Run(action, menuCommand);
					ribbon.Items.Add(item);
				}
			}
			UpdateActionAvailability();
		}

		/// <summary>The window's command of the action; null when it has none.</summary>
		public ToolStripItem GetMenuCommand(string identifier)
		{
			ToolStripMenuItem menuCommand;
			return (mMenuCommands.TryGetValue(identifier, out menuCommand) ? menuCommand : null);
		}

		/// <summary>Ticks (or clears) the window's command of the action.</summary>
		public void SetCheckStatus(string identifier, bool isChecked)
		{
			ToolStripMenuItem menuCommand;
			if (mMenuCommands.TryGetValue(identifier, out menuCommand))
			{
				menuCommand.Checked = isChecked;
			}
		}

		private bool IsEnabled(SecurityServices.Action action, ToolStripMenuItem menuCommand)
		{
			return action.GetIsEnabled(mForm, null, menuCommand, CreateActionEventArgs());
		}

		private void Run(SecurityServices.Action action, ToolStripMenuItem menuCommand)
		{
			if (IsEnabled(action, menuCommand))
			{
				action.Execute(CreateActionEventArgs());
			}
		}

		/// <summary>A window command is asked about (and run) as an action of the window's objects, with no register selection.</summary>
		private BusinessObjectActionEventArgs CreateActionEventArgs()
		{
			return new BusinessObjectActionEventArgs(mForm, null, null, new System.Collections.ArrayList()) { ChosenInterface = InterfaceFlags.MenuItem };
		}
	}
}
