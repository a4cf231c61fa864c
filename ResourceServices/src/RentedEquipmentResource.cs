/*
 * Defines the rented equipment kind of taxed resource, with type ID 7, whose unit defaults to
 * hours and cannot be edited. It supplies its rental and tax cost categories, splits quoted totals
 * between them, and names the cost data fields for rental, operation, fuel and repair labor. Fuel
 * consumption is enabled only when a fuel cost is set.
 */
using System;

using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;

namespace TalvoNix.ResourceServices
{
    [Serializable]
    public class RentedEquipmentResource : TaxedResource, IEquipmentResource
    {
        public const int ResourceTypeID = 7;
        private static readonly string mResourceTypeName = "RentedEquipment";

        public static string ResourceTypeName
        {
            get { return mResourceTypeName; }
        }

        protected override void SetDefaultValues()
        {
            // ResourceType is set before calling the base, so it is already in place while the
            // base assigns its other defaults.
            ResourceType = ResourceTypeID;
            base.SetDefaultValues();
        }

        protected override UnitOfMeasure GetDefaultUnitOfMeasure()
        {
            // Together with the read-only UnitOfMeasureUID below, this keeps rented equipment
            // measured in hours for every input source.
            return UnitOfMeasureFactory.GetFactory().GetHourUM(mJob);
        }

        public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
        {
            if(columnName == "UnitOfMeasureUID")
            {
                return true;
            }
            else
            {
                return base.IsColumnReadOnly(columnName, inputSource);
            }
        }

        public override bool IsFuelConsumptionEnabled
        {
            get
            {
                // Enabled whenever FuelCost is non-null, whatever its value, so a fuel cost of
                // zero still counts.
                return (FuelCost != null);
            }
        }

        protected internal RentedEquipmentResource(Job job, string code, ResourceFactory factory) : base(job, code, factory) { }
        protected internal RentedEquipmentResource(Job job, object[] columnValues, ResourceFactory factory) : base(job, columnValues, factory) { }

        public static RentedEquipmentResource CreateInstance(Job job, string code, ResourceFactory factory)
        {
            return new RentedEquipmentResource(job, code, factory);
        }

        public static RentedEquipmentResource CreateInstance(Job job, object[] columnValues, ResourceFactory factory)
        {
            return new RentedEquipmentResource(job, columnValues, factory);
        }

        public override string GetResourceType()
        {
            return mResourceTypeName;
        }

        public override int GetResourceTypeID()
        {
            return ResourceTypeID;
        }

        protected override string GetDefaultCostCategoryName()
        {
            return "Rented Equipment";
        }

        protected override string[] BaseCostCategoryNames
        {
            get
            {
                // A new array is built on each read, so callers can change it without affecting
                // other reads.
                return new string[] { "RE Rental", "Undefined Rented Equipment" };
            }
        }

        public override string[] QuoteCostCategories
        {
            get
            {
                return new string[] { "RE Undefined Rent1", TaxCostCategoryName };
            }
        }

        protected override void StoreQuoteCosts()
        {
            // The proportional split is used only when both AwardProportionately and
            // CanAwardProportionately are true.
            if(AwardProportionately && CanAwardProportionately)
            {
                StoreQuoteCostsProportionately();
            }
            else
            {
                // The rent category gets the quoted total minus taxes and the tax category gets
                // the taxes; for example a total of 1,000 with 80 of taxes stores 920 and 80,
                // which add back to the total.
                mQuoteCosts[CostCategoryManager.GetCostCategory("RE Undefined Rent1").Index] = QuotedTotal - QuotedTaxes;
                mQuoteCosts[CostCategoryManager.GetCostCategory(TaxCostCategoryName).Index] = QuotedTaxes;
            }
        }

        public override string CostDataEquipmentFieldName
        {
            get { return "RE Rental"; }
        }

        public override string CostDataUndefinedEquipmentFieldName
        {
            get { return "Undefined RE Rental"; }
        }

        public override string CostDataOperationFieldName
        {
            get { return "RE Operation"; }
        }

        public override string CostDataFuelFieldName
        {
            get { return "RE Fuel"; }
        }

        public override string CostDataMaintenanceLaborFieldName
        {
            get { return "RE Repair Labor"; }
        }
    }
}
