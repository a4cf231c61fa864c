using System;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using TalvoNix.CommonLogging;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvoNix.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Starts a log in a new folder and returns the file NSpring writes this week.
        /// </summary>
        private static string InitializeLog(string fileName)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            LogManager.Initialize(dir, fileName);
            DateTime now = DateTime.Now;
            string year = now.Year.ToString();
            string week = ((now.DayOfYear / 7) + 1).ToString("00");
            return Path.Combine(dir, year, fileName + "_" + year + "_week_" + week + ".log");
        }

        private static void DeleteLogFolder(string file)
        {
            Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(file)), true);
        }

        [Fact]
        public void FailedAssertAndBadFormatAreWrittenAtOnce()
        {
            string file = InitializeLog("errors");
            LogManager.Assert(Level.Error, false, "broken {0}", 7);
            LogManager.Log(Level.Info, "needs {1}", "one");

            string text = File.ReadAllText(file);
            Assert.Contains("Assertion Failed: broken 7", text);
            Assert.Contains("LogManager was unable to format input:", text);
            Assert.Contains(" message=needs {1}", text);
            LogManager.Close();
            DeleteLogFolder(file);
        }

        [Fact]
        public void FileProviderServesILoggersAndDropsHostCategories()
        {
            string file = InitializeLog("provider");
            LogManager.FileLoggerProvider.CreateLogger("TalvoNix.Tests").LogWarning("kept {Count}", 3);
            LogManager.FileLoggerProvider.CreateLogger("Host.Aggregator.Flush").LogWarning("dropped");
            LogManager.Close();

            string text = File.ReadAllText(file);
            Assert.Contains("kept 3", text);
            Assert.DoesNotContain("dropped", text);
            DeleteLogFolder(file);
        }

        [Fact]
        public void SharedTimerReportsEachStep()
        {
            var writer = new StringWriter();
            LogManager.SetOut(writer);
            try
            {
                SharedTimer.Start("open");
                SharedTimer.Step("load");
                SharedTimer.Finish("done");
                SharedTimer.Step("after finish");
            }
            finally
            {
                LogManager.SetOut(null);
            }

            string text = writer.ToString();
            Assert.Contains("Timing Results: ", text);
            Assert.Matches(new Regex(@"^0\t00\.000\t00\.000\topen", RegexOptions.Multiline), text);
            Assert.Matches(new Regex(@"^1\t\d\d\.\d{3}\t\d\d\.\d{3}\tload", RegexOptions.Multiline), text);
            Assert.Matches(new Regex(@"^2\t\d\d\.\d{3}\t\d\d\.\d{3}\tdone", RegexOptions.Multiline), text);
            Assert.DoesNotContain("after finish", text);
        }
    }
}
