using System;
using System.Collections.Generic;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// What the timesheet warehouse holds for a published job code: whether timesheets exist for
	/// the code or for this very job, whether another job holds the code, and the library's
	/// resource codes (in the order read, sorted by the query).
	/// </summary>
	public class PublishedJobStatus
	{
		private readonly List<string> mResourceCodes = new List<string>();

		public bool IsTimesheetExistForJobCode { get; set; }

		public bool IsTimesheetExistForThisJob { get; set; }

		public bool IsJobCodeConflict { get; set; }

		public string[] ResourceCodes
		{
			get { return mResourceCodes.ToArray(); }
		}

		public void AddResourceCode(string code)
		{
			mResourceCodes.Add(code);
		}
	}
}
