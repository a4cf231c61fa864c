/*
 * Creates, loads and looks up PaymentApprovalDetail objects through one shared factory instance,
 * which Initialize registers with a template object and the name PaymentApprovalDetails. New
 * details go through CreatePaymentApprovalDetail, which hands CreateBusinessObject a CreateCommand
 * holding the job, approval and expense. Rows already stored are built from their column values in
 * CreateExistingBusinessObject. Cut, paste, new and delete actions are hidden for these objects.
 */
using System;

using TalvoNix.SecurityServices;

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// The business object factory for PaymentApprovalDetail objects
	/// </summary>
	public class PaymentApprovalDetailFactory : JobServices.BusinessObjectFactory, JobServices.ILockedFactory, JobServices.ICloudObsoleteFactory
	{
		#region Initialize Code
		/// <summary>
		/// Created once by the static initializer and returned by GetFactory; the private
		/// constructor stops other code from making more instances.
		/// </summary>
		private static readonly PaymentApprovalDetailFactory mInstance = new PaymentApprovalDetailFactory();


		static public void Initialize()
		{
            mInstance.Init(new PaymentApprovalDetail(),
				"PaymentApprovalDetails");
		}

		private PaymentApprovalDetailFactory()
			: base()
		{
		}
		#endregion

		public static PaymentApprovalDetailFactory GetFactory()
		{
			return mInstance;
		}

		public override string ToString()
		{
            return UserInterface.UIContent.PaymentApprovalDetailFactoryToString;
		}

		public override Type GetRegisterDialogTypeForEditing()
		{
            return typeof(GUI.PaymentStatusDialog);
		}

		public override bool HasSecurityFields
		{
			get
			{
				// These objects report security fields, and
				// PaymentApprovalDetail.UpdateSecurityFields passes the stamp on to the linked
				// expense.
				return true;
			}
		}

		/// <summary>
		/// Create the default object
		/// </summary>
		/// <param name="job">The job owning this object, shouldn't be null</param>
		/// <returns>The default object</returns>
		protected override JobServices.BusinessObject CreateDefaultBusinessObject(JobServices.Job job)
		{
            // Uses the first default parent cast to PaymentApproval when one is set, or null
            // otherwise; the expense is always null, so the new detail's
            // ProgressItemDetailExpenseUID is Guid.Empty.
            PaymentApproval approval =  this.DefaultParentBusinessObjects != null && this.DefaultParentBusinessObjects.Count > 0
                ? (PaymentApproval)this.DefaultParentBusinessObjects[0] : null;

            return CreatePaymentApprovalDetail(
				job,
                approval,
                null);
		}

		/// <summary>
		/// Create an existing object
		/// </summary>
		/// <param name="columnValues">The raw data from the database fetching</param>
		/// <returns>An existing object built from the given data</returns>
		protected override JobServices.BusinessObject CreateExistingBusinessObject(JobServices.Job job, object[] columnValues)
		{
            return new PaymentApprovalDetail(
				job,
				columnValues,
				this);
		}

		protected override void VerifyIsActionVisible(SecurityServices.Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isVisible)
		{
			// This only ever sets isVisible to false, so all other actions keep the value the
			// caller passed in.
			if (action.Identifier == ActionName.EditCut ||
				action.Identifier == ActionName.EditPaste ||
				action.Identifier == ActionName.EditNew ||
				action.Identifier == ActionName.EditDelete)
			{
				isVisible = false;
			}
		}
		/// <summary>
		/// Adds no column values of its own, unlike PaymentApprovalFactory's GetCommand, which sets
		/// the contact UID.
		/// </summary>
		protected class GetCommand : JobServices.BusinessObjectFactory.GetBusinessObjectCommand
		{
            public GetCommand()
				: base()
			{
			}

		}

		#region CreateBusinessObject
		public PaymentApprovalDetail CreatePaymentApprovalDetail(JobServices.Job job, PaymentApproval approval,
            ProgressItemDetailExpense expense)
		{
            return (PaymentApprovalDetail)CreateBusinessObject(job, new CreateCommand(job, approval, expense)
                , new GetCommand());
        }

        protected class CreateCommand : JobServices.BusinessObjectFactory.CreateBusinessObjectCommand
        {
            private JobServices.Job mJob;
            private PaymentApproval mApproval;
            private ProgressItemDetailExpense mExpense;

            public CreateCommand(JobServices.Job job, PaymentApproval approval,
                ProgressItemDetailExpense expense)
                : base()
            {
                mJob = job;
                mApproval = approval;
                mExpense = expense;
            }

            public override JobServices.BusinessObject NewBusinessObject(JobServices.BusinessObjectFactory factory)
            {
                // Builds the object from the values captured at construction; the factory argument
                // is cast, so it must be a PaymentApprovalDetailFactory.
                return new PaymentApprovalDetail(
                    mJob,
                    mApproval,
                    mExpense,
                    (PaymentApprovalDetailFactory)factory);
            }
        }
        #endregion
        #region GetBusinessObject
        public PaymentApprovalDetail GetPaymentApprovalDetail(JobServices.Job job, Guid UID)
		{
            return (PaymentApprovalDetail)GetBusinessObject(job, UID);
		}
        #endregion
    }
}
