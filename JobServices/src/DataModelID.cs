namespace TalvoNix.JobServices
{
	/// <summary>The tables of the data model by what they hold (BusinessObjectManager.GetFactory takes them).</summary>
	public static class DataModelID
	{
		public const string Resources = "Resources";
		/// <summary>The resources' employment (utilization) in the cost items.</summary>
		public const string EmploymentCosts = "ResourceEmployments";
	}
}
