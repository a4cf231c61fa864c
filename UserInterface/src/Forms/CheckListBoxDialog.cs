using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Lets the user tick items of a list (e.g. the job codes to take out of the timesheet warehouse),
	/// under an optional prompt and warning; chkListJob.CheckedItems holds the ticked ones after OK.
	/// </summary>
	public class CheckListBoxDialog : HDForm
	{
		public CheckedListBox chkListJob;
		private Panel pnlMessage;
		private Button btnOK;
		private Button btnCancel;

		/// <param name="isSorted">True lists the items in sorted order.</param>
		/// <param name="caption">The title of the dialog.</param>
		public CheckListBoxDialog(bool isSorted, string caption)
		{
			Text = caption;
			pnlMessage = new Panel();
			pnlMessage.Name = "pnlMessage";
			pnlMessage.Dock = DockStyle.Top;
			pnlMessage.Height = 0;
			chkListJob = new CheckedListBox();
			chkListJob.Name = "chkListJob";
			chkListJob.Dock = DockStyle.Fill;
			chkListJob.CheckOnClick = true;
			chkListJob.Sorted = isSorted;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 34;
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			buttons.Controls.Add(btnCancel);
			buttons.Controls.Add(btnOK);
			Controls.Add(chkListJob);
			Controls.Add(pnlMessage);
			Controls.Add(buttons);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(360, 320);
		}

		/// <summary>Shows the prompt and, below it in red, the warning above the list, in a band of that height.</summary>
		public void AddWarningMessage(string prompt, string warning, int height)
		{
			Label lblPrompt = new Label();
			lblPrompt.Name = "lblPrompt";
			lblPrompt.Text = prompt;
			lblPrompt.Dock = DockStyle.Top;
			lblPrompt.AutoSize = false;
			lblPrompt.Height = height / 2;
			Label lblWarning = new Label();
			lblWarning.Name = "lblWarning";
			lblWarning.Text = warning;
			lblWarning.ForeColor = Color.Red;
			lblWarning.Dock = DockStyle.Fill;
			pnlMessage.Controls.Add(lblWarning);
			pnlMessage.Controls.Add(lblPrompt);
			pnlMessage.Height = height;
		}

		/// <summary>Lists the items, none ticked.</summary>
		public void CreateUncheckedList(IEnumerable<string> items)
		{
			chkListJob.Items.Clear();
			foreach (string item in items)
			{
				chkListJob.Items.Add(item, false);
			}
		}
	}
}
