using System;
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
	/// The commands of one window: a menu command per action of the window's type (a ribbon button
	/// when the window has a ribbon, else an item of the window's Actions menu), enabled as the
	/// window says and run through the action; and, for the window's registers, what the
	/// application's ActionManager does.
	/// </summary>
	public class ActionManager
	{
		/// <summary>The identifier of the Actions menu, which its actions sit under (their ParentIdentifier).</summary>
		private const string kActionsMenuIdentifier = "Actions";

		private readonly Form mForm;
		private readonly Dictionary<string, ToolStripMenuItem> mMenuCommands = new Dictionary<string, ToolStripMenuItem>();
		private ToolStripMenuItem mActionsMenu;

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

		/// <summary>Shows and enables the commands of the registers and of this window anew (a command the window hides is not shown).</summary>
		public void UpdateActionAvailability()
		{
			UserInterface.ActionManager.UpdateActionAvailability();
			foreach (KeyValuePair<string, ToolStripMenuItem> pair in mMenuCommands)
			{
				SecurityServices.Action action = ActionRepository.Instance.GetAction(mForm.GetType(), pair.Key);
				pair.Value.Available = action.GetIsVisible(mForm, CreateActionEventArgs());
				pair.Value.Enabled = IsEnabled(action, pair.Value);
			}
		}

		/// <summary>
		/// Joins the handler to the window's action of that identifier: it runs when the action is
		/// chosen in this window, until the window is disposed.
		/// </summary>
		public void AddActionHandler(string identifier, EventHandler<ActionEventArgs> handler)
		{
			SecurityServices.Action action = ActionRepository.Instance.GetAction(mForm.GetType(), identifier);
			EventHandler<ActionEventArgs> windowHandler = (sender, e) =>
			{
				if (e.ParentForm == mForm)
				{
					handler(sender, e);
				}
			};
			action.ExecuteHandler += windowHandler;
			mForm.Disposed += (sender, e) => action.ExecuteHandler -= windowHandler;
		}

		/// <summary>Makes the window's commands: one per action of its type that has none yet (here, in the window's own menus or on the bar of one of its registers, shown or not).</summary>
		public void CreateInterface()
		{
			RibbonControl ribbon = mForm.Controls.OfType<RibbonControl>().FirstOrDefault();
			foreach (SecurityServices.Action action in ActionRepository.Instance.GetActions(mForm.GetType()))
			{
				if (mMenuCommands.ContainsKey(action.Identifier) || HasCommand(mForm, action.Identifier)
					|| RegisterController.GetLiveControllers().Any(controller => controller.ParentForm == mForm && HasCommand(controller.GridControl, action.Identifier)))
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
				else
				{
					action.ParentIdentifier = kActionsMenuIdentifier;
					GetActionsMenu().DropDownItems.Add(menuCommand);
				}
			}
			UpdateActionAvailability();
		}

		/// <summary>True when a tool strip or menu of the control or of its children holds a command of that name.</summary>
		private static bool HasCommand(Control control, string name)
		{
			return control.Controls.Cast<Control>().Any(child => (child is ToolStrip && ContainsCommand(((ToolStrip)child).Items, name)) || HasCommand(child, name));
		}

		/// <summary>True when the items or their drop-downs hold a command of that name (Mono's Find does not search drop-downs).</summary>
		private static bool ContainsCommand(ToolStripItemCollection items, string name)
		{
			return items.Cast<ToolStripItem>().Any(item => item.Name == name || (item is ToolStripDropDownItem && ContainsCommand(((ToolStripDropDownItem)item).DropDownItems, name)));
		}

		/// <summary>
		/// The Actions menu of a window without a ribbon, made on first use in the window's menu bar
		/// (one is added at the top when its layout has none); its commands are enabled anew as it opens.
		/// </summary>
		private ToolStripMenuItem GetActionsMenu()
		{
			if (mActionsMenu == null)
			{
				mActionsMenu = new ToolStripMenuItem("&Actions") { Name = "mnuActions" };
				mActionsMenu.DropDownOpening += (s, e) => UpdateActionAvailability();
				MenuStrip menuStrip = mForm.Controls.OfType<MenuStrip>().FirstOrDefault();
				if (menuStrip == null)
				{
					menuStrip = new MenuStrip { Name = "mnuWindowActions", Dock = DockStyle.Top };
					mForm.Controls.Add(menuStrip);
				}
				menuStrip.Items.Add(mActionsMenu);
			}
			return mActionsMenu;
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
