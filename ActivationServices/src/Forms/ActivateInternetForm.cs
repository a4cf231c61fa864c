using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.ActivationServices
{
	/// <summary>
	/// The designer base of the internet activation page: serial number in four parts, the machine's
	/// host ID and the download status.
	/// </summary>
	public class ActivateInternetForm : ActivateBaseForm
	{
		protected TextBox txtSerialNumber1;
		protected TextBox txtSerialNumber2;
		protected TextBox txtSerialNumber3;
		protected TextBox txtSerialNumber4;
		protected TextBox txtHostID;
		protected Label lblStatus;
		protected LinkLabel lnkTrial;

		public ActivateInternetForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.txtSerialNumber1 = new TextBox();
			this.txtSerialNumber2 = new TextBox();
			this.txtSerialNumber3 = new TextBox();
			this.txtSerialNumber4 = new TextBox();
			this.txtHostID = new TextBox();
			this.lblStatus = new Label();
			this.lnkTrial = new LinkLabel();
			this.SuspendLayout();

			AddLabel("Serial number:", 16, 19, 100, 20);
			TextBox[] serialNumberParts = { this.txtSerialNumber1, this.txtSerialNumber2, this.txtSerialNumber3, this.txtSerialNumber4 };
			for (int i = 0; i < serialNumberParts.Length; i++)
			{
				serialNumberParts[i].Location = new Point(120 + i * 66, 16);
				serialNumberParts[i].Size = new Size(56, 20);
				serialNumberParts[i].MaxLength = 4;
				this.Controls.Add(serialNumberParts[i]);
			}

			AddLabel("Host ID:", 16, 51, 100, 20);
			this.txtHostID.Location = new Point(120, 48);
			this.txtHostID.Size = new Size(254, 20);
			this.txtHostID.ReadOnly = true;

			this.lnkTrial.Text = "No serial number? Get a trial version.";
			this.lnkTrial.Location = new Point(120, 76);
			this.lnkTrial.Size = new Size(300, 20);

			this.lblStatus.Location = new Point(16, 104);
			this.lblStatus.Size = new Size(456, 164);
			this.lblStatus.BorderStyle = BorderStyle.Fixed3D;

			this.Controls.Add(this.txtHostID);
			this.Controls.Add(this.lnkTrial);
			this.Controls.Add(this.lblStatus);
			this.ResumeLayout(false);
		}
	}
}
