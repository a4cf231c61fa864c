using System;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// A leg of the cost breakdown is a cost item with the items above and below it. Job tracking
	/// records as-built costs and progress on one item of each leg, as its AllowAsBuiltChoiceId says.
	/// </summary>
	public partial class CostItem
	{
		/// <summary>The separator of the levels of a WBS code ("1.2.3").</summary>
		private const string kWbsCodeSeparator = ".";

		/// <summary>True when the recorded choice fits in the allowed one (no costs or progress it does not allow).</summary>
		public static bool IsValid(AllowAsBuiltChoices allowedChoice, AllowAsBuiltChoices recordedChoice)
		{
			return (recordedChoice & ~allowedChoice) == 0;
		}

		/// <summary>True when one WBS code is the other or lies above or below it ("1.2" and "1.2.5").</summary>
		public static bool IsSameLeg(string wbsCode, string otherWbsCode)
		{
			if (wbsCode == null || otherWbsCode == null)
			{
				return false;
			}
			if (wbsCode == otherWbsCode)
			{
				return true;
			}
			string shorter = (wbsCode.Length < otherWbsCode.Length ? wbsCode : otherWbsCode);
			string longer = (wbsCode.Length < otherWbsCode.Length ? otherWbsCode : wbsCode);
			return longer.StartsWith(shorter + kWbsCodeSeparator, StringComparison.Ordinal);
		}

		/// <summary>True when this item is an ancestor of the other.</summary>
		public bool IsAbove(CostItem other)
		{
			return other != null && other.IsBelow(this);
		}

		/// <summary>True when this item is a descendant of the other.</summary>
		public bool IsBelow(CostItem other)
		{
			if (other == null)
			{
				return false;
			}
			for (BusinessObject parent = Parent; parent != null; parent = parent.Parent)
			{
				if (parent == other)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>True when the other item is this one, above it or below it.</summary>
		public bool IsSameLeg(CostItem other)
		{
			return other != null && (other == this || IsAbove(other) || IsBelow(other));
		}

		public bool IsSameLeg(ITrackable other)
		{
			return IsSameLeg(other as CostItem);
		}

		public bool IsAllowedAsBuiltCosts
		{
			get { return (((AllowAsBuiltChoices)AllowAsBuiltChoiceId) & AllowAsBuiltChoices.CostsOnly) != 0; }
		}

		public bool IsAllowedAsBuiltProgress
		{
			get { return (((AllowAsBuiltChoices)AllowAsBuiltChoiceId) & AllowAsBuiltChoices.ProgressOnly) != 0; }
		}

		/// <summary>True when an item above this one may record as-built costs.</summary>
		public bool IsAllowedAsBuiltCostsParent
		{
			get
			{
				CostItem parent = Parent as CostItem;
				return parent != null && (parent.IsAllowedAsBuiltCosts || parent.IsAllowedAsBuiltCostsParent);
			}
		}

		/// <summary>True when an item above this one may record as-built progress.</summary>
		public bool IsAllowedAsBuiltProgressParent
		{
			get
			{
				CostItem parent = Parent as CostItem;
				return parent != null && (parent.IsAllowedAsBuiltProgress || parent.IsAllowedAsBuiltProgressParent);
			}
		}
	}
}

namespace TalvoNix.CostItemServices
{
	using System.Collections.Generic;

	public partial class CostItem
	{
		/// <summary>The items among the given ones whose WBS code is in this item's leg (IsSameLeg); this item itself only with includeSelf.</summary>
		public IEnumerable<CostItem> GetSameLeg(IEnumerable<CostItem> costItems, bool includeSelf)
		{
			string wbsCode = WbsCode;
			if (wbsCode == null)
			{
				yield break;
			}
			foreach (CostItem item in costItems)
			{
				if (item != this ? IsSameLeg(wbsCode, item.WbsCode) : includeSelf)
				{
					yield return item;
				}
			}
		}
	}
}
