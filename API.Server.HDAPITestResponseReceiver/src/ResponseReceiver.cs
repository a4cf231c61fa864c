using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using TalvoNix.API.Common;
using TalvoNix.API.Server;
using TalvoNix.ServiceProviders.BidBuild;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.API.Server.HDAPITestResponseReceiver
{
    internal class ResponseReceiver
    {
        private const int SLEEP_BETWEEN            = 100;   // time (milliseconds) to sleep inside loop

        protected const int HTTP_PORT_DEFAULT = 8030;
        protected const int TCP_PORT_DEFAULT = 8031;
        private static Thread mWorkerThreadIncoming;
        private static WaitQueue mWorkerQueueIncoming;
        private static bool mIsWorkerThreadIncomingShutDown;

        private static Dictionary<Protocol, IApiListener> mListenersByProtocol = new Dictionary<Protocol, IApiListener>();

        private class ApiRequest
        {
            private Protocol mProtocolType;
            private object mHandler;
            private object mContext;
            private string mXmlIn;

            public ApiRequest(Protocol protocolType, object handler, object context, string xmlIn)
            {
                mProtocolType = protocolType;
                mHandler = handler;
                mContext = context;
                mXmlIn = xmlIn;
            }

            public Protocol ProtocolType
            {
                get { return mProtocolType; }
                set { mProtocolType = value; }
            }

            public object Handler
            {
                get { return mHandler; }
                set { mHandler = value; }
            }

            public object Context
            {
                get { return mContext; }
                set { mContext = value; }
            }

            public string XmlIn
            {
                get { return mXmlIn; }
                set { mXmlIn = value; }
            }
        }

        #region "Public methods include: Main, Start, and Stop."
        /// <summary>
        /// The Main function.
        /// </summary>
        public static void Main(string[] args)
        {
            // Attach to application events.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);

            Start();
            Console.WriteLine("Press any key to exit...");
            Console.ReadKey();
            Stop();
        }

        public static void Start()
        {

            // Start the worker thread for Incoming requests
            StartWorkerThread();

            // Index assignment replaces any listener already stored for the protocol, but
            // StartListening attaches handlers to every stored listener again.
            mListenersByProtocol[Protocol.Http] = new ApiHttpListener(string.Format("http://*:{0}/", GetPort(Protocol.Http)));
            mListenersByProtocol[Protocol.Socket] = new ApiSocketListener(GetPort(Protocol.Socket));

            // Both ApiHttpListener, and ApiSocketListener, can handle starting listing
            // anywhere, so we'll stick to just using the IApiListener declared type (above) for them,
            // and avoid the need for type-specific code for starting them up with their protocols
            StartListening();
        }

        public static void Stop()
        {
            StopListening();
            ShutdownWorkerThread();
        }
        #endregion

        #region "Non public methods

        /// <summary>
        /// Enumerate the ApiListener instances, and defines their event handlers and goes into listening mode.
        /// </summary>      
        private static void StartListening()
        {
            Console.WriteLine("Starting listeners...");
            foreach (IApiListener apiListener in mListenersByProtocol.Values)
            {
                apiListener.ReceiveComplete += new ReceiveCompleteHandler(HandleReceiveComplete);
                apiListener.LoggingRequested += new LoggingRequestedHandler(HandleLoggingRequested);
                apiListener.StartListening();
                if (apiListener is ApiHttpListener)
                {
                    ApiHttpListener httpApiListener = apiListener as ApiHttpListener;
                    Console.WriteLine(string.Format("ApiListener started listening: {0}",
                        httpApiListener != null && !string.IsNullOrEmpty(httpApiListener.FirstPrefix)
                            ? httpApiListener.FirstPrefix
                            : "null listener or URI"));
                }
                else if (apiListener is ApiSocketListener)
                {
                    ApiSocketListener tcpApiListener = apiListener as ApiSocketListener;
                    Console.WriteLine(string.Format("ApiListener started listening: protocol {0} on port {1}",
                        apiListener.SupportedProtocol,
                        tcpApiListener != null
                            ? tcpApiListener.Port.ToString()
                            : "null listener"));
                }
            }
        }

        /// <summary>
        /// Stop listening on all ApiListener objects, and remove event handlers
        /// that were added in the StartListening method.
        /// </summary>
        private static void StopListening()
        {
            Console.WriteLine("Stopping listeners...");
            foreach (IApiListener apiListener in mListenersByProtocol.Values)
            {
                apiListener.StopListening();
                apiListener.ReceiveComplete -= new ReceiveCompleteHandler(HandleReceiveComplete);
                apiListener.LoggingRequested -= new LoggingRequestedHandler(HandleLoggingRequested);
            }
            // Clearing drops the listener instances, so after Stop a new Start must rebuild them;
            // GetListener returns null until then.
            if (mListenersByProtocol.Count > 0)
            {
                mListenersByProtocol.Clear();
            }
        }

        /// <summary>
        /// THe worker thread for the incomingrequests queue.
        /// </summary>
        private static void WorkerThreadForIncomingRequests()
        {
            lock (mWorkerQueueIncoming)
            {
                // The worker holds the queue lock for its whole life, so any other code that locks
                // mWorkerQueueIncoming blocks until the worker exits. The loop ends when WaitPeek
                // yields null or the shutdown flag is set.
                ApiRequest apiRequest = mWorkerQueueIncoming.WaitPeek() as ApiRequest;
                while (apiRequest != null && mIsWorkerThreadIncomingShutDown == false) //Code for exiting thread
                {
                    Console.WriteLine("Worker thread is processing queue of incoming request...");
                    try
                    {
                        HandleIncomingRequest(apiRequest);
                        // Dequeue runs only after HandleIncomingRequest returns, so if handling
                        // throws, the request stays at the head. The next WaitPeek then returns
                        // the same request and retries it every SLEEP_BETWEEN milliseconds.
                        mWorkerQueueIncoming.Dequeue(); // We take it off the queue once it has been handled
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("ERROR: " + Environment.NewLine + ex);
                    }
                    finally
                    {
                        // Peeking in finally makes the next loop test see the current queue head
                        // whether or not handling succeeded.
                        apiRequest = mWorkerQueueIncoming.WaitPeek() as ApiRequest;
                    }
                    Thread.Sleep(SLEEP_BETWEEN);
                }
            }
        }

        private static void StartWorkerThread()
        {
            Console.WriteLine("Starting worker threads...");
            // A second Start while the worker exists keeps the existing queue and thread rather
            // than replacing them.
            if (mWorkerThreadIncoming == null)
            {
                mWorkerQueueIncoming = new WaitQueue();
                mIsWorkerThreadIncomingShutDown = false;
                mWorkerThreadIncoming = new Thread(WorkerThreadForIncomingRequests);
                mWorkerThreadIncoming.IsBackground = true;
                mWorkerThreadIncoming.Name = "HDAPIWorkerThreadIncoming";
                mWorkerThreadIncoming.Start();
            }
        }

        private static void ShutdownWorkerThread()
        {
            Console.WriteLine("Stopping worker threads...");
            if (mWorkerThreadIncoming != null)
            {
                // The queue is disposed before the flag is set, so Dispose is what can wake a
                // worker blocked in WaitPeek. Join waits at most 500 ms, and the thread is a
                // background thread, so a worker still running will not keep the process alive.
                mWorkerQueueIncoming.Dispose();
                mWorkerThreadIncoming.Join(500);
                // The flag is set only after the join has timed out or finished, so it stops the
                // loop only if the worker is still running at that point.
                mIsWorkerThreadIncomingShutDown = true;
                mWorkerThreadIncoming = null;
            }
        }

        private static void HandleIncomingRequest(ApiRequest request)
        {

            string dateAndTime;
            dateAndTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            Console.WriteLine("INCOMING MESSAGE RECEIVED at "
                + dateAndTime
                + Environment.NewLine
                + request.XmlIn);
            string responseXml = string.Empty;
            List<String> errorMessages = new List<string>();
            List<string> prefixedProtocolNames = new List<string>();
            try
            {
                // If building the XML throws, responseXml stays empty, and the client still gets a
                // reply, with an empty body.
                responseXml = GenerateResponseXML();
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR: " + Environment.NewLine + ex);
            }


            try
            {
                Console.WriteLine("Sending an acknowledgement response...");
                // No reply is sent when the request's protocol has no listener registered, for
                // example after Stop has cleared the dictionary.
                if (GetListener(request.ProtocolType) != null)
                {
                    // Respond to Http request.
                    if (request.ProtocolType == Protocol.Http)
                    {
                        RespondXmlHttp(request.Handler, request.Context, responseXml);
                    }

                    // Respond to Socket request.
                    else if (request.ProtocolType == Protocol.Socket)
                    {
                        RespondXmlTcp(request.Handler, request.Context, responseXml);
                    }
                    else
                    {
                        Console.WriteLine("Unknown Protocol");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR:" + Environment.NewLine + ex);
            }
        }


        /// <summary>
        /// This method receives the event from the ApiListener object that goes into a waiting queue to receive the next Xml;
        /// everytime a new message is received, this event get fired, and the message is received.
        /// </summary>
        private static void HandleReceiveComplete(IApiListener listener, object handler, object context, string data)
        {
            Console.WriteLine("Starting  HandleReceiveComplete...");
            // Called on the listener's thread. Only enqueuing is done here so the listener is not
            // held up while the worker logs and replies.
            mWorkerQueueIncoming.Enqueue(new ApiRequest(listener.SupportedProtocol, handler, context, data));
        }

        /// <summary>
        /// Handles the logging requests raised by the ApiListener objects.
        /// </summary>
        private static void HandleLoggingRequested(bool isDebug, string message, params object[] stringParams)
        {
            Console.WriteLine("Starting  HandleLoggingRequested...");
        }
        #endregion

        /// <summary>
        /// Retrieves a specific ApiListener object by protocol.
        /// </summary>
        /// <param name="protocol">The requested protocol.</param>
        /// <returns>The requested ApiListener object.</returns>
        private static IApiListener GetListener(Protocol protocol)
        {
            IApiListener listener;
            if (!mListenersByProtocol.TryGetValue(protocol, out listener))
            {
                return null;
            }
            return listener;
        }

        private static string GenerateResponseXML()
        {
            XElement responseXmlHeader =
                    ResponseXmlBuilder.GetRootXml(
                        null,
                        null);

            // establish the XML content that will be returned
            XElement acknowledgementXml = new XElement("acknowledgement", "ACKNOWLEDGEMENT");

            responseXmlHeader.Add(acknowledgementXml);
            return ResponseXmlBuilder.ToUTF8(responseXmlHeader);


        }

        private static string GetValidationMessageFromException(Exception exception, string apiRequestXml)
        {
            //NOTE: when schema validation fails, the message in e points to the last position on the line
            string message = exception.Message;
            Exception inner;
            for (inner = exception.InnerException; inner != null; inner = inner.InnerException)
                message += (Environment.NewLine + inner.Message);

            int lineNumber = 0;
            int linePosition = 0;
            XmlSchemaException schemaValidationException = exception as XmlSchemaException;
            XmlException xmlException = exception as XmlException;
            if (schemaValidationException != null)
            {
                lineNumber = schemaValidationException.LineNumber;
                linePosition = schemaValidationException.LinePosition;
            }
            // When both casts succeed, the XmlException position is the one used, because it is
            // applied second.
            if (xmlException != null)
            {
                lineNumber = xmlException.LineNumber;
                linePosition = xmlException.LinePosition;
            }

            if (schemaValidationException != null || xmlException != null)
            {
                string fragment;

                using (var reader = new StringReader(apiRequestXml))
                {
                    //get whole line
                    for (int lineCounter = 1;
                        lineCounter < lineNumber && reader.ReadLine() != null;
                        lineCounter++)
                    {
                    }
                    fragment = reader.ReadToEnd();

                    // The fragment is cut to linePosition + 20 characters, with a floor of 60. For
                    // example, position 10 gives max(30, 60) = 60 characters, and position 100
                    // gives 120.
                    int limit = Math.Max(linePosition + 20, 60); //show at least 60 chars for brackets in msg
                    if (!String.IsNullOrEmpty(fragment))
                    {
                        if (fragment.Length > limit)
                            fragment = fragment.Remove(limit);
                        fragment = fragment.Trim();
                    }
                }
                if (!String.IsNullOrEmpty(fragment))
                    message = String.Format("{0}\r\n({1}......)", message, fragment); //display invalid element
            }
            return message;
        }

        private static void RespondXmlHttp(
            object handler, object context, string data)
        {
            // The reply is skipped when handler is not an HttpListener or context is not an
            // HttpListenerResponse.
            HttpListener listener = handler as HttpListener;
            HttpListenerResponse response = context as HttpListenerResponse;

            if (listener != null && response != null)
            {
                try
                {
                    byte[] buffer = System.Text.Encoding.UTF8.GetBytes(data);
                    // ContentLength64 is set before anything is written to OutputStream, as
                    // HttpListenerResponse expects. It is set from the encoded byte count, not the
                    // string length.
                    response.ContentLength64 = buffer.Length;
                    response.ContentType = "text/xml";

                    System.IO.Stream output = response.OutputStream;
                    output.Write(buffer, 0, buffer.Length);
                    // Closing the output stream finishes the HTTP response.
                    output.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
        }

        /// <summary>
        /// Responds back from the web service using a socket.
        /// </summary>      
        public static void RespondXmlTcp(
            object handler,
            object context,
            string data)
        {
            if (handler is Socket)
            {
                // Define a new TCP buffer so we can send the appropriate content.
                byte[] contentXmlTcpBytes = Encoding.UTF8.GetBytes(data);
                // The array must be large enough to fit the signature (16 bytes), the length of the content (4 bytes),
                // and the content bytes.

                byte[] tcpBuffer = new byte[20 + contentXmlTcpBytes.Length];

                using (var ms = new MemoryStream(tcpBuffer)) //write out all data into array
                {
                    using (var writer = new BinaryWriter(ms))
                    {
                        writer.Write(API.Common.HDAPI.API_RESPONSE_SIGNATURE.ToByteArray()); // send the response signature first
                        // BinaryWriter writes an int as 4 little-endian bytes, and this length
                        // counts UTF-8 bytes, not characters.
                        writer.Write(contentXmlTcpBytes.Length); // write the length of the contentXMLBytes to the stream, so that the receiver can tell where to stop reading   
                        writer.Write(contentXmlTcpBytes);

                    }
                }

                // Free up memory needed for the XML strings, now that we've established tcpBuffer
                contentXmlTcpBytes = null;

                // Begin sending the data asynchronously.
                ((Socket)handler).BeginSend(tcpBuffer, 0, tcpBuffer.Length, 0, new AsyncCallback(SendCallback), handler);
            }

        }

        /// <summary>
        /// SendCallback() method.
        /// </summary>
        private static void SendCallback(IAsyncResult ar)
        {
            Socket handler = (Socket)ar.AsyncState;
            // EndSend throws here if the send failed. It runs on a thread-pool callback, so the
            // exception is caught here and the socket is closed either way.
            try
            {
                handler.EndSend(ar);
                handler.Shutdown(SocketShutdown.Both);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                handler.Close();
            }
        }

        private static string RespondXmlHttp(string url, string xmlIn, string user, string pwd, string domain)
        {
            Guid API_REQUEST_SIGNATURE = new Guid("{3927FD3A-E0B5-4194-9246-6562A194AF11}");
            int timeoutMinutes = 0;
            String API_REQUEST_HEADER = "API_REQUEST_SIGNATURE";
            string xmlOut = string.Empty;


            HttpWebRequest req;
            Stream stream;


            req = (HttpWebRequest)WebRequest.Create(url);

            if (!String.IsNullOrEmpty(user)) // not sure how else to determine whether the Network Credential is necessary; Assumes only substantive username hold value
            {
                req.Credentials = new NetworkCredential(user, pwd, domain);
            }

            req.ContentType = "text/xml";
            // ContentLength is set from the UTF-8 byte count of the request body.
            byte[] requestBytes = Encoding.UTF8.GetBytes(xmlIn);
            req.ContentLength = requestBytes.Length;
            req.Method = "POST";
            req.AllowWriteStreamBuffering = true;
            req.Headers[API_REQUEST_HEADER] = API_REQUEST_HEADER;

            if (timeoutMinutes > 0)
                req.Timeout = timeoutMinutes * 60 * 1000;

            stream = req.GetRequestStream();
            stream.Write(requestBytes, 0, requestBytes.Length);
            stream.Close();

            // obtain the response
            HttpWebResponse response = (HttpWebResponse)req.GetResponse();
            stream = response.GetResponseStream();

            using (BinaryReader reader = new BinaryReader(stream))
            {
                // The buffer is sized from the response's ContentLength; without one (-1, e.g. a
                // chunked reply) the response is read to its end.
                int responseContentLength = (int)response.ContentLength;
                if (responseContentLength < 0)
                    xmlOut = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                else
                {
                    byte[] bytes = new byte[responseContentLength];
                    int pos = 0;
                    while (pos < responseContentLength)
                    {
                        int read = reader.Read(bytes, pos, responseContentLength - pos);
                        if (read == 0)
                            throw new EndOfStreamException("Connection closed before the response was complete.");
                        pos += read;
                    }
                    xmlOut = Encoding.UTF8.GetString(bytes, 0, pos); //truncate in case over-read
                }

            }

            response.Close();
            stream.Close();

            return xmlOut;
        }

        private static int GetPort(Protocol protocol)
        {
            int portSetting;

            string settingValue = null;
            string settingName = null;

            if (protocol == Protocol.Socket)
            {
                settingName = "tcpPort";
            }
            else
            {
                settingName = "httpPort";
            }

            // A setting that is absent, or present but unparsable or outside 0–65535, falls
            // back to the default port.
            if (ConfigurationManager.AppSettings[settingName] != null)
            {
                settingValue = ConfigurationManager.AppSettings[settingName];
                if (!string.IsNullOrEmpty(settingValue) && int.TryParse(settingValue, out portSetting)
                    && portSetting >= 0 && portSetting <= 65535)
                {
                    return portSetting;
                }

                // If we're here, invalid setting was in config file
                if (protocol == Protocol.Http)
                {
                    return HTTP_PORT_DEFAULT;
                }
                else if (protocol == Protocol.Socket)
                {
                    return TCP_PORT_DEFAULT; // return default
                }
            }
            return protocol == Protocol.Socket ? TCP_PORT_DEFAULT : HTTP_PORT_DEFAULT; // no setting in the config file for this
        }

        #region "Event handler code"

        /// <summary>
        /// CancelEventHandler event handler.
        /// </summary>
        private static void CancelEventHandler(object sender, ConsoleCancelEventArgs args)
        {
            Console.WriteLine("{0}Operation has been interrupted.", Environment.NewLine);
            Console.WriteLine("  Key pressed: {0}", args.SpecialKey);
            Console.WriteLine("  Cancel property: {0}", args.Cancel);
            // Set the Cancel property to true to prevent process termination.
            Console.WriteLine("Setting the Cancel property to true...");
            // Setting Cancel to true keeps Ctrl+C from ending the process, so Stop runs and the
            // console stays open.
            args.Cancel = true;
            Stop();
        }

        private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            Console.WriteLine("This console application is exiting...");
            // Stop can run twice, once after the key press in Main and again here at exit. The
            // second call finds an empty dictionary and a null thread.
            Stop();
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            Exception ex = (Exception)args.ExceptionObject;
            Console.WriteLine("Runtime terminating due to uncaught exception: IsTerminating={0}", args.IsTerminating);
            Console.WriteLine("Exception Actual Type: " + ex.GetType().FullName);
            Console.WriteLine("Uncaught exception: " + ex.Message);
            Console.WriteLine("Exception Actual Type: " + ex.StackTrace);
            Console.WriteLine("Press any key to continue...");
            // ReadKey blocks the terminating thread until a key is pressed, so the exception
            // output stays on screen before the runtime ends the process.
            Console.ReadKey();
        }
        #endregion

    }
}
