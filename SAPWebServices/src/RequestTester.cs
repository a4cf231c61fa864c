/*
 * Enqueues three requests for one job and one for another, showing the second job running while
 * the first job's later requests wait behind a five-second action.
 */
using System.Diagnostics;
using System.Threading;

namespace TalvoNix.SAPWebServices
{
    /// <summary>
    /// Just an experiment
    /// </summary>
    public class RequestTester
    {
        public void Test()
        {
            RequestQueueManager requestQueueManager = new RequestQueueManager();
            requestQueueManager.EnqueueRequest("job1", new IntegrationRequest("int1", "me", "LogHandle1", () =>
                {
                    Trace.WriteLine("first job1 int1 request");
                    Thread.Sleep(5000);
                }));
            requestQueueManager.EnqueueRequest("job1", new IntegrationRequest("int2", "me", "LogHandle2", () => Trace.WriteLine("second job1 int2 request")));
            requestQueueManager.EnqueueRequest("job1", new IntegrationRequest("int3", "me", "LogHandle3", () => Trace.WriteLine("third job1 int3 request")));

            requestQueueManager.EnqueueRequest("job2", new IntegrationRequest("int4", "me", "LogHandle4", () => Trace.WriteLine("first job2 int4 request")));
            // The pause gives the pool workers time to run; the first job's later requests may
            // still be pending when Test returns.
            Thread.Sleep(5000);
        }
    }
}
