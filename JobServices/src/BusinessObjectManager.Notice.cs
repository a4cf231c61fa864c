using System.Windows.Forms;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	public partial class BusinessObjectManager
	{
		/// <summary>
		/// Shows the message known by its id (logged); no caption gives the standard one. With
		/// isOkOnly it is a notice the user acknowledges (response true); otherwise a Yes/No question
		/// whose answer goes to response, Yes the default answer with defaultToYes. Returns response.
		/// </summary>
		public bool GetConfirmationFromUser(string confirmationId, string message, string caption, bool isWarning, bool isOkOnly, bool defaultToYes, ref bool response)
		{
			UtilityServices.Configuration.LogManager.Log(UtilityServices.Configuration.Level.Info, "Confirmation {0} asked", confirmationId);
			MessageBoxIcon icon = (isWarning ? MessageBoxIcon.Warning : (isOkOnly ? MessageBoxIcon.Information : MessageBoxIcon.Question));
			if (isOkOnly)
			{
				Utility.MessageBoxShow(message, caption ?? UIContent.Attention, MessageBoxButtons.OK, icon);
				response = true;
			}
			else
			{
				DialogResult answer = Utility.MessageBoxShow(message, caption ?? UIContent.Attention, MessageBoxButtons.YesNo, icon,
					defaultToYes ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
				response = (answer == DialogResult.Yes);
			}
			return response;
		}
	}
}
