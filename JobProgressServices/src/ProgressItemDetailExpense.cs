using System;
using System.Data;

using TalvoNix.JobServices;
using TalvoNix.PayItemServices;
using TalvoNix.ResourceServices;
using TalvoNix.QuoteServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.UnitConversionServices;
using TalvoNix.DataAccess;
using TalvoNix.UserInterface;

namespace TalvoNix.JobProgressServices
{

	/// <summary>
	/// A single expense recorded against a progress item detail.
	/// </summary>
	public class ProgressItemDetailExpense : BusinessObject, ICostItem
	{
		static readonly string[] BillableExpenseTypes = { LaborResource.ResourceTypeName,
														  EquipmentResource.ResourceTypeName,
														  RentedEquipmentResource.ResourceTypeName,
														  InstalledMaterialResource.ResourceTypeName,
														  InstalledEquipmentResource.ResourceTypeName,
														  SupplyResource.ResourceTypeName,
														  UniqueResource.ResourceTypeName,
														  "Subcontract",
														  "Ad-hoc" };

		private const int NumberOfCategories = 103;

		private ProgressItemDetail mProgressItemDetail;

		private Resource mResource;
		private double[] mImmediateCosts;
		private double[] mSummarizedCosts;
		private double[] mColumnCostValues;
		private static int[] mCostValueColumnIndices = null;

		/// <summary>
		/// This constructor is needed by the factory to detect business objects
		/// </summary>
		protected internal ProgressItemDetailExpense()
		{
		}

		protected override void Dispose()
		{
			// warning: do not dereference the job - since we are disposing, the job may be
			// already proxied in

			// set the data objects to null

			mProgressItemDetail = null;
			mResource = null;
			mImmediateCosts = null;
			mSummarizedCosts = null;
			mColumnCostValues = null;

			// call the base last

			base.Dispose();
		}

		protected internal ProgressItemDetailExpense(Job job, ProgressItemDetail detail, string expenseType,
			ProgressItemDetailExpenseFactory factory)
			: base(job, factory)
		{
			// initialize core columns

			this.ProgressItemDetailUID = detail.UID;
			this.ExpenseType = expenseType;

			Init(detail);
		}

		protected internal ProgressItemDetailExpense(Job job, object[] columnValues,
			ProgressItemDetailExpenseFactory factory)
			: base(job, columnValues, factory)
		{
		}

		internal void Init(ProgressItemDetail detail)
		{
			// set the currency
			// note: if being relocated, this will have already been set

			if (detail != null)
			{
				try
				{
					// All three factories are batched so that cascading recalculations of the
					// detail and the progress item are logged once. They are ended in reverse
					// order in the finally block.
					Factory.BeginBatchOperation(mJob);
					ProgressItemDetailFactory.GetFactory().BeginBatchOperation(mJob);
					ProgressItemFactory.GetFactory().BeginBatchOperation(mJob);

					// An empty currency takes the detail's currency; a currency already set, as on
					// relocation, is kept.
					if (Guid.Empty.Equals(CurrencyUID))
					{
						CurrencyUID = detail.CurrencyUID;
					}

					if (detail.DetailType == 1)
					{
						// if it is a timesheet expense, set any columns that should only be set by
						// the timesheet, not the expense itself

						TimesheetNumber = detail.TimesheetNumber;
					}
					else
					{
						// if not part of a timesheet, check to see if the related pay item has the
						// right payment method for an expense to be billed to the owner

						PayItem payItem = (detail.ProgressItem as CostItemProgressItem)?.CostItem?.PayItem;
						if (payItem != null)
						{
							// Only leaf pay items paid by time and expenses make a direct-entry
							// expense billable; if there is no pay item, the current flag is kept.
							IsBillable = payItem.PaymentMethod.IsTimeAndExpenses && payItem.IsLeaf;
						}
					}
				}
				finally
				{
					ProgressItemFactory.GetFactory().EndBatchOperation(mJob);
					ProgressItemDetailFactory.GetFactory().EndBatchOperation(mJob);
					Factory.EndBatchOperation(mJob);
				}
			}
		}

		public void Init(ExpenseInfo expenseInfo)
		{
			// set DB columns

			// note: these may not necessarily be null - dealing with temporary expense items

			try
			{
				Factory.BeginBatchOperation(mJob);
				ProgressItemDetailFactory.GetFactory().BeginBatchOperation(mJob);
				ProgressItemFactory.GetFactory().BeginBatchOperation(mJob);

				SetColumnValueDirect("IsBillable", expenseInfo.IsBillable);
				SetColumnValueDirect("IgnoreAccrual", expenseInfo.IgnoreAccrual);
				SetColumnValueDirect("RowNumber", expenseInfo.RowNumber);
				SetColumnValueDirect("EmployeeMachineName", expenseInfo.ActualResourceName);
				SetColumnValueDirect("EmployeeMachineID", expenseInfo.ActualResourceID);
				SetColumnValueDirect("Hours", expenseInfo.Hours);
				SetColumnValueDirect("Hours2", expenseInfo.Hours2);
				SetColumnValueDirect("Hours3", expenseInfo.Hours3);
				SetUnitOfMeasureColumnValue(expenseInfo.RecreateUnitOfMeasureUID(mJob));
				SetColumnValueDirect("ContactUID", ConvertGuid(expenseInfo.RecreateSellerUID(mJob,
					(ContactUserFactory)mFactory)));
				SetColumnValueDirect("Quantity", (Quantity)CreateViewDependentValue("Quantity", expenseInfo.Quantity, ViewDependentValueType.StoredValue));
				SetColumnValueDirect("ResourceUID", ConvertGuid(expenseInfo.RecreateResourceUID(mJob)));
				SetColumnValueDirect("UserTag1UID", ConvertGuid(expenseInfo.RecreateUserTagUID(mJob, (int)UserTagType.Expenses)));
				SetColumnValueDirect("UserTag2UID", ConvertGuid(expenseInfo.RecreateUserTagUID(mJob, (int)UserTagType.Activities)));
				SetColumnValueDirect("UserTag3UID", ConvertGuid(expenseInfo.RecreateUserTagUID(mJob, (int)UserTagType.WorkDescription)));
				SetColumnValueDirect("Description", expenseInfo.Description);
				SetColumnValueDirect("Note", expenseInfo.Note);

				Currency currency = expenseInfo.RecreateCurrency(mJob);
				if (currency == null)
				{
					// Expense info whose currency cannot be recreated falls back to the job's
					// default currency.
					currency = CurrencyFactory.GetFactory().GetDefaultCurrency(mJob);
				}

				Currency = currency;

				for (int i = 0; i < NumberOfCategories; i++)
				{
					// Costs arrive in display terms and are converted to stored values against
					// this expense's newly set currency, so Currency has to be set first.
					SetCostValue(i, CurrencyValue.GetStoredValue(expenseInfo.GetCost(i), this));
				}

				// note: as of this time, expense info does not save units for the following columns
				// hence we cannot check to see if they are valid or not and decide whether to create
				// a default value view dependant column or not

				AddOnTotal = CurrencyValue.GetStoredValue(expenseInfo.AddOnTotal, this);
				ChargeRate1 = CurrencyValue.GetStoredValue(expenseInfo.ChargeRate1, this);
				ChargeRate2 = CurrencyValue.GetStoredValue(expenseInfo.ChargeRate2, this);
				ChargeRate3 = CurrencyValue.GetStoredValue(expenseInfo.ChargeRate3, this);

				RequestRecalculation();
			}
			finally
			{
				ProgressItemFactory.GetFactory().EndBatchOperation(mJob);
				ProgressItemDetailFactory.GetFactory().EndBatchOperation(mJob);
				Factory.EndBatchOperation(mJob);
			}
		}

