using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.ActiveDirectoryServices
{
	/// <summary>
	/// Asks for the domain, user name and password of a directory account.
	/// </summary>
	public class ActiveDirectoryLoginForm : Form
	{
		private TextBox txtDomain;
		private TextBox txtUserName;
		private TextBox txtPassword;
		private Button btnOK;
		private Button btnCancel;

		public ActiveDirectoryLoginForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// False when the user cancels.
		/// </summary>
		public static bool ShowLoginPrompt( IWin32Window owner, out string domain, out string userName, out string password )
		{
			using ( ActiveDirectoryLoginForm form = new ActiveDirectoryLoginForm() )
			{
				bool ok = form.ShowDialog( owner ) == DialogResult.OK;

				domain = form.txtDomain.Text.Trim();
				userName = form.txtUserName.Text.Trim();
				password = form.txtPassword.Text;

				return ok;
			}
		}

		private void InitializeComponent()
		{
			this.txtDomain = new TextBox();
			this.txtUserName = new TextBox();
			this.txtPassword = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();

			AddRow( "Domain:", this.txtDomain, "txtDomain", 12 );
			AddRow( "User name:", this.txtUserName, "txtUserName", 40 );
			AddRow( "Password:", this.txtPassword, "txtPassword", 68 );
			this.txtPassword.UseSystemPasswordChar = true;

			this.btnOK.Location = new Point( 136, 102 );
			this.btnOK.Size = new Size( 75, 23 );
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;

			this.btnCancel.Location = new Point( 217, 102 );
			this.btnCancel.Size = new Size( 75, 23 );
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;

			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size( 304, 137 );
			this.Controls.Add( this.btnOK );
			this.Controls.Add( this.btnCancel );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Directory Sign-In";
		}

		private void AddRow( string labelText, TextBox textBox, string name, int top )
		{
			Label label = new Label();
			label.Location = new Point( 12, top + 3 );
			label.Size = new Size( 80, 18 );
			label.Text = labelText;

			textBox.Location = new Point( 96, top );
			textBox.Size = new Size( 196, 20 );
			textBox.Name = name;

			this.Controls.Add( label );
			this.Controls.Add( textBox );
		}
	}
}
