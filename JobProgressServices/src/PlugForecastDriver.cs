namespace TalvoNix.JobProgressServices
{
    //------------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// PlugForecastDriver
    /// </summary>
    /// <remarks>
    /// Values designating which production variable is being manipulated when plugging a forecast or
    /// "estimate to complete" (ETC) measure in the Progress Portfolio.
    /// </remarks>
    public enum PlugForecastDriver
    {
        /// <summary>
        /// ForecastTotal
        /// </summary>
        /// <remarks>
        /// Manipulate a total forecast measure (total quantity in forecast).
        /// </remarks>
        ForecastTotal = 0,
        Forecast = ForecastTotal,

        /// <summary>
        /// ForecastPerUM
        /// </summary>
        /// <remarks>
        /// Manipulate a "time per UM" production rate in a forecast (i.e. "hours per LF", "man hours per CY", etc.)
        /// </remarks>
        ForecastPerUM = 1,

        /// <summary>
        /// ForecastPerManHour
        /// </summary>
        /// <remarks>
        /// Manipulate a man-hours production rate in a forecast (i.e. "LF per man hour", etc.)
        /// </remarks>
        ForecastPerManHour = 2,

        /// <summary>
        /// ForecastProductivity
        /// </summary>
        /// <remarks>
        /// Manipulate a calendar-time production rate in a forecast (i.e. "CY per Day", "Miles per Shift", etc.)
        /// </remarks>
        ForecastProductivity = 3,

        /// <summary>
        /// ETCTotal
        /// </summary>
        /// <remarks>
        /// Manipulate a total "Estimate to Complete" measure (the total quantity remaining in the project).
        /// </remarks>
        ETCTotal = 4,

        /// <summary>
        /// ETCPerUM
        /// </summary>
        /// <remarks>
        /// Manipulate a "time per UM" "Estimate to Complete" measure
        /// </remarks>
        ETCPerUM = 5,

        /// <summary>
        /// ETCPerManHour
        /// </summary>
        /// <remarks>
        /// Manipulate a man-hours "Estimate to Complete" measure
        /// </remarks>
        ETCPerManHour = 6,

        /// <summary>
        /// ETCProductivity
        /// </summary>
        /// <remarks>
        /// Manipulate a calendar-time "Estimate to Complete" measure
        /// </remarks>
        ETCProductivity = 7
    }
}
