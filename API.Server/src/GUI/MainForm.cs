namespace TalvoNix.API.Server.GUI
{
	using System;
    using System.Drawing;
	using System.Net.Sockets;
    using System.Windows.Forms;
	using System.Data.SqlClient;

	using TalvoNix.API.Data;
	using TalvoNix.AppInitializationServices;
	using TalvoNix.CommonStrings;
	using TalvoNix.DataAccess;
	using TalvoNix.JobServices;
	using TalvoNix.JobServices.GUI;
	using TalvoNix.NetworkServices.Common;
	using TalvoNix.UtilityServices.Configuration;
	using TalvoNix.UserInterface;
	using TalvoNix.SecurityServices;
	using TalvoNix.UtilityServices;
	using TalvoNix.API.Server.Extensions;

	/// <summary>
	/// This class is the main form for the API Server.
	///</summary>
	public class MainForm : System.Windows.Forms.Form, IMainDialog
	{
		private System.ComponentModel.IContainer components;

		public MainForm()
		{
			// 
			// MainForm
			// 
			this.ShowInTaskbar = false;
			// The form is never meant to be seen: no border, zero size, off-screen and kept out of
			// the taskbar. It exists only to own a message loop on the GUI thread.
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.None;
			this.Size = new Size(0, 0);
			this.StartPosition = FormStartPosition.Manual;
			this.Location = new Point(-5000, -5000);

			//save the ui thread that this main form is one so we know when we are on the ui thread so we dont do unnecessary invokes.
			GuiThreadInvoker.Initialize(this);

			//Part of an effort to tie messages, concerning required stubs tables and columns, together
			DataAccessManager.InvalidColumnValueError = UIContent.InvalidColumnValue;
		}

		/// <summary>
		/// Called when the form is loading
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// Base load runs before initialization so Load handlers see the form in its usual
			// state.
			base.OnLoad(e);

			//Initialize the application (logs, exceptions, ...)
			ApplicationInitializer.Initialize(this);

			// Throwing here stops the load before the database check runs.
			if (BidMaster.Instance.IsLoaded == false)
			{
				throw new ApplicationException("Failed to load BidMaster.");
			}

			this.CheckHDApiDatabase();
		}

		/// <summary>
		/// This method is used to check that the HDAPI database is available and functional
		/// </summary>
		private void CheckHDApiDatabase()
		{
			try
			{
				//Verify the API database is available and functional.
				new HDApiDataAccess().VerifyHDApiDatabase();
			}
			catch
			{
				LogManager.Log(Level.Error, "Error verifying the API database");
				// A bare throw keeps the original exception and stack trace for the caller.
				throw;
			}
		}

		public bool SaveViaGUI(bool closeBidBuild)
		{
			// The service has no GUI to save through, so this always reports false.
			return false;
		}

		/// <summary>
		/// There is never an open job in the service, so null is returned.
		///</summary>
		public Job CheckCurrentOpenJob()
		{
			//Removed because we dont have a bidmaster instance anymore....
			return null;
		}

		/// <summary>
		/// There is never a current job in the service and no user to prompt, so null is returned.
		///</summary>
		public Job GetCurrentJobOrPrompt()
		{
			//Removed because we dont have a bidmaster instance anymore....
			return null;
		}

		/// <summary>
		/// The getter always returns null, and the setter discards its value.
		/// </summary>
		public string CurrentDisplayCurrencyName
		{
			get
			{
				return null;
			}
			set
			{
			}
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
			this.Text = "MainForm";
		}
	}
}
