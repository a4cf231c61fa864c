using System;
using System.Threading;

namespace TalvoNix.WebServices
{
	/// <summary>
	/// The base of the begin/end results of the service's asynchronous operations: holds the
	/// callback and state, and signals and calls back once Complete is called.
	/// </summary>
	public class AsyncResult : IAsyncResult
	{
		private readonly AsyncCallback mCallback;
		private readonly object mState;
		private readonly ManualResetEvent mWaitHandle = new ManualResetEvent(false);
		private volatile bool mIsCompleted;
		private bool mCompletedSynchronously;

		public AsyncResult(AsyncCallback callback, object state)
		{
			mCallback = callback;
			mState = state;
		}

		public object AsyncState
		{
			get { return mState; }
		}

		public WaitHandle AsyncWaitHandle
		{
			get { return mWaitHandle; }
		}

		public bool CompletedSynchronously
		{
			get { return mCompletedSynchronously; }
		}

		public bool IsCompleted
		{
			get { return mIsCompleted; }
		}

		public void Complete(bool completedSynchronously)
		{
			mCompletedSynchronously = completedSynchronously;
			mIsCompleted = true;
			mWaitHandle.Set();
			if (mCallback != null)
			{
				mCallback(this);
			}
		}
	}
}
