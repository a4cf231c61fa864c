/*
 * Enumerations of resource kinds, filter fields, filter modes and filterable object kinds.
 * ResourceRegisterDialog searches filter text for the FilterableObjectTypes numbers.
 */
namespace TalvoNix.ResourceServices
{
    public enum ActualResourceTypes
    {
        None = 0,
        Employee = 1,
        Machine = 2,
        Group = 3
    }

    public enum FilterFields
    {
        ResourceFile,
        GeographicArea,
        WageZone,
        OrganizationalCategory
    }

    public enum FilterTypes
    {
        All,
        None,
        Blanks,
        NonBlanks,
        Value
    }

    public enum FilterableObjectTypes
    {
        /// <summary>
        /// None is -1 because 0 already belongs to ResourceAssembly; ResourceRegisterDialog pairs
        /// None with its All tab.
        /// </summary>
        None = -1,
        ResourceAssembly = 0,
        Labor = 1,
        Equipment = 2,
        InstalledMaterial = 3,
        Supply = 4,
        Unique = 5,
        InstalledEquipment = 6,
        RentedEquipment = 7,
        CostItemAssembly = 100,
        CostItemAssemblyStandardTable = 101
    }
}
