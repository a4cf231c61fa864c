/*
 * Finds the installed SQL Server instances and turns an instance into the matching SqlServerConfig
 * subclass. Version detection reads the instance's CurrentVersion from the registry and maps its
 * major and minor numbers to MSSqlServerVersion. Instance listing and the WMI-backed
 * ManagedComputer come from GetManagedComputer, which tries the versioned ComputerManagement
 * namespaces from newest to oldest. SqlServerSmoHelper uses it for service and protocol work too.
 * Listing merges the 32-bit and 64-bit providers, and listing errors go to the event log rather
 * than to the caller.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Reflection;
using Microsoft.Win32;
using Microsoft.SqlServer.Management.Smo.Wmi;

#endregion

namespace SqlServerUtility
{
    public class SqlServerManager
    {
        /// <summary>
        /// SQL Server 2019 Management object's version number
        /// </summary>
        private const string SqlServerManagementV2019 = "15";
        /// <summary>
        /// SQL Server 2017 Management object's version number
        /// </summary>
        private const string SqlServerManagementV2017 = "14";
        /// <summary>
        /// SQL Server 2016 Management object's version number
        /// </summary>
        private const string SqlServerManagementV2016 = "13";
        /// <summary>
        /// SQL Server 2014 Management object's version number
        /// </summary>
        private const string SqlServerManagementV2014 = "12";
        /// <summary>
        /// SQL Server 2012 Management object's version number
        /// </summary>
        private const string SqlServerManagementV2012 = "11";
        /// <summary>
        /// SQL Server 2008 Management object's version number
        /// </summary>
        private const string SqlServerManagementV2008 = "10";
        /// <summary>
        /// SQL Server 2005 Management object's version number
        /// </summary>
        private const string SqlServerManagementV2005 = "9";
        /// <summary>
        /// Compared ignoring case, both when choosing a config class and when detecting the default
        /// instance.
        /// </summary>
        private const string DefaultInstanceName = "MSSQLSERVER";
        private static readonly SqlServerManager mInstance = new SqlServerManager();

        private SqlServerManager()
        {
        }

        public static SqlServerManager Instance
        {
            get
            {
                return mInstance;
            }
        }

        /// <summary>
        /// Only the first two dot-separated parts matter, with leading zeros removed.
        /// "10.50.1600.1" gives major "10" and minor "50", so V2008R2; "09.00.3042" becomes "9", so
        /// V2005. Null, blank, a major of "0" (trimmed to "") or any major above 15 gives Unknown.
        /// </summary>
        public static MSSqlServerVersion GetSqlServerVersion(string productVersion)
        {
            if (!string.IsNullOrWhiteSpace(productVersion))
            {
                string[] temp = productVersion.ToLower().Split('.');
                string majorNumber = temp.Length > 0 ? temp[0].TrimStart('0') : "0";
                string minorNumber = temp.Length > 1 ? temp[1].TrimStart('0') : "0";
                switch (majorNumber)
                {
                    case "8":
                        return MSSqlServerVersion.V2000;

                    case "9":
                        return MSSqlServerVersion.V2005;

                    case SqlServerManagementV2008:
                        if (minorNumber == "50")
                        {
                            return MSSqlServerVersion.V2008R2;
                        }
                        else
                        {
                            return MSSqlServerVersion.V2008;
                        }

                    case SqlServerManagementV2012:
                        return MSSqlServerVersion.V2012;

                    case SqlServerManagementV2014:
                        return MSSqlServerVersion.V2014;

                    case SqlServerManagementV2016:
                        return MSSqlServerVersion.V2016;

                    case SqlServerManagementV2017:
                        return MSSqlServerVersion.V2017;

                    case SqlServerManagementV2019:
                        return MSSqlServerVersion.V2019;
                }
            }
            return MSSqlServerVersion.Unknown;
        }

        /// <summary>
        /// Returns null when the SQL Server registry key is missing. Otherwise the instance name is
        /// translated to its instance ID through "Instance Names\SQL", falling back to the name
        /// itself when the name is empty or has no entry. The version is then read under that ID.
        /// The choice relies on the numeric order of MSSqlServerVersion: anything ordered above
        /// V2005 gets SqlServer2008Config. V2005, or the default instance with any other version,
        /// gets SqlServer2005Config. All else gets SqlServerUnknownConfig.
        /// </summary>
        public SqlServerConfig CreateSqlConfig(string instanceName)
        {
            using (RegistryKey rkInstalledInstances = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\"))
            {
                if (rkInstalledInstances == null)
                {
                    return null;
                }

                string instanceID = null;
                if (!string.IsNullOrEmpty(instanceName))
                {
                    using (RegistryKey rkInstanceName = rkInstalledInstances.OpenSubKey(@"Instance Names\SQL\"))
                    {
                        instanceID = rkInstanceName?.GetValue(instanceName) as string;
                    }
                }

                if (instanceID == null)
                {
                    instanceID = instanceName;
                }

                using (RegistryKey rkCurrentVersion = rkInstalledInstances.OpenSubKey(instanceID + @"\MSSQLServer\CurrentVersion\"))
                {
                    MSSqlServerVersion sqlServerVersion = GetSqlServerVersion(rkCurrentVersion?.GetValue("CurrentVersion") as string);
                    if (sqlServerVersion > MSSqlServerVersion.V2005)
                    {
                        return new SqlServer2008Config(instanceName);
                    }

                    if ((sqlServerVersion == MSSqlServerVersion.V2005) || (string.Compare(DefaultInstanceName, instanceName, true) == 0))
                    {
                        return new SqlServer2005Config(instanceName);
                    }
                    return new SqlServerUnknownConfig(instanceName);
                }
            }
        }

        /// <summary>
        /// Gets all SQL Server instance names currently installed on the machine and reports the default instance, if any.
        /// </summary>
        /// <returns>a list of instance names</returns>
        public static string[] GetInstalledInstances(out bool hasDefault, out string defaultInstanceName)
        {
            // Stops at the first match. An empty name counts as the default, as in
            // IsDefaultInstanceName.
            hasDefault = false;
            defaultInstanceName = null;

            string[] instances = GetInstalledInstances();
            foreach (string instance in instances)
            {
                if (IsDefaultInstanceName(instance))
                {
                    defaultInstanceName = instance;
                    hasDefault = true;
                    break;
                }
            }

            return instances;
        }

        /// <summary>
        /// 32-bit names come first. A 64-bit name is appended only if the 32-bit list lacks it (a
        /// case-sensitive match), so an instance seen by both providers appears once.
        /// </summary>
        public static string[] GetInstalledInstances()
        {
            List<string> x86Instances = GetInstalledInstances(ProviderArchitecture.Use32bit);
            List<string> x64Instances = GetInstalledInstances(ProviderArchitecture.Use64bit);

            List<string> result;

            result = new List<string>(x86Instances);

            foreach (string x64Instance in x64Instances)
            {
                if (!x86Instances.Contains(x64Instance))
                {
                    result.Add(x64Instance);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Any failure is written to the Application event log under "SQL Server Utility" and
        /// yields the names gathered so far, which is often an empty list.
        /// </summary>
        private static List<string> GetInstalledInstances(ProviderArchitecture architecture)
        {
            List<string> instances = new List<string>();

            try
            {
                ManagedComputer mc = GetManagedComputer(System.Environment.MachineName, architecture);
                foreach (ServerInstance si in mc.ServerInstances)
                {
                    instances.Add(si.Name);
                }
            }
            catch (Exception exc)
            {
                EventLog.WriteEntry("SQL Server Utility", exc.Message, EventLogEntryType.Error);
            }

            return instances;
        }

        /// <summary>
        /// Tries each WMI namespace in turn, for example
        /// \\HOST\ROOT\Microsoft\SqlServer\ComputerManagement14, with the unversioned name tried
        /// last. It returns the first ManagedComputer whose scope connects. Only when every
        /// namespace fails is the last exception thrown.
        /// </summary>
        public static ManagedComputer GetManagedComputer(string name, ProviderArchitecture architecture)
        {
            string[] versions = new string[]
                {
                    SqlServerManagementV2019, SqlServerManagementV2017, SqlServerManagementV2016, SqlServerManagementV2014, SqlServerManagementV2012, SqlServerManagementV2008, SqlServerManagementV2005, ""
                };
            Exception lastException = null;

            foreach (string version in versions)
            {
                try
                {
                    ManagedComputer mc = new ManagedComputer();
                    mc.ConnectionSettings.ProviderArchitecture = architecture;
                    ManagementPath path = new ManagementPath(@"\\" + name + @"\ROOT\Microsoft\SqlServer\ComputerManagement" + version);
                    ManagementScope scope = new ManagementScope(path);
                    scope.Path = path;
                    scope.Connect();
                    SetManagementScope(mc, scope);
                    return mc;
                }
                catch (Exception exc)
                {
                    lastException = exc;
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Uses reflection to write the private scope field, so the ManagedComputer works through
        /// the already connected namespace chosen above. If the field does not exist, fi is null,
        /// SetValue throws, and GetManagedComputer counts that namespace as failed.
        /// </summary>
        private static void SetManagementScope(ManagedComputer mc, ManagementScope scope)
        {
            FieldInfo fi = typeof(ManagedComputer).GetField("m_ManagementScope", BindingFlags.Instance | BindingFlags.NonPublic);
            fi.SetValue(mc, scope);
        }

        /// <summary>
        /// Null, empty and "MSSQLSERVER" in any case all count as the default instance.
        /// </summary>
        public static bool IsDefaultInstanceName(string instanceName)
        {
            return string.IsNullOrEmpty(instanceName) || (string.Compare(DefaultInstanceName, instanceName, true) == 0);
        }
    }
}
