using TalvoNix.MainInterface;
using TalvoNix.SecurityServices;
using TalvoNix.ServiceProviders.BidBuild;

namespace TalvoNix.ServiceConsumers.BidBuild
{
	/// <summary>
	/// Puts each provider of the consumer's service types on Estimate's main window (Action ▸ service
	/// type ▸ action) and hands the provider's requests to JobTrackingImportConsumer.
	/// </summary>
	public class JobTrackingImportContextManager : HDServiceContextManager<JobTrackingImportConsumer>
	{
		/// <summary>The main window's action of the identifier (one instance per window type and identifier: the menu runs the same).</summary>
		public override Action[] CreateMenu(string serviceType, string actionIdentifier, string actionCaption, params ModuleFlags[] flags)
		{
			return new[] { ActionRepository.Instance.GetAction(typeof(MainForm), actionIdentifier) };
		}
	}
}
