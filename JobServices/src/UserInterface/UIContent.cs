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

		public static string JobPropertiesValidation
		{
			get { return ResourceManager.GetString("JobPropertiesValidation", Culture); }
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
	}
}
