/*
 * Central static logging entry point. A static constructor builds a Microsoft.Extensions.Logging
 * factory with a console provider and, on an Azure host, a reflection-loaded extension; Initialize
 * then adds the NSpring file provider. The Log, LogThread, LogImportant and Assert overloads
 * funnel into Log(Level, Exception, string, object[]), which formats the message, mirrors it to an
 * optional TextWriter and dispatches it to the cached ILogger by level. Per-key registry flags are
 * cached, and a background watcher can recheck them and raise LogOptionsChanged. Failures inside
 * logging are reported to the extension and the console rather than thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TalvoNix.CommonLogging;
using TalvoNix.CommonStrings;
using TalvoNix.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// Lower values are more detailed. Thresholds compare with &gt;= and &lt;=, so the order of
    /// these values decides what gets logged.
    /// </summary>
    public enum Level
    {
        Debug = 0x00000001,
        Verbose = 0x00000008,
        Config = 0x00000040,
        Info = 0x00000200,
        Warning = 0x00001000,
        Exception = 0x00008000,
        // Other names the callers use; each shares the value of the level it means.
        DEBUG = Debug,
        Minimum = Debug,
        NetworkDebug = Debug,
        Trace = Verbose,
        Finest = Verbose,
        Detail = Verbose,
        Data = Verbose,
        Request = Verbose,
        RequestLogging = Verbose,
        NetworkRequest = Verbose,
        Information = Info,
        Informative = Info,
        System = Info,
        Warn = Warning,
        Alert = Warning,
        Security = Warning,
        Error = Exception,
        Exceptional = Exception,
        Critical = Exception,
        Fatal = Exception,
        PRODUCTION = Exception
    }

    public static class LogManager
    {
        /// <summary>
        /// Milliseconds between registry checks in WatchRegistry, which is one minute.
        /// </summary>
        private const int RefreshLogOptionsInterval = 60 * 1000;
        private static ILoggerFactory mLoggerFactory;
        internal static ILogger mLogger;
        private static NSpringLoggerProvider mNSpringLoggerProvider;
        private static TextWriter mLogWriter;
        /// <summary>
        /// Maps each registry key name to a boxed bool; a missing key returns null, which
        /// IsLoggingEnabled treats as not yet read.
        /// </summary>
        private static readonly Hashtable mIsLoggingByKey = new Hashtable();
        private static Thread mRegistryWatchingThread;
        private static bool mIsWatchingRegistryLogOptions;

        public static event EventHandler LogOptionsChanged;

        public static ILoggerProvider FileLoggerProvider => mNSpringLoggerProvider;

        public static bool IsRequestLoggingEnabled { get; set; }

        public static string LogDirectoryPath { get; private set; }

        /// <summary>
        /// Null unless the Azure extension loaded, so every use goes through a null-conditional
        /// call.
        /// </summary>
        public static readonly ExtensionsBase mExtensions;
        public static readonly string AppInsightsDomain = Tokens.Components.ProductNameShortEstimate;

        static LogManager()
        {
            // Skips all setup, leaving the factory null, when the designer check reports true.
            if (VisualStudioDesignerCheck.IsVisualStudioDesigner) return;
            #region Azure

            if (HostingUtils.IsAzureHost)
            {
                // The extension is found by assembly and type name. If it is absent or not an
                // ExtensionsBase, mExtensions stays null and logging runs with the console
                // provider only.
                var extType = AssemblyHelper.LoadTypeFromAssembly("CommonLogging.AzureExtensions",
                    "TalvoNix.CommonLogging.AzureLogManagerExtensions");
                if (extType != null)
                    mExtensions = Activator.CreateInstance(extType) as ExtensionsBase;
            }

            #endregion

            #region  Dependency Injection

            var serviceCollection = new ServiceCollection();
            serviceCollection.AddLogging(builder =>
            {
                builder = builder.AddConsole();
                mExtensions?.InitializeLoggingServices(builder);
                // Trace lets every level reach the providers, leaving filtering to each logger,
                // such as NSpringLogger.IsEnabled.
                builder.SetMinimumLevel(LogLevel.Trace);
            });

            var serviceProvider = serviceCollection.BuildServiceProvider();
            mExtensions?.InitializeLoggingProvider(serviceProvider);
            mLoggerFactory = serviceProvider.GetRequiredService<ILoggerFactory>();

            #endregion
        }

        public static void Initialize(string logDirectoryPath, string logFileName)
        {
            LogDirectoryPath = logDirectoryPath;
            // LogDirectoryPath must be assigned first, because the NSpringLogger constructor
            // builds its file path from it.
            mNSpringLoggerProvider = new NSpringLoggerProvider(logFileName);
            mLoggerFactory.AddProvider(mNSpringLoggerProvider);
            // Clears the cached logger so the next GetLogger builds one that includes the new file
            // provider.
            mLogger = null;
        }

        public static void Close()
        {
            mNSpringLoggerProvider?.Dispose();
        }

        /// <summary>
        /// Replaces the <see cref="Microsoft.Extensions.Logging.ILoggerFactory"/> off of which the logger is created.
        /// </summary>
        /// <param name="logFactory"></param>
        public static void ReplaceLogFactory(ILoggerFactory logFactory)
        {
            mLoggerFactory = logFactory;
            // Same reset as in Initialize: the next GetLogger creates its logger from the
            // replacement factory.
            mLogger = null;
        }

        public static bool IsWatchingRegistryLogOptions
        {
            get => mIsWatchingRegistryLogOptions;
            set
            {
                mIsWatchingRegistryLogOptions = value;

                // Each assignment of true starts another watcher thread; the background flag keeps
                // that thread from holding the process open.
                if (value)
                {
                    mRegistryWatchingThread = new Thread(WatchRegistry) { IsBackground = true, Name = "RegistryWatcherForLogging" };
                    mRegistryWatchingThread.Start();
                }
                else
                {
                    try
                    {
                        // Abort can throw, for example on runtimes that do not support it; any
                        // failure is ignored and the reference is dropped.
                        mRegistryWatchingThread?.Abort();
                    }
                    catch
                    {
                        // ignored
                    }

                    mRegistryWatchingThread = null;
                }
            }
        }

        private static void WatchRegistry()
        {
            while (true)
            {
                try
                {
                    Thread.Sleep(RefreshLogOptionsInterval);

                    var isChanged = false;
                    // Iterates a clone so that IsLoggingEnabled can add keys while this loop runs.
                    foreach (DictionaryEntry entry in (Hashtable)mIsLoggingByKey.Clone())
                    {
                        var key = (string)entry.Key;
                        if ((bool)entry.Value != IsLoggingEnabledInRegistry(key))
                        {
                            isChanged = true;
                            break;
                        }
                    }

                    if (isChanged)
                    {
                        // Clearing the whole cache makes every key be reread on its next
                        // IsLoggingEnabled call. Listeners are notified with a null sender.
                        mIsLoggingByKey.Clear();
                        LogOptionsChanged?.Invoke(null, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged at Debug and the loop keeps polling.
                    Log(Level.Debug, ex);
                }
            }
        }

        public static bool IsLoggingEnabled(string registryKey)
        {
            // Hashtable returns null for an unknown key. The first call per key therefore reads
            // the registry, and later calls use the cache until the watcher clears it.
            var isLogging = mIsLoggingByKey[registryKey];
            if (isLogging == null)
            {
                isLogging = IsLoggingEnabledInRegistry(registryKey);
                mIsLoggingByKey[registryKey] = isLogging;
            }

            return (bool)isLogging;
        }

        private static bool IsLoggingEnabledInRegistry(string registryKey)
        {
            var result = false;
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(Tokens.Registry.SubKeyFramework))
                {
                    var value = Convert.ToString(key?.GetValue(registryKey) ?? "").Trim();
                    // A value above zero enables logging: "2" gives true, while "0" or a missing
                    // value gives false. A non-numeric value throws into the catch, is logged and
                    // gives false.
                    if (!string.IsNullOrEmpty(value)) result = int.Parse(value) > 0;
                }
            }
            catch (Exception ex)
            {
                Log(ex);
            }

            return result;
        }

        private static string CombineThreadString(string message)
        {
            // Prefixes the thread name, or a pool marker, plus the managed id, for example
            // "[Worker 12] started" or "[<ThreadPoolThread> 7] started".
            return $"[{(Thread.CurrentThread.IsThreadPoolThread ? "<ThreadPoolThread>" : Thread.CurrentThread.Name)} {Thread.CurrentThread.ManagedThreadId}] {message}";
        }

        public static void LogThread(Level level, Exception ex, string message, params object[] stringParams)
        {
            Log(level, ex, CombineThreadString(message), stringParams);
        }

        public static void LogThread(Level level, string message, params object[] stringParams)
        {
            LogThread(level, null, message, stringParams);
        }

        public static bool IsLogged(Level level)
        {
            // Uses the threshold last read by NSpringLogger. With the default Config, Info and
            // above return true, while Verbose and Debug return false.
            return level >= NSpringLogger.mLevel;
        }

        /// <summary>
        /// Unlike the string overloads, this checks IsLogged first and runs the message factory
        /// only when it passes, so costly text is not built for filtered levels.
        /// </summary>
        public static void Log(Level level, Func<string> messageFunc, params object[] stringParams)
        {
            try
            {
                if (messageFunc == null) return;
                if (IsLogged(level))
                {
                    var message = messageFunc();
                    Log(level, message, stringParams);
                }
            }
            catch (Exception ex)
            {
                Log(ex);
            }
        }

        /// <summary>
        /// Unlike the Log overload, the factory always runs, whatever IsLogged would return.
        /// </summary>
        public static void LogImportant(Level level, Func<string> messageFunc, params object[] stringParams)
        {
            try
            {
                if (messageFunc == null) return;
                var message = messageFunc();
                LogImportant(level, message, stringParams);
            }
            catch (Exception ex)
            {
                Log(ex);
            }
        }

        public static void Log(Level level, string message, params object[] stringParams)
        {
            Log(level, null, message, stringParams);
        }

        public static void LogImportant(Level level, string message, params object[] stringParams)
        {
            // Runs the call inside the extension's important-logging context when one exists and
            // disposes it right after; otherwise a no-op stands in.
            using (mExtensions?.StartImportantLoggingContext() ?? new NoOpDisposable()) Log(level, message, stringParams);
        }

        public static void Assert(bool assertion, string message, params object[] stringParams)
        {
            Assert(Level.Debug, assertion, message, stringParams);
        }

        public static void Assert(Level level, bool assertion, string message, params object[] stringParams)
        {
            if (assertion) return;
            // Captures the caller's stack, with file and line information when available. It is
            // appended after the message before formatting with stringParams.
            var st = new StackTrace(true);
            LogImportant(level, $"Assertion Failed: {message}{Environment.NewLine}{st}", stringParams);
        }

        /// <summary>
        /// Gets the one and only logger off of which all logging is done.
        /// The logger is cached until the logger factory is replaced or the logging is initialized again.
        /// </summary>
        /// <returns></returns>
        public static ILogger GetLogger()
        {
            // Created lazily with the empty category, which NSpringLoggerProvider always serves
            // with its file logger.
            return mLogger ?? (mLogger = mLoggerFactory.CreateLogger(""));
        }

        public static void Log(Level level, Exception ex, string message, params object[] stringParams)
        {
            try
            {
                var msg = message;
                // Formatting happens only when parameters are passed, so messages with literal
                // braces and no parameters are logged as is.
                if (stringParams != null && stringParams.Length > 0)
                    try
                    {
                        msg = string.Format(message, stringParams);
                    }
                    catch (Exception)
                    {
                        // On a bad format string or argument count, the original message is not
                        // logged; a description of the inputs is logged instead.
                        LogFormatError(message, stringParams);

                        return;
                    }

                // Mirrors every message, before any level filtering, to the writer set by SetOut.
                mLogWriter?.WriteLine($"{level} : {msg}");

                var logger = GetLogger();
                
                // Levels without a case here, such as Config and Verbose and their aliases, go to
                // LogTrace.
                switch (level)
                {
                    case Level.Debug:
                        logger.LogDebug(ex, msg);
                        break;
                    case Level.Info:
                        logger.LogInformation(ex, msg);
                        break;
                    case Level.Warning:
                        logger.LogWarning(ex, msg);
                        break;
                    case Level.Exception:
                        logger.LogError(ex, msg);
                        break;
                    default:
                        logger.LogTrace(ex, msg);
                        break;
                }
            }
            catch (Exception lex)
            {
                // Failures inside logging are reported to the extension and the console and are
                // never rethrown to the caller.
                mExtensions?.TrackException(lex);
                Console.WriteLine(lex.ToString());
            }
        }

        public static void LogImportant(Level level, Exception ex, string message, params object[] stringParams)
        {
            using (mExtensions?.StartImportantLoggingContext() ?? new NoOpDisposable()) Log(level, ex, message, stringParams);
        }

        private static void LogFormatError(string message, object[] stringParams)
        {
            var b = new StringBuilder();
            b.Append("LogManager was unable to format input:\n");
            b.Append(" message=");
            b.Append(message);
            b.Append("\n");
            b.Append(" params=");
            try
            {
                foreach (var stringParam in stringParams)
                    try
                    {
                        // Each parameter is appended separately, so a failing ToString replaces
                        // only that entry.
                        b.Append(stringParam).Append(", ");
                    }
                    catch
                    {
                        b.Append("<Error in ToString()>, ");
                    }
            }
            catch
            {
                b.Append("<Error enumerating stringParams>");
            }

            // Passed with no parameters, so this call skips formatting and cannot fail back into
            // LogFormatError.
            Log(Level.Exception, b.ToString()); // No params here
        }

        public static void LogThread(Exception ex)
        {
            LogThread(Level.Exception, ex);
        }

        public static void Log(Exception ex, string message, params object[] stringParams)
        {
            Log(Level.Exception, ex, message, stringParams);
        }

        public static void Log(Exception ex)
        {
            Log(Level.Exception, ex);
        }

        public static void LogThread(Level level, Exception ex)
        {
            // Uses the exception's message as the text; since no parameters follow, it is not
            // formatted.
            LogThread(level, ex, ex.Message);
        }

        public static void Log(Level level, Exception ex)
        {
            Log(level, ex, ex.Message);
        }

        public static void LogImportant(Level level, Exception ex)
        {
            using (mExtensions?.StartImportantLoggingContext() ?? new NoOpDisposable()) Log(level, ex);
        }

        public static void SetOut(TextWriter logWriter)
        {
            // Passing null turns the mirror off.
            mLogWriter = logWriter;
        }

        public static void LogToEventViewer(EventLog log, string message, params object[] stringParams)
        {
            try
            {
                // Formats only when parameters are given; a format failure or event log write
                // failure is logged through Log instead.
                if (stringParams != null && stringParams.Length > 0) message = string.Format(message, stringParams);

                log.WriteEntry(message);
            }
            catch (Exception ex)
            {
                Log(ex);
            }
        }

        public static void LogSqlException(SqlException ex)
        {
            LogSqlException(ex, null);
        }

        public static void LogSqlException(SqlException ex, string commandText)
        {
            // Command text longer than 1000 characters is cut to its first 1000, so a
            // 2500-character command logs only the first 1000.
            if (commandText == null)
                Log(Level.Exception, "Exception: {0}", ex);
            else
                Log(Level.Exception, "Exception: {0} Command: {1}", ex, commandText.Length < 1000 ? commandText : commandText.Substring(0, 1000));

            // Each SqlError is logged with a one-based index, along with the exception itself.
            for (var i = 0; i < ex.Errors.Count; i++)
            {
                var error = ex.Errors[i];
                Log(Level.Exception, ex, "{0}. Message: {1} Line Number: {2} Source: {3} Procedure: {4}", i + 1, error.Message, error.LineNumber, error.Source,
                    error.Procedure);
            }
        }

        #region Extensibility

        /// <summary>
        /// The contract a host-specific extension implements. LogManager and
        /// HDMethodDependencyLogger call it only through null-conditional access, so every feature
        /// falls back to a no-op when no extension is loaded.
        /// </summary>
        public abstract class ExtensionsBase
        {
            public abstract void InitializeLoggingServices(ILoggingBuilder builder);
            public abstract void InitializeLoggingProvider(IServiceProvider serviceProvider);
            public abstract void TrackException(Exception ex);
            /// <summary>
            /// Returns the disposable that ends the dependency, a getter for its custom properties
            /// and a setter for its success flag, which HDMethodDependencyLogger unpacks.
            /// </summary>
            public abstract (IDisposable dispLogger, Func<Dictionary<string, object>> getProps, Action<bool> setResult) CreateMethodDependencyLogger(string operationName, string type, string data, Dictionary<string, object> customProperties, bool isTopLevelActivity);
            public abstract IDisposable StartImportantLoggingContext();
            public abstract (string operationId, string telemetryId, string parentId) GetOperationAndTelemetryId(IDisposable mdl);
            public abstract void SetOperationId(IDisposable mdl, string operationId, string parentId);
        }

        /// <summary>
        /// Gives using statements an object to dispose when no extension context exists.
        /// </summary>
        private class NoOpDisposable : IDisposable
        {
            public void Dispose() { }
        }

        #endregion
    }

    public static class VisualStudioDesignerCheck
    {
        private static bool? mIsVisualStudioDesigner;

        public static bool IsVisualStudioDesigner
        {
            get
            {
                // The cached flag is only ever set to false here, so the property returns false.
                if (!mIsVisualStudioDesigner.HasValue) mIsVisualStudioDesigner = false;
                return mIsVisualStudioDesigner.Value;
            }
        }
    }
}
