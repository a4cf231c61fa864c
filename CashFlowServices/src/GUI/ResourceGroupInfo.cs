/*
 * Builds a sorted list of groups for a cash-flow view, one group per distinct display value of a
 * chosen field, and counts which units of measure each group's resources use. GetResourceGroupList
 * gathers values from a job's employments and progress expenses, or from library resources, and
 * passes each to AddToTable. AddToTable merges values case-insensitively and records each
 * resource's unit. GetGroupUM then picks one unit for a set of groups and writes it into each
 * group. The unit object is not serialized, only its name, so UpdateForJob must re-resolve it
 * before DisplayedUnitOfMeasure is read again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TalvoNix.JobServices;
using TalvoNix.JobProgressServices;
using TalvoNix.ResourceServices;
using TalvoNix.CostItemServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using UIContent = TalvoNix.UserInterface.UIContent;
using UnitOfMeasure = TalvoNix.UnitConversionServices.UnitOfMeasure;
using System.Windows.Forms;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.CashFlowServices.GUI
{
	/// <summary>
	/// The chosen unit and UMCounts are excluded from serialization, so only UMName carries the
	/// unit across.
	/// </summary>
	[Serializable]
	public class ResourceGroupInfo : IComparable
	{
		public string DisplayValue;
		public Color QuantityColor;
		public Color CostColor;
		public Color AsBuiltQuantityColor;
		public Color AsBuiltCostColor;
		/// <summary>
		/// Primary sort key in CompareTo. It is set only when grouping by ResourceType and stays 0
		/// otherwise, so ordering then falls to DisplayValue.
		/// </summary>
		public int Sort;
		/// <summary>
		/// Name of the chosen unit. UpdateForJob turns it back into mUnitOfMeasure for a given job.
		/// </summary>
		public string UMName;
		
		[NonSerialized]
		private UnitOfMeasure mUnitOfMeasure;
		/// <summary>
		/// Returns null when no unit has been chosen, and CheckForUMConflict treats that as a
		/// conflict. The stored unit is returned when the view mode is Default or matches its
		/// measurement system. Otherwise its DefaultAlternate is returned.
		/// </summary>
		public UnitOfMeasure DisplayedUnitOfMeasure
		{
			get
			{
				if (mUnitOfMeasure == null)
				{
					return null;
				}
		
				UnitOfMeasureViewMode viewMode = BusinessObjectFactory.CurrentViewMode;
				if (viewMode == UnitOfMeasureViewMode.Default ||
					(viewMode == UnitOfMeasureViewMode.English && mUnitOfMeasure.MeasurementSystem.IsEnglish) ||
					(viewMode == UnitOfMeasureViewMode.Metric && mUnitOfMeasure.MeasurementSystem.IsMetric))
				{
					return mUnitOfMeasure;
				}
				else
				{
					return mUnitOfMeasure.DefaultAlternate;
				}
			}
		}
		
		/// <summary>
		/// Clears the name as well as the unit, so a later UpdateForJob leaves the unit null.
		/// </summary>
		public void SetUMNull()
		{
			mUnitOfMeasure = null;
			UMName = null;
		}
		
		/// <summary>
		/// Filled by AddUM with how many contributing resources used each unit. GetGroupUM sums
		/// these counts across groups.
		/// </summary>
		[NonSerialized]
		public Dictionary<UnitOfMeasure, UMCount> UMCounts = new Dictionary<UnitOfMeasure, UMCount>();
		
		public ResourceGroupInfo(string displayValue)
		{
			DisplayValue = displayValue;
		}
		
		/// <summary>
		/// Maps a resource type to its position in this table. For example, type 7 sorts at 2 and
		/// type 3 at 3. A type missing from the table gets -1 and sorts ahead of all others.
		/// </summary>
		private static int[] ResourceTypeSortOrder = { 1, 2, 7, 3, 6, 4, 5 };
		public static int GetResourceTypeSort(Resource resource)
		{
			return Array.IndexOf(ResourceTypeSortOrder, resource.ResourceType);
		}
		
		/// <summary>
		/// Orders by Sort, then by a culture-sensitive comparison of display values, with null
		/// treated as empty.
		/// </summary>
		public int CompareTo(object obj)
		{
			ResourceGroupInfo other = (ResourceGroupInfo) obj;
			int result = Sort.CompareTo(other.Sort);
			if (result == 0)
			{
				string thisString = DisplayValue ?? String.Empty;
				string otherString = other.DisplayValue ?? String.Empty;
				result = thisString.CompareTo(otherString);
			}
			
			return result;
		}
		
		/// <summary>
		/// Orders by Count descending, then by unit name ascending. After sorting, the first entry
		/// is the most-used unit; counts 5 and 3 put the 5 first.
		/// </summary>
		public class UMCount : IComparable
		{
			public UnitOfMeasure UM;
			public int Count;
			public UMCount(UnitOfMeasure um)
			{
				UM = um;
			}
			
			public int CompareTo(object obj)
			{
				UMCount other = (UMCount) obj;
				int result = other.Count.CompareTo(this.Count);
				if (result == 0)
				{
					result = UM.Name.CompareTo(other.UM.Name);
				}
				
				return result;
			}
		}
		
		public void AddUM(UnitOfMeasure um)
		{
			if (!UMCounts.ContainsKey(um))
			{
				UMCounts[um] = new UMCount(um);
			}
		
			UMCounts[um].Count++;
		}
		
		/// <summary>
		/// Resolves UMName against the given job; a null name gives a null unit.
		/// </summary>
		public void UpdateForJob(Job job)
		{
			mUnitOfMeasure =
				UMName == null
					? null
					: UnitOfMeasureFactory.GetFactory().GetUnitOfMeasure(job, UMName);
		}
		
		/// <summary>
		/// Two groups are equal when Sort and DisplayValue compare equal. The hash uses
		/// DisplayValue alone.
		/// </summary>
		public override bool Equals(object obj)
		{
			return CompareTo(obj) == 0;
		}
		
		public override int GetHashCode()
		{
			return (DisplayValue ?? string.Empty).GetHashCode();
		}
		
		/// <summary>
		/// ResourceType uses the resource's readable name with the extra text removed. AccountUID
		/// comes from the employment and DefaultAccountUID from its cost item; other fields come
		/// from the resource. A null result becomes empty, and AddToTable skips empty values.
		/// </summary>
		public static string GetEmploymentDisplayValue(Employment employment, string fieldName)
		{
			string displayValue;
			if (fieldName == "ResourceType")
			{
				displayValue = employment.Resource.ReadableName.Replace(UIContent.ReadableNameResourceExtraText, string.Empty);
			}
			else if  (fieldName == "AccountUID")
			{
				displayValue = employment.GetColumnValueText(fieldName);
			}
			else if (fieldName == "DefaultAccountUID")
			{
				displayValue = employment.CostItem.GetColumnValueText(fieldName);
			}
			else
			{
				displayValue = employment.Resource.GetColumnValueText(fieldName);
			}
			
			return displayValue ?? String.Empty;
		}
		
		public static string GetResourceDisplayValue(Resource resource, string fieldName)
		{
			string displayValue;
			if (fieldName == "ResourceType")
			{
				displayValue = resource.ReadableName.Replace(UIContent.ReadableNameResourceExtraText, string.Empty);
			}
			else if  (fieldName == "AccountUID")
			{
				displayValue = resource.GetColumnValueText(fieldName);
			}
			else if (fieldName == "DefaultAccountUID")
			{
				// Library resources are read directly, so the default account is taken from the
				// resource's own AccountUID column.
				displayValue = resource.GetColumnValueText("AccountUID");
			}
			else
			{
				displayValue = resource.GetColumnValueText(fieldName);
			}
			
			return displayValue ?? String.Empty;
		}
		
		public static string GetExpenseDisplayValue(ProgressItemDetailExpense expense, string fieldName)
		{
			string displayValue;
			if (fieldName == "DefaultAccountUID")
			{
				// For expenses, the default account is the progress item's AccountUID.
				displayValue = expense.ProgressItem.GetColumnValueText("AccountUID");
			}
			else if (fieldName == "ResourceType")
			{
				displayValue = expense.Resource.ReadableName.Replace(UIContent.ReadableNameResourceExtraText, string.Empty);
			}
			else
			{
				displayValue = expense.Resource.GetColumnValueText(fieldName);
			}
			
			return displayValue ?? String.Empty;
		}
		
		/// <summary>
		/// Expenses are left out when grouping by fuel cost.
		/// </summary>
		public static bool CanHaveAsBuiltQuantity(string fieldName)
		{
			return fieldName != "FuelCostUID";
		}
		
		public static bool CanHaveAsBuiltCost(string fieldName)
		{
			return fieldName != "FuelCostUID";
		}
		
		public static List<ResourceGroupInfo> GetResourceGroupList(Job job, string fieldName, bool useLibrary)
		{
			Dictionary<string, ResourceGroupInfo> infosByDisplayValue = new Dictionary<string, ResourceGroupInfo>();
			if (!useLibrary)
			{
				foreach (Employment employment in EmploymentFactory.GetFactory().GetBusinessObjects(job))
				{
					// Only CBS cost items that have a resource contribute.
					if (!employment.CostItem.IsCBSItem || employment.Resource == null)
					{
						continue;
					}
					
					// In a non-library job, resources whose stored utilization count is zero are
					// left out.
					if (job.IsLibraryJob || employment.Resource.UtilizationCount.StoredValue != 0)
					{
						string displayValue = GetEmploymentDisplayValue(employment, fieldName);
						AddToTable(fieldName, infosByDisplayValue, displayValue, employment.Resource);
		
						// When grouping by account, a resource with a fuel cost and a fuel account
						// also adds its fuel account as a group, counted with the fuel cost's
						// unit.
						if (fieldName == "AccountUID" && employment.Resource.FuelCost != null && employment.FuelAccountUID != Guid.Empty)
						{
							displayValue = GetEmploymentDisplayValue(employment, "FuelAccountUID");
							AddToTable("FuelAccountUID", infosByDisplayValue, displayValue, employment.Resource);
						}
					}
				}
		
				// This is false only for FuelCostUID.
				if (CanHaveAsBuiltQuantity(fieldName) || CanHaveAsBuiltCost(fieldName))
				{
					foreach (ProgressItemDetailExpense expense in ProgressItemDetailExpenseFactory.GetFactory().GetBusinessObjects(job))
					{	// Note cost items are NOT filtered by whether or not they are CBS items.  We expect them all to be CBS items anyway, since all
						// resources must be inputted in the CBS (at least, for non-library jobs).
						if (expense.Resource == null)
						{
							continue;
						}
		
						string displayValue = GetExpenseDisplayValue(expense, fieldName);
						AddToTable(fieldName, infosByDisplayValue, displayValue, expense.Resource);
					}
				}
			}
			else
			{
				// The job argument is not used here; resources always come from the library job.
				foreach (Resource resource in ResourceFactory.GetFactory().GetBusinessObjects(JobFactory.LibraryJob))
				{
					string displayValue = GetResourceDisplayValue(resource, fieldName);
					AddToTable(fieldName, infosByDisplayValue, displayValue, resource);
		
					if (fieldName == "AccountUID" && resource.FuelCost != null && resource.FuelAccountUID != Guid.Empty)
					{
						displayValue = GetResourceDisplayValue(resource, "FuelAccountUID");
						AddToTable("FuelAccountUID", infosByDisplayValue, displayValue, resource);
					}
				}
			}

			List<ResourceGroupInfo> list = new List<ResourceGroupInfo>(infosByDisplayValue.Values);
			list.Sort();
			return list;
		}
		
		private static void AddToTable(string fieldName, Dictionary<string, ResourceGroupInfo> infosByDisplayValue, string displayValue, Resource resource)
		{
			if (string.IsNullOrEmpty(displayValue))
			{
				return;
			}
			
			// The upper-cased key merges "Labor" and "LABOR" into one group, which keeps the
			// spelling first seen as its DisplayValue.
			string key = displayValue.ToUpper();
			if (displayValue.Length > 0)
			{
				if (!infosByDisplayValue.ContainsKey(key))
				{
					infosByDisplayValue[key] = new ResourceGroupInfo(displayValue);
					// Sort is taken from the resource that first created the group.
					if (fieldName == "ResourceType" && resource != null)
					{
						infosByDisplayValue[key].Sort = GetResourceTypeSort(resource);
					}
				}
		
				if (resource != null)
				{
					// Fuel fields count the fuel cost's unit rather than the resource's own unit.
					UnitOfMeasure um = fieldName == "FuelAccountUID" || fieldName == "FuelCostUID" ? resource.FuelCost.UnitOfMeasure : resource.UnitOfMeasure;
					infosByDisplayValue[key].AddUM(um);
				}
			}
		}
		
		/// <summary>
		/// Shows the conflict message at most once, on the first group with no displayed unit.
		/// </summary>
		public static bool CheckForUMConflict(List<ResourceGroupInfo> infos)
		{
			bool hasUMConflict = false;
			foreach (ResourceGroupInfo info in infos)
			{
				if (info.DisplayedUnitOfMeasure == null)
				{
					hasUMConflict = true;
					break;
				}
			}
		
			if (hasUMConflict)
			{
				Utility.MessageBoxShow(UIContent.CashFlowResourceUMConflict);
			}
		
			return hasUMConflict;
		}
		
		/// <summary>
		/// Sums UMCounts over all groups. For example, {m:3} and {ft:1, m:2} give m:5 and ft:1, so
		/// m becomes the dialog default. One distinct unit is used without asking; no units, a type
		/// conflict or a cancelled dialog give null. The result, null or not, is written into every
		/// group.
		/// </summary>
		public static UnitOfMeasure GetGroupUM(List<ResourceGroupInfo> infos)
		{
			bool umTypeConflict = false;
			Dictionary<UnitOfMeasure, UMCount> counts = new Dictionary<UnitOfMeasure, UMCount>();
			Guid mTypeUID = Guid.Empty;
			foreach (ResourceGroupInfo info in infos)
			{
				foreach (UMCount count in info.UMCounts.Values)
				{
					// Guid.Empty marks that no measurement type has been seen yet. A mismatch
					// stops only the current group's inner loop, but the flag still blocks any
					// choice.
					if (mTypeUID != Guid.Empty && mTypeUID != count.UM.MeasurementTypeUID)
					{
						umTypeConflict = true;
						break;
					}
					
					mTypeUID = count.UM.MeasurementTypeUID;
					if (!counts.ContainsKey(count.UM))
					{
						counts[count.UM] = new UMCount(count.UM);
					}
		
					counts[count.UM].Count += count.Count;
				}
			}
			
			List<UMCount> list = new List<UMCount>(counts.Values);
			list.Sort();
			
			UnitOfMeasure groupUM = null;
			if (umTypeConflict)
			{
				Utility.MessageBoxShow(UIContent.CashFlowResourceUMConflict);
			}
			else if (list.Count == 1)
			{
				groupUM = list[0].UM;
			}
			else if (list.Count > 1)
			{
				UnitOfMeasure defaultUM = list[0].UM;
				// The dialog is built from the most-used unit's job and measurement type, with
				// that unit preselected.
				using (var dialog = new CashFlowUnitOfMeasureDialog(defaultUM.JobAttachedTo, defaultUM.MeasurementType, defaultUM))
				{
					groupUM = dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedUM : null;
				}
			}

			foreach (ResourceGroupInfo info in infos)
			{
				info.mUnitOfMeasure = groupUM;
				info.UMName = groupUM == null ? null : groupUM.Name;
			}
			
			return groupUM;
		}
	}
}
