using TalvoNix.DataAccess;

namespace TalvoNix.JobServices
{
	public partial class Filter : System.ICloneable
	{
		/// <summary>Adds the other filter's conditions, the whole of them and-ed to the conditions before.</summary>
		public void AddFilter(Filter filter)
		{
			bool isFirst = true;
			foreach (Condition condition in filter.Conditions)
			{
				Condition added = AddCondition(condition.FieldName, condition.Operator, (isFirst ? Condition.BooleanType._And : condition.Boolean), condition.FilterValue);
				added.IsLiteral = condition.IsLiteral;
				isFirst = false;
			}
		}

		/// <summary>A filter of copies of the conditions.</summary>
		public object Clone()
		{
			Filter clone = new Filter();
			foreach (Condition condition in Conditions)
			{
				Condition added = clone.AddCondition(condition.FieldName, condition.Operator, condition.Boolean, condition.FilterValue);
				added.IsLiteral = condition.IsLiteral;
			}
			return clone;
		}
	}
}
