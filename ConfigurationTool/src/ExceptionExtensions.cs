using System;

using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ConfigurationTool
{
    internal static class ExceptionExtensions
    {
        /// <summary>
        /// Writes the exception to the program's log.
        /// </summary>
        internal static void Log(this Exception exception)
        {
            LogManager.Log(exception);
        }
    }
}
