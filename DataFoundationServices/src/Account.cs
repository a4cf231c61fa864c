/*
 * Models one account in a job's hierarchical estimate: code, description, units of measure,
 * currency, user tags, user-defined text and primary and secondary quantities, where either
 * quantity can be stored or derived through AccountFactory. Parent links come from ParentUID, or
 * from the account code while a hierarchy update is pending, and most edits that touch quantities,
 * contributor flags, budgets or utilization climb toward the root through
 * OnParentUtilizationUpdated and OnUtilizationUpdated inside batch operations. Utilization state
 * is cached in two nullable fields that CalculateIsUtilized fills and SetIsUtilizedDirty clears up
 * the parent chain. A secondary-unit helper object takes the SecondaryUnitOfMeasureUID column for
 * display and writes, and supplies the unit for SecondaryQuantity. Deletion is refused while
 * tracking progress or budgets exist, and delete, clone and code changes end by rebuilding the
 * factory's hierarchy.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Linq;

namespace TalvoNix.DataFoundationServices
{

	#region Classes
	
	/// <summary>
	/// Represents a collection of details associated with an account's estimate.
	/// </summary>
    public class Account : JobServices.BusinessObject, JobServices.ITrackable, System.IComparable, JobServices.GUI.ICollapsibleItem
	{
		/// <summary>
		/// Secondary-unit helper that owns the SecondaryUnitOfMeasureUID value for display and
		/// by-name writes, and is the unit provider for SecondaryQuantity. The three constructors
		/// that take a job create it, the parameterless one leaves it unset, Dispose drops it and
		/// DeleteEx deletes it.
		/// </summary>
		internal JobServices.SecondaryUnit mSecondaryUmProvider;
		/// <summary>
		/// Boxed bool cache for IsUtilized, where null means not computed yet or invalidated.
		/// CalculateIsUtilized reuses the cache only when this and mIsUtilizedByCbsRecursive are
		/// both non-null and it is not forced.
		/// </summary>
		private object mIsUtilized;
		/// <summary>
		/// Boxed bool cache for IsUtilizedByCbsRecursive, filled and cleared together with
		/// mIsUtilized.
		/// </summary>
		private object mIsUtilizedByCbsRecursive;
		/// <summary>
		/// Set as an out value each time CalculateQuantity runs for the primary quantity.
		/// HasMismatchedPrimaryUnits reports it only while IsQuantityCalculated is on, so a value
		/// left over from a past calculation is hidden once the quantity is entered by hand.
		/// </summary>
		private bool mHasMismatchedPrimaryUnits;
		/// <summary>
		/// Counterpart of mHasMismatchedPrimaryUnits for the secondary quantity, read through
		/// HasMismatchedSecondaryUnits only while IsSecondaryQuantityCalculated is on.
		/// </summary>
		private bool mHasMismatchedSecondaryUnits;
		/// <summary>
		/// Static, so every account shares it. It is fetched from the business object manager under
		/// the name AccountUtilizations the first time any account raises an update event.
		/// </summary>
		private static JobServices.BusinessObjectFactory mUtilizationFactory;

        protected internal Account() : base() { }
        /// <summary>
        /// Builds a new account from explicit values. The column writes happen between BeginEdit
        /// and EndEdit inside a batch operation on the factory, so the property setters called here
        /// (unit, alternate unit, currency) run as one grouped change for the job.
        /// </summary>
        protected internal Account(
			JobServices.Job job, string code, string description, double quantity,
			UnitConversionServices.UnitOfMeasure um, UnitConversionServices.Currency currency,
			int accountLevel, AccountFactory factory)
            : base(job, factory)
		{
			mSecondaryUmProvider = JobServices.SecondaryUnitFactory.GetFactory().CreateSecondaryUnit(this);

			mFactory.BeginBatchOperation(job);

			BeginEdit();
			SetColumnValueDirect("Code", code);
			SetColumnValueDirect("Description", description);
			SetColumnValueDirect("AccountLevel", accountLevel);
			UnitOfMeasure = um;
			// The alternate unit starts as the primary unit's DefaultAlternate. If no unit is
			// given it is null.
			AlternateUnitOfMeasure = (um == null ? null : um.DefaultAlternate);
			Currency = currency;
			// The quantity is stored as a Quantity object bound to this account and tagged
			// Displayed. The raw double is never stored directly.
			SetColumnValueDirect("Quantity", new JobServices.Quantity(this, quantity, JobServices.ViewDependentValueType.Displayed));
			EndEdit();

			mFactory.EndBatchOperation(job);
		}
        /// <summary>
        /// Rehydrates an account from a stored row of column values. Only the secondary-unit helper
        /// has to be created here.
        /// </summary>
        protected internal Account(JobServices.Job job, object[] columnValues, AccountFactory factory)
            : base(job, columnValues, factory)
		{
			mSecondaryUmProvider = JobServices.SecondaryUnitFactory.GetFactory().CreateSecondaryUnit(this);
		}
        protected internal Account(JobServices.Job job, AccountFactory factory)
            : base(job, factory)
		{
			mSecondaryUmProvider = JobServices.SecondaryUnitFactory.GetFactory().CreateSecondaryUnit(this);
		}
		/// <summary>
		/// Drops the secondary-unit helper reference before the base class disposes the rest of the
		/// object.
		/// </summary>
		protected override void Dispose()
		{
			mSecondaryUmProvider = null;

			base.Dispose();
		}
		/// <summary>
		/// Fills a new blank account with defaults inside a batch. The try/finally closes the batch
		/// even when a step throws.
		/// </summary>
		protected override void SetDefaultValues()
		{
			try
			{
				Factory.BeginBatchOperation(mJob);

				// The primary unit defaults to the job's "each" unit from the unit-of-measure
				// factory.
				SetColumnValueDirect("UnitOfMeasureUID", UnitConversionServices.UnitOfMeasureFactory.GetFactory().GetEachUM(mJob).UID);
				// Reads back the UID just stored, so the alternate unit starts equal to the
				// primary unit.
				SetColumnValueDirect("AlternateUnitOfMeasureUID", UnitOfMeasureUID);

				Currency = UnitConversionServices.CurrencyFactory.GetFactory().GetDefaultCurrency(mJob);

				// Primes the utilization cache without forcing, so an existing cached value is
				// kept.
				CalculateIsUtilized(false);

				base.SetDefaultValues();
				
				// The hierarchy is rebuilt after the base defaults are applied, so the new account
				// takes its place among its parents and children.
				AccountFactory.GetFactory().UpdateHierarchy(mJob);
			}
			finally
			{
				Factory.EndBatchOperation(mJob);
			}
		}
		/// <summary>
		/// Names the dialog type used to edit an account record.
		/// </summary>
		public override Type GetRecordDialogType()
		{
			return typeof(TalvoNix.DataFoundationServices.GUI.AccountRecordDialog);
		}

		#region Copy & Delete

		/// <summary>
		/// Finds the matching account in the target job by Code alone. The parent argument plays no
		/// part in the lookup.
		/// </summary>
		public override JobServices.BusinessObject GetLikeInstance(JobServices.Job job, JobServices.BusinessObject parent)
        {
            return ((AccountFactory)mFactory).GetAccount(job, Code);
		}

		/// <summary>
		/// Orders accounts by the HiddenSort string. Any argument that is not an Account, null
		/// included, gives -1, so this account sorts before it.
		/// </summary>
		public override int CompareTo(object obj)
		{
            int result = -1;
			Account that = obj as Account;
            if (that != null)
            {
                result = HiddenSort.CompareTo(that.HiddenSort);
            }
            return result;
		}

        /// <summary>
        /// Throws BusinessObjectDeleteException in this order: first when tracking progress exists,
        /// then, only once the job's original budget is established, when this account has an
        /// original budget and then when it has a current budget. The base checks run only when
        /// none of these apply.
        /// </summary>
        public override void VerifyCanBeDeleted()
        {
            if (IsBeingTracked)
            { 
                throw new JobServices.BusinessObjectDeleteException(
                    UserInterface.UIContent.JobPropertiesValidation,
                    UserInterface.UIContent.AccountDeleteJobTrackingDetailsExist);
            }

            if (mJob.IsOriginalBudgetEstablished)
            {
                if (HasOriginalBudget)
                {
                    throw new JobServices.BusinessObjectDeleteException(
                        UserInterface.UIContent.JobPropertiesValidation,
                        String.Format(UserInterface.UIContent.AccountDeleteOriginalBudgetExists,
                                JobServices.CustomTitlesManager.OriginalBudgetTitle));
                }

                if (HasCurrentBudget)
                {
                    throw new JobServices.BusinessObjectDeleteException(
                        UserInterface.UIContent.JobPropertiesValidation,
                        String.Format(UserInterface.UIContent.AccountDeleteCurrentBudgetExists,
                                JobServices.CustomTitlesManager.OriginalBudgetTitle));
                }


            }

            base.VerifyCanBeDeleted();
        }

        /// <summary>
        /// The account's own delete step removes only the secondary-unit helper and returns null as
        /// the argument array.
        /// </summary>
        protected override object[] DeleteEx(object caller)
		{
			mSecondaryUmProvider.Delete();

			return null;
		}
		/// <summary>
		/// After deletion the parent is told to recompute its quantity using this account's primary
		/// contributor flags, and to recompute utilization in every case because utilized is passed
		/// as true. The hierarchy is then rebuilt for the job.
		/// </summary>
		protected override void PostDelete(object caller, object[] args)
		{
            OnParentUtilizationUpdated(
                IsQuantityContributorPrimary,
                IsQuantityContributorPrimaryToSecondary, true);
            AccountFactory.GetFactory().UpdateHierarchy(mJob);
		}
		/// <summary>
		/// Clones through the base class and, only when a clone was actually made, forces the clone
		/// to recompute its utilization cache and rebuilds the hierarchy of the target job, which
		/// may differ from this account's job.
		/// </summary>
		public override JobServices.BusinessObject CloneTo(
			JobServices.Job job, bool isMove, out bool cloned, string parentColumnName, JobServices.BusinessObject newParent)
		{
			Account clone = (Account)base.CloneTo(job, isMove, out cloned, parentColumnName, newParent);
			if (cloned)
			{
				clone.CalculateIsUtilized(true);
				AccountFactory.GetFactory().UpdateHierarchy(job);
			}

			return clone;
		}

		#endregion

		#region Recalculation

		/// <summary>
		/// Before saving a record that is not yet dirty, the calculated quantities are recomputed.
		/// CalculateQuantity sets mIsDirty when the derived value differs from the stored column,
		/// so a derived quantity that has drifted still gets saved, and the mismatch flags are
		/// refreshed along the way.
		/// </summary>
		protected override void PrepareToSave()
		{
			if (!IsDirty)
			{
				if (IsQuantityCalculated)
				{
					CalculateQuantity(UnitOfMeasure, "Quantity", out mHasMismatchedPrimaryUnits);
				}

				if (IsSecondaryQuantityCalculated)
				{
					CalculateQuantity(SecondaryUnitOfMeasure, "SecondaryQuantity", out mHasMismatchedSecondaryUnits);
				}
			}

			base.PrepareToSave();
		}
		/// <summary>
		/// Forwards update events for columns that the AccountUtilizations factory defines as
		/// non-database columns to that factory's object for this account, found by AccountUID.
		/// Columns unknown to that factory, or stored in the database, are not forwarded, and
		/// nothing happens when no utilization object exists.
		/// </summary>
		protected override void OnBusinessObjectUpdatedEx(string columnName, object oldValue, object newValue, bool alwaysFireEvent)
		{
			if (mUtilizationFactory == null)
			{
				mUtilizationFactory = JobServices.BusinessObjectManager.Instance.GetFactory("AccountUtilizations");
			}

			JobServices.ColumnInfo info = mUtilizationFactory.GetColumnInfo(columnName);
            if (info != null && !info.IsDatabaseColumn)
			{
				JobServices.BusinessObject accountUtilization = mUtilizationFactory.GetBusinessObject(mJob, "AccountUID", this.UID);
                if (accountUtilization != null)
                {
                    accountUtilization.OnBusinessObjectUpdated(columnName, oldValue, newValue, alwaysFireEvent);
                }
			}
		}
		/// <summary>
		/// A proposed Code is rejected before base processing when the factory's OnIsMoveAllowed
		/// refuses the move. A value that is not a string reaches that check as null through the
		/// as-cast.
		/// </summary>
		public override bool PreProcessDataColumnEvent(string columnName, JobServices.InputSource inputSource, ref object proposedValue, ref UserInterface.ValidationResult validationResult)
		{
			if (columnName == "Code")
			{
				if (!AccountFactory.GetFactory().OnIsMoveAllowed(mJob, this, proposedValue as string))
				{
					return false;
				}
			}
    
			return base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult);
		}
		/// <summary>
		/// For calculated quantities the grid shows the DisplayValue of the freshly computed
		/// Quantity instead of the stored column. The secondary unit is shown from the helper's
		/// UnitOfMeasureUID column, because writes to that column also go to the helper.
		/// </summary>
		protected override object GetDisplayColumnValueEx(JobServices.ColumnInfo info, string columnName)
		{
			if (columnName == "Quantity" && IsQuantityCalculated)
			{
				return Quantity.DisplayValue;
			}
			else if (columnName == "SecondaryQuantity" && IsSecondaryQuantityCalculated)
			{
				return SecondaryQuantity.DisplayValue;
			}
			else if (columnName == "SecondaryUnitOfMeasureUID")
			{
				return mSecondaryUmProvider.GetDisplayColumnValue("UnitOfMeasureUID");
			}
			return base.GetDisplayColumnValueEx(info, columnName);
		}

		/// <summary>
		/// Scripts running off the business-object thread may always write any column whose name
		/// starts with IsQuantityContributor, whatever the base rules say. Example: input from
		/// Script, column IsQuantityContributorPrimary, not on that thread, gives false at once.
		/// </summary>
		public override bool IsColumnReadOnly(string columnName, JobServices.InputSource inputSource)
		{
			if (
				(inputSource == JobServices.InputSource.Script) &&
				columnName.StartsWith("IsQuantityContributor") &&
				!JobServices.BusinessObjectFactory.IsBusinessObjectThread)
			{
				return false;
			}

			bool readOnly = false;

			// A calculated quantity is read-only in every view, because its value comes from the
			// factory and not from entry.
			if (columnName == "Quantity" && IsQuantityCalculated)
			{
				readOnly = true;
			}
			else if (columnName == "SecondaryQuantity" && IsSecondaryQuantityCalculated)
			{
				readOnly = true;
			}
			else if (columnName == "SecondaryUnitOfMeasureUID")
			{
				// The secondary unit can only be edited when the view mode is neither Primary nor
				// Alternate. In those two modes it is always read-only.
				if (
					JobServices.BusinessObjectFactory.CurrentViewMode == UtilityServices.Configuration.UnitOfMeasureViewMode.Primary ||
					JobServices.BusinessObjectFactory.CurrentViewMode == UtilityServices.Configuration.UnitOfMeasureViewMode.Alternate)
				{
					readOnly = true;
				}
				else
				{
					readOnly = base.IsColumnReadOnly(columnName, inputSource);
				}			
			}
			else if (columnName == "CurrencyUID")
			{
				// Currency is locked once a current budget exists, that is an original budget or
				// recorded budget changes, on top of any base rule.
				return HasCurrentBudget || base.IsColumnReadOnly(columnName, inputSource);
			}
			else
			{
				readOnly = base.IsColumnReadOnly(columnName, inputSource);
			}

			return readOnly;
		}

		/// <summary>
		/// Adds hierarchy banding and bolding from HierarchyLevel, then flags a quantity that is
		/// entered by hand rather than calculated with QuantityEntryWarning.
		/// </summary>
		public override JobServices.DisplayStyle GetDisplayStyle(string columnName)
		{
			JobServices.DisplayStyle style = base.GetDisplayStyle(columnName);
			style = GetDisplayStyle(style, HierarchyLevel);
			if (columnName == "Quantity" && !IsQuantityCalculated)
			{
				style |= JobServices.DisplayStyle.QuantityEntryWarning;
			}
			else if (columnName == "SecondaryQuantity" && !IsSecondaryQuantityCalculated)
			{
				style |= JobServices.DisplayStyle.QuantityEntryWarning;
			}
			return style;
		}
		/// <summary>
		/// Level 1 is bold, and back colors cycle every five levels through the remainder. Example:
		/// level 6 gives 6 % 5 = 1, so it takes the level-1 color but not bold, because the bold
		/// test uses the level before the remainder. Level 5 gives 0 and the level-5 color. A
		/// negative level keeps its sign under C# remainder and gets no back color.
		/// </summary>
		public static JobServices.DisplayStyle GetDisplayStyle(JobServices.DisplayStyle style, int level)
		{
			if (level == 1)
			{
				style |= JobServices.DisplayStyle.IsBoldFont;
			}
			level = level % 5;
			if (level == 1)
			{
                style |= JobServices.DisplayStyle.BackColorLegLevel1;
			}
			else if (level == 2)
			{
                style |= JobServices.DisplayStyle.BackColorLegLevel2;
			}
			else if (level == 3)
			{
                style |= JobServices.DisplayStyle.BackColorLegLevel3;
			}
			else if (level == 4)
			{
                style |= JobServices.DisplayStyle.BackColorLegLevel4;
			}
			else if(level == 0)
			{
                style |= JobServices.DisplayStyle.BackColorLegLevel5;
			}
			return style;
		}
		/// <summary>
		/// Counts this account plus each ancestor reached through Parent. A root account is 1 and
		/// its child is 2, so the result is never below 1.
		/// </summary>
		public int HierarchyLevel
		{
			get
			{
				int i = 0;
				JobServices.BusinessObject item = this;
				while (item != null)
				{
					i++;
					item = item.Parent;
				}
				return i;
			}
		}
		/// <summary>
		/// Copies each calculated quantity into the current column values when it differs from what
		/// is stored. It stores a clone and marks that column dirty, so the persisted column
		/// follows the derived value.
		/// </summary>
		protected override void StoreCachedValues()
		{
			if (IsQuantityCalculated)
			{
				JobServices.Quantity quantity = Quantity;
				if (!Object.Equals(quantity, ((object[])mCurrentColumnValues)[(int)mFactory.mColumnValueIndices["Quantity"]]))
				{
					((object[])mCurrentColumnValues)[(int)mFactory.mColumnValueIndices["Quantity"]] = quantity.Clone();
					SetDirty("Quantity");
				}
			}
			if (IsSecondaryQuantityCalculated)
			{
				JobServices.Quantity quantity = SecondaryQuantity;
				if (!Object.Equals(quantity, ((object[])mCurrentColumnValues)[(int)mFactory.mColumnValueIndices["SecondaryQuantity"]]))
				{
					((object[])mCurrentColumnValues)[(int)mFactory.mColumnValueIndices["SecondaryQuantity"]] = quantity.Clone();
					SetDirty("SecondaryQuantity");
				}
			}
		}

		#endregion

		#region Validation

		/// <summary>
		/// All four As-Built permission properties are constant true for accounts.
		/// </summary>
		public bool IsAllowedAsBuiltCosts
        {
            get { return true; }
        }
		public bool IsAllowedAsBuiltProgress
        {
            get { return true; }
		}
		public bool IsAllowedAsBuiltCostsParent
        {
            get { return true; }
		}
		public bool IsAllowedAsBuiltProgressParent
        {
            get { return true; }
        }
		
		#endregion

		#region Utilization

		/// <summary>
		/// Used by VerifyCanBeDeleted to refuse deletion. It looks up the ProgressItems rows by
		/// this account's UID, then ProgressItemDetails rows by the UID of a progress item.
		/// </summary>
		protected bool IsBeingTracked
		{
			get
			{
				JobServices.BusinessObjectFactory progressItemFactory = JobServices.BusinessObjectManager.Instance.GetFactory("ProgressItems");
				JobServices.BusinessObjectFactory progressDetailFactory = JobServices.BusinessObjectManager.Instance.GetFactory("ProgressItemDetails");

				//If this item has progress items, check to see if it has greater than 0 progress.
				ArrayList progressItems = progressItemFactory.GetBusinessObjects(mJob, "AccountUID", this.UID);
				if (progressItems.Count > 0)
				{
					JobServices.BusinessObject progressItem = (JobServices.BusinessObject)progressItems[0];

					//Check to see if there is any progress
					if (progressDetailFactory.GetBusinessObjects(mJob, "ProgressItemUID", progressItem.UID).Count > 0)
					{
						//A progress item has progress, so return true to indicate this item can't be altered
						return true;
					}
				}

				return false;
			}
		}
		/// <summary>
		/// Code is the unique, human-readable descriptor of an account. The setter ignores the
		/// value without error when the factory does not allow the move, and otherwise rebuilds the
		/// hierarchy, because parent links are resolved from codes while an update is pending.
		/// </summary>
		[JobServices.DatabaseColumn("Code", SqlDbType.NVarChar, 50, IsUnique = true, IsUniqueDescriptor = true, HumanReadableIndex = 0.1f, IsDisplayField = true)]
		public string Code
		{
			get { return GetColumnString("Code"); }
			set
			{
				if (AccountFactory.GetFactory().OnIsMoveAllowed(mJob, this, value))
				{
					SetColumnValueDirect("Code", value);
					AccountFactory.GetFactory().UpdateHierarchy(mJob);
				}
			}
		}
		/// <summary>
		/// Not stored in the database. Only CompareTo reads it, to order accounts.
		/// </summary>
		[JobServices.DatabaseColumn("HiddenSort", SqlDbType.NVarChar, 1000, IsDatabaseColumn = false)]
		public string HiddenSort
		{
			get { return GetColumnString("HiddenSort"); }
			set { SetColumnValueDirect("HiddenSort", value); }
		}

		[JobServices.DatabaseColumn("Description", SqlDbType.NVarChar, 300, HumanReadableIndex = 1f)]
		public string Description
		{
			get { return GetColumnString("Description"); }
			set { SetColumnValueDirect("Description", value); }
		}

		#region User Tags

		/// <summary>
		/// Tags 1 to 3 are written with SetSafeDbGuidDirect and show in look-up edits. Tags 4 to 20
		/// are written through ConvertGuid and are hidden in look-up edits.
		/// </summary>
		[JobServices.DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.01f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag1UID
		{
			get { return GetColumnGuid("UserTag1UID"); }
			set { SetSafeDbGuidDirect("UserTag1UID", value); }
		}

		[JobServices.DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.02f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag2UID
		{
			get { return GetColumnGuid("UserTag2UID"); }
			set { SetSafeDbGuidDirect("UserTag2UID", value); }
		}

		[JobServices.DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.03f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag3UID
		{
			get { return GetColumnGuid("UserTag3UID"); }
			set { SetSafeDbGuidDirect("UserTag3UID", value); }
		}

		/// <summary>
		/// From here on each tag follows the same pattern: a GUID reference into the user-tag
		/// factory with IsDisplayedInLookUpEdit off.
		/// </summary>
		[JobServices.DatabaseColumn("UserTag4UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.04f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag4UID
		{
			get { return GetColumnGuid("UserTag4UID"); }
			set { SetColumnValueDirect("UserTag4UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag5UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.05f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag5UID
		{
			get { return GetColumnGuid("UserTag5UID"); }
			set { SetColumnValueDirect("UserTag5UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag6UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.06f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag6UID
		{
			get { return GetColumnGuid("UserTag6UID"); }
			set { SetColumnValueDirect("UserTag6UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag7UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.07f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag7UID
		{
			get { return GetColumnGuid("UserTag7UID"); }
			set { SetColumnValueDirect("UserTag7UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag8UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.08f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag8UID
		{
			get { return GetColumnGuid("UserTag8UID"); }
			set { SetColumnValueDirect("UserTag8UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag9UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.09f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag9UID
		{
			get { return GetColumnGuid("UserTag9UID"); }
			set { SetColumnValueDirect("UserTag9UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag10UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.1f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag10UID
		{
			get { return GetColumnGuid("UserTag10UID"); }
			set { SetColumnValueDirect("UserTag10UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag11UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.11f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag11UID
		{
			get { return GetColumnGuid("UserTag11UID"); }
			set { SetColumnValueDirect("UserTag11UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag12UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.12f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag12UID
		{
			get { return GetColumnGuid("UserTag12UID"); }
			set { SetColumnValueDirect("UserTag12UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag13UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.13f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag13UID
		{
			get { return GetColumnGuid("UserTag13UID"); }
			set { SetColumnValueDirect("UserTag13UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag14UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.14f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag14UID
		{
			get { return GetColumnGuid("UserTag14UID"); }
			set { SetColumnValueDirect("UserTag14UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag15UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.15f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag15UID
		{
			get { return GetColumnGuid("UserTag15UID"); }
			set { SetColumnValueDirect("UserTag15UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag16UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.16f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag16UID
		{
			get { return GetColumnGuid("UserTag16UID"); }
			set { SetColumnValueDirect("UserTag16UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag17UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.17f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag17UID
		{
			get { return GetColumnGuid("UserTag17UID"); }
			set { SetColumnValueDirect("UserTag17UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag18UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.18f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag18UID
		{
			get { return GetColumnGuid("UserTag18UID"); }
			set { SetColumnValueDirect("UserTag18UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag19UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.19f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag19UID
		{
			get { return GetColumnGuid("UserTag19UID"); }
			set { SetColumnValueDirect("UserTag19UID", ConvertGuid(value)); }
		}

		[JobServices.DatabaseColumn("UserTag20UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6.2f,
 FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid UserTag20UID
		{
			get { return GetColumnGuid("UserTag20UID"); }
			set { SetColumnValueDirect("UserTag20UID", ConvertGuid(value)); }
		}

		#endregion

		#region User Defined

		/// <summary>
		/// Ten free-text columns of up to 250 characters each, all allowing hyperlinks and hidden
		/// in look-up edits.
		/// </summary>
		[JobServices.DatabaseColumn("UserDefined1", SqlDbType.NVarChar, 250, HumanReadableIndex = 7.01f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined1
		{
			get { return GetColumnString("UserDefined1"); }
			set { SetColumnValueDirect("UserDefined1", value); }
		}
		[JobServices.DatabaseColumn("UserDefined2", SqlDbType.NVarChar, 250, HumanReadableIndex = 7.02f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined2
		{
			get { return GetColumnString("UserDefined2"); }
			set { SetColumnValueDirect("UserDefined2", value); }
		}
		[JobServices.DatabaseColumn("UserDefined3", SqlDbType.NVarChar, 250, HumanReadableIndex = 7.03f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined3
		{
			get { return GetColumnString("UserDefined3"); }
			set { SetColumnValueDirect("UserDefined3", value); }
		}
		[JobServices.DatabaseColumn("UserDefined4", SqlDbType.NVarChar, 250, HumanReadableIndex = 7.04f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined4
		{
			get { return GetColumnString("UserDefined4"); }
			set { SetColumnValueDirect("UserDefined4", value); }
		}
		[JobServices.DatabaseColumn("UserDefined5", SqlDbType.NVarChar, 250, HumanReadableIndex = 7.05f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined5
		{
			get { return GetColumnString("UserDefined5"); }
			set { SetColumnValueDirect("UserDefined5", value); }
		}
		[JobServices.DatabaseColumn("UserDefined6", SqlDbType.NVarChar, 250, HumanReadableIndex = 7.06f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined6
		{
			get { return GetColumnString("UserDefined6"); }
			set { SetColumnValueDirect("UserDefined6", value); }
		}
		[JobServices.DatabaseColumn("UserDefined7", SqlDbType.NVarChar, 250, HumanReadableIndex = 7.07f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined7
		{
			get { return GetColumnString("UserDefined7"); }
			set { SetColumnValueDirect("UserDefined7", value); }
		}
		[JobServices.DatabaseColumn("UserDefined8", SqlDbType.NVarChar, 250, HumanReadableIndex = 7.08f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined8
		{
			get { return GetColumnString("UserDefined8"); }
			set { SetColumnValueDirect("UserDefined8", value); }
		}
		[JobServices.DatabaseColumn("UserDefined9", SqlDbType.NVarChar, 250, HumanReadableIndex = 7.09f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined9
		{
			get { return GetColumnString("UserDefined9"); }
			set { SetColumnValueDirect("UserDefined9", value); }
		}
		[JobServices.DatabaseColumn("UserDefined10", SqlDbType.NVarChar, 250, HumanReadableIndex = 7.1f, IsHyperlinkingAllowed = true, IsDisplayedInLookUpEdit = false)]
		public string UserDefined10
		{
			get { return GetColumnString("UserDefined10"); }
			set { SetColumnValueDirect("UserDefined10", value); }
		}

		#endregion

		/// <summary>
		/// The property is named Level but maps to the AccountLevel column, which the full
		/// constructor sets from its accountLevel argument.
		/// </summary>
		[JobServices.DatabaseColumn("AccountLevel", SqlDbType.Int, 4)]
		public int Level
		{
			get { return GetColumnInt("AccountLevel"); }
			set { SetColumnValueDirect("AccountLevel", value); }
		}

		/// <summary>
		/// The setter acts only on a real change. Inside one batch it flips the column, raises a
		/// forced Quantity update with the value before the flip, and notifies the parent with the
		/// primary contributor flags. The bubble help is shown only after the batch is closed.
		/// </summary>
		[JobServices.DatabaseColumn("IsQuantityCalculated", SqlDbType.Bit, 1, HumanReadableIndex = 1.9f)]
		public bool IsQuantityCalculated
		{
			get { return GetColumnBool("IsQuantityCalculated"); }
			set
			{
				if (IsQuantityCalculated != value)
				{
					using (new JobServices.BatchHelper(mJob, mFactory))
					{
						// The clone is taken before the flip because the Quantity getter switches
						// between stored and calculated values depending on this flag.
						JobServices.Quantity oldQuantity = (JobServices.Quantity)Quantity.Clone();
						if (SetColumnValueDirect("IsQuantityCalculated", value))
						{
							OnBusinessObjectUpdated("Quantity", oldQuantity, Quantity, true);
							OnParentUtilizationUpdated(IsQuantityContributorPrimary, IsQuantityContributorPrimaryToSecondary, false);
						}
					}

					// The hint is shown only when switching on, when user interaction is allowed
					// and when no import is running, so scripted and bulk changes stay silent.
					if (IsQuantityCalculated && JobServices.UIHelper.IsUserInteractionAllowed && !JobServices.JobFactory.GetFactory().IsImporting)
					{
						ShowAutoQuantityBubbleHelp();
					}
				}
			}
		}
		/// <summary>
		/// Mirrors IsQuantityCalculated for the secondary quantity. The parent is notified only
		/// through IsQuantityContributorSecondary, with primary passed as false.
		/// </summary>
		[JobServices.DatabaseColumn("IsSecondaryQuantityCalculated", SqlDbType.Bit, 1, HumanReadableIndex = 2.001f)]
		public bool IsSecondaryQuantityCalculated
		{
			get { return GetColumnBool("IsSecondaryQuantityCalculated"); }
			set
			{
				if (IsSecondaryQuantityCalculated != value)
				{
					using (new JobServices.BatchHelper(mJob, mFactory))
					{
						JobServices.Quantity oldQuantity = (JobServices.Quantity)SecondaryQuantity.Clone();
						if (SetColumnValueDirect("IsSecondaryQuantityCalculated", value))
						{
							OnBusinessObjectUpdated("SecondaryQuantity", oldQuantity, SecondaryQuantity, true);
							OnParentUtilizationUpdated(false, IsQuantityContributorSecondary, false);
						}
					}

					if (IsSecondaryQuantityCalculated && JobServices.UIHelper.IsUserInteractionAllowed && !JobServices.JobFactory.GetFactory().IsImporting)
					{
						ShowAutoQuantityBubbleHelp();
					}
				}
			}
		}
		/// <summary>
		/// Builds the message from the captions of the cost item TakeOffQuantity column and the
		/// account Quantity column, and shows it under a fixed bubble identifier.
		/// </summary>
		private void ShowAutoQuantityBubbleHelp()
		{
			string message = String.Format(UserInterface.UIContent.AccountAutoQuantity,
				GetCostItemFactory().GetColumnInfo("TakeOffQuantity").mCaption, mFactory.GetColumnInfo("Quantity").mCaption);
			UserInterface.BubbleHelp.Show("NDBHAccountIsQuantityCalculated", message, null);
		}
		/// <summary>
		/// Entry point for "something under this account changed". Inside an existing batch the
		/// recalculation is cached on the factory to run later, while outside one a batch is opened
		/// and the work runs at once. In both cases the parent is told with primary and secondary
		/// set, so each calculated ancestor recalculates in turn and the notice keeps climbing.
		/// </summary>
		public void OnUtilizationUpdated(
			bool recalcQuantity, bool recalcIsUtilized)
		{
			if (mFactory.IsBatchOperationInProgress(mJob))
			{
				AccountFactory.GetFactory().CacheUtilizationUpdated(this, recalcQuantity, recalcIsUtilized);
				// Even when the recalculation here is deferred, the parent is notified at once, so
				// it queues or runs its own update within the same batch.
				OnParentUtilizationUpdated(true, true, recalcIsUtilized);
			}
			else
			{
				using (new JobServices.BatchHelper(mJob, mFactory))
				{
					OnUtilizationUpdatedInternal(recalcQuantity, recalcIsUtilized);
					OnParentUtilizationUpdated(true, true, recalcIsUtilized);
				}
			}
		}
		/// <summary>
		/// Does the recalculation for OnUtilizationUpdated or for the factory's deferred cache. A
		/// quantity event is raised only for a quantity that is calculated, and IsUtilized is
		/// raised only when either cached flag actually changed after a forced recompute.
		/// </summary>
		internal void OnUtilizationUpdatedInternal(bool recalcQuantity,
			bool recalcIsUtilized)
		{
			if (recalcQuantity)
			{
				if (IsQuantityCalculated)
				{
					JobServices.Quantity quantity = (JobServices.Quantity)Quantity.Clone();
					// The same cloned current value is passed as both old and new value. It serves
					// as a notice that the derived quantity must be read again.
					OnBusinessObjectUpdated("Quantity", quantity, quantity);
				}
				if (IsSecondaryQuantityCalculated)
				{
					JobServices.Quantity quantity = (JobServices.Quantity)SecondaryQuantity.Clone();
					OnBusinessObjectUpdated("SecondaryQuantity", quantity, quantity);
				}
			}
			if (recalcIsUtilized)
			{
				// These reads go through the cached getters, so "old" is the last computed state
				// before the forced recompute below.
				bool oldIsUtilized = IsUtilized;
				bool oldIsUtilizedByCbsRecursive = IsUtilizedByCbsRecursive;
				bool newIsUtilized; bool newIsUtilizedByCbsRecursive;
				CalculateIsUtilized(true, out newIsUtilized, out newIsUtilizedByCbsRecursive);
				if (oldIsUtilized != newIsUtilized ||
					oldIsUtilizedByCbsRecursive != newIsUtilizedByCbsRecursive)
				{
					OnBusinessObjectUpdated("IsUtilized", oldIsUtilized, newIsUtilized, true);
				}
			}
		}
		/// <summary>
		/// Asks the parent account to recalculate when a change could matter to it. The parent is
		/// assumed to be an Account, since it is cast without a check.
		/// </summary>
		private void OnParentUtilizationUpdated(bool primary, bool secondary, bool utilized)
		{
			//If nothing is changing, no need make a call
            if (!primary && !secondary && !utilized)
            {
                return;
            }

            //If there is no parent exiting, no need to make a call
            if (Parent == null) 
            {
                return;
            }

            Account parentAccount = (Account)Parent;

			//Recalculate based on whether it is utilized now or
			//is calculated by an object that will change utilization
			//(such as another calculated account).
			if (utilized || 
				(primary && parentAccount.IsQuantityCalculated) || 
				(secondary && parentAccount.IsSecondaryQuantityCalculated))
			{
				// The parent always recalculates its quantities here, and recalculates its
				// utilization only when utilized was passed.
				parentAccount.OnUtilizationUpdated(true, utilized);
			}
		}

		/// <summary>
		/// A hand-entered quantity is read from the column, while a calculated one is recomputed on
		/// every read, which also refreshes the mismatch flag and may set mIsDirty. The setter
		/// notifies the parent only when SetColumnValueDirect reports that the stored value
		/// changed.
		/// </summary>
		[JobServices.DatabaseColumn("Quantity", SqlDbType.Float, 8, HumanReadableIndex = 2f, DecimalPrecision = UserInterface.DecimalPrecision.Quantity)]
		[JobServices.ViewDependentColumn("Quantity", JobServices.ViewDependency.UnitOfMeasure)]
		public JobServices.Quantity Quantity
		{
			get
			{
				if (!IsQuantityCalculated)
				{
					return GetColumnQuantity("Quantity");
				}
				return CalculateQuantity(UnitOfMeasure, "Quantity", out mHasMismatchedPrimaryUnits);
			}
			set
			{
				using (new JobServices.BatchHelper(mJob, mFactory))
				{
					if (SetColumnValueDirect("Quantity", value))
					{
						OnParentUtilizationUpdated(IsQuantityContributorPrimary, IsQuantityContributorPrimaryToSecondary, false);
					}
				}
			}
		}
		/// <summary>
		/// True only while the quantity is calculated and the last calculation reported mismatched
		/// units.
		/// </summary>
		public bool HasMismatchedPrimaryUnits
		{
			get { return IsQuantityCalculated && mHasMismatchedPrimaryUnits; }
		}
		public bool HasMismatchedSecondaryUnits
		{
			get { return IsSecondaryQuantityCalculated && mHasMismatchedSecondaryUnits; }
		}
		/// <summary>
		/// Asks AccountFactory to derive the quantity for the given unit and column, then compares
		/// the result with the stored column. A null stored value, a different unit UID on the
		/// owning object, or a different StoredValue sets mIsDirty. The column itself is not
		/// written here; StoreCachedValues does that.
		/// </summary>
		private JobServices.Quantity CalculateQuantity(
			UnitConversionServices.UnitOfMeasure unitOfMeasure, string accountyQuantityColumn, out bool hasMismatchedUnits)
		{
			JobServices.Quantity oldQuantity = GetColumnQuantity(accountyQuantityColumn);
			JobServices.Quantity result = AccountFactory.GetFactory().OnCalculateAccountQuantity(
				this, unitOfMeasure, accountyQuantityColumn, out hasMismatchedUnits);

            if (oldQuantity == null || oldQuantity.ParentObject.UnitOfMeasureUID != result.ParentObject.UnitOfMeasureUID ||
                oldQuantity.StoredValue != result.StoredValue)
			{
				mIsDirty = true;
			}

			return (result);
		}
		/// <summary>
		/// Each of the three Allowed properties compares one unit of the parent with one unit of
		/// this account through CanContributeQuantity. A root account has no parent, gets null and
		/// so is never allowed to contribute.
		/// </summary>
		public bool IsQuantityContributorPrimaryAllowed
		{
			get
			{
				Account parent = (Account)this.Parent;
				return CanContributeQuantity(parent == null ? null : parent.UnitOfMeasure, this.UnitOfMeasure);
			}
		}
		/// <summary>
		/// Compares the parent's secondary unit with this account's primary unit.
		/// </summary>
		public bool IsQuantityContributorPrimaryToSecondaryAllowed
		{
			get
			{
				Account parent = (Account)this.Parent;
				return CanContributeQuantity(parent == null ? null : parent.SecondaryUnitOfMeasure, this.UnitOfMeasure);
			}
		}
		/// <summary>
		/// Compares the parent's secondary unit with this account's secondary unit.
		/// </summary>
		public bool IsQuantityContributorSecondaryAllowed
		{
			get
			{
				Account parent = (Account)this.Parent;
				return CanContributeQuantity(parent == null ? null : parent.SecondaryUnitOfMeasure, this.SecondaryUnitOfMeasure);
			}
		}
		/// <summary>
		/// Both units must exist, and then either be the same object, or x must not be a unit type
		/// and share y's MeasurementTypeUID. Example: two different units of one measurement type
		/// pass when x.IsUnitType is false, but fail when it is true, because then only an exact
		/// match passes.
		/// </summary>
		public static bool CanContributeQuantity(UnitConversionServices.UnitOfMeasure x, UnitConversionServices.UnitOfMeasure y)
		{
			return x != null && y != null && (x == y || (!x.IsUnitType && x.MeasurementTypeUID == y.MeasurementTypeUID));
		}
		/// <summary>
		/// Enabled by IsQuantityContributorPrimaryAllowed. When the value actually changes, only
		/// the parent's primary side is signalled.
		/// </summary>
		[JobServices.DatabaseColumn("IsQuantityContributorPrimary", SqlDbType.Bit, 1, EnablingProperty = "IsQuantityContributorPrimaryAllowed", HumanReadableIndex = 10f)]
		public bool IsQuantityContributorPrimary
		{
			get { return GetColumnBool("IsQuantityContributorPrimary"); }
			set
			{
				using (new JobServices.BatchHelper(mJob, mFactory))
				{
					if (SetColumnValueDirect("IsQuantityContributorPrimary", value))
					{
						OnParentUtilizationUpdated(true, false, false);
					}
				}
			}
		}
		/// <summary>
		/// This flag and IsQuantityContributorSecondary are mutually exclusive. Turning this one on
		/// clears the other through a direct column write that does not run the other setter, and
		/// the parent's secondary side is signalled.
		/// </summary>
		[JobServices.DatabaseColumn("IsQuantityContributorPrimaryToSecondary", SqlDbType.Bit, 1, EnablingProperty = "IsQuantityContributorPrimaryToSecondaryAllowed", HumanReadableIndex = 10.1f)]
		public bool IsQuantityContributorPrimaryToSecondary
		{
			get { return GetColumnBool("IsQuantityContributorPrimaryToSecondary"); }
			set
			{
				using (new JobServices.BatchHelper(mJob, mFactory))
				{
					if (SetColumnValueDirect("IsQuantityContributorPrimaryToSecondary", value))
					{
						if (value)
						{
							SetColumnValueDirect("IsQuantityContributorSecondary", false);
						}
						OnParentUtilizationUpdated(false, true, false);
					}
				}
			}
		}
		/// <summary>
		/// Mirror of IsQuantityContributorPrimaryToSecondary. Turning this flag on clears that one.
		/// </summary>
		[JobServices.DatabaseColumn("IsQuantityContributorSecondary", SqlDbType.Bit, 1, EnablingProperty = "IsQuantityContributorSecondaryAllowed", HumanReadableIndex = 10.2f)]
		public bool IsQuantityContributorSecondary
		{
			get { return GetColumnBool("IsQuantityContributorSecondary"); }
			set
			{
				using (new JobServices.BatchHelper(mJob, mFactory))
				{
					if (SetColumnValueDirect("IsQuantityContributorSecondary", value))
					{
						if (value)
						{
							SetColumnValueDirect("IsQuantityContributorPrimaryToSecondary", false);
						}
						OnParentUtilizationUpdated(false, true, false);
					}
				}
			}
		}
		#region IsUtilized / IsUtilizedByCbsRecursive
		/// <summary>
		/// Computed and never stored. The getter returns the cached value or computes it, and the
		/// setter is empty, so assignments have no effect.
		/// </summary>
		[JobServices.DatabaseColumn("IsUtilized", SqlDbType.Bit, 1, IsDatabaseColumn=false, HumanReadableIndex=0f, IsReadOnly = true, Fixed = JobServices.FixedColumn.True)]
		public bool IsUtilized
		{
			get 
			{
				bool newIsUtilized;
				bool newIsUtilizedByCbsRecursive;
				CalculateIsUtilized(
					false, out newIsUtilized, out newIsUtilizedByCbsRecursive);
				return newIsUtilized;
			}
			set{}
		}
		/// <summary>
		/// Refreshes the cache and throws away the results.
		/// </summary>
		internal void CalculateIsUtilized(bool force)
		{
			bool newIsUtilized, newIsUtilizedByCbsRecursive;
			CalculateIsUtilized(force, out newIsUtilized, out newIsUtilizedByCbsRecursive);
		}
		/// <summary>
		/// Returns the cached pair unless either cache field is empty or force is set. Otherwise an
		/// original or current budget makes both flags true, and the recursive flag is also true
		/// when any child account's own recursive flag is set; each child uses its own cache. The
		/// results are stored back into both cache fields.
		/// </summary>
		internal void CalculateIsUtilized(bool force, out bool isUtilized, out bool isUtilizedByCbsRecursive)
		{
			object OldIsUtilized = mIsUtilized;
			object OldIsUtilizedByCbsRecursive = mIsUtilizedByCbsRecursive;

			//go below the account to see if it has children, or cost items, etc
			if (OldIsUtilized != null && OldIsUtilizedByCbsRecursive != null && !force)
			{
				isUtilized = (bool)OldIsUtilized;
				isUtilizedByCbsRecursive = (bool)OldIsUtilizedByCbsRecursive;
				return;
			}

			Guid uid = UID;

			bool hasOriginalBudget = HasOriginalBudget || HasCurrentBudget;

			isUtilized = hasOriginalBudget;

			isUtilizedByCbsRecursive =
				hasOriginalBudget ||
				Children.OfType<Account>().Any(x => x.IsUtilizedByCbsRecursive);
			
			// The related tables are scanned only while at least one flag is still false.
			if (!isUtilized ||!isUtilizedByCbsRecursive)
			{
				foreach (JobServices.BusinessObjectRelation info in mFactory.ChildRelations)
				{
					// ProgressItems and child Accounts are skipped, and so are relations whose
					// child column is an owner column. Any related row in the remaining relations
					// makes the account utilized.
					if (info.ChildTableName != "ProgressItems" && info.ChildTableName != "Accounts")
					{
						JobServices.BusinessObjectFactory childFactory = GetFactory(info.ChildTableName);
						if (!childFactory.GetColumnInfo(info.ChildColumnName).IsOwner)
						{
							if (childFactory.GetBusinessObjectsCount(mJob, info.ChildColumnName, uid) > 0)
							{
								isUtilized = true;
								if (!isUtilizedByCbsRecursive)
								{
									// Only some tables count toward the recursive flag. CostItems
									// and ResourceEmployments count only if at least one row is
									// not disconnected, while CostItemAddOns and TaxAddOns always
									// count. Example: no budget, no child accounts and one
									// disconnected cost item gives IsUtilized true and the
									// recursive flag false.
									switch (info.ChildTableName)
									{
										case "CostItems":
										case "ResourceEmployments":
											isUtilizedByCbsRecursive =
												childFactory.GetBusinessObjects(mJob, info.ChildColumnName, uid).OfType<
												JobServices.IAccountUtilizationCostItem>().Any(x => !x.IsDisconnected);
											break;
										case "CostItemAddOns":
                                        case "TaxAddOns":
											isUtilizedByCbsRecursive = true;
											break;
									}
								}
								// Once both flags are true the rest of the relations cannot change
								// the result, so the scan stops.
								if (isUtilized && isUtilizedByCbsRecursive)
								{
									break;
								}
							}
						}
					}
				}
			}
			mIsUtilized = isUtilized;
			mIsUtilizedByCbsRecursive = isUtilizedByCbsRecursive;
		}
		/// <summary>
		/// Clears both cache fields here and walks up through the parents. The walk stops at the
		/// first ancestor whose mIsUtilized is already null.
		/// </summary>
		private void SetIsUtilizedDirty()
		{
			mIsUtilized = null;
			mIsUtilizedByCbsRecursive = null;
			Account parent = (Account)Parent;
            if (parent != null && parent.mIsUtilized != null)
            {
                parent.SetIsUtilizedDirty();
            }
		}
		/// <summary>
		/// Computed and never stored. It returns the second value from the cached or computed
		/// utilization pair.
		/// </summary>
		[JobServices.DatabaseColumn("IsUtilizedByCbsRecursive", SqlDbType.Bit, 1, IsDatabaseColumn = false, IsReadOnly = true)]
		public bool IsUtilizedByCbsRecursive
		{
			get 
			{
				bool Temp0, temp1;
				CalculateIsUtilized(false, out temp1, out Temp0);
						
				return Temp0;
			}
		}
		#endregion
		/// <summary>
		/// True when any progress item for this account has its HasDetails column set.
		/// </summary>
		[JobServices.DatabaseColumn("HasTrackingProgressRecorded", SqlDbType.Bit, 1, IsDatabaseColumn = false, IsReadOnly = true)]
		public bool HasTrackingProgressRecorded
		{
			get
			{
				return JobServices.BusinessObjectManager.Instance.GetFactory("ProgressItems").
					GetBusinessObjects(mJob, "AccountUID", UID).OfType<JobServices.BusinessObject>().Any(x => x.GetColumnBool("HasDetails"));
			}
		}
		/// <summary>
		/// Checks this account first, then searches the descendants depth-first through Children
		/// and stops at the first hit.
		/// </summary>
		[JobServices.DatabaseColumn("HasTrackingProgressRecordedRecursive", SqlDbType.Bit, 1, IsDatabaseColumn = false, IsReadOnly = true)]
		public bool HasTrackingProgressRecordedRecursive
		{
			get
			{
				if (!HasTrackingProgressRecorded)
				{
					return Children.Cast<Account>().Any(item => item.HasTrackingProgressRecordedRecursive);
				}
				return true;
			}
		}
		/// <summary>
		/// Resolves a factory by table name from the business object manager singleton.
		/// </summary>
		private JobServices.BusinessObjectFactory GetFactory(string tableName)
		{
			return JobServices.BusinessObjectManager.Instance.GetFactory(tableName);
		}
		private JobServices.BusinessObjectFactory GetCostItemFactory()
		{
			return GetFactory("CostItems");
		}

		/// <summary>
		/// The primary unit may not be null and is marked as the unit-of-measure column for view
		/// conversion.
		/// </summary>
		[JobServices.DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 3f,
 FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsNullAllowed = false, IsUnitOfMeasureColumn = true)]
		public override Guid UnitOfMeasureUID
		{
			get { return GetColumnGuid("UnitOfMeasureUID"); }
			set { SetSafeDbGuidDirect("UnitOfMeasureUID", value); }
		}
		[JobServices.DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid AlternateUnitOfMeasureUID
		{
			get { return GetColumnGuid("AlternateUnitOfMeasureUID"); }
			set { SetSafeDbGuidDirect("AlternateUnitOfMeasureUID", value); }
		}
		/// <summary>
		/// Makes the secondary quantity use the helper's unit for view-dependent conversion. Every
		/// other column uses the base provider.
		/// </summary>
		public override JobServices.BusinessObject GetUnitOfMeasureProvider(string columnName)
		{
			if (columnName == "SecondaryQuantity")
			{
				return mSecondaryUmProvider;
			}
			return base.GetUnitOfMeasureProvider(columnName);
		}
		public JobServices.SecondaryUnit SecondaryUmProvider
		{
			get { return mSecondaryUmProvider; }
		}
		/// <summary>
		/// The alternate unit for the secondary unit column comes from
		/// AlternateSecondaryUnitOfMeasureUID instead of the base lookup.
		/// </summary>
		public override Guid GetAlternateUnitOfMeasureUID(string unitOfMeasureColumnName)
		{
			if (unitOfMeasureColumnName == "SecondaryUnitOfMeasureUID")
			{
				return AlternateSecondaryUnitOfMeasureUID;
			}
			return base.GetAlternateUnitOfMeasureUID(unitOfMeasureColumnName);
		}
		/// <summary>
		/// SecondaryQuantity column values are wrapped in a SecondaryQuantity object, so they
		/// follow the secondary unit. Other numeric columns use the base wrapper.
		/// </summary>
		protected override JobServices.IViewDependentValue CreateViewDependentValue(JobServices.ColumnInfo info, double columnValue, JobServices.ViewDependentValueType valueType)
		{
			if (info.mColumnName == "SecondaryQuantity")
			{
				return new JobServices.SecondaryQuantity(this, columnValue, valueType, info.mColumnName);
			}
			return (base.CreateViewDependentValue(info, columnValue, valueType));
		}
		/// <summary>
		/// By-name writes to SecondaryUnitOfMeasureUID go to the helper's UnitOfMeasureUID column
		/// and skip the base, which matches the display override that reads from the helper.
		/// </summary>
		public override void SetColumnValue(string columnName, object newValue, int index, bool handleViewColumn, bool requireAsEnteredMode)
		{
			if (columnName == "SecondaryUnitOfMeasureUID")
			{
				mSecondaryUmProvider.SetColumnValue("UnitOfMeasureUID", newValue, index, handleViewColumn, requireAsEnteredMode);
				return;
			}
			base.SetColumnValue(columnName, newValue, index, handleViewColumn, requireAsEnteredMode);
		}

		/// <summary>
		/// Same pattern as Quantity, but calculated with SecondaryUnitOfMeasure. After a real
		/// change only the parent's secondary side is signalled, and only when
		/// IsQuantityContributorSecondary is set.
		/// </summary>
		[JobServices.DatabaseColumn("SecondaryQuantity", SqlDbType.Float, 8, HumanReadableIndex = 2.01f, DecimalPrecision = UserInterface.DecimalPrecision.Quantity)]
		[JobServices.ViewDependentColumn("SecondaryQuantity", JobServices.ViewDependency.UnitOfMeasure)]
		public JobServices.Quantity SecondaryQuantity
		{
			get
			{
				if (!IsSecondaryQuantityCalculated)
				{
					return GetColumnQuantity("SecondaryQuantity");
				}
				return CalculateQuantity(SecondaryUnitOfMeasure, "SecondaryQuantity", out mHasMismatchedSecondaryUnits);
			}
			set
			{
				using (new JobServices.BatchHelper(mJob, mFactory))
				{
					if (SetColumnValueDirect("SecondaryQuantity", value))
					{
						OnParentUtilizationUpdated(false, IsQuantityContributorSecondary, false);
					}
				}
			}
		}
		/// <summary>
		/// This property setter writes the account's own column directly, while the by-name
		/// SetColumnValue path sends the same column name to the secondary-unit helper.
		/// </summary>
		[JobServices.DatabaseColumn("SecondaryUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", HumanReadableIndex = 3.01f)]
		public Guid SecondaryUnitOfMeasureUID
		{
			get
			{
				return GetColumnGuid("SecondaryUnitOfMeasureUID");
			}
			set
			{
				SetColumnValueDirect("SecondaryUnitOfMeasureUID", value);
			}
		}
		[JobServices.DatabaseColumn("AlternateSecondaryUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public Guid AlternateSecondaryUnitOfMeasureUID
		{
			get
			{
				return GetColumnGuid("AlternateSecondaryUnitOfMeasureUID");
			}
			set
			{
				SetColumnValueDirect("AlternateSecondaryUnitOfMeasureUID", value);
			}
		}
		/// <summary>
		/// Enabled through IsCurrencyUIDEnabled, and IsColumnReadOnly also locks it once a current
		/// budget exists.
		/// </summary>
		[JobServices.DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", HumanReadableIndex = 3f, IsNullAllowed = false, 
			EnablingProperty="IsCurrencyUIDEnabled",
			IsCurrencyColumn = true)]
		public override Guid CurrencyUID
		{
			get
			{
				return GetColumnGuid("CurrencyUID");
			}
			set
			{
				SetColumnValueDirect("CurrencyUID", value);
			}
		}	
		[JobServices.DatabaseColumn("Notes", SqlDbType.NVarChar, 4000, HumanReadableIndex = 99f, IsDisplayedInLookUpEdit = false)]
		public string Notes
		{
			get
			{
				return GetColumnString("Notes");
			}
			set
			{
				SetColumnValueDirect("Notes", value);
			}
		}
		/// <summary>
		/// An empty GUID means no secondary unit and gives null, which CanContributeQuantity treats
		/// as not allowed.
		/// </summary>
		public UnitConversionServices.UnitOfMeasure SecondaryUnitOfMeasure
		{
			get
			{
				return (SecondaryUnitOfMeasureUID.Equals(Guid.Empty) ? null : UnitConversionServices.UnitOfMeasureFactory.GetFactory().GetUnitOfMeasure(mJob, SecondaryUnitOfMeasureUID));
			}
		}

		#endregion

		#region Link

		/// <summary>
		/// The unit and currency checks share one list of linked objects.
		/// </summary>
		protected override ArrayList GetUnitOfMeasureLinkedObjects()
		{

			return GetLinkedObjects();
		}
		protected override ArrayList GetCurrencyLinkedObjects()
		{
			return GetLinkedObjects();
		}
		/// <summary>
		/// Collects this account's progress items that have no cost item, plus the budget item and
		/// its details. It returns null instead of an empty list.
		/// </summary>
		private ArrayList GetLinkedObjects()
		{
			ArrayList linkedObjects = new ArrayList(
				JobServices.BusinessObjectManager.Instance.GetFactory("ProgressItems").
				GetBusinessObjects(mJob, "AccountUID", UID));

			for (int i = 0; i < linkedObjects.Count; i++)
			{
				if (!Guid.Empty.Equals(((JobServices.BusinessObject)linkedObjects[i]).GetColumnGuid("CostItemUID")))
				{
					// Stepping i back after RemoveAt keeps the element that shifts into slot i
					// from being skipped. Example: with [A with cost item, B without], A is
					// removed at 0, i becomes -1 and then 0, and B is checked and kept.
					linkedObjects.RemoveAt(i--);
				}
			}

			if (BudgetItem != null)
			{
				linkedObjects.Add(BudgetItem);
				linkedObjects.AddRange(BudgetItem.GetDetails());
			}

			return (linkedObjects.Count > 0 ? linkedObjects : null);
		}

		#endregion

		#region Validation
		/// <summary>
		/// Asks for confirmation on a unit change only when the quantity is non-zero. A currency
		/// change never asks.
		/// </summary>
		public override bool IsOkToAskWhenChangingUnitOfMeasure
		{
			get
			{
				return (!JobServices.BusinessObject.IsZero(Quantity));
			}
		}
		public override bool IsOkToAskWhenChangingCurrency
		{
			get
			{
				return false;
			}
		}

		//This is used to determine if an account is included in the "leg", as in the
		//definition of the DataRelations.LEG_* constants
		public bool IsSameLeg(JobServices.ITrackable other)
		{
			// The same object counts as the same leg here, although the static overload returns
			// false for equal codes.
			return (other == this || ((other is Account) && IsSameLeg(this, (Account)other)));
		}

		/// <summary>
		/// Two accounts are in the same leg when one code is the other followed by the job's
		/// hierarchy separator and more characters, and the shorter one is the parent. Equal codes,
		/// a null second code, different jobs or an empty separator give false. Example with
		/// separator ".": x "01" and y "01.02" have 2+1 &lt; 5, y has "." at index 2 and starts
		/// with "01", so the result is x.IsParentOf(y). For y "012" the character at index 2 is
		/// "2", so the result is false.
		/// </summary>
		public static bool IsSameLeg(Account x, Account y)
		{
			string accX = x.Code;
			string accY = y.Code;
			if (accX == accY || accY == null || x.JobAttachedTo != y.JobAttachedTo)
			{
				return (false);
			}

			string separator = AccountFactory.GetHierarchySeparator(x.JobAttachedTo);
			if (String.IsNullOrEmpty(separator))
			{
				return (false);
			}

			// The strict comparison needs at least one character after the separator, so "01." is
			// not a child of "01".
			if ((accX.Length + separator.Length) < accY.Length)
			{
				if (accY.Substring(accX.Length, separator.Length) == separator)
				{
					if (accY.Substring(0, accX.Length) == accX)
					{
						return (x.IsParentOf(y));
					}
				}
			}
			else if (accX.Length > (accY.Length + separator.Length))
			{
				if (accX.Substring(accY.Length, separator.Length) == separator)
				{
					if (accX.Substring(0, accY.Length) == accY)
					{
						return (y.IsParentOf(x));
					}
				}
			}

			return (false);
		}
		#endregion

		#region Hierarchy

		public override JobServices.BusinessObject Parent
		{
			get
			{
				// While a hierarchy update is pending, ParentUID may be stale, so the parent is
				// resolved from the code instead.
				if (AccountFactory.GetFactory().IsUpdateHierarchyPending(mJob))
				{
					return AccountFactory.GetFactory().GetParentAccount(mJob, Code);
				}
				return mFactory.GetBusinessObject(mJob, ParentUID);
			}
		}
		public override string ToString()
		{
			return String.Format("{0} '{1}'", ReadableName, Code);
		}

		/// <summary>
		/// Not stored in the database. The parent before and after the change are both captured, so
		/// each of their utilization caches and their ancestors' caches can be cleared.
		/// </summary>
		[JobServices.DatabaseColumn("ParentUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory", IsDatabaseColumn = false)]
		public Guid ParentUID
		{
			get { return GetColumnGuid("ParentUID"); }
			set
			{
				if (value != ParentUID)
				{
					Account currentParent = (Account)this.Parent;
					SetColumnValueDirect("ParentUID", value);
					Account newParent = (Account)this.Parent;

					if (currentParent != null)
					{
						currentParent.SetIsUtilizedDirty();
					}

					if (newParent != null)
					{
						newParent.SetIsUtilizedDirty();
					}
				}
			}
		}

		#endregion

		#region ICollapsibleItem Members

		public JobServices.GUI.ICollapsibleItem ParentCollapsibleItem
		{
			get
			{
				return this.Parent as JobServices.GUI.ICollapsibleItem;
			}
		}
		/// <summary>
		/// Queried from the factory on every access by ParentUID equal to this UID and never
		/// cached. HasChildren builds the whole list just to count it.
		/// </summary>
		public ArrayList Children
		{
			get { return mFactory.GetBusinessObjects(mJob, "ParentUID", UID); }
		}
		public bool HasChildren
		{
			get { return (Children.Count > 0); }
		}

		#endregion

		#region Budget

		/// <summary>
		/// Not stored in the database, and marked as owner. Its factory is
		/// AccountBudgetItemFactory.
		/// </summary>
		[JobServices.DatabaseColumn("BudgetItemUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn=false, FactoryName="TalvoNix.PayItemServices.Budget.AccountBudgetItemFactory", IsOwner = true)]
		public Guid BudgetItemUID
		{
			get { return GetColumnGuid("BudgetItemUID"); }
			set { SetColumnValueDirect("BudgetItemUID", value); }
		}

		private IAccountBudgetItem mBudgetItem;
		private static IAccountBudgetItemFactory mAccountBudgetItemFactory;
		/// <summary>
		/// The factory reference is static and resolved once. The cached item is fetched again when
		/// it is missing or its UID no longer matches BudgetItemUID, and a deleted item is returned
		/// as null. The setter clears the cache and stores the UID, or an empty GUID for null.
		/// </summary>
		public IAccountBudgetItem BudgetItem
		{
			get
			{
				if (mAccountBudgetItemFactory == null)
				{
					mAccountBudgetItemFactory = (IAccountBudgetItemFactory)TalvoNix.JobServices.BusinessObjectManager.Instance.GetFactory("AccountBudgetItems");
				}

				if (mBudgetItem == null || !mBudgetItem.UID.Equals(this.BudgetItemUID))
				{
					mBudgetItem = mAccountBudgetItemFactory.GetIAccountBudgetItem(mJob, this);
				}

				if (mBudgetItem != null && mBudgetItem.IsDeleted)
				{
					mBudgetItem = null;
				}

				return mBudgetItem;
			}
			set
			{
				mBudgetItem = null;
				this.BudgetItemUID = value != null ? value.UID : Guid.Empty;
			}
		}
		/// <summary>
		/// Original budget only. HasCurrentBudget below is also true whenever this is, since it
		/// accepts original or recorded changes.
		/// </summary>
		public bool HasOriginalBudget
		{
			get
			{
				return BudgetItem != null && BudgetItem.IsOriginal;
			}
		}

		[JobServices.DatabaseColumn("HasNodeOriginalBudget", SqlDbType.Bit, 1, IsDatabaseColumn = false)]
		public bool HasNodeOriginalBudget
		{
			get
			{
				return BudgetItem != null && BudgetItem.IsNodeOriginal;
			}
		}

		public bool HasCurrentBudget
		{
			get
			{
				return BudgetItem != null && (BudgetItem.IsOriginal || BudgetItem.HasChangesRecorded);
			}
		}

		[JobServices.DatabaseColumn("IsCurrentBudgetQuantityDelta", SqlDbType.Bit, 1, IsDatabaseColumn = false)]
		public bool IsCurrentBudgetQuantityDelta
		{
			get { return BudgetItem != null && BudgetItem.IsCurrentBudgetQuantityDelta; }
		}
		[JobServices.DatabaseColumn("IsCurrentBudgetManHoursDelta", SqlDbType.Bit, 1, IsDatabaseColumn=false)]
		public bool IsCurrentBudgetManHoursDelta
		{
			get { return BudgetItem != null && BudgetItem.IsCurrentBudgetManHoursDelta; }
		}
		[JobServices.DatabaseColumn("IsCurrentBudgetTotalCostDelta", SqlDbType.Bit, 1, IsDatabaseColumn = false)]
		public bool IsCurrentBudgetTotalCostDelta
		{
			get { return (BudgetItem != null && BudgetItem.IsCurrentBudgetTotalCostDelta); }
		}

		/// <summary>
		/// Recomputes utilization, but not quantities, and notifies the parents. It then raises a
		/// forced update on BudgetItemUID with the same value, so listeners on that column are
		/// notified even though the UID did not change.
		/// </summary>
		public void OnBudgetUpdated(bool original, bool current)
		{
			OnUtilizationUpdated(false, true);
			OnBusinessObjectUpdated("BudgetItemUID", BudgetItemUID, BudgetItemUID, true);
		}

		#endregion

        #region ITrackable Members

        /// <summary>
        /// Both explicit interface implementations forward to the inherited IsDeleted.
        /// </summary>
        bool JobServices.ITrackable.IsDeleted
        {
            get
            {
                return IsDeleted;
            }
        }

        #endregion

        #region ICollapsibleItem Members

        bool JobServices.GUI.ICollapsibleItem.IsDeleted
        {
            get { return IsDeleted; }
        }

        #endregion
    }

	#endregion
}
