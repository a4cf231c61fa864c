using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;
using TalvoNix.DataAccess;
using TalvoNix.CommonStrings;
using TalvoNix.SecurityServices;
using TalvoNix.ResourceServices.GUI;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Domain object describing the distribution model for how an employee works throughout its employment
    /// date range.
    /// 
    /// Curve values are stored as a series of CostCurvePoint and the curve is constructed
    /// by interpolating between these points.
    /// 
    /// Default curves: Linear, "Front Loaded", "Back Loaded", "Bell Shaped", Employed Cost Item.  The default
    /// curves cannot be deleted and their description cannot be changed.
    /// 
    /// *** IMPORTANT NOTE ***  The "Linear", "Front Loaded", "Back Loaded" and "Bell Shaped" cost curves
    /// were added to the DB instead of being fabricated by the factory at initialization.  There is code
    /// in this class that assumes their descriptions.
    /// </summary>
    public partial class CostCurve : BusinessObject
	{
		public const string BackLoaded		= "Back Loaded";
		public const string Linear			= "Linear";
		public const string FrontLoaded		= "Front Loaded";
		public const string BellShaped		= "Bell Shaped";
        /// <summary>
        /// Cost Item Periods and Resource Periods are not in the CloneTo list below, so a cloned
        /// copy of either can be deleted.
        /// </summary>
        public const string EmployedCostItem = "Employed Cost Item";
        /// <pre>
        /// New cost curve that takes on data of cost item it's employed in
        /// pertaining to Cost Item Duration and start/finish dates.
        /// End: Cost Item End Date
        /// Duration: Cost Item Duration
        /// 
        /// Allows for dragging resources/cost items irrespective of 
        /// dates/duration without user needing to modify
        /// employment/resource cost curve every time dragged or
        /// cost item duration/dates are modified.
        /// </pre>
        public const string CostItemPeriods = "Cost Item Periods";
        /// <pre>
        /// New cost curve that takes on data of resource it's employed as
        /// pertaining to Cost Item Duration and start/finish dates.
        /// End: Resource End Date
        /// Duration: Resource Duration
        /// 
        /// Allows for dragging resources/cost items irrespective of 
        /// dates/duration without user needing to modify
        /// employment/resource cost curve every time dragged or
        /// cost item duration/dates are modified.
        /// </pre>
        public const string ResourcePeriods = "Resource Periods";

		protected internal CostCurve()
        {
        }

        protected internal CostCurve(Job job, string description, CostCurveFactory factory)
			: base(job, factory)
        {
            SetColumnValueDirect("Description", description);
        }

        protected internal CostCurve(Job job, object[] columnValues, CostCurveFactory factory)
			: base(job, columnValues, factory)
        {
        }

        public override Type GetRecordDialogType()
        {
            return typeof(CostCurveRecordDialog);
        }

        /// <summary>
        /// The matching curve in the other job is found by description, which is unique.
        /// </summary>
        public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
        {
            return CostCurveFactory.GetFactory().GetCostCurve(job, Description);
        }

        protected override void SetDefaultValues()
        {
            // New curves can be deleted by default. Only upgrades and cloning clear this flag for
            // the built-in curves.
            SetColumnValueDirect("CanBeDeleted", true);
            base.SetDefaultValues();
        }

        [DatabaseColumn("Description", SqlDbType.NVarChar, 50,
            HumanReadableIndex = 0,
            IsDisplayField = true,
            IsUnique = true,
            IsUniqueDescriptor = true,
            IsLocalized = true)]
        public virtual string Description
        {
            get
            {
                return GetColumnString("Description");
            }
            set
            {
                SetColumnValueDirect("Description", value);
            }
        }

        [DatabaseColumn("CanBeDeleted", SqlDbType.Bit, 1)]
        public override bool CanBeDeleted
        {
            get
            {
                return GetColumnBool("CanBeDeleted");
            }
        }

        /// <summary>
        /// A curve that cannot be deleted has every column read-only, so its description and other
        /// fields cannot be edited.
        /// </summary>
        public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
        {
            return (CanBeDeleted == false ||
                base.IsColumnReadOnly(columnName, inputSource));
        }

        /// <summary>
        /// Points come back sorted by RowNumber, not in the order the factory stores them.
        /// </summary>
        public CostCurvePoint[] GetPoints()
        {
            return CostCurvePointFactory.GetFactory().GetCostCurvePoints(mJob, this).
                Cast<CostCurvePoint>().OrderBy(c => c.RowNumber).ToArray();
        }

        /// <summary>
        /// Replaces the whole point list. Off the business object thread the call is queued on that
        /// thread and returns at once, so the points are not yet saved when this returns.
        /// </summary>
        public void SavePoints(List<KeyValuePair<double, double>> values)
        {
			if (! BusinessObjectFactory.IsBusinessObjectThread)
			{
				BusinessObjectFactory.RequestWork(new Job[]{ mJob }, this, "SavePoints", true, false, new object[]{ values });
				
				return;
			}

			// The factory list is copied before deleting, because deleting points while walking
			// the live list could change it under the loop.
			foreach (CostCurvePoint o in new ArrayList(CostCurvePointFactory.GetFactory().GetCostCurvePoints(mJob, this)))
				o.Delete();

			using (BatchHelper helper = new BatchHelper(mJob, CostCurvePointFactory.GetFactory()))
			{
				for (int index = 0; index < values.Count; index++)
				{
					CostCurvePoint e = CostCurvePointFactory.GetFactory().CreateCostCurvePoint(mJob);
					e.CostCurveUID = UID;
					// Row numbers start at 1 and follow the order of the list, and GetPoints sorts
					// on them. For example, three values become rows 1, 2 and 3.
					e.RowNumber = (index + 1);
					// Key is the duration percent (X) and Value is the cost percent (Y) of each
					// point.
					e.DurationPercent = values[index].Key;
					e.ValuePercent = values[index].Value;
				}
			}
		}
		
		/// <summary>
		/// The built-in descriptions get CanBeDeleted false on the copy and every other description
		/// gets true. The points are then written fresh through SavePoints rather than cloned one
		/// by one.
		/// </summary>
		public override BusinessObject CloneTo(Job job, bool isMove)
		{
			CostCurve clone = (CostCurve) base.CloneTo(job, isMove);

			clone.SetColumnValueDirect("CanBeDeleted",
				(clone.Description != BackLoaded &&
				 clone.Description != FrontLoaded &&
				 clone.Description != Linear &&
				 clone.Description != BellShaped &&
                 clone.Description != EmployedCostItem));

			clone.SavePoints(GetPoints().Select(p => new KeyValuePair<double, double>(p.DurationPercent, p.ValuePercent)).ToList());

			return clone;
		}

		/// <summary>
		/// Points are cloned only when the curve itself was cloned, and each one is re-pointed at
		/// the new curve through CostCurveUID.
		/// </summary>
		public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned)
		{
			BusinessObject clone = base.CloneTo(job, isMove, out cloned);

			if (cloned)
            {
                using (BatchHelper helper = new BatchHelper(mJob, CostCurvePointFactory.GetFactory()))
                {
                    foreach (CostCurvePoint p in GetPoints())
                    {
                        bool pointCloned;
                        p.CloneTo(job, isMove, out pointCloned, "CostCurveUID", clone);
                    }
                }
            }

			return clone;
		}
    }
}
