using System;
using System.Globalization;

namespace TalvoNix.UserInterface
{
	public static partial class Utility
	{
		private const string kLastTimesheetDownloadTimePrefix = "LastTimesheetDownloadTime.";

		/// <summary>Keeps (among the user's preferences) when timesheets were last downloaded into the job's tracking, in UTC.</summary>
		public static void SaveLastTimesheetDownloadTime(string jobCode, DateTime utcTime)
		{
			UserPreferences.SaveUserPreference(kLastTimesheetDownloadTimePrefix + jobCode, utcTime.ToString("o", CultureInfo.InvariantCulture));
		}
	}
}
