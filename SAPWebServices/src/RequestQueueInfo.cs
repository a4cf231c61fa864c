using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace TalvoNix.SAPWebServices
{
    /// <summary>
    /// A snapshot of one job's queue for the callers of the service: the request being processed
    /// and the requests waiting behind it.
    /// </summary>
    [DataContract(Namespace = "http://www.integration-vendor.example/webservices")]
    public class RequestQueueInfo
    {
        public RequestQueueInfo(RequestQueue queue)
        {
            JobCode = queue.JobCode;
            IntegrationRequest current = queue.CurrentlyProcessingRequest;
            CurrentRequest = current == null ? null : new IntegrationRequestInfo(current);
            Requests = queue.Requests.Select(request => new IntegrationRequestInfo(request)).ToList();
        }

        [DataMember]
        public string JobCode { get; set; }

        [DataMember]
        public IntegrationRequestInfo CurrentRequest { get; set; }

        [DataMember]
        public List<IntegrationRequestInfo> Requests { get; set; }
    }

    /// <summary>
    /// The identity of one queued integration request.
    /// </summary>
    [DataContract(Namespace = "http://www.integration-vendor.example/webservices")]
    public class IntegrationRequestInfo
    {
        public IntegrationRequestInfo(IntegrationRequest request)
        {
            InterfaceName = request.InterfaceName;
            UserName = request.UserName;
            LogHandle = request.LogHandle;
        }

        [DataMember]
        public string InterfaceName { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string LogHandle { get; set; }
    }
}
