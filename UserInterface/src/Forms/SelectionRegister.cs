using System.ComponentModel;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// A register the user picks objects of a factory from (DialogManager.ShowSelectionRegisterDialog):
	/// OK or a double-click on a row ends the pick; Cancel or closing the form cancels it.
	/// </summary>
	public partial class SelectionRegister : StandardRegisterDialog
	{
		private Button mOkButton;
		private Button mCancelButton;
		private bool mMultiSelect;
		private bool mCancelled = true;
		private IEditableObject[] mSelectedRows = new IEditableObject[0];

		public SelectionRegister()
		{
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 34;
			mCancelButton = new Button();
			mCancelButton.Name = "btnCancel";
			mCancelButton.Text = "Cancel";
			mCancelButton.DialogResult = DialogResult.Cancel;
			mOkButton = new Button();
			mOkButton.Name = "btnOK";
			mOkButton.Text = "OK";
			mOkButton.Click += (s, e) => FinishSelection();
			buttons.Controls.Add(mCancelButton);
			buttons.Controls.Add(mOkButton);
			Controls.Add(buttons);
			AcceptButton = mOkButton;
			CancelButton = mCancelButton;
			gridControl.DoubleClick += (s, e) => FinishSelection();
		}

		/// <summary>Shows the factory's objects of the job that the filter lets through; multiSelect allows picking several.</summary>
		public void Init(Job job, BusinessObjectFactory factory, bool multiSelect, Filter filter)
		{
			mMultiSelect = multiSelect;
			mFilter = filter;
			Init(job, factory);
			gridControl.PrimaryView.OptionsSelection.MultiSelect = multiSelect;
		}

		/// <summary>True unless the pick was ended with OK.</summary>
		public bool Cancelled
		{
			get { return mCancelled; }
		}

		/// <summary>The picked objects (empty when cancelled).</summary>
		public virtual IEditableObject[] SelectedRows
		{
			get { return mSelectedRows; }
		}

		/// <summary>The first picked object; null when none was picked.</summary>
		public IEditableObject SelectedRow
		{
			get { return (mSelectedRows.Length > 0 ? mSelectedRows[0] : null); }
		}

		private void FinishSelection()
		{
			var selected = RegisterController.GetSelectedBusinessObjects();
			if (!mMultiSelect && selected.Count > 1)
			{
				selected.RemoveRange(1, selected.Count - 1);
			}
			mSelectedRows = new IEditableObject[selected.Count];
			selected.CopyTo(mSelectedRows);
			mCancelled = false;
			DialogResult = DialogResult.OK;
		}
	}
}
