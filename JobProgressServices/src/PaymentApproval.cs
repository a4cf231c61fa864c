/*
 * Tracks, for one seller contact in a job, the total of that contact's expenses and how much of it
 * has been approved. Calculate sums the contact's expense details into ExpenseTotal and makes sure
 * each detail has a PaymentApprovalDetail pointing here. SetApprove fills Approve from the pending
 * amounts. UpdateApproved moves Approve into ApprovedTotal and moves what is left of the current
 * pending amount into PendingPrior. The object subscribes to its contact's update event to follow
 * currency changes, and IsDelta records when its currency differs from the contact's.
 */
using System;
using System.Data;
using System.Windows.Forms;

using TalvoNix.JobServices;
using TalvoNix.QuoteServices;
using TalvoNix.ResourceServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.SecurityServices;
using DevExpress.XtraEditors;
using ArrayList = System.Collections.ArrayList;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobProgressServices.GUI;
using TalvoNix.PayItemServices;

namespace TalvoNix.JobProgressServices
{
    /// <summary>
    /// Represents the payment approval of the expenses of a seller contact
    /// </summary>
    [Serializable]
    public class PaymentApproval : BusinessObject
    {
        /// <summary>
        /// Cached contact. It is reloaded when its UID differs from ContactUID and cleared whenever
        /// ContactUID is set.
        /// </summary>
        private Contact mContact;
        protected internal PaymentApproval()
            : base()
        { }

        /// <summary>
        /// ContactUID must be set before Init, because Init subscribes through the Contact
        /// property, which resolves from ContactUID, and not through the parameter.
        /// </summary>
        protected internal PaymentApproval(Job job, Contact contact, PaymentApprovalFactory factory)
            : base(job, factory)
        {
            this.ContactUID = contact.UID;
            this.Init(contact);
        }
        /// <summary>
        /// Loaded instances subscribe to their resolved contact; if Contact is null, Init does
        /// nothing.
        /// </summary>
        protected internal PaymentApproval(Job job, object[] columnValues, PaymentApprovalFactory factory)
            : base(job, columnValues, factory)
        {
            this.Init(this.Contact);
        }

        /// <summary>
        /// Drops the contact and handler references; removing the subscription from the contact is
        /// done in DeleteEx.
        /// </summary>
        protected override void Dispose()
        {
            this.mContact = null;
            this.mContactUpdatedHandler = null;

            base.Dispose();
        }
        public override Type GetRecordDialogType()
        {
            return null;
        }

        /// <summary>
        /// Unsubscribes from the contact when both the contact and the handler are present, clears
        /// the references, and returns null.
        /// </summary>
        protected override object[] DeleteEx(object caller)
        {
            if (this.Contact != null && this.mContactUpdatedHandler != null)
            {
                this.Contact.BusinessObjectUpdated -= this.mContactUpdatedHandler;
            }
            this.mContactUpdatedHandler = null;
            this.mContact = null;
            return null;
        }

        /// <summary>
        /// The null check on the handler keeps the subscription to a single one per object. An
        /// empty currency is filled from the contact, and an existing one is kept.
        /// </summary>
        private void Init(Contact contact)
        {
            if (contact != null)
            {
                if (this.mContactUpdatedHandler == null)
                {
                    this.mContactUpdatedHandler = new BusinessObjectUpdatedEventHandler(this.HandleContactUpdated);
                    this.Contact.BusinessObjectUpdated += this.mContactUpdatedHandler;
                }

                if (Guid.Empty.Equals(this.CurrencyUID))
                {
                    // Because this equals the contact's currency, the setter's CalculateIsDelta
                    // leaves IsDelta false.
                    this.CurrencyUID = contact.CurrencyUID;
                }
            }
        }
        /// <summary>
        /// Skipped while IsDelta is set. Otherwise, when this contact's CurrencyUID changes, the
        /// approval takes the new currency (which makes IsDelta false again) and converts its
        /// currency-dependent columns with a factor of 1.0.
        /// </summary>
        private void HandleContactUpdated(BusinessObjectUpdatedEventArgs arg)
        {
            if (!IsDelta)
            {
                if (Object.ReferenceEquals(arg.UpdatedObject, this.Contact) && arg.IsChanged("CurrencyUID"))
                {
                    this.CurrencyUID = this.Contact.CurrencyUID;
                    this.ConvertCurrencyDependentColumnValues(arg.UpdatedObject, 1.0);
                }
            }
        }

        /// <summary>
        /// Unique, so a contact has at most one payment approval.
        /// </summary>
        [DatabaseColumn("ContactUID", SqlDbType.UniqueIdentifier, 16, IsUnique = true, FactoryName = "TalvoNix.ResourceServices.ContactFactory")]
        public Guid ContactUID
        {
            get
            {
                return this.GetColumnGuid("ContactUID");
            }
            set
            {
                this.mContact = null;
                this.SetColumnValueDirect("ContactUID", value);
            }
        }
        public Contact Contact
        {
            get
            {
                // Reloads on a null cache or a UID mismatch, for example after ContactUID was
                // changed.
                if (this.mContact == null || this.mContact.UID != this.ContactUID)
                {
                    this.mContact = ContactFactory.GetFactory().GetContact(this.mJob, this.ContactUID);
                }
                return mContact;
            }
        }
        /// <summary>
        /// Display-only value from the contact's company name; it dereferences Contact, so the
        /// contact must resolve.
        /// </summary>
        [DatabaseColumn("Seller", SqlDbType.NVarChar, 200, HumanReadableIndex = 1.0F, IsReadOnly = true, IsDatabaseColumn = false, IsDisplayField = true)]
        public string Seller
        {
            get
            {
                return this.Contact.CompanyName;
            }
        }

