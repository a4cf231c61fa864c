using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the filter-by-date-range dialog: the places (labelEdit1, labelEdit2) the dialog puts its date editors in.
	/// </summary>
	public class FilterByDateForm : HDForm
	{
		protected Label labelEdit1;
		protected Label labelEdit2;
		protected Button btnOK;
		protected Button btnCancel;

		public FilterByDateForm()
		{
			labelEdit1 = new Label();
			labelEdit1.Name = "labelEdit1";
			labelEdit1.Location = new Point(12, 12);
			labelEdit1.Size = new Size(140, 21);
			labelEdit1.TabIndex = 0;
			labelEdit2 = new Label();
			labelEdit2.Name = "labelEdit2";
			labelEdit2.Location = new Point(172, 12);
			labelEdit2.Size = new Size(140, 21);
			labelEdit2.TabIndex = 1;
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			// No DialogResult: the dialog gives OK once its checks pass (under Mono a button's DialogResult closes it before they run).
			btnOK.Location = new Point(156, 48);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(237, 48);
			Controls.AddRange(new Control[] { labelEdit1, labelEdit2, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(324, 84);
		}
	}
}
