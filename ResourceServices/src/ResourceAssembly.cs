using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices {
	/// <summary>
	/// This class represents a grouping of resources for the purposes of estimating "crews".
	/// </summary>
	[Serializable]
	public class ResourceAssembly : BusinessObject, IFilterable, IComparable {
		// Constructor ----------------------------------
		protected internal ResourceAssembly() {
		}

		/// <summary>
		/// Internal constructor used by the resource assembly factory to either create a new instance or to load an existing instance.
		/// </summary>
		/// <param name="job">The job the resource assembly is involved with.</param>
		/// <param name="code">The unique identifier for the resource assembly.</param>
		/// <param name="factory">The factory that created this instance.</param>
		protected internal ResourceAssembly(Job job, string code, ResourceAssemblyFactory factory) : base(job, factory) {
			SetColumnValueDirect("Code", code);
		}

		/// <summary>
		/// Internal constructor used by the resource assembly factory to either create a new instance or to load an existing instance.
		/// </summary>
		/// <param name="job">The job the resource assembly is involved with.</param>
		/// <param name="factory">The factory that created this instance.</param>
		protected internal ResourceAssembly(Job job, object[] columnValues, ResourceAssemblyFactory factory) : base(job, columnValues, factory) {
		}
		// -------------------------------------------------------------
		#region BusinessObject Overrides

		// Called when cloning ResourceAssembly which this instance is based on and 
		// then cloning all the members of this instance.
		public override BusinessObject CloneTo(Job job, bool isMove, out bool cloneDependants) {
			// isMove is passed as false to the base so that it does not delete this instance.
			// Deletion happens further down, only after the members have been cloned from it.
			ResourceAssembly newRA = (ResourceAssembly)base.CloneTo(job, false, out cloneDependants);
			if (cloneDependants) {
				// A different job means a clone into another job, so DataSource records the source
				// job. A copy or move within the same job keeps the existing DataSource.
				if (job != mJob) {
					// Only override if the job is different (i.e. we are cloning, not copying or moving).
					newRA.SetColumnValueDirect("DataSource", Job.GetReadableCode(mJob));
				}

				// Initialize the utilization count.
				if (newRA.UtilizationCount.Value == 0) {
					newRA.UtilizationCount = newRA.CreateViewDependentValue("UtilizationCount", 0.0, ViewDependentValueType.None) as Quantity;
				}

				// Clone members of this resource assembly.
				try {
					// This static flag is shared by every member. The finally block clears it even
					// when a member clone throws, so member creation elsewhere is never left
					// skipping its default assembly assignment.
					ResourceAssemblyMember.mSkipDefaultAssemblyAssignment = true;

					foreach (ResourceAssemblyMember member in Members) {
						// Each cloned member has its ResourceAssemblyUID pointed at newRA, not at
						// this instance.
						member.CloneTo(job, false, out cloneDependants, "ResourceAssemblyUID", newRA);
					}
				} finally {
					ResourceAssemblyMember.mSkipDefaultAssemblyAssignment = false;
				}

				// Update the unit cost.
				newRA.RefreshUnitCost();

				if (isMove) {
					// Delete the resource assembly if we are moving the resource assembly.
					// This also deletes the members of the resource assembly.
					try {
						// This runs only after cloning, so the members have already been read. The
						// delete throws if this is the job's default maintenance labor assembly,
						// and that case is swallowed below, which leaves the source in place.
						base.Delete();
					} catch (BusinessObjectDeleteException) {
						// Harmless - The ResourceAssemblyMember attached to this ResourceAssembly
						// was specified as the default MaintenanceLaborAssembly.  So we are
						// not allowed to delete the ResourceAssembly.
					}
				}
			}

			return newRA;
		}

		/// <summary>
		/// This runs when a clone overwrites this instance. The old members are removed so they are
		/// not mixed with the incoming ones.
		/// </summary>
		protected override void OnCloneOverwrite() {
			// Delete all existing member assemblies since they will be replaced with the new ones.
			DeleteAllMembers();
		}

		// Sets the default column values of a newly created instance of this BO.
		protected override void SetDefaultValues() {
			// A new assembly starts in "each" units with the job's default currency, and its
			// Quantity is 1.0. At a quantity of 1, TotalCost equals UnitCost.
			UnitOfMeasure = UnitOfMeasureFactory.GetFactory().GetEachUM(mJob);
			// The alternate unit starts out equal to the primary unit.
			AlternateUnitOfMeasure = UnitOfMeasure;
			Currency = (ICurrency)CurrencyFactory.GetFactory().GetDefaultCurrency(mJob);
			Quantity = CreateViewDependentValue("Quantity", 1.0, ViewDependentValueType.None) as Quantity;

			SetColumnValueDirect("NeedsRefresh", false);  // Do not refresh by default, since it should not be needed for newly created instances.

			// Base defaults are applied last, after the values above have been set.
			base.SetDefaultValues();
		}

		protected override void Init() {
			base.Init();
			
			// Include is set after base.Init() so that the base initialisation cannot overwrite
			// it.
			Include = true;
		}

		public override Type GetRecordDialogType() {
			return typeof(GUI.ResourceAssemblyDialog);
		}

		/// <summary>
		/// The GetLikeInstance method searches for a existing ResourceAssembly
		/// object that has the same identifying name and parent.  No differences are
		/// analyzed, only the identifying name and parent of the object instances.  If no
		/// instance is found, null is returned.
		/// </summary>
		/// <param name="job">The job the resource assembly is in.</param>
		/// <param name="parent">Not used.</param>
		/// <returns>A matching instance or null.</returns>
		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent) {
			// Matching is by Code alone within the target job. The parent argument is ignored.
			return ((ResourceAssemblyFactory)mFactory).GetResourceAssembly(job, Code);
		}

		#endregion
    	// -------------------------------------------------------------
		#region Business Logic

		/// <summary>
		/// Returns all of the members of this resource assembly.
		/// </summary>
		public ArrayList Members {
			get {
				// This is fetched from the factory on every access, so loops that read Members
				// more than once query the factory each time.
				return ResourceAssemblyMemberFactory.GetFactory().GetResourceAssemblyMembers(mJob, this);
			}
		}

		public override void VerifyCanBeDeleted() {
			// The job refers to its default maintenance labor assembly by UID, so deleting that
			// assembly would leave the job's reference dangling. The check runs before the base
			// checks.
			if (IsJobDefaultMaintenanceLaborAssembly) {
				throw new BusinessObjectDeleteException(
					String.Format(TalvoNix.UserInterface.UIContent.ResourceAssemblyErrorCannotDeleteDefaultMaintenance, Code));
			}

			base.VerifyCanBeDeleted();
		}

		/// <summary>
		/// Deletes assembly members if no dependants are found.
		/// </summary>
		protected override object[] DeleteEx(object caller) {
			// No reportable dependents were found. OK to delete.
			// Delete member assemblies.
			DeleteAllMembers();
			// Members are deleted before the assembly itself. Returning null reports that there
			// are no dependents.
			return null;
		}

		public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource, ref object proposedValue, ref ValidationResult validationResult) {
			if (columnName == "Code") {
				// Renaming the default maintenance labor assembly is also refused. Returning false
				// stops the base processing and rejects the value.
				if (IsJobDefaultMaintenanceLaborAssembly) {
					validationResult.AddError(columnName,
						ToString(),
						GetHumanReadableName(columnName),
						String.Format(TalvoNix.UserInterface.UIContent.ResourceAssemblyErrorCannotRenameDefaultMaintenance, Code));
					return false;
				}
			}

			return base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult);
		}

		protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName) {
			// Workaround - GetViewDependentValue is called for all columns configured as view dependent.  The "Include" column
			// should not be calling GetViewDependentValue since its value is not a traditional view dependent value.  But since
			// it is configured as such, the workaround is to special case the handling of this column.
			if (columnName == "Include" && ViewContext is IDependentCostItem) {
				return ((IDependentCostItem)ViewContext).IsIncluded(this);
			}

			return base.GetDisplayColumnValueEx(info, columnName);
		}

		/// <summary>
		/// Indicates whether this ResourceAssembly is used as the 'Default Maintenance Labor Assembly'
		/// for the Job to which it is associated.
		/// </summary>
		public bool IsJobDefaultMaintenanceLaborAssembly {
			get {
				return mJob.DefaultMaintenanceLaborAssemblyUID == base.UID;
			}
		}

		internal void UpdateRowNumbers() {
			UpdateRowNumbers(Members);
		}

		internal void UpdateRowNumbers(IList orderedMembers) {
			// All row number updates are made inside a single batch.
			using (new BatchHelper(mJob, mFactory)) { // Prevents breaking job on save.
				// Update the row numbers to ensure they are consistent.
				for (int i = 0; i < orderedMembers.Count; ++i) {
					((ResourceAssemblyMember)orderedMembers[i]).SetColumnValueDirect("RowNumber", i + 1);
				}
			}
		}

		/// <summary>
		/// Deletes all resource assembly members associated with this resource assembly.
		/// Subclasses should wrap this with a BatchHelper if they call this for more than
		/// one instance.  WARNING - Only call this if you are completely removing this
		/// resource assembly from the job (i.e. not from 'a job', but '*the* job' only).
		/// </summary>
		public void DeleteAllMembers() {
			foreach (ResourceAssemblyMember raMember in Members) {
				// Passing this as the caller tells each member that its owning assembly is the one
				// doing the delete.
				raMember.Delete(this);
			}
		}

		/// <summary>
		/// Adds a new Resource to this assembly.
		/// </summary>
		public ResourceAssemblyMember AddMember(Guid resourceUID) {
			ResourceAssemblyMember newMember = ResourceAssemblyMemberFactory.GetFactory().CreateResourceAssemblyMember(mJob, resourceUID, this);

			// When the resource is found, the new member copies its description, units and
			// currency. When it is not found, these fields keep their defaults.
			Resource resource = newMember.GetResource();
			if (resource != null) {
				newMember.Description = resource.Description;
				newMember.UnitOfMeasure = resource.UnitOfMeasure;
				newMember.AlternateUnitOfMeasure = resource.AlternateUnitOfMeasure;
				newMember.Currency = resource.Currency;
			}

			return newMember;
		}

		public ResourceAssemblyMember InsertResource(Resource resource) {
			ResourceAssemblyMember newMember = null;

			Resource newResource = resource;
			// A resource from another job cannot be referenced directly. The job's matching
			// resource is used if it has one; otherwise the resource is cloned into this job.
			if (resource.JobAttachedTo != mJob) {
				newResource = (Resource)resource.GetLikeInstance(mJob, null);
				if (newResource == null) {
					newResource = (Resource)resource.CloneTo(mJob, false);
				}
			}

			// If the factory refuses the member, or no resource could be resolved, the method
			// returns null and nothing is added.
			if (newResource != null && ResourceAssemblyMemberFactory.GetFactory().CanCreateAssemblyMember(this, newResource, false)) {
					newMember = ResourceAssemblyMemberFactory.GetFactory().CreateResourceAssemblyMember(mJob, newResource.UID, this);
			}

			return newMember;
		}

		public void InsertResources(ArrayList resources) {
			foreach (Resource resource in resources) {
				// Return values are discarded, so resources that were refused are skipped without
				// notice.
				InsertResource(resource);
			}
		}

		public int ResourceType {
			get {
				// This is always 0, which is the same value as ResourceTypeID.
				return 0;
			}
		}

		/// <summary>
		/// The ResourceAssemblyTypeID returned for resource assemblies.
		/// </summary>
		public static readonly int ResourceTypeID = 0;

		/// <summary>
		/// Returns ResourceType.ResourceAssembly
		/// </summary>
		FilterableObjectTypes IFilterable.ResourceType {
			get {
				return FilterableObjectTypes.ResourceAssembly;
			}
		}
		/// <summary>
		/// Specifies the filterBy value to enable an external code locator editor
		/// to isolate the code locator popup search to this single resource type.
		/// It does nothing for inputs to this column.
		/// </summary>
		[DatabaseColumn("FilterByResource", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true, IsDisplayedInLookUpEdit = false, HumanReadableIndex = 99999)]
		public string FilterByResource {
			get {
				// This always reads empty, and writes are ignored. The column exists only so that
				// the lookup editor can filter by resource type.
				return string.Empty;
			}
			set {
				// do nothing
			}
		}

		/// <summary>
		/// Identifying name of this resource instance.
		/// </summary>
		[DatabaseColumn("Code", SqlDbType.NVarChar, 50, HumanReadableIndex = 0, IsDisplayField = true, IsUnique = true, IsUniqueDescriptor = true, IsAllCaps = true)]
		public string Code {
			get {
				return GetColumnString("Code");
			}
			set {
				SetColumnValueDirect("Code", value);
			}
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 200, HumanReadableIndex = 1)]
		public string Description {
			get {
				return GetColumnString("Description");
			}
			set {
				SetColumnValueDirect("Description", value);
			}
		}

		[DatabaseColumn("Quantity", SqlDbType.Float, 8, HumanReadableIndex = 2, DecimalPrecision = DecimalPrecision.Quantity, FieldFormat = FieldFormat.Number)]
		[ViewDependentColumn("Quantity", ViewDependency.Upper)]
		public Quantity Quantity {
			get {
				return GetColumnQuantity("Quantity");
			}
			set {
				// A change in quantity changes TotalCost. The current value is passed as both the
				// old and the new value so that listeners are told to refresh it.
				if (SetColumnValueDirect("Quantity", value)) {
					double current = TotalCost;
					OnBusinessObjectUpdated("TotalCost", current, current, true);
				}
			}
		}

		[DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 3, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsUnitOfMeasureColumn = true)]
		public override Guid UnitOfMeasureUID {
			get {
				return GetColumnGuid("UnitOfMeasureUID");
			}
			set {
				SetColumnValueDirect("UnitOfMeasureUID", ConvertGuid(value));
			}
		}


		[DatabaseColumn("ResourceFileUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 3.10f, FactoryName = "TalvoNix.ResourceServices.ResourceFileFactory")]
		public Guid ResourceFileUID {
			get {
				return GetColumnGuid("ResourceFileUID");
			}
			set {
				SetColumnValueDirect("ResourceFileUID", ConvertGuid(value));
			}
		}


		[DatabaseColumn("OrganizationalCategoryUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 3.20f, FactoryName = "TalvoNix.ResourceServices.OrganizationalCategoryFactory")]
		public Guid OrganizationalCategoryUID {
			get {
				return GetColumnGuid("OrganizationalCategoryUID");
			}
			set {
				SetColumnValueDirect("OrganizationalCategoryUID", ConvertGuid(value));
			}
		}

		[DatabaseColumn("GeographicAreaUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 3.30f, FactoryName = "TalvoNix.ResourceServices.GeographicAreaFactory")]
		public Guid GeographicAreaUID {
			get {
				return GetColumnGuid("GeographicAreaUID");
			}
			set {
				// The geographic area, wage zone and tag UIDs are written through
				// SetSafeDbGuidDirect. The unit, file and category UIDs use ConvertGuid instead.
				SetSafeDbGuidDirect("GeographicAreaUID", value);
			}
		}

		/// <summary>
		/// The wage zone (i.e. craft region) applicable to this resource assembly.  Determined
		/// based on GeographicArea assuming that multiple wage zones are possible within a
		/// geographic region.
		/// </summary>
		[DatabaseColumn("WageZoneUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 3.40f, FactoryName = "TalvoNix.ResourceServices.WageZoneFactory")]
		public Guid WageZoneUID {
			get {
				return GetColumnGuid("WageZoneUID");
			}
			set {
				SetSafeDbGuidDirect("WageZoneUID", value);
			}
		}

		/// <summary>
		/// Total quantity of the labor members of this resource assembly.
		/// </summary>
		[DatabaseColumn(nameof(ManCount), SqlDbType.Float, 8, HumanReadableIndex = 3.401f, DecimalPrecision = DecimalPrecision.Quantity, FieldFormat = FieldFormat.Number, IsDatabaseColumn = false, IsReadOnly = true)]
		public double ManCount {
			get {
				double manCount = 0;

				foreach (ResourceAssemblyMember member in Members) {
					if (member.GetResource() is LaborResource) {
						// Quantities are summed, not rows counted. For example, two labor members
						// with quantities 2 and 1.5 give a ManCount of 3.5.
						manCount += member.Quantity.StoredValue;
					}
				}

				return manCount;
			}
		}

		/// <summary>
		/// Total quantity of the equipment members of this resource assembly.
		/// </summary>
		[DatabaseColumn(nameof(EquipmentCount), SqlDbType.Float, 8, HumanReadableIndex = 3.402f, DecimalPrecision = DecimalPrecision.Quantity, FieldFormat = FieldFormat.Number, IsDatabaseColumn = false, IsReadOnly = true)]
		public double EquipmentCount {
			get {
				double manCount = 0;

				foreach (ResourceAssemblyMember member in Members) {
					// Members whose resource cannot be resolved, or is of another kind, are left
					// out of this sum.
					if (member.GetResource() is IEquipmentResource) {
						manCount += member.Quantity.StoredValue;
					}
				}

				return manCount;
			}
		}

		/// <summary>
		/// Identifies how many of this particular resource are being used by the job.
		/// </summary>
		[DatabaseColumn("UtilizationCount", SqlDbType.Float, 8, HumanReadableIndex = 3.41f, DecimalPrecision = DecimalPrecision.Quantity, IsReadOnly = true, IsCloneable = false, SummaryFormat = "{0:n}")]
		[ViewDependentColumn("UtilizationCount", ViewDependency.Upper)]
		public Quantity UtilizationCount {
			get {
				return GetColumnQuantity("UtilizationCount");
			}
			set {
				// During a job upgrade, before the job is ready, the old and new display values
				// are recorded before the change is written, so that the upgrade can report the
				// change.
				if (!mJob.IsJobReady && BusinessObjectManager.Instance.IsJobUpgrading(mJob.Code)) {
					ResourceFactory.GetFactory().AddUtilizationUpgradedResource(this, this.UtilizationCount.DisplayValue, value.DisplayValue);
				}

				SetColumnValueDirect("UtilizationCount", value);
			}
		}

		/// <summary>
		/// Identifies the number of hours the resource is being used by the job.
		/// </summary>
		[DatabaseColumn("UtilizationHours", SqlDbType.Float, 8, HumanReadableIndex = 3.42f, DecimalPrecision = DecimalPrecision.Quantity, IsReadOnly = true, IsCloneable = false, SummaryFormat = "{0:n}")]
		public double UtilizationHours {
			get {
				return GetColumnDouble("UtilizationHours");
			}
			set {
				SetColumnValueDirect("UtilizationHours", value);
			}
		}

		/// <summary>
		/// Used to calculate the display value.  Utilization hours are the same as utilization counts
		/// yet have different units of measure.  The parent control is responsible for updating this
		/// column so that it directly relfects the utilization hours in terms of utilization count.
		/// During calculation of the DisplayValue, the BusinessObject checks the lower and upper
		/// bounds of the utilization hours to determine which value is the lesser to display.
		/// </summary>
		[DatabaseColumn("UtilizationHoursFromDependents", SqlDbType.Float, 8, IsReadOnly = true, IsCloneable = false)]
		public double UtilizationHoursFromDependents {
			get {
				return GetColumnDouble("UtilizationHoursFromDependents");
			}
			set {
				SetColumnValueDirect("UtilizationHoursFromDependents", value);
			}
		}

		/// <summary>
		/// The primary user tag.
		/// </summary>
		[DatabaseColumn("Tag1UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 4, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid Tag1UID {
			get {
				return GetColumnGuid("Tag1UID");
			}
			set {
				SetSafeDbGuidDirect("Tag1UID", value);
			}
		}

		/// <summary>
		/// The primary user tag.
		/// </summary>
		public UserTag Tag1 {
			get {
				return UserTagFactory.GetFactory().GetUserTag(mJob, Tag1UID);
			}
			set {
				// Setting a tag to null clears its UID to Guid.Empty.
				if (value == null) {
					Tag1UID = Guid.Empty;
				} else {
					Tag1UID = value.UID;
				}
			}
		}

		/// <summary>
		/// The secondary user tag.
		/// </summary>
		[DatabaseColumn("Tag2UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 5, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid Tag2UID {
			get {
				return GetColumnGuid("Tag2UID");
			}
			set {
				SetSafeDbGuidDirect("Tag2UID", value);
			}
		}

		/// <summary>
		/// The secondary user tag.
		/// </summary>
		public UserTag Tag2 {
			get {
				return UserTagFactory.GetFactory().GetUserTag(mJob, Tag2UID);
			}
			set {
				if (value == null) {
					Tag2UID = Guid.Empty;
				} else {
					Tag2UID = value.UID;
				}
			}
		}

		/// <summary>
		/// The tertiary user tag.
		/// </summary>
		[DatabaseColumn("Tag3UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid Tag3UID {
			get {
				return GetColumnGuid("Tag3UID");
			}
			set {
				SetSafeDbGuidDirect("Tag3UID", value);
			}
		}

		/// <summary>
		/// The tertiary user tag.
		/// </summary>
		public UserTag Tag3 {
			get {
				return UserTagFactory.GetFactory().GetUserTag(mJob, Tag3UID);
			}
			set {
				if (value == null) {
					Tag3UID = Guid.Empty;
				} else {
					Tag3UID = value.UID;
				}
			}
		}


		[DatabaseColumn("Notes", SqlDbType.NVarChar, 4000, HumanReadableIndex = 25, IsDisplayedInLookUpEdit = false)]
		public string Notes {
			get {
				return GetColumnString("Notes");
			}
			set {
				SetColumnValueDirect("Notes", value);
			}
		}

		[DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid AlternateUnitOfMeasureUID {
			get {
				return GetColumnGuid("AlternateUnitOfMeasureUID");
			}
			set {
				SetColumnValueDirect("AlternateUnitOfMeasureUID", ConvertGuid(value));
			}
		}

		/// <summary>
		/// Price per member resource assembly in this resource assembly.
		/// </summary>
		[DatabaseColumn("UnitCost", SqlDbType.Float, 8, HumanReadableIndex = 3.01f, IsReadOnly = true, DecimalPrecision = DecimalPrecision.Price, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("UnitCost", ViewDependency.CurrencyDependent, IsUnitValue = true)]
		public UnitQuantity UnitCost {
			get {
				return GetColumnUnitQuantity("UnitCost");
			}
			set {
				if (SetColumnValueDirect("UnitCost", value)) {
					OnBusinessObjectUpdated("TotalCost", TotalCost);
				}
			}
		}

		/// <summary>
		/// The extended UnitCost * Quantity
		/// </summary>
		[DatabaseColumn("TotalCost", SqlDbType.Float, 8, HumanReadableIndex = 3.011f, IsDatabaseColumn = false, IsReadOnly = true, DecimalPrecision = DecimalPrecision.None, FieldFormat = FieldFormat.Currency)]
		[ViewDependentColumn("TotalCost", ViewDependency.Lower)]
		public double TotalCost {
			get {
				// For example, a UnitCost of 105.0 and a Quantity of 2 give a TotalCost of 210.0.
				// This value is never stored.
				return UnitCost * Quantity;
			}
		}

		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", HumanReadableIndex = 4, IsNullAllowed = false, EnablingProperty = "IsCurrencyUIDEnabled", IsCurrencyColumn = true)]
		public override Guid CurrencyUID {
			get {
				return GetColumnGuid("CurrencyUID");
			}
			set {
				// The currency conversion inside this call turns off update signals, so both cost
				// columns are raised here by hand.
				if (SetColumnValueDirect("CurrencyUID", value)) { // Will convert currency column data if changed and appropriate.
					// Signify these fields have changed manually as the conversion above turns off BO update signals.
					double totalCost = TotalCost;
					OnBusinessObjectUpdated("TotalCost", totalCost);
					Quantity unitCost = UnitCost;
					OnBusinessObjectUpdated("UnitCost", unitCost);
				}
			}
		}

		[DatabaseColumn("LastChanged", SqlDbType.DateTime, 8, IsDateDefaultNow = true, IsReadOnly = true, HumanReadableIndex = 30)]
		public DateTime LastChanged {
			get {
				return GetColumnDateTime("LastChanged");
			}
			set {
				// The value is always stored as UTC.
				SetColumnValueDirect("LastChanged", value.ToUniversalTime());
			}
		}

		[DatabaseColumn("LastChangedBy", SqlDbType.NVarChar, 50, IsReadOnly = true, HumanReadableIndex = 31)]
		public string LastChangedBy {
			get {
				return GetColumnString("LastChangedBy");
			}
			set {
				SetColumnValueDirect("LastChangedBy", value);
			}
		}

		[DatabaseColumn("DataSource", SqlDbType.NVarChar, 200, IsReadOnly = true, HumanReadableIndex = 32)]
		public string DataSource {
			get {
				return GetColumnString("DataSource");
			}
			set {
				SetColumnValueDirect("DataSource", value);
			}
		}

		[DatabaseColumn("NeedsRefresh", SqlDbType.Bit, 1)]
		public bool NeedsRefresh {
			get {
				return GetColumnBool("NeedsRefresh");
			}
			set {
				SetColumnValueDirect("NeedsRefresh", value);
			}
		}

		[DatabaseColumn("Include", SqlDbType.Bit, 1, IsPlaceholder = true, IsViewContextRequired = true)]
		virtual public bool Include {
			get {
				// The getter always returns true, whatever value was stored. The displayed value
				// comes from GetDisplayColumnValueEx.
				return true;
			}
			set {
				SetColumnValueDirect("Include", value);
			}
		}
		#endregion
		// -------------------------------------------------------------
		#region Methods
		/// <summary>
		/// Updates the Totalization properties and calls OnResourceAssemblyUpdated for those columns.
		/// </summary>
		internal void RefreshUnitCost() {
			// While member rows are still being loaded the member list can be incomplete, so a sum
			// here would store a wrong UnitCost; the refresh is skipped and the value is left as
			// it was.
			if (ResourceAssemblyMemberFactory.GetFactory().IsLoadingBusinessObjects) {
				// Short-circuit refresh until the resource assembly is saved.
				// This should prevent the excessive refreshes and support these major scenarios:
				// 1) New resource assembly to job xfer
				// 2) Existing resource assembly to job xfer
				// 3) Job load
				return;
			}

			// The batch groups the UnitCost write and the three update signals into one change, so
			// listeners do not see the totals half updated.
			using (new BatchHelper(mJob, mFactory)) {
				double totalCost = 0.0;
				double member = 0;
				foreach (ResourceAssemblyMember assembly in this.Members) {
					// UnitCost is the sum of each member's Quantity * UnitCost, with no division.
					// For example, members of 2 x 30.0 and 1 x 45.0 give 60 + 45 = 105.0 as the
					// assembly's UnitCost.
					member = assembly.Quantity * assembly.UnitCost;
					totalCost +=  member;
				}

				// Signify that the column values have changed at this point.
				SetColumnValueDirect("UnitCost", CreateViewDependentValue("UnitCost", totalCost, ViewDependentValueType.None), true);

				// TotalCost, ManCount and EquipmentCount are computed rather than stored, so
				// nothing signals their change unless it is raised by hand after UnitCost is
				// written.
				OnBusinessObjectUpdated("TotalCost", TotalCost);
				OnBusinessObjectUpdated("ManCount", ManCount);
				OnBusinessObjectUpdated("EquipmentCount", EquipmentCount);
			}
		}
		#endregion
 		// -------------------------------------------------------------
		#region IFilterable methods
		Guid IFilterable.GetColumnGuid(string columnName) {
			return GetColumnGuid(columnName);
		}
		#endregion

		
		#region UnitOfMeasure & Currency
		protected override void OnUnitOfMeasureColumnUpdated(double factor) {
			// The unit cost is recomputed from the members before the base reacts to the changed
			// unit.
			RefreshUnitCost();
			base.OnUnitOfMeasureColumnUpdated(factor);
		}

		protected override void ConvertCurrencyDependentColumnValues(BusinessObject currencyProvider, double factor) {
			// Currency values are never converted by factor. UnitCost is rebuilt from the members
			// instead, which keeps it equal to their sum.
			RefreshUnitCost();
		}

		protected override bool IsConvertCurrencyValueRequiredInternal(ColumnInfo info, BusinessObject currencyProvider) {
			// Returning false means no column of this assembly is converted directly, and all
			// recalculation goes through RefreshUnitCost.
			return false;
		}

		public override bool IsOkToAskWhenChangingCurrency {
			get {
				return false;
			}
		}
		#endregion
	}
}
