using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The base of the record dialogs: the fields in rows of caption and control, and the buttons
	/// OK (keep the edits), Cancel (take them back), and for navigable records New, Previous and Next.
	/// </summary>
	public partial class RecordForm : HDForm
	{
		protected DecimalPrecisionController mDpController = new DecimalPrecisionController();
		protected TableLayoutPanel pnlFields;
		public Button btnOK;
		public Button btnCancel;
		public Button btnNew;
		public Button btnPrevious;
		public Button btnNext;
		private FlowLayoutPanel pnlButtons;
		private RecordDialogController mController;
		private bool mIsCommitted;

		public RecordForm()
		{
			pnlFields = new TableLayoutPanel();
			pnlButtons = new FlowLayoutPanel();
			btnOK = new Button();
			btnCancel = new Button();
			btnNew = new Button();
			btnPrevious = new Button();
			btnNext = new Button();

			pnlFields.Dock = DockStyle.Fill;
			pnlFields.AutoScroll = true;
			pnlFields.ColumnCount = 2;
			pnlFields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			pnlFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			pnlFields.Padding = new Padding(6);

			pnlButtons.Dock = DockStyle.Bottom;
			pnlButtons.FlowDirection = FlowDirection.RightToLeft;
			pnlButtons.Height = 34;
			btnCancel.Text = "Cancel";
			btnOK.Text = "OK";
			btnNext.Text = "Next >";
			btnPrevious.Text = "< Previous";
			btnNew.Text = "New";
			pnlButtons.Controls.AddRange(new Control[] { btnCancel, btnOK, btnNext, btnPrevious, btnNew });
			btnOK.Click += HandleOKClick;
			btnCancel.Click += HandleCancelClick;
			btnNew.Click += (s, e) => mController?.CreateNewBusinessObject();
			btnPrevious.Click += (s, e) => mController?.Navigate(-1);
			btnNext.Click += (s, e) => mController?.Navigate(1);

			Controls.Add(pnlFields);
			Controls.Add(pnlButtons);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(460, 420);
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
		}

		public DecimalPrecisionController DecimalPrecisionController
		{
			get { return mDpController; }
		}

		/// <summary>Adds a row: the caption (a label) and the control beside it.</summary>
		protected void AddField(Control caption, Control control)
		{
			int row = pnlFields.RowCount++;
			pnlFields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			if (caption != null)
			{
				caption.Anchor = AnchorStyles.Left;
				if (caption is Label)
				{
					((Label)caption).AutoSize = true;
				}
				pnlFields.Controls.Add(caption, 0, row);
			}
			control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			pnlFields.Controls.Add(control, 1, row);
		}

		protected Label NewLabel(string text)
		{
			return new Label { Text = text, AutoSize = true };
		}

		internal void Attach(RecordDialogController controller)
		{
			mController = controller;
			bool isNavigable = this is INavigableRecord;
			btnNew.Visible = isNavigable;
			btnPrevious.Visible = isNavigable;
			btnNext.Visible = isNavigable;
		}

		private void HandleOKClick(object sender, EventArgs e)
		{
			if (mController != null)
			{
				if (!mController.ValidateControls() || !mController.RaisePostValidate())
				{
					return;
				}
				mController.Commit();
			}
			mIsCommitted = true;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void HandleCancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>Closing without OK takes the edits back.</summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (!mIsCommitted && mController != null)
			{
				mController.Cancel();
			}
			base.OnFormClosed(e);
		}
	}
}
