using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the filter-by-actual-resource dialog: a caption, and the place (labelEdit) the dialog puts its look-up in.
	/// </summary>
	public class FilterByActualResourceForm : HDForm
	{
		protected Label label1;
		protected Label labelEdit;
		protected Button btnOK;
		protected Button btnCancel;

		public FilterByActualResourceForm()
		{
			label1 = new Label();
			label1.Name = "label1";
			label1.Location = new Point(12, 12);
			label1.Width = 300;
			labelEdit = new Label();
			labelEdit.Name = "labelEdit";
			labelEdit.Location = new Point(12, 36);
			labelEdit.Size = new Size(300, 21);
			labelEdit.TabIndex = 0;
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(156, 72);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(237, 72);
			Controls.AddRange(new Control[] { label1, labelEdit, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(324, 108);
		}
	}
}
