using TalvoNix.NetworkServices.Common;

namespace TalvoNix.JobServices
{
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>
		/// Sets the target's property to the value in a work request (undoable) on the
		/// business-object thread for the jobs; wait: the caller waits until it was set. Returns
		/// the request (e.g. for an undo controller).
		/// </summary>
		public static IRequest RequestWorkOnProperty(Job[] jobs, object target, string propertyName, bool wait, object value)
		{
			IRequest request = BusinessObjectRequestManager.CreateWorkRequest(jobs, jobs, typeof(BusinessObjectRequestManager), "SetPropertyValue",
				false, true, false, true, null, target, propertyName, value);
			BusinessObjectRequestManager.SendRequestCommon(request, (wait ? null : new AsyncResponseEventHandler((context, result) => { })), null);
			return request;
		}
	}
}
