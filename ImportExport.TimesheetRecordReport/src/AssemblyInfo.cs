using System.Runtime.CompilerServices;

// The tests build the report through TimesheetRecordPrintLink (internal) without its dialogs.
[assembly: InternalsVisibleTo("TimesheetReport.Tests")]
