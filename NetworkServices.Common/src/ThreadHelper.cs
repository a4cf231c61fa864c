using System.Threading;

namespace TalvoNix.NetworkServices.Common
{
	public static class ThreadHelper
	{
		/// <summary>
		/// Called for each thread the network layer creates (before Start) or borrows from the pool.
		/// A new thread left unnamed gets its owner's type name, so it can be told apart in a dump.
		/// </summary>
		public static void OnThreadCreated(object owner, Thread thread)
		{
			if (thread.Name == null && (thread.ThreadState & ThreadState.Unstarted) != 0)
			{
				thread.Name = owner.GetType().Name + "Thread";
			}
		}
	}
}
