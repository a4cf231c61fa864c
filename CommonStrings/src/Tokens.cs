/*
 * Defines the program's shared string constants as static members of nested static classes under
 * Tokens: branding, Windows service and product names, SQL Server defaults, folder, file and
 * extension names, blob container names, web addresses, registry paths, setting keys, messaging
 * names and telemetry keys. Most members are static readonly fields that are set once, when their
 * nested class is first used. Several of them are built from other members, in the same class or
 * in a sibling class. A change to one source string therefore also changes the URIs, registry
 * subkeys and file names built from it. The few const members are copied into the calling code at
 * compile time, while readonly members are read at run time.
 */
using System;

namespace TalvoNix.CommonStrings
{
    /// <summary>
    /// Holds no state of its own. Each nested class is a separate type with its own static
    /// initializer, so reading a member from one group initializes only that group and any groups
    /// it reads from.
    /// </summary>
    public static class Tokens
    {
        public static class Branding
        {
            public static readonly string CompanyName = "ElraLia Inc.";
            public static readonly string CompanyNameShort = "ElraLia";
            public static readonly string CompanyLogo = "ElraLiaLogo.svg";

            public static readonly string WebHostElraLia = "www.vendor.example";
            public static readonly string WebHostLearnElraLia = "learn.vendor.example";
            public static readonly string WebHostSupportElraLia = "support.vendor.example";
            public static readonly string WebHostUniversityElraLia = "university.vendor.example";
        }

        /// <summary>
        /// Two parallel sets of names: Windows service names (the first five) and product display
        /// names. Each display name has a long form and a short form.
        /// </summary>
        public static class Components
        {
            /// <summary>
            /// Registry.ServiceName* copies these values, so renaming a service here also renames
            /// it there. Both sets keep the same text because they are assigned from the same
            /// field.
            /// </summary>
            public static readonly string WindowsServiceNameAPI = "BID-BUILD API Server";
            public static readonly string WindowsServiceNameJobConsolidation = "BID-BUILD Job Consolidation";
            public static readonly string WindowsServiceNameLicenseServer = "BID-BUILD License Server";
            public static readonly string WindowsServiceNamePrimavera = "BID-BUILD Primavera Integration Server";
            public static readonly string WindowsServiceNameServer = "BID-BUILD Server";

            public static readonly string ProductNameEstimate = "ElraLia Estimate";
            public static readonly string ProductNameShortEstimate = "Estimate";
            public static readonly string ProductNameServer = "Estimate Server";
            public static readonly string ProductNameServerShort = "Server";
            public static readonly string ProductNameLicenseServer = "Estimate License Server";
            public static readonly string ProductNameLicenseServerShort = "License Server";
            public static readonly string ProductNameLauncher = "Estimate Launcher";
            public static readonly string ProductNameLauncherShort = "Launcher";
            public static readonly string ProductNameRemoteClient = "Estimate Remote Client";
            public static readonly string ProductNameRemoteClientShort = "Remote Client";
            public static readonly string ProductNameAPI = "ElraLia Estimate API";
            public static readonly string ProductNameAPIShort = "Estimate API";
            public static readonly string ProductNameCloudIntegration = "ElraLia Cloud Integration";
            public static readonly string ProductNameCloudIntegrationShort = "Cloud Integration";
            public static readonly string ProductNameControlIntegration = "ElraLia Control Integration";
            public static readonly string ProductNameControlIntegrationShort = "Control Integration";
            public static readonly string ProductNameTimesheetCollector = "ElraLia Estimate Timesheet Collector";
            public static readonly string ProductNameShortTimesheetCollector = "Timesheet Collector";
            public static readonly string ProductNameDataWarehouse = "Estimate Data Warehouse";
            public static readonly string ProductNameDataWarehouseShort = "Data Warehouse";
            public static readonly string ProductNameFunctions = "Estimate SQL Management Functions";
            /// <summary>
            /// Unlike the other short names, this one has no spaces, so it is not simply the long
            /// name with a prefix removed.
            /// </summary>
            public static readonly string ProductNameFunctionsShort = "SQLManagementFunctions";
        }

