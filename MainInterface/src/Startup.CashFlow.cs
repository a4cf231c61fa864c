using TalvoNix.CashFlowServices;
using TalvoNix.CostItemServices;
using TalvoNix.PayItemServices;

namespace TalvoNix.MainInterface
{
	public static partial class Startup
	{
		/// <summary>
		/// The factories the cash flow (010) reads besides the cost items and employments that
		/// MissingPartsFactory.InitializeAll starts (add-ons, period quantities, the price breakdown and
		/// proposal settings) and the cash flow controller.
		/// </summary>
		private static void InitializeCashFlowFactories()
		{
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
