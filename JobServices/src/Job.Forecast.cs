using System;

namespace TalvoNix.JobServices
{
	public partial class Job
	{
		/// <summary>The job's forecast start (the FcastStart column of the job's properties).</summary>
		public DateTime ForecastStart
		{
			get { return FcastStart; }
		}

		/// <summary>The job's forecast finish (the FcastFinish column of the job's properties).</summary>
		public DateTime ForecastFinish
		{
			get { return FcastFinish; }
		}
	}
}
