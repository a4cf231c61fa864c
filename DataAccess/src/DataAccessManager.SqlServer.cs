using System;
using System.Data.SqlClient;
using System.Reflection;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.DataAccess
{
	/// <summary>
	/// A connection (and transaction) to one database of the SQL Server the configuration names, with
	/// the prefix that qualifies the database's tables in a command ("[Name].dbo."). A context that
	/// opened its own connection closes it when disposed.
	/// </summary>
	public class ConnectionContext : IDisposable
	{
		private readonly bool mOwnsConnection;

		internal ConnectionContext(string database, SqlConnection connection, SqlTransaction transaction, bool ownsConnection)
		{
			Connection = connection;
			Transaction = transaction;
			TablePrefix = "[" + database + "].dbo.";
			mOwnsConnection = ownsConnection;
		}

		public SqlConnection Connection { get; private set; }
		public SqlTransaction Transaction { get; private set; }
		public string TablePrefix { get; private set; }

		public void Dispose()
		{
			if (mOwnsConnection && Connection != null)
			{
				Connection.Dispose();
			}
			Connection = null;
		}
	}

	public abstract partial class DatabaseServer
	{
		/// <summary>The name of the system database.</summary>
		public static string BidMasterDatabaseName
		{
			get { return "BidMaster"; }
		}
	}

	public static partial class DataAccessManager
	{
		private static readonly object mDatabaseWorkLock = new object();

		/// <summary>
		/// A context on the database: on the given connection and transaction, or (none given) on a new
		/// connection to the SQL Server of the configuration, opened here.
		/// </summary>
		public static ConnectionContext GetConnectionContext(string database, SqlConnection connection, SqlTransaction transaction)
		{
			if (connection != null)
			{
				return new ConnectionContext(database, connection, transaction, false);
			}
			SqlConnection ownConnection = new SqlConnection(GetSqlConnectionString(database));
			ownConnection.Open();
			return new ConnectionContext(database, ownConnection, null, true);
		}

		private static string GetSqlConnectionString(string database)
		{
			AppConfiguration configuration = AppConfiguration.Instance;
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
			builder.DataSource = String.IsNullOrEmpty(configuration.DBInstanceName) ? configuration.DBHost : configuration.DBHost + "\\" + configuration.DBInstanceName;
			builder.InitialCatalog = database;
			builder.UserID = configuration.DatabaseUser;
			builder.Password = configuration.DatabasePassword;
			return builder.ConnectionString;
		}

		public static SqlCommand CreateSqlCommand()
		{
			return new SqlCommand();
		}

		public static SqlCommand CreateSqlCommand(string text, SqlConnection connection)
		{
			return new SqlCommand(text, connection);
		}

		/// <summary>A command with the text on the context's connection and transaction.</summary>
		public static SqlCommand CreateSqlCommand(string text, ConnectionContext context)
		{
			return new SqlCommand(text, context.Connection, context.Transaction);
		}

		/// <summary>
		/// Runs the named method of the target (or the static method of a type) with the arguments as
		/// database work: one such work at a time, on the caller's thread. Returns the method's result;
		/// its exception is thrown to the caller.
		/// </summary>
		public static object RequestDatabaseWork(object targetOrType, string methodName, params object[] args)
		{
			Type type = (targetOrType as Type) ?? targetOrType.GetType();
			object target = (targetOrType is Type ? null : targetOrType);
			int count = (args == null ? 0 : args.Length);
			MethodInfo method = null;
			for (Type t = type; t != null && method == null; t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (candidate.Name == methodName && candidate.GetParameters().Length == count && (target != null || candidate.IsStatic))
					{
						method = candidate;
						break;
					}
				}
			}
			if (method == null)
			{
				throw new MissingMethodException(type.FullName, methodName);
			}
			lock (mDatabaseWorkLock)
			{
				try
				{
					return method.Invoke(target, args);
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
					throw;
				}
			}
		}
	}
}
