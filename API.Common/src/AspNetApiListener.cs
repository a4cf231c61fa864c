/*
 * Bridges an ASP.NET request into the listener model: hosting code calls the static
 * IncomingHttpRequest, which raises a static event that each AspNetApiListener subscribes to in
 * its constructor. The handler reads the body and raises ReceiveComplete with a
 * ManualResetEventSlim as handler and the HttpResponse as context; Send sets that event after
 * writing, so the caller can wait for the reply.
 */
using System;
using System.Web;
using System.Text;
using System.Threading;

namespace TalvoNix.API.Common
{
	public class AspNetApiListener : IApiListener
	{
		public event LoggingRequestedHandler LoggingRequested;
		public event ReceiveCompleteHandler ReceiveComplete;

		public AspNetApiListener()
		{
			OnIncomingHttpRequest += HandleIncomingHttpRequest;
		}

		private void StartWorkerThread()
		{
		}

		private void ShutdownWorkerThread()
		{
		}

		private static event Action<ManualResetEventSlim, HttpContext> OnIncomingHttpRequest;

		public static ManualResetEventSlim IncomingHttpRequest(HttpContext context)
		{
			if (OnIncomingHttpRequest != null)
			{
				ManualResetEventSlim evnt = new ManualResetEventSlim(false);
				OnIncomingHttpRequest(evnt, context);
				return evnt;
			}
			// Null means no listener instance has subscribed, so there is nothing to wait on.
			return null;
		}

		private void HandleIncomingHttpRequest(ManualResetEventSlim evnt, HttpContext context)
		{
			try
			{
				HttpRequest mRequest = context.Request;
				HttpResponse mResponse = context.Response;

				int length = 0;
				string header = mRequest.Headers[HDAPI.API_REQUEST_SIGNATURE_STR];

				length = mRequest.ContentLength;
				byte[] bytes = new byte[length];
				int total = 0;
				while (total < length)
				{
					// A stream that ends early stops the loop, and only the bytes actually read
					// are decoded.
					int read = mRequest.InputStream.Read(bytes, total, length - total);
					if (read <= 0)
						break;
					total += read;
				}

				if (ReceiveComplete != null)
					ReceiveComplete(this, evnt, mResponse, Encoding.UTF8.GetString(bytes, 0, total));
			}
			catch (Exception e)
			{
				Log(e);
			}
		}

		public Protocol SupportedProtocol
		{
			get { return Protocol.AspNetHttp; }
		}

		public void StartListening()
		{
		}

		public void StopListening()
		{
		}

		public void Send(object handler, object context, string data)
		{
			ManualResetEventSlim slim = handler as ManualResetEventSlim;
			HttpResponse response = context as HttpResponse;
			if (response != null)
			{
				try
				{
					byte[] bytes = Encoding.UTF8.GetBytes(data);
					response.ContentType = "text/xml";
					response.OutputStream.Write(bytes, 0, bytes.Length);
					response.OutputStream.Close();
				}
				catch (Exception e)
				{
					Log(e);
				}
				finally
				{
					// Set in finally so a waiter is released even if the write failed; when the
					// response is null the event is never set.
					if (slim != null)
						slim.Set();
				}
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
