namespace TalvoNix.DataAccess
{
	/// <summary>One condition of a Filter: a column, how it compares, and the value.</summary>
	public class Condition
	{
		public enum OperatorType
		{
			EqualTo,
			Equal = EqualTo,
			eq = EqualTo,
			Equals = EqualTo,
			IsEqual = EqualTo,
			OrEqual,
			NotEqual,
			NotEquals = NotEqual,
			GreaterThan,
			Greater = GreaterThan,
			GREATER_THAN = GreaterThan,
			Contains,
			contains = Contains,
			Exists,
		}

		/// <summary>How a condition is joined to the ones before it.</summary>
		public enum BooleanType
		{
			None,
			And,
			_And = And,
			Or,
			Add = Or,
		}

		public BooleanType Boolean { get; internal set; }

		/// <summary>The filter value is compared as it is (e.g. a UID), not as text a user typed.</summary>
		public bool IsLiteral { get; set; }

		public Condition(string fieldName, OperatorType operatorType, object filterValue)
		{
			FieldName = fieldName;
			Operator = operatorType;
			FilterValue = filterValue;
		}

		public string FieldName { get; private set; }
		public OperatorType Operator { get; private set; }
		public object FilterValue { get; private set; }
	}
}
