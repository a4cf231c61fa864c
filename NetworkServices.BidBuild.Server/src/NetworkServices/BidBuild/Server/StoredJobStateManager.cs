using System;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.NetworkServices.BidBuild.Server
{
	/// <summary>
	/// The consumer that keeps one job's stored state on the server (made by
	/// NetworkBidBuildServer.CreateStoredJobStateHandler). The tree names no request it consumes.
	/// </summary>
	public class StoredJobStateManager : BaseRequestConsumer
	{
		private Guid mJobUid;

		public StoredJobStateManager(Guid jobUid)
			: base(ThreadingModel.SingleBusinessObject)
		{
			mJobUid = jobUid;
		}

		public override string[] GetTypesConsumed()
		{
			return new string[0];
		}

		protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
		{
			response = null;
			result = null;
			return true;
		}
	}
}
