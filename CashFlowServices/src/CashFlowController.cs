/*
 * Registers a controller in the job factory that builds cash-flow calculators for a job and opens
 * the cash-flow dialog. Both dialog entry points look up the job's root cost item. They open the
 * dialog only when that item is scheduled and has both an early start and an early finish.
 * Otherwise they show an attention message naming the job's schedule. The register path also
 * requires the Resource module and shows no message for library jobs.
 */
using TalvoNix.CommonStrings;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.CashFlowServices.GUI;

using TalvoNix.CostItemServices;

namespace TalvoNix.CashFlowServices
{
    /// <summary>
    /// Implements ICashFlowController.
    /// </summary>
    public class CashFlowController : ICashFlowController
    {
        public static void Initialize()
        {
            JobFactory.GetFactory().SetCashFlowController(new CashFlowController());
        }

        public ICashFlowCalculator CreateCashFlowCalculator(Job job)
        {
            return new CashFlowCalculator(job);
        }

        public void ShowDialogFromRegister(Job job)
        {
            // Without the Resource module, the method returns with neither a dialog nor a message.
            if (!SecurityManager.Instance.HasModule(ModuleFlags.Resource))
            {
                return;
            }

            var rootCostItem = CostItemFactory.GetFactory().GetRootCostItem(job);

            // The empty-date checks mean an item flagged as scheduled but missing its start or
            // finish is still treated as unscheduled.
            if (rootCostItem.IsScheduled
                && rootCostItem.EarlyStart != DataAccessManager.EmptyDateTime
                && rootCostItem.EarlyFinish != DataAccessManager.EmptyDateTime)
            {
                bool result;
                DialogManager.Instance.ShowFormAndCache(
                    job, 
                    typeof(global::TalvoNix.CashFlowServices.GUI.CashFlowDialog), 
                    null, 
                    out result);
            }
            else if (!job.IsLibraryJob)
            {
                // Library jobs that fail the check get no alert, unlike ShowDialogFromMain, which
                // alerts in every failing case.
                AlertNotScheduledRegister(job);
            }
        }

        public void ShowDialogFromMain(Job job)
        {
            // Unlike ShowDialogFromRegister, there is no module check here.
            var rootCostItem = CostItemFactory.GetFactory().GetRootCostItem(job);

            if (rootCostItem.IsScheduled
                && rootCostItem.EarlyStart != DataAccessManager.EmptyDateTime
                && rootCostItem.EarlyFinish != DataAccessManager.EmptyDateTime)
            {
                bool result;
                DialogManager.Instance.ShowFormAndCache(
                    job,
                    typeof(global::TalvoNix.CashFlowServices.GUI.CashFlowDialog),
                    null,
                    out result);
            }
            else
            {
                AlertNotScheduled(job);
            }
        }

        #region AlertNotScheduled
        internal static void AlertNotScheduled(Job job)
        {
            // Placeholder 0 receives the short product name and placeholder 1 receives the job's
            // schedule.
            Utility.MessageBoxShow(
                string.Format(
                    UIContent.CashFlowNotScheduled,
                    Tokens.Components.ProductNameShortEstimate,
                    job.Schedule),
                UIContent.Attention);
        }
        #endregion

        #region AlertNotScheduledRegister
        internal static void AlertNotScheduledRegister(Job job)
        {
            // Same format arguments as AlertNotScheduled, but with the register-specific message
            // text.
            Utility.MessageBoxShow(
                string.Format(
                    UIContent.CashFlowNotScheduledRegister,
                    Tokens.Components.ProductNameShortEstimate,
                    job.Schedule),
                UIContent.Attention);
        }
        #endregion
    }
}
