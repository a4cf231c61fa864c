using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the dialog choosing the production driver of progress items.
	/// </summary>
	public class ProductionDriverSelectionForm : HDForm
	{
		protected GroupBox grpMain;
		protected ComboBoxEdit cmbProductionDriver;
		protected Button btnOK;
		protected Button btnCancel;

		public ProductionDriverSelectionForm()
		{
			grpMain = new GroupBox();
			grpMain.Name = "grpMain";
			grpMain.Location = new Point(12, 12);
			grpMain.Size = new Size(300, 64);
			cmbProductionDriver = new ComboBoxEdit();
			cmbProductionDriver.Name = "cmbProductionDriver";
			cmbProductionDriver.Location = new Point(12, 24);
			cmbProductionDriver.Width = 276;
			grpMain.Controls.Add(cmbProductionDriver);
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(156, 88);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(237, 88);
			Controls.AddRange(new Control[] { grpMain, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(324, 124);
		}
	}
}
