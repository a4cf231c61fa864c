using System;
using System.Data;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// An allocation of a cost item's cost (table AllocationAssignments). A job's costs are either
	/// allocated or tracked: activating job tracking removes the allocations.
	/// </summary>
	public class AllocationAssignment : BusinessObject
	{
		public AllocationAssignment()
		{
		}

		protected internal AllocationAssignment(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("CostItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.CostItemServices.CostItemFactory", IsOwner = true)]
		public Guid CostItemUID
		{
			get { return GetColumnGuid("CostItemUID"); }
			set { SetSafeDbGuidDirect("CostItemUID", value); }
		}
	}

	public class AllocationAssignmentFactory : BusinessObjectFactory
	{
		private static readonly AllocationAssignmentFactory mInstance = new AllocationAssignmentFactory();

		private AllocationAssignmentFactory()
		{
		}

		public static AllocationAssignmentFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new AllocationAssignment(), "AllocationAssignments");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new AllocationAssignment(job, columnValues, this);
		}

		/// <summary>True when the job has no allocations, or the user agrees to have them removed for tracking.</summary>
		public bool CanActivateJobTracking(Job job)
		{
			return GetBusinessObjectsCount(job) == 0 ||
				BusinessObjectManager.Instance.GetConfirmationFromUser("JobTrackingActivationRemovesAllocations",
					UIContent.JobTrackingActivationRemovesAllocations, null, true, true);
		}

		/// <summary>Removes the job's allocations (job tracking is being activated).</summary>
		public void RequestUnallocate(Job job)
		{
			DeleteBusinessObjects(job, GetBusinessObjects(job), true, true);
		}
	}
}
