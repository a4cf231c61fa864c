#pragma warning disable 1591

namespace SyncProxy {
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class JobProperties {
        
        private ObjectReference architectRefField;

        private System.Nullable<System.DateTime> bidDateField;

        private bool bidDateFieldSpecified;

        private string bidLocationField;

        private System.Nullable<System.DateTime> bidTimeField;

        private bool bidTimeFieldSpecified;

        private BillingMarkupJobProperties billingMarkupField;

        private ObjectReference certificationAuthorityRefField;

        private System.Nullable<bool> changeDaysWhenManCountChangesField;

        private bool changeDaysWhenManCountChangesFieldSpecified;

        private string cityField;

        private System.Nullable<double> contractDurationField;

        private bool contractDurationFieldSpecified;

        private string countryField;

        private string countyField;

        private System.Nullable<double> dBEField;

        private bool dBEFieldSpecified;

        private System.Nullable<double> daysPerWeekField;

        private bool daysPerWeekFieldSpecified;

        private ObjectReference defaultCurrencyRefField;

        private string descriptionField;

        private ObjectReference engineerRefField;

        private ObjectReference estimatorRefField;

        private ForecastJobProperties forecastField;

        private System.Nullable<ForecastProfitType> forecastProfitTypeField;

        private bool forecastProfitTypeFieldSpecified;

        private System.Nullable<IndirectCostsSpreadType> indirectCostsSpreadTypeField;

        private bool indirectCostsSpreadTypeFieldSpecified;

        private System.Nullable<double> liquidDamagesField;

        private bool liquidDamagesFieldSpecified;

        private string locationField;

        private System.Nullable<bool> lockCostItemsToPayItemField;

        private bool lockCostItemsToPayItemFieldSpecified;

        private System.Nullable<double> mBEField;

        private bool mBEFieldSpecified;

        private System.Nullable<int> maintainCBSLevelField;

        private bool maintainCBSLevelFieldSpecified;

        private System.Nullable<bool> maintainCBSStructureField;

        private bool maintainCBSStructureFieldSpecified;

        private string notesField;

        private System.Nullable<double> oBE1Field;

        private bool oBE1FieldSpecified;

        private System.Nullable<double> oBE2Field;

        private bool oBE2FieldSpecified;

        private string openingTypeField;

        private ObjectReference ownerRefField;

        private System.Nullable<double> ownersEstimateField;

        private bool ownersEstimateFieldSpecified;

        private System.Nullable<double> payHoursPerShiftField;

        private bool payHoursPerShiftFieldSpecified;

        private System.Nullable<double> planHoldersField;

        private bool planHoldersFieldSpecified;

        private string proposalTypeField;

        private ObjectReference rFQContactRefField;

        private System.Nullable<double> shiftsPerDayField;

        private bool shiftsPerDayFieldSpecified;

        private System.Nullable<double> standardTaxField;

        private bool standardTaxFieldSpecified;

        private string stateField;

        private string statusField;

        private string timeMeasureField;

        private System.Nullable<JobTrackingType> trackingTypeField;

        private bool trackingTypeFieldSpecified;

        private string typeField;

        private ObjectReference unitOfMeasureRefField;

        private System.Nullable<int> unitPricePrecisionField;

        private bool unitPricePrecisionFieldSpecified;

        private ObjectReference userTag10RefField;

        private ObjectReference userTag11RefField;

        private ObjectReference userTag12RefField;

        private ObjectReference userTag13RefField;

        private System.Nullable<System.DateTime> userTag14Field;

        private bool userTag14FieldSpecified;

        private System.Nullable<System.DateTime> userTag15Field;

        private bool userTag15FieldSpecified;

        private System.Nullable<System.DateTime> userTag16Field;

        private bool userTag16FieldSpecified;

        private System.Nullable<System.DateTime> userTag17Field;

        private bool userTag17FieldSpecified;

        private System.Nullable<System.DateTime> userTag18Field;

        private bool userTag18FieldSpecified;

        private System.Nullable<System.DateTime> userTag19Field;

        private bool userTag19FieldSpecified;

        private ObjectReference userTag1RefField;

        private string userTag2Field;

        private System.Nullable<System.DateTime> userTag20Field;

        private bool userTag20FieldSpecified;

        private System.Nullable<double> userTag21Field;

        private bool userTag21FieldSpecified;

        private System.Nullable<System.DateTime> userTag22Field;

        private bool userTag22FieldSpecified;

        private System.Nullable<System.DateTime> userTag23Field;

        private bool userTag23FieldSpecified;

        private string userTag24Field;

        private string userTag3Field;

        private string userTag4Field;

        private string userTag5Field;

        private string userTag6Field;

        private string userTag7Field;

        private ObjectReference userTag8RefField;

        private ObjectReference userTag9RefField;

        private System.Nullable<double> wBEField;

        private bool wBEFieldSpecified;

        private System.Nullable<double> wageScale1Field;

        private bool wageScale1FieldSpecified;

        private System.Nullable<double> wageScale2Field;

        private bool wageScale2FieldSpecified;

        private System.Nullable<double> wageScale3Field;

        private bool wageScale3FieldSpecified;

        private System.Nullable<double> workHoursPerShiftField;

        private bool workHoursPerShiftFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public ObjectReference ArchitectRef {
            get {
                return this.architectRefField;
            }
            set {
                this.architectRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public System.Nullable<System.DateTime> BidDate {
            get {
                return this.bidDateField;
            }
            set {
                this.bidDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BidDateSpecified {
            get {
                return this.bidDateFieldSpecified;
            }
            set {
                this.bidDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string BidLocation {
            get {
                return this.bidLocationField;
            }
            set {
                this.bidLocationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<System.DateTime> BidTime {
            get {
                return this.bidTimeField;
            }
            set {
                this.bidTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BidTimeSpecified {
            get {
                return this.bidTimeFieldSpecified;
            }
            set {
                this.bidTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public BillingMarkupJobProperties BillingMarkup {
            get {
                return this.billingMarkupField;
            }
            set {
                this.billingMarkupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public ObjectReference CertificationAuthorityRef {
            get {
                return this.certificationAuthorityRefField;
            }
            set {
                this.certificationAuthorityRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public System.Nullable<bool> ChangeDaysWhenManCountChanges {
            get {
                return this.changeDaysWhenManCountChangesField;
            }
            set {
                this.changeDaysWhenManCountChangesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChangeDaysWhenManCountChangesSpecified {
            get {
                return this.changeDaysWhenManCountChangesFieldSpecified;
            }
            set {
                this.changeDaysWhenManCountChangesFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public System.Nullable<double> ContractDuration {
            get {
                return this.contractDurationField;
            }
            set {
                this.contractDurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContractDurationSpecified {
            get {
                return this.contractDurationFieldSpecified;
            }
            set {
                this.contractDurationFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public string County {
            get {
                return this.countyField;
            }
            set {
                this.countyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public System.Nullable<double> DBE {
            get {
                return this.dBEField;
            }
            set {
                this.dBEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DBESpecified {
            get {
                return this.dBEFieldSpecified;
            }
            set {
                this.dBEFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public System.Nullable<double> DaysPerWeek {
            get {
                return this.daysPerWeekField;
            }
            set {
                this.daysPerWeekField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPerWeekSpecified {
            get {
                return this.daysPerWeekFieldSpecified;
            }
            set {
                this.daysPerWeekFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public ObjectReference DefaultCurrencyRef {
            get {
                return this.defaultCurrencyRefField;
            }
            set {
                this.defaultCurrencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public ObjectReference EngineerRef {
            get {
                return this.engineerRefField;
            }
            set {
                this.engineerRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=16)]
        public ObjectReference EstimatorRef {
            get {
                return this.estimatorRefField;
            }
            set {
                this.estimatorRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public ForecastJobProperties Forecast {
            get {
                return this.forecastField;
            }
            set {
                this.forecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=18)]
        public System.Nullable<ForecastProfitType> ForecastProfitType {
            get {
                return this.forecastProfitTypeField;
            }
            set {
                this.forecastProfitTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ForecastProfitTypeSpecified {
            get {
                return this.forecastProfitTypeFieldSpecified;
            }
            set {
                this.forecastProfitTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public System.Nullable<IndirectCostsSpreadType> IndirectCostsSpreadType {
            get {
                return this.indirectCostsSpreadTypeField;
            }
            set {
                this.indirectCostsSpreadTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IndirectCostsSpreadTypeSpecified {
            get {
                return this.indirectCostsSpreadTypeFieldSpecified;
            }
            set {
                this.indirectCostsSpreadTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public System.Nullable<double> LiquidDamages {
            get {
                return this.liquidDamagesField;
            }
            set {
                this.liquidDamagesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LiquidDamagesSpecified {
            get {
                return this.liquidDamagesFieldSpecified;
            }
            set {
                this.liquidDamagesFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public System.Nullable<bool> LockCostItemsToPayItem {
            get {
                return this.lockCostItemsToPayItemField;
            }
            set {
                this.lockCostItemsToPayItemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LockCostItemsToPayItemSpecified {
            get {
                return this.lockCostItemsToPayItemFieldSpecified;
            }
            set {
                this.lockCostItemsToPayItemFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
        public System.Nullable<double> MBE {
            get {
                return this.mBEField;
            }
            set {
                this.mBEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MBESpecified {
            get {
                return this.mBEFieldSpecified;
            }
            set {
                this.mBEFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=24)]
        public System.Nullable<int> MaintainCBSLevel {
            get {
                return this.maintainCBSLevelField;
            }
            set {
                this.maintainCBSLevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaintainCBSLevelSpecified {
            get {
                return this.maintainCBSLevelFieldSpecified;
            }
            set {
                this.maintainCBSLevelFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=25)]
        public System.Nullable<bool> MaintainCBSStructure {
            get {
                return this.maintainCBSStructureField;
            }
            set {
                this.maintainCBSStructureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaintainCBSStructureSpecified {
            get {
                return this.maintainCBSStructureFieldSpecified;
            }
            set {
                this.maintainCBSStructureFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=26)]
        public string Notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=27)]
        public System.Nullable<double> OBE1 {
            get {
                return this.oBE1Field;
            }
            set {
                this.oBE1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OBE1Specified {
            get {
                return this.oBE1FieldSpecified;
            }
            set {
                this.oBE1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=28)]
        public System.Nullable<double> OBE2 {
            get {
                return this.oBE2Field;
            }
            set {
                this.oBE2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OBE2Specified {
            get {
                return this.oBE2FieldSpecified;
            }
            set {
                this.oBE2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=29)]
        public string OpeningType {
            get {
                return this.openingTypeField;
            }
            set {
                this.openingTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=30)]
        public ObjectReference OwnerRef {
            get {
                return this.ownerRefField;
            }
            set {
                this.ownerRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=31)]
        public System.Nullable<double> OwnersEstimate {
            get {
                return this.ownersEstimateField;
            }
            set {
                this.ownersEstimateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OwnersEstimateSpecified {
            get {
                return this.ownersEstimateFieldSpecified;
            }
            set {
                this.ownersEstimateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=32)]
        public System.Nullable<double> PayHoursPerShift {
            get {
                return this.payHoursPerShiftField;
            }
            set {
                this.payHoursPerShiftField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PayHoursPerShiftSpecified {
            get {
                return this.payHoursPerShiftFieldSpecified;
            }
            set {
                this.payHoursPerShiftFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=33)]
        public System.Nullable<double> PlanHolders {
            get {
                return this.planHoldersField;
            }
            set {
                this.planHoldersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PlanHoldersSpecified {
            get {
                return this.planHoldersFieldSpecified;
            }
            set {
                this.planHoldersFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=34)]
        public string ProposalType {
            get {
                return this.proposalTypeField;
            }
            set {
                this.proposalTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=35)]
        public ObjectReference RFQContactRef {
            get {
                return this.rFQContactRefField;
            }
            set {
                this.rFQContactRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=36)]
        public System.Nullable<double> ShiftsPerDay {
            get {
                return this.shiftsPerDayField;
            }
            set {
                this.shiftsPerDayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShiftsPerDaySpecified {
            get {
                return this.shiftsPerDayFieldSpecified;
            }
            set {
                this.shiftsPerDayFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=37)]
        public System.Nullable<double> StandardTax {
            get {
                return this.standardTaxField;
            }
            set {
                this.standardTaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StandardTaxSpecified {
            get {
                return this.standardTaxFieldSpecified;
            }
            set {
                this.standardTaxFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=38)]
        public string State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=39)]
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=40)]
        public string TimeMeasure {
            get {
                return this.timeMeasureField;
            }
            set {
                this.timeMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=41)]
        public System.Nullable<JobTrackingType> TrackingType {
            get {
                return this.trackingTypeField;
            }
            set {
                this.trackingTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TrackingTypeSpecified {
            get {
                return this.trackingTypeFieldSpecified;
            }
            set {
                this.trackingTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=42)]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=43)]
        public ObjectReference UnitOfMeasureRef {
            get {
                return this.unitOfMeasureRefField;
            }
            set {
                this.unitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=44)]
        public System.Nullable<int> UnitPricePrecision {
            get {
                return this.unitPricePrecisionField;
            }
            set {
                this.unitPricePrecisionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitPricePrecisionSpecified {
            get {
                return this.unitPricePrecisionFieldSpecified;
            }
            set {
                this.unitPricePrecisionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=45)]
        public ObjectReference UserTag10Ref {
            get {
                return this.userTag10RefField;
            }
            set {
                this.userTag10RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=46)]
        public ObjectReference UserTag11Ref {
            get {
                return this.userTag11RefField;
            }
            set {
                this.userTag11RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=47)]
        public ObjectReference UserTag12Ref {
            get {
                return this.userTag12RefField;
            }
            set {
                this.userTag12RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=48)]
        public ObjectReference UserTag13Ref {
            get {
                return this.userTag13RefField;
            }
            set {
                this.userTag13RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=49)]
        public System.Nullable<System.DateTime> UserTag14 {
            get {
                return this.userTag14Field;
            }
            set {
                this.userTag14Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserTag14Specified {
            get {
                return this.userTag14FieldSpecified;
            }
            set {
                this.userTag14FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=50)]
        public System.Nullable<System.DateTime> UserTag15 {
            get {
                return this.userTag15Field;
            }
            set {
                this.userTag15Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserTag15Specified {
            get {
                return this.userTag15FieldSpecified;
            }
            set {
                this.userTag15FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=51)]
        public System.Nullable<System.DateTime> UserTag16 {
            get {
                return this.userTag16Field;
            }
            set {
                this.userTag16Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserTag16Specified {
            get {
                return this.userTag16FieldSpecified;
            }
            set {
                this.userTag16FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=52)]
        public System.Nullable<System.DateTime> UserTag17 {
            get {
                return this.userTag17Field;
            }
            set {
                this.userTag17Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserTag17Specified {
            get {
                return this.userTag17FieldSpecified;
            }
            set {
                this.userTag17FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=53)]
        public System.Nullable<System.DateTime> UserTag18 {
            get {
                return this.userTag18Field;
            }
            set {
                this.userTag18Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserTag18Specified {
            get {
                return this.userTag18FieldSpecified;
            }
            set {
                this.userTag18FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=54)]
        public System.Nullable<System.DateTime> UserTag19 {
            get {
                return this.userTag19Field;
            }
            set {
                this.userTag19Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserTag19Specified {
            get {
                return this.userTag19FieldSpecified;
            }
            set {
                this.userTag19FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=55)]
        public ObjectReference UserTag1Ref {
            get {
                return this.userTag1RefField;
            }
            set {
                this.userTag1RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=56)]
        public string UserTag2 {
            get {
                return this.userTag2Field;
            }
            set {
                this.userTag2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=57)]
        public System.Nullable<System.DateTime> UserTag20 {
            get {
                return this.userTag20Field;
            }
            set {
                this.userTag20Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserTag20Specified {
            get {
                return this.userTag20FieldSpecified;
            }
            set {
                this.userTag20FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=58)]
        public System.Nullable<double> UserTag21 {
            get {
                return this.userTag21Field;
            }
            set {
                this.userTag21Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserTag21Specified {
            get {
                return this.userTag21FieldSpecified;
            }
            set {
                this.userTag21FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=59)]
        public System.Nullable<System.DateTime> UserTag22 {
            get {
                return this.userTag22Field;
            }
            set {
                this.userTag22Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserTag22Specified {
            get {
                return this.userTag22FieldSpecified;
            }
            set {
                this.userTag22FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=60)]
        public System.Nullable<System.DateTime> UserTag23 {
            get {
                return this.userTag23Field;
            }
            set {
                this.userTag23Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserTag23Specified {
            get {
                return this.userTag23FieldSpecified;
            }
            set {
                this.userTag23FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=61)]
        public string UserTag24 {
            get {
                return this.userTag24Field;
            }
            set {
                this.userTag24Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=62)]
        public string UserTag3 {
            get {
                return this.userTag3Field;
            }
            set {
                this.userTag3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=63)]
        public string UserTag4 {
            get {
                return this.userTag4Field;
            }
            set {
                this.userTag4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=64)]
        public string UserTag5 {
            get {
                return this.userTag5Field;
            }
            set {
                this.userTag5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=65)]
        public string UserTag6 {
            get {
                return this.userTag6Field;
            }
            set {
                this.userTag6Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=66)]
        public string UserTag7 {
            get {
                return this.userTag7Field;
            }
            set {
                this.userTag7Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=67)]
        public ObjectReference UserTag8Ref {
            get {
                return this.userTag8RefField;
            }
            set {
                this.userTag8RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=68)]
        public ObjectReference UserTag9Ref {
            get {
                return this.userTag9RefField;
            }
            set {
                this.userTag9RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=69)]
        public System.Nullable<double> WBE {
            get {
                return this.wBEField;
            }
            set {
                this.wBEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WBESpecified {
            get {
                return this.wBEFieldSpecified;
            }
            set {
                this.wBEFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=70)]
        public System.Nullable<double> WageScale1 {
            get {
                return this.wageScale1Field;
            }
            set {
                this.wageScale1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WageScale1Specified {
            get {
                return this.wageScale1FieldSpecified;
            }
            set {
                this.wageScale1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=71)]
        public System.Nullable<double> WageScale2 {
            get {
                return this.wageScale2Field;
            }
            set {
                this.wageScale2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WageScale2Specified {
            get {
                return this.wageScale2FieldSpecified;
            }
            set {
                this.wageScale2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=72)]
        public System.Nullable<double> WageScale3 {
            get {
                return this.wageScale3Field;
            }
            set {
                this.wageScale3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WageScale3Specified {
            get {
                return this.wageScale3FieldSpecified;
            }
            set {
                this.wageScale3FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=73)]
        public System.Nullable<double> WorkHoursPerShift {
            get {
                return this.workHoursPerShiftField;
            }
            set {
                this.workHoursPerShiftField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WorkHoursPerShiftSpecified {
            get {
                return this.workHoursPerShiftFieldSpecified;
            }
            set {
                this.workHoursPerShiftFieldSpecified = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class ObjectReference {
        
        private string idField;
        
        private string inlineIDField;
        
        private ObjectReferenceKey[] keysField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string InlineID {
            get {
                return this.inlineIDField;
            }
            set {
                this.inlineIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=2)]
        public ObjectReferenceKey[] Keys {
            get {
                return this.keysField;
            }
            set {
                this.keysField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class ObjectReferenceKey {
        
        private string nameField;
        
        private string refField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string Ref {
            get {
                return this.refField;
            }
            set {
                this.refField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}

#pragma warning restore 1591
