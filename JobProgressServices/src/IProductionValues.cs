using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;

namespace TalvoNix.JobProgressServices
{
    //------------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Production Values
    /// </summary>
    /// <remarks>
    /// ProductionValues provides access to (and caches) a specific production clerk's production values.
    /// </remarks>
    internal interface IProductionValues
    {
        /// <summary>
        /// DaysPerUMPlanned - read/write
        /// </summary>
        /// <remarks>
        /// The planned "days per UM" for this production clerk.
        /// </remarks>
        UnitQuantity DaysPerUMPlanned { get; set; }

        /// <summary>
        /// DaysPerUMCurrentBudget
        /// </summary>
        /// <remarks>
        /// The "days per UM" associated with the current related scheduled activity in the project's current budget.
        /// </remarks>
        UnitQuantity DaysPerUMCurrentBudget { get; set; }

        /// <summary>
        /// DaysPerUMAverage
        /// </summary>
        /// <remarks>
        /// The historical average "days per UM" for this production clerk.
        /// </remarks>
        UnitQuantity DaysPerUMAverage { get; set; }

        /// <summary>
        /// DaysPerUMAverageRange - read/write
        /// </summary>
        /// <remarks>
        /// The historical average, high and low production values.
        /// </remarks>
        UnitQuantity DaysPerUMAverageRange { get; set; }

        /// <summary>
        /// DaysPerUMAverageVariance
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related planned value.
        /// </remarks>
        UnitQuantity DaysPerUMAverageVariance { get; set; }

        /// <summary>
        /// DaysPerUMAverageVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related planned value.
        /// </remarks>
        double DaysPerUMAverageVariancePercent { get; set; }

        /// <summary>
        /// DaysPerUMAverageVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related current budget value.
        /// </remarks>
        UnitQuantity DaysPerUMAverageVarianceCurrentBudget { get; set; }

        /// <summary>
        /// DaysPerUMAverageVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related current budget value.
        /// </remarks>
        double DaysPerUMAverageVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// DaysPerUMMostRecent
        /// </summary>
        /// <remarks>
        /// The most recent value of "days per UM" for this production clerk.
        /// </remarks>
        UnitQuantity DaysPerUMMostRecent { get; set; }

        /// <summary>
        /// DaysPerUMMostRecentVariance
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related planned value.
        /// </remarks>
        UnitQuantity DaysPerUMMostRecentVariance { get; set; }

        /// <summary>
        /// DaysPerUMMostRecentVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related planned value.
        /// </remarks>
        double DaysPerUMMostRecentVariancePercent { get; set; }

        /// <summary>
        /// DaysPerUMMostRecentVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related current budget value.
        /// </remarks>
        UnitQuantity DaysPerUMMostRecentVarianceCurrentBudget { get; set; }

        /// <summary>
        /// DaysPerUMMostRecentVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related current budget value.
        /// </remarks>
        double DaysPerUMMostRecentVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// DaysPerUMForecast
        /// </summary>
        /// <remarks>
        /// The currently forecast value for this "days per UM" production rate's average.
        /// </remarks>
        UnitQuantity DaysPerUMForecast { get; set; }


        /// <summary>
        /// UMPerDayPlanned - read/write
        /// </summary>
        /// <remarks>
        /// The planned "UM per day" for this production clerk.
        /// </remarks>
        Quantity UMPerDayPlanned { get; set; }

        /// <summary>
        /// UMPerDayCurrentBudget
        /// </summary>
        /// <remarks>
        /// The "UM per day" associated with the current related scheduled activity in the project's current budget.
        /// </remarks>
        Quantity UMPerDayCurrentBudget { get; set; }

        /// <summary>
        /// UMPerDayAverage
        /// </summary>
        /// <remarks>
        /// The historical average "UM per day" for this production clerk.
        /// </remarks>
        Quantity UMPerDayAverage { get; set; }

        /// <summary>
        /// UMPerDayAverageRange - read/write
        /// </summary>
        /// <remarks>
        /// The historical average, high and low production values.
        /// </remarks>
        Quantity UMPerDayAverageRange { get; set; }

