using System;
using System.Collections.Generic;
using System.Reflection;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.NetworkServices.Server
{
	/// <summary>
	/// Answers RemoteExecutionClient's "RemoteExecutionServerRequest": loads the assemblies it
	/// names (asking the client for the bytes of those it cannot load here), then runs the
	/// WorkRequest's static method on "TargetTypeName" and returns its result.
	/// </summary>
	public class RemoteExecutionServer : BaseRequestConsumer
	{
		private static Dictionary<string, Assembly> mAssembliesFromClients = new Dictionary<string, Assembly>();

		private IServerProxy mServerProxy;

		static RemoteExecutionServer()
		{
			// Assemblies loaded from bytes are not found by name unless handed out here.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
			{
				lock (mAssembliesFromClients)
				{
					Assembly assembly;
					return mAssembliesFromClients.TryGetValue(args.Name, out assembly) ? assembly : null;
				}
			};
		}

		public RemoteExecutionServer(IServerProxy serverProxy)
			: base(ThreadingModel.MultiThreaded)
		{
			mServerProxy = serverProxy;
		}

		public override string[] GetTypesConsumed()
		{
			return new string[] { "RemoteExecutionServerRequest" };
		}

		protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
		{
			WorkRequest workRequest = (WorkRequest)request.GetDataValue("WorkRequest");
			string[] assemblyNames = (string[])request.GetDataValue("AssemblyNames");
			string targetTypeName = (string)request.GetDataValue("TargetTypeName");
			int timeout = (int)request.GetDataValue("Timeout");

			// The first name is the target type's own assembly, the rest are its references.
			Assembly targetAssembly = null;
			foreach (string assemblyName in assemblyNames)
			{
				Assembly assembly = LoadAssembly(assemblyName, request.SenderUID, timeout);
				if (targetAssembly == null)
				{
					targetAssembly = assembly;
				}
			}

			workRequest.SetTarget(targetAssembly.GetType(targetTypeName, true));
			result = workRequest.Invoke();

			response = request.CreateResponse("RemoteExecutionServerResponse");
			response.Data = result;
			return true;
		}

		private Assembly LoadAssembly(string fullAssemblyName, Guid clientUid, int timeout)
		{
			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (loaded.FullName == fullAssemblyName)
				{
					return loaded;
				}
			}
			try
			{
				return Assembly.Load(fullAssemblyName);
			}
			catch (System.IO.FileNotFoundException)
			{
			}

			Request request = new Request(mServerProxy.ClientUID, "RemoteExecutionClientRequest", true, new Guid[] { clientUid }, new Guid[] { mServerProxy.ClientUID });
			request.Data = new WorkRequest(null, "ResolveAssembly", null, null, fullAssemblyName);
			byte[] assemblyBytes = (byte[])mServerProxy.Send(request, false, timeout);
			Assembly fromClient = Assembly.Load(assemblyBytes);
			lock (mAssembliesFromClients)
			{
				mAssembliesFromClients[fromClient.FullName] = fromClient;
			}
			return fromClient;
		}
	}
}
