using System.Globalization;
using System.Resources;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The texts of the user interface (UIContent.resx).
	/// </summary>
	public partial class UIContent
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

		public static string AccountTrackingRecordAccountCode
		{
			get { return ResourceManager.GetString("AccountTrackingRecordAccountCode", Culture); }
		}

		public static string AccountTrackingRecordQuantity
		{
			get { return ResourceManager.GetString("AccountTrackingRecordQuantity", Culture); }
		}

		public static string AllowAsBuiltChoiceAll
		{
			get { return ResourceManager.GetString("AllowAsBuiltChoiceAll", Culture); }
		}

		public static string AllowAsBuiltChoiceCosts
		{
			get { return ResourceManager.GetString("AllowAsBuiltChoiceCosts", Culture); }
		}

		public static string AllowAsBuiltChoiceNone
		{
			get { return ResourceManager.GetString("AllowAsBuiltChoiceNone", Culture); }
		}

		public static string AllowAsBuiltChoiceQuantities
		{
			get { return ResourceManager.GetString("AllowAsBuiltChoiceQuantities", Culture); }
		}

		public static string AllowAsBuiltChoiceValidationHaveAsBuiltCostsRecorded
		{
			get { return ResourceManager.GetString("AllowAsBuiltChoiceValidationHaveAsBuiltCostsRecorded", Culture); }
		}

		public static string AllowAsBuiltChoiceValidationHaveAsBuiltCostsRecordedSameLeg
		{
			get { return ResourceManager.GetString("AllowAsBuiltChoiceValidationHaveAsBuiltCostsRecordedSameLeg", Culture); }
		}

		public static string AllowAsBuiltChoiceValidationHaveAsBuiltProgressRecorded
		{
			get { return ResourceManager.GetString("AllowAsBuiltChoiceValidationHaveAsBuiltProgressRecorded", Culture); }
		}

		public static string AllowAsBuiltChoiceValidationHaveAsBuiltProgressRecordedSameLeg
		{
			get { return ResourceManager.GetString("AllowAsBuiltChoiceValidationHaveAsBuiltProgressRecordedSameLeg", Culture); }
		}

		public static string AllowAsBuiltChoiceValidationHaveBothSuperiorsAndSubordinates
		{
			get { return ResourceManager.GetString("AllowAsBuiltChoiceValidationHaveBothSuperiorsAndSubordinates", Culture); }
		}

		public static string ButtonNew
		{
			get { return ResourceManager.GetString("ButtonNew", Culture); }
		}

		public static string ButtonNext
		{
			get { return ResourceManager.GetString("ButtonNext", Culture); }
		}

		public static string ButtonPrev
		{
			get { return ResourceManager.GetString("ButtonPrev", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemCanHaveCostsParentCannotHaveChildrenWithCosts
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemCanHaveCostsParentCannotHaveChildrenWithCosts", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemCanHaveProgressParentCannotHaveChildrenWithProgress
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemCanHaveProgressParentCannotHaveChildrenWithProgress", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasChildrenWithCostsParentHasChildrenWithCosts
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasChildrenWithCostsParentHasChildrenWithCosts", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasChildrenWithCostsParentHasCosts
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasChildrenWithCostsParentHasCosts", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasChildrenWithCostsParentHasParentWithCosts
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasChildrenWithCostsParentHasParentWithCosts", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasChildrenWithProgressParentHasChildrenWithProgress
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasChildrenWithProgressParentHasChildrenWithProgress", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasChildrenWithProgressParentHasParentWithProgress
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasChildrenWithProgressParentHasParentWithProgress", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasChildrenWithProgressParentHasProgress
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasChildrenWithProgressParentHasProgress", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasCostsParentHasChildrenWithCosts
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasCostsParentHasChildrenWithCosts", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasCostsParentHasCosts
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasCostsParentHasCosts", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasCostsParentHasParentWithCosts
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasCostsParentHasParentWithCosts", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasProgressParentHasChildrenWithProgress
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasProgressParentHasChildrenWithProgress", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasProgressParentHasParentWithProgress
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasProgressParentHasParentWithProgress", Culture); }
		}

		public static string CostItemMoveErrorJobTrackingItemHasProgressParentHasProgress
		{
			get { return ResourceManager.GetString("CostItemMoveErrorJobTrackingItemHasProgressParentHasProgress", Culture); }
		}

		public static string CostItemTrackingRecordCbsCode
		{
			get { return ResourceManager.GetString("CostItemTrackingRecordCbsCode", Culture); }
		}

		public static string CostItemTrackingRecordForecastQuantity
		{
			get { return ResourceManager.GetString("CostItemTrackingRecordForecastQuantity", Culture); }
		}

		public static string CostItemTrackingRecordForecastTotalCost
		{
			get { return ResourceManager.GetString("CostItemTrackingRecordForecastTotalCost", Culture); }
		}

		public static string CostItemTrackingRecordForecastUnitCost
		{
			get { return ResourceManager.GetString("CostItemTrackingRecordForecastUnitCost", Culture); }
		}

		public static string ErrorAccountHierarchyJobTrackingViolation
		{
			get { return ResourceManager.GetString("ErrorAccountHierarchyJobTrackingViolation", Culture); }
		}

		public static string ExpenseTypeAdHoc
		{
			get { return ResourceManager.GetString("ExpenseTypeAdHoc", Culture); }
		}

		public static string ExpenseTypeCostItemOrAccount
		{
			get { return ResourceManager.GetString("ExpenseTypeCostItemOrAccount", Culture); }
		}

		public static string ExpenseTypeEmployeeMachine
		{
			get { return ResourceManager.GetString("ExpenseTypeEmployeeMachine", Culture); }
		}

		public static string ExpenseTypeResource
		{
			get { return ResourceManager.GetString("ExpenseTypeResource", Culture); }
		}

		public static string FilterByDateDialog_DateRangeError
		{
			get { return ResourceManager.GetString("FilterByDateDialog_DateRangeError", Culture); }
		}

		public static string ForecastAverageRangeChangeMethodAll
		{
			get { return ResourceManager.GetString("ForecastAverageRangeChangeMethodAll", Culture); }
		}

		public static string ForecastAverageRangeChangeMethodSelected
		{
			get { return ResourceManager.GetString("ForecastAverageRangeChangeMethodSelected", Culture); }
		}

		public static string ForecastAverageRangeDateError
		{
			get { return ResourceManager.GetString("ForecastAverageRangeDateError", Culture); }
		}

		public static string ForecastAverageRangeIntervalTypeDay
		{
			get { return ResourceManager.GetString("ForecastAverageRangeIntervalTypeDay", Culture); }
		}

		public static string ForecastAverageRangeIntervalTypeEntry
		{
			get { return ResourceManager.GetString("ForecastAverageRangeIntervalTypeEntry", Culture); }
		}

		public static string ForecastAverageRangeIntervalTypeMonth
		{
			get { return ResourceManager.GetString("ForecastAverageRangeIntervalTypeMonth", Culture); }
		}

		public static string ForecastAverageRangeIntervalTypeWeek
		{
			get { return ResourceManager.GetString("ForecastAverageRangeIntervalTypeWeek", Culture); }
		}

		public static string ForecastAverageRangeIntervalTypeYear
		{
			get { return ResourceManager.GetString("ForecastAverageRangeIntervalTypeYear", Culture); }
		}

		public static string ForecastAverageRangeOptionDates
		{
			get { return ResourceManager.GetString("ForecastAverageRangeOptionDates", Culture); }
		}

		public static string ForecastAverageRangeOptionInterval
		{
			get { return ResourceManager.GetString("ForecastAverageRangeOptionInterval", Culture); }
		}

		public static string ForecastAverageRangeOptionNone
		{
			get { return ResourceManager.GetString("ForecastAverageRangeOptionNone", Culture); }
		}

		public static string ForecastMethodDetailed
		{
			get { return ResourceManager.GetString("ForecastMethodDetailed", Culture); }
		}

		public static string ForecastMethodDoesNotExistSingleItem
		{
			get { return ResourceManager.GetString("ForecastMethodDoesNotExistSingleItem", Culture); }
		}

		public static string ForecastMethodInvalidAverageItemBelowProgress
		{
			get { return ResourceManager.GetString("ForecastMethodInvalidAverageItemBelowProgress", Culture); }
		}

		public static string ForecastMethodInvalidCurrentBudgetItemBelowProgress
		{
			get { return ResourceManager.GetString("ForecastMethodInvalidCurrentBudgetItemBelowProgress", Culture); }
		}

		public static string ForecastMethodInvalidCurrentBudgetJobHasNoBudget
		{
			get { return ResourceManager.GetString("ForecastMethodInvalidCurrentBudgetJobHasNoBudget", Culture); }
		}

		public static string ForecastMethodInvalidCurrentEstimateItemBelowProgress
		{
			get { return ResourceManager.GetString("ForecastMethodInvalidCurrentEstimateItemBelowProgress", Culture); }
		}

		public static string ForecastMethodInvalidJobProperties
		{
			get { return ResourceManager.GetString("ForecastMethodInvalidJobProperties", Culture); }
		}

		public static string ForecastMethodInvalidMostRecentNoProgressRecorded
		{
			get { return ResourceManager.GetString("ForecastMethodInvalidMostRecentNoProgressRecorded", Culture); }
		}

		public static string ForecastMethodInvalidSubordinatesHasCostsRecorded
		{
			get { return ResourceManager.GetString("ForecastMethodInvalidSubordinatesHasCostsRecorded", Culture); }
		}

		public static string ForecastMethodInvalidSubordinatesNoChildren
		{
			get { return ResourceManager.GetString("ForecastMethodInvalidSubordinatesNoChildren", Culture); }
		}

		public static string ForecastMethodInvalidSubordinatesSuspended
		{
			get { return ResourceManager.GetString("ForecastMethodInvalidSubordinatesSuspended", Culture); }
		}

		public static string ForecastMethodNotesKeepPrompt
		{
			get { return ResourceManager.GetString("ForecastMethodNotesKeepPrompt", Culture); }
		}

		public static string ForecastMethodPlug
		{
			get { return ResourceManager.GetString("ForecastMethodPlug", Culture); }
		}

		public static string ForecastMethodSelectionFormTitleAllItems
		{
			get { return ResourceManager.GetString("ForecastMethodSelectionFormTitleAllItems", Culture); }
		}

		public static string ForecastMethodSelectionFormTitleSelectedItems
		{
			get { return ResourceManager.GetString("ForecastMethodSelectionFormTitleSelectedItems", Culture); }
		}

		public static string ForecastMethodWillNotChange
		{
			get { return ResourceManager.GetString("ForecastMethodWillNotChange", Culture); }
		}

		public static string ForecastNotesEntryDialogNotesMissing
		{
			get { return ResourceManager.GetString("ForecastNotesEntryDialogNotesMissing", Culture); }
		}

		public static string InvalidDataEntered
		{
			get { return ResourceManager.GetString("InvalidDataEntered", Culture); }
		}

		public static string JobProgressDetailRecordTreeColumnTotalCost
		{
			get { return ResourceManager.GetString("JobProgressDetailRecordTreeColumnTotalCost", Culture); }
		}

		public static string JobProgressRecordDialogActionViewCaption
		{
			get { return ResourceManager.GetString("JobProgressRecordDialogActionViewCaption", Culture); }
		}

		public static string JobProgressRecordDialogClosingInEditForecastMode
		{
			get { return ResourceManager.GetString("JobProgressRecordDialogClosingInEditForecastMode", Culture); }
		}

		public static string JobProgressRecordDialogForecastDetailsRootNodeCaption
		{
			get { return ResourceManager.GetString("JobProgressRecordDialogForecastDetailsRootNodeCaption", Culture); }
		}

		public static string JobProgressRecordPlugForecastUpdated
		{
			get { return ResourceManager.GetString("JobProgressRecordPlugForecastUpdated", Culture); }
		}

		public static string JobProgressRecordTreeColumnPercentOfPlanned
		{
			get { return ResourceManager.GetString("JobProgressRecordTreeColumnPercentOfPlanned", Culture); }
		}

		public static string JobProgressRegisterDateFilterText
		{
			get { return ResourceManager.GetString("JobProgressRegisterDateFilterText", Culture); }
		}

		public static string JobProgressRegisterDialogPromptFilterByActualResources
		{
			get { return ResourceManager.GetString("JobProgressRegisterDialogPromptFilterByActualResources", Culture); }
		}

		public static string JobProgressRegisterDialogPromptFilterByExpenseTag
		{
			get { return ResourceManager.GetString("JobProgressRegisterDialogPromptFilterByExpenseTag", Culture); }
		}

		public static string JobProgressRegisterDialogPromptFilterByResources
		{
			get { return ResourceManager.GetString("JobProgressRegisterDialogPromptFilterByResources", Culture); }
		}

		public static string JobProgressRegisterDialogPromptFilterByTimesheetTag
		{
			get { return ResourceManager.GetString("JobProgressRegisterDialogPromptFilterByTimesheetTag", Culture); }
		}

		public static string JobProgressRegisterEarliestAsBuilt
		{
			get { return ResourceManager.GetString("JobProgressRegisterEarliestAsBuilt", Culture); }
		}

		public static string JobProgressRegisterLatestAsBuilt
		{
			get { return ResourceManager.GetString("JobProgressRegisterLatestAsBuilt", Culture); }
		}

		public static string JobProgressRegisterProgressBarAccounts
		{
			get { return ResourceManager.GetString("JobProgressRegisterProgressBarAccounts", Culture); }
		}

		public static string JobProgressRegisterProgressBarCostItems
		{
			get { return ResourceManager.GetString("JobProgressRegisterProgressBarCostItems", Culture); }
		}

		public static string JobProgressRegisterTitle
		{
			get { return ResourceManager.GetString("JobProgressRegisterTitle", Culture); }
		}

		public static string JobProgressStatusControl_lblPercentCompleteColumn
		{
			get { return ResourceManager.GetString("JobProgressStatusControl_lblPercentCompleteColumn", Culture); }
		}

		public static string JobProgressStatusControl_lblPercentCompleteLegend
		{
			get { return ResourceManager.GetString("JobProgressStatusControl_lblPercentCompleteLegend", Culture); }
		}

		public static string JobProgressStatusControl_lblPlanned2Column
		{
			get { return ResourceManager.GetString("JobProgressStatusControl_lblPlanned2Column", Culture); }
		}

		public static string JobProgressStatusControl_lblPlannedColumn
		{
			get { return ResourceManager.GetString("JobProgressStatusControl_lblPlannedColumn", Culture); }
		}

		public static string JobTrackingAnotherUserCreatingOrDeleting
		{
			get { return ResourceManager.GetString("JobTrackingAnotherUserCreatingOrDeleting", Culture); }
		}

		public static string JobTrackingAnotherUserCreatingOrDeletingDetails
		{
			get { return ResourceManager.GetString("JobTrackingAnotherUserCreatingOrDeletingDetails", Culture); }
		}

		public static string JobTrackingNoResourceSelected
		{
			get { return ResourceManager.GetString("JobTrackingNoResourceSelected", Culture); }
		}

		public static string JobTrackingTaskName
		{
			get { return ResourceManager.GetString("JobTrackingTaskName", Culture); }
		}

		public static string JobUpgradeRequired
		{
			get { return ResourceManager.GetString("JobUpgradeRequired", Culture); }
		}

		public static string Man
		{
			get { return ResourceManager.GetString("Man", Culture); }
		}

		public static string OperationAborted
		{
			get { return ResourceManager.GetString("OperationAborted", Culture); }
		}

		public static string PaymentApprovalDetailFactoryToString
		{
			get { return ResourceManager.GetString("PaymentApprovalDetailFactoryToString", Culture); }
		}

		public static string PaymentMethodTypeFixedFinalPrice
		{
			get { return ResourceManager.GetString("PaymentMethodTypeFixedFinalPrice", Culture); }
		}

		public static string PaymentMethodTypeTimeAndExpenses
		{
			get { return ResourceManager.GetString("PaymentMethodTypeTimeAndExpenses", Culture); }
		}

		public static string PaymentMethodTypeUnitPrice
		{
			get { return ResourceManager.GetString("PaymentMethodTypeUnitPrice", Culture); }
		}

		public static string PaymentStatusConfirmDelete
		{
			get { return ResourceManager.GetString("PaymentStatusConfirmDelete", Culture); }
		}

		public static string PaymentStatusNewDialogEditModeCaption
		{
			get { return ResourceManager.GetString("PaymentStatusNewDialogEditModeCaption", Culture); }
		}

		public static string PaymentStatusNewOverbiled
		{
			get { return ResourceManager.GetString("PaymentStatusNewOverbiled", Culture); }
		}

		public static string PaymentStatusNewPeriodEndMinimum
		{
			get { return ResourceManager.GetString("PaymentStatusNewPeriodEndMinimum", Culture); }
		}

		public static string PaymentStatusNewUnderbilled
		{
			get { return ResourceManager.GetString("PaymentStatusNewUnderbilled", Culture); }
		}

		public static string Planned
		{
			get { return ResourceManager.GetString("Planned", Culture); }
		}

		public static string ProductionDaysPerUM
		{
			get { return ResourceManager.GetString("ProductionDaysPerUM", Culture); }
		}

		public static string ProductionDriverDaysPerUM
		{
			get { return ResourceManager.GetString("ProductionDriverDaysPerUM", Culture); }
		}

		public static string ProductionDriverEquipHoursPerUM
		{
			get { return ResourceManager.GetString("ProductionDriverEquipHoursPerUM", Culture); }
		}

		public static string ProductionDriverHoursPerUM
		{
			get { return ResourceManager.GetString("ProductionDriverHoursPerUM", Culture); }
		}

		public static string ProductionDriverManHoursPerUM
		{
			get { return ResourceManager.GetString("ProductionDriverManHoursPerUM", Culture); }
		}

		public static string ProductionDriverSelectionFormTitleAllItems
		{
			get { return ResourceManager.GetString("ProductionDriverSelectionFormTitleAllItems", Culture); }
		}

		public static string ProductionDriverSelectionFormTitleSelectedItems
		{
			get { return ResourceManager.GetString("ProductionDriverSelectionFormTitleSelectedItems", Culture); }
		}

		public static string ProductionDriverShiftsPerUM
		{
			get { return ResourceManager.GetString("ProductionDriverShiftsPerUM", Culture); }
		}

		public static string ProductionDriverUMPerDay
		{
			get { return ResourceManager.GetString("ProductionDriverUMPerDay", Culture); }
		}

		public static string ProductionDriverUMPerEquipHour
		{
			get { return ResourceManager.GetString("ProductionDriverUMPerEquipHour", Culture); }
		}

		public static string ProductionDriverUMPerHour
		{
			get { return ResourceManager.GetString("ProductionDriverUMPerHour", Culture); }
		}

		public static string ProductionDriverUMPerManHour
		{
			get { return ResourceManager.GetString("ProductionDriverUMPerManHour", Culture); }
		}

		public static string ProductionDriverUMPerShift
		{
			get { return ResourceManager.GetString("ProductionDriverUMPerShift", Culture); }
		}

		public static string ProductionEquipHoursPerUM
		{
			get { return ResourceManager.GetString("ProductionEquipHoursPerUM", Culture); }
		}

		public static string ProductionHoursPerUM
		{
			get { return ResourceManager.GetString("ProductionHoursPerUM", Culture); }
		}

		public static string ProductionManHoursPerUM
		{
			get { return ResourceManager.GetString("ProductionManHoursPerUM", Culture); }
		}

		public static string ProductionShiftsPerUM
		{
			get { return ResourceManager.GetString("ProductionShiftsPerUM", Culture); }
		}

		public static string ProductionUMPerDay
		{
			get { return ResourceManager.GetString("ProductionUMPerDay", Culture); }
		}

		public static string ProductionUMPerEquipHour
		{
			get { return ResourceManager.GetString("ProductionUMPerEquipHour", Culture); }
		}

		public static string ProductionUMPerHour
		{
			get { return ResourceManager.GetString("ProductionUMPerHour", Culture); }
		}

		public static string ProductionUMPerManHour
		{
			get { return ResourceManager.GetString("ProductionUMPerManHour", Culture); }
		}

		public static string ProductionUMPerShift
		{
			get { return ResourceManager.GetString("ProductionUMPerShift", Culture); }
		}

		public static string ProgressBarCalculating
		{
			get { return ResourceManager.GetString("ProgressBarCalculating", Culture); }
		}

		public static string ProgressItemColumnCaptionCostCategoryTopLevelCategoryCurrentBudgetTotalCost
		{
			get { return ResourceManager.GetString("ProgressItemColumnCaptionCostCategoryTopLevelCategoryCurrentBudgetTotalCost", Culture); }
		}

		public static string ProgressItemColumnCaptionCostCategoryTopLevelCategoryOriginalBudgetTotalCost
		{
			get { return ResourceManager.GetString("ProgressItemColumnCaptionCostCategoryTopLevelCategoryOriginalBudgetTotalCost", Culture); }
		}

		public static string ProgressItemColumnCaptionCostCategoryTopLevelCategoryTotalCostActual
		{
			get { return ResourceManager.GetString("ProgressItemColumnCaptionCostCategoryTopLevelCategoryTotalCostActual", Culture); }
		}

		public static string ProgressItemColumnCaptionCostCategoryTopLevelCategoryTotalCostForecast
		{
			get { return ResourceManager.GetString("ProgressItemColumnCaptionCostCategoryTopLevelCategoryTotalCostForecast", Culture); }
		}

		public static string ProgressItemColumnCaptionCostCategoryTopLevelCategoryTotalCostPlanned
		{
			get { return ResourceManager.GetString("ProgressItemColumnCaptionCostCategoryTopLevelCategoryTotalCostPlanned", Culture); }
		}

		public static string ProgressItemDetailEntryDirect
		{
			get { return ResourceManager.GetString("ProgressItemDetailEntryDirect", Culture); }
		}

		public static string ProgressItemDetailEntryTimesheet
		{
			get { return ResourceManager.GetString("ProgressItemDetailEntryTimesheet", Culture); }
		}

		public static string ProgressItemDetailExpenseFactoryToString
		{
			get { return ResourceManager.GetString("ProgressItemDetailExpenseFactoryToString", Culture); }
		}

		public static string ProgressItemDetailFactoryToString
		{
			get { return ResourceManager.GetString("ProgressItemDetailFactoryToString", Culture); }
		}

		public static string ProgressItemDetailValidateEmptyDate
		{
			get { return ResourceManager.GetString("ProgressItemDetailValidateEmptyDate", Culture); }
		}

		public static string ProgressItemDetailValidatePeriodEnd
		{
			get { return ResourceManager.GetString("ProgressItemDetailValidatePeriodEnd", Culture); }
		}

		public static string ProgressItemDetailValidatePeriodStart
		{
			get { return ResourceManager.GetString("ProgressItemDetailValidatePeriodStart", Culture); }
		}

		public static string ProgressItemFactoryAccounts
		{
			get { return ResourceManager.GetString("ProgressItemFactoryAccounts", Culture); }
		}

		public static string ProgressItemFactoryByAccounts
		{
			get { return ResourceManager.GetString("ProgressItemFactoryByAccounts", Culture); }
		}

		public static string ProgressItemFactoryByCostItems
		{
			get { return ResourceManager.GetString("ProgressItemFactoryByCostItems", Culture); }
		}

		public static string ProgressItemFactoryCbsCodes
		{
			get { return ResourceManager.GetString("ProgressItemFactoryCbsCodes", Culture); }
		}

		public static string ProgressItemFactoryCostItems
		{
			get { return ResourceManager.GetString("ProgressItemFactoryCostItems", Culture); }
		}

		public static string ProgressItemFactoryCreateDetailsProgressStep
		{
			get { return ResourceManager.GetString("ProgressItemFactoryCreateDetailsProgressStep", Culture); }
		}

		public static string ProgressItemFactoryCreateDetailsProgressTitle
		{
			get { return ResourceManager.GetString("ProgressItemFactoryCreateDetailsProgressTitle", Culture); }
		}

		public static string ProgressItemFactoryMissingAccounts
		{
			get { return ResourceManager.GetString("ProgressItemFactoryMissingAccounts", Culture); }
		}

		public static string ProgressItemFactoryMissingCostItems
		{
			get { return ResourceManager.GetString("ProgressItemFactoryMissingCostItems", Culture); }
		}

		public static string ProgressItemFactoryPhaseCodes
		{
			get { return ResourceManager.GetString("ProgressItemFactoryPhaseCodes", Culture); }
		}

		public static string ProgressItemFactoryToString
		{
			get { return ResourceManager.GetString("ProgressItemFactoryToString", Culture); }
		}

		public static string ProgressItemPlugForecastDriverStatusText
		{
			get { return ResourceManager.GetString("ProgressItemPlugForecastDriverStatusText", Culture); }
		}

		public static string ProgressItemPlugForecastRegisterDialogSaveChanges
		{
			get { return ResourceManager.GetString("ProgressItemPlugForecastRegisterDialogSaveChanges", Culture); }
		}

		public static string PublishMultipleJobs
		{
			get { return ResourceManager.GetString("PublishMultipleJobs", Culture); }
		}

		public static string SwitchToAutoStatusConflictHasCosts
		{
			get { return ResourceManager.GetString("SwitchToAutoStatusConflictHasCosts", Culture); }
		}

		public static string SwitchToAutoStatusConflictHasProgress
		{
			get { return ResourceManager.GetString("SwitchToAutoStatusConflictHasProgress", Culture); }
		}

		public static string TimesheetDownloadCurrencyRateWarning
		{
			get { return ResourceManager.GetString("TimesheetDownloadCurrencyRateWarning", Culture); }
		}

		public static string TimesheetDownloadDataMismatch
		{
			get { return ResourceManager.GetString("TimesheetDownloadDataMismatch", Culture); }
		}

		public static string TimesheetDownloadDetailRulesViolated
		{
			get { return ResourceManager.GetString("TimesheetDownloadDetailRulesViolated", Culture); }
		}

		public static string TimesheetDownloadDetailRulesViolatedAllowAsBuilt
		{
			get { return ResourceManager.GetString("TimesheetDownloadDetailRulesViolatedAllowAsBuilt", Culture); }
		}

		public static string TimesheetDownloadDetailRulesViolatedNoData
		{
			get { return ResourceManager.GetString("TimesheetDownloadDetailRulesViolatedNoData", Culture); }
		}

		public static string TimesheetDownloadDetailRulesViolatedNoDataAllowAsBuilt
		{
			get { return ResourceManager.GetString("TimesheetDownloadDetailRulesViolatedNoDataAllowAsBuilt", Culture); }
		}

		public static string TimesheetDownloadGenericError
		{
			get { return ResourceManager.GetString("TimesheetDownloadGenericError", Culture); }
		}

		public static string TimesheetDownloadJobInUse
		{
			get { return ResourceManager.GetString("TimesheetDownloadJobInUse", Culture); }
		}

		public static string TimesheetDownloadJobInUseByUser
		{
			get { return ResourceManager.GetString("TimesheetDownloadJobInUseByUser", Culture); }
		}

		public static string TimesheetDownloadJobTrackingMethodMismatch
		{
			get { return ResourceManager.GetString("TimesheetDownloadJobTrackingMethodMismatch", Culture); }
		}

		public static string TimesheetDownloadOrphanDetailsFound
		{
			get { return ResourceManager.GetString("TimesheetDownloadOrphanDetailsFound", Culture); }
		}

		public static string TimesheetDownloadTimesheetsExist
		{
			get { return ResourceManager.GetString("TimesheetDownloadTimesheetsExist", Culture); }
		}

		public static string TimesheetPublishToWarehouseException
		{
			get { return ResourceManager.GetString("TimesheetPublishToWarehouseException", Culture); }
		}

		public static string TimesheetPublishToWarehouseJobDirty
		{
			get { return ResourceManager.GetString("TimesheetPublishToWarehouseJobDirty", Culture); }
		}

		public static string TimesheetPublishToWarehouseJobExists
		{
			get { return ResourceManager.GetString("TimesheetPublishToWarehouseJobExists", Culture); }
		}

		public static string TimesheetPublishToWarehouseJobNoItems
		{
			get { return ResourceManager.GetString("TimesheetPublishToWarehouseJobNoItems", Culture); }
		}

		public static string TimesheetPublishToWarehouseJobNoItemsError
		{
			get { return ResourceManager.GetString("TimesheetPublishToWarehouseJobNoItemsError", Culture); }
		}

		public static string TimesheetPublishToWarehouseJobNotTrackingChanges
		{
			get { return ResourceManager.GetString("TimesheetPublishToWarehouseJobNotTrackingChanges", Culture); }
		}

		public static string TimesheetPublisherNoAccounts
		{
			get { return ResourceManager.GetString("TimesheetPublisherNoAccounts", Culture); }
		}

		public static string TimesheetPublisherNoCostItems
		{
			get { return ResourceManager.GetString("TimesheetPublisherNoCostItems", Culture); }
		}

		public static string TimesheetPublisherNoPublishedJobs
		{
			get { return ResourceManager.GetString("TimesheetPublisherNoPublishedJobs", Culture); }
		}

		public static string TimesheetPublisherPromptSelectJob
		{
			get { return ResourceManager.GetString("TimesheetPublisherPromptSelectJob", Culture); }
		}

		public static string TimesheetPublisherPromptTrackChanges
		{
			get { return ResourceManager.GetString("TimesheetPublisherPromptTrackChanges", Culture); }
		}

		public static string TimesheetWarehouseRemoveJobCodes
		{
			get { return ResourceManager.GetString("TimesheetWarehouseRemoveJobCodes", Culture); }
		}

		public static string TimesheetWarehouseRemoveJobsPrompt
		{
			get { return ResourceManager.GetString("TimesheetWarehouseRemoveJobsPrompt", Culture); }
		}

		public static string TimesheetWarehouseRemoveJobsTimesheetsExist
		{
			get { return ResourceManager.GetString("TimesheetWarehouseRemoveJobsTimesheetsExist", Culture); }
		}

		public static string TimesheetWarehouseRemoveJobsWarning
		{
			get { return ResourceManager.GetString("TimesheetWarehouseRemoveJobsWarning", Culture); }
		}

		public static string WarningMessage
		{
			get { return ResourceManager.GetString("WarningMessage", Culture); }
		}

		public static string AccessDeniedTitle
		{
			get { return ResourceManager.GetString("AccessDeniedTitle", Culture); }
		}

		public static string ActualResourceFactoryActionConsumerPromptDeactivate
		{
			get { return ResourceManager.GetString("ActualResourceFactoryActionConsumerPromptDeactivate", Culture); }
		}

		public static string ActualResourceRegisterDialogProgressInit
		{
			get { return ResourceManager.GetString("ActualResourceRegisterDialogProgressInit", Culture); }
		}

		public static string ActualResourceRegisterDialogProgressStepEmployees
		{
			get { return ResourceManager.GetString("ActualResourceRegisterDialogProgressStepEmployees", Culture); }
		}

		public static string ActualResourceRegisterDialogProgressStepFinishing
		{
			get { return ResourceManager.GetString("ActualResourceRegisterDialogProgressStepFinishing", Culture); }
		}

		public static string ActualResourceRegisterDialogProgressStepGroups
		{
			get { return ResourceManager.GetString("ActualResourceRegisterDialogProgressStepGroups", Culture); }
		}

		public static string ActualResourceRegisterDialogProgressStepMachines
		{
			get { return ResourceManager.GetString("ActualResourceRegisterDialogProgressStepMachines", Culture); }
		}

		public static string AddressBookImportDialogErrorGettingFolder
		{
			get { return ResourceManager.GetString("AddressBookImportDialogErrorGettingFolder", Culture); }
		}

		public static string AddressBookImportDialogErrorNoFoldersSelected
		{
			get { return ResourceManager.GetString("AddressBookImportDialogErrorNoFoldersSelected", Culture); }
		}

		public static string AddressBookImportDialogListColumnFolderName
		{
			get { return ResourceManager.GetString("AddressBookImportDialogListColumnFolderName", Culture); }
		}

		public static string AddressBookImportDialogListColumnItems
		{
			get { return ResourceManager.GetString("AddressBookImportDialogListColumnItems", Culture); }
		}

		public static string AddressBookImportDialogProgressInitImportingContacts
		{
			get { return ResourceManager.GetString("AddressBookImportDialogProgressInitImportingContacts", Culture); }
		}

		public static string AddressBookImportDialogProgressInitLoadFolders
		{
			get { return ResourceManager.GetString("AddressBookImportDialogProgressInitLoadFolders", Culture); }
		}

		public static string AddressBookImportDialogProgressInitRetreiving
		{
			get { return ResourceManager.GetString("AddressBookImportDialogProgressInitRetreiving", Culture); }
		}

		public static string AddressBookImportDialogProgressInitRetrievingContacts
		{
			get { return ResourceManager.GetString("AddressBookImportDialogProgressInitRetrievingContacts", Culture); }
		}

		public static string AddressBookImportDialogProgressInitSearchFolders
		{
			get { return ResourceManager.GetString("AddressBookImportDialogProgressInitSearchFolders", Culture); }
		}

		public static string AddressBookImportDialogProgressStepRetrievingContacts
		{
			get { return ResourceManager.GetString("AddressBookImportDialogProgressStepRetrievingContacts", Culture); }
		}

		public static string AddressBookImportDialogProgressStepSearchFolders
		{
			get { return ResourceManager.GetString("AddressBookImportDialogProgressStepSearchFolders", Culture); }
		}

		public static string AddressBookImportDialogUnknownFolderName
		{
			get { return ResourceManager.GetString("AddressBookImportDialogUnknownFolderName", Culture); }
		}

		public static string ApiValidateNumericRange
		{
			get { return ResourceManager.GetString("ApiValidateNumericRange", Culture); }
		}

		public static string AssemblyNeedsRefresh
		{
			get { return ResourceManager.GetString("AssemblyNeedsRefresh", Culture); }
		}

		public static string BooleanFalse
		{
			get { return ResourceManager.GetString("BooleanFalse", Culture); }
		}

		public static string BooleanTrue
		{
			get { return ResourceManager.GetString("BooleanTrue", Culture); }
		}

		public static string ButtonOkText
		{
			get { return ResourceManager.GetString("ButtonOkText", Culture); }
		}

		public static string ButtonSaveText
		{
			get { return ResourceManager.GetString("ButtonSaveText", Culture); }
		}

		public static string ColumnCaptionInclude
		{
			get { return ResourceManager.GetString("ColumnCaptionInclude", Culture); }
		}

		public static string ContactCompanyNameUnknown
		{
			get { return ResourceManager.GetString("ContactCompanyNameUnknown", Culture); }
		}

		public static string ContactErrorCannotDeleteInUse
		{
			get { return ResourceManager.GetString("ContactErrorCannotDeleteInUse", Culture); }
		}

		public static string ContactFactoryProgressInitImporting
		{
			get { return ResourceManager.GetString("ContactFactoryProgressInitImporting", Culture); }
		}

		public static string ContactFactoryProgressStepImported
		{
			get { return ResourceManager.GetString("ContactFactoryProgressStepImported", Culture); }
		}

		public static string ContactRegisterDialogPromptFilterByResources
		{
			get { return ResourceManager.GetString("ContactRegisterDialogPromptFilterByResources", Culture); }
		}

		public static string CopyResourceAssembliesDialogGridColumnMemberComposition
		{
			get { return ResourceManager.GetString("CopyResourceAssembliesDialogGridColumnMemberComposition", Culture); }
		}

		public static string CopyResourcesDialogCheckboxUseQuotedValues
		{
			get { return ResourceManager.GetString("CopyResourcesDialogCheckboxUseQuotedValues", Culture); }
		}

		public static string CopyResourcesDialogGroupOptions
		{
			get { return ResourceManager.GetString("CopyResourcesDialogGroupOptions", Culture); }
		}

		public static string CopyResourcesDialogLabelQuoteOption
		{
			get { return ResourceManager.GetString("CopyResourcesDialogLabelQuoteOption", Culture); }
		}

		public static string CostCategory
		{
			get { return ResourceManager.GetString("CostCategory", Culture); }
		}

		public static string CostCategoryTreeControllerCaptionUnitCost
		{
			get { return ResourceManager.GetString("CostCategoryTreeControllerCaptionUnitCost", Culture); }
		}

		public static string CostCategoryTreeControllerCaptionTotalCost
		{
			get { return ResourceManager.GetString("CostCategoryTreeControllerCaptionTotalCost", Culture); }
		}

		public static string CostCurveBackLoaded
		{
			get { return ResourceManager.GetString("CostCurveBackLoaded", Culture); }
		}

		public static string CostCurveBellShaped
		{
			get { return ResourceManager.GetString("CostCurveBellShaped", Culture); }
		}

		public static string CostCurveCostItemPeriods
		{
			get { return ResourceManager.GetString("CostCurveCostItemPeriods", Culture); }
		}

		public static string CostCurveEmployedCostItem
		{
			get { return ResourceManager.GetString("CostCurveEmployedCostItem", Culture); }
		}

		public static string CostCurveFrontLoaded
		{
			get { return ResourceManager.GetString("CostCurveFrontLoaded", Culture); }
		}

		public static string CostCurveLinear
		{
			get { return ResourceManager.GetString("CostCurveLinear", Culture); }
		}

		public static string CostCurveRecordDialogDurationPercentFrom
		{
			get { return ResourceManager.GetString("CostCurveRecordDialogDurationPercentFrom", Culture); }
		}

		public static string CostCurveRecordDialogDurationPercentTo
		{
			get { return ResourceManager.GetString("CostCurveRecordDialogDurationPercentTo", Culture); }
		}

		public static string CostCurveRecordDialogValidationTotal
		{
			get { return ResourceManager.GetString("CostCurveRecordDialogValidationTotal", Culture); }
		}

		public static string CostCurveRecordDialogValuePercent
		{
			get { return ResourceManager.GetString("CostCurveRecordDialogValuePercent", Culture); }
		}

		public static string CostCurveResourcePeriods
		{
			get { return ResourceManager.GetString("CostCurveResourcePeriods", Culture); }
		}

		public static string CostDriverDuration
		{
			get { return ResourceManager.GetString("CostDriverDuration", Culture); }
		}

		public static string CostDriverFixed
		{
			get { return ResourceManager.GetString("CostDriverFixed", Culture); }
		}

		public static string CostDriverPeriods
		{
			get { return ResourceManager.GetString("CostDriverPeriods", Culture); }
		}

		public static string CostDriverQuantity
		{
			get { return ResourceManager.GetString("CostDriverQuantity", Culture); }
		}

		public static string CostItemAssemblyTableStandardTable
		{
			get { return ResourceManager.GetString("CostItemAssemblyTableStandardTable", Culture); }
		}

		public static string DefaultQuotedPriceTypeDefaultToZero
		{
			get { return ResourceManager.GetString("DefaultQuotedPriceTypeDefaultToZero", Culture); }
		}

		public static string DefaultQuotedPriceTypeUseChargeRate
		{
			get { return ResourceManager.GetString("DefaultQuotedPriceTypeUseChargeRate", Culture); }
		}

		public static string DefaultQuotedPriceTypeUsePlugValue
		{
			get { return ResourceManager.GetString("DefaultQuotedPriceTypeUsePlugValue", Culture); }
		}

		public static string DefaultQuotedPriceTypeUseSellerListPrice
		{
			get { return ResourceManager.GetString("DefaultQuotedPriceTypeUseSellerListPrice", Culture); }
		}

		public static string DefaultSellerSettingFactoryErrorInvalidResourceType
		{
			get { return ResourceManager.GetString("DefaultSellerSettingFactoryErrorInvalidResourceType", Culture); }
		}

		public static string DefaultSellerSettingsChanged
		{
			get { return ResourceManager.GetString("DefaultSellerSettingsChanged", Culture); }
		}

		public static string DefaultSellerSettingsItemExists
		{
			get { return ResourceManager.GetString("DefaultSellerSettingsItemExists", Culture); }
		}

		public static string EmployeeRoleCraft
		{
			get { return ResourceManager.GetString("EmployeeRoleCraft", Culture); }
		}

		public static string EmployeeRoleEngineer
		{
			get { return ResourceManager.GetString("EmployeeRoleEngineer", Culture); }
		}

		public static string EmployeeRoleForeman
		{
			get { return ResourceManager.GetString("EmployeeRoleForeman", Culture); }
		}

		public static string EmployeeRoleGeneralForeman
		{
			get { return ResourceManager.GetString("EmployeeRoleGeneralForeman", Culture); }
		}

		public static string EmployeeRoleManager
		{
			get { return ResourceManager.GetString("EmployeeRoleManager", Culture); }
		}

		public static string EmployeeRoleOther
		{
			get { return ResourceManager.GetString("EmployeeRoleOther", Culture); }
		}

		public static string EmployeeRoleSuperintendent
		{
			get { return ResourceManager.GetString("EmployeeRoleSuperintendent", Culture); }
		}

		public static string ErrorCannotOpenDocument
		{
			get { return ResourceManager.GetString("ErrorCannotOpenDocument", Culture); }
		}

		public static string ErrorInUseTitle
		{
			get { return ResourceManager.GetString("ErrorInUseTitle", Culture); }
		}

		public static string EstimateProtectionInfo
		{
			get { return ResourceManager.GetString("EstimateProtectionInfo", Culture); }
		}

		public static string FileDescriptionExcelSpreadsheets
		{
			get { return ResourceManager.GetString("FileDescriptionExcelSpreadsheets", Culture); }
		}

		public static string FilterAll
		{
			get { return ResourceManager.GetString("FilterAll", Culture); }
		}

		public static string FilterBlanks
		{
			get { return ResourceManager.GetString("FilterBlanks", Culture); }
		}

		public static string FilterHelpCaption
		{
			get { return ResourceManager.GetString("FilterHelpCaption", Culture); }
		}

		public static string FilterHelpText
		{
			get { return ResourceManager.GetString("FilterHelpText", Culture); }
		}

		public static string FilterNonBlanks
		{
			get { return ResourceManager.GetString("FilterNonBlanks", Culture); }
		}

		public static string FilterNone
		{
			get { return ResourceManager.GetString("FilterNone", Culture); }
		}

		public static string ImportLaborExcelDialogGridColumnCrafts
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogGridColumnCrafts", Culture); }
		}

		public static string ImportLaborExcelDialogGridColumnEndDate
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogGridColumnEndDate", Culture); }
		}

		public static string ImportLaborExcelDialogGridColumnLabel
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogGridColumnLabel", Culture); }
		}

		public static string ImportLaborExcelDialogGridColumnLocation
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogGridColumnLocation", Culture); }
		}

		public static string ImportLaborExcelDialogGridColumnOwners
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogGridColumnOwners", Culture); }
		}

		public static string ImportLaborExcelDialogGridColumnPlants
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogGridColumnPlants", Culture); }
		}

		public static string ImportLaborExcelDialogGridColumnStartDate
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogGridColumnStartDate", Culture); }
		}

		public static string ImportLaborExcelDialogTableNameCrafts
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogTableNameCrafts", Culture); }
		}

		public static string ImportLaborExcelDialogTableNameOwners
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogTableNameOwners", Culture); }
		}

		public static string ImportLaborExcelDialogTableNamePlants
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogTableNamePlants", Culture); }
		}

		public static string ImportLaborExcelDialogTableNameRegions
		{
			get { return ResourceManager.GetString("ImportLaborExcelDialogTableNameRegions", Culture); }
		}

		public static string ImportLaborExcelErrorNoSheetsSelected
		{
			get { return ResourceManager.GetString("ImportLaborExcelErrorNoSheetsSelected", Culture); }
		}

		public static string ImportLaborExcelMessageFinished
		{
			get { return ResourceManager.GetString("ImportLaborExcelMessageFinished", Culture); }
		}

		public static string ImportLaborExcelMessageNotModified
		{
			get { return ResourceManager.GetString("ImportLaborExcelMessageNotModified", Culture); }
		}

		public static string ImportLaborExcelProgressInitImporting
		{
			get { return ResourceManager.GetString("ImportLaborExcelProgressInitImporting", Culture); }
		}

		public static string ImportLaborExcelProgressStepOpeningFile
		{
			get { return ResourceManager.GetString("ImportLaborExcelProgressStepOpeningFile", Culture); }
		}

		public static string ImportLaborExcelProgressStepWeights
		{
			get { return ResourceManager.GetString("ImportLaborExcelProgressStepWeights", Culture); }
		}

		public static string ImportLaborMergeDialogLabelHelp
		{
			get { return ResourceManager.GetString("ImportLaborMergeDialogLabelHelp", Culture); }
		}

		public static string JobPropertiesDialogAutoSaveBubbleHelp
		{
			get { return ResourceManager.GetString("JobPropertiesDialogAutoSaveBubbleHelp", Culture); }
		}

		public static string JobPropertiesDialogAutoSaveCheckBoxText
		{
			get { return ResourceManager.GetString("JobPropertiesDialogAutoSaveCheckBoxText", Culture); }
		}

		public static string JobPropertiesDialogErrorRefreshScheduleTagsDifferentDatabase
		{
			get { return ResourceManager.GetString("JobPropertiesDialogErrorRefreshScheduleTagsDifferentDatabase", Culture); }
		}

		public static string JobPropertiesDialogErrorRefreshScheduleTagsNullDatabase
		{
			get { return ResourceManager.GetString("JobPropertiesDialogErrorRefreshScheduleTagsNullDatabase", Culture); }
		}

		public static string JobPropertiesDialogLabelBillingMarkup
		{
			get { return ResourceManager.GetString("JobPropertiesDialogLabelBillingMarkup", Culture); }
		}

		public static string JobPropertiesDialogLabelBillingSubcontract
		{
			get { return ResourceManager.GetString("JobPropertiesDialogLabelBillingSubcontract", Culture); }
		}

		public static string JobPropertiesDialogPercentCompleteAsPercentageOfQuantity
		{
			get { return ResourceManager.GetString("JobPropertiesDialogPercentCompleteAsPercentageOfQuantity", Culture); }
		}

		public static string JobPropertiesDialogPromptRefreshActivityCodes
		{
			get { return ResourceManager.GetString("JobPropertiesDialogPromptRefreshActivityCodes", Culture); }
		}

		public static string JobPropertiesDialogResourceAssemblyFilterColumnCaption
		{
			get { return ResourceManager.GetString("JobPropertiesDialogResourceAssemblyFilterColumnCaption", Culture); }
		}

		public static string JobPropertiesDialogTitleMultiEdit
		{
			get { return ResourceManager.GetString("JobPropertiesDialogTitleMultiEdit", Culture); }
		}

		public static string LookupResourceFuelPlugged
		{
			get { return ResourceManager.GetString("LookupResourceFuelPlugged", Culture); }
		}

		public static string OutlookErrorUnexpected
		{
			get { return ResourceManager.GetString("OutlookErrorUnexpected", Culture); }
		}

		public static string PromptSelectFileTitle
		{
			get { return ResourceManager.GetString("PromptSelectFileTitle", Culture); }
		}

		public static string ReadableNameCostItemAssembly
		{
			get { return ResourceManager.GetString("ReadableNameCostItemAssembly", Culture); }
		}

		public static string ReadableNameEquipmentResource
		{
			get { return ResourceManager.GetString("ReadableNameEquipmentResource", Culture); }
		}

		public static string ReadableNameInstalledEquipmentResource
		{
			get { return ResourceManager.GetString("ReadableNameInstalledEquipmentResource", Culture); }
		}

		public static string ReadableNameInstalledMaterialResource
		{
			get { return ResourceManager.GetString("ReadableNameInstalledMaterialResource", Culture); }
		}

		public static string ReadableNameLaborResource
		{
			get { return ResourceManager.GetString("ReadableNameLaborResource", Culture); }
		}

		public static string ReadableNameRentedEquipmentResource
		{
			get { return ResourceManager.GetString("ReadableNameRentedEquipmentResource", Culture); }
		}

		public static string ReadableNameResourceAssembly
		{
			get { return ResourceManager.GetString("ReadableNameResourceAssembly", Culture); }
		}

		public static string ReadableNameResourceExtraText
		{
			get { return ResourceManager.GetString("ReadableNameResourceExtraText", Culture); }
		}

		public static string ReadableNameSupplyResource
		{
			get { return ResourceManager.GetString("ReadableNameSupplyResource", Culture); }
		}

		public static string ReadableNameUniqueResource
		{
			get { return ResourceManager.GetString("ReadableNameUniqueResource", Culture); }
		}

		public static string RepositoryItemUnexpectedError
		{
			get { return ResourceManager.GetString("RepositoryItemUnexpectedError", Culture); }
		}

		public static string Reproducing
		{
			get { return ResourceManager.GetString("Reproducing", Culture); }
		}

		public static string ResourceAssemblyErrorCannotDeleteDefaultMaintenance
		{
			get { return ResourceManager.GetString("ResourceAssemblyErrorCannotDeleteDefaultMaintenance", Culture); }
		}

		public static string ResourceAssemblyErrorCannotRenameDefaultMaintenance
		{
			get { return ResourceManager.GetString("ResourceAssemblyErrorCannotRenameDefaultMaintenance", Culture); }
		}

		public static string ResourceAssemblyMemberErrorDefaultMaintenanceLaborRequired
		{
			get { return ResourceManager.GetString("ResourceAssemblyMemberErrorDefaultMaintenanceLaborRequired", Culture); }
		}

		public static string ResourceAssemblyMemberFactoryErrorCannotAddResourceToAssembly
		{
			get { return ResourceManager.GetString("ResourceAssemblyMemberFactoryErrorCannotAddResourceToAssembly", Culture); }
		}

		public static string ResourceAssemblyMemberFactoryErrorCannotRestoreDeleted
		{
			get { return ResourceManager.GetString("ResourceAssemblyMemberFactoryErrorCannotRestoreDeleted", Culture); }
		}

		public static string ResourceAssemblyRecordCostSummaryCategory
		{
			get { return ResourceManager.GetString("ResourceAssemblyRecordCostSummaryCategory", Culture); }
		}

		public static string ResourceAssemblyRecordCostSummaryTotalCost
		{
			get { return ResourceManager.GetString("ResourceAssemblyRecordCostSummaryTotalCost", Culture); }
		}

		public static string ResourceAssemblyRecordCostSummaryUnitCost
		{
			get { return ResourceManager.GetString("ResourceAssemblyRecordCostSummaryUnitCost", Culture); }
		}

		public static string ResourceFactoryErrorSelectTab
		{
			get { return ResourceManager.GetString("ResourceFactoryErrorSelectTab", Culture); }
		}

		public static string ResourceFuelCostSourcePlug
		{
			get { return ResourceManager.GetString("ResourceFuelCostSourcePlug", Culture); }
		}

		public static string ResourceFuelCostSourceType
		{
			get { return ResourceManager.GetString("ResourceFuelCostSourceType", Culture); }
		}

		public static string ResourceMaintenanceLaborCostOff
		{
			get { return ResourceManager.GetString("ResourceMaintenanceLaborCostOff", Culture); }
		}

		public static string ResourceMaintenanceLaborCostOn
		{
			get { return ResourceManager.GetString("ResourceMaintenanceLaborCostOn", Culture); }
		}

		public static string ResourcePeriodTypeDaily
		{
			get { return ResourceManager.GetString("ResourcePeriodTypeDaily", Culture); }
		}

		public static string ResourcePeriodTypeMonthly
		{
			get { return ResourceManager.GetString("ResourcePeriodTypeMonthly", Culture); }
		}

		public static string ResourcePeriodTypeWeekly
		{
			get { return ResourceManager.GetString("ResourcePeriodTypeWeekly", Culture); }
		}

		public static string ResourcePeriodTypeYearly
		{
			get { return ResourceManager.GetString("ResourcePeriodTypeYearly", Culture); }
		}

		public static string ResourceRecordCheckBoxNonHourlyPeriod
		{
			get { return ResourceManager.GetString("ResourceRecordCheckBoxNonHourlyPeriod", Culture); }
		}

		public static string ResourceRecordFuelExplanation
		{
			get { return ResourceManager.GetString("ResourceRecordFuelExplanation", Culture); }
		}

		public static string ResourceRecordTabPageWageScale
		{
			get { return ResourceManager.GetString("ResourceRecordTabPageWageScale", Culture); }
		}

		public static string ResourceRecordTreeColumnInsured
		{
			get { return ResourceManager.GetString("ResourceRecordTreeColumnInsured", Culture); }
		}

		public static string ResourceRecordTreeColumnPercent
		{
			get { return ResourceManager.GetString("ResourceRecordTreeColumnPercent", Culture); }
		}

		public static string ResourceRecordTreeColumnTaxed
		{
			get { return ResourceManager.GetString("ResourceRecordTreeColumnTaxed", Culture); }
		}

		public static string ResourceRegisterErrorEditMultipleResourceTypes
		{
			get { return ResourceManager.GetString("ResourceRegisterErrorEditMultipleResourceTypes", Culture); }
		}

		public static string ResourceRegisterProgressInit
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressInit", Culture); }
		}

		public static string ResourceRegisterProgressStepAll
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressStepAll", Culture); }
		}

		public static string ResourceRegisterProgressStepEquipment
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressStepEquipment", Culture); }
		}

		public static string ResourceRegisterProgressStepFinished
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressStepFinished", Culture); }
		}

		public static string ResourceRegisterProgressStepFormatting
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressStepFormatting", Culture); }
		}

		public static string ResourceRegisterProgressStepInstalledEquipment
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressStepInstalledEquipment", Culture); }
		}

		public static string ResourceRegisterProgressStepLabor
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressStepLabor", Culture); }
		}

		public static string ResourceRegisterProgressStepMaterial
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressStepMaterial", Culture); }
		}

		public static string ResourceRegisterProgressStepRented
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressStepRented", Culture); }
		}

		public static string ResourceRegisterProgressStepSupply
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressStepSupply", Culture); }
		}

		public static string ResourceRegisterProgressStepUnique
		{
			get { return ResourceManager.GetString("ResourceRegisterProgressStepUnique", Culture); }
		}

		public static string ResourceType
		{
			get { return ResourceManager.GetString("ResourceType", Culture); }
		}

		public static string ResourceTypeEquipment
		{
			get { return ResourceManager.GetString("ResourceTypeEquipment", Culture); }
		}

		public static string ResourceTypeInstalledEquipment
		{
			get { return ResourceManager.GetString("ResourceTypeInstalledEquipment", Culture); }
		}

		public static string ResourceTypeInstalledMaterial
		{
			get { return ResourceManager.GetString("ResourceTypeInstalledMaterial", Culture); }
		}

		public static string ResourceTypeLabor
		{
			get { return ResourceManager.GetString("ResourceTypeLabor", Culture); }
		}

		public static string ResourceTypeRented
		{
			get { return ResourceManager.GetString("ResourceTypeRented", Culture); }
		}

		public static string ResourceTypeSupplies
		{
			get { return ResourceManager.GetString("ResourceTypeSupplies", Culture); }
		}

		public static string ResourceTypeUnique
		{
			get { return ResourceManager.GetString("ResourceTypeUnique", Culture); }
		}

		public static string SchedulePrimaveraResourcesInfo
		{
			get { return ResourceManager.GetString("SchedulePrimaveraResourcesInfo", Culture); }
		}

		public static string ToolTipIsPercentTreeListColumn
		{
			get { return ResourceManager.GetString("ToolTipIsPercentTreeListColumn", Culture); }
		}

		public static string UnitOfMeasureFuelTypePlugged
		{
			get { return ResourceManager.GetString("UnitOfMeasureFuelTypePlugged", Culture); }
		}

		public static string ValidateInvalidValue
		{
			get { return ResourceManager.GetString("ValidateInvalidValue", Culture); }
		}

		public static string ValidateNumericNegative
		{
			get { return ResourceManager.GetString("ValidateNumericNegative", Culture); }
		}

		public static string ValidateNumericValueMustBePositive
		{
			get { return ResourceManager.GetString("ValidateNumericValueMustBePositive", Culture); }
		}

		public static string ValidateRequired
		{
			get { return ResourceManager.GetString("ValidateRequired", Culture); }
		}

		public static string WarningScheduleCalendarsOverwrite
		{
			get { return ResourceManager.GetString("WarningScheduleCalendarsOverwrite", Culture); }
		}

		public static string WorkersCompOverrideBubbleHelp
		{
			get { return ResourceManager.GetString("WorkersCompOverrideBubbleHelp", Culture); }
		}

		public static string WorkersCompOverrideColumnPercent
		{
			get { return ResourceManager.GetString("WorkersCompOverrideColumnPercent", Culture); }
		}

		public static string CashFlowCaptionAsBuilt
		{
			get { return ResourceManager.GetString("CashFlowCaptionAsBuilt", Culture); }
		}

		public static string CashFlowCaptionCashFlow
		{
			get { return ResourceManager.GetString("CashFlowCaptionCashFlow", Culture); }
		}

		public static string CashFlowCaptionCashSuffix
		{
			get { return ResourceManager.GetString("CashFlowCaptionCashSuffix", Culture); }
		}

		public static string CashFlowCaptionFinanceCost
		{
			get { return ResourceManager.GetString("CashFlowCaptionFinanceCost", Culture); }
		}

		public static string CashFlowCaptionPlanned
		{
			get { return ResourceManager.GetString("CashFlowCaptionPlanned", Culture); }
		}

		public static string CashFlowExcelCostItemRangeEnd
		{
			get { return ResourceManager.GetString("CashFlowExcelCostItemRangeEnd", Culture); }
		}

		public static string CashFlowExcelCostItemRangeStart
		{
			get { return ResourceManager.GetString("CashFlowExcelCostItemRangeStart", Culture); }
		}

		public static string CashFlowExcelDate
		{
			get { return ResourceManager.GetString("CashFlowExcelDate", Culture); }
		}

		public static string CashFlowExcelDateGenerated
		{
			get { return ResourceManager.GetString("CashFlowExcelDateGenerated", Culture); }
		}

		public static string CashFlowExcelDateRangeEnd
		{
			get { return ResourceManager.GetString("CashFlowExcelDateRangeEnd", Culture); }
		}

		public static string CashFlowExcelDateRangeStart
		{
			get { return ResourceManager.GetString("CashFlowExcelDateRangeStart", Culture); }
		}

		public static string CashFlowExcelJobCode
		{
			get { return ResourceManager.GetString("CashFlowExcelJobCode", Culture); }
		}

		public static string CashFlowExcelProgressBarInit
		{
			get { return ResourceManager.GetString("CashFlowExcelProgressBarInit", Culture); }
		}

		public static string CashFlowExportErrorFileIsOpen
		{
			get { return ResourceManager.GetString("CashFlowExportErrorFileIsOpen", Culture); }
		}

		public static string CashFlowFinanceCost
		{
			get { return ResourceManager.GetString("CashFlowFinanceCost", Culture); }
		}

		public static string CashFlowIncludeFinanceCost
		{
			get { return ResourceManager.GetString("CashFlowIncludeFinanceCost", Culture); }
		}

		public static string CashFlowInitZoomChange
		{
			get { return ResourceManager.GetString("CashFlowInitZoomChange", Culture); }
		}

		public static string CashFlowNotScheduled
		{
			get { return ResourceManager.GetString("CashFlowNotScheduled", Culture); }
		}

		public static string CashFlowNotScheduledRegister
		{
			get { return ResourceManager.GetString("CashFlowNotScheduledRegister", Culture); }
		}

		public static string CashFlowOptionsChartTypeColumn
		{
			get { return ResourceManager.GetString("CashFlowOptionsChartTypeColumn", Culture); }
		}

		public static string CashFlowOptionsChartTypeLine
		{
			get { return ResourceManager.GetString("CashFlowOptionsChartTypeLine", Culture); }
		}

		public static string CashFlowOptionsChartTypeNone
		{
			get { return ResourceManager.GetString("CashFlowOptionsChartTypeNone", Culture); }
		}

		public static string CashFlowOptionsChartTypeStackedArea
		{
			get { return ResourceManager.GetString("CashFlowOptionsChartTypeStackedArea", Culture); }
		}

		public static string CashFlowOptionsChartTypeStackedColumn
		{
			get { return ResourceManager.GetString("CashFlowOptionsChartTypeStackedColumn", Culture); }
		}

		public static string CashFlowOptionsResourceCost
		{
			get { return ResourceManager.GetString("CashFlowOptionsResourceCost", Culture); }
		}

		public static string CashFlowOptionsResourceQuantity
		{
			get { return ResourceManager.GetString("CashFlowOptionsResourceQuantity", Culture); }
		}

		public static string CashFlowOptionsResourceType
		{
			get { return ResourceManager.GetString("CashFlowOptionsResourceType", Culture); }
		}

		public static string CashFlowOptionsStackedAreaError
		{
			get { return ResourceManager.GetString("CashFlowOptionsStackedAreaError", Culture); }
		}

		public static string CashFlowPeriodChangedToMonth
		{
			get { return ResourceManager.GetString("CashFlowPeriodChangedToMonth", Culture); }
		}

		public static string CashFlowPeriodChangedToWeek
		{
			get { return ResourceManager.GetString("CashFlowPeriodChangedToWeek", Culture); }
		}

		public static string CashFlowPrintTitle
		{
			get { return ResourceManager.GetString("CashFlowPrintTitle", Culture); }
		}

		public static string CashFlowRangeTooLarge
		{
			get { return ResourceManager.GetString("CashFlowRangeTooLarge", Culture); }
		}

		public static string CashFlowResourceUMConflict
		{
			get { return ResourceManager.GetString("CashFlowResourceUMConflict", Culture); }
		}

		public static string CashFlowScheduleLastUpdated
		{
			get { return ResourceManager.GetString("CashFlowScheduleLastUpdated", Culture); }
		}

		public static string CashFlowSeriesInvalidRange
		{
			get { return ResourceManager.GetString("CashFlowSeriesInvalidRange", Culture); }
		}

		public static string CashFlowTwoDatesRequired
		{
			get { return ResourceManager.GetString("CashFlowTwoDatesRequired", Culture); }
		}

		public static string CashFlowUnscheduledCostItems
		{
			get { return ResourceManager.GetString("CashFlowUnscheduledCostItems", Culture); }
		}

		public static string Cost
		{
			get { return ResourceManager.GetString("Cost", Culture); }
		}

		public static string DateAtTime
		{
			get { return ResourceManager.GetString("DateAtTime", Culture); }
		}

		public static string ExportSpreadsheet
		{
			get { return ResourceManager.GetString("ExportSpreadsheet", Culture); }
		}

		public static string HDCopyright
		{
			get { return ResourceManager.GetString("HDCopyright", Culture); }
		}

		public static string NoPrintersInstalled
		{
			get { return ResourceManager.GetString("NoPrintersInstalled", Culture); }
		}

		public static string PageXofY
		{
			get { return ResourceManager.GetString("PageXofY", Culture); }
		}

		public static string ReadableNameCostItem
		{
			get { return ResourceManager.GetString("ReadableNameCostItem", Culture); }
		}

		public static string TimesheetRecordReportColumnAccountCode
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnAccountCode", Culture); }
		}

		public static string TimesheetRecordReportColumnActualTotalCost
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnActualTotalCost", Culture); }
		}

		public static string TimesheetRecordReportColumnActualUnitCost
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnActualUnitCost", Culture); }
		}

		public static string TimesheetRecordReportColumnBillingTotalCost
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnBillingTotalCost", Culture); }
		}

		public static string TimesheetRecordReportColumnBillingUnitCost
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnBillingUnitCost", Culture); }
		}

		public static string TimesheetRecordReportColumnComment
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnComment", Culture); }
		}

		public static string TimesheetRecordReportColumnDescription
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnDescription", Culture); }
		}

		public static string TimesheetRecordReportColumnHours
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnHours", Culture); }
		}

		public static string TimesheetRecordReportColumnHours2
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnHours2", Culture); }
		}

		public static string TimesheetRecordReportColumnHours3
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnHours3", Culture); }
		}

		public static string TimesheetRecordReportColumnIsBillable
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnIsBillable", Culture); }
		}

		public static string TimesheetRecordReportColumnJobCode
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnJobCode", Culture); }
		}

		public static string TimesheetRecordReportColumnPeriodQuantity
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnPeriodQuantity", Culture); }
		}

		public static string TimesheetRecordReportColumnPhaseCode
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnPhaseCode", Culture); }
		}

		public static string TimesheetRecordReportColumnPlannedQuantity
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnPlannedQuantity", Culture); }
		}

		public static string TimesheetRecordReportColumnPlannedToDateTotalCost
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnPlannedToDateTotalCost", Culture); }
		}

		public static string TimesheetRecordReportColumnPlannedUM
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnPlannedUM", Culture); }
		}

		public static string TimesheetRecordReportColumnPlannedUnitCost
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnPlannedUnitCost", Culture); }
		}

		public static string TimesheetRecordReportColumnQuantity
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnQuantity", Culture); }
		}

		public static string TimesheetRecordReportColumnRowNumber
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnRowNumber", Culture); }
		}

		public static string TimesheetRecordReportColumnTotalCost
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnTotalCost", Culture); }
		}

		public static string TimesheetRecordReportColumnTotalCostBilling
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnTotalCostBilling", Culture); }
		}

		public static string TimesheetRecordReportColumnTotalHours
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnTotalHours", Culture); }
		}

		public static string TimesheetRecordReportColumnUnitCost
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnUnitCost", Culture); }
		}

		public static string TimesheetRecordReportColumnUnitCostBilling
		{
			get { return ResourceManager.GetString("TimesheetRecordReportColumnUnitCostBilling", Culture); }
		}

		public static string TimesheetRecordReportLabelApprovedByName
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelApprovedByName", Culture); }
		}

		public static string TimesheetRecordReportLabelApprovedBySignature
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelApprovedBySignature", Culture); }
		}

		public static string TimesheetRecordReportLabelEmployeeAndMachineTotal
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelEmployeeAndMachineTotal", Culture); }
		}

		public static string TimesheetRecordReportLabelEmployeeAndMachineTotals
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelEmployeeAndMachineTotals", Culture); }
		}

		public static string TimesheetRecordReportLabelEmployeeTotal
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelEmployeeTotal", Culture); }
		}

		public static string TimesheetRecordReportLabelExpenseTotal
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelExpenseTotal", Culture); }
		}

		public static string TimesheetRecordReportLabelForeman
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelForeman", Culture); }
		}

		public static string TimesheetRecordReportLabelFormID
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelFormID", Culture); }
		}

		public static string TimesheetRecordReportLabelMachineTotal
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelMachineTotal", Culture); }
		}

		public static string TimesheetRecordReportLabelNotes
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelNotes", Culture); }
		}

		public static string TimesheetRecordReportLabelPeriod
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelPeriod", Culture); }
		}

		public static string TimesheetRecordReportLabelPreparedBy
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelPreparedBy", Culture); }
		}

		public static string TimesheetRecordReportLabelPreparedByName
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelPreparedByName", Culture); }
		}

		public static string TimesheetRecordReportLabelPreparedBySignature
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelPreparedBySignature", Culture); }
		}

		public static string TimesheetRecordReportLabelPublishedOn
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelPublishedOn", Culture); }
		}

		public static string TimesheetRecordReportLabelShift
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelShift", Culture); }
		}

		public static string TimesheetRecordReportLabelStatus
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelStatus", Culture); }
		}

		public static string TimesheetRecordReportLabelStatusNotes
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelStatusNotes", Culture); }
		}

		public static string TimesheetRecordReportLabelTimesheetNumber
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelTimesheetNumber", Culture); }
		}

		public static string TimesheetRecordReportLabelTotal
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelTotal", Culture); }
		}

		public static string TimesheetRecordReportLabelTotalCostActual
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelTotalCostActual", Culture); }
		}

		public static string TimesheetRecordReportLabelTotalCostBilling
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelTotalCostBilling", Culture); }
		}

		public static string TimesheetRecordReportLabelTotalCostPlanned
		{
			get { return ResourceManager.GetString("TimesheetRecordReportLabelTotalCostPlanned", Culture); }
		}

		public static string CopyBusinessObjectsDialogGroupSelected
		{
			get { return ResourceManager.GetString("CopyBusinessObjectsDialogGroupSelected", Culture); }
		}

		public static string CopyBusinessObjectsDialogColumnStatus
		{
			get { return ResourceManager.GetString("CopyBusinessObjectsDialogColumnStatus", Culture); }
		}

		public static string CopyBusinessObjectsDialogStatusNew
		{
			get { return ResourceManager.GetString("CopyBusinessObjectsDialogStatusNew", Culture); }
		}

		public static string CopyBusinessObjectsDialogStatusDifferent
		{
			get { return ResourceManager.GetString("CopyBusinessObjectsDialogStatusDifferent", Culture); }
		}

		public static string CopyBusinessObjectsDialogStatusSame
		{
			get { return ResourceManager.GetString("CopyBusinessObjectsDialogStatusSame", Culture); }
		}

		public static string CopyBusinessObjectsDialogSelectedCount
		{
			get { return ResourceManager.GetString("CopyBusinessObjectsDialogSelectedCount", Culture); }
		}

		public static string CopyBusinessObjectsDialogPromptSourceJob
		{
			get { return ResourceManager.GetString("CopyBusinessObjectsDialogPromptSourceJob", Culture); }
		}
	}
}
