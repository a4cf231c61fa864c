/*
 * Holds the static state that every ProgressItem shares: two comparer instances, two fixed-size
 * placeholder arrays, a table of production calculators keyed by column name, two sets of column
 * names, and two integer index fields that start at -1. The calculator table lets code that holds
 * only a production column name read that column's planned and current-budget values from a
 * ProgressItem and write its average, range, most-recent and variance results. All of it is
 * created by static field initializers when the type is initialized, so every instance sees the
 * same values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.NetworkServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;


namespace TalvoNix.JobProgressServices
{
    public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
    {
        #region Variables
        #region Internal

        /// <summary>
        /// A single DefaultDetailComparer is created at type initialization and shared by all
        /// ProgressItem objects. The field is static but not readonly, so assigning it from any
        /// member of the class replaces the comparer for every instance at once.
        /// </summary>
        private static ProgressItem.DefaultDetailComparer mDefaultDetailComparer = new
            ProgressItem.DefaultDetailComparer();

        /// <summary>
        /// A single PeriodStartDetailComparer is shared by all instances, in the same way as the
        /// default comparer above. Unlike that one, its type name is not qualified with
        /// ProgressItem, so normal C# name lookup decides which type is meant. The field is also
        /// not readonly, so a reassignment affects every ProgressItem.
        /// </summary>
        private static PeriodStartDetailComparer mPeriodStartDetailComparer = new
            PeriodStartDetailComparer();

        /// <summary>
        /// This shared array holds 103 doubles, all zero when the array is allocated. Because it is
        /// static readonly, the array reference is fixed once the type is initialized, but single
        /// elements can still be assigned. As a protected member it is the same array object in
        /// this class and in every derived class.
        /// </summary>
        protected static readonly double[] mDummyCostArray = new double[103];
        /// <summary>
        /// This companion array has the same 103-element length, typed as UnitQuantity. Each slot
        /// starts at UnitQuantity's default value until something assigns it. As with the double
        /// array, readonly fixes only the reference, not the element contents, and the one instance
        /// is shared by every ProgressItem and subclass.
        /// </summary>
        protected static readonly UnitQuantity[] mDummyUnitCostArray = new UnitQuantity[103];

        /// <summary>
        /// The table has ten entries, and each entry's ColumnName repeats its key. A caller looks
        /// up a column name to reach its delegates. For example,
        /// mProductionCalculators["HoursPerUM"].SetAverage(item, v) ends up running
        /// item.HoursPerUMAverage = (UnitQuantity)v, while the "UMPerHour" entry assigns v
        /// directly. Keys use the default case-sensitive string comparison. A name that is not
        /// present throws KeyNotFoundException through the indexer, while TryGetValue returns false
        /// instead. Adding a duplicate key makes the initializer's Add throw during type
        /// initialization, which surfaces as a TypeInitializationException on first use of
        /// ProgressItem.
        /// </summary>
        internal static readonly Dictionary<string, ProductionCalculator> mProductionCalculators =
            new Dictionary<string, ProductionCalculator>
        {
            {
                "DaysPerUM",
                new ProductionCalculator
                {
                    ColumnName = "DaysPerUM",
                    GetPlanned = (pi) => pi.DaysPerUMPlanned,
                    GetBudget = (pi) => pi.DaysPerUMCurrentBudget,
                    SetAverage = (pi, value) => pi.DaysPerUMAverage = (UnitQuantity)value,
                    SetAverageRange = (pi, value) => pi.DaysPerUMAverageRange = (UnitQuantity)value,
                    SetAverageVariance = (pi, value) => pi.DaysPerUMAverageVariance = (UnitQuantity)value,
                    SetAverageVariancePercent = (pi, value) => pi.DaysPerUMAverageVariancePercent = value,
                    SetMostRecent = (pi, value) => pi.DaysPerUMMostRecent = (UnitQuantity)value,
                    SetMostRecentVariance = (pi, value) => pi.DaysPerUMMostRecentVariance = (UnitQuantity)value,
                    SetMostRecentVariancePercent = (pi, value) => pi.DaysPerUMMostRecentVariancePercent = value,
                    SetAverageVarianceBudget = (pi, value) => pi.DaysPerUMAverageVarianceCurrentBudget =
                        (UnitQuantity)value,
                    SetAverageVariancePercentBudget = (pi, value) => pi
                        .DaysPerUMAverageVariancePercentCurrentBudget = value,
                    SetMostRecentVarianceBudget = (pi, value) => pi.DaysPerUMMostRecentVarianceCurrentBudget =
                        (UnitQuantity)value,
                    SetMostRecentVariancePercentBudget = (pi, value) => pi
                        .DaysPerUMMostRecentVariancePercentCurrentBudget = value
                }
            },
            {
                "ShiftsPerUM",
                new ProductionCalculator
                {
                    ColumnName = "ShiftsPerUM",
                    GetPlanned = (pi) => pi.ShiftsPerUMPlanned,
                    GetBudget = (pi) => pi.ShiftsPerUMCurrentBudget,
                    SetAverage = (pi, value) => pi.ShiftsPerUMAverage = (UnitQuantity)value,
                    SetAverageRange = (pi, value) => pi.ShiftsPerUMAverageRange = (UnitQuantity)value,
                    SetAverageVariance = (pi, value) => pi.ShiftsPerUMAverageVariance = (UnitQuantity)value,
                    SetAverageVariancePercent = (pi, value) => pi.ShiftsPerUMAverageVariancePercent = value,
                    SetMostRecent = (pi, value) => pi.ShiftsPerUMMostRecent = (UnitQuantity)value,
                    SetMostRecentVariance = (pi, value) => pi.ShiftsPerUMMostRecentVariance = (UnitQuantity)value,
                    SetMostRecentVariancePercent = (pi, value) => pi.ShiftsPerUMMostRecentVariancePercent = value,
                    SetAverageVarianceBudget = (pi, value) => pi.ShiftsPerUMAverageVarianceCurrentBudget =
                        (UnitQuantity)value,
                    SetAverageVariancePercentBudget = (pi, value) => pi
                        .ShiftsPerUMAverageVariancePercentCurrentBudget = value,
                    SetMostRecentVarianceBudget = (pi, value) => pi.ShiftsPerUMMostRecentVarianceCurrentBudget =
                        (UnitQuantity)value,
                    SetMostRecentVariancePercentBudget = (pi, value) => pi
                        .ShiftsPerUMMostRecentVariancePercentCurrentBudget = value,
                }
            },
            {
                "HoursPerUM",
                new ProductionCalculator
                {
                    ColumnName = "HoursPerUM",
                    GetPlanned = (pi) => pi.HoursPerUMPlanned,
                    GetBudget = (pi) => pi.HoursPerUMCurrentBudget,
                    SetAverage = (pi, value) => pi.HoursPerUMAverage = (UnitQuantity)value,
                    SetAverageRange = (pi, value) => pi.HoursPerUMAverageRange = (UnitQuantity)value,
                    SetAverageVariance = (pi, value) => pi.HoursPerUMAverageVariance = (UnitQuantity)value,
                    SetAverageVariancePercent = (pi, value) => pi.HoursPerUMAverageVariancePercent = value,
                    SetMostRecent = (pi, value) => pi.HoursPerUMMostRecent = (UnitQuantity)value,
                    SetMostRecentVariance = (pi, value) => pi.HoursPerUMMostRecentVariance = (UnitQuantity)value,
                    SetMostRecentVariancePercent = (pi, value) => pi.HoursPerUMMostRecentVariancePercent = value,
                    SetAverageVarianceBudget = (pi, value) => pi.HoursPerUMAverageVarianceCurrentBudget =
                        (UnitQuantity)value,
                    SetAverageVariancePercentBudget = (pi, value) => pi
                        .HoursPerUMAverageVariancePercentCurrentBudget = value,
                    SetMostRecentVarianceBudget = (pi, value) => pi.HoursPerUMMostRecentVarianceCurrentBudget =
                        (UnitQuantity)value,
                    SetMostRecentVariancePercentBudget = (pi, value) => pi
                        .HoursPerUMMostRecentVariancePercentCurrentBudget = value,
                }
            },
            {
                "ManHoursPerUM",
                new ProductionCalculator
                {
                    ColumnName = "ManHoursPerUM",
                    GetPlanned = (pi) => pi.ManHoursPerUMPlanned,
                    GetBudget = (pi) => pi.ManHoursPerUMCurrentBudget,
                    SetAverage = (pi, value) => pi.ManHoursPerUMAverage = (UnitQuantity)value,
                    SetAverageRange = (pi, value) => pi.ManHoursPerUMAverageRange = (UnitQuantity)value,
                    SetAverageVariance = (pi, value) => pi.ManHoursPerUMAverageVariance = (UnitQuantity)value,
                    SetAverageVariancePercent = (pi, value) => pi.ManHoursPerUMAverageVariancePercent = value,
                    SetMostRecent = (pi, value) => pi.ManHoursPerUMMostRecent = (UnitQuantity)value,
                    SetMostRecentVariance = (pi, value) => pi.ManHoursPerUMMostRecentVariance = (UnitQuantity)value,
                    SetMostRecentVariancePercent = (pi, value) => pi.ManHoursPerUMMostRecentVariancePercent = value,
                    SetAverageVarianceBudget = (pi, value) => pi.ManHoursPerUMAverageVarianceCurrentBudget =
                        (UnitQuantity)value,
                    SetAverageVariancePercentBudget = (pi, value) => pi
                        .ManHoursPerUMAverageVariancePercentCurrentBudget = value,
                    SetMostRecentVarianceBudget = (pi, value) => pi.ManHoursPerUMMostRecentVarianceCurrentBudget =
                        (UnitQuantity)value,
                    SetMostRecentVariancePercentBudget = (pi, value) => pi
                        .ManHoursPerUMMostRecentVariancePercentCurrentBudget = value,
                }
            },
            {
                "EquipHoursPerUM",
                new ProductionCalculator
                {
                    ColumnName = "EquipHoursPerUM",
                    GetPlanned = (pi) => pi.EquipHoursPerUMPlanned,
                    GetBudget = (pi) => pi.EquipHoursPerUMCurrentBudget,
                    SetAverage = (pi, value) => pi.EquipHoursPerUMAverage = (UnitQuantity)value,
                    SetAverageRange = (pi, value) => pi.EquipHoursPerUMAverageRange = (UnitQuantity)value,
                    SetAverageVariance = (pi, value) => pi.EquipHoursPerUMAverageVariance = (UnitQuantity)value,
                    SetAverageVariancePercent = (pi, value) => pi.EquipHoursPerUMAverageVariancePercent = value,
                    SetMostRecent = (pi, value) => pi.EquipHoursPerUMMostRecent = (UnitQuantity)value,
                    SetMostRecentVariance = (pi, value) => pi.EquipHoursPerUMMostRecentVariance = (UnitQuantity)value,
                    SetMostRecentVariancePercent = (pi, value) => pi.EquipHoursPerUMMostRecentVariancePercent = value,
                    SetAverageVarianceBudget = (pi, value) => pi.EquipHoursPerUMAverageVarianceCurrentBudget =
                        (UnitQuantity)value,
                    SetAverageVariancePercentBudget = (pi, value) => pi
                        .EquipHoursPerUMAverageVariancePercentCurrentBudget = value,
                    SetMostRecentVarianceBudget = (pi, value) => pi.EquipHoursPerUMMostRecentVarianceCurrentBudget =
                        (UnitQuantity)value,
                    SetMostRecentVariancePercentBudget = (pi, value) => pi
                        .EquipHoursPerUMMostRecentVariancePercentCurrentBudget = value,
                }
            },
            {
                "UMPerDay",
                new ProductionCalculator
                {
                    ColumnName = "UMPerDay",
                    GetPlanned = (pi) => pi.UMPerDayPlanned,
                    GetBudget = (pi) => pi.UMPerDayCurrentBudget,
                    SetAverage = (pi, value) => pi.UMPerDayAverage = value,
                    SetAverageRange = (pi, value) => pi.UMPerDayAverageRange = value,
                    SetAverageVariance = (pi, value) => pi.UMPerDayAverageVariance = value,
                    SetAverageVariancePercent = (pi, value) => pi.UMPerDayAverageVariancePercent = value,
                    SetMostRecent = (pi, value) => pi.UMPerDayMostRecent = value,
                    SetMostRecentVariance = (pi, value) => pi.UMPerDayMostRecentVariance = value,
                    SetMostRecentVariancePercent = (pi, value) => pi.UMPerDayMostRecentVariancePercent = value,
                    SetAverageVarianceBudget = (pi, value) => pi.UMPerDayAverageVarianceCurrentBudget = value,
                    SetAverageVariancePercentBudget = (pi, value) => pi
                        .UMPerDayAverageVariancePercentCurrentBudget = value,
                    SetMostRecentVarianceBudget = (pi, value) => pi.UMPerDayMostRecentVarianceCurrentBudget = value,
                    SetMostRecentVariancePercentBudget = (pi, value) => pi
                        .UMPerDayMostRecentVariancePercentCurrentBudget = value,
                }
            },
            {
                "UMPerShift",
                new ProductionCalculator
                {
                    ColumnName = "UMPerShift",
                    GetPlanned = (pi) => pi.UMPerShiftPlanned,
                    GetBudget = (pi) => pi.UMPerShiftCurrentBudget,
                    SetAverage = (pi, value) => pi.UMPerShiftAverage = value,
                    SetAverageRange = (pi, value) => pi.UMPerShiftAverageRange = value,
                    SetAverageVariance = (pi, value) => pi.UMPerShiftAverageVariance = value,
                    SetAverageVariancePercent = (pi, value) => pi.UMPerShiftAverageVariancePercent = value,
                    SetMostRecent = (pi, value) => pi.UMPerShiftMostRecent = value,
                    SetMostRecentVariance = (pi, value) => pi.UMPerShiftMostRecentVariance = value,
                    SetMostRecentVariancePercent = (pi, value) => pi.UMPerShiftMostRecentVariancePercent = value,
                    SetAverageVarianceBudget = (pi, value) => pi.UMPerShiftAverageVarianceCurrentBudget = value,
                    SetAverageVariancePercentBudget = (pi, value) => pi
                        .UMPerShiftAverageVariancePercentCurrentBudget = value,
                    SetMostRecentVarianceBudget = (pi, value) => pi.UMPerShiftMostRecentVarianceCurrentBudget = value,
                    SetMostRecentVariancePercentBudget = (pi, value) => pi
                        .UMPerShiftMostRecentVariancePercentCurrentBudget = value,
                }
            },
            {
                "UMPerHour",
                new ProductionCalculator
                {
                    ColumnName = "UMPerHour",
                    GetPlanned = (pi) => pi.UMPerHourPlanned,
                    GetBudget = (pi) => pi.UMPerHourCurrentBudget,
                    SetAverage = (pi, value) => pi.UMPerHourAverage = value,
                    SetAverageRange = (pi, value) => pi.UMPerHourAverageRange = value,
                    SetAverageVariance = (pi, value) => pi.UMPerHourAverageVariance = value,
                    SetAverageVariancePercent = (pi, value) => pi.UMPerHourAverageVariancePercent = value,
                    SetMostRecent = (pi, value) => pi.UMPerHourMostRecent = value,
                    SetMostRecentVariance = (pi, value) => pi.UMPerHourMostRecentVariance = value,
                    SetMostRecentVariancePercent = (pi, value) => pi.UMPerHourMostRecentVariancePercent = value,
                    SetAverageVarianceBudget = (pi, value) => pi.UMPerHourAverageVarianceCurrentBudget = value,
                    SetAverageVariancePercentBudget = (pi, value) => pi
                        .UMPerHourAverageVariancePercentCurrentBudget = value,
                    SetMostRecentVarianceBudget = (pi, value) => pi.UMPerHourMostRecentVarianceCurrentBudget = value,
                    SetMostRecentVariancePercentBudget = (pi, value) => pi
                        .UMPerHourMostRecentVariancePercentCurrentBudget = value,
                }
            },
            {
                "UMPerManHour",
                new ProductionCalculator
                {
                    ColumnName = "UMPerManHour",
                    GetPlanned = (pi) => pi.UMPerManHourPlanned,
                    GetBudget = (pi) => pi.UMPerManHourCurrentBudget,
                    SetAverage = (pi, value) => pi.UMPerManHourAverage = value,
                    SetAverageRange = (pi, value) => pi.UMPerManHourAverageRange = value,
                    SetAverageVariance = (pi, value) => pi.UMPerManHourAverageVariance = value,
                    SetAverageVariancePercent = (pi, value) => pi.UMPerManHourAverageVariancePercent = value,
                    SetMostRecent = (pi, value) => pi.UMPerManHourMostRecent = value,
                    SetMostRecentVariance = (pi, value) => pi.UMPerManHourMostRecentVariance = value,
                    SetMostRecentVariancePercent = (pi, value) => pi.UMPerManHourMostRecentVariancePercent = value,
                    SetAverageVarianceBudget = (pi, value) => pi.UMPerManHourAverageVarianceCurrentBudget = value,
                    SetAverageVariancePercentBudget = (pi, value) => pi
                        .UMPerManHourAverageVariancePercentCurrentBudget = value,
                    SetMostRecentVarianceBudget = (pi, value) => pi.UMPerManHourMostRecentVarianceCurrentBudget =
                        value,
                    SetMostRecentVariancePercentBudget = (pi, value) => pi
                        .UMPerManHourMostRecentVariancePercentCurrentBudget = value,
                }
            },
            {
                "UMPerEquipHour",
                new ProductionCalculator
                {
                    ColumnName = "UMPerEquipHour",
                    GetPlanned = (pi) => pi.UMPerEquipHourPlanned,
                    GetBudget = (pi) => pi.UMPerEquipHourCurrentBudget,
                    SetAverage = (pi, value) => pi.UMPerEquipHourAverage = value,
                    SetAverageRange = (pi, value) => pi.UMPerEquipHourAverageRange = value,
                    SetAverageVariance = (pi, value) => pi.UMPerEquipHourAverageVariance = value,
                    SetAverageVariancePercent = (pi, value) => pi.UMPerEquipHourAverageVariancePercent = value,
                    SetMostRecent = (pi, value) => pi.UMPerEquipHourMostRecent = value,
                    SetMostRecentVariance = (pi, value) => pi.UMPerEquipHourMostRecentVariance = value,
                    SetMostRecentVariancePercent = (pi, value) => pi.UMPerEquipHourMostRecentVariancePercent = value,
                    SetAverageVarianceBudget = (pi, value) => pi.UMPerEquipHourAverageVarianceCurrentBudget =
                        value,
                    SetAverageVariancePercentBudget = (pi, value) => pi
                        .UMPerEquipHourAverageVariancePercentCurrentBudget = value,
                    SetMostRecentVarianceBudget = (pi, value) => pi.UMPerEquipHourMostRecentVarianceCurrentBudget =
                        value,
                    SetMostRecentVariancePercentBudget = (pi, value) => pi
                        .UMPerEquipHourMostRecentVariancePercentCurrentBudget = value,
                }
            }
        };

        /// <summary>
        /// This private array holds 33 accrual column names: ten total-cost, eight unit-cost, eight
        /// total-profit and five unit-profit names, then CostPerformanceIndex and BurnRate.
        /// Enumerating the array yields them in exactly this order. These are plain strings with no
        /// compile-time link to any property or column. A rename elsewhere leaves these entries
        /// unchanged unless they are edited by hand.
        /// </summary>
        private static readonly string[] BaseAccrualColumnNames = new[]
        {
            "TotalCostActual",
            "TotalCostVariance",
            "TotalCostVariancePercent",
            "TotalCostRemaining",
            "TotalCostRemainingPercent",
            "TotalCostCompletePercent",
            "TotalCostForecast",
            "TotalCostForecastVariance",
            "TotalCostForecastVariancePercent",
            "TotalCostEstimateToComplete",
            "UnitCostActual",
            "UnitCostVariance",
            "UnitCostVariancePercent",
            "UnitCostForecast",
            "UnitCostForecastVariance",
            "UnitCostForecastVariancePercent",
            "UnitCostRemaining",
            "UnitCostCompletePercent",
            "TotalProfitActual",
            "TotalProfitRemaining",
            "TotalProfitCompletePercent",
            "TotalProfitVariance",
            "TotalProfitVariancePercent",
            "TotalProfitForecast",
            "TotalProfitForecastVariance",
            "TotalProfitForecastVariancePercent",
            "UnitProfitActual",
            "UnitProfitRemaining",
            "UnitProfitCompletePercent",
            "UnitProfitVariance",
            "UnitProfitVariancePercent",
            "CostPerformanceIndex",
            "BurnRate"
        };

        /// <summary>
        /// This internal static field starts at -1, which is outside every zero-based index range.
        /// It is neither readonly nor private, so any code in the assembly can assign it. The
        /// assigned value is then seen by every ProgressItem, not stored per instance.
        /// </summary>
        internal static int mLaborCostCategoryIndex = -1;
        /// <summary>
        /// Like the labor cost category index, this field starts at -1, outside any zero-based
        /// range. It is internal, static and writable, so one assignment anywhere in the assembly
        /// changes the value that every ProgressItem reads.
        /// </summary>
        internal static int mColumnIndexWbsCode = -1;

        /// <summary>
        /// This set is built once from a twelve-element array of names. Every name starts with
        /// Production and covers planned, forecast, average and most-recent values. The average and
        /// most-recent groups each add a variance, a variance percent, and both of those against
        /// the current budget. This set is separate from the calculator table above, which holds no
        /// Production key. Changing one collection therefore does not change the other.
        /// </summary>
        private static readonly LinkedHashSet<string> mProductionColumnNames = new LinkedHashSet<string>(new[]
        {
            "ProductionPlanned",
            "ProductionForecast",
            "ProductionAverage",
            "ProductionAverageVariance",
            "ProductionAverageVariancePercent",
            "ProductionAverageVarianceCurrentBudget",
            "ProductionAverageVariancePercentCurrentBudget",
            "ProductionMostRecent",
            "ProductionMostRecentVariance",
            "ProductionMostRecentVariancePercent",
            "ProductionMostRecentVarianceCurrentBudget",
            "ProductionMostRecentVariancePercentCurrentBudget"
        });
        #endregion
        #endregion
    }
}
