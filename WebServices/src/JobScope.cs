using System;
using System.Collections.Generic;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.WebServices
{
	/// <summary>
	/// Gives a request the job of a code: the loaded job, or the job loaded for the scope and closed
	/// again when the scope ends. While a job is entered (Enter .. Exit, e.g. a batch of SAP
	/// interfaces) the scopes leave it loaded. Job is null when the job can't be loaded. A scope
	/// saves nothing: work that ends without error saves the job itself, so a job the scope loaded
	/// is closed without the changes of work that threw.
	/// </summary>
	public class JobScope : IDisposable
	{
		private static readonly Dictionary<string, int> mEnteredJobs = new Dictionary<string, int>();

		private readonly string mJobCode;
		private readonly Job mJob;
		private readonly bool mLoadedByScope;

		public JobScope(string jobCode, bool isReadOnly)
		{
			mJobCode = jobCode;
			mLoadedByScope = Array.Find(JobFactory.GetFactory().GetLoadedJobs(), job => job.Code == jobCode) == null;
			try
			{
				// A job is loaded on the business-object thread: loading recalculates its objects.
				mJob = (BusinessObjectFactory.IsBusinessObjectThread ? Job.LoadJob(jobCode) :
					(Job)BusinessObjectFactory.RequestWork(new Job[0], typeof(Job), "LoadJob", true, jobCode));
			}
			catch (Exception e)
			{
				LogManager.Log(Level.Error, string.Format("Unable to load job {0}: {1}", jobCode, e.Message));
				mJob = null;
			}
		}

		public Job Job
		{
			get { return mJob; }
		}

		/// <summary>
		/// Keeps the job loaded for the scopes opened until the matching Exit.
		/// </summary>
		public static void Enter(string jobCode)
		{
			lock (mEnteredJobs)
			{
				int count;
				mEnteredJobs.TryGetValue(jobCode, out count);
				mEnteredJobs[jobCode] = count + 1;
			}
		}

		public static void Exit(string jobCode)
		{
			lock (mEnteredJobs)
			{
				int count;
				if (mEnteredJobs.TryGetValue(jobCode, out count))
				{
					if (count <= 1)
					{
						mEnteredJobs.Remove(jobCode);
					}
					else
					{
						mEnteredJobs[jobCode] = count - 1;
					}
				}
			}
		}

		private static bool IsEntered(string jobCode)
		{
			lock (mEnteredJobs)
			{
				return mEnteredJobs.ContainsKey(jobCode);
			}
		}

		/// <summary>
		/// A job the scope loaded is closed unless it is entered.
		/// </summary>
		public void Dispose()
		{
			if (mJob == null || !mLoadedByScope || IsEntered(mJobCode) || !mJob.IsLoaded)
			{
				return;
			}

			mJob.Close();
		}
	}
}
