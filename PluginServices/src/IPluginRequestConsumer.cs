using TalvoNix.NetworkServices.Common;

namespace TalvoNix.PluginServices
{
	/// <summary>
	/// A plug-in that PluginManager finds in a plug-in folder. Load gives the request consumers the
	/// program registers, or null when the plug-in has none to give in this folder.
	/// </summary>
	public interface IPluginRequestConsumer
	{
		IRequestConsumer[] Load();
	}
}
