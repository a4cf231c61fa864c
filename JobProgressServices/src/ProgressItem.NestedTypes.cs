/*
 * Adds an interface view of the deletion flag, a job-dependent man-hours selector, and helper
 * types to ProgressItem. ProductionData holds four index-aligned series of day offsets with
 * planned, average and most-recent values. ProductionCalculator bundles delegates that read
 * planned and budget quantities from an IProductionValues and write computed results back, so one
 * routine can fill different columns. Two comparers order ProgressItemDetail objects by HiddenSort
 * or PeriodStart. The enums define forecast range options, interval kinds and aliased item ids.
 */
using TalvoNix.CostItemServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;

namespace TalvoNix.JobProgressServices
{
    // Progress Items
    public partial class ProgressItem : BusinessObject, IComparable<ProgressItem>, ICollapsibleItem, IProductionValues
    {
        #region properties / methods [ICollapsibleItem]
        /// <summary>
        /// Explicit implementation that forwards to the class's own IsDeleted, so callers going
        /// through ICollapsibleItem see the same value.
        /// </summary>
        bool ICollapsibleItem.IsDeleted
        {
            get
            {
                return IsDeleted;
            }
        }
        #endregion
        #region properties / methods
        private double GetManHoursSummary(CostItem c)
        {
            // When the job excludes maintenance from planned man-hours, the plain summary is used;
            // otherwise the summary that includes maintenance.
            return mJob.ExcludeMaintenanceFromPlannedManHours ? c.ManHoursSummary : c.ManHoursSummaryWithMaintenance;
        }
        #endregion
        [Serializable]
        public class ProductionData
        {
            /// <summary>
            /// All four lists change together, so they stay equal in length and aligned by index. A
            /// days value of exactly 0 is inserted at the front, and any other value is appended in
            /// call order with no sorting. For example, Add(3,…) followed by Add(0,…) gives Days
            /// [0, 3].
            /// </summary>
            public void Add(double days, double planned, double average, double mostRecent)
            {
                if (days == 0)
                {
                    mDays.Insert(0, days);
                    mPlannedValues.Insert(0, planned);
                    mAverageValues.Insert(0, average);
                    mMostRecentValues.Insert(0, mostRecent);
                }
                else
                {
                    mDays.Add(days);
                    mPlannedValues.Add(planned);
                    mAverageValues.Add(average);
                    mMostRecentValues.Add(mostRecent);
                }
            }

            public int Count
            {
                get
                {
                    return mDays.Count;
                }
            }

            /// <summary>
            /// ToArray builds a new array on each call, so changes to the returned array do not
            /// touch the stored series.
            /// </summary>
            public double[] Days
            {
                get
                {
                    return mDays.ToArray();
                }
            }

            public double[] PlannedValues
            {
                get
                {
                    return mPlannedValues.ToArray();
                }
            }

            public double[] AverageValues
            {
                get
                {
                    return mAverageValues.ToArray();
                }
            }

            public double[] MostRecentValues
            {
                get
                {
                    return mMostRecentValues.ToArray();
                }
            }

            private List<double> mDays = new List<double>();
            private List<double> mPlannedValues = new List<double>();
            private List<double> mAverageValues = new List<double>();
            private List<double> mMostRecentValues = new List<double>();
        }
        /// <summary>
        /// Carries no logic of its own: a caller assigns each delegate, the Get delegates read
        /// baselines and the Set delegates store results on the item.
        /// </summary>
        internal class ProductionCalculator
        {
            public string ColumnName { get; set; }
            public Func<IProductionValues, Quantity> GetPlanned { get; set; }
            public Func<IProductionValues, Quantity> GetBudget { get; set; }
            public Action<IProductionValues, Quantity> SetAverage { get; set; }
            public Action<IProductionValues, Quantity> SetAverageRange { get; set; }
            public Action<IProductionValues, Quantity> SetMostRecent { get; set; }
            public Action<IProductionValues, Quantity> SetAverageVariance { get; set; }
            public Action<IProductionValues, double> SetAverageVariancePercent { get; set; }
            public Action<IProductionValues, Quantity> SetMostRecentVariance { get; set; }
            public Action<IProductionValues, double> SetMostRecentVariancePercent { get; set; }

            public Action<IProductionValues, Quantity> SetAverageVarianceBudget { get; set; }
            public Action<IProductionValues, double> SetAverageVariancePercentBudget { get; set; }
            public Action<IProductionValues, Quantity> SetMostRecentVarianceBudget { get; set; }
            public Action<IProductionValues, double> SetMostRecentVariancePercentBudget { get; set; }
        }
        private class DefaultDetailComparer : IComparer
        {
            public int Compare(
                object x,
                object y)
            {
                // The as casts turn null or any non-detail object into null. Details then sort
                // before such objects, and two non-details compare equal.
                var xp = x as ProgressItemDetail;
                var yp = y as ProgressItemDetail;

                if (xp != null && yp != null)
                    return xp.HiddenSort.CompareTo(yp.HiddenSort);
                else if (xp != null)
                    return -1;
                else if (yp != null)
                    return 1;

                return 0;
            }
        }

        private class PeriodStartDetailComparer : IComparer
        {
            public int Compare(
                object x,
                object y)
            {
                // Same ordering rules as the default comparer, but details are ranked by
                // PeriodStart instead of HiddenSort.
                var xp = x as ProgressItemDetail;
                var yp = y as ProgressItemDetail;

                if (xp != null && yp != null)
                    return xp.PeriodStart.CompareTo(yp.PeriodStart);
                else if (xp != null)
                    return -1;
                else if (yp != null)
                    return 1;

                return 0;
            }
        }
        public enum ForecastAverageRangeOptions
        {
            None = 0,
            Dates = 1,
            Interval = 2
        }
        public enum PredefinedItemIds
        {
            Account,
            CostItem,
            /// <summary>
            /// Leg and Costs share CostItem's value 1, and Sales shares Account's value 0, so the
            /// enum has only two distinct values. Code cannot tell Leg from Costs at runtime.
            /// </summary>
            Leg = CostItem,
            Sales = Account,
            Costs = CostItem
        };
        public enum ForecastAverageRangeIntervalTypes
        {
            Unused1,
            Unused2,
            /// <summary>
            /// Day's numeric value is 2 because two members come before it. Reordering or removing
            /// members would shift the numbers of every later member.
            /// </summary>
            Day,
            Week,
            Month,
            Year,
            Entry
        }
    }
}
