using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.ActivationServices
{
	/// <summary>
	/// The designer base of the wizard's first page: individual or network licence.
	/// </summary>
	public class ActivateStartForm : ActivateBaseForm
	{
		protected RadioButton rbIndividual;
		protected RadioButton rbNetwork;
		protected LinkLabel lnkHelp;

		public ActivateStartForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.rbIndividual = new RadioButton();
			this.rbNetwork = new RadioButton();
			this.lnkHelp = new LinkLabel();
			this.SuspendLayout();

			AddLabel("How is this computer licensed?", 16, 16, 450, 20);

			this.rbIndividual.Text = "Individual licence (this computer only)";
			this.rbIndividual.Location = new Point(32, 48);
			this.rbIndividual.Size = new Size(400, 22);

			this.rbNetwork.Text = "Network licence (from a licence server)";
			this.rbNetwork.Location = new Point(32, 76);
			this.rbNetwork.Size = new Size(400, 22);

			this.lnkHelp.Text = "Which one do I have?";
			this.lnkHelp.Location = new Point(32, 112);
			this.lnkHelp.Size = new Size(200, 20);

			this.Controls.Add(this.rbIndividual);
			this.Controls.Add(this.rbNetwork);
			this.Controls.Add(this.lnkHelp);
			this.ResumeLayout(false);
		}
	}
}
