using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace TalvoNix.NetworkServices.Common
{
	/// <summary>
	/// One side's door to the request network. Outgoing requests go through EnqueueOutgoing (to the
	/// local consumers when isLocal, else to the server); incoming ones arrive at ReceiveInbound,
	/// which completes a waiting Send/BeginSend or hands the request to the local consumers of its
	/// type. A local consumer's response goes back the same way.
	/// </summary>
	public abstract class BaseServerProxy : IServerProxy
	{
		private class PendingResponse
		{
			public ManualResetEvent Done = new ManualResetEvent(false);
			public IRequest Response;
			public object Result;
			public object Context;
			public AsyncResponseEventHandler Callback;
		}

		private Guid mClientUID = Guid.NewGuid();
		private List<IRequestConsumer> mConsumers = new List<IRequestConsumer>();
		private Dictionary<Guid, PendingResponse> mPendingResponses = new Dictionary<Guid, PendingResponse>();
		private ResponseEventHandler mLocalRequestProcessedHandler;

		protected BaseServerProxy()
		{
			mLocalRequestProcessedHandler = new ResponseEventHandler(HandleLocalRequestProcessed);
		}

		public Guid ClientUID
		{
			get { return mClientUID; }
		}

		public virtual bool Connected
		{
			get { return true; }
		}

		public virtual bool Connect(int timeout)
		{
			return true;
		}

		public virtual void Shutdown(int timeout)
		{
			foreach (IRequestConsumer consumer in GetLocalConsumers())
			{
				consumer.Shutdown(timeout);
			}
		}

		public virtual void RegisterConsumers(params IRequestConsumer[] consumers)
		{
			lock (mConsumers)
			{
				mConsumers.AddRange(consumers);
			}
		}

		public string[] RequestTypesConsumed
		{
			get
			{
				List<string> types = new List<string>();
				foreach (IRequestConsumer consumer in GetLocalConsumers())
				{
					string[] consumedTypes = consumer.GetTypesConsumed();
					if (consumedTypes != null)
					{
						foreach (string consumedType in consumedTypes)
						{
							if (!types.Contains(consumedType))
							{
								types.Add(consumedType);
							}
						}
					}
				}
				return types.ToArray();
			}
		}

		protected abstract void EnqueueOutgoing(IRequest request, bool isLocal);

		protected internal void ReceiveInbound(IRequest request)
		{
			if (CompletePendingResponse(request.ResponseUID, request, null, request.UID != request.ResponseUID))
			{
				return;
			}

			request.ProcessedHandler = mLocalRequestProcessedHandler;
			foreach (IRequestConsumer consumer in GetLocalConsumers())
			{
				string[] consumedTypes = consumer.GetTypesConsumed();
				if (consumedTypes != null && Array.IndexOf(consumedTypes, request.Type) >= 0)
				{
					consumer.Enqueue(request);
				}
			}
		}

		public object Send(IRequest request, bool isLocal)
		{
			return Send(request, isLocal, Timeout.Infinite);
		}

		/// <summary>
		/// Throws TimeoutException when no response comes within the timeout, and rethrows the
		/// exception of an "UnhandledException" response.
		/// </summary>
		public object Send(IRequest request, bool isLocal, int timeoutMilliseconds)
		{
			PendingResponse pending = new PendingResponse();
			lock (mPendingResponses)
			{
				mPendingResponses[request.ResponseUID] = pending;
			}
			try
			{
				EnqueueOutgoing(request, isLocal);
				if (!pending.Done.WaitOne(timeoutMilliseconds))
				{
					throw new TimeoutException(String.Format("No response within {0} ms to {1}", timeoutMilliseconds, request));
				}
			}
			finally
			{
				lock (mPendingResponses)
				{
					mPendingResponses.Remove(request.ResponseUID);
				}
			}

			if (pending.Response != null && pending.Response.Type == "UnhandledException" && pending.Response.Data is Exception)
			{
				ExceptionDispatchInfo.Capture((Exception)pending.Response.Data).Throw();
			}
			return pending.Result;
		}

		/// <summary>
		/// Sends without waiting; the callback gets context and the response's Data when it comes.
		/// </summary>
		public void BeginSend(IRequest request, bool isLocal, object context, AsyncResponseEventHandler callback)
		{
			PendingResponse pending = new PendingResponse();
			pending.Context = context;
			pending.Callback = callback;
			lock (mPendingResponses)
			{
				mPendingResponses[request.ResponseUID] = pending;
			}
			EnqueueOutgoing(request, isLocal);
		}

		public void Post(IRequest request, bool isLocal)
		{
			EnqueueOutgoing(request, isLocal);
		}

		/// <summary>
		/// A local consumer finished a request: a waiting sender here gets the answer, otherwise the
		/// response goes out to the server.
		/// </summary>
		private void HandleLocalRequestProcessed(Guid responseUid, IRequest response, object result)
		{
			if (CompletePendingResponse(responseUid, response, result, true))
			{
				return;
			}
			if (response != null)
			{
				EnqueueOutgoing(response, false);
			}
		}

		private bool CompletePendingResponse(Guid responseUid, IRequest response, object result, bool isResponse)
		{
			if (!isResponse)
			{
				return false;
			}

			PendingResponse pending;
			lock (mPendingResponses)
			{
				if (!mPendingResponses.TryGetValue(responseUid, out pending))
				{
					return false;
				}
				mPendingResponses.Remove(responseUid);
			}

			pending.Response = response;
			pending.Result = (response != null) ? response.Data : result;
			if (pending.Callback != null)
			{
				pending.Callback(pending.Context, pending.Result);
			}
			pending.Done.Set();
			return true;
		}

		private IRequestConsumer[] GetLocalConsumers()
		{
			lock (mConsumers)
			{
				return mConsumers.ToArray();
			}
		}
	}
}
