using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

using TalvoNix.WebServices;

namespace TalvoNix.SAPWebServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ProjectWBSACU", WrapperNamespace = "http://www.TalvoNix.com/webservices", IsWrapped = true)]
    public class ProjectWBSACU_Out
    {
        [MessageBodyMember(Namespace = "http://www.TalvoNix.com/webservices", Order = 0)]
        public JobData GetObjectsByKeyResult;

        [MessageBodyMember(Namespace = "http://www.TalvoNix.com/webservices", Order = 1)]
        public NameValuePair[] transactionMetadata;

        public ProjectWBSACU_Out()
        {
        }

        public ProjectWBSACU_Out(JobData GetObjectsByKeyResult, NameValuePair[] transactionMetadata)
        {
            this.GetObjectsByKeyResult = GetObjectsByKeyResult;
            this.transactionMetadata = transactionMetadata;
        }
    }
}
