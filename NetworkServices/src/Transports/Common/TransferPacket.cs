/*
 * Builds and parses the binary framing for one transfer over a socket transport: a header of
 * connection UID, signature, packet UID, receipt GUIDs and payload size, followed by payload
 * bytes. Outgoing payload is a list of streams sent through one staging buffer, optionally
 * starting from a byte offset, and incoming payload is collected into a memory stream that can be
 * topped up when a transfer arrived only in part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.NetworkServices.Transports.Common
{
	public class TransferPacket : ITransferPacket
	{
		#region Static Fields

		/// <summary>
		/// Signatures tell packet kinds apart; a resume packet's header ends right after the
		/// signature.
		/// </summary>
		public static readonly Guid PACKET_SIGNATURE = new Guid("{884B11A1-4EDF-42fc-975B-0020E1C3CBF3}");
		public static readonly Guid RESUME_SIGNATURE = new Guid("{07C7990A-5C33-4FD8-971E-40867389FFE0}");
		public static readonly Guid RECONNECT_SIGNATURE = new Guid("{DF985FDA-2C42-4FE2-BC19-6399A3859B9D}");
		public static readonly Guid CONNECT_SIGNATURE = new Guid("{BE3CB1B3-D92D-4f4c-B329-0C5C3DEF847E}");
		public static readonly Guid DISCONNECT_SIGNATURE = new Guid("{79F08568-1853-47de-853C-D410776417B4}");

		#endregion

		public Guid TransferPacketUID = Guid.NewGuid();

        public Guid ConnectionUID;
        public Guid Signature;

        /// <summary>
        /// GUIDs carried in the header, filled from the wire or by AddReceipts and written out in
        /// order by SerializeHeader.
        /// </summary>
        private ArrayList mReceipts = new ArrayList();
		private List<Stream> mSendDataPackets = new List<Stream>();
		private int mByteCountToSend;
		private int mByteCountToReceive;
        private Stream mReceiveData;
		/// <summary>
		/// Payload size announced by the header; compared with mReceiveData.Length to detect and
		/// finish a partial transfer.
		/// </summary>
		private int mReceiveDataSize;
		private bool mIsHeaderReceived;

        public TransferPacket(Guid signature)
		{
			this.Signature = signature;
		}

        /// <summary>
        /// Reads from the packet UID onward; the connection UID and signature that SerializeHeader
        /// writes first are not read here. Layout: 16-byte packet UID, 4-byte receipt count, 16
        /// bytes per receipt, 4-byte payload size, then the payload.
        /// </summary>
        public void ReadFromTransport(ISocketTransport transport)
        {
            byte[] guidAndCountBuffer = new byte[20];
            transport.Receive(guidAndCountBuffer, 0, guidAndCountBuffer.Length);
            BinaryReader reader = new BinaryReader(new MemoryStream(guidAndCountBuffer));

            this.TransferPacketUID = new Guid(reader.ReadBytes(16));
            int receiptCount = reader.ReadInt32();

            // The upper bound is 134217727, the largest count for which 16 bytes per receipt plus
            // 4 stays within int range; a negative or larger count rejects the packet before any
            // receipt is read.
            if (receiptCount < 0 || receiptCount > (int.MaxValue - 4) / 16)
            {
                throw new InvalidDataException("Invalid receipt count in packet header.");
            }

            byte[] receiptBuffer = new byte[16];
            for (int i = 0; i < receiptCount; i++)
            {
                transport.Receive(receiptBuffer, 0, receiptBuffer.Length);
                Guid receipt = new Guid(receiptBuffer);
                mReceipts.Add(receipt);
            }

            byte[] sizeBuffer = new byte[4];
            transport.Receive(sizeBuffer, 0, sizeBuffer.Length);
            reader = new BinaryReader(new MemoryStream(sizeBuffer));

			int byteCountToReceive = reader.ReadInt32();
			if (byteCountToReceive < 0)
			{
				throw new InvalidDataException("Invalid data size in packet header.");
			}

			mByteCountToReceive = byteCountToReceive;
			mReceiveDataSize = mByteCountToReceive;
			mIsHeaderReceived = true;

			// An empty payload leaves mReceiveData null, so ReceiveData is null and
			// IsPartialTransfer is false.
			if (mByteCountToReceive > 0)
			{
				mReceiveData = new MemoryStream();
				transport.Receive(mReceiveData, mReceiveDataSize);
				// Rewound so readers of ReceiveData start at the first payload byte.
				mReceiveData.Seek(0, SeekOrigin.Begin);
			}
        }

		/// <summary>
		/// Appends the missing tail of a partial payload. Example: the header announced 1000 bytes
		/// and 600 arrived, so 400 are requested at the end of the stream, which is then rewound.
		/// </summary>
		public void ResumeReadFromTransport(ISocketTransport transport)
		{
			mByteCountToReceive = mReceiveDataSize - (int)mReceiveData.Length;

			mReceiveData.Seek(0, SeekOrigin.End);
			transport.Receive(mReceiveData, mByteCountToReceive);
			mReceiveData.Seek(0, SeekOrigin.Begin);
		}

        public void AddReceipts(Guid[] receipts)
        {
            if (receipts != null)
            {
                foreach (Guid receipt in receipts)
                {
                    mReceipts.Add(receipt);
                }
            }
		}

        public Guid[] Receipts
        {
            get { return mReceipts.ToArray(typeof(Guid)) as Guid[]; }
        }

		/// <summary>
		/// Setting the list recomputes the outgoing byte count from every stream's Length.
		/// </summary>
		public List<Stream> DataPackets
		{
			get { return mSendDataPackets; }
			set
			{
				int count = 0;
				foreach (Stream dataPacket in value)
				{
					count += (int)dataPacket.Length;
				}
				mSendDataPackets = value;
				mByteCountToSend = count;
			}
		}

		public void AddDataPacket(Stream dataPacket)
		{
			InsertDataPacket(dataPacket, mSendDataPackets.Count);
		}

		public void InsertDataPacket(Stream dataPacket, int index)
		{
			mSendDataPackets.Insert(index, dataPacket);
			mByteCountToSend += (int)dataPacket.Length;
		}

		public Stream ReceiveData
		{
			get { return mReceiveData; }
		}


        public bool IsPartialTransfer
        {
            get { return mReceiveData != null && mReceiveData.Length < mReceiveDataSize; }
        }

		#region ITransferPacket Members

		public bool HeaderReceived
		{
			get { return mIsHeaderReceived; }
		}

        #endregion

        /// <summary>
        /// Writes connection UID and signature for every packet and the remaining fields for all
        /// but resume packets. The size field is total payload length minus dataPacketOffset,
        /// matching what Send transmits after skipping the offset: streams of 300 and 200 bytes
        /// with offset 350 announce 150.
        /// </summary>
        private Stream SerializeHeader(int dataPacketOffset)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            writer.Write(ConnectionUID.ToByteArray());
			writer.Write(Signature.ToByteArray());

			if (!Signature.Equals(RESUME_SIGNATURE))
			{
				writer.Write(TransferPacketUID.ToByteArray());
				writer.Write(mReceipts.Count);

				foreach (Guid receipt in this.Receipts)
				{
					writer.Write(receipt.ToByteArray());
				}

				int sendDataSize = 0;
				foreach (Stream stm in mSendDataPackets)
				{
					sendDataSize += (int)stm.Length;
				}
				sendDataSize -= dataPacketOffset;
				writer.Write(sendDataSize);
			}

			stream.Position = 0;
            return stream;
        }

		/// <summary>
		/// Sends header and payload inside one transport transaction, which is ended even on
		/// failure; returns false as soon as any write fails. The offset is spent skipping whole
		/// streams, then sending starts part way into the first stream not skipped.
		/// </summary>
		public bool Send(ISocketTransport transport, int offset)
		{
			transport.BeginSendTransaction();
			try
			{
				// Set before serializing so the header carries this transport's UID.
				ConnectionUID = transport.UID;

				Stream packetHeader = SerializeHeader(offset);
				// Staging buffer of the transport's packet size, but never under 16 bytes;
				// SendViaBuffer fills it and advances bufPos.
				byte[] buf = new byte[transport.PacketSize > 16 ? transport.PacketSize : 16];
				int bufPos = 0;

				if (!transport.SendViaBuffer(packetHeader, 0, ref buf, ref bufPos))
				{
					return false;
				}

				foreach (Stream dataPacket in mSendDataPackets)
				{
					int packetSize = (int)dataPacket.Length;

					// Example: offset 350 over streams of 300 and 200 skips the first, leaving 50,
					// then sends the second from byte 50.
					if (offset > packetSize)
					{
						offset -= packetSize;
					}
					else
					{
						if (!transport.SendViaBuffer(dataPacket, offset, ref buf, ref bufPos))
						{
							return false;
						}
						offset = 0;
					}
				}
				if (bufPos > 0)
				{
					// if there is a remainder piece of buf to be sent, write it now
					if (transport.Send(buf, 0, bufPos) != bufPos)
					{
						return false;
					}
				}
				return true;
			}
			finally
			{
				transport.EndSendTransaction();
			}
		}

		/// <summary>
		/// Display name for a known signature, and "unknown" for any other GUID.
		/// </summary>
		private string FormatPacketSignature(Guid signature)
		{
			if (signature.Equals(PACKET_SIGNATURE))
			{
				return "Request Packet";
			}
			if (signature.Equals(RESUME_SIGNATURE))
			{
				return "Resume Packet";
			}
			if (signature.Equals(RECONNECT_SIGNATURE))
			{
				return "Reconnect Packet";
			}
			if (signature.Equals(CONNECT_SIGNATURE))
			{
				return "Connect Packet";
			}
			if (signature.Equals(DISCONNECT_SIGNATURE))
			{
				return "Disconnect Packet";
			}
			return "unknown";
		}
	}
}
