using System;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// What the job layer reaches of the cash flow part (CashFlowServices): its calculator and its
	/// dialog. CashFlowController.Initialize hands one to JobFactory.SetCashFlowController.
	/// </summary>
	public interface ICashFlowController
	{
		ICashFlowCalculator CreateCashFlowCalculator(Job job);
		void ShowDialogFromRegister(Job job);
		void ShowDialogFromMain(Job job);
	}

	/// <summary>
	/// A job's cash flow: Calculate builds the curve and returns the finance cost; Converge also
	/// settles bond, business tax and finance and returns the new finance value.
	/// </summary>
	public interface ICashFlowCalculator
	{
		double Calculate();
		double Converge();
	}

	public partial class JobFactory
	{
		private ICashFlowController mCashFlowController;

		/// <summary>The cash flow part's controller, null until CashFlowController.Initialize ran.</summary>
		public ICashFlowController CashFlowController
		{
			get { return mCashFlowController; }
		}

		public void SetCashFlowController(ICashFlowController controller)
		{
			mCashFlowController = controller;
		}
	}

	/// <summary>
	/// The job's cash flow settings: rates, when applications are submitted and paid, retainage.
	/// Rates and retain rates are percents.
	/// </summary>
	public partial class Job
	{
		[DatabaseColumn("BorrowRate", SqlDbType.Float, 8)]
		public double BorrowRate { get { return GetColumnDouble("BorrowRate"); } set { SetColumnValueDirect("BorrowRate", value); } }

		[DatabaseColumn("EarnRate", SqlDbType.Float, 8)]
		public double EarnRate { get { return GetColumnDouble("EarnRate"); } set { SetColumnValueDirect("EarnRate", value); } }

		[DatabaseColumn("SubmitToOwnerAtEnd", SqlDbType.Bit, 1)]
		public bool SubmitToOwnerAtEnd { get { return GetColumnBool("SubmitToOwnerAtEnd"); } set { SetColumnValueDirect("SubmitToOwnerAtEnd", value); } }

		[DatabaseColumn("SubmitToOwnerAtDay", SqlDbType.Bit, 1)]
		public bool SubmitToOwnerAtDay { get { return GetColumnBool("SubmitToOwnerAtDay"); } set { SetColumnValueDirect("SubmitToOwnerAtDay", value); } }

		[DatabaseColumn("SubmitToOwnerDay", SqlDbType.Int, 4)]
		public int SubmitToOwnerDay { get { return GetColumnInt("SubmitToOwnerDay"); } set { SetColumnValueDirect("SubmitToOwnerDay", value); } }

		[DatabaseColumn("SubmitToOwnerAtDays", SqlDbType.Bit, 1)]
		public bool SubmitToOwnerAtDays { get { return GetColumnBool("SubmitToOwnerAtDays"); } set { SetColumnValueDirect("SubmitToOwnerAtDays", value); } }

		[DatabaseColumn("SubmitToOwnerDays", SqlDbType.Int, 4)]
		public int SubmitToOwnerDays { get { return GetColumnInt("SubmitToOwnerDays"); } set { SetColumnValueDirect("SubmitToOwnerDays", value); } }

		[DatabaseColumn("SubmitToOwnerAtWeeks", SqlDbType.Bit, 1)]
		public bool SubmitToOwnerAtWeeks { get { return GetColumnBool("SubmitToOwnerAtWeeks"); } set { SetColumnValueDirect("SubmitToOwnerAtWeeks", value); } }

		[DatabaseColumn("SubmitToOwnerWeeks", SqlDbType.Int, 4)]
		public int SubmitToOwnerWeeks { get { return GetColumnInt("SubmitToOwnerWeeks"); } set { SetColumnValueDirect("SubmitToOwnerWeeks", value); } }

		[DatabaseColumn("DaysBeforeCashReceived", SqlDbType.Int, 4)]
		public int DaysBeforeCashReceived { get { return GetColumnInt("DaysBeforeCashReceived"); } set { SetColumnValueDirect("DaysBeforeCashReceived", value); } }

		[DatabaseColumn("OwnerRetainRate", SqlDbType.Float, 8)]
		public double OwnerRetainRate { get { return GetColumnDouble("OwnerRetainRate"); } set { SetColumnValueDirect("OwnerRetainRate", value); } }

		[DatabaseColumn("OwnerReleaseAtEnd", SqlDbType.Bit, 1)]
		public bool OwnerReleaseAtEnd { get { return GetColumnBool("OwnerReleaseAtEnd"); } set { SetColumnValueDirect("OwnerReleaseAtEnd", value); } }

		[DatabaseColumn("OwnerReleaseDate", SqlDbType.DateTime, 8)]
		public DateTime OwnerReleaseDate { get { return GetColumnDateTime("OwnerReleaseDate"); } set { SetColumnValueDirect("OwnerReleaseDate", value); } }

		[DatabaseColumn("SubmitToYouAtEnd", SqlDbType.Bit, 1)]
		public bool SubmitToYouAtEnd { get { return GetColumnBool("SubmitToYouAtEnd"); } set { SetColumnValueDirect("SubmitToYouAtEnd", value); } }

		[DatabaseColumn("SubmitToYouAtDay", SqlDbType.Bit, 1)]
		public bool SubmitToYouAtDay { get { return GetColumnBool("SubmitToYouAtDay"); } set { SetColumnValueDirect("SubmitToYouAtDay", value); } }

		[DatabaseColumn("SubmitToYouDay", SqlDbType.Int, 4)]
		public int SubmitToYouDay { get { return GetColumnInt("SubmitToYouDay"); } set { SetColumnValueDirect("SubmitToYouDay", value); } }

		[DatabaseColumn("SubmitToYouAtDays", SqlDbType.Bit, 1)]
		public bool SubmitToYouAtDays { get { return GetColumnBool("SubmitToYouAtDays"); } set { SetColumnValueDirect("SubmitToYouAtDays", value); } }

		[DatabaseColumn("SubmitToYouDays", SqlDbType.Int, 4)]
		public int SubmitToYouDays { get { return GetColumnInt("SubmitToYouDays"); } set { SetColumnValueDirect("SubmitToYouDays", value); } }

		[DatabaseColumn("SubmitToYouAtWeeks", SqlDbType.Bit, 1)]
		public bool SubmitToYouAtWeeks { get { return GetColumnBool("SubmitToYouAtWeeks"); } set { SetColumnValueDirect("SubmitToYouAtWeeks", value); } }

		[DatabaseColumn("SubmitToYouWeeks", SqlDbType.Int, 4)]
		public int SubmitToYouWeeks { get { return GetColumnInt("SubmitToYouWeeks"); } set { SetColumnValueDirect("SubmitToYouWeeks", value); } }

		[DatabaseColumn("DaysBeforeCashPaid", SqlDbType.Int, 4)]
		public int DaysBeforeCashPaid { get { return GetColumnInt("DaysBeforeCashPaid"); } set { SetColumnValueDirect("DaysBeforeCashPaid", value); } }

		[DatabaseColumn("YourRetainRate", SqlDbType.Float, 8)]
		public double YourRetainRate { get { return GetColumnDouble("YourRetainRate"); } set { SetColumnValueDirect("YourRetainRate", value); } }

		[DatabaseColumn("YouReleaseAtEnd", SqlDbType.Bit, 1)]
		public bool YouReleaseAtEnd { get { return GetColumnBool("YouReleaseAtEnd"); } set { SetColumnValueDirect("YouReleaseAtEnd", value); } }

		[DatabaseColumn("YourReleaseDate", SqlDbType.DateTime, 8)]
		public DateTime YourReleaseDate { get { return GetColumnDateTime("YourReleaseDate"); } set { SetColumnValueDirect("YourReleaseDate", value); } }

		[DatabaseColumn("CashUsesPayQuantity", SqlDbType.Bit, 1)]
		public bool CashUsesPayQuantity { get { return GetColumnBool("CashUsesPayQuantity"); } set { SetColumnValueDirect("CashUsesPayQuantity", value); } }

		[DatabaseColumn("CostTimingForResources", SqlDbType.Bit, 1)]
		public bool CostTimingForResources { get { return GetColumnBool("CostTimingForResources"); } set { SetColumnValueDirect("CostTimingForResources", value); } }

		/// <summary>The finest period (CashFlowServices.CashFlowPeriodType) the job's cash flow is charted by.</summary>
		[DatabaseColumn("CashFlowPeriodID", SqlDbType.Int, 4)]
		public int CashFlowPeriodID { get { return GetColumnInt("CashFlowPeriodID"); } set { SetColumnValueDirect("CashFlowPeriodID", value); } }

		[DatabaseColumn("CostDistributionForRevenue", SqlDbType.Bit, 1)]
		public bool CostDistributionForRevenue { get { return GetColumnBool("CostDistributionForRevenue"); } set { SetColumnValueDirect("CostDistributionForRevenue", value); } }
	}
}
