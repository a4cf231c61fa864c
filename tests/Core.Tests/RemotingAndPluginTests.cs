using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading.Tasks;
using ElraLia.Core;
using TalvoNix.UtilityServices.Configuration;
using Xunit;

namespace TalvoNix.Tests
{
    public class EchoService : MarshalByRefObject
    {
        public string Echo(string text)
        {
            return "echo:" + text;
        }
    }

    public class TestPlugin : ICorePlugin
    {
        public string Name => "test-plugin";
    }

    public class RemotingAndPluginTests
    {
        [Fact]
        public async Task BidServerProxyReachesTheServerTheSettingsName()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The server side here binds to 127.0.0.1 only (RemotingUtility's own channel binds to all
            // addresses).
            var properties = new Hashtable { ["port"] = port, ["bindTo"] = "127.0.0.1", ["name"] = "core-tests" };
            var channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), new BinaryServerFormatterSinkProvider());
            ChannelServices.RegisterChannel(channel, false);
            try
            {
                RemotingUtility.RegisterSingleton(typeof(EchoService));
                AppConfiguration.Instance.BidServerHost = "127.0.0.1";
                AppConfiguration.Instance.BidServerPort = port.ToString();

                Assert.Equal("tcp://127.0.0.1:" + port + "/EchoService", RemotingUtility.GetBidServerObjectURI("EchoService"));
                var proxy = (EchoService)RemotingUtility.GetBidServerRemoteInstance(typeof(EchoService));
                Assert.True(RemotingServices.IsTransparentProxy(proxy));
                Task<string> call = Task.Run(() => proxy.Echo("ping"));
                Assert.Same(call, await Task.WhenAny(call, Task.Delay(20000)));
                Assert.Equal("echo:ping", await call);
            }
            finally
            {
                ChannelServices.UnregisterChannel(channel);
            }
        }

        [Fact]
        public void PluginLoaderFindsPluginsInThePluginsFolder()
        {
            // The test runner may run shadow copies; the Plugins folder is beside the built ElraLia.Core.dll.
            string plugins = Path.Combine(Path.GetDirectoryName(new Uri(typeof(PluginLoader).Assembly.CodeBase).LocalPath), "Plugins");
            Directory.CreateDirectory(plugins);
            File.Copy(new Uri(typeof(TestPlugin).Assembly.CodeBase).LocalPath, Path.Combine(plugins, "Core.Tests.dll"), true);
            try
            {
                ICorePlugin plugin = PluginLoader.Instance.AvailablePlugins["test-plugin"];
                Assert.IsType<TestPlugin>(plugin);
                Assert.Single(PluginLoader.Instance.AvailablePlugins);
            }
            finally
            {
                Directory.Delete(plugins, true);
            }
        }
    }
}
