using TalvoNix.JobServices;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.UserInterface
{
	public partial class UndoController
	{
		/// <summary>
		/// Remembers a request that takes an edit back (e.g. the one an edit made through a work
		/// request gave): taking the edits back runs it on the business-object thread.
		/// </summary>
		public void Push(IRequest request)
		{
			if (request != null)
			{
				System.Action step = () => BusinessObjectRequestManager.SendRequestCommon(request, null, null);
				mPushedRequests[step] = request;
				mUndoSteps.Add(step);
			}
		}
	}
}
