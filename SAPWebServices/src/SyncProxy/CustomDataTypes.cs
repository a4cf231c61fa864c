namespace SyncProxy
{
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class PayRequestDetail : DataContractObject {
        
        private UnitOfMeasure alternateUnitOfMeasureField;
        
        private ObjectReference alternateUnitOfMeasureRefField;
        
        private string commentField;
        
        private Currency currencyField;
        
        private ObjectReference currencyRefField;
        
        private bool? isBilledField;

        private bool isBilledFieldSpecified;

        private PayRequest payRequestField;
        
        private ObjectReference payRequestRefField;
        
        private System.Nullable<System.DateTime> periodEndField;

        private bool periodEndFieldSpecified;

        private System.Nullable<System.DateTime> periodStartField;

        private bool periodStartFieldSpecified;

        private System.Nullable<double> quantityAcceptedPeriodField;

        private bool quantityAcceptedPeriodFieldSpecified;

        private System.Nullable<double> quantityAcceptedPreviousField;

        private bool quantityAcceptedPreviousFieldSpecified;

        private System.Nullable<double> quantityAcceptedToDateField;

        private bool quantityAcceptedToDateFieldSpecified;

        private System.Nullable<double> quantityCompletePeriodField;

        private bool quantityCompletePeriodFieldSpecified;

        private System.Nullable<double> quantityCompleteToDateField;

        private bool quantityCompleteToDateFieldSpecified;

        private System.Nullable<double> quantityPendingToDateField;

        private bool quantityPendingToDateFieldSpecified;

        private System.Nullable<double> revenueAcceptedPeriodField;

        private bool revenueAcceptedPeriodFieldSpecified;

        private System.Nullable<double> revenueAcceptedPreviousField;

        private bool revenueAcceptedPreviousFieldSpecified;

        private System.Nullable<double> revenueAcceptedToDateField;

        private bool revenueAcceptedToDateFieldSpecified;

        private System.Nullable<double> revenueEarnedPeriodField;

        private bool revenueEarnedPeriodFieldSpecified;

        private System.Nullable<double> revenueEarnedToDateField;

        private bool revenueEarnedToDateFieldSpecified;

        private System.Nullable<double> revenuePendingToDateField;

        private bool revenuePendingToDateFieldSpecified;

        private UnitOfMeasure unitOfMeasureField;
        
        private ObjectReference unitOfMeasureRefField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public UnitOfMeasure AlternateUnitOfMeasure {
            get {
                return this.alternateUnitOfMeasureField;
            }
            set {
                this.alternateUnitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public ObjectReference AlternateUnitOfMeasureRef {
            get {
                return this.alternateUnitOfMeasureRefField;
            }
            set {
                this.alternateUnitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public Currency Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public ObjectReference CurrencyRef {
            get {
                return this.currencyRefField;
            }
            set {
                this.currencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public bool? IsBilled {
            get {
                return this.isBilledField;
            }
            set {
                this.isBilledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsBilledSpecified {
            get {
                return this.isBilledFieldSpecified;
            }
            set {
                this.isBilledFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public PayRequest PayRequest {
            get {
                return this.payRequestField;
            }
            set {
                this.payRequestField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public ObjectReference PayRequestRef {
            get {
                return this.payRequestRefField;
            }
            set {
                this.payRequestRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public System.Nullable<System.DateTime> PeriodEnd {
            get {
                return this.periodEndField;
            }
            set {
                this.periodEndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PeriodEndSpecified {
            get {
                return this.periodEndFieldSpecified;
            }
            set {
                this.periodEndFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public System.Nullable<System.DateTime> PeriodStart {
            get {
                return this.periodStartField;
            }
            set {
                this.periodStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PeriodStartSpecified {
            get {
                return this.periodStartFieldSpecified;
            }
            set {
                this.periodStartFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public System.Nullable<double> QuantityAcceptedPeriod {
            get {
                return this.quantityAcceptedPeriodField;
            }
            set {
                this.quantityAcceptedPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityAcceptedPeriodSpecified {
            get {
                return this.quantityAcceptedPeriodFieldSpecified;
            }
            set {
                this.quantityAcceptedPeriodFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public System.Nullable<double> QuantityAcceptedPrevious {
            get {
                return this.quantityAcceptedPreviousField;
            }
            set {
                this.quantityAcceptedPreviousField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityAcceptedPreviousSpecified {
            get {
                return this.quantityAcceptedPreviousFieldSpecified;
            }
            set {
                this.quantityAcceptedPreviousFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public System.Nullable<double> QuantityAcceptedToDate {
            get {
                return this.quantityAcceptedToDateField;
            }
            set {
                this.quantityAcceptedToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityAcceptedToDateSpecified {
            get {
                return this.quantityAcceptedToDateFieldSpecified;
            }
            set {
                this.quantityAcceptedToDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public System.Nullable<double> QuantityCompletePeriod {
            get {
                return this.quantityCompletePeriodField;
            }
            set {
                this.quantityCompletePeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityCompletePeriodSpecified {
            get {
                return this.quantityCompletePeriodFieldSpecified;
            }
            set {
                this.quantityCompletePeriodFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public System.Nullable<double> QuantityCompleteToDate {
            get {
                return this.quantityCompleteToDateField;
            }
            set {
                this.quantityCompleteToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityCompleteToDateSpecified {
            get {
                return this.quantityCompleteToDateFieldSpecified;
            }
            set {
                this.quantityCompleteToDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public System.Nullable<double> QuantityPendingToDate {
            get {
                return this.quantityPendingToDateField;
            }
            set {
                this.quantityPendingToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityPendingToDateSpecified {
            get {
                return this.quantityPendingToDateFieldSpecified;
            }
            set {
                this.quantityPendingToDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=16)]
        public System.Nullable<double> RevenueAcceptedPeriod {
            get {
                return this.revenueAcceptedPeriodField;
            }
            set {
                this.revenueAcceptedPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RevenueAcceptedPeriodSpecified {
            get {
                return this.revenueAcceptedPeriodFieldSpecified;
            }
            set {
                this.revenueAcceptedPeriodFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public System.Nullable<double> RevenueAcceptedPrevious {
            get {
                return this.revenueAcceptedPreviousField;
            }
            set {
                this.revenueAcceptedPreviousField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RevenueAcceptedPreviousSpecified {
            get {
                return this.revenueAcceptedPreviousFieldSpecified;
            }
            set {
                this.revenueAcceptedPreviousFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=18)]
        public System.Nullable<double> RevenueAcceptedToDate {
            get {
                return this.revenueAcceptedToDateField;
            }
            set {
                this.revenueAcceptedToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RevenueAcceptedToDateSpecified {
            get {
                return this.revenueAcceptedToDateFieldSpecified;
            }
            set {
                this.revenueAcceptedToDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public System.Nullable<double> RevenueEarnedPeriod {
            get {
                return this.revenueEarnedPeriodField;
            }
            set {
                this.revenueEarnedPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RevenueEarnedPeriodSpecified {
            get {
                return this.revenueEarnedPeriodFieldSpecified;
            }
            set {
                this.revenueEarnedPeriodFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public System.Nullable<double> RevenueEarnedToDate {
            get {
                return this.revenueEarnedToDateField;
            }
            set {
                this.revenueEarnedToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RevenueEarnedToDateSpecified {
            get {
                return this.revenueEarnedToDateFieldSpecified;
            }
            set {
                this.revenueEarnedToDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public System.Nullable<double> RevenuePendingToDate {
            get {
                return this.revenuePendingToDateField;
            }
            set {
                this.revenuePendingToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RevenuePendingToDateSpecified {
            get {
                return this.revenuePendingToDateFieldSpecified;
            }
            set {
                this.revenuePendingToDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public UnitOfMeasure UnitOfMeasure {
            get {
                return this.unitOfMeasureField;
            }
            set {
                this.unitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
        public ObjectReference UnitOfMeasureRef {
            get {
                return this.unitOfMeasureRefField;
            }
            set {
                this.unitOfMeasureRefField = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class UnitOfMeasure : DataContractObject {
        
        private string defaultAlternateField;

        private double? factorField;
        
        private bool factorFieldSpecified;       

        private MeasureSystem measurementSystemField;
        
        private bool measurementSystemFieldSpecified;
        
        private MeasureType measurementTypeField;
        
        private bool measurementTypeFieldSpecified;
        
        private string nameField;

        private string agencyField;
        
        private string userDefined1Field;
        
        private string userDefined2Field;
        
        private string userDefined3Field;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string DefaultAlternate {
            get {
                return this.defaultAlternateField;
            }
            set {
                this.defaultAlternateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public double? Factor {
            get {
                return this.factorField;
            }
            set {
                this.factorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FactorSpecified {
            get {
                return this.factorFieldSpecified;
            }
            set {
                this.factorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public MeasureSystem MeasurementSystem {
            get {
                return this.measurementSystemField;
            }
            set {
                this.measurementSystemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MeasurementSystemSpecified {
            get {
                return this.measurementSystemFieldSpecified;
            }
            set {
                this.measurementSystemFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public MeasureType MeasurementType {
            get {
                return this.measurementTypeField;
            }
            set {
                this.measurementTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MeasurementTypeSpecified {
            get {
                return this.measurementTypeFieldSpecified;
            }
            set {
                this.measurementTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public string Agency {
            get {
                return this.agencyField;
            }
            set {
                this.agencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public string UserDefined1 {
            get {
                return this.userDefined1Field;
            }
            set {
                this.userDefined1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public string UserDefined2 {
            get {
                return this.userDefined2Field;
            }
            set {
                this.userDefined2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string UserDefined3 {
            get {
                return this.userDefined3Field;
            }
            set {
                this.userDefined3Field = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class Currency : DataContractObject {
        
        private string codeField;
        
        private string decimalSeparatorField;
        
        private System.Nullable<int> digitGroupSizeField;
        
        private bool digitGroupSizeFieldSpecified;
        
        private string digitGroupingSeparatorField;
        
        private System.Nullable<double> exchangeRateField;
        
        private bool exchangeRateFieldSpecified;
        
        private string nameField;
        
        private System.Nullable<int> negativeValuePatternField;
        
        private bool negativeValuePatternFieldSpecified;
        
        private System.Nullable<int> positiveValuePatternField;
        
        private bool positiveValuePatternFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string DecimalSeparator {
            get {
                return this.decimalSeparatorField;
            }
            set {
                this.decimalSeparatorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public System.Nullable<int> DigitGroupSize {
            get {
                return this.digitGroupSizeField;
            }
            set {
                this.digitGroupSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DigitGroupSizeSpecified {
            get {
                return this.digitGroupSizeFieldSpecified;
            }
            set {
                this.digitGroupSizeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string DigitGroupingSeparator {
            get {
                return this.digitGroupingSeparatorField;
            }
            set {
                this.digitGroupingSeparatorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<double> ExchangeRate {
            get {
                return this.exchangeRateField;
            }
            set {
                this.exchangeRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExchangeRateSpecified {
            get {
                return this.exchangeRateFieldSpecified;
            }
            set {
                this.exchangeRateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public System.Nullable<int> NegativeValuePattern {
            get {
                return this.negativeValuePatternField;
            }
            set {
                this.negativeValuePatternField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NegativeValuePatternSpecified {
            get {
                return this.negativeValuePatternFieldSpecified;
            }
            set {
                this.negativeValuePatternFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public System.Nullable<int> PositiveValuePattern {
            get {
                return this.positiveValuePatternField;
            }
            set {
                this.positiveValuePatternField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PositiveValuePatternSpecified {
            get {
                return this.positiveValuePatternFieldSpecified;
            }
            set {
                this.positiveValuePatternFieldSpecified = value;
            }
        }
    }

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class PayRequest : DataContractObject {
        
        private System.Nullable<double> billedField;
        
        private bool billedFieldSpecified;
        
        private Currency currencyField;
        
        private ObjectReference currencyRefField;
        
        private string descriptionField;
        
        private System.Nullable<double> earnedRevenueField;
        
        private bool earnedRevenueFieldSpecified;
        
        private System.Nullable<double> forecastQuantityField;
        
        private bool forecastQuantityFieldSpecified;
        
        private System.Nullable<System.DateTime> lastBillDateField;
        
        private bool lastBillDateFieldSpecified;
        
        private string lineIDField;
        
        private PayItem payItemField;
        
        private string payItemIDField;
        
        private System.Nullable<int> payItemOrderField;
        
        private bool payItemOrderFieldSpecified;
        
        private ObjectReference payItemRefField;
        
        private string paymentMethodField;
        
        private System.Nullable<double> percentCompleteField;
        
        private bool percentCompleteFieldSpecified;
        
        private System.Nullable<double> percentCompleteBidField;
        
        private bool percentCompleteBidFieldSpecified;
        
        private System.Nullable<double> quantityField;
        
        private bool quantityFieldSpecified;
        
        private System.Nullable<double> quantityAcceptedField;
        
        private bool quantityAcceptedFieldSpecified;
        
        private System.Nullable<double> quantityCompleteField;
        
        private bool quantityCompleteFieldSpecified;
        
        private System.Nullable<double> quantityCompleteLastBillField;
        
        private bool quantityCompleteLastBillFieldSpecified;
        
        private System.Nullable<double> quantityCompletePeriodField;
        
        private bool quantityCompletePeriodFieldSpecified;
        
        private string tag1Field;
        
        private string tag2Field;
        
        private string tag3Field;
        
        private System.Nullable<double> totalPriceField;
        
        private bool totalPriceFieldSpecified;
        
        private string umField;
        
        private System.Nullable<double> unbilledField;
        
        private bool unbilledFieldSpecified;
        
        private System.Nullable<double> unitPriceField;
        
        private bool unitPriceFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<double> Billed {
            get {
                return this.billedField;
            }
            set {
                this.billedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BilledSpecified {
            get {
                return this.billedFieldSpecified;
            }
            set {
                this.billedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public Currency Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public ObjectReference CurrencyRef {
            get {
                return this.currencyRefField;
            }
            set {
                this.currencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<double> EarnedRevenue {
            get {
                return this.earnedRevenueField;
            }
            set {
                this.earnedRevenueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarnedRevenueSpecified {
            get {
                return this.earnedRevenueFieldSpecified;
            }
            set {
                this.earnedRevenueFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public System.Nullable<System.DateTime> LastBillDate {
            get {
                return this.lastBillDateField;
            }
            set {
                this.lastBillDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastBillDateSpecified {
            get {
                return this.lastBillDateFieldSpecified;
            }
            set {
                this.lastBillDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public string LineID {
            get {
                return this.lineIDField;
            }
            set {
                this.lineIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public PayItem PayItem {
            get {
                return this.payItemField;
            }
            set {
                this.payItemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public string PayItemID {
            get {
                return this.payItemIDField;
            }
            set {
                this.payItemIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public ObjectReference PayItemRef {
            get {
                return this.payItemRefField;
            }
            set {
                this.payItemRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public string PaymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public System.Nullable<double> PercentComplete {
            get {
                return this.percentCompleteField;
            }
            set {
                this.percentCompleteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PercentCompleteSpecified {
            get {
                return this.percentCompleteFieldSpecified;
            }
            set {
                this.percentCompleteFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public System.Nullable<double> PercentCompleteBid {
            get {
                return this.percentCompleteBidField;
            }
            set {
                this.percentCompleteBidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PercentCompleteBidSpecified {
            get {
                return this.percentCompleteBidFieldSpecified;
            }
            set {
                this.percentCompleteBidFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=16)]
        public System.Nullable<double> QuantityAccepted {
            get {
                return this.quantityAcceptedField;
            }
            set {
                this.quantityAcceptedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityAcceptedSpecified {
            get {
                return this.quantityAcceptedFieldSpecified;
            }
            set {
                this.quantityAcceptedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public System.Nullable<double> QuantityComplete {
            get {
                return this.quantityCompleteField;
            }
            set {
                this.quantityCompleteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityCompleteSpecified {
            get {
                return this.quantityCompleteFieldSpecified;
            }
            set {
                this.quantityCompleteFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=18)]
        public System.Nullable<double> QuantityCompleteLastBill {
            get {
                return this.quantityCompleteLastBillField;
            }
            set {
                this.quantityCompleteLastBillField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityCompleteLastBillSpecified {
            get {
                return this.quantityCompleteLastBillFieldSpecified;
            }
            set {
                this.quantityCompleteLastBillFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public System.Nullable<double> QuantityCompletePeriod {
            get {
                return this.quantityCompletePeriodField;
            }
            set {
                this.quantityCompletePeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityCompletePeriodSpecified {
            get {
                return this.quantityCompletePeriodFieldSpecified;
            }
            set {
                this.quantityCompletePeriodFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public string Tag1 {
            get {
                return this.tag1Field;
            }
            set {
                this.tag1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public string Tag2 {
            get {
                return this.tag2Field;
            }
            set {
                this.tag2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public string Tag3 {
            get {
                return this.tag3Field;
            }
            set {
                this.tag3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=24)]
        public string UM {
            get {
                return this.umField;
            }
            set {
                this.umField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=25)]
        public System.Nullable<double> Unbilled {
            get {
                return this.unbilledField;
            }
            set {
                this.unbilledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnbilledSpecified {
            get {
                return this.unbilledFieldSpecified;
            }
            set {
                this.unbilledFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=26)]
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
    }
}
