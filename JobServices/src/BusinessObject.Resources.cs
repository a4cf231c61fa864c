using System;
using System.Collections;
using System.Linq;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A cost item whose dependent objects (resources, crews) the view lists, each included in it or not.
	/// </summary>
	public interface IDependentCostItem
	{
		bool IsIncluded(BusinessObject businessObject);
	}

	/// <summary>
	/// The column values of an object kept under a snapshot id, to be put back later.
	/// </summary>
	public class Snapshot
	{
		public object mColumnValues;

		/// <summary>What the owner keeps with the snapshot (e.g. the snapshots of objects restored with it).</summary>
		public object mExtraInfo;

		public Snapshot(object[] columnValues)
		{
			mColumnValues = columnValues.Clone();
		}
	}

	public partial class BusinessObject
	{
		private Hashtable mSnapshots;
		private bool mIsNew;
		private string[] mProtectedColumnNames = new string[0];

		/// <summary>True until the object was first saved with its job (it came into being in this session).</summary>
		public bool IsNew
		{
			get { return mIsNew; }
		}

		/// <summary>The job the object belongs to.</summary>
		public Job GetJob()
		{
			return mJob;
		}

		/// <summary>True between BeginEdit and the matching EndEdit.</summary>
		public bool IsEditInProgress
		{
			get { return mEditLevel > 0; }
		}

		/// <summary>True while a filter reads the object's display values to compare them.</summary>
		public bool IsSeekingFilterValue { get; set; }

		/// <summary>The object on whose behalf a view shows this object (e.g. the cost item listing it); null for none.</summary>
		public object ViewContext { get; set; }

		/// <summary>A unit value of 0 in the object's unit of measure.</summary>
		public UnitQuantity ZeroUnitQuantityObject
		{
			get { return new UnitQuantity(this, 0.0); }
		}

		/// <summary>A quantity of 0 in the object's unit of measure.</summary>
		public Quantity ZeroQuantityObject
		{
			get { return new Quantity(this, 0.0); }
		}

		/// <summary>
		/// As SetColumnValueDirect(columnName, value); with alwaysFireEvent the updated event is raised
		/// even when the value did not change.
		/// </summary>
		public bool SetColumnValueDirect(string columnName, object value, bool alwaysFireEvent)
		{
			bool changed = SetColumnValueDirect(columnName, value);
			if (!changed && alwaysFireEvent)
			{
				object current = GetColumnValue(columnName);
				OnBusinessObjectUpdated(columnName, current, current, true);
			}
			return changed;
		}

		/// <summary>Deletes the object on behalf of the caller, if its rules allow it.</summary>
		public void Delete(object caller)
		{
			Delete(caller, false);
		}

		/// <summary>
		/// Throws a BusinessObjectDeleteException when an object of one of the tables refers to this
		/// object (through a column whose factory is this object's).
		/// </summary>
		public void VerifyCanBeDeleted(params string[] tableNames)
		{
			foreach (string tableName in tableNames)
			{
				BusinessObjectFactory factory = BusinessObjectManager.Instance.GetFactory(tableName);
				if (factory == null)
				{
					continue;
				}
				foreach (ColumnInfo info in factory.ColumnInfos.Where(i => i.ReferencedFactory == mFactory))
				{
					if (factory.GetBusinessObjectsCount(mJob, info.mColumnName, UID) > 0)
					{
						throw new BusinessObjectDeleteException(String.Format(UIContent.BusinessObjectCannotBeDeleted, this));
					}
				}
			}
		}

		/// <summary>
		/// Gives the first unique text column a value that no other object of the job holds: the text
		/// itself, else the text followed by a number.
		/// </summary>
		protected void MakeUnique(string text)
		{
			ColumnInfo info = mFactory.ColumnInfos.FirstOrDefault(i => i.IsUnique && i.mDotNetType == typeof(string));
			if (info == null)
			{
				return;
			}
			string value = text;
			for (int i = 2; mFactory.GetBusinessObjects(mJob, info.mColumnName, value).OfType<BusinessObject>().Any(x => x != this); i++)
			{
				value = text + " " + i;
			}
			SetColumnValueDirect(info.mColumnName, value);
		}

		/// <summary>The column values by column name.</summary>
		public Hashtable GetColumnValuesByName()
		{
			Hashtable values = new Hashtable();
			foreach (ColumnInfo info in mFactory.ColumnInfos)
			{
				values[info.mColumnName] = mCurrentColumnValues[info.mColumnIndex];
			}
			return values;
		}

		/// <summary>The value of the column as a user reads it: for a reference, the text of the object referred to.</summary>
		public object GetHumanReadableForeignKeyColumnValue(string columnName)
		{
			ColumnInfo info = mFactory.GetColumnInfo(columnName);
			if (info != null && info.ReferencedFactory != null)
			{
				return GetColumnValueText(columnName);
			}
			return GetColumnValue(columnName);
		}

		/// <summary>Puts a Guid column back as it was, without the property's rules.</summary>
		public void RestoreGuid(string columnName, Guid value)
		{
			SetSafeDbGuidDirect(columnName, value);
		}

		/// <summary>The columns whose input is protected (locked against typing).</summary>
		public string[] ProtectedColumnNames
		{
			get { return mProtectedColumnNames; }
		}

		/// <summary>Protects the input of the columns, e.g. those an object had before it was deleted.</summary>
		public void CreateInputControls(string[] columnNames)
		{
			mProtectedColumnNames = (columnNames ?? new string[0]);
		}

		/// <summary>Whether cells of the object are linked to a spreadsheet; no link is made in this build.</summary>
		public virtual bool GetHasExcelLinks()
		{
			return false;
		}

		/// <summary>Raised when the unit of measure of the object changed, with the factor of the change.</summary>
		public event EventHandler<ViewColumnUpdatedEventArgs> UnitOfMeasureColumnUpdated;

		/// <summary>Raised when the currency of the object changed, with the factor of the change.</summary>
		public event EventHandler<ViewColumnUpdatedEventArgs> CurrencyColumnUpdated;

		protected void OnUnitOfMeasureColumnUpdated(string columnName, double factor, bool refreshOnly)
		{
			UnitOfMeasureColumnUpdated?.Invoke(this, new ViewColumnUpdatedEventArgs(columnName, factor, refreshOnly));
		}

		/// <summary>Tells the listeners that the currency-dependent columns are to be shown again.</summary>
		protected void RefreshCurrencyDependentColumns()
		{
			foreach (ColumnInfo info in mFactory.ColumnInfos.Where(i => i.mIsCurrencyDependentColumn))
			{
				object value = mCurrentColumnValues[info.mColumnIndex];
				OnBusinessObjectUpdated(info.mColumnName, value, value, true);
			}
		}

		#region Snapshots

		/// <summary>The snapshots of the object by id.</summary>
		public Hashtable Snapshots
		{
			get { return (mSnapshots ?? (mSnapshots = new Hashtable())); }
		}

		/// <summary>Keeps the object's values under the id (objects that UseSnapshots only).</summary>
		public void StoreSnapshot(Guid snapshotId)
		{
			if (!UseSnapshots)
			{
				return;
			}
			Snapshots[snapshotId] = new Snapshot(mCurrentColumnValues);
			StoreSnapshotEx(snapshotId);
		}

		/// <summary>Puts the values kept under the id back.</summary>
		public void RestoreSnapshot(Guid snapshotId)
		{
			if (UseSnapshots && Snapshots.ContainsKey(snapshotId))
			{
				RestoreSnapshotEx(snapshotId);
			}
		}

		/// <summary>Sets the database columns back to the values of the snapshot.</summary>
		private void RestoreSnapshotColumns(Guid snapshotId)
		{
			Snapshot snapshot = (mSnapshots == null ? null : (Snapshot)mSnapshots[snapshotId]);
			if (snapshot == null)
			{
				return;
			}
			object[] values = (object[])snapshot.mColumnValues;
			foreach (ColumnInfo info in mFactory.ColumnInfos.Where(i => i.IsDatabaseColumn && i.mColumnIndex != mFactory.mKeyColumnIndex))
			{
				SetColumnValueDirect(info.mColumnName, values[info.mColumnIndex]);
			}
		}

		#endregion
	}
}

namespace TalvoNix.JobServices
{
	public partial class UndeleteInfo
	{
		private readonly string[] mProtectedColumnNames;

		/// <summary>The columns whose input was protected when the object was deleted.</summary>
		public string[] ProtectedColumnNames
		{
			get { return mProtectedColumnNames; }
		}
	}
}
