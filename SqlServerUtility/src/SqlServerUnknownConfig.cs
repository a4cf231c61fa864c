/*
 * Chosen when the version is not recognized and the instance is not the default; ReadSettings
 * always fails, so LoadSqlConfig returns false.
 */
namespace SqlServerUtility
{
    public class SqlServerUnknownConfig : SqlServerConfig
    {
        public SqlServerUnknownConfig(string instanceName) : base(instanceName)
        {
        }

        public override bool IsSqlVersionSupported
        {
            get
            {
                return false;
            }
        }

        override public bool ReadSettings()
        {
            return false;
        }
    }
}
