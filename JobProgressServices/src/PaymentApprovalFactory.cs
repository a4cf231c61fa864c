using System;
using System.Collections;
using System.Collections.Generic;

using TalvoNix.SecurityServices;

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// The business object factory for PaymentApproval objects
	/// </summary>
	public class PaymentApprovalFactory : JobServices.BusinessObjectFactory, JobServices.ILockedFactory, JobServices.ICloudObsoleteFactory
	{
        #region Initialize Code
        /// <summary>
        /// Singleton; Initialize registers the prototype under the table name and must run before
        /// first use.
        /// </summary>
        private static readonly PaymentApprovalFactory mInstance = new PaymentApprovalFactory();

        static public void Initialize()
		{
            mInstance.Init(new PaymentApproval(),
				"PaymentApprovals");
		}

        public override Type GetRegisterDialogType()
        {
            return typeof(GUI.PaymentStatusDialog);
        }

        public override Type GetRegisterDialogTypeForEditing()
        {
            return typeof(GUI.PaymentStatusDialog);
        }

        private PaymentApprovalFactory()
			: base()
		{
		}
		#endregion

		public static PaymentApprovalFactory GetFactory()
		{
			return mInstance;
		}

        /// <summary>
        /// Approvals are copied along when a new job is made from this one.
        /// </summary>
        public override bool IsDataCopiedToNewJobs
        {
            get
            {
                return true;
            }
        }

        public override void PostJobLoaded(JobServices.Job job)
        {
            // Expenses or Contacts could be added during upgrade.
            // Therefore it is required to sync the PaymentApproval table before use.
            if (JobServices.BusinessObjectManager.Instance.IsJobUpgrading(job.Code))
            {
                // Only during upgrade: expenses or contacts added by the upgrade would otherwise
                // have no matching approvals.
                SyncWithExpenses(job);
            }

            ((JobServices.BusinessObjectFactory)ProgressItemDetailExpenseFactory.GetFactory()).AddBusinessObjectsChangedEventHandler(job, ExpensesChanged);

            // The handler is attached per job, so HandleJobClosing must detach it for the same job
            // or callbacks keep firing for a closed job.
            base.PostJobLoaded(job);
        }

        public override void HandleJobClosing(JobServices.Job job)
        {
            ((JobServices.BusinessObjectFactory)ProgressItemDetailExpenseFactory.GetFactory()).RemoveBusinessObjectsChangedEventHandler(job, ExpensesChanged);

            base.HandleJobClosing(job);
        }

        // A PaymentApproval must be updated when its collection of expenses is modified
        private void ExpensesChanged(JobServices.BusinessObjectsChangedEventArgs arg)
        {
            // Nested batch operations to force that child objects
            // only receive notification of the finalized changes.
            // A parent's batch operation is terminated once the child's
            // operation has completed, before child notification.
            try
            {
                // The batch wraps the whole sync, so creates, deletes and recalculations are
                // reported together once EndBatchOperation runs.
                this.BeginBatchOperation(arg.Job);
                SyncWithExpenses(arg.Job);
            }
            finally
            {
                // In finally so that a failed sync cannot leave the batch open.
                this.EndBatchOperation(arg.Job);
            }
        }

        // Creates or deletes PaymentApproval objects based on what's in database expenses table.
        private void SyncWithExpenses(JobServices.Job job)
        {
            // Kept sorted through BinarySearch with insert at ~found, which makes it a sorted set
            // with no duplicates; the later BinarySearch relies on this ordering.
            List<Guid> contactUIDsInExpense = new List<Guid>();
            Dictionary<Guid, ProgressItemDetailExpense> uidsOfAllExpensesInJob = new Dictionary<Guid, ProgressItemDetailExpense>();

            {
                ArrayList Expenses = ((JobServices.BusinessObjectFactory)ProgressItemDetailExpenseFactory.GetFactory()).GetBusinessObjects(job);
                foreach (ProgressItemDetailExpense aProgressItemDetailExpense in Expenses)
                {
                    Guid contactUid = aProgressItemDetailExpense.ContactUID;

                    // Expenses with no contact create no approval, but are still recorded below so
                    // their details are not treated as orphans.
                    if (contactUid != Guid.Empty)
                    {
                        int found = contactUIDsInExpense.BinarySearch(contactUid);
                        if (found < 0)
                        {
                            contactUIDsInExpense.Insert(~found, contactUid);
                        }
                    }

                    // Update cache of all the Expenses in the job.
                    // This is used when checking the integrity of the detail
                    // by deleting orphaned PaymentApprovalDetail.
                    uidsOfAllExpensesInJob[aProgressItemDetailExpense.UID] = aProgressItemDetailExpense;
                }
            }

            {
                ArrayList PaymentApprovals = (ArrayList)GetBusinessObjects(job).Clone();
                foreach (PaymentApproval aPaymentApproval in PaymentApprovals)
                {
                    int found = contactUIDsInExpense.BinarySearch(aPaymentApproval.ContactUID);

                    if (found >= 0)
                    {
                        // Re calculate, as for example the cost might be different
                        aPaymentApproval.Calculate();
                        // Removing matched contacts leaves only contacts that have no approval
                        // yet; removing at a found index keeps the list sorted.
                        contactUIDsInExpense.RemoveAt(found);
                    }
                    else
                    {
                        // No expense references the contact anymore, delete the PaymentApproval
                        aPaymentApproval.Delete(this ,true);
                    }
                }
            }

            // Now remains the new contacts, so add them
            foreach(var aGuid in contactUIDsInExpense)
            {
                ResourceServices.Contact aContact = ResourceServices.ContactFactory.GetFactory().GetContact(job, aGuid);
                // Calculated right after creation so that a new approval never sits with empty
                // totals.
                CreatePaymentApproval(job, aContact).Calculate();
            }

            // Sweep to remove any PaymentApproval Detail objects orphaned from approval expenses in the job.
            List<PaymentApprovalDetail> orphans = new List<PaymentApprovalDetail>();

            // Iterates a clone because Delete can change the factory's live list while the loop
            // runs.
            foreach (PaymentApprovalDetail aPaymentApprovalDetail in (ArrayList)PaymentApprovalDetailFactory.GetFactory().GetBusinessObjects(job).Clone())
            {
                // Skips details that are already being removed, for example through expense
                // deletion, so they are not deleted twice.
                if (aPaymentApprovalDetail.IsDeleting || aPaymentApprovalDetail.IsDeleted)
                {
                    continue;
                }

                // Find any PaymentApprovalDetail that do not correspond to expenses in job
                if (!uidsOfAllExpensesInJob.ContainsKey(aPaymentApprovalDetail.ProgressItemDetailExpenseUID))
                {
                    orphans.Add(aPaymentApprovalDetail);
                }
            }

            foreach (PaymentApprovalDetail aPaymentApprovalDetail in orphans)
            {
                // They should already be cleaned up by previous object deletions.
                // Odd case is expenses with specialized UIDs, but then the seed has to be
                // removed in SQL before the job runs same code - catch these ones here:
                aPaymentApprovalDetail.Delete();
            }
        }

        /// <summary>
        /// Applies to every approval in the job inside one batch.
        /// </summary>
        public void UpdateApproved(JobServices.Job job)
        {
            UpdateApproved(job, GetBusinessObjects(job));
        }

        public void UpdateApproved(JobServices.Job job, ArrayList selectedObjects)
        {
            try
            {
                this.BeginBatchOperation(job);
                
                foreach (PaymentApproval aPaymentApproval in selectedObjects)
                {
                    aPaymentApproval.UpdateApproved();
                }
            }
            finally
            {
                this.EndBatchOperation(job);
            }
        }

        /// <summary>
        /// Unlike UpdateApproved, this opens no batch, so each approval reports its own change.
        /// </summary>
        public void SetApprove(JobServices.Job job, bool includeCurrent, bool includePrior)
        {
            SetApprove(job, includeCurrent, includePrior, GetBusinessObjects(job));
        }

        public void SetApprove(JobServices.Job job, bool includeCurrent, bool includePrior, ArrayList selectedObjects)
        {
            foreach (PaymentApproval aPaymentApproval in selectedObjects)
            {
                aPaymentApproval.SetApprove(includeCurrent, includePrior);
            }
        }

        /// <summary>
        /// Create the default object
        /// </summary>
        /// <param name="job">The job owning this object, shouldn't be null</param>
        /// <returns>The default object</returns>
        protected override JobServices.BusinessObject CreateDefaultBusinessObject(JobServices.Job job)
		{
			// No default approval: approvals exist only per contact and are created by the sync.
			return null;
		}

		#region CreateBusinessObject
        public PaymentApproval CreatePaymentApproval(JobServices.Job job, ResourceServices.Contact contact)
		{
            return (PaymentApproval)CreateBusinessObject(job, new CreateCommand(job, contact)
                , new GetCommand(contact));
        }

        protected class CreateCommand : JobServices.BusinessObjectFactory.CreateBusinessObjectCommand
        {
			private JobServices.Job mJob;
            private ResourceServices.Contact mContact;

            public CreateCommand(JobServices.Job job, ResourceServices.Contact contact)
                : base()
            {
                mJob = job;
                mContact = contact;
            }

            public override JobServices.BusinessObject NewBusinessObject(JobServices.BusinessObjectFactory factory)
            {
				return new PaymentApproval(
					mJob,
                    mContact,
					(PaymentApprovalFactory)factory);
            }

            /// <summary>
            /// Null message: creating an approval that already exists is not reported as an error.
            /// </summary>
            public override string AlreadyExistsExceptionMessage(JobServices.BusinessObject businessObject)
            {
                return null;
            }
        }

        protected class GetCommand : JobServices.BusinessObjectFactory.GetBusinessObjectCommand
        {
            public GetCommand(ResourceServices.Contact contact)
                : base()
            {
                // The contact UID is the key used for the existence lookup; contact must not be
                // null here.
                mColumnValues[DatabaseColumnName.ContactUID] = contact.UID;
            }
        }
        #endregion

        #region GetBusinessObject
        public PaymentApproval GetPaymentApproval(JobServices.Job job, ResourceServices.Contact contact)
		{
			// A null contact returns null instead of looking up Guid.Empty.
			if (contact != null)
			{
                return (PaymentApproval)GetBusinessObject(job, DatabaseColumnName.ContactUID,
					contact.UID);
			}

			return null;
		}

		public PaymentApproval GetPaymentApproval(JobServices.Job job, Guid UID)
		{
            return (PaymentApproval)GetBusinessObject(job, UID);
		}
		#endregion

		/// <summary>
		/// Create an existing object
		/// </summary>
		/// <param name="columnValues">The raw data from the database fetching</param>
		/// <returns>An existing object built from the given data</returns>
		protected override JobServices.BusinessObject CreateExistingBusinessObject(JobServices.Job job, object[] columnValues)
		{
            return new PaymentApproval(
				job,
				columnValues,
				this);
		}

        protected override void VerifyIsActionVisible(SecurityServices.Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isVisible)
        {
            // Approvals are managed only by the expense sync, so the user cannot cut, paste,
            // create or delete them directly.
            if (action.Identifier == ActionName.EditCut ||
                action.Identifier == ActionName.EditPaste ||
                action.Identifier == ActionName.EditNew ||
                action.Identifier == ActionName.EditDelete)
            {
                isVisible = false;
            }
        }
    }
}
