/*
 * Manages the single factory instance for expenses recorded against progress item details. It
 * registers the expense table and the localized ExpenseType values, creates new expenses through a
 * CreateCommand, looks them up by UID or by parent detail, and restores deleted ones. Deleting and
 * default creation are wrapped in a BatchHelper over the progress item and progress item detail
 * factories; the helper is built in the Pre hook and disposed in the matching Post hook. A
 * restored expense is rebuilt through the normal creation path, and then only the columns that
 * IsRestorableColumn allows are copied back, because the parent detail, expense type and contact
 * are set separately.
 */
using System;
using System.Collections;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.QuoteServices;
using TalvoNix.ResourceServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;
using TalvoNix.JobProgressServices.GUI;

namespace TalvoNix.JobProgressServices
{
	public class ProgressItemDetailExpenseFactory : ContactUserFactory, ICloudObsoleteFactory
	{
		static readonly ProgressItemDetailExpenseFactory mInstance = new ProgressItemDetailExpenseFactory();
		
		/// <summary>
		/// Binds the singleton to a prototype expense and the ProgressItemDetailExpenses table. The
		/// string array alternates a stored ExpenseType value with its localized display text.
		/// </summary>
		public static void Initialize()
		{
			mInstance.Init(new ProgressItemDetailExpense(), "ProgressItemDetailExpenses");
            mInstance.AddLocalizedColumnValues("ExpenseType", new string[] 
			    {
			        "Ad-hoc", UIContent.ExpenseTypeAdHoc,
			        "Subcontract", UIContent.ExpenseTypeCostItemOrAccount,
					"Employee / Machine", UIContent.ExpenseTypeEmployeeMachine,
			        "Resource", UIContent.ExpenseTypeResource
				}
			);
		}

		private ProgressItemDetailExpenseFactory()
		{
		}

		public static ProgressItemDetailExpenseFactory GetFactory()
		{
			return mInstance;
		}

		public override string ToString()
		{
			return UIContent.ProgressItemDetailExpenseFactoryToString;
		}

		public override bool HasSecurityFields
		{
			get
			{
				return true;
			}
		}

		protected override void PostInit()
		{
			// The base setup runs first. ResourceDescription is then linked as an enabling
			// dependency to ResourceUID and both expense-kind flags, and
			// EmployeeMachineDescription to the employee/machine flag, ID and name.
			base.PostInit();
			AddEnablingDependency("ResourceUID", "ResourceDescription");
			AddEnablingDependency("IsResourceExpense", "ResourceDescription");
			AddEnablingDependency("IsEmployeeMachineExpense", "ResourceDescription");
			AddEnablingDependency("IsEmployeeMachineExpense", "EmployeeMachineDescription");
			AddEnablingDependency("EmployeeMachineID", "EmployeeMachineDescription");
			AddEnablingDependency("EmployeeMachineName", "EmployeeMachineDescription");
		}

		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			// The first default parent is cast to ProgressItemDetail. If there are no default
			// parents, there is no parent detail and null is returned.
			ProgressItemDetail detail = DefaultParentBusinessObjects != null && DefaultParentBusinessObjects.Count > 0 ? (ProgressItemDetail)DefaultParentBusinessObjects[0] : null;
			// An Ad-hoc expense is created only when the detail has a progress item whose
			// CanCreateExpenses is true; otherwise nothing is created.
			if (detail != null && detail.ProgressItem != null && detail.ProgressItem.CanCreateExpenses)
			{
                return CreateProgressItemDetailExpense(job, detail, "Ad-hoc");
			}
			return null;
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new ProgressItemDetailExpense(job, columnValues, this);
		}

		protected override BusinessObjectFactoryActionConsumer CreateActionConsumer()
		{
		    return new ProgressItemDetailExpenseFactoryActionConsumer(this);
		}

