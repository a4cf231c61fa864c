using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the job progress detail record dialog: the period, the progress and hours of
	/// the period, who prepared it, the cost tree of the detail and the grid of its expenses.
	/// </summary>
	public class ProgressItemDetailRecordForm : RecordForm
	{
		public DateEditEx dtPeriodStart;
		public DateEditEx dtPeriodEnd;
		public Label lblItemType;
		public Label lblItemDescriptor;
		public Label lblEntry;
		public Label lblPlanQty;
		public Label lblUM;
		public TextBox txtQtyCompletePeriod;
		public TextBox txtQtyCompleteToDate;
		public TextBox txtCompletePercent;
		public TextBox txtQtyRemaining;
		public TextBox txtManHours;
		public TextBox txtEquipHours;
		public TextBox txtDuration;
		public TextBox txtShiftsPerDay;
		public TextBox txtHoursPerShift;
		public Label lblUnitCost;
		public Label lblTotalCost;
		public TextBox txtForeman;
		public Label lblPreparedBy;
		public Label lblPreparedOn;
		public Label lblLastChangedBy;
		public Label lblLastChanged;
		public TextBox txtNotes;
		public Button btnPrev;
		public Button btnAddExpense;
		public CostTreeControl costTreeControl;
		public GridControlEx gridExpenses;

		public ProgressItemDetailRecordForm()
		{
			dtPeriodStart = new DateEditEx();
			dtPeriodStart.Name = "dtPeriodStart";
			dtPeriodStart.Width = 260;
			AddField(NewLabel("Period start:"), dtPeriodStart);
			dtPeriodEnd = new DateEditEx();
			dtPeriodEnd.Name = "dtPeriodEnd";
			dtPeriodEnd.Width = 260;
			AddField(NewLabel("Period end:"), dtPeriodEnd);
			lblItemType = new Label();
			lblItemType.Name = "lblItemType";
			lblItemType.Width = 260;
			AddField(NewLabel("Item type:"), lblItemType);
			lblItemDescriptor = new Label();
			lblItemDescriptor.Name = "lblItemDescriptor";
			lblItemDescriptor.Width = 260;
			AddField(NewLabel("Item:"), lblItemDescriptor);
			lblEntry = new Label();
			lblEntry.Name = "lblEntry";
			lblEntry.Width = 260;
			AddField(NewLabel("Entry:"), lblEntry);
			lblPlanQty = new Label();
			lblPlanQty.Name = "lblPlanQty";
			lblPlanQty.Width = 260;
			AddField(NewLabel("Planned quantity:"), lblPlanQty);
			lblUM = new Label();
			lblUM.Name = "lblUM";
			lblUM.Width = 260;
			AddField(NewLabel("Unit:"), lblUM);
			txtQtyCompletePeriod = new TextBox();
			txtQtyCompletePeriod.Name = "txtQtyCompletePeriod";
			txtQtyCompletePeriod.Width = 260;
			AddField(NewLabel("Quantity complete (period):"), txtQtyCompletePeriod);
			txtQtyCompleteToDate = new TextBox();
			txtQtyCompleteToDate.Name = "txtQtyCompleteToDate";
			txtQtyCompleteToDate.Width = 260;
			AddField(NewLabel("Quantity complete (to date):"), txtQtyCompleteToDate);
			txtCompletePercent = new TextBox();
			txtCompletePercent.Name = "txtCompletePercent";
			txtCompletePercent.Width = 260;
			AddField(NewLabel("Percent complete:"), txtCompletePercent);
			txtQtyRemaining = new TextBox();
			txtQtyRemaining.Name = "txtQtyRemaining";
			txtQtyRemaining.Width = 260;
			AddField(NewLabel("Quantity remaining:"), txtQtyRemaining);
			txtManHours = new TextBox();
			txtManHours.Name = "txtManHours";
			txtManHours.Width = 260;
			AddField(NewLabel("Man hours:"), txtManHours);
			txtEquipHours = new TextBox();
			txtEquipHours.Name = "txtEquipHours";
			txtEquipHours.Width = 260;
			AddField(NewLabel("Equipment hours:"), txtEquipHours);
			txtDuration = new TextBox();
			txtDuration.Name = "txtDuration";
			txtDuration.Width = 260;
			AddField(NewLabel("Duration:"), txtDuration);
			txtShiftsPerDay = new TextBox();
			txtShiftsPerDay.Name = "txtShiftsPerDay";
			txtShiftsPerDay.Width = 260;
			AddField(NewLabel("Shifts per day:"), txtShiftsPerDay);
			txtHoursPerShift = new TextBox();
			txtHoursPerShift.Name = "txtHoursPerShift";
			txtHoursPerShift.Width = 260;
			AddField(NewLabel("Hours per shift:"), txtHoursPerShift);
			lblUnitCost = new Label();
			lblUnitCost.Name = "lblUnitCost";
			lblUnitCost.Width = 260;
			AddField(NewLabel("Unit cost:"), lblUnitCost);
			lblTotalCost = new Label();
			lblTotalCost.Name = "lblTotalCost";
			lblTotalCost.Width = 260;
			AddField(NewLabel("Total cost:"), lblTotalCost);
			txtForeman = new TextBox();
			txtForeman.Name = "txtForeman";
			txtForeman.Width = 260;
			AddField(NewLabel("Foreman:"), txtForeman);
			lblPreparedBy = new Label();
			lblPreparedBy.Name = "lblPreparedBy";
			lblPreparedBy.Width = 260;
			AddField(NewLabel("Prepared by:"), lblPreparedBy);
			lblPreparedOn = new Label();
			lblPreparedOn.Name = "lblPreparedOn";
			lblPreparedOn.Width = 260;
			AddField(NewLabel("Prepared on:"), lblPreparedOn);
			lblLastChangedBy = new Label();
			lblLastChangedBy.Name = "lblLastChangedBy";
			lblLastChangedBy.Width = 260;
			AddField(NewLabel("Last changed by:"), lblLastChangedBy);
			lblLastChanged = new Label();
			lblLastChanged.Name = "lblLastChanged";
			lblLastChanged.Width = 260;
			AddField(NewLabel("Last changed:"), lblLastChanged);
			txtNotes = new TextBox();
			txtNotes.Name = "txtNotes";
			txtNotes.Width = 260;
			AddField(NewLabel("Notes:"), txtNotes);
			btnPrev = btnPrevious;
			btnAddExpense = new Button();
			btnAddExpense.Name = "btnAddExpense";
			btnAddExpense.Text = "Add Expense";
			btnAddExpense.AutoSize = true;
			AddField(NewLabel(string.Empty), btnAddExpense);
			costTreeControl = new CostTreeControl();
			costTreeControl.Name = "costTreeControl";
			costTreeControl.Size = new System.Drawing.Size(560, 160);
			AddField(NewLabel("Costs:"), costTreeControl);
			gridExpenses = new GridControlEx();
			gridExpenses.Name = "gridExpenses";
			gridExpenses.Size = new System.Drawing.Size(560, 160);
			AddField(NewLabel("Expenses:"), gridExpenses);
			ClientSize = new System.Drawing.Size(720, 760);
		}
	}
}
