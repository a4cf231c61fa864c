/*
 * Answers PingRequest messages with a PingResponse created from the request;
 * NetworkServerProxy.RegisterConsumers adds one of these whenever the caller gives none.
 */
using TalvoNix.NetworkServices.Common;
using System;

namespace TalvoNix.NetworkServices.Client
{
    /// <summary>
    /// Used to auto connect for connectionless udp connections
    /// </summary>
    public class PingConsumer : BaseRequestConsumer
    {
        public PingConsumer()
            : base(ThreadingModel.MultiThreaded)
        {
        }

        public override string[] GetTypesConsumed()
        {
            return new string[] { "PingRequest" };
        }


        protected override bool ProcessRequest(IRequest request, out IRequest response, out object result)
        {
            response = null;  
            result = null;     

            if (request.Type == "PingRequest")
            {
                response = request.CreateResponse("PingResponse");
            }

            // Any other request type gets a null response but still returns true.
            return true;
        }
    }
}
