namespace TalvoNix.SAPWebServices.Log.Write {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:sap-com:document:sap:soap:functions:mc-style", ConfigurationName="_TORRITEC_MSG_v2_LOGGING")]
    public interface _TORRITEC_MSG_v2_LOGGING {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:sap-com:document:sap:soap:functions:mc-style:_-TORRITEC_-MSG_v2_LOGGING:_-hardola" +
            "r_-messageLoggingRequest", ReplyAction="urn:sap-com:document:sap:soap:functions:mc-style:_-TORRITEC_-MSG_v2_LOGGING:_-hardola" +
            "r_-messageLoggingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(TalvoNix.SAPWebServices.Log.Write.sapcom.document.sap.soap.functions.mcstyle._torritec_messageLoggingRfcException), Action="http://www.w3.org/2005/08/addressing/soap/fault", Name="_-torritec_-messageLogging.Exception")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        _torritec_messageLoggingResponse1 _torritec_messageLogging(_torritec_messageLoggingRequest request);
    }
}
