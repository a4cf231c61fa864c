/*
 * Represents one competitor row in a job: a position Number, a linked contact, a bid amount, three
 * user tags, and a bid-versus-price variance. Setting BidAmount or CurrentJobPrice calls
 * RefreshVariance, which recomputes VarianceAmount and VariancePercent. Setting Number calls
 * SetRowNumber. That method reorders the job's Number-sorted list from
 * CompetitorFactory.GetCompetitors and has the factory write 1..n back. New and cloned rows get a
 * Number equal to the count of the job's competitors. New rows take their CurrentJobPrice from the
 * factory's stored price for the job.
 */
using System;
using System.Collections;
using System.Data;

using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.ResourceServices.GUI;

namespace TalvoNix.ResourceServices
{
	[Serializable]
	public class Competitor : BusinessObject
	{
		#region protected interface

		/// <summary>
		/// Parameterless constructor; CompetitorFactory.Initialize passes an instance built with it
		/// to Init along with the table name.
		/// </summary>
		protected internal Competitor()
		{
		}

		protected internal Competitor(Job job, CompetitorFactory factory) : base(job, factory)
		{
		}

		/// <summary>
		/// Builds a competitor from already loaded column values;
		/// CompetitorFactory.CreateExistingBusinessObject uses it.
		/// </summary>
		protected internal Competitor(Job job, object[] columnValues, CompetitorFactory factory) : base(job, columnValues, factory)
		{
		}

		#endregion

		#region public interface

		#region virtual function overrides

		public override Type GetRecordDialogType()
		{
			return typeof(CompetitorRecordDialog);
		}

		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			// Returns null for every job and parent.
			return null;
		}

		protected override void SetDefaultValues()
		{
			base.SetDefaultValues();
			// The factory prefers a nonzero stored current price and otherwise uses the stored
			// target price, or 0 if neither exists. Going through the property setter also
			// recomputes the variance columns.
			CurrentJobPrice = GetGoodValue(((CompetitorFactory) Factory).GetStoredCurrentPrice(mJob));
			// Because this assigns Number, it runs through SetRowNumber, so the value is clamped
			// to the current list size.
			AssignDefaultRowNumber();
		}

		public override DisplayStyle GetDisplayStyle(string columnName)
		{
			DisplayStyle style = base.GetDisplayStyle(columnName);
			// The contact is only looked up when one is assigned, and only in the "HDLibrary" job.
			// If that job is missing or unloaded, or the contact is not found, the
			// null-conditional comparisons are false and the style is left unchanged.
			if (ContactUID != Guid.Empty)
			{
				Job defaultJob = JobFactory.GetFactory().GetJob("HDLibrary");
				if ((defaultJob?.IsLoaded == true) && (ContactFactory.GetFactory().GetContact(defaultJob, ContactUID)?.IsActive == false))
				{
					style |= DisplayStyle.Inactive;
				}
			}

			return style;
		}

		private void AssignDefaultRowNumber()
		{
			// Assigning Number goes through SetRowNumber rather than writing the column directly.
			// Any value above the list count is clamped down to the count.
			Number = ((CompetitorFactory) mFactory).GetCompetitors(mJob).Count;
		}

		#region cloneable objects

