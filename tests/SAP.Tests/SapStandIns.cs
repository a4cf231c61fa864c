using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using TalvoNix.SAPWebServices.Log.Query;
using TalvoNix.SAPWebServices.Log.Write;
using QueryMessage = TalvoNix.SAPWebServices.Log.Query._torritec_logMessage;

namespace TalvoNix.Tests
{
    /// <summary>
    /// Test stand-in for SAP's interface log: the message-logging and log-display services on
    /// 127.0.0.1, keeping the records in memory in write order.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SapLogServiceStandIn : _TORRITEC_MSG_v2_LOGGING, _TORRITEC_DSP_v2_LOGGING, IDisposable
    {
        private readonly List<QueryMessage> mRecords = new List<QueryMessage>();
        private readonly ServiceHost mHost;
        private int mLastHandle;

        public SapLogServiceStandIn(int writePort, int queryPort)
        {
            mHost = new ServiceHost(this);
            mHost.AddServiceEndpoint(typeof(_TORRITEC_MSG_v2_LOGGING), new BasicHttpBinding(), "http://127.0.0.1:" + writePort + "/log/write");
            mHost.AddServiceEndpoint(typeof(_TORRITEC_DSP_v2_LOGGING), new BasicHttpBinding(), "http://127.0.0.1:" + queryPort + "/log/query");
            mHost.Open();
        }

        public List<QueryMessage> Records
        {
            get { lock (mRecords) return mRecords.ToList(); }
        }

        public _torritec_messageLoggingResponse1 _torritec_messageLogging(_torritec_messageLoggingRequest request)
        {
            string handle = null;
            lock (mRecords)
            {
                foreach (var message in request._torritec_messageLogging.TLogmsg)
                {
                    handle = string.IsNullOrEmpty(message.Loghandle) ? "LH" + (++mLastHandle) : message.Loghandle;
                    mRecords.Add(new QueryMessage
                    {
                        Loghandle = handle, Lognumber = "N" + mRecords.Count, Project = message.Project, Interface = message.Interface,
                        Status = message.Status, Username = message.Username, Msgdata = message.Msgdata,
                        CtimestampUtc = DateTime.UtcNow.ToString("yyyyMMddHHmmss"), UtimestampUtc = "00000000000000"
                    });
                }
            }
            return new _torritec_messageLoggingResponse1(new _torritec_messageLoggingResponse { ELoghandle = handle });
        }

        public _torritec_displayLoggingResponse1 _torritec_displayLogging(_torritec_displayLoggingRequest request)
        {
            var query = request._torritec_displayLogging;
            IEnumerable<QueryMessage> found = Records;
            if (query.Messageloghandle != null) found = found.Where(r => r.Loghandle == query.Messageloghandle);
            if (query.MessageloghandleT != null) found = found.Where(r => query.MessageloghandleT.Contains(r.Loghandle));
            if (query.Project != null) found = found.Where(r => r.Project == query.Project);
            if (query.ProjectT != null) found = found.Where(r => query.ProjectT.Contains(r.Project));
            if (query.Interface != null) found = found.Where(r => r.Interface == query.Interface);
            if (query.Status != null) found = found.Where(r => r.Status == query.Status);
            return new _torritec_displayLoggingResponse1(new _torritec_displayLoggingResponse { EtMessageLog = found.ToArray() });
        }

        /// <summary>Waits (bounded) until the handle has a record of the status.</summary>
        public bool WaitForStatus(string handle, string status, int milliseconds)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (DateTime.UtcNow < end)
            {
                if (Records.Any(r => r.Loghandle == handle && r.Status == status)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        public void Dispose()
        {
            try { mHost.Close(TimeSpan.FromSeconds(5)); } catch (Exception) { mHost.Abort(); }
        }
    }

    /// <summary>
    /// Test stand-in for SAP PI: takes one SOAP POST with HTTP Basic, keeps the user and the body, and
    /// answers 202 (one-way) or, with a Reply, that SOAP envelope.
    /// </summary>
    public class SapPiStandIn : IDisposable
    {
        private readonly HttpListener mListener = new HttpListener();

        public SapPiStandIn(string prefix)
        {
            mListener.Prefixes.Add(prefix);
            mListener.AuthenticationSchemes = AuthenticationSchemes.Basic;
            mListener.Start();
        }

        public string UserName { get; private set; }
        public string Body { get; private set; }
        public string SoapAction { get; private set; }
        public string Reply { get; set; }

        /// <summary>Answers requests until one carries a body, or the time is up.</summary>
        public bool ReceiveOne(int milliseconds)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (DateTime.UtcNow < end)
            {
                var pending = mListener.BeginGetContext(null, null);
                if (!pending.AsyncWaitHandle.WaitOne(end - DateTime.UtcNow)) return false;
                var context = mListener.EndGetContext(pending);
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    Body = reader.ReadToEnd();
                }
                UserName = ((HttpListenerBasicIdentity)context.User.Identity).Name;
                SoapAction = context.Request.Headers["SOAPAction"];
                if (Reply == null)
                {
                    context.Response.StatusCode = 202;
                    context.Response.Close();
                }
                else
                {
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.Close(Encoding.UTF8.GetBytes(Reply), false);
                }
                if (Body.Length > 0) return true;
            }
            return false;
        }

        public void Dispose()
        {
            mListener.Close();
        }
    }
}
