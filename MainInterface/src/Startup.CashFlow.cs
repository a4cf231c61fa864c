using TalvoNix.CashFlowServices;
using TalvoNix.CostItemServices;
using TalvoNix.PayItemServices;

namespace TalvoNix.MainInterface
{
	public static partial class Startup
	{
		/// <summary>
		/// The factories the cash flow (010) reads (cost items, their employments and add-ons, period
		/// quantities, the price breakdown and proposal settings) and the cash flow controller.
		/// </summary>
		private static void InitializeCashFlowFactories()
		{
			CostItemFactory.Initialize();
			EmploymentFactory.Initialize();
			CostItemAddOnFactory.Initialize();
			TaxAddOnFactory.Initialize();
			PeriodQuantityFactory.Initialize();
			RevenueTimingFactory.Initialize();
			PayItemFactory.Initialize();
			PBSItemFactory.Initialize();
			ProposalSettingFactory.Initialize();
			CashFlowController.Initialize();
		}
	}
}
