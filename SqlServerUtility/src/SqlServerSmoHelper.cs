/*
 * Static SQL Server operations behind SqlServer2005Config and SqlServer2008Config. The login mode
 * and logins go through an SMO Server connected to the instance. The service startup parameters
 * and the TCP protocol go through the WMI ManagedComputer from SqlServerManager. ReadSettings and
 * TestConnection turn failures into false. EnableMixedMode, SetTraceFlags and EnableTcpIp either
 * return true or let exceptions reach the caller. CreateBBUser throws on a failed connect but
 * reports later failures with a message box.
 */
#region Using Directives
using System;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Wmi;
using System.Windows.Forms;
#endregion

namespace SqlServerUtility
{
    internal class SqlServerSmoHelper
    {
        /// <summary>
        /// Written into the service startup parameters as "-T1802".
        /// </summary>
        internal const int TraceFlag = 1802;

        /// <summary>
        /// Reads three facts separately: the login mode from the engine, the trace flag from the
        /// service startup parameters, and the "Tcp" protocol from the instance found first under
        /// the 32-bit provider, then the 64-bit one. The trace check is a case-insensitive
        /// substring search, so "-t1802" anywhere in the parameters counts. Any exception is logged
        /// to the event log and makes the result false.
        /// </summary>
        public static bool ReadSettings(SqlServerConfig config, out bool isMixedModeEnabled, out bool isTraceFlagSet, out bool isTcpEnabled)
        {
            bool bResult = true;

            isMixedModeEnabled = isTraceFlagSet = isTcpEnabled = false;

            Server sqlServer = null;
            try
            {
                sqlServer = new Server(Environment.MachineName + "\\" + config.InstanceName);
                isMixedModeEnabled = (sqlServer.Settings.LoginMode == ServerLoginMode.Mixed);

                ManagedComputer mc = SqlServerManager.GetManagedComputer(Environment.MachineName, ProviderArchitecture.Default);
                string currentParameters
                    = mc.Services[config.ServiceName].StartupParameters ?? string.Empty;
                string[] parameters = currentParameters.Split(new char[] { ';' });
                string flag = string.Format("-T{0}", TraceFlag);
                isTraceFlagSet = (currentParameters.IndexOf(flag, StringComparison.InvariantCultureIgnoreCase) > -1);

                var serverInstance = GetServerInstance(config.InstanceName);
                isTcpEnabled = serverInstance.ServerProtocols["Tcp"].IsEnabled;
            }
            catch (Exception exc)
            {
                bResult = false;
                System.Diagnostics.EventLog.WriteEntry("SQL Server Utility", exc.Message, System.Diagnostics.EventLogEntryType.Error);
            }
            finally
            {
                try
                {
                    sqlServer.ConnectionContext.Disconnect();
                }
                catch
                {
                }
            }
            return bResult;
        }

        /// <summary>
        /// If the first Refresh fails, a fresh Server object is tried once more; a second failure
        /// propagates after the disconnect. Alter runs only when the mode is not already Mixed, and
        /// the result is true whenever no exception occurs.
        /// </summary>
        public static bool EnableMixedMode(SqlServerConfig config)
        {
            bool bResult = false;

            string instanceName = Environment.MachineName + "\\" + config.InstanceName;

            Server sqlServer = new Server(instanceName);
            try
            {
                try
                {
                    sqlServer.Refresh();
                }
                catch
                {
                    sqlServer = new Server(instanceName);
                    sqlServer.Refresh();
                }
                if (sqlServer.Settings.LoginMode != ServerLoginMode.Mixed)
                {
                    sqlServer.Settings.LoginMode = ServerLoginMode.Mixed;
                    sqlServer.Settings.Alter();
                }
                bResult = true;
            }
            finally
            {
                try
                {
                    sqlServer.ConnectionContext.Disconnect();
                }
                catch
                {
                }
            }

            return bResult;
        }

        public static bool SetTraceFlags(SqlServerConfig config)
        {
            ManagedComputer mc = SqlServerManager.GetManagedComputer(Environment.MachineName, ProviderArchitecture.Default);
            Service sqlServerService = mc.Services[config.ServiceName];
            // Refresh ensures the current startup parameters are read before appending to them.
            sqlServerService.Refresh();

            string currentParameters
               = sqlServerService.StartupParameters ?? string.Empty;
            string[] parameters = currentParameters.Split(new char[] { ';' });

            string flag = string.Format("-T{0}", TraceFlag);
            if( currentParameters.IndexOf( flag, StringComparison.InvariantCultureIgnoreCase ) < 0)
            {
                // Appends with a separator: "-dmaster.mdf;-eERRORLOG" becomes
                // "-dmaster.mdf;-eERRORLOG;-T1802", and empty parameters become ";-T1802".
                sqlServerService.StartupParameters = string.Format("{0};{1}", currentParameters, flag);
                sqlServerService.Alter();
            }
            return true;
        }

