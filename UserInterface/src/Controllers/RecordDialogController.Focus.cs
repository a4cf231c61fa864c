using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>A record dialog names the control that gets the focus (e.g. when a record is shown).</summary>
	public delegate void ControlToFocusRequestedEventHandler(RecordDialogController controller, ControlToFocusRequestedEventArgs e);

	/// <summary>Checks the dialog's objects as a whole when OK is pressed; false keeps the dialog open.</summary>
	public delegate bool PostValidateEventHandler(Job job, ArrayList businessObjects);

	public partial class RecordDialogController
	{
		/// <summary>The texts of the Previous and Next buttons of navigable record dialogs.</summary>
		public static readonly string mPrevText = UIContent.ButtonPrev;
		public static readonly string mNextText = UIContent.ButtonNext;

		private ControlToFocusRequestedEventHandler mControlToFocusRequested;
		private bool mIsFocusHooked;

		/// <summary>
		/// Asked which control gets the focus each time the dialog shows a record (and when it
		/// opens); the control named gets it.
		/// </summary>
		public event ControlToFocusRequestedEventHandler ControlToFocusRequested
		{
			add
			{
				mControlToFocusRequested += value;
				if (!mIsFocusHooked)
				{
					mIsFocusHooked = true;
					BusinessObjectsSet += (s, e) => FocusRequestedControl();
					Form form = (mParent == null ? null : mParent.FindForm());
					if (form != null)
					{
						form.Shown += (s, e) => FocusRequestedControl();
					}
				}
			}
			remove
			{
				mControlToFocusRequested -= value;
			}
		}

		/// <summary>Raised when OK is pressed, after the controls' values were accepted; a handler returning false keeps the dialog open.</summary>
		public event PostValidateEventHandler PostValidate;

		private void FocusRequestedControl()
		{
			ControlToFocusRequestedEventHandler handler = mControlToFocusRequested;
			if (handler == null)
			{
				return;
			}
			ControlToFocusRequestedEventArgs e = new ControlToFocusRequestedEventArgs();
			handler(this, e);
			if (e.ControlToFocus != null && e.ControlToFocus.CanFocus)
			{
				e.ControlToFocus.Focus();
			}
		}

		/// <summary>True unless a PostValidate handler refuses the dialog's objects.</summary>
		internal bool RaisePostValidate()
		{
			if (PostValidate == null)
			{
				return true;
			}
			foreach (PostValidateEventHandler handler in PostValidate.GetInvocationList())
			{
				if (!handler(mJob, GetBusinessObjects()))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>The object was changed outside the bound controls (e.g. in a grid of the dialog): the record counts as edited.</summary>
		public void SetRecordDirty(BusinessObject businessObject)
		{
			SetRecordDirty();
		}

		/// <summary>
		/// Binds the control; with isNullAllowed a look-up offers a blank entry that clears the
		/// reference.
		/// </summary>
		public ControlPropertyBinding BindControlToProperty(Control control, string columnName, bool isNullAllowed)
		{
			return BindControlToProperty(control, columnName, isNullAllowed, null);
		}

		public ControlPropertyBinding BindControlToProperty(Control control, string columnName, bool isNullAllowed, Label label)
		{
			ControlPropertyBinding binding = BindControlToProperty(control, columnName, label);
			binding.IsNullAllowed = isNullAllowed;
			binding.UpdateControl(true);
			return binding;
		}

		/// <summary>
		/// Binds the control; the other control (a label or check box that goes with it) is enabled
		/// whenever the bound control is.
		/// </summary>
		public ControlPropertyBinding BindControlToProperty(Control control, string columnName, Control enabledWithControl)
		{
			Label label = enabledWithControl as Label;
			ControlPropertyBinding binding = BindControlToProperty(control, columnName, label);
			if (label == null && enabledWithControl != null && enabledWithControl != control)
			{
				enabledWithControl.Enabled = control.Enabled;
				control.EnabledChanged += (s, e) => enabledWithControl.Enabled = control.Enabled;
			}
			return binding;
		}
	}

	public partial class ControlPropertyBinding
	{
		/// <summary>A look-up offers a blank entry that clears the reference.</summary>
		public bool IsNullAllowed { get; set; }
	}
}

namespace TalvoNix.UserInterface
{
	public partial class RecordDialogController
	{
		/// <summary>
		/// The dialog's controls take the input of their columns while focused; the controller is
		/// asked which column a control's input goes to and told when the input of a column
		/// changes hands, until its window closes.
		/// </summary>
		private void HookInput(Control parent)
		{
			InputController.Instance.Watch(parent);
			InputControlInfoRequestedEventHandler infoHandler = HandleInputControlInfoRequested;
			InputStatusChangedEventHandler statusHandler = HandleInputStatusChanged;
			InputController.Instance.InputControlInfoRequested += infoHandler;
			InputController.Instance.InputStatusChanged += statusHandler;
			parent.Disposed += (s, e) =>
			{
				InputController.Instance.InputControlInfoRequested -= infoHandler;
				InputController.Instance.InputStatusChanged -= statusHandler;
			};
		}
	}
}
