using TalvoNix.NetworkServices.Common;

namespace TalvoNix.JobServices
{
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>
		/// Runs the named method of the target (or the static method of a type) with the arguments
		/// on the business-object thread for the jobs. wait: the caller waits and gets the method's
		/// result; otherwise the work is queued and null comes back at once.
		/// </summary>
		public static object RequestWork(Job[] jobs, object targetOrType, string methodName, bool wait, params object[] args)
		{
			return RequestWork(jobs, targetOrType, methodName, wait, false, null, null, args);
		}

		/// <summary>As RequestWork(jobs, targetOrType, methodName, wait, args); a logged work is written to the log once it ran.</summary>
		public static object RequestWork(Job[] jobs, object targetOrType, string methodName, bool wait, bool isLogged, params object[] args)
		{
			return RequestWork(jobs, targetOrType, methodName, wait, isLogged, null, null, args);
		}

		/// <summary>As RequestWork(jobs, targetOrType, methodName, wait, isLogged, args), under the task name.</summary>
		public static object RequestWork(Job[] jobs, object targetOrType, string methodName, bool wait, bool isLogged, string taskName, params object[] args)
		{
			return RequestWork(jobs, targetOrType, methodName, wait, isLogged, taskName, null, args);
		}

		/// <summary>
		/// As RequestWork(jobs, targetOrType, methodName, wait, isLogged, taskName, args); with a
		/// response handler the call returns at once and the handler gets the result when the work
		/// has run.
		/// </summary>
		public static object RequestWork(Job[] jobs, object targetOrType, string methodName, bool wait, bool isLogged, string taskName,
			AsyncResponseEventHandler responseHandler, params object[] args)
		{
			if (responseHandler == null && !wait)
			{
				BusinessObjectRequestManager.RequestWork(jobs, targetOrType, methodName, taskName, args);
				return null;
			}
			IRequest request = BusinessObjectRequestManager.CreateWorkRequest(jobs, jobs, targetOrType, methodName, isLogged, false, false, false, taskName, args);
			return BusinessObjectRequestManager.SendRequestCommon(request, responseHandler, null);
		}
	}
}
