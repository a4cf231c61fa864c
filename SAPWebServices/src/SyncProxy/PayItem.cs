namespace SyncProxy
{
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public partial class PayItem : DataContractObject {
        
        private Account accountField;
        
        private ObjectReference accountRefField;
        
        private System.Nullable<double> alertJobMaxField;
        
        private bool alertJobMaxFieldSpecified;
        
        private System.Nullable<double> alertJobMinField;
        
        private bool alertJobMinFieldSpecified;
        
        private System.Nullable<double> alertPriceMaxField;
        
        private bool alertPriceMaxFieldSpecified;
        
        private System.Nullable<double> alertPriceMinField;
        
        private bool alertPriceMinFieldSpecified;
        
        private UnitOfMeasure alternateUnitOfMeasureField;
        
        private ObjectReference alternateUnitOfMeasureRefField;
        
        private System.Nullable<double> assignedDirectCostField;
        
        private bool assignedDirectCostFieldSpecified;
        
        private System.Nullable<double> assignedDirectUnitCostField;
        
        private bool assignedDirectUnitCostFieldSpecified;
        
        private System.Nullable<double> assignedEarningsAmountField;
        
        private bool assignedEarningsAmountFieldSpecified;
        
        private System.Nullable<double> assignedEarningsPercentField;
        
        private bool assignedEarningsPercentFieldSpecified;
        
        private System.Nullable<double> balancedBusinessOverheadField;
        
        private bool balancedBusinessOverheadFieldSpecified;
        
        private System.Nullable<double> balancedDirectProfitField;
        
        private bool balancedDirectProfitFieldSpecified;
        
        private System.Nullable<double> balancedIndirectProfitField;
        
        private bool balancedIndirectProfitFieldSpecified;
        
        private System.Nullable<double> balancedJobOverheadField;
        
        private bool balancedJobOverheadFieldSpecified;
        
        private System.Nullable<double> balancedProfitField;
        
        private bool balancedProfitFieldSpecified;
        
        private System.Nullable<double> balancedTotalPriceField;
        
        private bool balancedTotalPriceFieldSpecified;
        
        private System.Nullable<double> balancedUnitPriceField;
        
        private bool balancedUnitPriceFieldSpecified;
        
        private System.Nullable<double> balancedUnitProfitField;
        
        private bool balancedUnitProfitFieldSpecified;
        
        private System.Nullable<double> calculatedBalancedPriceField;
        
        private bool calculatedBalancedPriceFieldSpecified;
        
        private System.Nullable<double> calculatedUnitPriceField;
        
        private bool calculatedUnitPriceFieldSpecified;
        
        private Currency currencyField;
        
        private ObjectReference currencyRefField;
        
        private System.Nullable<double> currentDirectProfitField;
        
        private bool currentDirectProfitFieldSpecified;
        
        private System.Nullable<double> currentIndirectProfitField;
        
        private bool currentIndirectProfitFieldSpecified;
        
        private System.Nullable<double> currentPricePercentField;
        
        private bool currentPricePercentFieldSpecified;
        
        private System.Nullable<double> currentProfitField;
        
        private bool currentProfitFieldSpecified;
        
        private System.Nullable<double> currentUnitProfitField;
        
        private bool currentUnitProfitFieldSpecified;
        
        private string dataSourceField;
        
        private string descriptionField;
        
        private System.Nullable<double> directCostField;
        
        private bool directCostFieldSpecified;
        
        private System.Nullable<double> directUnitCostField;
        
        private bool directUnitCostFieldSpecified;
        
        private System.Nullable<double> indirectCostField;
        
        private bool indirectCostFieldSpecified;
        
        private System.Nullable<double> indirectUnitCostField;
        
        private bool indirectUnitCostFieldSpecified;
        
        private string lineIDField;
        
        private System.Nullable<double> marginField;
        
        private bool marginFieldSpecified;
        
        private System.Nullable<double> originalForecastQuantityField;
        
        private bool originalForecastQuantityFieldSpecified;
        
        private System.Nullable<double> originalPayQuantityField;
        
        private bool originalPayQuantityFieldSpecified;
        
        private string payItemIDField;
        
        private System.Nullable<int> payItemOrderField;
        
        private bool payItemOrderFieldSpecified;
        
        private PaymentMethod paymentMethodField;
        
        private bool paymentMethodFieldSpecified;
        
        private System.Nullable<bool> priceLockedField;
        
        private bool priceLockedFieldSpecified;
        
        private System.Nullable<bool> proposalSubtotalField;
        
        private bool proposalSubtotalFieldSpecified;
        
        private string proposalSubtotalDescriptionField;
        
        private System.Nullable<bool> quantityLockedField;
        
        private bool quantityLockedFieldSpecified;
        
        private System.Nullable<double> quantityVarianceField;
        
        private bool quantityVarianceFieldSpecified;
        
        private string quantityVarianceGroupField;
        
        private System.Nullable<double> quantityVariancePercentageField;
        
        private bool quantityVariancePercentageFieldSpecified;
        
        private string referenceNumberField;
        
        private System.Nullable<int> roundingPrecisionField;
        
        private bool roundingPrecisionFieldSpecified;
        
        private System.Nullable<double> runningSubtotalAmountField;
        
        private bool runningSubtotalAmountFieldSpecified;
        
        private System.Nullable<double> subtotalAmountField;
        
        private bool subtotalAmountFieldSpecified;
        
        private System.Nullable<double> totalCostField;
        
        private bool totalCostFieldSpecified;
        
        private System.Nullable<double> totalPriceField;
        
        private bool totalPriceFieldSpecified;
        
        private System.Nullable<double> totalPriceVarianceField;
        
        private bool totalPriceVarianceFieldSpecified;
        
        private System.Nullable<double> unassignedDirectCostField;
        
        private bool unassignedDirectCostFieldSpecified;
        
        private System.Nullable<double> unassignedDirectUnitCostField;
        
        private bool unassignedDirectUnitCostFieldSpecified;
        
        private System.Nullable<double> unassignedEarningsAmountField;
        
        private bool unassignedEarningsAmountFieldSpecified;
        
        private System.Nullable<double> unassignedEarningsPercentField;
        
        private bool unassignedEarningsPercentFieldSpecified;
        
        private System.Nullable<double> unitBusinessOverheadField;
        
        private bool unitBusinessOverheadFieldSpecified;
        
        private System.Nullable<double> unitCostField;
        
        private bool unitCostFieldSpecified;
        
        private System.Nullable<double> unitJobOverheadField;
        
        private bool unitJobOverheadFieldSpecified;
        
        private UnitOfMeasure unitOfMeasureField;
        
        private ObjectReference unitOfMeasureRefField;
        
        private System.Nullable<double> unitPriceField;
        
        private bool unitPriceFieldSpecified;
        
        private System.Nullable<double> unitPriceVarianceField;
        
        private bool unitPriceVarianceFieldSpecified;
        
        private System.Nullable<bool> useDefaultEarningsRulesField;
        
        private bool useDefaultEarningsRulesFieldSpecified;
        
        private UserTag userTag1Field;
        
        private ObjectReference userTag1RefField;
        
        private UserTag userTag2Field;
        
        private ObjectReference userTag2RefField;
        
        private UserTag userTag3Field;
        
        private ObjectReference userTag3RefField;
        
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
        public System.Nullable<double> AlertJobMax {
            get {
                return this.alertJobMaxField;
            }
            set {
                this.alertJobMaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertJobMaxSpecified {
            get {
                return this.alertJobMaxFieldSpecified;
            }
            set {
                this.alertJobMaxFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<double> AlertJobMin {
            get {
                return this.alertJobMinField;
            }
            set {
                this.alertJobMinField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertJobMinSpecified {
            get {
                return this.alertJobMinFieldSpecified;
            }
            set {
                this.alertJobMinFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<double> AlertPriceMax {
            get {
                return this.alertPriceMaxField;
            }
            set {
                this.alertPriceMaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertPriceMaxSpecified {
            get {
                return this.alertPriceMaxFieldSpecified;
            }
            set {
                this.alertPriceMaxFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public System.Nullable<double> AlertPriceMin {
            get {
                return this.alertPriceMinField;
            }
            set {
                this.alertPriceMinField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlertPriceMinSpecified {
            get {
                return this.alertPriceMinFieldSpecified;
            }
            set {
                this.alertPriceMinFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public UnitOfMeasure AlternateUnitOfMeasure {
            get {
                return this.alternateUnitOfMeasureField;
            }
            set {
                this.alternateUnitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public ObjectReference AlternateUnitOfMeasureRef {
            get {
                return this.alternateUnitOfMeasureRefField;
            }
            set {
                this.alternateUnitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public System.Nullable<double> AssignedDirectCost {
            get {
                return this.assignedDirectCostField;
            }
            set {
                this.assignedDirectCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssignedDirectCostSpecified {
            get {
                return this.assignedDirectCostFieldSpecified;
            }
            set {
                this.assignedDirectCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public System.Nullable<double> AssignedDirectUnitCost {
            get {
                return this.assignedDirectUnitCostField;
            }
            set {
                this.assignedDirectUnitCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssignedDirectUnitCostSpecified {
            get {
                return this.assignedDirectUnitCostFieldSpecified;
            }
            set {
                this.assignedDirectUnitCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public System.Nullable<double> AssignedEarningsAmount {
            get {
                return this.assignedEarningsAmountField;
            }
            set {
                this.assignedEarningsAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssignedEarningsAmountSpecified {
            get {
                return this.assignedEarningsAmountFieldSpecified;
            }
            set {
                this.assignedEarningsAmountFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public System.Nullable<double> AssignedEarningsPercent {
            get {
                return this.assignedEarningsPercentField;
            }
            set {
                this.assignedEarningsPercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssignedEarningsPercentSpecified {
            get {
                return this.assignedEarningsPercentFieldSpecified;
            }
            set {
                this.assignedEarningsPercentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public System.Nullable<double> BalancedBusinessOverhead {
            get {
                return this.balancedBusinessOverheadField;
            }
            set {
                this.balancedBusinessOverheadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BalancedBusinessOverheadSpecified {
            get {
                return this.balancedBusinessOverheadFieldSpecified;
            }
            set {
                this.balancedBusinessOverheadFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public System.Nullable<double> BalancedDirectProfit {
            get {
                return this.balancedDirectProfitField;
            }
            set {
                this.balancedDirectProfitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BalancedDirectProfitSpecified {
            get {
                return this.balancedDirectProfitFieldSpecified;
            }
            set {
                this.balancedDirectProfitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public System.Nullable<double> BalancedIndirectProfit {
            get {
                return this.balancedIndirectProfitField;
            }
            set {
                this.balancedIndirectProfitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BalancedIndirectProfitSpecified {
            get {
                return this.balancedIndirectProfitFieldSpecified;
            }
            set {
                this.balancedIndirectProfitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public System.Nullable<double> BalancedJobOverhead {
            get {
                return this.balancedJobOverheadField;
            }
            set {
                this.balancedJobOverheadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BalancedJobOverheadSpecified {
            get {
                return this.balancedJobOverheadFieldSpecified;
            }
            set {
                this.balancedJobOverheadFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=16)]
        public System.Nullable<double> BalancedProfit {
            get {
                return this.balancedProfitField;
            }
            set {
                this.balancedProfitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BalancedProfitSpecified {
            get {
                return this.balancedProfitFieldSpecified;
            }
            set {
                this.balancedProfitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public System.Nullable<double> BalancedTotalPrice {
            get {
                return this.balancedTotalPriceField;
            }
            set {
                this.balancedTotalPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BalancedTotalPriceSpecified {
            get {
                return this.balancedTotalPriceFieldSpecified;
            }
            set {
                this.balancedTotalPriceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=18)]
        public System.Nullable<double> BalancedUnitPrice {
            get {
                return this.balancedUnitPriceField;
            }
            set {
                this.balancedUnitPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BalancedUnitPriceSpecified {
            get {
                return this.balancedUnitPriceFieldSpecified;
            }
            set {
                this.balancedUnitPriceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public System.Nullable<double> BalancedUnitProfit {
            get {
                return this.balancedUnitProfitField;
            }
            set {
                this.balancedUnitProfitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BalancedUnitProfitSpecified {
            get {
                return this.balancedUnitProfitFieldSpecified;
            }
            set {
                this.balancedUnitProfitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public System.Nullable<double> CalculatedBalancedPrice {
            get {
                return this.calculatedBalancedPriceField;
            }
            set {
                this.calculatedBalancedPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalculatedBalancedPriceSpecified {
            get {
                return this.calculatedBalancedPriceFieldSpecified;
            }
            set {
                this.calculatedBalancedPriceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public System.Nullable<double> CalculatedUnitPrice {
            get {
                return this.calculatedUnitPriceField;
            }
            set {
                this.calculatedUnitPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalculatedUnitPriceSpecified {
            get {
                return this.calculatedUnitPriceFieldSpecified;
            }
            set {
                this.calculatedUnitPriceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public Currency Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
        public ObjectReference CurrencyRef {
            get {
                return this.currencyRefField;
            }
            set {
                this.currencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=24)]
        public System.Nullable<double> CurrentDirectProfit {
            get {
                return this.currentDirectProfitField;
            }
            set {
                this.currentDirectProfitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentDirectProfitSpecified {
            get {
                return this.currentDirectProfitFieldSpecified;
            }
            set {
                this.currentDirectProfitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=25)]
        public System.Nullable<double> CurrentIndirectProfit {
            get {
                return this.currentIndirectProfitField;
            }
            set {
                this.currentIndirectProfitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentIndirectProfitSpecified {
            get {
                return this.currentIndirectProfitFieldSpecified;
            }
            set {
                this.currentIndirectProfitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=26)]
        public System.Nullable<double> CurrentPricePercent {
            get {
                return this.currentPricePercentField;
            }
            set {
                this.currentPricePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentPricePercentSpecified {
            get {
                return this.currentPricePercentFieldSpecified;
            }
            set {
                this.currentPricePercentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=27)]
        public System.Nullable<double> CurrentProfit {
            get {
                return this.currentProfitField;
            }
            set {
                this.currentProfitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentProfitSpecified {
            get {
                return this.currentProfitFieldSpecified;
            }
            set {
                this.currentProfitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=28)]
        public System.Nullable<double> CurrentUnitProfit {
            get {
                return this.currentUnitProfitField;
            }
            set {
                this.currentUnitProfitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentUnitProfitSpecified {
            get {
                return this.currentUnitProfitFieldSpecified;
            }
            set {
                this.currentUnitProfitFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=29)]
        public string DataSource {
            get {
                return this.dataSourceField;
            }
            set {
                this.dataSourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=30)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=31)]
        public System.Nullable<double> DirectCost {
            get {
                return this.directCostField;
            }
            set {
                this.directCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DirectCostSpecified {
            get {
                return this.directCostFieldSpecified;
            }
            set {
                this.directCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=32)]
        public System.Nullable<double> DirectUnitCost {
            get {
                return this.directUnitCostField;
            }
            set {
                this.directUnitCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DirectUnitCostSpecified {
            get {
                return this.directUnitCostFieldSpecified;
            }
            set {
                this.directUnitCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=33)]
        public System.Nullable<double> IndirectCost {
            get {
                return this.indirectCostField;
            }
            set {
                this.indirectCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IndirectCostSpecified {
            get {
                return this.indirectCostFieldSpecified;
            }
            set {
                this.indirectCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=34)]
        public System.Nullable<double> IndirectUnitCost {
            get {
                return this.indirectUnitCostField;
            }
            set {
                this.indirectUnitCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IndirectUnitCostSpecified {
            get {
                return this.indirectUnitCostFieldSpecified;
            }
            set {
                this.indirectUnitCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=35)]
        public string LineID {
            get {
                return this.lineIDField;
            }
            set {
                this.lineIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=36)]
        public System.Nullable<double> Margin {
            get {
                return this.marginField;
            }
            set {
                this.marginField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MarginSpecified {
            get {
                return this.marginFieldSpecified;
            }
            set {
                this.marginFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=37)]
        public System.Nullable<double> OriginalForecastQuantity {
            get {
                return this.originalForecastQuantityField;
            }
            set {
                this.originalForecastQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalForecastQuantitySpecified {
            get {
                return this.originalForecastQuantityFieldSpecified;
            }
            set {
                this.originalForecastQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=38)]
        public System.Nullable<double> OriginalPayQuantity {
            get {
                return this.originalPayQuantityField;
            }
            set {
                this.originalPayQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginalPayQuantitySpecified {
            get {
                return this.originalPayQuantityFieldSpecified;
            }
            set {
                this.originalPayQuantityFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=39)]
        public string PayItemID {
            get {
                return this.payItemIDField;
            }
            set {
                this.payItemIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=40)]
        public System.Nullable<int> PayItemOrder {
            get {
                return this.payItemOrderField;
            }
            set {
                this.payItemOrderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PayItemOrderSpecified {
            get {
                return this.payItemOrderFieldSpecified;
            }
            set {
                this.payItemOrderFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public PaymentMethod PaymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PaymentMethodSpecified {
            get {
                return this.paymentMethodFieldSpecified;
            }
            set {
                this.paymentMethodFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=42)]
        public System.Nullable<bool> PriceLocked {
            get {
                return this.priceLockedField;
            }
            set {
                this.priceLockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PriceLockedSpecified {
            get {
                return this.priceLockedFieldSpecified;
            }
            set {
                this.priceLockedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=43)]
        public System.Nullable<bool> ProposalSubtotal {
            get {
                return this.proposalSubtotalField;
            }
            set {
                this.proposalSubtotalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProposalSubtotalSpecified {
            get {
                return this.proposalSubtotalFieldSpecified;
            }
            set {
                this.proposalSubtotalFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=44)]
        public string ProposalSubtotalDescription {
            get {
                return this.proposalSubtotalDescriptionField;
            }
            set {
                this.proposalSubtotalDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=45)]
        public System.Nullable<bool> QuantityLocked {
            get {
                return this.quantityLockedField;
            }
            set {
                this.quantityLockedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityLockedSpecified {
            get {
                return this.quantityLockedFieldSpecified;
            }
            set {
                this.quantityLockedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=46)]
        public System.Nullable<double> QuantityVariance {
            get {
                return this.quantityVarianceField;
            }
            set {
                this.quantityVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityVarianceSpecified {
            get {
                return this.quantityVarianceFieldSpecified;
            }
            set {
                this.quantityVarianceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=47)]
        public string QuantityVarianceGroup {
            get {
                return this.quantityVarianceGroupField;
            }
            set {
                this.quantityVarianceGroupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=48)]
        public System.Nullable<double> QuantityVariancePercentage {
            get {
                return this.quantityVariancePercentageField;
            }
            set {
                this.quantityVariancePercentageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityVariancePercentageSpecified {
            get {
                return this.quantityVariancePercentageFieldSpecified;
            }
            set {
                this.quantityVariancePercentageFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=49)]
        public string ReferenceNumber {
            get {
                return this.referenceNumberField;
            }
            set {
                this.referenceNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=50)]
        public System.Nullable<int> RoundingPrecision {
            get {
                return this.roundingPrecisionField;
            }
            set {
                this.roundingPrecisionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RoundingPrecisionSpecified {
            get {
                return this.roundingPrecisionFieldSpecified;
            }
            set {
                this.roundingPrecisionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=51)]
        public System.Nullable<double> RunningSubtotalAmount {
            get {
                return this.runningSubtotalAmountField;
            }
            set {
                this.runningSubtotalAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RunningSubtotalAmountSpecified {
            get {
                return this.runningSubtotalAmountFieldSpecified;
            }
            set {
                this.runningSubtotalAmountFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=52)]
        public System.Nullable<double> SubtotalAmount {
            get {
                return this.subtotalAmountField;
            }
            set {
                this.subtotalAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SubtotalAmountSpecified {
            get {
                return this.subtotalAmountFieldSpecified;
            }
            set {
                this.subtotalAmountFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=53)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=54)]
        public System.Nullable<double> TotalPrice {
            get {
                return this.totalPriceField;
            }
            set {
                this.totalPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalPriceSpecified {
            get {
                return this.totalPriceFieldSpecified;
            }
            set {
                this.totalPriceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=55)]
        public System.Nullable<double> TotalPriceVariance {
            get {
                return this.totalPriceVarianceField;
            }
            set {
                this.totalPriceVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalPriceVarianceSpecified {
            get {
                return this.totalPriceVarianceFieldSpecified;
            }
            set {
                this.totalPriceVarianceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=56)]
        public System.Nullable<double> UnassignedDirectCost {
            get {
                return this.unassignedDirectCostField;
            }
            set {
                this.unassignedDirectCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnassignedDirectCostSpecified {
            get {
                return this.unassignedDirectCostFieldSpecified;
            }
            set {
                this.unassignedDirectCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=57)]
        public System.Nullable<double> UnassignedDirectUnitCost {
            get {
                return this.unassignedDirectUnitCostField;
            }
            set {
                this.unassignedDirectUnitCostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnassignedDirectUnitCostSpecified {
            get {
                return this.unassignedDirectUnitCostFieldSpecified;
            }
            set {
                this.unassignedDirectUnitCostFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=58)]
        public System.Nullable<double> UnassignedEarningsAmount {
            get {
                return this.unassignedEarningsAmountField;
            }
            set {
                this.unassignedEarningsAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnassignedEarningsAmountSpecified {
            get {
                return this.unassignedEarningsAmountFieldSpecified;
            }
            set {
                this.unassignedEarningsAmountFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=59)]
        public System.Nullable<double> UnassignedEarningsPercent {
            get {
                return this.unassignedEarningsPercentField;
            }
            set {
                this.unassignedEarningsPercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnassignedEarningsPercentSpecified {
            get {
                return this.unassignedEarningsPercentFieldSpecified;
            }
            set {
                this.unassignedEarningsPercentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=60)]
        public System.Nullable<double> UnitBusinessOverhead {
            get {
                return this.unitBusinessOverheadField;
            }
            set {
                this.unitBusinessOverheadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitBusinessOverheadSpecified {
            get {
                return this.unitBusinessOverheadFieldSpecified;
            }
            set {
                this.unitBusinessOverheadFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=61)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=62)]
        public System.Nullable<double> UnitJobOverhead {
            get {
                return this.unitJobOverheadField;
            }
            set {
                this.unitJobOverheadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitJobOverheadSpecified {
            get {
                return this.unitJobOverheadFieldSpecified;
            }
            set {
                this.unitJobOverheadFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=63)]
        public UnitOfMeasure UnitOfMeasure {
            get {
                return this.unitOfMeasureField;
            }
            set {
                this.unitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=64)]
        public ObjectReference UnitOfMeasureRef {
            get {
                return this.unitOfMeasureRefField;
            }
            set {
                this.unitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=65)]
        public System.Nullable<double> UnitPrice {
            get {
                return this.unitPriceField;
            }
            set {
                this.unitPriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitPriceSpecified {
            get {
                return this.unitPriceFieldSpecified;
            }
            set {
                this.unitPriceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=66)]
        public System.Nullable<double> UnitPriceVariance {
            get {
                return this.unitPriceVarianceField;
            }
            set {
                this.unitPriceVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitPriceVarianceSpecified {
            get {
                return this.unitPriceVarianceFieldSpecified;
            }
            set {
                this.unitPriceVarianceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=67)]
        public System.Nullable<bool> UseDefaultEarningsRules {
            get {
                return this.useDefaultEarningsRulesField;
            }
            set {
                this.useDefaultEarningsRulesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseDefaultEarningsRulesSpecified {
            get {
                return this.useDefaultEarningsRulesFieldSpecified;
            }
            set {
                this.useDefaultEarningsRulesFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=68)]
        public UserTag UserTag1 {
            get {
                return this.userTag1Field;
            }
            set {
                this.userTag1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=69)]
        public ObjectReference UserTag1Ref {
            get {
                return this.userTag1RefField;
            }
            set {
                this.userTag1RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=70)]
        public UserTag UserTag2 {
            get {
                return this.userTag2Field;
            }
            set {
                this.userTag2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=71)]
        public ObjectReference UserTag2Ref {
            get {
                return this.userTag2RefField;
            }
            set {
                this.userTag2RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=72)]
        public UserTag UserTag3 {
            get {
                return this.userTag3Field;
            }
            set {
                this.userTag3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=73)]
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
