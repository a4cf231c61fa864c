using System;
using System.Collections.Generic;
using System.Linq;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Job-tracking notifications: the parts that keep tracking data (job progress) answer them.
	/// </summary>
	public partial class JobFactory
	{
		/// <summary>Asks the tracking parts to switch the job's items to automatic as-built status.</summary>
		public event EventHandler<SwitchJobTrackingToAutoStatusEventArgs> SwitchJobTrackingToAutoStatus;

		/// <summary>Asks the tracking parts to remove the job's recorded costs (job tracking is turned off).</summary>
		public event Action<Job> RemoveCostDetails;

		/// <summary>Each part holding tracking data tells whether the job may track by account (trackByAccount) or by cost item.</summary>
		public event Func<Job, bool, bool> IsJobTrackingModePossible;

		/// <summary>True when every part holding tracking data lets the job track by account (trackByAccount) or by cost item.</summary>
		public bool GetIsJobTrackingModePossible(Job job, bool trackByAccount)
		{
			Func<Job, bool, bool> handlers = IsJobTrackingModePossible;
			return handlers == null || handlers.GetInvocationList().Cast<Func<Job, bool, bool>>().All(handler => handler(job, trackByAccount));
		}

		/// <summary>
		/// Switches the job's tracking to automatic status (or only checks that it can be, when
		/// validateOnly); returns the errors the tracking parts reported, none when it can.
		/// </summary>
		public string[] SwitchToAutoStatus(Job job, bool validateOnly)
		{
			SwitchJobTrackingToAutoStatusEventArgs e = new SwitchJobTrackingToAutoStatusEventArgs(job, validateOnly);
			EventHandler<SwitchJobTrackingToAutoStatusEventArgs> handler = SwitchJobTrackingToAutoStatus;
			if (handler != null)
			{
				handler(this, e);
			}
			return e.Errors;
		}
	}

	/// <summary>
	/// Carries a switch of a job's tracking to automatic status and the errors that stop it.
	/// </summary>
	public class SwitchJobTrackingToAutoStatusEventArgs : EventArgs
	{
		private readonly List<string> mErrors = new List<string>();

		public SwitchJobTrackingToAutoStatusEventArgs(Job job, bool validateOnly)
		{
			Job = job;
			ValidateOnly = validateOnly;
		}

		public Job Job { get; private set; }

		public bool ValidateOnly { get; private set; }

		public string[] Errors
		{
			get { return mErrors.ToArray(); }
		}

		public void AddError(string message)
		{
			mErrors.Add(message);
		}
	}
}
