using System;
using System.Net;
using System.Net.Sockets;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Server;

namespace TalvoNix.Tests
{
	/// <summary>
	/// The plainest server side, joined as the BID-BUILD server (013) joins it: a processor, a
	/// NetworkServer on 127.0.0.1 and a LocalConsumerProxy for this proxy's own Send calls.
	/// </summary>
	public class NetworkTestServer : BaseServerProxy
	{
		public readonly BaseServerProcessor Processor;
		public readonly NetworkServer Network;
		public readonly string ConnectionString;
		private LocalConsumerProxy mLocalConsumerProxy;

		public NetworkTestServer(Func<IServerProxy, BaseServerProcessor> createProcessor = null)
		{
			ConnectionString = "tcp://127.0.0.1:" + FreePort();
			Processor = (createProcessor == null) ? new BaseServerProcessor(this) : createProcessor(this);
			Network = new NetworkServer(ConnectionString, Processor);
			mLocalConsumerProxy = new LocalConsumerProxy(this, true);
			Processor.RegisterConsumers(null, new RemoteExecutionServer(this));
			RegisterConsumers();
		}

		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public override bool Connect(int timeout)
		{
			Network.Start();
			return true;
		}

		protected override void EnqueueOutgoing(IRequest request, bool isLocal)
		{
			if (isLocal)
				ReceiveInbound(request);
			else
				Network.EnqueueDirect(request);
		}

		public override void RegisterConsumers(params IRequestConsumer[] consumers)
		{
			base.RegisterConsumers(consumers);
			mLocalConsumerProxy.SetTypesConsumed(RequestTypesConsumed);
			Processor.RegisterConsumers(null, mLocalConsumerProxy);
		}

		public override void Shutdown(int timeout)
		{
			base.Shutdown(timeout);
			mLocalConsumerProxy.Shutdown(timeout);
			Network.ShutDown(timeout);
		}
	}
}
