using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.ActivationServices
{
	/// <summary>
	/// The designer base of the individual licence page: activate over the internet or import a file.
	/// </summary>
	public class ActivateIndividualForm : ActivateBaseForm
	{
		protected RadioButton rbInternet;
		protected RadioButton rbImportFile;

		public ActivateIndividualForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.rbInternet = new RadioButton();
			this.rbImportFile = new RadioButton();
			this.SuspendLayout();

			AddLabel("How do you want to activate?", 16, 16, 450, 20);

			this.rbInternet.Text = "Over the internet (with the serial number)";
			this.rbInternet.Location = new Point(32, 48);
			this.rbInternet.Size = new Size(400, 22);

			this.rbImportFile.Text = "Import a licence file";
			this.rbImportFile.Location = new Point(32, 76);
			this.rbImportFile.Size = new Size(400, 22);

			this.Controls.Add(this.rbInternet);
			this.Controls.Add(this.rbImportFile);
			this.ResumeLayout(false);
		}
	}
}