        /// <summary>
        /// The user-tag setters write with SetSafeDbGuidDirect, while the other columns use
        /// SetColumnValueDirect.
        /// </summary>
        [DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 21.0F, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
        public Guid UserTag1UID
        {
            get
            {
                return this.GetColumnGuid("UserTag1UID");
            }
            set
            {
                this.SetSafeDbGuidDirect("UserTag1UID", value);
            }
        }
        [DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 22.0F, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
        public Guid UserTag2UID
        {
            get
            {
                return this.GetColumnGuid("UserTag2UID");
            }
            set
            {
                this.SetSafeDbGuidDirect("UserTag2UID", value);
            }
        }
        [DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 23.0F, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
        public Guid UserTag3UID
        {
            get
            {
                return this.GetColumnGuid("UserTag3UID");
            }
            set
            {
                this.SetSafeDbGuidDirect("UserTag3UID", value);
            }
        }

        /// <summary>
        /// Read-only in the UI and written by Calculate.
        /// </summary>
        [DatabaseColumn("ExpenseTotal", SqlDbType.Float, 8, IsReadOnly = true, HumanReadableIndex = 5.0F, DecimalPrecision = DecimalPrecision.ZERO, FieldFormat = FieldFormat.MONEY, SummaryFormat = "{0:C}")]
        [ViewDependentColumn("ExpenseTotal", ViewDependency.ViewAndIsViewUnit)]
        public double ExpenseTotal
        {
            get
            {
                return this.GetColumnDouble("ExpenseTotal");
            }
            set
            {
                this.SetColumnValueDirect("ExpenseTotal", value);
            }
        }
        [DatabaseColumn("ApprovedTotal", SqlDbType.Float, 8, IsReadOnly = true, HumanReadableIndex = 6.0F, DecimalPrecision = DecimalPrecision.ZERO, FieldFormat = FieldFormat.MONEY, SummaryFormat = "{0:C}")]
        [ViewDependentColumn("ApprovedTotal", ViewDependency.ViewAndIsViewUnit)]
        public double ApprovedTotal
        {
            get
            {
                return this.GetColumnDouble("ApprovedTotal");
            }
            set
            {
                this.SetColumnValueDirect("ApprovedTotal", value);
            }
        }
        [DatabaseColumn("LastApprovalDate", SqlDbType.DateTime, 8, IsReadOnly = true, HumanReadableIndex = 7.0F, IsDisplayedInLookUpEdit = false, UseDateTimeEditor = true, IsDateOnly = true)]
        public DateTime LastApprovalDate
        {
            get
            {
                return this.GetColumnDateTime("LastApprovalDate");
            }
            set
            {
                this.SetColumnValueDirect("LastApprovalDate", value);
            }
        }

        /// <summary>
        /// Pending amount not yet carried as prior. For example, expense 1000, approved 600 and
        /// prior 150 give 250.
        /// </summary>
        [DatabaseColumn("PendingCurrent", SqlDbType.Float, 8, IsReadOnly = true, IsDatabaseColumn = false, HumanReadableIndex = 8.0F, DecimalPrecision = DecimalPrecision.ZERO, FieldFormat = FieldFormat.MONEY, SummaryFormat = "{0:C}")]
        [ViewDependentColumn("PendingCurrent", ViewDependency.ViewAndIsViewUnit)]
        public double PendingCurrent
        {
            get
            {
                return this.ExpenseTotal - this.ApprovedTotal - this.PendingPrior;
            }
        }
        [DatabaseColumn("PendingPrior", SqlDbType.Float, 8, IsReadOnly = true, HumanReadableIndex = 9.0F, DecimalPrecision = DecimalPrecision.ZERO, FieldFormat = FieldFormat.MONEY, SummaryFormat = "{0:C}")]
        [ViewDependentColumn("PendingPrior", ViewDependency.ViewAndIsViewUnit)]
        public double PendingPrior
        {
            get
            {
                return this.GetColumnDouble("PendingPrior");
            }
            set
            {
                this.SetColumnValueDirect("PendingPrior", value);
            }
        }
        /// <summary>
        /// Everything not yet approved, equal to PendingCurrent plus PendingPrior; with the numbers
        /// above, 1000 − 600 = 400.
        /// </summary>
        [DatabaseColumn("PendingTotal", SqlDbType.Float, 8, IsReadOnly = true, IsDatabaseColumn = false, HumanReadableIndex = 10.0F, DecimalPrecision = DecimalPrecision.ZERO, FieldFormat = FieldFormat.MONEY, SummaryFormat = "{0:C}")]
        [ViewDependentColumn("PendingTotal", ViewDependency.ViewAndIsViewUnit)]
        public double PendingTotal
        {
            get
            {
                return this.ExpenseTotal - this.ApprovedTotal;
            }
        }
        /// <summary>
        /// The amount to approve at the next UpdateApproved. It is filled by SetApprove and reset
        /// to 0 afterwards.
        /// </summary>
        [DatabaseColumn("Approve", SqlDbType.Float, 8, HumanReadableIndex = 11.0F, DecimalPrecision = DecimalPrecision.ZERO, FieldFormat = FieldFormat.MONEY, SummaryFormat = "{0:C}")]
        [ViewDependentColumn("Approve", ViewDependency.ViewAndIsViewUnit)]
        public double Approve
        {
            get
            {
                return this.GetColumnDouble("Approve");
            }
            set
            {
                this.SetColumnValueDirect("Approve", value);
            }
        }

        [DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", HumanReadableIndex = 10F, IsNullAllowed = false, EnablingProperty = "IsCurrencyUIDEnabled", IsCurrencyColumn = true)]
        public override Guid CurrencyUID
        {
            get
            {
                return this.GetColumnGuid("CurrencyUID");
            }
            set
            {
                // IsDelta is recomputed only when the write returns true; CalculateIsDelta
                // dereferences Contact.
                if (SetColumnValueDirect("CurrencyUID", value)) CalculateIsDelta();
            }
        }

        /// <summary>
        /// Indicates whether the business object is to be treated as a delta object.
        /// </summary>
        [DatabaseColumn("IsDelta", SqlDbType.Bit, 1, IsDelta = true)]
        public override bool IsDelta
        {
            get
            {
                return this.GetColumnBool("IsDelta");
            }
            set
            {
                this.SetColumnValueDirect("IsDelta", value);
            }
        }
        /// <summary>
        /// For example, an approval in one currency whose contact uses another gets IsDelta true;
        /// equal currencies give false.
        /// </summary>
        private void CalculateIsDelta()
        {
            IsDelta = (!CurrencyUID.Equals(Contact.CurrencyUID));
        }


        /// <summary>
        /// Kept so that Init adds the handler only once and DeleteEx can remove the same delegate.
        /// </summary>
        private BusinessObjectUpdatedEventHandler mContactUpdatedHandler;

        /// <summary>
        /// Updates the approvable totals.
        /// </summary>
        public void UpdateApproved()
        {
            // newPending is taken before ApprovedTotal changes, because PendingCurrent depends on
            // it. With expense 1000, approved 600, prior 150 and Approve 200: newPending is 250 −
            // 200 = 50, ApprovedTotal becomes 800, PendingPrior becomes 200, Approve becomes 0,
            // and PendingCurrent is then 0.
            double newPending = this.PendingCurrent - this.Approve;
            this.ApprovedTotal += this.Approve;
            this.PendingPrior += newPending;
            this.Approve = 0;
            // Stamped with the current request's time, not the machine clock.
            this.LastApprovalDate = BusinessObjectFactory.CurrentRequest.Time;
        }
        /// <summary>
        /// Sets the approvable totals.
        /// </summary>
        public void SetApprove(bool includeCurrent, bool includePrior)
        {
            // With both flags and the numbers above, Approve becomes 250 + 150 = 400, which equals
            // PendingTotal; with no flags it becomes 0.
            double newApprove = 0;
            if (includeCurrent)
            {
                newApprove += this.PendingCurrent;
            }
            if (includePrior)
            {
                newApprove += this.PendingPrior;
            }

            this.Approve = newApprove;
        }
        /// <summary>
        /// Calculates the total.
        /// </summary>
        public void Calculate()
        {
            // With an empty ContactUID no details are read and ExpenseTotal becomes 0.
            double expenseTotal = 0;
            if (this.ContactUID != Guid.Empty)
            {
                foreach (ProgressItemDetailExpense detail in ProgressItemDetailExpenseFactory.GetFactory().GetBusinessObjects(this.mJob, "ContactUID", this.ContactUID))
                {
                    // Only details whose ContactUID equals this approval's are counted.
                    if (detail.ContactUID == this.ContactUID)
                    {
                        expenseTotal += detail.GetTotalCost(0);

                        // Each expense detail gets an approval detail: one is created if none
                        // exists, and one linked to another approval is re-pointed to this one.
                        PaymentApprovalDetail approvalDetail = (PaymentApprovalDetail)PaymentApprovalDetailFactory.GetFactory().GetBusinessObject(this.mJob, "ProgressItemDetailExpenseUID", detail.UID);
                        if (approvalDetail == null)
                        {
                            PaymentApprovalDetailFactory.GetFactory().CreatePaymentApprovalDetail(this.mJob, this, detail);
                        }
                        else if (approvalDetail.PaymentApprovalUID != this.UID)
                        {
                            approvalDetail.PaymentApprovalUID = this.UID;
                        }
                    }
                }
            }

            this.ExpenseTotal = expenseTotal;
        }
    }
}
