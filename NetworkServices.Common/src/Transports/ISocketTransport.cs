using System;
using System.IO;

namespace TalvoNix.NetworkServices.Transports.Common
{
	/// <summary>
	/// A byte pipe that TransferPacket reads its frames from and writes them to.
	/// </summary>
	public interface ISocketTransport
	{
		/// <summary>The connection Guid written at the head of each frame.</summary>
		Guid UID { get; }

		/// <summary>Bytes gathered before one socket write.</summary>
		int PacketSize { get; }

		/// <summary>Reads exactly count bytes into buffer.</summary>
		void Receive(byte[] buffer, int offset, int count);

		/// <summary>Reads exactly count bytes and writes them to stream.</summary>
		void Receive(Stream stream, int count);

		/// <summary>Keeps the frames of concurrent senders apart; paired with EndSendTransaction.</summary>
		void BeginSendTransaction();

		void EndSendTransaction();

		/// <summary>
		/// Copies stream from offset into buffer, writing the buffer out each time it fills; bufferPosition
		/// is where the unsent remainder ends. Returns false if a write fails.
		/// </summary>
		bool SendViaBuffer(Stream stream, int offset, ref byte[] buffer, ref int bufferPosition);

		/// <summary>Writes count bytes; returns how many were written.</summary>
		int Send(byte[] buffer, int offset, int count);
	}

	public interface ITransferPacket
	{
		bool HeaderReceived { get; }
	}
}
