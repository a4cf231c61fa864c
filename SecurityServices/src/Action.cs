using System;
using System.Windows.Forms;

namespace TalvoNix.SecurityServices
{
	/// <summary>
	/// A user command (menu item, toolbar button) known by its identifier, e.g. "EditCut", and by the
	/// type of the window it belongs to.
	/// </summary>
	public partial class Action
	{
		private string mIdentifier;
		private Type mTypeOfConsumer;

		public Action(string identifier)
		{
			mIdentifier = identifier;
		}

		public Action(Type typeOfConsumer, string identifier)
			: this(identifier)
		{
			mTypeOfConsumer = typeOfConsumer;
		}

		/// <summary>
		/// Runs when the user chooses the action.
		/// </summary>
		public event EventHandler<ActionEventArgs> ExecuteHandler;

		public string Identifier
		{
			get { return mIdentifier; }
		}

		/// <summary>
		/// The type of the window the action belongs to; null for an action of no window.
		/// </summary>
		public Type TypeOfConsumer
		{
			get { return mTypeOfConsumer; }
		}

		/// <summary>
		/// The window type's full name and the identifier, joined by '|', e.g.
		/// "TalvoNix.MainInterface.frmMain|ImportJT_XML": unique among the actions of all windows.
		/// </summary>
		public string FullIdentifier
		{
			get { return mTypeOfConsumer == null ? mIdentifier : mTypeOfConsumer.FullName + "|" + mIdentifier; }
		}

		/// <summary>
		/// Runs the action's handlers with the window it was chosen in.
		/// </summary>
		public void Execute(ActionEventArgs e)
		{
			e.Action = this;
			EventHandler<ActionEventArgs> handler = ExecuteHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		public override string ToString()
		{
			return mIdentifier;
		}
	}

	/// <summary>
	/// Where an action is asked about or chosen: the window it is shown in, and the action once it
	/// runs.
	/// </summary>
	public partial class ActionEventArgs : EventArgs
	{
		public ActionEventArgs(Form parentForm)
		{
			ParentForm = parentForm;
		}

		public Action Action { get; internal set; }

		public Form ParentForm { get; private set; }

		public InterfaceFlags ChosenInterface { get; set; }
	}

	/// <summary>
	/// The interface an action is shown in.
	/// </summary>
	[Flags]
	public enum InterfaceFlags
	{
		MenuItem = 1,
		Spreadsheet = 2,
		ExplicitUserRequest = 4,
	}
}