        /// <summary>
        /// Refresh loads the protocol's current state so Alter runs only when TCP is really off. A
        /// null instance from GetServerInstance surfaces as an exception, not as false.
        /// </summary>
        public static bool EnableTcpIp(SqlServerConfig config)
        {
            var serverInstance = GetServerInstance(config.InstanceName);
            ServerProtocol tcpIpProtocol = serverInstance.ServerProtocols["Tcp"];
            tcpIpProtocol.Refresh();

            if (!tcpIpProtocol.IsEnabled)
            {
                tcpIpProtocol.IsEnabled = true;
                tcpIpProtocol.Alter();
            }

            return true;
        }

        /// <summary>
        /// Any existing login of this name is dropped and recreated, so it always ends up with
        /// Configuration's BBUserPassword and sysadmin rights. A connect failure throws before the
        /// try block.
        /// </summary>
        public static bool CreateBBUser(SqlServerConfig config)
        {
            bool bResult = false;
            //create new login
            Server server = new Server();
            // The host comes from config.HostName, for example "(local)\INST1", and the
            // authentication choice comes from the config's IsWindowsAuthentication that
            // Configuration pushed in.
            server.ConnectionContext.ServerInstance = config.HostName;
            if (config.IsWindowsAuthentication)
            {
                server.ConnectionContext.LoginSecure = true;
            }
            else
            {
                server.ConnectionContext.LoginSecure = false;
                server.ConnectionContext.Login = config.UserName;
                server.ConnectionContext.Password = config.Password;
            }
            server.ConnectionContext.Connect();

            Login user = server.Logins["bidbuilduser"];
            try
            {
                if (user != null)
                {
                    user.Drop();
                }
                user = new Login(server, "bidbuilduser");
                // Policy enforcement is turned off so that Create accepts the configured password
                // whatever the server's password policy is.
                user.PasswordPolicyEnforced = false;
                user.LoginType = LoginType.SqlLogin;
                user.Create(Configuration.Instance.BBUserPassword);
                user.AddToRole("sysadmin");
                user.Alter();
                bResult = true;
            }
            catch
            {
                // Reached on any failure while dropping, creating or granting the role. If Create
                // succeeded before the failure, the login remains without the sysadmin role, and
                // false is returned.
                MessageBox.Show("The 'bidbuilduser' already exists.", "Attention");
            }

            return bResult;
        }

        /// <summary>
        /// Takes the authentication mode from Configuration.Instance rather than from config, but
        /// the credentials from config. Any failure is written to the console and gives false.
        /// </summary>
        public static bool TestConnection(SqlServerConfig config)
        {
            bool result = false;
            try
            {
                Server server = new Server();
                server.ConnectionContext.ServerInstance = config.HostName;
                if (Configuration.Instance.IsWindowsAuthentication)
                {
                    server.ConnectionContext.LoginSecure = true;
                }
                else
                {
                    server.ConnectionContext.LoginSecure = false;
                    server.ConnectionContext.Login = config.UserName;
                    server.ConnectionContext.Password = config.Password;
                }
                server.ConnectionContext.Connect();
                result = true;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }

            return result;
        }

        public static ServerInstance GetServerInstance(string instanceName)
        {
            // First, try to get 32-bit instance, if not found, try to get 64-bit.
            ServerInstance result = GetServerInstance(instanceName, ProviderArchitecture.Use32bit);
            if (result == null)
            {
                result = GetServerInstance(instanceName, ProviderArchitecture.Use64bit);
            }

            return result;
        }

        /// <summary>
        /// GetManagedComputer throws when no WMI namespace connects, so in that case the 64-bit
        /// fallback in the caller is not reached.
        /// </summary>
        private static ServerInstance GetServerInstance(string instanceName, ProviderArchitecture architecture)
        {
            ManagedComputer mc = SqlServerManager.GetManagedComputer(System.Environment.MachineName, architecture);
            return mc.ServerInstances[instanceName];
        }
    }
}
