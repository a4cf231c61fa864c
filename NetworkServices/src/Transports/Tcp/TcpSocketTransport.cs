using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using TalvoNix.NetworkServices.Common;
using TalvoNix.NetworkServices.Transports.Common;

namespace TalvoNix.NetworkServices.Transports.Tcp
{
	/// <summary>
	/// ISocketTransport over a connected TCP socket. Frames are TransferPackets: connection Guid,
	/// signature Guid, then (unless "resume") packet Guid, receipts, length and the data, which is
	/// one BinaryFormatter-serialized request.
	/// </summary>
	public class TcpSocketTransport : ISocketTransport
	{
		private const int kPacketSize = 8192;

		private Socket mSocket;
		private Guid mUID;
		private object mSendLock = new object();

		public TcpSocketTransport(Socket socket, Guid uid)
		{
			mSocket = socket;
			mUID = uid;
		}

		#region ISocketTransport Members

		public Guid UID
		{
			get { return mUID; }
			internal set { mUID = value; }
		}

		public int PacketSize
		{
			get { return kPacketSize; }
		}

		public void Receive(byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				int received = mSocket.Receive(buffer, offset, count, SocketFlags.None);
				if (received == 0)
				{
					throw new IOException("The connection was closed by the other side.");
				}
				offset += received;
				count -= received;
			}
		}

		public void Receive(Stream stream, int count)
		{
			byte[] buffer = new byte[Math.Min(count, kPacketSize)];
			while (count > 0)
			{
				int chunk = Math.Min(count, buffer.Length);
				Receive(buffer, 0, chunk);
				stream.Write(buffer, 0, chunk);
				count -= chunk;
			}
		}

		public void BeginSendTransaction()
		{
			Monitor.Enter(mSendLock);
		}

		public void EndSendTransaction()
		{
			Monitor.Exit(mSendLock);
		}

		public bool SendViaBuffer(Stream stream, int offset, ref byte[] buffer, ref int bufferPosition)
		{
			stream.Position = offset;
			int read;
			while ((read = stream.Read(buffer, bufferPosition, buffer.Length - bufferPosition)) > 0)
			{
				bufferPosition += read;
				if (bufferPosition == buffer.Length)
				{
					if (Send(buffer, 0, bufferPosition) != bufferPosition)
					{
						return false;
					}
					bufferPosition = 0;
				}
			}
			return true;
		}

		public int Send(byte[] buffer, int offset, int count)
		{
			int sent = 0;
			try
			{
				while (sent < count)
				{
					sent += mSocket.Send(buffer, offset + sent, count - sent, SocketFlags.None);
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			return sent;
		}

		#endregion

		public void Close()
		{
			try
			{
				mSocket.Shutdown(SocketShutdown.Both);
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			mSocket.Close();
		}

		/// <summary>
		/// Sends one frame; a packet frame carries the request, the others carry no data.
		/// </summary>
		public bool SendFrame(Guid signature, IRequest request)
		{
			TransferPacket packet = new TransferPacket(signature);
			if (request != null)
			{
				MemoryStream data = new MemoryStream();
				new BinaryFormatter().Serialize(data, request);
				packet.AddDataPacket(data);
			}
			return packet.Send(this, 0);
		}

		/// <summary>
		/// Reads the connection and signature Guids, then the rest of the frame. Throws when the
		/// connection ends.
		/// </summary>
		public TransferPacket ReceiveFrame()
		{
			byte[] head = new byte[32];
			Receive(head, 0, head.Length);
			byte[] guidBytes = new byte[16];
			Array.Copy(head, 0, guidBytes, 0, 16);
			Guid connectionUid = new Guid(guidBytes);
			Array.Copy(head, 16, guidBytes, 0, 16);
			Guid signature = new Guid(guidBytes);
			if (signature.Equals(TransferPacket.RESUME_SIGNATURE))
			{
				throw new InvalidDataException("A resume frame arrived, but no transfer was left partial.");
			}

			TransferPacket packet = new TransferPacket(signature);
			packet.ConnectionUID = connectionUid;
			packet.ReadFromTransport(this);
			return packet;
		}

		/// <summary>
		/// The request a packet frame carries.
		/// </summary>
		public static IRequest ReadRequest(TransferPacket packet)
		{
			return (packet.ReceiveData == null) ? null : new BinaryFormatter().Deserialize(packet.ReceiveData) as IRequest;
		}
	}
}
