using System;
using System.Data;
using TalvoNix.UnitConversionServices;
using TalvoNix.JobServices;

namespace TalvoNix.JobServices
{
	public partial class Job
	{
		/// <summary>When the job's schedule dates were last brought in (UTC); empty when never.</summary>
		[DatabaseColumn("ScheduleLastUpdated", SqlDbType.DateTime, 8)]
		public DateTime ScheduleLastUpdated { get { return GetColumnDateTime("ScheduleLastUpdated"); } set { SetColumnValueDirect("ScheduleLastUpdated", value); } }
	}

	public partial class BusinessObjectDeleteException
	{
		/// <summary>True when the refusal was already told to the user (or needs no telling).</summary>
		public bool IsSilent { get; set; }
	}

	public partial class BusinessObject
	{
		/// <summary>The UID of the unit the object's quantities are shown in (empty for none).</summary>
		public Guid DisplayedUnitOfMeasureUID
		{
			get { return (DisplayedUnitOfMeasure == null ? Guid.Empty : DisplayedUnitOfMeasure.UID); }
		}
	}
}

namespace TalvoNix.UnitConversionServices
{
	/// <summary>The system of measurement a unit belongs to (neither for units such as each or hour).</summary>
	public class MeasurementSystem
	{
		public const int kEnglish = 1;
		public const int kMetric = 2;
		private readonly int mValue;

		public MeasurementSystem(int value)
		{
			mValue = value;
		}

		public bool IsEnglish
		{
			get { return mValue == kEnglish; }
		}

		public bool IsMetric
		{
			get { return mValue == kMetric; }
		}
	}

	public partial class UnitOfMeasure
	{
		[DatabaseColumn("MeasurementSystemID", SqlDbType.Int, 4)]
		public int MeasurementSystemID
		{
			get { return GetColumnInt("MeasurementSystemID"); }
			set { SetColumnValueDirect("MeasurementSystemID", value); }
		}

		public MeasurementSystem MeasurementSystem
		{
			get { return new MeasurementSystem(MeasurementSystemID); }
		}
	}
}

namespace TalvoNix.JobServices
{
	public partial class CostSourceFactory
	{
		/// <summary>The job's cost source of that description ("Plug", "Detail", ...); null when it has none.</summary>
		public CostSource GetCostSource(Job job, string description)
		{
			foreach (CostSource costSource in GetBusinessObjects(job, "Description", description))
			{
				return costSource;
			}
			return null;
		}
	}

	public partial class BusinessObjectManager
	{
		/// <summary>As GetConfirmationFromUser(..., ref response), for callers that only need the answer.</summary>
		public bool GetConfirmationFromUser(string confirmationId, string message, string caption, bool isWarning, bool isOkOnly, bool defaultToYes)
		{
			bool response = false;
			return GetConfirmationFromUser(confirmationId, message, caption, isWarning, isOkOnly, defaultToYes, ref response);
		}
	}
}
