/*
 * Base context manager with a static registry, built like the consumer registry, that maps each
 * manager's runtime type and service types to one shared instance. RequestService drives a
 * request: it fetches the consumer's callback for the service type, builds a request and a
 * context, asks the provider for request XML under a ThreadCultureHelper, validates it against
 * APIData.xsd and, when valid, passes it through ProcessRequestXml to the callback. Either the
 * validation errors or the callback's reply then goes to the provider's ProcessResponseXml before
 * UpdateContext runs. The base ServiceConsumer is null, so on its own the base class requests
 * nothing until a subclass supplies a consumer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TalvoNix.ServiceProviders.Common;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.SecurityServices;

namespace TalvoNix.ServiceProviders.BidBuild
{
    public class HDServiceContextManager : IHDServiceContextManager
    {
        #region Members

        private static Dictionary<string, IHDServiceContextManager> mContextManagersByServiceType = new Dictionary<string, IHDServiceContextManager>();
        private static Dictionary<Type, IHDServiceContextManager> mContextManagersByType = new Dictionary<Type, IHDServiceContextManager>();

        #endregion // Members
        #region Public

        public static IHDServiceContextManager GetContextManagerByType(Type type)
        {
            CreateContextManager(type);
            return mContextManagersByType[type];
        }

        public static IHDServiceContextManager GetContextManagerByServiceType(string serviceType)
        {
            if (!mContextManagersByServiceType.ContainsKey(serviceType))
            {
                return null;
            }
            return mContextManagersByServiceType[serviceType];
        }

        public static void CreateContextManager(Type type)
        {
            IHDServiceContextManager contextManager;
            if (!mContextManagersByType.TryGetValue(type, out contextManager) || contextManager == null)
            {
                contextManager = Activator.CreateInstance(type) as IHDServiceContextManager;
                RegisterContextManager(contextManager);
            }
        }

        #endregion // Public
        #region Private

        /// <summary>
        /// Maps each service type the manager reports; with no consumer, ServiceTypes is empty and
        /// the manager is reachable only by its type.
        /// </summary>
        private static void RegisterContextManager(IHDServiceContextManager contextManager)
        {
            if (contextManager != null)
            {
                mContextManagersByType[contextManager.GetType()] = contextManager;
                foreach (string serviceType in contextManager.ServiceTypes)
                {
                    mContextManagersByServiceType[serviceType] = contextManager;
                }
            }
        }

        #endregion // Private

        #region Static Method

        public static string[] GetAllConsumedServiceTypes()
        {
            List<string> list = new List<string>(mContextManagersByServiceType.Keys);
            list.Sort();
            return list.ToArray();
        }

        #endregion // Static Method
        /// <summary>
        /// Wraps UnitOfWork only to run its schema validation of request XML; ParseInternal returns
        /// null, so no job work is produced. The schema path is computed once from the install path
        /// when the class is first used.
        /// </summary>
        private sealed class DummyUnitOfWork : UnitOfWork
        {
            private static readonly string[] XmlSchemaPaths
                = new string[] { AppConfiguration.Instance.InstallPath + @"AppResources\APIData.xsd" };

            public DummyUnitOfWork(string inputXML, bool validate)
                : base(inputXML, validate, null)
            {
            }

            protected override string[] XMLRequestSchemaPaths
            {
                get { return XmlSchemaPaths; }
            }

            protected override System.Collections.Generic.SortedDictionary<string, IJobUnitOfWork> ParseInternal( System.Xml.XmlNode root, string jobCode )
            {
                return null;
            }
        }

        #region IHDServiceContextManager Members

        /// <summary>
        /// Returning null makes RequestService stop before any XML is created.
        /// </summary>
        protected virtual IHDServiceRequest CreateRequest(string serviceType, IHDServiceProvider provider, TalvoNix.SecurityServices.ActionEventArgs args)
        {
            return new HDServiceRequest(serviceType, null);
        }

        protected virtual object CreateContext(string serviceType, TalvoNix.SecurityServices.ActionEventArgs args)
        {
            return null;
        }

        /// <summary>
        /// Nothing happens unless the provider, consumer, callback and request all exist. When the
        /// provider returns empty XML, processing stops and UpdateContext is not called for the
        /// context already created.
        /// </summary>
        public virtual void RequestService( string serviceType, IHDServiceProvider provider, TalvoNix.SecurityServices.ActionEventArgs args)
        {
            if (provider != null && ServiceConsumer != null)
            {
                HDServiceCallbackDelegate callback = ServiceConsumer.GetCallback(serviceType);
                if (callback != null)
                {
                    IHDServiceRequest request = CreateRequest(serviceType, provider, args);
                    if (request != null)
                    {
                        var context = CreateContext(serviceType, args);
                        using (new ThreadCultureHelper(true))
                        {
                            string responseXml;
                            string requestXml = provider.CreateRequestXml(request, ActiveMdiParent);
                            if (!string.IsNullOrEmpty(requestXml))
                            {
                                // A non-empty result is an error response; it skips the callback
                                // and is handed to the provider in place of a reply.
                                responseXml = ValidateRequestXml(requestXml);
                                if (string.IsNullOrEmpty(responseXml))
                                {
                                    requestXml = ProcessRequestXml(requestXml, provider, context);
                                    responseXml = callback(request, requestXml, provider.HumanReadableName, context);
                                }
                                ProcessResponseXml(provider, responseXml);
                                UpdateContext(context);
                            }
                        }
                    }
                }
            }
        }

        protected virtual string ProcessRequestXml(string requestXml, IHDServiceProvider provider, object context)
        {
            return requestXml;
        }

        /// <summary>
        /// Returns null when the XML is valid and also when validation throws, after logging, so
        /// the caller treats both as valid.
        /// </summary>
        protected virtual string ValidateRequestXml(string requestXml)
        {
            try
            {
                using (DummyUnitOfWork xml = new DummyUnitOfWork(requestXml, true))
                {
                    if (!xml.IsValidXML)
                    {
                        return ResponseXmlBuilder.ToUTF8(xml.XmlValidationErrors, xml.XmlValidationWarnings);
                    }
                }
            }
            catch (System.Exception ex)
            {
                TalvoNix.UtilityServices.Configuration.LogManager.Log(ex);
            }
            return null;
        }

        protected virtual void UpdateContext(object context)
        {
        }

        /// <summary>
        /// False when there is no provider; RequestService ignores the result.
        /// </summary>
        protected virtual bool ProcessResponseXml(IHDServiceProvider provider, string responseXml)
        {
            return provider != null && provider.ProcessResponseXml(responseXml);
        }

        #endregion

        #region IHDServiceContextManager

        /// <summary>
        /// Empty when there is no consumer, so such a manager registers under no service type.
        /// </summary>
        public virtual string[] ServiceTypes
        {
            get { return ServiceConsumer == null ? new string[0] : ServiceConsumer.ServiceTypes; }
        }

        /// <summary>
        /// Null by default; passed to the provider's CreateRequestXml.
        /// </summary>
        public virtual Form ActiveMdiParent
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Null means no menu, and the loader then leaves the service type unmarked so it can be
        /// tried again later.
        /// </summary>
        public virtual TalvoNix.SecurityServices.Action[] CreateMenu(string serviceType, string actionIdentifier, string actionCaption, params ModuleFlags[] flags)
        {
            return null;
        }

        public virtual IHDServiceConsumer ServiceConsumer
        {
            get { return null; }
        }

        public virtual void Log(Exception ex)
        {
            LogManager.Log(ex);
        }

        #endregion // IHDServiceContextManager
    }
}
