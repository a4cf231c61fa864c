/*
 * Configuration for instances that SqlServerManager classifies as SQL Server 2005, or for the
 * default instance when its version is not newer. The three server-side flags are cached in
 * fields: ReadSettings fills them from the live server, and each change method updates its flag
 * only after the helper succeeds. IsWindowsAuthentication is only stored here; Configuration
 * pushes it in, and CreateBBUser reads it. All real work is delegated to SqlServerSmoHelper.
 */
namespace SqlServerUtility
{
    public class SqlServer2005Config : SqlServerConfig
    {
        private bool mIsWindowsAuthentication;
        private bool mIsMixedModeEnabled;
        private bool mIsTraceFlagSet;
        private bool mIsTcpIpEnabled;

        public SqlServer2005Config(string instanceName) : base(instanceName)
        {
        }

        override public bool ReadSettings()
        {
            // The helper first clears all three flags and then sets them one by one, so after a
            // failure the flags read before it keep their values and the rest stay false.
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
        /// Tied to mixed mode because the helper creates a SQL login, which cannot sign in under
        /// Windows-only authentication.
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
            // The helper is called only while the cached flag is false. The method returns false
            // both when mixed mode is already on and when the helper reports failure. Exceptions
            // from the helper pass through and leave the flag unchanged. SetTraceFlags and
            // EnableTcpIp follow the same rule.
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
