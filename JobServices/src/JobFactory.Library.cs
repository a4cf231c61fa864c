using System;

namespace TalvoNix.JobServices
{
	public partial class JobFactory
	{
		/// <summary>The code of the library job (the company's resources, contacts, ...).</summary>
		private const string kLibraryJobCode = "HDLibrary";

		/// <summary>The library job when it is loaded; null otherwise.</summary>
		public static Job LibraryJob
		{
			get
			{
				lock (mInstance.mLoadedJobs)
				{
					Job job;
					return (mInstance.mLoadedJobs.TryGetValue(kLibraryJobCode, out job) && job.IsLoaded ? job : null);
				}
			}
		}

		/// <summary>True when the job of that code is loaded.</summary>
		public bool IsLoaded(string code)
		{
			lock (mLoadedJobs)
			{
				Job job;
				return mLoadedJobs.TryGetValue(code, out job) && job.IsLoaded;
			}
		}

		internal static bool IsLibraryJobCode(string code)
		{
			return string.Equals(code, kLibraryJobCode, StringComparison.OrdinalIgnoreCase);
		}
	}

	public partial class Job
	{
		/// <summary>True for the library job.</summary>
		public bool IsLibraryJob
		{
			get { return JobFactory.IsLibraryJobCode(Code); }
		}
	}
}
