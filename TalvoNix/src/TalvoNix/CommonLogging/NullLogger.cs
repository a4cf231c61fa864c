using System;
using Microsoft.Extensions.Logging;

namespace TalvoNix.CommonLogging {
    
    /// <summary>
    /// A no-op logger implementation.
    /// </summary>
    internal class NullLogger : ILogger {
        
        /// <summary>
        /// Begins a new scope.
        /// </summary>
        /// <typeparam name="TState">The type of the state.</typeparam>
        /// <param name="state">The state.</param>
        /// <returns>A disposable object representing the scope.</returns>
        public IDisposable BeginScope<TState>( TState state ) => new NoOpDisposable();

        /// <summary>
        /// Determines whether logging is enabled for the specified log level.
        /// </summary>
        /// <param name="logLevel">The log level.</param>
        /// <returns>True if logging is enabled; otherwise, false.</returns>
        public bool IsEnabled( LogLevel logLevel ) => false;

        /// <summary>
        /// Logs a message.
        /// </summary>
        /// <typeparam name="TState">The type of the state.</typeparam>
        /// <param name="logLevel">The log level.</param>
        /// <param name="eventId">The event ID.</param>
        /// <param name="state">The state.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="formatter">The formatter.</param>
        public void Log<TState>( LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter ) {
        }
    }
}