		public override System.Type GetRecordDialogType()
		{
			return typeof (GUI.JobProgressDetailExpenseRecordDialog);
		}

		protected override void SetDefaultValues()
		{
			// set the default expense type

			ExpenseType = "Ad-hoc";

			// set the default unit of measure UID

			SetUnitOfMeasure(null);

			// set default quantity

			Quantity = (Quantity)CreateViewDependentValue("Quantity", 1, ViewDependentValueType.DisplayValue);

			// the default values for some of the boolean columns are not automatically set
			// to false before this method is called, so they must be specifically set to false

			SetColumnValueDirect("IsBillable", false);
			SetColumnValueDirect("IgnoreAccrual", false);

			// initialize non-displayable columns

			TimesheetNumber = -1;
			RowNumber = -1;

			// set the rest of the default values

			base.SetDefaultValues();

			// set from default parents

			if (mFactory.DefaultParentBusinessObjects != null)
			{
				// The first default parent is taken to be the owning detail; any other object
				// there throws an invalid cast.
				ProgressItemDetailUID = ((ProgressItemDetail)mFactory.DefaultParentBusinessObjects[0]).UID;
				Init(ProgressItemDetail);
			}
		}

		public override Filter GetValidChoicesFilter(ColumnInfo columnInfo)
		{
			if (columnInfo.mColumnName == "CommitmentUID")
			{
				// create a set of commitments that are valid to choose from

				Filter filter = new Filter();

				foreach (Commitment commitment in CommitmentFactory.GetFactory().GetBusinessObjects(mJob))
				{
					if (ProgressItemDetailExpenseFactory.GetFactory().IsCommitmentValidForExpense(commitment, ProgressItem, ResourceUID, ExpenseType))
					{
						// Conditions are joined with the Add boolean type, so a commitment that
						// fits on any one of them is a valid choice.
						filter.AddCondition("UID", Condition.OperatorType.Equal, Condition.BooleanType.Add, commitment.UID).IsLiteral = true;
					}
				}

				// With no matching commitment, a single Empty-UID condition is added so the filter
				// lists nothing instead of listing everything.
				if (filter.Conditions.Count == 0)
				{
					filter.AddCondition("UID", Condition.OperatorType.Equal, Condition.BooleanType.None, Guid.Empty).IsLiteral = true;
				}

				return filter;
			}
			else
			{
				return base.GetValidChoicesFilter(columnInfo);
			}
		}

		protected override void CacheValues()
		{
			// get the index cache for the cost columns (if not already got)

			if (mCostValueColumnIndices == null)
			{
				mCostValueColumnIndices = new int[NumberOfCategories];

				for (int index = 0; index < ProgressItemDetailExpense.NumberOfCategories; index++)
				{
					mCostValueColumnIndices[index] = (int)mFactory.mColumnValueIndices["_CostValue@" + index.ToString()];
				}
			}

			// create the cost arrays

			if (mColumnCostValues == null)
			{
				mColumnCostValues = CostCategoryManager.CreateCostsArray();
			}

			// get actual cost values from column values

			for (int index = 0; index < ProgressItemDetailExpense.NumberOfCategories; index++)
			{
				mColumnCostValues[index] = GetColumnDouble(mCostValueColumnIndices[index]);
			}
		}

		protected override void StoreCachedValues()
		{
			// set just the cost values that have changed

			// note: this is faster than checking to see if the cached values array is
			// equal to the expense item's column values at the start and replacing it -
			// but not so much if the cost values have been modified

			for (int i = 0; i < ProgressItemDetailExpense.NumberOfCategories; i++)
			{
				// Only categories that differ from the stored column are written back and marked
				// dirty, so unchanged categories create no change records.
				if (mColumnCostValues[i] != GetColumnDouble(mCostValueColumnIndices[i]))
				{
					mCurrentColumnValues[mCostValueColumnIndices[i]] = mColumnCostValues[i];

					this.SetDirty(mCostValueColumnIndices[i]);
				}
			}
		}

		public override void UpdateSecurityFields(string userName, DateTime time)
		{
			if (ProgressItemDetail != null)
				ProgressItemDetail.UpdateSecurityFields(userName, time);
		}

		public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned,
			string parentColumnName, BusinessObject newParent)
		{
			ProgressItemDetailExpense clonedExpense =
				(ProgressItemDetailExpense) base.CloneTo(job, isMove, out cloned, parentColumnName, newParent);

			// The clone is pointed at a different detail and maybe a different job, so the cached
			// resource is dropped and Init is run again for the new parent.
			clonedExpense.mResource = null;

			clonedExpense.Init(clonedExpense.ProgressItemDetail);

			return clonedExpense;
		}

		public override bool CanBeDeleted
		{
			get
			{
				// can only be deleted if it is not part of a timesheet

				return (ProgressItemDetail.DetailType != 1);
			}
		}

		protected override object[] DeleteEx(object caller)
		{
			// to make sure the proper things recalculate as a result of this deletion,
			// cache the ProgressItemDetail and pass it as an argument

			return new object[] { ProgressItemDetail, this.Contact };
		}

		protected override void PostDelete(object caller, object[] args)
		{
			// recalculate the ProgressItemDetail if there is one

			ProgressItemDetail detail = args[0] as ProgressItemDetail;

			// A detail that is itself being deleted is not recalculated.
			if (detail != null && !detail.IsDeleted)
            {
				detail.RequestRecalculation();
			}

			// try to delete contact if one is cached

			Contact contact = args[1] as Contact;

			if (contact != null)
			{
				// TryDelete is used because the contact may still be referenced elsewhere.
				contact.TryDelete();
			}
		}

