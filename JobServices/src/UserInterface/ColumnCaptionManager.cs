using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>The captions of the columns of the factories' tables.</summary>
	public static class ColumnCaptionManager
	{
		/// <summary>
		/// The caption of the column of the table (as text to show); the column name when the table
		/// has no factory or the factory no such column.
		/// </summary>
		public static string GetColumnCaption(string tableName, string columnName)
		{
			BusinessObjectFactory factory = BusinessObjectManager.Instance.GetFactory(tableName);
			ColumnInfo info = (factory == null ? null : factory.GetColumnInfo(columnName));
			return (info == null || info.CleanCaption == null ? columnName : info.CleanCaption);
		}
	}
}
