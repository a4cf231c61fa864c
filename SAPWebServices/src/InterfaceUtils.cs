/*
 * Holds string constants naming each SAP interface, together with an enum of scheduled interface
 * choices whose members each carry a description attribute.
 */
using TalvoNix.SAPWebServices.Common.Logging;

namespace TalvoNix.SAPWebServices
{
    public static class InterfaceNames
    {
        public const string SalesOrder = "Sales Order";

        public const string BillingDocument = "Billing Document";

        public const string WBS = "WBS";

        public const string WBSDelete = "WBS Delete";

        public const string WBSFromAccountUtilizations = "WBS-ACUR";

        public const string Budget = "Budget";

        public const string BudgetFromAccountUtilizations = "Budget-ACUR";

        public const string Forecast = "Forecast";

        public const string Actuals = "Actuals";

        public const string Contacts = "Contacts";

        public const string Resources = "Resources";
    }
}

namespace TalvoNix.SAPWebServices.Common
{
    public static class InterfaceUtils
    {
        /// <summary>
        /// The values follow from the explicit numbering: Wbs is 0, WbsBudget 1, WbsForecast 3,
        /// WbsBudgetAndForecast 4 and Actuals 5, so no member has the value 2, and removing the "=
        /// 3" would shift every later value.
        /// </summary>
        public enum ScheduledInterfaceOptions
        {
            [EnumDescription("WBS")]
            Wbs,

            [EnumDescription("WBS and Budget")]
            WbsBudget,

            [EnumDescription("WBS and Forecast")]
            WbsForecast = 3,

            [EnumDescription("WBS, Budget and Forecast")]
            WbsBudgetAndForecast,

            [EnumDescription("Actuals")]
            Actuals
        }
    }
}
