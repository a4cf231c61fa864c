using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

using TalvoNix.WebServices;

namespace TalvoNix.SAPWebServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "Invoice", WrapperNamespace = "http://www.TalvoNix.com/webservices", IsWrapped = true)]
    public class Invoice_Out
    {
        [MessageBodyMember(Namespace = "http://www.TalvoNix.com/webservices", Order = 0)]
        public JobData GetPayRequestsResult;

        [MessageBodyMember(Namespace = "http://www.TalvoNix.com/webservices", Order = 1)]
        public NameValuePair[] transactionMetadata;

        public Invoice_Out()
        {
        }

        public Invoice_Out(JobData GetPayRequestsResult, NameValuePair[] transactionMetadata)
        {
            this.GetPayRequestsResult = GetPayRequestsResult;
            this.transactionMetadata = transactionMetadata;
        }
    }
}
