using System;
using System.IO;
using TalvoNix.CommonStrings;
using TalvoNix.Hosting;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// The program's settings, kept in Configuration.xml (with ConfigurationSchema.xsd) in the install
    /// folder as one row of the "Application" table, every value stored as text.
    /// </summary>
    public sealed class AppConfiguration
    {
        #region Constants

        private const string kDataSetName = "Configuration";
        private const string kTableName = "Application";
        private const string kInstallModeNetwork = "Network";
        private const string kInstallModeStandalone = "Standalone";
        private const string kDefaultLanguage = "en-US";
        private const int kDefaultQuantityPrecision = 2;

        #endregion

        #region Fields

        private static readonly object mLock = new object();
        private static AppConfiguration mInstance;
        private static bool mIsNetworkModeForced;

        private readonly SettingsTable mSettings;
        private LicenseUsage mLicenseUsage;

        #endregion

        #region Events

        public event EventHandler<CurrentDisplayCurrencyChangedEventArgs> CurrentDisplayCurrencyChanged;

        public event EventHandler<UnitOfMeasureViewModeUpdatedEventArgs> UnitOfMeasureViewModeUpdated;

        public event EventHandler<AccruedCostsModeUpdatedEventArgs> AccruedCostsModeUpdated;

        #endregion

        private AppConfiguration()
        {
            mSettings = new SettingsTable(kDataSetName, kTableName);
        }

        #region Static Members

        /// <summary>
        /// The settings of this process. Before Initialize, the first use reads the file as it is
        /// (or takes the defaults) without writing it.
        /// </summary>
        public static AppConfiguration Instance
        {
            get
            {
                lock (mLock)
                {
                    if (mInstance == null)
                    {
                        var configuration = new AppConfiguration();
                        configuration.Load();
                        mInstance = configuration;
                    }
                    return mInstance;
                }
            }
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// True when ForceNetworkMode was given arguments.
        /// </summary>
        public static bool IsLaunchedWithCommandLineOptions { get; private set; }

        /// <summary>
        /// The version of the program that runs, e.g. "12.1.0.0".
        /// </summary>
        public static string DisplayVersion
        {
            get { return AssemblyHelper.SafeGetEntryAssembly()?.Version?.ToString() ?? string.Empty; }
        }

        /// <summary>
        /// Makes this process a network deployment whatever the settings file says (the setting itself
        /// is not changed).
        /// </summary>
        public static void ForceNetworkMode(string[] args)
        {
            mIsNetworkModeForced = true;
            IsLaunchedWithCommandLineOptions = args != null && args.Length > 0;
        }

        /// <summary>
        /// Reads the settings file, writing it with the defaults when there is none (isNew is then
        /// true), and starts the log file logFileName in the Logs folder of the install path;
        /// isWatchingLogOptions starts the watch on the registry log switches.
        /// </summary>
        public static void Initialize(LicenseUsage licenseUsage, bool isWatchingLogOptions, string logFileName, out bool isNew)
        {
            var configuration = new AppConfiguration();
            isNew = !configuration.Load();
            configuration.mLicenseUsage = licenseUsage;
            if (isNew)
            {
                // A new file holds every setting with its default, so it can be read and edited
                // as it is.
                foreach (var property in typeof(AppConfiguration).GetProperties())
                {
                    if (property.CanRead && property.CanWrite) property.SetValue(configuration, property.GetValue(configuration));
                }
                configuration.Save();
            }

            lock (mLock)
            {
                mInstance = configuration;
                IsInitialized = true;
            }

            LogManager.Initialize(configuration.LogsPath, logFileName);
            LogManager.IsWatchingRegistryLogOptions = isWatchingLogOptions;
        }

        #endregion

        #region Paths

        /// <summary>
        /// The folder the program runs from, ending with a separator.
        /// </summary>
        public string InstallPath
        {
            get { return WithSeparator(AppDomain.CurrentDomain.BaseDirectory); }
        }

        private string ConfigurationFilePath
        {
            get { return Path.Combine(InstallPath, Tokens.FoldersAndFiles.FileNameConfiguration); }
        }

        private string ConfigurationSchemaFilePath
        {
            get { return Path.Combine(InstallPath, Tokens.FoldersAndFiles.FileNameConfigurationSchema); }
        }

        private string LogsPath
        {
            get { return WithSeparator(Path.Combine(InstallPath, Tokens.FoldersAndFiles.FolderNameLogs)); }
        }

        /// <summary>
        /// The folder of the job databases on this machine.
        /// </summary>
        public string LocalDatabasesPath
        {
            get { return GetString(nameof(LocalDatabasesPath), WithSeparator(Path.Combine(InstallPath, Tokens.FoldersAndFiles.FolderNameJobs))); }
            set { SetString(nameof(LocalDatabasesPath), value); }
        }

        public string LocalDatabaseLogsPath
        {
            get { return GetString(nameof(LocalDatabaseLogsPath), LocalDatabasesPath); }
            set { SetString(nameof(LocalDatabaseLogsPath), value); }
        }

        /// <summary>
        /// The same folders as the database server sees them.
        /// </summary>
        public string DatabaseServerDatabasesPath
        {
            get { return GetString(nameof(DatabaseServerDatabasesPath), LocalDatabasesPath); }
            set { SetString(nameof(DatabaseServerDatabasesPath), value); }
        }

        public string DatabaseServerDatabaseLogsPath
        {
            get { return GetString(nameof(DatabaseServerDatabaseLogsPath), LocalDatabaseLogsPath); }
            set { SetString(nameof(DatabaseServerDatabaseLogsPath), value); }
        }

        public string AttachmentsPath
        {
            get { return GetString(nameof(AttachmentsPath), WithSeparator(Path.Combine(InstallPath, Tokens.FoldersAndFiles.FolderNameAttachments))); }
            set { SetString(nameof(AttachmentsPath), value); }
        }

        public bool AttachmentsEnabled
        {
            get { return GetValue(nameof(AttachmentsEnabled), false); }
            set { SetValue(nameof(AttachmentsEnabled), value); }
        }

        #endregion

        #region Deployment

        public bool IsNetworkDeployment
        {
            get { return mIsNetworkModeForced || GetString("InstallMode", kInstallModeStandalone) == kInstallModeNetwork; }
        }

        public bool IsCloudDeployment
        {
            get { return HostingUtils.IsAzureHost; }
        }

        public bool IsStandaloneDeployment
        {
            get { return !IsNetworkDeployment && !IsCloudDeployment; }
        }

        #endregion

        #region Servers

        public string BidServerHost
        {
            get { return GetString(nameof(BidServerHost), string.Empty); }
            set { SetString(nameof(BidServerHost), value); }
        }

        /// <summary>
        /// Text, as the callers parse it.
        /// </summary>
        public string BidServerPort
        {
            get { return GetString(nameof(BidServerPort), Tokens.Services.DefaultBIDServerPort); }
            set { SetString(nameof(BidServerPort), value); }
        }

        /// <summary>
        /// "tcp://host:port" of the BID server.
        /// </summary>
        public string BidServerConnectionString
        {
            get { return "tcp://" + BidServerHost + ":" + BidServerPort; }
        }

        public string LicenseServerHost
        {
            get { return GetString(nameof(LicenseServerHost), string.Empty); }
            set { SetString(nameof(LicenseServerHost), value); }
        }

        public string LicenseServerPort
        {
            get { return GetString(nameof(LicenseServerPort), Tokens.Services.DefaultLicenseServerPort); }
            set { SetString(nameof(LicenseServerPort), value); }
        }

        #endregion

        #region Database

        public string DBInstanceName
        {
            get { return GetString(nameof(DBInstanceName), Tokens.Database.DefaultInstanceNameEstimate); }
            set { SetString(nameof(DBInstanceName), value); }
        }

        public string DBServiceName
        {
            get { return GetString(nameof(DBServiceName), Tokens.Database.DefaultServiceNameEstimate); }
            set { SetString(nameof(DBServiceName), value); }
        }

        public string DBHost
        {
            get { return GetString(nameof(DBHost), Tokens.Database.DefaultHostNameEstimate); }
            set { SetString(nameof(DBHost), value); }
        }

        public string DatabaseUser
        {
            get { return GetString(nameof(DatabaseUser), Tokens.Database.DefaultUserNameEstimate); }
            set { SetString(nameof(DatabaseUser), value); }
        }

        public string DatabasePassword
        {
            get { return GetString(nameof(DatabasePassword), Tokens.Database.DefaultPasswordEstimate); }
            set { SetString(nameof(DatabasePassword), value); }
        }

        /// <summary>
        /// True when the database server is the product's own instance on this machine.
        /// </summary>
        public bool IsDatabaseServerOwnedByBidBuild
        {
            get
            {
                var host = DBHost.Trim();
                var isLocalHost = host == "." || host.Equals(Tokens.Database.DefaultHostNameEstimate, StringComparison.OrdinalIgnoreCase) ||
                                  host.Equals("localhost", StringComparison.OrdinalIgnoreCase) || host.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase);
                return isLocalHost && DBInstanceName.Equals(Tokens.Database.DefaultInstanceNameEstimate, StringComparison.OrdinalIgnoreCase);
            }
        }

        #endregion

        #region Security

        public bool UseRoles
        {
            get { return GetValue(nameof(UseRoles), false); }
            set { SetValue(nameof(UseRoles), value); }
        }

        public string UsersGroup
        {
            get { return GetString(nameof(UsersGroup), string.Empty); }
            set { SetString(nameof(UsersGroup), value); }
        }

        public string AdminsGroup
        {
            get { return GetString(nameof(AdminsGroup), string.Empty); }
            set { SetString(nameof(AdminsGroup), value); }
        }

        public string JobDeletersGroup
        {
            get { return GetString(nameof(JobDeletersGroup), string.Empty); }
            set { SetString(nameof(JobDeletersGroup), value); }
        }

        #endregion

        #region Program Options

        public string Language
        {
            get { return GetString(nameof(Language), kDefaultLanguage); }
            set { SetString(nameof(Language), value); }
        }

        public JobArchiveType DefaultArchiveFormat
        {
            get { return GetValue(nameof(DefaultArchiveFormat), JobArchiveType.Bacpac); }
            set { SetValue(nameof(DefaultArchiveFormat), value); }
        }

        public SpreadsheetApplication SpreadsheetApplication
        {
            get { return GetValue(nameof(SpreadsheetApplication), SpreadsheetApplication.Excel); }
            set { SetValue(nameof(SpreadsheetApplication), value); }
        }

        /// <summary>
        /// Minutes between forced saves of open jobs; 0 turns them off.
        /// </summary>
        public int ForceSaveIntervalMinutes
        {
            get { return GetValue(nameof(ForceSaveIntervalMinutes), 0); }
            set { SetValue(nameof(ForceSaveIntervalMinutes), value); }
        }

        public string CustomSupportPhoneNumber
        {
            get { return GetString(nameof(CustomSupportPhoneNumber), string.Empty); }
            set { SetString(nameof(CustomSupportPhoneNumber), value); }
        }

        /// <summary>
        /// Decimal places shown for quantities.
        /// </summary>
        public int QuantityPrecision
        {
            get { return GetValue(nameof(QuantityPrecision), kDefaultQuantityPrecision); }
        }

        #endregion

        #region Accrued Costs

        private AccruedCostsSettings AccruedCosts
        {
            get
            {
                var xml = GetString(nameof(AccruedCostsSettings), string.Empty);
                if (xml.Length > 0)
                {
                    try
                    {
                        return ConfigUtils.DeserializeFromUTF8<AccruedCostsSettings>(xml) ?? new AccruedCostsSettings();
                    }
                    catch (Exception ex)
                    {
                        LogManager.Log(ex);
                    }
                }
                return new AccruedCostsSettings();
            }
        }

        public bool IsDisplayAccruedCosts
        {
            get { return AccruedCosts.IsDisplay; }
        }

        public bool IsAccruedCostsAny
        {
            get
            {
                var settings = AccruedCosts;
                for (var i = 0; i < 12; i++)
                {
                    if (IsCategory(settings, i)) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// index counts the top-level cost categories from 0 (IsCategory1 is index 0).
        /// </summary>
        public bool IsAccruedCostCategory(int index)
        {
            return IsCategory(AccruedCosts, index);
        }

        private static bool IsCategory(AccruedCostsSettings settings, int index)
        {
            switch (index)
            {
                case 0: return settings.IsCategory1;
                case 1: return settings.IsCategory2;
                case 2: return settings.IsCategory3;
                case 3: return settings.IsCategory4;
                case 4: return settings.IsCategory5;
                case 5: return settings.IsCategory6;
                case 6: return settings.IsCategory7;
                case 7: return settings.IsCategory8;
                case 8: return settings.IsCategory9;
                case 9: return settings.IsCategory10;
                case 10: return settings.IsCategory11;
                case 11: return settings.IsCategory12;
                default: return false;
            }
        }

        #endregion

        #region Load and Save

        /// <summary>
        /// False when there is no settings file; a file that can't be read is logged and the defaults stay.
        /// </summary>
        private bool Load()
        {
            return mSettings.Load(ConfigurationFilePath);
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

        private static string WithSeparator(string path)
        {
            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) || path.EndsWith("\\") ? path : path + Path.DirectorySeparatorChar;
        }

        #endregion
    }
}