		public override UndeleteInfo GetUndeleteInfo()
		{
			Contact contact = this.Contact;

			if (contact != null)
				return new UndeleteInfo(this, contact);
			else
				return new UndeleteInfo(this);
		}

		public override bool UseSnapshots
		{
			get
			{
				return true;
			}
		}

		protected override void RestoreSnapshotEx(Guid snapshotId)
		{
			// batch
			// this batch will make sure changes to expense columns will not cost a request change for each
			// column change - only one column change will be logged for each modified expense

			try
			{
				mFactory.BeginBatchOperation(mJob);
				ProgressItemDetailFactory.GetFactory().BeginBatchOperation(mJob);
				ProgressItemFactory.GetFactory().BeginBatchOperation(mJob);

				// restore the snapshot

				base.RestoreSnapshotEx(snapshotId);

				// update the cached values

				CacheValues();

				// make sure to recalculate the residual columns

				RequestRecalculation();
			}
			finally
			{
				ProgressItemFactory.GetFactory().EndBatchOperation(mJob);
				ProgressItemDetailFactory.GetFactory().EndBatchOperation(mJob);
				mFactory.EndBatchOperation(mJob);
			}
		}

		public override double GetGoodValue(double value)
		{
			return (ProgressItemDetail == null ? base.GetGoodValue(value) : ProgressItemDetail.GetGoodValue(value));
		}

		protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
		{
			if (columnName == "TimesheetNumber")
			{
				// if there is no progress item detail, it must be a ad-hoc expense

				if (ProgressItemDetail == null || ProgressItemDetail.DetailType == 0)
				{
					return "Direct Entry";
				}
			}
			else if (columnName == "ResourceUID")
			{
				// a value for this column can only be displayed for a resource expense

				if (!IsResourceExpense && !IsEmployeeMachineExpense)
				{
					return null;
				}
			}
			else if (columnName == "ContactUID" && Contact != null && !mJob.IsLibraryJob)
			{
				// in a job, the contact column displays the contact's outlook entry id

				string outlookEntryID = (string)Contact.GetDisplayColumnValue("OutlookEntryID");

				try
				{
					// A missing or malformed Outlook entry ID makes the Guid constructor throw,
					// and this shows up as an empty cell.
					return new Guid(outlookEntryID);
				}
				catch
				{
					return null;
				}
			}
			else if (columnName == "EmployeeMachineName" || columnName == "EmployeeMachineID" ||
				columnName == "Hours" || columnName == "Hours2" || columnName == "Hours3")
			{
				if (!IsEmployeeMachineExpense)
				{
					return null;
				}
			}
			else if (columnName == "RowNumber" && RowNumber <= 0)
			{
				return null;
			}

			return base.GetDisplayColumnValueEx(info, columnName);
		}

		public override DisplayStyle GetDisplayStyle(string columnName)
		{
			DisplayStyle style = base.GetDisplayStyle(columnName);

			if (columnName == "ContactUID")
			{
				Contact contact = this.Contact;

				if (contact != null && JobFactory.GetFactory().IsLoaded("HDLibrary"))
				{
					// The library copy decides the strikethrough, so a contact deactivated in the
					// library shows as inactive in the job.
					contact = (Contact)contact.GetLikeInstance(Job.LoadJob("HDLibrary", true, false), null);

					if (contact != null && !contact.IsActive)
						style |= DisplayStyle.Strikethrough;
				}
			}

			return style;
		}

		public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
		{
			// note: exceptions to the the timesheet rule

			if (columnName != "IsBillable" && columnName != "Note" && columnName != "CommitmentUID")
			{
				// timesheet expenses are always read only

				if (ProgressItemDetail == null || ProgressItemDetail.DetailType == 1)
				{
					return true;
				}
			}

			// additional rules

			if (columnName == "ResourceUID")
			{
				// the resource column is only enabled for resource expense types

				if (!IsResourceExpense)
				{
					return true;
				}
			}
			else if (columnName == "UnitOfMeasureUID")
			{
				// the unit of measure column is only enabled for ad hoc expense types

				if (!IsAdHocExpense)
				{
					return true;
				}
			}
			else if (columnName == "IsEmployeeMachineExpense")
			{
				return true;
			}

			return base.IsColumnReadOnly(columnName, inputSource);
		}

		public override bool IsValidated
		{
			get { return mIsValidated; }
		}

		public override void Validate(ValidationResult result)
		{
			// call base

			base.Validate(result);

			// make sure the user has selected a resource

			if (IsResourceExpense && Resource == null)
			{
				result.AddError("ResourceUID", GetHumanReadableName("ResourceUID"), UIContent.JobTrackingNoResourceSelected);
			}
		}

		[DatabaseColumn("ExpenseType", SqlDbType.NVarChar, 30, HumanReadableIndex = 0, IsReadOnly = true, IsLocalized = true)]
		public string ExpenseType
		{
			get { return GetColumnString("ExpenseType"); }
			set
			{
				// remember that we are batching - this is to make sure the subsequent
				// calls to other columns in this method are not recorded more than once

				mFactory.BeginBatchOperation(mJob);

				SetColumnValueDirect("ExpenseType", value);

				// based on the value for expense type, set the other columns for the type
				// of expense

				switch (ExpenseType)
				{
					case "Ad-hoc":
						SetColumnValueDirect("IsAdHocExpense", true);
						SetColumnValueDirect("IsResourceExpense", false);
						SetColumnValueDirect("IsCostItemOrAccountExpense", false);
						SetColumnValueDirect("IsEmployeeMachineExpense", false);
						break;
					case "Resource":
						SetColumnValueDirect("IsAdHocExpense", false);
						SetColumnValueDirect("IsResourceExpense", true);
						SetColumnValueDirect("IsCostItemOrAccountExpense", false);
						SetColumnValueDirect("IsEmployeeMachineExpense", false);
						break;
					case "Subcontract":
						SetColumnValueDirect("IsAdHocExpense", false);
						SetColumnValueDirect("IsResourceExpense", false);
						SetColumnValueDirect("IsCostItemOrAccountExpense", true);
						SetColumnValueDirect("IsEmployeeMachineExpense", false);
						break;
					case "Employee / Machine":
						SetColumnValueDirect("IsAdHocExpense", false);
						SetColumnValueDirect("IsResourceExpense", false);
						SetColumnValueDirect("IsCostItemOrAccountExpense", false);
						SetColumnValueDirect("IsEmployeeMachineExpense", true);
						break;
				}

				mFactory.EndBatchOperation(mJob);
			}
		}

