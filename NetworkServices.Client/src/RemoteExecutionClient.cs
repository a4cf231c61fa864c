/*
 * Handles remote execution in two directions over an IServerProxy. ExecuteMethodRemotely packs a
 * static method name, its parameters, the calling type's assembly names and a timeout into a
 * RemoteExecutionServerRequest, then returns whatever the proxy's Send yields. Incoming
 * RemoteExecutionClientRequest messages carry a WorkRequest that is pointed at this consumer and
 * invoked. Its result is sent back in a RemoteExecutionClientResponse.
 */
using TalvoNix.NetworkServices.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.NetworkServices.Client
{
    public class RemoteExecutionClient : BaseRequestConsumer
    {
        private IServerProxy mServerProxy;

        public RemoteExecutionClient(IServerProxy serverProxy)
            : base(ThreadingModel.MultiThreaded)
        {
            this.mServerProxy = serverProxy;
        }

        public override string[] GetTypesConsumed()
        {
            return new string[] { "RemoteExecutionClientRequest" };
        }

        protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
        {
            IRequest localResponse = request.CreateResponse("RemoteExecutionClientResponse");

            // request.Data must be a WorkRequest, or the cast throws.
            WorkRequest workRequest = (WorkRequest)request.Data;
            workRequest.SetTarget(this);
			result = workRequest.Invoke();
            // The invocation result goes both into the response data and out through result.
            localResponse.Data = result;

            response = localResponse;

            return true;
        }

        private byte[] ResolveAssembly(string fullAssemblyName)
        {
            byte[] assemblyBytes = null;
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName == fullAssemblyName);
            if (assembly == null)
            {
                assembly = Assembly.Load(fullAssemblyName);
            }
            if (assembly != null)
            {
                using (FileStream fs = File.OpenRead(assembly.Location))
                {
                    assemblyBytes = new byte[fs.Length];
                    fs.Read(assemblyBytes, 0, (int)fs.Length);
                }
            }
            return assemblyBytes;
        }


        //note targetType should be type of the class that this call is being made from.
        //uses it to figure out its assembly, and all the referenced assemblies so that they can be loaded on the other end
        public object ExecuteMethodRemotely(int timeoutMilliseconds, Type targetType, String staticMethodName, params object[] serializableParameters)
        {
            // Sender and the single target are both this client's own UID.
            Request requestToSend = new Request(this.mServerProxy.ClientUID, "RemoteExecutionServerRequest", true, null, new Guid[] { this.mServerProxy.ClientUID }, null, null);
            // Only the method name and parameters are set here; the target type travels separately
            // as TargetTypeName.
            WorkRequest workRequest = new WorkRequest(null, staticMethodName, null, null, serializableParameters);

            // Full names of the target type's assembly and of each assembly it references
            // directly; references of those references are not added.
            var unloadedAssemblyNames = new List<String>();
            unloadedAssemblyNames.Add(targetType.Assembly.FullName);
            foreach (AssemblyName assemblyName in targetType.Assembly.GetReferencedAssemblies())
            {
                unloadedAssemblyNames.Add(assemblyName.FullName);
            }
 
            requestToSend.AppendDataValue("WorkRequest", workRequest);
            requestToSend.AppendDataValue("AssemblyNames", unloadedAssemblyNames.ToArray());
            requestToSend.AppendDataValue("TargetTypeName", targetType.FullName);
            requestToSend.AppendDataValue("Timeout", timeoutMilliseconds);


            // Waits up to timeoutMilliseconds through the proxy; the same timeout is also sent in
            // the request data.
            return this.mServerProxy.Send(requestToSend, false, timeoutMilliseconds); 
        }

    }
}
