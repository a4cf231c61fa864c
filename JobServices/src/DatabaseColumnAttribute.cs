using System;
using System.Data;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Marks a business-object property as a column of its factory's table. IsDatabaseColumn = false
	/// makes a computed column that is not stored.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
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
		public FieldFormat FieldFormat { get; set; }
		/// <summary>Full type name of the factory whose column gives this column's caption.</summary>
		public string CaptionFactoryName { get; set; }
		public string CaptionColumnName { get; set; }
		public bool IsCaptionDynamic { get; set; }
		/// <summary>More than 0 expands the column "_Name@" into "_Name@0" .. "_Name@N-1".</summary>
		public int NumberOfIndices { get; set; }
		public bool IsEnumeration { get; set; }
		public bool IsCloneable { get; set; } = true;
		public bool IsLocalized { get; set; }
		public bool IsPlaceholder { get; set; }
		public bool IsViewContextRequired { get; set; }
		public bool IsExcelLinkingAllowed { get; set; } = true;
		public bool IsDefaultSearchColumn { get; set; }
		public bool IsAllCaps { get; set; }
		public bool UsePredefinedValues { get; set; }
		public bool UniqueAppliesToLibrary { get; set; } = true;
		public bool OverrideFixed { get; set; } = true;
		public bool IsCustomPopup { get; set; }
		public bool UseLibraryJobInPickRegister { get; set; }
		public string DisplayColumnName { get; set; }
		public string LookUpEditDisplayColumnName { get; set; }
		public bool IsCustomSummary { get; set; }
		public bool UseDateTimeEditor { get; set; }
		public bool IsDateOnly { get; set; }
		public bool IsTimeOnly { get; set; }
		public bool IsDelta { get; set; }
	}

	/// <summary>
	/// Marks a column whose shown value depends on the view (unit of measure, weighted quantity).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public class ViewDependentColumnAttribute : Attribute
	{
		public ViewDependentColumnAttribute(string name, ViewDependency dependency)
		{
			Name = name;
			Dependency = dependency;
		}

		public string Name { get; private set; }
		public ViewDependency Dependency { get; private set; }
		public bool IsUnitValue { get; set; }
		public int NumberOfIndices { get; set; }
	}

	public enum ViewDependency
	{
		UnitOfMeasure,
		WeightedQuantity,
		Currency,
		CurrencyDependent = Currency,
		CalculationRequired,
		Upper,
		Lower,
		Session,
		FuelType,
		ViewTimeSpan,
		Value,
		UnitValue,
		IsCurrencyDependent = Currency,
		ViewCurrency = Currency,
		IsUnitOfMeasureDependent = UnitOfMeasure,
		Hidden,
		ProductionModelViewKey,
		ShowSidewalkColumn,
		CurrentBudget,
		TotalCost,
		OriginalDataDependent,
		ViewAndIsViewUnit,
		ViewAndNotIsViewUnit,
		UIOnly,
		NonClaimView,
		ForecastDataDependent,
		ClassViewUnitAndCurrency,
		PaymentStatus_ViewRevenue,
		PaymentStatus_ViewQuantities,
		Jobwise,
		Job,
		IsUnitOfMeasureAndCurrencyDependent,
		StoredValue,
		UnitCost,
		TotalQuantityComplete,
		Quantity,
		DisplayValue,
		QuantityCurrency,
		IsDelta,
		Cost,
		Accounting,
	}

	public enum ViewDependentValueType
	{
		StoredValue,
		Displayed,
		WeightedQuantity,
		DisplayValue = Displayed,
		StoredValueInStoredUnit = StoredValue,
		ValueInDefaultUnit = StoredValue,
		TypeInternal = StoredValue,
		Default = StoredValue,
		OriginalValue = StoredValue,
		Money,
		Cost = Money,
		Accounting = Money,
		HideUnits,
		Physical,
		Tentative,
		TotalUnit,
		Unit,
		Storage = StoredValue,
		None = StoredValue,
		Value = StoredValue,
		UnitOfMeasure = Unit,
		Amount = Money,
		Rate,
		Quantity,
	}

	/// <summary>Where a column's new value comes from.</summary>
	public enum InputSource
	{
		Script,
		Imported,
		User,
		Import = Imported,
		UserInterface = User,
		Local = Script,
	}

	/// <summary>How a grid keeps a column in place.</summary>
	public enum FixedColumn
	{
		True = 1,
		Left,
		Sortable,
		FixedAfter,
		Yes = True,
		Row,
		FixedWithAutoAssignment,
		Fixed1 = True,
		Always = True,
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
		Editable = 0x8,
		IsInactiveSummaryColumn = 0x200,
		IsLookUpDisplayField = 0x400,
		Warning = 0x800,
		Italic = 0x20000,
		LongText = 0x40000,
		ReadOnly = 0x80000,
		Strikethrough = 0x2000000,
		Strikeout = Strikethrough,
		Strike = Strikethrough,
		Cross = Strikethrough,
		Gray = 0x4000000,
		Inactive = Gray,
		GrayBackground = Gray,
		Grayed = Gray,
	}
}
