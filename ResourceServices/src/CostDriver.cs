/*
 * Lookup record whose kind is decided by its Description: Init compares it with the four constants
 * and caches each result in a flag that the matching Is property returns.
 */
using System;

using TalvoNix.JobServices;
using TalvoNix.UtilityServices;

namespace TalvoNix.ResourceServices
{
    /// <summary>
    /// Represents the type of cost driver (Duration, Quantity, Fixed or Periods).
    /// </summary>
    public class CostDriver : BareDescription
    {
		public const string Duration = "CI Duration";
		public const string Quantity = "CI Quantity";
		public const string Fixed = "Fixed";
        public const string Periods = "CI Scheduled Periods";

        /// <summary>
        /// Set in Init so the Is properties return a stored flag instead of comparing strings on
        /// each call.
        /// </summary>
        private bool mIsDuration;
        private bool mIsQuantity;
        private bool mIsFixed;
        private bool mIsPeriods;

        protected internal CostDriver()
        {
        }

        protected internal CostDriver(Job job, string description, CostDriverFactory factory)
			: base(job, description, factory)
        {
        }

        protected internal CostDriver(Job job, object[] columnValues, CostDriverFactory factory)
			: base(job, columnValues, factory)
        {
        }

        /// <summary>
        /// Each comparison is exact and case-sensitive, and the constants differ, so at most one
        /// flag is true. A description such as "CI Hours" leaves all four false.
        /// </summary>
        protected override void Init()
        {
            mIsDuration = Duration.Equals(Description);
            mIsQuantity = Quantity.Equals(Description);
            mIsFixed = Fixed.Equals(Description);
            mIsPeriods = Periods.Equals(Description);
        }

        public bool IsDuration
        {
            get
            {
                return mIsDuration;
            }
        }

        public bool IsQuantity
        {
            get
            {
                return mIsQuantity;
            }
        }

        public bool IsFixed
        {
            get
            {
                return mIsFixed;
            }
        }

        public bool IsPeriods
        {
            get
            {
                return mIsPeriods;
            }
        }
    }
}
