using System.Globalization;
using System.Resources;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The texts of the user interface (UIContent.resx).
	/// </summary>
	public class UIContent
	{
		private static ResourceManager mResourceManager;

		public static ResourceManager ResourceManager
		{
			get
			{
				if (mResourceManager == null)
				{
					mResourceManager = new ResourceManager("TalvoNix.UserInterface.UIContent", typeof(UIContent).Assembly);
				}
				return mResourceManager;
			}
		}

		public static CultureInfo Culture { get; set; }

		public static string AccountAutoQuantity
		{
			get { return ResourceManager.GetString("AccountAutoQuantity", Culture); }
		}

		public static string AccountDeleteCurrentBudgetExists
		{
			get { return ResourceManager.GetString("AccountDeleteCurrentBudgetExists", Culture); }
		}

		public static string AccountDeleteJobTrackingDetailsExist
		{
			get { return ResourceManager.GetString("AccountDeleteJobTrackingDetailsExist", Culture); }
		}

		public static string AccountDeleteOriginalBudgetExists
		{
			get { return ResourceManager.GetString("AccountDeleteOriginalBudgetExists", Culture); }
		}

		public static string ApiErrorDatabaseError
		{
			get { return ResourceManager.GetString("ApiErrorDatabaseError", Culture); }
		}

		public static string ApiErrorGeneralError
		{
			get { return ResourceManager.GetString("ApiErrorGeneralError", Culture); }
		}

		public static string ApiErrorInvalidRequestID
		{
			get { return ResourceManager.GetString("ApiErrorInvalidRequestID", Culture); }
		}

		public static string ApiErrorInvalidResponseReceiver
		{
			get { return ResourceManager.GetString("ApiErrorInvalidResponseReceiver", Culture); }
		}

		public static string ApiErrorRequestHasFailedValidation
		{
			get { return ResourceManager.GetString("ApiErrorRequestHasFailedValidation", Culture); }
		}

		public static string ApiErrorRequestStatusNot
		{
			get { return ResourceManager.GetString("ApiErrorRequestStatusNot", Culture); }
		}

		public static string ApiErrorRequestWillNotBeProcessedDueToError
		{
			get { return ResourceManager.GetString("ApiErrorRequestWillNotBeProcessedDueToError", Culture); }
		}

		public static string ApiErrorUnableToDetermineUsernameOrPassword
		{
			get { return ResourceManager.GetString("ApiErrorUnableToDetermineUsernameOrPassword", Culture); }
		}

		public static string ApiNewRequestIDCreated
		{
			get { return ResourceManager.GetString("ApiNewRequestIDCreated", Culture); }
		}

		public static string Attention
		{
			get { return ResourceManager.GetString("Attention", Culture); }
		}

		public static string BusinessObjectAlreadyExists
		{
			get { return ResourceManager.GetString("BusinessObjectAlreadyExists", Culture); }
		}

		public static string BusinessObjectCannotBeDeleted
		{
			get { return ResourceManager.GetString("BusinessObjectCannotBeDeleted", Culture); }
		}

		public static string CommonValidation
		{
			get { return ResourceManager.GetString("CommonValidation", Culture); }
		}

		public static string ErrorAccountHierarchyDisabled
		{
			get { return ResourceManager.GetString("ErrorAccountHierarchyDisabled", Culture); }
		}

		public static string ErrorAccountHierarchyDisabledReloadJob
		{
			get { return ResourceManager.GetString("ErrorAccountHierarchyDisabledReloadJob", Culture); }
		}

		public static string InvalidColumnValue
		{
			get { return ResourceManager.GetString("InvalidColumnValue", Culture); }
		}

		public static string JobDataHasNoJobRow
		{
			get { return ResourceManager.GetString("JobDataHasNoJobRow", Culture); }
		}

		public static string JobFactoryErrorUpdateAccountCodeHierarchyUsersInSystem
		{
			get { return ResourceManager.GetString("JobFactoryErrorUpdateAccountCodeHierarchyUsersInSystem", Culture); }
		}

		public static string JobFactoryLockReasonUpdateAccountHierarchySeparator
		{
			get { return ResourceManager.GetString("JobFactoryLockReasonUpdateAccountHierarchySeparator", Culture); }
		}

		public static string JobLoadLockReason
		{
			get { return ResourceManager.GetString("JobLoadLockReason", Culture); }
		}

		public static string JobLockedByAnotherTask
		{
			get { return ResourceManager.GetString("JobLockedByAnotherTask", Culture); }
		}

		public static string JobPropertiesValidation
		{
			get { return ResourceManager.GetString("JobPropertiesValidation", Culture); }
		}

		public static string LicenseNotAvailable
		{
			get { return ResourceManager.GetString("LicenseNotAvailable", Culture); }
		}

		public static string OriginalBudgetTitle
		{
			get { return ResourceManager.GetString("OriginalBudgetTitle", Culture); }
		}

		public static string PriceCategoryAssignmentToString
		{
			get { return ResourceManager.GetString("PriceCategoryAssignmentToString", Culture); }
		}

		public static string UniqueConstraintViolated
		{
			get { return ResourceManager.GetString("UniqueConstraintViolated", Culture); }
		}

		public static string UnknownColumn
		{
			get { return ResourceManager.GetString("UnknownColumn", Culture); }
		}

		public static string WbsDeleteUtilized
		{
			get { return ResourceManager.GetString("WbsDeleteUtilized", Culture); }
		}

		public static string WbsDetailAssignmentToString
		{
			get { return ResourceManager.GetString("WbsDetailAssignmentToString", Culture); }
		}
	

		public static string AttachmentFactoryErrorCopy
		{
			get { return ResourceManager.GetString("AttachmentFactoryErrorCopy", Culture); }
		}

		public static string AttachmentFactoryErrorMove
		{
			get { return ResourceManager.GetString("AttachmentFactoryErrorMove", Culture); }
		}

		public static string AttachmentFactoryPromptCopyFiles
		{
			get { return ResourceManager.GetString("AttachmentFactoryPromptCopyFiles", Culture); }
		}

		public static string Error
		{
			get { return ResourceManager.GetString("Error", Culture); }
		}

		public static string FileDescriptionArchivesBacpac
		{
			get { return ResourceManager.GetString("FileDescriptionArchivesBacpac", Culture); }
		}

		public static string FileDescriptionArchivesMdf
		{
			get { return ResourceManager.GetString("FileDescriptionArchivesMdf", Culture); }
		}

		public static string OptionsDialogExBrowseDataPath
		{
			get { return ResourceManager.GetString("OptionsDialogExBrowseDataPath", Culture); }
		}

		public static string OptionsDialogExBrowseLogPath
		{
			get { return ResourceManager.GetString("OptionsDialogExBrowseLogPath", Culture); }
		}

		public static string OptionsDialogExValidateAttachmentPathNotBlank
		{
			get { return ResourceManager.GetString("OptionsDialogExValidateAttachmentPathNotBlank", Culture); }
		}

		public static string OptionsDialogExValidateAttachmentPathNotDatabase
		{
			get { return ResourceManager.GetString("OptionsDialogExValidateAttachmentPathNotDatabase", Culture); }
		}

		public static string OptionsDialogExValidateAttachmentPathNotInstall
		{
			get { return ResourceManager.GetString("OptionsDialogExValidateAttachmentPathNotInstall", Culture); }
		}

		public static string OptionsDialogExValidateAttachmentPathNotLog
		{
			get { return ResourceManager.GetString("OptionsDialogExValidateAttachmentPathNotLog", Culture); }
		}

		public static string OptionsDialogExValidateAttachmentPathNotQualified
		{
			get { return ResourceManager.GetString("OptionsDialogExValidateAttachmentPathNotQualified", Culture); }
		}

		public static string OptionsDialogExValidateAttachmentPathNotShared
		{
			get { return ResourceManager.GetString("OptionsDialogExValidateAttachmentPathNotShared", Culture); }
		}

		public static string OptionsDialogExValidateAttachmentPathNotUNC
		{
			get { return ResourceManager.GetString("OptionsDialogExValidateAttachmentPathNotUNC", Culture); }
		}

		public static string SpreadsheetApplicationBuiltinSpreadsheet
		{
			get { return ResourceManager.GetString("SpreadsheetApplicationBuiltinSpreadsheet", Culture); }
		}

		public static string SpreadsheetApplicationMSExcel
		{
			get { return ResourceManager.GetString("SpreadsheetApplicationMSExcel", Culture); }
		}

		public static string ActivateNetworkDialogNetworkClientCannotChangeLicenseServer
		{
			get { return ResourceManager.GetString("ActivateNetworkDialogNetworkClientCannotChangeLicenseServer", Culture); }
		}

		public static string DownloadingLicense
		{
			get { return ResourceManager.GetString("DownloadingLicense", Culture); }
		}

		public static string ErrorLaunchingDemoWebsite
		{
			get { return ResourceManager.GetString("ErrorLaunchingDemoWebsite", Culture); }
		}

		public static string FileDescriptionAllFiles
		{
			get { return ResourceManager.GetString("FileDescriptionAllFiles", Culture); }
		}

		public static string FileDescriptionLicenses
		{
			get { return ResourceManager.GetString("FileDescriptionLicenses", Culture); }
		}

		public static string InvalidFileName
		{
			get { return ResourceManager.GetString("InvalidFileName", Culture); }
		}

		public static string InvalidFileNameLong
		{
			get { return ResourceManager.GetString("InvalidFileNameLong", Culture); }
		}

		public static string InvalidHost
		{
			get { return ResourceManager.GetString("InvalidHost", Culture); }
		}

		public static string InvalidHostLong
		{
			get { return ResourceManager.GetString("InvalidHostLong", Culture); }
		}

		public static string InvalidNetworkCredentials
		{
			get { return ResourceManager.GetString("InvalidNetworkCredentials", Culture); }
		}

		public static string InvalidPort
		{
			get { return ResourceManager.GetString("InvalidPort", Culture); }
		}

		public static string InvalidPortLong
		{
			get { return ResourceManager.GetString("InvalidPortLong", Culture); }
		}

		public static string LicenseIndividualHelp
		{
			get { return ResourceManager.GetString("LicenseIndividualHelp", Culture); }
		}

		public static string LicenseNetworkHelp
		{
			get { return ResourceManager.GetString("LicenseNetworkHelp", Culture); }
		}

		public static string PreparingForDownload
		{
			get { return ResourceManager.GetString("PreparingForDownload", Culture); }
		}

		public static string Retry
		{
			get { return ResourceManager.GetString("Retry", Culture); }
		}

		public static string SuccessExclamation
		{
			get { return ResourceManager.GetString("SuccessExclamation", Culture); }
		}

		public static string UnableToContactLicenseActivationServer
		{
			get { return ResourceManager.GetString("UnableToContactLicenseActivationServer", Culture); }
		}
	}
}
