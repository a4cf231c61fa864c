namespace TalvoNix.CommonStrings {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class CoreContent {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CoreContent() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TalvoNix.CommonStrings.CoreContent", typeof(CoreContent).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static string ActiveDirectoryDomainUnavailable {
            get {
                return ResourceManager.GetString("ActiveDirectoryDomainUnavailable", resourceCulture);
            }
        }
        public static string ActiveDirectoryGroupInvalidLong {
            get {
                return ResourceManager.GetString("ActiveDirectoryGroupInvalidLong", resourceCulture);
            }
        }
        public static string ActiveDirectoryGroupNotFound {
            get {
                return ResourceManager.GetString("ActiveDirectoryGroupNotFound", resourceCulture);
            }
        }
        public static string ActiveDirectoryInvalidSelection {
            get {
                return ResourceManager.GetString("ActiveDirectoryInvalidSelection", resourceCulture);
            }
        }
        public static string ActiveDirectoryObjectNameError {
            get {
                return ResourceManager.GetString("ActiveDirectoryObjectNameError", resourceCulture);
            }
        }
        public static string ActiveDirectorySecurityRolesConfig {
            get {
                return ResourceManager.GetString("ActiveDirectorySecurityRolesConfig", resourceCulture);
            }
        }
        public static string AuthTokenAcquisitionError {
            get {
                return ResourceManager.GetString("AuthTokenAcquisitionError", resourceCulture);
            }
        }
        public static string AuthTokenRenewalFailed {
            get {
                return ResourceManager.GetString("AuthTokenRenewalFailed", resourceCulture);
            }
        }
        public static string AuthTokenRenewalFailedMessage {
            get {
                return ResourceManager.GetString("AuthTokenRenewalFailedMessage", resourceCulture);
            }
        }
        public static string AuthTokenValidationError {
            get {
                return ResourceManager.GetString("AuthTokenValidationError", resourceCulture);
            }
        }
        public static string BaseXmlFormLabelImportPath {
            get {
                return ResourceManager.GetString("BaseXmlFormLabelImportPath", resourceCulture);
            }
        }
        public static string ButtonCancelText {
            get {
                return ResourceManager.GetString("ButtonCancelText", resourceCulture);
            }
        }
        public static string ButtonOkText {
            get {
                return ResourceManager.GetString("ButtonOkText", resourceCulture);
            }
        }
        public static string CurrencySeparatorDescriptionApostrophe {
            get {
                return ResourceManager.GetString("CurrencySeparatorDescriptionApostrophe", resourceCulture);
            }
        }
        public static string CurrencySeparatorDescriptionComma {
            get {
                return ResourceManager.GetString("CurrencySeparatorDescriptionComma", resourceCulture);
            }
        }
        public static string CurrencySeparatorDescriptionPeriod {
            get {
                return ResourceManager.GetString("CurrencySeparatorDescriptionPeriod", resourceCulture);
            }
        }
        public static string CurrencySeparatorDescriptionSpace {
            get {
                return ResourceManager.GetString("CurrencySeparatorDescriptionSpace", resourceCulture);
            }
        }
        public static string DataAccessConditionErrorFormat {
            get {
                return ResourceManager.GetString("DataAccessConditionErrorFormat", resourceCulture);
            }
        }
        public static string DataAccessConditionFilterFailedExceptionFormat {
            get {
                return ResourceManager.GetString("DataAccessConditionFilterFailedExceptionFormat", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameAND {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameAND", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameBLANK {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameBLANK", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameCONTAINS {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameCONTAINS", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameENDS_WITH {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameENDS_WITH", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameEQUAL {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameEQUAL", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameGETMONTH {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameGETMONTH", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameGREATER_THAN {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameGREATER_THAN", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameGREATER_THAN_OR_EQUAL {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameGREATER_THAN_OR_EQUAL", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameIS_NOT_NULL {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameIS_NOT_NULL", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameIS_NULL {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameIS_NULL", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameLESS_THAN {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameLESS_THAN", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameLESS_THAN_OR_EQUAL {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameLESS_THAN_OR_EQUAL", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameLIKE {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameLIKE", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameMATCH {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameMATCH", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameNOT_BLANK {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameNOT_BLANK", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameNOT_CONTAINS {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameNOT_CONTAINS", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameNOT_EQUAL {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameNOT_EQUAL", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameNOT_LIKE {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameNOT_LIKE", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameNOT_MATCH {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameNOT_MATCH", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameOR {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameOR", resourceCulture);
            }
        }
        public static string DataAccessConditionReadableNameSTARTS_WITH {
            get {
                return ResourceManager.GetString("DataAccessConditionReadableNameSTARTS_WITH", resourceCulture);
            }
        }
        public static string DatabaseServerCompressedFolderNotSupported {
            get {
                return ResourceManager.GetString("DatabaseServerCompressedFolderNotSupported", resourceCulture);
            }
        }
        public static string DatabaseServerErrorAttemptedToAttachParentJobWhenAlreadyAttached {
            get {
                return ResourceManager.GetString("DatabaseServerErrorAttemptedToAttachParentJobWhenAlreadyAttached", resourceCulture);
            }
        }
        public static string DatabaseServerErrorBacpacRestoreTransientFailure {
            get {
                return ResourceManager.GetString("DatabaseServerErrorBacpacRestoreTransientFailure", resourceCulture);
            }
        }
        public static string DatabaseServerErrorCopyingDirectory {
            get {
                return ResourceManager.GetString("DatabaseServerErrorCopyingDirectory", resourceCulture);
            }
        }
        public static string DatabaseServerErrorVersionNotSupported {
            get {
                return ResourceManager.GetString("DatabaseServerErrorVersionNotSupported", resourceCulture);
            }
        }
        public static string DatabaseServerFailedToCreateDefaultUser {
            get {
                return ResourceManager.GetString("DatabaseServerFailedToCreateDefaultUser", resourceCulture);
            }
        }
        public static string DatabaseServerFailedToDecompressArchive {
            get {
                return ResourceManager.GetString("DatabaseServerFailedToDecompressArchive", resourceCulture);
            }
        }
        public static string DatabaseServerFailedToStartViaSQLDMO {
            get {
                return ResourceManager.GetString("DatabaseServerFailedToStartViaSQLDMO", resourceCulture);
            }
        }
        public static string DatabaseServerFailedWindowsAuthentication {
            get {
                return ResourceManager.GetString("DatabaseServerFailedWindowsAuthentication", resourceCulture);
            }
        }
        public static string DatabaseServerFailedWindowsAuthentication2 {
            get {
                return ResourceManager.GetString("DatabaseServerFailedWindowsAuthentication2", resourceCulture);
            }
        }
        public static string DatabaseServerInvalidArchive {
            get {
                return ResourceManager.GetString("DatabaseServerInvalidArchive", resourceCulture);
            }
        }
        public static string DatabaseServerLofNumberExceptionThrownWhenNotASnapshot {
            get {
                return ResourceManager.GetString("DatabaseServerLofNumberExceptionThrownWhenNotASnapshot", resourceCulture);
            }
        }
        public static string DatabaseServerLoginFailed {
            get {
                return ResourceManager.GetString("DatabaseServerLoginFailed", resourceCulture);
            }
        }
        public static string DatabaseServerNamedDatabase {
            get {
                return ResourceManager.GetString("DatabaseServerNamedDatabase", resourceCulture);
            }
        }
        public static string DatabaseServerPathNotFound {
            get {
                return ResourceManager.GetString("DatabaseServerPathNotFound", resourceCulture);
            }
        }
        public static string DatabaseServerRequiresUpgrade {
            get {
                return ResourceManager.GetString("DatabaseServerRequiresUpgrade", resourceCulture);
            }
        }
        public static string DatabaseServerSystemBackupVersionMismatch {
            get {
                return ResourceManager.GetString("DatabaseServerSystemBackupVersionMismatch", resourceCulture);
            }
        }
        public static string DatabaseServerSystemDatabaseNotFound {
            get {
                return ResourceManager.GetString("DatabaseServerSystemDatabaseNotFound", resourceCulture);
            }
        }
        public static string DatabaseServerTempDatabase {
            get {
                return ResourceManager.GetString("DatabaseServerTempDatabase", resourceCulture);
            }
        }
        public static string DatabaseServerTraceFlagNotEnabled {
            get {
                return ResourceManager.GetString("DatabaseServerTraceFlagNotEnabled", resourceCulture);
            }
        }
        public static string DataGridViewExMenuBestFit {
            get {
                return ResourceManager.GetString("DataGridViewExMenuBestFit", resourceCulture);
            }
        }
        public static string DataGridViewExMenuRestoreColumnDefaults {
            get {
                return ResourceManager.GetString("DataGridViewExMenuRestoreColumnDefaults", resourceCulture);
            }
        }
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        public static string ErrorApplicationShuttingDown {
            get {
                return ResourceManager.GetString("ErrorApplicationShuttingDown", resourceCulture);
            }
        }
        public static string ErrorDigitalSignatureFailed {
            get {
                return ResourceManager.GetString("ErrorDigitalSignatureFailed", resourceCulture);
            }
        }
        public static string ErrorLaunchViaElraLiaSuite {
            get {
                return ResourceManager.GetString("ErrorLaunchViaElraLiaSuite", resourceCulture);
            }
        }
        public static string ErrorNetworkModeRequired {
            get {
                return ResourceManager.GetString("ErrorNetworkModeRequired", resourceCulture);
            }
        }
        public static string FileDescriptionAllFiles {
            get {
                return ResourceManager.GetString("FileDescriptionAllFiles", resourceCulture);
            }
        }
        public static string FileDescriptionAllImages {
            get {
                return ResourceManager.GetString("FileDescriptionAllImages", resourceCulture);
            }
        }
        public static string FileDescriptionExcelSpreadsheets {
            get {
                return ResourceManager.GetString("FileDescriptionExcelSpreadsheets", resourceCulture);
            }
        }
        public static string FileDescriptionJobArchives {
            get {
                return ResourceManager.GetString("FileDescriptionJobArchives", resourceCulture);
            }
        }
        public static string FileDescriptionLicenses {
            get {
                return ResourceManager.GetString("FileDescriptionLicenses", resourceCulture);
            }
        }
        public static string FileDescriptionText {
            get {
                return ResourceManager.GetString("FileDescriptionText", resourceCulture);
            }
        }
        public static string FileDescriptionXML {
            get {
                return ResourceManager.GetString("FileDescriptionXML", resourceCulture);
            }
        }
        public static string FolderPermissionsInstructions {
            get {
                return ResourceManager.GetString("FolderPermissionsInstructions", resourceCulture);
            }
        }
        public static string IPResolutionError {
            get {
                return ResourceManager.GetString("IPResolutionError", resourceCulture);
            }
        }
        public static string JobOperationStatusDownload {
            get {
                return ResourceManager.GetString("JobOperationStatusDownload", resourceCulture);
            }
        }
        public static string JobOperationStatusInitialize {
            get {
                return ResourceManager.GetString("JobOperationStatusInitialize", resourceCulture);
            }
        }
        public static string JobOperationStatusLoad {
            get {
                return ResourceManager.GetString("JobOperationStatusLoad", resourceCulture);
            }
        }
        public static string JobOperationStatusReadData {
            get {
                return ResourceManager.GetString("JobOperationStatusReadData", resourceCulture);
            }
        }
        public static string JobOperationStatusReadModified {
            get {
                return ResourceManager.GetString("JobOperationStatusReadModified", resourceCulture);
            }
        }
        public static string JobOperationStatusSaveDatabase {
            get {
                return ResourceManager.GetString("JobOperationStatusSaveDatabase", resourceCulture);
            }
        }
        public static string JobOperationStatusUpgradeBackup {
            get {
                return ResourceManager.GetString("JobOperationStatusUpgradeBackup", resourceCulture);
            }
        }
        public static string JobOperationStatusUpgradeData {
            get {
                return ResourceManager.GetString("JobOperationStatusUpgradeData", resourceCulture);
            }
        }
        public static string JobOperationStatusUpgradeSave {
            get {
                return ResourceManager.GetString("JobOperationStatusUpgradeSave", resourceCulture);
            }
        }
        public static string JobOperationStatusUpgradeSchemaAndLoad {
            get {
                return ResourceManager.GetString("JobOperationStatusUpgradeSchemaAndLoad", resourceCulture);
            }
        }
        public static string JobOperationStatusUpload {
            get {
                return ResourceManager.GetString("JobOperationStatusUpload", resourceCulture);
            }
        }
        public static string LicenseClientErrorAlreadyBorrowing {
            get {
                return ResourceManager.GetString("LicenseClientErrorAlreadyBorrowing", resourceCulture);
            }
        }
        public static string LicenseClientErrorCannotBorrowCitrix {
            get {
                return ResourceManager.GetString("LicenseClientErrorCannotBorrowCitrix", resourceCulture);
            }
        }
        public static string LicenseClientErrorCannotBorrowMultipleInstances {
            get {
                return ResourceManager.GetString("LicenseClientErrorCannotBorrowMultipleInstances", resourceCulture);
            }
        }
        public static string LicenseClientErrorCannotReturnMultipleInstances {
            get {
                return ResourceManager.GetString("LicenseClientErrorCannotReturnMultipleInstances", resourceCulture);
            }
        }
        public static string LicenseClientErrorExpired {
            get {
                return ResourceManager.GetString("LicenseClientErrorExpired", resourceCulture);
            }
        }
        public static string LicenseClientErrorFailedToConnect {
            get {
                return ResourceManager.GetString("LicenseClientErrorFailedToConnect", resourceCulture);
            }
        }
        public static string LicenseClientErrorInvalidServerVersion {
            get {
                return ResourceManager.GetString("LicenseClientErrorInvalidServerVersion", resourceCulture);
            }
        }
        public static string LicenseClientErrorModuleNotPurchased {
            get {
                return ResourceManager.GetString("LicenseClientErrorModuleNotPurchased", resourceCulture);
            }
        }
        public static string LicenseClientErrorNotConnected {
            get {
                return ResourceManager.GetString("LicenseClientErrorNotConnected", resourceCulture);
            }
        }
        public static string LicenseClientErrorUnexpectedBorrow {
            get {
                return ResourceManager.GetString("LicenseClientErrorUnexpectedBorrow", resourceCulture);
            }
        }
        public static string LicenseClientErrorUnexpectedReturn {
            get {
                return ResourceManager.GetString("LicenseClientErrorUnexpectedReturn", resourceCulture);
            }
        }
        public static string LicenseErrorGenericInvalidLicenseFile {
            get {
                return ResourceManager.GetString("LicenseErrorGenericInvalidLicenseFile", resourceCulture);
            }
        }
        public static string LicenseErrorInvalidModule {
            get {
                return ResourceManager.GetString("LicenseErrorInvalidModule", resourceCulture);
            }
        }
        public static string LicenseErrorLicenseFileBorrowCorrupt {
            get {
                return ResourceManager.GetString("LicenseErrorLicenseFileBorrowCorrupt", resourceCulture);
            }
        }
        public static string LicenseErrorLicenseFileExpired {
            get {
                return ResourceManager.GetString("LicenseErrorLicenseFileExpired", resourceCulture);
            }
        }
        public static string LicenseErrorLicenseFileInvalidSignature {
            get {
                return ResourceManager.GetString("LicenseErrorLicenseFileInvalidSignature", resourceCulture);
            }
        }
        public static string LicenseErrorLicenseFileIsNotServer {
            get {
                return ResourceManager.GetString("LicenseErrorLicenseFileIsNotServer", resourceCulture);
            }
        }
        public static string LicenseErrorLicenseFileIsServer {
            get {
                return ResourceManager.GetString("LicenseErrorLicenseFileIsServer", resourceCulture);
            }
        }
        public static string LicenseErrorLicenseFileMissingSignature {
            get {
                return ResourceManager.GetString("LicenseErrorLicenseFileMissingSignature", resourceCulture);
            }
        }
        public static string LicenseErrorLicenseFileNoModules {
            get {
                return ResourceManager.GetString("LicenseErrorLicenseFileNoModules", resourceCulture);
            }
        }
        public static string LicenseErrorLicenseFileNotFound {
            get {
                return ResourceManager.GetString("LicenseErrorLicenseFileNotFound", resourceCulture);
            }
        }
        public static string LicenseErrorLicenseFileWrongMachineID {
            get {
                return ResourceManager.GetString("LicenseErrorLicenseFileWrongMachineID", resourceCulture);
            }
        }
        public static string LicenseErrorMultipleInstancesNotAllowed {
            get {
                return ResourceManager.GetString("LicenseErrorMultipleInstancesNotAllowed", resourceCulture);
            }
        }
        public static string LicenseForEducationalUseOnly {
            get {
                return ResourceManager.GetString("LicenseForEducationalUseOnly", resourceCulture);
            }
        }
        public static string LicenseModuleAccountingInterface {
            get {
                return ResourceManager.GetString("LicenseModuleAccountingInterface", resourceCulture);
            }
        }
        public static string LicenseModuleChangeManagement {
            get {
                return ResourceManager.GetString("LicenseModuleChangeManagement", resourceCulture);
            }
        }
        public static string LicenseModuleCostTracking {
            get {
                return ResourceManager.GetString("LicenseModuleCostTracking", resourceCulture);
            }
        }
        public static string LicenseModuleEmploymentTracking {
            get {
                return ResourceManager.GetString("LicenseModuleEmploymentTracking", resourceCulture);
            }
        }
        public static string LicenseModuleEnterprise {
            get {
                return ResourceManager.GetString("LicenseModuleEnterprise", resourceCulture);
            }
        }
        public static string LicenseModuleEPS {
            get {
                return ResourceManager.GetString("LicenseModuleEPS", resourceCulture);
            }
        }
        public static string LicenseModuleHistoricalAnalysis {
            get {
                return ResourceManager.GetString("LicenseModuleHistoricalAnalysis", resourceCulture);
            }
        }
        public static string LicenseModuleInfoMine {
            get {
                return ResourceManager.GetString("LicenseModuleInfoMine", resourceCulture);
            }
        }
        public static string LicenseModuleLocalization {
            get {
                return ResourceManager.GetString("LicenseModuleLocalization", resourceCulture);
            }
        }
        public static string LicenseModuleMC2 {
            get {
                return ResourceManager.GetString("LicenseModuleMC2", resourceCulture);
            }
        }
        public static string LicenseModuleOnCenter {
            get {
                return ResourceManager.GetString("LicenseModuleOnCenter", resourceCulture);
            }
        }
        public static string LicenseModulePayRequests {
            get {
                return ResourceManager.GetString("LicenseModulePayRequests", resourceCulture);
            }
        }
        public static string LicenseModuleProjectPortfolioAnalytics {
            get {
                return ResourceManager.GetString("LicenseModuleProjectPortfolioAnalytics", resourceCulture);
            }
        }
        public static string LicenseModuleProposalDevelopment {
            get {
                return ResourceManager.GetString("LicenseModuleProposalDevelopment", resourceCulture);
            }
        }
        public static string LicenseModuleQuoteManagement {
            get {
                return ResourceManager.GetString("LicenseModuleQuoteManagement", resourceCulture);
            }
        }
        public static string LicenseModuleReportingWarehouse {
            get {
                return ResourceManager.GetString("LicenseModuleReportingWarehouse", resourceCulture);
            }
        }
        public static string LicenseModuleResourceCoordination {
            get {
                return ResourceManager.GetString("LicenseModuleResourceCoordination", resourceCulture);
            }
        }
        public static string LicenseModuleRichardson {
            get {
                return ResourceManager.GetString("LicenseModuleRichardson", resourceCulture);
            }
        }
        public static string LicenseModuleRSMeans {
            get {
                return ResourceManager.GetString("LicenseModuleRSMeans", resourceCulture);
            }
        }
        public static string LicenseModuleScheduling {
            get {
                return ResourceManager.GetString("LicenseModuleScheduling", resourceCulture);
            }
        }
        public static string LicenseModuleTakeOff {
            get {
                return ResourceManager.GetString("LicenseModuleTakeOff", resourceCulture);
            }
        }
        public static string LicenseModuleTimesheetCollector {
            get {
                return ResourceManager.GetString("LicenseModuleTimesheetCollector", resourceCulture);
            }
        }
        public static string LicenseModuleWorkPlanning {
            get {
                return ResourceManager.GetString("LicenseModuleWorkPlanning", resourceCulture);
            }
        }
        public static string LicenseServerErrorCannotBorrow {
            get {
                return ResourceManager.GetString("LicenseServerErrorCannotBorrow", resourceCulture);
            }
        }
        public static string LicenseServerErrorModuleInUse {
            get {
                return ResourceManager.GetString("LicenseServerErrorModuleInUse", resourceCulture);
            }
        }
        public static string LicenseServerErrorModuleNotAvailable {
            get {
                return ResourceManager.GetString("LicenseServerErrorModuleNotAvailable", resourceCulture);
            }
        }
        public static string LicenseServerErrorModuleNotPurchased {
            get {
                return ResourceManager.GetString("LicenseServerErrorModuleNotPurchased", resourceCulture);
            }
        }
        public static string LicenseServerErrorUnexpected {
            get {
                return ResourceManager.GetString("LicenseServerErrorUnexpected", resourceCulture);
            }
        }
        public static string LicenseServerErrorUnexpectedBorrow {
            get {
                return ResourceManager.GetString("LicenseServerErrorUnexpectedBorrow", resourceCulture);
            }
        }
        public static string LicenseServerErrorUnexpectedReturn {
            get {
                return ResourceManager.GetString("LicenseServerErrorUnexpectedReturn", resourceCulture);
            }
        }
        public static string NetworkTransportRegistryError {
            get {
                return ResourceManager.GetString("NetworkTransportRegistryError", resourceCulture);
            }
        }
        public static string OperationCancelled {
            get {
                return ResourceManager.GetString("OperationCancelled", resourceCulture);
            }
        }
        public static string TCPConnectionErrorKeepAliveTimeout {
            get {
                return ResourceManager.GetString("TCPConnectionErrorKeepAliveTimeout", resourceCulture);
            }
        }
        public static string TCPConnectionErrorNoDataAvailable {
            get {
                return ResourceManager.GetString("TCPConnectionErrorNoDataAvailable", resourceCulture);
            }
        }
        public static string VersionUnknown {
            get {
                return ResourceManager.GetString("VersionUnknown", resourceCulture);
            }
        }
        public static string ZipFormatActiveBudgetUnavailableCloud {
            get {
                return ResourceManager.GetString("ZipFormatActiveBudgetUnavailableCloud", resourceCulture);
            }
        }
        public static string ZipFormatBacpacArchiveRequired {
            get {
                return ResourceManager.GetString("ZipFormatBacpacArchiveRequired", resourceCulture);
            }
        }
        public static string ZipFormatCorrupt {
            get {
                return ResourceManager.GetString("ZipFormatCorrupt", resourceCulture);
            }
        }
        public static string ZipFormatDatabaseOldVersion {
            get {
                return ResourceManager.GetString("ZipFormatDatabaseOldVersion", resourceCulture);
            }
        }
        public static string ZipFormatDatabaseTooNew {
            get {
                return ResourceManager.GetString("ZipFormatDatabaseTooNew", resourceCulture);
            }
        }
        public static string ZipFormatDatabaseTooOld {
            get {
                return ResourceManager.GetString("ZipFormatDatabaseTooOld", resourceCulture);
            }
        }
        public static string ZipFormatDatabaseUnknown {
            get {
                return ResourceManager.GetString("ZipFormatDatabaseUnknown", resourceCulture);
            }
        }
        public static string ZipFormatInvalid {
            get {
                return ResourceManager.GetString("ZipFormatInvalid", resourceCulture);
            }
        }
        public static string ZipFormatJob {
            get {
                return ResourceManager.GetString("ZipFormatJob", resourceCulture);
            }
        }
        public static string ZipFormatJobTrackingUnavailableCloud {
            get {
                return ResourceManager.GetString("ZipFormatJobTrackingUnavailableCloud", resourceCulture);
            }
        }
        public static string ZipFormatLibrary {
            get {
                return ResourceManager.GetString("ZipFormatLibrary", resourceCulture);
            }
        }
        public static string ZipFormatTemplate {
            get {
                return ResourceManager.GetString("ZipFormatTemplate", resourceCulture);
            }
        }
        public static string ZipFormatUnexpectedError {
            get {
                return ResourceManager.GetString("ZipFormatUnexpectedError", resourceCulture);
            }
        }
    }
}
