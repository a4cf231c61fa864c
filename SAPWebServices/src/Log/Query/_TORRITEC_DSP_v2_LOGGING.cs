namespace TalvoNix.SAPWebServices.Log.Query {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:sap-com:document:sap:soap:functions:mc-style", ConfigurationName="_TORRITEC_DSP_v2_LOGGING")]
    public interface _TORRITEC_DSP_v2_LOGGING {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:sap-com:document:sap:soap:functions:mc-style:_-TORRITEC_-DSP_v2_LOGGING:_-torritec_-d" +
            "isplayLoggingRequest", ReplyAction="urn:sap-com:document:sap:soap:functions:mc-style:_-TORRITEC_-DSP_v2_LOGGING:_-torritec_-d" +
            "isplayLoggingResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        _torritec_displayLoggingResponse1 _torritec_displayLogging(_torritec_displayLoggingRequest request);
    }
}
