using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	public static partial class Utility
	{
		/// <summary>Asks the user over the owner window, with the buttons and no icon.</summary>
		public static DialogResult MessageBoxShow(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
		{
			return MessageBoxShow(owner, text, caption, buttons, MessageBoxIcon.None);
		}
	}
}
