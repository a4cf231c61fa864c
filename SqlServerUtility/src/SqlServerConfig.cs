/*
 * Base for the per-version SQL Server configurations: it holds the instance name and the
 * credentials the SMO helper connects with, and derives the Windows service name and connection
 * host from the instance name. Its defaults describe a server that cannot be changed. The state
 * properties report true and ignore assignments, the Can properties report false, and the action
 * methods return false. A subclass that overrides nothing therefore looks fully configured but
 * unmodifiable. Only ReadSettings must be supplied.
 */
using System;

namespace SqlServerUtility
{
    public abstract class SqlServerConfig
    {
        private string mInstanceName;
        private string mUserName;
        private string mPassword;

        protected SqlServerConfig(string instanceName)
        {
            mInstanceName = instanceName;
        }

        public abstract bool ReadSettings();

        public string InstanceName
        {
            get
            {
                return mInstanceName;
            }
        }

        public virtual bool IsSqlVersionSupported
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// UserName and Password are set through Configuration's DatabaseUser and DatabasePassword
        /// setters and are used for SQL-authenticated connections.
        /// </summary>
        public string UserName
        {
            get
            {
                return mUserName;
            }
            set
            {
                mUserName = value;
            }
        }

        public string Password
        {
            get
            {
                return mPassword;
            }
            set
            {
                mPassword = value;
            }
        }

        public virtual string DefaultUserName
        {
            get
            {
                return "sa";
            }
        }

        public virtual string DefaultPassword
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Both default-instance spellings are matched ignoring case and returned unchanged. A
        /// named instance "INST1" gives service "MSSQL$INST1".
        /// </summary>
        public virtual string ServiceName
        {
            get
            {
                if( System.String.Compare( "MSSQL$SERVER", InstanceName, true) == 0
                    || System.String.Compare( "MSSQLSERVER", InstanceName, true ) == 0)
                {
                    return InstanceName;
                }

                return System.String.Format("MSSQL${0}", InstanceName);
            }
        }

        /// <summary>
        /// Maps the instance to the host string SMO connects to: the default instance gives
        /// "(local)", and "INST1" gives "(local)\INST1".
        /// </summary>
        public virtual string HostName
        {
            get
            {
                if( System.String.Compare( "MSSQL$SERVER", InstanceName, true) == 0
                    || System.String.Compare( "MSSQLSERVER", InstanceName, true) == 0)
                {
                    return "(local)";
                }

                return System.String.Format("(local)\\{0}", InstanceName);
            }
        }

        public virtual bool IsWindowsAuthentication
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// The state defaults report true, so the UI has nothing to offer, and setters are no-ops
        /// because there is no field to store into.
        /// </summary>
        public virtual bool IsMixedModeEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public virtual bool IsTraceFlagSet
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public virtual bool IsTcpIpEnabled
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public virtual bool CanEnableMixedMode
        {
            get
            {
                return false;
            }
        }

        public virtual bool CanSetTraceFlags
        {
            get
            {
                return false;
            }
        }

        public virtual bool CanEnableTcpIp
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Defaults to true even though the base CreateBBUser only returns false; the version
        /// classes override both.
        /// </summary>
        public virtual bool CanCreateBBUser
        {
            get
            {
                return true;
            }
        }

        public virtual bool EnableMixedMode()
        {
            return false;
        }

        public virtual bool SetTraceFlags()
        {
            return false;
        }

        public virtual bool EnableTcpIp()
        {
            return false;
        }

        public virtual bool CreateBBUser()
        {
            return false;
        }

        public virtual bool TestConnection()
        {
            return false;
        }
    }
}
