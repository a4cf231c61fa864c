using System;
using System.Data;
using System.Reflection;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// One column of a factory's table, read from a [DatabaseColumn] property of the prototype.
	/// </summary>
	public partial class ColumnInfo
	{
		public string mColumnName;
		public string mCaption;
		/// <summary>Index of the column in a business object's column values.</summary>
		public int mColumnIndex;
		/// <summary>.NET type of the stored value.</summary>
		public Type mDotNetType;
		public bool mIsUnitOfMeasureDependentColumn;
		public bool mIsCurrencyDependentColumn;

		/// <summary>Index of an expanded column ("_Name@i") within its property; -1 for other columns.</summary>
		public int mIndex = -1;
		internal PropertyInfo mProperty;
		/// <summary>The GetX(int index) method of a column declared on a method; null for property columns.</summary>
		public MethodInfo mGetMethodInfo;
		internal DatabaseColumnAttribute mAttribute;
		internal ViewDependentColumnAttribute mViewDependency;

		internal ColumnInfo(PropertyInfo property, DatabaseColumnAttribute attribute, ViewDependentColumnAttribute viewDependency, int index)
		{
			mProperty = property;
			mAttribute = attribute;
			mViewDependency = viewDependency;
			mColumnName = attribute.Name;
			mCaption = attribute.Name;
			mColumnIndex = index;
			mDotNetType = GetDotNetType(attribute.Type);
			mIsUnitOfMeasureDependentColumn = (viewDependency != null);
		}

		/// <summary>Column i of a property whose attribute gives NumberOfIndices: named "_Name@i".</summary>
		internal ColumnInfo(PropertyInfo property, DatabaseColumnAttribute attribute, ViewDependentColumnAttribute viewDependency, int index, int indexInProperty)
			: this(property, attribute, viewDependency, index)
		{
			mIndex = indexInProperty;
			mColumnName = attribute.Name + indexInProperty;
			mCaption = mColumnName;
		}

		/// <summary>Column i of a GetX(int index) method whose attribute gives NumberOfIndices: named "_Name@i".</summary>
		internal ColumnInfo(MethodInfo getMethod, DatabaseColumnAttribute attribute, ViewDependentColumnAttribute viewDependency, int index, int indexInProperty)
			: this((PropertyInfo)null, attribute, viewDependency, index, indexInProperty)
		{
			mGetMethodInfo = getMethod;
		}

		/// <summary>The column's value as the business object's property (or GetX method) gives it.</summary>
		public object GetPropertyFromBusinessObject(BusinessObject businessObject)
		{
			return businessObject.GetPropertyValue(this);
		}

		/// <summary>The value of index of the column's GetX(int index) method; the property's value for property columns.</summary>
		public object GetPropertyFromBusinessObject(BusinessObject businessObject, int index)
		{
			return (mGetMethodInfo == null ? businessObject.GetPropertyValue(this) : mGetMethodInfo.Invoke(businessObject, new object[] { index }));
		}

		/// <summary>Sets the column through the business object's property, so the property's rules apply.</summary>
		public void SetPropertyOnBusinessObject(BusinessObject businessObject, object value)
		{
			businessObject.SetColumnValue(mColumnName, value, mIndex, false, false);
		}

		/// <summary>The caption as text to show: without the '&amp;' of a menu accelerator.</summary>
		public string CleanCaption
		{
			get { return (mCaption == null ? null : mCaption.Replace("&", String.Empty)); }
		}

		public bool IsDatabaseColumn
		{
			get { return mAttribute.IsDatabaseColumn; }
		}

		public bool IsOwner
		{
			get { return mAttribute.IsOwner; }
		}

		/// <summary>The factory whose objects the column's Guid refers to; null for other columns.</summary>
		public BusinessObjectFactory ReferencedFactory
		{
			get { return (mAttribute.FactoryName == null ? null : BusinessObjectManager.Instance.GetFactoryByTypeName(mAttribute.FactoryName)); }
		}

		/// <summary>True for the column that names an object to the user (e.g. its code).</summary>
		public bool IsDisplayField
		{
			get { return mAttribute.IsDisplayField; }
		}

		public bool IsUnique
		{
			get { return mAttribute.IsUnique; }
		}

		public float HumanReadableIndex
		{
			get { return mAttribute.HumanReadableIndex; }
		}

		public string SummaryFormat
		{
			get { return mAttribute.SummaryFormat; }
		}

		internal bool IsViewDependent
		{
			get { return mViewDependency != null; }
		}

		/// <summary>
		/// The type a DataTable column of this SQL type holds.
		/// </summary>
		internal static Type GetDotNetType(SqlDbType type)
		{
			switch (type)
			{
				case SqlDbType.UniqueIdentifier:
					return typeof(Guid);
				case SqlDbType.Bit:
					return typeof(bool);
				case SqlDbType.Int:
					return typeof(int);
				case SqlDbType.SmallInt:
					return typeof(short);
				case SqlDbType.TinyInt:
					return typeof(byte);
				case SqlDbType.BigInt:
					return typeof(long);
				case SqlDbType.Float:
					return typeof(double);
				case SqlDbType.Real:
					return typeof(float);
				case SqlDbType.Decimal:
				case SqlDbType.Money:
					return typeof(decimal);
				case SqlDbType.DateTime:
				case SqlDbType.SmallDateTime:
				case SqlDbType.Date:
					return typeof(DateTime);
				case SqlDbType.Image:
				case SqlDbType.VarBinary:
				case SqlDbType.Binary:
					return typeof(byte[]);
				default:
					return typeof(string);
			}
		}
	}
}
