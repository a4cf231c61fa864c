using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The role-based security settings of a network installation: whether roles are used, and
	/// the directory groups of the users, the administrators and those allowed to delete jobs, each
	/// with a browse button. The owner wires the events.
	/// </summary>
	public class NetworkSettingsSecurityRolesControl : UserControl
	{
		private GroupBox grpRoles;
		private Label lblUsersGroup;
		private Label lblAdminsGroup;
		private Label lblJobDeletersGroup;
		public CheckBox chkUseRoles;
		public TextBox txtUsersGroup;
		public TextBox txtAdminsGroup;
		public TextBox txtJobDeletersGroup;
		public Button btnBrowseUsers;
		public Button btnBrowseAdministrators;
		public Button btnBrowseDeleters;

		public NetworkSettingsSecurityRolesControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Enables or disables the group boxes and their browse buttons. When they are disabled
		/// while one of them has the form's focus, the focus moves to the use-roles check box.
		/// </summary>
		public void SetRoleSelectionEnabled( Form form, bool enabled )
		{
			Control[] roleControls = new Control[] { this.txtUsersGroup, this.txtAdminsGroup, this.txtJobDeletersGroup, this.btnBrowseUsers, this.btnBrowseAdministrators, this.btnBrowseDeleters };

			bool hadFocus = false;

			foreach ( Control control in roleControls )
			{
				hadFocus |= form != null && form.ActiveControl == control;
				control.Enabled = enabled;
			}

			if ( hadFocus && !enabled )
			{
				form.ActiveControl = this.chkUseRoles;
			}
		}

		private void InitializeComponent()
		{
			this.grpRoles = new GroupBox();
			this.chkUseRoles = new CheckBox();
			this.lblUsersGroup = new Label();
			this.txtUsersGroup = new TextBox();
			this.btnBrowseUsers = new Button();
			this.lblAdminsGroup = new Label();
			this.txtAdminsGroup = new TextBox();
			this.btnBrowseAdministrators = new Button();
			this.lblJobDeletersGroup = new Label();
			this.txtJobDeletersGroup = new TextBox();
			this.btnBrowseDeleters = new Button();
			this.grpRoles.SuspendLayout();
			this.SuspendLayout();

			this.chkUseRoles.Location = new Point( 10, 18 );
			this.chkUseRoles.Size = new Size( 300, 20 );
			this.chkUseRoles.Name = "chkUseRoles";
			this.chkUseRoles.Text = "Use role-based security";

			AddRoleRow( this.lblUsersGroup, "lblUsersGroup", "Users group:", this.txtUsersGroup, "txtUsersGroup", this.btnBrowseUsers, "btnBrowseUsers", 44 );
			AddRoleRow( this.lblAdminsGroup, "lblAdminsGroup", "Administrators group:", this.txtAdminsGroup, "txtAdminsGroup", this.btnBrowseAdministrators, "btnBrowseAdministrators", 72 );
			AddRoleRow( this.lblJobDeletersGroup, "lblJobDeletersGroup", "Job deleters group:", this.txtJobDeletersGroup, "txtJobDeletersGroup", this.btnBrowseDeleters, "btnBrowseDeleters", 100 );

			this.grpRoles.Controls.Add( this.chkUseRoles );
			this.grpRoles.Dock = DockStyle.Fill;
			this.grpRoles.Name = "grpRoles";
			this.grpRoles.Text = "Security roles";

			this.Controls.Add( this.grpRoles );
			this.Name = "NetworkSettingsSecurityRolesControl";
			this.Size = new Size( 520, 132 );
			this.grpRoles.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		private void AddRoleRow( Label label, string labelName, string labelText, TextBox textBox, string textBoxName, Button button, string buttonName, int top )
		{
			label.Location = new Point( 10, top + 3 );
			label.Size = new Size( 130, 18 );
			label.Name = labelName;
			label.Text = labelText;

			textBox.Location = new Point( 144, top );
			textBox.Size = new Size( 320, 20 );
			textBox.Name = textBoxName;

			button.Location = new Point( 472, top - 1 );
			button.Size = new Size( 36, 22 );
			button.Name = buttonName;
			button.Text = "...";

			this.grpRoles.Controls.Add( label );
			this.grpRoles.Controls.Add( textBox );
			this.grpRoles.Controls.Add( button );
		}
	}
}
