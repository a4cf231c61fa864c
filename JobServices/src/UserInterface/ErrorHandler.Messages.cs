using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UserInterface
{
	public partial class ErrorHandler
	{
		/// <summary>Tells the user something (not an error): logged, and shown when the user may be asked.</summary>
		public void ShowMessage(string message)
		{
			LogManager.Log(Level.Informative, message);
			if (UIHelper.IsUserInteractionAllowed)
			{
				MessageBox.Show(message, UIContent.Attention, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
	}
}
