namespace SyncProxy
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class Resource : DataContractObject {
        
        private Account accountField;
        
        private ObjectReference accountRefField;
        
        private string codeField;
        
        private CostCurve costCurveField;
        
        private bool costCurveFieldSpecified;
        
        private CostDriver costDriverField;
        
        private bool costDriverFieldSpecified;
        
        private Currency currencyField;
        
        private ObjectReference currencyRefField;
        
        private string dataSourceField;
        
        private string descriptionField;
        
        private FuelConsumption fuelConsumptionField;
        
        private string geographicAreaField;
        
        private System.Nullable<double> minorityPercentField;
        
        private bool minorityPercentFieldSpecified;
        
        private NonHourlyPeriod nonHourlyPeriodField;
        
        private string notesField;
        
        private string orgCategoryField;
        
        private System.Nullable<double> quantityField;
        
        private bool quantityFieldSpecified;
        
        private string quoteGroupField;
        
        private string resourceFileField;
        
        private ResourceType resourceTypeField;
        
        private System.Nullable<double> salesTaxRateField;
        
        private bool salesTaxRateFieldSpecified;
        
        private ScaleData[] scalesField;
        
        private UnitOfMeasure unitOfMeasureField;
        
        private ObjectReference unitOfMeasureRefField;
        
        private System.Nullable<bool> useStandardTaxField;
        
        private bool useStandardTaxFieldSpecified;
        
        private System.Nullable<bool> useWageFactorsField;
        
        private bool useWageFactorsFieldSpecified;
        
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
        
        private ObjectReference userTag1RefField;
        
        private UserTag userTag2Field;
        
        private ObjectReference userTag2RefField;
        
        private UserTag userTag3Field;
        
        private ObjectReference userTag3RefField;
        
        private string wageZoneField;
        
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
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public CostCurve CostCurve {
            get {
                return this.costCurveField;
            }
            set {
                this.costCurveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostCurveSpecified {
            get {
                return this.costCurveFieldSpecified;
            }
            set {
                this.costCurveFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public CostDriver CostDriver {
            get {
                return this.costDriverField;
            }
            set {
                this.costDriverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostDriverSpecified {
            get {
                return this.costDriverFieldSpecified;
            }
            set {
                this.costDriverFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public Currency Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public ObjectReference CurrencyRef {
            get {
                return this.currencyRefField;
            }
            set {
                this.currencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public string DataSource {
            get {
                return this.dataSourceField;
            }
            set {
                this.dataSourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public FuelConsumption FuelConsumption {
            get {
                return this.fuelConsumptionField;
            }
            set {
                this.fuelConsumptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public string GeographicArea {
            get {
                return this.geographicAreaField;
            }
            set {
                this.geographicAreaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public System.Nullable<double> MinorityPercent {
            get {
                return this.minorityPercentField;
            }
            set {
                this.minorityPercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinorityPercentSpecified {
            get {
                return this.minorityPercentFieldSpecified;
            }
            set {
                this.minorityPercentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public NonHourlyPeriod NonHourlyPeriod {
            get {
                return this.nonHourlyPeriodField;
            }
            set {
                this.nonHourlyPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public string Notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public string OrgCategory {
            get {
                return this.orgCategoryField;
            }
            set {
                this.orgCategoryField = value;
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
        public string QuoteGroup {
            get {
                return this.quoteGroupField;
            }
            set {
                this.quoteGroupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public string ResourceFile {
            get {
                return this.resourceFileField;
            }
            set {
                this.resourceFileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public ResourceType ResourceType {
            get {
                return this.resourceTypeField;
            }
            set {
                this.resourceTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public System.Nullable<double> SalesTaxRate {
            get {
                return this.salesTaxRateField;
            }
            set {
                this.salesTaxRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SalesTaxRateSpecified {
            get {
                return this.salesTaxRateFieldSpecified;
            }
            set {
                this.salesTaxRateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=20)]
        public ScaleData[] Scales {
            get {
                return this.scalesField;
            }
            set {
                this.scalesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public UnitOfMeasure UnitOfMeasure {
            get {
                return this.unitOfMeasureField;
            }
            set {
                this.unitOfMeasureField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public ObjectReference UnitOfMeasureRef {
            get {
                return this.unitOfMeasureRefField;
            }
            set {
                this.unitOfMeasureRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
        public System.Nullable<bool> UseStandardTax {
            get {
                return this.useStandardTaxField;
            }
            set {
                this.useStandardTaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseStandardTaxSpecified {
            get {
                return this.useStandardTaxFieldSpecified;
            }
            set {
                this.useStandardTaxFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=24)]
        public System.Nullable<bool> UseWageFactors {
            get {
                return this.useWageFactorsField;
            }
            set {
                this.useWageFactorsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseWageFactorsSpecified {
            get {
                return this.useWageFactorsFieldSpecified;
            }
            set {
                this.useWageFactorsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=25)]
        public string UserDefined1 {
            get {
                return this.userDefined1Field;
            }
            set {
                this.userDefined1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=26)]
        public string UserDefined10 {
            get {
                return this.userDefined10Field;
            }
            set {
                this.userDefined10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=27)]
        public string UserDefined2 {
            get {
                return this.userDefined2Field;
            }
            set {
                this.userDefined2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=28)]
        public string UserDefined3 {
            get {
                return this.userDefined3Field;
            }
            set {
                this.userDefined3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=29)]
        public string UserDefined4 {
            get {
                return this.userDefined4Field;
            }
            set {
                this.userDefined4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=30)]
        public string UserDefined5 {
            get {
                return this.userDefined5Field;
            }
            set {
                this.userDefined5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=31)]
        public string UserDefined6 {
            get {
                return this.userDefined6Field;
            }
            set {
                this.userDefined6Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=32)]
        public string UserDefined7 {
            get {
                return this.userDefined7Field;
            }
            set {
                this.userDefined7Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=33)]
        public string UserDefined8 {
            get {
                return this.userDefined8Field;
            }
            set {
                this.userDefined8Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=34)]
        public string UserDefined9 {
            get {
                return this.userDefined9Field;
            }
            set {
                this.userDefined9Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=35)]
        public UserTag UserTag1 {
            get {
                return this.userTag1Field;
            }
            set {
                this.userTag1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=36)]
        public ObjectReference UserTag1Ref {
            get {
                return this.userTag1RefField;
            }
            set {
                this.userTag1RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=37)]
        public UserTag UserTag2 {
            get {
                return this.userTag2Field;
            }
            set {
                this.userTag2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=38)]
        public ObjectReference UserTag2Ref {
            get {
                return this.userTag2RefField;
            }
            set {
                this.userTag2RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=39)]
        public UserTag UserTag3 {
            get {
                return this.userTag3Field;
            }
            set {
                this.userTag3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=40)]
        public ObjectReference UserTag3Ref {
            get {
                return this.userTag3RefField;
            }
            set {
                this.userTag3RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=41)]
        public string WageZone {
            get {
                return this.wageZoneField;
            }
            set {
                this.wageZoneField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class Contact : DataContractObject {
        
        private ContactBond bondField;
        
        private BusinessAddress businessAddressField;
        
        private string businessFaxNumberField;
        
        private string businessPhoneNumberField;
        
        private ContactCertification certificationField;
        
        private string companyNameField;
        
        private Currency currencyField;
        
        private ObjectReference currencyRefField;
        
        private string emailField;
        
        private string firstNameField;
        
        private ContactInsurance insuranceField;
        
        private string lastNameField;
        
        private ContactLicense licenseField;
        
        private string mobilePhoneNumberField;
        
        private string notesField;
        
        private string referenceNumberField;
        
        private UserTag userTag1Field;
        
        private ObjectReference userTag1RefField;
        
        private UserTag userTag2Field;
        
        private ObjectReference userTag2RefField;
        
        private UserTag userTag3Field;
        
        private ObjectReference userTag3RefField;
        
        private string webSiteField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public ContactBond Bond {
            get {
                return this.bondField;
            }
            set {
                this.bondField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public BusinessAddress BusinessAddress {
            get {
                return this.businessAddressField;
            }
            set {
                this.businessAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string BusinessFaxNumber {
            get {
                return this.businessFaxNumberField;
            }
            set {
                this.businessFaxNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string BusinessPhoneNumber {
            get {
                return this.businessPhoneNumberField;
            }
            set {
                this.businessPhoneNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public ContactCertification Certification {
            get {
                return this.certificationField;
            }
            set {
                this.certificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public Currency Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public ObjectReference CurrencyRef {
            get {
                return this.currencyRefField;
            }
            set {
                this.currencyRefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public ContactInsurance Insurance {
            get {
                return this.insuranceField;
            }
            set {
                this.insuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public ContactLicense License {
            get {
                return this.licenseField;
            }
            set {
                this.licenseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public string MobilePhoneNumber {
            get {
                return this.mobilePhoneNumberField;
            }
            set {
                this.mobilePhoneNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public string Notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public string ReferenceNumber {
            get {
                return this.referenceNumberField;
            }
            set {
                this.referenceNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=16)]
        public UserTag UserTag1 {
            get {
                return this.userTag1Field;
            }
            set {
                this.userTag1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public ObjectReference UserTag1Ref {
            get {
                return this.userTag1RefField;
            }
            set {
                this.userTag1RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=18)]
        public UserTag UserTag2 {
            get {
                return this.userTag2Field;
            }
            set {
                this.userTag2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public ObjectReference UserTag2Ref {
            get {
                return this.userTag2RefField;
            }
            set {
                this.userTag2RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public UserTag UserTag3 {
            get {
                return this.userTag3Field;
            }
            set {
                this.userTag3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public ObjectReference UserTag3Ref {
            get {
                return this.userTag3RefField;
            }
            set {
                this.userTag3RefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public string WebSite {
            get {
                return this.webSiteField;
            }
            set {
                this.webSiteField = value;
            }
        }
    }
}
