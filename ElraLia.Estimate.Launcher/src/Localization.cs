using System.Resources;

namespace ElraLia.Estimate.Launcher
{
	/// <summary>
	/// The launcher's texts from Localization.resx: the web site and support address that
	/// ContactForm links to.
	/// </summary>
	internal static class Localization
	{
		private static readonly ResourceManager mResourceManager = new ResourceManager("ElraLia.Estimate.Launcher.Localization", typeof(Localization).Assembly);

		internal static string ElraLiaWebSiteHome => mResourceManager.GetString("ElraLiaWebSiteHome");

		internal static string ElraLiaSupportEmail => mResourceManager.GetString("ElraLiaSupportEmail");
	}
}
