using System;
using System.Data;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using System.Windows.Forms;
using TalvoNix.ResourceServices;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Represents an equipment resource.
	/// </summary>
	[Serializable]
	public class EquipmentResource : Resource, IEquipmentResource
	{
		/// <summary>
		/// Type identifier for equipment resources.
		/// </summary>
		public const int ResourceTypeID = 2;
		private static readonly string mResourceTypeName = "Equipment";
		public static string ResourceTypeName
		{
			get { return mResourceTypeName; }
		}

		/// <summary>
		/// Sets the default values for this business object for columns not set by the factory.
		/// </summary>
		protected override void SetDefaultValues()
		{
			// The type is set before the base defaults run.
			ResourceType = ResourceTypeID;
			base.SetDefaultValues();
        }

        /// <summary>
        /// Always hours. The column is read-only for every input source, so this default cannot be
        /// changed through input.
        /// </summary>
        protected override UnitOfMeasure GetDefaultUnitOfMeasure()
        {
            return UnitOfMeasureFactory.GetFactory().GetHourUM(mJob);
        }

        public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
        {
            if (columnName == "UnitOfMeasureUID") // This column is always read only for this resource type.
            {
                return true;
            }
            return base.IsColumnReadOnly(columnName, inputSource);
        }

        public override bool IsFuelConsumptionEnabled
        {
            // Fuel consumption is enabled only when a fuel cost exists.
            get { return FuelCost != null; }
        }

        /// <summary>
        /// Called by the EquipmentResourceFactory to create a new instance of an EquipmentResource.
        /// </summary>
        /// <param name="job">The job the Resource is being attached to.</param>
        protected internal EquipmentResource(Job job, string code, ResourceFactory factory)
            : base(job, code, factory)
        {
        }

        /// <summary>
        /// Called by the CreateObjectArrayFromDataRow method in the EquipmentResourceFactory/BusinessObjectFactory to 
        /// create a new instance of an EquipmentResource.
        /// </summary>
        /// <param name="job">The job the EquipmentResource is attached to.</param>
        /// <param name="columnValues"></param>
        protected internal EquipmentResource(Job job, object[] columnValues, ResourceFactory factory)
            : base(job, columnValues, factory)
        {
        }

        public static EquipmentResource CreateInstance(Job job, string code, ResourceFactory factory)
        {
            return new EquipmentResource(job, code, factory);
        }

        public static EquipmentResource CreateInstance(Job job, object[] columnValues, ResourceFactory factory)
        {
            return new EquipmentResource(job, columnValues, factory);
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
            // New equipment resources default to this cost category.
            return "Owned Equipment";
        }

        /// <summary>
        /// Field names under which this type's costs appear in cost data. Ownership, undefined
        /// ownership, operation, fuel and repair labor each have their own field.
        /// </summary>
        public override string CostDataEquipmentFieldName { get { return "OE Ownership"; } }
		public override string CostDataUndefinedEquipmentFieldName { get { return "Undefined OE Ownership"; } }
		public override string CostDataOperationFieldName { get { return "OE Operation"; } }
        public override string CostDataFuelFieldName { get { return "OE Fuel"; } }
        public override string CostDataMaintenanceLaborFieldName { get { return "OE Repair Labor"; } }
    }
}