		public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned, string parentColumnName, BusinessObject newParent)
		{
			// The base clone, the copied references and the renumbering all happen inside one
			// batch on the target job.
			mFactory.BeginBatchOperation(job);

			Competitor newCompetitor = (Competitor) base.CloneTo(job, isMove, out cloned, parentColumnName, newParent);
			
			if (cloned)
			{
				// The contact and the tags are copied explicitly after the base clone, and only
				// when a clone was actually made. The clone is then numbered by the count of
				// competitors in its new job.
				newCompetitor.ContactUID = ContactUID;
				newCompetitor.UserTag1UID = UserTag1UID;
				newCompetitor.UserTag2UID = UserTag2UID;
				newCompetitor.UserTag3UID = UserTag3UID;
				newCompetitor.AssignDefaultRowNumber();
			}

			mFactory.EndBatchOperation(job);

			return newCompetitor;
		}

		public override bool IsDefaultDragMove
		{
			get { return true; }
		}

		#endregion

		/// <summary>
		/// Have to handle number specially when moving things around
		/// </summary>
		private void SetRowNumber(int rowNumber, bool force)
		{
			// The list comes back sorted by Number, so list index i holds row number i + 1.
			ArrayList list = ((CompetitorFactory) mFactory).GetCompetitors(mJob);

			// Requested positions are clamped into 1..Count. For example, with 5 competitors a
			// request of 9 becomes 5, and 0 or -1 becomes 1.
			if (rowNumber > list.Count)
			{
				rowNumber = list.Count;
			}
			else if (rowNumber < 1)
			{
				rowNumber = 1;
			}

			// To move a row, it is removed and reinserted at index rowNumber - 1, and then every
			// row is renumbered. For example, with rows 1,2,3,4, setting row 4 to 2 gives the
			// order [1,4,2,3]; the old 4 becomes 2, and the old 2 and 3 become 3 and 4.
			if (force || rowNumber != Number)
			{
				list.Remove(this);
				list.Insert(rowNumber - 1, this);

				((CompetitorFactory) mFactory).UpdateRowNumbers(mJob, list);
			}
			else
			{
				// The position is unchanged, so only this row's column is written and no other row
				// is renumbered.
				SetColumnValueDirect("Number", rowNumber, true);
			}
		}

		/// <summary>
		/// Check that there are no pay items.
		/// </summary>
		public override void VerifyCanBeDeleted()
		{
			VerifyCanBeDeleted(new string[]
			                    {
				                 "CompetitorPayItems"
			                    });
		}

		/// <summary>
		/// Override ToString to handle the number specially
		/// </summary>
		public override string ToString()
		{
			return Number.ToString();
		}

		#endregion

		#endregion

		#region Public properties

		/// <summary>
		/// Number is unique within the job. The setter keeps numbers contiguous from 1 by
		/// reordering the other rows.
		/// </summary>
		[DatabaseColumn("Number", SqlDbType.Int, 4, HumanReadableIndex = 0f, Fixed = FixedColumn.Yes, IsUnique = true)]
		public int Number
		{
			get => GetColumnInt("Number");
			set => SetRowNumber(value, false);
		}

		[DatabaseColumn("ContactUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 1f, FactoryName = "TalvoNix.ResourceServices.ContactFactory", PickRegisterImageName = "AddressBook.svg", UseLibraryJobInPickRegister = true, IsPickSettingColumnValue = true, IsDefaultSearchColumn = true)]
		public Guid ContactUID
		{
			get => GetColumnGuid("ContactUID");
			set => SetSafeDbGuidDirect("ContactUID", value);
		}

        /// <summary>
        /// This value is not stored in the database and is not copied when cloning; the column is
        /// marked read-only.
        /// </summary>
        [DatabaseColumn("CalculatedBidAmount", SqlDbType.Float, 8, IsReadOnly = true, IsDatabaseColumn = false, IsCloneable = false, HumanReadableIndex = 1.1f, DecimalPrecision = DecimalPrecision.Dollars, FieldFormat = FieldFormat.Currency)]
        [ViewDependentColumn("CalculatedBidAmount", ViewDependency.CalculationRequired)]
        public double CalculatedBidAmount
        {
            get => GetColumnDouble("CalculatedBidAmount");
            set => SetColumnValueDirect("CalculatedBidAmount", value);
        }

        [DatabaseColumn("BidAmount", SqlDbType.Float, 8, HumanReadableIndex = 2f, DecimalPrecision = DecimalPrecision.Dollars, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("BidAmount", ViewDependency.CalculationRequired)]
		public double BidAmount
		{
			get => GetColumnDouble("BidAmount");
			set
			{
				SetColumnValueDirect("BidAmount", value);
				// The variance is recomputed on every bid change, so VarianceAmount and
				// VariancePercent always reflect the latest bid.
				RefreshVariance();
			}
		}

		[DatabaseColumn("VarianceAmount", SqlDbType.Float, 8, IsReadOnly = true, HumanReadableIndex = 3f, DecimalPrecision = DecimalPrecision.Dollars, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("VarianceAmount", ViewDependency.CalculationRequired)]
		public double VarianceAmount
		{
			get => GetColumnDouble("VarianceAmount");
			set => SetColumnValueDirect("VarianceAmount", value);
		}

		[DatabaseColumn("VariancePercent", SqlDbType.Float, 8, IsReadOnly = true, HumanReadableIndex = 4f, DecimalPrecision = DecimalPrecision.Percent, FieldFormat = FieldFormat.CurrencyPercent)]
		public double VariancePercent
		{
			get => GetColumnDouble("VariancePercent");
			set => SetColumnValueDirect("VariancePercent", value);
		}

		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", IsReadOnly = true, IsNullAllowed = false, IsCurrencyColumn = true, HumanReadableIndex = 5.5f)]
		public override Guid CurrencyUID
		{
			// The getter always returns the job's default currency. A value passed to the setter
			// goes to the base class but does not change what this getter returns.
			get => mJob.DefaultCurrencyUID;
			set => base.CurrencyUID = value;
		}

		[DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", UseLibraryJobInPickRegister = true, HumanReadableIndex = 6)]
		public Guid UserTag1UID
		{
			get => GetColumnGuid("UserTag1UID");
			set => SetSafeDbGuidDirect("UserTag1UID", value);
		}

		[DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", UseLibraryJobInPickRegister = true, HumanReadableIndex = 7)]
		public Guid UserTag2UID
		{
			get => GetColumnGuid("UserTag2UID");
			set => SetSafeDbGuidDirect("UserTag2UID", value);
		}

		[DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory", UseLibraryJobInPickRegister = true, HumanReadableIndex = 8)]
		public Guid UserTag3UID
		{
			get => GetColumnGuid("UserTag3UID");
			set => SetSafeDbGuidDirect("UserTag3UID", value);
		}

        public UserTag UserTag1
		{
			// An empty UID returns null without a factory lookup. Assigning null stores
			// Guid.Empty.
			get { return UserTag1UID != Guid.Empty ? UserTagFactory.GetFactory().GetUserTag(mJob, UserTag1UID) : null; }
            set
            {
                if (value == null)
                {
                    UserTag1UID = Guid.Empty;
                }
                else
                {
                    UserTag1UID = value.UID;
                }
            }
		}

		public UserTag UserTag2
		{
			// Works the same way as UserTag1, but for the second tag column.
			get { return UserTag2UID != Guid.Empty ? UserTagFactory.GetFactory().GetUserTag(mJob, UserTag2UID) : null; }
            set
            {
                if (value == null)
                {
                    UserTag2UID = Guid.Empty;
                }
                else
                {
                    UserTag2UID = value.UID;
                }
            }
		}

		public UserTag UserTag3
		{
			// Works the same way as UserTag1, but for the third tag column.
			get { return UserTag3UID != Guid.Empty ? UserTagFactory.GetFactory().GetUserTag(mJob, UserTag3UID) : null; }
            set
            {
                if (value == null)
                {
                    UserTag3UID = Guid.Empty;
                }
                else
                {
                    UserTag3UID = value.UID;
                }
            }
		}

        [DatabaseColumn("CurrentJobPrice", SqlDbType.Float, 8, IsReadOnly = true, HumanReadableIndex = 5f, FieldFormat = FieldFormat.Currency)]
        [ViewDependentColumn("CurrentJobPrice", ViewDependency.CalculationRequired)]
        public double CurrentJobPrice
        {
            get => GetColumnDouble("CurrentJobPrice");
            set
            {
                // The factory sets this property for every competitor in the job whenever the
                // job's price changes, so each such update also refreshes the variance.
                SetColumnValueDirect("CurrentJobPrice", value);
                RefreshVariance();

            }
        }
        #endregion

        #region private methods

        private void RefreshVariance()
        {
            VarianceAmount = BidAmount - CurrentJobPrice;
            // Worked example: a bid of 110 against a price of 100 gives an amount of 10 and 10
            // percent, and a bid of 90 gives -10 and -10 percent. A price of 0 forces the percent
            // to 0, so there is no division by zero.
            VariancePercent = (CurrentJobPrice == 0) ? 0 : 100 * VarianceAmount / CurrentJobPrice;
        }

        #endregion
    }
}
