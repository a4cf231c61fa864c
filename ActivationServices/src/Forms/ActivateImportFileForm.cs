using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.ActivationServices
{
	/// <summary>
	/// The designer base of the licence file import page.
	/// </summary>
	public class ActivateImportFileForm : ActivateBaseForm
	{
		protected TextBox txtPath;
		protected Button btnBrowse;
		protected TextBox txtHostID;

		public ActivateImportFileForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.txtPath = new TextBox();
			this.btnBrowse = new Button();
			this.txtHostID = new TextBox();
			this.SuspendLayout();

			AddLabel("Licence file:", 16, 19, 100, 20);
			this.txtPath.Location = new Point(120, 16);
			this.txtPath.Size = new Size(270, 20);

			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.Location = new Point(396, 14);
			this.btnBrowse.Size = new Size(80, 24);

			AddLabel("Host ID:", 16, 51, 100, 20);
			this.txtHostID.Location = new Point(120, 48);
			this.txtHostID.Size = new Size(270, 20);
			this.txtHostID.ReadOnly = true;

			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.txtHostID);
			this.ResumeLayout(false);
		}
	}
}