        /// <summary>
        /// UMPerDayAverageVariance
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related planned value.
        /// </remarks>
        Quantity UMPerDayAverageVariance { get; set; }

        /// <summary>
        /// UMPerDayAverageVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related planned value.
        /// </remarks>
        double UMPerDayAverageVariancePercent { get; set; }

        /// <summary>
        /// UMPerDayAverageVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related current budget value.
        /// </remarks>
        Quantity UMPerDayAverageVarianceCurrentBudget { get; set; }

        /// <summary>
        /// UMPerDayAverageVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related current budget value.
        /// </remarks>
        double UMPerDayAverageVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// UMPerDayMostRecent
        /// </summary>
        /// <remarks>
        /// The most recent UMPerDay value for this production clerk.
        /// </remarks>
        Quantity UMPerDayMostRecent { get; set; }

        /// <summary>
        /// UMPerDayMostRecentVariance
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related planned value.
        /// </remarks>
        Quantity UMPerDayMostRecentVariance { get; set; }

        /// <summary>
        /// UMPerDayMostRecentVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related planned value.
        /// </remarks>
        double UMPerDayMostRecentVariancePercent { get; set; }

        /// <summary>
        /// UMPerDayMostRecentVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related current budget value.
        /// </remarks>
        Quantity UMPerDayMostRecentVarianceCurrentBudget { get; set; }

        /// <summary>
        /// UMPerDayMostRecentVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related current budget value.
        /// </remarks>
        double UMPerDayMostRecentVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// UMPerDayForecast
        /// </summary>
        /// <remarks>
        /// The currently forecast value for this "UM per day" production rate's average.
        /// </remarks>
        Quantity UMPerDayForecast { get; set; }


        /// <summary>
        /// ShiftsPerUMPlanned - read/write
        /// </summary>
        /// <remarks>
        /// The planned "shifts per UM" for this production clerk.
        /// </remarks>
        UnitQuantity ShiftsPerUMPlanned { get; set; }

        /// <summary>
        /// ShiftsPerUMCurrentBudget
        /// </summary>
        /// <remarks>
        /// The "shifts per UM" associated with the current related scheduled activity in the project's current budget.
        /// </remarks>
        UnitQuantity ShiftsPerUMCurrentBudget { get; set; }

        /// <summary>
        /// ShiftsPerUMAverage
        /// </summary>
        /// <remarks>
        /// The historical average "shifts per UM" for this production clerk.
        /// </remarks>
        UnitQuantity ShiftsPerUMAverage { get; set; }

        /// <summary>
        /// ShiftsPerUMAverageRange - read/write
        /// </summary>
        /// <remarks>
        /// The historical average, high and low production values.
        /// </remarks>
        UnitQuantity ShiftsPerUMAverageRange { get; set; }

        /// <summary>
        /// ShiftsPerUMAverageVariance
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related planned value.
        /// </remarks>
        UnitQuantity ShiftsPerUMAverageVariance { get; set; }

        /// <summary>
        /// ShiftsPerUMAverageVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related planned value.
        /// </remarks>
        double ShiftsPerUMAverageVariancePercent { get; set; }

        /// <summary>
        /// ShiftsPerUMAverageVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related current budget value.
        /// </remarks>
        UnitQuantity ShiftsPerUMAverageVarianceCurrentBudget { get; set; }

        /// <summary>
        /// ShiftsPerUMAverageVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related current budget value.
        /// </remarks>
        double ShiftsPerUMAverageVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// ShiftsPerUMMostRecent
        /// </summary>
        /// <remarks>
        /// The most recent ShiftsPerUM value for this production clerk.
        /// </remarks>
        UnitQuantity ShiftsPerUMMostRecent { get; set; }

        /// <summary>
        /// ShiftsPerUMMostRecentVariance
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related planned value.
        /// </remarks>
        UnitQuantity ShiftsPerUMMostRecentVariance { get; set; }

        /// <summary>
        /// ShiftsPerUMMostRecentVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related planned value.
        /// </remarks>
        double ShiftsPerUMMostRecentVariancePercent { get; set; }

        /// <summary>
        /// ShiftsPerUMMostRecentVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related current budget value.
        /// </remarks>
        UnitQuantity ShiftsPerUMMostRecentVarianceCurrentBudget { get; set; }

