using System;
using TalvoNix.DataAccess;

namespace TalvoNix.JobServices
{
	public partial class Filter : ICloneable
	{
		/// <summary>A filter of the same conditions (a caller may add to it without changing this one).</summary>
		public object Clone()
		{
			Filter clone = new Filter();
			clone.AddFilter(this);
			return clone;
		}

		/// <summary>Adds the other filter's conditions; its first condition is joined to these by And.</summary>
		public void AddFilter(Filter filter)
		{
			bool isFirst = true;
			foreach (Condition condition in filter.Conditions)
			{
				Condition.BooleanType booleanType = (isFirst && Conditions.Count > 0 && condition.Boolean == Condition.BooleanType.None ? Condition.BooleanType.And : condition.Boolean);
				AddCondition(condition.FieldName, condition.Operator, booleanType, condition.FilterValue);
				isFirst = false;
			}
		}
	}
}
