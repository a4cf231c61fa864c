// Stand-in for NSpring.Logging.Logger: the factory of the file logger that TalvoNix uses.
namespace NSpring.Logging
{
    using NSpring.Logging.Loggers;

    public static class Logger
    {
        /// <summary>
        /// _filePath and _outputPattern are patterns: "{year}", "{weekOfYear}", "{ts}", "{tn}",
        /// "{msg}" and the other token names are filled in from each event.
        /// </summary>
        public static FileLogger CreateFileLogger(string _filePath, string _outputPattern)
        {
            return new FileLogger(_filePath, _outputPattern);
        }
    }
}