        /// <summary>
        /// ShiftsPerUMMostRecentVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related current budget value.
        /// </remarks>
        double ShiftsPerUMMostRecentVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// ShiftsPerUMForecast
        /// </summary>
        /// <remarks>
        /// The currently forecast value for this "shifts per UM" production rate's average.
        /// </remarks>
        UnitQuantity ShiftsPerUMForecast { get; set; }


        /// <summary>
        /// UMPerShiftPlanned - read/write
        /// </summary>
        /// <remarks>
        /// The planned "UM per shift" for this production clerk.
        /// </remarks>
        Quantity UMPerShiftPlanned { get; set; }

        /// <summary>
        /// UMPerShiftCurrentBudget
        /// </summary>
        /// <remarks>
        /// The "UM per shift" associated with the current related scheduled activity in the project's current budget.
        /// </remarks>
        Quantity UMPerShiftCurrentBudget { get; set; }

        /// <summary>
        /// UMPerShiftAverage
        /// </summary>
        /// <remarks>
        /// The historical average "UM per shift" for this production clerk.
        /// </remarks>
        Quantity UMPerShiftAverage { get; set; }

        /// <summary>
        /// UMPerShiftAverageRange - read/write
        /// </summary>
        /// <remarks>
        /// The historical average, high and low production values.
        /// </remarks>
        Quantity UMPerShiftAverageRange { get; set; }

        /// <summary>
        /// UMPerShiftAverageVariance
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related planned value.
        /// </remarks>
        Quantity UMPerShiftAverageVariance { get; set; }

        /// <summary>
        /// UMPerShiftAverageVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related planned value.
        /// </remarks>
        double UMPerShiftAverageVariancePercent { get; set; }

        /// <summary>
        /// UMPerShiftAverageVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related current budget value.
        /// </remarks>
        Quantity UMPerShiftAverageVarianceCurrentBudget { get; set; }

        /// <summary>
        /// UMPerShiftAverageVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related current budget value.
        /// </remarks>
        double UMPerShiftAverageVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// UMPerShiftMostRecent
        /// </summary>
        /// <remarks>
        /// The most recent UMPerShift value for this production clerk.
        /// </remarks>
        Quantity UMPerShiftMostRecent { get; set; }

        /// <summary>
        /// UMPerShiftMostRecentVariance
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related planned value.
        /// </remarks>
        Quantity UMPerShiftMostRecentVariance { get; set; }

        /// <summary>
        /// UMPerShiftMostRecentVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related planned value.
        /// </remarks>
        double UMPerShiftMostRecentVariancePercent { get; set; }

        /// <summary>
        /// UMPerShiftMostRecentVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related current budget value.
        /// </remarks>
        Quantity UMPerShiftMostRecentVarianceCurrentBudget { get; set; }

        /// <summary>
        /// UMPerShiftMostRecentVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related current budget value.
        /// </remarks>
        double UMPerShiftMostRecentVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// UMPerShiftForecast
        /// </summary>
        /// <remarks>
        /// The currently forecast value for this "UM per shift" production rate's average.
        /// </remarks>
        Quantity UMPerShiftForecast { get; set; }


        /// <summary>
        /// HoursPerUMPlanned - read/write
        /// </summary>
        /// <remarks>
        /// The planned "hours per UM" for this production clerk.
        /// </remarks>
        UnitQuantity HoursPerUMPlanned { get; set; }

        /// <summary>
        /// HoursPerUMCurrentBudget
        /// </summary>
        /// <remarks>
        /// The "hours per UM" associated with the current related scheduled activity in the project's current budget.
        /// </remarks>
        UnitQuantity HoursPerUMCurrentBudget { get; set; }

        /// <summary>
        /// HoursPerUMAverage
        /// </summary>
        /// <remarks>
        /// The historical average "hours per UM" for this production clerk.
        /// </remarks>
        UnitQuantity HoursPerUMAverage { get; set; }

        /// <summary>
        /// HoursPerUMAverageRange - read/write
        /// </summary>
        /// <remarks>
        /// The historical average, high and low production values.
        /// </remarks>
        UnitQuantity HoursPerUMAverageRange { get; set; }

