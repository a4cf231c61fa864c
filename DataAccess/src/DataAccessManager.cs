using System;
using System.Data;
using System.IO;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.DataAccess
{
	/// <summary>
	/// Access to the databases the product names (a job, "HDLibrary", ...). SQL Server cannot run here,
	/// so each database is one DataSet, kept as one XML file with its schema in the jobs folder
	/// (AppConfiguration.LocalDatabasesPath).
	/// </summary>
	public static partial class DataAccessManager
	{
		private const string kDatabaseFileExtension = ".xml";

		/// <summary>
		/// The text ("'{0}' is not a valid value for {1}.") the program gives for a column value that
		/// is not valid.
		/// </summary>
		public static string InvalidColumnValueError { get; set; }

		/// <summary>
		/// The date a date column holds when no date was set (a missing value reads as this too).
		/// </summary>
		public static readonly DateTime EmptyDateTime = DateTime.MinValue;

		#region Safe values

		/// <summary>
		/// A Guid from a column value; DBNull, null or anything that is not a Guid gives Guid.Empty.
		/// </summary>
		public static Guid GetSafeDbGuid(object value)
		{
			if (value is Guid)
			{
				return (Guid)value;
			}
			if (value is string && Guid.TryParse((string)value, out Guid parsed))
			{
				return parsed;
			}
			return Guid.Empty;
		}

		/// <summary>The Guid a Guid column holds when it refers to nothing.</summary>
		public static readonly Guid EmptyGuid = Guid.Empty;

		/// <summary>A string from a column value; DBNull or null gives an empty string.</summary>
		public static string GetSafeDbString(object value)
		{
			return (value == null || value is DBNull ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>An int from a column value; DBNull or null gives 0.</summary>
		public static int GetSafeDbInt(object value)
		{
			return (value == null || value is DBNull ? 0 : Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>A double from a column value; DBNull or null gives 0.</summary>
		public static double GetSafeDbDouble(object value)
		{
			return (value == null || value is DBNull ? 0.0 : Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>A bool from a column value; DBNull or null gives false.</summary>
		public static bool GetSafeDbBool(object value)
		{
			return (value == null || value is DBNull ? false : Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The value as a quoted literal for a filter expression (DataTable.Select): its text in single
		/// quotes, quotes inside doubled.
		/// </summary>
		public static string PrepForSql(object value)
		{
			return "'" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
		}

		#endregion

		#region Databases

		/// <summary>
		/// The file that holds the database: &lt;jobs folder&gt;\&lt;database&gt;.xml.
		/// </summary>
		private static string GetDatabaseFileName(string database)
		{
			return Path.Combine(AppConfiguration.Instance.LocalDatabasesPath, database + kDatabaseFileExtension);
		}

		/// <summary>
		/// Reads the database's DataSet with the schema it was saved with; null when no file exists.
		/// </summary>
		public static DataSet LoadDataSet(string database)
		{
			string fileName = GetDatabaseFileName(database);
			if (!File.Exists(fileName))
			{
				return null;
			}

			DataSet dataSet = new DataSet(database);
			dataSet.ReadXml(fileName, XmlReadMode.ReadSchema);
			dataSet.AcceptChanges();
			return dataSet;
		}

		/// <summary>
		/// The table of the database (only the rows the filter expression lets through, when one is
		/// given); null when the database or the table does not exist.
		/// </summary>
		public static DataTable LoadTable(string database, string tableName, string filter = null)
		{
			DataSet dataSet = LoadDataSet(database);
			DataTable table = (dataSet == null || !dataSet.Tables.Contains(tableName) ? null : dataSet.Tables[tableName]);
			if (table == null || string.IsNullOrEmpty(filter))
			{
				return table;
			}
			DataTable filtered = table.Clone();
			foreach (DataRow row in table.Select(filter))
			{
				filtered.ImportRow(row);
			}
			filtered.AcceptChanges();
			return filtered;
		}

		/// <summary>
		/// Writes the DataSet, schema included, as the file of the database its DataSetName names.
		/// </summary>
		public static void SaveDataSet(DataSet dataSet)
		{
			string fileName = GetDatabaseFileName(dataSet.DataSetName);
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			dataSet.WriteXml(fileName, XmlWriteMode.WriteSchema);
			dataSet.AcceptChanges();
		}

		#endregion
	}
}
