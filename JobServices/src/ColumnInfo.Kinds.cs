using System;
using System.Data;

namespace TalvoNix.JobServices
{
	public partial class ColumnInfo
	{
		/// <summary>The [DatabaseColumn] attribute that declares the column.</summary>
		public DatabaseColumnAttribute mDatabaseColumn
		{
			get { return mAttribute; }
		}

		/// <summary>A date column that shows the date alone (no time, no conversion to local time).</summary>
		public bool IsDateOnly
		{
			get { return mAttribute.IsDateOnly; }
		}

		/// <summary>A date column that shows the time of day alone.</summary>
		public bool IsTimeOnly
		{
			get { return mAttribute.IsTimeOnly; }
		}

		/// <summary>A floating-point number column.</summary>
		public bool IsFloat
		{
			get { return mAttribute.Type == SqlDbType.Float || mAttribute.Type == SqlDbType.Real; }
		}
	}
}

namespace TalvoNix.JobServices
{
	public partial class ColumnInfo
	{
		/// <summary>A column whose values are weights of a weighted quantity (ViewDependency.WeightedQuantity).</summary>
		public bool IsWeightedQuantity
		{
			get { return mViewDependency != null && mViewDependency.Dependency == ViewDependency.WeightedQuantity; }
		}
	}
}
