using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Transports.Common;
using TalvoNix.NetworkServices.Transports.Tcp;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.NetworkServices.Server
{
	/// <summary>
	/// Listens for clients on the connection string's host and port and hands their requests to a
	/// BaseServerProcessor. A client's "RegisterRemoteConsumerRequest" registers a RemoteConsumer
	/// (UID = the client's UID) for the types it names; the response goes back once it is
	/// registered. A client that drops stays registered (it may reconnect) until it disconnects
	/// orderly or is dropped.
	/// </summary>
	public class NetworkServer
	{
		public event EventHandler LastRemoteConsumerDisconnected;

		private ConnectionString mConnectionString;
		private BaseServerProcessor mServerProcessor;
		private TcpListener mListener;
		private Thread mAcceptThread;
		private volatile bool mIsShuttingDown;
		private Dictionary<Guid, RemoteConsumer> mRemoteConsumers = new Dictionary<Guid, RemoteConsumer>();
		private List<ServerConnection> mConnections = new List<ServerConnection>();

		public NetworkServer(string connectionString, BaseServerProcessor serverProcessor)
		{
			mConnectionString = new ConnectionString(connectionString);
			mServerProcessor = serverProcessor;
		}

		public void Start()
		{
			IPAddress address;
			if (!IPAddress.TryParse(mConnectionString.Host, out address))
			{
				address = Array.Find(Dns.GetHostAddresses(mConnectionString.Host), x => x.AddressFamily == AddressFamily.InterNetwork);
			}
			mListener = new TcpListener(address, mConnectionString.Port);
			mListener.Start();

			mAcceptThread = new Thread(AcceptThreadProc);
			mAcceptThread.IsBackground = true;
			mAcceptThread.Name = "NetworkServerAcceptThread";
			ThreadHelper.OnThreadCreated(this, mAcceptThread);
			mAcceptThread.Start();
		}

		/// <summary>
		/// A request from this side of the server goes through the processor like any other.
		/// </summary>
		public void EnqueueDirect(IRequest request)
		{
			mServerProcessor.Enqueue(request);
		}

		public void ShutDown(int timeout)
		{
			mIsShuttingDown = true;
			if (mListener != null)
			{
				mListener.Stop();
			}
			foreach (ServerConnection connection in GetConnections())
			{
				connection.Disconnect();
			}
			if (mAcceptThread != null)
			{
				mAcceptThread.Join(timeout);
			}
			mServerProcessor.ShutDown(timeout);
		}

		public void DropRemoteConsumer(IRequestConsumer remoteConsumer, string reason)
		{
			RemoteConsumer consumer;
			lock (mRemoteConsumers)
			{
				if (!mRemoteConsumers.TryGetValue(remoteConsumer.UID, out consumer))
				{
					return;
				}
				mRemoteConsumers.Remove(remoteConsumer.UID);
			}
			LogManager.Log(Level.Information, "Dropping {0}: {1}", consumer, reason);
			consumer.Shutdown(0);
			mServerProcessor.UnregisterConsumer(null, consumer);
			CheckLastRemoteConsumer();
		}

		public void DropDisconnectedRemoteConsumer(Guid clientUid, string reason)
		{
			RemoteConsumer consumer;
			lock (mRemoteConsumers)
			{
				mRemoteConsumers.TryGetValue(clientUid, out consumer);
			}
			if (consumer != null && !consumer.IsConnected)
			{
				DropRemoteConsumer(consumer, reason);
			}
		}

		public void DropDisconnectedRemoteConsumers(Guid jobUid, string reason)
		{
			ArrayList consumerUids = mServerProcessor.GetJobConsumerUids(jobUid, true);
			if (consumerUids != null)
			{
				foreach (Guid consumerUid in consumerUids)
				{
					DropDisconnectedRemoteConsumer(consumerUid, reason);
				}
			}
		}

		public NetworkUserInfo[] GetUserInfos(Guid[] clientUids)
		{
			List<NetworkUserInfo> userInfos = new List<NetworkUserInfo>();
			lock (mRemoteConsumers)
			{
				foreach (Guid clientUid in clientUids)
				{
					RemoteConsumer consumer;
					if (mRemoteConsumers.TryGetValue(clientUid, out consumer) && consumer.UserInfo != null)
					{
						userInfos.Add(consumer.UserInfo);
					}
				}
			}
			return userInfos.ToArray();
		}

		private ServerConnection[] GetConnections()
		{
			lock (mConnections)
			{
				return mConnections.ToArray();
			}
		}

		private void AcceptThreadProc()
		{
			while (!mIsShuttingDown)
			{
				Socket socket;
				try
				{
					socket = mListener.AcceptSocket();
				}
				catch (Exception ex)
				{
					if (!mIsShuttingDown)
					{
						LogManager.Log(ex);
					}
					break;
				}
				socket.NoDelay = true;

				ServerConnection connection = new ServerConnection(new TcpSocketTransport(socket, Guid.Empty));
				lock (mConnections)
				{
					mConnections.Add(connection);
				}
				Thread receiveThread = new Thread(ReceiveThreadProc);
				receiveThread.IsBackground = true;
				receiveThread.Name = "NetworkServerReceiveThread";
				ThreadHelper.OnThreadCreated(this, receiveThread);
				receiveThread.Start(connection);
			}
		}

		private void ReceiveThreadProc(object state)
		{
			ServerConnection connection = (ServerConnection)state;
			bool isOrderlyDisconnect = false;
			try
			{
				while (!isOrderlyDisconnect)
				{
					TransferPacket packet = connection.Transport.ReceiveFrame();
					if (packet.Signature.Equals(TransferPacket.CONNECT_SIGNATURE) || packet.Signature.Equals(TransferPacket.RECONNECT_SIGNATURE))
					{
						OnClientConnected(connection, packet.ConnectionUID);
					}
					else if (packet.Signature.Equals(TransferPacket.DISCONNECT_SIGNATURE))
					{
						isOrderlyDisconnect = true;
					}
					else if (packet.Signature.Equals(TransferPacket.PACKET_SIGNATURE))
					{
						OnRequestReceived(connection, TcpSocketTransport.ReadRequest(packet));
					}
				}
			}
			catch (Exception ex)
			{
				if (!mIsShuttingDown && connection.Connected)
				{
					LogManager.Log(Level.NetworkDebug, "Connection of client {0} lost: {1}", connection.UID, ex.Message);
				}
			}

			connection.OnClosed();
			lock (mConnections)
			{
				mConnections.Remove(connection);
			}

			RemoteConsumer consumer;
			lock (mRemoteConsumers)
			{
				mRemoteConsumers.TryGetValue(connection.UID, out consumer);
			}
			if (consumer != null && consumer.Connection == connection)
			{
				if (isOrderlyDisconnect)
				{
					DropRemoteConsumer(consumer, "The client disconnected.");
				}
				else
				{
					CheckLastRemoteConsumer();
				}
			}
		}

		private void OnClientConnected(ServerConnection connection, Guid clientUid)
		{
			connection.UID = clientUid;
			RemoteConsumer consumer;
			lock (mRemoteConsumers)
			{
				mRemoteConsumers.TryGetValue(clientUid, out consumer);
			}
			if (consumer != null)
			{
				consumer.Attach(connection);
			}
		}

		private void OnRequestReceived(ServerConnection connection, IRequest request)
		{
			if (request == null)
			{
				return;
			}
			if (request.Type == "RegisterRemoteConsumerRequest")
			{
				RegisterRemoteConsumer(connection, request);
			}
			else
			{
				mServerProcessor.Enqueue(request);
			}
		}

		/// <summary>
		/// A client registering again (more consumers) keeps the types it had.
		/// </summary>
		private void RegisterRemoteConsumer(ServerConnection connection, IRequest request)
		{
			List<string> typesConsumed = new List<string>((string[])request.GetDataValue("TypesConsumed") ?? new string[0]);
			RemoteConsumer previous;
			RemoteConsumer consumer;
			lock (mRemoteConsumers)
			{
				if (mRemoteConsumers.TryGetValue(connection.UID, out previous))
				{
					foreach (string consumedType in previous.GetTypesConsumed())
					{
						if (!typesConsumed.Contains(consumedType))
						{
							typesConsumed.Add(consumedType);
						}
					}
				}
				consumer = new RemoteConsumer(connection.UID, typesConsumed.ToArray(), request.GetDataValue("UserInfo") as NetworkUserInfo, connection);
				mRemoteConsumers[connection.UID] = consumer;
			}
			if (previous != null)
			{
				mServerProcessor.UnregisterConsumer(null, previous);
			}
			mServerProcessor.RegisterConsumers(request.CreateResponse("RegisterRemoteConsumerResponse"), consumer);
		}

		private void CheckLastRemoteConsumer()
		{
			lock (mRemoteConsumers)
			{
				foreach (RemoteConsumer consumer in mRemoteConsumers.Values)
				{
					if (consumer.IsConnected)
					{
						return;
					}
				}
			}
			if (!mIsShuttingDown && LastRemoteConsumerDisconnected != null)
			{
				LastRemoteConsumerDisconnected(this, EventArgs.Empty);
			}
		}
	}
}
