using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

using TalvoNix.WebServices;

namespace TalvoNix.SAPWebServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "SalesOrder", WrapperNamespace = "http://www.TalvoNix.com/webservices", IsWrapped = true)]
    public class SalesOrder_Out
    {
        [MessageBodyMember(Namespace = "http://www.TalvoNix.com/webservices", Order = 0)]
        public JobData GetPayItemsResult;

        [MessageBodyMember(Namespace = "http://www.TalvoNix.com/webservices", Order = 1)]
        public NameValuePair[] transactionMetadata;

        public SalesOrder_Out()
        {
        }

        public SalesOrder_Out(JobData GetPayItemsResult, NameValuePair[] transactionMetadata)
        {
            this.GetPayItemsResult = GetPayItemsResult;
            this.transactionMetadata = transactionMetadata;
        }
    }
}
