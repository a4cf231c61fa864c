namespace SyncProxy {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public partial class TrackingItemDetailExpense : DataContractObject {
        
        private System.Nullable<double> addOnTotalField;
        
        private bool addOnTotalFieldSpecified;
        
        private UnitOfMeasure alternateUnitOfMeasureField;
        
        private ObjectReference alternateUnitOfMeasureRefField;
        
        private System.Nullable<double> chargeRate1Field;
        
        private bool chargeRate1FieldSpecified;
        
        private System.Nullable<double> chargeRate2Field;
        
        private bool chargeRate2FieldSpecified;
        
        private System.Nullable<double> chargeRate3Field;
        
        private bool chargeRate3FieldSpecified;
        
        private Contact contactField;
        
        private ObjectReference contactRefField;
        
        private Costs costsField;
        
        private Currency currencyField;
        
        private ObjectReference currencyRefField;
        
        private string descriptionField;
        
        private TrackingItemDetailExpenseEmployeeMachine employeeMachineField;
        
        private string expenseTypeField;
        
        private System.Nullable<double> hoursField;
        
        private bool hoursFieldSpecified;
        
        private System.Nullable<double> hours2Field;
        
        private bool hours2FieldSpecified;
        
        private System.Nullable<double> hours3Field;
        
        private bool hours3FieldSpecified;
        
        private System.Nullable<bool> ignoreAccrualField;
        
        private bool ignoreAccrualFieldSpecified;
        
        private System.Nullable<bool> isAdHocExpenseField;
        
        private bool isAdHocExpenseFieldSpecified;
        
        private System.Nullable<bool> isBillableField;
        
        private bool isBillableFieldSpecified;
        
        private System.Nullable<bool> isCostItemOrAccountExpenseField;
        
        private bool isCostItemOrAccountExpenseFieldSpecified;
        
        private System.Nullable<bool> isDeltaField;
        
        private bool isDeltaFieldSpecified;
        
        private System.Nullable<bool> isEmployeeMachineExpenseField;
        
        private bool isEmployeeMachineExpenseFieldSpecified;
        
        private System.Nullable<bool> isResourceExpenseField;
        
        private bool isResourceExpenseFieldSpecified;
        
        private System.Nullable<bool> isSuspendedField;
        
        private bool isSuspendedFieldSpecified;
        
        private string noteField;
        
        private System.Nullable<double> quantityField;
        
        private bool quantityFieldSpecified;
        
        private Resource resourceField;
        
        private string resourceDescriptionField;
        
        private ObjectReference resourceRefField;
        
        private System.Nullable<int> rowNumberField;
        
        private bool rowNumberFieldSpecified;
        
        private System.Nullable<double> timesheetNumberField;
        
        private bool timesheetNumberFieldSpecified;
        
        private System.Nullable<double> totalCostField;
        
        private bool totalCostFieldSpecified;
        
        private TrackingItemDetail trackingItemDetailField;
        
        private ObjectReference trackingItemDetailRefField;
        
        private System.Nullable<double> unitCostField;
        
        private bool unitCostFieldSpecified;
        
        private UnitOfMeasure unitOfMeasureField;
        
        private System.Nullable<double> unitOfMeasureFactorField;
        
        private bool unitOfMeasureFactorFieldSpecified;
        
        private ObjectReference unitOfMeasureRefField;
        
        private UserTag userTag1Field;
        
        private ObjectReference userTag1RefField;
        
        private UserTag userTag2Field;
        
        private ObjectReference userTag2RefField;
        
        private UserTag userTag3Field;
        
        private ObjectReference userTag3RefField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<double> AddOnTotal {
            get {
                return this.addOnTotalField;
            }
            set {
                this.addOnTotalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AddOnTotalSpecified {
            get {
                return this.addOnTotalFieldSpecified;
            }
            set {
                this.addOnTotalFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public UnitOfMeasure AlternateUnitOfMeasure {
            get {
                return this.alternateUnitOfMeasureField;
            }
            set {
                this.alternateUnitOfMeasureField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public ObjectReference AlternateUnitOfMeasureRef {
            get {
                return this.alternateUnitOfMeasureRefField;
            }
            set {
                this.alternateUnitOfMeasureRefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<double> ChargeRate1 {
            get {
                return this.chargeRate1Field;
            }
            set {
                this.chargeRate1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChargeRate1Specified {
            get {
                return this.chargeRate1FieldSpecified;
            }
            set {
                this.chargeRate1FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<double> ChargeRate2 {
            get {
                return this.chargeRate2Field;
            }
            set {
                this.chargeRate2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChargeRate2Specified {
            get {
                return this.chargeRate2FieldSpecified;
            }
            set {
                this.chargeRate2FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public System.Nullable<double> ChargeRate3 {
            get {
                return this.chargeRate3Field;
            }
            set {
                this.chargeRate3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChargeRate3Specified {
            get {
                return this.chargeRate3FieldSpecified;
            }
            set {
                this.chargeRate3FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public Contact Contact {
            get {
                return this.contactField;
            }
            set {
                this.contactField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public ObjectReference ContactRef {
            get {
                return this.contactRefField;
            }
            set {
                this.contactRefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public Costs Costs {
            get {
                return this.costsField;
            }
            set {
                this.costsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public Currency Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public ObjectReference CurrencyRef {
            get {
                return this.currencyRefField;
            }
            set {
                this.currencyRefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public TrackingItemDetailExpenseEmployeeMachine EmployeeMachine {
            get {
                return this.employeeMachineField;
            }
            set {
                this.employeeMachineField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public string ExpenseType {
            get {
                return this.expenseTypeField;
            }
            set {
                this.expenseTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public System.Nullable<double> Hours {
            get {
                return this.hoursField;
            }
            set {
                this.hoursField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursSpecified {
            get {
                return this.hoursFieldSpecified;
            }
            set {
                this.hoursFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public System.Nullable<double> Hours2 {
            get {
                return this.hours2Field;
            }
            set {
                this.hours2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Hours2Specified {
            get {
                return this.hours2FieldSpecified;
            }
            set {
                this.hours2FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=16)]
        public System.Nullable<double> Hours3 {
            get {
                return this.hours3Field;
            }
            set {
                this.hours3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Hours3Specified {
            get {
                return this.hours3FieldSpecified;
            }
            set {
                this.hours3FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public System.Nullable<bool> IgnoreAccrual {
            get {
                return this.ignoreAccrualField;
            }
            set {
                this.ignoreAccrualField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IgnoreAccrualSpecified {
            get {
                return this.ignoreAccrualFieldSpecified;
            }
            set {
                this.ignoreAccrualFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=18)]
        public System.Nullable<bool> IsAdHocExpense {
            get {
                return this.isAdHocExpenseField;
            }
            set {
                this.isAdHocExpenseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsAdHocExpenseSpecified {
            get {
                return this.isAdHocExpenseFieldSpecified;
            }
            set {
                this.isAdHocExpenseFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public System.Nullable<bool> IsBillable {
            get {
                return this.isBillableField;
            }
            set {
                this.isBillableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsBillableSpecified {
            get {
                return this.isBillableFieldSpecified;
            }
            set {
                this.isBillableFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public System.Nullable<bool> IsCostItemOrAccountExpense {
            get {
                return this.isCostItemOrAccountExpenseField;
            }
            set {
                this.isCostItemOrAccountExpenseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCostItemOrAccountExpenseSpecified {
            get {
                return this.isCostItemOrAccountExpenseFieldSpecified;
            }
            set {
                this.isCostItemOrAccountExpenseFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public System.Nullable<bool> IsDelta {
            get {
                return this.isDeltaField;
            }
            set {
                this.isDeltaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDeltaSpecified {
            get {
                return this.isDeltaFieldSpecified;
            }
            set {
                this.isDeltaFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public System.Nullable<bool> IsEmployeeMachineExpense {
            get {
                return this.isEmployeeMachineExpenseField;
            }
            set {
                this.isEmployeeMachineExpenseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsEmployeeMachineExpenseSpecified {
            get {
                return this.isEmployeeMachineExpenseFieldSpecified;
            }
            set {
                this.isEmployeeMachineExpenseFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
        public System.Nullable<bool> IsResourceExpense {
            get {
                return this.isResourceExpenseField;
            }
            set {
                this.isResourceExpenseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsResourceExpenseSpecified {
            get {
                return this.isResourceExpenseFieldSpecified;
            }
            set {
                this.isResourceExpenseFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=24)]
        public System.Nullable<bool> IsSuspended {
            get {
                return this.isSuspendedField;
            }
            set {
                this.isSuspendedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsSuspendedSpecified {
            get {
                return this.isSuspendedFieldSpecified;
            }
            set {
                this.isSuspendedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=25)]
        public string Note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=26)]
        public System.Nullable<double> Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantitySpecified {
            get {
                return this.quantityFieldSpecified;
            }
            set {
                this.quantityFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=27)]
        public Resource Resource {
            get {
                return this.resourceField;
            }
            set {
                this.resourceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=28)]
        public string ResourceDescription {
            get {
                return this.resourceDescriptionField;
            }
            set {
                this.resourceDescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=29)]
        public ObjectReference ResourceRef {
            get {
                return this.resourceRefField;
            }
            set {
                this.resourceRefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=30)]
        public System.Nullable<int> RowNumber {
            get {
                return this.rowNumberField;
            }
            set {
                this.rowNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RowNumberSpecified {
            get {
                return this.rowNumberFieldSpecified;
            }
            set {
                this.rowNumberFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=31)]
        public System.Nullable<double> TimesheetNumber {
            get {
                return this.timesheetNumberField;
            }
            set {
                this.timesheetNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimesheetNumberSpecified {
            get {
                return this.timesheetNumberFieldSpecified;
            }
            set {
                this.timesheetNumberFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=32)]
        public System.Nullable<double> TotalCost {
            get {
                return this.totalCostField;
            }
            set {
                this.totalCostField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostSpecified {
            get {
                return this.totalCostFieldSpecified;
            }
            set {
                this.totalCostFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=33)]
        public TrackingItemDetail TrackingItemDetail {
            get {
                return this.trackingItemDetailField;
            }
            set {
                this.trackingItemDetailField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=34)]
        public ObjectReference TrackingItemDetailRef {
            get {
                return this.trackingItemDetailRefField;
            }
            set {
                this.trackingItemDetailRefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=35)]
        public System.Nullable<double> UnitCost {
            get {
                return this.unitCostField;
            }
            set {
                this.unitCostField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostSpecified {
            get {
                return this.unitCostFieldSpecified;
            }
            set {
                this.unitCostFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=36)]
        public UnitOfMeasure UnitOfMeasure {
            get {
                return this.unitOfMeasureField;
            }
            set {
                this.unitOfMeasureField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=37)]
        public System.Nullable<double> UnitOfMeasureFactor {
            get {
                return this.unitOfMeasureFactorField;
            }
            set {
                this.unitOfMeasureFactorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitOfMeasureFactorSpecified {
            get {
                return this.unitOfMeasureFactorFieldSpecified;
            }
            set {
                this.unitOfMeasureFactorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=38)]
        public ObjectReference UnitOfMeasureRef {
            get {
                return this.unitOfMeasureRefField;
            }
            set {
                this.unitOfMeasureRefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=39)]
        public UserTag UserTag1 {
            get {
                return this.userTag1Field;
            }
            set {
                this.userTag1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=40)]
        public ObjectReference UserTag1Ref {
            get {
                return this.userTag1RefField;
            }
            set {
                this.userTag1RefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=41)]
        public UserTag UserTag2 {
            get {
                return this.userTag2Field;
            }
            set {
                this.userTag2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=42)]
        public ObjectReference UserTag2Ref {
            get {
                return this.userTag2RefField;
            }
            set {
                this.userTag2RefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=43)]
        public UserTag UserTag3 {
            get {
                return this.userTag3Field;
            }
            set {
                this.userTag3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=44)]
        public ObjectReference UserTag3Ref {
            get {
                return this.userTag3RefField;
            }
            set {
                this.userTag3RefField = value;
            }
        }
    }
}
