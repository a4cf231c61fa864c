using System;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.NetworkServices.Server
{
	/// <summary>
	/// Stands in the server processor for the consumers registered on a server proxy: what the
	/// processor routes to it (by the types set with SetTypesConsumed, or by its UID) goes to the
	/// proxy's ReceiveInbound, which also completes the proxy's own Send calls.
	/// </summary>
	public class LocalConsumerProxy : BaseRequestConsumer
	{
		private BaseServerProxy mServerProxy;
		private Guid mUID;
		private string[] mTypesConsumed = new string[0];

		/// <param name="useClientUid">true: the consumer's UID is the proxy's ClientUID, so requests
		/// and responses addressed to the proxy reach it.</param>
		public LocalConsumerProxy(BaseServerProxy serverProxy, bool useClientUid)
			: base(ThreadingModel.ThreadPoolMultiThreaded)
		{
			mServerProxy = serverProxy;
			mUID = useClientUid ? serverProxy.ClientUID : base.UID;
		}

		public override Guid UID
		{
			get { return mUID; }
		}

		/// <summary>
		/// The proxy's consumers answer through the handler ReceiveInbound gives the request.
		/// </summary>
		protected override bool InvokeRequestProcessedHandler
		{
			get { return false; }
		}

		public void SetTypesConsumed(string[] typesConsumed)
		{
			mTypesConsumed = typesConsumed;
		}

		public override string[] GetTypesConsumed()
		{
			return mTypesConsumed;
		}

		protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
		{
			response = null;
			result = null;
			mServerProxy.ReceiveInbound(request);
			return true;
		}
	}
}
