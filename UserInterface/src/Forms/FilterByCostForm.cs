using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the filter-by-cost-range dialog.
	/// </summary>
	public class FilterByCostForm : HDForm
	{
		protected TextBox txtCost1;
		protected TextBox txtCost2;
		protected Button btnOK;
		protected Button btnCancel;

		public FilterByCostForm()
		{
			txtCost1 = new TextBox();
			txtCost1.Name = "txtCost1";
			txtCost1.Location = new Point(12, 12);
			txtCost1.Width = 140;
			txtCost2 = new TextBox();
			txtCost2.Name = "txtCost2";
			txtCost2.Location = new Point(172, 12);
			txtCost2.Width = 140;
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(156, 48);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(237, 48);
			Controls.AddRange(new Control[] { txtCost1, txtCost2, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(324, 84);
		}
	}
}
