using System.Collections.Generic;

namespace TalvoNix.SAPWebServices
{
    /// <summary>
    /// The integration requests waiting for one job, in arrival order, and the one being processed.
    /// RequestQueueManager guards it with its own lock.
    /// </summary>
    public class RequestQueue
    {
        private readonly Queue<IntegrationRequest> mRequests = new Queue<IntegrationRequest>();

        public RequestQueue(string jobCode)
        {
            JobCode = jobCode;
        }

        public string JobCode { get; private set; }

        public IntegrationRequest CurrentlyProcessingRequest { get; set; }

        public LogPoller LogPoller { get; set; }

        /// <summary>
        /// The waiting requests, oldest first; the one being processed is not among them.
        /// </summary>
        public IEnumerable<IntegrationRequest> Requests
        {
            get { return mRequests; }
        }

        public void Enqueue(IntegrationRequest request)
        {
            mRequests.Enqueue(request);
        }

        public bool TryDequeue(ref IntegrationRequest request)
        {
            if (mRequests.Count == 0)
            {
                return false;
            }

            request = mRequests.Dequeue();
            return true;
        }

        public void Clear()
        {
            mRequests.Clear();
        }
    }
}
