/*
 * Handles "DatabaseServerWorkRequest" messages through a single shared instance. It unwraps the
 * WorkRequest carried in the request data and invokes it, then returns the invocation result as
 * the data of a "DatabaseServerWorkResponse".
 */
using TalvoNix.NetworkServices.Common;
using TalvoNix.DataAccess;

namespace TalvoNix.NetworkServices.BidBuild.Server
{
  public class DatabaseServerRequestProcessor : BaseRequestConsumer
  {
    public static readonly DatabaseServerRequestProcessor Instance = new DatabaseServerRequestProcessor();

    // The constructor was intentionally made private. It should only be instantiated through its public static Instance member.
    private DatabaseServerRequestProcessor() : base(ThreadingModel.RequestConsumer)
    {
    }

    public override string[] GetTypesConsumed()
    {
      return new string[] { "DatabaseServerWorkRequest" };
    }

    protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
    {
      result = null;
      response = request.CreateResponse("DatabaseServerWorkResponse");
      WorkRequest input = (WorkRequest)request.Data;
      // A target that is the DatabaseServer type itself is bound to the shared
      // DatabaseServer.Instance before the call, so Invoke runs against that object.
      if (typeof(DatabaseServer).Equals(input.Target))
      {
        input.SetTarget(DatabaseServer.Instance);
      }
      response.Data = input.Invoke();

      return true;
    }

  }
}
