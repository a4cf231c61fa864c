using System;
using System.Data;
using System.Globalization;
using System.IO;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// Settings kept as one row of a DataSet table, every value stored as text, read from and written to
    /// an XML settings file with its schema (AppConfiguration, the job consolidation settings).
    /// </summary>
    public sealed class SettingsTable
    {
        private readonly DataTable mTable;

        public SettingsTable(string dataSetName, string tableName)
        {
            var dataSet = new DataSet(dataSetName);
            mTable = dataSet.Tables.Add(tableName);
        }

        /// <summary>
        /// False when there is no settings file; a file that can't be read is logged and the
        /// defaults stay.
        /// </summary>
        public bool Load(string filePath)
        {
            if (!File.Exists(filePath)) return false;
            try
            {
                lock (mTable)
                {
                    // Every value is text, so the columns are taken from the file itself.
                    mTable.DataSet.ReadXml(filePath, XmlReadMode.InferSchema);
                }
            }
            catch (Exception ex)
            {
                LogManager.Log(ex);
            }
            return true;
        }

        /// <summary>
        /// Writes the settings file and its schema.
        /// </summary>
        public void Save(string filePath, string schemaFilePath)
        {
            lock (mTable)
            {
                mTable.DataSet.WriteXmlSchema(schemaFilePath);
                mTable.DataSet.WriteXml(filePath);
            }
        }

        public string GetString(string name, string defaultValue)
        {
            lock (mTable)
            {
                if (mTable.Rows.Count == 0 || !mTable.Columns.Contains(name)) return defaultValue;
                var value = mTable.Rows[0][name];
                return value == null || Convert.IsDBNull(value) ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public void SetString(string name, string value)
        {
            lock (mTable)
            {
                if (!mTable.Columns.Contains(name)) mTable.Columns.Add(name, typeof(string));
                if (mTable.Rows.Count == 0) mTable.Rows.Add(mTable.NewRow());
                mTable.Rows[0][name] = (object)value ?? DBNull.Value;
            }
        }

        /// <summary>
        /// A stored text that does not convert gives the default.
        /// </summary>
        public T GetValue<T>(string name, T defaultValue)
        {
            var text = GetString(name, null);
            if (string.IsNullOrEmpty(text)) return defaultValue;
            try
            {
                if (typeof(T).IsEnum) return (T)Enum.Parse(typeof(T), text, true);
                return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public void SetValue<T>(string name, T value)
        {
            SetString(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
