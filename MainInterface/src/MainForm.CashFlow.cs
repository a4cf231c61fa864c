using TalvoNix.CommonStrings;
using TalvoNix.CostItemServices;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.MainInterface
{
	public partial class MainForm
	{
		/// <summary>
		/// Reports > Cash Flow: the cash flow part's dialog for the open job. A job without cost items
		/// (no job total line) has no schedule, which the user is told as the cash flow part tells it.
		/// </summary>
		private void ShowCashFlow()
		{
			if (CostItemFactory.GetFactory().GetRootCostItem(mJob) == null)
			{
				Utility.MessageBoxShow(string.Format(UIContent.CashFlowNotScheduled, Tokens.Components.ProductNameShortEstimate, mJob.Schedule), UIContent.Attention);
				return;
			}
			JobFactory.GetFactory().CashFlowController.ShowDialogFromMain(mJob);
		}
	}
}
