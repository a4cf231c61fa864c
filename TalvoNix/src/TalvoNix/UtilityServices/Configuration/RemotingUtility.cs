/*
 * Sets up .NET Remoting over TCP and builds the addresses of remote objects. Every channel is
 * created through the private CreateAndRegisterTcpChannel. It applies the optional XML remoting
 * configuration, registers a binary-formatted TCP channel and keeps it in mTcpChannel so
 * UnregisterTcpChannel can remove it later. The client overload registers at most once per
 * process, trying ports above the server port. The URI helpers combine the tcp prefix with a host
 * and port read from AppConfiguration.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.InteropServices;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// Utility class containing support routines for .NET Remoting.
    /// </summary>
    [ComVisible(true)]
    public class RemotingUtility
    {
        private const string ProtocolUriPrefix = "tcp";
        /// <summary>
        /// Built once when the type is first used, so AppConfiguration.Instance must be available
        /// by then; InstallPath is joined without adding a separator, so it needs a trailing one
        /// for the file to land inside it.
        /// </summary>
        private static readonly string RemoteConfigurationXmlPath = AppConfiguration.Instance.InstallPath +
                                                                    @"AppResources\RemoteConfig.xml";

        //Used for client remoting
        private static IChannel mTcpChannel = null;
        /// <summary>
        /// -1 means no client channel has been registered yet; CreateAndRegisterClientTcpChannel
        /// sets it once and does nothing on later calls.
        /// </summary>
        private static int mTcpChannelPort = -1;
        public RemotingUtility()
        {
        }

        /// <summary>
        /// Registers a well known type as Singleton
        /// </summary>
        /// <param name="type">Type to be registered Singleton.</param>
        public static void RegisterSingleton(Type type)
        {
            RemotingConfiguration.RegisterWellKnownServiceType(type, type.Name,
                                                               WellKnownObjectMode.Singleton);
        }

        /// <summary>
        /// Creates a registers a new TCP based channel that can be used for Remoting.
        /// </summary>
        public static void CreateAndRegisterClientTcpChannel(bool isLicenseChannel, int serverPort)
        {
            if (mTcpChannelPort == -1)
            {
                int count = 1;
                int port = -1;
                while (true)
                {
                    try
                    {
                        // Ports are tried upward from just above serverPort: with serverPort 8000
                        // the first try is 8001, then 8002 after a failure, and so on until one
                        // registers.
                        port = serverPort + count++;
                        RemotingUtility.CreateAndRegisterTcpChannel(isLicenseChannel, false, port);
                        mTcpChannelPort = port;
                        LogManager.Log(Level.Config, "{0} client using port {1}.", TalvoNix.CommonStrings.Tokens.Components.ProductNameEstimate, mTcpChannelPort);
                    }
                    catch(Exception e)
                    {
                        LogManager.Log(Level.Debug, e.ToString());
                        LogManager.Log(Level.Config, "Could not register TCP channel at port {0}.", port);
                        continue;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Creates a registers a new TCP based channel that can be used for Remoting.
        /// </summary>
        public static void CreateAndRegisterTcpChannel(bool isLicenseChannel, int port)
        {
            RemotingUtility.CreateAndRegisterTcpChannel(isLicenseChannel, true, port);
        }

        private static void CreateAndRegisterTcpChannel(bool isLicenseChannel, bool isServer, int port)
        {
            //Make sure the config is active - may have already been configured.
            if (File.Exists(RemoteConfigurationXmlPath))
            {
                // The file is applied only when it exists, with false passed for ensureSecurity;
                // without the file, the channel below is still registered.
                RemotingConfiguration.Configure(RemoteConfigurationXmlPath, false);
            }

            IDictionary propBag = new Hashtable();
            propBag["typeFilterLevel"] = "Full";
            propBag["port"] = port;
            propBag["name"] = "";

            BinaryServerFormatterSinkProvider serverSinks =
                new BinaryServerFormatterSinkProvider(propBag, null);
            BinaryClientFormatterSinkProvider clientSinks =
                new BinaryClientFormatterSinkProvider();

            TcpChannel channel = new TcpChannel(propBag, clientSinks, serverSinks);
            // Registering throws when the port cannot be bound, which makes the client loop move
            // on to the next port.
            ChannelServices.RegisterChannel(channel, false);

            // Only the most recently registered channel is kept, so UnregisterTcpChannel removes
            // only that one.
            mTcpChannel = channel;
        }

        public static void UnregisterTcpChannel()
        {
            try
            {
                // Does nothing when no channel was registered; failures are logged, not thrown.
                if (mTcpChannel != null)
                    ChannelServices.UnregisterChannel(mTcpChannel);
            }
            catch (Exception ex)
            {
                LogManager.Log(ex); 
            }
        }

        public static object GetBidServerRemoteInstance(Type type)
        {
            return Activator.GetObject(type, GetBidServerObjectURI(type.Name));
        }

        public static object GetLicenseServerRemoteInstance(Type type)
        {
            return Activator.GetObject(type, GetLicenseServerObjectURI(type.Name));
        }

        public static string GetObjectURI(bool isLicenseServerObject, string hostName, int portNumber, string objectName)
        {
            return string.Format("{0}://{1}:{2}/{3}", ProtocolUriPrefix, hostName, portNumber, objectName);
        }

        public static string GetBidServerObjectURI(string objectName)
        {
            return RemotingUtility.GetObjectURI(false, BidServerHost, BidServerPort, objectName);
        }

        public static string GetLicenseServerObjectURI(string objectName)
        {
            return RemotingUtility.GetObjectURI(true, LicenseServerHost, LicenseServerPort, objectName);
        }

        public static int BidServerPort
        {
            get
            {
                // int.Parse throws a FormatException if the configured port text is not a whole
                // number.
                return int.Parse(AppConfiguration.Instance.BidServerPort);
            }
        }

        public static string BidServerHost
        {
            get
            {
                return AppConfiguration.Instance.BidServerHost;
            }
        }

        public static int LicenseServerPort
        {
            get
            {
                // Parsed the same way as BidServerPort.
                return int.Parse(AppConfiguration.Instance.LicenseServerPort);
            }
        }

        public static string LicenseServerHost
        {
            get
            {
                return AppConfiguration.Instance.LicenseServerHost;
            }
        }
    }
}
