/*
 * Turns one event-level field into text for a log line, on behalf of the pattern layout. The
 * constructor fixes the field kind, the width limits, the alignment and the case once. Each Format
 * call then reads that field from an event in two steps. First a switch picks the value: level
 * data, event identifiers, one piece of the timestamp, or a time zone label. Then, for text values
 * only, it pads or truncates the value and changes its case. The date and time parts come from
 * static lookup tables shared by every instance, and every number-like value skips the width and
 * case step. The two Format overloads follow the same logic: one returns a new string, the other
 * appends to a caller's builder.
 */
namespace NSpring.Logging.Common.Pattern
{
    using System;
    using System.Text;

    /// <summary>
    /// Represents a token inside a pattern string containing an
    /// event property.
    /// </summary>
    internal sealed class EventPropertyToken : Token
    {
        /// <summary>
        /// Constant character literal for the colon.
        /// </summary>
        private const char COLON_CHAR = ':';

        /// <summary>
        /// Constant character literal for the hyphen.
        /// </summary>
        private const char HYPHEN_CHAR = '-';

        /// <summary>
        /// Constant character literal for the period.
        /// </summary>
        private const char PERIOD_CHAR = '.';

        /// <summary>
        /// Constant character literal for the space.
        /// </summary>
        private const char SPACE_CHAR = ' ';

        /// <summary>
        /// Constant string for blanks.
        /// </summary>
        private const string BLANK_STRING = "";

        /// <summary>
        /// Constant character literal for the space or "blank" character.
        /// </summary>
        private const char SPACE = ' ';

        /// <summary>
        /// The alignment.
        /// </summary>
        private Alignment alignment;

        /// <summary>
        /// The case.
        /// </summary>
        private Case @case;

        /// <summary>
        /// The minimumWidth.
        /// </summary>
        private int minimumWidth;

        /// <summary>
        /// The maximumWidth.
        /// </summary>
        private int maximumWidth;

        /// <summary>
        /// The propertyType.
        /// </summary>
        private EventPropertyType propertyType;

        /// <summary>
        /// The yearStrings.
        /// </summary>
        private static string[] yearStrings = Constants.YearStrings;

        /// <summary>
        /// The dateStrings.
        /// </summary>
        private static string[] dateStrings = Constants.DateStrings;

        /// <summary>
        /// The millisecondStrings.
        /// </summary>
        private static string[] millisecondStrings = Constants.MillisecondStrings;

        /// <summary>
        /// The timeZone.
        /// </summary>
        private static string timeZone = Constants.ISO_8601_TIME_ZONE;

        /// <summary>
        /// The daylightSavingsTimeZone.
        /// </summary>
        private static string daylightSavingsTimeZone = Constants.ISO_8601_DAYLIGHT_SAVINGS_TIME_ZONE;

        /// <summary>
        /// The monthNames.
        /// </summary>
        private static string[] monthNames = Constants.MonthNames;

        /// <summary>
        /// The monthShortNames.
        /// </summary>
        private static string[] monthShortNames = Constants.MonthShortNames;

        /// <summary>
        /// The weekdayNames.
        /// </summary>
        private static string[] weekdayNames = Constants.WeekdayNames;

        /// <summary>
        /// The weekdayShortNames.
        /// </summary>
        private static string[] weekdayShortNames = Constants.WeekdayShortNames;

        /// <summary>
        /// Empty constructor.
        /// </summary>
        private EventPropertyToken()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_propertyType">
        ///    The propertyType.
        /// </param>
        /// <param name="_text">
        ///    The text.
        /// </param>
        /// <param name="_minimumWidth">
        ///    The minimumWidth.
        /// </param>
        /// <param name="_maximumWidth">
        ///    The maximumWidth.
        /// </param>
        /// <param name="_alignment">
        ///    The alignment.
        /// </param>
        /// <param name="_case">
        ///    The case.
        /// </param>
        public EventPropertyToken(EventPropertyType _propertyType,
                                  string _text,
                                  int _minimumWidth,
                                  int _maximumWidth,
                                  Alignment _alignment,
                                  Case _case)
        {
            // Records the token kind on the inherited fields so that code holding a plain Token
            // can tell what kind of token it is.
            this.type = TokenType.EventProperty;
            this.propertyType = _propertyType;
            this.text = _text;
            // Negative minimum widths are clamped to zero, so -5 becomes 0 and no padding happens.
            this.minimumWidth = Math.Max(_minimumWidth, 0);
            // The maximum is raised to at least the minimum, so minimum 10 and maximum 3 give
            // maximum 10. This keeps 0 <= minimumWidth <= maximumWidth, which the width step in
            // both Format overloads relies on.
            this.maximumWidth = Math.Max(this.minimumWidth, _maximumWidth);
            this.alignment = _alignment;
            this.@case = _case;
        }

