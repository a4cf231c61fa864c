/*
 * Parses an incoming API request's XML into an ApiRequest. The constructor takes the first
 * Settings element and passes it to ValidateXmlAndInitializeRequest, which walks its children.
 * That walk sets the request-type flags, the RequestID and the response-receiver details, which
 * are kept in one ResponseClientInfo. The constructor then records whether a Jobs element is
 * present and checks which request types may be combined. Failures are not thrown to the caller:
 * they are logged and collected as text in ValidationErrors, and the ListEx add events keep
 * HasValidationErrors and HasOtherErrors in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalvoNix.API.Common;
using TalvoNix.ServiceProviders.Api;
using System.Xml;
using System.Xml.Linq;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using static System.Environment;

namespace TalvoNix.API.Server
{
    /// <summary>
    /// Carries one request's input, its parsed settings and its state while being handled. The
    /// flags with public setters, such as HasResponseBeenSentToCallingClient, are never set here
    /// and are left for callers to maintain.
    /// </summary>
    internal class ApiRequest
    {
        private string mXmlIn;
        /// <summary>
        /// Created in the constructor and filled in place by SetReturnUri, SetUserName and
        /// SetPassword. The setter below can replace it, and a null value is tolerated only by the
        /// username and password setters.
        /// </summary>
        private ResponseClientInfo mResponseClientInfo;

        internal ResponseClientInfo ResponseClientInfo
        {
            get
            {
                return mResponseClientInfo;
            }
            set
            {
                mResponseClientInfo = value;
            }
        }

        /// <summary>
        /// Messages that make the request invalid. Adding through the ListEx type raises OnAdd or
        /// OnAddRange, which recomputes HasValidationErrors; removing or clearing does not update
        /// that flag.
        /// </summary>
        public ListEx<string> ValidationErrors
        {
            get;
            private set;
        }
        public ListEx<string> OtherErrors
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true when two or more of the flags are set. For example {true, false, true}
        /// counts 2, so the result is true; a single true or all false gives false.
        /// </summary>
        private bool IsMutuallyExclusive(IEnumerable<bool> bools)
        {
            return bools.Count(b => b) > 1;
        }

        internal string XmlIn
        {
            get
            {
                return mXmlIn;
            }
            set
            {
                mXmlIn = value;
            }
        }
        public Protocol ProtocolType
        {
            get;
            private set;
        }
        public object Handler
        {
            get;
            private set;
        }
        public bool IsAsync
        {
            get;
            private set;
        }
        public bool IsGetSavedResponseRequest
        {
            get;
            private set;
        }
        public bool IsGetStatusUpdateRequest
        {
            get;
            private set;
        }
        /// <summary>
        /// Set by the constructor when a Jobs element appears anywhere in the input, not only under
        /// Settings.
        /// </summary>
        public bool HasJobs
        {
            get;
            private set;
        }
        /// <summary>
        /// Recomputed from OtherErrors.Count on every add to either list, so a value assigned from
        /// outside lasts only until the next add.
        /// </summary>
        public bool HasOtherErrors
        {
            get;
            set;
        }
        public bool HasResponseBeenSentToCallingClient
        {
            get;
            set;
        }
        public bool HasResponseBeenSentToResponseReceiver
        {
            get;
            set;
        }

        public bool HasValidationErrors
        {
            get;
            private set;
        }
        public bool HasValidResponseReceiver
        {
            get;
            private set;
        }
        /// <summary>
        /// True once a RequestID element was seen under Settings, even if its text was empty or not
        /// a GUID and a new id had to be generated.
        /// </summary>
        public bool RequestIncludedRequestID
        {
            get;
            private set;
        }
        public object Context
        {
            get;
            private set;
        }
        public Guid RequestID
        {
            get;
            set;
        }
        public string Response
        {
            get;
            set;
        }

        /// <summary>
        /// Never throws for bad input: any exception is caught, logged and turned into a validation
        /// message. A null xmlIn makes the StringReader constructor throw, so it ends up in the
        /// catch.
        /// </summary>
        public ApiRequest(Protocol protocolType, object handler, object context, string xmlIn)
        {
            try
            {
                IsAsync = false;
                ProtocolType = protocolType;
                Handler = handler;
                Context = context;
                mXmlIn = xmlIn;
                RequestID = Guid.Empty;
                mResponseClientInfo = new ResponseClientInfo();
                
                
                // The event handlers are attached before any parsing so that errors added during
                // parsing already update the Has...Errors flags.
                this.ValidationErrors = new ListEx<string>();
                this.ValidationErrors.OnAdd += this.HandleAddingErrors;
                this.ValidationErrors.OnAddRange += this.HandleAddingErrors;
                this.OtherErrors = new ListEx<string>();
                this.OtherErrors.OnAdd += this.HandleAddingErrors;
                this.OtherErrors.OnAddRange += this.HandleAddingErrors;
                
                // A fresh reader is used for each search because ReadToDescendant moves forward
                // only. Searching for Jobs with the reader left after the Settings pass could miss
                // a Jobs element that comes earlier in the document.
                using(XmlReader reader = XmlReader.Create(new System.IO.StringReader(mXmlIn)))
                {
                    if(reader.ReadToDescendant("Settings"))
                    {
                        this.ValidateXmlAndInitializeRequest(reader.ReadOuterXml());
                    }
                }
                using(XmlReader reader = XmlReader.Create(new System.IO.StringReader(mXmlIn)))
                {
                    if(reader.ReadToDescendant("Jobs"))
                    {
                        this.HasJobs = true;
                    }
                }
                // Must run after both the Settings pass and the Jobs search, because it reads
                // IsAsync, IsGetSavedResponseRequest, IsGetStatusUpdateRequest and HasJobs.
                this.ValidateRequestTypeAllowed();
                // Reached when no RequestID, GetSavedResponse or GetRequestStatus element supplied
                // an id, including when no Settings element exists at all.
                if(this.RequestID == Guid.Empty)
                {
                    this.RequestID = Guid.NewGuid();
                }
            }
            catch (Exception e)
            {
                // An id is assigned before logging so that the log entry and the validation
                // message both refer to a real id rather than the empty GUID.
                if (this.RequestID == Guid.Empty)
                {
                    this.RequestID = Guid.NewGuid();
                }
                LogManager.Log(Level.Error, UIContent.ApiErrorRequestHasFailedValidation, this.RequestID);
                LogManager.Log(Level.Error, e);
                this.ValidationErrors.Add(string.Format(UIContent.ApiErrorRequestHasFailedValidation, this.RequestID));
            }
        }

        private void ValidateRequestTypeAllowed()
        {
            // For example, AsyncCall together with GetRequestStatus gives two true flags and adds
            // this error. Both checks can fire for the same request.
            if (this.IsMutuallyExclusive(new List<bool> { 
                                                        this.IsAsync,
                                                        this.IsGetSavedResponseRequest,
                                                        this.IsGetStatusUpdateRequest}))
            {
                this.ValidationErrors.Add("More than one type of request used. 'AsyncCall', 'GetRequestStatus' and 'GetSavedResponse' are mutually exclusive.");
            }

            // AsyncCall may still be combined with Jobs; only the two lookup request types are
            // rejected alongside Jobs.
            if (this.HasJobs)
            {
                if (this.IsGetSavedResponseRequest || this.IsGetStatusUpdateRequest)
                {
                    this.ValidationErrors.Add("Incompatible request type is used with 'Jobs'. 'GetRequestStatus' and 'GetSavedResponse' nodes cannot be used with 'Jobs' node");
                }
            }
            
        }

        /// <summary>
        /// settingsXml is the outer XML of a single Settings element. Its child nodes are handled
        /// in document order, so a later RequestID element or lookup attribute overwrites an id set
        /// by an earlier one.
        /// </summary>
        public void ValidateXmlAndInitializeRequest(string settingsXml)
        {
            // Wraps the fragment in one root element before handing it to DocumentData.Load, so
            // the text passed there has a single root.
            string rootedSettings = "<HD>" + NewLine + settingsXml + NewLine + "</HD>";
            try
            {
                
                DocumentData.Load(rootedSettings);
                using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(settingsXml)))
                {
                    // ReadOuterXml, ReadInnerXml and ReadElementContentAsString in the cases below
                    // move the reader past the current element onto the next node, so those cases
                    // go round without another Read.
                    reader.Read();
                    while (!reader.EOF)
                    {
                        
                        // Whitespace and text nodes have an empty or non-matching name and fall
                        // through to the default case. End tags carry their element's name, so a
                        // non-empty AsyncCall element hits its case twice, which is harmless.
                        string nodeName = reader.Name;
                        switch (nodeName)
                        {
                            case "GetSavedResponse":
                                this.IsGetSavedResponseRequest = true;
                                // The element's markup is stored as the text content of a new
                                // XElement, and GetRequestIDFromAttribute parses that text again
                                // as XML.
                                this.GetRequestIDFromAttribute(new XElement("ReturnURI", reader.ReadOuterXml()));
                                continue;
                            case "GetRequestStatus":
                                this.IsGetStatusUpdateRequest = true;
                                this.GetRequestIDFromAttribute(new XElement("ReturnURI", reader.ReadOuterXml()));
                                continue;
                            case "RequestID":
                                this.RequestIncludedRequestID = true;
                                this.SetRequestID(reader.ReadInnerXml());
                                continue;
                            case "AsyncCall":
                                this.IsAsync = true;
                                // break rather than continue: nothing was consumed, so the Read
                                // after the switch is still needed to move on.
                                break;
                            case "ReturnURI":
                                XElement returnURI = new XElement("ReturnURI", reader.ReadOuterXml());
                                this.SetReturnUri(returnURI);
                                continue;
                            case "Username":
                                // Username and Password are read as element text; an empty element
                                // yields an empty string.
                                this.SetUserName(reader.ReadElementContentAsString());
                                continue;
                            case "Password":
                                this.SetPassword(reader.ReadElementContentAsString());
                                continue;
                            default:
                                break;
                        }
                        reader.Read();
                    }
                }
            }
            catch (Exception e)
            {
                // As in the constructor, an id is assigned first so the log line can name the
                // request.
                if (this.RequestID == Guid.Empty)
                {
                    this.RequestID = Guid.NewGuid();
                }
                LogManager.Log(Level.Error, string.Format(UIContent.ApiErrorRequestHasFailedValidation, RequestID));
                // Logs the message of every exception in the InnerException chain, outermost
                // first.
                for (Exception localeInner = e; localeInner != null; localeInner = localeInner.InnerException)
                {
                    LogManager.Log(Level.Error, localeInner.Message);
                }

                // The single message from APIXmlProcessor.GetValidationMessageFromException is
                // added with AddRange, so OnAddRange is what refreshes the error flags.
                this.ValidationErrors.AddRange(new List<string>(){APIXmlProcessor.GetValidationMessageFromException(e, this.XmlIn)});
            }
        }

        /// <summary>
        /// An empty value or text that is not a GUID, such as "abc", replaces the id with a new one
        /// and adds two messages: the rejected value and the generated id.
        /// </summary>
        private void SetRequestID(string value)
        {
            try {
                if (!string.IsNullOrEmpty(value)) {
                    this.RequestID = new Guid(value);
                }
                else
                {
                    this.RequestID = Guid.NewGuid();
                    this.ValidationErrors.Add(string.Format(UIContent.ApiErrorInvalidRequestID, value));
                    this.ValidationErrors.Add(string.Format(UIContent.ApiNewRequestIDCreated, this.RequestID));
                }
            }
            catch{
                this.RequestID = Guid.NewGuid();
                this.ValidationErrors.Add(string.Format(UIContent.ApiErrorInvalidRequestID, value));
                this.ValidationErrors.Add(string.Format(UIContent.ApiNewRequestIDCreated, this.RequestID));
            }
            
        }

        /// <summary>
        /// Uses the first element that has any attribute. If that element has no RequestID
        /// attribute, has an empty one, or has one that is not a GUID, a new id is generated and no
        /// validation error is added.
        /// </summary>
        private void GetRequestIDFromAttribute(XElement element)
        {
            string requestIDAttribute = null;

            // element.Value is the wrapped element's text, which is the original markup, so this
            // reader sees the lookup element itself.
            using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(element.Value)))
            {
                while (reader.Read())
                {
                    if(reader.NodeType == XmlNodeType.Element
                        && reader.AttributeCount > 0)
                    {
                        requestIDAttribute = reader.GetAttribute("RequestID");
                        break;
                    }
                }
            }
            if(string.IsNullOrEmpty(requestIDAttribute))
            {
                this.RequestID = Guid.NewGuid();
                return;
            }
            try
            {
                this.RequestID = new Guid(requestIDAttribute);
            }
            catch(Exception)
            {
                this.RequestID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Works out where and how the response is delivered. The receiver is valid only if there
        /// is a ReturnURI element holding an absolute http or net.tcp URI, and only if any
        /// containsUserInfo flag is satisfied; otherwise one error is added.
        /// </summary>
        private void SetReturnUri(XElement returnURI)
        {
            Uri returnUri = null;
            try
            {
                using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(returnURI.Value)))
                {
                    while (reader.Read())
                    {
                        if(reader.NodeType == XmlNodeType.Element
                            && reader.Name == "ReturnURI")
                        {
                            // The Uri constructor throws for text that is not an absolute URI, and
                            // the catch below turns that into the invalid-receiver error.
                            returnUri = new Uri(reader.ReadElementContentAsString());
                            this.HasValidResponseReceiver = true;
                            break;
                        }
                    }
                }
                if(returnUri != null)
                {
                    this.mResponseClientInfo.ResponseURI = returnUri.AbsoluteUri;
                    this.mResponseClientInfo.Hostname = returnUri.Host;
                    // Uri.Port gives the scheme's default port when none is written, for example
                    // 80 for a plain http URI.
                    this.mResponseClientInfo.Port = returnUri.Port;

                    // Only plain http and net.tcp are accepted; any other scheme, https included,
                    // clears the protocol and marks the receiver invalid.
                    if (returnUri.Scheme == Uri.UriSchemeHttp)
                    {
                        this.mResponseClientInfo.ResponseProtocol = Protocol.Http;
                    }
                    else if (returnUri.Scheme == Uri.UriSchemeNetTcp)
                    {
                        this.mResponseClientInfo.ResponseProtocol = Protocol.NetTcp;
                    }
                    else
                    {
                        this.HasValidResponseReceiver = false;
                        this.mResponseClientInfo.ResponseProtocol = null;
                    }

                    if(this.HasValidResponseReceiver && this.mResponseClientInfo.ResponseProtocol == Protocol.Http)
                    {
                        // The domain is the host minus its first label. Host a.b.c gives dot index
                        // 1, start 2 and domain b.c. A host with no dot gives index -1, and one
                        // starting with a dot gives index 0; in both cases start is 0 and the
                        // whole host is kept.
                        int firstDotLocation = returnUri.Host.IndexOf(".", StringComparison.Ordinal);
                        int domainStart = firstDotLocation > 0 ? firstDotLocation + 1 : 0;
                        this.mResponseClientInfo.Domain = returnUri.Host.Substring(domainStart);
                    }

                    if(this.HasValidResponseReceiver)
                    {
                        string containsUserInfo = null;
                        // A second pass without a break, so if several ReturnURI elements occur,
                        // the attribute value comes from the last one.
                        using(XmlReader reader = XmlReader.Create(new System.IO.StringReader(returnURI.Value)))
                        {
                            while(reader.Read())
                            {
                                if(reader.NodeType == XmlNodeType.Element
                                    && reader.Name == "ReturnURI")
                                {
                                    containsUserInfo = reader.GetAttribute("containsUserInfo");
                                }
                            }
                        }

                        // A missing attribute or "false" in any letter case leaves the credentials
                        // alone. "true" with user:pass in the URI copies both parts. Any other
                        // value, or "true" without a colon in the user info, invalidates the
                        // receiver.
                        if(!string.IsNullOrEmpty(containsUserInfo) && containsUserInfo.ToLower() != "false")
                        {
                            if(containsUserInfo.ToLower() == "true"
                                && !string.IsNullOrEmpty(returnUri.UserInfo)
                                && returnUri.UserInfo.Contains(":"))
                            {
                                // For user info u:p:q, Split gives three parts and only u and p
                                // are used.
                                string[] usernameAndPassword = returnUri.UserInfo.Split(':');
                                string username = usernameAndPassword[0] ?? string.Empty;
                                string password = usernameAndPassword[1] ?? string.Empty;
                                // These assignments overwrite credentials unconditionally. A
                                // Username or Password element read before this ReturnURI is
                                // replaced, while one read after it is ignored by SetUserName and
                                // SetPassword.
                                this.mResponseClientInfo.Username = username;
                                this.mResponseClientInfo.Password = password;
                            }
                            else
                            {
                                this.HasValidResponseReceiver = false;
                            }
                        }
                    }
                }
                else
                {
                    this.HasValidResponseReceiver = false;
                }
                if (!this.HasValidResponseReceiver)
                {
                    this.ValidationErrors.Add(UIContent.ApiErrorInvalidResponseReceiver);
                }
            }
            catch (System.Exception e)
            {
                this.HasValidResponseReceiver = false;
                this.ValidationErrors.Add(UIContent.ApiErrorInvalidResponseReceiver);
                LogManager.Log(Level.Error, string.Format(UIContent.ApiErrorInvalidResponseReceiver, RequestID));
                LogManager.Log(Level.Error, e);
            }

        }

        /// <summary>
        /// Fills Username only while it is still empty, so the first non-empty value wins. An empty
        /// element leaves it empty, so a later Username element can still set it.
        /// </summary>
        private void SetUserName(string value){
            try{
                if (this.mResponseClientInfo != null && string.IsNullOrEmpty(this.mResponseClientInfo.Username))
                {
                    this.mResponseClientInfo.Username = value;
                }
            }
            catch(Exception e)
            {
                this.ValidationErrors.Add(UIContent.ApiErrorUnableToDetermineUsernameOrPassword);
                LogManager.Log(Level.Error, "Error unable to determine username and/or password: {0}", this.RequestID);
                LogManager.Log(Level.Error, e);

            }
        }

        /// <summary>
        /// Follows the same first-non-empty rule as SetUserName, applied to Password.
        /// </summary>
        private void SetPassword(string value){
            try {
                if (this.mResponseClientInfo != null && string.IsNullOrEmpty(this.mResponseClientInfo.Password))
                {
                    this.mResponseClientInfo.Password = value;
                }
            }
            catch (Exception e) 
            { 
                this.ValidationErrors.Add(UIContent.ApiErrorUnableToDetermineUsernameOrPassword);
                LogManager.Log(Level.Error, "Error unable to determine username and/or password: {0}", this.RequestID);
                LogManager.Log(Level.Error, e);
            }
        }

        /// <summary>
        /// Recomputes both flags from the list counts rather than from the sender, so one handler
        /// serves both lists and both events; the arguments are not used.
        /// </summary>
        private void HandleAddingErrors(object sender , EventArgs args)
        {
            this.HasValidationErrors = this.ValidationErrors.Count > 0;
            this.HasOtherErrors = this.OtherErrors.Count > 0;
        }
    }

    /// <summary>
    /// Delivery details for the response receiver. These are filled by ApiRequest from the
    /// ReturnURI and credential elements; ResponseProtocol is null when the scheme was not
    /// accepted.
    /// </summary>
    internal class ResponseClientInfo
    {

        public string Domain
        {
            get;
            set;
        }
        public string Hostname
        {
            get;
            set;
        }
        public int Port
        {
            get;
            set;
        }
        public string ResponseURI
        {
            get;
            set;
        }
        public Protocol? ResponseProtocol
        {
            get;
            set;
        }
        public string Username
        {
            get;
            set;
        }
        public string Password
        {
            get;
            set;
        }

    }

    /// <summary>
    /// A List&lt;T&gt; whose Add and AddRange raise events after the items are stored. The methods
    /// hide rather than override the base ones, so calls made through a List&lt;T&gt; or
    /// IList&lt;T&gt; reference add items without raising the events.
    /// </summary>
    public class ListEx<T> : List<T>
    {
        public event EventHandler OnAdd;
        public event EventHandler OnAddRange;

        public new void Add(T item)
        {
            base.Add(item);
            if (this.OnAdd != null)
            {
                // Raised with null EventArgs, so handlers must not read the arguments.
                this.OnAdd(this, null);
            }
        }

        public new void AddRange(IEnumerable<T> collection)
        {
            // The event fires even when the collection is empty and nothing was added.
            base.AddRange(collection);
            if (this.OnAddRange != null)
            {
                this.OnAddRange(this, null);
            }
        }
    }

}
