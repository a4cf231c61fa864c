/*
 * Hands one shared NSpringLogger to every category except those whose name starts with one of the
 * listed prefixes; those get a NullLogger and are dropped. Disposing the provider closes the
 * shared file.
 */
using System;
using System.Linq;
using TalvoNix.UtilityServices.Configuration;
using Microsoft.Extensions.Logging;
using NSpring.Logging.Loggers;

namespace TalvoNix.CommonLogging
{
    internal class NSpringLoggerProvider : ILoggerProvider
    {
        private readonly NSpringLogger mLogger;
        private readonly string[] NonLoggedCats = { "Host.Aggregator", "Function.ProcessRequest", "Host.Results", "Microsoft.Azure.WebJobs.Host" };

        public NSpringLoggerProvider(string logFileName)
        {
            mLogger = new NSpringLogger(logFileName);
        }

        public ILogger CreateLogger(string categoryName)
        {
            // Null or empty category names, such as the one GetLogger uses, always get the file
            // logger.
            if (!string.IsNullOrEmpty(categoryName) && NonLoggedCats.Any(s => categoryName.StartsWith(s))) return new NullLogger();
            return mLogger;
        }

        public void Dispose()
        {
            mLogger?.Close();
        }
    }
}
