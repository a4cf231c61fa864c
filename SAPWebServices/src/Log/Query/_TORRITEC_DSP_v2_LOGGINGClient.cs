namespace TalvoNix.SAPWebServices.Log.Query {
    /// <summary>
    /// The input of the SAP log-display function: the filters of the query.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:soap:functions:mc-style")]
    public class _torritec_displayLogging {
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Bapiret2[] ErrReturn { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public _torritec_logMessage[] EtMessageLog { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FromDate { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FromTime { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Interface { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Messageloghandle { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] MessageloghandleT { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Object { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Project { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string[] ProjectT { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Status { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UntilDate { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UntilTime { get; set; }
    }

    /// <summary>
    /// One record of the SAP interface log as read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:soap:functions:mc-style")]
    public class _torritec_logMessage {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CtimestampUtc { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Interface { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Loghandle { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Lognumber { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Msgdata { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Project { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Status { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Username { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UtimestampUtc { get; set; }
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
    /// The output of the log-display function: the records found, oldest first.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:soap:functions:mc-style")]
    public class _torritec_displayLoggingResponse {
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Bapiret2[] ErrReturn { get; set; }

        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public _torritec_logMessage[] EtMessageLog { get; set; }
    }

    /// <summary>
    /// The request message of the log-display operation.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class _torritec_displayLoggingRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="_-torritec_-displayLogging", Namespace="urn:sap-com:document:sap:soap:functions:mc-style", Order=0)]
        public _torritec_displayLogging _torritec_displayLogging;

        public _torritec_displayLoggingRequest() {
        }

        public _torritec_displayLoggingRequest(_torritec_displayLogging _torritec_displayLogging) {
            this._torritec_displayLogging = _torritec_displayLogging;
        }
    }

    /// <summary>
    /// The response message of the log-display operation.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class _torritec_displayLoggingResponse1 {
        [System.ServiceModel.MessageBodyMemberAttribute(Name="_-torritec_-displayLoggingResponse", Namespace="urn:sap-com:document:sap:soap:functions:mc-style", Order=0)]
        public _torritec_displayLoggingResponse _torritec_displayLoggingResponse;

        public _torritec_displayLoggingResponse1() {
        }

        public _torritec_displayLoggingResponse1(_torritec_displayLoggingResponse _torritec_displayLoggingResponse) {
            this._torritec_displayLoggingResponse = _torritec_displayLoggingResponse;
        }
    }

    /// <summary>
    /// Client of the SAP log-display service; the endpoint comes from the configuration (contract "_TORRITEC_DSP_v2_LOGGING").
    /// </summary>
    public class _TORRITEC_DSP_v2_LOGGINGClient : System.ServiceModel.ClientBase<_TORRITEC_DSP_v2_LOGGING>, _TORRITEC_DSP_v2_LOGGING {
        public _TORRITEC_DSP_v2_LOGGINGClient() {
        }

        public _TORRITEC_DSP_v2_LOGGINGClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public _TORRITEC_DSP_v2_LOGGINGClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        _torritec_displayLoggingResponse1 _TORRITEC_DSP_v2_LOGGING._torritec_displayLogging(_torritec_displayLoggingRequest request) {
            return base.Channel._torritec_displayLogging(request);
        }

        public _torritec_displayLoggingResponse _torritec_displayLogging(_torritec_displayLogging _torritec_displayLogging1) {
            _torritec_displayLoggingRequest inValue = new _torritec_displayLoggingRequest(_torritec_displayLogging1);
            _torritec_displayLoggingResponse1 retVal = ((_TORRITEC_DSP_v2_LOGGING)(this))._torritec_displayLogging(inValue);
            return retVal._torritec_displayLoggingResponse;
        }
    }
}
