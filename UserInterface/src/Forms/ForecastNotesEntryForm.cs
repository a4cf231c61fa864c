using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the dialog asking for notes on a forecast method change.
	/// </summary>
	public class ForecastNotesEntryForm : HDForm
	{
		protected Label lblForecastMethodOld;
		protected Label lblForecastMethodNew;
		protected TextBox txtNotes;
		protected Button btnOK;
		protected Button btnCancel;

		public ForecastNotesEntryForm()
		{
			lblForecastMethodOld = new Label();
			lblForecastMethodOld.Name = "lblForecastMethodOld";
			lblForecastMethodOld.Location = new Point(12, 12);
			lblForecastMethodOld.Width = 360;
			lblForecastMethodNew = new Label();
			lblForecastMethodNew.Name = "lblForecastMethodNew";
			lblForecastMethodNew.Location = new Point(12, 36);
			lblForecastMethodNew.Width = 360;
			txtNotes = new TextBox();
			txtNotes.Multiline = true;
			txtNotes.Name = "txtNotes";
			txtNotes.Location = new Point(12, 60);
			txtNotes.Size = new Size(360, 120);
			btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.Location = new Point(216, 192);
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.Location = new Point(297, 192);
			Controls.AddRange(new Control[] { lblForecastMethodOld, lblForecastMethodNew, txtNotes, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(384, 228);
		}
	}
}
