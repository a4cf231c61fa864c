using System;
using System.Net.Sockets;
using System.Threading;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Transports.Common;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.NetworkServices.Transports.Tcp
{
	/// <summary>
	/// A client's TCP connection to a NetworkServer. The connection Guid is the client's UID, so the
	/// server knows the client again after a reconnect. A receive thread hands each request to
	/// ClientEvents.onReceiveData; when the line drops it asks onConnectionLost whether and how long
	/// to try reconnecting, and reports the outcome to onReconnectComplete.
	/// </summary>
	public class TcpClientConnection : IConnectionToServer
	{
		private const int kConnectTimeout = 5000;
		private const int kDefaultReconnectTimeout = 30000;
		private const int kReconnectInterval = 1000;

		private Guid mClientUid;
		private ConnectionString mConnectionString;
		private ClientEvents mClientEvents;
		private object mLock = new object();
		private TcpSocketTransport mTransport;
		private Thread mReceiveThread;
		private volatile bool mIsConnected;
		private volatile bool mIsDisconnecting;
		private bool mHasConnected;

		public TcpClientConnection(Guid clientUid, ConnectionString connectionString, ClientEvents clientEvents)
		{
			mClientUid = clientUid;
			mConnectionString = connectionString;
			mClientEvents = clientEvents;
		}

		public bool Connected
		{
			get { return mIsConnected; }
		}

		public bool Connect(bool logConnectError)
		{
			lock (mLock)
			{
				if (mIsConnected)
				{
					return true;
				}

				Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				try
				{
					IAsyncResult connecting = socket.BeginConnect(mConnectionString.Host, mConnectionString.Port, null, null);
					if (!connecting.AsyncWaitHandle.WaitOne(kConnectTimeout))
					{
						throw new SocketException((int)SocketError.TimedOut);
					}
					socket.EndConnect(connecting);
					socket.NoDelay = true;

					TcpSocketTransport transport = new TcpSocketTransport(socket, mClientUid);
					if (!transport.SendFrame(mHasConnected ? TransferPacket.RECONNECT_SIGNATURE : TransferPacket.CONNECT_SIGNATURE, null))
					{
						throw new SocketException((int)SocketError.ConnectionReset);
					}

					mTransport = transport;
					mHasConnected = true;
					mIsDisconnecting = false;
					mIsConnected = true;
				}
				catch (Exception ex)
				{
					socket.Close();
					if (logConnectError)
					{
						LogManager.Log(Level.NetworkDebug, "Connecting to {0} failed: {1}", mConnectionString, ex.Message);
					}
					return false;
				}

				mReceiveThread = new Thread(ReceiveThreadProc);
				mReceiveThread.IsBackground = true;
				mReceiveThread.Name = "TcpClientConnectionReceiveThread";
				ThreadHelper.OnThreadCreated(this, mReceiveThread);
				mReceiveThread.Start(mTransport);
				return true;
			}
		}

		public bool Send(IRequest request)
		{
			TcpSocketTransport transport = mTransport;
			if (!mIsConnected || transport == null)
			{
				return false;
			}
			return transport.SendFrame(TransferPacket.PACKET_SIGNATURE, request);
		}

		public void Disconnect()
		{
			TcpSocketTransport transport;
			lock (mLock)
			{
				transport = mTransport;
				mIsDisconnecting = true;
				mIsConnected = false;
				mTransport = null;
			}
			if (transport != null)
			{
				transport.SendFrame(TransferPacket.DISCONNECT_SIGNATURE, null);
				transport.Close();
			}
		}

		private void ReceiveThreadProc(object state)
		{
			TcpSocketTransport transport = (TcpSocketTransport)state;
			string reason = null;
			try
			{
				while (true)
				{
					TransferPacket packet = transport.ReceiveFrame();
					if (packet.Signature.Equals(TransferPacket.DISCONNECT_SIGNATURE))
					{
						reason = "The server closed the connection.";
						break;
					}
					if (!packet.Signature.Equals(TransferPacket.PACKET_SIGNATURE))
					{
						continue;
					}

					IRequest request = null;
					try
					{
						request = TcpSocketTransport.ReadRequest(packet);
					}
					catch (Exception ex)
					{
						LogManager.Log(ex);
					}
					if (mClientEvents.onReceiveData != null)
					{
						mClientEvents.onReceiveData(this, request);
					}
				}
			}
			catch (Exception ex)
			{
				reason = ex.Message;
			}

			lock (mLock)
			{
				if (mIsDisconnecting || mTransport != transport)
				{
					return;
				}
				mIsConnected = false;
				mTransport = null;
			}
			transport.Close();
			Reconnect(reason);
		}

		private void Reconnect(string reason)
		{
			DateTime lostAt = DateTime.Now;
			bool retry = true;
			int timeoutMilliseconds = kDefaultReconnectTimeout;
			while (!mIsDisconnecting)
			{
				int timeDisconnected = (int)(DateTime.Now - lostAt).TotalMilliseconds;
				if (mClientEvents.onConnectionLost != null)
				{
					mClientEvents.onConnectionLost(this, reason, timeDisconnected, ref retry, ref timeoutMilliseconds);
				}
				if (!retry)
				{
					return;
				}
				if (Connect(false))
				{
					ReportReconnect(true);
					return;
				}
				if (timeDisconnected >= timeoutMilliseconds)
				{
					ReportReconnect(false);
					return;
				}
				Thread.Sleep(kReconnectInterval);
			}
		}

		private void ReportReconnect(bool reconnectSuccessful)
		{
			if (mClientEvents.onReconnectComplete != null)
			{
				mClientEvents.onReconnectComplete(this, reconnectSuccessful);
			}
		}

		public override string ToString()
		{
			return String.Format("TcpClientConnection to {0} ({1})", mConnectionString, mClientUid);
		}
	}
}
