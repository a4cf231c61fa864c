namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// The resource types (ResourceTypes.Type) that actual resources stand for: an employee for labour,
	/// a machine for equipment, owned or rented.
	/// </summary>
	public enum PredefinedResourceTypes
	{
		Employee = LaborResource.ResourceTypeID,
		BaseMachine = 2,
		HeavyMachine = 7,
	}
}
