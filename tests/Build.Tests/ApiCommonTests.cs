using System;
using System.Net;
using System.Net.Sockets;
using TalvoNix.API.Common;
using Xunit;

namespace TalvoNix.Tests
{
    public class ApiCommonTests
    {
        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Answers every request with its text wrapped in an Echo element.</summary>
        internal static void Echo(IApiListener listener)
        {
            listener.ReceiveComplete += (l, handler, context, data) => l.Send(handler, context, "<Echo>" + data + "</Echo>");
            listener.StartListening();
        }

        [Fact]
        public void TcpListenerAnswersTheHDAPIClient()
        {
            int port = FreePort();
            var listener = new ApiSocketListener(port);
            Echo(listener);
            try
            {
                Assert.Equal("<Echo><HD>tcp</HD></Echo>", HDAPI.SendXMLTcp("127.0.0.1", port, "<HD>tcp</HD>"));
            }
            finally
            {
                listener.StopListening();
            }
        }

        [Fact]
        public void TcpListenerClosesAConnectionThatEndsInsideTheHeader()
        {
            int port = FreePort();
            var listener = new ApiSocketListener(port);
            Echo(listener);
            try
            {
                using (var client = new TcpClient("127.0.0.1", port))
                {
                    client.Client.ReceiveTimeout = 5000;
                    client.GetStream().Write(HDAPI.API_REQUEST_SIGNATURE.ToByteArray(), 0, 8);
                    client.Client.Shutdown(SocketShutdown.Send);

                    Assert.Equal(0, client.GetStream().Read(new byte[HDAPI.HeaderSize], 0, HDAPI.HeaderSize));
                }
            }
            finally
            {
                listener.StopListening();
            }
        }

        [Fact]
        public void HttpClientReadsAReplySentWithoutContentLength()
        {
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            var server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            server.BeginGetContext(ar =>
            {
                HttpListenerContext context = server.EndGetContext(ar);
                context.Response.SendChunked = true;
                byte[] reply = System.Text.Encoding.UTF8.GetBytes("<HD>chunked</HD>");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }, null);
            try
            {
                Assert.Equal("<HD>chunked</HD>", HDAPI.SendXmlHttp(prefix, "<HD>http</HD>"));
            }
            finally
            {
                server.Close();
            }
        }

        [Fact]
        public void HttpListenerAnswersTheHDAPIClient()
        {
            string prefix = "http://127.0.0.1:" + FreePort() + "/";
            var listener = new ApiHttpListener(prefix);
            Echo(listener);
            try
            {
                Assert.Equal("<Echo><HD>http</HD></Echo>", HDAPI.SendXmlHttp(prefix, "<HD>http</HD>"));
            }
            finally
            {
                listener.StopListening();
            }
        }
    }
}
