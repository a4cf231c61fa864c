using System;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace TalvoNix.CommonLogging {
    
    /// <summary>
    /// A logger provider implementation using NSpring.
    /// </summary>
    internal class NSpringLoggerProvider : ILoggerProvider {
        private readonly NSpringLogger mLogger;
        /// <summary>
        /// Matched by prefix, so child categories such as those under
        /// "Microsoft.Azure.WebJobs.Host." are dropped too.
        /// </summary>
        private readonly string[]      NonLoggedCats = {
                                                           "Host.Aggregator",
                                                           "Function.ProcessRequest",
                                                           "Host.Results",
                                                           "Microsoft.Azure.WebJobs.Host"
                                                       };
        
        /// <summary>
        /// Initializes a new instance of the <see cref="NSpringLoggerProvider"/> class.
        /// </summary>
        /// <param name="logFileName">The name of the log file.</param>
        public NSpringLoggerProvider( string logFileName ) {
            // One file logger is shared by every category this provider creates.
            mLogger = new NSpringLogger(logFileName);
        }

        /// <summary>
        /// Creates a logger instance for the specified category name.
        /// </summary>
        /// <param name="categoryName">The name of the category.</param>
        /// <returns>An instance of the <see cref="ILogger"/> interface.</returns>
        public ILogger CreateLogger( string categoryName ) {
            // A null or empty category is never filtered and gets the shared logger.
            if( !string.IsNullOrEmpty(categoryName) && NonLoggedCats.Any(s=>categoryName.StartsWith(s)) ) return new NullLogger();
            return mLogger;
        }
        
      
        /// <summary>
        /// Disposes the logger provider and closes the associated logger.
        /// </summary>
        public void Dispose() => mLogger?.Close();
    }
}
