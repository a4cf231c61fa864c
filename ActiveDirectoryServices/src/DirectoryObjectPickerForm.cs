using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.ActiveDirectoryServices
{
	/// <summary>
	/// Searches the directory for groups (and users or computers when allowed) whose name starts
	/// with the text entered, and returns those picked.
	/// </summary>
	internal class DirectoryObjectPickerForm : Form
	{
		private readonly DirectoryEntry mRoot;
		private readonly bool mAllowGroupSelection;
		private readonly bool mAllowUserSelection;
		private readonly bool mAllowComputerSelection;
		private TextBox txtName;
		private Button btnFind;
		private ListBox lstResults;
		private Button btnOK;
		private Button btnCancel;

		public DirectoryObjectPickerForm( DirectoryEntry root, bool allowUserSelection, bool allowComputerSelection, bool allowMultiSelect )
			: this( root, true, allowUserSelection, allowComputerSelection, allowMultiSelect )
		{
		}

		public DirectoryObjectPickerForm( DirectoryEntry root, bool allowGroupSelection, bool allowUserSelection, bool allowComputerSelection, bool allowMultiSelect )
		{
			this.mRoot = root;
			this.mAllowGroupSelection = allowGroupSelection;
			this.mAllowUserSelection = allowUserSelection;
			this.mAllowComputerSelection = allowComputerSelection;

			InitializeComponent();

			this.lstResults.SelectionMode = allowMultiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
		}

		public DirectoryEntryInfo[] SelectedEntries
		{
			get
			{
				List<DirectoryEntryInfo> entries = new List<DirectoryEntryInfo>();

				foreach ( DirectoryEntryInfo entry in this.lstResults.SelectedItems )
				{
					entries.Add( entry );
				}

				return entries.ToArray();
			}
		}

		private void HandleFindClicked( object sender, EventArgs e )
		{
			string name = ActiveDirectoryUtility.EscapeFilterValue( this.txtName.Text.Trim() );

			string classes = this.mAllowGroupSelection ? "(objectCategory=group)" : string.Empty;

			if ( this.mAllowUserSelection )
			{
				classes += "(&(objectCategory=person)(objectClass=user))";
			}

			if ( this.mAllowComputerSelection )
			{
				classes += "(objectCategory=computer)";
			}

			try
			{
				List<DirectoryEntryInfo> found = ActiveDirectoryUtility.Find( this.mRoot, "(&(|" + classes + ")(sAMAccountName=" + name + "*))" );

				this.lstResults.Items.Clear();

				foreach ( DirectoryEntryInfo entry in found )
				{
					this.lstResults.Items.Add( entry );
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		private void InitializeComponent()
		{
			Label lblName = new Label();
			this.txtName = new TextBox();
			this.btnFind = new Button();
			this.lstResults = new ListBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();

			lblName.Location = new Point( 12, 15 );
			lblName.Size = new Size( 110, 18 );
			lblName.Text = "Name starts with:";

			this.txtName.Location = new Point( 126, 12 );
			this.txtName.Size = new Size( 170, 20 );
			this.txtName.Name = "txtName";

			this.btnFind.Location = new Point( 302, 10 );
			this.btnFind.Size = new Size( 75, 23 );
			this.btnFind.Name = "btnFind";
			this.btnFind.Text = "Find";
			this.btnFind.Click += this.HandleFindClicked;

			this.lstResults.Location = new Point( 12, 42 );
			this.lstResults.Size = new Size( 365, 160 );
			this.lstResults.Name = "lstResults";
			this.lstResults.DisplayMember = "Name";

			this.btnOK.Location = new Point( 221, 212 );
			this.btnOK.Size = new Size( 75, 23 );
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;

			this.btnCancel.Location = new Point( 302, 212 );
			this.btnCancel.Size = new Size( 75, 23 );
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;

			this.AcceptButton = this.btnFind;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size( 389, 247 );
			this.Controls.AddRange( new Control[] { lblName, this.txtName, this.btnFind, this.lstResults, this.btnOK, this.btnCancel } );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Directory Objects";
		}
	}
}
