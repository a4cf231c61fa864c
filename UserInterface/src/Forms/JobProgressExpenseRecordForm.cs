using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the job progress expense record dialog: what the expense is for (resource,
	/// seller, commitment, tags), its quantity and costs (expenseControl) and notes.
	/// </summary>
	public class JobProgressExpenseRecordForm : RecordForm
	{
		public Label lblTimesheetNumber;
		public RadioButton rbAdHoc;
		public RadioButton rbCostItem;
		public RadioButton rbEmployeeMachine;
		public RadioButton rbResource;
		public GroupBox grpCommitment;
		public TextBox txtDescription;
		public LookUpEditEx lkupResource;
		public Label lblResourceDescription;
		public Label lblEmployeeMachineDescription;
		public Label lblItemCodeDescription;
		public LookUpEditEx lkupSeller;
		public LookUpEditEx lkupCommitment;
		public LookUpEditEx lkupTag1;
		public LookUpEditEx lkupTag2;
		public LookUpEditEx lkupTag3;
		public TextBox txtNotes;
		public Label lblTag1;
		public Label lblTag2;
		public Label lblTag3;
		public ExpenseDetailsControl expenseControl;

		public JobProgressExpenseRecordForm()
		{
			lblTimesheetNumber = new Label();
			lblTimesheetNumber.Name = "lblTimesheetNumber";
			lblTimesheetNumber.Width = 260;
			AddField(NewLabel("Timesheet:"), lblTimesheetNumber);
			// What the expense is for: one of the four.
			FlowLayoutPanel pnlExpenseKind = new FlowLayoutPanel();
			pnlExpenseKind.AutoSize = true;
			rbAdHoc = new RadioButton { Name = "rbAdHoc", Text = "Ad hoc", AutoSize = true };
			rbCostItem = new RadioButton { Name = "rbCostItem", Text = "Cost item / account", AutoSize = true };
			rbEmployeeMachine = new RadioButton { Name = "rbEmployeeMachine", Text = "Employee / machine", AutoSize = true };
			rbResource = new RadioButton { Name = "rbResource", Text = "Resource", AutoSize = true };
			pnlExpenseKind.Controls.AddRange(new Control[] { rbAdHoc, rbCostItem, rbEmployeeMachine, rbResource });
			AddField(NewLabel("Expense for:"), pnlExpenseKind);
			txtDescription = new TextBox();
			txtDescription.Name = "txtDescription";
			txtDescription.Width = 260;
			AddField(NewLabel("Description:"), txtDescription);
			lkupResource = new LookUpEditEx();
			lkupResource.Name = "lkupResource";
			lkupResource.Width = 260;
			AddField(NewLabel("Resource:"), lkupResource);
			lblResourceDescription = new Label();
			lblResourceDescription.Name = "lblResourceDescription";
			lblResourceDescription.Width = 260;
			AddField(NewLabel(""), lblResourceDescription);
			lblEmployeeMachineDescription = new Label();
			lblEmployeeMachineDescription.Name = "lblEmployeeMachineDescription";
			lblEmployeeMachineDescription.Width = 260;
			AddField(NewLabel(""), lblEmployeeMachineDescription);
			lblItemCodeDescription = new Label();
			lblItemCodeDescription.Name = "lblItemCodeDescription";
			lblItemCodeDescription.Width = 260;
			AddField(NewLabel(""), lblItemCodeDescription);
			lkupSeller = new LookUpEditEx();
			lkupSeller.Name = "lkupSeller";
			lkupSeller.Width = 260;
			AddField(NewLabel("Seller:"), lkupSeller);
			lkupCommitment = new LookUpEditEx();
			lkupCommitment.Name = "lkupCommitment";
			lkupCommitment.Width = 260;
			lkupCommitment.Location = new System.Drawing.Point(8, 18);
			grpCommitment = new GroupBox();
			grpCommitment.Name = "grpCommitment";
			grpCommitment.Text = "Commitment";
			grpCommitment.Size = new System.Drawing.Size(280, 48);
			grpCommitment.Controls.Add(lkupCommitment);
			AddField(NewLabel(string.Empty), grpCommitment);
			lkupTag1 = new LookUpEditEx();
			lkupTag1.Name = "lkupTag1";
			lkupTag1.Width = 260;
			lblTag1 = NewLabel("Tag 1:");
			AddField(lblTag1, lkupTag1);
			lkupTag2 = new LookUpEditEx();
			lkupTag2.Name = "lkupTag2";
			lkupTag2.Width = 260;
			lblTag2 = NewLabel("Tag 2:");
			AddField(lblTag2, lkupTag2);
			lkupTag3 = new LookUpEditEx();
			lkupTag3.Name = "lkupTag3";
			lkupTag3.Width = 260;
			lblTag3 = NewLabel("Tag 3:");
			AddField(lblTag3, lkupTag3);
			txtNotes = new TextBox();
			txtNotes.Name = "txtNotes";
			txtNotes.Width = 260;
			AddField(NewLabel("Notes:"), txtNotes);
			expenseControl = new ExpenseDetailsControl();
			expenseControl.Name = "expenseControl";
			AddField(NewLabel(string.Empty), expenseControl);
			ClientSize = new System.Drawing.Size(780, 700);
		}
	}
}
