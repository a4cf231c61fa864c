using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The register of jobs the user picks jobs from (DialogManager.ShowSelectionRegisterDialog for
	/// JobFactory); SummaryOfPurpose, when set, tells above the list what the jobs are picked for.
	/// </summary>
	public class JobRegisterDialog : SelectionRegister
	{
		private Label lblSummaryOfPurpose;

		/// <summary>What the next job register opened is for (e.g. "Select the jobs to publish"); empty for none.</summary>
		public static string SummaryOfPurpose { get; set; } = string.Empty;

		public JobRegisterDialog()
		{
			lblSummaryOfPurpose = new Label();
			lblSummaryOfPurpose.Name = "lblSummaryOfPurpose";
			lblSummaryOfPurpose.Dock = DockStyle.Top;
			lblSummaryOfPurpose.Text = SummaryOfPurpose;
			lblSummaryOfPurpose.Visible = !string.IsNullOrEmpty(SummaryOfPurpose);
			Controls.Add(lblSummaryOfPurpose);
		}
	}
}
