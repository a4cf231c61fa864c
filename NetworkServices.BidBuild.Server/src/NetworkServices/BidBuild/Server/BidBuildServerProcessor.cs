using System;
using System.Collections;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.NetworkServices.BidBuild.Server
{
	/// <summary>
	/// The BID server's request router: BaseServerProcessor on the server proxy's UID, told the
	/// BidMaster UID (the database every client has open) and how to make the consumer that keeps
	/// a job's stored state. A client that loads a job sends "GatherModifiedJobStateRequest"
	/// (JobUID, OriginalRequestUID): the request gets the other consumers in that job as
	/// "RemoteConsumers" for ModifiedJobStateGatherer, and the client joins the job.
	/// </summary>
	public class BidBuildServerProcessor : BaseServerProcessor
	{
		private Guid mBidMasterUid;
		private bool mIsJobStateTracked;
		private Func<Guid, IRequestConsumer> mCreateStoredJobStateHandler;

		public BidBuildServerProcessor(IServerProxy serverProxy, Guid bidMasterUid, bool isJobStateTracked, Func<Guid, IRequestConsumer> createStoredJobStateHandler)
			: base(serverProxy)
		{
			mBidMasterUid = bidMasterUid;
			mIsJobStateTracked = isJobStateTracked;
			mCreateStoredJobStateHandler = createStoredJobStateHandler;
		}

		protected override IRequest[] PreprocessRequest(IRequest request)
		{
			if (request.Type == "GatherModifiedJobStateRequest" && request.GetDataValue("RemoteConsumers") == null)
			{
				Guid jobUid = (Guid)request.GetDataValue("JobUID");
				IRequestConsumer sender = GetConsumer(request.SenderUID);
				ArrayList remoteConsumers = GetJobConsumers(jobUid) ?? new ArrayList();
				remoteConsumers.Remove(sender);
				request.AppendDataValue("RemoteConsumers", remoteConsumers);
				if (sender != null)
				{
					AddConsumerToJob(sender, jobUid);
				}
			}
			return base.PreprocessRequest(request);
		}
	}
}
