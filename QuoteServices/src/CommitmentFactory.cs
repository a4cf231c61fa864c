using System;
using TalvoNix.JobServices;

namespace TalvoNix.QuoteServices
{
	/// <summary>
	/// Creates and holds the commitments of each job (table Commitments).
	/// </summary>
	public partial class CommitmentFactory : BusinessObjectFactory
	{
		private static readonly CommitmentFactory mInstance = new CommitmentFactory();

		private CommitmentFactory()
		{
		}

		public static CommitmentFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new Commitment(), "Commitments");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new Commitment(job, columnValues, this);
		}
	}
}
