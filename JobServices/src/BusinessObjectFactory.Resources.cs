using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	public abstract partial class BusinessObjectFactory
	{
		private static readonly HashSet<Job> mJobsHandlingCurrencyConversionFactor = new HashSet<Job>();

		/// <summary>The objects of the factory in words, e.g. "Resource Assemblies" for the table ResourceAssemblies.</summary>
		public string HumanReadableName
		{
			get { return ToWords(mTableName); }
		}

		/// <summary>A name run together in words, e.g. "Labor Burden Class" for LaborBurdenClass ("PBS Item" for PBSItem).</summary>
		internal static string ToWords(string name)
		{
			StringBuilder words = new StringBuilder();
			name = name ?? String.Empty;
			for (int i = 0; i < name.Length; i++)
			{
				if (i > 0 && Char.IsUpper(name[i]) && (!Char.IsUpper(name[i - 1]) || (i + 1 < name.Length && Char.IsLower(name[i + 1]))))
				{
					words.Append(' ');
				}
				words.Append(name[i]);
			}
			return words.ToString();
		}

		/// <summary>
		/// Indexes the column for fast look-up (AddFastLookup). The sort columns name the order callers
		/// list the found objects in; the look-up keeps them in the order they were made.
		/// </summary>
		public void AddFastLookupSortColumn(ColumnInfo info, string[] sortColumnNames)
		{
			AddFastLookup(info);
		}

		/// <summary>
		/// Shows the columns of another factory's object beside this factory's columns (read only): the
		/// getter gives, for an object of this factory, the other object (null leaves the columns empty).
		/// </summary>
		public void AddVirtualColumns(BusinessObjectFactory sourceFactory, Func<object, BusinessObject> getSourceObject)
		{
			foreach (ColumnInfo info in sourceFactory.ColumnInfos)
			{
				if (mColumnValueIndices.ContainsKey(info.mColumnName) || mPropertyDescriptors.Any(d => d.Name == info.mColumnName))
				{
					continue;
				}
				ColumnInfo sourceInfo = info;
				mPropertyDescriptors.Add(new CustomPropertyDescriptor(info.mColumnName, info.mCaption, info.mDotNetType, mPrototype.GetType(),
					(sender, component) =>
					{
						BusinessObject source = getSourceObject(component);
						return (source == null ? null : source.GetPropertyValue(sourceInfo));
					}, null));
			}
		}

		/// <summary>The objects of each loaded job (and of each job the factory holds objects of): job to a table of UID to object.</summary>
		protected Hashtable mInstances
		{
			get
			{
				Hashtable instances = new Hashtable();
				foreach (Job job in mJobObjects.Keys.Union(JobFactory.GetFactory().GetLoadedJobs()).ToList())
				{
					instances[job] = new Hashtable(GetJobObjects(job).ByUID);
				}
				return instances;
			}
		}

		/// <summary>The handlers of the job's updates of this factory's objects; null when none listens.</summary>
		protected BusinessObjectsUpdatedEventHandler GetBusinessObjectsUpdatedEventHandler(Job job)
		{
			JobObjects objects;
			return (mJobObjects.TryGetValue(job, out objects) ? objects.UpdatedHandlers : null);
		}

		/// <summary>
		/// As BeginBatchOperation(job). Unique columns are checked on a user's input only, so a batch has
		/// no constraints to disable (disableConstraints).
		/// </summary>
		public void BeginBatchOperation(Job job, bool disableConstraints)
		{
			BeginBatchOperation(job);
		}

		/// <summary>
		/// Makes an object of the job: a new one with default values for no values, else one from the
		/// stored values. The making runs in a batch.
		/// </summary>
		protected BusinessObject CreateBusinessObject(Job job, object[] columnValues)
		{
			BusinessObject bo;
			BeginBatchOperation(job);
			try
			{
				if (columnValues == null)
				{
					bo = CreateDefaultBusinessObject(job);
					if (bo != null)
					{
						bo.CreateChildrenInternal();
					}
				}
				else
				{
					bo = CreateExistingBusinessObject(job, columnValues);
				}
			}
			finally
			{
				EndBatchOperation(job);
			}
			job.SetDirty();
			return bo;
		}

		/// <summary>
		/// Puts the stored values of a deleted object into the object made again for it (not its UID;
		/// with keepOwnerColumns, not the owner columns the new object was made with), then points
		/// references to the old UID at it.
		/// </summary>
		public void RestoreDeletedObjectCore(BusinessObject businessObject, UndeleteInfo undeleteInfo, bool keepOwnerColumns)
		{
			object[] values = undeleteInfo.ColumnValues;
			foreach (ColumnInfo info in mColumnInfos)
			{
				if (info.mColumnIndex == mKeyColumnIndex || !info.IsDatabaseColumn || !IsRestorableColumn(info) || (keepOwnerColumns && info.IsOwner))
				{
					continue;
				}
				businessObject.SetColumnValueDirect(info.mColumnName, values[info.mColumnIndex]);
			}
			businessObject.CreateInputControls(undeleteInfo.ProtectedColumnNames);
			OnBusinessObjectUidChanged(undeleteInfo.Job, this, (Guid)values[mKeyColumnIndex], businessObject.UID);
		}

		/// <summary>Points every column of the job's objects that refers to the factory's object oldUID at newUID.</summary>
		protected static void OnBusinessObjectUidChanged(Job job, BusinessObjectFactory factory, Guid oldUID, Guid newUID)
		{
			foreach (BusinessObjectFactory referring in BusinessObjectManager.Instance.Factories)
			{
				foreach (ColumnInfo info in referring.ColumnInfos.Where(i => i.mAttribute.FactoryName == factory.GetType().FullName))
				{
					foreach (BusinessObject bo in referring.GetBusinessObjects(job, info.mColumnName, oldUID))
					{
						bo.SetColumnValueDirect(info.mColumnName, newUID);
					}
				}
			}
		}

		/// <summary>True while the job's currency-dependent values are being converted by a factor.</summary>
		protected static bool IsHandlingCurrencyConversionFactor(Job job)
		{
			lock (mJobsHandlingCurrencyConversionFactor)
			{
				return mJobsHandlingCurrencyConversionFactor.Contains(job);
			}
		}

		/// <summary>
		/// Whether data saved by the version needs its unit-dependent values upgraded: it is older than
		/// this version and one of the factory's unit-dependent columns requires it.
		/// </summary>
		protected bool NeedsUnitOfMeasureUpgrade(string originalVersionNumber)
		{
			if (!BidBuildVersion.IsVersionOlder(originalVersionNumber, BidBuildVersion.CurrentVersion))
			{
				return false;
			}
			DataTable table = CreateDataTable();
			return mColumnInfos.Any(info => info.mIsUnitOfMeasureDependentColumn && table.Columns.Contains(info.mColumnName)
				&& IsUnitOfMeasureUpgradeRequired(table.Columns[info.mColumnName], mPrototype.IsUnitValue(info)));
		}

		/// <summary>
		/// The unit of measure a stored row was saved in, read from the row of the provider factory's
		/// table that the row's foreign key names.
		/// </summary>
		protected Guid GetStoredUnitOfMeasureUID(BusinessObjectFactory providerFactory, string foreignKeyColumnName, DataRow row, string originalVersionNumber)
		{
			DataTable providerTable = (row.Table.DataSet == null ? null : row.Table.DataSet.Tables[providerFactory.TableName]);
			if (providerTable == null || !row.Table.Columns.Contains(foreignKeyColumnName) || !(row[foreignKeyColumnName] is Guid))
			{
				return Guid.Empty;
			}
			Guid key = (Guid)row[foreignKeyColumnName];
			DataRow providerRow = providerTable.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && key.Equals(r["UID"]));
			if (providerRow == null)
			{
				return Guid.Empty;
			}
			return providerFactory.GetStoredUnitOfMeasureUID(providerTable, providerRow, originalVersionNumber, providerFactory.GetStoredUnitOfMeasureColumnName(originalVersionNumber));
		}

		/// <summary>Reads the captions of the columns again (e.g. after the job's cost categories changed).</summary>
		public void ReloadCaptions()
		{
			foreach (ColumnInfo info in mColumnInfos)
			{
				string caption = (info.mIndex >= 0 ? GetCaption(null, info.mAttribute.Name, info.mIndex) : GetCaption(null, info.mColumnName));
				if (caption != null)
				{
					info.mCaption = caption;
				}
			}
		}

		/// <summary>
		/// Copies the factory's objects of the source job into the destination job; objects the
		/// destination already holds a like instance of are kept (bareBones: the copies' children
		/// are not copied along).
		/// </summary>
		protected void CloneTo(Job sourceJob, Job destinationJob, bool bareBones, bool overwrite)
		{
			BeginCloneTo(sourceJob, destinationJob, bareBones, overwrite);
			BeginBatchOperation(destinationJob);
			try
			{
				foreach (BusinessObject bo in GetBusinessObjects(sourceJob))
				{
					bo.CloneTo(destinationJob, false);
				}
			}
			finally
			{
				EndBatchOperation(destinationJob);
			}
		}

		/// <summary>A new object of the job with default values, made under the parents (none: null).</summary>
		public BusinessObject CreateDefaultBusinessObject(Job job, ArrayList defaultParents)
		{
			IList<BusinessObject> previousParents = DefaultParentBusinessObjects;
			DefaultParentBusinessObjects = (defaultParents == null ? null : defaultParents.OfType<BusinessObject>().ToList());
			try
			{
				return CreateBusinessObject(job, (object[])null);
			}
			finally
			{
				DefaultParentBusinessObjects = previousParents;
			}
		}

		/// <summary>How a task log names an object: its readable text.</summary>
		public static string ConstructLogDescriptor(BusinessObject businessObject)
		{
			return (businessObject == null ? String.Empty : businessObject.ToString());
		}

		/// <summary>The task-log entry of a change of the object's attribute (see the other form).</summary>
		public static string ConstructFormattedLogEntry(BusinessObject businessObject, string attributeName, object oldValue, object newValue, string notes,
			IFormatProvider formatProvider, string format)
		{
			return ConstructFormattedLogEntry(businessObject.Factory.ToString(), ConstructLogDescriptor(businessObject), attributeName, oldValue, newValue, notes, formatProvider, format);
		}

		/// <summary>
		/// The task-log entry of a change: "objectType 'descriptor': attribute changed from old to new",
		/// the values in the format (numbers, unit values), followed by the notes when there are any.
		/// </summary>
		public static string ConstructFormattedLogEntry(string objectType, string objectDescriptor, string attributeName, object oldValue, object newValue, string notes,
			IFormatProvider formatProvider, string format)
		{
			string entry = String.Format("{0} '{1}': {2} changed from {3} to {4}", objectType, objectDescriptor, attributeName,
				FormatLogValue(oldValue, formatProvider, format), FormatLogValue(newValue, formatProvider, format));
			return (String.IsNullOrEmpty(notes) ? entry : entry + " (" + notes + ")");
		}

		private static string FormatLogValue(object value, IFormatProvider formatProvider, string format)
		{
			if (value is IViewDependentValue)
			{
				value = ((IViewDependentValue)value).StoredValue;
			}
			if (value is IFormattable && !(value is Guid) && format != null)
			{
				return ((IFormattable)value).ToString(format, formatProvider);
			}
			return (value == null ? String.Empty : value.ToString());
		}

		/// <summary>
		/// The name of the property an indexed column ("Name3") comes from ("Name"), and its index;
		/// the name itself and -1 for other columns.
		/// </summary>
		public string GetBaseColumnName(string columnName, out int index)
		{
			ColumnInfo info = GetColumnInfo(columnName);
			if (info != null && info.mIndex >= 0)
			{
				index = info.mIndex;
				return info.mAttribute.Name;
			}
			index = -1;
			return columnName;
		}
	}

	public partial class BusinessObjectManager
	{
		/// <summary>Every initialized factory.</summary>
		public IEnumerable<BusinessObjectFactory> GetAllFactories()
		{
			return Factories;
		}
	}
}
