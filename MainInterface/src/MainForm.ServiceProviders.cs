using System.Windows.Forms;
using TalvoNix.ServiceProviders.BidBuild;

namespace TalvoNix.MainInterface
{
	/// <summary>
	/// The Action menu: the commands of the service providers (028) in the install folder's
	/// ServiceProviders, run by the consumers in its ServiceConsumers.
	/// </summary>
	public partial class MainForm
	{
		private ToolStripMenuItem mnuAction;

		/// <summary>The page the loader puts the providers' commands on (HDServiceProviderLoader.LoadRibbonWithPlugins).</summary>
		private ToolStripMenuItem CreateActionMenu()
		{
			mnuAction = new ToolStripMenuItem("&Action") { Name = "rpAction", Visible = false };
			return mnuAction;
		}

		/// <summary>Loads the providers and consumers and puts the providers' commands on the open window's Action menu, shown when it has any.</summary>
		private void LoadServiceProviders()
		{
			HDServiceProviderLoader.LoadProvidersAndConsumers(true);
			HDServiceProviderLoader.LoadRibbonWithPlugins();
			mnuAction.Visible = (mnuAction.DropDownItems.Count > 0);
		}
	}
}