        /// <summary>
        /// Default SQL Server logins, instance names and database names. Callers still combine
        /// host, instance and database themselves.
        /// </summary>
        public static class Database
        {
            /// <summary>
            /// "sa" is SQL Server's built-in system administrator login.
            /// </summary>
            public static readonly string DefaultUserNameSystemAdmin = "sa";
            public static readonly string DefaultPasswordSystemAdmin = "<password>";

            /// <summary>
            /// The Estimate and Timesheet Collector logins currently hold the same literal. They
            /// are separate fields, so one can change without the other.
            /// </summary>
            public static readonly string DefaultUserNameEstimate = "bidbuilduser";
            public static readonly string DefaultPasswordEstimate = "<password>";

            public static readonly string DefaultUserNameTimesheetCollector = "bidbuilduser";
            public static readonly string DefaultPasswordTimesheetCollector = "<password>";

            /// <summary>
            /// Follows SQL Server's MSSQL$&lt;instance&gt; form for a named instance's Windows
            /// service. It is a separate literal, so changing DefaultInstanceNameEstimate does not
            /// update it.
            /// </summary>
            public static readonly string DefaultServiceNameEstimate = "mssql$hdbid";
            /// <summary>
            /// "(local)" is SQL Server's alias for the local machine. The named instance in
            /// DefaultInstanceNameEstimate is a separate value.
            /// </summary>
            public static readonly string DefaultHostNameEstimate = "(local)";
            public static readonly string DefaultInstanceNameEstimate = "HDBID";

            public static readonly string DefaultInstanceNameTimesheetCollector = "HDTIME";

            public static readonly string DatabaseNameBidMaster = "BidMaster";
            public static readonly string DatabaseNameJobConsolidation = "HDExecute";
            public static readonly string DatabaseNameLibrary = "HDLibrary";
            public static readonly string DatabaseNameTemplateJob = "TemplateJob";
            public static readonly string DatabaseNameMaster = "master";
            public static readonly string DatabaseNameTimeMaster = "TimeMaster";
            public static readonly string DatabaseNameTimesheets = "HDTimesheets";
            /// <summary>
            /// This is the only database name that contains a space. When it is used as an
            /// identifier in T-SQL it must be delimited, for example [Training Job].
            /// </summary>
            public static readonly string DatabaseNameTrainingJob = "Training Job";
            public static readonly string DatabaseNameWarehouse = "HDWarehouse";
        }

        /// <summary>
        /// Ports are stored as strings, not integers. Callers that need a number must parse them,
        /// for example "8004" to 8004.
        /// </summary>
        public static class Services
        {
            public static readonly string DefaultBIDServerPort = "8004";
            public static readonly string DefaultLicenseServerPort = "8010";
        }

        public static class FoldersAndFiles
        {
            public static readonly string FolderNameElraLia = "ElraLia";
            public static readonly string FolderNameEstimate = "ElraLia Estimate";
            public static readonly string FolderNameEstimateShort = "Estimate";
            public static readonly string FolderNameTimesheetCollector = "ElraLia Estimate Timesheet Collector";
            public static readonly string FolderNameLauncher = "Estimate Launcher";
            public static readonly string FolderNameLauncherShort = "Launcher";
            /// <summary>
            /// The long and short forms differ only by the space ("Remote Client" and
            /// "RemoteClient"). Choosing the wrong one yields a different folder.
            /// </summary>
            public static readonly string FolderNameRemoteClient = "Remote Client";
            public static readonly string FolderNameRemoteClientShort = "RemoteClient";
            public static readonly string FolderNameOptimizationProfile = "OptimizationProfile";
            public static readonly string FolderNameJobs = "Jobs";
            public static readonly string FolderNameCachedJobs = "CachedJobs";
            public static readonly string FolderNameLicenses = "Licenses";
            public static readonly string FolderNameLogs = "Logs";
            public static readonly string FolderNameTemplates = "Templates";
            public static readonly string FolderNameAttachments = "Attachments";
            public static readonly string FolderNameJobSnapshots = "JobSnapshots";
            public static readonly string FolderNameTemp = "Temp";
            public static readonly string FolderNameAppResources = "AppResources";
            public static readonly string FolderNameImages = "Images";
            public static readonly string FolderNameCursors = "Cursors";
            public static readonly string FolderNameDataMap = "DataMap";
            public static readonly string FolderNameUpgradeBackup = "UpgradeBackup";
            public static readonly string FolderNameRibbonLayoutBackup = "RibbonLayouts";
            public static readonly string FolderNameClientDownloadRoot = "ClientDownload";
            public static readonly string FolderNameClientDownloadApplication = "BidBuild";

