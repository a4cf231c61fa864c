using System;
using System.Collections;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.JobServices
{
	public static partial class BusinessObjectRequestManager
	{
		private const string kJobsPublishedNotification = "JobsPublishedNotification";
		private const string kJobsUnpublishedNotification = "JobsUnpublishedNotification";

		/// <summary>
		/// Tells the BID server (and the timesheet warehouse it hosts) that these jobs
		/// (PublishedJobFactory.PublishedJobInfo) were published; posted without waiting. Without a
		/// server connection there is nobody to tell.
		/// </summary>
		public static void BeginSendJobsPublishedNotification(ArrayList publishedJobInfos)
		{
			PostNotification(kJobsPublishedNotification, publishedJobInfos);
		}

		/// <summary>As BeginSendJobsPublishedNotification, for jobs taken out of the warehouse.</summary>
		public static void BeginSendJobsUnpublishedNotification(ArrayList unpublishedJobInfos)
		{
			PostNotification(kJobsUnpublishedNotification, unpublishedJobInfos);
		}

		private static void PostNotification(string type, object data)
		{
			BaseServerProxy serverProxy = BusinessObjectFactory.ServerProxy as BaseServerProxy;
			if (serverProxy == null)
			{
				return;
			}
			Request request = new Request(serverProxy.ClientUID, type, true, null);
			request.Data = data;
			serverProxy.Post(request, false);
		}
	}
}
