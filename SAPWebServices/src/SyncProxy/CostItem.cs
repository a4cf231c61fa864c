namespace SyncProxy
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class CostItem : DataContractObject {
        
        private Account accountField;
        
        private ObjectReference accountRefField;
        
        private System.Nullable<System.DateTime> actualFinishField;
        
        private bool actualFinishFieldSpecified;
        
        private System.Nullable<System.DateTime> actualStartField;
        
        private bool actualStartFieldSpecified;
        
        private Adjustment[] adjustmentsField;
        
        private string allowAsBuiltChoiceField;
        
        private string cbsCodeField;
        
        private ObjectReference[] childCostItemRefsField;
        
        private string codeField;
        
        private System.Nullable<CostSegment> costSegmentField;
        
        private bool costSegmentFieldSpecified;
        
        private System.Nullable<CostSource> costSourceField;
        
        private bool costSourceFieldSpecified;
        
        private Costs costsField;
        
        private Currency currencyField;
        
        private ObjectReference currencyRefField;
        
        private Costs currentBudgetCostsField;
        
        private Currency currentBudgetCurrencyField;
        
        private ObjectReference currentBudgetCurrencyRefField;
        
        private System.Nullable<double> currentBudgetManHoursField;
        
        private bool currentBudgetManHoursFieldSpecified;
        
        private System.Nullable<double> currentBudgetQuantityField;
        
        private bool currentBudgetQuantityFieldSpecified;
        
        private System.Nullable<double> currentBudgetTotalCostField;
        
        private bool currentBudgetTotalCostFieldSpecified;
        
        private System.Nullable<double> currentBudgetUnitCostField;
        
        private bool currentBudgetUnitCostFieldSpecified;
        
        private UnitOfMeasure currentBudgetUnitOfMeasureField;
        
        private ObjectReference currentBudgetUnitOfMeasureRefField;
        
        private string dataSourceField;
        
        private string descriptionField;
        
        private System.Nullable<double> durationDaysField;
        
        private bool durationDaysFieldSpecified;
        
        private System.Nullable<System.DateTime> earlyFinishField;
        
        private bool earlyFinishFieldSpecified;
        
        private System.Nullable<System.DateTime> earlyStartField;
        
        private bool earlyStartFieldSpecified;
        
        private System.Nullable<double> equipCountQuantityField;
        
        private bool equipCountQuantityFieldSpecified;
        
        private System.Nullable<double> equipHoursField;
        
        private bool equipHoursFieldSpecified;
        
        private System.Nullable<double> equipHoursQuantityField;
        
        private bool equipHoursQuantityFieldSpecified;
        
        private System.Nullable<double> equipHoursSummaryField;
        
        private bool equipHoursSummaryFieldSpecified;
        
        private System.Nullable<System.DateTime> finishField;
        
        private bool finishFieldSpecified;
        
        private System.Nullable<double> forecastQuantityField;
        
        private bool forecastQuantityFieldSpecified;
        
        private string hiddenSortField;
        
        private System.Nullable<double> hoursField;
        
        private bool hoursFieldSpecified;
        
        private System.Nullable<double> hoursPerShiftField;
        
        private bool hoursPerShiftFieldSpecified;
        
        private System.Nullable<double> hoursQuantityField;
        
        private bool hoursQuantityFieldSpecified;
        
        private System.Nullable<double> hoursSummaryField;
        
        private bool hoursSummaryFieldSpecified;
        
        private System.Nullable<bool> isSuspendedField;
        
        private bool isSuspendedFieldSpecified;
        
        private System.Nullable<bool> isLeafField;
        
        private bool isLeafFieldSpecified;
        
        private System.Nullable<bool> isScheduleTerminalField;
        
        private bool isScheduleTerminalFieldSpecified;
        
        private System.Nullable<double> isWbsElementField;
        
        private bool isWbsElementFieldSpecified;
        
        private System.Nullable<System.DateTime> lateFinishField;
        
        private bool lateFinishFieldSpecified;
        
        private System.Nullable<System.DateTime> lateStartField;
        
        private bool lateStartFieldSpecified;
        
        private System.Nullable<int> levelField;
        
        private bool levelFieldSpecified;
        
        private System.Nullable<double> manCountQuantityField;
        
        private bool manCountQuantityFieldSpecified;
        
        private System.Nullable<double> manHourFactor1Field;
        
        private bool manHourFactor1FieldSpecified;
        
        private System.Nullable<double> manHourFactor10Field;
        
        private bool manHourFactor10FieldSpecified;
        
        private System.Nullable<double> manHourFactor2Field;
        
        private bool manHourFactor2FieldSpecified;
        
        private System.Nullable<double> manHourFactor3Field;
        
        private bool manHourFactor3FieldSpecified;
        
        private System.Nullable<double> manHourFactor4Field;
        
        private bool manHourFactor4FieldSpecified;
        
        private System.Nullable<double> manHourFactor5Field;
        
        private bool manHourFactor5FieldSpecified;
        
        private System.Nullable<double> manHourFactor6Field;
        
        private bool manHourFactor6FieldSpecified;
        
        private System.Nullable<double> manHourFactor7Field;
        
        private bool manHourFactor7FieldSpecified;
        
        private System.Nullable<double> manHourFactor8Field;
        
        private bool manHourFactor8FieldSpecified;
        
        private System.Nullable<double> manHourFactor9Field;
        
        private bool manHourFactor9FieldSpecified;
        
        private System.Nullable<double> manHoursField;
        
        private bool manHoursFieldSpecified;
        
        private System.Nullable<double> manHoursQuantityField;
        
        private bool manHoursQuantityFieldSpecified;
        
        private System.Nullable<double> manHoursSummaryField;
        
        private bool manHoursSummaryFieldSpecified;
        
        private System.Nullable<double> manHoursSummaryWithMaintenanceField;
        
        private bool manHoursSummaryWithMaintenanceFieldSpecified;
        
        private ObjectReference nextSiblingRefField;
        
        private string notesField;
        
        private Costs originalBudgetCostsField;
        
        private Currency originalBudgetCurrencyField;
        
        private ObjectReference originalBudgetCurrencyRefField;
        
        private System.Nullable<double> originalBudgetManHoursField;
        
        private bool originalBudgetManHoursFieldSpecified;
        
        private System.Nullable<double> originalBudgetQuantityField;
        
        private bool originalBudgetQuantityFieldSpecified;
        
        private System.Nullable<double> originalBudgetTotalCostField;
        
        private bool originalBudgetTotalCostFieldSpecified;
        
        private System.Nullable<double> originalBudgetUnitCostField;
        
        private bool originalBudgetUnitCostFieldSpecified;
        
        private UnitOfMeasure originalBudgetUnitOfMeasureField;
        
        private ObjectReference originalBudgetUnitOfMeasureRefField;
        
        private ObjectReference parentCostItemRefField;
        
        private System.Nullable<double> payQuantityField;
        
        private bool payQuantityFieldSpecified;
        
        private PayRules payRulesField;
        
        private string phaseCodeField;
        
        private ObjectReference previousSiblingRefField;
        
        private System.Nullable<double> quantityField;
        
        private bool quantityFieldSpecified;
        
        private string refNumberField;
        
        private string scheduleIDField;
        
        private ShiftArrangements shiftArrangementsField;
        
        private System.Nullable<System.DateTime> startField;
        
        private bool startFieldSpecified;
        
        private System.Nullable<double> takeOffQuantityField;
        
        private bool takeOffQuantityFieldSpecified;
        
        private System.Nullable<double> totalCostField;
        
        private bool totalCostFieldSpecified;
        
        private UnitOfMeasure unitOfMeasureField;
        
        private ObjectReference unitOfMeasureRefField;
        
        private string userDefined1Field;
        
        private string userDefined10Field;
        
        private string userDefined2Field;
        
        private string userDefined3Field;
        
        private string userDefined4Field;
        
        private string userDefined5Field;
        
        private string userDefined6Field;
        
        private string userDefined7Field;
        
        private string userDefined8Field;
        
        private string userDefined9Field;
        
        private UserTag userTag1Field;
        
        private UserTag userTag10Field;
        
        private ObjectReference userTag10RefField;
        
        private UserTag userTag11Field;
        
        private ObjectReference userTag11RefField;
        
        private UserTag userTag12Field;
        
        private ObjectReference userTag12RefField;
        
        private UserTag userTag13Field;
        
        private ObjectReference userTag13RefField;
        
        private UserTag userTag14Field;
        
        private ObjectReference userTag14RefField;
        
        private UserTag userTag15Field;
        
        private ObjectReference userTag15RefField;
        
        private UserTag userTag16Field;
        
        private ObjectReference userTag16RefField;
        
        private UserTag userTag17Field;
        
        private ObjectReference userTag17RefField;
        
        private UserTag userTag18Field;
        
        private ObjectReference userTag18RefField;
        
        private UserTag userTag19Field;
        
        private ObjectReference userTag19RefField;
        
        private ObjectReference userTag1RefField;
        
        private UserTag userTag2Field;
        
        private UserTag userTag20Field;
        
        private ObjectReference userTag20RefField;
        
        private ObjectReference userTag2RefField;
        
        private UserTag userTag3Field;
        
        private ObjectReference userTag3RefField;
        
        private UserTag userTag4Field;
        
        private ObjectReference userTag4RefField;
        
        private UserTag userTag5Field;
        
        private ObjectReference userTag5RefField;
        
        private UserTag userTag6Field;
        
        private ObjectReference userTag6RefField;
        
        private UserTag userTag7Field;
        
        private ObjectReference userTag7RefField;
        
        private UserTag userTag8Field;
        
        private ObjectReference userTag8RefField;
        
        private UserTag userTag9Field;
        
        private ObjectReference userTag9RefField;
        
        private System.Nullable<double> wageScale1Field;
        
        private bool wageScale1FieldSpecified;
        
        private System.Nullable<double> wageScale2Field;
        
        private bool wageScale2FieldSpecified;
        
        private System.Nullable<double> wageScale3Field;
        
        private bool wageScale3FieldSpecified;
        
        private string wbsCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public Account Account {
            get {
                return this.accountField;
            }
            set {
                this.accountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public ObjectReference AccountRef {
            get {
                return this.accountRefField;
            }
            set {
                this.accountRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public System.Nullable<System.DateTime> ActualFinish {
            get {
                return this.actualFinishField;
            }
            set {
                this.actualFinishField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualFinishSpecified {
            get {
                return this.actualFinishFieldSpecified;
            }
            set {
                this.actualFinishFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<System.DateTime> ActualStart {
            get {
                return this.actualStartField;
            }
            set {
                this.actualStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualStartSpecified {
            get {
                return this.actualStartFieldSpecified;
            }
            set {
                this.actualStartFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=4)]
        public Adjustment[] Adjustments {
            get {
                return this.adjustmentsField;
            }
            set {
                this.adjustmentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public string AllowAsBuiltChoice {
            get {
                return this.allowAsBuiltChoiceField;
            }
            set {
                this.allowAsBuiltChoiceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public string CbsCode {
            get {
                return this.cbsCodeField;
            }
            set {
                this.cbsCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=7)]
        public ObjectReference[] ChildCostItemRefs {
            get {
                return this.childCostItemRefsField;
            }
            set {
                this.childCostItemRefsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public System.Nullable<CostSegment> CostSegment {
            get {
                return this.costSegmentField;
            }
            set {
                this.costSegmentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostSegmentSpecified {
            get {
                return this.costSegmentFieldSpecified;
            }
            set {
                this.costSegmentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public System.Nullable<CostSource> CostSource {
            get {
                return this.costSourceField;
            }
            set {
                this.costSourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostSourceSpecified {
            get {
                return this.costSourceFieldSpecified;
            }
            set {
                this.costSourceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public Costs Costs {
            get {
                return this.costsField;
            }
            set {
                this.costsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public Currency Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public ObjectReference CurrencyRef {
            get {
                return this.currencyRefField;
            }
            set {
                this.currencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public Costs CurrentBudgetCosts {
            get {
                return this.currentBudgetCostsField;
            }
            set {
                this.currentBudgetCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public Currency CurrentBudgetCurrency {
            get {
                return this.currentBudgetCurrencyField;
            }
            set {
                this.currentBudgetCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=16)]
        public ObjectReference CurrentBudgetCurrencyRef {
            get {
                return this.currentBudgetCurrencyRefField;
            }
            set {
                this.currentBudgetCurrencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public System.Nullable<double> CurrentBudgetManHours {
            get {
                return this.currentBudgetManHoursField;
            }
            set {
                this.currentBudgetManHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentBudgetManHoursSpecified {
            get {
                return this.currentBudgetManHoursFieldSpecified;
            }
            set {
                this.currentBudgetManHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=18)]
        public System.Nullable<double> CurrentBudgetQuantity {
            get {
                return this.currentBudgetQuantityField;
            }
            set {
                this.currentBudgetQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentBudgetQuantitySpecified {
            get {
                return this.currentBudgetQuantityFieldSpecified;
            }
            set {
                this.currentBudgetQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public System.Nullable<double> CurrentBudgetTotalCost {
            get {
                return this.currentBudgetTotalCostField;
            }
            set {
                this.currentBudgetTotalCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentBudgetTotalCostSpecified {
            get {
                return this.currentBudgetTotalCostFieldSpecified;
            }
            set {
                this.currentBudgetTotalCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public System.Nullable<double> CurrentBudgetUnitCost {
            get {
                return this.currentBudgetUnitCostField;
            }
            set {
                this.currentBudgetUnitCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentBudgetUnitCostSpecified {
            get {
                return this.currentBudgetUnitCostFieldSpecified;
            }
            set {
                this.currentBudgetUnitCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public UnitOfMeasure CurrentBudgetUnitOfMeasure {
            get {
                return this.currentBudgetUnitOfMeasureField;
            }
            set {
                this.currentBudgetUnitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public ObjectReference CurrentBudgetUnitOfMeasureRef {
            get {
                return this.currentBudgetUnitOfMeasureRefField;
            }
            set {
                this.currentBudgetUnitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
        public string DataSource {
            get {
                return this.dataSourceField;
            }
            set {
                this.dataSourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=24)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=25)]
        public System.Nullable<double> DurationDays {
            get {
                return this.durationDaysField;
            }
            set {
                this.durationDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DurationDaysSpecified {
            get {
                return this.durationDaysFieldSpecified;
            }
            set {
                this.durationDaysFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=26)]
        public System.Nullable<System.DateTime> EarlyFinish {
            get {
                return this.earlyFinishField;
            }
            set {
                this.earlyFinishField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarlyFinishSpecified {
            get {
                return this.earlyFinishFieldSpecified;
            }
            set {
                this.earlyFinishFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=27)]
        public System.Nullable<System.DateTime> EarlyStart {
            get {
                return this.earlyStartField;
            }
            set {
                this.earlyStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarlyStartSpecified {
            get {
                return this.earlyStartFieldSpecified;
            }
            set {
                this.earlyStartFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=28)]
        public System.Nullable<double> EquipCountQuantity {
            get {
                return this.equipCountQuantityField;
            }
            set {
                this.equipCountQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipCountQuantitySpecified {
            get {
                return this.equipCountQuantityFieldSpecified;
            }
            set {
                this.equipCountQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=29)]
        public System.Nullable<double> EquipHours {
            get {
                return this.equipHoursField;
            }
            set {
                this.equipHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursSpecified {
            get {
                return this.equipHoursFieldSpecified;
            }
            set {
                this.equipHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=30)]
        public System.Nullable<double> EquipHoursQuantity {
            get {
                return this.equipHoursQuantityField;
            }
            set {
                this.equipHoursQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursQuantitySpecified {
            get {
                return this.equipHoursQuantityFieldSpecified;
            }
            set {
                this.equipHoursQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=31)]
        public System.Nullable<double> EquipHoursSummary {
            get {
                return this.equipHoursSummaryField;
            }
            set {
                this.equipHoursSummaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursSummarySpecified {
            get {
                return this.equipHoursSummaryFieldSpecified;
            }
            set {
                this.equipHoursSummaryFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=32)]
        public System.Nullable<System.DateTime> Finish {
            get {
                return this.finishField;
            }
            set {
                this.finishField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FinishSpecified {
            get {
                return this.finishFieldSpecified;
            }
            set {
                this.finishFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=33)]
        public System.Nullable<double> ForecastQuantity {
            get {
                return this.forecastQuantityField;
            }
            set {
                this.forecastQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ForecastQuantitySpecified {
            get {
                return this.forecastQuantityFieldSpecified;
            }
            set {
                this.forecastQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=34)]
        public string HiddenSort {
            get {
                return this.hiddenSortField;
            }
            set {
                this.hiddenSortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=35)]
        public System.Nullable<double> Hours {
            get {
                return this.hoursField;
            }
            set {
                this.hoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursSpecified {
            get {
                return this.hoursFieldSpecified;
            }
            set {
                this.hoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=36)]
        public System.Nullable<double> HoursPerShift {
            get {
                return this.hoursPerShiftField;
            }
            set {
                this.hoursPerShiftField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursPerShiftSpecified {
            get {
                return this.hoursPerShiftFieldSpecified;
            }
            set {
                this.hoursPerShiftFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=37)]
        public System.Nullable<double> HoursQuantity {
            get {
                return this.hoursQuantityField;
            }
            set {
                this.hoursQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursQuantitySpecified {
            get {
                return this.hoursQuantityFieldSpecified;
            }
            set {
                this.hoursQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=38)]
        public System.Nullable<double> HoursSummary {
            get {
                return this.hoursSummaryField;
            }
            set {
                this.hoursSummaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursSummarySpecified {
            get {
                return this.hoursSummaryFieldSpecified;
            }
            set {
                this.hoursSummaryFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=39)]
        public System.Nullable<bool> IsSuspended {
            get {
                return this.isSuspendedField;
            }
            set {
                this.isSuspendedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsSuspendedSpecified {
            get {
                return this.isSuspendedFieldSpecified;
            }
            set {
                this.isSuspendedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=40)]
        public System.Nullable<bool> IsLeaf {
            get {
                return this.isLeafField;
            }
            set {
                this.isLeafField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsLeafSpecified {
            get {
                return this.isLeafFieldSpecified;
            }
            set {
                this.isLeafFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=41)]
        public System.Nullable<bool> IsScheduleTerminal {
            get {
                return this.isScheduleTerminalField;
            }
            set {
                this.isScheduleTerminalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsScheduleTerminalSpecified {
            get {
                return this.isScheduleTerminalFieldSpecified;
            }
            set {
                this.isScheduleTerminalFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=42)]
        public System.Nullable<double> IsWbsElement {
            get {
                return this.isWbsElementField;
            }
            set {
                this.isWbsElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsWbsElementSpecified {
            get {
                return this.isWbsElementFieldSpecified;
            }
            set {
                this.isWbsElementFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=43)]
        public System.Nullable<System.DateTime> LateFinish {
            get {
                return this.lateFinishField;
            }
            set {
                this.lateFinishField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LateFinishSpecified {
            get {
                return this.lateFinishFieldSpecified;
            }
            set {
                this.lateFinishFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=44)]
        public System.Nullable<System.DateTime> LateStart {
            get {
                return this.lateStartField;
            }
            set {
                this.lateStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LateStartSpecified {
            get {
                return this.lateStartFieldSpecified;
            }
            set {
                this.lateStartFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=45)]
        public System.Nullable<int> Level {
            get {
                return this.levelField;
            }
            set {
                this.levelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LevelSpecified {
            get {
                return this.levelFieldSpecified;
            }
            set {
                this.levelFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=46)]
        public System.Nullable<double> ManCountQuantity {
            get {
                return this.manCountQuantityField;
            }
            set {
                this.manCountQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManCountQuantitySpecified {
            get {
                return this.manCountQuantityFieldSpecified;
            }
            set {
                this.manCountQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=47)]
        public System.Nullable<double> ManHourFactor1 {
            get {
                return this.manHourFactor1Field;
            }
            set {
                this.manHourFactor1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHourFactor1Specified {
            get {
                return this.manHourFactor1FieldSpecified;
            }
            set {
                this.manHourFactor1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=48)]
        public System.Nullable<double> ManHourFactor10 {
            get {
                return this.manHourFactor10Field;
            }
            set {
                this.manHourFactor10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHourFactor10Specified {
            get {
                return this.manHourFactor10FieldSpecified;
            }
            set {
                this.manHourFactor10FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=49)]
        public System.Nullable<double> ManHourFactor2 {
            get {
                return this.manHourFactor2Field;
            }
            set {
                this.manHourFactor2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHourFactor2Specified {
            get {
                return this.manHourFactor2FieldSpecified;
            }
            set {
                this.manHourFactor2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=50)]
        public System.Nullable<double> ManHourFactor3 {
            get {
                return this.manHourFactor3Field;
            }
            set {
                this.manHourFactor3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHourFactor3Specified {
            get {
                return this.manHourFactor3FieldSpecified;
            }
            set {
                this.manHourFactor3FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=51)]
        public System.Nullable<double> ManHourFactor4 {
            get {
                return this.manHourFactor4Field;
            }
            set {
                this.manHourFactor4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHourFactor4Specified {
            get {
                return this.manHourFactor4FieldSpecified;
            }
            set {
                this.manHourFactor4FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=52)]
        public System.Nullable<double> ManHourFactor5 {
            get {
                return this.manHourFactor5Field;
            }
            set {
                this.manHourFactor5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHourFactor5Specified {
            get {
                return this.manHourFactor5FieldSpecified;
            }
            set {
                this.manHourFactor5FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=53)]
        public System.Nullable<double> ManHourFactor6 {
            get {
                return this.manHourFactor6Field;
            }
            set {
                this.manHourFactor6Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHourFactor6Specified {
            get {
                return this.manHourFactor6FieldSpecified;
            }
            set {
                this.manHourFactor6FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=54)]
        public System.Nullable<double> ManHourFactor7 {
            get {
                return this.manHourFactor7Field;
            }
            set {
                this.manHourFactor7Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHourFactor7Specified {
            get {
                return this.manHourFactor7FieldSpecified;
            }
            set {
                this.manHourFactor7FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=55)]
        public System.Nullable<double> ManHourFactor8 {
            get {
                return this.manHourFactor8Field;
            }
            set {
                this.manHourFactor8Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHourFactor8Specified {
            get {
                return this.manHourFactor8FieldSpecified;
            }
            set {
                this.manHourFactor8FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=56)]
        public System.Nullable<double> ManHourFactor9 {
            get {
                return this.manHourFactor9Field;
            }
            set {
                this.manHourFactor9Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHourFactor9Specified {
            get {
                return this.manHourFactor9FieldSpecified;
            }
            set {
                this.manHourFactor9FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=57)]
        public System.Nullable<double> ManHours {
            get {
                return this.manHoursField;
            }
            set {
                this.manHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursSpecified {
            get {
                return this.manHoursFieldSpecified;
            }
            set {
                this.manHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=58)]
        public System.Nullable<double> ManHoursQuantity {
            get {
                return this.manHoursQuantityField;
            }
            set {
                this.manHoursQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursQuantitySpecified {
            get {
                return this.manHoursQuantityFieldSpecified;
            }
            set {
                this.manHoursQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=59)]
        public System.Nullable<double> ManHoursSummary {
            get {
                return this.manHoursSummaryField;
            }
            set {
                this.manHoursSummaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursSummarySpecified {
            get {
                return this.manHoursSummaryFieldSpecified;
            }
            set {
                this.manHoursSummaryFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=60)]
        public System.Nullable<double> ManHoursSummaryWithMaintenance {
            get {
                return this.manHoursSummaryWithMaintenanceField;
            }
            set {
                this.manHoursSummaryWithMaintenanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursSummaryWithMaintenanceSpecified {
            get {
                return this.manHoursSummaryWithMaintenanceFieldSpecified;
            }
            set {
                this.manHoursSummaryWithMaintenanceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=61)]
        public ObjectReference NextSiblingRef {
            get {
                return this.nextSiblingRefField;
            }
            set {
                this.nextSiblingRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=62)]
        public string Notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=63)]
        public Costs OriginalBudgetCosts {
            get {
                return this.originalBudgetCostsField;
            }
            set {
                this.originalBudgetCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=64)]
        public Currency OriginalBudgetCurrency {
            get {
                return this.originalBudgetCurrencyField;
            }
            set {
                this.originalBudgetCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=65)]
        public ObjectReference OriginalBudgetCurrencyRef {
            get {
                return this.originalBudgetCurrencyRefField;
            }
            set {
                this.originalBudgetCurrencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=66)]
        public System.Nullable<double> OriginalBudgetManHours {
            get {
                return this.originalBudgetManHoursField;
            }
            set {
                this.originalBudgetManHoursField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalBudgetManHoursSpecified {
            get {
                return this.originalBudgetManHoursFieldSpecified;
            }
            set {
                this.originalBudgetManHoursFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=67)]
        public System.Nullable<double> OriginalBudgetQuantity {
            get {
                return this.originalBudgetQuantityField;
            }
            set {
                this.originalBudgetQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalBudgetQuantitySpecified {
            get {
                return this.originalBudgetQuantityFieldSpecified;
            }
            set {
                this.originalBudgetQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=68)]
        public System.Nullable<double> OriginalBudgetTotalCost {
            get {
                return this.originalBudgetTotalCostField;
            }
            set {
                this.originalBudgetTotalCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalBudgetTotalCostSpecified {
            get {
                return this.originalBudgetTotalCostFieldSpecified;
            }
            set {
                this.originalBudgetTotalCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=69)]
        public System.Nullable<double> OriginalBudgetUnitCost {
            get {
                return this.originalBudgetUnitCostField;
            }
            set {
                this.originalBudgetUnitCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalBudgetUnitCostSpecified {
            get {
                return this.originalBudgetUnitCostFieldSpecified;
            }
            set {
                this.originalBudgetUnitCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=70)]
        public UnitOfMeasure OriginalBudgetUnitOfMeasure {
            get {
                return this.originalBudgetUnitOfMeasureField;
            }
            set {
                this.originalBudgetUnitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=71)]
        public ObjectReference OriginalBudgetUnitOfMeasureRef {
            get {
                return this.originalBudgetUnitOfMeasureRefField;
            }
            set {
                this.originalBudgetUnitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=72)]
        public ObjectReference ParentCostItemRef {
            get {
                return this.parentCostItemRefField;
            }
            set {
                this.parentCostItemRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=73)]
        public System.Nullable<double> PayQuantity {
            get {
                return this.payQuantityField;
            }
            set {
                this.payQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PayQuantitySpecified {
            get {
                return this.payQuantityFieldSpecified;
            }
            set {
                this.payQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=74)]
        public PayRules PayRules {
            get {
                return this.payRulesField;
            }
            set {
                this.payRulesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=75)]
        public string PhaseCode {
            get {
                return this.phaseCodeField;
            }
            set {
                this.phaseCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=76)]
        public ObjectReference PreviousSiblingRef {
            get {
                return this.previousSiblingRefField;
            }
            set {
                this.previousSiblingRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=77)]
        public System.Nullable<double> Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantitySpecified {
            get {
                return this.quantityFieldSpecified;
            }
            set {
                this.quantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=78)]
        public string RefNumber {
            get {
                return this.refNumberField;
            }
            set {
                this.refNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=79)]
        public string ScheduleID {
            get {
                return this.scheduleIDField;
            }
            set {
                this.scheduleIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=80)]
        public ShiftArrangements ShiftArrangements {
            get {
                return this.shiftArrangementsField;
            }
            set {
                this.shiftArrangementsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=81)]
        public System.Nullable<System.DateTime> Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartSpecified {
            get {
                return this.startFieldSpecified;
            }
            set {
                this.startFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=82)]
        public System.Nullable<double> TakeOffQuantity {
            get {
                return this.takeOffQuantityField;
            }
            set {
                this.takeOffQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TakeOffQuantitySpecified {
            get {
                return this.takeOffQuantityFieldSpecified;
            }
            set {
                this.takeOffQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=83)]
        public System.Nullable<double> TotalCost {
            get {
                return this.totalCostField;
            }
            set {
                this.totalCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostSpecified {
            get {
                return this.totalCostFieldSpecified;
            }
            set {
                this.totalCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=84)]
        public UnitOfMeasure UnitOfMeasure {
            get {
                return this.unitOfMeasureField;
            }
            set {
                this.unitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=85)]
        public ObjectReference UnitOfMeasureRef {
            get {
                return this.unitOfMeasureRefField;
            }
            set {
                this.unitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=86)]
        public string UserDefined1 {
            get {
                return this.userDefined1Field;
            }
            set {
                this.userDefined1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=87)]
        public string UserDefined10 {
            get {
                return this.userDefined10Field;
            }
            set {
                this.userDefined10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=88)]
        public string UserDefined2 {
            get {
                return this.userDefined2Field;
            }
            set {
                this.userDefined2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=89)]
        public string UserDefined3 {
            get {
                return this.userDefined3Field;
            }
            set {
                this.userDefined3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=90)]
        public string UserDefined4 {
            get {
                return this.userDefined4Field;
            }
            set {
                this.userDefined4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=91)]
        public string UserDefined5 {
            get {
                return this.userDefined5Field;
            }
            set {
                this.userDefined5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=92)]
        public string UserDefined6 {
            get {
                return this.userDefined6Field;
            }
            set {
                this.userDefined6Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=93)]
        public string UserDefined7 {
            get {
                return this.userDefined7Field;
            }
            set {
                this.userDefined7Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=94)]
        public string UserDefined8 {
            get {
                return this.userDefined8Field;
            }
            set {
                this.userDefined8Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=95)]
        public string UserDefined9 {
            get {
                return this.userDefined9Field;
            }
            set {
                this.userDefined9Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=96)]
        public UserTag UserTag1 {
            get {
                return this.userTag1Field;
            }
            set {
                this.userTag1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=97)]
        public UserTag UserTag10 {
            get {
                return this.userTag10Field;
            }
            set {
                this.userTag10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=98)]
        public ObjectReference UserTag10Ref {
            get {
                return this.userTag10RefField;
            }
            set {
                this.userTag10RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=99)]
        public UserTag UserTag11 {
            get {
                return this.userTag11Field;
            }
            set {
                this.userTag11Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=100)]
        public ObjectReference UserTag11Ref {
            get {
                return this.userTag11RefField;
            }
            set {
                this.userTag11RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=101)]
        public UserTag UserTag12 {
            get {
                return this.userTag12Field;
            }
            set {
                this.userTag12Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=102)]
        public ObjectReference UserTag12Ref {
            get {
                return this.userTag12RefField;
            }
            set {
                this.userTag12RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=103)]
        public UserTag UserTag13 {
            get {
                return this.userTag13Field;
            }
            set {
                this.userTag13Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=104)]
        public ObjectReference UserTag13Ref {
            get {
                return this.userTag13RefField;
            }
            set {
                this.userTag13RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=105)]
        public UserTag UserTag14 {
            get {
                return this.userTag14Field;
            }
            set {
                this.userTag14Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=106)]
        public ObjectReference UserTag14Ref {
            get {
                return this.userTag14RefField;
            }
            set {
                this.userTag14RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=107)]
        public UserTag UserTag15 {
            get {
                return this.userTag15Field;
            }
            set {
                this.userTag15Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=108)]
        public ObjectReference UserTag15Ref {
            get {
                return this.userTag15RefField;
            }
            set {
                this.userTag15RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=109)]
        public UserTag UserTag16 {
            get {
                return this.userTag16Field;
            }
            set {
                this.userTag16Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=110)]
        public ObjectReference UserTag16Ref {
            get {
                return this.userTag16RefField;
            }
            set {
                this.userTag16RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=111)]
        public UserTag UserTag17 {
            get {
                return this.userTag17Field;
            }
            set {
                this.userTag17Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=112)]
        public ObjectReference UserTag17Ref {
            get {
                return this.userTag17RefField;
            }
            set {
                this.userTag17RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=113)]
        public UserTag UserTag18 {
            get {
                return this.userTag18Field;
            }
            set {
                this.userTag18Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=114)]
        public ObjectReference UserTag18Ref {
            get {
                return this.userTag18RefField;
            }
            set {
                this.userTag18RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=115)]
        public UserTag UserTag19 {
            get {
                return this.userTag19Field;
            }
            set {
                this.userTag19Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=116)]
        public ObjectReference UserTag19Ref {
            get {
                return this.userTag19RefField;
            }
            set {
                this.userTag19RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=117)]
        public ObjectReference UserTag1Ref {
            get {
                return this.userTag1RefField;
            }
            set {
                this.userTag1RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=118)]
        public UserTag UserTag2 {
            get {
                return this.userTag2Field;
            }
            set {
                this.userTag2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=119)]
        public UserTag UserTag20 {
            get {
                return this.userTag20Field;
            }
            set {
                this.userTag20Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=120)]
        public ObjectReference UserTag20Ref {
            get {
                return this.userTag20RefField;
            }
            set {
                this.userTag20RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=121)]
        public ObjectReference UserTag2Ref {
            get {
                return this.userTag2RefField;
            }
            set {
                this.userTag2RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=122)]
        public UserTag UserTag3 {
            get {
                return this.userTag3Field;
            }
            set {
                this.userTag3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=123)]
        public ObjectReference UserTag3Ref {
            get {
                return this.userTag3RefField;
            }
            set {
                this.userTag3RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=124)]
        public UserTag UserTag4 {
            get {
                return this.userTag4Field;
            }
            set {
                this.userTag4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=125)]
        public ObjectReference UserTag4Ref {
            get {
                return this.userTag4RefField;
            }
            set {
                this.userTag4RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=126)]
        public UserTag UserTag5 {
            get {
                return this.userTag5Field;
            }
            set {
                this.userTag5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=127)]
        public ObjectReference UserTag5Ref {
            get {
                return this.userTag5RefField;
            }
            set {
                this.userTag5RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=128)]
        public UserTag UserTag6 {
            get {
                return this.userTag6Field;
            }
            set {
                this.userTag6Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=129)]
        public ObjectReference UserTag6Ref {
            get {
                return this.userTag6RefField;
            }
            set {
                this.userTag6RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=130)]
        public UserTag UserTag7 {
            get {
                return this.userTag7Field;
            }
            set {
                this.userTag7Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=131)]
        public ObjectReference UserTag7Ref {
            get {
                return this.userTag7RefField;
            }
            set {
                this.userTag7RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=132)]
        public UserTag UserTag8 {
            get {
                return this.userTag8Field;
            }
            set {
                this.userTag8Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=133)]
        public ObjectReference UserTag8Ref {
            get {
                return this.userTag8RefField;
            }
            set {
                this.userTag8RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=134)]
        public UserTag UserTag9 {
            get {
                return this.userTag9Field;
            }
            set {
                this.userTag9Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=135)]
        public ObjectReference UserTag9Ref {
            get {
                return this.userTag9RefField;
            }
            set {
                this.userTag9RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=136)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=137)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=138)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=139)]
        public string WbsCode {
            get {
                return this.wbsCodeField;
            }
            set {
                this.wbsCodeField = value;
            }
        }
    }
}
