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
	}
}
