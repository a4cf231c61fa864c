/*
 * Holds one rate row tying a workers comp override to a geographic area. WorkersCompOverride reads
 * and writes its per-area rates through these rows, and WorkersCompValueFactory finds a row by the
 * pair of UIDs.
 */
using System;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// The rate of one workers comp override for one geographic area.
	/// </summary>
	public class WorkersCompValue : BusinessObject
	{
		#region Constructors
		protected internal WorkersCompValue() : base()
		{
		}

		protected internal WorkersCompValue(Job job, WorkersCompValueFactory factory) : base(job, factory)
		{
		}

		protected internal WorkersCompValue(Job job, object[] columnValues, WorkersCompValueFactory factory) : base(job, columnValues, factory)
		{
		}

		/// <summary>
		/// Sets both keys at once. The factory's CreateCommand uses this only when both UIDs are
		/// non-empty, so the new row can be found straight away by area and override.
		/// </summary>
		protected internal WorkersCompValue(Job job, Guid areaUID, Guid wcUID, WorkersCompValueFactory factory) : base(job, factory)
		{
			this.GeographicAreaUID = areaUID;
			this.WorkersCompOverrideUID = wcUID;
		}
		#endregion

		public override Type GetRecordDialogType()
		{
			return null;
		}


		#region Properties
		[DatabaseColumn("WorkersCompOverrideUID", SqlDbType.UniqueIdentifier, 16, FactoryName="TalvoNix.ResourceServices.WorkersCompOverrideFactory", IsNullAllowed=false, IsOwner=true)]
		public Guid WorkersCompOverrideUID
		{
			get {return GetColumnGuid("WorkersCompOverrideUID");}
			set {SetColumnValueDirect ("WorkersCompOverrideUID", ConvertGuid(value));}
		}

		/// <summary>
		/// Unlike WorkersCompOverrideUID, this key allows null.
		/// </summary>
		[DatabaseColumn("GeographicAreaUID", SqlDbType.UniqueIdentifier, 16, FactoryName="TalvoNix.ResourceServices.GeographicAreaFactory", IsNullAllowed=true, IsOwner=true)]
		public Guid GeographicAreaUID
		{
			get { return GetColumnGuid("GeographicAreaUID"); }
			set { SetColumnValueDirect("GeographicAreaUID", ConvertGuid(value)); }			
		}

		/// <summary>
		/// Negative values are rejected by the override's check on _Rate@ columns. If no row exists
		/// for an area, the override's GetRate gives NaN; it gives 0 when the area UID is
		/// Guid.Empty.
		/// </summary>
		[DatabaseColumn("Rate", SqlDbType.Float, 8)]
		public double Rate
		{
			get { return GetColumnDouble("Rate"); }
			set { SetColumnValueDirect("Rate", value); }
		}
		#endregion
	}
}
