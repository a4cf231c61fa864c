/*
 * Represents one link between a payment approval and a progress-item expense as a business object
 * that stores only the two UIDs; every other column is a read-only value pulled live from the
 * linked expense. The Expense property looks up ProgressItemDetailExpenseUID through
 * ProgressItemDetailExpenseFactory, caches the result and fetches again whenever the cached
 * object's UID no longer matches the stored one. Each virtual column reads through Expense and
 * falls back to zero, null or Guid.Empty when no expense is found, and the display hook shows zero
 * row and timesheet numbers as null. Security-field updates go to the expense instead of this
 * object.
 */
using System;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;

using TalvoNix.UserInterface;
using TalvoNix.SecurityServices;
using TalvoNix.JobServices;

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	///	Represents a payment approval detail, linking a payment approval to an expense.
	/// </summary>
    public class PaymentApprovalDetail : BusinessObject
	{
        /// <summary>
        /// Cache behind the Expense property, valid only while its UID equals
        /// ProgressItemDetailExpenseUID; it is null before the first read and after disposal.
        /// </summary>
        private ProgressItemDetailExpense mExpense = null;

        /// <summary>
        /// Parameterless form used by PaymentApprovalDetailFactory.Initialize to give Init a
        /// template instance with no job or column values.
        /// </summary>
        internal protected PaymentApprovalDetail()
        {
        }

        protected override void Dispose()
        {
            // Drop the cached expense before base disposal so this object no longer holds a
            // reference to it.
            mExpense = null;

            base.Dispose();
        }

        internal protected PaymentApprovalDetail(Job job, PaymentApproval approval, ProgressItemDetailExpense expense,
                        PaymentApprovalDetailFactory factory)
            : base(job, factory)
        {
            // approval must not be null, since its UID is read directly.
            PaymentApprovalUID = approval.UID;
            // A null expense stores Guid.Empty as the link, and Expense then looks up that empty
            // UID.
            ProgressItemDetailExpenseUID = expense == null ? Guid.Empty : expense.UID;
        }

        internal protected PaymentApprovalDetail(Job job, object[] columnValues,
                            PaymentApprovalDetailFactory factory)
            : base(job, columnValues, factory)
        {
        }

        public override Type GetRecordDialogType()
        {
            // No record dialog type is supplied for a single detail.
            return null;
        }
        
        protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
        {
            // The RowNumber and TimesheetNumber getters return 0 when no expense is found, and
            // values of zero or less come back here as null instead of going to the base lookup;
            // for example, RowNumber 0 gives null, while 5 goes on to the base.
            if (columnName == DatabaseColumnName.RowNumber)
            {
                if (this.RowNumber <= 0)
                {
                    return null;
                }
            }
            else if (columnName == DatabaseColumnName.TimesheetNumber)
            {
                if (this.TimesheetNumber <= 0)
                {
                    return null;
                }
            }

            return base.GetDisplayColumnValueEx(info, columnName);
        }

        public override DisplayStyle GetDisplayStyle(string columnName)
        {
            // Note is the only column given the LongText style, and all others keep the base
            // style.
            if (columnName == DatabaseColumnName.Note)
            {
                return DisplayStyle.LongText;
            }

            return base.GetDisplayStyle(columnName);
        }

        /// <summary>
        /// Update related expense's security information
        /// </summary>
        /// <param name="userName">Current user's name</param>
        /// <param name="time">Current time</param>
        public override void UpdateSecurityFields(string userName, DateTime time)
        {
            // Read into a local so the Expense lookup runs once; when no expense is found nothing
            // is updated, and the base implementation is never called.
            var expense = this.Expense;
            expense?.UpdateSecurityFields(userName, time);
        }

        #region DatabaseColumns
        [DatabaseColumn(DatabaseColumnName.PaymentApprovalUID, SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobProgressServices.PaymentApprovalFactory", IsMainRelation = true)]
        public Guid PaymentApprovalUID
        {
            set
            {
                SetColumnValueDirect(DatabaseColumnName.PaymentApprovalUID, ConvertGuid(value));
            }
            get
            {
                return GetColumnGuid(DatabaseColumnName.PaymentApprovalUID);
            }
        }

        [DatabaseColumn(DatabaseColumnName.ProgressItemDetailExpenseUID, SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobProgressServices.ProgressItemDetailExpenseFactory",IsUnique =true,IsOwner =true)]
        public Guid ProgressItemDetailExpenseUID
        {
            set
            {
                // Changing this UID makes the Expense cache stale: the next Expense read sees the
                // mismatch and fetches the new expense.
                SetColumnValueDirect(DatabaseColumnName.ProgressItemDetailExpenseUID, ConvertGuid(value));
            }
            get
            {
                return GetColumnGuid(DatabaseColumnName.ProgressItemDetailExpenseUID);
            }
        }
        #endregion

        #region VirtualColumns

        //the expense references a cost item which is linked to
        //the estimate but our local representation isn't kept up
        //to date. So, maintain a pointer to the up-to-date item
        //when requested so we always get current values.
        public ProgressItemDetailExpense Expense
		{
            get
            {
                // Fetch when nothing is cached or the cached expense has another UID; for example,
                // cached UID A with stored UID B fetches B. A lookup that finds nothing leaves
                // mExpense null, so the next read tries again.
                if ((this.mExpense == null) ||
                    (!this.mExpense.UID.Equals(this.ProgressItemDetailExpenseUID)))
                {
                    // The lookup is made within this object's own job, mJob.
                    mExpense = ProgressItemDetailExpenseFactory.GetFactory().GetProgressItemDetailExpense(mJob, ProgressItemDetailExpenseUID);
                }

                return this.mExpense;
            }
		}

 #region Virtual Columns
        /// <summary>
        /// Not set from a stored column value; the getter reads through Expense on each access and
        /// returns 0 without an expense, which GetDisplayColumnValueEx then returns as null.
        /// </summary>
        [DatabaseColumn(DatabaseColumnName.TimesheetNumber, SqlDbType.Float, 8, HumanReadableIndex = 0, IsReadOnly = true, IsDatabaseColumn = false)]
        public double TimesheetNumber
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.TimesheetNumber;
                }

                return 0;
            }
        }


        /// <summary>
        /// Follows the same pattern as TimesheetNumber: 0 without an expense, returned as null for
        /// display.
        /// </summary>
        [DatabaseColumn(DatabaseColumnName.RowNumber, SqlDbType.Int, 4, HumanReadableIndex = 0.1f, IsReadOnly = true, IsDatabaseColumn = false)]
        public int RowNumber
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.RowNumber;
                }

                return 0;
            }
        }

        
        /// <summary>
        /// String pass-throughs such as this one return null, not an empty string, when no expense
        /// is found.
        /// </summary>
        [DatabaseColumn(DatabaseColumnName.ExpenseType, SqlDbType.NVarChar, 30, HumanReadableIndex = 1, IsReadOnly = true, IsDatabaseColumn = false)]
        public string ExpenseType
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.ExpenseType;
                }

                return null;
            }
        }


        [DatabaseColumn(DatabaseColumnName.Description, SqlDbType.NVarChar, 50, HumanReadableIndex = 2, IsReadOnly = true, IsDatabaseColumn = false)]
        public string Description
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.Description;
                }

                return null;
            }
        }

        /// <summary>
        /// Guid-valued pass-throughs fall back to Guid.Empty when the expense is missing.
        /// </summary>
        [DatabaseColumn(DatabaseColumnName.ResourceUID, SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ResourceFactory", HumanReadableIndex = 3, IsReadOnly = true, IsDatabaseColumn = false)]
        public Guid ResourceUID
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.ResourceUID;
                }

                return Guid.Empty;
            }
        }
      
        /// <summary>
        /// Returns the expense's Quantity, or null when there is no expense.
        /// </summary>
        [DatabaseColumn(DatabaseColumnName.Quantity, SqlDbType.Float, 8, HumanReadableIndex = 7, IsReadOnly = true, IsDatabaseColumn = false, DecimalPrecision = DecimalPrecision.Two)]
        [ViewDependentColumn(DatabaseColumnName.Quantity, ViewDependency.QuantityCurrency)]
        public Quantity Quantity
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.Quantity;
                }

                return null;
            }
        }


        /// <summary>
        /// Overrides the base member with the expense's unit of measure, or Guid.Empty when no
        /// expense is found; CurrencyUID below follows the same rule.
        /// </summary>
        [DatabaseColumn(DatabaseColumnName.UnitOfMeasureUID, SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory",HumanReadableIndex =8, IsReadOnly =true,IsDatabaseColumn =false, IsUnitOfMeasureColumn = true)]
        public override Guid UnitOfMeasureUID
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.UnitOfMeasureUID;
                }

                return Guid.Empty;
            }
        }

        [DatabaseColumn(DatabaseColumnName.CurrencyUID, SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory",HumanReadableIndex =10, IsReadOnly =true,IsDatabaseColumn =false, IsCurrencyColumn = true)]
        public override Guid CurrencyUID
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.CurrencyUID;
                }

                return Guid.Empty;
            }
        }


        /// <summary>
        /// Unlike the columns around it, this one sets no HumanReadableIndex or IsReadOnly,
        /// although it too has only a getter.
        /// </summary>
        [DatabaseColumn(DatabaseColumnName.AlternateUnitOfMeasureUID, SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
        public override Guid AlternateUnitOfMeasureUID
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.AlternateUnitOfMeasureUID;
                }

                return Guid.Empty;
            }
        }


        /// <summary>
        /// CurrencyUID also uses HumanReadableIndex 10, so the two columns share that index value.
        /// </summary>
        [DatabaseColumn(DatabaseColumnName.TotalCost, SqlDbType.Float, 8, HumanReadableIndex = 10, IsReadOnly = true, IsDatabaseColumn = false
            , DecimalPrecision = DecimalPrecision.None, FieldFormat = FieldFormat.CurrencyFormat)]
        [ViewDependentColumn(DatabaseColumnName.TotalCost, ViewDependency.Cost)]
        public double TotalCost
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.TotalCost;
                }

                return 0;
            }
        }


        /// <summary>
        /// All three user-tag columns pass the expense's tag UIDs through, with
        /// IsDisplayedInLookUpEdit set to false on each.
        /// </summary>
        [DatabaseColumn(DatabaseColumnName.UserTag1UID, SqlDbType.UniqueIdentifier, 16, IsReadOnly = true, IsDatabaseColumn = false, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 11, IsDisplayedInLookUpEdit = false)]
        public Guid UserTag1UID
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.UserTag1UID;
                }

                return Guid.Empty;
            }
        }

        [DatabaseColumn(DatabaseColumnName.UserTag2UID, SqlDbType.UniqueIdentifier, 16, IsReadOnly = true, IsDatabaseColumn = false, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 12, IsDisplayedInLookUpEdit = false)]
        public Guid UserTag2UID
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.UserTag2UID;
                }

                return Guid.Empty;
            }
        }

        [DatabaseColumn(DatabaseColumnName.UserTag3UID, SqlDbType.UniqueIdentifier, 16, IsReadOnly = true, IsDatabaseColumn = false, FactoryName = "TalvoNix.JobServices.UserTagFactory", HumanReadableIndex = 13, IsDisplayedInLookUpEdit = false)]
        public Guid UserTag3UID
        {
            get
            {
                if (this.Expense != null)
                {
                    return Expense.UserTag3UID;
                }

                return Guid.Empty;
            }
        }

        /// <summary>
        /// Return the expense notes
        /// </summary>
        [DatabaseColumn(DatabaseColumnName.Note, SqlDbType.NVarChar, 500, HumanReadableIndex = 14, IsDatabaseColumn = false, IsReadOnly = true)]
        public string Note
        {
            get
            {
                // Note is the column styled LongText in GetDisplayStyle, and it is null without an
                // expense.
                if (this.Expense != null)
                {
                    return Expense.Note;
                }

                return null;
            }
        }

        #endregion
        #endregion
    }
}
