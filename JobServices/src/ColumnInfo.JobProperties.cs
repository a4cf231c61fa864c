namespace TalvoNix.JobServices
{
	public partial class ColumnInfo
	{
		/// <summary>True for a number column, whose values are shown with a decimal precision and field format.</summary>
		public bool IsFormatable
		{
			get { return mDotNetType == typeof(double) || mAttribute.FieldFormat != default(UserInterface.FieldFormat); }
		}

		/// <summary>True when the column's values are picked from the values its factory offers (GetPredefinedValues).</summary>
		public bool UsePredefinedValues
		{
			get { return mAttribute.UsePredefinedValues; }
		}
	}
}
