using System;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace TalvoNix.Tests
{
	/// <summary>
	/// A tiny licence fulfilment endpoint on 127.0.0.1. The wizard reaches it as its HTTP proxy (the
	/// proxy settings of the internet sign-in window), so it gets the SOAP request for the fixed
	/// activation URL and answers FulfillLicenseEx with the given result.
	/// </summary>
	internal sealed class SoapEndpoint : IDisposable
	{
		private readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
		private readonly string mResult;

		public SoapEndpoint(string result)
		{
			mResult = result;
			mListener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)mListener.LocalEndpoint).Port; }
		}

		/// <summary>The last request's body.</summary>
		public string LastRequest { get; private set; }

		private void Serve()
		{
			try
			{
				while (true)
				{
					using (TcpClient client = mListener.AcceptTcpClient())
					{
						NetworkStream stream = client.GetStream();
						stream.ReadTimeout = 10000;
						string head = string.Empty;
						byte[] buffer = new byte[8192];
						int read;
						while (!head.Contains("\r\n\r\n") && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
						{
							head += Encoding.UTF8.GetString(buffer, 0, read);
						}
						int split = head.IndexOf("\r\n\r\n", StringComparison.Ordinal);
						string body = head.Substring(split + 4);
						int length = int.Parse(Regex.Match(head, @"(?i)content-length: *(\d+)").Groups[1].Value);
						if (body.Length < length && Regex.IsMatch(head, "(?i)expect: *100-continue"))
						{
							Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
						}
						while (Encoding.UTF8.GetByteCount(body) < length && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
						{
							body += Encoding.UTF8.GetString(buffer, 0, read);
						}
						LastRequest = body;

						string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
							"<FulfillLicenseExResponse xmlns=\"http://www.vendor.example/webservices/\"><FulfillLicenseExResult>" + SecurityElement.Escape(mResult) +
							"</FulfillLicenseExResult></FulfillLicenseExResponse></soap:Body></soap:Envelope>";
						Write(stream, "HTTP/1.1 200 OK\r\nContent-Type: text/xml; charset=utf-8\r\nConnection: close\r\nContent-Length: " +
							Encoding.UTF8.GetByteCount(xml) + "\r\n\r\n" + xml);
					}
				}
			}
			catch (Exception)
			{
				// The listener was stopped.
			}
		}

		private static void Write(NetworkStream stream, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		public void Dispose()
		{
			mListener.Stop();
		}
	}
}