		[DatabaseColumn("IsAdHocExpense", SqlDbType.Bit, 1)]
		public bool IsAdHocExpense
		{
			get { return GetColumnBool("IsAdHocExpense"); }
			set
			{
				UpdateExpenseType("IsAdHocExpense", value);
			}
		}

		[DatabaseColumn("IsResourceExpense", SqlDbType.Bit, 1)]
		public bool IsResourceExpense
		{
			get { return GetColumnBool("IsResourceExpense"); }
			set
			{
				UpdateExpenseType("IsResourceExpense", value);
			}
		}

		[DatabaseColumn("IsCostItemOrAccountExpense", SqlDbType.Bit, 1)]
		public bool IsCostItemOrAccountExpense
		{
			get { return GetColumnBool("IsCostItemOrAccountExpense"); }
			set
			{
				UpdateExpenseType("IsCostItemOrAccountExpense", value);
			}
		}

		[DatabaseColumn("IsEmployeeMachineExpense", SqlDbType.Bit, 1)]
		public bool IsEmployeeMachineExpense
		{
			get { return GetColumnBool("IsEmployeeMachineExpense"); }
			set
			{
				UpdateExpenseType("IsEmployeeMachineExpense", value);
			}
		}

		private void UpdateExpenseType(string columnName, bool value)
		{
			// These batches are started and ended in the opposite order to the other methods in
			// this class, and they are not inside a try/finally.
			ProgressItemFactory.GetFactory().BeginBatchOperation(mJob);
			ProgressItemDetailFactory.GetFactory().BeginBatchOperation(mJob);
			mFactory.BeginBatchOperation(mJob);

			// make sure only one expense type column ever has the value 'true'

			SetColumnValueDirect(columnName, value);

			if (IsAdHocExpense)
			{
				SetColumnValueDirect("ExpenseType", "Ad-hoc");
			}
			else if (IsResourceExpense)
			{
				SetColumnValueDirect("ExpenseType", "Resource");

				// set the unit of measure and costs based on the resource

				SetUnitOfMeasure(Resource);
				SetCosts(Resource);
			}
			else if (IsCostItemOrAccountExpense)
			{
				SetColumnValueDirect("ExpenseType", "Subcontract");

				// set the unit of measure and costs based on the cost item

				SetUnitOfMeasure(ProgressItem);
				SetCosts(ProgressItem);
			}
			else if (IsEmployeeMachineExpense)
			{
				SetColumnValueDirect("ExpenseType", "Employee / Machine");
			}

			// recalculate the cost columns (residuals)

			RequestRecalculation();

			mFactory.EndBatchOperation(mJob);
			ProgressItemDetailFactory.GetFactory().EndBatchOperation(mJob);
			ProgressItemFactory.GetFactory().EndBatchOperation(mJob);
		}

		[DatabaseColumn("ProgressItemDetailUID", SqlDbType.UniqueIdentifier, 16,
			FactoryName = "TalvoNix.JobProgressServices.ProgressItemDetailFactory",
			IsMainRelation = true)]
		public Guid ProgressItemDetailUID
		{
			get { return GetColumnGuid("ProgressItemDetailUID"); }
			set
			{
				try
				{
					Factory.BeginBatchOperation(mJob);
					ProgressItemDetailFactory.GetFactory().BeginBatchOperation(mJob);

					// The cache is cleared before the write so Init below sees the new detail.
					mProgressItemDetail = null;
					SetColumnValueDirect("ProgressItemDetailUID", ConvertGuid(value));

					// note: if null (being synchronized), the currency will be set when the progress item
					// detail is set

					if (!Guid.Empty.Equals(value))
					{
						Init(ProgressItemDetail);
					}
				}
				finally
				{
					ProgressItemDetailFactory.GetFactory().EndBatchOperation(mJob);
					Factory.EndBatchOperation(mJob);
				}
			}
		}

		public ProgressItemDetail ProgressItemDetail
		{
			get
			{
				// The cached detail is dropped and fetched again whenever the UID column no longer
				// matches it, such as after an undo or a snapshot restore.
				if (mProgressItemDetail == null || !mProgressItemDetail.UID.Equals(ProgressItemDetailUID))
				{
					// With an empty UID, any stale cached value stays and is returned unchanged.
					if (!ProgressItemDetailUID.Equals(Guid.Empty))
					{
						mProgressItemDetail = ProgressItemDetailFactory.GetFactory().GetProgressItemDetail(mJob,
							ProgressItemDetailUID);
					}
				}

				return mProgressItemDetail;
			}
		}

		public ProgressItem ProgressItem
		{
			get
			{
				if (ProgressItemDetail == null)
					return null;
				else
					return ProgressItemDetail.ProgressItem;
			}
		}