		/// <summary>
		/// Both default creation and RestoreDeletedExpense go through this path. The command
		/// carries the job, the parent detail and the expense type into the base
		/// CreateBusinessObject.
		/// </summary>
		public ProgressItemDetailExpense CreateProgressItemDetailExpense(Job job, ProgressItemDetail detail, string expenseType)
		{
			return (ProgressItemDetailExpense)CreateBusinessObject(job, new CreateCommand(job, detail, expenseType), new GetCommand());
		}

		public ProgressItemDetailExpense GetProgressItemDetailExpense(Job job, Guid UID)
		{
			return (ProgressItemDetailExpense)GetBusinessObject(job, UID);
		}

		public ArrayList GetProgressItemDetailExpenses(Job job, ProgressItemDetail detail)
		{
			// The detail must not be null, since its UID is the filter value for the
			// ProgressItemDetailUID column.
			return GetBusinessObjects(job, "ProgressItemDetailUID", detail.UID);
		}

		protected override object PreDeleteBusinessObjects(Job job, ArrayList businessObjects)
		{
            return new BatchHelper(job, new BusinessObjectFactory[] { ProgressItemFactory.GetFactory(), ProgressItemDetailFactory.GetFactory() });
		}

		protected override void PostDeleteBusinessObjects(Job job, object args)
		{
            ((BatchHelper)args).Dispose();
		}

		protected override object PreCreateDefaultBusinessObject(Job job)
		{
            return new BatchHelper(job, new BusinessObjectFactory[] { ProgressItemFactory.GetFactory(), ProgressItemDetailFactory.GetFactory() });
		}

		protected override void PostCreateDefaultBusinessObject(Job job, object args)
		{
		    ((BatchHelper)args).Dispose();
		}

		protected override void RestoreDeletedObjects(ArrayList undeleteInfos)
		{
			// Passing null makes each expense look up its own parent detail from its stored
			// ProgressItemDetailUID.
			RestoreDeletedExpenses(undeleteInfos, null);
		}

		/// <summary>
		/// ProgressItemDetailFactory also calls this with a freshly recreated detail, so the child
		/// expenses attach to that detail. An empty list does nothing. The job is taken from the
		/// first info and used for every batch call.
		/// </summary>
		internal void RestoreDeletedExpenses(ArrayList undeleteInfos, ProgressItemDetail detail)
		{
			if (undeleteInfos.Count > 0)
			{
				Job job = ((UndeleteInfo)undeleteInfos[0]).Job;
				try
				{
					// Batch mode opens on this factory and the detail, progress item and contact
					// factories. It closes in reverse order in the finally block, even if a
					// restore throws.
					BeginBatchOperation(job);
                    ProgressItemDetailFactory.GetFactory().BeginBatchOperation(job);
                    ProgressItemFactory.GetFactory().BeginBatchOperation(job);
				    ContactFactory.GetFactory().BeginBatchOperation(job);

					foreach (UndeleteInfo undeleteInfo in undeleteInfos)
					{
						RestoreDeletedExpense(undeleteInfo, detail);
					}
				}
				finally
				{
					ContactFactory.GetFactory().EndBatchOperation(job);
                    ProgressItemFactory.GetFactory().EndBatchOperation(job);
                    ProgressItemDetailFactory.GetFactory().EndBatchOperation(job);
					EndBatchOperation(job);
				}
			}
		}

