using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the filter-by-quote-group dialog: labelEdit marks on the form itself where the
	/// dialog puts its look-up.
	/// </summary>
	public class FilterByQuoteGroupForm : HDForm
	{
		public Label labelEdit;

		public FilterByQuoteGroupForm()
		{
			labelEdit = new Label();
			labelEdit.Name = "labelEdit";
			labelEdit.SetBounds(14, 14, 260, 21);
			Controls.Add(labelEdit);
			DialogButtons.AddOkCancel(this);
			ClientSize = new Size(640, 480);
		}
	}
}
