namespace SyncProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public class TrackingItem : DataContractObject {
        
        private Account accountField;
        
        private ObjectReference accountRefField;
        
        private UnitOfMeasure alternateUnitOfMeasureField;
        
        private ObjectReference alternateUnitOfMeasureRefField;
        
        private bool? canRecordCostsField;

        private bool canRecordCostsFieldSpecified;
        
        private bool? canRecordProgressField;

        private bool canRecordProgressFieldSpecified;
        
        private CostItem costItemField;
        
        private ObjectReference costItemRefField;
        
        private double? costPerformanceIndexField;

        private bool costPerformanceIndexFieldSpecified;
        
        private Currency currencyField;
        
        private ObjectReference currencyRefField;
        
        private Costs currentBudgetCostsField;
        
        private double? currentBudgetManHoursField;

        private bool currentBudgetManHoursFieldSpecified;
        
        private double? currentBudgetQuantityField;

        private bool currentBudgetQuantityFieldSpecified;
        
        private double? currentBudgetTotalCostField;

        private bool currentBudgetTotalCostFieldSpecified;
        
        private double? currentBudgetUnitCostField;

        private bool currentBudgetUnitCostFieldSpecified;
        
        private UnitOfMeasure currentBudgetUnitOfMeasureField;
        
        private ObjectReference currentBudgetUnitOfMeasureRefField;
        
        private double? daysCompleteField;

        private bool daysCompleteFieldSpecified;
        
        private double? daysCompletePercentField;

        private bool daysCompletePercentFieldSpecified;
        
        private double? daysPerUMAverageField;

        private bool daysPerUMAverageFieldSpecified;
        
        private double? daysPerUMAverageVarianceField;

        private bool daysPerUMAverageVarianceFieldSpecified;
        
        private double? daysPerUMAverageVariancePercentField;

        private bool daysPerUMAverageVariancePercentFieldSpecified;
        
        private double? daysPerUMForecastField;

        private bool daysPerUMForecastFieldSpecified;
        
        private double? daysPerUMMostRecentField;

        private bool daysPerUMMostRecentFieldSpecified;
        
        private double? daysPerUMMostRecentVarianceField;

        private bool daysPerUMMostRecentVarianceFieldSpecified;
        
        private double? daysPerUMMostRecentVariancePercentField;

        private bool daysPerUMMostRecentVariancePercentFieldSpecified;
        
        private double? daysPerUMPlannedField;

        private bool daysPerUMPlannedFieldSpecified;
        
        private double? daysPlannedField;

        private bool daysPlannedFieldSpecified;
        
        private double? daysPlannedToDateField;

        private bool daysPlannedToDateFieldSpecified;
        
        private double? daysRemainingField;

        private bool daysRemainingFieldSpecified;
        
        private double? daysVarianceField;

        private bool daysVarianceFieldSpecified;
        
        private double? daysVariancePercentField;

        private bool daysVariancePercentFieldSpecified;
        
        private Account defaultAccountField;
        
        private ObjectReference defaultAccountRefField;
        
        private string descriptionField;
        
        private double? equipHoursCompleteField;

        private bool equipHoursCompleteFieldSpecified;
        
        private double? equipHoursCompletePercentField;

        private bool equipHoursCompletePercentFieldSpecified;
        
        private double? equipHoursForecastField;

        private bool equipHoursForecastFieldSpecified;
        
        private double? equipHoursForecastVarianceField;

        private bool equipHoursForecastVarianceFieldSpecified;
        
        private double? equipHoursForecastVariancePercentField;

        private bool equipHoursForecastVariancePercentFieldSpecified;
        
        private double? equipHoursPerUMAverageField;

        private bool equipHoursPerUMAverageFieldSpecified;
        
        private double? equipHoursPerUMAverageVarianceField;

        private bool equipHoursPerUMAverageVarianceFieldSpecified;
        
        private double? equipHoursPerUMAverageVariancePercentField;

        private bool equipHoursPerUMAverageVariancePercentFieldSpecified;
        
        private double? equipHoursPerUMForecastField;

        private bool equipHoursPerUMForecastFieldSpecified;
        
        private double? equipHoursPerUMMostRecentField;

        private bool equipHoursPerUMMostRecentFieldSpecified;
        
        private double? equipHoursPerUMMostRecentVarianceField;

        private bool equipHoursPerUMMostRecentVarianceFieldSpecified;
        
        private double? equipHoursPerUMMostRecentVariancePercentField;

        private bool equipHoursPerUMMostRecentVariancePercentFieldSpecified;
        
        private double? equipHoursPerUMPlannedField;

        private bool equipHoursPerUMPlannedFieldSpecified;
        
        private double? equipHoursPlannedField;

        private bool equipHoursPlannedFieldSpecified;
        
        private double? equipHoursPlannedToDateField;

        private bool equipHoursPlannedToDateFieldSpecified;
        
        private double? equipHoursRemainingField;

        private bool equipHoursRemainingFieldSpecified;
        
        private double? equipHoursVarianceToDateField;

        private bool equipHoursVarianceToDateFieldSpecified;
        
        private double? equipHoursVarianceToDatePercentField;

        private bool equipHoursVarianceToDatePercentFieldSpecified;
        
        private string filterByAssemblyField;
        
        private string filterByResourceField;
        
        private System.DateTime? finishActualField;

        private bool finishActualFieldSpecified;
        
        private System.DateTime? finishPlannedField;

        private bool finishPlannedFieldSpecified;
        
        private Costs forecastCostsField;
        
        private string forecastMethodField;
        
        private string forecastMethodChangeNotesField;
        
        private bool? hasCostsRecordedField;

        private bool hasCostsRecordedFieldSpecified;
        
        private bool? hasProgressRecordedField;

        private bool hasProgressRecordedFieldSpecified;
        
        private string hiddenSortField;
        
        private double? hoursCompleteField;

        private bool hoursCompleteFieldSpecified;
        
        private double? hoursPerUMAverageField;

        private bool hoursPerUMAverageFieldSpecified;
        
        private double? hoursPerUMAverageVarianceField;

        private bool hoursPerUMAverageVarianceFieldSpecified;
        
        private double? hoursPerUMAverageVariancePercentField;

        private bool hoursPerUMAverageVariancePercentFieldSpecified;
        
        private double? hoursPerUMForecastField;

        private bool hoursPerUMForecastFieldSpecified;
        
        private double? hoursPerUMMostRecentField;

        private bool hoursPerUMMostRecentFieldSpecified;
        
        private double? hoursPerUMMostRecentVarianceField;

        private bool hoursPerUMMostRecentVarianceFieldSpecified;
        
        private double? hoursPerUMMostRecentVariancePercentField;

        private bool hoursPerUMMostRecentVariancePercentFieldSpecified;
        
        private double? hoursPerUMPlannedField;

        private bool hoursPerUMPlannedFieldSpecified;
        
        private bool? isAccountField;

        private bool isAccountFieldSpecified;
        
        private bool? isLeafField;

        private bool isLeafFieldSpecified;
        
        private bool? isSuspendedField;

        private bool isSuspendedFieldSpecified;
        
        private bool? isUtilizedField;

        private bool isUtilizedFieldSpecified;
        
        private bool? isVisibleField;

        private bool isVisibleFieldSpecified;
        
        private int? levelField;

        private bool levelFieldSpecified;
        
        private double? manHoursCompleteField;

        private bool manHoursCompleteFieldSpecified;
        
        private double? manHoursCompletePercentField;

        private bool manHoursCompletePercentFieldSpecified;
        
        private double? manHoursForecastField;

        private bool manHoursForecastFieldSpecified;
        
        private double? manHoursForecastVarianceField;

        private bool manHoursForecastVarianceFieldSpecified;
        
        private double? manHoursForecastVariancePercentField;

        private bool manHoursForecastVariancePercentFieldSpecified;
        
        private double? manHoursPerUMAverageField;

        private bool manHoursPerUMAverageFieldSpecified;
        
        private double? manHoursPerUMAverageVarianceField;

        private bool manHoursPerUMAverageVarianceFieldSpecified;
        
        private double? manHoursPerUMAverageVariancePercentField;

        private bool manHoursPerUMAverageVariancePercentFieldSpecified;
        
        private double? manHoursPerUMForecastField;

        private bool manHoursPerUMForecastFieldSpecified;
        
        private double? manHoursPerUMMostRecentField;

        private bool manHoursPerUMMostRecentFieldSpecified;
        
        private double? manHoursPerUMMostRecentVarianceField;

        private bool manHoursPerUMMostRecentVarianceFieldSpecified;
        
        private double? manHoursPerUMMostRecentVariancePercentField;

        private bool manHoursPerUMMostRecentVariancePercentFieldSpecified;
        
        private double? manHoursPerUMPlannedField;

        private bool manHoursPerUMPlannedFieldSpecified;
        
        private double? manHoursPlannedField;

        private bool manHoursPlannedFieldSpecified;
        
        private double? manHoursPlannedToDateField;

        private bool manHoursPlannedToDateFieldSpecified;
        
        private double? manHoursRemainingField;

        private bool manHoursRemainingFieldSpecified;
        
        private double? manHoursVarianceToDateField;

        private bool manHoursVarianceToDateFieldSpecified;
        
        private double? manHoursVarianceToDatePercentField;

        private bool manHoursVarianceToDatePercentFieldSpecified;
        
        private string optionalCodeField;
        
        private ObjectReference parentRefField;
        
        private string phaseCodeField;
        
        private int? predefinedIDField;

        private bool predefinedIDFieldSpecified;
        
        private int? productionDriverField;

        private bool productionDriverFieldSpecified;
        
        private double? quantityCompleteField;

        private bool quantityCompleteFieldSpecified;
        
        private double? quantityCompletePercentField;

        private bool quantityCompletePercentFieldSpecified;
        
        private double? quantityPlannedField;

        private bool quantityPlannedFieldSpecified;
        
        private double? quantityRemainingField;

        private bool quantityRemainingFieldSpecified;
        
        private string scheduleIDField;
        
        private double? shiftsCompleteField;

        private bool shiftsCompleteFieldSpecified;
        
        private double? shiftsPerUMAverageField;

        private bool shiftsPerUMAverageFieldSpecified;
        
        private double? shiftsPerUMAverageVarianceField;

        private bool shiftsPerUMAverageVarianceFieldSpecified;
        
        private double? shiftsPerUMAverageVariancePercentField;

        private bool shiftsPerUMAverageVariancePercentFieldSpecified;
        
        private double? shiftsPerUMForecastField;

        private bool shiftsPerUMForecastFieldSpecified;
        
        private double? shiftsPerUMMostRecentField;

        private bool shiftsPerUMMostRecentFieldSpecified;
        
        private double? shiftsPerUMMostRecentVarianceField;

        private bool shiftsPerUMMostRecentVarianceFieldSpecified;
        
        private double? shiftsPerUMMostRecentVariancePercentField;

        private bool shiftsPerUMMostRecentVariancePercentFieldSpecified;
        
        private double? shiftsPerUMPlannedField;

