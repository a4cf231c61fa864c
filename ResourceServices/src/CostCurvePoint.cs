/*
 * One point of a cost curve: DurationPercent is the x value and ValuePercent the y value, and the
 * point belongs to the curve whose UID is in CostCurveUID. CostCurve.SavePoints writes a curve's
 * points as rows numbered 1, 2, 3 and so on. CostCurve.GetPoints returns them sorted by RowNumber,
 * so the curve is read in that order.
 */
using System;
using System.Data;

using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;
using TalvoNix.SecurityServices;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Domain object describing an X,Y point on a cost distribution curve.
    /// </summary>
    public class CostCurvePoint : BusinessObject
	{
		protected internal CostCurvePoint()
        {
        }

        protected internal CostCurvePoint(Job job, CostCurvePointFactory factory)
			: base(job, factory)
        {
        }

        protected internal CostCurvePoint(Job job, object[] columnValues, CostCurvePointFactory factory)
			: base(job, columnValues, factory)
        {
        }

        /// <summary>
        /// Main relation to the owning CostCurve. SavePoints sets it to the curve's UID, and
        /// CostCurve.CloneTo passes this column name so that copied points attach to the cloned
        /// curve.
        /// </summary>
        [DatabaseColumn("CostCurveUID", SqlDbType.UniqueIdentifier, 16,
            FactoryName="TalvoNix.ResourceServices.CostCurveFactory",
			IsMainRelation=true)]
        public Guid CostCurveUID
        {
            get
            {
                return GetColumnGuid("CostCurveUID");
            }
            set
            {
                SetSafeDbGuidDirect("CostCurveUID", value);
            }
        }

		/// <summary>
		/// Declared read-only, but SavePoints assigns it through the setter; three saved pairs, for
		/// example, get 1, 2 and 3.
		/// </summary>
		[DatabaseColumn("RowNumber", SqlDbType.Int, 4,
			IsReadOnly=true)]
		public int RowNumber
		{
			get
			{
				return GetColumnInt("RowNumber");
			}
			set
			{
				SetColumnValueDirect("RowNumber", value);
			}
		}

        [DatabaseColumn("DurationPercent", SqlDbType.Float, 8,
			DecimalPrecision=DecimalPrecision.Duration,
			FieldFormat=FieldFormat.Percent)]
        public double DurationPercent
        {
            get
            {
                return GetColumnDouble("DurationPercent");
            }
            set
            {
                SetColumnValueDirect("DurationPercent", value);
            }
        }

        [DatabaseColumn("ValuePercent", SqlDbType.Float, 8,
			DecimalPrecision=DecimalPrecision.Duration,
			FieldFormat=FieldFormat.Percent)]
        public double ValuePercent
        {
            get
            {
                return GetColumnDouble("ValuePercent");
            }
            set
            {
                SetColumnValueDirect("ValuePercent", value);
            }
        }
    }
}
