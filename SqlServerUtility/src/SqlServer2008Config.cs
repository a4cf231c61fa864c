/*
 * Configuration returned by SqlServerManager for any instance whose registry version is newer than
 * 2005, which covers 2008 through 2019 under one class. Cached fields hold mixed mode, the
 * trace-flag startup parameter and the TCP protocol state. ReadSettings refreshes all three
 * through SqlServerSmoHelper. The Enable and Set methods change the server only when their cached
 * flag is false and mark it true on success. IsWindowsAuthentication is stored for CreateBBUser,
 * and Configuration keeps it in sync.
 */
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Wmi;

namespace SqlServerUtility
{
    public class SqlServer2008Config : SqlServerConfig
    {
        private bool mIsWindowsAuthentication;
        private bool mIsMixedModeEnabled;
        private bool mIsTraceFlagSet;
        private bool mIsTcpIpEnabled;

        public SqlServer2008Config(string instanceName) : base(instanceName)
        {
        }

        override public bool ReadSettings()
        {
            // Overwrites all three cached flags. Whatever the helper could not read before an
            // error stays false, and the call then returns false.
            return SqlServerSmoHelper.ReadSettings(this, out mIsMixedModeEnabled, out mIsTraceFlagSet, out mIsTcpIpEnabled);
        }

        public override string DefaultPassword
        {
            get { return "<DEFAULT_PASSWORD>"; }
        }

        override public bool IsWindowsAuthentication
        {
            get { return mIsWindowsAuthentication; }
            set { mIsWindowsAuthentication = value; }
        }
        override public bool CanEnableMixedMode
        {
            get { return true; }
        }

        override public bool CanSetTraceFlags
        {
            get { return true; }
        }

        override public bool CanEnableTcpIp
        {
            get { return true; }
        }

        /// <summary>
        /// Creating the login only makes sense once mixed mode is on, since the helper creates a
        /// SQL-authenticated login.
        /// </summary>
        override public bool CanCreateBBUser
        {
            get { return this.IsMixedModeEnabled; }
        }

        override public bool IsMixedModeEnabled
        {
            get { return mIsMixedModeEnabled; }
            set { mIsMixedModeEnabled = value; }
        }

        override public bool IsTraceFlagSet
        {
            get { return mIsTraceFlagSet; }
            set { mIsTraceFlagSet = value; }
        }

        override public bool IsTcpIpEnabled
        {
            get { return mIsTcpIpEnabled; }
            set { mIsTcpIpEnabled = value; }
        }

        override public bool EnableMixedMode()
        {
            bool bResult = false;
            // Short-circuits: when the flag is already true the helper is not called and false is
            // returned, so callers cannot tell "already enabled" from "failed". Helper exceptions
            // propagate with the flag unchanged.
            if (!mIsMixedModeEnabled && SqlServerSmoHelper.EnableMixedMode(this))
            {
                bResult = true;
                mIsMixedModeEnabled = true;
            }
            return bResult;
        }

        override public bool SetTraceFlags()
        {
            bool bResult = false;
            // Same rule as EnableMixedMode: the helper runs only when the cached flag is false.
            if (!mIsTraceFlagSet && SqlServerSmoHelper.SetTraceFlags(this))
            {
                bResult = true;
                mIsTraceFlagSet = true;
            }
            return bResult;
        }

        override public bool EnableTcpIp()
        {
            bool bResult = false;
            if (!mIsTcpIpEnabled && SqlServerSmoHelper.EnableTcpIp(this))
            {
                bResult = true;
                mIsTcpIpEnabled = true;
            }
            return bResult;
        }

        /// <summary>
        /// No capability check here; callers are expected to consult CanCreateBBUser first.
        /// </summary>
        override public bool CreateBBUser()
        {
            return SqlServerSmoHelper.CreateBBUser(this);
        }

        override public bool TestConnection()
        {
            return SqlServerSmoHelper.TestConnection(this);
        }
    }
}
