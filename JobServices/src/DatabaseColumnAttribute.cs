using System;
using System.Data;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Marks a business-object property as a column of its factory's table. IsDatabaseColumn = false
	/// makes a computed column that is not stored.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class DatabaseColumnAttribute : Attribute
	{
		public DatabaseColumnAttribute(string name, SqlDbType type, int size)
		{
			Name = name;
			Type = type;
			Size = size;
		}

		public string Name { get; private set; }
		public SqlDbType Type { get; private set; }
		public int Size { get; private set; }

		/// <summary>Position of the column among the columns shown to users; -1 hides it.</summary>
		public float HumanReadableIndex { get; set; } = -1f;
		public bool IsDatabaseColumn { get; set; } = true;
		public bool IsReadOnly { get; set; }
		public FixedColumn Fixed { get; set; }
		/// <summary>Full type name of the factory whose objects the column's Guid refers to.</summary>
		public string FactoryName { get; set; }
		public bool IsNullAllowed { get; set; } = true;
		public bool IsUnitOfMeasureColumn { get; set; }
		public bool IsCurrencyColumn { get; set; }
		public bool IsUnique { get; set; }
		public bool IsUniqueDescriptor { get; set; }
		public bool IsMulticolumnUniqueField { get; set; }
		public bool IsDisplayField { get; set; }
		public bool IsDisplayedInLookUpEdit { get; set; } = true;
		public bool IsHyperlinkingAllowed { get; set; }
		public DecimalPrecision DecimalPrecision { get; set; }
		public string SummaryFormat { get; set; }
		public string EnablingProperty { get; set; }
		/// <summary>The referenced object owns this one: deleting it deletes this one.</summary>
		public bool IsOwner { get; set; }
		public bool IsMainRelation { get; set; }
		public bool IsDateDefaultNow { get; set; }
		public string PickRegisterImageName { get; set; }
		public bool IsPickSettingColumnValue { get; set; }
		public bool UseMemoEditor { get; set; }
	}

	/// <summary>
	/// Marks a column whose shown value depends on the view (unit of measure, weighted quantity).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class ViewDependentColumnAttribute : Attribute
	{
		public ViewDependentColumnAttribute(string name, ViewDependency dependency)
		{
			Name = name;
			Dependency = dependency;
		}

		public string Name { get; private set; }
		public ViewDependency Dependency { get; private set; }
	}

	public enum ViewDependency
	{
		UnitOfMeasure,
		WeightedQuantity,
	}

	public enum ViewDependentValueType
	{
		StoredValue,
		Displayed,
		WeightedQuantity,
	}

	/// <summary>Where a column's new value comes from.</summary>
	public enum InputSource
	{
		Script,
		Imported,
		User,
	}

	/// <summary>How a grid keeps a column in place.</summary>
	public enum FixedColumn
	{
		True = 1,
		Left,
		Sortable,
		FixedAfter,
	}

	/// <summary>Display attributes of a cell; values combine.</summary>
	[Flags]
	public enum DisplayStyle
	{
		None = 0,
		BoldFont = 0x1,
		IsBoldFont = BoldFont,
		Heading3 = 0x2,
		QuantityEntryWarning = 0x4,
		BackColorLegLevel1 = 0x10,
		BackColorLegLevel2 = 0x20,
		BackColorLegLevel3 = 0x40,
		BackColorLegLevel4 = 0x80,
		BackColorLegLevel5 = 0x100,
		ForeColorGrouping1 = 0x1000,
		ForeColorGrouping2 = 0x2000,
		ForeColorGrouping3 = 0x4000,
		ForeColorGrouping4 = 0x8000,
		ForeColorGrouping5 = 0x10000,
		ForecolorBlack = 0x100000,
		ForecolorRed = 0x200000,
		ForecolorBlue = 0x400000,
		ForecolorCyan = 0x800000,
		ForecolorGreen = 0x1000000,
	}
}
