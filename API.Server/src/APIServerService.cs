/*
 * Runs the API server as a Windows service. OnStart forces network mode, configures the
 * application, connects the business object client service and starts APIServer. It then starts a
 * separate GUI thread that hosts a hidden MainForm. Any startup failure is logged, the log is
 * closed and an exception is thrown, so the service does not start. OnStop and OnShutdown share
 * one teardown path, while fatal errors on the business object or GUI thread kill the process
 * outright.
 */
namespace TalvoNix.API.Server
{
	using System;
	using System.Net.Sockets;
	using System.ServiceProcess;
	using System.Security.Principal;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Threading;

	using TalvoNix.API.Data;
	using TalvoNix.API.Server.Extensions;
	using TalvoNix.API.Server.GUI;
	using TalvoNix.CommonStrings;
	using TalvoNix.JobServices;
	using TalvoNix.JobServices.GUI;
	using TalvoNix.AppInitializationServices;
	using TalvoNix.SecurityServices;
	using TalvoNix.UtilityServices.Configuration;
	using TalvoNix.NetworkServices.Common;

	/// <summary>
	/// This module is the entry to the BID*BUILD API Service. 
	/// 
	/// This class is the OnStart for the service.
	/// </summary>
	public class APIServerService : ServiceBase
	{

		/// <summary>
		/// Used both as the runtime ServiceName and by the installer, so the installed service and
		/// the running one share this name.
		/// </summary>
		public static readonly string ServiceFullName = "BID-BUILD API Server";
		public static readonly string ServiceDisplayName = "ElraLia Estimate API Server";
		public static readonly string ServiceDescription = ServiceDisplayName;

		const string ApplicationName = "BID*BUILD API Server";
		const string LogFileName = "BidBuildAPIServer";

		Thread mGuiThread;
		MainForm mGuiForm;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Ctor
		/// </summary>
		public APIServerService()
		{
			InitializeComponent();

			// Set after InitializeComponent because that method assigns a placeholder name;
			// swapping the two lines would leave the placeholder in place.
			this.ServiceName = ServiceFullName;
		}

		/// <summary>
		/// OnStart
		/// </summary>
		/// <param name="args"></param>
		protected override void OnStart(string[] args)
		{
			LogManager.Log(Level.System, "OnStart");

			// Becomes true only at the end of the network-mode branch; the non-network warning
			// path and both catch blocks leave it false, which leads to the throw below.
			bool initialized = false;
			bool requiresInstall = false;

			try
			{
				JobServices.UIHelper.DisableUserInteraction();

				AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);

				// Force 'network' deployment mode
				AppConfiguration.ForceNetworkMode(args);

				// Configure the application
				ApplicationInitializer.Configure(ApplicationName, LogFileName, LicenseUsage.BidActive, false, null, out requiresInstall);

				if (AppConfiguration.Instance.IsNetworkDeployment == false)
				{
					// The application must always be in 'network' mode.
					string msg = string.Format("{0} requires that {1} be configured to run in 'Network' mode.", ApplicationName, Tokens.Components.ProductNameEstimate);
					LogManager.Log(Level.Warning, msg);
					LogManager.LogToEventViewer(this.EventLog, msg);
				}
				else
				{
					// The callback kills the whole process if the business object thread
					// terminates.
					BusinessObjectFactory.InitializeClientService(null, HandleBusinessObjectThreadTerminating);

					// Start the API Server.
					APIServer.Instance.Start(false);

					// The form gets its own thread so the message loop in Application.Run does not
					// block OnStart; the culture is assigned before the thread starts.
					mGuiThread = new Thread(new ThreadStart(InitGuiForm));
					mGuiThread.Name = "GUI";
					ThreadCultureHelper.AssignCulture(mGuiThread);
					mGuiThread.Start();

					initialized = true;
				}
			}
			catch (SocketException ex)
			{
				string msg = "Failed to connect to " + Tokens.Components.ProductNameServer + ":  " + ex.Message;
				LogManager.Log(Level.Error, msg);
				LogManager.Log(Level.Minimum, ex);
				LogManager.LogToEventViewer(this.EventLog, msg);
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
				LogManager.LogToEventViewer(this.EventLog, ex.ToString());
			}

			if (initialized)
			{
				// Initialization was successful...
				LogManager.LogToEventViewer(this.EventLog, "Initialization successful");
			}
			else
			{
				// Initialization was not successful...
				string msg = "Failed to connect to database server and initialize remote objects.";
				LogManager.Log(Level.Warning, msg);
				LogManager.LogToEventViewer(this.EventLog, msg);
				LogManager.Close();
				// Throwing from OnStart makes the service fail to start, so the log is closed here
				// first.
				throw new Exception(msg);
			}
		}

		private void InitGuiForm()
		{
			mGuiForm = new MainForm();

			Application.ThreadException += new ThreadExceptionEventHandler(HandleApplicationThreadException);
			Application.Run(mGuiForm);
		}

		protected override void OnShutdown()
		{
			// Stop the API Server.
			this.OnStop();
		}

		/// <summary>
		/// Each step has its own try block so that one failure does not skip the rest, and logs
		/// close last so that errors from earlier steps can still be written.
		/// </summary>
		protected override void OnStop()
		{

			try
			{
				APIServer.Instance.Stop();
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
			}

			try
			{
				BusinessObjectFactory.DisconnectFromServer();
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
			}

			try
			{
				// mGuiForm is null if the GUI thread never ran or has not built the form yet;
				// BeginInvoke runs Close on the GUI thread, which ends its Application.Run loop.
				if (mGuiForm != null)
				{
					mGuiForm.BeginInvoke(new MethodInvoker(mGuiForm.Close));
				}
			}
			catch
			{
			}

			// Close logs here..
			try
			{
				LogManager.Close();
			}
			catch
			{
			}

		}

		private void HandleBusinessObjectThreadTerminating(Exception ex)
		{
			ForceTermination();
		}

		private void HandleApplicationThreadException(object sender, ThreadExceptionEventArgs e)
		{
			LogManager.Log(e.Exception);
			this.ForceTermination();
		}

		private void ForceTermination()
		{
			LogManager.Log(Level.Error, "BID*BUILD API Server forcefully terminated");
			// Kill ends the process at once without running OnStop, so the API server and the
			// server connection are not shut down in order.
			System.Diagnostics.Process.GetCurrentProcess().Kill();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ServiceName = "Service1";
		}
	}
}
