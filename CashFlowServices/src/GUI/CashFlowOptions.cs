/*
 * Defines the series names and captions for a cash flow chart, and a serializable options object
 * that records which series, cost categories and resource charts are shown and in which colours.
 * New options take their defaults in the constructor. LoadPrevious reads the saved "Previous"
 * setting through OutputSettingUtils with a custom binder and falls back to defaults when nothing
 * comes back. After deserialization, UpgradeValues moves an older 16-colour layout into separate
 * category colour arrays. The binder maps stored type names onto types in this assembly so that
 * saved options can be read back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TalvoNix.UserInterface;
using System.Runtime.Serialization;


namespace TalvoNix.CashFlowServices.GUI
{
	/// <summary>
	/// GetCaption matches a series name against these fields by string equality, so a caller must
	/// pass the exact value.
	/// </summary>
	public static class SeriesNames
	{
		public static string EarnedCost = "Earned Cost";
		public static string EarnedRevenue = "Earned Revenue";
		public static string CashCost = "Cash Cost";
		public static string CashRevenue = "Cash Revenue";
		public static string CashFlow = "Cash Flow";
		public static string FinanceCost = "Finance Cost";
		public static string AsBuiltCost = "As-Built Cost";
		public static string PlannedCostToDate = "Planned Cost to Date";
		/// <summary>
		/// "CostCategory" is itself the start of the as-built and planned prefixes, so a StartsWith
		/// test on the earned prefix would also match those names.
		/// </summary>
		public static string CostCategoryEarnedPrefix = "CostCategory";
		public static string CostCategoryAsBuiltPrefix = "CostCategoryAsBuilt";
		public static string CostCategoryPlannedPrefix = "CostCategoryPlanned";
		public const string ResourceQuantitySeriesPrefix = "ResourceQuantity";
		public const string ResourceCostSeriesPrefix = "ResourceCost";
		public const string ResourceAsBuiltQuantitySeriesPrefix = "ResourceAsBuiltQuantity";
		public const string ResourceAsBuiltCostSeriesPrefix = "ResourceAsBuiltCost";
		public const string ResourcePlannedCostSeriesPrefix = "ResourcePlannedCost";


		/// <summary>
		/// Joins the category caption and UIContent.Cost with a single space between them.
		/// </summary>
		public static string GetEarnedCategoryCaption(JobServices.CostCategory category)
		{
			return String.Format("{0} {1}", category.Caption, UserInterface.UIContent.Cost);
		}

		/// <summary>
		/// The earned category caption fills placeholder {0} of the as-built format text.
		/// GetPlannedCategoryCaption below does the same with the planned format.
		/// </summary>
		public static string GetAsBuiltCategoryCaption(JobServices.CostCategory category)
		{
			return String.Format(UIContent.CashFlowCaptionAsBuilt, GetEarnedCategoryCaption(category));
		}

		public static string GetPlannedCategoryCaption(JobServices.CostCategory category)
		{
			return String.Format(UIContent.CashFlowCaptionPlanned, GetEarnedCategoryCaption(category));
		}

		/// <summary>
		/// Earned, as-built and planned captions come from field captions on the item factories.
		/// The cash captions reuse the earned caption and add a suffix. Any other name throws
		/// ArgumentOutOfRangeException, and that includes the category and resource prefixed names.
		/// </summary>
		public static string GetCaption(string seriesName)
		{
			if (seriesName == EarnedCost)
			{
				return CleanCaption(CostItemServices.CostItemFactory.GetFactory().GetCaption("TotalCost"));
			}
			else if (seriesName == EarnedRevenue)
			{
				return CleanCaption(PayItemServices.PayItemFactory.GetFactory().GetCaption("TotalPrice"));
			}
			else if (seriesName == CashCost)
			{
				// Recurses one level. CashCost resolves the EarnedCost caption from the factory,
				// then appends the cash suffix.
				return SeriesNames.GetCaption(EarnedCost) + UIContent.CashFlowCaptionCashSuffix;
			}
			else if (seriesName == CashRevenue)
			{
				return SeriesNames.GetCaption(EarnedRevenue) + UIContent.CashFlowCaptionCashSuffix;
			}
			else if (seriesName == CashFlow)
			{
				return UIContent.CashFlowCaptionCashFlow;
			}
			else if (seriesName == FinanceCost)
			{
				return UIContent.CashFlowCaptionFinanceCost;
			}
			else if (seriesName == AsBuiltCost)
			{
				return CleanCaption(JobProgressServices.ProgressItemFactory.GetFactory().GetCaption("TotalCostActual"));
			}
			else if (seriesName == PlannedCostToDate)
			{
				return CleanCaption(JobProgressServices.ProgressItemFactory.GetFactory().GetCaption("TotalCostPlannedToDate"));
			}
			throw new ArgumentOutOfRangeException("seriesName");
		}

		/// <summary>
		/// Returns its input unchanged, so every factory caption passes through exactly as read.
		/// </summary>
		private static string CleanCaption(string rawCaption)
		{
			return rawCaption;
		}
	}

	[Serializable]
	public class CashFlowOptions
	{

		public const string SettingName = "Cash Flow";
		public const string DefaultSettingName = "Default";
		public const string PreviousSettingName = "Previous";

		public bool UseCustomTitle;
		public string CustomTitle;
		public int PeriodType;
		public bool EarnedRevenue;
		public bool EarnedCost;
		public bool CashRevenue;
		public bool CashCost;
		public bool CashFlow;
		public bool FinanceCost;
		public bool AsBuiltCost;
		public bool PlannedCostToDate;
		public Color[] SeriesColors;
		/// <summary>
		/// Each of the three category flag arrays has 10 entries, one per index of the matching
		/// category colour array.
		/// </summary>
		public bool[] CategoryOptions;
		public Color[] CategoryColors;
		public bool[] CategoryOptionsAsBuilt;
		public Color[] CategoryColorsAsBuilt;
		public bool[] CategoryOptionsPlanned;
		public Color[] CategoryColorsPlanned;
		public bool Resources;
		public string ResourceGroupFieldName;
		public List<ResourceGroupInfo> SelectedResourceGroups;
		public bool ResourcesFromLibrary;
		/// <summary>
		/// These four fields hold ChartType values stored as ints.
		/// </summary>
		public int ChartTypeResourceQuantity;
		public int ChartTypeResourceCost;
		public int ChartTypeResourceAsBuiltQuantity;
		public int ChartTypeResourceAsBuiltCost;
		public int[] CustomColors; //for color palette colors

		public CashFlowOptions()
			: base()
		{
			// Eight slots are allocated, matching the entries 0 to 7 that LoadDefaultColors fills.
			SeriesColors = new Color[8];
			SelectedResourceGroups = new List<ResourceGroupInfo>();
			// Must come after both allocations above. LoadDefaultColors writes SeriesColors[0..7]
			// and LoadDefaults clears the list, so calling it first would throw
			// NullReferenceException.
			LoadDefaults();
		}

		public static CashFlowOptions LoadPrevious()
		{
			CashFlowOptions options = (CashFlowOptions)OutputSettingUtils.LoadSettingsObject(CashFlowOptions.SettingName, CashFlowOptions.PreviousSettingName, typeof(CashFlowOptions), new CashFlowSerializationBinder());
			// A null result from the settings store yields a fresh object with the default values.
			if (options == null)
			{
				options = new CashFlowOptions();
			}
			return options;
		}

		private void LoadDefaults()
		{
			UseCustomTitle = false;
			CustomTitle = "";
			PeriodType = 0;
			EarnedRevenue = true;
			EarnedCost = true;
			CashRevenue = true;
			CashCost = true;
			CashFlow = true;
			FinanceCost = true;
			AsBuiltCost = false;
			PlannedCostToDate = false;

			// All category flags start false, so no category series is selected until one is
			// chosen.
			CategoryOptions = new bool[10];
			CategoryOptionsAsBuilt = new bool[10];
			CategoryOptionsPlanned = new bool[10];

			LoadDefaultColors();

			Resources = false;
			ResourceGroupFieldName = null;
			SelectedResourceGroups.Clear();
			ChartTypeResourceQuantity = (int)ChartType.None;
			ChartTypeResourceCost = (int)ChartType.None;
			ChartTypeResourceAsBuiltQuantity = (int)ChartType.None;
			ChartTypeResourceAsBuiltCost = (int)ChartType.None;
			CustomColors = null;
		}

		/// <summary>
		/// Writes into the existing SeriesColors array, so that array needs at least 8 entries. It
		/// replaces the three category colour arrays and leaves every flag unchanged.
		/// </summary>
		public void LoadDefaultColors()
		{
			SeriesColors[0] = Color.FromArgb(255, 0, 0);
			SeriesColors[1] = Color.FromArgb(0, 128, 0);
			SeriesColors[2] = Color.FromArgb(255, 0, 0);
			SeriesColors[3] = Color.FromArgb(0, 128, 0);
			SeriesColors[4] = Color.FromArgb(211, 211, 211);
			SeriesColors[5] = Color.FromArgb(0, 0, 255);
			SeriesColors[6] = Color.FromArgb(0, 0, 0);
			SeriesColors[7] = Color.FromArgb(0, 0, 0);

			CategoryColors = new Color[10];
			CategoryColors[0] = Color.FromArgb(0, 0, 0);
			CategoryColors[1] = Color.FromArgb(188, 191, 79);
			CategoryColors[2] = Color.FromArgb(112, 223, 0);
			CategoryColors[3] = Color.FromArgb(255, 9, 255);
			CategoryColors[4] = Color.FromArgb(128, 128, 64);
			CategoryColors[5] = Color.FromArgb(255, 128, 0);
			CategoryColors[6] = Color.FromArgb(255, 224, 192);
			CategoryColors[7] = Color.FromArgb(0, 128, 128);
			CategoryColors[8] = Color.FromArgb(145, 255, 255);
			CategoryColors[9] = Color.FromArgb(149, 149, 255);
			// Copying through a List gives the as-built and planned arrays their own storage.
			// Color is a struct, so changing an entry in one array does not affect the others.
			CategoryColorsAsBuilt = new List<Color>(CategoryColors).ToArray();
			CategoryColorsPlanned = new List<Color>(CategoryColors).ToArray();
		}

		/// <summary>
		/// The numeric values are what the int chart-type fields hold. Renumbering them would
		/// change what existing saved settings mean.
		/// </summary>
		public enum ChartType
		{
			None = 0,
			Line = 1,
			Column = 2,
			StackedArea = 3,
			StackedColumn = 4,
		};

		/// <summary>
		/// Runs after the formatter has filled the fields, so it sees the stored array lengths.
		/// </summary>
		[OnDeserialized()]
		internal void UpgradeValues(StreamingContext context)
		{
			// Only an older layout kept 16 series colours; the constructor allocates 8, so this
			// branch only runs for old saved data.
			if ((SeriesColors != null) && (SeriesColors.Length == 16))
			{
				//category colors and arrays were added
				CategoryColors = new Color[10];
				CategoryColorsAsBuilt = new Color[10];
				CategoryColorsPlanned = new Color[10];
				// Old slots 6..15 become category colours 0..9. For example, SeriesColors[6] goes
				// to CategoryColors[0] and SeriesColors[15] goes to CategoryColors[9].
				for (int i = 0; i < CategoryColors.Length; i++)
				{
					CategoryColors[i] = SeriesColors[6 + i];
					CategoryColorsAsBuilt[i] = CategoryColors[i];
					CategoryColorsPlanned[i] = CategoryColors[i];
				}
				// Slots 6 and 7 held category colours, so they are reset to black. The array keeps
				// its length of 16.
				SeriesColors[6] = Color.FromArgb(0, 0, 0);
				SeriesColors[7] = Color.FromArgb(0, 0, 0);
				// Upgraded data gets all category flags switched off.
				CategoryOptions = new bool[10];
				CategoryOptionsAsBuilt = new bool[10];
				CategoryOptionsPlanned = new bool[10];
			}
		}

	}

	//this is used to locate a serialized CashFlow options
	public class CashFlowSerializationBinder : SerializationBinder
	{
		/// <summary>
		/// Takes one of three routes for names containing "TalvoNix": a plain name, a name ending
		/// in "]" that mentions ResourceGroupInfo, or anything else, which falls through.
		/// </summary>
		public override Type BindToType(string assemblyName,
			string typeName)
		{
			if (typeName.IndexOf("TalvoNix") >= 0)
			{
				Type currentType = typeof(CashFlowOptions);
				if (!typeName.EndsWith("]"))
				{
					// Keeps only the text after the last dot, so "A.B.CashFlowOptions" becomes
					// "CashFlowOptions". The first type in the assembly with that short name wins,
					// whatever its namespace.
					string name = typeName.Substring(typeName.LastIndexOf(".") + 1);
					foreach (Type type in currentType.Assembly.GetTypes())
					{
						if (type.Name == name)
						{
							return type;
						}
					}
				}
				else if (typeName.Contains("ResourceGroupInfo"))
				{
					// Names ending in "]", such as generic type names, that mention
					// ResourceGroupInfo have "PayItemServices" rewritten to "CashFlowServices".
					// The type is then resolved with the supplied assembly name. Other such names
					// go on to the general lookup below.
					return Type.GetType(String.Format("{0}, {1}", typeName.Replace("PayItemServices", "CashFlowServices"), assemblyName));
				}
			}

			// Names without "TalvoNix", and short names that match nothing in this assembly, fall
			// through to normal resolution.
			return Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
		}
	}

}
