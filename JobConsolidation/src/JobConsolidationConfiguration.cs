using System;
using System.IO;
using TalvoNix.CommonStrings;
using TalvoNix.UtilityServices.Configuration;

namespace JobConsolidation.Server.Configuration
{
    /// <summary>
    /// The job consolidation service's settings, kept in JobConsolidationConfig.xml (with
    /// JobConsolidationConfig.xsd) in the install folder as one row of the "Application" table,
    /// every value stored as text.
    /// </summary>
    public sealed class JobConsolidationConfiguration
    {
        #region Constants

        private const string kDataSetName = "JobConsolidationConfiguration";
        private const string kTableName = "Application";

        #endregion

        #region Fields

        private static readonly object mLock = new object();
        private static JobConsolidationConfiguration mInstance;

        private readonly SettingsTable mSettings;

        #endregion

        private JobConsolidationConfiguration()
        {
            mSettings = new SettingsTable(kDataSetName, kTableName);
        }

        /// <summary>
        /// The settings read from the file on first use (the defaults when there is none).
        /// </summary>
        public static JobConsolidationConfiguration Instance
        {
            get
            {
                lock (mLock)
                {
                    if (mInstance == null)
                    {
                        var configuration = new JobConsolidationConfiguration();
                        configuration.Load();
                        mInstance = configuration;
                    }
                    return mInstance;
                }
            }
        }

        #region Paths

        private string ConfigurationFilePath
        {
            get { return Path.Combine(AppConfiguration.Instance.InstallPath, Tokens.FoldersAndFiles.FileNameJobConsolidationConfiguration); }
        }

        private string ConfigurationSchemaFilePath
        {
            get { return Path.Combine(AppConfiguration.Instance.InstallPath, Tokens.FoldersAndFiles.FileNameJobConsolidationConfigurationSchema); }
        }

        #endregion

        #region Settings

        public bool IsReportWarehouseEnabled
        {
            get { return GetValue(nameof(IsReportWarehouseEnabled), false); }
            set { SetValue(nameof(IsReportWarehouseEnabled), value); }
        }

        public bool IsLibrarySyncEnabled
        {
            get { return GetValue(nameof(IsLibrarySyncEnabled), false); }
            set { SetValue(nameof(IsLibrarySyncEnabled), value); }
        }

        /// <summary>
        /// Jobs consolidated at the same time; 0 when not set.
        /// </summary>
        public int MaxConcurrentJobs
        {
            get { return GetValue(nameof(MaxConcurrentJobs), 0); }
            set { SetValue(nameof(MaxConcurrentJobs), value); }
        }

        /// <summary>
        /// The database server of the warehouse; empty for the one in the shared settings.
        /// </summary>
        public string DatabaseHost
        {
            get { return GetString(nameof(DatabaseHost), string.Empty); }
            set { SetString(nameof(DatabaseHost), value); }
        }

        public string DatabaseInstance
        {
            get { return GetString(nameof(DatabaseInstance), string.Empty); }
            set { SetString(nameof(DatabaseInstance), value); }
        }

        /// <summary>
        /// Empty for Windows authentication.
        /// </summary>
        public string DatabaseUser
        {
            get { return GetString(nameof(DatabaseUser), string.Empty); }
            set { SetString(nameof(DatabaseUser), value); }
        }

        public string DatabasePassword
        {
            get { return GetString(nameof(DatabasePassword), string.Empty); }
            set { SetString(nameof(DatabasePassword), value); }
        }

        /// <summary>
        /// The folder of the warehouse database as the database server sees it.
        /// </summary>
        public string DatabaseServerDatabasesPath
        {
            get { return GetString(nameof(DatabaseServerDatabasesPath), string.Empty); }
            set { SetString(nameof(DatabaseServerDatabasesPath), value); }
        }

        public string LocalDatabasesPath
        {
            get { return GetString(nameof(LocalDatabasesPath), string.Empty); }
            set { SetString(nameof(LocalDatabasesPath), value); }
        }

        #endregion

        #region Load and Save

        /// <summary>
        /// A file that can't be read is logged and the defaults stay.
        /// </summary>
        private void Load()
        {
            mSettings.Load(ConfigurationFilePath);
        }

        /// <summary>
        /// Writes the settings file and its schema.
        /// </summary>
        public void Save()
        {
            mSettings.Save(ConfigurationFilePath, ConfigurationSchemaFilePath);
        }

        private string GetString(string name, string defaultValue)
        {
            return mSettings.GetString(name, defaultValue);
        }

        private void SetString(string name, string value)
        {
            mSettings.SetString(name, value);
        }

        private T GetValue<T>(string name, T defaultValue)
        {
            return mSettings.GetValue(name, defaultValue);
        }

        private void SetValue<T>(string name, T value)
        {
            mSettings.SetValue(name, value);
        }

        #endregion
    }
}
