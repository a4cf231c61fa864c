using System;
using System.IO;
using Microsoft.Win32;
using SqlServerUtility;
using Xunit;

namespace TalvoNix.Tests
{
    /// <summary>
    /// The SQL Server utility's rules that run without SQL Server or WMI: its settings files, the
    /// version map, and which config an installed instance gets.
    /// </summary>
    public class SqlServerUtilityTests
    {
        [Fact]
        public void InitializeReadsTheShippedConfigurationFiles()
        {
            Configuration.Instance.Initialize();
            Assert.Equal("HDBid", Configuration.Instance.DatabaseInstanceName);
            Assert.Equal("(local)", Configuration.Instance.DatabaseHost);
        }

        [Fact]
        public void ProductVersionsMapToReleases()
        {
            Assert.Equal(MSSqlServerVersion.V2008R2, SqlServerManager.GetSqlServerVersion("10.50.1600.1"));
            Assert.Equal(MSSqlServerVersion.V2008, SqlServerManager.GetSqlServerVersion("10.0.1600"));
            Assert.Equal(MSSqlServerVersion.V2005, SqlServerManager.GetSqlServerVersion("09.00.1399"));
            Assert.Equal(MSSqlServerVersion.V2019, SqlServerManager.GetSqlServerVersion("15.0.2000.5"));
            Assert.Equal(MSSqlServerVersion.Unknown, SqlServerManager.GetSqlServerVersion("0.1"));
            Assert.Equal(MSSqlServerVersion.Unknown, SqlServerManager.GetSqlServerVersion(null));
        }

        /// <summary>
        /// Mono keeps HKLM in files under MONO_REGISTRY_PATH, so the instances are seeded there.
        /// </summary>
        [Fact]
        public void InstancesGetTheConfigOfTheirVersion()
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
            const string kRoot = @"SOFTWARE\Microsoft\Microsoft SQL Server\";
            using (var names = Registry.LocalMachine.CreateSubKey(kRoot + @"Instance Names\SQL"))
            {
                names.SetValue("HDBID", "MSSQL15.HDBID");
                names.SetValue("OLD", "MSSQL.1");
            }
            using (var version = Registry.LocalMachine.CreateSubKey(kRoot + @"MSSQL15.HDBID\MSSQLServer\CurrentVersion"))
            {
                version.SetValue("CurrentVersion", "15.0.2000.5");
            }
            using (var version = Registry.LocalMachine.CreateSubKey(kRoot + @"MSSQL.1\MSSQLServer\CurrentVersion"))
            {
                version.SetValue("CurrentVersion", "8.00.194");
            }

            Assert.IsType<SqlServer2008Config>(SqlServerManager.Instance.CreateSqlConfig("HDBID"));
            Assert.IsType<SqlServer2005Config>(SqlServerManager.Instance.CreateSqlConfig("MSSQLSERVER"));
            Assert.IsType<SqlServerUnknownConfig>(SqlServerManager.Instance.CreateSqlConfig("OLD"));
            Assert.IsType<SqlServerUnknownConfig>(SqlServerManager.Instance.CreateSqlConfig("NOSUCH"));
            Assert.False(Configuration.Instance.LoadSqlConfig("NOSUCH"));
        }
    }
}
