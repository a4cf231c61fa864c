using TalvoNix.JobServices;

namespace TalvoNix.SAPWebServices
{
    /// <summary>
    /// Checks a job before a scheduled interface sends it. Budget and forecast figures go to SAP
    /// only once the job's original budget is established; WBS and actuals need no more than the
    /// loaded job.
    /// </summary>
    public static class InterfaceValidations
    {
        public static bool ValidateForWBS(Job job, out string failMessage)
        {
            failMessage = null;
            return true;
        }

        public static bool ValidateForBudget(Job job, out string failMessage)
        {
            return ValidateOriginalBudgetEstablished(job, out failMessage);
        }

        public static bool ValidateForForecast(Job job, out string failMessage)
        {
            return ValidateOriginalBudgetEstablished(job, out failMessage);
        }

        public static bool ValidateForActuals(Job job, out string failMessage)
        {
            failMessage = null;
            return true;
        }

        private static bool ValidateOriginalBudgetEstablished(Job job, out string failMessage)
        {
            failMessage = job.IsOriginalBudgetEstablished ? null : string.Format("The original budget of job {0} is not established", job.Code);
            return failMessage == null;
        }
    }
}
