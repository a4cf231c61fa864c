using System.Drawing;
using System.Windows.Forms;

using TalvoNix.UserInterface;

namespace TalvoNix.ActivationServices
{
	/// <summary>
	/// The designer base of the proxy / network sign-in window shown when the activation server
	/// can't be reached directly.
	/// </summary>
	public class InternetLoginForm : Form
	{
		protected TextBox txtAddress;
		protected TextBox txtPort;
		protected TextBox txtDomain;
		protected TextBox txtUserName;
		protected TextBox txtPassword;
		protected Button btnOk;
		protected Button btnCancel;
		protected DecimalPrecisionController mDpController;

		public InternetLoginForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.txtAddress = new TextBox();
			this.txtPort = new TextBox();
			this.txtDomain = new TextBox();
			this.txtUserName = new TextBox();
			this.txtPassword = new TextBox();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.mDpController = new DecimalPrecisionController();
			this.SuspendLayout();

			string[] captions = { "Proxy address:", "Proxy port:", "Domain:", "User name:", "Password:" };
			TextBox[] boxes = { this.txtAddress, this.txtPort, this.txtDomain, this.txtUserName, this.txtPassword };
			for (int i = 0; i < boxes.Length; i++)
			{
				Label label = new Label();
				label.Text = captions[i];
				label.Location = new Point(16, 19 + i * 30);
				label.Size = new Size(100, 20);
				boxes[i].Location = new Point(120, 16 + i * 30);
				boxes[i].Size = new Size(220, 20);
				this.Controls.Add(label);
				this.Controls.Add(boxes[i]);
			}
			this.txtPassword.UseSystemPasswordChar = true;

			this.btnOk.Text = "OK";
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(176, 172);
			this.btnOk.Size = new Size(80, 25);

			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(260, 172);
			this.btnCancel.Size = new Size(80, 25);

			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(356, 210);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Internet Connection";
			this.ResumeLayout(false);
		}
	}
}
