using TalvoNix.CashFlowServices;
using TalvoNix.CostItemServices;

namespace TalvoNix.MainInterface
{
	public static partial class Startup
	{
		/// <summary>
		/// The factory the cash flow (010) reads besides those job progress starts (period quantities)
		/// and the cash flow controller.
		/// </summary>
		private static void InitializeCashFlowFactories()
		{
			PeriodQuantityFactory.Initialize();
			CashFlowController.Initialize();
		}
	}
}
