// Stand-in for NSpring's pattern enums (TokenType, Alignment, Case, EventPropertyType,
// ContextPropertyType): the members the token classes switch on.
namespace NSpring.Logging.Common.Pattern
{
    internal enum TokenType
    {
        Data,
        Event,
        Message,
        EventProperty,
        ContextProperty
    }

    internal enum Alignment
    {
        Default,
        Left,
        Right,
        Center
    }

    internal enum Case
    {
        Default,
        Lower,
        Upper
    }

    internal enum EventPropertyType
    {
        LevelID,
        LevelName,
        LevelPriority,
        ID,
        Category,
        Code,
        Year,
        Month,
        Day,
        Hour,
        Minute,
        Second,
        Millisecond,
        Date,
        Time,
        Timestamp,
        TimeZone,
        MonthName,
        MonthShortName,
        Weekday,
        WeekdayName,
        WeekdayShortName,
        DayOfYear,
        WeekOfMonth,
        WeekOfYear
    }

    internal enum ContextPropertyType
    {
        ApplicationName,
        SystemName,
        UserName,
        ThreadName,
        ThreadPriority,
        Property
    }
}
