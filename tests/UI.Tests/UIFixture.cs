using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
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
