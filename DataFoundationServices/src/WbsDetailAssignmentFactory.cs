/*
 * Keeps the records that assign cost items to WBS details, keyed by a WBS UID and a cost item UID,
 * through one shared factory instance. Initialize binds the factory to its table and adds a fast
 * lookup on WbsDetailUID. Creation pairs a create command with a get command on the same two keys,
 * and lookups filter the objects found by cost item UID. After a job loads, a change to cost items
 * makes every WBS detail linked to them re-announce IsUtilized; the handler is removed when the
 * job closes. Batch operations are passed on to the WbsDetail factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.DataFoundationServices
{
	public class WbsDetailAssignmentFactory : BusinessObjectFactory
	{
        #region Initialization
        /// <summary>
        /// Private so that mInstance is the only instance; callers reach it through GetFactory.
        /// </summary>
        private WbsDetailAssignmentFactory()
		{
		}

		public static WbsDetailAssignmentFactory GetFactory()
		{
			return mInstance;
		}

        private static readonly WbsDetailAssignmentFactory mInstance =
            new WbsDetailAssignmentFactory();

		/// <summary>
		/// Must run before the factory is used: Init ties the factory to its table and prototype,
		/// and the fast lookup on WbsDetailUID serves searches by that column.
		/// </summary>
		public static void Initialize()
		{
            mInstance.Init(new WbsDetailAssignment(), "WbsDetailAssignments");
            mInstance.AddFastLookup(mInstance.GetColumnInfo("WbsDetailUID"));
        }
        #endregion

        /// <summary>
        /// A default assignment has Guid.Empty for both the WBS and the cost item key.
        /// </summary>
        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return CreateWbsDetailAssignment(job, Guid.Empty, Guid.Empty);
        }

        public override Type GetRegisterDialogType()
        {
            return null;
        }

        #region Create Object
        /// <summary>
        /// Holds the job and both keys until the base factory asks for the new object through
        /// NewBusinessObject.
        /// </summary>
        protected class CreateCommand : CreateBusinessObjectCommand
        {
            private Job mJob;
            private Guid mWbsUID;
            private Guid mCostItemUID;
            
            public CreateCommand(Job job, Guid wbsUID, Guid costItemID)
            {
                mJob = job;
                mWbsUID = wbsUID;
                mCostItemUID = costItemID;
            }

            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                return new WbsDetailAssignment(mJob, mWbsUID, mCostItemUID, (WbsDetailAssignmentFactory)factory);
            }
        }

        /// <summary>
        /// Gives CreateBusinessObject a create command and a get command built from the same WBS
        /// and cost item UIDs.
        /// </summary>
        public WbsDetailAssignment CreateWbsDetailAssignment(Job job, Guid wbsUID, Guid costItemUID)
		{
            return (WbsDetailAssignment)CreateBusinessObject(
                    job,
                    new CreateCommand(job, wbsUID, costItemUID),
                    new GetCommand(wbsUID, costItemUID));
        }

        /// <summary>
        /// The column values set here are the WbsUID and CostItemUID pair the base factory searches
        /// on.
        /// </summary>
        protected class GetCommand : GetBusinessObjectCommand
        {
            public GetCommand(Guid wbsUID, Guid costItemUID)
            {
                mColumnValues["WbsUID"] = wbsUID;
                mColumnValues["CostItemUID"] = costItemUID;
            }
        }

        #endregion

        #region Get Existing Object
        /// <summary>
        /// Finds the assignments by CostItemUID first, then keeps the one whose WbsUID matches;
        /// returns the first match, or null when none matches.
        /// </summary>
        public WbsDetailAssignment GetWbsDetailAssignment(Job job, Guid wbsUID, Guid costItemUID)
        {
            return (from a in GetBusinessObjects(job, "CostItemUID", costItemUID).Cast<WbsDetailAssignment>()
                    where a.WbsUID == wbsUID
                    select a).FirstOrDefault();
        }

        public WbsDetailAssignment GetWbsDetailAssignment(Job job, Guid UID)
        {
            return (WbsDetailAssignment)GetBusinessObject(job, UID);
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new WbsDetailAssignment(job, columnValues, this);
        }

        /// <summary>
        /// Starting a batch here also starts one on the WbsDetail factory, so the WbsDetail
        /// factory's end-of-batch work runs when this batch ends.
        /// </summary>
        protected override void BeginBatchOperationEx(Job job)
        {
            WbsDetailFactory.GetFactory().BeginBatchOperation(job);
        }

        protected override void EndBatchOperationEx(Job job)
        {
            WbsDetailFactory.GetFactory().EndBatchOperation(job);
        }

        #endregion

        #region Summary Fields
        /// <summary>
        /// Subscribes only after the base load work has finished, so cost item changes are handled
        /// only for a job that is fully loaded.
        /// </summary>
        public override void PostJobLoaded(Job job)
        {
            base.PostJobLoaded(job);

            WbsDetailAssignment.CostItemFactory.AddBusinessObjectsChangedEventHandler(
                job, new BusinessObjectFactory.BusinessObjectsChangedEventHandler(HandleCostItemsChanged));
        }

        /// <summary>
        /// Builds a new delegate over the same method to unsubscribe; C# delegates with the same
        /// target and method compare equal.
        /// </summary>
        public override void HandleJobClosing(Job job)
        {
            WbsDetailAssignment.CostItemFactory.RemoveBusinessObjectsChangedEventHandler(
                job, new BusinessObjectFactory.BusinessObjectsChangedEventHandler(HandleCostItemsChanged));

            base.HandleJobClosing(job);
        }

        /// <summary>
        /// Only updates are handled. The HashSet holds each WBS detail UID once, so if two changed
        /// cost items are assigned to detail D, D is notified a single time.
        /// </summary>
        private void HandleCostItemsChanged(BusinessObjectsChangedEventArgs arg)
        {
            if(arg.UpdatedArgsList.Count > 0)
            {
                var wbsDetailsToUpdate = new HashSet<Guid>();

                foreach(BusinessObjectUpdatedEventArgs u in arg.UpdatedArgsList)
                {
                    foreach(WbsDetailAssignment a in GetBusinessObjects(arg.Job, "CostItemUID", u.AffectedBusinessObject.UID))
                    {
                        wbsDetailsToUpdate.Add(a.WbsDetailUID);
                    }
                }

                if(wbsDetailsToUpdate.Count > 0)
                {
                    // All notifications run inside a BatchHelper scope on the WbsDetail factory.
                    using(new BatchHelper(arg.Job, WbsDetailFactory.GetFactory()))
                    {
                        foreach(Guid wbsDetailUid in wbsDetailsToUpdate)
                        {
                            WbsDetail wbsDetail = WbsDetailFactory.GetFactory().GetWbsDetail(arg.Job, wbsDetailUid);
                            // Skips a UID whose WBS detail can't be found in the job.
                            if(wbsDetail != null)
                            {
                                // Raises the IsUtilized update with the detail's current value, so
                                // listeners read the value again.
                                wbsDetail.OnBusinessObjectUpdated("IsUtilized", wbsDetail.IsUtilized);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
