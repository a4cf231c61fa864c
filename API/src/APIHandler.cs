/*
 * Relays each incoming request body unchanged, as a POST, to the API server whose URL comes from
 * the app settings, then copies that server's reply back as this response. The constructor reads
 * the URL once per handler instance; because IsReusable is true, one instance and its URL can
 * serve many requests. ProcessRequest sends the body with a fixed marker header, reads the whole
 * reply into memory, then writes it out. Any failure is written to the Windows event log and
 * becomes a 500 status.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Configuration;
using System.Diagnostics;

namespace TalvoNix.API
{
    public class APIHandler : IHttpHandler
    {
        public const string API_REQUEST_SIGNATURE_STR = "API_REQUEST_SIGNATURE";
        private string mURL;

        public APIHandler()
        {
            // get the URL to the actual API server from the application configuration file
            mURL = ConfigurationManager.AppSettings["APIUrl"];

            // A missing URL is only logged here; the handler is still built, and each request then
            // fails inside WebRequest.Create and is logged and answered with 500 by the catch
            // below.
            if (string.IsNullOrEmpty(mURL))
                WriteLog("APIUrl not configured in Web.Config", 999);
        }

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                // read the request into a buffer
                int lReqLen = (int)context.Request.InputStream.Length;
                byte[] lReqData = new byte[lReqLen];
                context.Request.InputStream.Read(lReqData, 0, lReqLen);

                HttpWebRequest lWebReq = (HttpWebRequest)WebRequest.Create(mURL);
                lWebReq.Timeout = -1; // this tells WebRequest to wait indefinetly for the server to return something and never timeout
                lWebReq.ContentType = "text/xml";
                // ContentLength must equal the bytes written below, which are exactly the lReqLen
                // bytes of lReqData.
                lWebReq.ContentLength = (long)lReqLen;
                lWebReq.Method = "POST";
                lWebReq.AllowWriteStreamBuffering = true;

                // The header name and value are both the constant, so the server receives
                // "API_REQUEST_SIGNATURE: API_REQUEST_SIGNATURE".
                lWebReq.Headers[API_REQUEST_SIGNATURE_STR] = API_REQUEST_SIGNATURE_STR;

                Stream outreq = lWebReq.GetRequestStream();

                using (BinaryWriter lReqWriter = new BinaryWriter(outreq))
                    lReqWriter.Write(lReqData);

                outreq.Close();

                HttpWebResponse lWebResp = (HttpWebResponse)lWebReq.GetResponse();

                Stream lInStream = lWebResp.GetResponseStream();

                using (BinaryReader lRespReader = new BinaryReader(lInStream))
                {
                    int lRespLen = (int)lWebResp.ContentLength;
                    byte[] lRespBuf;
                    // ContentLength is -1 when the server sends no length, for example a chunked
                    // reply, so the body is gathered in 8 KB pieces until the stream ends.
                    if (lRespLen < 0)
                    {
                        using (MemoryStream lMem = new MemoryStream())
                        {
                            byte[] lChunk = new byte[8192];
                            int lRead;
                            while ((lRead = lRespReader.Read(lChunk, 0, lChunk.Length)) > 0)
                                lMem.Write(lChunk, 0, lRead);
                            lRespBuf = lMem.ToArray();
                        }
                    }
                    else
                    {
                        lRespBuf = new byte[lRespLen];
                        int lRecieved = 0;
                        // Read can return fewer bytes than asked, so for a 20000-byte reply the
                        // offset advances until all 20000 arrive; a zero read before then means
                        // the reply was cut short.
                        while (lRecieved < lRespLen)
                        {
                            int lRead = lRespReader.Read(lRespBuf, lRecieved, (lRespLen - lRecieved));
                            if (lRead == 0)
                                throw new EndOfStreamException("The API server closed the connection before the whole response was sent.");
                            lRecieved += lRead;
                        }
                    }

                    context.Response.ContentType = "text/xml";
                    context.Response.BinaryWrite(lRespBuf);
                }

                lWebResp.Close();
                lInStream.Close();
            }
            catch (Exception e)
            {
                WriteLog(e.Message + "\r\n" + e.StackTrace, 999);
                // No body is written on failure; the details go only to the event log.
                context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
            }
        }

        /// <summary>
        /// Registers the source under the Application log on first use, then writes each message as
        /// an Error entry with code as the event ID; every caller here passes 999.
        /// </summary>
        private void WriteLog(string msg, int code)
        {
            const string lSource = "CynoVia";
            const string lLogType = "Application";

            if (!EventLog.SourceExists(lSource))
                EventLog.CreateEventSource(lSource, lLogType);

            EventLog.WriteEntry(lSource, msg, EventLogEntryType.Error, code);
        }

        /// <summary>
        /// The only instance state is mURL, which ProcessRequest only reads.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }
    }
}
