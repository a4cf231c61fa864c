/*
 * Serves the same exchange over raw TCP with framed messages: a HeaderSize header of a 16-byte
 * signature GUID and a 4-byte length, then that many UTF-8 bytes. A background thread keeps one
 * BeginAccept pending at a time, AcceptCallback starts an asynchronous header read, and
 * ReadCallback runs once for the header and once for the body, keeping progress in a StateObject.
 * ReceiveComplete gets the connected socket as handler, and Send frames the reply with the
 * response signature and closes the socket after sending.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.IO;

namespace TalvoNix.API.Common
{
	public class ApiSocketListener : IApiListener
	{
		public ManualResetEvent mAllDone = new ManualResetEvent(false);

		public int Port
		{
			get { return mPort; }
		}

		public event ReceiveCompleteHandler ReceiveComplete;
		public event LoggingRequestedHandler LoggingRequested;

		private const int ReceiveChunkSize = 8192;

		private int mPort = -1;
		private Socket mListener = null;

		private Thread mWorkerThread;
		private bool mIsWorkerThreadShutDown;

		public ApiSocketListener(int port)
		{
			mPort = port;
		}

		public Protocol SupportedProtocol
		{
			get { return Protocol.Tcp; }
		}

		public void StartListening()
		{
			if (mListener == null)
			{
				IPEndPoint ep = new IPEndPoint(IPAddress.Any, mPort);
				mListener = new Socket(ep.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				mListener.Bind(ep);
				// int.MaxValue requests the largest backlog; the operating system limits it to its
				// own maximum.
				mListener.Listen(int.MaxValue); // backlog
			}

			StartWorkerThread();
		}

		public void StopListening()
		{
			ShutdownWorkerThread();
			if (mListener != null)
			{
				try
				{
					mListener.Shutdown(SocketShutdown.Both);
				}
				catch { }
				finally
				{
					mListener.Close();
					mListener = null;
				}
			}
		}


		private void StartWorkerThread()
		{
			if (mWorkerThread == null)
			{
				mIsWorkerThreadShutDown = false;
				mWorkerThread = new Thread(WorkerThreadProc);
				mWorkerThread.IsBackground = true;
				mWorkerThread.Name = "APISocketListenerThread";
				mWorkerThread.Start();
			}
		}

		private void ShutdownWorkerThread()
		{
			if (mWorkerThread != null)
			{
				mWorkerThread.Join(500);
				mIsWorkerThreadShutDown = true;
				mWorkerThread = null;
			}
		}

		private void WorkerThreadProc()
		{
			while (!mIsWorkerThreadShutDown)
			{
				mAllDone.Reset();
				// now start the asynch operation
				mListener.BeginAccept(new AsyncCallback(AcceptCallback), mListener);
				// now block this thread
				mAllDone.WaitOne();
			}
		}

		private void AcceptCallback(IAsyncResult ar)
		{
			// Set the event first so the worker thread can start accepting the
			// next connection while we are processing this one.
			mAllDone.Set();
			try
			{
				// get the listening socket passed as the asynch state
				Socket socketState = (Socket)ar.AsyncState;

				// accept the pending connection
				Socket socket = socketState.EndAccept(ar);

				// start a read operation on the PENDING socket
				StateObject state = new StateObject(socket);
				// Only HeaderSize bytes are requested, so the first callback never takes body
				// bytes.
				socket.BeginReceive(state.Buffer, 0, HDAPI.HeaderSize, SocketFlags.None, new AsyncCallback(ReadCallback), state);
			}
			catch (Exception e)
			{
				Log(e);
			}
		}

		private void ReadCallback(IAsyncResult ar)
		{
			StateObject state = (StateObject)ar.AsyncState;
			Socket mWorkSocket = state.WorkSocket;

			// Read data from the client socket. 
			try
			{
				int bytesRead = mWorkSocket.EndReceive(ar);
				if (bytesRead > 0)
				{
					// An empty Signature marks the header phase; StateObject starts with
					// Guid.Empty and it is replaced once the header is parsed.
					if (state.Signature.Equals(Guid.Empty))
					{
						// The asynchronous read may return fewer than HeaderSize bytes; the rest
						// is read synchronously, and a peer closing mid-header closes the socket
						// with no event.
						while (bytesRead < HDAPI.HeaderSize)
						{
							int headerRead = mWorkSocket.Receive(state.Buffer, bytesRead, HDAPI.HeaderSize - bytesRead, SocketFlags.None);
							if (headerRead == 0)
							{
								mWorkSocket.Close();
								return;
							}
							bytesRead += headerRead;
						}

						using (MemoryStream ms = new MemoryStream(state.Buffer))
						using (BinaryReader br = new BinaryReader(ms))
						{
							state.Signature = new Guid(br.ReadBytes(16));
							// BinaryReader reads a little-endian Int32, the same layout
							// BinaryWriter produces in Send and SendXMLTcp.
							state.DataLength = br.ReadInt32();
						}

						// A negative length or an unexpected signature sets DataLength to 0,
						// giving an empty body buffer rather than an error.
						if (state.DataLength < 0 || !state.Signature.Equals(HDAPI.API_REQUEST_SIGNATURE))
							state.DataLength = 0;

						// For DataLength 20000 the buffer is 8192 bytes; the next ReadCallback
						// gets the first chunk and the loop below reads the remaining bytes
						// synchronously, up to 8192 at a time.
						state.Buffer = new byte[Math.Min(state.DataLength, ReceiveChunkSize)];
						mWorkSocket.BeginReceive(state.Buffer, 0, state.Buffer.Length, SocketFlags.None, new AsyncCallback(ReadCallback), state);
						return;
					}

					using (MemoryStream body = new MemoryStream())
					{
						body.Write(state.Buffer, 0, bytesRead);
						while (bytesRead < state.DataLength)
						{
							// Reads stop at DataLength so nothing past the declared body is
							// consumed; a close before then drops the request.
							int read = mWorkSocket.Receive(state.Buffer, 0, Math.Min(state.Buffer.Length, state.DataLength - bytesRead), SocketFlags.None);
							if (read == 0)
							{
								mWorkSocket.Close();
								return;
							}
							body.Write(state.Buffer, 0, read);
							bytesRead += read;
						}

						if (ReceiveComplete != null)
							ReceiveComplete(this, mWorkSocket, null, Encoding.UTF8.GetString(body.GetBuffer(), 0, (int)body.Length));
					}
				}
				else
				{
					mWorkSocket.Close();
				}
			}
			catch (Exception e)
			{
				Log(e);
				// Any failure in either phase is logged and the client socket closed.
				mWorkSocket.Close();
			}
		}

		public void Send(object handler, object context, string data)
		{
			if (handler is Socket)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(data);
				// The array is sized exactly for the frame: a 100-byte reply gives 120 bytes,
				// filled completely by the three writes.
				byte[] temp = new byte[HDAPI.HeaderSize + bytes.Length];

				using (MemoryStream ms = new MemoryStream(temp))
				using (BinaryWriter bw = new BinaryWriter(ms))
				{
					bw.Write(HDAPI.API_RESPONSE_SIGNATURE.ToByteArray());
					bw.Write(bytes.Length);
					bw.Write(bytes);
				}
				bytes = null;
				((Socket)handler).BeginSend(temp, 0, temp.Length, SocketFlags.None, new AsyncCallback(SendCallback), handler);
			}
		}

		private void SendCallback(IAsyncResult ar)
		{
			Socket handler = (Socket)ar.AsyncState;
			try
			{
				handler.EndSend(ar);
				// One reply per connection: after the send both directions are shut down, and the
				// socket is closed in finally even if EndSend failed.
				handler.Shutdown(SocketShutdown.Both);
			}
			catch (Exception e)
			{
				Log(e);
			}
			finally
			{
				handler.Close();
			}
		}

		private void Log(Exception ex)
		{
			if (LoggingRequested != null)
			{
				LoggingRequested(false, ex.ToString());
			}
		}

		private class StateObject
		{
			private Socket mWorkSocket;
			private byte[] mBuffer;
			private Guid mSignature = Guid.Empty;
			private int mLength = -1;

			public StateObject(Socket socket)
			{
				mWorkSocket = socket;
				mBuffer = new byte[HDAPI.HeaderSize];
			}

			public Socket WorkSocket
			{
				get { return mWorkSocket; }
				set { mWorkSocket = value; }
			}

			public byte[] Buffer
			{
				get { return mBuffer; }
				set { mBuffer = value; }
			}

			public Guid Signature
			{
				get { return mSignature; }
				set { mSignature = value; }
			}

			public int DataLength
			{
				get { return mLength; }
				set { mLength = value; }
			}
		}
	}
}
