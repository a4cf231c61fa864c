using System;
using System.Collections;
using System.Threading;

namespace TalvoNix.NetworkServices.Common
{
	/// <summary>
	/// A thread-safe FIFO whose Wait calls block until an item arrives. Once disposed, the Wait calls
	/// return the Disposed marker (null to an "as" cast) instead of blocking.
	/// </summary>
	public class WaitQueue : IDisposable
	{
		public static readonly object Disposed = new object();

		private Queue mQueue = new Queue();
		private object mLock = new object();
		private bool mIsDisposed;

		public int Count
		{
			get
			{
				lock (mLock)
				{
					return mQueue.Count;
				}
			}
		}

		public void Enqueue(object item)
		{
			lock (mLock)
			{
				mQueue.Enqueue(item);
				Monitor.PulseAll(mLock);
			}
		}

		public object Dequeue()
		{
			lock (mLock)
			{
				return (mQueue.Count > 0) ? mQueue.Dequeue() : null;
			}
		}

		public object Peek()
		{
			lock (mLock)
			{
				return (mQueue.Count > 0) ? mQueue.Peek() : null;
			}
		}

		public object WaitPeek()
		{
			lock (mLock)
			{
				while (!mIsDisposed && mQueue.Count == 0)
				{
					Monitor.Wait(mLock);
				}
				return mIsDisposed ? Disposed : mQueue.Peek();
			}
		}

		public object WaitDequeue()
		{
			lock (mLock)
			{
				while (!mIsDisposed && mQueue.Count == 0)
				{
					Monitor.Wait(mLock);
				}
				return mIsDisposed ? Disposed : mQueue.Dequeue();
			}
		}

		public void Dispose()
		{
			lock (mLock)
			{
				mIsDisposed = true;
				Monitor.PulseAll(mLock);
			}
		}
	}
}
