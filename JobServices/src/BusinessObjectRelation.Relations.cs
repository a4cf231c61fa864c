namespace TalvoNix.JobServices
{
	/// <summary>A relation between two factories' tables: the child rows whose column holds the parent's column value.</summary>
	public interface IRelation
	{
		string RelationName { get; }
		string ParentTableName { get; }
		string ParentColumnName { get; }
		string ChildTableName { get; }
		string ChildColumnName { get; }
	}

	public partial class BusinessObjectRelation : IRelation
	{
		public BusinessObjectRelation(string relationName, string parentTableName, string parentColumnName, string childTableName, string childColumnName)
			: this(childTableName, childColumnName)
		{
			RelationName = relationName;
			ParentTableName = parentTableName;
			ParentColumnName = parentColumnName;
		}

		public string RelationName { get; private set; }
		public string ParentTableName { get; private set; }
		public string ParentColumnName { get; private set; }
	}
}
