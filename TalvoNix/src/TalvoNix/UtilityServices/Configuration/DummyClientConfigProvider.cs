/*
 * Supplies client configuration without persisting anything. IsClientConfigExists always reports
 * true. GetClientConfig builds a ClientConfig on the first call and returns that same cached
 * instance on every later call. The parameterless overload passes null, so both overloads share
 * the single mClientConfig field, and SetClientConfig leaves that field untouched.
 */
using System.Runtime.InteropServices;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// Dummy implementation of <c>IClientConfigProvider</c>; always returns a default (empty) ClientConfig.
    /// </summary>
    [ComVisible(true)]
    public class DummyClientConfigProvider : IClientConfigProvider
    {
        /// <summary>
        /// How do I remember whatis being used as client configuration data? Simple; use this.
        /// </summary>
        private ClientConfig mClientConfig;

        #region IClientConfigProvider Members

        /// <summary>
        /// Dummy implementation necessary for the interface, so always returns true because the client config always exists! WOO-HOO!!!!
        /// </summary>
        public bool IsClientConfigExists()
        {
            return true;
        }

        /// <summary>
        /// Gets a new instance of <c>ClientConfig</c> with the base default values.
        /// </summary>
        /// <returns>A new <c>ClientConfig</c> with default values.</returns>
        public ClientConfig GetClientConfig()
        {
            return GetClientConfig(null);
        }

        /// <summary>
        /// Gets a new instance of <c>ClientConfig</c> with the provided default values.
        /// This method does not write these values to the persisted configuration.
        /// </summary>
        /// <param name="defaultConfig">Reference to a new <c>ClientConfig</c>, containing new values.</param>
        public ClientConfig GetClientConfig(ClientConfig defaultConfig)
        {
            // Only the first call decides the cached value; after mClientConfig is set, any
            // defaultConfig passed later is ignored, e.g. GetClientConfig(a) followed by
            // GetClientConfig(b) returns the configuration built from a both times.
            if (mClientConfig == null)
            {
                if (defaultConfig == null)
                {
                    defaultConfig = new ClientConfig();
                }
                else
                {
                    // Caches the object returned by Clone, not the reference the caller passed in.
                    defaultConfig = (ClientConfig)defaultConfig.Clone();
                }

                mClientConfig = defaultConfig;
            }

            return mClientConfig;
        }

        public void SetClientConfig(ClientConfig config)
        {
        }

        #endregion
    }
}
