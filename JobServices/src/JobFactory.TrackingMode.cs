using System;

namespace TalvoNix.JobServices
{
	public partial class JobFactory
	{
		/// <summary>Asked whether the job may track progress by account (trackByAccount) or by cost item.</summary>
		public delegate bool IsJobTrackingModePossibleEventHandler(Job job, bool trackByAccount);

		/// <summary>Each part holding tracking data tells whether the job may take the tracking mode; all must agree.</summary>
		public event IsJobTrackingModePossibleEventHandler IsJobTrackingModePossible;

		/// <summary>True when every part holding tracking data lets the job track by account (trackByAccount) or by cost item.</summary>
		public bool GetIsJobTrackingModePossible(Job job, bool trackByAccount)
		{
			IsJobTrackingModePossibleEventHandler handlers = IsJobTrackingModePossible;
			if (handlers == null)
			{
				return true;
			}
			foreach (IsJobTrackingModePossibleEventHandler handler in handlers.GetInvocationList())
			{
				if (!handler(job, trackByAccount))
				{
					return false;
				}
			}
			return true;
		}
	}
}