            /// <summary>
            /// FileNameEstimate below concatenates this field, so this field must stay above it. If
            /// the order were swapped, the field would still be null during initialization, and
            /// FileNameEstimate would become just ".exe".
            /// </summary>
            public static readonly string EstimateAssemblyName = "Estimate";
            public static readonly string FileNameEstimate = EstimateAssemblyName + ".exe";
            public static readonly string FileNameLauncher = "Launcher.exe";
            public static readonly string FileNameFolderPermissionUtility = "FolderPermissionUtility.exe";

            public static readonly string FileNameJobsToLeaveAttached = "JobsToLeaveAttached.xml";
            public static readonly string FileNameConfiguration = "Configuration.xml";
            public static readonly string FileNameConfigurationSchema = "ConfigurationSchema.xsd";
            public static readonly string FileNameUserConfig = "UserConfig.xml";
            public static readonly string FileNameJobConsolidationConfiguration = "JobConsolidationConfig.xml";
            public static readonly string FileNameJobConsolidationConfigurationSchema = "JobConsolidationConfig.xsd";
            public static readonly string FileNamePredefinedViews = "PredefinedViews.xml";
            public static readonly string FileNameServersXml = "servers.xml";
            public static readonly string FileNameOfflineHelp = "Estimate Help.pdf";
            public static readonly string FileNameOfflineReleaseNotes = "Estimate Release Notes.pdf";

            /// <summary>
            /// Derived from the Database names, for example "HDLibrary" gives "HDLibrary_Data".
            /// Renaming a database therefore also renames its data file name.
            /// </summary>
            public static readonly string FileNameDatabaseLibraryData = Database.DatabaseNameLibrary + "_Data";
            public static readonly string FileNameDatabaseBidMasterData = Database.DatabaseNameBidMaster + "_Data";

            /// <summary>
            /// Extensions include the leading dot, so they can be appended directly to a base file
            /// name.
            /// </summary>
            public static readonly string FileExtensionJobArchive = ".BidBuildJob";
            public static readonly string FileExtensionTemplateJobArchive = ".BidBuildTemplate";
            public static readonly string FileExtensionCloudJobArchive = ".est";
            public static readonly string FileExtensionCloudLibraryArchive = ".estl";
            public static readonly string FileExtensionCloudTemplateJobArchive = ".estt";
            /// <summary>
            /// Three backup kinds share ".zip", so a file's extension alone cannot tell which kind
            /// of backup it holds.
            /// </summary>
            public static readonly string FileExtensionBidMasterBackup = ".zip";
            public static readonly string FileExtensionSystemBackup = ".zip";
            public static readonly string FileExtensionRibbonLayoutBackup = ".zip";
            public static readonly string FileExtensionTemp = ".tmp";
            public static readonly string FileExtensionDatabaseBacpac = ".bacpac";
            public static readonly string FileExtensionDatabaseDataFile = ".mdf";
            public static readonly string FileExtensionDatabaseLogFile = ".ldf";

