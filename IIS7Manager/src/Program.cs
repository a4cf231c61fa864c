using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace IIS7Manager
{
    class Program
    {
        private static readonly string QuerySitesOutputFileName = "iissiteids.txt";
        private static readonly string QueryApplicationsOutputFileName = "iisappids.txt";
        private static readonly string QuerySitePhysicalPathOutputFileName = "websitepaths.txt";

        internal enum BindingProtocol
        {
            HTTP,
            HTTPS
        }

        static int Main(string[] args)
        {
            var logFilePath = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory + Path.DirectorySeparatorChar), "ElraLia IISManager Log.txt");
            if (File.Exists(logFilePath))
            {
                WriteToLog(logFilePath, Environment.NewLine);
            }
            else
            {
                WriteToLog(logFilePath, "ElraLia Estimate IISManager Log" + Environment.NewLine);
                WriteToLog(logFilePath, "(this file may be safely deleted by a user or administrator at any time)" + Environment.NewLine + Environment.NewLine);
            }
            File.AppendAllText(logFilePath, string.Format("{0}{1}", DateTime.UtcNow, Environment.NewLine));

            var result = false;
            try
            {
                if (args.Length > 0)
                {
                    var operation = args[0].ToLower();
                    switch (args.Length)
                    {
                        case 1:
                            if (operation.CompareTo("-q") == 0)
                            {
                                result = QuerySites();
                                WriteToLog(logFilePath, "Query Sites" + Environment.NewLine);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-qa") == 0)
                            {
                                result = QueryApplications();
                                WriteToLog(logFilePath, "Query Applications" + Environment.NewLine);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            break;
                        case 2:
                            if (operation.CompareTo("-q") == 0)
                            {
                                var directory = new DirectoryInfo(args[1]);
                                WriteToLog(logFilePath, "Query Sites " + directory.FullName + Environment.NewLine);
                                result = QuerySites(directory);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-qa") == 0)
                            {
                                var directory = new DirectoryInfo(args[1]);
                                WriteToLog(logFilePath, "Query Applications " + directory.FullName + Environment.NewLine);
                                result = QueryApplications(directory);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-qsp") == 0)
                            {
                                var siteName = args[1];
                                WriteToLog(logFilePath, "Query Site PhysicalPath " + siteName + Environment.NewLine);
                                result = QuerySitePhysicalPath(siteName);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-rs") == 0)
                            {
                                var siteName = args[1];
                                WriteToLog(logFilePath, "Remove Site " + siteName + Environment.NewLine);
                                result = RemoveSite(siteName);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-start") == 0)
                            {
                                var siteName = args[1];
                                WriteToLog(logFilePath, "Start Site " + siteName + Environment.NewLine);
                                result = StartSite(siteName);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-stop") == 0)
                            {
                                var siteName = args[1];
                                WriteToLog(logFilePath, "Stop Site " + siteName + Environment.NewLine);
                                result = StopSite(siteName);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            break;
                        case 3:
                            if (operation.CompareTo("-qsp") == 0)
                            {
                                var siteName = args[1];
                                var directory = new DirectoryInfo(args[2]);
                                WriteToLog(logFilePath, "Query Site PhysicalPath " + siteName + " " + directory.FullName + Environment.NewLine);
                                result = QuerySitePhysicalPath(siteName, directory);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-qdp") == 0)
                            {
                                var siteName = args[1];
                                var virtualDirectoryName = args[2];
                                if (!virtualDirectoryName.StartsWith("/"))
                                {
                                    virtualDirectoryName = "/" + virtualDirectoryName;
                                }
                                WriteToLog(logFilePath, "Query Virtual Directory PhysicalPath " + siteName + " " + virtualDirectoryName + Environment.NewLine);
                                result = QueryVirtualDirectoryPhysicalPath(siteName, virtualDirectoryName);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-ra") == 0)
                            {
                                var siteName = args[1];
                                var applicationName = args[2];
                                if (!applicationName.StartsWith("/"))
                                {
                                    applicationName = "/" + applicationName;
                                }
                                WriteToLog(logFilePath, "Remove Application " + siteName + " " + applicationName + Environment.NewLine);
                                result = RemoveApplication(siteName, applicationName);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-rd") == 0)
                            {
                                var siteName = args[1];
                                var virtualDirectoryName = args[2];
                                if (!virtualDirectoryName.StartsWith("/"))
                                {
                                    virtualDirectoryName = "/" + virtualDirectoryName;
                                }
                                WriteToLog(logFilePath, "Remove Virtual Directory " + siteName + " " + virtualDirectoryName + Environment.NewLine);
                                result = RemoveVirtualDirectory(siteName, virtualDirectoryName);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            break;
                        case 4:
                            if (operation.CompareTo("-aa") == 0)
                            {
                                var siteName = args[1];
                                var applicationName = args[2];
                                if (!applicationName.StartsWith("/"))
                                {
                                    applicationName = "/" + applicationName;
                                }
                                var directory = new DirectoryInfo(args[3]);
                                WriteToLog(logFilePath, "Add Application " + siteName + " " + applicationName + " " + directory.FullName + Environment.NewLine);
                                result = AddApplication(siteName, applicationName, directory);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-ad") == 0)
                            {
                                var siteName = args[1];
                                var virtualDirectoryName = args[2];
                                if (!virtualDirectoryName.StartsWith("/"))
                                {
                                    virtualDirectoryName = "/" + virtualDirectoryName;
                                }
                                var directory = new DirectoryInfo(args[3]);
                                WriteToLog(logFilePath, "Add Virtual Directory " + siteName + " " + virtualDirectoryName + " " + directory.FullName + Environment.NewLine);
                                result = AddVirtualDirectory(siteName, virtualDirectoryName, directory);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            else if (operation.CompareTo("-qdp") == 0)
                            {
                                var siteName = args[1];
                                var virtualDirectoryName = args[2];
                                if (!virtualDirectoryName.StartsWith("/"))
                                {
                                    virtualDirectoryName = "/" + virtualDirectoryName;
                                }
                                var directory = new DirectoryInfo(args[3]);
                                WriteToLog(logFilePath, "Query Virtual Directory PhysicalPath " + siteName + " " + virtualDirectoryName + " " + directory.FullName + Environment.NewLine);
                                result = QueryVirtualDirectoryPhysicalPath(siteName, virtualDirectoryName, directory);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            break;
                        case 5:
                            if (operation.CompareTo("-as") == 0)
                            {
                                var siteName = args[1];
                                var aoprotocol = args[2];
                                if (!Enum.TryParse(aoprotocol, true, out BindingProtocol protocol))
                                {
                                    protocol = BindingProtocol.HTTP;
                                }
                                var aoport = args[3];
                                if (!short.TryParse(aoport, NumberStyles.Integer, new NumberFormatInfo(), out short port))
                                {
                                    port = 8080;
                                }
                                var directory = new DirectoryInfo(args[4]);
                                WriteToLog(logFilePath, string.Format("Add Site {0} {1} {2} {3}{4}", siteName, protocol, port, directory.FullName, Environment.NewLine));
                                result = AddSite(siteName, protocol, port, directory);
                                if (result)
                                {
                                    WriteToLog(logFilePath, "OK" + Environment.NewLine);
                                }
                            }
                            break;
                    }
                }
                if (!result)
                {
                    WriteToLog(logFilePath, "Error" + Environment.NewLine);
                    if (Environment.UserInteractive)
                    {
                        Console.WriteLine("Usage: IIS7Manager -q [\"...\\existing\\local\\output\\directory\\path\"] (if invalid working directory will be used)");
                        Console.WriteLine("       IIS7Manager -qsp [\"...\\existing\\local\\output\\directory\\path\"] (if invalid working directory will be used)");
                        Console.WriteLine("       IIS7Manager -qa [\"...\\existing\\local\\output\\directory\\path\"] (if invalid working directory will be used)");
                        Console.WriteLine("       IIS7Manager -qdp [\"...\\existing\\local\\output\\directory\\path\"] (if invalid working directory will be used)");
                        Console.WriteLine("       IIS7Manager -as site_name protocol port \"...\\existing\\local\\physical\\directory\\path\" (top level)");
                        Console.WriteLine("       IIS7Manager -rs site_name");
                        Console.WriteLine("       IIS7Manager -start site_name");
                        Console.WriteLine("       IIS7Manager -stop site_name");
                        Console.WriteLine("       IIS7Manager -aa site_name application_name physical_path");
                        Console.WriteLine("       IIS7Manager -ra site_name application_name");
                        Console.WriteLine("       IIS7Manager -ad site_name virtual_directory physical_path");
                        Console.WriteLine("       IIS7Manager -rd site_name virtual_directory");
                        Console.WriteLine("");
                        Console.WriteLine("       q     :: Query Site Names (to console or specified file)");
                        Console.WriteLine("       qsp   :: Query Site Physical Path (to console or specified file)");
                        Console.WriteLine("       qa    :: Query Application Names (to console or specified file)");
                        Console.WriteLine("       qdp   :: Query Virtual Directory Physical Path (to console or specified file)");
                        Console.WriteLine("");
                        Console.WriteLine("       as    :: Add Site");
                        Console.WriteLine("       rs    :: Remove Site");
                        Console.WriteLine("");
                        Console.WriteLine("       start :: Start Site");
                        Console.WriteLine("       stop  :: Stop Site");
                        Console.WriteLine("");
                        Console.WriteLine("       aa    :: Add Application");
                        Console.WriteLine("       ra    :: Remove Application");
                        Console.WriteLine("");
                        Console.WriteLine("       ad    :: Add Virtual Directory");
                        Console.WriteLine("       rd    :: Remove Virtual Directory");
                        Console.WriteLine("");
                        Console.WriteLine("       NOTE: If you see this message execution failed.");
                    }
                }
            }
            catch (Exception ex)
            {
                if (Environment.UserInteractive)
                {
                    Console.WriteLine(ex.Message);
                }

                WriteToLog(logFilePath, ex.Message + Environment.NewLine);
            }
            finally
            {
                DeleteLogFile(logFilePath);
            }

            return !result ? 1 : 0;
        }

        /* Query */
        private static bool QuerySites()
        {
            using (var mgr = new ServerManager())
            {
                foreach (var site in mgr.Sites)
                {
                    Console.WriteLine(site.Name);
                }
            }
            return true;
        }
        private static bool QuerySites(DirectoryInfo directory)
        {
            var rp = new List<string>();
            using (var mgr = new ServerManager())
            {
                foreach (var site in mgr.Sites)
                {
                    rp.Add(site.Name);
                }
            }
            if (rp.Count > 0)
            {
                if (!directory.Exists)
                {
                    directory = new DirectoryInfo(Directory.GetCurrentDirectory());
                }
                File.WriteAllLines(Path.Combine(directory.FullName, QuerySitesOutputFileName), rp, Encoding.UTF8);
            }
            return true;
        }
        private static bool QueryApplications()
        {
            var rp = new List<string>();
            using (var mgr = new ServerManager())
            {
                foreach (var site in mgr.Sites)
                {
                    foreach (var application in site.Applications)
                    {
                        if (string.Compare(application.Path, "/", StringComparison.InvariantCulture) != 0)
                        {
                            var ap = application.Path.TrimStart(new char[] { '/' });
                            if (!rp.Contains(ap))
                            {
                                rp.Add(ap);
                            }
                        }
                    }
                }
            }
            if (rp.Count > 0)
            {
                if (rp.Count > 1)
                {
                    rp.Sort();
                }
                foreach (var r in rp)
                {
                    Console.WriteLine(r);
                }
            }
            return true;
        }
        private static bool QueryApplications(DirectoryInfo directory)
        {
            var rp = new List<string>();
            using (var mgr = new ServerManager())
            {
                foreach (var site in mgr.Sites)
                {
                    foreach (var application in site.Applications)
                    {
                        if (string.Compare(application.Path, "/", StringComparison.InvariantCulture) != 0)
                        {
                            var ap = application.Path.TrimStart(new char[] { '/' });
                            if (!rp.Contains(ap))
                            {
                                rp.Add(ap);
                            }
                        }
                    }
                }
            }
            if (rp.Count > 0)
            {
                if (rp.Count > 1)
                {
                    rp.Sort();
                }
                if (!directory.Exists)
                {
                    directory = new DirectoryInfo(Directory.GetCurrentDirectory());
                }
                File.WriteAllLines(Path.Combine(directory.FullName, QueryApplicationsOutputFileName), rp, Encoding.UTF8);
            }
            return true;
        }

        /* Virtual Directory */
        private static bool RemoveVirtualDirectory(string siteName, string virtualDirectoryName)
        {
            var result = false;

            if (StopSite(siteName))
            {
                using (var mgr = new ServerManager())
                {
                    var site = mgr.Sites[siteName];
                    var application = site?.Applications["/"];
                    var virtualDirectory = application?.VirtualDirectories[virtualDirectoryName];
                    if (virtualDirectory != null)
                    {
                        application.VirtualDirectories?.Remove(virtualDirectory);
                        mgr.CommitChanges();
                        result = true;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }

            return result;
        }
        private static bool AddVirtualDirectory(string siteName, string virtualDirectoryName, DirectoryInfo physicalPath)
        {
            var result = false;

            if (StopSite(siteName))
            {
                using (var mgr = new ServerManager())
                {
                    var site = mgr.Sites[siteName];
                    var application = site?.Applications["/"];
                    if (application?.VirtualDirectories[virtualDirectoryName] == null)
                    {
                        var newApp = site?.Applications?.Add(virtualDirectoryName, physicalPath.FullName);

                        if (newApp != null)
                        {
                            newApp.VirtualDirectories["/"]?.SetAttributeValue("logonMethod", AuthenticationLogonMethod.Interactive);
                            if (EnableWindowsAuthentication(mgr, site, newApp))
                            {
                                physicalPath.Create();
                                mgr.CommitChanges();
                                result = true;
                            }
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /* Application */
        private static bool AddApplication(string siteName, string applicationName, DirectoryInfo physicalPath)
        {
            var result = false;

            if (StopSite(siteName))
            {
                using (var mgr = new ServerManager())
                {
                    var site = mgr.Sites[siteName];
                    var application = site?.Applications["/"];
                    if (application?.VirtualDirectories[applicationName] == null)
                    {
                        var newApp = site?.Applications?.Add(applicationName, physicalPath.FullName);
                        if (newApp != null)
                        {
                            newApp.VirtualDirectories["/"]?.SetAttributeValue("logonMethod", AuthenticationLogonMethod.Interactive);
                            try
                            {
                                foreach (var ap in mgr.ApplicationPools)
                                {
                                    if (ap.ManagedPipelineMode == ManagedPipelineMode.Integrated)
                                    {
                                        var version = new Version(0, 0, 0);
                                        var mrvs = ap.ManagedRuntimeVersion.TrimStart(new char[] { 'v' }).Split(new char[] { '.' });
                                        switch (mrvs.Length)
                                        {
                                            case 1:
                                                version = new Version(Convert.ToInt32(mrvs[0]), 0, 0);
                                                break;
                                            case 2:
                                                version = new Version(Convert.ToInt32(mrvs[0]), Convert.ToInt32(mrvs[1]), 0);
                                                break;
                                            case 3:
                                                version = new Version(Convert.ToInt32(mrvs[0]), Convert.ToInt32(mrvs[1]), Convert.ToInt32(mrvs[2]));
                                                break;
                                        }
                                        if (version.Major >= 4)
                                        {
                                            newApp.ApplicationPoolName = ap.Name;
                                            break;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                /* default application pool */
                            }

                            if (EnableWindowsAuthentication(mgr, site, newApp))
                            {
                                physicalPath.Create();
                                mgr.CommitChanges();
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }
        private static bool RemoveApplication(string siteName, string applicationName)
        {
            var result = false;

            if (StopSite(siteName))
            {
                using (var mgr = new ServerManager())
                {
                    var site = mgr.Sites[siteName];
                    var application = site?.Applications[applicationName];
                    if (application != null)
                    {
                        site.Applications?.Remove(application);
                        mgr.CommitChanges();
                        result = true;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /* Site */
        private static bool RemoveSite(string siteName)
        {
            var result = false;

            if (string.IsNullOrWhiteSpace(siteName))
            {
                return false;
            }

            if (StopSite(siteName))
            {
                using (var mgr = new ServerManager())
                {
                    var site = mgr.Sites[siteName];
                    if (site != null)
                    {
                        mgr.Sites.Remove(site);
                        mgr.CommitChanges();
                        result = true;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }

            return result;
        }
        private static bool AddSite(string siteName, BindingProtocol bindingProtocol, short port, DirectoryInfo physicalPath)
        {
            var result = false;

            if (string.IsNullOrWhiteSpace(siteName))
            {
                return false;
            }

            using (var mgr = new ServerManager())
            {
                if (mgr.Sites[siteName] == null)
                {
                    mgr.SiteDefaults.ServerAutoStart = false;
                    mgr.Sites.Add(siteName, bindingProtocol.ToString().ToLowerInvariant(), string.Format("*:{0}:", port), physicalPath.FullName);
                    physicalPath.Create();
                    mgr.CommitChanges();
                    result = true;
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }
        private static bool StartSite(string siteName)
        {
            var result = false;

            if (string.IsNullOrWhiteSpace(siteName))
            {
                return false;
            }

            using (var mgr = new ServerManager())
            {
                var site = mgr.Sites[siteName];

                if (site != null)
                {
                    switch (site.State)
                    {
                        case ObjectState.Starting:
                        case ObjectState.Started:
                            result = true;
                            break;
                        case ObjectState.Stopping:
                        case ObjectState.Stopped:
                            if (site.Start() == ObjectState.Started)
                            {
                                result = true;
                            }
                            break;
                    }
                }
            }
            return result;
        }
        private static bool StopSite(string siteName)
        {
            var result = false;

            if (string.IsNullOrWhiteSpace(siteName))
            {
                return false;
            }

            using (var mgr = new ServerManager())
            {
                var site = mgr.Sites[siteName];

                if (site != null)
                {
                    switch (site.State)
                    {
                        case ObjectState.Starting:
                        case ObjectState.Started:
                            if (site.Stop() == ObjectState.Stopped)
                            {
                                result = true;
                            }
                            break;
                        case ObjectState.Stopping:
                        case ObjectState.Stopped:
                            result = true;
                            break;
                    }
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
        private static bool QuerySitePhysicalPath(string siteName)
        {
            var result = false;

            if (string.IsNullOrWhiteSpace(siteName))
            {
                return false;
            }

            using (var mgr = new ServerManager())
            {
                var site = mgr.Sites[siteName];
                if (site != null)
                {
                    Console.WriteLine(site.Applications["/"].VirtualDirectories["/"].PhysicalPath);
                    result = true;
                }
            }

            return result;
        }
        private static bool QuerySitePhysicalPath(string siteName, DirectoryInfo directory)
        {
            var result = false;

            if (string.IsNullOrWhiteSpace(siteName))
            {
                return false;
            }

            using (var mgr = new ServerManager())
            {
                var site = mgr.Sites[siteName];
                if (site != null)
                {
                    if (!directory.Exists)
                    {
                        directory = new DirectoryInfo(Directory.GetCurrentDirectory());
                    }
                    var pp = site.Applications["/"].VirtualDirectories["/"].PhysicalPath;
                    File.WriteAllText(Path.Combine(directory.FullName, QuerySitePhysicalPathOutputFileName), pp, Encoding.UTF8);
                    result = true;
                }
            }

            return result;
        }

        private static bool QueryVirtualDirectoryPhysicalPath(string siteName, string virtualDirectoryName)
        {
            var result = false;

            if (string.IsNullOrWhiteSpace(siteName))
            {
                return false;
            }

            using (var mgr = new ServerManager())
            {
                var virtualDirectory = mgr.Sites[siteName]?.Applications["/"].VirtualDirectories[virtualDirectoryName];
                if (virtualDirectory != null)
                {
                    Console.WriteLine(virtualDirectory.PhysicalPath);
                    result = true;
                }
            }

            return result;
        }
        private static bool QueryVirtualDirectoryPhysicalPath(string siteName, string virtualDirectoryName, DirectoryInfo directory)
        {
            var result = false;

            if (string.IsNullOrWhiteSpace(siteName))
            {
                return false;
            }

            using (var mgr = new ServerManager())
            {
                var virtualDirectory = mgr.Sites[siteName]?.Applications["/"]?.VirtualDirectories[virtualDirectoryName];
                if (virtualDirectory != null)
                {
                    if (!directory.Exists)
                    {
                        directory = new DirectoryInfo(Directory.GetCurrentDirectory());
                    }
                    var pp = virtualDirectory.PhysicalPath;
                    File.WriteAllText(Path.Combine(directory.FullName, QuerySitePhysicalPathOutputFileName), pp, Encoding.UTF8);
                    result = true;
                }
            }

            return result;
        }

        /* Authentication */
        private static bool EnableWindowsAuthentication(ServerManager mgr, Site site, Application newApp)
        {
            var windowsAuthentication = mgr.GetApplicationHostConfiguration()?.GetSection("system.webServer/security/authentication/windowsAuthentication", site.Name + newApp.Path);
            if (windowsAuthentication != null)
            {
                windowsAuthentication.SetAttributeValue("enabled", true);
                return true;
            }
            return false;
        }

        /* Output/Log */
        private static void WriteToLog(string logFilePath, string msg)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(logFilePath))
                {
                    File.AppendAllText(logFilePath, msg);
                }
            }
            catch { /* allow for use when not elevated */ }
        }
        private static void DeleteLogFile(string logFilePath)
        {
            try
            {
                if (File.Exists(logFilePath))
                {
                    File.Delete(logFilePath);
                }
            }
            catch { /* allow for use when not elevated */ }
        }
    }
}
