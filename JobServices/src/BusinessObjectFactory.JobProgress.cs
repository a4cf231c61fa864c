using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TalvoNix.JobServices
{
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>Orders business objects by UID (lists kept sorted for BinarySearch).</summary>
		public readonly IComparer mUidComparer = new UidComparer();

		/// <summary>Stored value -> localized text, per column (AddLocalizedColumnValues).</summary>
		private readonly Dictionary<string, List<KeyValuePair<string, string>>> mLocalizedColumnValues = new Dictionary<string, List<KeyValuePair<string, string>>>();

		private class UidComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((BusinessObject)x).UID.CompareTo(((BusinessObject)y).UID);
			}
		}

		/// <summary>The names of the factory's columns, in column order.</summary>
		public IEnumerable<string> ColumnNames
		{
			get { return ColumnInfos.Select(info => info.mColumnName).ToList(); }
		}

		/// <summary>
		/// Gives the column's stored values their localized texts: pairs of stored value and text
		/// (value1, text1, value2, text2, ...).
		/// </summary>
		public void AddLocalizedColumnValues(string columnName, params string[] valuesAndTexts)
		{
			List<KeyValuePair<string, string>> pairs;
			if (!mLocalizedColumnValues.TryGetValue(columnName, out pairs))
			{
				pairs = new List<KeyValuePair<string, string>>();
				mLocalizedColumnValues[columnName] = pairs;
			}
			for (int i = 0; i + 1 < valuesAndTexts.Length; i += 2)
			{
				pairs.Add(new KeyValuePair<string, string>(valuesAndTexts[i], valuesAndTexts[i + 1]));
			}
		}

		/// <summary>
		/// The localized text of the column's stored value, or with toStoredValue the stored value of
		/// a localized text; a value the column does not map is returned as it is.
		/// </summary>
		public string MapLocalizedValue(string columnName, string value, bool toStoredValue)
		{
			List<KeyValuePair<string, string>> pairs;
			if (value == null || !mLocalizedColumnValues.TryGetValue(columnName, out pairs))
			{
				return value;
			}
			foreach (KeyValuePair<string, string> pair in pairs)
			{
				if (toStoredValue ? pair.Value == value : pair.Key == value)
				{
					return (toStoredValue ? pair.Key : pair.Value);
				}
			}
			return value;
		}

		/// <summary>The objects that are no ancestor (Parent, Parent's Parent, ...) of another of them.</summary>
		public static IEnumerable<T> RemoveParents<T>(IEnumerable<T> businessObjects) where T : BusinessObject
		{
			HashSet<BusinessObject> ancestors = GetAncestors(businessObjects.Cast<BusinessObject>());
			return businessObjects.Where(bo => !ancestors.Contains(bo)).ToList();
		}

		/// <summary>Removes from the list each object that is an ancestor of another in it.</summary>
		public static void RemoveParents(ArrayList businessObjects)
		{
			HashSet<BusinessObject> ancestors = GetAncestors(businessObjects.Cast<BusinessObject>());
			for (int i = businessObjects.Count - 1; i >= 0; i--)
			{
				if (ancestors.Contains((BusinessObject)businessObjects[i]))
				{
					businessObjects.RemoveAt(i);
				}
			}
		}

		private static HashSet<BusinessObject> GetAncestors(IEnumerable<BusinessObject> businessObjects)
		{
			HashSet<BusinessObject> ancestors = new HashSet<BusinessObject>();
			foreach (BusinessObject bo in businessObjects)
			{
				for (BusinessObject parent = bo.Parent; parent != null && ancestors.Add(parent); parent = parent.Parent)
				{
				}
			}
			return ancestors;
		}

		/// <summary>
		/// Deletes the objects of the job in one batch: PreDeleteBusinessObjects, each object's
		/// Delete (with force, without asking CanBeDeleted / VerifyCanBeDeleted), then
		/// PostDeleteBusinessObjects with what the first returned. isSilent: no question or message
		/// goes to the user.
		/// </summary>
		public void DeleteBusinessObjects(Job job, ArrayList businessObjects, bool force, bool isSilent)
		{
			ArrayList toDelete = new ArrayList(businessObjects);
			BeginBatchOperation(job);
			try
			{
				object args = PreDeleteBusinessObjects(job, toDelete);
				foreach (BusinessObject bo in toDelete)
				{
					bo.Delete(this, force);
				}
				PostDeleteBusinessObjects(job, args);
			}
			finally
			{
				EndBatchOperation(job);
			}
		}
	}
}
