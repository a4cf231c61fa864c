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
	public static class BusinessObjectRequestManager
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
				try { Run(request); } catch (Exception ex) { ThreadTerminatingHandler?.Invoke(ex); throw; }
			}
		}
	}
}
