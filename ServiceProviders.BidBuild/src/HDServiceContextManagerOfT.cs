/*
 * Context manager bound to consumer type T: the constructor fetches, creating if needed, the
 * shared T instance from the consumer registry, so ServiceConsumer and the inherited ServiceTypes
 * come from it.
 */
using TalvoNix.ServiceProviders.Common;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ServiceProviders.BidBuild
{
    public class HDServiceContextManager<T> : HDServiceContextManager where T : class, IHDServiceConsumer, new()
    {
        #region Members

        private T mServiceConsumer;

        #endregion // Members

        protected HDServiceContextManager()
        {
            mServiceConsumer = HDServiceConsumer.GetServiceConsumerByType(typeof(T)) as T;
        }

        public override IHDServiceConsumer ServiceConsumer
        {
            get { return mServiceConsumer; }
        }
    }
}
