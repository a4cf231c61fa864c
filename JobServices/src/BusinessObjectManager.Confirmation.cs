using System.Windows.Forms;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	public partial class BusinessObjectManager
	{
		/// <summary>
		/// Asks the user to confirm (Yes/No) before a change to business objects; true for Yes. The
		/// question is known by its id in the log; no caption gives the standard one; defaultToNo
		/// makes No the default answer; isWarning shows it as a warning.
		/// </summary>
		public bool GetConfirmationFromUser(string confirmationId, string message, string caption, bool defaultToNo, bool isWarning)
		{
			UtilityServices.Configuration.LogManager.Log(UtilityServices.Configuration.Level.Info, "Confirmation {0} asked", confirmationId);
			DialogResult answer = Utility.MessageBoxShow(message, caption ?? UIContent.Attention, MessageBoxButtons.YesNo,
				isWarning ? MessageBoxIcon.Warning : MessageBoxIcon.Question, defaultToNo ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1);
			return answer == DialogResult.Yes;
		}
	}
}
