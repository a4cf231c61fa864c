using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the actual resource (employee, machine, group) record dialog.
	/// </summary>
	public class ActualResourceRecordForm : RecordForm
	{
		public Button btnPrev;
		public TextBox txtIDNumber;
		public TextBox txtName;
		public LookUpEditEx lkupResource;
		public Label lblDescription;
		public LookUpEditEx lkupUserTag1;
		public Label lblUserTag1;
		public LookUpEditEx lkupUserTag2;
		public Label lblUserTag2;
		public LookUpEditEx lkupUserTag3;
		public Label lblUserTag3;
		public LookUpEditEx lkupAddOn1;
		public LookUpEditEx lkupAddOn2;
		public LookUpEditEx lkupAddOn3;
		public LookUpEditEx lkupPayrollCode;
		public TextBox txtNotes;
		public Label lblLastChangedBy;
		public Label lblLastChangedOn;
		public LookUpEditEx lkupRole;
		public LookUpEditEx lkupADUser;
		public Label lblRole;
		public Label lblADUser;
		public GridControlEx gridAssignedJobs;

		public ActualResourceRecordForm()
		{
			btnPrev = new Button();
			btnPrev.Name = "btnPrev";
			btnPrev.Text = "Prev";
			btnPrev.AutoSize = true;
			txtIDNumber = new TextBox();
			txtIDNumber.Name = "txtIDNumber";
			txtIDNumber.Width = 260;
			txtName = new TextBox();
			txtName.Name = "txtName";
			txtName.Width = 260;
			lkupResource = new LookUpEditEx();
			lkupResource.Name = "lkupResource";
			lkupResource.Width = 260;
			lblDescription = new Label();
			lblDescription.Name = "lblDescription";
			lblDescription.Text = "Description";
			lblDescription.AutoSize = true;
			lkupUserTag1 = new LookUpEditEx();
			lkupUserTag1.Name = "lkupUserTag1";
			lkupUserTag1.Width = 260;
			lblUserTag1 = new Label();
			lblUserTag1.Name = "lblUserTag1";
			lblUserTag1.Text = "User Tag1";
			lblUserTag1.AutoSize = true;
			lkupUserTag2 = new LookUpEditEx();
			lkupUserTag2.Name = "lkupUserTag2";
			lkupUserTag2.Width = 260;
			lblUserTag2 = new Label();
			lblUserTag2.Name = "lblUserTag2";
			lblUserTag2.Text = "User Tag2";
			lblUserTag2.AutoSize = true;
			lkupUserTag3 = new LookUpEditEx();
			lkupUserTag3.Name = "lkupUserTag3";
			lkupUserTag3.Width = 260;
			lblUserTag3 = new Label();
			lblUserTag3.Name = "lblUserTag3";
			lblUserTag3.Text = "User Tag3";
			lblUserTag3.AutoSize = true;
			lkupAddOn1 = new LookUpEditEx();
			lkupAddOn1.Name = "lkupAddOn1";
			lkupAddOn1.Width = 260;
			lkupAddOn2 = new LookUpEditEx();
			lkupAddOn2.Name = "lkupAddOn2";
			lkupAddOn2.Width = 260;
			lkupAddOn3 = new LookUpEditEx();
			lkupAddOn3.Name = "lkupAddOn3";
			lkupAddOn3.Width = 260;
			lkupPayrollCode = new LookUpEditEx();
			lkupPayrollCode.Name = "lkupPayrollCode";
			lkupPayrollCode.Width = 260;
			txtNotes = new TextBox();
			txtNotes.Name = "txtNotes";
			txtNotes.Width = 260;
			lblLastChangedBy = new Label();
			lblLastChangedBy.Name = "lblLastChangedBy";
			lblLastChangedBy.Text = "Last Changed By";
			lblLastChangedBy.AutoSize = true;
			lblLastChangedOn = new Label();
			lblLastChangedOn.Name = "lblLastChangedOn";
			lblLastChangedOn.Text = "Last Changed On";
			lblLastChangedOn.AutoSize = true;
			lkupRole = new LookUpEditEx();
			lkupRole.Name = "lkupRole";
			lkupRole.Width = 260;
			lkupADUser = new LookUpEditEx();
			lkupADUser.Name = "lkupADUser";
			lkupADUser.Width = 260;
			lblRole = new Label();
			lblRole.Name = "lblRole";
			lblRole.Text = "Role";
			lblRole.AutoSize = true;
			lblADUser = new Label();
			lblADUser.Name = "lblADUser";
			lblADUser.Text = "ADUser";
			lblADUser.AutoSize = true;
			gridAssignedJobs = new GridControlEx();
			gridAssignedJobs.Name = "gridAssignedJobs";
			gridAssignedJobs.Size = new Size(520, 200);
			AddField(null, btnPrev);
			AddField(NewLabel("IDNumber:"), txtIDNumber);
			AddField(NewLabel("Name:"), txtName);
			AddField(NewLabel("Resource:"), lkupResource);
			AddField(null, lblDescription);
			AddField(lblUserTag1, lkupUserTag1);
			AddField(lblUserTag2, lkupUserTag2);
			AddField(lblUserTag3, lkupUserTag3);
			AddField(NewLabel("Add On1:"), lkupAddOn1);
			AddField(NewLabel("Add On2:"), lkupAddOn2);
			AddField(NewLabel("Add On3:"), lkupAddOn3);
			AddField(NewLabel("Payroll Code:"), lkupPayrollCode);
			AddField(NewLabel("Notes:"), txtNotes);
			AddField(null, lblLastChangedBy);
			AddField(null, lblLastChangedOn);
			AddField(lblRole, lkupRole);
			AddField(lblADUser, lkupADUser);
			AddField(null, gridAssignedJobs);
		}
	}
}