        /// <summary>
        /// Gets the propertyType value.
        /// </summary>
        public EventPropertyType PropertyType
        {
            get
            {
                return this.propertyType;
            }
        }

        /// <summary>
        /// Gets the alignment value.
        /// </summary>
        public Alignment Alignment
        {
            get
            {
                return this.alignment;
            }
        }

        /// <summary>
        /// Gets the case value.
        /// </summary>
        public Case Case
        {
            get
            {
                return this.@case;
            }
        }

        /// <summary>
        /// Gets the minimumWidth value.
        /// </summary>
        public int MinimumWidth
        {
            get
            {
                return this.minimumWidth;
            }
        }

        /// <summary>
        /// Gets the maximumWidth value.
        /// </summary>
        public int MaximumWidth
        {
            get
            {
                return this.maximumWidth;
            }
        }

        /// <summary>
        /// Transforms the specified log entry event into a formatted string.
        /// </summary>
        /// <param name="e">
        ///     The log entry event to process.
        /// </param>
        /// <returns>
        ///     The formatted log entry event string.
        /// </returns>
        public override string Format(Event e)
        {
            // A null result means no value. Cases that produce free text set result and break out
            // to the width and case step. Number and date cases return at once, so the width
            // limits, alignment and case never apply to them.
            string result = null;

            switch (this.propertyType)
            {
                case EventPropertyType.LevelID:
                    // The three level cases read strings held on the event's level object, so no
                    // number is formatted here.
                    result = e.Level.IDString;
                    break;
                case EventPropertyType.LevelName:
                    result = e.Level.Name;
                    break;
                case EventPropertyType.LevelPriority:
                    result = e.Level.PriorityString;
                    break;
                case EventPropertyType.ID:
                    // ID, Category and Code may be null. The width step then turns them into an
                    // empty string or a run of minimumWidth spaces.
                    result = e.ID;
                    break;
                case EventPropertyType.Category:
                    result = e.Category;
                    break;
                case EventPropertyType.Code:
                    result = e.Code;
                    break;
                case EventPropertyType.Year:
                    // The year indexes a table of ready-made strings when it falls inside the
                    // table. Any year at or past the table's length falls back to year.ToString().
                    int year = e.Timestamp.Year;
                    if (year < yearStrings.Length)
                    {
                        return yearStrings[year];
                    }
                    else
                    {
                        return year.ToString();
                    }
                case EventPropertyType.Month:
                    // Month, day, hour, minute and second all index the same dateStrings table by
                    // their numeric value. Month 3, for example, reads dateStrings[3].
                    return dateStrings[e.Timestamp.Month];
                case EventPropertyType.Day:
                    return dateStrings[e.Timestamp.Day];
                case EventPropertyType.Hour:
                    return dateStrings[e.Timestamp.Hour];
                case EventPropertyType.Minute:
                    return dateStrings[e.Timestamp.Minute];
                case EventPropertyType.Second:
                    return dateStrings[e.Timestamp.Second];
                case EventPropertyType.Millisecond:
                    // Milliseconds, from 0 to 999, index a separate table.
                    return millisecondStrings[e.Timestamp.Millisecond];
                case EventPropertyType.Date:
                    // The capacity passed to the builder is only an initial size hint; the builder
                    // grows if the table strings are longer.
                    StringBuilder sbDate = new StringBuilder(10);

                    // This reuses the year variable declared in the Year case. That works because
                    // in C# all switch sections share one scope.
                    year = e.Timestamp.Year;
                    if (year < yearStrings.Length)
                    {
                        // The date is built as year, hyphen, month, hyphen, day, using the same
                        // table lookups and year fallback as the single-field cases.
                        sbDate.Append(yearStrings[year]).Append(HYPHEN_CHAR);
                    }
                    else
                    {
                        sbDate.Append(year.ToString()).Append(HYPHEN_CHAR);
                    }
                    sbDate.Append(dateStrings[e.Timestamp.Month]).Append(HYPHEN_CHAR);
                    sbDate.Append(dateStrings[e.Timestamp.Day]);
                    return sbDate.ToString();
                case EventPropertyType.Time:
                    // The time is built as hour:minute:second.millisecond.
                    StringBuilder sbTime = new StringBuilder(12);

                    sbTime.Append(dateStrings[e.Timestamp.Hour]).Append(COLON_CHAR);
                    sbTime.Append(dateStrings[e.Timestamp.Minute]).Append(COLON_CHAR);
                    sbTime.Append(dateStrings[e.Timestamp.Second]).Append(PERIOD_CHAR);
                    sbTime.Append(millisecondStrings[e.Timestamp.Millisecond]);
                    return sbTime.ToString();
                case EventPropertyType.Timestamp:
                    // The full timestamp is the Date layout and the Time layout joined by one
                    // space.
                    StringBuilder sbTimestamp = new StringBuilder(23);

                    year = e.Timestamp.Year;
                    if (year < yearStrings.Length)
                    {
                        sbTimestamp.Append(yearStrings[year]).Append(HYPHEN_CHAR);
                    }
                    else
                    {
                        sbTimestamp.Append(year.ToString()).Append(HYPHEN_CHAR);
                    }
                    sbTimestamp.Append(dateStrings[e.Timestamp.Month]).Append(HYPHEN_CHAR);
                    sbTimestamp.Append(dateStrings[e.Timestamp.Day]).Append(SPACE_CHAR);
                    sbTimestamp.Append(dateStrings[e.Timestamp.Hour]).Append(COLON_CHAR);
                    sbTimestamp.Append(dateStrings[e.Timestamp.Minute]).Append(COLON_CHAR);
                    sbTimestamp.Append(dateStrings[e.Timestamp.Second]).Append(PERIOD_CHAR);
                    sbTimestamp.Append(millisecondStrings[e.Timestamp.Millisecond]);
                    return sbTimestamp.ToString();
                case EventPropertyType.TimeZone:
                    // The label depends only on the month and day of the timestamp. No year and no
                    // time zone data feeds into it.
                    return GetLocalTimeZone(e.Timestamp.Month, e.Timestamp.Day);
                case EventPropertyType.MonthName:
                    // The month name arrays are indexed by Timestamp.Month, which runs from 1 to
                    // 12, so this code never reads element 0. Names, unlike the number cases, go
                    // through the width and case step.
                    result = monthNames[e.Timestamp.Month];
                    break;
                case EventPropertyType.MonthShortName:
                    result = monthShortNames[e.Timestamp.Month];
                    break;
                case EventPropertyType.Weekday:
                    // DayOfWeek counts from Sunday = 0, so Sunday becomes 1 and Saturday becomes
                    // 7.
                    int day = (int)e.Timestamp.DayOfWeek + 1;
                    return day.ToString();
                case EventPropertyType.WeekdayName:
                    // The weekday name arrays are indexed directly by DayOfWeek, from 0 for Sunday
                    // to 6 for Saturday.
                    result = weekdayNames[(int)e.Timestamp.DayOfWeek];
                    break;
                case EventPropertyType.WeekdayShortName:
                    result = weekdayShortNames[(int)e.Timestamp.DayOfWeek];
                    break;
                case EventPropertyType.DayOfYear:
                    // Day of the year, from 1 to 366, reuses the millisecond table.
                    return millisecondStrings[e.Timestamp.DayOfYear];
                case EventPropertyType.WeekOfMonth:
                    // This reuses the day variable declared in the Weekday case. Days 1 to 6 give
                    // 1, days 7 to 13 give 2, and days 28 to 31 give 5.
                    day = (e.Timestamp.Day / 7) + 1;
                    return day.ToString();
                case EventPropertyType.WeekOfYear:
                    // The same division on the day of the year gives day 1 -> 1, day 7 -> 2 and
                    // day 366 -> 53, and that number indexes dateStrings.
                    return dateStrings[(e.Timestamp.DayOfYear / 7) + 1];
            }

            /* format width */
            if (result == null)
            {
                // A missing value still takes up its column. With minimumWidth 4 the result is
                // four spaces; with 0 it is an empty string.
                if (this.minimumWidth == 0)
                {
                    result = BLANK_STRING;
                }
                else
                {
                    result = BLANK_STRING.PadLeft(this.minimumWidth, SPACE);
                }
            }
            else
            {
                // Because maximumWidth >= minimumWidth, padding and truncation never both apply. A
                // length from the minimum to the maximum passes through unchanged.
                if (result.Length < this.minimumWidth)
                {
                    switch (this.alignment)
                    {
                        case Alignment.Center:
                            /* pad the front so that the string is centered */
                            int bleed = (this.minimumWidth - result.Length) / 2;
                            // Centering puts the smaller half of the padding in front. With
                            // minimum 10 and "INFO" (length 4), bleed is 3, so three spaces go in
                            // front and PadRight adds three after. With length 9, bleed is 0 and
                            // the single space goes at the end.
                            if (bleed > 0)
                            {
                                result = result.PadLeft(result.Length + bleed, SPACE); 
                            }
                            /* pad the rest on back */
                            result = result.PadRight(this.minimumWidth, SPACE);
                            break;
                        case Alignment.Left:
                            result = result.PadRight(this.minimumWidth, SPACE);
                            break;
                        case Alignment.Right:
                            result = result.PadLeft(this.minimumWidth, SPACE);
                            break;
                        // Default alignment pads on the right, the same as Left.
                        case Alignment.Default:
                            result = result.PadRight(this.minimumWidth, SPACE);
                            break;
                    }
                }
                else if (result.Length > this.maximumWidth)
                {
                    // This is a plain cut with no marker, so "WARNING" with maximum 4 becomes
                    // "WARN". With both widths 0, any non-empty value is longer than the maximum
                    // and is cut to an empty string.
                    result = result.Substring(0, this.maximumWidth);
                }
            }

            /* format case */
            switch (this.@case)
            {
                case Case.Lower:
                    // The parameterless ToLower and ToUpper use the current culture. Padding
                    // spaces are not changed by either.
                    result = result.ToLower();
                    break;
                case Case.Upper:
                    result = result.ToUpper();
                    break;
                case Case.Default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Transforms the specified log entry event into a formatted string.
        /// </summary>
        /// <param name="e">
        ///     The log entry event to process.
        /// </param>
        /// <param name="sb">
        ///     The string builder to store the formatted string in.
        /// </param>
        public override void Format(Event e, StringBuilder sb)
        {
            // Mirrors Format(Event) but writes straight into the caller's builder. Early-return
            // cases append their text, and a null result with zero minimum width appends nothing
            // at all.
            string result = null;

            switch (this.propertyType)
            {
                case EventPropertyType.LevelID:
                    result = e.Level.IDString;
                    break;
                case EventPropertyType.LevelName:
                    result = e.Level.Name;
                    break;
                case EventPropertyType.LevelPriority:
                    result = e.Level.PriorityString;
                    break;
                case EventPropertyType.ID:
                    result = e.ID;
                    break;
                case EventPropertyType.Category:
                    result = e.Category;
                    break;
                case EventPropertyType.Code:
                    result = e.Code;
                    break;
                case EventPropertyType.Year:
                    /* years inside the lookup table use the precomputed string; later years fall back to ToString */
                    sb.Append(e.Timestamp.Year < yearStrings.Length ? yearStrings[e.Timestamp.Year] : e.Timestamp.Year.ToString());
                    return;
                case EventPropertyType.Month:
                    // As in the string overload, these single fields are appended at once and skip
                    // width, alignment and case.
                    sb.Append(dateStrings[e.Timestamp.Month]);
                    return;
                case EventPropertyType.Day:
                    sb.Append(dateStrings[e.Timestamp.Day]);
                    return;
                case EventPropertyType.Hour:
                    sb.Append(dateStrings[e.Timestamp.Hour]);
                    return;
                case EventPropertyType.Minute:
                    sb.Append(dateStrings[e.Timestamp.Minute]);
                    return;
                case EventPropertyType.Second:
                    sb.Append(dateStrings[e.Timestamp.Second]);
                    return;
                case EventPropertyType.Millisecond:
                    sb.Append(millisecondStrings[e.Timestamp.Millisecond]);
                    return;
                case EventPropertyType.Date:
                    // Uses the year table with the same ToString fallback as the Year case.
                    sb.Append(e.Timestamp.Year < yearStrings.Length ? yearStrings[e.Timestamp.Year] : e.Timestamp.Year.ToString()).Append(HYPHEN_CHAR);
                    sb.Append(dateStrings[e.Timestamp.Month]).Append(HYPHEN_CHAR);
                    sb.Append(dateStrings[e.Timestamp.Day]);
                    return;
                case EventPropertyType.Time:
                    // The Date, Time and Timestamp layouts are appended piece by piece to sb
                    // instead of going through a temporary builder.
                    sb.Append(dateStrings[e.Timestamp.Hour]).Append(COLON_CHAR);
                    sb.Append(dateStrings[e.Timestamp.Minute]).Append(COLON_CHAR);
                    sb.Append(dateStrings[e.Timestamp.Second]).Append(PERIOD_CHAR);
                    sb.Append(millisecondStrings[e.Timestamp.Millisecond]);
                    return;
                case EventPropertyType.Timestamp:
                    // Uses the year table with the same ToString fallback as the Year case.
                    sb.Append(e.Timestamp.Year < yearStrings.Length ? yearStrings[e.Timestamp.Year] : e.Timestamp.Year.ToString()).Append(HYPHEN_CHAR);
                    sb.Append(dateStrings[e.Timestamp.Month]).Append(HYPHEN_CHAR);
                    sb.Append(dateStrings[e.Timestamp.Day]).Append(SPACE_CHAR);
                    sb.Append(dateStrings[e.Timestamp.Hour]).Append(COLON_CHAR);
                    sb.Append(dateStrings[e.Timestamp.Minute]).Append(COLON_CHAR);
                    sb.Append(dateStrings[e.Timestamp.Second]).Append(PERIOD_CHAR);
                    sb.Append(millisecondStrings[e.Timestamp.Millisecond]);
                    return;
                case EventPropertyType.TimeZone:
                    // An inline copy of GetLocalTimeZone's month and day rules. Any change to one
                    // must be made to the other, or the two overloads will print different labels
                    // for the same event.
                    switch (e.Timestamp.Month)
                    {
                        case 1:
                        case 2:
                        case 3:
                            sb.Append(daylightSavingsTimeZone);
                            break;
                        case 4:
                            if (e.Timestamp.Day > 2)
                            {
                                sb.Append(timeZone);
                            }
                            else
                            {
                                sb.Append(daylightSavingsTimeZone);
                            }
                            break;
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                            sb.Append(timeZone);
                            break;
                        case 10:
                            if (e.Timestamp.Day < 30)
                            {
                                sb.Append(timeZone);
                            }
                            else
                            {
                                sb.Append(daylightSavingsTimeZone);
                            }
                            break;
                        case 11:
                        case 12:
                            sb.Append(daylightSavingsTimeZone);
                            break;
                        default:
                            sb.Append(timeZone);
                            break;
                    }
                    return;
                case EventPropertyType.MonthName:
                    result = monthNames[e.Timestamp.Month];
                    break;
                case EventPropertyType.MonthShortName:
                    result = monthShortNames[e.Timestamp.Month];
                    break;
                case EventPropertyType.Weekday:
                    // Appends the integer itself, giving the same 1 to 7 numbering as the string
                    // overload.
                    sb.Append((int)e.Timestamp.DayOfWeek + 1);
                    return;
                case EventPropertyType.WeekdayName:
                    result = weekdayNames[(int)e.Timestamp.DayOfWeek];
                    break;
                case EventPropertyType.WeekdayShortName:
                    result = weekdayShortNames[(int)e.Timestamp.DayOfWeek];
                    break;
                case EventPropertyType.DayOfYear:
                    sb.Append(millisecondStrings[e.Timestamp.DayOfYear]);
                    return;
                case EventPropertyType.WeekOfMonth:
                    // Gives the same values as the string overload: day 7 appends 2 and day 31
                    // appends 5.
                    sb.Append((e.Timestamp.Day / 7) + 1);
                    return;
                case EventPropertyType.WeekOfYear:
                    sb.Append(dateStrings[(e.Timestamp.DayOfYear / 7) + 1]);
                    return;
            }

            /* format width */
            if (result == null)
            {
                // When the value is missing and there is no minimum width, nothing is appended, so
                // the field disappears from the line.
                if (this.minimumWidth == 0)
                {
                    return;
                }

                sb.Append(BLANK_STRING.PadLeft(this.minimumWidth, SPACE));
                return;
            }

            // The original length is kept so the centering sum below uses the unpadded size.
            int length = result.Length;
            if (length < this.minimumWidth)
            {
                switch (this.alignment)
                {
                    case Alignment.Center:
                        /* pad the front so that the string is centered */
                        int bleed = (this.minimumWidth - length) / 2;
                        if (bleed > 0)
                        {
                            result = result.PadLeft(length + bleed, SPACE); 
                        }
                        /* pad the rest on back */
                        result = result.PadRight(this.minimumWidth, SPACE);
                        break;
                    case Alignment.Left:
                        result = result.PadRight(this.minimumWidth, SPACE);
                        break;
                    case Alignment.Right:
                        result = result.PadLeft(this.minimumWidth, SPACE);
                        break;
                    case Alignment.Default:
                        result = result.PadRight(this.minimumWidth, SPACE);
                        break;
                }
            }
            else if (length > this.maximumWidth)
            {
                result = result.Substring(0, this.maximumWidth);
            }

            // The case change is done while appending, so no extra string is kept for the Default
            // case.
            switch (this.@case)
            {
                case Case.Lower:
                    sb.Append(result.ToLower());
                    break;
                case Case.Upper:
                    sb.Append(result.ToUpper());
                    break;
                case Case.Default:
                    sb.Append(result);
                    break;
            }
        }

        /// <summary>
        /// Returns the timezone string based on the specified month and day.
        /// </summary>
        /// <param name="month">
        ///     The current month. This value is between 1 and 12 inclusive.
        /// </param>
        /// <param name="day">
        ///     The current day. This value is between 1 and 31 (or 30, or 28,
        ///     etc. depending on the month) inclusive.
        /// </param>
        /// <returns>
        ///     The timezone based on the specified month and day.
        /// </returns>
        private static string GetLocalTimeZone(int month, int day)
        {
            // The months alone decide most results. January to March and November to December give
            // daylightSavingsTimeZone, and May to September give timeZone. April gives
            // daylightSavingsTimeZone on days 1 and 2 and timeZone from day 3. October gives
            // timeZone up to day 29 and daylightSavingsTimeZone from day 30. Any month outside 1
            // to 12 falls to the default, timeZone.
            switch (month)
            {
                case 1:
                case 2:
                case 3:
                    return daylightSavingsTimeZone;
                case 4:
                    if (day > 2)
                    {
                        return timeZone;
                    }
                    else
                    {
                        return daylightSavingsTimeZone;
                    }
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return timeZone;
                case 10:
                    if (day < 30)
                    {
                        return timeZone;
                    }
                    else
                    {
                        return daylightSavingsTimeZone;
                    }
                case 11:
                case 12:
                    return daylightSavingsTimeZone;
                default:
                    return timeZone;
            }
        }
    }
}
