using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	public partial class ColumnInfo
	{
		/// <summary>The text a look-up of the column shows for no value; null for the look-up's own.</summary>
		public string LookupNullString { get; set; }

		/// <summary>The factory whose objects the column's Guid refers to; null for other columns.</summary>
		public BusinessObjectFactory Factory
		{
			get { return ReferencedFactory; }
		}

		/// <summary>True when the column holds a view-dependent value (Quantity, UnitQuantity).</summary>
		public bool mIsViewDependentValue
		{
			get { return IsViewDependent; }
		}

		/// <summary>True when the column may hold no value.</summary>
		public bool IsNullAllowed
		{
			get { return mAttribute.IsNullAllowed; }
		}

		public DecimalPrecision DecimalPrecision
		{
			get { return mAttribute.DecimalPrecision; }
		}

		public FieldFormat FieldFormat
		{
			get { return mAttribute.FieldFormat; }
		}

		/// <summary>True when no one may type into the column in the job.</summary>
		public bool IsReadOnly(Job job)
		{
			return mAttribute.IsReadOnly || (mProperty != null && !mProperty.CanWrite);
		}
	}
}
