/*
 * Runs an XML API server that takes requests from HTTP, TCP or ASP.NET listeners, records each one
 * in the API database and processes them one at a time on a background worker thread. Listener
 * callbacks parse and validate a request, answer status and saved-response queries at once, and
 * reject duplicate IDs. Other requests are saved and queued, and async callers get an immediate
 * acknowledgement. The worker pops each request, builds its response and sends it to a response
 * receiver or back through the original listener. Database writes of request and response XML run
 * on thread-pool callbacks, each serialized by its own lock, and fall back to files on disk if
 * they fail. Start must run before any traffic and Stop tears down listeners before the worker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using TalvoNix.API.Common;
using TalvoNix.API.Data;
using TalvoNix.API.Server.Extensions;
using TalvoNix.NetworkServices.Common;
using TalvoNix.ServiceProviders.Api;
using TalvoNix.ServiceProviders.BidBuild;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.API.Server
{
    /// <summary>
    /// Process-wide singleton reached through Instance; the private constructor stops any other
    /// instance, so listeners, the queue and the worker thread are shared by every caller.
    /// </summary>
    public class APIServer
    {
        /// <summary>
        /// Pause in milliseconds after each queue item, applied as the for-loop increment in
        /// WorkerThreadProc, so at most about ten requests are handled per second.
        /// </summary>
        private const int SLEEP_BETWEEN = 100;
        public static readonly APIServer Instance = new APIServer();
        /// <summary>
        /// Static locks: one serializes request-XML saves, one serializes response saves, and one
        /// guards appends to a request's OtherErrors list, which the worker and thread-pool
        /// callbacks can touch at the same time.
        /// </summary>
        private static object mLockSaveRequestXmlToDatabase = new object();
        private static object mLockSaveResponseXmlToDatabase = new object();
        private static object mLockForAddingErrors = new object();

        private Thread mWorkerThread;
        /// <summary>
        /// One listener per protocol; a later assignment for the same protocol replaces the earlier
        /// one, and StopListening empties the map.
        /// </summary>
        private readonly Dictionary<Protocol, IApiListener> mListenersByProtocol = new Dictionary<Protocol, IApiListener>();
        /// <summary>
        /// Shared between listener callback threads, which Enqueue, and the worker thread, which
        /// peeks and dequeues; it is recreated on every worker start.
        /// </summary>
        private WaitQueue mWorkerQueue;
        /// <summary>
        /// Read by the worker loop and set only after the Join in ShutdownWorkerThread.
        /// </summary>
        private bool mIsWorkerThreadShutDown;

        private APIServer()
        {
        }

        #region public methods

        public void Start(bool isAspNetHosted = false)
        {
            StartWorkerThread();

            //check the config file for an HTTP setting
            var httpSection = System.Configuration.ConfigurationManager.GetSection("HDAPI/httpConfig") as IDictionary;
            if (httpSection != null)
            {
                int port = GetPort(httpSection);
                if (port > -1)
                {
                    mListenersByProtocol[Protocol.Http] = new ApiHttpListener(String.Format("http://+:{0}/", port));
                }
            }
            //check the config file for a TCP/IP setting
            var tcpSection = System.Configuration.ConfigurationManager.GetSection("HDAPI/tcpConfig") as IDictionary;
            if (tcpSection != null)
            {
                int port = GetPort(tcpSection);
                if (port > -1)
                {
                    mListenersByProtocol[Protocol.Tcp] = new ApiSocketListener(port);
                }
            }

            // The ASP.NET listener needs no config section and is added only when the caller says
            // the server is hosted in ASP.NET.
            if (isAspNetHosted)
            {
                mListenersByProtocol[Protocol.AspNet] = new AspNetApiListener();
            }
            
            StartListening();
        }

        /// <summary>
        /// Listeners are stopped before the worker so that no new request can be queued after the
        /// queue is disposed. Because both steps reset their state, a later Start builds a new
        /// queue, thread and listener set.
        /// </summary>
        public void Stop()
        {
            StopListening();
            ShutdownWorkerThread();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handlers are attached before StartListening so no receive event can fire without a
        /// subscriber; only HTTP and socket listeners log where they listen.
        /// </summary>
        private void StartListening()
        {
            // start the listeners
            foreach (var listener in mListenersByProtocol.Values)
            {
                listener.ReceiveComplete += HandleReceiveComplete;
                listener.LoggingRequested += HandleLoggingRequested;
                listener.StartListening();
                if (listener is ApiHttpListener)
                {
                    var httpListener = (ApiHttpListener)listener;
                    LogManager.Log(Level.Info, "Listening on {0}", httpListener.FirstPrefix ?? "null HTTP URI");
                }
                else if (listener is ApiSocketListener)
                {
                    var socketListener = listener as ApiSocketListener;
                    LogManager.Log(Level.Info, "Listening on {0} {1}", listener.SupportedProtocol, socketListener.Port);
                }
            }
        }

        /// <summary>
        /// Unsubscribes after stopping each listener and then clears the map, so a following Start
        /// does not attach the handlers twice to old listeners.
        /// </summary>
        private void StopListening()
        {
            // stop the listeners
            foreach (var listener in mListenersByProtocol.Values)
            {
                listener.StopListening();
                listener.ReceiveComplete -= HandleReceiveComplete;
                listener.LoggingRequested -= HandleLoggingRequested;
            }
            this.mListenersByProtocol.Clear();
        }

        /// <summary>
        /// Peek-then-dequeue keeps the current request at the head of the queue while HandleRequest
        /// runs and removes it only after that returns; if HandleRequest throws, the item is not
        /// dequeued and the next WaitPeek sees it again. The loop runs while WaitPeek yields an
        /// ApiRequest and the shutdown flag is clear.
        /// </summary>
        private void WorkerThreadProc()
        {
            var request = mWorkerQueue.WaitPeek() as ApiRequest;
            for ( ; request != null && !mIsWorkerThreadShutDown; Thread.Sleep(SLEEP_BETWEEN))
            {
                try
                {
                    HandleRequest(request);
                    mWorkerQueue.Dequeue();
                }
                catch (Exception ex)
                {
                    LogManager.Log(ex);
                }
                finally
                {
                    // Clearing the variable first means that if WaitPeek throws, the loop
                    // condition sees null and the thread ends instead of handling the old request
                    // again.
                    request = null;
                    request = mWorkerQueue.WaitPeek() as ApiRequest;
                }
            }
        }

        /// <summary>
        /// Starts the worker thread for processing XML requests.
        /// </summary>
        private void StartWorkerThread()
        {
            // Guarded so repeated Start calls do not spawn a second worker; a background thread
            // does not keep the process alive on its own.
            if (mWorkerThread == null)
            {
                mWorkerQueue = new WaitQueue();
                mIsWorkerThreadShutDown = false;
                mWorkerThread = new Thread(WorkerThreadProc);
                mWorkerThread.IsBackground = true;
                mWorkerThread.Name = "APIWorkerThread";
                // Gives the worker the culture chosen by ThreadCultureHelper, so culture-sensitive
                // formatting during processing does not depend on the operating system default.
                ThreadCultureHelper.AssignCulture(this.mWorkerThread);
                mWorkerThread.Start();
            }
        }

        /// <summary>
        /// Stops the worker thread for processing XML requests.
        /// </summary>
        private void ShutdownWorkerThread()
        {
            if (mWorkerThread != null)
            {
                // The queue is disposed first to release the worker from WaitPeek; Join waits at
                // most 500 ms, after which the thread reference is dropped whether or not the
                // thread has ended.
                mWorkerQueue.Dispose();
                mWorkerThread.Join(500);
                mIsWorkerThreadShutDown = true;
                mWorkerThread = null;
            }
        }

        /// <summary>
        /// Processes the request based on what protocol created the request.
        /// </summary>
        /// <param name="request"></param>
        private void HandleRequest(ApiRequest request)
        {
            // First phase builds the response: valid requests are marked Processing and run
            // through APIXmlProcessor, and invalid ones get an error document built from their
            // validation and other errors.
            try
            {
                if (!request.HasValidationErrors)
                {
                    UpdateProcessStatusinDatabase(request, ProcessStatus.Processing);
                    request.Response = APIXmlProcessor.Process(request.XmlIn);
                }
                else
                {
                    request.Response = GenerateErrorResponse(request, request.ValidationErrors);
                }

                //update the database but defer until everything else is done
                ThreadPool.QueueUserWorkItem(SaveResponseToDatabase, request);
            }
            catch (Exception ex)
            { 
                LogErrorMessages(request, ex, null, UIContent.ApiErrorGeneralError, String.Format("ERROR for request: {0}", request.RequestID));
            }

            // Second phase delivers the response. A request with a valid response receiver and
            // client info goes to that receiver. Otherwise it goes back through the original
            // listener unless something has already been sent, as with an async request that got
            // its RequestReceived acknowledgement. Such an async request gets no second message
            // here, and its result is fetched later with a GetSavedResponse request.
            try
            {
                //quit early if there's a response receiver
                if (request.HasValidResponseReceiver && request.ResponseClientInfo != null)
                {
                    try
                    {
                        SendResponseToResponseReceiver(request);
                    }
                    catch (Exception ex)
                    {
                        LogErrorMessages(request, ex, null, UIContent.ApiErrorGeneralError, String.Format("ERROR in sending response to response receiver.  Is your server {0} running and listening on port {1}?", request.ResponseClientInfo == null ? "-" : request.ResponseClientInfo.ResponseURI, request.ResponseClientInfo == null ? "-" : request.ResponseClientInfo.Port.ToString(CultureInfo.InvariantCulture)));
                        UpdateResponseStatusinDatabase(request, ResponseStatus.SentToResponseReceiverFail);
                    }
                }
                else
                {
                    if (!request.HasResponseBeenSentToCallingClient)
                    {
                        try
                        {
                            SendResponseViaListener(request);
                        }
                        catch (Exception ex)
                        {
                            LogErrorMessages(request, ex, null, UIContent.ApiErrorGeneralError, "ERROR in sending response to the calling client");
                            UpdateResponseStatusinDatabase(request, ResponseStatus.SentToCallingClientFail);
                        }
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                LogErrorMessages(request, ex, null, UIContent.ApiErrorDatabaseError, String.Format("ERROR updating database with response status: {0}", request.RequestID));
            }
            catch (Exception ex)
            {
                // Records the failed send status on a best-effort basis; a database failure here
                // is logged on its own so the original exception is still logged below.
                try
                {
                    UpdateResponseStatusinDatabase(request, ResponseStatus.SentToCallingClientFail);
                }
                catch (Exception ex1)
                {
                    LogErrorMessages(request, ex1, null, UIContent.ApiErrorDatabaseError, String.Format("ERROR saving to database the response status 'Response Sent Failure': {0}", request.RequestID));
                }

                LogErrorMessages(request, ex, null, UIContent.ApiErrorGeneralError, String.Format("ERROR in either sending response via HTTP/TCP or in saving to database a response status: {0}", request.RequestID));
            }
        }

        /// <summary>
        /// Handles receiving communication via TCP or HTTP.
        /// </summary>
        private void HandleReceiveComplete(IApiListener listener, object handler, object context, string data)
        {
            bool isException = false;
            ApiRequest request = null;

            try
            {
                // request XML parsing happens in the ApiRequest ctor
                request = new ApiRequest(listener.SupportedProtocol, handler, context, data);

                // check if this is a GetStatus request
                if (request.IsGetStatusUpdateRequest && !request.HasValidationErrors)
                {
                    // Status and saved-response queries never get a database row of their own, so
                    // they are answered immediately with updateStatusInDb false and never reach
                    // the queue.
                    QueryDatabaseForRequestStatus(request, request.RequestID);
                    SendResponseViaListener(request, false);
                    return;
                }

                // check if this is a GetSavedResponse request
                if (request.IsGetSavedResponseRequest && !request.HasValidationErrors)
                {
                    QueryDatabaseForSavedResponse(request, request.RequestID);
                    SendResponseViaListener(request, false);
                    return;
                }

                // check that the ID isn't already in the database
                if (HDApiDataAccess.IsRequestIDInDatabase(request.RequestID))
                {
                    request.Response = GenerateDuplicateRequestResponse(request);
                    SendResponseViaListener(request, false);
                    return;
                }

                // Write incoming request to database only if it wasn't a GetStatus request
                SaveInitialEntryToDatabase(request);

                // if it is an Async request, send initial response
                // if it isn't an async request, continue on
                if (request.IsAsync && !request.HasValidationErrors)
                {
                    // Async requests get a RequestReceived acknowledgement now, which also sets
                    // HasResponseBeenSentToCallingClient so the worker does not reply through the
                    // listener again. Requests with validation errors skip this and get their
                    // error response from the worker.
                    request.Response = GenerateReceivedResponseXML(request, request.ValidationErrors);
                    SendResponseViaListener(request);
                }

                // Requests with validation errors are queued too, so the worker builds and sends
                // their error response and records their completion.
                mWorkerQueue.Enqueue(request);

                try
                {
                    // The Queued status is written only for valid requests, and a failure here is
                    // logged but does not undo the enqueue.
                    if (!request.HasValidationErrors)
                    {
                        UpdateProcessStatusinDatabase(request, ProcessStatus.Queued);
                    }
                }
                catch (Exception exception)
                {
                    LogManager.Log(Level.Exception, String.Format("ERROR in updated API database with process status of Queued: {0}", request.RequestID));
                    LogManager.Log(Level.Exception, exception);
                }
                finally
                {
                    //save this in a non-blocking fashion...nobody cares if this progresses any further and the database isn't time sensitive like the bulk mailer
                    ThreadPool.QueueUserWorkItem(SaveRequestXmlToDatabase, request);
                }
            }
            catch (ApplicationException exception)
            {
                isException = true;
                LogManager.Log(Level.Exception, "ERROR in handling new incoming request.", listener, handler, context, data);
                LogManager.Log(Level.Exception, exception);
                try
                {
                    // Connection failures are told apart only by this message text, which selects
                    // the more specific error message.
                    if (exception.Message.Contains("error occurred while establishing a connection to SQL Server"))
                    {
                        // The finally block sends its own general-error response; the Response set
                        // in these catch blocks only stays on the request object. If the
                        // constructor threw, request is null and this line throws into the inner
                        // catch.
                        request.Response = GenerateErrorResponse(request, "ERROR in connecting to SQL Server.  Is SQL Server running?");
                    }
                    else
                    {
                        request.Response = GenerateErrorResponse(request, "ERROR in handling new incoming request.");
                    }
                }
                catch (Exception ex1)
                {
                    LogManager.Log(Level.Exception, "ERROR in sending response during error handling for new incoming request.", listener, handler, context, data);
                    LogManager.Log(Level.Exception, ex1);
                }

            }
            catch (Exception exception)
            {
                isException = true;
                LogManager.Log(Level.Exception, "ERROR in handling new incoming request.", listener, handler, context, data);
                LogManager.Log(Level.Exception, exception);
                try 
                {
                    request.Response = GenerateErrorResponse(request, "ERROR in processing new request.  See previous log entry for details.");
                }
                catch (Exception ex1) 
                {
                    LogManager.Log(Level.Exception, "ERROR in sending response during error handling for new incoming request.", listener, handler, context, data);
                    LogManager.Log(Level.Exception, ex1);
                }
            }
            finally
            {
                try
                {
                    // Sends one fallback error message only when an exception occurred and nothing
                    // has reached the caller yet. When the request could not be built, no
                    // RequestID exists, so a default Guid string stands in.
                    if (isException && (request == null || !request.HasResponseBeenSentToCallingClient))
                    {
                        string exeptionResponse;
                        
                        if (request != null)
                        {
                            exeptionResponse = this.GenerateErrorResponse(request, String.Format(UIContent.ApiErrorGeneralError, request.RequestID));
                        }
                        else
                        {
                            Guid requestID = new Guid();
                            exeptionResponse = this.GenerateErrorResponse(requestID.ToString(), String.Format(UIContent.ApiErrorGeneralError, Guid.Empty));
                        }

                        if (listener != null)
                        {
                            listener.Send(handler, context, exeptionResponse);
                        }
                        if (request != null)
                        {
                            request.HasResponseBeenSentToCallingClient = true;
                        }
                    }
                }
                //catch any exceptions and silently fail (everything should have been logged by now)
                catch
                {
                }
            }
        }

        /// <summary>
        /// Bridges listener log events to LogManager: debug messages at Debug level, everything
        /// else at Exception level.
        /// </summary>
        private void HandleLoggingRequested(bool isDebug, string message, params object[] stringParams)
        {
            if (isDebug)
            {
                LogManager.Log(Level.Debug, message, stringParams);
            }
            else
            {
                LogManager.Log(Level.Exception, message, stringParams);
            }
        }

        /// <summary>
        /// Writes each database error text with the request ID at Warn level; a null dictionary
        /// logs nothing, and any logging failure is swallowed so callers on error paths cannot be
        /// interrupted.
        /// </summary>
        private static void LogDatabaseQueryErrors(string requestID, Dictionary<DataErrorType, string> errors)
        {
             try
            {
                if (errors != null)
                {
                    errors.ForEach(item =>
                    {
                        LogManager.Log(Level.Warn, item.Value + ": " + requestID);
                    });
                }
            }
            catch 
            { 
                //ignore it 
            }
        }

        /// <summary>
        /// Logs the error messages.
        /// </summary>
        private void LogErrorMessages(ApiRequest request, Exception ex, Dictionary<DataErrorType, string> errors, string responseMessage, string logMessage)
        {
            lock (mLockForAddingErrors)
            {
                if (!String.IsNullOrEmpty(responseMessage))
                {
                    request.OtherErrors.Add(responseMessage);
                }

                if (errors != null)
                {
                    foreach(var error in errors.Values)
                    {
                        LogManager.Log(Level.Exception, error);
                    }
                }

                if (!String.IsNullOrEmpty(logMessage))
                {
                    LogManager.Log(Level.Exception, logMessage);
                }

                if (ex != null)
                {
                    LogManager.Log(Level.Exception, ex);
                }
            }
        }

        #region Database Methods

        /// <summary>
        /// Save a new entry into the database.
        /// </summary>
        /// <param name="request"></param>
        private bool SaveInitialEntryToDatabase(ApiRequest request)
        {
            // Inserts the request row, storing the response receiver's URI, username and
            // invariant-culture port when client info exists and nulls otherwise. It returns
            // whether the insert succeeded, and any error, returned or thrown, marks the request
            // with HasOtherErrors.
            Dictionary<DataErrorType, string> errors = null;
            bool didSaveToDatabase = false;
            try
            {
                if (request.ResponseClientInfo != null)
                {
                    didSaveToDatabase = HDApiDataAccess.InsertNewRequest(request.RequestID.ToString(), request.IsAsync, request.ResponseClientInfo.ResponseURI, request.ResponseClientInfo.Username, request.ResponseClientInfo.Port.ToString(CultureInfo.InvariantCulture), out errors);
                }
                else
                {
                    didSaveToDatabase = HDApiDataAccess.InsertNewRequest(request.RequestID.ToString(), request.IsAsync, null, null, null, out errors);
                }

                if (!didSaveToDatabase)
                {
                    // A false result with no exception is only logged at Warn level; processing of
                    // the request continues.
                    LogManager.Log(Level.Warn, "ERROR request not saved to the API database: {0}", request.RequestID.ToString());
                    LogDatabaseQueryErrors(request.RequestID.ToString(), errors);
                }

                if (errors != null && errors.Count > 0)
                {
                    request.HasOtherErrors = true;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                request.HasOtherErrors = true;
                LogErrorMessages(request, ex, errors, UIContent.ApiErrorDatabaseError, String.Format("ERROR saving initial entry to database: {0}", request.RequestID));
            }
            catch (Exception ex)
            {
                request.HasOtherErrors = true;
                LogErrorMessages(request, ex, errors, UIContent.ApiErrorDatabaseError, String.Format("ERROR saving initial entry to database: {0}", request.RequestID));
            }

            return didSaveToDatabase;
        }

        /// <summary>
        /// Does a query on the database for the request status
        /// </summary>
        /// <param name="request"></param>
        private void QueryDatabaseForRequestStatus(ApiRequest request, Guid RequestID)
        {
            string routerXml;

            try
            {
                routerXml = GetRequestStatusFromDatabase(request, RequestID);
            }
            catch (Exception ex)
            {
                request.HasOtherErrors = true;
                LogErrorMessages(request, ex, null, UIContent.ApiErrorDatabaseError, String.Format("ERROR getting status info from database: {0}", request.RequestID));
                routerXml = GenerateErrorResponseXML(request);
            }

            if (request != null)
            {
                request.Response = routerXml;
            }
        }

        /// <summary>
        /// Does a query on the database for a saved response
        /// </summary>
        /// <param name="request"></param>
        private void QueryDatabaseForSavedResponse(ApiRequest request, Guid RequestID)
        {
            string routerXml = string.Empty;

            try
            {
                routerXml = GetSavedResponseFromDatabase(request, RequestID);
            }
            catch (Exception ex)
            {
                request.HasOtherErrors = true;
                LogErrorMessages(request, ex, null, UIContent.ApiErrorDatabaseError, String.Format("ERROR getting saved response from database: {0}", request.RequestID));
                routerXml = GenerateErrorResponseXML(request);
            }

            if (request != null)
            {
                request.Response = routerXml;
            }
        }

        /// <summary>
        /// Saves the request XML to the database.
        /// </summary>
        private void SaveRequestXmlToDatabase(object context)
        {
            // lock the requests to save one at a time to ease the stress on the database
            lock (mLockSaveRequestXmlToDatabase)
            {
                ApiRequest request = (ApiRequest)context;
                Dictionary<DataErrorType, string> errors = null;
                try
                {
                    HDApiDataAccess.UpdateRequestXml(request.RequestID.ToString(), request.XmlIn, out errors);
                    if (errors != null && errors.Count > 0)
                    {
                        request.HasOtherErrors = true;
                    }
                }
                catch (Exception ex)
                {
                    request.HasOtherErrors = true;
                    LogErrorMessages(request, ex, errors, "Database error.  See log for more information.", String.Format("ERROR saving XML of request to database: {0}", request.RequestID));
                    // On failure the request XML is written to disk with a Request file name, so
                    // the input is not lost when the database is unavailable.
                    SaveXmlToDisk(request, true);
                }
            }
        }

        /// <summary>
        /// Saves the response XML to the database.
        /// </summary>
        private void SaveResponseToDatabase(object context)
        {
            lock (mLockSaveResponseXmlToDatabase)
            {
                ApiRequest request = (ApiRequest)context;
                Dictionary<DataErrorType, string> errors = null;
                try
                {
                    string response = request.Response;

                    // A refused record sets neither flag: its response says CompletedWithErrors.
                    if (request.HasValidationErrors || request.HasOtherErrors || (string)XElement.Parse(response).Element("Status") == nameof(ProcessStatus.CompletedWithErrors))
                    {
                        HDApiDataAccess.UpdateToCompleted(request.RequestID.ToString(), ProcessStatus.CompletedWithErrors, response, out errors);
                    }
                    else
                    {
                        HDApiDataAccess.UpdateToCompleted(request.RequestID.ToString(), ProcessStatus.Completed, response, out errors);
                    }
                    
                    if (errors != null && errors.Count > 0)
                    {
                        request.HasOtherErrors = true;
                    }
                }
                catch (Exception ex)
                {
                    request.HasOtherErrors = true;
                    LogErrorMessages(request, ex, errors, "Database error.  See log for more information.", String.Format("ERROR saving XML of response to database: {0}", request.RequestID));
                    SaveXmlToDisk(request, false);
                }
            }
        }

        /// <summary>
        /// Updates the process status in the API Server database
        /// </summary>
        private void UpdateProcessStatusinDatabase(ApiRequest request, ProcessStatus status)
        {
            Dictionary<DataErrorType, string> errors = null;
            try
            {
                HDApiDataAccess.UpdateProcessStatus(request.RequestID.ToString(), status, out errors);
                if (errors != null)
                {
                    LogManager.Log(Level.Warn, String.Format("ERROR updating process status of {0} for request: {1}", status, request.RequestID));
                }
                if (errors != null && errors.Count > 0)
                {
                    request.HasOtherErrors = true;
                }
            }
            catch (Exception ex)
            {
                request.HasOtherErrors = true;
                LogErrorMessages(request, ex, errors, UIContent.ApiErrorDatabaseError, String.Format("ERROR updating process status in database: {0}", request.RequestID));
            }
        }

        /// <summary>
        /// Updates the response status in the API Server database
        /// </summary>
        private void UpdateResponseStatusinDatabase(ApiRequest request, ResponseStatus status)
        {
            Dictionary<DataErrorType, string> errors = null;
            try
            {
                HDApiDataAccess.UpdateResponseStatus(request.RequestID.ToString(), status, out errors);
                if (errors != null)
                {
                    LogManager.Log(Level.Warn, String.Format("DATABASE ERROR updating response status to {0} for request: {1}", status, request.RequestID));
                    LogDatabaseQueryErrors(request.RequestID.ToString(), errors);
                }
                if (errors != null && errors.Count > 0)
                {
                    request.HasOtherErrors = true;
                }

            }
            catch (Exception ex)
            {
                request.HasOtherErrors = true;
                LogErrorMessages(request, ex, errors, UIContent.ApiErrorDatabaseError, String.Format("ERROR updating process status in database: {0}", request.RequestID));
            }
        }

        /// <summary>
        /// Gets a result from the database of what the status is for a particular guid..
        /// </summary>
        private string GetRequestStatusFromDatabase(ApiRequest request, Guid requestUID)
        {
            string routerXml;
            XElement xml;
            Dictionary<DataErrorType, string> errors = null;

            try
            {
                // Receives a query from an API caller asking for status information
                xml = ResponseXmlBuilder.GetRootXml();

                string requestID = requestUID.ToString();
                List<object[]> resultSet = HDApiDataAccess.SelectRequestInfo(requestUID, out errors);
                if (resultSet != null && resultSet.Count > 0)    // success sending response back to API caller
                {
                    if (errors == null || errors.Count < 1)
                    {
                        xml.Add(new XElement("RequestID", GetValue(requestID, resultSet[0][0])));
                        xml.Add(new XElement("TimeReceived", GetValue(requestID, resultSet[0][1])));
                        xml.Add(new XElement("TimeCompleted", GetValue(requestID, resultSet[0][5])));

                        // Columns 2 and 4 are cast straight to the enums, so their values must
                        // unbox to those enum types; if they do not, the exception is caught below
                        // and a generic error document is returned.
                        string valueOF2 = resultSet[0][2] == null || resultSet[0][2] is DBNull ? String.Empty : ((ProcessStatus)resultSet[0][2]).ToString();
                        xml.Add(new XElement("ProcessStatus", valueOF2));

                        string valueOF4 = resultSet[0][4] == null || resultSet[0][4] is DBNull ? String.Empty : ((ResponseStatus)resultSet[0][4]).ToString();
                        xml.Add(new XElement("ResponseStatus", valueOF4));
                        xml.Add(new XElement("TimeResponseSent", GetValue(requestID, resultSet[0][6])));
                        xml.Add(new XElement("IsAsync", GetValue(requestID, resultSet[0][3])));

                        routerXml = ResponseXmlBuilder.ToUTF8(xml);
                        return routerXml;
                    }
                }

                // Reached when no row came back or errors were returned. A returned error text
                // containing "DATABASE ERROR" yields a general database error response; otherwise
                // the document carries a Status message built from
                // UIContent.ApiErrorRequestStatusNot with the request ID.
                LogErrorMessages(request, null, errors, UIContent.ApiErrorDatabaseError, String.Format("ERROR getting request status from database for request: {0}", requestUID));
                string databaseErrorResponse = null;
                if (errors != null && errors.Count > 0)
                {
                    request.HasOtherErrors = true;
                    foreach (var error in errors.Values)
                    {
                        if (error.Contains("DATABASE ERROR"))
                        {
                            databaseErrorResponse = this.GenerateErrorResponse(request, UIContent.ApiErrorDatabaseError);
                            break;
                        }
                    }

                }

                if (String.IsNullOrEmpty(databaseErrorResponse))
                {
                    xml.Add(new XElement("Status", String.Format(UIContent.ApiErrorRequestStatusNot, request.RequestID)));
                    routerXml = ResponseXmlBuilder.ToUTF8(xml);
                }
                else
                {
                    routerXml = databaseErrorResponse;
                }
            }
            catch (Exception ex)
            {
                request.HasOtherErrors = true;
                LogErrorMessages(request, ex, errors, UIContent.ApiErrorDatabaseError, String.Format("ERROR getting request status from database for request: {0}", request.RequestID));
                routerXml = GenerateErrorResponseXML(request);
            }

            return routerXml;
        }

        /// <summary>
        /// Gets a result from the database of what the saved response is for a particular guid..
        /// </summary>
        private string GetSavedResponseFromDatabase(ApiRequest request, Guid requestUID)
        {
            string routerXml;
            XElement xml;
            Dictionary<DataErrorType, string> errors = null;

            try
            {
                // Receives a query from an API caller asking for status information
                xml = ResponseXmlBuilder.GetRootXml();

                string requestID = requestUID.ToString();
                List<object[]> resultSet = HDApiDataAccess.SelectRequestInfo(requestUID, out errors);
                LogDatabaseQueryErrors(requestID, errors);
                if (resultSet != null && resultSet.Count > 0)    // success sending response back to API caller
                {
                    if (errors == null || errors.Count < 1)
                    {
                        string processStatusString = resultSet[0][2] == null || resultSet[0][2] is DBNull ? String.Empty : ((ProcessStatus)resultSet[0][2]).ToString();

                        if (processStatusString == ProcessStatus.Completed.ToString())
                        {
                            // GetResponseXML can return null when its own query finds no row or
                            // returns errors, and that null becomes request.Response.
                            routerXml = GetResponseXML(request);
                        }
                        else
                        {
                            routerXml = ResponseXmlBuilder.ToUTF8(xml);
                        }
                        return routerXml;
                    }
                }

                LogErrorMessages(request, null, errors, UIContent.ApiErrorDatabaseError, String.Format("ERROR getting request response from database for request: {0}", requestUID));
                string databaseErrorResponse = null;
                if (errors != null && errors.Count > 0)
                {
                    request.HasOtherErrors = true;
                    foreach (var error in errors.Values)
                    {
                        if (error.Contains("DATABASE ERROR"))
                        {
                            databaseErrorResponse = this.GenerateErrorResponse(request, UIContent.ApiErrorDatabaseError);
                            break;
                        }
                    }

                }

                if (String.IsNullOrEmpty(databaseErrorResponse))
                {
                    routerXml = ResponseXmlBuilder.ToUTF8(xml);
                }
                else
                {
                    routerXml = databaseErrorResponse;
                }
            }
            catch (Exception ex)
            {
                request.HasOtherErrors = true;
                LogErrorMessages(request, ex, errors, UIContent.ApiErrorDatabaseError, String.Format("ERROR getting request status from database for request ID: {0}", request.RequestID));
                routerXml = GenerateErrorResponseXML(request);
            }

            return routerXml;
        }

        #region Get Response

        /// <summary>
        /// Reads the stored response XML from column 8 of the first row of SelectSingleRequest. It
        /// returns null when there is no row or any error was returned, and marks HasOtherErrors
        /// only in the error case.
        /// </summary>
        private string GetResponseXML(ApiRequest request)
        {
            Dictionary<DataErrorType, string> errors;
            List<object[]> resultSet = HDApiDataAccess.SelectSingleRequest(request.RequestID, out errors);
            LogDatabaseQueryErrors(request.RequestID.ToString(), errors);
            if (resultSet != null && resultSet.Count > 0)
            {
                if (errors == null || errors.Count < 1)
                {
                    string responseXML = GetValue(request.RequestID.ToString(), resultSet[0][8]);
                    return responseXML;
                }
            }
            if (errors != null && errors.Count > 0)
            {
                request.HasOtherErrors = true;
            }
            return null;
        }

        /// <summary>
        /// Turns a database cell into text: null and DBNull become an empty string, the two status
        /// enums become their names, and other values use ToString under the current thread
        /// culture. Any failure is logged and also gives an empty string.
        /// </summary>
        private string GetValue(string requestID, object item)
        {
            try
            {
                if (item == null || item is DBNull)
                {
                    return string.Empty;
                }

                if (item.GetType() == typeof(ProcessStatus))
                {
                    return ((ProcessStatus)item).ToString();
                }
                if (item.GetType() == typeof(ResponseStatus))
                {
                    return ((ResponseStatus)item).ToString();
                }

                return item.ToString();
            }
            catch (Exception ex)
            {
                LogManager.Log(Level.Exception, "ERROR getting value from database for Request ID: " + requestID, requestID, item);
                LogManager.Log(Level.Exception, ex);
            }
            return string.Empty;
        }

        #endregion

        #endregion

        /// <summary>
        /// Fallback store used when a database save fails. The file goes under an ApiRequests
        /// folder in the application base directory, which is created if missing. The name is the
        /// request ID as 32 hex digits without hyphens, then __Request__ or __Response__, then the
        /// current local time string with '/' and ':' replaced by '-', and .xml.
        /// </summary>
        private void SaveXmlToDisk(ApiRequest request, bool saveRequestOrResponse)
        {
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string filePath = string.Empty;
            string directory = System.IO.Path.Combine(baseDirectory, "ApiRequests" + "\\");
            if (!System.IO.Directory.Exists(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }
            string fileName = "Response";
            if (saveRequestOrResponse)
            {
                fileName = "Request";
            }
            fileName = request.RequestID.ToString("N") + "__" + fileName + "__" + DateTime.Now.ToLocalTime().ToString().Replace("/", "-").Replace(":", "-") + ".xml";
            filePath = System.IO.Path.Combine(directory, fileName);

            // The writer opens in append mode, so two failures in the same request and kind that
            // produce the same timestamp text add to one file.
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(filePath, true))
            {
                if (saveRequestOrResponse)
                {
                    writer.Write(request.XmlIn);
                }
                else
                {
                    writer.Write(request.Response);
                }
            }
        }

        /// <summary>
        /// Returns null rather than throwing when no listener is registered for the protocol, for
        /// example a TCP request arriving after Stop has cleared the map.
        /// </summary>
        private IApiListener GetListener(Protocol protocol)
        {
            IApiListener listener;

            if (mListenersByProtocol.TryGetValue(protocol, out listener))
            {
                return listener;
            }

            return null;
        }

        /// <summary>
        /// Reads a port # value from the config section.
        /// </summary>
        /// <param name="configSection"></param>
        /// <returns></returns>
        private int GetPort(IDictionary configSection)
        {
            if (configSection != null)
            {
                var portStr = configSection["port"] as string;
                if (!String.IsNullOrEmpty(portStr))
                {
                    int port;
                    if (Int32.TryParse(portStr, out port) && port >= 0 && port <= ushort.MaxValue)
                    {
                        return port;
                    }
                    LogManager.Log(Level.Exception, "Invalid port '{0}' specified", portStr);
                }
            }

            return -1;
        }

        /// <summary>
        /// When updateStatusInDb is true, the send is bracketed by SentToCallingClient before and
        /// SentToCallingClientSuccess after. If Send throws, neither the success status nor the
        /// sent flag is recorded, and the exception goes to the caller. Immediate replies pass
        /// false because those requests have no row to update.
        /// </summary>
        private void SendResponseViaListener(ApiRequest request, bool updateStatusInDb = true)
        {
            if (updateStatusInDb)
            {
                UpdateResponseStatusinDatabase(request, ResponseStatus.SentToCallingClient);
            }

            var listener = this.GetListener(request.ProtocolType);

            if (listener != null)
            {
                listener.Send(request.Handler, request.Context, request.Response);
            }
            // Set even when no listener exists for the protocol, which stops the worker and the
            // fallback error path from trying to reply again.
            request.HasResponseBeenSentToCallingClient = true;

            // no exceptions -- it's good
            if (updateStatusInDb)
            {
                UpdateResponseStatusinDatabase(request, ResponseStatus.SentToCallingClientSuccess);
            }
        }

        /// <summary>
        /// Pushes the response to the receiver named in the request's client info, over HTTP with
        /// the stored credentials or over TCP to hostname and port. The sent flag and
        /// SentToResponseReceiver status are recorded only after the send returns without throwing;
        /// any other protocol sends and records nothing.
        /// </summary>
        private void SendResponseToResponseReceiver(ApiRequest request)
        {
            if (request.ResponseClientInfo.ResponseProtocol == Protocol.Http)
            {
                HDAPI.SendXmlHttp(request.ResponseClientInfo.ResponseURI, request.Response, request.ResponseClientInfo.Username, request.ResponseClientInfo.Password, request.ResponseClientInfo.Domain, 10000);
                request.HasResponseBeenSentToResponseReceiver = true;
                UpdateResponseStatusinDatabase(request, ResponseStatus.SentToResponseReceiver);
            }
            else if (request.ResponseClientInfo.ResponseProtocol == Protocol.Tcp)
            {
                HDAPI.SendXMLTcp(request.ResponseClientInfo.Hostname, request.ResponseClientInfo.Port, request.Response);
                request.HasResponseBeenSentToResponseReceiver = true;
                UpdateResponseStatusinDatabase(request, ResponseStatus.SentToResponseReceiver);
            }
        }

        /// <summary>
        /// Builds the async acknowledgement: RequestID, then a Status of RequestReceived, or the
        /// will-not-be-processed message when validation errors exist. An Errors element is added
        /// only when errorMessages has entries, and empty entries are dropped from it.
        /// </summary>
        private string GenerateReceivedResponseXML(ApiRequest request, IEnumerable<string> errorMessages)
        {
            var xml = ResponseXmlBuilder.GetRootXml();
            var element = new XElement("RequestID", request.RequestID);
            xml.Add(element);
            if (request.ValidationErrors != null && request.ValidationErrors.Count > 0)
            {
                element = new XElement("Status", UIContent.ApiErrorRequestWillNotBeProcessedDueToError);
            }
            else
            {
                element = new XElement("Status", "RequestReceived");
            }
            xml.Add(element);

            var errorsList = errorMessages.ToList();
            if (errorsList.Any())
            {
                element = GenerateErrorElement(errorsList.Where(error => !String.IsNullOrEmpty(error)));
                xml.Add(element);
            }
            return ResponseXmlBuilder.ToUTF8(xml);
        }

        private string GenerateErrorResponse(ApiRequest request, string errorMessage) 
        {
            return GenerateErrorResponse(request.RequestID.ToString(), errorMessage);
        }

        /// <summary>
        /// Minimal error document: the given request ID text and one Errors element with a single
        /// Error entry holding errorMessage.
        /// </summary>
        private string GenerateErrorResponse(string requestID, string errorMessage)
        {
            var xml = ResponseXmlBuilder.GetRootXml();
            var element = new XElement("RequestID", requestID);
            xml.Add(element);
            element = GenerateErrorElement(new string[] { errorMessage });
            xml.Add(element);
            return ResponseXmlBuilder.ToUTF8(xml);
        }

        /// <summary>
        /// Builds the Errors element from the request's own lists, validation errors first and then
        /// other errors, with empty strings dropped. If both lists are null, the document holds
        /// only the RequestID.
        /// </summary>
        private string GenerateErrorResponse(ApiRequest request, IEnumerable<string> errorMessages)
        {
            var xml = ResponseXmlBuilder.GetRootXml();
            var element = new XElement("RequestID", request.RequestID);
            xml.Add(element);
            XElement errorsElement = null;


            if (request.ValidationErrors != null && request.OtherErrors != null)
            {
                // add validation errors first
                List<string> errors = request.ValidationErrors.Where(errorMessage => !String.IsNullOrEmpty(errorMessage)).ToList();
                // then concat all other errors
                IEnumerable<string> otherErrors = request.OtherErrors.Where(errorMessage => !String.IsNullOrEmpty(errorMessage));
                errors.AddRange(otherErrors);
                // then shove 'em into an element
                errorsElement = GenerateErrorElement(errors);
            }
            else if (request.ValidationErrors != null)
            {
                // only validation errors -- shove 'em into an element
                IEnumerable<string> errors = request.ValidationErrors.Where(errorMessage => !String.IsNullOrEmpty(errorMessage));
                errorsElement = GenerateErrorElement(errors);
            }
            else if (request.OtherErrors != null)
            {
                // only other errors -- shove 'em into an element
                IEnumerable<string> errors = request.OtherErrors.Where(errorMessage => !String.IsNullOrEmpty(errorMessage));
                errorsElement = GenerateErrorElement(errors);
            }


            if (errorsElement != null)
            {
                xml.Add(errorsElement);
            }

            return ResponseXmlBuilder.ToUTF8(xml);

        }

        /// <summary>
        /// Fixed rejection document for a RequestID that is already stored; it is sent without
        /// creating a database row.
        /// </summary>
        private string GenerateDuplicateRequestResponse(ApiRequest request)
        {
            var xml = ResponseXmlBuilder.GetRootXml();
            var element = new XElement("RequestID", request.RequestID);
            xml.Add(element);
            element = GenerateErrorElement(new string[] { "REQUEST ID ALREADY EXISTS IN DATABASE: THIS REQUEST HAS BEEN REJECTED" });
            xml.Add(element);
            return ResponseXmlBuilder.ToUTF8(xml);
        }

        /// <summary>
        /// Generates an error XML response.
        /// </summary>
        private string GenerateErrorResponseXML(ApiRequest request)
        {
            var xml = ResponseXmlBuilder.GetRootXml();
            XElement element = GenerateErrorElement(new string[] { String.Format("ERROR (SEE LOG) OCCURED DURING PROCESSING OF REQUEST ID " + request.RequestID.ToString()) });
            xml.Add(element);
            return ResponseXmlBuilder.ToUTF8(xml);
        }

        /// <summary>
        /// Wraps each string in its own Error child, in input order, under one Errors element; an
        /// empty sequence gives an empty Errors element.
        /// </summary>
        private XElement GenerateErrorElement(IEnumerable<string> errors)
        {
            var xml = new XElement("Errors");
            foreach (string error in errors)
            {
                XElement element = new XElement("Error", error);
                xml.Add(element);
            }
            return xml;
        }

        #endregion
    }
}
