using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.CommonLogging {
    /// <summary>
    /// A utility class for logging method dependencies.
    /// </summary>
    [ComVisible(true)]
    public sealed class HDMethodDependencyLogger : IDisposable {
        
        /// <summary>
        /// All three fields stay null when no extensions are registered, which turns every member
        /// into a no-op.
        /// </summary>
        private readonly IDisposable _logger;
        private readonly Func<Dictionary<string, object>> _getProps;
        private readonly Action<bool> _setResult;
        
        /// <summary>
        /// Marks the method dependency as a success or failure.
        /// </summary>
        public bool Success {
            // Ignored when no result callback was supplied.
            set { _setResult?.Invoke(value); }
        }
        
        /// <summary>
        /// Gets the custom properties associated with the method dependency.
        /// </summary>
        public Dictionary<string,object> CustomProperties => _getProps?.Invoke() ?? new Dictionary<string, object>();
        
        
        
        /// <summary>
        /// Initializes a new instance of the <see cref="HDMethodDependencyLogger"/> class.
        /// </summary>
        /// <param name="operationName">The name of the operation.</param>
        /// <param name="type">The type of the dependency.</param>
        /// <param name="data">The data of the dependency.</param>
        /// <param name="customProperties">The custom properties of the dependency.</param>
        /// <param name="isTopLevelActivity">Indicates whether the dependency is a top-level activity.</param>
        public HDMethodDependencyLogger(string operationName, string type = "Code", string data = null, Dictionary<string, object> customProperties = null, bool isTopLevelActivity = false) {
            (_logger, _getProps, _setResult) = LogManager.mExtensions?.CreateMethodDependencyLogger(operationName, type, data, customProperties, isTopLevelActivity) ?? (null, null, null);
        }
        
        
        /// <summary>
        /// Disposes the method dependency logger.
        /// </summary>
        public void Dispose() => _logger?.Dispose();
    }
    
}
