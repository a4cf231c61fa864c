namespace TalvoNix.JobServices
{
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>The column's caption (as any job shows it).</summary>
		public string GetCaption(string columnName)
		{
			return GetCaption(null, columnName);
		}
	}
}
