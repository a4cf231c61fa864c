using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using TalvoNix.JobServices;
using TalvoNix.DataAccess;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
	[Serializable]
	public class ResourceCost : BusinessObject
	{
		// Variables
		private Resource mResource;
		private double[] mCosts;
		private double[] mSummarizedCosts;
		internal DoubleIndexer mUnitCostIndexer;
		private DoubleIndexer mDeterminantAmountIndexer = null;
		private BoolIndexer mDeterminantBoolIndexer = null;
		private GuidIndexer mDeterminantGuidIndexer = null;
		private bool mNeedToSummarize = false;
		private bool mIgnoreIndexerChangedEvents = false;
		private const string BLANK_STRING = null;

		// Constructors
		/// <summary>
		/// This constructor is for the XMLSerializer
		/// </summary>
		protected internal ResourceCost()
		{
			Init();
		}

		protected override void Dispose()
		{
			mResource = null;
			mCosts = null;
			mSummarizedCosts = null;
			mUnitCostIndexer.Dispose();
			mUnitCostIndexer = null;
			mDeterminantAmountIndexer.Dispose();
			mDeterminantAmountIndexer = null;
			mDeterminantBoolIndexer.Dispose();
			mDeterminantBoolIndexer = null;
			mDeterminantGuidIndexer.Dispose();
			mDeterminantGuidIndexer = null;

			base.Dispose();
		}

		/// <summary>
		/// Constructor called by ResourceCostFactory
		/// </summary>
		/// <param name="job"></param> <see cref="Job"/>
		protected internal ResourceCost(Job job, ResourceCostFactory factory) : base(job, factory)
		{
		}

		protected internal ResourceCost(Job job, Resource resource, int scale, ResourceCostFactory factory) : base(job, factory)
		{
			BeginEdit();
			this.Resource = resource;
			this.Scale = scale;

			// Set the tax bool on taxed resources to true
			if (this.Resource is TaxedResource) {
				((TaxedResource)this.Resource).IsTaxStandard = true;
			}
			EndEdit();
		}

		/// <summary>
		/// Constructor called by ResourceFactory
		/// </summary>
		/// <param name="job"></param> <see cref="Job"/>
		/// <param name="columnValues"></param> column1-value1, column2-value2, etc.
		protected internal ResourceCost(Job job, object[] columnValues, ResourceCostFactory factory) : 
			base(job, columnValues, factory)
		{
		}

		public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned, string parentColumnName, BusinessObject newParent)
		{
			return (ResourceCost) base.CloneTo (job, isMove, out cloned, parentColumnName, newParent);
		}

		/// <summary>
		/// Get the type of the record dialog controller</summary>
		public override Type GetRecordDialogControllerType()
		{
			return typeof(ResourceRecordDialogController);
		}

		/// <summary>
		/// Return the constructor arguments for the ResourceRecordDialogController</summary>
		public override object[] GetRecordDialogControllerArguments()
		{
			if (this.Resource == null)
				return null;
			else
				return this.Resource.GetRecordDialogControllerArguments();
		}

		protected override void Init()
		{
			mUnitCostIndexer = new DoubleIndexer(this, "_UnitCost@", 103, true);
			mUnitCostIndexer.ValueChanged += new IndexedValueChangedEventHandler(HandleUnitCostChanged);
			mDeterminantAmountIndexer = new DoubleIndexer(this, "_DeterminantAmount@", 32, true);
			mDeterminantAmountIndexer.ValueChanged += new IndexedValueChangedEventHandler(HandleDeterminantAmountChanged);
			mDeterminantBoolIndexer = new BoolIndexer(this, "_DeterminantBool@", 62);
			mDeterminantBoolIndexer.ValueChanged += new IndexedValueChangedEventHandler(HandleDeterminantBoolChanged);
			mDeterminantGuidIndexer = new GuidIndexer(this, "_DeterminantGuid@", 3);
			mDeterminantGuidIndexer.ValueChanged += new IndexedValueChangedEventHandler(HandleDeterminantGuidChanged);
		}

		protected override void SetDefaultValues()
		{
			try {
				BeginEdit();

				// Initialize all the unit costs to 0
				for (int index = 0; index < CostCategoryManager.NumberOfCostCategories; ++index) {
					SetColumnValueDirect("_UnitCost@" + index, 0.0);
				}

				// Since all costs are now 0, we don't need to summarize

				base.SetDefaultValues();
				EndEdit();
			}
			catch (Exception e) {
				LogManager.Log(e);
				throw;
			}
		}

		public override int CompareTo(object obj)
		{
			int sortValue = -1;

			if (obj is ResourceCost) {
				sortValue = this.ResourceUID.CompareTo(((ResourceCost) obj).ResourceUID);
				// If we have the same resource, then sort on the scale
				if (sortValue == 0) {
					sortValue = Scale.CompareTo(((ResourceCost) obj).Scale);
				}
			}

			return sortValue;
		}

		#region "Reusing previously added rates"
		public override BusinessObject GetLikeInstance(Job job, BusinessObject newParent)
		{
			ResourceCost newResourceCost = null;

			if (((ResourceCostFactory) mFactory).GetLikeInstanceEnabled == true){

				Resource r = ResourceFactory.GetFactory().GetResource(newParent.JobAttachedTo, newParent.UID);
				if (r != null) {
					newResourceCost = (ResourceCost) ((ResourceCostFactory) mFactory).GetResourceCost(job, r, this.Scale);
				}
			}

			return newResourceCost;
		}

		public override Type GetRecordDialogType()
		{
			return null;
		}
		#endregion

		/// <summary>
		/// Can this object be deleted from the view the user is currently in</summary>
		public override bool CanBeDeleted{
			get		{return false;}
		}

		/// <summary>
		/// Produce more user friendly ToString() method</summary>
		public override string ToString()
		{
			if (this.Resource == null)
				return string.Format("Resource Rate ''");
			else {
				return string.Format("{0}{1}", this.Resource, (this.Resource.NumberOfScales == 1) ? string.Empty :
																	  string.Format("Scale {0}", this.Scale));
			}
		}

		/// <summary>
		/// For resource costs, some fields (like productivity factor) only make sense in certain in situations.
		/// For example, lump sum resources can't have productivity factors since no wages are used to
		/// complete the job.  These fields should be blank (i.e. DBNull.Value) if the
		/// resource does not support them.
		/// Override this so that only the resource costs that can have these fields get them in the
		/// browser and resource selection list views.
		/// </summary>
		protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
		{
			if (!IsSeekingFilterValue) {
				if (columnName == "WastePercent" && this.Resource != null && this.Resource.CanHaveWaste == false)
					return null;
				if (columnName == "ProductivityFactor" && this.Resource != null && this.Resource.CanHaveProductivityFactor == false)
					return null;
			}

			if (columnName.StartsWith("_UnitCost@"))
				return GetDisplayedUnitCostValue(UnitCost[info.mIndex]);
			else
				return base.GetDisplayColumnValueEx(info, columnName);
		}

		#region "IHasCurrency implementation"
		/// <summary>
		/// Returns the business object that provides the units of measure this resource cost will
		/// use in calculations.
		/// </summary>
		public override BusinessObject DefaultUnitOfMeasureProvider {
			get { return this.Resource; }
		}

		/// <summary>
		/// Returns the business object that provides the currency this resource cost will
		/// use in calculations.
		/// </summary>
		public override BusinessObject DefaultCurrencyProvider {
			get { return this.Resource; }
		}

		[DatabaseColumn("ChargeRate", SqlDbType.Float, 8, FieldFormat=FieldFormat.Currency, IsDatabaseColumn=false, IsReadOnly=true, IsDisplayedInLookUpEdit=false)]
		[ViewDependentColumn("ChargeRate", ViewDependency.UnitOfMeasure, IsUnitValue=true)]
		public UnitQuantity ChargeRate
		{
			get {
				return this.Resource.GetColumnUnitQuantity("ChargeRate" + Scale);
			}

			set {
				ResourceFactory.GetFactory().GetColumnInfo("ChargeRate" + Scale).SetPropertyOnBusinessObject(this.Resource, value);
			}
		}

		[DatabaseColumn("BillingRate", SqlDbType.Float, 8, FieldFormat=FieldFormat.Currency, IsDatabaseColumn=false, IsDisplayedInLookUpEdit=false)]
		[ViewDependentColumn("BillingRate", ViewDependency.UnitOfMeasure, IsUnitValue=true)]
		public UnitQuantity BillingRate
		{
			get {
				return this.Resource.GetColumnUnitQuantity("BillingRate" + Scale);
			}

			set {
				ResourceFactory.GetFactory().GetColumnInfo("BillingRate" + Scale).SetPropertyOnBusinessObject(this.Resource, value);
			}
		}

		[DatabaseColumn("BillingRateMarkup", SqlDbType.Float, 8, FieldFormat=FieldFormat.Currency, IsDatabaseColumn=false, IsDisplayedInLookUpEdit=false)]
		[ViewDependentColumn("BillingRateMarkup", ViewDependency.UnitOfMeasure, IsUnitValue=true)]
		public UnitQuantity BillingRateMarkup
		{
			get {
				return this.Resource.GetColumnUnitQuantity("BillingRateMarkup" + Scale);
			}

			set {
				ResourceFactory.GetFactory().GetColumnInfo("BillingRateMarkup" + Scale).SetPropertyOnBusinessObject(this.Resource, value);
			}
		}

		[DatabaseColumn("BillingRateMarkupPercent", SqlDbType.Float, 8, FieldFormat=FieldFormat.Currency, DecimalPrecision=DecimalPrecision.WastePercent, IsDatabaseColumn=false, IsDisplayedInLookUpEdit=false)]
		public double BillingRateMarkupPercent
		{
			get {
				return this.Resource.GetColumnDouble("BillingRateMarkupPercent" + Scale);
			}

			set {
				ResourceFactory.GetFactory().GetColumnInfo("BillingRateMarkupPercent" + Scale).SetPropertyOnBusinessObject(this.Resource, value);
			}
		}

		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName="TalvoNix.UnitConversionServices.CurrencyFactory", IsDatabaseColumn=false, IsNullAllowed=false, IsCurrencyColumn=true)]
		public override Guid CurrencyUID
		{
			get {return this.Resource.CurrencyUID;}

			set {/* Do nothing -- can't edit this from the ResourceCost. */}
		}
		#endregion

		/// <summary>
		/// Returns the business object that provides the custom units of measure this resource will use in calculations.
		///</summary>
		/// <param name="columnName">Column to get the UOM provider for. Can be null if there aren't any custom UOMs for the type of resource.</param>
		/// <returns>A <see cref="BusinessObject">BusinessObject</see> that can provide a UOM.</returns>
		public override BusinessObject GetUnitOfMeasureProvider(string columnName)
		{
			if (columnName == "FuelConsumption" && this.Resource is IEquipmentResource && this.Resource.FuelCost != null) {
				return this.Resource.FuelCost;
			}
			else {
				return this.DefaultUnitOfMeasureProvider;
			}
		}

		/// <summary>
		/// Update the security fields of the passed-in BusinessObject based on the passed-in
		/// user and time values.  This method updates the LastChanged, ChangedBy, and
		/// ChangedSummary fields.
		/// </summary>
		/// <param name="userName">User to update the ChangedBy to.</param>
		/// <param name="time">Time to update the LastChanged field to.</param>
		public override void UpdateSecurityFields(string userName, DateTime time)
		{
			if (this.Resource != null) {
				this.Resource.UpdateSecurityFields(userName, time);
			}
		}

		#region "Total Costs"
		public double GetTotalCost(int costCategoryIndex)
		{
			throw new InvalidOperationException("Total costs not supported by ResourceCost");
		}

		public void SetTotalCost(int costCategoryIndex, double newCost)
		{
			throw new InvalidOperationException("Total costs not supported by ResourceCost");
		}
		#endregion

		[DatabaseColumn("ResourceTypeString", SqlDbType.NVarChar, 60, HumanReadableIndex=0.0f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="")]
		public string ResourceTypeString {
			get {return (this.Resource != null) ? this.Resource.ReadableName : null;}
		}

		[DatabaseColumn("ResourceFileString", SqlDbType.NVarChar, 50, HumanReadableIndex=0.6f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="ResourceFileUID")]
		public string ResourceFileString {
			get {return (this.Resource != null && this.Resource.ResourceFileUID != Guid.Empty) ? this.Resource.ResourceFile.Description : null;}
		}

		[DatabaseColumn("ResourceDescription", SqlDbType.NVarChar, 1000, HumanReadableIndex=0.7f, IsDatabaseColumn=false, IsReadOnly=true, UseMemoEditor=false, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="Description")]
		public string ResourceDescription {
			get {return (this.Resource != null) ? this.Resource.Description : null;}
		}

		[DatabaseColumn("OrganizationalCategoryString", SqlDbType.NVarChar, 50, HumanReadableIndex=0.71f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="OrganizationalCategoryUID")]
		public string OrganizationalCategoryString {
			get {return (this.Resource != null && this.Resource.OrganizationalCategoryUID != Guid.Empty) ? this.Resource.OrganizationalCategory.Description : null;}
		}
		
		[DatabaseColumn("GeographicAreaString", SqlDbType.NVarChar, 50, HumanReadableIndex=0.72f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="GeographicAreaUID")]
		public string GeographicAreaString {
			get {return (this.Resource != null && this.Resource.GeographicAreaUID != Guid.Empty) ? this.Resource.GeographicArea.Description : null;}
		}
		
		[DatabaseColumn("WageZoneString", SqlDbType.NVarChar, 50, HumanReadableIndex=0.73f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="WageZoneUID")]
		public string WageZoneString {
			get {return (this.Resource != null && this.Resource.WageZoneUID != Guid.Empty) ? this.Resource.WageZone.Description : null;}
		}
		
		[DatabaseColumn("QuoteGroupString", SqlDbType.NVarChar, 50, HumanReadableIndex=0.731f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="QuoteGroupUID")]
		public string QuoteGroupString {
			get {return (this.Resource != null && this.Resource.QuoteGroupUID != Guid.Empty) ? this.Resource.QuoteGroup.Description : null;}
		}
		
		[DatabaseColumn("QuotedCompanyName", SqlDbType.NVarChar, 200, HumanReadableIndex=0.732f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="QuotedCompanyName")]
		public string QuotedCompanyName
		{
			get {return (this.Resource != null) ? this.Resource.QuotedCompanyName : null;}
		}

		[DatabaseColumn("AccountCodeString", SqlDbType.NVarChar, 50, HumanReadableIndex=0.7391f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="AccountUID")]
		public string AccountCodeString {
			get {return (this.Resource != null && this.Resource.AccountUID != Guid.Empty) ? this.Resource.Account.Code : null;}
		}

		[DatabaseColumn("CostDriverString", SqlDbType.NVarChar, 50, HumanReadableIndex=0.7392f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="CostDriverUID")]
		public string CostDriverString {
			get {return (this.Resource != null && this.Resource.CostDriverUID != Guid.Empty) ? this.Resource.CostDriver.Description : null;}
		}

		[DatabaseColumn("CostCurveString", SqlDbType.NVarChar, 50, HumanReadableIndex=0.7393f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="CostCurveUID")]
		public string CostCurveString {
			get {return (this.Resource != null && this.Resource.CostCurveUID != Guid.Empty) ? this.Resource.CostCurve.Description : null;}
		}
		
		[DatabaseColumn("Tag1String", SqlDbType.NVarChar, 260, HumanReadableIndex=0.74f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="Tag1UID")]
		public string Tag1String {
			get {return (this.Resource != null && this.Resource.Tag1UID != Guid.Empty) ? this.Resource.Tag1.Code : null;}
		}
		
		[DatabaseColumn("Tag2String", SqlDbType.NVarChar, 260, HumanReadableIndex=0.75f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="Tag2UID")]
		public string Tag2String {
			get {return (this.Resource != null && this.Resource.Tag2UID != Guid.Empty) ? this.Resource.Tag2.Code : null;}
		}
		
		[DatabaseColumn("Tag3String", SqlDbType.NVarChar, 260, HumanReadableIndex=0.76f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="Tag3UID")]
		public string Tag3String {
			get {return (this.Resource != null && this.Resource.Tag3UID != Guid.Empty) ? this.Resource.Tag3.Code : null;}
		}
		
		[DatabaseColumn("FuelType", SqlDbType.NVarChar, 50, HumanReadableIndex=0.77f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="FuelCostUID")]
		public string FuelType {
			get {
				if (this.Resource is IEquipmentResource) {
					return (this.Resource.FuelCostUID != Guid.Empty) ? this.Resource.FuelCost.Type : UIContent.LookupResourceFuelPlugged;
				}
				else {
					return null;
				}
			}
		}
		
		[DatabaseColumn("FuelConsumption", SqlDbType.Float, 8, HumanReadableIndex=0.78f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="FuelConsumption")]
		[ViewDependentColumn("FuelConsumption", ViewDependency.FuelType)]
		public Quantity FuelConsumption {
			get {
				return (this.Resource != null && this.Resource is IEquipmentResource) ? this.Resource.FuelConsumption : null;
			}
		}
		
		[DatabaseColumn("FuelTypeUnitOfMeasureName", SqlDbType.NVarChar, 110, HumanReadableIndex=0.79f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="FuelTypeUnitOfMeasureName")]
		public string FuelTypeUnitOfMeasureName {
			get {return (this.Resource != null) ? this.Resource.FuelTypeUnitOfMeasureName : null;}
		}

		[DatabaseColumn("FuelAccountCodeString", SqlDbType.NVarChar, 50, HumanReadableIndex=0.7901f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="FuelAccountUID")]
		public string FuelAccountCodeString {
			get {return (this.Resource != null && this.Resource.FuelAccountUID != Guid.Empty) ? this.Resource.GetColumnValueText("FuelAccountUID") : null;}
		}
		
		[DatabaseColumn("UtilizationCount", SqlDbType.Float, 8, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.7905f, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UtilizationCount")]
		[ViewDependentColumn("UtilizationCount", ViewDependency.FuelType)]
		public Quantity UtilizationCount
		{
			get {return (this.Resource != null) ? this.Resource.UtilizationCount : null;}
		}

		[DatabaseColumn("UtilizedDays", SqlDbType.Float, 8, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.791f, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UtilizedDays")]
		public double UtilizedDays
		{
			get {return (this.Resource != null && this.Resource is IEquipmentResource) ? this.Resource.UtilizedDays : 0.0;}
		}

		[DatabaseColumn("UtilizedWeeks", SqlDbType.Float, 8, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.792f, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UtilizedWeeks")]
		public double UtilizedWeeks
		{
			get {return (this.Resource != null  && this.Resource is IEquipmentResource) ? this.Resource.UtilizedWeeks : 0.0;}
		}

		[DatabaseColumn("UtilizedMonths", SqlDbType.Float, 8, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.793f, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UtilizedMonths")]
		public double UtilizedMonths
		{
			get {return (this.Resource != null && this.Resource is IEquipmentResource) ? this.Resource.UtilizedMonths : 0.0;}
		}

		[DatabaseColumn("UtilizedYears", SqlDbType.Float, 8, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.794f, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UtilizedYears")]
		public double UtilizedYears
		{
			get {return (this.Resource != null && this.Resource is IEquipmentResource) ? this.Resource.UtilizedYears : 0.0;}
		}

		[DatabaseColumn("UnitOfMeasureString", SqlDbType.NVarChar, 50, HumanReadableIndex=1000f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UnitOfMeasureUID")]
		public string UnitOfMeasureString {
			get {return (this.Resource != null && Guid.Empty.Equals(this.Resource.UnitOfMeasureUID) == false) ? this.Resource.UnitOfMeasure.Name : null;}
		}

		[DatabaseColumn("DefaultQuantity", SqlDbType.Float, 8, HumanReadableIndex=1000.1f, IsDatabaseColumn=false, IsReadOnly=true, DecimalPrecision=DecimalPrecision.Quantity, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="DefaultQuantity")]
		public double DefaultQuantity
		{
			get {return (this.Resource != null) ? this.Resource.DefaultQuantity.DisplayValue : 0;}
		}

		[DatabaseColumn("WastePercent", SqlDbType.Float, 8, HumanReadableIndex=1000.12f, IsDatabaseColumn=false, IsReadOnly=true, DecimalPrecision=DecimalPrecision.WastePercent)]
		public double WastePercent
		{
			get {return (this.Resource != null) ? this.Resource.WastePercent : 0;}
		}

		[DatabaseColumn("ProductivityFactor", SqlDbType.Float, 8, HumanReadableIndex=1000.13f, IsDatabaseColumn=false, IsReadOnly=true, DecimalPrecision=DecimalPrecision.ProductiveFactor)]
		public double ProductivityFactor
		{
			get {return (this.Resource != null) ? this.Resource.ProductivityFactor : 1.0;}
		}

		[DatabaseColumn("CurrencyString", SqlDbType.NVarChar, 50, HumanReadableIndex=1000.15f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="CurrencyUID")]
		public string CurrencyString {	// Don't rename -- used in resource billing report
			get {return (this.Resource != null && Guid.Empty.Equals(this.Resource.DisplayedCurrencyUID) == false) ? this.Resource.DisplayedCurrency.Name : null;}
		}

		[DatabaseColumn("MinorityGoalAllowance", SqlDbType.Float, 8, HumanReadableIndex=1000.21f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="MinorityGoalAllowance")]
		public double MinorityGoalAllowance
		{
			get {return (this.Resource != null) ? this.Resource.MinorityGoalAllowance : 0;}
		}

		[DatabaseColumn("IsTaxStandard", SqlDbType.Bit, 1, HumanReadableIndex=1000.3f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="IsTaxStandard")]
		public virtual bool IsTaxStandard {
			get {return (this.Resource != null) ? this.Resource.IsTaxStandard : false;}
		}

		[DatabaseColumn("SalesTaxRate", SqlDbType.Float, 8, HumanReadableIndex=1000.4f, IsDatabaseColumn=false, IsReadOnly=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="SalesTaxRate")]
		public virtual double SalesTaxRate
		{
			get {return (this.Resource != null) ? this.Resource.SalesTaxRate : 0.0;}
		}

		[DatabaseColumn("UserField1", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.801f, IsHyperlinkingAllowed=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UserField1")]
		public string UserField1 {
			get {return (this.Resource != null) ? this.Resource.UserField1 : null;}
		}

		[DatabaseColumn("UserField2", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.802f, IsHyperlinkingAllowed=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UserField2")]
		public string UserField2 {
			get {return (this.Resource != null) ? this.Resource.UserField2 : null;}
		}

		[DatabaseColumn("UserField3", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.803f, IsHyperlinkingAllowed=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UserField3")]
		public string UserField3 {
			get {return (this.Resource != null) ? this.Resource.UserField3 : null;}
		}

		[DatabaseColumn("UserField4", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.804f, IsHyperlinkingAllowed=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UserField4")]
		public string UserField4 {
			get {return (this.Resource != null) ? this.Resource.UserField4 : null;}
		}

		[DatabaseColumn("UserField5", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.805f, IsHyperlinkingAllowed=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UserField5")]
		public string UserField5 {
			get {return (this.Resource != null) ? this.Resource.UserField5 : null;}
		}

		[DatabaseColumn("UserField6", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.806f, IsHyperlinkingAllowed=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UserField6")]
		public string UserField6 {
			get {return (this.Resource != null) ? this.Resource.UserField6 : null;}
		}

		[DatabaseColumn("UserField7", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.807f, IsHyperlinkingAllowed=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UserField7")]
		public string UserField7 {
			get {return (this.Resource != null) ? this.Resource.UserField7 : null;}
		}

		[DatabaseColumn("UserField8", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.808f, IsHyperlinkingAllowed=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UserField8")]
		public string UserField8 {
			get {return (this.Resource != null) ? this.Resource.UserField8 : null;}
		}

		[DatabaseColumn("UserField9", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.809f, IsHyperlinkingAllowed=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UserField9")]
		public string UserField9 {
			get {return (this.Resource != null) ? this.Resource.UserField9 : null;}
		}

		[DatabaseColumn("UserField10", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.81f, IsHyperlinkingAllowed=true, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="UserField10")]
		public string UserField10 {
			get {return (this.Resource != null) ? this.Resource.UserField10 : null;}
		}

		[DatabaseColumn("Notes", SqlDbType.NVarChar, 4000, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.811f, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="Notes")]
		public string Notes {
			get {return (this.Resource != null) ? this.Resource.Notes : null;}
		}

		[DatabaseColumn("SourceJobCode", SqlDbType.NVarChar, 200, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.812f, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory")]
		public string SourceJobCode {
			get {return (this.Resource != null) ? this.Resource.SourceJobCode : null;}
		}

		[DatabaseColumn("SourceSystemName", SqlDbType.NVarChar, 200, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.813f, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory")]
		public string SourceSystemName {
			get {return this.Resource?.SourceSystemName;}
		}

		[DatabaseColumn("LastChanged", SqlDbType.DateTime, 8, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.814f, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="LastChanged")]
		public DateTime LastChanged {
			get {return (this.Resource != null) ? this.Resource.LastChanged : DataAccessManager.EmptyDateTime;}
		}

		[DatabaseColumn("LastChangedBy", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true, HumanReadableIndex=0.815f, CaptionFactoryName="TalvoNix.ResourceServices.ResourceFactory", CaptionColumnName="LastChangedBy")]
		public string LastChangedBy {
			get {return (this.Resource != null) ? this.Resource.LastChangedBy : null;}
		}

		#region "Database Property Columns"
		[DatabaseColumn("WageScale", SqlDbType.Int, 4, HumanReadableIndex=0.5f, IsReadOnly=true)]
		public int Scale {
			get {return GetColumnInt("WageScale");}
			set {SetColumnValueDirect("WageScale", value);}
		}

		[DatabaseColumn("Flags", SqlDbType.Int, 4)]
		public int Flags {
			get {return GetColumnInt("Flags");}
			set {SetColumnValueDirect("Flags", value);}
		}

		[DatabaseColumn("DateBegin", SqlDbType.DateTime, 8)]
		public DateTime DateBegin {
			get {return GetColumnDateTime("DateBegin");}
			set {SetColumnValueDirect("DateBegin", value);}
		}

		[DatabaseColumn("DateEnd", SqlDbType.DateTime, 8)]
		public DateTime DateEnd {
			get {return GetColumnDateTime("DateEnd");}
			set {SetColumnValueDirect("DateEnd", value);}
		}
		#endregion

		#region "Column helpers"
		/// <summary>The database column ID associated with this field. Do not edit this property.</summary>
		[DatabaseColumn("ResourceUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex=0.3f, IsReadOnly=true, IsDisplayField=true, FactoryName="TalvoNix.ResourceServices.ResourceFactory", IsMainRelation=true)]
		public Guid ResourceUID
		{
			get { return GetColumnGuid("ResourceUID"); }
			set {
				SetColumnValueDirect("ResourceUID", value);
				mResource = null;
			}
		}

		/// <summary>
		/// This 'helper' returns the Resource ResourceCost is attached to and also fixes the underlying resourceUID property if
		/// it has been changed. It will NOT fix the resource UID on the underlying REsourceCost object except when the ResourceCost's
		/// resources are accessed. This is to maintain the performance if the ResourceCosts are not used.
		/// </summary>
		public Resource Resource
		{
			get {
				if (!IsDeleted) {
					Guid newResourceUID = ResourceUID;
					if ((mResource == null && newResourceUID != Guid.Empty) ||
						(mResource != null && !mResource.UID.Equals(newResourceUID)))
					{
						mResource = ResourceFactory.GetFactory().GetResource(mJob, newResourceUID);
					}
				}
				return mResource;
			}
			set {
				if (value != null) {
					this.ResourceUID = value.UID;
				}
				else {
					this.ResourceUID = Guid.Empty;
				}
			}
		}
		#endregion

		/// <summary>
		/// This indexer handles all the ResourceCost Costs.
		/// </summary>
		/// <returns>(Recall all enums are internally 0 based indices)</returns>
		[DatabaseColumn("_UnitCost@", SqlDbType.Float, 8, NumberOfIndices=103, HumanReadableIndex=1.0f, DecimalPrecision=DecimalPrecision.PricePerUnit, FieldFormat=FieldFormat.Currency)]
		[ViewDependentColumn("_UnitCost@", ViewDependency.UnitOfMeasure, IsUnitValue=true, NumberOfIndices=103)]
		public DoubleIndexer UnitCost	// Same name as Resource
		{
			get {return mUnitCostIndexer;}
		}

		private void HandleUnitCostChanged(Object sender, IndexedValueChangedEventArgs e)
		{
			if (!mIgnoreIndexerChangedEvents) {
				Resource r = this.Resource;

				// Set the resource as edited
				if (!IsEditInProgress) {
					this.BeginEdit();

					CostCategory parent = CostCategoryManager.GetCostCategory(e.Index);
					if (parent.Other != null) {
						// This category has an other element associated with it.
						// Enforce the rules associated with it.
						// The "Other" only holds a cost if other child categories of the parent are 0 value.
						ClearChildCosts(parent);

						UnitCost[parent.Other.Index, true] = (double) e.NewValue;
					}

					// Also update the resource
					if (r != null) {
						r.HandleUnitCostChanged(this.Scale, e.Index, (double) e.NewValue);
					}

					// Summarize must be done after the resources HandleUnitCostChanged was called
					this.SummarizeCosts();
					this.EndEdit();
				}
				else {
					// Also update the resource
					if (r != null) {
						// Let the resource deal with the edit
						this.SummarizeCosts();
						r.HandleUnitCostChanged(this.Scale, e.Index, (double) e.NewValue);
					}
				}
			}
		}

		private void ClearChildCosts(CostCategory parent)
		{
			this.ClearChildCosts(parent, false);
		}

		/// <summary>
		/// Clears all the child costs
		/// </summary>
		protected internal void ClearChildCosts(CostCategory parent, bool direct)
		{
			// When clearing the child, also have all the grand child costs set to 0 (recursive call)
			foreach (CostCategory childCat in parent.Children) {
				this.UnitCost[childCat.Index, direct] = 0;
				if (this.Resource != null) {
					this.Resource.HandleCategoryCleared(this.Scale, childCat);
				}
				ClearChildCosts(childCat);
			}
		}

		public override void EndEditEx() {
			// Can't end edits on the ResourceCost object if it is on a secondary thread --
			// Only the thread of execution that created this BusinessObject can alter it or
			// any of its indexers.
			if (BusinessObjectFactory.IsBusinessObjectThread) {
				// <<<HACK>>>
				// End the edit on the resource.
				// This is a hack because this resource cost was optimized
				// out of memory.
				Resource r = Resource;
				if (r != null) {	// Maintenance package may have this in an invalid state
					r.HandleCostEdited(Scale);
				}
				// <</HACK>>

				// Summarize costs if there was a change to one of the unit costs
				if (this.mNeedToSummarize)
				{
					// summarize the costs if necessary
					this.SummarizeCosts(true);
					this.mNeedToSummarize = false;
				}

				base.EndEditEx();

				// This must occur AFTER base.EndEdit because when HandleCostEdited is called
				// it will raise an event that causes a cache operation that expects to be able
				// to save the resource cost on the other thread
				if (r != null) {
					if (Scale == 1 && r.IsAwarded == false)	{
						// Set the resource's unit cost for the purposes of snapshots
						r.UnitCost = (UnitQuantity) r.CreateViewDependentValue("UnitCost", UnitCost[0], ViewDependentValueType.UnitOfMeasure);
					}

					r.RefreshBillingInfo();
				}
			}
		}

		protected internal void SummarizeCosts()
		{
			SummarizeCosts(false);
		}

		protected internal void SummarizeCosts(bool force)
		{
			Resource r = this.Resource;

			if ((IsEditInProgress && !force) || (r == null))
			{
				// the rate summary is done when the object is no longer being edited or if
				// we are loading (which causes a seek on the object in IsLinkedToResource).
				this.mNeedToSummarize = true;
				return;
			}
			// get all the contributed cost categories that are linked to the resource
			ArrayList catColl = r.GetCostCategoriesContributedTo();

			// initialize the arrays
			CostCategoryManager.InitializeCostsArray(ref this.mCosts);
			CostCategoryManager.InitializeCostsArray(ref this.mSummarizedCosts);

			foreach (CostCategory cat in catColl) {
				this.mCosts[cat.Index] = this.UnitCost[cat.Index];
			}

			CostCategoryManager.Summarize(mCosts, mSummarizedCosts);

			// keep the difference for the user
			foreach (CostCategory cat in catColl) {

				// update the inherited categories
				if (this.mCosts[cat.Index] != mSummarizedCosts[cat.Index]) {
					this.UnitCost[cat.Index,true] = this.mSummarizedCosts[cat.Index];
				}
			}
		}

		#region "Determinant indexers"
		/// <summary>
		/// Gets the amount input -- amount used to determine how much is consumed.
		/// </summary>
		[DatabaseColumn("_DeterminantAmount@", SqlDbType.Float, 8, NumberOfIndices=32)]
		public DoubleIndexer DeterminantAmount {
			get {return mDeterminantAmountIndexer;}
		}

		private void HandleDeterminantAmountChanged(Object sender, IndexedValueChangedEventArgs e) {
			if (!mIgnoreIndexerChangedEvents) {
				Resource r = this.Resource;

				if (r != null) {
					this.BeginEdit();
					r.HandleAmountDeterminantChanged(this.Scale, e.Index, (double) e.NewValue);
					this.EndEdit();
				}
				// Don't end info change on the resource -- it will be done by the resource as necessary
			}
		}

		/// <summary>
		/// Gets the bool input (used to determine whether to use a value).
		/// </summary>
		[DatabaseColumn("_DeterminantBool@", SqlDbType.Bit, 1, NumberOfIndices=62)]
		public BoolIndexer DeterminantBool {
			get {return mDeterminantBoolIndexer;}
		}

		private void HandleDeterminantBoolChanged(Object sender, IndexedValueChangedEventArgs e) {
			if (!mIgnoreIndexerChangedEvents) {
				Resource r = this.Resource;

				if (r != null) {
					this.BeginEdit();
					r.HandleBoolDeterminantChanged(this.Scale, e.Index, (bool) e.NewValue);
					this.EndEdit();
				}
				// Don't end info change on the resource -- it will be done by the resource as necessary
			}
		}

		/// <summary>
		/// Gets the Guid input (used for items which take a choice).
		/// </summary>
		[DatabaseColumn("_DeterminantGuid@", SqlDbType.UniqueIdentifier, 16, NumberOfIndices=3)]
		public GuidIndexer DeterminantGuid {
			get {return mDeterminantGuidIndexer;}
		}

		private void HandleDeterminantGuidChanged(Object sender, IndexedValueChangedEventArgs e) {
			if (!mIgnoreIndexerChangedEvents) {
				Resource r = this.Resource;

				if (r != null) {
					this.BeginEdit();
					r.HandleGuidDeterminantChanged(this.Scale, e.Index, (Guid) e.NewValue);
					this.EndEdit();
				}
				// Don't end info change on the resource -- it will be done by the resource as necessary
			}
		}
		#endregion

		#region "Snap Shots"
		public override bool UseSnapshots {
			get {
				return true;
			}
		}

		protected override void RestoreSnapshotEx(Guid snapshotId) {
			this.mIgnoreIndexerChangedEvents = true;

			base.RestoreSnapshotEx (snapshotId);

			// Remember that the resource should end edit at the end of restore snapshot
			this.mIgnoreIndexerChangedEvents = false;
		}
		#endregion

		/// <summary>Can users edit a given cell on the screen ?</summary>
		/// <param name="columnName">Column name.</param>
		/// <param name="inputSource">Input source: this is a hint to read-only status. Sometimes column values can be programmatically changed even if column is read-only (i.e. during table recalculation). To ignore view dependency rules, pass in InputSource.Database.</param>
		/// <returns>true if the cell is read-only</returns>
		public override bool IsColumnReadOnly(string columnName, InputSource inputSource) {
			if ("_UnitCost@0" == columnName) {
				return true;

			}
			else if (columnName.StartsWith("_UnitCost@")) {	// Test this last since it is so broad
				// Don't let them edit the unit cost if it doesn't contribute
				// to any cost categories of this resource.
				Resource parent = this.Resource;
				if (parent != null) {		// Will always be null when reading from the database for the first time.
					int costIndex = int.Parse(columnName.Substring(10));
					if (parent.mCostCatIndicesContributedTo.BinarySearch(costIndex) < 0) {
						// Can't edit this cost because it doesn't go to any cost categories
						return true;
					}
					else {
						// Don't let them edit it if it is auto-calculated.
						// Wage rates don't have the base cost unit cost enterable if the scale is not the
						// base scale (scale > 1) -- it is an auto calculated property.
						if (Scale > 1 && parent is LaborResource && costIndex == LaborResource.BaseCostIndex && parent.IsUsingWageScaleFactors) {
							return true;
						}
						// Equipment resources don't always let the non-hourly pay period values to be changed
						else if (parent is IEquipmentResource && parent.IsNonHourlyPeriodEnabled && parent.IsPeriodTypeAwareCategory(CostCategoryManager.GetCostCategory(costIndex))) {
							return true;
						}
					}
				}
			}

			return base.IsColumnReadOnly (columnName, inputSource);
		}
	}
}
