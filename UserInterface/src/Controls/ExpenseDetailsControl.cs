using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The quantity, unit, currency and costs of an expense, with the cost tree of its categories.
	/// </summary>
	public class ExpenseDetailsControl : UserControl
	{
		public CheckBox chkBillable;
		public CheckBox chkIgnoreAccrual;
		public TextBox txtQuantity;
		public LookUpEditEx lkupUM;
		public LookUpEditEx lkupCurrency;
		public Label lblUnitCost;
		public Label lblTotalExpense;
		public CostTreeControl costTreeControl;

		public ExpenseDetailsControl()
		{
			chkBillable = new CheckBox();
			chkBillable.Name = "chkBillable";
			chkBillable.Text = "Billable";
			chkBillable.AutoSize = true;
			chkBillable.Location = new Point(8, 8);
			Controls.Add(chkBillable);
			chkIgnoreAccrual = new CheckBox();
			chkIgnoreAccrual.Name = "chkIgnoreAccrual";
			chkIgnoreAccrual.Text = "Ignore accrual";
			chkIgnoreAccrual.AutoSize = true;
			chkIgnoreAccrual.Location = new Point(8, 36);
			Controls.Add(chkIgnoreAccrual);
			Controls.Add(new Label { Text = "Quantity:", AutoSize = true, Location = new Point(8, 67) });
			txtQuantity = new TextBox();
			txtQuantity.Name = "txtQuantity";
			txtQuantity.Width = 200;
			txtQuantity.Location = new Point(140, 64);
			Controls.Add(txtQuantity);
			Controls.Add(new Label { Text = "Unit:", AutoSize = true, Location = new Point(8, 95) });
			lkupUM = new LookUpEditEx();
			lkupUM.Name = "lkupUM";
			lkupUM.Width = 200;
			lkupUM.Location = new Point(140, 92);
			Controls.Add(lkupUM);
			Controls.Add(new Label { Text = "Currency:", AutoSize = true, Location = new Point(8, 123) });
			lkupCurrency = new LookUpEditEx();
			lkupCurrency.Name = "lkupCurrency";
			lkupCurrency.Width = 200;
			lkupCurrency.Location = new Point(140, 120);
			Controls.Add(lkupCurrency);
			Controls.Add(new Label { Text = "Unit cost:", AutoSize = true, Location = new Point(8, 151) });
			lblUnitCost = new Label();
			lblUnitCost.Name = "lblUnitCost";
			lblUnitCost.Width = 200;
			lblUnitCost.Location = new Point(140, 148);
			Controls.Add(lblUnitCost);
			Controls.Add(new Label { Text = "Total expense:", AutoSize = true, Location = new Point(8, 179) });
			lblTotalExpense = new Label();
			lblTotalExpense.Name = "lblTotalExpense";
			lblTotalExpense.Width = 200;
			lblTotalExpense.Location = new Point(140, 176);
			Controls.Add(lblTotalExpense);
			costTreeControl = new CostTreeControl();
			costTreeControl.Name = "costTreeControl";
			costTreeControl.Location = new Point(360, 8);
			costTreeControl.Size = new Size(360, 204);
			Controls.Add(costTreeControl);
			Size = new Size(730, 220);
		}
	}
}
