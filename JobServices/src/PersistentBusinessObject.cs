namespace TalvoNix.JobServices
{
	/// <summary>
	/// Sizes (in bytes) of the stored column types that [DatabaseColumn] declarations name.
	/// </summary>
	public abstract class PersistentBusinessObject
	{
		public const int SIZE_GUID = 16;
		public const int SIZE_FLOAT64 = 8;
	}
}