        /// <summary>
        /// HoursPerUMAverageVariance
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related planned value.
        /// </remarks>
        UnitQuantity HoursPerUMAverageVariance { get; set; }

        /// <summary>
        /// HoursPerUMAverageVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related planned value.
        /// </remarks>
        double HoursPerUMAverageVariancePercent { get; set; }

        /// <summary>
        /// HoursPerUMAverageVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related current budget value.
        /// </remarks>
        UnitQuantity HoursPerUMAverageVarianceCurrentBudget { get; set; }

        /// <summary>
        /// HoursPerUMAverageVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related current budget value.
        /// </remarks>
        double HoursPerUMAverageVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// HoursPerUMMostRecent
        /// </summary>
        /// <remarks>
        /// The most recent HoursPerUM value for this production clerk.
        /// </remarks>
        UnitQuantity HoursPerUMMostRecent { get; set; }

        /// <summary>
        /// HoursPerUMMostRecentVariance
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related planned value.
        /// </remarks>
        UnitQuantity HoursPerUMMostRecentVariance { get; set; }

        /// <summary>
        /// HoursPerUMMostRecentVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related planned value.
        /// </remarks>
        double HoursPerUMMostRecentVariancePercent { get; set; }

        /// <summary>
        /// HoursPerUMMostRecentVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related current budget value.
        /// </remarks>
        UnitQuantity HoursPerUMMostRecentVarianceCurrentBudget { get; set; }

        /// <summary>
        /// HoursPerUMMostRecentVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related current budget value.
        /// </remarks>
        double HoursPerUMMostRecentVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// HoursPerUMForecast
        /// </summary>
        /// <remarks>
        /// The currently forecast value for this "hours per UM" production rate's average.
        /// </remarks>
        UnitQuantity HoursPerUMForecast { get; set; }


        /// <summary>
        /// UMPerHourPlanned - read/write
        /// </summary>
        /// <remarks>
        /// The planned "UM per hour" for this production clerk.
        /// </remarks>
        Quantity UMPerHourPlanned { get; set; }

        /// <summary>
        /// UMPerHourCurrentBudget
        /// </summary>
        /// <remarks>
        /// The "UM per hour" associated with the current related scheduled activity in the project's current budget.
        /// </remarks>
        Quantity UMPerHourCurrentBudget { get; set; }

        /// <summary>
        /// UMPerHourAverage
        /// </summary>
        /// <remarks>
        /// The historical average "UM per hour" for this production clerk.
        /// </remarks>
        Quantity UMPerHourAverage { get; set; }

        /// <summary>
        /// UMPerHourAverageRange - read/write
        /// </summary>
        /// <remarks>
        /// The historical average, high and low production values.
        /// </remarks>
        Quantity UMPerHourAverageRange { get; set; }

        /// <summary>
        /// UMPerHourAverageVariance
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related planned value.
        /// </remarks>
        Quantity UMPerHourAverageVariance { get; set; }

        /// <summary>
        /// UMPerHourAverageVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related planned value.
        /// </remarks>
        double UMPerHourAverageVariancePercent { get; set; }

        /// <summary>
        /// UMPerHourAverageVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related current budget value.
        /// </remarks>
        Quantity UMPerHourAverageVarianceCurrentBudget { get; set; }

        /// <summary>
        /// UMPerHourAverageVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related current budget value.
        /// </remarks>
        double UMPerHourAverageVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// UMPerHourMostRecent
        /// </summary>
        /// <remarks>
        /// The most recent UMPerHour value for this production clerk.
        /// </remarks>
        Quantity UMPerHourMostRecent { get; set; }

        /// <summary>
        /// UMPerHourMostRecentVariance
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related planned value.
        /// </remarks>
        Quantity UMPerHourMostRecentVariance { get; set; }

        /// <summary>
        /// UMPerHourMostRecentVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related planned value.
        /// </remarks>
        double UMPerHourMostRecentVariancePercent { get; set; }

        /// <summary>
        /// UMPerHourMostRecentVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related current budget value.
        /// </remarks>
        Quantity UMPerHourMostRecentVarianceCurrentBudget { get; set; }

