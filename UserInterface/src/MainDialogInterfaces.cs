using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The main window of a program, as the start-up and the framework see it.
	/// </summary>
	public interface IMainDialog
	{
		/// <summary>Saves the open job through the window; false when nothing was saved.</summary>
		bool SaveViaGUI(bool closeBidBuild);

		/// <summary>The job open in the window, or null.</summary>
		Job CheckCurrentOpenJob();

		/// <summary>The job open in the window, else the one the user picks; null when none.</summary>
		Job GetCurrentJobOrPrompt();

		string CurrentDisplayCurrencyName { get; set; }
	}
}
