/*
 * Client side of the protocol the listeners serve. SendXmlHttp POSTs UTF-8 XML carrying the
 * request-signature header and returns the response body; its shorter overloads supply no
 * credentials and a timeout from TIMEOUT_MINUTES. SendXMLTcp sends one framed message (request
 * signature GUID, 4-byte length, body) to a host and port, then reads a framed reply whose
 * signature must match API_RESPONSE_SIGNATURE. HeaderSize and both GUIDs are shared with
 * ApiSocketListener, which uses the same layout.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace TalvoNix.API.Common
{
	public static class HDAPI
	{
		public static readonly Guid API_REQUEST_SIGNATURE = new Guid("{AE02F61E-B4FE-4142-BF09-54F487F23C73}");
		public static readonly Guid API_RESPONSE_SIGNATURE = new Guid("{3927FD3A-E0B5-4194-9246-6562A194AF11}");
		public const string API_REQUEST_SIGNATURE_STR = "API_REQUEST_SIGNATURE";
		/// <summary>
		/// Public and writable, read on each call; zero or below means no timeout.
		/// </summary>
		public static int TIMEOUT_MINUTES = 15;
		public const int HeaderSize = 16 + 4;   // Guid + int

		public static string SendXmlHttp(string url, string xmlIn)
		{
			return SendXmlHttp(url, xmlIn, null, null, null);
		}

		public static string SendXmlHttp(string url, string xmlIn, string user, string pwd, string domain)
		{
			int timeOut = System.Threading.Timeout.Infinite; // default infinity
			if (TIMEOUT_MINUTES > 0)
				timeOut = TIMEOUT_MINUTES * 60 * 1000; // milliseconds
			return SendXmlHttp(url, xmlIn, user, pwd, domain, timeOut);
		}

		public static string SendXmlHttp(string url, string xmlIn, string user, string pwd, string domain, int timeOut)
		{
			string strResponse = string.Empty;
			byte[] reqData = Encoding.UTF8.GetBytes(xmlIn);

			HttpWebRequest c = (HttpWebRequest)WebRequest.Create(url);
			if (!string.IsNullOrEmpty(user))
				c.Credentials = new NetworkCredential(user, pwd, domain);
			c.ContentType = "text/xml";
			c.ContentLength = reqData.Length;
			c.Method = "POST";
			c.AllowWriteStreamBuffering = true;
			// The header's value is simply its own name.
			c.Headers[API_REQUEST_SIGNATURE_STR] = API_REQUEST_SIGNATURE_STR;
			c.Timeout = timeOut;
			using (Stream os = c.GetRequestStream())
			using (BinaryWriter bw = new BinaryWriter(os, Encoding.UTF8))
			{
				bw.Write(reqData);
			}
			HttpWebResponse resp = (HttpWebResponse)c.GetResponse();
			using (Stream ss = resp.GetResponseStream())
			{
				using (BinaryReader br = new BinaryReader(ss))
				{
					int length = (int)resp.ContentLength;

					// A response without Content-Length reports -1, so the body is read to the end
					// of the stream instead.
					if (length < 0)
						strResponse = new StreamReader(br.BaseStream, Encoding.UTF8).ReadToEnd();
					else
					{
						byte[] bytes = new byte[length];
						int total = 0;
						while (total < length)
						{
							// One Read may return less than asked, so the loop continues; an early
							// close raises EndOfStreamException.
							int n = br.Read(bytes, total, length - total);
							if (n == 0)
								throw new EndOfStreamException("HDAPI Response: Connection closed before body was complete.");
							total += n;
						}
						strResponse = Encoding.UTF8.GetString(bytes, 0, total);
					}
				}
				resp.Close();
			}

			return strResponse;
		}

		public static string SendXMLTcp(string host, int port, string xmlIn)
		{
			// validate port numbers
			if (port < 0 || port > 65535)
				throw new ArgumentException(string.Format("Port: {0}. Must be between {1} and {2}", port, 0, 65535));

			// For complete description of what this .NET version of the
			// TcpClient.Connect() method provides, see the MSDN documentation.
			// Briefly:
			//
			// Attempts a synchronous connection to a TCP port, using
			// the provided hostname and port number. This .NET version
			// of the method is a convenience over having to explicitly
			// specify the IP addresses of the endpoints yourself before
			// connection. Dual addresses types (IPv4/IPv6) are handled
			// transparently for you. Failover and multiple addresses are
			// not handled by this method - you will have to deal with
			// those when using the IPEndPoint versions of Connect().
			using (TcpClient c = new TcpClient(host, port))
			{
				string strResponse = string.Empty;
				byte[] bytes = Encoding.UTF8.GetBytes(xmlIn);
				byte[] temp = new byte[HeaderSize + bytes.Length];

				using (MemoryStream ms1 = new MemoryStream(temp))
				using (BinaryWriter bw = new BinaryWriter(ms1))
				{
					// The layout matches what ApiSocketListener.ReadCallback parses: 16 GUID
					// bytes, a little-endian Int32 length, then the UTF-8 body.
					bw.Write(API_REQUEST_SIGNATURE.ToByteArray());
					bw.Write(bytes.Length);
					bw.Write(bytes);
				}
				bytes = null;

				using (NetworkStream ns = c.GetStream())
				{
					ns.Write(temp, 0, temp.Length);
					temp = new byte[HeaderSize];
					int cnt = ns.Read(temp, 0, HeaderSize);
					// If the server closes without sending anything, cnt is 0 and an empty string
					// is returned.
					if (cnt > 0)
					{
						while (cnt < HeaderSize)
						{
							int n = ns.Read(temp, cnt, HeaderSize - cnt);
							if (n == 0)
								throw new EndOfStreamException("HDAPI Response: Connection closed before header was complete.");
							cnt += n;
						}

						int length = -1;
						using (MemoryStream ms1 = new MemoryStream(temp))
						using (BinaryReader br = new BinaryReader(ms1))
						{
							Guid signature = new Guid(br.ReadBytes(16));
							if (!signature.Equals(API_RESPONSE_SIGNATURE))
								throw new InvalidDataException("HDAPI Response: Invalid API Response signature.");

							length = br.ReadInt32();
						}
						// A zero length returns an empty string without reading further.
						if (length < 0)
							throw new InvalidDataException("HDAPI Response: Negative length.");
						else if (length > 0)
						{
							temp = new byte[length];
							// Same pattern as the header: one read, then a loop up to length; a
							// first read of 0 leaves the result empty.
							cnt = ns.Read(temp, 0, length);
							if (cnt > 0)
							{
								while (cnt < length)
								{
									int n = ns.Read(temp, cnt, length - cnt);
									if (n == 0)
										throw new EndOfStreamException("HDAPI Response: Connection closed before body was complete.");
									cnt += n;
								}
								strResponse = Encoding.UTF8.GetString(temp, 0, cnt);
							}
						}
					}
				}

				return strResponse;
			}
		}
	}
}
