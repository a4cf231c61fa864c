namespace SyncProxy {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum CategoryCostType : int {
        
        /// <remarks/>
        Amount = 0,
        
        /// <remarks/>
        Rate = 1,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum CostCategory : int {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Adjustment Allowance")]
        AdjustmentAllowance = 0,
        
        /// <remarks/>
        Allowance = 1,
        
        /// <remarks/>
        Apprenticeship = 2,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Bodily Injury & Property Damage")]
        BodilyInjuryampPropertyDamage = 3,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Business Taxes")]
        BusinessTaxes = 4,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Construction Supplies")]
        ConstructionSupplies = 5,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Contingency Allowance")]
        ContingencyAllowance = 6,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Custom Category1")]
        CustomCategory1 = 7,
        
        /// <remarks/>
        Fees = 8,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Fees Undefined1")]
        FeesUndefined1 = 9,
        
        /// <remarks/>
        FICA = 10,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Finance Expense")]
        FinanceExpense = 11,
        
        /// <remarks/>
        FUTA = 12,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Health & Welfare")]
        HealthampWelfare = 13,
        
        /// <remarks/>
        Holiday = 14,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Installed Equipment")]
        InstalledEquipment = 15,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Installed Materials")]
        InstalledMaterials = 16,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Job Bond")]
        JobBond = 17,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Job Insurance")]
        JobInsurance = 18,
        
        /// <remarks/>
        Labor = 19,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Labor Base")]
        LaborBase = 20,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Labor Burden")]
        LaborBurden = 21,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Labor Fringes")]
        LaborFringes = 22,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Labor Insurance")]
        LaborInsurance = 23,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Labor Taxes")]
        LaborTaxes = 24,
        
        /// <remarks/>
        Materials = 25,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Cost of Facilities Capital (Cfc)")]
        OECostofFacilitiesCapitalCfc = 26,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Depreciation")]
        OEDepreciation = 27,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Fuel")]
        OEFuel = 28,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Ground Engaging Components")]
        OEGroundEngagingComponents = 29,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Insurance")]
        OEInsurance = 30,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE License")]
        OELicense = 31,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Lube")]
        OELube = 32,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Operation")]
        OEOperation = 33,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Overhaul Labor")]
        OEOverhaulLabor = 34,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Overhaul Parts")]
        OEOverhaulParts = 35,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Overhead")]
        OEOverhead = 36,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Ownership")]
        OEOwnership = 37,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Repair Labor")]
        OERepairLabor = 38,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Repair Parts")]
        OERepairParts = 39,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Taxes")]
        OETaxes = 40,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Tires & Tracks")]
        OETiresampTracks = 41,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Undefined Operation1")]
        OEUndefinedOperation1 = 42,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("OE Undefined Ownership1")]
        OEUndefinedOwnership1 = 43,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Owned Equipment")]
        OwnedEquipment = 44,
        
        /// <remarks/>
        Pension = 45,
        
        /// <remarks/>
        Premium = 46,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Finance Expense")]
        REFinanceExpense = 47,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Fuel")]
        REFuel = 48,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Ground Engaging Components")]
        REGroundEngagingComponents = 49,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Insurance")]
        REInsurance = 50,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE License")]
        RELicense = 51,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Lube")]
        RELube = 52,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Operation")]
        REOperation = 53,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Overhaul Labor")]
        REOverhaulLabor = 54,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Overhaul Parts")]
        REOverhaulParts = 55,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Overhead")]
        REOverhead = 56,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Rent Expense")]
        RERentExpense = 57,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Rental")]
        RERental = 58,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Rental Taxes")]
        RERentalTaxes = 59,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Repair Labor")]
        RERepairLabor = 60,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Repair Parts")]
        RERepairParts = 61,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Tires & Tracks")]
        RETiresampTracks = 62,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Undefined Operation1")]
        REUndefinedOperation1 = 63,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("RE Undefined Rent1")]
        REUndefinedRent1 = 64,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Rented Equipment")]
        RentedEquipment = 65,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Risk Allowance")]
        RiskAllowance = 66,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Sales Taxes")]
        SalesTaxes = 67,
        
        /// <remarks/>
        Savings = 68,
        
        /// <remarks/>
        Subcontract = 69,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Subcontract Bond")]
        SubcontractBond = 70,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Subcontract Conditions")]
        SubcontractConditions = 71,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Subcontract Price")]
        SubcontractPrice = 72,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Subcontract Taxes")]
        SubcontractTaxes = 73,
        
        /// <remarks/>
        Subsistence = 74,
        
        /// <remarks/>
        Supplies = 75,
        
        /// <remarks/>
        SUTA = 76,
        
        /// <remarks/>
        Total = 77,
        
        /// <remarks/>
        Travel = 78,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Allowance")]
        UndefinedAllowance = 79,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Fees")]
        UndefinedFees = 80,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Fringe1")]
        UndefinedFringe1 = 81,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Fringe2")]
        UndefinedFringe2 = 82,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Insurance1")]
        UndefinedInsurance1 = 83,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Insurance2")]
        UndefinedInsurance2 = 84,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Labor")]
        UndefinedLabor = 85,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Labor Burden")]
        UndefinedLaborBurden = 86,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Labor Fringes")]
        UndefinedLaborFringes = 87,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Labor Insurance")]
        UndefinedLaborInsurance = 88,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Labor Taxes")]
        UndefinedLaborTaxes = 89,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Materials")]
        UndefinedMaterials = 90,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined OE Operation")]
        UndefinedOEOperation = 91,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined OE Ownership")]
        UndefinedOEOwnership = 92,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Owned Equipment")]
        UndefinedOwnedEquipment = 93,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined RE Operation")]
        UndefinedREOperation = 94,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined RE Rental")]
        UndefinedRERental = 95,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Rented Equipment")]
        UndefinedRentedEquipment = 96,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Subcontract")]
        UndefinedSubcontract = 97,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Supplies")]
        UndefinedSupplies = 98,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Tax1")]
        UndefinedTax1 = 99,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Undefined Total")]
        UndefinedTotal = 100,
        
        /// <remarks/>
        Vacation = 101,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Workers Compensation")]
        WorkersCompensation = 102,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum CostCurve : int {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Back Loaded")]
        BackLoaded = 0,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Bell Shaped")]
        BellShaped = 1,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Front Loaded")]
        FrontLoaded = 2,
        
        /// <remarks/>
        Linear = 3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum CostDriver : int {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CI Duration")]
        CIDuration = 0,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("CI Quantity")]
        CIQuantity = 1,
        
        /// <remarks/>
        Fixed = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum CostSegment : int {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Business Overhead")]
        BusinessOverhead = 0,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Direct Cost")]
        DirectCost = 1,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Job Overhead")]
        JobOverhead = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum CostSource : int {
        
        /// <remarks/>
        Detail = 0,
        
        /// <remarks/>
        Plug = 1,
        
        /// <remarks/>
        Quote = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum ForecastProfitType : int {
        
        /// <remarks/>
        CurrentUnitProfits = 0,
        
        /// <remarks/>
        ForecastPrice = 1,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://vendor.example/pi/TALVONIX/WebServices/13.1", ConfigurationName="SyncProxy.TalvoNix_Sync_Out")]
    public interface TalvoNix_Sync_Out {
        [System.ServiceModel.OperationContractAttribute(Action="http://sap.com/xi/WebService/soap1.1", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataContractObject))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        WBSDeletion_OutResponse WBSDeletion_Out(WBSDeletion_OutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://sap.com/xi/WebService/soap1.1", ReplyAction="*")]
        System.Threading.Tasks.Task<WBSDeletion_OutResponse> WBSDeletion_OutAsync(WBSDeletion_OutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://sap.com/xi/WebService/soap1.1", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataContractObject))]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ActualCostAndHours_OutResponse ActualCostAndHours_Out(ActualCostAndHours_OutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://sap.com/xi/WebService/soap1.1", ReplyAction="*")]
        System.Threading.Tasks.Task<ActualCostAndHours_OutResponse> ActualCostAndHours_OutAsync(ActualCostAndHours_OutRequest request);
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum IndirectCostsSpreadType : int {
        
        /// <remarks/>
        IndividualCostCategory = 0,
        
        /// <remarks/>
        TopLevelCostCategory = 1,
        
        /// <remarks/>
        DirectCostContribution = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum JobTrackingType : int {
        
        /// <remarks/>
        CbsCode = 0,
        
        /// <remarks/>
        PhaseCode = 1,
        
        /// <remarks/>
        Account = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum MeasureSystem : int {
        
        /// <remarks/>
        English = 0,
        
        /// <remarks/>
        Metric = 1,
        
        /// <remarks/>
        Both = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum MeasureType : int {
        
        /// <remarks/>
        Area = 0,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Depth Length")]
        DepthLength = 1,
        
        /// <remarks/>
        Length = 2,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Liquid Volume")]
        LiquidVolume = 3,
        
        /// <remarks/>
        Power = 4,
        
        /// <remarks/>
        Torque = 5,
        
        /// <remarks/>
        Unit = 6,
        
        /// <remarks/>
        Volume = 7,
        
        /// <remarks/>
        Weight = 8,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum NonHourlyPeriodType : int {
        
        /// <remarks/>
        Daily = 0,
        
        /// <remarks/>
        Weekly = 1,
        
        /// <remarks/>
        Monthly = 2,
        
        /// <remarks/>
        Yearly = 3,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum PaymentMethod : int {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Fixed Final Price")]
        FixedFinalPrice = 0,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Time & Expenses")]
        TimeExpenses = 1,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Unit Price")]
        UnitPrice = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum ResourceType : int {
        
        /// <remarks/>
        Labor = 0,
        
        /// <remarks/>
        Equipment = 1,
        
        /// <remarks/>
        InstalledMaterial = 2,
        
        /// <remarks/>
        Supply = 3,
        
        /// <remarks/>
        Unique = 4,
        
        /// <remarks/>
        InstalledEquipment = 5,
        
        /// <remarks/>
        RentedEquipment = 6,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/TalvoNix.WebServices")]
    public enum TrackingDetailType : int {
        
        /// <remarks/>
        Direct = 0,
        
        /// <remarks/>
        Timesheet = 1,
    }
}
