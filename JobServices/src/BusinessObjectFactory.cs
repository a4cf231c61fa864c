using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using TalvoNix.DataAccess;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Creates, finds and keeps the business objects of one table, per job. Each domain factory is a
	/// singleton whose static Initialize() calls Init(prototype, tableName).
	/// </summary>
	public abstract partial class BusinessObjectFactory
	{
		#region Nested types

		[Flags]
		public enum InsertActionFlags
		{
			None = 0,
			NoAction = None,
			NotAllowed = None,
			ByReference = 0x1,
			Clone = 0x2,
			Copy = 0x4,
			Move = 0x8,
			IncludeChildren = 0x10,
			ReplaceIfExists = 0x20,
			Order = 0x40,
			Link = 0x80,
			MoveChildren = Move | IncludeChildren,
			CopyChildren = Copy | IncludeChildren,
			InvalidAction = None,
			MoveObjects = Move,
			MoveAllowed = Move,
			MoveExisting = Move,
			CutPaste = Move,
			ReloadMove = Move,
			CopyObjects = Copy,
			ReloadCopy = Copy,
			Cloned = Clone,
			CloneAllowed = Clone,
			DuplicateWithinJob = 0x100,
			DuplicateAcrossJobs = 0x200,
			CloneWithGuidMatch = 0x400,
			CloneWithoutGuidMatch = 0x800,
			Merge = 0x1000,
			Backup = 0x2000,
			ShowErrors = 0x4000,
			Insert = 0x8000,
			InsertAllowed = Insert,
			Associate = 0x10000,
			InsertCopyOfExternalResource = 0x20000,
			InsertExistingResource = 0x40000,
			ForceNew = 0x80000,
			CopyFromExisting = 0x100000,
		}

		/// <summary>
		/// The column values that identify an object; CreateBusinessObject uses them to find one
		/// that already exists.
		/// </summary>
		public class GetBusinessObjectCommand
		{
			protected Hashtable mColumnValues = new Hashtable();

			internal Hashtable ColumnValues
			{
				get { return mColumnValues; }
			}
		}

		public abstract class CreateBusinessObjectCommand
		{
			public abstract BusinessObject NewBusinessObject(BusinessObjectFactory factory);

			/// <summary>True makes a new object without looking for one that exists already.</summary>
			public virtual bool IsAlwaysCreateNew
			{
				get { return false; }
			}

			/// <summary>
			/// The error for creating an object that already exists; null returns the existing one.
			/// </summary>
			public virtual string AlreadyExistsExceptionMessage(BusinessObject businessObject)
			{
				// The object is named as the objects' own texts name them, e.g. "Account '10.1'".
				ColumnInfo display = businessObject.Factory.ColumnInfos.FirstOrDefault(info => info.IsDisplayField);
				return String.Format(UIContent.BusinessObjectAlreadyExists, (display == null ? businessObject.ReadableName
					: String.Format("{0} '{1}'", businessObject.ReadableName, businessObject.GetColumnValueText(display.mColumnName))));
			}
		}

		public delegate void BusinessObjectsChangedEventHandler(BusinessObjectsChangedEventArgs e);
		public delegate void BusinessObjectsUpdatedEventHandler(BusinessObjectsUpdatedEventArgs e);

		/// <summary>Changes of the factory's objects in any job, at the end of each batch.</summary>
		public event BusinessObjectsUpdatedEventHandler BusinessObjectsUpdated;
		/// <summary>Objects the factory made in a job, at the end of each batch.</summary>
		public event BusinessObjectsCreatedEventHandler BusinessObjectsCreated;
		/// <summary>Objects deleted from a job, at the end of each batch.</summary>
		public event BusinessObjectsDeletedEventHandler BusinessObjectsDeleted;

		/// <summary>The objects of one job, indexed by UID and by the fast-lookup columns.</summary>
		private class JobObjects
		{
			public List<BusinessObject> Objects = new List<BusinessObject>();
			public Dictionary<Guid, BusinessObject> ByUID = new Dictionary<Guid, BusinessObject>();
			public Dictionary<ColumnInfo, Hashtable> FastInstances = new Dictionary<ColumnInfo, Hashtable>();
			public int BatchLevel;
			public List<BusinessObjectUpdatedEventArgs> PendingUpdates = new List<BusinessObjectUpdatedEventArgs>();
			public List<BusinessObjectUpdatedEventArgs> HeldObjectUpdates = new List<BusinessObjectUpdatedEventArgs>();
			public BusinessObjectsChangedEventHandler ChangedHandlers;
			public BusinessObjectsUpdatedEventHandler UpdatedHandlers;
			public List<BusinessObject> PendingCreated = new List<BusinessObject>();
			public List<BusinessObject> PendingDeleted = new List<BusinessObject>();
		}

		#endregion

		#region Fields

		/// <summary>A shared empty list; read-only.</summary>
		public static readonly ArrayList mEmptyArrayList = ArrayList.ReadOnly(new ArrayList());

		private static readonly Dictionary<string, string> mJobLocks = new Dictionary<string, string>();

		/// <summary>Column name to index in a business object's column values.</summary>
		public Hashtable mColumnValueIndices = new Hashtable();
		public int mKeyColumnIndex = -1;
		public int mUnitOfMeasureColumnIndex = -1;

		protected string mTableName;
		private BusinessObject mPrototype;
		private List<ColumnInfo> mColumnInfos = new List<ColumnInfo>();
		private List<ColumnInfo> mFastLookupColumns = new List<ColumnInfo>();
		private Dictionary<Job, JobObjects> mJobObjects = new Dictionary<Job, JobObjects>();
		private List<PropertyDescriptor> mPropertyDescriptors = new List<PropertyDescriptor>();
		private bool mIsLoadingBusinessObjects;

		#endregion

		#region Initialization

		/// <summary>
		/// Reads the prototype's [DatabaseColumn] properties (and indexed GetX(int index) methods) into the factory's columns (UID first)
		/// and registers the factory under its table name. A second call does nothing.
		/// </summary>
		protected void Init(BusinessObject prototype, string tableName)
		{
			if (mTableName != null)
			{
				return;
			}

			mPrototype = prototype;
			mTableName = tableName;

			var properties = prototype.GetType()
				.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Select(p => new { Property = p, Column = (DatabaseColumnAttribute)Attribute.GetCustomAttribute(p, typeof(DatabaseColumnAttribute), true) })
				.Where(x => x.Column != null)
				.OrderBy(x => x.Column.Name == "UID" ? 0 : 1)
				.ToList();

			foreach (var item in properties)
			{
				if (mColumnValueIndices.ContainsKey(item.Column.Name))
				{
					continue;
				}
				var viewDependency = (ViewDependentColumnAttribute)Attribute.GetCustomAttribute(item.Property, typeof(ViewDependentColumnAttribute), true);
				if (item.Column.NumberOfIndices > 0)
				{
					for (int i = 0; i < item.Column.NumberOfIndices; i++)
					{
						ColumnInfo indexed = new ColumnInfo(item.Property, item.Column, viewDependency, mColumnInfos.Count, i);
						mColumnInfos.Add(indexed);
						mColumnValueIndices[indexed.mColumnName] = indexed.mColumnIndex;
					}
					continue;
				}
				ColumnInfo info = new ColumnInfo(item.Property, item.Column, viewDependency, mColumnInfos.Count);
				mColumnInfos.Add(info);
				mColumnValueIndices[info.mColumnName] = info.mColumnIndex;
			}

			// Indexed columns declared on GetX(int index) methods: one column "_Name@i" per index.
			var methods = prototype.GetType()
				.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(int))
				.Select(m => new { Method = m, Column = (DatabaseColumnAttribute)Attribute.GetCustomAttribute(m, typeof(DatabaseColumnAttribute), true) })
				.Where(x => x.Column != null && x.Column.NumberOfIndices > 0)
				.ToList();
			foreach (var item in methods)
			{
				if (mColumnValueIndices.ContainsKey(item.Column.Name + 0))
				{
					continue;
				}
				var viewDependency = (ViewDependentColumnAttribute)Attribute.GetCustomAttribute(item.Method, typeof(ViewDependentColumnAttribute), true);
				for (int i = 0; i < item.Column.NumberOfIndices; i++)
				{
					ColumnInfo indexed = new ColumnInfo(item.Method, item.Column, viewDependency, mColumnInfos.Count, i);
					mColumnInfos.Add(indexed);
					mColumnValueIndices[indexed.mColumnName] = indexed.mColumnIndex;
				}
			}

			CacheColumnIndices();
			BusinessObjectManager.Instance.RegisterFactory(this);
			PostInit();
		}

		protected virtual void CacheColumnIndices()
		{
			mKeyColumnIndex = (int)mColumnValueIndices["UID"];
			ColumnInfo unitColumn = mColumnInfos.FirstOrDefault(c => c.mAttribute.IsUnitOfMeasureColumn);
			mUnitOfMeasureColumnIndex = (unitColumn == null ? -1 : unitColumn.mColumnIndex);
		}

		public string TableName
		{
			get { return mTableName; }
		}

		public ColumnInfo GetColumnInfo(string columnName)
		{
			object index = mColumnValueIndices[columnName];
			return (index == null ? null : mColumnInfos[(int)index]);
		}

		public IEnumerable<ColumnInfo> ColumnInfos
		{
			get { return mColumnInfos; }
		}

		/// <summary>Extra (computed) properties shown beside the columns.</summary>
		public List<PropertyDescriptor> PropertyDescriptors
		{
			get { return mPropertyDescriptors; }
		}

		public string UnitOfMeasureColumnName
		{
			get { return (mUnitOfMeasureColumnIndex < 0 ? null : mColumnInfos[mUnitOfMeasureColumnIndex].mColumnName); }
		}

		public string AlternateUnitOfMeasureColumnName
		{
			get { return (mColumnValueIndices.ContainsKey("AlternateUnitOfMeasureUID") ? "AlternateUnitOfMeasureUID" : null); }
		}

		/// <summary>
		/// The column that held the unit in data saved by the given version; the job data here keeps
		/// it in the unit column itself.
		/// </summary>
		public string GetStoredUnitOfMeasureColumnName(string originalVersionNumber)
		{
			return UnitOfMeasureColumnName;
		}

		public ColumnInfo CurrencyColumnInfo
		{
			get { return mColumnInfos.FirstOrDefault(c => c.mAttribute.IsCurrencyColumn); }
		}

		public virtual bool IsCurrencyDependentColumn(string columnName)
		{
			ColumnInfo info = GetColumnInfo(columnName);
			return (info != null && info.mIsCurrencyDependentColumn);
		}

		/// <summary>
		/// The columns of other factories (and this one) whose Guid refers to this factory's objects.
		/// </summary>
		public IEnumerable<BusinessObjectRelation> ChildRelations
		{
			get
			{
				string typeName = GetType().FullName;
				return (from factory in BusinessObjectManager.Instance.Factories
						from info in factory.mColumnInfos
						where info.mAttribute.FactoryName == typeName
						select new BusinessObjectRelation(factory.TableName, info.mColumnName)).ToList();
			}
		}

		#endregion

		#region Fast lookups

		/// <summary>
		/// Keeps the job's objects grouped by the column's value, for GetFastInstances.
		/// </summary>
		public void AddFastLookup(ColumnInfo info)
		{
			if (!mFastLookupColumns.Contains(info))
			{
				mFastLookupColumns.Add(info);
			}
		}

		/// <summary>
		/// The job's objects grouped by the column's value: value -> ArrayList of objects. The table
		/// stays current as objects change; a value no object holds has no entry.
		/// </summary>
		public Hashtable GetFastInstances(Job job, ColumnInfo info)
		{
			JobObjects objects = GetJobObjects(job);
			Hashtable instances;
			if (!objects.FastInstances.TryGetValue(info, out instances))
			{
				AddFastLookup(info);
				instances = new Hashtable();
				foreach (BusinessObject bo in objects.Objects)
				{
					AddFastInstance(instances, bo.ColumnValues[info.mColumnIndex], bo);
				}
				objects.FastInstances[info] = instances;
			}
			return instances;
		}

		private static void AddFastInstance(Hashtable instances, object value, BusinessObject bo)
		{
			object key = NormalizeValue(value);
			if (key == null)
			{
				return;
			}
			ArrayList list = (ArrayList)instances[key];
			if (list == null)
			{
				list = new ArrayList();
				instances[key] = list;
			}
			lock (list.SyncRoot)
			{
				list.Add(bo);
			}
		}

		private static void RemoveFastInstance(Hashtable instances, object value, BusinessObject bo)
		{
			object key = NormalizeValue(value);
			ArrayList list = (key == null ? null : (ArrayList)instances[key]);
			if (list == null)
			{
				return;
			}
			lock (list.SyncRoot)
			{
				list.Remove(bo);
			}
			if (list.Count == 0)
			{
				instances.Remove(key);
			}
		}

		/// <summary>
		/// No value, DBNull and Guid.Empty all count as no value.
		/// </summary>
		internal static object NormalizeValue(object value)
		{
			if (value is DBNull || (value is Guid && (Guid)value == Guid.Empty))
			{
				return null;
			}
			if (value is IViewDependentValue)
			{
				return ((IViewDependentValue)value).StoredValue;
			}
			return value;
		}

		#endregion

		#region Objects of a job

		private JobObjects GetJobObjects(Job job)
		{
			JobObjects objects;
			if (!mJobObjects.TryGetValue(job, out objects))
			{
				objects = new JobObjects();
				mJobObjects[job] = objects;
			}
			return objects;
		}

		internal object[] CreateDefaultColumnValues(BusinessObject bo)
		{
			object[] values = new object[mColumnInfos.Count];
			foreach (ColumnInfo info in mColumnInfos)
			{
				if (info.mAttribute.IsDateDefaultNow)
				{
					// A date-only column (a period's start or end) defaults to today's date, not the time of day.
					values[info.mColumnIndex] = (info.mAttribute.IsDateOnly ? DateTime.Today : DateTime.Now);
				}
				else if (info.mDotNetType == typeof(bool))
				{
					values[info.mColumnIndex] = false;
				}
				else if (info.mDotNetType == typeof(int))
				{
					values[info.mColumnIndex] = 0;
				}
				else if (info.mDotNetType == typeof(double))
				{
					values[info.mColumnIndex] = 0.0;
				}
				else if (info.mDotNetType == typeof(string))
				{
					values[info.mColumnIndex] = string.Empty;
				}
			}
			values[mKeyColumnIndex] = Guid.NewGuid();
			PrepareColumnValues(bo, values);
			return values;
		}

		internal void PrepareExistingColumnValues(BusinessObject bo)
		{
			PrepareColumnValues(bo, bo.ColumnValues);
		}

		/// <summary>
		/// View-dependent columns hold their value objects (Quantity, ...), created by the object.
		/// </summary>
		private void PrepareColumnValues(BusinessObject bo, object[] values)
		{
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] is DBNull)
				{
					values[i] = null;
				}
			}
			foreach (ColumnInfo info in mColumnInfos.Where(c => c.IsViewDependent))
			{
				object value = values[info.mColumnIndex];
				if (!(value is IViewDependentValue))
				{
					values[info.mColumnIndex] = bo.CreateViewDependentValueInternal(info, (value == null ? 0.0 : Convert.ToDouble(value)));
				}
			}
		}

		internal void AddBusinessObject(Job job, BusinessObject bo)
		{
			JobObjects objects = GetJobObjects(job);
			objects.Objects.Add(bo);
			objects.ByUID[bo.UID] = bo;
			foreach (KeyValuePair<ColumnInfo, Hashtable> fast in objects.FastInstances)
			{
				AddFastInstance(fast.Value, bo.ColumnValues[fast.Key.mColumnIndex], bo);
			}
		}

		internal void RemoveBusinessObject(Job job, BusinessObject bo)
		{
			JobObjects objects = GetJobObjects(job);
			objects.Objects.Remove(bo);
			objects.ByUID.Remove(bo.UID);
			foreach (KeyValuePair<ColumnInfo, Hashtable> fast in objects.FastInstances)
			{
				RemoveFastInstance(fast.Value, bo.ColumnValues[fast.Key.mColumnIndex], bo);
			}
			job.SetDirty();
		}

		internal void OnColumnValueChanged(Job job, BusinessObject bo, ColumnInfo info, object oldValue, object newValue)
		{
			if (job == null)
			{
				return;
			}
			Hashtable instances;
			if (GetJobObjects(job).FastInstances.TryGetValue(info, out instances))
			{
				RemoveFastInstance(instances, oldValue, bo);
				AddFastInstance(instances, newValue, bo);
			}
			if (info.IsDatabaseColumn)
			{
				job.SetDirty();
			}
		}

		/// <summary>
		/// Drops the job's objects once the job is closed.
		/// </summary>
		internal void ReleaseJob(Job job)
		{
			JobObjects objects;
			if (mJobObjects.TryGetValue(job, out objects))
			{
				mJobObjects.Remove(job);
				foreach (BusinessObject bo in objects.Objects)
				{
					bo.DisposeInternal();
				}
			}
		}

		#endregion

		#region Create & get

		protected virtual BusinessObject CreateDefaultBusinessObject(Job job)
		{
			return null;
		}

		/// <summary>
		/// Makes a business object from values read from the job's data; null skips the row.
		/// </summary>
		protected virtual BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return null;
		}

		internal BusinessObject CreateExistingBusinessObjectInternal(Job job, object[] columnValues)
		{
			return CreateExistingBusinessObject(job, columnValues);
		}

		/// <summary>
		/// Creates an object through the command, unless the get command's values find one: then
		/// the create command's "already exists" message is thrown, or, when it has none, the
		/// existing object is returned. The creation runs in a batch, so hierarchy updates wait for
		/// the constructor to finish.
		/// </summary>
		protected BusinessObject CreateBusinessObject(Job job, CreateBusinessObjectCommand createCommand, GetBusinessObjectCommand getCommand)
		{
			Hashtable key = getCommand.ColumnValues;
			if (!createCommand.IsAlwaysCreateNew && key.Count > 0 && key.Values.Cast<object>().All(v => NormalizeValue(v) != null))
			{
				BusinessObject existing = GetBusinessObject(job, getCommand);
				if (existing != null)
				{
					string message = createCommand.AlreadyExistsExceptionMessage(existing);
					if (message != null)
					{
						throw new DataAccessException(message);
					}
					return existing;
				}
			}

			BusinessObject bo;
			BeginBatchOperation(job);
			try
			{
				bo = createCommand.NewBusinessObject(this);
				bo.CreateChildrenInternal();
			}
			finally
			{
				EndBatchOperation(job);
			}
			job.SetDirty();
			return bo;
		}

		public BusinessObject GetBusinessObject(Job job, Guid uid)
		{
			BusinessObject bo;
			return (job != null && GetJobObjects(job).ByUID.TryGetValue(uid, out bo) ? bo : null);
		}

		public BusinessObject GetBusinessObject(Job job, string columnName, object value)
		{
			return GetBusinessObjects(job, columnName, value).OfType<BusinessObject>().FirstOrDefault();
		}

		public BusinessObject GetBusinessObject(Job job, GetBusinessObjectCommand command)
		{
			var key = command.ColumnValues.Cast<DictionaryEntry>()
				.Select(e => new { Index = (int)mColumnValueIndices[(string)e.Key], Value = NormalizeValue(e.Value) })
				.ToList();
			return GetJobObjects(job).Objects.FirstOrDefault(bo => key.All(k => Object.Equals(NormalizeValue(bo.ColumnValues[k.Index]), k.Value)));
		}

		/// <summary>
		/// A new list of the job's objects.
		/// </summary>
		public virtual ArrayList GetBusinessObjects(Job job)
		{
			return new ArrayList(GetJobObjects(job).Objects);
		}

		/// <summary>
		/// A new list of the job's objects whose column holds the value.
		/// </summary>
		public ArrayList GetBusinessObjects(Job job, string columnName, object value)
		{
			ColumnInfo info = GetColumnInfo(columnName);
			if (info == null)
			{
				throw new ArgumentException(String.Format(UIContent.UnknownColumn, columnName, mTableName));
			}

			JobObjects objects = GetJobObjects(job);
			object key = NormalizeValue(value);
			Hashtable instances;
			if (key != null && objects.FastInstances.TryGetValue(info, out instances))
			{
				ArrayList list = (ArrayList)instances[key];
				if (list == null)
				{
					return new ArrayList();
				}
				lock (list.SyncRoot)
				{
					return new ArrayList(list);
				}
			}
			return new ArrayList(objects.Objects.Where(bo => Object.Equals(NormalizeValue(bo.ColumnValues[info.mColumnIndex]), key)).ToList());
		}

		public int GetBusinessObjectsCount(Job job)
		{
			return GetJobObjects(job).Objects.Count;
		}

		public int GetBusinessObjectsCount(Job job, string columnName, object value)
		{
			return GetBusinessObjects(job, columnName, value).Count;
		}

		/// <summary>True while the factory makes objects from a job's stored rows.</summary>
		public bool IsLoadingBusinessObjects
		{
			get { return mIsLoadingBusinessObjects; }
		}

		/// <summary>The parents a new object is created under (set while inserting new objects).</summary>
		public IList<BusinessObject> DefaultParentBusinessObjects { get; protected set; }

		#endregion

		#region Batch operations and events

		/// <summary>
		/// Starts a batch for the job; batches nest. Updates of objects are collected and reported
		/// to the changed handlers when the outermost batch ends.
		/// </summary>
		public void BeginBatchOperation(Job job)
		{
			JobObjects objects = GetJobObjects(job);
			objects.BatchLevel++;
			if (objects.BatchLevel == 1)
			{
				BeginBatchOperationEx(job);
			}
		}

		/// <summary>
		/// Ends a batch. When the outermost batch ends, EndBatchOperationEx runs (outside the batch,
		/// so batches it opens end in turn) and the collected updates are reported: each object's
		/// own listeners hear of its updates as one, then the job's listeners of the factory.
		/// </summary>
		public void EndBatchOperation(Job job)
		{
			JobObjects objects = GetJobObjects(job);
			if (objects.BatchLevel == 0)
			{
				return;
			}
			objects.BatchLevel--;
			if (objects.BatchLevel == 0)
			{
				EndBatchOperationEx(job);
				if (objects.BatchLevel == 0)
				{
					List<BusinessObjectUpdatedEventArgs> held = objects.HeldObjectUpdates;
					objects.HeldObjectUpdates = new List<BusinessObjectUpdatedEventArgs>();
					foreach (IGrouping<BusinessObject, BusinessObjectUpdatedEventArgs> updates in held.GroupBy(a => a.AffectedBusinessObject))
					{
						updates.Key.OnHeldBusinessObjectUpdates(updates.ToList());
					}
					FirePendingUpdates(job, objects);
				}
			}
		}

		protected virtual void BeginBatchOperationEx(Job job)
		{
		}

		protected virtual void EndBatchOperationEx(Job job)
		{
		}

		public bool IsBatchOperationInProgress(Job job)
		{
			return GetJobObjects(job).BatchLevel > 0;
		}

		public void AddBusinessObjectsChangedEventHandler(Job job, BusinessObjectsChangedEventHandler handler)
		{
			JobObjects objects = GetJobObjects(job);
			objects.ChangedHandlers += handler;
		}

		public void RemoveBusinessObjectsChangedEventHandler(Job job, BusinessObjectsChangedEventHandler handler)
		{
			JobObjects objects = GetJobObjects(job);
			objects.ChangedHandlers -= handler;
		}

		public void AddBusinessObjectsUpdatedEventHandler(Job job, BusinessObjectsUpdatedEventHandler handler)
		{
			GetJobObjects(job).UpdatedHandlers += handler;
		}

		public void RemoveBusinessObjectsUpdatedEventHandler(Job job, BusinessObjectsUpdatedEventHandler handler)
		{
			GetJobObjects(job).UpdatedHandlers -= handler;
		}

		/// <summary>
		/// Notes a new or a deleted object of the job; listeners hear of it at once or when the batch ends.
		/// </summary>
		internal void NoteBusinessObjectCreatedOrDeleted(Job job, BusinessObject bo, bool isCreated)
		{
			if (job == null)
			{
				return;
			}
			JobObjects objects = GetJobObjects(job);
			(isCreated ? objects.PendingCreated : objects.PendingDeleted).Add(bo);
			if (objects.BatchLevel == 0)
			{
				FirePendingUpdates(job, objects);
			}
		}

		/// <summary>
		/// Holds an update for the listeners of its object while a batch of the job runs; false when none runs.
		/// </summary>
		internal bool HoldObjectUpdate(Job job, BusinessObjectUpdatedEventArgs args)
		{
			if (job == null || GetJobObjects(job).BatchLevel == 0)
			{
				return false;
			}
			GetJobObjects(job).HeldObjectUpdates.Add(args);
			return true;
		}

		/// <summary>
		/// Reports the updates to the job's changed handlers, at once or when the batch ends.
		/// </summary>
		internal void RaiseBusinessObjectsUpdated(Job job, IEnumerable<BusinessObjectUpdatedEventArgs> updates)
		{
			if (job == null)
			{
				return;
			}
			JobObjects objects = GetJobObjects(job);
			objects.PendingUpdates.AddRange(updates);
			if (objects.BatchLevel == 0)
			{
				FirePendingUpdates(job, objects);
			}
		}

		private void FirePendingUpdates(Job job, JobObjects objects)
		{
			if (objects.PendingUpdates.Count == 0 && objects.PendingCreated.Count == 0 && objects.PendingDeleted.Count == 0)
			{
				return;
			}
			List<BusinessObjectUpdatedEventArgs> updates = objects.PendingUpdates;
			objects.PendingUpdates = new List<BusinessObjectUpdatedEventArgs>();
			List<BusinessObject> created = objects.PendingCreated;
			objects.PendingCreated = new List<BusinessObject>();
			List<BusinessObject> deleted = objects.PendingDeleted;
			objects.PendingDeleted = new List<BusinessObject>();
			BusinessObjectsUpdatedEventArgs args = new BusinessObjectsUpdatedEventArgs(job, this, updates);
			args.CreatedArgsList.AddRange(created.Select(bo => new BusinessObjectCreatedEventArgs(bo)));
			args.DeletedArgsList.AddRange(deleted.Select(bo => new BusinessObjectDeletedEventArgs(bo)));
			if (updates.Count > 0 || objects.ChangedHandlers != null && (created.Count > 0 || deleted.Count > 0))
			{
				objects.ChangedHandlers?.Invoke(args);
			}
			objects.UpdatedHandlers?.Invoke(args);
			BusinessObjectsUpdated?.Invoke(args);
			if (created.Count > 0)
			{
				BusinessObjectsCreated?.Invoke(new BusinessObjectsCreatedEventArgs(job, this, new ArrayList(created)));
			}
			if (deleted.Count > 0)
			{
				BusinessObjectsDeleted?.Invoke(new BusinessObjectsDeletedEventArgs(job, this, new ArrayList(deleted)));
			}
		}

		#endregion

		#region Job life

		/// <summary>
		/// Lets the factory change the job's raw table (saved by an older version) before objects
		/// are made from it.
		/// </summary>
		protected virtual void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
		{
		}

		protected virtual void HandleJobLoadedEx(Job job, CompleteJobState jobState)
		{
		}

		/// <summary>Called once every factory has made the job's objects.</summary>
		public virtual void PostJobLoaded(Job job)
		{
		}

		/// <summary>Called when the loaded job is ready for use.</summary>
		public virtual void HandlePostJobReady(Job job)
		{
		}

		public virtual void HandleJobClosing(Job job)
		{
		}

		/// <summary>
		/// The table of the job's data with the factory's stored columns.
		/// </summary>
		internal DataTable CreateDataTable()
		{
			DataTable table = new DataTable(mTableName);
			AddMissingColumns(table);
			return table;
		}

		internal void AddMissingColumns(DataTable table)
		{
			foreach (ColumnInfo info in mColumnInfos.Where(c => c.IsDatabaseColumn))
			{
				if (!table.Columns.Contains(info.mColumnName))
				{
					table.Columns.Add(info.mColumnName, info.mDotNetType);
				}
			}
		}

		internal void UpgradeDataInternal(Job job, string originalVersionNumber, DataTable table)
		{
			UpgradeData(job, originalVersionNumber, false, table);
		}

		internal void HandleJobLoadedInternal(Job job, CompleteJobState jobState)
		{
			HandleJobLoadedEx(job, jobState);
		}

		/// <summary>
		/// Makes the job's objects from the table's rows.
		/// </summary>
		internal void LoadBusinessObjects(Job job, DataTable table)
		{
			mIsLoadingBusinessObjects = true;
			try
			{
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
					{
						continue;
					}
					object[] values = new object[mColumnInfos.Count];
					foreach (ColumnInfo info in mColumnInfos.Where(c => c.IsDatabaseColumn))
					{
						object value = row[info.mColumnName];
						values[info.mColumnIndex] = (value is DBNull ? null : value);
					}
					BusinessObject bo = CreateExistingBusinessObject(job, values);
					if (bo != null)
					{
						bo.ClearDirty();
					}
				}
			}
			finally
			{
				mIsLoadingBusinessObjects = false;
			}
		}

		/// <summary>
		/// Replaces the table's rows by the job's objects.
		/// </summary>
		internal void FillDataTable(Job job, DataTable table)
		{
			AddMissingColumns(table);
			table.Rows.Clear();
			List<BusinessObject> objects = GetJobObjects(job).Objects.ToList();
			foreach (BusinessObject bo in objects)
			{
				bo.PrepareToSaveInternal();
			}
			foreach (BusinessObject bo in objects)
			{
				if (bo.IsDirty)
				{
					bo.UpdateSecurityFields();
				}
				DataRow row = table.NewRow();
				foreach (ColumnInfo info in mColumnInfos.Where(c => c.IsDatabaseColumn))
				{
					object value = bo.ColumnValues[info.mColumnIndex];
					if (value is IViewDependentValue)
					{
						value = ((IViewDependentValue)value).StoredValue;
					}
					row[info.mColumnName] = (value ?? DBNull.Value);
				}
				table.Rows.Add(row);
				bo.ClearDirty();
			}
		}

		#endregion

		#region Insert, drag and drop

		public virtual InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			return InsertActionFlags.None;
		}

		protected virtual bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			return true;
		}

		/// <summary>
		/// Copies each business object into the job; returns the copies.
		/// </summary>
		protected virtual ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			ArrayList inserted = new ArrayList();
			foreach (BusinessObject bo in objects.OfType<BusinessObject>())
			{
				BusinessObject copy = bo.CloneTo(job, false);
				if (copy != null)
				{
					inserted.Add(copy);
				}
			}
			return inserted;
		}

		/// <summary>
		/// Inserts the objects when PreInsertBusinessObjects allows it; null when it refuses.
		/// </summary>
		public ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, bool askUser)
		{
			Hashtable userResponses = new Hashtable();
			if (!PreInsertBusinessObjects(job, parentObjects, objects, action, userResponses))
			{
				return null;
			}
			return InsertBusinessObjects(job, parentObjects, objects, action, userResponses);
		}

		/// <summary>Inserts the objects with the answers the user already gave (e.g. in a copy dialog).</summary>
		public ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses, bool askUser)
		{
			Hashtable responses = (userResponses == null ? new Hashtable() : new Hashtable(userResponses));
			if (!PreInsertBusinessObjects(job, parentObjects, objects, action, responses))
			{
				return null;
			}
			return InsertBusinessObjects(job, parentObjects, objects, action, responses);
		}

		/// <summary>
		/// Before new objects are made from an entered column value; aborted refuses the value.
		/// </summary>
		protected virtual List<BusinessObject> PreCreateBusinessObjects(Job job, ArrayList defaultParents, string columnName, ref object proposedValue, out bool aborted)
		{
			aborted = false;
			return null;
		}

		/// <summary>
		/// Makes new objects under the default parents (e.g. a WBS detail under its WBS): the
		/// factory's PreCreateBusinessObjects may make them itself, or abort the normal creation (giving
		/// the objects it made, null when none); otherwise its
		/// default object is made while DefaultParentBusinessObjects holds the parents. A given
		/// column takes the proposed value within the same batch, so the factory's end-of-batch work
		/// sees it. An empty list when the factory makes none.
		/// </summary>
		public List<BusinessObject> InsertNewObjects(Job job, ArrayList defaultParents, string columnName, object proposedValue, bool askUser)
		{
			bool aborted;
			List<BusinessObject> created = PreCreateBusinessObjects(job, defaultParents ?? new ArrayList(), columnName, ref proposedValue, out aborted);
			if (aborted)
			{
				// The normal creation does not run: the objects the factory made itself, if any.
				return created;
			}
			if (!IsBusinessObjectThread)
			{
				// The questions to the user are asked; the new objects are made on the business-object thread (their defaults read its request).
				return (List<BusinessObject>)RequestWork(new[] { job }, this, "CreateNewObjects", true, job, defaultParents, created, columnName, proposedValue);
			}
			return CreateNewObjects(job, defaultParents, created, columnName, proposedValue);
		}

		/// <summary>InsertNewObjects after the factory's PreCreateBusinessObjects: the objects it made, or the factory's default object.</summary>
		private List<BusinessObject> CreateNewObjects(Job job, ArrayList defaultParents, List<BusinessObject> created, string columnName, object proposedValue)
		{
			BeginBatchOperation(job);
			try
			{
				if (created == null)
				{
					created = new List<BusinessObject>();
					DefaultParentBusinessObjects = (defaultParents == null || defaultParents.Count == 0 ? null : defaultParents.OfType<BusinessObject>().ToList());
					try
					{
						object createArgs = PreCreateDefaultBusinessObject(job);
						BusinessObject bo = CreateDefaultBusinessObject(job);
						PostCreateDefaultBusinessObject(job, createArgs);
						if (bo != null)
						{
							created.Add(bo);
						}
					}
					finally
					{
						DefaultParentBusinessObjects = null;
					}
				}
				if (columnName != null)
				{
					foreach (BusinessObject bo in created)
					{
						bo.SetColumnValue(columnName, proposedValue, -1, true, false);
					}
				}
			}
			finally
			{
				EndBatchOperation(job);
			}
			return created;
		}

		public virtual ArrayList ProcessDragDrop(DragDropData dragDropData)
		{
			return InsertBusinessObjects(dragDropData.Job, dragDropData.ParentBusinessObjects, dragDropData.BusinessObjects, dragDropData.InsertAction, false);
		}

		public virtual bool IsAllowedToCloneRelation(Job job, BusinessObject bo, BusinessObject existingParent, string columnName)
		{
			return true;
		}

		#endregion

		#region Dialogs and actions

		public virtual Type GetRegisterDialogType()
		{
			return null;
		}

		public virtual Type GetRegisterDialogTypeForEditing()
		{
			return GetRegisterDialogType();
		}

		protected virtual BusinessObjectFactoryActionConsumer CreateActionConsumer()
		{
			return new BusinessObjectFactoryActionConsumer(this);
		}

		protected virtual void VerifyIsActionVisible(SecurityServices.Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isVisible)
		{
		}

		internal void VerifyIsActionVisibleInternal(SecurityServices.Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isVisible)
		{
			VerifyIsActionVisible(action, isDetail, chosenInterface, ref isVisible);
		}

		private BusinessObjectFactoryActionConsumer mActionConsumer;

		/// <summary>
		/// The consumer that decides which user actions apply to the factory's objects.
		/// </summary>
		public BusinessObjectFactoryActionConsumer ActionConsumer
		{
			get { return mActionConsumer ?? (mActionConsumer = CreateActionConsumer()); }
		}

		public virtual bool AllowSelectionRegisterMultiSelect(ArrayList parentObjects, BusinessObjectFactory selectionRegisterFactory)
		{
			return true;
		}

		public virtual Filter ModifySelectionRegisterFilter(Job job, Filter filter)
		{
			return filter;
		}

		#endregion

		#region Properties

		/// <summary>True when a new job takes this factory's objects from the library job.</summary>
		public virtual bool IsDataCopiedToNewJobs
		{
			get { return false; }
		}

		public virtual bool HasDisplayLevels
		{
			get { return false; }
		}

		/// <summary>True when the objects keep LastChanged / LastChangedBy.</summary>
		public virtual bool HasSecurityFields
		{
			get { return false; }
		}

		public virtual bool MultipleBusinessObjectsUsePrimaryKey
		{
			get { return false; }
		}

		#endregion

		#region Static: threads, view, locks

		/// <summary>True on the thread that runs the business-object work requests.</summary>
		public static bool IsBusinessObjectThread
		{
			get { return BusinessObjectRequestManager.IsBusinessObjectThread; }
		}

		/// <summary>The unit-of-measure view in which quantities are shown.</summary>
		public static UnitOfMeasureViewMode CurrentViewMode { get; set; } = UnitOfMeasureViewMode.Primary;

		/// <summary>
		/// Locks the job for a task that must be alone in it; false when another task holds it.
		/// </summary>
		public static bool RequestJobLock(string jobCode, Guid jobUID, string reason, bool wait)
		{
			lock (mJobLocks)
			{
				if (mJobLocks.ContainsKey(jobCode))
				{
					return false;
				}
				mJobLocks[jobCode] = reason;
				return true;
			}
		}

		public static void UnlockJob(string jobCode)
		{
			lock (mJobLocks)
			{
				mJobLocks.Remove(jobCode);
			}
		}

		#endregion

		#region Static: server connection

		private const int kConnectTimeout = 30000;
		private const int kShutdownTimeout = 3000;

		/// <summary>
		/// The proxy through which this process sends requests to the BID server.
		/// </summary>
		public static TalvoNix.NetworkServices.Common.IServerProxy ServerProxy { get; private set; }

		/// <summary>
		/// Connects this process to the BID server through serverProxy, or (null) through a
		/// NetworkServerProxy to AppConfiguration's BidServerConnectionString, and registers its
		/// consumers there. The handler is told when the business-object thread dies. Throws
		/// SocketException when the server cannot be reached.
		/// </summary>
		public static void InitializeClientService(TalvoNix.NetworkServices.Common.BaseServerProxy serverProxy, Action<Exception> businessObjectThreadTerminatingHandler)
		{
			BusinessObjectRequestManager.ThreadTerminatingHandler = businessObjectThreadTerminatingHandler;
			if (serverProxy == null)
			{
				serverProxy = new TalvoNix.NetworkServices.Client.NetworkServerProxy(new TalvoNix.NetworkServices.Transports.Common.ConnectionString(AppConfiguration.Instance.BidServerConnectionString));
			}
			if (!serverProxy.Connect(kConnectTimeout))
			{
				serverProxy.Shutdown(kShutdownTimeout);
				throw new System.Net.Sockets.SocketException((int)System.Net.Sockets.SocketError.ConnectionRefused);
			}
			serverProxy.RegisterConsumers(new TalvoNix.NetworkServices.Client.RemoteExecutionClient(serverProxy));
			ServerProxy = serverProxy;
		}

		public static void DisconnectFromServer()
		{
			TalvoNix.NetworkServices.Common.BaseServerProxy serverProxy = ServerProxy as TalvoNix.NetworkServices.Common.BaseServerProxy;
			ServerProxy = null;
			if (serverProxy != null)
			{
				serverProxy.Shutdown(kShutdownTimeout);
			}
		}

		#endregion
	}
}