            /// <summary>
            /// This path has no trailing backslash, so callers must add a separator before a file
            /// name. AzureLogFilesPath below already ends with one.
            /// </summary>
            public static readonly string AzureInstallPath = @"D:\Home\site\BID";
            public static readonly string AzureLogFilesPath = @"D:\Home\LogFiles\BID\";
            /// <summary>
            /// A bare file name with no folder. Where it is placed is decided elsewhere.
            /// </summary>
            public static readonly string MsalTokenCacheFilename = "msaltokens.cache";
        }

        /// <summary>
        /// Azure Blob Storage container names must use only lowercase letters, digits and hyphens,
        /// with a length of 3 to 63. Any new name added here must follow that rule.
        /// </summary>
        public static class BlobStorageContainers
        {
            public static readonly string RequestDataContainerName = "estimate-saas-request-data";
            public static readonly string TempContainerName = "estimate-saas-temp";
            public static readonly string AttachmentsContainerName = "estimate-saas-attachments";
            public static readonly string ArchiveContainerName = "estimate-saas-archive";
            public static readonly string JobsContainerName = "estimate-saas-jobs";
        }

        /// <summary>
        /// Most of these fields are built from Branding hosts at initialization. Reading Uris first
        /// triggers Branding's initializer, so the cross-class order is not a concern.
        /// </summary>
        public static class Uris
        {
            /// <summary>
            /// Topics and ReleaseNotes share the learn host and differ only in the start page path.
            /// </summary>
            public static readonly string Topics = $"https://{Branding.WebHostLearnElraLia}/Estimate/Content/Categories/TopicsStartPage.htm";
            public static readonly string ReleaseNotes = $"https://{Branding.WebHostLearnElraLia}/Estimate/Content/Categories/ReleaseNotesStartPage.htm";
            public static readonly string University = $"https://{Branding.WebHostUniversityElraLia}/";
            public static readonly string Support = $"https://{Branding.WebHostSupportElraLia}/";
            public static readonly string Corporate = $"https://{Branding.WebHostElraLia}/";
            public static readonly string DefaultCommonNavigationUrl = @"https://cdn.vendor.example/commonnav/v1/staticmenu.html";
            /// <summary>
            /// A fragment with a leading hyphen and a trailing dot, not a full host or URI.
            /// </summary>
            public static readonly string AzureUriIndicator = "-app-estimate.";
            /// <summary>
            /// The Microsoft identity platform authority. The trailing slash is required because
            /// the next field appends a tenant segment directly to it.
            /// </summary>
            public static readonly string AuthenticationContextAuthority = "https://login.microsoftonline.com/";
            /// <summary>
            /// The result is the authority plus "common", the multi-tenant segment. It must stay
            /// below AuthenticationContextAuthority; otherwise that field is still null here, and
            /// the result would be just "common".
            /// </summary>
            public static readonly string AuthenticationContextAuthorityCommon = AuthenticationContextAuthority + "common";
        }

