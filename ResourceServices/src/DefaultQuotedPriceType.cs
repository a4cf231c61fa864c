/*
 * Selects a pricing fallback by matching Description against four constants. Init caches one flag
 * per constant, the Is properties return those flags, and GetLikeInstance maps this record to the
 * same-named one in another job.
 */
using System;

using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;

namespace TalvoNix.ResourceServices
{
    /// <summary>
    /// Domain object describing the different ways for establishing a default quoted price
    /// for a sub-contract cost item when no quoted price is available.
    /// </summary>
    public class DefaultQuotedPriceType : BareDescription
    {
        public const string UseChargeRate = "Use Charge Rate";
        public const string UseSellerListPrice = "Use Seller List Price";
        public const string UsePlugValue = "Use Plug Value";
        public const string DefaultToZero = "Default to Zero";

        /// <summary>
        /// Set only in Init; each mirrors one constant above.
        /// </summary>
        private bool mUseChargeRate;
        private bool mUseSellerListPrice;
        private bool mUsePlugValue;
        private bool mDefaultToZero;

        protected internal DefaultQuotedPriceType()
        {
        }

        protected internal DefaultQuotedPriceType(Job job, string description, DefaultQuotedPriceTypeFactory factory)
			: base(job, description, factory)
        {
        }

        protected internal DefaultQuotedPriceType(Job job, object[] columnValues, DefaultQuotedPriceTypeFactory factory)
			: base(job, columnValues, factory)
        {
        }

        /// <summary>
        /// Exact, case-sensitive matches against distinct constants, so at most one flag is true,
        /// and an unrecognized description leaves all four false.
        /// </summary>
        protected override void Init()
        {
            mUseChargeRate = UseChargeRate.Equals(Description);
            mUseSellerListPrice = UseSellerListPrice.Equals(Description);
            mUsePlugValue = UsePlugValue.Equals(Description);
            mDefaultToZero = DefaultToZero.Equals(Description);
        }

		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			// Matching goes by Description through the factory, not by UID, so the counterpart is
			// whichever record in the target job carries the identical description.
			return (DefaultQuotedPriceTypeFactory.GetFactory().GetDefaultQuotedPriceType(job, Description));
		}

        public bool IsChargeRate
        {
            get
            {
                return mUseChargeRate;
            }
        }

        public bool IsSellerListPrice
        {
            get
            {
                return mUseSellerListPrice;
            }
        }

        public bool IsPlugValue
        {
            get
            {
                return mUsePlugValue;
            }
        }

        public bool IsDefaultZero
        {
            get
            {
                return mDefaultToZero;
            }
        }
    }
}
