// Stand-in for Microsoft.Web.Administration: the enums the callers use.
namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Starting = 0,
        Started = 1,
        Stopping = 2,
        Stopped = 3,
        Unknown = 4
    }

    public enum ManagedPipelineMode
    {
        Integrated = 0,
        Classic = 1
    }

    public enum AuthenticationLogonMethod
    {
        Interactive = 0,
        Batch = 1,
        Network = 2,
        ClearText = 3
    }
}
