using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Asks whether an equipment resource's rates of three cost categories become rates per period
	/// (not per hour); the user may ask not to be asked again.
	/// </summary>
	public class EquipmentResourceNonHourlyRateForm : HDForm
	{
		private readonly CheckBox chkNeverAskAgain;

		public EquipmentResourceNonHourlyRateForm(string category1, string category2, string category3)
		{
			Text = "Non-hourly rates";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;

			TableLayoutPanel panel = new TableLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.ColumnCount = 2;
			panel.Padding = new Padding(8);

			Label lblMessage = new Label();
			lblMessage.AutoSize = true;
			lblMessage.MaximumSize = new Size(420, 0);
			lblMessage.Text = String.Format("The {0}, {1} and {2} rates of the resource will be rates per period, not per hour.", category1, category2, category3);
			panel.Controls.Add(lblMessage, 0, 0);
			panel.SetColumnSpan(lblMessage, 2);

			chkNeverAskAgain = new CheckBox();
			chkNeverAskAgain.AutoSize = true;
			chkNeverAskAgain.Text = "Do not ask again";
			panel.Controls.Add(chkNeverAskAgain, 0, 1);
			panel.SetColumnSpan(chkNeverAskAgain, 2);

			Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
			Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
			panel.Controls.Add(btnOK, 0, 2);
			panel.Controls.Add(btnCancel, 1, 2);
			AcceptButton = btnOK;
			CancelButton = btnCancel;

			Controls.Add(panel);
			ClientSize = new Size(460, 150);
		}

		/// <summary>True when the user asked not to be asked again.</summary>
		public bool NeverAskAgain
		{
			get { return chkNeverAskAgain.Checked; }
		}
	}
}
