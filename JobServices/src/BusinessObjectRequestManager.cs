using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Runs work on the business objects: a request names a method of a target (or a type, for a
	/// static method) by string; the method runs by reflection on the one business-object thread,
	/// in the order requested. A request made on that thread runs at once.
	/// </summary>
	public static partial class BusinessObjectRequestManager
	{
		private static readonly Queue<WorkRequest> mQueue = new Queue<WorkRequest>();
		private static Thread mThread;

		[ThreadStatic]
		private static bool mIsBusinessObjectThread;

		private class WorkRequest
		{
			public object Target;
			public MethodInfo Method;
			public object[] Arguments;
		}

		public static bool IsBusinessObjectThread
		{
			get { return mIsBusinessObjectThread; }
		}

		/// <summary>
		/// Told of the exception that ends the business-object thread.
		/// </summary>
		public static Action<Exception> ThreadTerminatingHandler { get; set; }

		/// <summary>
		/// Queues the named method of the target for the jobs without waiting for it.
		/// </summary>
		public static void RequestWork(Job[] jobs, object targetOrType, string methodName, string taskName, params object[] args)
		{
			WorkRequest request = CreateRequest(targetOrType, methodName, args);
			if (IsBusinessObjectThread)
			{
				Run(request);
				return;
			}

			lock (mQueue)
			{
				mQueue.Enqueue(request);
				if (mThread == null)
				{
					mThread = new Thread(ProcessRequests);
					mThread.IsBackground = true;
					mThread.Name = "Business objects";
					mThread.Start();
				}
				Monitor.PulseAll(mQueue);
			}
		}

		private const string kWorkRequestType = "BusinessObjectWork";

		/// <summary>
		/// What a work request made by CreateWorkRequest carries: the method to run, and whether
		/// running it is logged under its task name.
		/// </summary>
		public partial class BusinessObjectWork : IBusinessObjectRequestData
		{
			public TalvoNix.NetworkServices.Common.WorkRequest Work;
			public string TaskName;
			public bool IsLogged;
		}

		/// <summary>
		/// A request (not yet sent) to run the named method of the target, or of a type for a static
		/// method, with the arguments on the business-object thread. The jobs the work reads and the
		/// jobs it changes go with it by UID; a logged request is written to the log, with its task
		/// name and run time, once it ran. The undo stack and the BID server's library lock, which
		/// isUndoSupported, isInLibraryJob and preExecute are for, take no requests in this build.
		/// </summary>
		public static TalvoNix.NetworkServices.Common.IRequest CreateWorkRequest(Job[] affectedJobs, Job[] mutatedJobs, object targetOrType, string methodName,
			bool isLogged, bool isUndoSupported, bool isInLibraryJob, bool preExecute, string taskName, params object[] args)
		{
			TalvoNix.NetworkServices.Common.Request request = new BusinessObjectRequest(kWorkRequestType, false, null, null,
				GetJobUIDs(affectedJobs), GetJobUIDs(mutatedJobs));
			request.Data = new BusinessObjectWork
			{
				Work = new TalvoNix.NetworkServices.Common.WorkRequest(targetOrType, methodName, null, null, args),
				TaskName = taskName ?? methodName,
				IsLogged = isLogged
			};
			return request;
		}

		private static Guid[] GetJobUIDs(Job[] jobs)
		{
			return (jobs == null ? null : Array.ConvertAll(jobs, job => job.UID));
		}

		/// <summary>
		/// Runs a request made by CreateWorkRequest on the business-object thread. Without a handler
		/// the caller waits and gets the method's result (its exception is thrown to the caller);
		/// with one, the call returns null at once and the handler gets the context and the result
		/// when the work has run (an exception is then only logged).
		/// </summary>
		public static object SendRequestCommon(TalvoNix.NetworkServices.Common.IRequest request, TalvoNix.NetworkServices.Common.AsyncResponseEventHandler responseHandler, object context)
		{
			SentRequest sent = new SentRequest(request, responseHandler, context);
			RequestWork(null, sent, "Execute", ((BusinessObjectWork)request.Data).TaskName);
			if (responseHandler != null)
			{
				return null;
			}
			return sent.WaitForResult();
		}

		/// <summary>
		/// Sets the target's property to the value in a work request on the business-object thread,
		/// and waits until it is set.
		/// </summary>
		public static void RequestWorkOnProperty(Job[] jobs, object target, string propertyName, object value)
		{
			SendRequestCommon(CreateWorkRequest(jobs, jobs, typeof(BusinessObjectRequestManager), "SetPropertyValue", false, true, false, true, null,
				target, propertyName, value), null, null);
		}

		private static void SetPropertyValue(object target, string propertyName, object value)
		{
			PropertyInfo property = target.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (property == null)
			{
				throw new MissingMemberException(target.GetType().FullName, propertyName);
			}
			property.SetValue(target, value, null);
		}

		/// <summary>
		/// A sent request: it runs on the business-object thread, then wakes the waiting sender or
		/// calls the sender's handler.
		/// </summary>
		private class SentRequest
		{
			private readonly TalvoNix.NetworkServices.Common.IRequest mRequest;
			private readonly TalvoNix.NetworkServices.Common.AsyncResponseEventHandler mResponseHandler;
			private readonly object mContext;
			private readonly ManualResetEvent mDone = new ManualResetEvent(false);
			private object mResult;
			private Exception mError;

			public SentRequest(TalvoNix.NetworkServices.Common.IRequest request, TalvoNix.NetworkServices.Common.AsyncResponseEventHandler responseHandler, object context)
			{
				mRequest = request;
				mResponseHandler = responseHandler;
				mContext = context;
			}

			private void Execute()
			{
				BusinessObjectWork work = (BusinessObjectWork)mRequest.Data;
				TalvoNix.NetworkServices.Common.Request timed = mRequest as TalvoNix.NetworkServices.Common.Request;
				timed?.StartExecutionTimer();
				try
				{
					mResult = BusinessObjectRequestProcessor.Execute(mRequest, work);
				}
				catch (TargetInvocationException e)
				{
					mError = e.InnerException ?? e;
				}
				catch (Exception e)
				{
					mError = e;
				}
				timed?.StopExecutionTimer();
				if (work.IsLogged)
				{
					LogManager.Log(Level.Info, "{0}: {1}", work.TaskName, mRequest);
				}
				if (mError != null && mResponseHandler != null)
				{
					LogManager.Log(mError);
				}
				mDone.Set();
				mResponseHandler?.Invoke(mContext, mResult);
			}

			public object WaitForResult()
			{
				mDone.WaitOne();
				if (mError != null)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(mError).Throw();
				}
				return mResult;
			}
		}

		private static WorkRequest CreateRequest(object targetOrType, string methodName, object[] args)
		{
			Type type = (targetOrType as Type) ?? targetOrType.GetType();
			object target = (targetOrType is Type ? null : targetOrType);
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance | BindingFlags.Static);
			MethodInfo method = null;
			for (Type t = type; t != null && method == null; t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(flags | BindingFlags.DeclaredOnly))
				{
					if (candidate.Name == methodName && candidate.GetParameters().Length == (args == null ? 0 : args.Length))
					{
						method = candidate;
						break;
					}
				}
			}
			if (method == null)
			{
				throw new MissingMethodException(type.FullName, methodName);
			}
			return new WorkRequest { Target = target, Method = method, Arguments = args };
		}

		private static void Run(WorkRequest request)
		{
			try
			{
				request.Method.Invoke(request.Target, request.Arguments);
			}
			catch (TargetInvocationException e)
			{
				LogManager.Log(e.InnerException ?? e);
			}
		}

		private static void ProcessRequests()
		{
			mIsBusinessObjectThread = true;
			while (true)
			{
				WorkRequest request;
				lock (mQueue)
				{
					while (mQueue.Count == 0)
					{
						Monitor.Wait(mQueue);
					}
					request = mQueue.Dequeue();
				}
				try { lock (BusinessObjectFactory.mBusinessObjectThreadLock) { Run(request); } } catch (Exception ex) { ThreadTerminatingHandler?.Invoke(ex); throw; }
			}
		}
	}
}
