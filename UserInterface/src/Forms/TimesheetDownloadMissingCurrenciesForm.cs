using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Lists the currencies that downloaded timesheets use and the job lacks, and asks whether to
	/// download anyway (and not to ask again).
	/// </summary>
	public class TimesheetDownloadMissingCurrenciesForm : HDForm
	{
		private ListBox lstCurrencies;
		private CheckBox chkNeverAskMeAgain;
		private Button btnOK;
		private Button btnCancel;

		public TimesheetDownloadMissingCurrenciesForm()
		{
			lstCurrencies = new ListBox();
			lstCurrencies.Name = "lstCurrencies";
			lstCurrencies.Location = new Point(12, 12);
			lstCurrencies.Size = new Size(360, 120);
			chkNeverAskMeAgain = new CheckBox();
			chkNeverAskMeAgain.Name = "chkNeverAskMeAgain";
			chkNeverAskMeAgain.Text = "Do not ask again";
			chkNeverAskMeAgain.Location = new Point(12, 140);
			chkNeverAskMeAgain.Width = 360;
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(216, 172);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(297, 172);
			Controls.AddRange(new Control[] { lstCurrencies, chkNeverAskMeAgain, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(384, 208);
		}

		public bool IsNeverAskMeAgain
		{
			get { return chkNeverAskMeAgain.Checked; }
		}

		public void PopulateCurrencyList(List<ICurrency> currencies)
		{
			lstCurrencies.Items.Clear();
			foreach (ICurrency currency in currencies)
			{
				lstCurrencies.Items.Add(currency.Name);
			}
		}
	}
}
