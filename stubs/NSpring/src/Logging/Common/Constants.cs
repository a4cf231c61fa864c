// Stand-in for NSpring.Logging.Common.Constants: lookup tables the pattern tokens index by date part.
namespace NSpring.Logging.Common
{
    using System;
    using System.Globalization;

    internal static class Constants
    {
        /// <summary>Index = year, 0 to 9999, as four digits.</summary>
        public static readonly string[] YearStrings = MakeNumberStrings(10000, "0000");

        /// <summary>Index 0 to 99 as two digits (months, days, hours, minutes, seconds, weeks).</summary>
        public static readonly string[] DateStrings = MakeNumberStrings(100, "00");

        /// <summary>Index 0 to 999 as three digits (milliseconds, day of year).</summary>
        public static readonly string[] MillisecondStrings = MakeNumberStrings(1000, "000");

        /// <summary>Index = month, 1 to 12; index 0 is empty.</summary>
        public static readonly string[] MonthNames = MakeMonthNames(CultureInfo.InvariantCulture.DateTimeFormat.MonthNames);

        public static readonly string[] MonthShortNames = MakeMonthNames(CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames);

        /// <summary>Index = DayOfWeek, Sunday first.</summary>
        public static readonly string[] WeekdayNames = CultureInfo.InvariantCulture.DateTimeFormat.DayNames;

        public static readonly string[] WeekdayShortNames = CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedDayNames;

        /// <summary>This machine's standard UTC offset, ISO 8601 style ("+01:00").</summary>
        public static readonly string ISO_8601_TIME_ZONE = FormatOffset(TimeZoneInfo.Local.BaseUtcOffset);

        /// <summary>This machine's UTC offset while daylight saving time is in force.</summary>
        public static readonly string ISO_8601_DAYLIGHT_SAVINGS_TIME_ZONE = FormatOffset(TimeZoneInfo.Local.BaseUtcOffset + (TimeZoneInfo.Local.SupportsDaylightSavingTime ? TimeSpan.FromHours(1) : TimeSpan.Zero));

        private static string[] MakeNumberStrings(int _count, string _format)
        {
            string[] result = new string[_count];
            for (int i = 0; i < _count; i++)
            {
                result[i] = i.ToString(_format, CultureInfo.InvariantCulture);
            }
            return result;
        }

        private static string[] MakeMonthNames(string[] _names)
        {
            string[] result = new string[13];
            result[0] = "";
            Array.Copy(_names, 0, result, 1, 12);
            return result;
        }

        private static string FormatOffset(TimeSpan _offset)
        {
            return (_offset < TimeSpan.Zero ? "-" : "+") + _offset.Duration().ToString(@"hh\:mm");
        }
    }
}
