using System;
using System.Collections.Generic;
using System.Linq;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A cost category in the hierarchy of the product's cost categories: a parent's cost is the
	/// sum of its children's; Other is the child that takes what is set on the parent itself.
	/// </summary>
	public partial class CostCategory
	{
		private readonly List<CostCategory> mChildren = new List<CostCategory>();

		public int UID { get; internal set; }

		/// <summary>The category this one sums into; null at the top.</summary>
		public CostCategory Parent { get; internal set; }

		/// <summary>The child that takes a cost set on this category; null when it has none.</summary>
		public CostCategory Other { get; internal set; }

		public IList<CostCategory> Children
		{
			get { return mChildren; }
		}

		public bool HasChildren
		{
			get { return mChildren.Count > 0; }
		}
	}

	/// <summary>
	/// A value that drives the costs of a resource (a consumption, a flag, a reference), held per
	/// wage scale in the columns _DeterminantAmount@, _DeterminantBool@ or _DeterminantGuid@ of its
	/// index.
	/// </summary>
	public class Determinant
	{
		public enum DataType
		{
			Double,
			Bool,
			Guid,
		}

		public Determinant(int uid, int index, string name, DataType dataValueType)
		{
			UID = uid;
			Index = index;
			Name = name;
			DataValueType = dataValueType;
		}

		public int UID { get; private set; }
		public int Index { get; private set; }
		public string Name { get; private set; }
		public DataType DataValueType { get; private set; }

		/// <summary>The cost category the determinant drives; null when it drives none.</summary>
		public CostCategory Parent { get; internal set; }
	}

	public static partial class CostCategoryManager
	{
		private static readonly List<Determinant> mAmountDeterminants = new List<Determinant>();
		private static readonly List<Determinant> mBoolDeterminants = new List<Determinant>();
		private static readonly List<Determinant> mGuidDeterminants = new List<Determinant>();

		/// <summary>Raised when the cost categories and determinants have been (re)loaded.</summary>
		public static event EventHandler CostCategoriesLoaded;

		public static IList<CostCategory> CostCategories
		{
			get { return mCostCategories; }
		}

		public static int NumberOfCostCategories
		{
			get { return mCostCategories.Count; }
		}

		public static int NumberOfAmountDeterminants
		{
			get { return mAmountDeterminants.Count; }
		}

		public static int NumberOfBoolDeterminants
		{
			get { return mBoolDeterminants.Count; }
		}

		public static int NumberOfGuidDeterminants
		{
			get { return mGuidDeterminants.Count; }
		}

		/// <summary>The index of each category's parent, by category index; -1 at the top.</summary>
		public static int[] CostHierarchy
		{
			get { return mCostCategories.OrderBy(c => c.Index).Select(c => (c.Parent == null ? -1 : c.Parent.Index)).ToArray(); }
		}

		/// <summary>The indices of the categories that have no children (those costs are set on).</summary>
		public static IEnumerable<int> ChildCostCategoryIndices
		{
			get { return mCostCategories.Where(c => !c.HasChildren).Select(c => c.Index).ToList(); }
		}

		/// <summary>The category of that name; null when there is none.</summary>
		public static CostCategory GetCostCategory(string name)
		{
			return mCostCategories.FirstOrDefault(c => c.Name == name);
		}

		/// <summary>The index of the category of that name; -1 when there is none.</summary>
		public static int GetCostCategoryIndex(string name)
		{
			CostCategory category = GetCostCategory(name);
			return (category == null ? -1 : category.Index);
		}

		public static CostCategory GetCostCategoryByUID(int uid)
		{
			return mCostCategories.FirstOrDefault(c => c.UID == uid);
		}

		public static Determinant GetDeterminantByUID(int uid)
		{
			return mAmountDeterminants.Concat(mBoolDeterminants).Concat(mGuidDeterminants).FirstOrDefault(d => d.UID == uid);
		}

		public static Determinant GetAmountDeterminant(int index)
		{
			return mAmountDeterminants.FirstOrDefault(d => d.Index == index);
		}

		/// <summary>The amount determinant of that name; null when there is none.</summary>
		public static Determinant GetAmountDeterminant(string name)
		{
			return mAmountDeterminants.FirstOrDefault(d => d.Name == name);
		}

		public static Determinant GetBoolDeterminant(int index)
		{
			return mBoolDeterminants.FirstOrDefault(d => d.Index == index);
		}

		public static Determinant GetBoolDeterminant(string name)
		{
			return mBoolDeterminants.FirstOrDefault(d => d.Name == name);
		}

		public static Determinant GetGuidDeterminant(int index)
		{
			return mGuidDeterminants.FirstOrDefault(d => d.Index == index);
		}

		public static Determinant GetGuidDeterminant(string name)
		{
			return mGuidDeterminants.FirstOrDefault(d => d.Name == name);
		}

		/// <summary>The cost columns of a cost family ("_Name@0" to "_Name@102"): one for each index a cost category may have.</summary>
		public const int kNumberOfCostColumns = 103;

		/// <summary>An array with a slot per cost column index.</summary>
		public static T[] CreateArray<T>()
		{
			return new T[kNumberOfCostColumns];
		}

		public static double[] CreateCostsArray()
		{
			return CreateArray<double>();
		}

		/// <summary>Sets every slot of the costs to zero, making the array (a slot per cost column index) when it has none or too few.</summary>
		public static void InitializeCostsArray(ref double[] costs)
		{
			if (costs == null || costs.Length != kNumberOfCostColumns)
			{
				costs = CreateCostsArray();
			}
			else
			{
				Array.Clear(costs, 0, costs.Length);
			}
		}

		/// <summary>
		/// Sums the costs of the categories without children into the summarized costs: each such
		/// category keeps its own cost, and every category above it adds it.
		/// </summary>
		public static void Summarize(double[] costs, double[] summarizedCosts)
		{
			Array.Clear(summarizedCosts, 0, summarizedCosts.Length);
			foreach (CostCategory category in mCostCategories)
			{
				if (!category.HasChildren)
				{
					for (CostCategory c = category; c != null; c = c.Parent)
					{
						summarizedCosts[c.Index] += costs[category.Index];
					}
				}
			}
		}
	}
}
