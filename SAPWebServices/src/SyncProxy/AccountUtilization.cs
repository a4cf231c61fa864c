namespace SyncProxy {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class AccountUtilization : DataContractObject {
        
        private Account accountField;
        
        private string accountCodeField;
        
        private ObjectReference accountRefField;
        
        private ObjectReference[] childAccountUtilizationRefsField;
        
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
        
        private string descriptionField;
        
        private string hiddenSortField;
        
        private System.Nullable<bool> isLeafField;

        private bool isLeafFieldSpecified;
        
        private System.Nullable<double> manHoursField;

        private bool manHoursFieldSpecified;
        
        private System.Nullable<double> manHoursSummaryField;

        private bool manHoursSummaryFieldSpecified;
        
        private System.Nullable<double> manHoursSummaryWithMaintenanceField;

        private bool manHoursSummaryWithMaintenanceFieldSpecified;
        
        private ObjectReference nextSiblingRefField;
        
        private Costs nodeCurrentBudgetCostsField;
        
        private System.Nullable<double> nodeCurrentBudgetManHoursField;

        private bool nodeCurrentBudgetManHoursFieldSpecified;
        
        private Costs nodeCurrentEstimateCostsField;
        
        private System.Nullable<double> nodeManHoursSummaryField;

        private bool nodeManHoursSummaryFieldSpecified;
        
        private System.Nullable<double> nodeManHoursSummaryWithMaintenanceField;

        private bool nodeManHoursSummaryWithMaintenanceFieldSpecified;
        
        private Costs nodeOriginalBudgetCostsField;
        
        private System.Nullable<double> nodeOriginalBudgetManHoursField;

        private bool nodeOriginalBudgetManHoursFieldSpecified;
        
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
        
        private ObjectReference parentAccountUtilizationRefField;
        
        private ObjectReference previousSiblingRefField;
        
        private System.Nullable<double> quantityField;

        private bool quantityFieldSpecified;
        
        private System.Nullable<double> totalCostField;

        private bool totalCostFieldSpecified;
        
        private System.Nullable<double> unitCostField;

        private bool unitCostFieldSpecified;
        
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
        public string AccountCode {
            get {
                return this.accountCodeField;
            }
            set {
                this.accountCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public ObjectReference AccountRef {
            get {
                return this.accountRefField;
            }
            set {
                this.accountRefField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=3)]
        public ObjectReference[] ChildAccountUtilizationRefs {
            get {
                return this.childAccountUtilizationRefsField;
            }
            set {
                this.childAccountUtilizationRefsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public Currency Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public ObjectReference CurrencyRef {
            get {
                return this.currencyRefField;
            }
            set {
                this.currencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public Costs CurrentBudgetCosts {
            get {
                return this.currentBudgetCostsField;
            }
            set {
                this.currentBudgetCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public Currency CurrentBudgetCurrency {
            get {
                return this.currentBudgetCurrencyField;
            }
            set {
                this.currentBudgetCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public ObjectReference CurrentBudgetCurrencyRef {
            get {
                return this.currentBudgetCurrencyRefField;
            }
            set {
                this.currentBudgetCurrencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public UnitOfMeasure CurrentBudgetUnitOfMeasure {
            get {
                return this.currentBudgetUnitOfMeasureField;
            }
            set {
                this.currentBudgetUnitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public ObjectReference CurrentBudgetUnitOfMeasureRef {
            get {
                return this.currentBudgetUnitOfMeasureRefField;
            }
            set {
                this.currentBudgetUnitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=16)]
        public string HiddenSort {
            get {
                return this.hiddenSortField;
            }
            set {
                this.hiddenSortField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=18)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public ObjectReference NextSiblingRef {
            get {
                return this.nextSiblingRefField;
            }
            set {
                this.nextSiblingRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public Costs NodeCurrentBudgetCosts {
            get {
                return this.nodeCurrentBudgetCostsField;
            }
            set {
                this.nodeCurrentBudgetCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
        public System.Nullable<double> NodeCurrentBudgetManHours {
            get {
                return this.nodeCurrentBudgetManHoursField;
            }
            set {
                this.nodeCurrentBudgetManHoursField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NodeCurrentBudgetManHoursSpecified {
            get {
                return this.nodeCurrentBudgetManHoursFieldSpecified;
            }
            set {
                this.nodeCurrentBudgetManHoursFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=24)]
        public Costs NodeCurrentEstimateCosts {
            get {
                return this.nodeCurrentEstimateCostsField;
            }
            set {
                this.nodeCurrentEstimateCostsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=25)]
        public System.Nullable<double> NodeManHoursSummary {
            get {
                return this.nodeManHoursSummaryField;
            }
            set {
                this.nodeManHoursSummaryField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NodeManHoursSummarySpecified {
            get {
                return this.nodeManHoursSummaryFieldSpecified;
            }
            set {
                this.nodeManHoursSummaryFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=26)]
        public System.Nullable<double> NodeManHoursSummaryWithMaintenance {
            get {
                return this.nodeManHoursSummaryWithMaintenanceField;
            }
            set {
                this.nodeManHoursSummaryWithMaintenanceField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NodeManHoursSummaryWithMaintenanceSpecified {
            get {
                return this.nodeManHoursSummaryWithMaintenanceFieldSpecified;
            }
            set {
                this.nodeManHoursSummaryWithMaintenanceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=27)]
        public Costs NodeOriginalBudgetCosts {
            get {
                return this.nodeOriginalBudgetCostsField;
            }
            set {
                this.nodeOriginalBudgetCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=28)]
        public System.Nullable<double> NodeOriginalBudgetManHours {
            get {
                return this.nodeOriginalBudgetManHoursField;
            }
            set {
                this.nodeOriginalBudgetManHoursField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NodeOriginalBudgetManHoursSpecified {
            get {
                return this.nodeOriginalBudgetManHoursFieldSpecified;
            }
            set {
                this.nodeOriginalBudgetManHoursFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=29)]
        public Costs OriginalBudgetCosts {
            get {
                return this.originalBudgetCostsField;
            }
            set {
                this.originalBudgetCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=30)]
        public Currency OriginalBudgetCurrency {
            get {
                return this.originalBudgetCurrencyField;
            }
            set {
                this.originalBudgetCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=31)]
        public ObjectReference OriginalBudgetCurrencyRef {
            get {
                return this.originalBudgetCurrencyRefField;
            }
            set {
                this.originalBudgetCurrencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=32)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=33)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=34)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=35)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=36)]
        public UnitOfMeasure OriginalBudgetUnitOfMeasure {
            get {
                return this.originalBudgetUnitOfMeasureField;
            }
            set {
                this.originalBudgetUnitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=37)]
        public ObjectReference OriginalBudgetUnitOfMeasureRef {
            get {
                return this.originalBudgetUnitOfMeasureRefField;
            }
            set {
                this.originalBudgetUnitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=38)]
        public ObjectReference ParentAccountUtilizationRef {
            get {
                return this.parentAccountUtilizationRefField;
            }
            set {
                this.parentAccountUtilizationRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=39)]
        public ObjectReference PreviousSiblingRef {
            get {
                return this.previousSiblingRefField;
            }
            set {
                this.previousSiblingRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=40)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=41)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=42)]
        public System.Nullable<double> UnitCost {
            get {
                return this.unitCostField;
            }
            set {
                this.unitCostField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostSpecified {
            get {
                return this.unitCostFieldSpecified;
            }
            set {
                this.unitCostFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=43)]
        public UnitOfMeasure UnitOfMeasure {
            get {
                return this.unitOfMeasureField;
            }
            set {
                this.unitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=44)]
        public ObjectReference UnitOfMeasureRef {
            get {
                return this.unitOfMeasureRefField;
            }
            set {
                this.unitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=45)]
        public string UserDefined1 {
            get {
                return this.userDefined1Field;
            }
            set {
                this.userDefined1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=46)]
        public string UserDefined10 {
            get {
                return this.userDefined10Field;
            }
            set {
                this.userDefined10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=47)]
        public string UserDefined2 {
            get {
                return this.userDefined2Field;
            }
            set {
                this.userDefined2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=48)]
        public string UserDefined3 {
            get {
                return this.userDefined3Field;
            }
            set {
                this.userDefined3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=49)]
        public string UserDefined4 {
            get {
                return this.userDefined4Field;
            }
            set {
                this.userDefined4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=50)]
        public string UserDefined5 {
            get {
                return this.userDefined5Field;
            }
            set {
                this.userDefined5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=51)]
        public string UserDefined6 {
            get {
                return this.userDefined6Field;
            }
            set {
                this.userDefined6Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=52)]
        public string UserDefined7 {
            get {
                return this.userDefined7Field;
            }
            set {
                this.userDefined7Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=53)]
        public string UserDefined8 {
            get {
                return this.userDefined8Field;
            }
            set {
                this.userDefined8Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=54)]
        public string UserDefined9 {
            get {
                return this.userDefined9Field;
            }
            set {
                this.userDefined9Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=55)]
        public UserTag UserTag1 {
            get {
                return this.userTag1Field;
            }
            set {
                this.userTag1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=56)]
        public UserTag UserTag10 {
            get {
                return this.userTag10Field;
            }
            set {
                this.userTag10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=57)]
        public ObjectReference UserTag10Ref {
            get {
                return this.userTag10RefField;
            }
            set {
                this.userTag10RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=58)]
        public UserTag UserTag11 {
            get {
                return this.userTag11Field;
            }
            set {
                this.userTag11Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=59)]
        public ObjectReference UserTag11Ref {
            get {
                return this.userTag11RefField;
            }
            set {
                this.userTag11RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=60)]
        public UserTag UserTag12 {
            get {
                return this.userTag12Field;
            }
            set {
                this.userTag12Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=61)]
        public ObjectReference UserTag12Ref {
            get {
                return this.userTag12RefField;
            }
            set {
                this.userTag12RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=62)]
        public UserTag UserTag13 {
            get {
                return this.userTag13Field;
            }
            set {
                this.userTag13Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=63)]
        public ObjectReference UserTag13Ref {
            get {
                return this.userTag13RefField;
            }
            set {
                this.userTag13RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=64)]
        public UserTag UserTag14 {
            get {
                return this.userTag14Field;
            }
            set {
                this.userTag14Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=65)]
        public ObjectReference UserTag14Ref {
            get {
                return this.userTag14RefField;
            }
            set {
                this.userTag14RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=66)]
        public UserTag UserTag15 {
            get {
                return this.userTag15Field;
            }
            set {
                this.userTag15Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=67)]
        public ObjectReference UserTag15Ref {
            get {
                return this.userTag15RefField;
            }
            set {
                this.userTag15RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=68)]
        public UserTag UserTag16 {
            get {
                return this.userTag16Field;
            }
            set {
                this.userTag16Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=69)]
        public ObjectReference UserTag16Ref {
            get {
                return this.userTag16RefField;
            }
            set {
                this.userTag16RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=70)]
        public UserTag UserTag17 {
            get {
                return this.userTag17Field;
            }
            set {
                this.userTag17Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=71)]
        public ObjectReference UserTag17Ref {
            get {
                return this.userTag17RefField;
            }
            set {
                this.userTag17RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=72)]
        public UserTag UserTag18 {
            get {
                return this.userTag18Field;
            }
            set {
                this.userTag18Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=73)]
        public ObjectReference UserTag18Ref {
            get {
                return this.userTag18RefField;
            }
            set {
                this.userTag18RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=74)]
        public UserTag UserTag19 {
            get {
                return this.userTag19Field;
            }
            set {
                this.userTag19Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=75)]
        public ObjectReference UserTag19Ref {
            get {
                return this.userTag19RefField;
            }
            set {
                this.userTag19RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=76)]
        public ObjectReference UserTag1Ref {
            get {
                return this.userTag1RefField;
            }
            set {
                this.userTag1RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=77)]
        public UserTag UserTag2 {
            get {
                return this.userTag2Field;
            }
            set {
                this.userTag2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=78)]
        public UserTag UserTag20 {
            get {
                return this.userTag20Field;
            }
            set {
                this.userTag20Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=79)]
        public ObjectReference UserTag20Ref {
            get {
                return this.userTag20RefField;
            }
            set {
                this.userTag20RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=80)]
        public ObjectReference UserTag2Ref {
            get {
                return this.userTag2RefField;
            }
            set {
                this.userTag2RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=81)]
        public UserTag UserTag3 {
            get {
                return this.userTag3Field;
            }
            set {
                this.userTag3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=82)]
        public ObjectReference UserTag3Ref {
            get {
                return this.userTag3RefField;
            }
            set {
                this.userTag3RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=83)]
        public UserTag UserTag4 {
            get {
                return this.userTag4Field;
            }
            set {
                this.userTag4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=84)]
        public ObjectReference UserTag4Ref {
            get {
                return this.userTag4RefField;
            }
            set {
                this.userTag4RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=85)]
        public UserTag UserTag5 {
            get {
                return this.userTag5Field;
            }
            set {
                this.userTag5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=86)]
        public ObjectReference UserTag5Ref {
            get {
                return this.userTag5RefField;
            }
            set {
                this.userTag5RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=87)]
        public UserTag UserTag6 {
            get {
                return this.userTag6Field;
            }
            set {
                this.userTag6Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=88)]
        public ObjectReference UserTag6Ref {
            get {
                return this.userTag6RefField;
            }
            set {
                this.userTag6RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=89)]
        public UserTag UserTag7 {
            get {
                return this.userTag7Field;
            }
            set {
                this.userTag7Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=90)]
        public ObjectReference UserTag7Ref {
            get {
                return this.userTag7RefField;
            }
            set {
                this.userTag7RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=91)]
        public UserTag UserTag8 {
            get {
                return this.userTag8Field;
            }
            set {
                this.userTag8Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=92)]
        public ObjectReference UserTag8Ref {
            get {
                return this.userTag8RefField;
            }
            set {
                this.userTag8RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=93)]
        public UserTag UserTag9 {
            get {
                return this.userTag9Field;
            }
            set {
                this.userTag9Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=94)]
        public ObjectReference UserTag9Ref {
            get {
                return this.userTag9RefField;
            }
            set {
                this.userTag9RefField = value;
            }
        }
    }
}
