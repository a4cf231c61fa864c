using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the dialog choosing the range an average forecast is taken over: all entries, dates, or an interval.
	/// </summary>
	public class ForecastAverageRangeOptionForm : HDForm
	{
		protected RadioButton rbAll;
		protected RadioButton rbDates;
		protected RadioButton rbInterval;
		protected DateEditEx deRangeStart;
		protected DateEditEx deRangeEnd;
		protected NumericUpDown nudInterval;
		protected ComboBoxEdit cmbOption;
		protected Button btnOK;
		protected Button btnCancel;

		public ForecastAverageRangeOptionForm()
		{
			rbAll = new RadioButton();
			rbAll.Name = "rbAll";
			rbAll.Text = "All";
			rbAll.Location = new Point(12, 12);
			rbDates = new RadioButton();
			rbDates.Name = "rbDates";
			rbDates.Text = "Dates";
			rbDates.Location = new Point(12, 40);
			deRangeStart = new DateEditEx();
			deRangeStart.Name = "deRangeStart";
			deRangeStart.Location = new Point(120, 40);
			deRangeStart.Width = 90;
			deRangeEnd = new DateEditEx();
			deRangeEnd.Name = "deRangeEnd";
			deRangeEnd.Location = new Point(222, 40);
			deRangeEnd.Width = 90;
			rbInterval = new RadioButton();
			rbInterval.Name = "rbInterval";
			rbInterval.Text = "Interval";
			rbInterval.Location = new Point(12, 68);
			nudInterval = new NumericUpDown();
			nudInterval.Name = "nudInterval";
			nudInterval.Location = new Point(120, 68);
			nudInterval.Width = 90;
			cmbOption = new ComboBoxEdit();
			cmbOption.Name = "cmbOption";
			cmbOption.Location = new Point(222, 68);
			cmbOption.Width = 90;
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			// No DialogResult: the dialog gives OK once its checks pass (under Mono a button's DialogResult closes it before they run).
			btnOK.Location = new Point(156, 104);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(237, 104);
			Controls.AddRange(new Control[] { rbAll, rbDates, deRangeStart, deRangeEnd, rbInterval, nudInterval, cmbOption, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(324, 140);
		}
	}
}
