using System;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using NSpring.Logging;
using NSpring.Logging.Loggers;
using Configuration = TalvoNix.UtilityServices.Configuration;
using Tokens = TalvoNix.CommonStrings.Tokens;

namespace TalvoNix.CommonLogging {
    /// <summary>
    /// A logger implementation using NSpring.
    /// </summary>
    [ComVisible(true)]
    public class NSpringLogger : ILogger {
        
        private readonly FileLogger mLogger;
        
        /// <summary>
        /// Static and overwritten by every constructor call, so the last logger created sets the
        /// level seen by all instances.
        /// </summary>
        internal static Configuration.Level mLevel;

        
        /// <summary>
        /// Initializes a new instance of the <see cref="NSpringLogger"/> class.
        /// </summary>
        /// <param name="logFileName">The name of the log file.</param>
        public NSpringLogger(string logFileName) {
            // Specify the path and base log file name.
            var logFilePath = $"{Configuration.LogManager.LogDirectoryPath}{{year}}\\{logFileName}_{{year}}_week_{{weekOfYear}}.log";

            // Initialize the logger and set its properties.
            mLogger = Logger.CreateFileLogger(
                logFilePath,
                "{ts} [{tn}]: {msg}"); // msg can be multi-line

            // 1000 buffered lines, all exceptions will flush regardless
            mLogger.IsBufferingEnabled = true;
            // Up to 1000 lines can be lost on a crash unless a flush has run; exceptions and the
            // 15-second auto flush limit that loss.
            mLogger.BufferSize = 1000;
            mLogger.IsExceptionAutoFlushEnabled = true;
            mLogger.AutoFlushInterval = 15_000;

            // Check at system level
            var configLevel = Level.Config;
            
            // Default used when the registry key or value is absent, blank or not an integer.
            mLevel = Configuration.Level.Config;
            try {
                using var key = Registry.LocalMachine.OpenSubKey(Tokens.Registry.SubKeyFramework);
            
                // A missing key or value becomes an empty string, which skips the override below.
                var val = Convert.ToString(key?.GetValue(Tokens.Registry.KeyValueNameLogLevel) ?? "").Trim();
                if( !string.IsNullOrWhiteSpace(val) ) {
                    if( int.TryParse(val, out int intValue) ) {
                        mLevel = (Configuration.Level) intValue;
                        // A number with no predefined level gets a custom level of that value, so
                        // any integer is accepted.
                        configLevel = Level.GetLevel(intValue) ?? Level.CreateLevel(intValue, "Custom");
                    }
                }
            } catch( Exception) {
                // Any registry failure, such as denied access, falls back to the default rather
                // than failing construction.
                mLevel = Configuration.Level.Config;
                configLevel = Level.Config;
            }
            
            mLogger.Level = configLevel;
            // The level must be set before opening so the first entries already use it.
            mLogger.Open();
        }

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
        public bool IsEnabled( LogLevel logLevel ) {
            // A lower configured level value means more detail; Error, Critical and None are
            // always reported as enabled.
            return logLevel switch {
                LogLevel.Debug=>(int) mLevel <= (int) Configuration.Level.Debug,
                LogLevel.Trace=>(int) mLevel <= (int) Configuration.Level.Finest,
                LogLevel.Information=>(int) mLevel <= (int) Configuration.Level.Info,
                LogLevel.Warning=>(int) mLevel <= (int) Configuration.Level.Warning,
                _=>true
            };
        }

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
            // Calls after Close are dropped silently.
            if( !mLogger.IsOpen || !IsEnabled(logLevel) ) return;

            // Fallback text when no formatter is given or the formatter throws.
            var message = $"{state}";
            if( formatter != null ) {
                try {
                    message = formatter?.Invoke(state, exception);
                } catch( Exception ex ) {
                    // A failing formatter is reported to the extensions and the entry is still
                    // written with the fallback text.
                    Configuration.LogManager.mExtensions?.TrackException(ex);
                }
            }

            // Covers a formatter that returns null or empty while an exception is present.
            if( string.IsNullOrEmpty(message) && exception != null ) {
                message = exception.Message;
            }

            // LogLevel.None and unknown values map to Level.None.
            Level level = logLevel switch {
                LogLevel.Information=>Level.Info,
                LogLevel.Debug=>Level.Debug,
                LogLevel.Trace=>Level.Verbose,
                LogLevel.Warning=>Level.Warning,
                LogLevel.Error=>Level.Exception,
                LogLevel.Critical=>Level.Exception,
                _=>Level.None
            };

            if( exception != null ) {
                // The exception is written as its own entry before the message line.
                mLogger.Log(exception);
            }
            
            mLogger.Log(level, message);

            // Flush if LogLevel is high enough
            if( logLevel >= LogLevel.Error ) {
                // Errors and critical entries are written out immediately instead of waiting in
                // the buffer.
                mLogger.Flush();
            }
        }

        /// <summary>
        /// Closes the logger.
        /// </summary>
        public void Close() {
            // Safe to call more than once; a closed logger is skipped.
            if( mLogger?.IsOpen ?? false ) {
                mLogger.Close();
            }
        }
    }
}
