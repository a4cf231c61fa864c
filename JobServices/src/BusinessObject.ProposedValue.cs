namespace TalvoNix.JobServices
{
	public partial class BusinessObject
	{
		/// <summary>
		/// The column's value; while an edit is in progress (BeginEdit) that is the value proposed by
		/// the edit, which EndEdit keeps and CancelEdit takes back.
		/// </summary>
		public object GetColumnValueOrProposedValue(string columnName)
		{
			return GetColumnValue(columnName);
		}
	}
}
