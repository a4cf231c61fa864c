using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.ActivationServices
{
	/// <summary>
	/// The designer base of the network licence page: the licence server's host and port.
	/// </summary>
	public class ActivateNetworkForm : ActivateBaseForm
	{
		protected TextBox txtHostName;
		protected TextBox txtPortNumber;
		protected Label lblStatus;

		public ActivateNetworkForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.txtHostName = new TextBox();
			this.txtPortNumber = new TextBox();
			this.lblStatus = new Label();
			this.SuspendLayout();

			AddLabel("Licence server:", 16, 19, 100, 20);
			this.txtHostName.Location = new Point(120, 16);
			this.txtHostName.Size = new Size(270, 20);

			AddLabel("Port:", 16, 51, 100, 20);
			this.txtPortNumber.Location = new Point(120, 48);
			this.txtPortNumber.Size = new Size(80, 20);

			this.lblStatus.Location = new Point(16, 84);
			this.lblStatus.Size = new Size(456, 80);

			this.Controls.Add(this.txtHostName);
			this.Controls.Add(this.txtPortNumber);
			this.Controls.Add(this.lblStatus);
			this.ResumeLayout(false);
		}
	}
}