        public static class Registry
        {
            /// <summary>
            /// Every subkey below is built from this one, so it must stay first in the class. For
            /// example, SubKeyAPI is "SOFTWARE\ElraLia\API". Renaming FolderNameElraLia moves the
            /// whole registry tree.
            /// </summary>
            public static readonly string SubKeyCompany = $@"SOFTWARE\{FoldersAndFiles.FolderNameElraLia}";
            public static readonly string SubKeyAPI = SubKeyCompany + @"\API";
            public static readonly string SubKeyAPIHandler = SubKeyCompany + @"\API Handler";
            public static readonly string SubKeyAPIWebService = SubKeyCompany + @"\API Web Services";
            public static readonly string SubKeyClient = SubKeyCompany + @"\Client";
            public static readonly string SubKeyClientDownload = SubKeyCompany + @"\Client Download";
            public static readonly string SubKeyClientReconnectTimeout = SubKeyCompany + @"\ClientReconnectTimeout";
            public static readonly string SubKeyDataProvider = SubKeyCompany + @"\DataProvider";
            public static readonly string SubKeyField = SubKeyCompany + @"\Field";
            public static readonly string SubKeyFramework = SubKeyCompany + @"\Framework";
            public static readonly string SubKeyInfoMine = SubKeyCompany + @"\InfoMine";
            public static readonly string SubKeyJobConsolidation = SubKeyCompany + @"\Job Consolidation";
            public static readonly string SubKeyLicenseServer = SubKeyCompany + @"\License Server";
            public static readonly string SubKeyOnCenter = SubKeyCompany + @"\OnCenter";
            public static readonly string SubKeyPrimavera = SubKeyCompany + @"\Primavera Integration Server";
            public static readonly string SubKeyRemoteClient = SubKeyCompany + @"\Remote Client";
            public static readonly string SubKeyLauncher = SubKeyCompany + @"\Launcher";
            public static readonly string SubKeyRichardson = SubKeyCompany + @"\Richardson";
            public static readonly string SubKeyRSMeans = SubKeyCompany + @"\RSMeans";
            public static readonly string SubKeySAPBrokerService = SubKeyCompany + @"\SAP Integration Service Broker";
            public static readonly string SubKeySAPWebService = SubKeyCompany + @"\SAP Integration Service";
            public static readonly string SubKeyServer = SubKeyCompany + @"\Server";
            public static readonly string SubKeySOAIntegration = SubKeyCompany + @"\SOA Integration";
            public static readonly string SubKeyTimesheetCollector = SubKeyCompany + @"\Timesheet Collector";
            public static readonly string SubKeyTimesheetIntegrationServer = SubKeyCompany + @"\Timesheet Integration Server";
            public static readonly string SubKeyTimesheetSyncHandler = SubKeyCompany + @"\Timesheet Sync Handler";
            public static readonly string SubKeyUninstaller = SubKeyCompany + @"\Uninstaller";
            /// <summary>
            /// This is the standard Windows uninstall registry path. It is deliberately not built
            /// from SubKeyCompany, so renaming the company folder does not move it.
            /// </summary>
            public static readonly string SubKeyMicrosoftWindowsUninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

            /// <summary>
            /// These are bare key names, not paths. A caller must join one to a parent subkey to
            /// reach it.
            /// </summary>
            public static readonly string KeyNameAPI = "API";
            public static readonly string KeyNameJobConsolidation = "Job Consolidation";
            public static readonly string KeyNamePrimavera = "Primavera Integration Server";

            /// <summary>
            /// Names of values read or written under the subkeys above. They hold no data
            /// themselves.
            /// </summary>
            public static readonly string KeyValueNameCurrentVersion = "CurrentVersion";
            public static readonly string KeyValueNameDisplayName = "DisplayName";
            public static readonly string KeyValueNameDotVersion = "DotVersion";
            public static readonly string KeyValueNameInstallMode = "InstallMode";
            public static readonly string KeyValueNameInstallPath = "InstallPath";
            public static readonly string KeyValueNameLicense = "License";
            public static readonly string KeyValueNameLogLevel = "LogLevel";
            public static readonly string KeyValueNameMajorVersion = "MajorVersion";
            public static readonly string KeyValueNameMinorVersion = "MinorVersion";
            public static readonly string KeyValueNameQuietUninstallString = "QuietUninstallString";
            public static readonly string KeyValueNameRequestStreamBufferSize = "RequestStreamBufferSize";
            public static readonly string KeyValueNameSiteID = "SiteID";
            public static readonly string KeyValueNameSiteName = "SiteName";
            public static readonly string KeyValueNameUninstallExe = "UninstallExe";
            public static readonly string KeyValueNameUninstallPath = "UninstallPath";
            public static readonly string KeyValueNameUninstallString = "UninstallString";
            public static readonly string KeyValueNameVersion = "Version";
            public static readonly string KeyValueNameVirtualDirectory = "VirtualDirectory";