        private bool shiftsPerUMPlannedFieldSpecified;
        
        private System.DateTime? startActualField;

        private bool startActualFieldSpecified;
        
        private System.DateTime? startPlannedField;

        private bool startPlannedFieldSpecified;
        
        private double? totalActualRevenueField;

        private bool totalActualRevenueFieldSpecified;
        
        private double? totalCostActualField;

        private bool totalCostActualFieldSpecified;
        
        private double? totalCostCompletePercentField;

        private bool totalCostCompletePercentFieldSpecified;
        
        private double? totalCostForecastField;

        private bool totalCostForecastFieldSpecified;
        
        private double? totalCostForecastVarianceField;

        private bool totalCostForecastVarianceFieldSpecified;
        
        private double? totalCostForecastVariancePercentField;

        private bool totalCostForecastVariancePercentFieldSpecified;
        
        private double? totalCostPlannedField;

        private bool totalCostPlannedFieldSpecified;
        
        private double? totalCostPlannedToDateField;

        private bool totalCostPlannedToDateFieldSpecified;
        
        private double? totalCostRemainingField;

        private bool totalCostRemainingFieldSpecified;
        
        private double? totalCostRemainingPercentField;

        private bool totalCostRemainingPercentFieldSpecified;
        
        private double? totalCostVarianceField;

        private bool totalCostVarianceFieldSpecified;
        
        private double? totalCostVariancePercentField;

        private bool totalCostVariancePercentFieldSpecified;
        
        private double? totalForecastRevenueField;

        private bool totalForecastRevenueFieldSpecified;
        
        private double? totalProfitActualField;

        private bool totalProfitActualFieldSpecified;
        
        private double? totalProfitCompletePercentField;

        private bool totalProfitCompletePercentFieldSpecified;
        
        private double? totalProfitForecastField;

        private bool totalProfitForecastFieldSpecified;
        
        private double? totalProfitForecastVarianceField;

        private bool totalProfitForecastVarianceFieldSpecified;
        
        private double? totalProfitForecastVariancePercentField;

        private bool totalProfitForecastVariancePercentFieldSpecified;
        
        private double? totalProfitPlannedField;

        private bool totalProfitPlannedFieldSpecified;
        
        private double? totalProfitPlannedToDateField;

        private bool totalProfitPlannedToDateFieldSpecified;
        
        private double? totalProfitRemainingField;

        private bool totalProfitRemainingFieldSpecified;
        
        private double? totalProfitVarianceField;

        private bool totalProfitVarianceFieldSpecified;
        
        private double? totalProfitVariancePercentField;

        private bool totalProfitVariancePercentFieldSpecified;
        
        private double? uMPerDayAverageField;

        private bool uMPerDayAverageFieldSpecified;
        
        private double? uMPerDayAverageVarianceField;

        private bool uMPerDayAverageVarianceFieldSpecified;
        
        private double? uMPerDayAverageVariancePercentField;

        private bool uMPerDayAverageVariancePercentFieldSpecified;
        
        private double? uMPerDayForecastField;

        private bool uMPerDayForecastFieldSpecified;
        
        private double? uMPerDayMostRecentField;

        private bool uMPerDayMostRecentFieldSpecified;
        
        private double? uMPerDayMostRecentVarianceField;

        private bool uMPerDayMostRecentVarianceFieldSpecified;
        
        private double? uMPerDayMostRecentVariancePercentField;

        private bool uMPerDayMostRecentVariancePercentFieldSpecified;
        
        private double? uMPerDayPlannedField;

        private bool uMPerDayPlannedFieldSpecified;
        
        private double? uMPerEquipHourAverageField;

        private bool uMPerEquipHourAverageFieldSpecified;
        
        private double? uMPerEquipHourAverageVarianceField;

        private bool uMPerEquipHourAverageVarianceFieldSpecified;
        
        private double? uMPerEquipHourAverageVariancePercentField;

        private bool uMPerEquipHourAverageVariancePercentFieldSpecified;
        
        private double? uMPerEquipHourForecastField;

        private bool uMPerEquipHourForecastFieldSpecified;
        
        private double? uMPerEquipHourMostRecentField;

        private bool uMPerEquipHourMostRecentFieldSpecified;
        
        private double? uMPerEquipHourMostRecentVarianceField;

        private bool uMPerEquipHourMostRecentVarianceFieldSpecified;
        
        private double? uMPerEquipHourMostRecentVariancePercentField;

        private bool uMPerEquipHourMostRecentVariancePercentFieldSpecified;
        
        private double? uMPerEquipHourPlannedField;

        private bool uMPerEquipHourPlannedFieldSpecified;
        
        private double? uMPerHourAverageField;

        private bool uMPerHourAverageFieldSpecified;
        
        private double? uMPerHourAverageVarianceField;

        private bool uMPerHourAverageVarianceFieldSpecified;
        
        private double? uMPerHourAverageVariancePercentField;

        private bool uMPerHourAverageVariancePercentFieldSpecified;
        
        private double? uMPerHourForecastField;

        private bool uMPerHourForecastFieldSpecified;
        
        private double? uMPerHourMostRecentField;

        private bool uMPerHourMostRecentFieldSpecified;
        
        private double? uMPerHourMostRecentVarianceField;

        private bool uMPerHourMostRecentVarianceFieldSpecified;
        
        private double? uMPerHourMostRecentVariancePercentField;

        private bool uMPerHourMostRecentVariancePercentFieldSpecified;
        
        private double? uMPerHourPlannedField;

        private bool uMPerHourPlannedFieldSpecified;
        
        private double? uMPerManHourAverageField;

        private bool uMPerManHourAverageFieldSpecified;
        
        private double? uMPerManHourAverageVarianceField;

        private bool uMPerManHourAverageVarianceFieldSpecified;
        
        private double? uMPerManHourAverageVariancePercentField;

        private bool uMPerManHourAverageVariancePercentFieldSpecified;
        
        private double? uMPerManHourForecastField;

        private bool uMPerManHourForecastFieldSpecified;
        
        private double? uMPerManHourMostRecentField;

        private bool uMPerManHourMostRecentFieldSpecified;
        
        private double? uMPerManHourMostRecentVarianceField;

        private bool uMPerManHourMostRecentVarianceFieldSpecified;
        
        private double? uMPerManHourMostRecentVariancePercentField;

        private bool uMPerManHourMostRecentVariancePercentFieldSpecified;
        
        private double? uMPerManHourPlannedField;

        private bool uMPerManHourPlannedFieldSpecified;
        
        private double? uMPerShiftAverageField;

        private bool uMPerShiftAverageFieldSpecified;
        
        private double? uMPerShiftAverageVarianceField;

        private bool uMPerShiftAverageVarianceFieldSpecified;
        
        private double? uMPerShiftAverageVariancePercentField;

        private bool uMPerShiftAverageVariancePercentFieldSpecified;
        
        private double? uMPerShiftForecastField;

        private bool uMPerShiftForecastFieldSpecified;
        
        private double? uMPerShiftMostRecentField;

        private bool uMPerShiftMostRecentFieldSpecified;
        
        private double? uMPerShiftMostRecentVarianceField;

        private bool uMPerShiftMostRecentVarianceFieldSpecified;
        
        private double? uMPerShiftMostRecentVariancePercentField;

        private bool uMPerShiftMostRecentVariancePercentFieldSpecified;
        
        private double? uMPerShiftPlannedField;

        private bool uMPerShiftPlannedFieldSpecified;
        
        private double? unitCostActualField;

        private bool unitCostActualFieldSpecified;
        
        private double? unitCostCompletePercentField;

        private bool unitCostCompletePercentFieldSpecified;
        
        private double? unitCostForecastField;

        private bool unitCostForecastFieldSpecified;
        
        private double? unitCostForecastVarianceField;

        private bool unitCostForecastVarianceFieldSpecified;
        
        private double? unitCostForecastVariancePercentField;

        private bool unitCostForecastVariancePercentFieldSpecified;
        
        private double? unitCostPlannedField;

        private bool unitCostPlannedFieldSpecified;
        
        private double? unitCostPlannedToDateField;

        private bool unitCostPlannedToDateFieldSpecified;
        
        private double? unitCostRemainingField;

        private bool unitCostRemainingFieldSpecified;
        
        private double? unitCostVarianceField;

        private bool unitCostVarianceFieldSpecified;
        
        private double? unitCostVariancePercentField;

        private bool unitCostVariancePercentFieldSpecified;
        
        private UnitOfMeasure unitOfMeasureField;
        
        private double? unitOfMeasureFactorField;

        private bool unitOfMeasureFactorFieldSpecified;
        
        private ObjectReference unitOfMeasureRefField;
        
        private double? unitProfitActualField;

        private bool unitProfitActualFieldSpecified;
        
        private double? unitProfitCompletePercentField;

        private bool unitProfitCompletePercentFieldSpecified;
        
        private double? unitProfitPlannedField;

        private bool unitProfitPlannedFieldSpecified;
        
        private double? unitProfitPlannedToDateField;

        private bool unitProfitPlannedToDateFieldSpecified;
        
        private double? unitProfitRemainingField;

        private bool unitProfitRemainingFieldSpecified;
        
        private double? unitProfitVarianceField;

        private bool unitProfitVarianceFieldSpecified;
        
        private double? unitProfitVariancePercentField;

        private bool unitProfitVariancePercentFieldSpecified;
        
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
        
