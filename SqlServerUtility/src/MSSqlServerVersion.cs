namespace SqlServerUtility
{
    /// <summary>
    /// SQL Server releases, oldest first. CreateSqlConfig compares them by order: every value above
    /// V2005 gets the 2008 config, so Unknown sorts first and an unreadable version falls through to
    /// the 2005 config (default instance) or the unknown config.
    /// </summary>
    public enum MSSqlServerVersion
    {
        Unknown,
        V2000,
        V2005,
        V2008,
        V2008R2,
        V2012,
        V2014,
        V2016,
        V2017,
        V2019
    }
}