		private void RestoreDeletedExpense(UndeleteInfo undeleteInfo, ProgressItemDetail detail)
		{
			Job job = undeleteInfo.Job;
			object[] columnValues = undeleteInfo.ColumnValues;
			if (detail == null)
			{
				detail = ProgressItemDetailFactory.GetFactory().GetProgressItemDetail(job, (Guid)columnValues[(int)mColumnValueIndices["ProgressItemDetailUID"]]);
			}

			Guid contactUID = (Guid)columnValues[(int)mColumnValueIndices["ContactUID"]];
			ContactFactory contactFactory = ContactFactory.GetFactory();
		    var contact = (Contact)contactFactory.GetBusinessObject(job, contactUID);
			// A missing contact is recreated from the first child undelete info, but only outside
			// library jobs and only when such child info exists.
			if (contact == null && !job.IsLibraryJob && undeleteInfo.ChildUndeleteInfos != null && undeleteInfo.ChildUndeleteInfos.Length > 0)
			{
                contact = (Contact)contactFactory.CreateDefaultBusinessObject(job, null);
				UndeleteInfo childInfo = undeleteInfo.ChildUndeleteInfos[0];
				contactFactory.RestoreDeletedObjectCore(contact, childInfo, false);
			}

			string expenseType = (string)columnValues[(int)mColumnValueIndices["ExpenseType"]];
			// The expense is recreated with its stored type. ContactUID is assigned explicitly
			// because IsRestorableColumn keeps it out of RestoreDeletedObjectCore, together with
			// ProgressItemDetailUID and ExpenseType.
			ProgressItemDetailExpense expense = CreateProgressItemDetailExpense(job, detail, expenseType);
			if (contact != null)
			{
				expense.ContactUID = contact.UID;
			}
			RestoreDeletedObjectCore(expense, undeleteInfo, false);
			// Recalculation is requested only after all restorable values are back in place.
			expense.RequestRecalculation();
		}

		public override bool IsAllowedToCloneRelation(Job job, BusinessObject bo, BusinessObject existingParent, string columnName)
		{
			// Commitment links are never carried over when cloning; every other column follows the
			// base rule.
			if (columnName == "CommitmentUID")
			{
				return false;
			}
	
			return base.IsAllowedToCloneRelation(job, bo, existingParent, columnName);
		}

		protected override bool IsRestorableColumn(ColumnInfo info)
		{
			return (base.IsRestorableColumn(info) && info.mColumnName != "ProgressItemDetailUID" && info.mColumnName != "ExpenseType" && info.mColumnName != "ContactUID");
		}

		/// <summary>
		/// A commitment qualifies only if it is non-null and committed, and then only in one of two
		/// cases. Either the progress item is a CostItemProgressItem whose cost item the commitment
		/// has a detail for, or the type is Resource with a non-empty resource UID the commitment
		/// has a detail for. For example, an Ad-hoc expense on a progress item that is not a
		/// CostItemProgressItem is never valid.
		/// </summary>
		public bool IsCommitmentValidForExpense(Commitment commitment, ProgressItem progressItem, Guid resourceUID, string expenseType)
		{
			bool isValid = false;
			if (commitment != null && commitment.IsCommitted)
			{
				CostItemProgressItem costItemProgressItem = progressItem as CostItemProgressItem;
				if (costItemProgressItem != null && costItemProgressItem.CostItem != null && commitment.HasDetailForCostItem(costItemProgressItem.CostItem.UID))
				{
					isValid = true;
				}
			    else if (expenseType == "Resource" && resourceUID != Guid.Empty && commitment.HasDetailForResource(resourceUID))
			    {
			        isValid = true;
			    }
			}
		    return isValid;
		}

		#region Command Classes
		/// <summary>
		/// Captures the creation arguments so that the base factory can call NewBusinessObject with
		/// itself as the factory argument.
		/// </summary>
		protected class CreateCommand : CreateBusinessObjectCommand
		{
			private Job mJob;
			private ProgressItemDetail mDetail;
			private string mExpenseType;

			public CreateCommand(Job job, ProgressItemDetail detail, string expenseType)
			{
				mJob = job;
				mDetail = detail;
				mExpenseType = expenseType;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new ProgressItemDetailExpense(mJob, mDetail, mExpenseType, (ProgressItemDetailExpenseFactory)factory);
			}

			public override bool IsAlwaysCreateNew
			{
				get
				{
					return true;
				}
			}
		}

		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand()
			{
			}
		}
		#endregion
    }
}
