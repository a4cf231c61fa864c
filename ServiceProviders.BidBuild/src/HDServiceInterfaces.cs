using System;

using TalvoNix.ServiceProviders.Common;
using TalvoNix.SecurityServices;

namespace TalvoNix.ServiceProviders.BidBuild
{
    /// <summary>
    /// A plugin that answers requests: for each service type it serves, the callback that receives
    /// a provider's request XML and returns the response XML.
    /// </summary>
    public interface IHDServiceConsumer
    {
        string[] ServiceTypes { get; }
        HDServiceCallbackDelegate GetCallback(string serviceType);
    }

    /// <summary>
    /// Joins providers to a consumer: builds the menu actions of a service type and runs a request
    /// when one of them is chosen.
    /// </summary>
    public interface IHDServiceContextManager
    {
        string[] ServiceTypes { get; }
        TalvoNix.SecurityServices.Action[] CreateMenu(string serviceType, string actionIdentifier, string actionCaption, params ModuleFlags[] flags);
        void RequestService(string serviceType, IHDServiceProvider provider, ActionEventArgs args);
        void Log(Exception ex);
    }

    /// <summary>
    /// The request handed to a provider: the service type asked for and the data that goes with it.
    /// </summary>
    public class HDServiceRequest : IHDServiceRequest
    {
        private string mServiceType;
        private object mData;

        public HDServiceRequest(string serviceType, object data)
        {
            mServiceType = serviceType;
            mData = data;
        }

        public string ServiceType
        {
            get { return mServiceType; }
        }

        public object Data
        {
            get { return mData; }
        }
    }
}
