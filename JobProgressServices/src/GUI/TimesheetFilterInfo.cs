using System;

namespace TalvoNix.JobProgressServices.GUI
{
	public class TimesheetFilterInfo : ICloneable
	{
		public TimesheetFilterInfo()
		{
		}

		/// <summary>
		/// True if either of the filters is actually active.
		/// </summary>
		public bool IsFilterActive
		{
			get
			{
				return this.IsFilterByJobs || this.IsFilterByDateRange;
			}
		}

		/// <summary>
		/// True if filtering by jobs is active.
		/// </summary>
		public bool IsFilterByJobs
		{
			get
			{
				// A null array and an empty array both mean no job filter.
				return this.mJobCodes != null && this.mJobCodes.Length > 0;
			}
		}

		/// <summary>
		/// True if filtering by the date range is active.
		/// </summary>
		public bool IsFilterByDateRange
		{
			get
			{
				// MinValue and MaxValue both mean an open bound. Example: start = MinValue and end
				// = MaxValue, the defaults, means no date filter is active.
				return ( !this.mDateStart.Equals( DateTime.MinValue ) && !this.mDateStart.Equals( DateTime.MaxValue ) ) ||
					( !this.mDateEnd.Equals( DateTime.MinValue ) && !this.mDateEnd.Equals( DateTime.MaxValue ) );
			}
		}

		/// <summary>
		/// Test whether a given job code appears in the JobCodes list.
		/// </summary>
		public bool IsJobCodeFound( string jobCode )
		{
			// The job code comparison uses exact, case-sensitive string equality; a null code is
			// never found.
			return ( ( this.mJobCodes != null ) && ( jobCode != null ) &&
				( Array.IndexOf( this.mJobCodes, jobCode ) >= 0 ) );
		}

		public string[] JobCodes
		{
			get
			{
				return this.mJobCodes;
			}
			set
			{
				this.mJobCodes = value;
			}
		}

		public DateTime DateStart
		{
			get
			{
				return this.mDateStart;
			}
			set
			{
				this.mDateStart = value;
			}
		}

		public DateTime DateEnd
		{
			get
			{
				return this.mDateEnd;
			}
			set
			{
				this.mDateEnd = value;
			}
		}

		#region ICloneable Members

		public object Clone()
		{
			// A shallow copy: the clone shares the JobCodes array, so changing its elements
			// affects both objects, while assigning a new array to either does not.
			return this.MemberwiseClone();
		}

		#endregion

		private string[] mJobCodes;
		private DateTime mDateStart = DateTime.MinValue;
		private DateTime mDateEnd = DateTime.MaxValue;
	}
}