            /// <summary>
            /// Aliases for the Components service names, so the registry code and the service code
            /// always use identical text.
            /// </summary>
            public static readonly string ServiceNameJobConsolidation = Components.WindowsServiceNameJobConsolidation;
            public static readonly string ServiceNamePrimavera = Components.WindowsServiceNamePrimavera;
            public static readonly string ServiceNameServer = Components.WindowsServiceNameServer;
            public static readonly string ServiceNameLicenseServer = Components.WindowsServiceNameLicenseServer;
            public static readonly string ServiceNameAPI = Components.WindowsServiceNameAPI;
        }

        /// <summary>
        /// Each field holds the name of a setting, not its value. The exception is
        /// ProgressMobileReplyUrl, which holds a value.
        /// </summary>
        public static class PlatformSettings
        {
            public static readonly string TenantLoginUrlKey = "Obnonor.Common.Tenant.LoginUrl";
            public static readonly string BuildNumberKey = "Obnonor.Common.BuildNumber";
            public static readonly string ServiceBusConnectionStringKey = "Obnonor.Common.AzureServiceBus.PrimaryConnectionString";
            public static readonly string TenantCatalogStorageConnectionStringKey = "Obnonor.Common.AzureStorage.ConnectionString";

            public static readonly string ProgressMobileClientIdKey = "ProgressMobileClientId";
            public static readonly string ProgressMobileReplyUrlKey = "ProgressMobileReplyUrl";
            /// <summary>
            /// The actual reply address, paired with ProgressMobileReplyUrlKey above. Callers may
            /// use it as a default when the setting is absent.
            /// </summary>
            public static readonly string ProgressMobileReplyUrl = "http://mobilesso";

            public static readonly string PlatformSSOClientIdKey = "Obnonor.Platform.SSOClientId";
            public static readonly string PlatformSSOClientSecretKey = "Obnonor.Platform.SSOClientSecret";
        }

        /// <summary>
        /// Names of application settings. Most share a dotted prefix grouped by area: Sql, App,
        /// DataProvider, JobConsolidation, ColdStorage and SqlFunctions.
        /// </summary>
        public static class EstimateAppSettingKeys
        {
            public static readonly string SqlServerNameKey = "Obnonor.Estimate.Sql.ServerName";
            public static readonly string SqlAdminKey = "Obnonor.Estimate.Sql.Admin";
            /// <summary>
            /// This holds the name of the setting that stores the password, not the password
            /// itself.
            /// </summary>
            public static readonly string SqlPasswordKey = "Obnonor.Estimate.Sql.Password";
            public static readonly string RedisCacheConnectionStringKey = "Obnonor.Estimate.Redis.ConnectionString";

            public static readonly string EstimateAppServerNameKey = "Obnonor.Estimate.App.ServerName";
            public static readonly string BypassFolderPermissionCheckKey = "Obnonor.Estimate.BypassFolderPermissionCheck";
            public static readonly string IsRequestLoggingEnabledKey = "Obnonor.Estimate.IsRequestLoggingEnabled";
            public static readonly string SaveIntervalMinutesKey = "Obnonor.Estimate.App.SaveIntervalMinutes";
            public static readonly string MinThreadPoolWorkerThreadsKey = "Obnonor.Estimate.App.MinThreadPoolWorkerThreads";

            public static readonly string HDDataProviderMessageQueueInKey = "Obnonor.Estimate.DataProvider.MessageQueueIn";
            public static readonly string HDDataProviderMessageQueueOutKey = "Obnonor.Estimate.DataProvider.MessageQueueOut";
            /// <summary>
            /// Unlike the keys around them, these three have no "Obnonor.Estimate." prefix and
            /// must be looked up exactly as written.
            /// </summary>
            public static readonly string HDDataProviderLoadLockedJobRetryDelayKey = "LoadLockedJobRetryDelay";
            public static readonly string HDDataProviderLoadLockedJobMaxRetriesKey = "LoadLockedJobMaxRetries";
            public static readonly string HDDataProviderLoadFailedJobRetryDelayKey = "LoadFailedJobRetryDelay";

