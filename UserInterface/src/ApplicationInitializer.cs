using System;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.AppInitializationServices
{
	/// <summary>
	/// The start-up of a program of the product: Configure reads the settings and starts the log before
	/// anything else runs; Initialize, on the GUI thread once the main dialog exists, logs unhandled
	/// exceptions, starts the business-object framework and loads the BidMaster database.
	/// </summary>
	public static class ApplicationInitializer
	{
		/// <summary>
		/// Reads the program's settings (Configuration.xml beside it, written with the defaults when
		/// missing, which means the installation is still to be configured: requiresInstall) and starts
		/// the log file logFileName. args: the program's command line, or null.
		/// </summary>
		public static void Configure(string applicationName, string logFileName, LicenseUsage licenseUsage, bool isWatchingLogOptions, string[] args, out bool requiresInstall)
		{
			bool isNew;
			AppConfiguration.Initialize(licenseUsage, isWatchingLogOptions, logFileName, out isNew);
			requiresInstall = isNew;
			LogManager.Log(Level.Info, "{0} {1} configured{2}", applicationName, AppConfiguration.DisplayVersion,
				args == null || args.Length == 0 ? String.Empty : ": " + String.Join(" ", args));
		}

		/// <summary>
		/// Logs the exceptions nobody handles, starts the framework's factories and loads BidMaster.
		/// </summary>
		public static void Initialize(IMainDialog mainDialog)
		{
			AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;

			JobFactory.Initialize();
			SecondaryUnitFactory.Initialize();
			UnitOfMeasureFactory.Initialize();
			CurrencyFactory.Initialize();
			BusinessObjectManager.Instance.Initialize();

			BidMaster.Instance.Load();
			LogManager.Log(Level.Info, "Initialized {0}", mainDialog);
		}

		private static void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			LogManager.Log(e.ExceptionObject as Exception);
		}
	}
}
