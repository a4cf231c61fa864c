using System;
using System.Data.SqlClient;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.DataAccess
{
	/// <summary>
	/// Direct connections to the SQL Server databases (a job, "HDLibrary" with the timesheet warehouse
	/// tables) for the first-commit code that runs its own SQL. SQL Server cannot run here; these paths
	/// work only where the configured server (AppConfiguration DBHost\DBInstanceName) can be reached.
	/// </summary>
	public static partial class DataAccessManager
	{
		/// <summary>
		/// True when this process may open database connections itself; false in a process that must
		/// hand its database work to the BID server (RequestDatabaseWork).
		/// </summary>
		public static bool IsDatabaseConnectionAllowed { get; set; } = true;

		/// <summary>
		/// A connection to the database of that name on the configured server, opened when isOpen, with
		/// connection pooling when isPooled. Give it back through CloseDatabaseConnection.
		/// </summary>
		public static SqlConnection GetDatabaseConnection(string database, bool isOpen, bool isPooled)
		{
			AppConfiguration config = AppConfiguration.Instance;
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
			builder.DataSource = (string.IsNullOrEmpty(config.DBInstanceName) ? config.DBHost : config.DBHost + "\\" + config.DBInstanceName);
			builder.InitialCatalog = database;
			if (string.IsNullOrEmpty(config.DatabaseUser))
			{
				builder.IntegratedSecurity = true;
			}
			else
			{
				builder.UserID = config.DatabaseUser;
				builder.Password = config.DatabasePassword;
			}
			builder.Pooling = isPooled;

			SqlConnection connection = new SqlConnection(builder.ConnectionString);
			if (isOpen)
			{
				connection.Open();
			}
			return connection;
		}

		/// <summary>Closes and disposes a connection GetDatabaseConnection gave; null is left alone.</summary>
		public static void CloseDatabaseConnection(SqlConnection connection)
		{
			if (connection != null)
			{
				connection.Close();
				connection.Dispose();
			}
		}

		/// <summary>A DateTime from a column value; DBNull, null or anything that is not a date gives EmptyDateTime.</summary>
		public static DateTime GetSafeDbDateTime(object value)
		{
			return (value is DateTime ? (DateTime)value : EmptyDateTime);
		}

		/// <summary>As GetSafeDbDateTime(object); isUtc: the stored date is UTC and is given as local time.</summary>
		public static DateTime GetSafeDbDateTime(object value, bool isUtc)
		{
			DateTime date = GetSafeDbDateTime(value);
			return (isUtc && date != EmptyDateTime ? DateTime.SpecifyKind(date, DateTimeKind.Utc).ToLocalTime() : date);
		}
	}
}
