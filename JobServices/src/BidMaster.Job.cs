namespace TalvoNix.JobServices
{
	public sealed partial class BidMaster
	{
		/// <summary>
		/// The BidMaster database as the job that work on it names (Job.IsBidMaster: the job of the code
		/// StaticCode), e.g. the job whose register lists the jobs.
		/// </summary>
		public static implicit operator Job(BidMaster bidMaster)
		{
			return (bidMaster == null ? null : JobFactory.GetFactory().GetJob(StaticCode));
		}
	}
}
