using System;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>Lets a window change the caption the product proposes for it or for one of its tabs.</summary>
	public delegate string CustomizeCaptionEventHandler(CaptionController sender, Form form, string proposedCaption);

	/// <summary>
	/// The captions of a window and its tabs; a window's handlers may change the proposed text.
	/// </summary>
	public partial class CaptionController
	{
		public event CustomizeCaptionEventHandler CustomizeFormCaption;
		public event CustomizeCaptionEventHandler CustomizeTabCaption;

		/// <summary>The caption followed by the job's code and description.</summary>
		public static string AddJobInfoToCaption(string caption, string jobCode, string jobDescription)
		{
			return (String.IsNullOrEmpty(jobDescription) ? String.Format("{0} - {1}", caption, jobCode) : String.Format("{0} - {1} {2}", caption, jobCode, jobDescription));
		}

		/// <summary>The window's caption after its handlers have seen it.</summary>
		public string GetFormCaption(Form form, string proposedCaption)
		{
			return (CustomizeFormCaption == null ? proposedCaption : CustomizeFormCaption(this, form, proposedCaption));
		}
	}

	/// <summary>A record dialog asks which of its controls gets the focus.</summary>
	public class ControlToFocusRequestedEventArgs : EventArgs
	{
		public Control ControlToFocus { get; set; }
	}

	/// <summary>A control asks which column (and object) its input goes to.</summary>
	public partial class InputControlEventArgs : EventArgs
	{
		public InputControlEventArgs(Control control)
		{
			Control = control;
		}

		public Control Control { get; private set; }
		public string ColumnName { get; set; }
	}

	/// <summary>The input state of a control changed (it may be edited or not).</summary>
	public partial class InputStatusEventArgs : EventArgs
	{
		public InputStatusEventArgs(Control control, bool enabled)
		{
			Control = control;
			Enabled = enabled;
		}

		public Control Control { get; private set; }
		public bool Enabled { get; set; }
	}

	/// <summary>A controller that lets go of its handlers when its window closes.</summary>
	public abstract class DisposableBaseController
	{
		private bool mIsHDDisposed;

		public bool IsHDDisposed
		{
			get { return mIsHDDisposed; }
		}

		public virtual void HDDispose()
		{
			mIsHDDisposed = true;
		}
	}

	/// <summary>The base of the product's windows.</summary>
	public partial class HDBaseForm : Form, SecurityServices.IActionHost, SecurityServices.IActionConsumer
	{
		/// <summary>The filter the window's register selects from (selection mode).</summary>
		protected Filter mFilter;

		/// <summary>Whether the window shows its menu.</summary>
		public virtual bool CanShowMenu
		{
			get { return true; }
		}

		/// <summary>The rows chosen in selection mode: those picked with OK, until then the shown grid's selected rows.</summary>
		public virtual System.ComponentModel.IEditableObject[] SelectedRows
		{
			get { return mPickedRows ?? GetSelectedViewRows(); }
		}

		/// <summary>The window becomes a register to pick objects from (with OK and Cancel), limited by the filter.</summary>
		public virtual void ActivateSelectionMode(bool allowMultiSelect, Filter filter)
		{
			mFilter = filter;
			mAllowMultiSelect = allowMultiSelect;
			if (!IsSelectionModeActive)
			{
				AddSelectionButtons();
			}
			IsSelectionModeActive = true;
			SetSelectionHiddenFilter();
		}

		/// <summary>Applies the filter of selection mode that the user does not see (to the shown grid).</summary>
		protected virtual void SetSelectionHiddenFilter()
		{
			if (GridView != null)
			{
				GridView.HiddenFilter = mFilter;
			}
		}

		public virtual bool IsActionEnabled(SecurityServices.Action action, SecurityServices.ActionEventArgs e)
		{
			return true;
		}

		public virtual bool IsActionVisible(SecurityServices.Action action, SecurityServices.ActionEventArgs e)
		{
			return true;
		}

		/// <summary>Tells the user how the register's filter row works.</summary>
		public static void ShowFilterHelp(Control owner)
		{
			MessageBox.Show(owner, UIContent.FilterHelpText, UIContent.FilterHelpCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
