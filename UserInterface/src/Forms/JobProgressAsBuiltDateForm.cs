using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the job-progress as-built date range dialog.
	/// </summary>
	public class JobProgressAsBuiltDateForm : HDForm
	{
		protected CheckEdit cbEnabled;
		protected DateEditEx deRangeStart;
		protected DateEditEx deRangeEnd;
		protected Button btnOK;
		protected Button btnCancel;

		public JobProgressAsBuiltDateForm()
		{
			cbEnabled = new CheckEdit();
			cbEnabled.Name = "cbEnabled";
			cbEnabled.Text = "Limit the as-built dates";
			cbEnabled.Location = new Point(12, 12);
			cbEnabled.Width = 300;
			deRangeStart = new DateEditEx();
			deRangeStart.Name = "deRangeStart";
			deRangeStart.Location = new Point(12, 44);
			deRangeStart.Width = 140;
			deRangeEnd = new DateEditEx();
			deRangeEnd.Name = "deRangeEnd";
			deRangeEnd.Location = new Point(172, 44);
			deRangeEnd.Width = 140;
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			// No DialogResult: the dialog gives OK once its checks pass (under Mono a button's DialogResult closes it before they run).
			btnOK.Location = new Point(156, 84);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(237, 84);
			Controls.AddRange(new Control[] { cbEnabled, deRangeStart, deRangeEnd, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(324, 120);
		}
	}
}
