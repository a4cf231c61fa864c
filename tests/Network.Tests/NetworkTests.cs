using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using TalvoNix.NetworkServices.Client;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Server;
using TalvoNix.NetworkServices.Transports.Common;
using TalvoNix.NetworkServices.Transports.Tcp;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>Answers "EchoRequest" with "echo:" + its "Text"; "fail" throws.</summary>
	public class EchoConsumer : BaseRequestConsumer
	{
		public readonly List<int> Order = new List<int>();
		public readonly ManualResetEvent Processed = new ManualResetEvent(false);

		public EchoConsumer(ThreadingModel threadingModel) : base(threadingModel) { }

		public override string[] GetTypesConsumed() { return new[] { "EchoRequest" }; }

		protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
		{
			object text = request.GetDataValue("Text");
			if ((text as string) == "fail")
				throw new InvalidOperationException("echo failed");
			lock (Order)
				Order.Add(text is int ? (int)text : -1);
			response = request.CreateResponse("EchoResponse");
			response.Data = result = "echo:" + text;
			Processed.Set();
			return true;
		}
	}

	public static class RemoteTargets
	{
		public static int Multiply(int a, int b) { return a * b; }
	}

	/// <summary>Holds an "EchoRequest" carrying "WaitFor" until that request is answered or the timeout passes.</summary>
	public class HoldingProcessor : BaseServerProcessor
	{
		private readonly TimeSpan mTimeout;

		public HoldingProcessor(IServerProxy proxy, TimeSpan timeout) : base(proxy) { mTimeout = timeout; }

		protected override IRequest[] PreprocessRequest(IRequest request)
		{
			IRequest awaited = request.GetDataValue("WaitFor") as IRequest;
			object timeout = request.GetDataValue("Timeout");
			if (awaited != null)
				CreateDependency(null, request, timeout is TimeSpan ? (TimeSpan)timeout : mTimeout, awaited);
			return base.PreprocessRequest(request);
		}
	}

	public class NetworkTests
	{
		private const int kTimeout = 10000;

		private static IRequest NewRequest(IServerProxy sender, string type, object text = null)
		{
			Request request = new Request(sender.ClientUID, type, false, null, new[] { sender.ClientUID }, null, null);
			if (text != null)
				request.AppendDataValue("Text", text);
			return request;
		}

		private static NetworkServerProxy ConnectClient(NetworkTestServer server, Func<NetworkServerProxy, IRequestConsumer[]> consumers = null)
		{
			NetworkServerProxy proxy = new NetworkServerProxy(new ConnectionString(server.ConnectionString));
			Assert.True(proxy.Connect(kTimeout));
			IRequestConsumer[] toRegister = consumers == null ? new IRequestConsumer[0] : consumers(proxy);
			// RegisterConsumers waits for the server's "RegisterRemoteConsumerResponse".
			Assert.True(Task.Run(() => proxy.RegisterConsumers(toRegister)).Wait(kTimeout));
			return proxy;
		}

		private static NetworkTestServer StartServer(Func<IServerProxy, BaseServerProcessor> createProcessor = null)
		{
			NetworkTestServer server = new NetworkTestServer(createProcessor);
			server.Connect(kTimeout);
			return server;
		}

		[Fact]
		public void ClientRequestIsRoutedToAnotherClientsConsumerAndAnswered()
		{
			NetworkTestServer server = StartServer();
			NetworkServerProxy echoClient = ConnectClient(server, p => new IRequestConsumer[] { new EchoConsumer(ThreadingModel.MultiThreaded) });
			NetworkServerProxy client = ConnectClient(server);
			try
			{
				IServerProxy proxy = client;
				Assert.Equal("echo:hello", proxy.Send(NewRequest(client, "EchoRequest", "hello"), false, kTimeout));
			}
			finally
			{
				client.Shutdown(1000);
				echoClient.Shutdown(1000);
				server.Shutdown(1000);
			}
		}

		[Fact]
		public void PingAndServerStatusRequestsAreAnswered()
		{
			NetworkTestServer server = StartServer();
			NetworkServerProxy client = ConnectClient(server);
			try
			{
				// PingConsumer, added by RegisterConsumers, answers the ping; no answer would time out.
				Assert.Null(client.Send(NewRequest(client, "PingRequest"), false, kTimeout));

				Hashtable status = (Hashtable)client.Send(NewRequest(client, "ServerStatusRequest"), false, kTimeout);
				Assert.IsType<DateTime>(status["DateTime"]);
				Assert.Empty((BaseServerProcessor.RequestDependency.Status[])status["RequestDependency.Status[]"]);
				BaseRequestConsumer.Status[] consumers = (BaseRequestConsumer.Status[])status["BaseRequestConsumer.Status[]"];
				Assert.Contains(consumers, c => c.ConsumerString.Contains(client.ClientUID.ToString()));

				IRequest pingOnly = NewRequest(client, "ServerStatusRequest");
				pingOnly.AppendDataValue("PingOnly", true);
				Hashtable pinged = (Hashtable)client.Send(pingOnly, false, kTimeout);
				Assert.Equal(new[] { "DateTime" }, pinged.Keys.Cast<string>());
			}
			finally
			{
				client.Shutdown(1000);
				server.Shutdown(1000);
			}
		}

		[Fact]
		public void RemoteExecutionRunsTheMethodOnTheServer()
		{
			NetworkTestServer server = StartServer();
			RemoteExecutionClient remote = null;
			NetworkServerProxy client = ConnectClient(server, p => new IRequestConsumer[] { remote = new RemoteExecutionClient(p) });
			try
			{
				Assert.Equal(42, remote.ExecuteMethodRemotely(kTimeout, typeof(RemoteTargets), "Multiply", 6, 7));
			}
			finally
			{
				client.Shutdown(1000);
				server.Shutdown(1000);
			}
		}

		[Fact]
		public void SendRethrowsTheConsumersExceptionAndTimesOutWithoutAnAnswer()
		{
			NetworkTestServer server = StartServer();
			NetworkServerProxy echoClient = ConnectClient(server, p => new IRequestConsumer[] { new EchoConsumer(ThreadingModel.MultiThreaded) });
			NetworkServerProxy client = ConnectClient(server);
			try
			{
				InvalidOperationException failure = Assert.Throws<InvalidOperationException>(() => client.Send(NewRequest(client, "EchoRequest", "fail"), false, kTimeout));
				Assert.Equal("echo failed", failure.Message);

				Assert.Throws<TimeoutException>(() => client.Send(NewRequest(client, "NobodyConsumesRequest"), false, 300));
			}
			finally
			{
				client.Shutdown(1000);
				echoClient.Shutdown(1000);
				server.Shutdown(1000);
			}
		}

		[Fact]
		public void ClientThatDisconnectsIsUnregisteredAndReported()
		{
			NetworkTestServer server = StartServer();
			ManualResetEvent lastDisconnected = new ManualResetEvent(false);
			server.Network.LastRemoteConsumerDisconnected += (s, e) => lastDisconnected.Set();
			NetworkServerProxy echoClient = ConnectClient(server, p => new IRequestConsumer[] { new EchoConsumer(ThreadingModel.MultiThreaded) });
			try
			{
				Assert.Equal(1, server.Processor.GetCountOfConsumers("EchoRequest"));
				echoClient.Shutdown(1000);
				Assert.True(lastDisconnected.WaitOne(kTimeout));
				Assert.True(SpinWait.SpinUntil(() => server.Processor.GetCountOfConsumers("EchoRequest") == 0, kTimeout));
			}
			finally
			{
				server.Shutdown(1000);
			}
		}

		[Fact]
		public void ClientReconnectsWhenTheServerComesBack()
		{
			NetworkTestServer server = StartServer();
			NetworkServerProxy client = ConnectClient(server);
			ManualResetEvent lost = new ManualResetEvent(false);
			ManualResetEvent reconnected = new ManualResetEvent(false);
			client.ServerConnectionLost += (string msg, int timeDisconnected, ref bool retry, ref int timeout) => lost.Set();
			client.ServerConnectionReconnectComplete += success => { if (success) reconnected.Set(); };
			NetworkServer restarted = null;
			try
			{
				server.Network.ShutDown(1000);
				Assert.True(lost.WaitOne(kTimeout));
				restarted = new NetworkServer(server.ConnectionString, new BaseServerProcessor(null));
				restarted.Start();
				Assert.True(reconnected.WaitOne(kTimeout));
				Assert.True(client.Connected);
			}
			finally
			{
				client.Shutdown(1000);
				if (restarted != null)
					restarted.ShutDown(1000);
			}
		}

		[Theory]
		[InlineData(ThreadingModel.DedicatedThread, true)]
		[InlineData(ThreadingModel.ThreadPoolSingleThreaded, true)]
		[InlineData(ThreadingModel.ThreadPoolMultiThreaded, false)]
		public void ConsumerProcessesQueuedRequestsUnderEachThreadingModel(ThreadingModel model, bool inOrder)
		{
			EchoConsumer consumer = new EchoConsumer(model);
			ConcurrentBag<object> results = new ConcurrentBag<object>();
			CountdownEvent done = new CountdownEvent(20);
			for (int i = 0; i < 20; i++)
			{
				Request request = new Request(Guid.Empty, "EchoRequest", false, null);
				request.AppendDataValue("Text", i);
				request.ProcessedHandler = (uid, response, result) => { results.Add(result); done.Signal(); };
				consumer.Enqueue(request);
			}
			try
			{
				Assert.True(done.Wait(kTimeout));
				Assert.Equal(Enumerable.Range(0, 20).Select(i => "echo:" + i).OrderBy(x => x), results.Cast<string>().OrderBy(x => x));
				if (inOrder)
					Assert.Equal(Enumerable.Range(0, 20), consumer.Order);
			}
			finally
			{
				consumer.Shutdown(1000);
			}
		}

		[Theory]
		[InlineData(ThreadingModel.DedicatedThread)]
		[InlineData(ThreadingModel.ThreadPoolSingleThreaded)]
		[InlineData(ThreadingModel.ThreadPoolMultiThreaded)]
		public void HeldRequestIsReleasedWhenItsDependencyTimesOut(ThreadingModel model)
		{
			HoldingProcessor processor = new HoldingProcessor(null, TimeSpan.FromMilliseconds(500));
			EchoConsumer consumer = new EchoConsumer(model);
			processor.RegisterConsumers(null, consumer);
			Request request = new Request(Guid.Empty, "EchoRequest", false, null);
			request.AppendDataValue("WaitFor", new Request(Guid.Empty, "NeverAnsweredRequest", false, null));
			try
			{
				Stopwatch watch = Stopwatch.StartNew();
				processor.Enqueue(request);
				Assert.True(consumer.Processed.WaitOne(kTimeout));
				Assert.InRange(watch.ElapsedMilliseconds, 400, kTimeout);
				Assert.False(request.IsWaitingForData);
			}
			finally
			{
				consumer.Shutdown(1000);
				processor.ShutDown(1000);
			}
		}

		[Fact]
		public void HeldRequestIsReleasedWithTheAwaitedResponseAppended()
		{
			HoldingProcessor processor = new HoldingProcessor(null, TimeSpan.FromMilliseconds(kTimeout * 2));
			EchoConsumer consumer = new EchoConsumer(ThreadingModel.DedicatedThread);
			processor.RegisterConsumers(null, consumer);
			Request awaited = new Request(Guid.Empty, "AwaitedRequest", false, null);
			Request request = new Request(Guid.Empty, "EchoRequest", false, null);
			request.AppendDataValue("WaitFor", awaited);
			try
			{
				processor.Enqueue(request);
				Assert.False(consumer.Processed.WaitOne(300));

				IRequest answer = awaited.CreateResponse("AwaitedResponse");
				processor.Enqueue(answer);
				Assert.True(consumer.Processed.WaitOne(kTimeout));
				Assert.Same(answer, request.GetDataValue("AwaitedResponse"));
			}
			finally
			{
				consumer.Shutdown(1000);
				processor.ShutDown(1000);
			}
		}

		[Fact]
		public void HeldRequestStillGetsTheResponseAfterAnotherOnTheSameResponseTimesOut()
		{
			HoldingProcessor processor = new HoldingProcessor(null, TimeSpan.FromMilliseconds(kTimeout * 2));
			EchoConsumer consumer = new EchoConsumer(ThreadingModel.DedicatedThread);
			processor.RegisterConsumers(null, consumer);
			Request awaited = new Request(Guid.Empty, "AwaitedRequest", false, null);
			Request shortWait = new Request(Guid.Empty, "EchoRequest", false, null);
			shortWait.AppendDataValue("WaitFor", awaited);
			shortWait.AppendDataValue("Timeout", TimeSpan.FromMilliseconds(200));
			Request request = new Request(Guid.Empty, "EchoRequest", false, null);
			request.AppendDataValue("WaitFor", awaited);
			try
			{
				processor.Enqueue(shortWait);
				processor.Enqueue(request);
				Assert.True(consumer.Processed.WaitOne(kTimeout));
				Assert.False(shortWait.IsWaitingForData);
				Assert.True(request.IsWaitingForData);

				IRequest answer = awaited.CreateResponse("AwaitedResponse");
				processor.Enqueue(answer);
				Assert.True(SpinWait.SpinUntil(() => !request.IsWaitingForData, kTimeout));
				Assert.Same(answer, request.GetDataValue("AwaitedResponse"));
			}
			finally
			{
				consumer.Shutdown(1000);
				processor.ShutDown(1000);
			}
		}

		[Fact]
		public void TransferPacketFramesHeaderReceiptsAndDataFromTheOffset()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Socket sending = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			sending.Connect((IPEndPoint)listener.LocalEndpoint);
			Socket receiving = listener.AcceptSocket();
			listener.Stop();
			receiving.ReceiveTimeout = kTimeout;
			try
			{
				Guid connectionUid = Guid.NewGuid();
				TcpSocketTransport sender = new TcpSocketTransport(sending, connectionUid);
				TcpSocketTransport receiver = new TcpSocketTransport(receiving, Guid.Empty);
				Guid[] receipts = { Guid.NewGuid(), Guid.NewGuid() };

				TransferPacket packet = new TransferPacket(TransferPacket.PACKET_SIGNATURE);
				packet.AddReceipts(receipts);
				packet.AddDataPacket(new MemoryStream(new byte[] { 1, 2, 3 }));
				packet.AddDataPacket(new MemoryStream(new byte[] { 4, 5, 6, 7 }));
				Assert.True(packet.Send(sender, 1));

				byte[] frame = new byte[16 + 16 + 16 + 4 + 32 + 4 + 6];
				receiver.Receive(frame, 0, frame.Length);
				BinaryReader reader = new BinaryReader(new MemoryStream(frame));
				Assert.Equal(connectionUid, new Guid(reader.ReadBytes(16)));
				Assert.Equal(TransferPacket.PACKET_SIGNATURE, new Guid(reader.ReadBytes(16)));
				Assert.Equal(packet.TransferPacketUID, new Guid(reader.ReadBytes(16)));
				Assert.Equal(2, reader.ReadInt32());
				Assert.Equal(receipts[0], new Guid(reader.ReadBytes(16)));
				Assert.Equal(receipts[1], new Guid(reader.ReadBytes(16)));
				Assert.Equal(6, reader.ReadInt32());
				Assert.Equal(new byte[] { 2, 3, 4, 5, 6, 7 }, reader.ReadBytes(6));

				Assert.True(packet.Send(sender, 0));
				TransferPacket read = receiver.ReceiveFrame();
				Assert.Equal(connectionUid, read.ConnectionUID);
				Assert.Equal(packet.TransferPacketUID, read.TransferPacketUID);
				Assert.Equal(receipts, read.Receipts);
				Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7 }, ((MemoryStream)read.ReceiveData).ToArray());
			}
			finally
			{
				sending.Close();
				receiving.Close();
			}
		}
	}
}
