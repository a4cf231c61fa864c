using System;
using TalvoNix.JobServices;

namespace TalvoNix.QuoteServices
{
	/// <summary>
	/// Creates and holds the commitment details of each job (table CommitmentDetails).
	/// </summary>
	public partial class CommitmentDetailFactory : BusinessObjectFactory
	{
		private static readonly CommitmentDetailFactory mInstance = new CommitmentDetailFactory();

		private CommitmentDetailFactory()
		{
		}

		public static CommitmentDetailFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new CommitmentDetail(), "CommitmentDetails");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new CommitmentDetail(job, columnValues, this);
		}
	}
}
