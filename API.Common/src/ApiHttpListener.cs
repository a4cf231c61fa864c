/*
 * Serves a request-response exchange over HttpListener. StartListening opens the listener on the
 * configured prefixes and starts a background thread that keeps one BeginGetContext pending at a
 * time, waiting on mAllDone until AcceptCallback releases it. The callback reads the whole request
 * body as UTF-8 and raises ReceiveComplete with the listener as handler and the
 * HttpListenerResponse as context. The consumer replies by passing those same two objects to Send.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.IO;

namespace TalvoNix.API.Common
{
	public class ApiHttpListener : IApiListener
	{
		private Thread mWorkerThread;
		private bool mIsWorkerThreadShutDown;
		public ManualResetEvent mAllDone = new ManualResetEvent(false);

		public event LoggingRequestedHandler LoggingRequested;
		public event ReceiveCompleteHandler ReceiveComplete;

		private const int ReceiveChunkSize = 8192;

		private HttpListener mListener = null;

		private string[] mPrefixes = null;

		public string FirstPrefix
		{
			// Null only when no prefixes are held; both constructors reject null or empty input,
			// so this is normally the first prefix given.
			get { return mPrefixes == null || mPrefixes.Length == 0 ? null : mPrefixes[0]; }
		}

		public ApiHttpListener(string prefix) : this(new string[] { prefix }) { }

		public ApiHttpListener(string[] prefixes)
		{
			if (prefixes == null || prefixes.Length == 0)
				throw new ArgumentException("prefixes");
			foreach (string p in prefixes)
			{
				if (string.IsNullOrEmpty(p))
					throw new ArgumentException("one of the prefixes is either null or empty string");
			}

			mPrefixes = prefixes;
		}

		private void StartWorkerThread()
		{
			if (mWorkerThread == null)
			{
				mIsWorkerThreadShutDown = false;
				mWorkerThread = new Thread(WorkerThreadProc);
				mWorkerThread.IsBackground = true;
				mWorkerThread.Name = "APIHttpListenerThread";
				mWorkerThread.Start();
			}
		}

		private void ShutdownWorkerThread()
		{
			if (mWorkerThread != null)
			{
				// Waits at most 500 ms for the worker; the field is cleared either way so a later
				// StartWorkerThread creates a new thread.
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
				mListener.BeginGetContext(new AsyncCallback(AcceptCallback), mListener);
				// now block this thread
				mAllDone.WaitOne();
			}
		}

		private void AcceptCallback(IAsyncResult ar)
		{
			// Set the event first so the worker thread can start waiting for the
			// next request while we are processing this one.
			mAllDone.Set();
			try
			{
				HttpListener listener = (HttpListener)ar.AsyncState;
				HttpListenerContext context = listener.EndGetContext(ar);
				HttpListenerRequest mRequest = context.Request;
				HttpListenerResponse mResponse = context.Response;

				int length = 0;
				string header = mRequest.Headers[HDAPI.API_REQUEST_SIGNATURE_STR];

				length = (int)mRequest.ContentLength64;
				// The body is copied through a buffer of at most ReceiveChunkSize bytes: a
				// declared length of 20000 is read as 8192, 8192 and 3616 bytes.
				byte[] bytes = new byte[Math.Min(length, ReceiveChunkSize)];
				using (MemoryStream body = new MemoryStream())
				{
					int total = 0;
					while (total < length)
					{
						// Never asks for more than the remaining declared length; a stream that
						// ends early raises EndOfStreamException, which is logged, and no event is
						// raised.
						int read = mRequest.InputStream.Read(bytes, 0, Math.Min(bytes.Length, length - total));
						if (read <= 0)
							throw new EndOfStreamException("request body ended before the declared content length");
						body.Write(bytes, 0, read);
						total += read;
					}

					// GetBuffer avoids a copy, so only the first body.Length bytes of the possibly
					// larger buffer are decoded.
					if (ReceiveComplete != null)
						ReceiveComplete(this, listener, mResponse, Encoding.UTF8.GetString(body.GetBuffer(), 0, (int)body.Length));
				}
			}
			catch (Exception e)
			{
				Log(e);
			}
		}

		public Protocol SupportedProtocol
		{
			get { return Protocol.Http; }
		}

		public void StartListening()
		{
			if (mListener == null)
			{
				mListener = new HttpListener();
				foreach (string prefix in mPrefixes)
				{
					mListener.Prefixes.Add(prefix);
				}
				mListener.Start();
			}

			StartWorkerThread();
		}

		public void StopListening()
		{
			ShutdownWorkerThread();
			try
			{
				if (mListener != null)
				{
					// Close errors are swallowed so stopping does not throw; after a normal close
					// the next StartListening builds a new listener from the same prefixes.
					mListener.Close();
				}
				mListener = null;
			}
			catch { }
		}

		public void Send(object handler, object context, string data)
		{
			HttpListener listener = handler as HttpListener;
			HttpListenerResponse response = context as HttpListenerResponse;
			if (listener == null || response == null)
				return;
			try
			{
				byte[] bytes = Encoding.UTF8.GetBytes(data);
				// The length is set before anything is written, and closing the output stream
				// completes the response.
				response.ContentLength64 = bytes.Length;
				response.ContentType = "text/xml";
				Stream os = response.OutputStream;
				os.Write(bytes, 0, bytes.Length);
				os.Close();
			}
			catch (Exception e)
			{
				Log(e);
			}
		}

		private void Log(Exception ex)
		{
			if (LoggingRequested != null)
			{
				LoggingRequested(false, ex.ToString());
			}
		}
	}
}