		[DatabaseColumn("TimesheetNumber", SqlDbType.Float, 8, HumanReadableIndex = 1, IsReadOnly = true)]
		public double TimesheetNumber
		{
			get { return GetColumnDouble("TimesheetNumber"); }
			set { SetColumnValueDirect("TimesheetNumber", value); }
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 50, HumanReadableIndex = 1.5f)]
		public string Description
		{
			get { return GetColumnString("Description"); }
			set { SetColumnValueDirect("Description", value); }
		}

		[DatabaseColumn("ResourceUID", SqlDbType.UniqueIdentifier, 16,
			FactoryName = "TalvoNix.ResourceServices.ResourceFactory",
			HumanReadableIndex = 2,
			EnablingProperty = "IsResourceExpense",
			PickRegisterImageName = "Resources.svg",
			IsPickSettingColumnValue = true)]
		public Guid ResourceUID
		{
			get { return GetColumnGuid("ResourceUID"); }
			set
			{
				try
				{
					mFactory.BeginBatchOperation(mJob);

					mResource = null;
					SetColumnValueDirect("ResourceUID", ConvertGuid(value));

					// set the unit of measure and the costs based on the resource

					SetUnitOfMeasure(Resource);
					SetCosts(Resource);
				}
				finally
				{
					mFactory.EndBatchOperation(mJob);
				}
			}
		}

		public Resource Resource
		{
			get
			{
				// The resource is cached in the same way as the detail: it is fetched again when
				// the UID changes, and an empty UID leaves the old cache in place.
				if (mResource == null || !mResource.UID.Equals(ResourceUID))
				{
					if (!ResourceUID.Equals(Guid.Empty))
					{
						mResource = ResourceFactory.GetFactory().GetResource(mJob, ResourceUID);
					}
				}

				return mResource;
			}
		}

		[DatabaseColumn("ResourceDescription", SqlDbType.NVarChar, 1000, IsDatabaseColumn = false)]
		public string ResourceDescription
		{
			get
			{
				if (!IsResourceExpense && !IsEmployeeMachineExpense || Resource == null)
				{
					return string.Empty;
				}
				else
				{
					return Resource.Description;
				}
			}
		}


		public string ItemCodeDescription
		{
			get
			{
				if (ProgressItem != null)
				{
					return $"{ProgressItem.WbsCode}  {ProgressItem.Description}";
				}

				return string.Empty;
			}
		}

		[DatabaseColumn("EmployeeMachineDescription", SqlDbType.NVarChar, 270, IsDatabaseColumn = false)]
		public string EmployeeMachineDescription
		{
			get
			{
				if (IsEmployeeMachineExpense)
				{
					if (!string.IsNullOrEmpty(EmployeeMachineID) && !string.IsNullOrEmpty(EmployeeMachineName))
					{
						return $"{EmployeeMachineID}  {EmployeeMachineName}";
					}
					else if (!string.IsNullOrEmpty(EmployeeMachineID))
					{
						return EmployeeMachineID;
					}
					else if (!string.IsNullOrEmpty(EmployeeMachineName))
					{
						return EmployeeMachineName;
					}
				}

				return string.Empty;
			}
		}

		[DatabaseColumn("ContactUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 5,
			FactoryName = "TalvoNix.ResourceServices.ContactFactory",
			PickRegisterImageName = "AddressBook.svg",
			UseLibraryJobInPickRegister = true,
			IsPickSettingColumnValue = true)]
		public Guid ContactUID
		{
			get { return GetColumnGuid("ContactUID"); }
			set
			{
				Guid oldContactUID = ContactUID;
				SetSafeDbGuidDirect("ContactUID", value);

				// handle the undo

				if (BusinessObjectFactory.CurrentColumnChangeRequest != null && BusinessObjectFactory.CurrentColumnChangeRequest.UndoOfRequestUID == Guid.Empty)
				{
					mFactory.OnUndoCustomColumnChangeRequest(mJob, BusinessObjectFactory.CurrentRequest.UID, UID, "ContactUID", ContactUID, oldContactUID);
				}
			}
		}

		public Contact Contact
		{
			get
			{
				if (ContactUID == Guid.Empty)
					return null;

				return ContactFactory.GetFactory().GetContact(mJob, ContactUID);
			}
		}

		[DatabaseColumn("CommitmentUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 5.1f,
			FactoryName = "TalvoNix.QuoteServices.CommitmentFactory")]
		public Guid CommitmentUID
		{
			get { return GetColumnGuid("CommitmentUID"); }
			set
			{
				SetSafeDbGuidDirect("CommitmentUID", value);

				RequestRecalculation();
			}
		}

		public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource,
			ref object proposedValue, ref ValidationResult validationResult)
		{
			if (columnName == "ContactUID")
			{
				// note: ignore for certain values

				if (!Guid.Empty.Equals(proposedValue))
				{
					// note: if this is an undo, we are guaranteed the contact exists

					if (!BusinessObjectFactory.IsBusinessObjectThread)
					{
						if (!JobFactory.GetFactory().IsLoaded("HDLibrary"))
						{
							// The change is rejected when the library job is not loaded, because
							// the contact cannot be verified.
							return false;
						}

						// note: we have a library contact - we need to verify the library contact is
						// not outdated and localize it

						Job libraryJob = Job.LoadJob("HDLibrary", true, false);

						Contact contact = ContactFactory.GetFactory().GetContact(libraryJob, (Guid)proposedValue);

						if (contact == null || !contact.IsActive)
						{
							return false;
						}

						contact = ((ContactUserFactory)mFactory).GetJobContact(mJob, contact);

						proposedValue = contact.UID;
					}
				}
			}
			else if (columnName == "ResourceUID")
			{
				if (Guid.Empty.Equals(proposedValue))
				{
					// resources are required for resource expenses

					if (IsResourceExpense)
					{
						validationResult.AddError("ResourceUID", GetHumanReadableName("ResourceUID"), UIContent.JobTrackingNoResourceSelected);
						return false;
					}
				}
			}

			return base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue,
				ref validationResult);
		}


		[DatabaseColumn("IsBillable", SqlDbType.Bit, 1, HumanReadableIndex = 6)]
		public bool IsBillable
		{
			get { return GetColumnBool("IsBillable"); }
			set { SetColumnValueDirect("IsBillable", value); }
		}

		[DatabaseColumn("IgnoreAccrual", SqlDbType.Bit, 1, HumanReadableIndex = 6.1f)]
		public bool IgnoreAccrual
		{
			get { return GetColumnBool("IgnoreAccrual"); }
			set
			{
				try
				{
					Factory.BeginBatchOperation(mJob);
					ProgressItemDetailFactory.GetFactory().BeginBatchOperation(mJob);
					ProgressItemFactory.GetFactory().BeginBatchOperation(mJob);

					SetColumnValueDirect("IgnoreAccrual", value);

					RequestRecalculation();
				}
				finally
				{
					ProgressItemFactory.GetFactory().EndBatchOperation(mJob);
					ProgressItemDetailFactory.GetFactory().EndBatchOperation(mJob);
					Factory.EndBatchOperation(mJob);
				}
			}
		}

		[DatabaseColumn("Quantity", SqlDbType.Float, 8, HumanReadableIndex = 7, DecimalPrecision = DecimalPrecision.Quantity)]
		[ViewDependentColumn("Quantity", ViewDependency.DisplayValue)]
		public Quantity Quantity
		{
			get { return GetColumnQuantity("Quantity"); }
			set
			{
				try
				{
					Factory.BeginBatchOperation(mJob);
					ProgressItemDetailFactory.GetFactory().BeginBatchOperation(mJob);
					ProgressItemFactory.GetFactory().BeginBatchOperation(mJob);

					// Old and new stored values are read around the column write because the
					// rescale below depends on both.
					double oldQuantityStoredValue = Quantity.StoredValue;
					SetColumnValueDirect("Quantity", value);
					double newQuantityStoredValue = Quantity.StoredValue;

					// if the old quantity was zero and the new quantity is non-zero and an expense source exists,
					// set the costs based on the expense source

					if (oldQuantityStoredValue == 0 && newQuantityStoredValue != 0 && ExpenseSource != null)
					{
						SetCosts(ExpenseSource);
					}

					// if the new quantity is zero and there is no expense source, the costs stay as they are

					else if (newQuantityStoredValue == 0 && ExpenseSource == null)
					{
						// request recalculation of residual columns

						RequestRecalculation();
					}

					// otherwise, the new costs are a factor of the new quantity and old quantity

					else
					{
						// The ratio rescales every category cost to the new quantity; when the old
						// quantity is zero the ratio is infinite or NaN, so GetGoodValue falls
						// back to 1 and the costs are kept as they are. Example: quantity 4 to 6
						// with a category at 200 gives factor 1.5 and a new cost of 300.
						double multiplyFactor = GetGoodValue(newQuantityStoredValue / oldQuantityStoredValue, 1);

						foreach (CostCategory categoryCost in CostCategoryManager.CostCategories)
						{
							SetCostValue(categoryCost.Index, GetCostValue(categoryCost.Index) * multiplyFactor);
						}

						// force a recalculation

						RequestRecalculation();
					}
				}
				finally
				{
					ProgressItemFactory.GetFactory().EndBatchOperation(mJob);
					ProgressItemDetailFactory.GetFactory().EndBatchOperation(mJob);
					Factory.EndBatchOperation(mJob);
				}
			}
		}

		[DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16,
			FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory",
			HumanReadableIndex = 8,
			IsNullAllowed = false,
			EnablingProperty = "IsUnitOfMeasureUIDEnabled",
			IsUnitOfMeasureColumn = true)]
		public override Guid UnitOfMeasureUID
		{
			get
			{
				return GetColumnGuid("UnitOfMeasureUID");
			}
			set
			{
				SetColumnValueDirect("UnitOfMeasureUID", ConvertGuid(value));
			}
		}

		[DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16,
			FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid AlternateUnitOfMeasureUID
		{
			get
			{
				return GetColumnGuid("AlternateUnitOfMeasureUID");
			}
			set
			{
				SetColumnValueDirect("AlternateUnitOfMeasureUID", ConvertGuid(value));
			}
		}

		public override bool IsUnitOfMeasureUIDEnabled
		{
			get
			{
				// only adhoc items have editable units of measure

				return base.IsUnitOfMeasureUIDEnabled && IsAdHocExpense;
			}
		}

		[DatabaseColumn("UnitCost", SqlDbType.Float, 8, HumanReadableIndex = 9, IsReadOnly = true, DecimalPrecision = DecimalPrecision.Decimal, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("UnitCost", ViewDependency.DisplayValue | ViewDependency.StoredValue, IsUnitValue = true)]
		public UnitQuantity UnitCost
		{
			get { return GetColumnUnitQuantity("UnitCost"); }
			set { SetColumnValueDirect("UnitCost", value); }
		}

		[DatabaseColumn("TotalCost", SqlDbType.Float, 8, HumanReadableIndex = 10, IsReadOnly = true, DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("TotalCost", ViewDependency.StoredValue)]
		public double TotalCost
		{
			get { return GetColumnDouble("TotalCost"); }
			set { SetColumnValueDirect("TotalCost", value); }
		}

		[DatabaseColumn("AddOnTotal", SqlDbType.Float, 8, HumanReadableIndex = 10.01f, IsReadOnly = true, DecimalPrecision = DecimalPrecision.Cost, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("AddOnTotal", ViewDependency.StoredValue)]
		public double AddOnTotal
		{
			get { return GetColumnDouble("AddOnTotal"); }
			set { SetColumnValueDirect("AddOnTotal", value); }
		}

		[DatabaseColumn("ChargeRate1", SqlDbType.Float, 8)]
		public double ChargeRate1
		{
			get { return GetColumnDouble("ChargeRate1"); }
			set { SetColumnValueDirect("ChargeRate1", value); }
		}

		[DatabaseColumn("ChargeRate2", SqlDbType.Float, 8)]
		public double ChargeRate2
		{
			get { return GetColumnDouble("ChargeRate2"); }
			set { SetColumnValueDirect("ChargeRate2", value); }
		}

		[DatabaseColumn("ChargeRate3", SqlDbType.Float, 8)]
		public double ChargeRate3
		{
			get { return GetColumnDouble("ChargeRate3"); }
			set { SetColumnValueDirect("ChargeRate3", value); }
		}

		[DatabaseColumn("RowNumber", SqlDbType.Int, 4, HumanReadableIndex = 10.02f, IsReadOnly = true)]
		public int RowNumber
		{
			get { return GetColumnInt("RowNumber"); }
			set { SetColumnValueDirect("RowNumber", value); }
		}

		[DatabaseColumn("EmployeeMachineName", SqlDbType.NVarChar, 200, HumanReadableIndex = 10.1f, IsReadOnly = true)]
		public string EmployeeMachineName
		{
			get { return GetColumnString("EmployeeMachineName"); }
			set { SetColumnValueDirect("EmployeeMachineName", value); }
		}

		[DatabaseColumn("EmployeeMachineID", SqlDbType.NVarChar, 50, HumanReadableIndex = 10.2f, IsReadOnly = true)]
		public string EmployeeMachineID
		{
			get { return GetColumnString("EmployeeMachineID"); }
			set { SetColumnValueDirect("EmployeeMachineID", value); }
		}

		[DatabaseColumn("Hours", SqlDbType.Float, 8, HumanReadableIndex = 10.3f, IsReadOnly = true)]
		public double Hours
		{
			get { return GetColumnDouble("Hours"); }
			set { SetColumnValueDirect("Hours", value); }
		}

		[DatabaseColumn("Hours2", SqlDbType.Float, 8, HumanReadableIndex = 10.4f, IsReadOnly = true)]
		public double Hours2
		{
			get { return GetColumnDouble("Hours2"); }
			set { SetColumnValueDirect("Hours2", value); }
		}

		[DatabaseColumn("Hours3", SqlDbType.Float, 8, HumanReadableIndex = 10.5f, IsReadOnly = true)]
		public double Hours3
		{
			get { return GetColumnDouble("Hours3"); }
			set { SetColumnValueDirect("Hours3", value); }
		}

		// expense payment user tags

		[DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, 16,
			FactoryName = "TalvoNix.JobServices.UserTagFactory",
			HumanReadableIndex = 11,
			IsDisplayedInLookUpEdit = false)]
		public Guid UserTag1UID
		{
			get { return GetColumnGuid("UserTag1UID"); }
			set { SetColumnValueDirect("UserTag1UID", ConvertGuid(value)); }
		}

		[DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, 16,
			FactoryName = "TalvoNix.JobServices.UserTagFactory",
			HumanReadableIndex = 12,
			IsDisplayedInLookUpEdit = false)]
		public Guid UserTag2UID
		{
			get { return GetColumnGuid("UserTag2UID"); }
			set { SetColumnValueDirect("UserTag2UID", ConvertGuid(value)); }
		}

		[DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, 16,
			FactoryName = "TalvoNix.JobServices.UserTagFactory",
			HumanReadableIndex = 13,
			IsDisplayedInLookUpEdit = false)]
		public Guid UserTag3UID
		{
			get { return GetColumnGuid("UserTag3UID"); }
			set { SetColumnValueDirect("UserTag3UID", ConvertGuid(value)); }
		}

		[DatabaseColumn("Note", SqlDbType.NVarChar, 500, HumanReadableIndex = 14)]
		public string Note
		{
			get { return GetColumnString("Note"); }
			set { SetColumnValueDirect("Note", value); }
		}

		[DatabaseColumn("_CostValue@", SqlDbType.Float, 8, NumberOfIndices = NumberOfCategories,
			FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("_CostValue@", ViewDependency.StoredValue, NumberOfIndices = NumberOfCategories)]
		public double GetCostValue(int index)
		{
			// Reads come from the cached array, which CacheValues must have filled first;
			// otherwise this throws on null.
			return mColumnCostValues[index];
		}

		public void SetCostValue(int index, double value)
		{
			// Equal values are skipped so the object is not marked dirty without a real change.
			if (mColumnCostValues[index] != value)
			{
				mIsDirty = true;
				mColumnCostValues[index] = value;
			}
		}

		[DatabaseColumn("IsSuspended", SqlDbType.Bit, 1, IsDatabaseColumn = false, IsReadOnly = true)]
		public bool IsSuspended
		{
			get
			{
				// suspended ProgressItems should not be editable

				return (ProgressItem == null || ProgressItem.IsSuspended);
			}
		}

		[DatabaseColumn("UnitOfMeasureFactor", SqlDbType.Float, 8, IsDatabaseColumn = false, IsReadOnly = true)]
		public double UnitOfMeasureFactor
		{
			get
			{
				UnitOfMeasure unitOfMeasure = UnitOfMeasure;

				if (unitOfMeasure != null)
				{
					return unitOfMeasure.Factor;
				}
				else
				{
					return 0;
				}
			}
		}

		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory",
			HumanReadableIndex = 12.01f, IsNullAllowed = false, IsCurrencyColumn = true)]
		public override Guid CurrencyUID
		{
			get
			{
				return GetColumnGuid("CurrencyUID");
			}
			set
			{
				// IsDelta is recalculated only when the currency value actually changed.
				if (SetColumnValueDirect("CurrencyUID", value))
				{
					CalculateIsDelta();
				}
			}
		}

		[DatabaseColumn("IsDelta", SqlDbType.Bit, 1, IsDelta = true)]
		public override bool IsDelta
		{
			get
			{
				return GetColumnBool("IsDelta");
			}
			set
			{
				SetColumnValueDirect("IsDelta", value);
			}
		}

		private void CalculateIsDelta()
		{
			// Throws when there is no detail. IsDelta is true when the expense currency differs
			// from the detail's currency.
			IsDelta = !CurrencyUID.Equals(ProgressItemDetail.CurrencyUID);
		}


		public void SetCostAmount(int categoryIndex, double value, bool isUnitCost)
		{
			using (BatchHelper batchHelper = new BatchHelper(mJob, mFactory, ProgressItemDetailFactory.GetFactory(),
				ProgressItemFactory.GetFactory()))
			{
				if (isUnitCost)
				{
					// A unit cost is turned into a stored total by multiplying by the stored
					// quantity. Example: a unit cost of 12.5 with quantity 8 stores 100.
					value = GetStoredUnitCostValue(value) * Quantity.StoredValue;
				}
				else
				{
					value = GetStoredTotalCostValue(value);
				}

				SetCostAmountInternal(categoryIndex, value);

				RequestRecalculation();
			}
		}

		public void SetCostAmountInternal(int categoryIndex, double value)
		{
			// compliment the nodes of the user-entered cost that are not in the correct usage
			// for the given category of effective cost

			BeginEdit();

			try
			{

				CostCategory category = CostCategoryManager.GetCostCategory(categoryIndex);

				// zero out the effective and complimented cost values

				CostCategory parentCategory = category.Other;

				// if the user has explicitly set the 'other' category
				// then we need to make the parent into the 'other'

				if (parentCategory != null)
				{
					// Setting a child category clears it and its subtree, then moves the amount
					// onto the 'other' category returned by category.Other, so a user-entered
					// value never sits in a child node.
					SetCostValue(categoryIndex, 0);

					ClearChildCosts(category);

					// SummarizeCosts later rolls this value up, so writing it here as well as on a
					// child would count it twice.
					SetCostValue(parentCategory.Index, value);
				}
				// else, the user has explicitly set the parent category and not the 'other' category
				else
				{
					SetCostValue(categoryIndex, value);
				}
			}
			finally
			{
				EndEdit();
			}
		}

		public UnitQuantity GetUnitCost(int index)
		{
			return GetGoodValue(GetCostValue(index) / Quantity);
		}

		public double GetTotalCost(int index)
		{
			return GetCostValue(index);
		}

		private void ClearChildCosts(CostCategory parent)
		{
			foreach (CostCategory child in parent.Children)
			{
				SetCostValue(child.Index, 0);

				ClearChildCosts(child);
			}
		}


		private void SummarizeCosts()
		{
			if (mImmediateCosts == null)
			{
				mImmediateCosts = CostCategoryManager.CreateCostsArray();
			}

			if (mSummarizedCosts == null)
			{
				mSummarizedCosts = CostCategoryManager.CreateCostsArray();
			}

			for (int i = 0; i < mImmediateCosts.Length; i++)
			{
				mImmediateCosts[i] = GetCostValue(i);
			}

			// Summarize fills the summarized array from the immediate one, so parent categories,
			// including index 0, are derived from their children before they are written back.
			CostCategoryManager.Summarize(mImmediateCosts, mSummarizedCosts);

			for (int i = 0; i < mSummarizedCosts.Length; i++)
			{
				SetCostValue(i, mSummarizedCosts[i]);
			}
		}

		public void SetUnitOfMeasure(BusinessObject expenseSource)
		{
			if (expenseSource != null)
			{
				SetUnitOfMeasureColumnValue(expenseSource.UnitOfMeasureUID);
			}
			else
			{
				// With no source, the unit falls back to the job's 'each' unit.
				UnitOfMeasure eachUM = UnitOfMeasureFactory.GetFactory().GetEachUM(mJob);
				SetUnitOfMeasureColumnValue(eachUM.UID);
			}
		}

		public void SetCosts(BusinessObject expenseSource)
		{
			// set the cost values from the expense source's unit costs

			foreach (CostCategory categoryCost in CostCategoryManager.CostCategories)
			{
				// get the expense source's unit cost for this cost category

				UnitQuantity expenseSourceUnitCostValue = null;

				if (expenseSource is ProgressItem)
				{
					expenseSourceUnitCostValue = ((ProgressItem)expenseSource).GetUnitCostPlanned(categoryCost.Index);
				}
				else if (expenseSource is Resource)
				{
					// The resource unit cost is always taken for scale 1.
					expenseSourceUnitCostValue = ((Resource)expenseSource).GetUnitCost(1, categoryCost.Index);
				}

				// calculate the total cost

				double newCostValue = 0;

				// Categories with no or zero unit cost on the source are reset to 0 rather than
				// left as they were, so older values never survive a change of source.
				if (expenseSourceUnitCostValue != null && !IsZero(expenseSourceUnitCostValue))
				{
					// The source's unit cost is converted to display units, multiplied by the
					// displayed quantity, and then stored through this expense's own conversion so
					// unit and currency factors stay consistent.
					double expenseTotalCostValue = expenseSource.GetDisplayedUnitCostValue(expenseSourceUnitCostValue) * Quantity.DisplayValue;
					newCostValue = GetStoredTotalCostValue(expenseTotalCostValue);
				}

				SetCostValue(categoryCost.Index, newCostValue);

			}

			// recalculate all the residual columns

			RequestRecalculation();
		}

		private BusinessObject ExpenseSource
		{
			get
			{
				BusinessObject expenseSource = null;

				if (IsResourceExpense)
					expenseSource = Resource;
				else if (IsCostItemOrAccountExpense)
					expenseSource = ProgressItem;

				return expenseSource;
			}
		}

		public void RequestRecalculation()
		{
			// recalculate the expense total cost and unit cost columns

			SummarizeCosts();

			// Index 0 holds the top-level summarized total, so it has to be read only after
			// SummarizeCosts has run.
			TotalCost = GetCostValue(0);

			// GetGoodValue covers a zero quantity, where the division would give infinity or NaN.
			UnitCost = GetGoodValue(TotalCost / Quantity);

			// also recalculate the timesheet entry's columns

			if (ProgressItemDetail != null)
			{
				ProgressItemDetail.RequestRecalculation();
			}
		}



		public int GetNumberOfScales()
		{
			if (Resource == null)
			{
				return 0;
			}
			else
			{
				return Resource.NumberOfScales;
			}
		}

		public double GetBillingRate(int scale)
		{
			double billingRate = 0;

			if ((IsResourceExpense || IsEmployeeMachineExpense) && Resource != null)
			{
				// Equipment resources bill every scale at the first billing rate.
				if (Resource is EquipmentResource || Resource is RentedEquipmentResource)
				{
					billingRate = Resource.BillingRate1.DisplayValue;
				}
				else
				{
					if (scale == 1)
					{
						billingRate = Resource.BillingRate1.DisplayValue;
					}
					else if (scale == 2)
					{
						billingRate = Resource.BillingRate2.DisplayValue;
					}
					else if (scale == 3)
					{
						billingRate = Resource.BillingRate3.DisplayValue;
					}
				}
			}
			else
			{
				// Non-resource expenses, and resource expenses with no resource, bill at their own
				// unit cost.
				billingRate = UnitCost.DisplayValue;
			}

			return billingRate;
		}

		public double GetScaleQuantity(int scale)
		{
			double scaleQuantity = 0;

			if (IsEmployeeMachineExpense)
			{
				if (scale == 1)
				{
					scaleQuantity = Hours;
				}
				else if (scale == 2)
				{
					scaleQuantity = Hours2;
				}
				else if (scale == 3)
				{
					scaleQuantity = Hours3;
				}
			}
			else
			{
				if (scale == 1)
				{
					scaleQuantity = Quantity.DisplayValue;
				}
			}

			return scaleQuantity;
		}

		public double GetBillingTotal()
		{
			double total = 0;

			// Scales run from 1 to 3. Outside employee or machine expenses, only scale 1 has a
			// quantity, so scales 2 and 3 add nothing.
			for (int scale = 1; scale <= 3; scale++)
			{
				total += GetBillingRate(scale) * GetScaleQuantity(scale);
			}

			total += AddOnTotal;

			return total;
		}

		public double GetBillingMarkupPercent()
		{
			// BillableExpenseTypes and the percentages array below must stay in the same order; an
			// index of -1 means the type is not billable and the markup is 0.
			int typeIndex = Array.IndexOf(BillableExpenseTypes, GetBillingExpenseType());

			double[] percentages = { mJob.BillingMarkupLabor,
									 mJob.BillingMarkupOwnedEquip,
									 mJob.BillingMarkupRentedEquip,
									 mJob.BillingMarkupMaterial,
									 mJob.BillingMarkupInstalledEquip,
									 mJob.BillingMarkupSupply,
									 mJob.BillingMarkupUnique,
									 mJob.BillingMarkupSubcontract,
									 mJob.BillingMarkupAdHoc };

			if (typeIndex >= 0)
				return percentages[typeIndex];

			return 0;
		}

		public double GetBillingTotalWithMarkup()
		{
			// The markup is a percentage. Example: a billing total of 1000 with a 15 markup gives
			// 1150.
			return GetBillingTotal() * (1 + GetBillingMarkupPercent() / 100.0);
		}

		public string GetBillingExpenseType()
		{
			if (IsEmployeeMachineExpense || IsResourceExpense)
			{
				if (Resource == null)
				{
					// really this means it was not a resource expense

					return "Ad-hoc";
				}

				return Resource.GetResourceType();
			}
			else
			{
				return ExpenseType;
			}
		}

		public override bool IsOkToAskWhenChangingUnitOfMeasure
		{
			get
			{
				// Prompts only when a unit change would affect something: a non-zero unit cost, or
				// a quantity other than 0 or 1.
				return (!IsZero(UnitCost) || (!IsZero(Quantity) && Quantity.StoredValue != 1));
			}
		}

		public override bool IsOkToAskWhenChangingCurrency
		{
			get
			{
				return (!IsZero(TotalCost) || !IsZero(AddOnTotal));
			}
		}

		public double[] GetDisplayedTotalCosts(int scale)
		{
			// Displayed totals come from the cache without summarizing first, so they match
			// whatever was last stored.
			double[] displayedTotalCosts = (double[])mColumnCostValues.Clone();

			for (int i = 0; i < displayedTotalCosts.Length; i++)
			{
				displayedTotalCosts[i] = GetDisplayedTotalCostValue(displayedTotalCosts[i]);
			}

			return displayedTotalCosts;
		}

		public double[] GetDisplayedUnitCosts(int scale)
		{
			double[] displayedUnitCosts = CostCategoryManager.CreateCostsArray();

			for (int i = 0; i < NumberOfCategories; i++)
			{
				// note: do no use UnitCost here, it is a different multiplication factor

				displayedUnitCosts[i] = GetDisplayedUnitCostValue(GetUnitCost(i));
			}

			return displayedUnitCosts;
		}
    }

}