        /// <summary>
        /// UMPerHourMostRecentVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related current budget value.
        /// </remarks>
        double UMPerHourMostRecentVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// UMPerHourForecast
        /// </summary>
        /// <remarks>
        /// The currently forecast value for this "UM per hour" production rate's average.
        /// </remarks>
        Quantity UMPerHourForecast { get; set; }


        /// <summary>
        /// ManHoursPerUMPlanned - read/write
        /// </summary>
        /// <remarks>
        /// The planned "man hours per UM" for this production clerk.
        /// </remarks>
        UnitQuantity ManHoursPerUMPlanned { get; set; }

        /// <summary>
        /// ManHoursPerUMCurrentBudget
        /// </summary>
        /// <remarks>
        /// The "man hours per UM" associated with the current related scheduled activity in the project's current budget.
        /// </remarks>
        UnitQuantity ManHoursPerUMCurrentBudget { get; set; }

        /// <summary>
        /// ManHoursPerUMAverage
        /// </summary>
        /// <remarks>
        /// The historical average "man hours per UM" for this production clerk.
        /// </remarks>
        UnitQuantity ManHoursPerUMAverage { get; set; }

        /// <summary>
        /// ManHoursPerUMAverageRange - read/write
        /// </summary>
        /// <remarks>
        /// The historical average, high and low production values.
        /// </remarks>
        UnitQuantity ManHoursPerUMAverageRange { get; set; }

        /// <summary>
        /// ManHoursPerUMAverageVariance
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related planned value.
        /// </remarks>
        UnitQuantity ManHoursPerUMAverageVariance { get; set; }

        /// <summary>
        /// ManHoursPerUMAverageVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related planned value.
        /// </remarks>
        double ManHoursPerUMAverageVariancePercent { get; set; }

        /// <summary>
        /// ManHoursPerUMAverageVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related current budget value.
        /// </remarks>
        UnitQuantity ManHoursPerUMAverageVarianceCurrentBudget { get; set; }

        /// <summary>
        /// ManHoursPerUMAverageVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related current budget value.
        /// </remarks>
        double ManHoursPerUMAverageVariancePercentCurrentBudget { get; set; }
        /// <summary>
        /// ManHoursPerUMMostRecent
        /// </summary>
        /// <remarks>
        /// The most recent ManHoursPerUM value for this production clerk.
        /// </remarks>
        UnitQuantity ManHoursPerUMMostRecent { get; set; }

        /// <summary>
        /// ManHoursPerUMMostRecentVariance
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related planned value.
        /// </remarks>
        UnitQuantity ManHoursPerUMMostRecentVariance { get; set; }

        /// <summary>
        /// ManHoursPerUMMostRecentVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related planned value.
        /// </remarks>
        double ManHoursPerUMMostRecentVariancePercent { get; set; }

        /// <summary>
        /// ManHoursPerUMMostRecentVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related current budget value.
        /// </remarks>
        UnitQuantity ManHoursPerUMMostRecentVarianceCurrentBudget { get; set; }

        /// <summary>
        /// ManHoursPerUMMostRecentVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related current budget value.
        /// </remarks>
        double ManHoursPerUMMostRecentVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// ManHoursPerUMForecast
        /// </summary>
        /// <remarks>
        /// The currently forecast value for this "man hours per UM" production rate's average.
        /// </remarks>
        UnitQuantity ManHoursPerUMForecast { get; set; }


        /// <summary>
        /// UMPerManHourPlanned - read/write
        /// </summary>
        /// <remarks>
        /// The planned "UM per man hour" for this production clerk.
        /// </remarks>
        Quantity UMPerManHourPlanned { get; set; }

        /// <summary>
        /// UMPerManHourCurrentBudget
        /// </summary>
        /// <remarks>
        /// The "UM per man hour" associated with the current related scheduled activity in the project's current budget.
        /// </remarks>
        Quantity UMPerManHourCurrentBudget { get; set; }

        /// <summary>
        /// UMPerManHourAverage
        /// </summary>
        /// <remarks>
        /// The historical average "UM per man hour" for this production clerk.
        /// </remarks>
        Quantity UMPerManHourAverage { get; set; }

