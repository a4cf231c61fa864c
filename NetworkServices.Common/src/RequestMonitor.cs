using System.Collections.Generic;

namespace TalvoNix.NetworkServices.Common
{
	/// <summary>
	/// Keeps the live consumers and how many requests each has completed.
	/// </summary>
	public static class RequestMonitor
	{
		private static Dictionary<IRequestConsumer, int> mCompletedCounts = new Dictionary<IRequestConsumer, int>();

		public static void RegisterConsumer(IRequestConsumer consumer)
		{
			lock (mCompletedCounts)
			{
				mCompletedCounts[consumer] = 0;
			}
		}

		public static void UnregisterConsumer(IRequestConsumer consumer)
		{
			lock (mCompletedCounts)
			{
				mCompletedCounts.Remove(consumer);
			}
		}

		public static void OnRequestComplete(IRequestConsumer consumer, IRequest request)
		{
			lock (mCompletedCounts)
			{
				int count;
				if (mCompletedCounts.TryGetValue(consumer, out count))
				{
					mCompletedCounts[consumer] = count + 1;
				}
			}
		}
	}
}
