using System;
using System.Collections.Generic;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.CommonLogging
{
    /// <summary>
    /// <para>Do not use explicitly but to be used within a using statement to mark a block of code for dependency tracking. The tracked dependency operation ends upon disposal of the instance used within the using statement.</para>
    /// <para>All overloads accept optional custom telemetry properties that will be stored with the dependency signal instance. This enables richer context for any telemetry correlated to that instance.</para>
    /// </summary>
    public sealed class HDMethodDependencyLogger : IDisposable
    {
        /// <summary>
        /// All three fields are null when no extensions are loaded, so every member does nothing.
        /// </summary>
        private readonly IDisposable _logger;
        private readonly Func<Dictionary<string, object>> _getProps;
        private readonly Action<bool> _setResult;

        /// <summary>
        /// Method to allow calling code to signal whether the represented call was successful
        /// </summary>
        public bool Success
        {
            // Write-only; the value is passed on to the extension's result callback.
            set => _setResult?.Invoke(value);
        }

        /// <summary>
        /// Gets a dictionary with custom properties to be logged
        /// </summary>
        public Dictionary<string, object> CustomProperties => _getProps?.Invoke() ?? new Dictionary<string, object>();


        /// <summary>
        /// Tracking starts here and ends on Dispose, so create it in a using statement.
        /// </summary>
        public HDMethodDependencyLogger(string operationName, string type = "Code", string data = null, Dictionary<string, object> customProperties = null, bool isTopLevelActivity = false)
        {
            (_logger, _getProps, _setResult) = LogManager.mExtensions?.CreateMethodDependencyLogger(operationName, type, data,
                customProperties, isTopLevelActivity) ?? (null, null, null);
        }

        public void Dispose()
        {
            _logger?.Dispose();
        }
    }

    class NoOpDisposable : IDisposable
    {
        public void Dispose() { }
    }
}