        private string wbsCodeField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
        public Account Account {
            get {
                return this.accountField;
            }
            set {
                this.accountField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
        public ObjectReference AccountRef {
            get {
                return this.accountRefField;
            }
            set {
                this.accountRefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2, IsNullable=true)]
        public UnitOfMeasure AlternateUnitOfMeasure {
            get {
                return this.alternateUnitOfMeasureField;
            }
            set {
                this.alternateUnitOfMeasureField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3, IsNullable=true)]
        public ObjectReference AlternateUnitOfMeasureRef {
            get {
                return this.alternateUnitOfMeasureRefField;
            }
            set {
                this.alternateUnitOfMeasureRefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4, IsNullable=true)]
        public bool? CanRecordCosts {
            get {
                return this.canRecordCostsField;
            }
            set {
                this.canRecordCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanRecordCostsSpecified {
            get {
                return this.canRecordCostsFieldSpecified;
            }
            set {
                this.canRecordCostsFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5, IsNullable=true)]
        public bool? CanRecordProgress {
            get {
                return this.canRecordProgressField;
            }
            set {
                this.canRecordProgressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanRecordProgressSpecified {
            get {
                return this.canRecordProgressFieldSpecified;
            }
            set {
                this.canRecordProgressFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6, IsNullable=true)]
        public CostItem CostItem {
            get {
                return this.costItemField;
            }
            set {
                this.costItemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7, IsNullable=true)]
        public ObjectReference CostItemRef {
            get {
                return this.costItemRefField;
            }
            set {
                this.costItemRefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=8, IsNullable=true)]
        public double? CostPerformanceIndex {
            get {
                return this.costPerformanceIndexField;
            }
            set {
                this.costPerformanceIndexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostPerformanceIndexSpecified {
            get {
                return this.costPerformanceIndexFieldSpecified;
            }
            set {
                this.costPerformanceIndexFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=9, IsNullable=true)]
        public Currency Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=10, IsNullable=true)]
        public ObjectReference CurrencyRef {
            get {
                return this.currencyRefField;
            }
            set {
                this.currencyRefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=11, IsNullable=true)]
        public Costs CurrentBudgetCosts {
            get {
                return this.currentBudgetCostsField;
            }
            set {
                this.currentBudgetCostsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=12, IsNullable=true)]
        public double? CurrentBudgetManHours {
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

        [System.Xml.Serialization.XmlElementAttribute(Order=13, IsNullable=true)]
        public double? CurrentBudgetQuantity {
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

        [System.Xml.Serialization.XmlElementAttribute(Order=14, IsNullable=true)]
        public double? CurrentBudgetTotalCost {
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

        [System.Xml.Serialization.XmlElementAttribute(Order=15, IsNullable=true)]
        public double? CurrentBudgetUnitCost {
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

        [System.Xml.Serialization.XmlElementAttribute(Order=16, IsNullable=true)]
        public UnitOfMeasure CurrentBudgetUnitOfMeasure {
            get {
                return this.currentBudgetUnitOfMeasureField;
            }
            set {
                this.currentBudgetUnitOfMeasureField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=17, IsNullable=true)]
        public ObjectReference CurrentBudgetUnitOfMeasureRef {
            get {
                return this.currentBudgetUnitOfMeasureRefField;
            }
            set {
                this.currentBudgetUnitOfMeasureRefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=18, IsNullable=true)]
        public double? DaysComplete {
            get {
                return this.daysCompleteField;
            }
            set {
                this.daysCompleteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysCompleteSpecified {
            get {
                return this.daysCompleteFieldSpecified;
            }
            set {
                this.daysCompleteFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=19, IsNullable=true)]
        public double? DaysCompletePercent {
            get {
                return this.daysCompletePercentField;
            }
            set {
                this.daysCompletePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysCompletePercentSpecified {
            get {
                return this.daysCompletePercentFieldSpecified;
            }
            set {
                this.daysCompletePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=20, IsNullable=true)]
        public double? DaysPerUMAverage {
            get {
                return this.daysPerUMAverageField;
            }
            set {
                this.daysPerUMAverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPerUMAverageSpecified {
            get {
                return this.daysPerUMAverageFieldSpecified;
            }
            set {
                this.daysPerUMAverageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=21, IsNullable=true)]
        public double? DaysPerUMAverageVariance {
            get {
                return this.daysPerUMAverageVarianceField;
            }
            set {
                this.daysPerUMAverageVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPerUMAverageVarianceSpecified {
            get {
                return this.daysPerUMAverageVarianceFieldSpecified;
            }
            set {
                this.daysPerUMAverageVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=22, IsNullable=true)]
        public double? DaysPerUMAverageVariancePercent {
            get {
                return this.daysPerUMAverageVariancePercentField;
            }
            set {
                this.daysPerUMAverageVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPerUMAverageVariancePercentSpecified {
            get {
                return this.daysPerUMAverageVariancePercentFieldSpecified;
            }
            set {
                this.daysPerUMAverageVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=23, IsNullable=true)]
        public double? DaysPerUMForecast {
            get {
                return this.daysPerUMForecastField;
            }
            set {
                this.daysPerUMForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPerUMForecastSpecified {
            get {
                return this.daysPerUMForecastFieldSpecified;
            }
            set {
                this.daysPerUMForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=24, IsNullable=true)]
        public double? DaysPerUMMostRecent {
            get {
                return this.daysPerUMMostRecentField;
            }
            set {
                this.daysPerUMMostRecentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPerUMMostRecentSpecified {
            get {
                return this.daysPerUMMostRecentFieldSpecified;
            }
            set {
                this.daysPerUMMostRecentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=25, IsNullable=true)]
        public double? DaysPerUMMostRecentVariance {
            get {
                return this.daysPerUMMostRecentVarianceField;
            }
            set {
                this.daysPerUMMostRecentVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPerUMMostRecentVarianceSpecified {
            get {
                return this.daysPerUMMostRecentVarianceFieldSpecified;
            }
            set {
                this.daysPerUMMostRecentVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=26, IsNullable=true)]
        public double? DaysPerUMMostRecentVariancePercent {
            get {
                return this.daysPerUMMostRecentVariancePercentField;
            }
            set {
                this.daysPerUMMostRecentVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPerUMMostRecentVariancePercentSpecified {
            get {
                return this.daysPerUMMostRecentVariancePercentFieldSpecified;
            }
            set {
                this.daysPerUMMostRecentVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=27, IsNullable=true)]
        public double? DaysPerUMPlanned {
            get {
                return this.daysPerUMPlannedField;
            }
            set {
                this.daysPerUMPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPerUMPlannedSpecified {
            get {
                return this.daysPerUMPlannedFieldSpecified;
            }
            set {
                this.daysPerUMPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=28, IsNullable=true)]
        public double? DaysPlanned {
            get {
                return this.daysPlannedField;
            }
            set {
                this.daysPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPlannedSpecified {
            get {
                return this.daysPlannedFieldSpecified;
            }
            set {
                this.daysPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=29, IsNullable=true)]
        public double? DaysPlannedToDate {
            get {
                return this.daysPlannedToDateField;
            }
            set {
                this.daysPlannedToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysPlannedToDateSpecified {
            get {
                return this.daysPlannedToDateFieldSpecified;
            }
            set {
                this.daysPlannedToDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=30, IsNullable=true)]
        public double? DaysRemaining {
            get {
                return this.daysRemainingField;
            }
            set {
                this.daysRemainingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysRemainingSpecified {
            get {
                return this.daysRemainingFieldSpecified;
            }
            set {
                this.daysRemainingFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=31, IsNullable=true)]
        public double? DaysVariance {
            get {
                return this.daysVarianceField;
            }
            set {
                this.daysVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysVarianceSpecified {
            get {
                return this.daysVarianceFieldSpecified;
            }
            set {
                this.daysVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=32, IsNullable=true)]
        public double? DaysVariancePercent {
            get {
                return this.daysVariancePercentField;
            }
            set {
                this.daysVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaysVariancePercentSpecified {
            get {
                return this.daysVariancePercentFieldSpecified;
            }
            set {
                this.daysVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=33, IsNullable=true)]
        public Account DefaultAccount {
            get {
                return this.defaultAccountField;
            }
            set {
                this.defaultAccountField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=34, IsNullable=true)]
        public ObjectReference DefaultAccountRef {
            get {
                return this.defaultAccountRefField;
            }
            set {
                this.defaultAccountRefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=35, IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=36, IsNullable=true)]
        public double? EquipHoursComplete {
            get {
                return this.equipHoursCompleteField;
            }
            set {
                this.equipHoursCompleteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursCompleteSpecified {
            get {
                return this.equipHoursCompleteFieldSpecified;
            }
            set {
                this.equipHoursCompleteFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=37, IsNullable=true)]
        public double? EquipHoursCompletePercent {
            get {
                return this.equipHoursCompletePercentField;
            }
            set {
                this.equipHoursCompletePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursCompletePercentSpecified {
            get {
                return this.equipHoursCompletePercentFieldSpecified;
            }
            set {
                this.equipHoursCompletePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=38, IsNullable=true)]
        public double? EquipHoursForecast {
            get {
                return this.equipHoursForecastField;
            }
            set {
                this.equipHoursForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursForecastSpecified {
            get {
                return this.equipHoursForecastFieldSpecified;
            }
            set {
                this.equipHoursForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=39, IsNullable=true)]
        public double? EquipHoursForecastVariance {
            get {
                return this.equipHoursForecastVarianceField;
            }
            set {
                this.equipHoursForecastVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursForecastVarianceSpecified {
            get {
                return this.equipHoursForecastVarianceFieldSpecified;
            }
            set {
                this.equipHoursForecastVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=40, IsNullable=true)]
        public double? EquipHoursForecastVariancePercent {
            get {
                return this.equipHoursForecastVariancePercentField;
            }
            set {
                this.equipHoursForecastVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursForecastVariancePercentSpecified {
            get {
                return this.equipHoursForecastVariancePercentFieldSpecified;
            }
            set {
                this.equipHoursForecastVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=41, IsNullable=true)]
        public double? EquipHoursPerUMAverage {
            get {
                return this.equipHoursPerUMAverageField;
            }
            set {
                this.equipHoursPerUMAverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursPerUMAverageSpecified {
            get {
                return this.equipHoursPerUMAverageFieldSpecified;
            }
            set {
                this.equipHoursPerUMAverageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=42, IsNullable=true)]
        public double? EquipHoursPerUMAverageVariance {
            get {
                return this.equipHoursPerUMAverageVarianceField;
            }
            set {
                this.equipHoursPerUMAverageVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursPerUMAverageVarianceSpecified {
            get {
                return this.equipHoursPerUMAverageVarianceFieldSpecified;
            }
            set {
                this.equipHoursPerUMAverageVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=43, IsNullable=true)]
        public double? EquipHoursPerUMAverageVariancePercent {
            get {
                return this.equipHoursPerUMAverageVariancePercentField;
            }
            set {
                this.equipHoursPerUMAverageVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursPerUMAverageVariancePercentSpecified {
            get {
                return this.equipHoursPerUMAverageVariancePercentFieldSpecified;
            }
            set {
                this.equipHoursPerUMAverageVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=44, IsNullable=true)]
        public double? EquipHoursPerUMForecast {
            get {
                return this.equipHoursPerUMForecastField;
            }
            set {
                this.equipHoursPerUMForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursPerUMForecastSpecified {
            get {
                return this.equipHoursPerUMForecastFieldSpecified;
            }
            set {
                this.equipHoursPerUMForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=45, IsNullable=true)]
        public double? EquipHoursPerUMMostRecent {
            get {
                return this.equipHoursPerUMMostRecentField;
            }
            set {
                this.equipHoursPerUMMostRecentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursPerUMMostRecentSpecified {
            get {
                return this.equipHoursPerUMMostRecentFieldSpecified;
            }
            set {
                this.equipHoursPerUMMostRecentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=46, IsNullable=true)]
        public double? EquipHoursPerUMMostRecentVariance {
            get {
                return this.equipHoursPerUMMostRecentVarianceField;
            }
            set {
                this.equipHoursPerUMMostRecentVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursPerUMMostRecentVarianceSpecified {
            get {
                return this.equipHoursPerUMMostRecentVarianceFieldSpecified;
            }
            set {
                this.equipHoursPerUMMostRecentVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=47, IsNullable=true)]
        public double? EquipHoursPerUMMostRecentVariancePercent {
            get {
                return this.equipHoursPerUMMostRecentVariancePercentField;
            }
            set {
                this.equipHoursPerUMMostRecentVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursPerUMMostRecentVariancePercentSpecified {
            get {
                return this.equipHoursPerUMMostRecentVariancePercentFieldSpecified;
            }
            set {
                this.equipHoursPerUMMostRecentVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=48, IsNullable=true)]
        public double? EquipHoursPerUMPlanned {
            get {
                return this.equipHoursPerUMPlannedField;
            }
            set {
                this.equipHoursPerUMPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursPerUMPlannedSpecified {
            get {
                return this.equipHoursPerUMPlannedFieldSpecified;
            }
            set {
                this.equipHoursPerUMPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=49, IsNullable=true)]
        public double? EquipHoursPlanned {
            get {
                return this.equipHoursPlannedField;
            }
            set {
                this.equipHoursPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursPlannedSpecified {
            get {
                return this.equipHoursPlannedFieldSpecified;
            }
            set {
                this.equipHoursPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=50, IsNullable=true)]
        public double? EquipHoursPlannedToDate {
            get {
                return this.equipHoursPlannedToDateField;
            }
            set {
                this.equipHoursPlannedToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursPlannedToDateSpecified {
            get {
                return this.equipHoursPlannedToDateFieldSpecified;
            }
            set {
                this.equipHoursPlannedToDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=51, IsNullable=true)]
        public double? EquipHoursRemaining {
            get {
                return this.equipHoursRemainingField;
            }
            set {
                this.equipHoursRemainingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursRemainingSpecified {
            get {
                return this.equipHoursRemainingFieldSpecified;
            }
            set {
                this.equipHoursRemainingFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=52, IsNullable=true)]
        public double? EquipHoursVarianceToDate {
            get {
                return this.equipHoursVarianceToDateField;
            }
            set {
                this.equipHoursVarianceToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursVarianceToDateSpecified {
            get {
                return this.equipHoursVarianceToDateFieldSpecified;
            }
            set {
                this.equipHoursVarianceToDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=53, IsNullable=true)]
        public double? EquipHoursVarianceToDatePercent {
            get {
                return this.equipHoursVarianceToDatePercentField;
            }
            set {
                this.equipHoursVarianceToDatePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EquipHoursVarianceToDatePercentSpecified {
            get {
                return this.equipHoursVarianceToDatePercentFieldSpecified;
            }
            set {
                this.equipHoursVarianceToDatePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=54, IsNullable=true)]
        public string FilterByAssembly {
            get {
                return this.filterByAssemblyField;
            }
            set {
                this.filterByAssemblyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=55, IsNullable=true)]
        public string FilterByResource {
            get {
                return this.filterByResourceField;
            }
            set {
                this.filterByResourceField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=56, IsNullable=true)]
        public System.DateTime? FinishActual {
            get {
                return this.finishActualField;
            }
            set {
                this.finishActualField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FinishActualSpecified {
            get {
                return this.finishActualFieldSpecified;
            }
            set {
                this.finishActualFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=57, IsNullable=true)]
        public System.DateTime? FinishPlanned {
            get {
                return this.finishPlannedField;
            }
            set {
                this.finishPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FinishPlannedSpecified {
            get {
                return this.finishPlannedFieldSpecified;
            }
            set {
                this.finishPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=58, IsNullable=true)]
        public Costs ForecastCosts {
            get {
                return this.forecastCostsField;
            }
            set {
                this.forecastCostsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=59, IsNullable=true)]
        public string ForecastMethod {
            get {
                return this.forecastMethodField;
            }
            set {
                this.forecastMethodField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=60, IsNullable=true)]
        public string ForecastMethodChangeNotes {
            get {
                return this.forecastMethodChangeNotesField;
            }
            set {
                this.forecastMethodChangeNotesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=61, IsNullable=true)]
        public bool? HasCostsRecorded {
            get {
                return this.hasCostsRecordedField;
            }
            set {
                this.hasCostsRecordedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasCostsRecordedSpecified {
            get {
                return this.hasCostsRecordedFieldSpecified;
            }
            set {
                this.hasCostsRecordedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=62, IsNullable=true)]
        public bool? HasProgressRecorded {
            get {
                return this.hasProgressRecordedField;
            }
            set {
                this.hasProgressRecordedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasProgressRecordedSpecified {
            get {
                return this.hasProgressRecordedFieldSpecified;
            }
            set {
                this.hasProgressRecordedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=63, IsNullable=true)]
        public string HiddenSort {
            get {
                return this.hiddenSortField;
            }
            set {
                this.hiddenSortField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=64, IsNullable=true)]
        public double? HoursComplete {
            get {
                return this.hoursCompleteField;
            }
            set {
                this.hoursCompleteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursCompleteSpecified {
            get {
                return this.hoursCompleteFieldSpecified;
            }
            set {
                this.hoursCompleteFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=65, IsNullable=true)]
        public double? HoursPerUMAverage {
            get {
                return this.hoursPerUMAverageField;
            }
            set {
                this.hoursPerUMAverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursPerUMAverageSpecified {
            get {
                return this.hoursPerUMAverageFieldSpecified;
            }
            set {
                this.hoursPerUMAverageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=66, IsNullable=true)]
        public double? HoursPerUMAverageVariance {
            get {
                return this.hoursPerUMAverageVarianceField;
            }
            set {
                this.hoursPerUMAverageVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursPerUMAverageVarianceSpecified {
            get {
                return this.hoursPerUMAverageVarianceFieldSpecified;
            }
            set {
                this.hoursPerUMAverageVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=67, IsNullable=true)]
        public double? HoursPerUMAverageVariancePercent {
            get {
                return this.hoursPerUMAverageVariancePercentField;
            }
            set {
                this.hoursPerUMAverageVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursPerUMAverageVariancePercentSpecified {
            get {
                return this.hoursPerUMAverageVariancePercentFieldSpecified;
            }
            set {
                this.hoursPerUMAverageVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=68, IsNullable=true)]
        public double? HoursPerUMForecast {
            get {
                return this.hoursPerUMForecastField;
            }
            set {
                this.hoursPerUMForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursPerUMForecastSpecified {
            get {
                return this.hoursPerUMForecastFieldSpecified;
            }
            set {
                this.hoursPerUMForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=69, IsNullable=true)]
        public double? HoursPerUMMostRecent {
            get {
                return this.hoursPerUMMostRecentField;
            }
            set {
                this.hoursPerUMMostRecentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursPerUMMostRecentSpecified {
            get {
                return this.hoursPerUMMostRecentFieldSpecified;
            }
            set {
                this.hoursPerUMMostRecentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=70, IsNullable=true)]
        public double? HoursPerUMMostRecentVariance {
            get {
                return this.hoursPerUMMostRecentVarianceField;
            }
            set {
                this.hoursPerUMMostRecentVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursPerUMMostRecentVarianceSpecified {
            get {
                return this.hoursPerUMMostRecentVarianceFieldSpecified;
            }
            set {
                this.hoursPerUMMostRecentVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=71, IsNullable=true)]
        public double? HoursPerUMMostRecentVariancePercent {
            get {
                return this.hoursPerUMMostRecentVariancePercentField;
            }
            set {
                this.hoursPerUMMostRecentVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursPerUMMostRecentVariancePercentSpecified {
            get {
                return this.hoursPerUMMostRecentVariancePercentFieldSpecified;
            }
            set {
                this.hoursPerUMMostRecentVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=72, IsNullable=true)]
        public double? HoursPerUMPlanned {
            get {
                return this.hoursPerUMPlannedField;
            }
            set {
                this.hoursPerUMPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HoursPerUMPlannedSpecified {
            get {
                return this.hoursPerUMPlannedFieldSpecified;
            }
            set {
                this.hoursPerUMPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=73, IsNullable=true)]
        public bool? IsAccount {
            get {
                return this.isAccountField;
            }
            set {
                this.isAccountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsAccountSpecified {
            get {
                return this.isAccountFieldSpecified;
            }
            set {
                this.isAccountFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=74, IsNullable=true)]
        public bool? IsLeaf {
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

        [System.Xml.Serialization.XmlElementAttribute(Order=75, IsNullable=true)]
        public bool? IsSuspended {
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

        [System.Xml.Serialization.XmlElementAttribute(Order=76, IsNullable=true)]
        public bool? IsUtilized {
            get {
                return this.isUtilizedField;
            }
            set {
                this.isUtilizedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsUtilizedSpecified {
            get {
                return this.isUtilizedFieldSpecified;
            }
            set {
                this.isUtilizedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=77, IsNullable=true)]
        public bool? IsVisible {
            get {
                return this.isVisibleField;
            }
            set {
                this.isVisibleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsVisibleSpecified {
            get {
                return this.isVisibleFieldSpecified;
            }
            set {
                this.isVisibleFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=78, IsNullable=true)]
        public int? Level {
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

        [System.Xml.Serialization.XmlElementAttribute(Order=79, IsNullable=true)]
        public double? ManHoursComplete {
            get {
                return this.manHoursCompleteField;
            }
            set {
                this.manHoursCompleteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursCompleteSpecified {
            get {
                return this.manHoursCompleteFieldSpecified;
            }
            set {
                this.manHoursCompleteFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=80, IsNullable=true)]
        public double? ManHoursCompletePercent {
            get {
                return this.manHoursCompletePercentField;
            }
            set {
                this.manHoursCompletePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursCompletePercentSpecified {
            get {
                return this.manHoursCompletePercentFieldSpecified;
            }
            set {
                this.manHoursCompletePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=81, IsNullable=true)]
        public double? ManHoursForecast {
            get {
                return this.manHoursForecastField;
            }
            set {
                this.manHoursForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursForecastSpecified {
            get {
                return this.manHoursForecastFieldSpecified;
            }
            set {
                this.manHoursForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=82, IsNullable=true)]
        public double? ManHoursForecastVariance {
            get {
                return this.manHoursForecastVarianceField;
            }
            set {
                this.manHoursForecastVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursForecastVarianceSpecified {
            get {
                return this.manHoursForecastVarianceFieldSpecified;
            }
            set {
                this.manHoursForecastVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=83, IsNullable=true)]
        public double? ManHoursForecastVariancePercent {
            get {
                return this.manHoursForecastVariancePercentField;
            }
            set {
                this.manHoursForecastVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursForecastVariancePercentSpecified {
            get {
                return this.manHoursForecastVariancePercentFieldSpecified;
            }
            set {
                this.manHoursForecastVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=84, IsNullable=true)]
        public double? ManHoursPerUMAverage {
            get {
                return this.manHoursPerUMAverageField;
            }
            set {
                this.manHoursPerUMAverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursPerUMAverageSpecified {
            get {
                return this.manHoursPerUMAverageFieldSpecified;
            }
            set {
                this.manHoursPerUMAverageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=85, IsNullable=true)]
        public double? ManHoursPerUMAverageVariance {
            get {
                return this.manHoursPerUMAverageVarianceField;
            }
            set {
                this.manHoursPerUMAverageVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursPerUMAverageVarianceSpecified {
            get {
                return this.manHoursPerUMAverageVarianceFieldSpecified;
            }
            set {
                this.manHoursPerUMAverageVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=86, IsNullable=true)]
        public double? ManHoursPerUMAverageVariancePercent {
            get {
                return this.manHoursPerUMAverageVariancePercentField;
            }
            set {
                this.manHoursPerUMAverageVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursPerUMAverageVariancePercentSpecified {
            get {
                return this.manHoursPerUMAverageVariancePercentFieldSpecified;
            }
            set {
                this.manHoursPerUMAverageVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=87, IsNullable=true)]
        public double? ManHoursPerUMForecast {
            get {
                return this.manHoursPerUMForecastField;
            }
            set {
                this.manHoursPerUMForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursPerUMForecastSpecified {
            get {
                return this.manHoursPerUMForecastFieldSpecified;
            }
            set {
                this.manHoursPerUMForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=88, IsNullable=true)]
        public double? ManHoursPerUMMostRecent {
            get {
                return this.manHoursPerUMMostRecentField;
            }
            set {
                this.manHoursPerUMMostRecentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursPerUMMostRecentSpecified {
            get {
                return this.manHoursPerUMMostRecentFieldSpecified;
            }
            set {
                this.manHoursPerUMMostRecentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=89, IsNullable=true)]
        public double? ManHoursPerUMMostRecentVariance {
            get {
                return this.manHoursPerUMMostRecentVarianceField;
            }
            set {
                this.manHoursPerUMMostRecentVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursPerUMMostRecentVarianceSpecified {
            get {
                return this.manHoursPerUMMostRecentVarianceFieldSpecified;
            }
            set {
                this.manHoursPerUMMostRecentVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=90, IsNullable=true)]
        public double? ManHoursPerUMMostRecentVariancePercent {
            get {
                return this.manHoursPerUMMostRecentVariancePercentField;
            }
            set {
                this.manHoursPerUMMostRecentVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursPerUMMostRecentVariancePercentSpecified {
            get {
                return this.manHoursPerUMMostRecentVariancePercentFieldSpecified;
            }
            set {
                this.manHoursPerUMMostRecentVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=91, IsNullable=true)]
        public double? ManHoursPerUMPlanned {
            get {
                return this.manHoursPerUMPlannedField;
            }
            set {
                this.manHoursPerUMPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursPerUMPlannedSpecified {
            get {
                return this.manHoursPerUMPlannedFieldSpecified;
            }
            set {
                this.manHoursPerUMPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=92, IsNullable=true)]
        public double? ManHoursPlanned {
            get {
                return this.manHoursPlannedField;
            }
            set {
                this.manHoursPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursPlannedSpecified {
            get {
                return this.manHoursPlannedFieldSpecified;
            }
            set {
                this.manHoursPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=93, IsNullable=true)]
        public double? ManHoursPlannedToDate {
            get {
                return this.manHoursPlannedToDateField;
            }
            set {
                this.manHoursPlannedToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursPlannedToDateSpecified {
            get {
                return this.manHoursPlannedToDateFieldSpecified;
            }
            set {
                this.manHoursPlannedToDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=94, IsNullable=true)]
        public double? ManHoursRemaining {
            get {
                return this.manHoursRemainingField;
            }
            set {
                this.manHoursRemainingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursRemainingSpecified {
            get {
                return this.manHoursRemainingFieldSpecified;
            }
            set {
                this.manHoursRemainingFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=95, IsNullable=true)]
        public double? ManHoursVarianceToDate {
            get {
                return this.manHoursVarianceToDateField;
            }
            set {
                this.manHoursVarianceToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursVarianceToDateSpecified {
            get {
                return this.manHoursVarianceToDateFieldSpecified;
            }
            set {
                this.manHoursVarianceToDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=96, IsNullable=true)]
        public double? ManHoursVarianceToDatePercent {
            get {
                return this.manHoursVarianceToDatePercentField;
            }
            set {
                this.manHoursVarianceToDatePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManHoursVarianceToDatePercentSpecified {
            get {
                return this.manHoursVarianceToDatePercentFieldSpecified;
            }
            set {
                this.manHoursVarianceToDatePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=97, IsNullable=true)]
        public string OptionalCode {
            get {
                return this.optionalCodeField;
            }
            set {
                this.optionalCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=98, IsNullable=true)]
        public ObjectReference ParentRef {
            get {
                return this.parentRefField;
            }
            set {
                this.parentRefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=99, IsNullable=true)]
        public string PhaseCode {
            get {
                return this.phaseCodeField;
            }
            set {
                this.phaseCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=100, IsNullable=true)]
        public int? PredefinedID {
            get {
                return this.predefinedIDField;
            }
            set {
                this.predefinedIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PredefinedIDSpecified {
            get {
                return this.predefinedIDFieldSpecified;
            }
            set {
                this.predefinedIDFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=101, IsNullable=true)]
        public int? ProductionDriver {
            get {
                return this.productionDriverField;
            }
            set {
                this.productionDriverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductionDriverSpecified {
            get {
                return this.productionDriverFieldSpecified;
            }
            set {
                this.productionDriverFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=102, IsNullable=true)]
        public double? QuantityComplete {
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

        [System.Xml.Serialization.XmlElementAttribute(Order=103, IsNullable=true)]
        public double? QuantityCompletePercent {
            get {
                return this.quantityCompletePercentField;
            }
            set {
                this.quantityCompletePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityCompletePercentSpecified {
            get {
                return this.quantityCompletePercentFieldSpecified;
            }
            set {
                this.quantityCompletePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=104, IsNullable=true)]
        public double? QuantityPlanned {
            get {
                return this.quantityPlannedField;
            }
            set {
                this.quantityPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityPlannedSpecified {
            get {
                return this.quantityPlannedFieldSpecified;
            }
            set {
                this.quantityPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=105, IsNullable=true)]
        public double? QuantityRemaining {
            get {
                return this.quantityRemainingField;
            }
            set {
                this.quantityRemainingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantityRemainingSpecified {
            get {
                return this.quantityRemainingFieldSpecified;
            }
            set {
                this.quantityRemainingFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=106, IsNullable=true)]
        public string ScheduleID {
            get {
                return this.scheduleIDField;
            }
            set {
                this.scheduleIDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=107, IsNullable=true)]
        public double? ShiftsComplete {
            get {
                return this.shiftsCompleteField;
            }
            set {
                this.shiftsCompleteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShiftsCompleteSpecified {
            get {
                return this.shiftsCompleteFieldSpecified;
            }
            set {
                this.shiftsCompleteFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=108, IsNullable=true)]
        public double? ShiftsPerUMAverage {
            get {
                return this.shiftsPerUMAverageField;
            }
            set {
                this.shiftsPerUMAverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShiftsPerUMAverageSpecified {
            get {
                return this.shiftsPerUMAverageFieldSpecified;
            }
            set {
                this.shiftsPerUMAverageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=109, IsNullable=true)]
        public double? ShiftsPerUMAverageVariance {
            get {
                return this.shiftsPerUMAverageVarianceField;
            }
            set {
                this.shiftsPerUMAverageVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShiftsPerUMAverageVarianceSpecified {
            get {
                return this.shiftsPerUMAverageVarianceFieldSpecified;
            }
            set {
                this.shiftsPerUMAverageVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=110, IsNullable=true)]
        public double? ShiftsPerUMAverageVariancePercent {
            get {
                return this.shiftsPerUMAverageVariancePercentField;
            }
            set {
                this.shiftsPerUMAverageVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShiftsPerUMAverageVariancePercentSpecified {
            get {
                return this.shiftsPerUMAverageVariancePercentFieldSpecified;
            }
            set {
                this.shiftsPerUMAverageVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=111, IsNullable=true)]
        public double? ShiftsPerUMForecast {
            get {
                return this.shiftsPerUMForecastField;
            }
            set {
                this.shiftsPerUMForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShiftsPerUMForecastSpecified {
            get {
                return this.shiftsPerUMForecastFieldSpecified;
            }
            set {
                this.shiftsPerUMForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=112, IsNullable=true)]
        public double? ShiftsPerUMMostRecent {
            get {
                return this.shiftsPerUMMostRecentField;
            }
            set {
                this.shiftsPerUMMostRecentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShiftsPerUMMostRecentSpecified {
            get {
                return this.shiftsPerUMMostRecentFieldSpecified;
            }
            set {
                this.shiftsPerUMMostRecentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=113, IsNullable=true)]
        public double? ShiftsPerUMMostRecentVariance {
            get {
                return this.shiftsPerUMMostRecentVarianceField;
            }
            set {
                this.shiftsPerUMMostRecentVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShiftsPerUMMostRecentVarianceSpecified {
            get {
                return this.shiftsPerUMMostRecentVarianceFieldSpecified;
            }
            set {
                this.shiftsPerUMMostRecentVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=114, IsNullable=true)]
        public double? ShiftsPerUMMostRecentVariancePercent {
            get {
                return this.shiftsPerUMMostRecentVariancePercentField;
            }
            set {
                this.shiftsPerUMMostRecentVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShiftsPerUMMostRecentVariancePercentSpecified {
            get {
                return this.shiftsPerUMMostRecentVariancePercentFieldSpecified;
            }
            set {
                this.shiftsPerUMMostRecentVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=115, IsNullable=true)]
        public double? ShiftsPerUMPlanned {
            get {
                return this.shiftsPerUMPlannedField;
            }
            set {
                this.shiftsPerUMPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShiftsPerUMPlannedSpecified {
            get {
                return this.shiftsPerUMPlannedFieldSpecified;
            }
            set {
                this.shiftsPerUMPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=116, IsNullable=true)]
        public System.DateTime? StartActual {
            get {
                return this.startActualField;
            }
            set {
                this.startActualField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartActualSpecified {
            get {
                return this.startActualFieldSpecified;
            }
            set {
                this.startActualFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=117, IsNullable=true)]
        public System.DateTime? StartPlanned {
            get {
                return this.startPlannedField;
            }
            set {
                this.startPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartPlannedSpecified {
            get {
                return this.startPlannedFieldSpecified;
            }
            set {
                this.startPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=118, IsNullable=true)]
        public double? TotalActualRevenue {
            get {
                return this.totalActualRevenueField;
            }
            set {
                this.totalActualRevenueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalActualRevenueSpecified {
            get {
                return this.totalActualRevenueFieldSpecified;
            }
            set {
                this.totalActualRevenueFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=119, IsNullable=true)]
        public double? TotalCostActual {
            get {
                return this.totalCostActualField;
            }
            set {
                this.totalCostActualField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostActualSpecified {
            get {
                return this.totalCostActualFieldSpecified;
            }
            set {
                this.totalCostActualFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=120, IsNullable=true)]
        public double? TotalCostCompletePercent {
            get {
                return this.totalCostCompletePercentField;
            }
            set {
                this.totalCostCompletePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostCompletePercentSpecified {
            get {
                return this.totalCostCompletePercentFieldSpecified;
            }
            set {
                this.totalCostCompletePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=121, IsNullable=true)]
        public double? TotalCostForecast {
            get {
                return this.totalCostForecastField;
            }
            set {
                this.totalCostForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostForecastSpecified {
            get {
                return this.totalCostForecastFieldSpecified;
            }
            set {
                this.totalCostForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=122, IsNullable=true)]
        public double? TotalCostForecastVariance {
            get {
                return this.totalCostForecastVarianceField;
            }
            set {
                this.totalCostForecastVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostForecastVarianceSpecified {
            get {
                return this.totalCostForecastVarianceFieldSpecified;
            }
            set {
                this.totalCostForecastVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=123, IsNullable=true)]
        public double? TotalCostForecastVariancePercent {
            get {
                return this.totalCostForecastVariancePercentField;
            }
            set {
                this.totalCostForecastVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostForecastVariancePercentSpecified {
            get {
                return this.totalCostForecastVariancePercentFieldSpecified;
            }
            set {
                this.totalCostForecastVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=124, IsNullable=true)]
        public double? TotalCostPlanned {
            get {
                return this.totalCostPlannedField;
            }
            set {
                this.totalCostPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostPlannedSpecified {
            get {
                return this.totalCostPlannedFieldSpecified;
            }
            set {
                this.totalCostPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=125, IsNullable=true)]
        public double? TotalCostPlannedToDate {
            get {
                return this.totalCostPlannedToDateField;
            }
            set {
                this.totalCostPlannedToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostPlannedToDateSpecified {
            get {
                return this.totalCostPlannedToDateFieldSpecified;
            }
            set {
                this.totalCostPlannedToDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=126, IsNullable=true)]
        public double? TotalCostRemaining {
            get {
                return this.totalCostRemainingField;
            }
            set {
                this.totalCostRemainingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostRemainingSpecified {
            get {
                return this.totalCostRemainingFieldSpecified;
            }
            set {
                this.totalCostRemainingFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=127, IsNullable=true)]
        public double? TotalCostRemainingPercent {
            get {
                return this.totalCostRemainingPercentField;
            }
            set {
                this.totalCostRemainingPercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostRemainingPercentSpecified {
            get {
                return this.totalCostRemainingPercentFieldSpecified;
            }
            set {
                this.totalCostRemainingPercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=128, IsNullable=true)]
        public double? TotalCostVariance {
            get {
                return this.totalCostVarianceField;
            }
            set {
                this.totalCostVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostVarianceSpecified {
            get {
                return this.totalCostVarianceFieldSpecified;
            }
            set {
                this.totalCostVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=129, IsNullable=true)]
        public double? TotalCostVariancePercent {
            get {
                return this.totalCostVariancePercentField;
            }
            set {
                this.totalCostVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostVariancePercentSpecified {
            get {
                return this.totalCostVariancePercentFieldSpecified;
            }
            set {
                this.totalCostVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=130, IsNullable=true)]
        public double? TotalForecastRevenue {
            get {
                return this.totalForecastRevenueField;
            }
            set {
                this.totalForecastRevenueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalForecastRevenueSpecified {
            get {
                return this.totalForecastRevenueFieldSpecified;
            }
            set {
                this.totalForecastRevenueFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=131, IsNullable=true)]
        public double? TotalProfitActual {
            get {
                return this.totalProfitActualField;
            }
            set {
                this.totalProfitActualField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalProfitActualSpecified {
            get {
                return this.totalProfitActualFieldSpecified;
            }
            set {
                this.totalProfitActualFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=132, IsNullable=true)]
        public double? TotalProfitCompletePercent {
            get {
                return this.totalProfitCompletePercentField;
            }
            set {
                this.totalProfitCompletePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalProfitCompletePercentSpecified {
            get {
                return this.totalProfitCompletePercentFieldSpecified;
            }
            set {
                this.totalProfitCompletePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=133, IsNullable=true)]
        public double? TotalProfitForecast {
            get {
                return this.totalProfitForecastField;
            }
            set {
                this.totalProfitForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalProfitForecastSpecified {
            get {
                return this.totalProfitForecastFieldSpecified;
            }
            set {
                this.totalProfitForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=134, IsNullable=true)]
        public double? TotalProfitForecastVariance {
            get {
                return this.totalProfitForecastVarianceField;
            }
            set {
                this.totalProfitForecastVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalProfitForecastVarianceSpecified {
            get {
                return this.totalProfitForecastVarianceFieldSpecified;
            }
            set {
                this.totalProfitForecastVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=135, IsNullable=true)]
        public double? TotalProfitForecastVariancePercent {
            get {
                return this.totalProfitForecastVariancePercentField;
            }
            set {
                this.totalProfitForecastVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalProfitForecastVariancePercentSpecified {
            get {
                return this.totalProfitForecastVariancePercentFieldSpecified;
            }
            set {
                this.totalProfitForecastVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=136, IsNullable=true)]
        public double? TotalProfitPlanned {
            get {
                return this.totalProfitPlannedField;
            }
            set {
                this.totalProfitPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalProfitPlannedSpecified {
            get {
                return this.totalProfitPlannedFieldSpecified;
            }
            set {
                this.totalProfitPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=137, IsNullable=true)]
        public double? TotalProfitPlannedToDate {
            get {
                return this.totalProfitPlannedToDateField;
            }
            set {
                this.totalProfitPlannedToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalProfitPlannedToDateSpecified {
            get {
                return this.totalProfitPlannedToDateFieldSpecified;
            }
            set {
                this.totalProfitPlannedToDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=138, IsNullable=true)]
        public double? TotalProfitRemaining {
            get {
                return this.totalProfitRemainingField;
            }
            set {
                this.totalProfitRemainingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalProfitRemainingSpecified {
            get {
                return this.totalProfitRemainingFieldSpecified;
            }
            set {
                this.totalProfitRemainingFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=139, IsNullable=true)]
        public double? TotalProfitVariance {
            get {
                return this.totalProfitVarianceField;
            }
            set {
                this.totalProfitVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalProfitVarianceSpecified {
            get {
                return this.totalProfitVarianceFieldSpecified;
            }
            set {
                this.totalProfitVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=140, IsNullable=true)]
        public double? TotalProfitVariancePercent {
            get {
                return this.totalProfitVariancePercentField;
            }
            set {
                this.totalProfitVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalProfitVariancePercentSpecified {
            get {
                return this.totalProfitVariancePercentFieldSpecified;
            }
            set {
                this.totalProfitVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=141, IsNullable=true)]
        public double? UMPerDayAverage {
            get {
                return this.uMPerDayAverageField;
            }
            set {
                this.uMPerDayAverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerDayAverageSpecified {
            get {
                return this.uMPerDayAverageFieldSpecified;
            }
            set {
                this.uMPerDayAverageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=142, IsNullable=true)]
        public double? UMPerDayAverageVariance {
            get {
                return this.uMPerDayAverageVarianceField;
            }
            set {
                this.uMPerDayAverageVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerDayAverageVarianceSpecified {
            get {
                return this.uMPerDayAverageVarianceFieldSpecified;
            }
            set {
                this.uMPerDayAverageVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=143, IsNullable=true)]
        public double? UMPerDayAverageVariancePercent {
            get {
                return this.uMPerDayAverageVariancePercentField;
            }
            set {
                this.uMPerDayAverageVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerDayAverageVariancePercentSpecified {
            get {
                return this.uMPerDayAverageVariancePercentFieldSpecified;
            }
            set {
                this.uMPerDayAverageVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=144, IsNullable=true)]
        public double? UMPerDayForecast {
            get {
                return this.uMPerDayForecastField;
            }
            set {
                this.uMPerDayForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerDayForecastSpecified {
            get {
                return this.uMPerDayForecastFieldSpecified;
            }
            set {
                this.uMPerDayForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=145, IsNullable=true)]
        public double? UMPerDayMostRecent {
            get {
                return this.uMPerDayMostRecentField;
            }
            set {
                this.uMPerDayMostRecentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerDayMostRecentSpecified {
            get {
                return this.uMPerDayMostRecentFieldSpecified;
            }
            set {
                this.uMPerDayMostRecentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=146, IsNullable=true)]
        public double? UMPerDayMostRecentVariance {
            get {
                return this.uMPerDayMostRecentVarianceField;
            }
            set {
                this.uMPerDayMostRecentVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerDayMostRecentVarianceSpecified {
            get {
                return this.uMPerDayMostRecentVarianceFieldSpecified;
            }
            set {
                this.uMPerDayMostRecentVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=147, IsNullable=true)]
        public double? UMPerDayMostRecentVariancePercent {
            get {
                return this.uMPerDayMostRecentVariancePercentField;
            }
            set {
                this.uMPerDayMostRecentVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerDayMostRecentVariancePercentSpecified {
            get {
                return this.uMPerDayMostRecentVariancePercentFieldSpecified;
            }
            set {
                this.uMPerDayMostRecentVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=148, IsNullable=true)]
        public double? UMPerDayPlanned {
            get {
                return this.uMPerDayPlannedField;
            }
            set {
                this.uMPerDayPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerDayPlannedSpecified {
            get {
                return this.uMPerDayPlannedFieldSpecified;
            }
            set {
                this.uMPerDayPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=149, IsNullable=true)]
        public double? UMPerEquipHourAverage {
            get {
                return this.uMPerEquipHourAverageField;
            }
            set {
                this.uMPerEquipHourAverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerEquipHourAverageSpecified {
            get {
                return this.uMPerEquipHourAverageFieldSpecified;
            }
            set {
                this.uMPerEquipHourAverageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=150, IsNullable=true)]
        public double? UMPerEquipHourAverageVariance {
            get {
                return this.uMPerEquipHourAverageVarianceField;
            }
            set {
                this.uMPerEquipHourAverageVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerEquipHourAverageVarianceSpecified {
            get {
                return this.uMPerEquipHourAverageVarianceFieldSpecified;
            }
            set {
                this.uMPerEquipHourAverageVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=151, IsNullable=true)]
        public double? UMPerEquipHourAverageVariancePercent {
            get {
                return this.uMPerEquipHourAverageVariancePercentField;
            }
            set {
                this.uMPerEquipHourAverageVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerEquipHourAverageVariancePercentSpecified {
            get {
                return this.uMPerEquipHourAverageVariancePercentFieldSpecified;
            }
            set {
                this.uMPerEquipHourAverageVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=152, IsNullable=true)]
        public double? UMPerEquipHourForecast {
            get {
                return this.uMPerEquipHourForecastField;
            }
            set {
                this.uMPerEquipHourForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerEquipHourForecastSpecified {
            get {
                return this.uMPerEquipHourForecastFieldSpecified;
            }
            set {
                this.uMPerEquipHourForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=153, IsNullable=true)]
        public double? UMPerEquipHourMostRecent {
            get {
                return this.uMPerEquipHourMostRecentField;
            }
            set {
                this.uMPerEquipHourMostRecentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerEquipHourMostRecentSpecified {
            get {
                return this.uMPerEquipHourMostRecentFieldSpecified;
            }
            set {
                this.uMPerEquipHourMostRecentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=154, IsNullable=true)]
        public double? UMPerEquipHourMostRecentVariance {
            get {
                return this.uMPerEquipHourMostRecentVarianceField;
            }
            set {
                this.uMPerEquipHourMostRecentVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerEquipHourMostRecentVarianceSpecified {
            get {
                return this.uMPerEquipHourMostRecentVarianceFieldSpecified;
            }
            set {
                this.uMPerEquipHourMostRecentVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=155, IsNullable=true)]
        public double? UMPerEquipHourMostRecentVariancePercent {
            get {
                return this.uMPerEquipHourMostRecentVariancePercentField;
            }
            set {
                this.uMPerEquipHourMostRecentVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerEquipHourMostRecentVariancePercentSpecified {
            get {
                return this.uMPerEquipHourMostRecentVariancePercentFieldSpecified;
            }
            set {
                this.uMPerEquipHourMostRecentVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=156, IsNullable=true)]
        public double? UMPerEquipHourPlanned {
            get {
                return this.uMPerEquipHourPlannedField;
            }
            set {
                this.uMPerEquipHourPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerEquipHourPlannedSpecified {
            get {
                return this.uMPerEquipHourPlannedFieldSpecified;
            }
            set {
                this.uMPerEquipHourPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=157, IsNullable=true)]
        public double? UMPerHourAverage {
            get {
                return this.uMPerHourAverageField;
            }
            set {
                this.uMPerHourAverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerHourAverageSpecified {
            get {
                return this.uMPerHourAverageFieldSpecified;
            }
            set {
                this.uMPerHourAverageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=158, IsNullable=true)]
        public double? UMPerHourAverageVariance {
            get {
                return this.uMPerHourAverageVarianceField;
            }
            set {
                this.uMPerHourAverageVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerHourAverageVarianceSpecified {
            get {
                return this.uMPerHourAverageVarianceFieldSpecified;
            }
            set {
                this.uMPerHourAverageVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=159, IsNullable=true)]
        public double? UMPerHourAverageVariancePercent {
            get {
                return this.uMPerHourAverageVariancePercentField;
            }
            set {
                this.uMPerHourAverageVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerHourAverageVariancePercentSpecified {
            get {
                return this.uMPerHourAverageVariancePercentFieldSpecified;
            }
            set {
                this.uMPerHourAverageVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=160, IsNullable=true)]
        public double? UMPerHourForecast {
            get {
                return this.uMPerHourForecastField;
            }
            set {
                this.uMPerHourForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerHourForecastSpecified {
            get {
                return this.uMPerHourForecastFieldSpecified;
            }
            set {
                this.uMPerHourForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=161, IsNullable=true)]
        public double? UMPerHourMostRecent {
            get {
                return this.uMPerHourMostRecentField;
            }
            set {
                this.uMPerHourMostRecentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerHourMostRecentSpecified {
            get {
                return this.uMPerHourMostRecentFieldSpecified;
            }
            set {
                this.uMPerHourMostRecentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=162, IsNullable=true)]
        public double? UMPerHourMostRecentVariance {
            get {
                return this.uMPerHourMostRecentVarianceField;
            }
            set {
                this.uMPerHourMostRecentVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerHourMostRecentVarianceSpecified {
            get {
                return this.uMPerHourMostRecentVarianceFieldSpecified;
            }
            set {
                this.uMPerHourMostRecentVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=163, IsNullable=true)]
        public double? UMPerHourMostRecentVariancePercent {
            get {
                return this.uMPerHourMostRecentVariancePercentField;
            }
            set {
                this.uMPerHourMostRecentVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerHourMostRecentVariancePercentSpecified {
            get {
                return this.uMPerHourMostRecentVariancePercentFieldSpecified;
            }
            set {
                this.uMPerHourMostRecentVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=164, IsNullable=true)]
        public double? UMPerHourPlanned {
            get {
                return this.uMPerHourPlannedField;
            }
            set {
                this.uMPerHourPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerHourPlannedSpecified {
            get {
                return this.uMPerHourPlannedFieldSpecified;
            }
            set {
                this.uMPerHourPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=165, IsNullable=true)]
        public double? UMPerManHourAverage {
            get {
                return this.uMPerManHourAverageField;
            }
            set {
                this.uMPerManHourAverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerManHourAverageSpecified {
            get {
                return this.uMPerManHourAverageFieldSpecified;
            }
            set {
                this.uMPerManHourAverageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=166, IsNullable=true)]
        public double? UMPerManHourAverageVariance {
            get {
                return this.uMPerManHourAverageVarianceField;
            }
            set {
                this.uMPerManHourAverageVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerManHourAverageVarianceSpecified {
            get {
                return this.uMPerManHourAverageVarianceFieldSpecified;
            }
            set {
                this.uMPerManHourAverageVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=167, IsNullable=true)]
        public double? UMPerManHourAverageVariancePercent {
            get {
                return this.uMPerManHourAverageVariancePercentField;
            }
            set {
                this.uMPerManHourAverageVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerManHourAverageVariancePercentSpecified {
            get {
                return this.uMPerManHourAverageVariancePercentFieldSpecified;
            }
            set {
                this.uMPerManHourAverageVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=168, IsNullable=true)]
        public double? UMPerManHourForecast {
            get {
                return this.uMPerManHourForecastField;
            }
            set {
                this.uMPerManHourForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerManHourForecastSpecified {
            get {
                return this.uMPerManHourForecastFieldSpecified;
            }
            set {
                this.uMPerManHourForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=169, IsNullable=true)]
        public double? UMPerManHourMostRecent {
            get {
                return this.uMPerManHourMostRecentField;
            }
            set {
                this.uMPerManHourMostRecentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerManHourMostRecentSpecified {
            get {
                return this.uMPerManHourMostRecentFieldSpecified;
            }
            set {
                this.uMPerManHourMostRecentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=170, IsNullable=true)]
        public double? UMPerManHourMostRecentVariance {
            get {
                return this.uMPerManHourMostRecentVarianceField;
            }
            set {
                this.uMPerManHourMostRecentVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerManHourMostRecentVarianceSpecified {
            get {
                return this.uMPerManHourMostRecentVarianceFieldSpecified;
            }
            set {
                this.uMPerManHourMostRecentVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=171, IsNullable=true)]
        public double? UMPerManHourMostRecentVariancePercent {
            get {
                return this.uMPerManHourMostRecentVariancePercentField;
            }
            set {
                this.uMPerManHourMostRecentVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerManHourMostRecentVariancePercentSpecified {
            get {
                return this.uMPerManHourMostRecentVariancePercentFieldSpecified;
            }
            set {
                this.uMPerManHourMostRecentVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=172, IsNullable=true)]
        public double? UMPerManHourPlanned {
            get {
                return this.uMPerManHourPlannedField;
            }
            set {
                this.uMPerManHourPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerManHourPlannedSpecified {
            get {
                return this.uMPerManHourPlannedFieldSpecified;
            }
            set {
                this.uMPerManHourPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=173, IsNullable=true)]
        public double? UMPerShiftAverage {
            get {
                return this.uMPerShiftAverageField;
            }
            set {
                this.uMPerShiftAverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerShiftAverageSpecified {
            get {
                return this.uMPerShiftAverageFieldSpecified;
            }
            set {
                this.uMPerShiftAverageFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=174, IsNullable=true)]
        public double? UMPerShiftAverageVariance {
            get {
                return this.uMPerShiftAverageVarianceField;
            }
            set {
                this.uMPerShiftAverageVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerShiftAverageVarianceSpecified {
            get {
                return this.uMPerShiftAverageVarianceFieldSpecified;
            }
            set {
                this.uMPerShiftAverageVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=175, IsNullable=true)]
        public double? UMPerShiftAverageVariancePercent {
            get {
                return this.uMPerShiftAverageVariancePercentField;
            }
            set {
                this.uMPerShiftAverageVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerShiftAverageVariancePercentSpecified {
            get {
                return this.uMPerShiftAverageVariancePercentFieldSpecified;
            }
            set {
                this.uMPerShiftAverageVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=176, IsNullable=true)]
        public double? UMPerShiftForecast {
            get {
                return this.uMPerShiftForecastField;
            }
            set {
                this.uMPerShiftForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerShiftForecastSpecified {
            get {
                return this.uMPerShiftForecastFieldSpecified;
            }
            set {
                this.uMPerShiftForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=177, IsNullable=true)]
        public double? UMPerShiftMostRecent {
            get {
                return this.uMPerShiftMostRecentField;
            }
            set {
                this.uMPerShiftMostRecentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerShiftMostRecentSpecified {
            get {
                return this.uMPerShiftMostRecentFieldSpecified;
            }
            set {
                this.uMPerShiftMostRecentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=178, IsNullable=true)]
        public double? UMPerShiftMostRecentVariance {
            get {
                return this.uMPerShiftMostRecentVarianceField;
            }
            set {
                this.uMPerShiftMostRecentVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerShiftMostRecentVarianceSpecified {
            get {
                return this.uMPerShiftMostRecentVarianceFieldSpecified;
            }
            set {
                this.uMPerShiftMostRecentVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=179, IsNullable=true)]
        public double? UMPerShiftMostRecentVariancePercent {
            get {
                return this.uMPerShiftMostRecentVariancePercentField;
            }
            set {
                this.uMPerShiftMostRecentVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerShiftMostRecentVariancePercentSpecified {
            get {
                return this.uMPerShiftMostRecentVariancePercentFieldSpecified;
            }
            set {
                this.uMPerShiftMostRecentVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=180, IsNullable=true)]
        public double? UMPerShiftPlanned {
            get {
                return this.uMPerShiftPlannedField;
            }
            set {
                this.uMPerShiftPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UMPerShiftPlannedSpecified {
            get {
                return this.uMPerShiftPlannedFieldSpecified;
            }
            set {
                this.uMPerShiftPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=181, IsNullable=true)]
        public double? UnitCostActual {
            get {
                return this.unitCostActualField;
            }
            set {
                this.unitCostActualField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostActualSpecified {
            get {
                return this.unitCostActualFieldSpecified;
            }
            set {
                this.unitCostActualFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=182, IsNullable=true)]
        public double? UnitCostCompletePercent {
            get {
                return this.unitCostCompletePercentField;
            }
            set {
                this.unitCostCompletePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostCompletePercentSpecified {
            get {
                return this.unitCostCompletePercentFieldSpecified;
            }
            set {
                this.unitCostCompletePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=183, IsNullable=true)]
        public double? UnitCostForecast {
            get {
                return this.unitCostForecastField;
            }
            set {
                this.unitCostForecastField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostForecastSpecified {
            get {
                return this.unitCostForecastFieldSpecified;
            }
            set {
                this.unitCostForecastFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=184, IsNullable=true)]
        public double? UnitCostForecastVariance {
            get {
                return this.unitCostForecastVarianceField;
            }
            set {
                this.unitCostForecastVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostForecastVarianceSpecified {
            get {
                return this.unitCostForecastVarianceFieldSpecified;
            }
            set {
                this.unitCostForecastVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=185, IsNullable=true)]
        public double? UnitCostForecastVariancePercent {
            get {
                return this.unitCostForecastVariancePercentField;
            }
            set {
                this.unitCostForecastVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostForecastVariancePercentSpecified {
            get {
                return this.unitCostForecastVariancePercentFieldSpecified;
            }
            set {
                this.unitCostForecastVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=186, IsNullable=true)]
        public double? UnitCostPlanned {
            get {
                return this.unitCostPlannedField;
            }
            set {
                this.unitCostPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostPlannedSpecified {
            get {
                return this.unitCostPlannedFieldSpecified;
            }
            set {
                this.unitCostPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=187, IsNullable=true)]
        public double? UnitCostPlannedToDate {
            get {
                return this.unitCostPlannedToDateField;
            }
            set {
                this.unitCostPlannedToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostPlannedToDateSpecified {
            get {
                return this.unitCostPlannedToDateFieldSpecified;
            }
            set {
                this.unitCostPlannedToDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=188, IsNullable=true)]
        public double? UnitCostRemaining {
            get {
                return this.unitCostRemainingField;
            }
            set {
                this.unitCostRemainingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostRemainingSpecified {
            get {
                return this.unitCostRemainingFieldSpecified;
            }
            set {
                this.unitCostRemainingFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=189, IsNullable=true)]
        public double? UnitCostVariance {
            get {
                return this.unitCostVarianceField;
            }
            set {
                this.unitCostVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostVarianceSpecified {
            get {
                return this.unitCostVarianceFieldSpecified;
            }
            set {
                this.unitCostVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=190, IsNullable=true)]
        public double? UnitCostVariancePercent {
            get {
                return this.unitCostVariancePercentField;
            }
            set {
                this.unitCostVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitCostVariancePercentSpecified {
            get {
                return this.unitCostVariancePercentFieldSpecified;
            }
            set {
                this.unitCostVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=191, IsNullable=true)]
        public UnitOfMeasure UnitOfMeasure {
            get {
                return this.unitOfMeasureField;
            }
            set {
                this.unitOfMeasureField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=192, IsNullable=true)]
        public double? UnitOfMeasureFactor {
            get {
                return this.unitOfMeasureFactorField;
            }
            set {
                this.unitOfMeasureFactorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitOfMeasureFactorSpecified {
            get {
                return this.unitOfMeasureFactorFieldSpecified;
            }
            set {
                this.unitOfMeasureFactorFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=193, IsNullable=true)]
        public ObjectReference UnitOfMeasureRef {
            get {
                return this.unitOfMeasureRefField;
            }
            set {
                this.unitOfMeasureRefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=194, IsNullable=true)]
        public double? UnitProfitActual {
            get {
                return this.unitProfitActualField;
            }
            set {
                this.unitProfitActualField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitProfitActualSpecified {
            get {
                return this.unitProfitActualFieldSpecified;
            }
            set {
                this.unitProfitActualFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=195, IsNullable=true)]
        public double? UnitProfitCompletePercent {
            get {
                return this.unitProfitCompletePercentField;
            }
            set {
                this.unitProfitCompletePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitProfitCompletePercentSpecified {
            get {
                return this.unitProfitCompletePercentFieldSpecified;
            }
            set {
                this.unitProfitCompletePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=196, IsNullable=true)]
        public double? UnitProfitPlanned {
            get {
                return this.unitProfitPlannedField;
            }
            set {
                this.unitProfitPlannedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitProfitPlannedSpecified {
            get {
                return this.unitProfitPlannedFieldSpecified;
            }
            set {
                this.unitProfitPlannedFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=197, IsNullable=true)]
        public double? UnitProfitPlannedToDate {
            get {
                return this.unitProfitPlannedToDateField;
            }
            set {
                this.unitProfitPlannedToDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitProfitPlannedToDateSpecified {
            get {
                return this.unitProfitPlannedToDateFieldSpecified;
            }
            set {
                this.unitProfitPlannedToDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=198, IsNullable=true)]
        public double? UnitProfitRemaining {
            get {
                return this.unitProfitRemainingField;
            }
            set {
                this.unitProfitRemainingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitProfitRemainingSpecified {
            get {
                return this.unitProfitRemainingFieldSpecified;
            }
            set {
                this.unitProfitRemainingFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=199, IsNullable=true)]
        public double? UnitProfitVariance {
            get {
                return this.unitProfitVarianceField;
            }
            set {
                this.unitProfitVarianceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitProfitVarianceSpecified {
            get {
                return this.unitProfitVarianceFieldSpecified;
            }
            set {
                this.unitProfitVarianceFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=200, IsNullable=true)]
        public double? UnitProfitVariancePercent {
            get {
                return this.unitProfitVariancePercentField;
            }
            set {
                this.unitProfitVariancePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitProfitVariancePercentSpecified {
            get {
                return this.unitProfitVariancePercentFieldSpecified;
            }
            set {
                this.unitProfitVariancePercentFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=201, IsNullable=true)]
        public UserTag UserTag1 {
            get {
                return this.userTag1Field;
            }
            set {
                this.userTag1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=202, IsNullable=true)]
        public UserTag UserTag10 {
            get {
                return this.userTag10Field;
            }
            set {
                this.userTag10Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=203, IsNullable=true)]
        public ObjectReference UserTag10Ref {
            get {
                return this.userTag10RefField;
            }
            set {
                this.userTag10RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=204, IsNullable=true)]
        public UserTag UserTag11 {
            get {
                return this.userTag11Field;
            }
            set {
                this.userTag11Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=205, IsNullable=true)]
        public ObjectReference UserTag11Ref {
            get {
                return this.userTag11RefField;
            }
            set {
                this.userTag11RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=206, IsNullable=true)]
        public UserTag UserTag12 {
            get {
                return this.userTag12Field;
            }
            set {
                this.userTag12Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=207, IsNullable=true)]
        public ObjectReference UserTag12Ref {
            get {
                return this.userTag12RefField;
            }
            set {
                this.userTag12RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=208, IsNullable=true)]
        public UserTag UserTag13 {
            get {
                return this.userTag13Field;
            }
            set {
                this.userTag13Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=209, IsNullable=true)]
        public ObjectReference UserTag13Ref {
            get {
                return this.userTag13RefField;
            }
            set {
                this.userTag13RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=210, IsNullable=true)]
        public UserTag UserTag14 {
            get {
                return this.userTag14Field;
            }
            set {
                this.userTag14Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=211, IsNullable=true)]
        public ObjectReference UserTag14Ref {
            get {
                return this.userTag14RefField;
            }
            set {
                this.userTag14RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=212, IsNullable=true)]
        public UserTag UserTag15 {
            get {
                return this.userTag15Field;
            }
            set {
                this.userTag15Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=213, IsNullable=true)]
        public ObjectReference UserTag15Ref {
            get {
                return this.userTag15RefField;
            }
            set {
                this.userTag15RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=214, IsNullable=true)]
        public UserTag UserTag16 {
            get {
                return this.userTag16Field;
            }
            set {
                this.userTag16Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=215, IsNullable=true)]
        public ObjectReference UserTag16Ref {
            get {
                return this.userTag16RefField;
            }
            set {
                this.userTag16RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=216, IsNullable=true)]
        public UserTag UserTag17 {
            get {
                return this.userTag17Field;
            }
            set {
                this.userTag17Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=217, IsNullable=true)]
        public ObjectReference UserTag17Ref {
            get {
                return this.userTag17RefField;
            }
            set {
                this.userTag17RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=218, IsNullable=true)]
        public UserTag UserTag18 {
            get {
                return this.userTag18Field;
            }
            set {
                this.userTag18Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=219, IsNullable=true)]
        public ObjectReference UserTag18Ref {
            get {
                return this.userTag18RefField;
            }
            set {
                this.userTag18RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=220, IsNullable=true)]
        public UserTag UserTag19 {
            get {
                return this.userTag19Field;
            }
            set {
                this.userTag19Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=221, IsNullable=true)]
        public ObjectReference UserTag19Ref {
            get {
                return this.userTag19RefField;
            }
            set {
                this.userTag19RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=222, IsNullable=true)]
        public ObjectReference UserTag1Ref {
            get {
                return this.userTag1RefField;
            }
            set {
                this.userTag1RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=223, IsNullable=true)]
        public UserTag UserTag2 {
            get {
                return this.userTag2Field;
            }
            set {
                this.userTag2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=224, IsNullable=true)]
        public UserTag UserTag20 {
            get {
                return this.userTag20Field;
            }
            set {
                this.userTag20Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=225, IsNullable=true)]
        public ObjectReference UserTag20Ref {
            get {
                return this.userTag20RefField;
            }
            set {
                this.userTag20RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=226, IsNullable=true)]
        public ObjectReference UserTag2Ref {
            get {
                return this.userTag2RefField;
            }
            set {
                this.userTag2RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=227, IsNullable=true)]
        public UserTag UserTag3 {
            get {
                return this.userTag3Field;
            }
            set {
                this.userTag3Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=228, IsNullable=true)]
        public ObjectReference UserTag3Ref {
            get {
                return this.userTag3RefField;
            }
            set {
                this.userTag3RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=229, IsNullable=true)]
        public UserTag UserTag4 {
            get {
                return this.userTag4Field;
            }
            set {
                this.userTag4Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=230, IsNullable=true)]
        public ObjectReference UserTag4Ref {
            get {
                return this.userTag4RefField;
            }
            set {
                this.userTag4RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=231, IsNullable=true)]
        public UserTag UserTag5 {
            get {
                return this.userTag5Field;
            }
            set {
                this.userTag5Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=232, IsNullable=true)]
        public ObjectReference UserTag5Ref {
            get {
                return this.userTag5RefField;
            }
            set {
                this.userTag5RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=233, IsNullable=true)]
        public UserTag UserTag6 {
            get {
                return this.userTag6Field;
            }
            set {
                this.userTag6Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=234, IsNullable=true)]
        public ObjectReference UserTag6Ref {
            get {
                return this.userTag6RefField;
            }
            set {
                this.userTag6RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=235, IsNullable=true)]
        public UserTag UserTag7 {
            get {
                return this.userTag7Field;
            }
            set {
                this.userTag7Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=236, IsNullable=true)]
        public ObjectReference UserTag7Ref {
            get {
                return this.userTag7RefField;
            }
            set {
                this.userTag7RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=237, IsNullable=true)]
        public UserTag UserTag8 {
            get {
                return this.userTag8Field;
            }
            set {
                this.userTag8Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=238, IsNullable=true)]
        public ObjectReference UserTag8Ref {
            get {
                return this.userTag8RefField;
            }
            set {
                this.userTag8RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=239, IsNullable=true)]
        public UserTag UserTag9 {
            get {
                return this.userTag9Field;
            }
            set {
                this.userTag9Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=240, IsNullable=true)]
        public ObjectReference UserTag9Ref {
            get {
                return this.userTag9RefField;
            }
            set {
                this.userTag9RefField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=241, IsNullable=true)]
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
