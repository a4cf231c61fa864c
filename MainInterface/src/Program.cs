using System;
using System.Threading;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.MainInterface
{
	internal static class Program
	{
		private const string kLogFileName = "Estimate";

		/// <summary>
		/// Estimate.exe [job code]: starts configuration and logging, the factories, and the main
		/// window (opening the job when a code is given).
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			bool isNew;
			AppConfiguration.Initialize(LicenseUsage.BidActive, false, kLogFileName, out isNew);
			LogManager.Log(Level.Info, "Estimate " + AppConfiguration.DisplayVersion + " starting; jobs folder " + AppConfiguration.Instance.LocalDatabasesPath);

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.ThreadException += HandleThreadException;
			UIHelper.IsUserInteractionAllowed = true;
			GuiThreadInvoker.Initialize();
			Startup.InitializeFactories();

			Application.Run(new MainForm(args.Length > 0 ? args[0] : null));
		}

		private static void HandleThreadException(object sender, ThreadExceptionEventArgs e)
		{
			ErrorHandler.Instance.ShowError(e.Exception.Message, e.Exception.ToString());
		}
	}
}
