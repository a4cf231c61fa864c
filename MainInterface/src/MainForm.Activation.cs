using System.Windows.Forms;
using TalvoNix.ActivationServices;

namespace TalvoNix.MainInterface
{
	/// <summary>The Help menu: the product's activation wizard (019) for this computer.</summary>
	public partial class MainForm
	{
		private ToolStripMenuItem CreateHelpMenu()
		{
			ToolStripMenuItem mnuHelp = new ToolStripMenuItem("&Help");
			mnuHelp.DropDownItems.Add(new ToolStripMenuItem("&Activate...", null, (s, e) => ActivationController.ShowActivationDialog(this, false)) { Name = "mnuActivate" });
			return mnuHelp;
		}
	}
}
