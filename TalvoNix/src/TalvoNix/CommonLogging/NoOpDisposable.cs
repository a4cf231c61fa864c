using System;

namespace TalvoNix.CommonLogging {
    /// <summary>
    /// A no-op disposable implementation.
    /// </summary>
    internal class NoOpDisposable : IDisposable {
        
        /// <summary>
        /// Disposes the no-op disposable.
        /// </summary>
        public void Dispose() {
            // nothing to do
        }
    }
}