        /// <summary>
        /// UMPerManHourAverageRange - read/write
        /// </summary>
        /// <remarks>
        /// The historical average, high and low production values.
        /// </remarks>
        Quantity UMPerManHourAverageRange { get; set; }

        /// <summary>
        /// UMPerManHourAverageVariance
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related planned value.
        /// </remarks>
        Quantity UMPerManHourAverageVariance { get; set; }

        /// <summary>
        /// UMPerManHourAverageVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related planned value.
        /// </remarks>
        double UMPerManHourAverageVariancePercent { get; set; }

        /// <summary>
        /// UMPerManHourAverageVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related current budget value.
        /// </remarks>
        Quantity UMPerManHourAverageVarianceCurrentBudget { get; set; }

        /// <summary>
        /// UMPerManHourAverageVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related current budget value.
        /// </remarks>
        double UMPerManHourAverageVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// UMPerManHourMostRecent
        /// </summary>
        /// <remarks>
        /// The most recent UMPerManHour value for this production clerk.
        /// </remarks>
        Quantity UMPerManHourMostRecent { get; set; }

        /// <summary>
        /// UMPerManHourMostRecentVariance
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related planned value.
        /// </remarks>
        Quantity UMPerManHourMostRecentVariance { get; set; }

        /// <summary>
        /// UMPerManHourMostRecentVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related planned value.
        /// </remarks>
        double UMPerManHourMostRecentVariancePercent { get; set; }

        /// <summary>
        /// UMPerManHourMostRecentVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related current budget value.
        /// </remarks>
        Quantity UMPerManHourMostRecentVarianceCurrentBudget { get; set; }

        /// <summary>
        /// UMPerManHourMostRecentVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related current budget value.
        /// </remarks>
        double UMPerManHourMostRecentVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// UMPerManHourForecast
        /// </summary>
        /// <remarks>
        /// The currently forecast value for this "UM per man hour" production rate's average.
        /// </remarks>
        Quantity UMPerManHourForecast { get; set; }


        /// <summary>
        /// EquipHoursPerUMPlanned - read/write
        /// </summary>
        /// <remarks>
        /// The planned "equipment hours per UM" for this production clerk.
        /// </remarks>
        UnitQuantity EquipHoursPerUMPlanned { get; set; }

        /// <summary>
        /// EquipHoursPerUMCurrentBudget
        /// </summary>
        /// <remarks>
        /// The "equipment hours per UM" associated with the current related scheduled activity in the project's current budget.
        /// </remarks>
        UnitQuantity EquipHoursPerUMCurrentBudget { get; set; }

        /// <summary>
        /// EquipHoursPerUMAverage
        /// </summary>
        /// <remarks>
        /// The historical average "equipment hours per UM" for this production clerk.
        /// </remarks>
        UnitQuantity EquipHoursPerUMAverage { get; set; }

        /// <summary>
        /// EquipHoursPerUMAverageRange - read/write
        /// </summary>
        /// <remarks>
        /// The historical average, high and low production values.
        /// </remarks>
        UnitQuantity EquipHoursPerUMAverageRange { get; set; }

        /// <summary>
        /// EquipHoursPerUMAverageVariance
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related planned value.
        /// </remarks>
        UnitQuantity EquipHoursPerUMAverageVariance { get; set; }

        /// <summary>
        /// EquipHoursPerUMAverageVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related planned value.
        /// </remarks>
        double EquipHoursPerUMAverageVariancePercent { get; set; }

        /// <summary>
        /// EquipHoursPerUMAverageVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related current budget value.
        /// </remarks>
        UnitQuantity EquipHoursPerUMAverageVarianceCurrentBudget { get; set; }

        /// <summary>
        /// EquipHoursPerUMAverageVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related current budget value.
        /// </remarks>
        double EquipHoursPerUMAverageVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// EquipHoursPerUMMostRecent
        /// </summary>
        /// <remarks>
        /// The most recent EquipHoursPerUM value for this production clerk.
        /// </remarks>
        UnitQuantity EquipHoursPerUMMostRecent { get; set; }

        /// <summary>
        /// EquipHoursPerUMMostRecentVariance
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related planned value.
        /// </remarks>
        UnitQuantity EquipHoursPerUMMostRecentVariance { get; set; }

