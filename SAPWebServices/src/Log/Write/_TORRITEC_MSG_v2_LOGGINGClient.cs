namespace TalvoNix.SAPWebServices.Log.Write {
    /// <summary>
    /// The input of the SAP message-logging function: the records to write.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:soap:functions:mc-style")]
    public class _torritec_messageLogging {
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Bapiret2[] ErrReturn { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITimestamp { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public _torritec_logMessage[] TLogmsg { get; set; }
    }

    /// <summary>
    /// One record of the SAP interface log as written.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:soap:functions:mc-style")]
    public class _torritec_logMessage {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Interface { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Loghandle { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Msgdata { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Msgid { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Msgno { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Msgty { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Object { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Probclass { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Project { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Status { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Username { get; set; }
    }

    /// <summary>
    /// A return message of the SAP function (BAPIRET2).
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:soap:functions:mc-style")]
    public class Bapiret2 {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Type { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Message { get; set; }
    }

    /// <summary>
    /// The output of the message-logging function: the log handle of the record written.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:soap:functions:mc-style")]
    public class _torritec_messageLoggingResponse {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ELoghandle { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Bapiret2[] ErrReturn { get; set; }
    }

    /// <summary>
    /// The request message of the message-logging operation.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class _torritec_messageLoggingRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="_-torritec_-messageLogging", Namespace="urn:sap-com:document:sap:soap:functions:mc-style", Order=0)]
        public _torritec_messageLogging _torritec_messageLogging;

        public _torritec_messageLoggingRequest() {
        }

        public _torritec_messageLoggingRequest(_torritec_messageLogging _torritec_messageLogging) {
            this._torritec_messageLogging = _torritec_messageLogging;
        }
    }

    /// <summary>
    /// The response message of the message-logging operation.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class _torritec_messageLoggingResponse1 {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="_-torritec_-messageLoggingResponse", Namespace="urn:sap-com:document:sap:soap:functions:mc-style", Order=0)]
        public _torritec_messageLoggingResponse _torritec_messageLoggingResponse;

        public _torritec_messageLoggingResponse1() {
        }

        public _torritec_messageLoggingResponse1(_torritec_messageLoggingResponse _torritec_messageLoggingResponse) {
            this._torritec_messageLoggingResponse = _torritec_messageLoggingResponse;
        }
    }

    /// <summary>
    /// Client of the SAP message-logging service; the endpoint comes from the configuration (contract "_TORRITEC_MSG_v2_LOGGING").
    /// </summary>
    public class _TORRITEC_MSG_v2_LOGGINGClient : System.ServiceModel.ClientBase<_TORRITEC_MSG_v2_LOGGING>, _TORRITEC_MSG_v2_LOGGING {
        public _TORRITEC_MSG_v2_LOGGINGClient() {
        }

        public _TORRITEC_MSG_v2_LOGGINGClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public _TORRITEC_MSG_v2_LOGGINGClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        _torritec_messageLoggingResponse1 _TORRITEC_MSG_v2_LOGGING._torritec_messageLogging(_torritec_messageLoggingRequest request) {
            return base.Channel._torritec_messageLogging(request);
        }

        public _torritec_messageLoggingResponse _torritec_messageLogging(_torritec_messageLogging _torritec_messageLogging1) {
            _torritec_messageLoggingRequest inValue = new _torritec_messageLoggingRequest(_torritec_messageLogging1);
            _torritec_messageLoggingResponse1 retVal = ((_TORRITEC_MSG_v2_LOGGING)(this))._torritec_messageLogging(inValue);
            return retVal._torritec_messageLoggingResponse;
        }
    }
}

namespace TalvoNix.SAPWebServices.Log.Write.sapcom.document.sap.soap.functions.mcstyle {
    /// <summary>
    /// The fault detail of the message-logging function.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:soap:functions:mc-style")]
    public class _torritec_messageLoggingRfcException {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Text { get; set; }
    }
}
