using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.PayItemServices;
using TalvoNix.ResourceServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices
{
    public class PaymentStatusFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
    {

		#region Singleton

		private static readonly PaymentStatusFactory mInstance = new PaymentStatusFactory();
		
		static public void Initialize()
		{
			mInstance.Init(new PaymentStatus(), "PaymentStatuses");
			
			#region AddLocalizedColumnValues
			
			mInstance.AddLocalizedColumnValues("PaymentMethod", new string[]
			{	
				PaymentMethod.FixedFinalPayTypeName, UIContent.PaymentMethodTypeFixedFinalPrice,
				PaymentMethod.TimeAndExpensesTypeName, UIContent.PaymentMethodTypeTimeAndExpenses,
				PaymentMethod.UnitCostTypeName, UIContent.PaymentMethodTypeUnitPrice
			});
			
			#endregion
		}
		
		#endregion
		
		#region Dialog Types
        public override System.Type GetRegisterDialogType()
        {
            return typeof(GUI.PaymentStatusDialog);
        }

        public override System.Type GetRegisterDialogTypeForEditing()
        {
            return typeof(GUI.PaymentStatusDialog);
        }
		
		#endregion
		
		#region Initialization

		private PaymentStatusFactory()
		{
            JobFactory.GetFactory().BusinessObjectsUpdated += HandleJobsUpdated;
		}
		
		static public PaymentStatusFactory GetFactory()
		{
			return mInstance;
		}

        public override bool IsDataCopiedToNewJobs
        {
            get
            {
                return true;
            }
        }
		
		#endregion

		#region Business methods
		
		#region PostJobLoaded
		
		public override void PostJobLoaded(Job job)
		{
            foreach(PaymentStatus ps in GetBusinessObjects(job))
            {
                if(ps.PayItem == null)
                {
                    HandleUnexpectedNullPayItem(ps);
                }
            }

            foreach(PaymentStatusDetail detail in PaymentStatusDetailFactory.GetFactory().GetBusinessObjects(job))
            {
                if(detail.PaymentStatus == null)
                {
                    HandleUnexpectedNullPaymentStatus(detail);
                }
            }

            if(BusinessObjectManager.Instance.IsJobUpgrading(job.Code))
            {
                //add missing records to cover upgraded pay items
                ArrayList payItems = PayItemFactory.GetFactory().GetBusinessObjects(job);
                ArrayList myBusinessObjects = GetBusinessObjects(job);
                if(payItems.Count != myBusinessObjects.Count)
                {
                    foreach(PayItem payItem in payItems)
                    {
                        PaymentStatus ps = GetPaymentStatus(job, payItem);
                        if(ps == null)
                        {
                            ps = CreatePaymentStatus(job, payItem);
                        }

                        ps.Calculate();
                    }
                }
            }

            PayItemFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, new BusinessObjectFactory.BusinessObjectsChangedEventHandler(PayItemsChanged));
            ProgressItemFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(job, new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(ProgressItemsUpdated));
            ResourceFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(job, new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(BillingRatesUpdated));
            ProgressItemDetailExpenseFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(job, new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(BillingRatesUpdated));
            PaymentStatusDetailFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, new BusinessObjectFactory.BusinessObjectsChangedEventHandler(HandleDetailsChanged));

            base.PostJobLoaded(job);
        }

        #endregion

        #region HandleJobClosing

        public override void HandleJobClosing(Job job)
        {
            PayItemFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, new BusinessObjectFactory.BusinessObjectsChangedEventHandler(PayItemsChanged));
            ProgressItemFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(job, new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(ProgressItemsUpdated));
            ResourceFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(job, new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(BillingRatesUpdated));
            ProgressItemDetailExpenseFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(job, new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(BillingRatesUpdated));
            PaymentStatusDetailFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, new BusinessObjectFactory.BusinessObjectsChangedEventHandler(HandleDetailsChanged));

            base.HandleJobClosing(job);
        }

        #endregion

        #region Event Handlers
        private void ProgressItemsUpdated(BusinessObjectsUpdatedEventArgs arg)
        {
            using(new BatchHelper(arg.Job, this, PaymentStatusDetailFactory.GetFactory()))
            {
                ArrayList paymentStatuses = GetBusinessObjects(arg.Job);
                foreach(PaymentStatus ps in paymentStatuses)
                {
                    if(ps.PayItem == null)
                    {
                        HandleUnexpectedNullPayItem(ps);
                    }
                    else
                    {
                        ps.Calculate();
                    }
                }
            }
        }

        private void BillingRatesUpdated(BusinessObjectsUpdatedEventArgs arg)
        {
            bool billingRateUpdated = false;
            foreach(BusinessObjectUpdatedEventArgs args in arg.UpdatedArgsList)
            {
                if(args.Contains("IsBillable") ||
                    args.Contains("BillingRate1") ||
                    args.Contains("BillingRate2") ||
                    args.Contains("BillingRate3"))
                {
                    billingRateUpdated = true;
                    break;
                }
            }

            if(billingRateUpdated)
            {
                BeginBatchOperation(arg.Job);

                ArrayList paymentStatuses = GetBusinessObjects(arg.Job);
                foreach(PaymentStatus ps in paymentStatuses)
                {
                    if (ps.PayItem == null)  
                    {
                        HandleUnexpectedNullPayItem(ps);
                    }
                    else if(ps.PayItem.PaymentMethod.IsTimeAndExpenses)
                    {
                        ps.Calculate();
                    }
                }

                EndBatchOperation(arg.Job);
            }
        }
        
        private void PayItemsChanged(BusinessObjectsChangedEventArgs args)
        {
            using(new BatchHelper(args.Job, this, PaymentStatusDetailFactory.GetFactory()))
            {
                Job job = args.Job;

                foreach (BusinessObjectCreatedEventArgs bocea in args.CreatedArgsList)
                {
                    PayItem newPayItem = (PayItem)bocea.CreatedObject;
                    CreatePaymentStatus(job, newPayItem).Calculate();
                }

                foreach (BusinessObjectDeletedEventArgs bocea in args.DeletedArgsList)
                {
                    PayItem payItem = (PayItem)bocea.DeletedObject;
                    PaymentStatus deletedRecord = GetPaymentStatus(job, payItem);
                    if (deletedRecord != null)
                    {
                        deletedRecord.Delete(this, true);
                    }
                }

                foreach (BusinessObjectUpdatedEventArgs boca in args.UpdatedArgsList)
                {
                    PayItem payItem = (PayItem)boca.UpdatedObject;
                    PaymentStatus ps = GetPaymentStatus(job, payItem);
                    if (ps != null)
                    {
                        ps.Calculate();
                    }
                }
            }
        }

        private void HandleDetailsChanged(BusinessObjectsChangedEventArgs args)
        {
            using (new BatchHelper(args.Job, this, PaymentStatusDetailFactory.GetFactory()))
            {
                var list = new System.Collections.Generic.List<BusinessObject>();
                list.AddRange(args.CreatedArgsList.Cast<BusinessObjectCreatedEventArgs>().Select(a => a.AffectedBusinessObject));
                list.AddRange(args.DeletedArgsList.Cast<BusinessObjectDeletedEventArgs>().Select(a => a.DeletedObject));
                list.AddRange(args.UpdatedArgsList.Cast<BusinessObjectUpdatedEventArgs>().Select(a => a.UpdatedObject));

                foreach (var id in list.Select(o => ((PaymentStatusDetail)o).PaymentStatusUID).Distinct().ToList())
                {
                    var paymentStatus = GetPaymentStatus(args.Job, id);
                    if (paymentStatus != null)
                        paymentStatus.Calculate();
                }
            }
        }

        private void HandleJobsUpdated(BusinessObjectsUpdatedEventArgs args)
        {
            foreach (BusinessObjectUpdatedEventArgs arg in args.UpdatedArgsList)
            {
                var job = (Job)(arg.UpdatedObject);
                if (job.IsJobReady && mInstances.ContainsKey(job))
                {
                    var markupUpdated = false;
                    foreach(string col in arg.ColumnNames)
                    {
                        if (col.StartsWith("BillingMarkup") && arg.IsChanged(col))
                        {
                            markupUpdated = true;
                            break;
                        }
                    }

                    if(markupUpdated)
                    {
                        using (new BatchHelper(args.Job, this, PaymentStatusDetailFactory.GetFactory()))
                        {
                            foreach (PaymentStatus ps in GetBusinessObjects(job))
                            {
                                if (ps.PayItem == null)
                                {
                                    HandleUnexpectedNullPayItem(ps);
                                }
                                else if (ps.PayItem.PaymentMethod.IsTimeAndExpenses)
                                {
                                    ps.Calculate();
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        public void AddOrReviseDetails(Job job, PaymentStatusNewRecordInfo[] infos, bool replace)
        {
            if (!BusinessObjectFactory.IsBusinessObjectThread)
            {
                BusinessObjectFactory.RequestWork(new Job[1] { job }, this, "AddOrReviseDetails", true, new object[]{job, infos, replace});
            }
            else
            {
                using (new BatchHelper(job, this, PaymentStatusDetailFactory.GetFactory()))
                {
                    foreach (PaymentStatusNewRecordInfo info in infos)
                    {
                        PaymentStatus ps = GetPaymentStatus(job, info.PaymentStatusUID);
                        if (ps != null)
                        {
                            ps.AddOrReviseDetail(info);
                        }
                    }
                }
            }
        }

        public void DeleteDetails(Job job, ArrayList details)
        {
            if (!BusinessObjectFactory.IsBusinessObjectThread)
            {
                BusinessObjectFactory.RequestWork(new Job[1] { job }, this, "DeleteDetails", true, new object[] { job, details });
            }
            else
            {
                using (new BatchHelper(job, this, PaymentStatusDetailFactory.GetFactory()))
                {
                    foreach (PaymentStatusDetail detail in details)
                    {
                        detail.Delete(this, true);
                    }
                }
            }
        }

        public void SetIsBilled(Job job, ArrayList items)
        {
            using (new BatchHelper(job, this, PaymentStatusDetailFactory.GetFactory()))
            {
                foreach (PaymentStatus ps in items)
                {
                    foreach (PaymentStatusDetail detail in ps.GetOrderedDetails())
                    {
                        detail.IsBilled = true;
                    }
                }
            }
        }  
        
		#region Unexpected Data Handlers

        private void HandleUnexpectedNullPayItem(JobProgressServices.PaymentStatus ps)
        {
            LogManager.Log(Level.Error, "PaymentStatus '" + ps.UID.ToString() + "' has null PayItem.");
            ps.Delete(this, true);            
        }

        private void HandleUnexpectedNullPaymentStatus(PaymentStatusDetail detail)
        {
            LogManager.Log(Level.Error, "PaymentStatusDetail '" + detail.UID.ToString() + "' has null PaymentStatus.");
            detail.Delete(this, true);            
        }
        #endregion

        #region CreateDefaultRecord

        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
			return null;
        }

		#endregion

		#region AddRecord

		public PaymentStatus CreatePaymentStatus(Job job, PayItem payItem) 
		{
            return (PaymentStatus)CreateBusinessObject(job, new CreateCommand(job, payItem), new GetCommand(payItem));
		}

        protected class GetCommand : GetBusinessObjectCommand
        {
            public GetCommand(PayItem payItem)
            {
                mColumnValues["PayItemUID"] = payItem.UID;
            }
        }

        protected class CreateCommand : CreateBusinessObjectCommand
        {
            Job mJob;
            PayItem mPayItem;
            public CreateCommand(Job job, PayItem payItem)
            {
                mJob = job;
                mPayItem = payItem;
            }

            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                return new PaymentStatus(mJob, mPayItem, (PaymentStatusFactory)factory);
            }

            public override String AlreadyExistsExceptionMessage(BusinessObject businessObject)
            {
                return null;
            }

        }

		#endregion

		#region GetRecord

        public PaymentStatus GetPaymentStatus(Job job, PayItem payItem)
		{
            if(payItem != null)
                return (PaymentStatus)GetBusinessObject(job, "PayItemUID", payItem.UID);
            return null;
		}

        public PaymentStatus GetPaymentStatus(Job job, Guid UID)
        {
            return (PaymentStatus)GetBusinessObject(job, UID);
        }
        
        #endregion
		
		#region CreateExisting

        protected override BusinessObject CreateExistingBusinessObject(Job job, Object[] columnValues)
        {
            return new PaymentStatus(job, columnValues, this);
        }

		#endregion

        #region GetAllowedInsertAction

        public override BusinessObjectFactory.InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
        {
            return default(InsertActionFlags);
        }

        #endregion

        #region VerifyIsActionVisible

        protected override void VerifyIsActionVisible(SecurityServices.Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isVisible)
        {
            if(action.Identifier == "EditCut" ||
                action.Identifier == "EditPaste" ||
                action.Identifier == "EditNew" ||
                action.Identifier == "EditDelete")
                
            {
                isVisible = false;
            }
        }
        #endregion
		#endregion
	}
}
