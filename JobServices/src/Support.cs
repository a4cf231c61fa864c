using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TalvoNix.DataAccess;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Runs a batch operation on each factory for the job until disposed: using (new BatchHelper(job, f1, f2)) { ... }.
	/// </summary>
	public partial class BatchHelper : IDisposable
	{
		private Job mJob;
		private BusinessObjectFactory[] mFactories;

		public BatchHelper(Job job, params BusinessObjectFactory[] factories)
		{
			mJob = job;
			mFactories = factories;
			foreach (BusinessObjectFactory factory in mFactories)
			{
				factory.BeginBatchOperation(mJob);
			}
		}

		public void Dispose()
		{
			if (mFactories == null)
			{
				return;
			}
			for (int i = mFactories.Length - 1; i >= 0; i--)
			{
				mFactories[i].EndBatchOperation(mJob);
			}
			mFactories = null;
		}
	}

	/// <summary>
	/// Thrown when an object may not be deleted; the message tells the user why.
	/// </summary>
	public partial class BusinessObjectDeleteException : BusinessObjectException
	{
		public BusinessObjectDeleteException(string message)
			: base(message)
		{
		}

		public BusinessObjectDeleteException(string title, string message)
			: base(message)
		{
			Title = title;
		}

		public string Title { get; private set; }
	}

	public partial class BusinessObjectUpdatedEventArgs : EventArgs
	{
		public BusinessObjectUpdatedEventArgs(BusinessObject businessObject, string columnName, object oldValue, object newValue)
		{
			AffectedBusinessObject = businessObject;
			ColumnName = columnName;
			OldValue = oldValue;
			NewValue = newValue;
			mColumns = (columnName == null ? new List<Column>() : new List<Column> { new Column(columnName, oldValue, newValue) });
		}

		/// <summary>
		/// One update of an object's several updates (a batch's): each column once, with its first old
		/// and its last new value; ColumnName, OldValue and NewValue are those of the first column.
		/// </summary>
		internal BusinessObjectUpdatedEventArgs(IList<BusinessObjectUpdatedEventArgs> updates)
		{
			AffectedBusinessObject = updates[0].AffectedBusinessObject;
			mColumns = updates.Where(u => u.ColumnName != null).GroupBy(u => u.ColumnName)
				.Select(g => new Column(g.Key, g.First().OldValue, g.Last().NewValue)).ToList();
			Column first = mColumns.FirstOrDefault();
			ColumnName = first?.ColumnName;
			OldValue = first?.OldValue;
			NewValue = first?.NewValue;
		}

		private List<Column> mColumns;

		public BusinessObject AffectedBusinessObject { get; private set; }
		public string ColumnName { get; private set; }
		public object OldValue { get; private set; }
		public object NewValue { get; private set; }

		public bool IsChanged(string columnName)
		{
			return mColumns.Exists(c => c.ColumnName == columnName);
		}

		/// <summary>The old and new value of an updated column.</summary>
		public class Column
		{
			public Column(string columnName, object oldValue, object newValue)
			{
				ColumnName = columnName;
				OldValue = oldValue;
				NewValue = newValue;
			}

			public string ColumnName { get; private set; }
			public object OldValue { get; private set; }
			public object NewValue { get; private set; }

			public bool IsChanged
			{
				get { return !Equals(OldValue, NewValue); }
			}
		}

		public BusinessObject UpdatedObject
		{
			get { return AffectedBusinessObject; }
		}

		/// <summary>The names of the updated columns (none when the update names no column).</summary>
		public string[] ColumnNames
		{
			get { return mColumns.Select(c => c.ColumnName).ToArray(); }
		}

		public bool Contains(string columnName)
		{
			return IsChanged(columnName);
		}

		/// <summary>True when any of the columns was updated.</summary>
		public bool IsChanged(params string[] columnNames)
		{
			return Array.Exists(columnNames, IsChanged);
		}

		/// <summary>The update of the column; null when the column was not updated.</summary>
		public Column GetColumn(string columnName)
		{
			return mColumns.Find(c => c.ColumnName == columnName);
		}

		public object GetOldValue(string columnName)
		{
			return GetColumn(columnName)?.OldValue;
		}

		public object GetNewValue(string columnName)
		{
			return GetColumn(columnName)?.NewValue;
		}
	}

	/// <summary>
	/// The updates of a factory's objects in a job, reported together at the end of a batch.
	/// </summary>
	public partial class BusinessObjectsChangedEventArgs : EventArgs
	{
		public BusinessObjectsChangedEventArgs(Job job, List<BusinessObjectUpdatedEventArgs> updatedArgsList)
		{
			Job = job;
			UpdatedArgsList = updatedArgsList;
		}

		public Job Job { get; private set; }
		/// <summary>The factory whose objects changed.</summary>
		public BusinessObjectFactory Factory { get; protected set; }
		public List<BusinessObjectUpdatedEventArgs> UpdatedArgsList { get; private set; }
		public List<BusinessObjectCreatedEventArgs> CreatedArgsList { get; } = new List<BusinessObjectCreatedEventArgs>();
		public List<BusinessObjectDeletedEventArgs> DeletedArgsList { get; } = new List<BusinessObjectDeletedEventArgs>();
	}

	/// <summary>
	/// A column of a child table that refers to the factory's objects.
	/// </summary>
	public partial class BusinessObjectRelation
	{
		public BusinessObjectRelation(string childTableName, string childColumnName)
		{
			ChildTableName = childTableName;
			ChildColumnName = childColumnName;
		}

		public string ChildTableName { get; private set; }
		public string ChildColumnName { get; private set; }
	}

	/// <summary>An item whose job progress can be tracked (an account, a cost item).</summary>
	public interface ITrackable
	{
		bool IsDeleted { get; }
		/// <summary>The item it sits under (null at the top).</summary>
		BusinessObject Parent { get; }
		bool HasChildren { get; }
		Guid CurrencyUID { get; }
		/// <summary>Whether as-built costs / progress may be recorded on the item itself, or on an item above it.</summary>
		bool IsAllowedAsBuiltCosts { get; }
		bool IsAllowedAsBuiltProgress { get; }
		bool IsAllowedAsBuiltCostsParent { get; }
		bool IsAllowedAsBuiltProgressParent { get; }
		/// <summary>True when the other item is this one, above it or below it (one leg of the tree).</summary>
		bool IsSameLeg(ITrackable other);
	}

	/// <summary>A factory whose objects can be merged between jobs.</summary>
	public interface IMergeableFactory
	{
	}

	/// <summary>A cost item or employment that counts as using its account.</summary>
	public interface IAccountUtilizationCostItem
	{
		bool IsDisconnected { get; }
	}

	/// <summary>An object whose computed summary columns depend on whether its row is collapsed.</summary>
	public interface ICustomSummaryObject2
	{
		object GetCustomPropertyValueForCustomSummary(CustomPropertyDescriptor p, bool isCollapsed);
	}

	/// <summary>
	/// Asks the IsMoveAllowed handlers whether items may go under new parents; a handler refuses by
	/// adding an error message.
	/// </summary>
	public partial class IsMoveAllowedEventArgs : EventArgs
	{
		private readonly List<string> mErrorMessages = new List<string>();

		public IsMoveAllowedEventArgs(BusinessObjectFactory factory, Job srcJob, Job dstJob, IEnumerable<ITrackable> children, IEnumerable<ITrackable> parents)
		{
			Factory = factory;
			SrcJob = srcJob;
			DstJob = dstJob;
			Children = children;
			Parents = parents;
		}

		public BusinessObjectFactory Factory { get; private set; }
		public Job SrcJob { get; private set; }
		public Job DstJob { get; private set; }
		public IEnumerable<ITrackable> Children { get; private set; }
		public IEnumerable<ITrackable> Parents { get; private set; }

		public IEnumerable<string> ErrorMessages
		{
			get { return mErrorMessages; }
		}

		public bool IsAllowed
		{
			get { return mErrorMessages.Count == 0; }
		}

		public void AddErrorMessage(string message)
		{
			mErrorMessages.Add(message);
		}
	}

	/// <summary>
	/// Sort keys for hierarchical codes: the separator becomes a space, which sorts before any code
	/// character, so "10" &lt; "10.5" &lt; "10.20" &lt; "100" keeps children under their parent.
	/// </summary>
	public static class HiddenSortHelper
	{
		public static string GetNonNumericSortableCode(string code, string separator)
		{
			if (code == null || String.IsNullOrEmpty(separator))
			{
				return code;
			}
			return code.Replace(separator, " ");
		}
	}

	/// <summary>The per-user state of a job as the job is loaded.</summary>
	public partial class CompleteJobState
	{
		private readonly Dictionary<string, object> mAdditionalData = new Dictionary<string, object>();

		public object GetAdditionalData(string key)
		{
			object value;
			return (mAdditionalData.TryGetValue(key, out value) ? value : null);
		}
	}

	/// <summary>The changed per-user state of a job, as it is written for a user.</summary>
	public class ModifiedJobState
	{
		private readonly Dictionary<string, object> mAdditionalData = new Dictionary<string, object>();

		public void SetAdditionalData(string key, object value)
		{
			mAdditionalData[key] = value;
		}
	}

	public delegate void ModifiedJobStateCreatedEventHandler(Job job, ModifiedJobState state, bool isForNewUser);

	public static class ModifiedJobStateLoader
	{
		/// <summary>Raised when a modified job state is made for a job.</summary>
		public static event ModifiedJobStateCreatedEventHandler ModifiedJobStateCreated;
	}

	/// <summary>What a drop puts where.</summary>
	public class DragDropData
	{
		public Job Job { get; set; }
		public ArrayList ParentBusinessObjects { get; set; }
		public ArrayList BusinessObjects { get; set; }
		public BusinessObjectFactory.InsertActionFlags InsertAction { get; set; }
	}

	public static partial class DragDropHelper
	{
		/// <summary>Lets a register change the drop effect of objects dragged onto one of its rows.</summary>
		public delegate void ModifyDragActionEventHandler(object sender, System.Windows.Forms.DragEventArgs e, BusinessObjectFactory factory, BusinessObject source, BusinessObject destination);

		public static bool IsActionActive(BusinessObjectFactory.InsertActionFlags flag, BusinessObjectFactory.InsertActionFlags action)
		{
			return flag != 0 && (action & flag) == flag;
		}
	}

	/// <summary>The titles the user may rename (e.g. "Original Budget").</summary>
	public static partial class CustomTitlesManager
	{
		public static string OriginalBudgetTitle
		{
			get { return UserInterface.UIContent.OriginalBudgetTitle; }
		}
	}

	public static class UIHelper
	{
		/// <summary>
		/// True when messages may be shown to a user; the program's start sets it.
		/// </summary>
		public static bool IsUserInteractionAllowed { get; set; }

		/// <summary>
		/// For a program without a user (a service): no message is shown, only logged.
		/// </summary>
		public static void DisableUserInteraction()
		{
			IsUserInteractionAllowed = false;
		}
	}

	/// <summary>
	/// A computed property of a factory's objects, whose value a handler gives.
	/// </summary>
	public class CustomPropertyDescriptor : PropertyDescriptor
	{
		public delegate object GetCustomValueEventHandler(CustomPropertyDescriptor sender, object component);
		public delegate void SetCustomValueEventHandler(CustomPropertyDescriptor sender, object component, object value);

		private readonly string mCaption;
		private readonly Type mPropertyType;
		private readonly Type mComponentType;
		private readonly GetCustomValueEventHandler mGetValue;
		private readonly SetCustomValueEventHandler mSetValue;

		public CustomPropertyDescriptor(string name, string caption, Type propertyType, Type componentType,
			GetCustomValueEventHandler getValue, SetCustomValueEventHandler setValue)
			: base(name, null)
		{
			mCaption = caption;
			mPropertyType = propertyType;
			mComponentType = componentType;
			mGetValue = getValue;
			mSetValue = setValue;
		}

		/// <summary>The column of the source factory the value comes from.</summary>
		public string SourcePropertyName
		{
			get { return Name; }
		}

		public override string DisplayName
		{
			get { return mCaption; }
		}

		public override Type ComponentType
		{
			get { return mComponentType; }
		}

		public override Type PropertyType
		{
			get { return mPropertyType; }
		}

		public override bool IsReadOnly
		{
			get { return mSetValue == null; }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			return mGetValue(this, component);
		}

		public override void SetValue(object component, object value)
		{
			mSetValue(this, component, value);
		}

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}

	/// <summary>The system database "BidMaster".</summary>
	public sealed partial class BidMaster
	{
		public static readonly string StaticCode = "BidMaster";
		public static readonly Guid StaticUID = Guid.Empty;

		public static readonly BidMaster Instance = new BidMaster();

		/// <summary>
		/// The jobs a work request on the BidMaster database (e.g. on a job's entry there) concerns:
		/// none of the jobs' own data.
		/// </summary>
		public static readonly Job[] JobArray = new Job[0];

		private BidMaster()
		{
		}

		/// <summary>True once Load has read the database (one not yet written has no rows).</summary>
		public bool IsLoaded { get; private set; }

		/// <summary>
		/// Reads the BidMaster database; IsLoaded tells whether it could be read.
		/// </summary>
		public void Load()
		{
			try
			{
				HandleLoaded(TalvoNix.DataAccess.DataAccessManager.LoadDataSet(StaticCode));
				IsLoaded = true;
			}
			catch (Exception ex)
			{
				TalvoNix.UtilityServices.Configuration.LogManager.Log(ex);
				IsLoaded = false;
			}
		}
	}

	/// <summary>A setting of the application, kept in the BidMaster database.</summary>
	public class ApplicationSetting
	{
		public string Category { get; set; }
		public string Name { get; set; }
		public string Setting { get; set; }
	}

	/// <summary>Conditions on column values.</summary>
	public partial class Filter
	{
		private readonly List<Condition> mConditions = new List<Condition>();

		public List<Condition> Conditions
		{
			get { return mConditions; }
		}

		public Condition AddCondition(string fieldName, Condition.OperatorType operatorType, object filterValue)
		{
			Condition condition = new Condition(fieldName, operatorType, filterValue);
			mConditions.Add(condition);
			return condition;
		}

		/// <summary>Adds a condition joined to the ones before it by the boolean operator.</summary>
		public Condition AddCondition(string fieldName, Condition.OperatorType operatorType, Condition.BooleanType booleanType, object filterValue)
		{
			Condition condition = new Condition(fieldName, operatorType, filterValue);
			condition.Boolean = booleanType;
			mConditions.Add(condition);
			return condition;
		}
	}


	public partial class CostCategory
	{
		public CostCategory(int index, string name, string caption)
		{
			Index = index;
			Name = name;
			Caption = caption;
		}

		public int Index { get; private set; }
		public string Name { get; private set; }
		public string Caption { get; private set; }
	}

	/// <summary>
	/// The cost categories (labour, equipment, ...) of the product, by index.
	/// </summary>
	public static partial class CostCategoryManager
	{
		private static readonly List<CostCategory> mCostCategories = new List<CostCategory>();
		private static readonly List<int> mTopLevelCategoryIndices = new List<int>();

		public static CostCategory GetCostCategory(int index)
		{
			return mCostCategories.FirstOrDefault(c => c.Index == index);
		}

		/// <summary>The indices of the categories right under the root of the hierarchy, in index order (filled when the categories load).</summary>
		public static int[] TopLevelCategoryIndices
		{
			get { return mTopLevelCategoryIndices.ToArray(); }
		}
	}
}
