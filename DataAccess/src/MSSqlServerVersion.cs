namespace TalvoNix.DataAccess
{
	/// <summary>
	/// The release of the database server; Unknown when it cannot be told.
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
