using System.Diagnostics;
using System.IO;
using Xunit;

namespace TalvoNix.Tests
{
    public class FolderPermissionUtilityTests
    {
        [Fact]
        public void RunReportsWhatStopsItToTheApplicationEventLog()
        {
            string exe = typeof(FolderPermissionUtility.InstalledApp).Assembly.Location;
            string logDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + logDir;
            using (var process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(30000));
                Assert.Equal(0, process.ExitCode);
            }

            // Mono has no NTFS access control lists: the program's catch writes the reason under its source.
            string entry = File.ReadAllText(Directory.GetFiles(Path.Combine(logDir, "Application"))[0]);
            Assert.Contains("Source: Folder Permission Utility", entry);
            Assert.Contains("not supported", entry);
        }
    }
}
