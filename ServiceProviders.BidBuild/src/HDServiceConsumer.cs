/*
 * Base class for service consumers that also owns a process-wide registry: static maps from a
 * consumer's runtime type and from each of its service type strings to one shared instance, filled
 * by CreateServiceConsumer or RegisterServiceConsumer. Each instance keeps its own map from
 * service type to callback, which context managers read through GetCallback. The static maps are
 * not locked, and a later registration for the same service type replaces the earlier consumer.
 */
using System;
using System.Collections.Generic;

using TalvoNix.ServiceProviders.Common;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ServiceProviders.BidBuild
{
    public abstract class HDServiceConsumer : IHDServiceConsumer
    {
        #region Members

        private static Dictionary<string, IHDServiceConsumer> mConsumersByServiceType = new Dictionary<string,IHDServiceConsumer>();
        private static Dictionary<Type, IHDServiceConsumer> mConsumersByType = new Dictionary<Type, IHDServiceConsumer>();

        private Dictionary<string, HDServiceCallbackDelegate> mCallbacksByServiceType = new Dictionary<string,HDServiceCallbackDelegate>();

        #endregion // Members

        #region IHDServiceConsumer

        public abstract string[] ServiceTypes { get; } 
        #endregion // IHDServiceConsumer

        #region Instance

        /// <summary>
        /// Registering twice for one service type keeps only the last callback.
        /// </summary>
        protected void RegisterCallback(string serviceType, HDServiceCallbackDelegate callback)
        {
            mCallbacksByServiceType[serviceType] = callback;
        }

        /// <summary>
        /// Returns null when no callback was registered for the service type.
        /// </summary>
        public HDServiceCallbackDelegate GetCallback(string serviceType)
        {
            HDServiceCallbackDelegate callback = null;
            mCallbacksByServiceType.TryGetValue(serviceType, out callback);
            return callback;
        }

        public virtual void Log(Exception ex)
        {
            LogManager.Log(ex);
        }

        #endregion // Instance

        #region Static

        /// <summary>
        /// Creates the consumer on first request; if the type does not produce an
        /// IHDServiceConsumer, nothing is registered and the indexer throws KeyNotFoundException.
        /// </summary>
        public static IHDServiceConsumer GetServiceConsumerByType(Type type)
        {
            CreateServiceConsumer(type);
            return mConsumersByType[type];
        }

        public static IHDServiceConsumer GetServiceConsumerByServiceType(string serviceType)
        {
            if (!mConsumersByServiceType.ContainsKey(serviceType))
            {
                return null;
            }
            return mConsumersByServiceType[serviceType];
        }

        public static void CreateServiceConsumer(Type type)
        {
            IHDServiceConsumer consumer;
            // An existing non-null entry is reused, so each type is instantiated at most once
            // through this path; Activator needs a public parameterless constructor.
            if (!mConsumersByType.TryGetValue(type, out consumer) || consumer == null)
            {
                consumer = Activator.CreateInstance(type) as IHDServiceConsumer;
                RegisterServiceConsumer(consumer);
            }
        }

        public static void RegisterServiceConsumer(IHDServiceConsumer consumer)
        {
            if (consumer != null)
            {
                mConsumersByType[consumer.GetType()] = consumer;
                foreach (string serviceType in consumer.ServiceTypes)
                {
                    mConsumersByServiceType[serviceType] = consumer;
                }
            }
        }

        /// <summary>
        /// Returns a sorted copy of the registered service types.
        /// </summary>
        public static string[] GetAllConsumedServiceTypes()
        {
            List<string> list = new List<string>(mConsumersByServiceType.Keys);
            list.Sort();
            return list.ToArray();
        }

        #endregion // Static
    }
}
