using System.Globalization;
using System.Resources;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The default captions of columns, keyed Table_Column (DefaultColumnCaptions.resx).
	/// </summary>
	public class DefaultColumnCaptions
	{
		private static ResourceManager mResourceManager;

		public static ResourceManager ResourceManager
		{
			get
			{
				if (mResourceManager == null)
				{
					mResourceManager = new ResourceManager("TalvoNix.UserInterface.DefaultColumnCaptions", typeof(DefaultColumnCaptions).Assembly);
				}
				return mResourceManager;
			}
		}

		public static CultureInfo Culture { get; set; }

		public static string Contacts_MinorityCertificationNumber
		{
			get { return ResourceManager.GetString("Contacts_MinorityCertificationNumber", Culture); }
		}

		public static string PaymentStatusDetails_Comment
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_Comment", Culture); }
		}

		public static string PaymentStatusDetails_PeriodStart
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_PeriodStart", Culture); }
		}

		public static string PaymentStatusDetails_QuantityAcceptedPeriod
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_QuantityAcceptedPeriod", Culture); }
		}

		public static string PaymentStatusDetails_QuantityAcceptedPrevious
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_QuantityAcceptedPrevious", Culture); }
		}

		public static string PaymentStatusDetails_QuantityAcceptedToDate
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_QuantityAcceptedToDate", Culture); }
		}

		public static string PaymentStatusDetails_QuantityCompletePeriod
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_QuantityCompletePeriod", Culture); }
		}

		public static string PaymentStatusDetails_QuantityCompleteToDate
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_QuantityCompleteToDate", Culture); }
		}

		public static string PaymentStatusDetails_QuantityPendingToDate
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_QuantityPendingToDate", Culture); }
		}

		public static string PaymentStatusDetails_RevenueAcceptedPeriod
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_RevenueAcceptedPeriod", Culture); }
		}

		public static string PaymentStatusDetails_RevenueAcceptedPrevious
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_RevenueAcceptedPrevious", Culture); }
		}

		public static string PaymentStatusDetails_RevenueAcceptedToDate
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_RevenueAcceptedToDate", Culture); }
		}

		public static string PaymentStatusDetails_RevenueEarnedPeriod
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_RevenueEarnedPeriod", Culture); }
		}

		public static string PaymentStatusDetails_RevenueEarnedToDate
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_RevenueEarnedToDate", Culture); }
		}

		public static string PaymentStatusDetails_RevenuePendingToDate
		{
			get { return ResourceManager.GetString("PaymentStatusDetails_RevenuePendingToDate", Culture); }
		}

		public static string PaymentStatuses_Description
		{
			get { return ResourceManager.GetString("PaymentStatuses_Description", Culture); }
		}

		public static string PaymentStatuses_LineID
		{
			get { return ResourceManager.GetString("PaymentStatuses_LineID", Culture); }
		}

		public static string PaymentStatuses_PayItemID
		{
			get { return ResourceManager.GetString("PaymentStatuses_PayItemID", Culture); }
		}

		public static string PaymentStatuses_PositionCode
		{
			get { return ResourceManager.GetString("PaymentStatuses_PositionCode", Culture); }
		}

		public static string PaymentStatuses_UnitOfMeasureUID
		{
			get { return ResourceManager.GetString("PaymentStatuses_UnitOfMeasureUID", Culture); }
		}
	}
}