        /// <summary>
        /// EquipHoursPerUMMostRecentVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related planned value.
        /// </remarks>
        double EquipHoursPerUMMostRecentVariancePercent { get; set; }

        /// <summary>
        /// EquipHoursPerUMMostRecentVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related current budget value.
        /// </remarks>
        UnitQuantity EquipHoursPerUMMostRecentVarianceCurrentBudget { get; set; }

        /// <summary>
        /// EquipHoursPerUMMostRecentVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related current budget value.
        /// </remarks>
        double EquipHoursPerUMMostRecentVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// EquipHoursPerUMForecast
        /// </summary>
        /// <remarks>
        /// The currently forecast value for this "equipment hours per UM" production rate's average.
        /// </remarks>
        UnitQuantity EquipHoursPerUMForecast { get; set; }


        /// <summary>
        /// UMPerEquipHourPlanned - read/write
        /// </summary>
        /// <remarks>
        /// The planned "UM per equipment hour" for this production clerk.
        /// </remarks>
        Quantity UMPerEquipHourPlanned { get; set; }

        /// <summary>
        /// UMPerEquipHourCurrentBudget
        /// </summary>
        /// <remarks>
        /// The "UM per equipment hour" associated with the current related scheduled activity in the project's current budget.
        /// </remarks>
        Quantity UMPerEquipHourCurrentBudget { get; set; }

        /// <summary>
        /// UMPerEquipHourAverage
        /// </summary>
        /// <remarks>
        /// The historical average "UM per equipment hour" for this production clerk.
        /// </remarks>
        Quantity UMPerEquipHourAverage { get; set; }

        /// <summary>
        /// UMPerEquipHourAverageRange - read/write
        /// </summary>
        /// <remarks>
        /// The historical average, high and low production values.
        /// </remarks>
        Quantity UMPerEquipHourAverageRange { get; set; }

        /// <summary>
        /// UMPerEquipHourAverageVariance
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related planned value.
        /// </remarks>
        Quantity UMPerEquipHourAverageVariance { get; set; }

        /// <summary>
        /// UMPerEquipHourAverageVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related planned value.
        /// </remarks>
        double UMPerEquipHourAverageVariancePercent { get; set; }

        /// <summary>
        /// UMPerEquipHourAverageVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the historical average from the related current budget value.
        /// </remarks>
        Quantity UMPerEquipHourAverageVarianceCurrentBudget { get; set; }

        /// <summary>
        /// UMPerEquipHourAverageVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the historical average from the related current budget value.
        /// </remarks>
        double UMPerEquipHourAverageVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// UMPerEquipHourMostRecent
        /// </summary>
        /// <remarks>
        /// The most recent UMPerEquipHour value for this production clerk.
        /// </remarks>
        Quantity UMPerEquipHourMostRecent { get; set; }

        /// <summary>
        /// UMPerEquipHourMostRecentVariance
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related planned value.
        /// </remarks>
        Quantity UMPerEquipHourMostRecentVariance { get; set; }

        /// <summary>
        /// UMPerEquipHourMostRecentVariancePercent
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related planned value.
        /// </remarks>
        double UMPerEquipHourMostRecentVariancePercent { get; set; }

        /// <summary>
        /// UMPerEquipHourMostRecentVarianceCurrentBudget
        /// </summary>
        /// <remarks>
        /// The variance of the most recent value from the related current budget value.
        /// </remarks>
        Quantity UMPerEquipHourMostRecentVarianceCurrentBudget { get; set; }

        /// <summary>
        /// UMPerEquipHourMostRecentVariancePercentCurrentBudget
        /// </summary>
        /// <remarks>
        /// The percent variance of the most recent value from the related current budget value.
        /// </remarks>
        double UMPerEquipHourMostRecentVariancePercentCurrentBudget { get; set; }

        /// <summary>
        /// UMPerEquipHourForecast
        /// </summary>
        /// <remarks>
        /// The currently forecast value for this "UM per equipment hour" production rate's average.
        /// </remarks>
        Quantity UMPerEquipHourForecast { get; set; }
    }
}
