using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the dialog choosing the forecast method of progress items. The row tagged
	/// "Budget" is the part the dialog hides.
	/// </summary>
	public class ForecastMethodSelectionForm : HDForm
	{
		protected GroupBox grpMain;
		protected TableLayoutPanel tlpGroup;
		protected LookUpEditEx lkupForecastMethod;
		protected CheckEdit chkKeepNotes;
		protected TextBox txtNotes;
		protected Label lblBudget;
		protected Button btnOK;
		protected Button btnCancel;

		public ForecastMethodSelectionForm()
		{
			grpMain = new GroupBox();
			grpMain.Name = "grpMain";
			grpMain.Location = new Point(12, 12);
			grpMain.Size = new Size(360, 220);
			tlpGroup = new TableLayoutPanel();
			tlpGroup.Name = "tlpGroup";
			tlpGroup.Dock = DockStyle.Fill;
			tlpGroup.ColumnCount = 1;
			lkupForecastMethod = new LookUpEditEx();
			lkupForecastMethod.Name = "lkupForecastMethod";
			lkupForecastMethod.Width = 330;
			lblBudget = new Label();
			lblBudget.Name = "lblBudget";
			lblBudget.Tag = "Budget";
			lblBudget.Text = "Budget";
			chkKeepNotes = new CheckEdit();
			chkKeepNotes.Name = "chkKeepNotes";
			chkKeepNotes.Text = "Keep the current notes";
			chkKeepNotes.Width = 330;
			txtNotes = new TextBox();
			txtNotes.Name = "txtNotes";
			txtNotes.Multiline = true;
			txtNotes.Size = new Size(330, 90);
			tlpGroup.Controls.Add(lkupForecastMethod, 0, 0);
			tlpGroup.Controls.Add(lblBudget, 0, 1);
			tlpGroup.Controls.Add(chkKeepNotes, 0, 2);
			tlpGroup.Controls.Add(txtNotes, 0, 3);
			grpMain.Controls.Add(tlpGroup);
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(216, 244);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(297, 244);
			Controls.AddRange(new Control[] { grpMain, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(384, 280);
			MinimumSize = new Size(400, 300);
		}
	}
}
