using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using TalvoNix.DataAccess;
using TalvoNix.JobProgressServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.MainInterface;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvoNix.Tests
{
	/// <summary>
	/// Starts the factories as Estimate.exe does, in a temporary jobs folder, and opens the
	/// program's registers and record dialogs as its menu commands do (without their modal loop).
	/// The messages the user would see are read from the log.
	/// </summary>
	internal static class UIFixture
	{
		private static bool mInitialized;
		public static readonly List<string> LoggedMessages = new List<string>();

		public static void Initialize()
		{
			if (mInitialized)
			{
				return;
			}
			mInitialized = true;
			string folder = Path.Combine(Path.GetTempPath(), "TalvoNix.UI.Tests");
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			Directory.CreateDirectory(folder);
			AppConfiguration.Instance.LocalDatabasesPath = folder;
			LogManager.ReplaceLogFactory(LoggerFactory.Create(b => b.AddProvider(new CapturingProvider())));
			GuiThreadInvoker.Initialize();
			Startup.InitializeFactories();
		}

		public static Job NewJob(string code)
		{
			Initialize();
			return Startup.OpenOrCreateJob(code);
		}

		/// <summary>
		/// A job made as Estimate makes it whose file then gets a job total and cost items of those take-off quantities
		/// (in Each, costed from the builder's Detail source beside the job's own cost sources); the cost items' table,
		/// whose data set the caller saves.
		/// </summary>
		public static DataTable NewJobWithCostItems(string code, params double[] takeOffQuantities)
		{
			NewJob(code).Close();
			DataSet data = DataAccessManager.LoadDataSet(code);
			DataTable sources = data.Tables["CostSources"];
			data.Tables.Remove(sources);
			DataTable costItems = JobFile.AddCostItems(data, takeOffQuantities);
			data.Tables[sources.TableName].Merge(sources);
			costItems.Columns.Add("UnitOfMeasureUID", typeof(Guid));
			object each = data.Tables["UnitsOfMeasure"].Select("Name = 'Each'").Single()["UID"];
			foreach (DataRow row in costItems.Rows)
			{
				row["UnitOfMeasureUID"] = each;
			}
			return costItems;
		}

		/// <summary>Job Tracking > Activate Job Tracking, off the window thread as the menu runs it.</summary>
		public static void ActivateJobTracking(Job job)
		{
			Task activation = Task.Run(() => ProgressItemFactory.GetFactory().ActivateJobTracking(job, false));
			Assert.True(activation.Wait(TimeSpan.FromSeconds(60)), "activation did not end");
		}

		/// <summary>The progress item of the cost item of that WBS code.</summary>
		public static ProgressItem GetItem(Job job, string wbsCode)
		{
			return ProgressItemFactory.GetFactory().GetBusinessObjects(job).Cast<ProgressItem>().Single(pi => pi.WbsCode == wbsCode);
		}

		/// <summary>Chooses the command from the window's Actions menu (opening the menu first, as the user does).</summary>
		public static void ChooseAction(HDBaseForm window, string identifier)
		{
			((ToolStripMenuItem)window.Controls.OfType<MenuStrip>().Single().Items["mnuActions"]).ShowDropDown();
			window.ActionManager.GetMenuCommand(identifier).PerformClick();
		}

		/// <summary>Runs work while a timer handles the first window of type T that opens (10 s at most); whether one opened.</summary>
		public static bool WhileWindowOpens<T>(System.Action work, Func<T, bool> isIt, Action<T> handle) where T : Form
		{
			bool opened = false;
			int ticks = 0;
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && isIt(f));
					if (form != null || ++ticks > 200)
					{
						timer.Stop();
					}
					if (form != null)
					{
						opened = true;
						handle(form);
					}
				};
				timer.Start();
				work();
			}
			return opened;
		}

		public static StandardRegisterDialog OpenRegister(Job job, BusinessObjectFactory factory)
		{
			StandardRegisterDialog register = (StandardRegisterDialog)DialogManager.CreateRegisterDialog(job, factory, factory.GetRegisterDialogType());
			register.Show();
			return register;
		}

		public static T OpenRecord<T>(Job job, params BusinessObject[] objects) where T : Form
		{
			T dialog = (T)DialogManager.CreateRecordDialog(job, new ArrayList(objects), null);
			dialog.Show();
			return dialog;
		}

		private class CapturingProvider : ILoggerProvider, ILogger
		{
			public ILogger CreateLogger(string categoryName) => this;
			public void Dispose() { }
			public IDisposable BeginScope<TState>(TState state) => null;
			public bool IsEnabled(LogLevel logLevel) => true;

			public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
			{
				lock (LoggedMessages)
				{
					LoggedMessages.Add(formatter(state, exception));
				}
			}
		}
	}
}
