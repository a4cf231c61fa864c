using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

using TalvoNix.WebServices;

namespace TalvoNix.SAPWebServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ForecastValue", WrapperNamespace = "http://www.TalvoNix.com/webservices", IsWrapped = true)]
    public class ForecastValue_Out
    {
        [MessageBodyMember(Namespace = "http://www.TalvoNix.com/webservices", Order = 0)]
        public JobData GetObjectsByKeyResult;

        [MessageBodyMember(Namespace = "http://www.TalvoNix.com/webservices", Order = 1)]
        public NameValuePair[] transactionMetadata;

        public ForecastValue_Out()
        {
        }

        public ForecastValue_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata)
        {
            this.GetObjectsByKeyResult = GetObjectsByKeyResult;
            this.transactionMetadata = transactionMetadata;
        }
    }
}