            public static readonly string JobConsolidationMaxConcurrentJobsKey = "Obnonor.Estimate.JobConsolidation.MaxConcurrentJobs";
            public static readonly string IsODSSyncEnabledKey = "Obnonor.Estimate.JobConsolidation.IsODSSyncEnabled";

            public static readonly string MaxLiveDatabasesKey = "Obnonor.Estimate.ColdStorage.MaxLiveDatabases";
            public static readonly string WakeRecentDatabaseCountKey = "Obnonor.Estimate.ColdStorage.WakeRecentDatabaseCount";
            public static readonly string MaxConcurrentDatabasesStoredKey = "Obnonor.Estimate.ColdStorage.MaxConcurrentDatabasesStored";

            public static readonly string SqlManagementFunctionsBaseUrlKey = "Obnonor.Estimate.SqlFunctions.BaseUrl";
            public static readonly string SqlManagementFunctionsHostKey = "Obnonor.Estimate.SqlFunctions.HostKey";

            public static readonly string SqlLongRunningCommandTimeoutSecondsKey = "Obnonor.Estimate.Sql.LongRunningCommandTimeoutSeconds";
            /// <summary>
            /// This is still a setting name, even though it lacks the "Key" suffix its neighbours
            /// use.
            /// </summary>
            public static readonly string EnableClonePoliciesAndSettings = "Obnonor.Estimate.Sql.EnableClonePoliciesAndSettings";
        }

        public static class InterprocessSynchronization
        {
            /// <summary>
            /// In Windows, the "Local\" prefix scopes a named kernel object to the current session.
            /// Two logged-on sessions therefore each get their own handle with this name.
            /// </summary>
            public static readonly string LauncherEventWaitHandleName = @"Local\Estimate Launcher";
        }

        /// <summary>
        /// Each value comes from nameof, so it equals the field's own name; for example,
        /// HDEstimateJobImport is "HDEstimateJobImport". Renaming a field changes the string that
        /// other code compares against.
        /// </summary>
        public static class EstimateSubscriptions
        {
            public const string HDEstimateRoleEntityChange = nameof(HDEstimateRoleEntityChange);
            public const string HDEstimateLaunchMenuClick = nameof(HDEstimateLaunchMenuClick);
            public const string HDEstimateResyncODS = nameof(HDEstimateResyncODS);
            public const string HDEstimateJobImport = nameof(HDEstimateJobImport);
        }

        /// <summary>
        /// Same nameof pattern as EstimateSubscriptions. Because these are const, they can also be
        /// used in switch cases and attribute arguments.
        /// </summary>
        public static class EstimateTopics
        {
            public const string EstimateMenuClick = nameof(EstimateMenuClick);
            public const string EstimateJob = nameof(EstimateJob);
            public const string OdsEstimateSync = nameof(OdsEstimateSync);
        }

        public static class ElraLiaMessaging
        {
            /// <summary>
            /// A composite format string. Passing a DateTime as argument 0 yields
            /// "in8notifications" followed by eight digits: a four-digit year, then a two-digit
            /// month and day. The result uses only lowercase letters and digits and is 24
            /// characters long, which is valid as a blob container name.
            /// </summary>
            public const string MessageStorageContainerNameFormat = "in8notifications{0:yyyyMMdd}";
        }

        /// <summary>
        /// Dotted names for telemetry properties. Request.UID and Request.OriginalUID are separate
        /// keys, so both identifiers can be logged for the same request.
        /// </summary>
        public static class RequestTelemetryLoggingKeys
        {
            public const string OperationIdKey = "Operation.Id";
            public const string OperationRootIdKey = "Operation.RootId";
            public const string RequestUIDKey = "Request.UID";
            public const string RequestOrigUIDKey = "Request.OriginalUID";
            public const string RequestTypeKey = "Request.Type";
            public const string RequestInfoKey = "Request.Info";
            public const string ResponseInfoKey = "Response.Info";
        }
    }
}
