using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TalvoNix.SecurityServices
{
	/// <summary>
	/// The actions of the windows, one per window type and identifier: whoever asks for the same
	/// action gets the same instance (and so its handlers).
	/// </summary>
	public partial class ActionRepository
	{
		private static readonly ActionRepository mInstance = new ActionRepository();
		private readonly Dictionary<string, Action> mActions = new Dictionary<string, Action>();

		public static ActionRepository Instance
		{
			get { return mInstance; }
		}

		/// <summary>The action of the window type with the identifier (made when first asked for).</summary>
		public Action GetAction(Type typeOfConsumer, string identifier)
		{
			Action action = new Action(typeOfConsumer, identifier);
			lock (mActions)
			{
				Action known;
				if (mActions.TryGetValue(action.FullIdentifier, out known))
				{
					return known;
				}
				mActions.Add(action.FullIdentifier, action);
			}
			return action;
		}
	}

	/// <summary>A window that says whether an action of it may be used (the product's windows).</summary>
	public interface IActionHost
	{
		bool IsActionVisible(Action action, ActionEventArgs e);
		bool IsActionEnabled(Action action, ActionEventArgs e);
	}

	public partial class Action
	{
		/// <summary>
		/// True when the window (an IActionHost) shows the action and lets it be used; a window
		/// that does not say is taken to allow it. The control and source the action is asked
		/// about from are passed on in e.
		/// </summary>
		public bool GetIsEnabled(object consumer, Control control, object source, ActionEventArgs e)
		{
			if (e == null)
			{
				e = new ActionEventArgs(this, consumer as Form, source, InterfaceFlags.MenuItem);
			}
			e.Action = this;
			IActionHost host = consumer as IActionHost;
			return (host == null || (host.IsActionVisible(this, e) && host.IsActionEnabled(this, e)));
		}

		/// <summary>True when the window (an IActionHost) shows the action; a window that does not say shows it.</summary>
		public bool GetIsVisible(object consumer, ActionEventArgs e)
		{
			e.Action = this;
			IActionHost host = consumer as IActionHost;
			return (host == null || host.IsActionVisible(this, e));
		}
	}

	public partial class ActionEventArgs
	{
		/// <summary>The action asked about in the window, from the source (a control or null), through the interface.</summary>
		public ActionEventArgs(Action action, Form parentForm, object source, InterfaceFlags chosenInterface)
			: this(parentForm)
		{
			Action = action;
			Source = source;
			ChosenInterface = chosenInterface;
		}

		/// <summary>What the action was asked about from (a control); null when from the window itself.</summary>
		public object Source { get; private set; }

		/// <summary>The main window of the one the action is shown in (the window itself when it stands alone).</summary>
		public Form GetMainDialog()
		{
			Form form = ParentForm;
			while (form != null && !form.TopLevel && form.Parent != null && form.Parent.FindForm() != null)
			{
				form = form.Parent.FindForm();
			}
			return form;
		}
	}
}
