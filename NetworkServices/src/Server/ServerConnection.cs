using System;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Transports.Common;
using TalvoNix.NetworkServices.Transports.Tcp;

namespace TalvoNix.NetworkServices.Server
{
	/// <summary>
	/// The server's end of one accepted client socket. Its UID is the client's, learnt from the
	/// connect (or reconnect) frame.
	/// </summary>
	internal class ServerConnection : IConnection
	{
		private TcpSocketTransport mTransport;
		private volatile bool mIsConnected = true;

		public ServerConnection(TcpSocketTransport transport)
		{
			mTransport = transport;
		}

		public Guid UID
		{
			get { return mTransport.UID; }
			set { mTransport.UID = value; }
		}

		public TcpSocketTransport Transport
		{
			get { return mTransport; }
		}

		public bool Connected
		{
			get { return mIsConnected; }
		}

		public bool Send(IRequest request)
		{
			return mIsConnected && mTransport.SendFrame(TransferPacket.PACKET_SIGNATURE, request);
		}

		public void Disconnect()
		{
			if (mIsConnected)
			{
				mIsConnected = false;
				mTransport.SendFrame(TransferPacket.DISCONNECT_SIGNATURE, null);
				mTransport.Close();
			}
		}

		/// <summary>
		/// The socket is gone; nothing more can be written.
		/// </summary>
		public void OnClosed()
		{
			mIsConnected = false;
			mTransport.Close();
		}
	}
}
