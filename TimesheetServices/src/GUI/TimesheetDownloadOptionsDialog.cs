using System;
using System.Drawing;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.TimesheetServices.GUI
{
	/// <summary>
	/// Asks up to which date the library's timesheets are downloaded into a job's tracking.
	/// </summary>
	public class TimesheetDownloadOptionsDialog : HDForm
	{
		private Label lblDate;
		private DateEditEx deDate;
		private Button btnOK;
		private Button btnCancel;

		public TimesheetDownloadOptionsDialog(Job job, DateTime now)
		{
			Text = job.ReadableName;
			lblDate = new Label();
			lblDate.Name = "lblDate";
			lblDate.Text = "Download timesheets up to";
			lblDate.Location = new Point(12, 12);
			lblDate.Width = 300;
			deDate = new DateEditEx();
			deDate.Name = "deDate";
			deDate.Location = new Point(12, 36);
			deDate.Width = 140;
			deDate.DateTime = now.ToLocalTime().Date;
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(156, 72);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(237, 72);
			Controls.AddRange(new Control[] { lblDate, deDate, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(324, 108);
		}

		/// <summary>The last day whose timesheets are downloaded.</summary>
		public DateTime SelectedDate
		{
			get { return deDate.DateTime; }
		}
	}
}
