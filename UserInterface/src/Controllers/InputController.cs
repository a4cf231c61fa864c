using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public delegate void InputControlInfoRequestedEventHandler(InputControlEventArgs e);
	public delegate void InputStatusChangedEventHandler(InputStatusEventArgs e);

	/// <summary>
	/// Who is entering what: while a control of a record dialog has the focus it holds the input
	/// of a column of its objects (as its window says through InputControlInfoRequested), and the
	/// same column of those objects is locked for input in every other window.
	/// </summary>
	public class InputController
	{
		private static readonly InputController mInstance = new InputController();
		private readonly List<InputLock> mLocks = new List<InputLock>();

		private InputController()
		{
		}

		public static InputController Instance
		{
			get { return mInstance; }
		}

		/// <summary>Asked which column (and objects) a control's input goes to.</summary>
		public event InputControlInfoRequestedEventHandler InputControlInfoRequested;

		/// <summary>Raised when a control took or gave up the input of its column.</summary>
		public event InputStatusChangedEventHandler InputStatusChanged;

		/// <summary>True when a control other than the focused one holds the input of the column of one of the objects.</summary>
		public bool IsInputLocked(ArrayList businessObjects, string columnName)
		{
			if (businessObjects == null || columnName == null)
			{
				return false;
			}
			HashSet<Guid> uids = new HashSet<Guid>(businessObjects.OfType<BusinessObject>().Select(bo => bo.UID));
			lock (mLocks)
			{
				return mLocks.Any(l => l.ColumnName == columnName && !l.Control.ContainsFocus && l.UIDs.Overlaps(uids));
			}
		}

		/// <summary>The controls of the window take the input of their columns while they have the focus.</summary>
		internal void Watch(Control parent)
		{
			parent.Enter += HandleEnter;
			parent.Leave += HandleLeave;
			parent.ControlAdded += (s, e) => Watch(e.Control);
			foreach (Control child in parent.Controls)
			{
				Watch(child);
			}
		}

		private void HandleEnter(object sender, EventArgs e)
		{
			Control control = (Control)sender;
			InputControlEventArgs args = new InputControlEventArgs(control);
			InputControlInfoRequested?.Invoke(args);
			if (!args.Enabled || args.ColumnName == null || args.BusinessObjects == null || args.BusinessObjects.Count == 0)
			{
				return;
			}
			lock (mLocks)
			{
				mLocks.RemoveAll(l => l.Control == control);
				mLocks.Add(new InputLock(control, args.ColumnName, args.BusinessObjects));
			}
			InputStatusChanged?.Invoke(new InputStatusEventArgs(control, false, GetUIDsWithParents(args.BusinessObjects)));
		}

		private void HandleLeave(object sender, EventArgs e)
		{
			Control control = (Control)sender;
			List<InputLock> removed;
			lock (mLocks)
			{
				removed = mLocks.Where(l => l.Control == control).ToList();
				mLocks.RemoveAll(l => l.Control == control);
			}
			if (removed.Count > 0)
			{
				InputStatusChanged?.Invoke(new InputStatusEventArgs(control, true, removed.SelectMany(l => GetUIDsWithParents(l.BusinessObjects))));
			}
		}

		/// <summary>The objects' UIDs and those of the objects they belong to (a resource's costs: the resource), so a window showing either hears of the change.</summary>
		private static IEnumerable<Guid> GetUIDsWithParents(ArrayList businessObjects)
		{
			foreach (BusinessObject bo in businessObjects.OfType<BusinessObject>())
			{
				yield return bo.UID;
				if (bo.Parent != null)
				{
					yield return bo.Parent.UID;
				}
			}
		}

		private class InputLock
		{
			public InputLock(Control control, string columnName, ArrayList businessObjects)
			{
				Control = control;
				ColumnName = columnName;
				BusinessObjects = businessObjects;
				UIDs = new HashSet<Guid>(businessObjects.OfType<BusinessObject>().Select(bo => bo.UID));
			}

			public Control Control { get; private set; }
			public string ColumnName { get; private set; }
			public HashSet<Guid> UIDs { get; private set; }
			public ArrayList BusinessObjects { get; private set; }
		}
	}

	public partial class InputControlEventArgs
	{
		private bool mEnabled = true;

		/// <summary>The objects whose column the control's input goes to.</summary>
		public ArrayList BusinessObjects { get; set; }

		/// <summary>False: the control takes no input now (e.g. no cell focused).</summary>
		public bool Enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}
	}
}
