using System;

namespace TalvoNix.JobServices
{
	public partial class BatchHelper
	{
		private BusinessObjectFactory[] mDeferredFactories;

		/// <summary>
		/// With deferBegin, the batch of the factories begins only at BeginBatchOperation (and ends
		/// on Dispose only when it began); otherwise as BatchHelper(job, factories).
		/// </summary>
		public BatchHelper(Job job, bool deferBegin, params BusinessObjectFactory[] factories)
		{
			mJob = job;
			if (deferBegin)
			{
				mDeferredFactories = factories;
			}
			else
			{
				mDeferredFactories = factories;
				BeginBatchOperation();
			}
		}

		/// <summary>Begins the deferred batch of the factories (once).</summary>
		public void BeginBatchOperation()
		{
			if (mFactories != null || mDeferredFactories == null)
			{
				return;
			}
			mFactories = mDeferredFactories;
			mDeferredFactories = null;
			foreach (BusinessObjectFactory factory in mFactories)
			{
				factory.BeginBatchOperation(mJob);
			}
		}

		/// <summary>
		/// Lets the factory's objects pass through states its table constraints would refuse while
		/// the batch runs. The objects of a job are held outside any constrained table until the job
		/// is saved, so there is no constraint to turn off.
		/// </summary>
		public void DisableConstraints(BusinessObjectFactory factory)
		{
		}
	}
}
