namespace TalvoNix.JobServices
{
	public partial class Job
	{
		/// <summary>True once the job's objects are loaded and every factory has readied them.</summary>
		public bool IsJobReady { get; internal set; }

		/// <summary>True for the system database's job (BidMaster).</summary>
		public bool IsBidMaster
		{
			get { return Code == BidMaster.StaticCode; }
		}

		/// <summary>True for a job known by its entry only: its objects are not loaded.</summary>
		public bool IsThin
		{
			get { return !IsLoaded; }
		}
	}
}
