using System.Collections.Generic;
using TalvoNix.JobServices;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.UserInterface
{
	public partial class UndoController
	{
		private readonly Dictionary<System.Action, IRequest> mPushedRequests = new Dictionary<System.Action, IRequest>();

		/// <summary>
		/// Hands over what would be taken back, as requests in the order they would be undone (the
		/// last edit first; the child controllers' before this one's), and forgets it: pushed on another
		/// controller, they are taken back with that one's edits.
		/// </summary>
		public List<IRequest> ClearUndoWithContents()
		{
			List<IRequest> requests = new List<IRequest>();
			for (int i = mChildren.Count - 1; i >= 0; i--)
			{
				requests.AddRange(mChildren[i].ClearUndoWithContents());
			}
			for (int i = mUndoSteps.Count - 1; i >= 0; i--)
			{
				System.Action step = mUndoSteps[i];
				IRequest request;
				if (!mPushedRequests.TryGetValue(step, out request))
				{
					// An edit made through the controls: its undo runs as work on the business-object thread.
					request = BusinessObjectRequestManager.CreateWorkRequest(null, null, step, "Invoke", false, false, false, false, "Undo");
				}
				requests.Add(request);
			}
			mUndoSteps.Clear();
			mPushedRequests.Clear();
			return requests;
		}
	}
}
