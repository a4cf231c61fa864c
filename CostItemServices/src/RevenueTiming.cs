using System;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// When a cost item's revenue is earned: spread over its duration (as work is complete), all at
	/// its start, or all at its finish. A cost item names one by RevenueTimingUID.
	/// </summary>
	public class RevenueTiming : BusinessObject
	{
		/// <summary>The kinds of timing; Duration is the percent-complete rule.</summary>
		public enum TimingTypes
		{
			Duration = 0,
			Start = 1,
			Finish = 2,

			PercentComplete = Duration,
		}

		public RevenueTiming()
		{
		}

		protected internal RevenueTiming(Job job, object[] columnValues, RevenueTimingFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 400, IsDisplayField = true)]
		public string Description
		{
			get { return GetColumnString("Description"); }
			set { SetColumnValueDirect("Description", value); }
		}

		[DatabaseColumn("TimingType", SqlDbType.Int, 4)]
		public TimingTypes TimingType
		{
			get { return (TimingTypes)GetColumnInt("TimingType"); }
			set { SetColumnValueDirect("TimingType", (int)value); }
		}

		public bool IsDuration
		{
			get { return TimingType == TimingTypes.Duration; }
		}

		public bool IsStart
		{
			get { return TimingType == TimingTypes.Start; }
		}

		public bool IsFinish
		{
			get { return TimingType == TimingTypes.Finish; }
		}
	}

	/// <summary>
	/// Creates and holds the revenue timings of each job (table RevenueTimings).
	/// </summary>
	public class RevenueTimingFactory : BusinessObjectFactory
	{
		private static readonly RevenueTimingFactory mInstance = new RevenueTimingFactory();

		private RevenueTimingFactory()
		{
		}

		public static RevenueTimingFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new RevenueTiming(), "RevenueTimings");
		}

		public RevenueTiming GetRevenueTiming(Job job, Guid uid)
		{
			return (RevenueTiming)GetBusinessObject(job, uid);
		}

		/// <summary>
		/// The job's timing that earns revenue as work is complete, or null when it has none.
		/// </summary>
		public RevenueTiming GetPercentCompleteRevenueTiming(Job job)
		{
			return (RevenueTiming)GetBusinessObject(job, "TimingType", (int)RevenueTiming.TimingTypes.PercentComplete);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new RevenueTiming(job, columnValues, this);
		}
	}
}
