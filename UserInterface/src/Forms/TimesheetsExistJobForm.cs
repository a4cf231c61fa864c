using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Tells that the timesheet warehouse already holds timesheets for a job code and asks whether
	/// they are refreshed from the job being published (offered when canRefresh).
	/// </summary>
	public class TimesheetsExistJobForm : HDForm
	{
		private Label lblMessage;
		private CheckBox chkRefresh;
		private Button btnOK;
		private Button btnCancel;

		public TimesheetsExistJobForm(string jobCode, bool canRefresh)
		{
			lblMessage = new Label();
			lblMessage.Name = "lblMessage";
			lblMessage.Text = "Timesheets already exist for the job code '" + jobCode + "'.";
			lblMessage.Location = new Point(12, 12);
			lblMessage.Size = new Size(360, 36);
			chkRefresh = new CheckBox();
			chkRefresh.Name = "chkRefresh";
			chkRefresh.Text = "Refresh the existing timesheets";
			chkRefresh.Location = new Point(12, 52);
			chkRefresh.Width = 360;
			chkRefresh.Visible = canRefresh;
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(216, 84);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(297, 84);
			Controls.AddRange(new Control[] { lblMessage, chkRefresh, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(384, 120);
		}

		public bool IsRefreshSelected
		{
			get { return chkRefresh.Visible && chkRefresh.Checked; }
		}
	}
}
