using System;
using System.Collections;
using System.Data;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// One record of a factory's table in a job. The values live in an object[] whose positions the
	/// factory's column indices give; the [DatabaseColumn] properties of the subclasses read and
	/// write them through the GetColumn* / SetColumnValueDirect members.
	/// </summary>
	public partial class BusinessObject : PersistentBusinessObject, IComparable
	{
		public const string kDescription = "Description";

		#region Fields

		protected Job mJob;
		protected BusinessObjectFactory mFactory;
		protected object[] mCurrentColumnValues;
		protected bool mIsDirty;

		private bool mIsDeleted;
		private bool mIsDeleting;
		private int mEditLevel;
		private System.Collections.Generic.List<BusinessObjectUpdatedEventArgs> mEditUpdates;

		#endregion

		#region Construction

		/// <summary>
		/// Prototype: a factory reads its columns from this instance; it holds no values.
		/// </summary>
		protected BusinessObject()
		{
		}

		/// <summary>
		/// A new object: default values, a new UID, attached to the job before its defaults are set.
		/// </summary>
		protected BusinessObject(Job job, BusinessObjectFactory factory)
		{
			mJob = job;
			mFactory = factory;
			mCurrentColumnValues = factory.CreateDefaultColumnValues(this);
			mIsDirty = true;
			mIsNew = true;
			factory.AddBusinessObject(job, this);
			Init();
			CacheValues();
			SetDefaultValues();
			factory.NoteBusinessObjectCreatedOrDeleted(job, this, true);
		}

		/// <summary>
		/// An object read from the job's data.
		/// </summary>
		protected BusinessObject(Job job, object[] columnValues, BusinessObjectFactory factory)
		{
			mJob = job;
			mFactory = factory;
			mCurrentColumnValues = columnValues;
			factory.PrepareExistingColumnValues(this);
			factory.AddBusinessObject(job, this);
			Init();
			CacheValues();
		}

		protected virtual void Init()
		{
		}

		protected virtual void CacheValues()
		{
		}

		protected virtual void SetDefaultValues()
		{
		}

		protected virtual void CreateChildren()
		{
		}

		internal void CreateChildrenInternal()
		{
			CreateChildren();
		}

		protected virtual void Dispose()
		{
		}

		internal void DisposeInternal()
		{
			Dispose();
			mIsDisposed = true;
			mJob = null;
		}

		#endregion

		#region Identity

		[DatabaseColumn("UID", SqlDbType.UniqueIdentifier, 16, IsReadOnly = true, IsNullAllowed = false, IsDisplayedInLookUpEdit = false)]
		public Guid UID
		{
			get { return GetColumnGuid(mFactory.mKeyColumnIndex); }
		}

		public Job JobAttachedTo
		{
			get { return mJob; }
		}

		public BusinessObjectFactory Factory
		{
			get { return mFactory; }
		}

		public bool IsDeleted
		{
			get { return mIsDeleted; }
		}

		public bool IsDeleting
		{
			get { return mIsDeleting; }
		}

		public bool IsDirty
		{
			get { return mIsDirty; }
		}

		protected virtual string DefaultUniqueDescriptor
		{
			get { return GetReadableName(GetType()); }
		}

		/// <summary>
		/// What a user calls this kind of object, e.g. "Account".
		/// </summary>
		public string ReadableName
		{
			get { return DefaultUniqueDescriptor; }
		}

		public virtual BusinessObject Parent
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// True when this object is an ancestor of the other (through Parent).
		/// </summary>
		public bool IsParentOf(BusinessObject other)
		{
			for (BusinessObject item = (other == null ? null : other.Parent); item != null; item = item.Parent)
			{
				if (item == this)
				{
					return true;
				}
			}
			return false;
		}

		public virtual Type GetRecordDialogType()
		{
			return null;
		}

		public virtual int CompareTo(object obj)
		{
			BusinessObject that = obj as BusinessObject;
			return (that == null ? -1 : UID.CompareTo(that.UID));
		}

		#endregion

		#region Column access

		internal object[] ColumnValues
		{
			get { return mCurrentColumnValues; }
		}

		private int GetColumnIndex(string columnName)
		{
			object index = mFactory.mColumnValueIndices[columnName];
			if (index == null)
			{
				throw new ArgumentException(String.Format(UIContent.UnknownColumn, columnName, mFactory.TableName));
			}
			return (int)index;
		}

		public object GetColumnValue(string columnName)
		{
			return mCurrentColumnValues[GetColumnIndex(columnName)];
		}

		public string GetColumnString(string columnName)
		{
			return mCurrentColumnValues[GetColumnIndex(columnName)] as string;
		}

		public Guid GetColumnGuid(string columnName)
		{
			return GetColumnGuid(GetColumnIndex(columnName));
		}

		public Guid GetColumnGuid(int index)
		{
			return DataAccessManager.GetSafeDbGuid(mCurrentColumnValues[index]);
		}

		public bool GetColumnBool(string columnName)
		{
			return GetColumnBool(GetColumnIndex(columnName));
		}

		public bool GetColumnBool(int index)
		{
			object value = mCurrentColumnValues[index];
			return (value is bool && (bool)value);
		}

		public int GetColumnInt(string columnName)
		{
			object value = mCurrentColumnValues[GetColumnIndex(columnName)];
			return (value == null || value is DBNull ? 0 : Convert.ToInt32(value));
		}

		public double GetColumnDouble(string columnName)
		{
			return GetColumnDouble(GetColumnIndex(columnName));
		}

		public double GetColumnDouble(int index)
		{
			object value = mCurrentColumnValues[index];
			if (value is IViewDependentValue)
			{
				return ((IViewDependentValue)value).StoredValue;
			}
			return (value == null || value is DBNull ? 0.0 : Convert.ToDouble(value));
		}

		public DateTime GetColumnDateTime(string columnName)
		{
			object value = mCurrentColumnValues[GetColumnIndex(columnName)];
			return (value is DateTime ? (DateTime)value : DateTime.MinValue);
		}

		public Quantity GetColumnQuantity(string columnName)
		{
			object value = mCurrentColumnValues[GetColumnIndex(columnName)];
			if (value == null || value is Quantity)
			{
				return (Quantity)value;
			}
			return (Quantity)CreateViewDependentValue(columnName, Convert.ToDouble(value), ViewDependentValueType.StoredValue);
		}

		/// <summary>
		/// The value as text; a Guid that refers to another factory's object gives that object's text.
		/// </summary>
		public string GetColumnValueText(string columnName)
		{
			ColumnInfo info = mFactory.GetColumnInfo(columnName);
			object value = mCurrentColumnValues[info.mColumnIndex];
			if (value is Guid && info.mAttribute.FactoryName != null)
			{
				BusinessObjectFactory factory = BusinessObjectManager.Instance.GetFactoryByTypeName(info.mAttribute.FactoryName);
				BusinessObject referenced = (factory == null ? null : factory.GetBusinessObject(mJob, (Guid)value));
				if (referenced != null)
				{
					return referenced.ToString();
				}
			}
			if (value is IViewDependentValue)
			{
				return ((IViewDependentValue)value).DisplayValue.ToString();
			}
			return (value == null ? String.Empty : value.ToString());
		}

		public object GetPropertyValue(ColumnInfo info)
		{
			if (info.mProperty == null)
			{
				return info.mGetMethodInfo.Invoke(this, new object[] { info.mIndex });
			}
			return info.mProperty.GetValue(this, null);
		}

		/// <summary>
		/// Writes a column without any of the property's rules. Returns true when the value changed;
		/// only then are the updated events raised.
		/// </summary>
		public bool SetColumnValueDirect(string columnName, object value)
		{
			ColumnInfo info = mFactory.GetColumnInfo(columnName);
			if (info == null)
			{
				throw new ArgumentException(String.Format(UIContent.UnknownColumn, columnName, mFactory.TableName));
			}

			if (value is DBNull)
			{
				value = null;
			}
			else if (info.IsViewDependent && value != null && !(value is IViewDependentValue))
			{
				value = CreateViewDependentValue(info, Convert.ToDouble(value), ViewDependentValueType.StoredValue);
			}

			object oldValue = mCurrentColumnValues[info.mColumnIndex];
			if (Object.Equals(oldValue, value))
			{
				return false;
			}

			mCurrentColumnValues[info.mColumnIndex] = value;
			mFactory.OnColumnValueChanged(mJob, this, info, oldValue, value);
			if (info.IsDatabaseColumn)
			{
				mIsDirty = true;
			}
			OnBusinessObjectUpdated(columnName, oldValue, value);
			return true;
		}

		public bool SetSafeDbGuidDirect(string columnName, Guid value)
		{
			return SetColumnValueDirect(columnName, ConvertGuid(value));
		}

		/// <summary>
		/// Guid.Empty is kept as no value (null in the job's data).
		/// </summary>
		public static object ConvertGuid(Guid value)
		{
			return (value == Guid.Empty ? null : (object)value);
		}

		/// <summary>
		/// Sets a column through its property, so the property's rules apply. A view-dependent column
		/// given a number takes it as the displayed value.
		/// </summary>
		public virtual void SetColumnValue(string columnName, object newValue, int index, bool handleViewColumn, bool requireAsEnteredMode)
		{
			if (!BusinessObjectFactory.IsBusinessObjectThread)
			{
				// The property's rules (e.g. recalculating the objects that depend on it) are business-object work.
				BusinessObjectFactory.RequestWork(new Job[0], this, "SetColumnValue", true, columnName, newValue, index, handleViewColumn, requireAsEnteredMode);
				return;
			}
			ColumnInfo info = mFactory.GetColumnInfo(columnName);
			if (handleViewColumn && info.IsViewDependent && newValue != null && !(newValue is IViewDependentValue))
			{
				newValue = CreateViewDependentValue(info, Convert.ToDouble(newValue), ViewDependentValueType.Displayed);
			}
			if (info.mProperty != null && info.mProperty.CanWrite)
			{
				if (newValue is IViewDependentValue && info.mProperty.PropertyType == typeof(double))
				{
					// A number property of a view-dependent column (e.g. a cost shown in the display currency) takes the stored value.
					newValue = ((IViewDependentValue)newValue).StoredValue;
				}
				else if (newValue is double && typeof(Quantity).IsAssignableFrom(info.mProperty.PropertyType))
				{
					// A number typed for a quantity (or unit value) column that the view does not convert.
					newValue = (info.mProperty.PropertyType == typeof(UnitQuantity) ? new UnitQuantity(this, (double)newValue, ViewDependentValueType.Displayed) : new Quantity(this, (double)newValue, ViewDependentValueType.Displayed));
				}
				info.mProperty.SetValue(this, newValue, null);
			}
			else
			{
				SetColumnValueDirect(columnName, newValue);
			}
		}

		public void SetDirty(string columnName)
		{
			mIsDirty = true;
		}

		public object GetDisplayColumnValue(string columnName)
		{
			return GetDisplayColumnValueEx(mFactory.GetColumnInfo(columnName), columnName);
		}

		protected virtual object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
		{
			object value = GetPropertyValue(info);
			if (value is IViewDependentValue)
			{
				return ((IViewDependentValue)value).DisplayValue;
			}
			return value;
		}

		public virtual bool IsColumnReadOnly(string columnName, InputSource inputSource)
		{
			ColumnInfo info = mFactory.GetColumnInfo(columnName);
			return (info == null || info.mAttribute.IsReadOnly || info.mProperty == null || !info.mProperty.CanWrite || !mFactory.IsEnabledByDependency(this, columnName));
		}

		/// <summary>
		/// Called before an input changes a column; false refuses the input.
		/// </summary>
		public virtual bool PreProcessDataColumnEvent(string columnName, InputSource inputSource, ref object proposedValue, ref ValidationResult validationResult)
		{
			return true;
		}

		public virtual DisplayStyle GetDisplayStyle(string columnName)
		{
			return DisplayStyle.None;
		}

		/// <summary>
		/// Text telling that another object of the job already holds the value of a unique column;
		/// null when none does. With isSingleColumn false, the other multi-column unique fields must
		/// match too.
		/// </summary>
		public virtual string GetUniqueConstraintViolatedText(string columnName, object newValue)
		{
			return GetUniqueConstraintViolatedText(columnName, newValue, true);
		}

		public string GetUniqueConstraintViolatedText(string columnName, object newValue, bool isSingleColumn)
		{
			var others = mFactory.GetBusinessObjects(mJob, columnName, newValue).OfType<BusinessObject>().Where(x => x != this);
			if (!isSingleColumn)
			{
				var fields = mFactory.ColumnInfos.Where(i => i.mAttribute.IsMulticolumnUniqueField && i.mColumnName != columnName).ToList();
				others = others.Where(x => fields.All(f => Object.Equals(
					BusinessObjectFactory.NormalizeValue(x.mCurrentColumnValues[f.mColumnIndex]),
					BusinessObjectFactory.NormalizeValue(mCurrentColumnValues[f.mColumnIndex]))));
			}
			return (others.Any() ? String.Format(UIContent.UniqueConstraintViolated, ReadableName, columnName, newValue) : null);
		}

		/// <summary>
		/// Gives a required column that has no value a unique one, e.g. "Account 3".
		/// </summary>
		protected virtual void PopulateRequiredField(string columnName)
		{
			if (!String.IsNullOrEmpty(GetColumnValue(columnName) as string))
			{
				return;
			}
			int i = 1;
			string value;
			do
			{
				value = DefaultUniqueDescriptor + " " + i++;
			}
			while (mFactory.GetBusinessObjectsCount(mJob, columnName, value) > 0);
			SetColumnValueDirect(columnName, value);
		}

		#endregion

		#region Events

		/// <summary>A column of this object changed.</summary>
		public event BusinessObjectUpdatedEventHandler BusinessObjectUpdated;

		public void OnBusinessObjectUpdated(string columnName, object newValue)
		{
			OnBusinessObjectUpdated(columnName, null, newValue, true);
		}

		public void OnBusinessObjectUpdated(string columnName, object oldValue, object newValue)
		{
			OnBusinessObjectUpdated(columnName, oldValue, newValue, false);
		}

		/// <summary>
		/// Tells the object's own hook, its listeners and the job's listeners of the factory (the
		/// listeners at the end of a batch when one runs) that a column changed.
		/// </summary>
		public void OnBusinessObjectUpdated(string columnName, object oldValue, object newValue, bool alwaysFireEvent)
		{
			OnBusinessObjectUpdatedEx(columnName, oldValue, newValue, alwaysFireEvent);
			if (mSuppressEvents)
			{
				return;
			}
			BusinessObjectUpdatedEventArgs args = new BusinessObjectUpdatedEventArgs(this, columnName, oldValue, newValue);
			if (BusinessObjectUpdated == null || !mFactory.HoldObjectUpdate(mJob, args))
			{
				BusinessObjectUpdated?.Invoke(args);
			}
			if (mEditLevel > 0)
			{
				mEditUpdates.Add(args);
			}
			else
			{
				mFactory.RaiseBusinessObjectsUpdated(mJob, new[] { args });
			}
		}

		/// <summary>
		/// Tells the object's own listeners of its updates held during a batch, as one update of their columns.
		/// </summary>
		internal void OnHeldBusinessObjectUpdates(System.Collections.Generic.IList<BusinessObjectUpdatedEventArgs> updates)
		{
			BusinessObjectUpdated?.Invoke(updates.Count == 1 ? updates[0] : new BusinessObjectUpdatedEventArgs(updates));
		}

		protected virtual void OnBusinessObjectUpdatedEx(string columnName, object oldValue, object newValue, bool alwaysFireEvent)
		{
		}

		/// <summary>
		/// Starts an edit of several columns; the job's listeners hear of the updates when the edit
		/// ends. Edits nest.
		/// </summary>
		public void BeginEdit()
		{
			if (mEditLevel++ == 0)
			{
				mEditUpdates = new System.Collections.Generic.List<BusinessObjectUpdatedEventArgs>();
				BeginEditEx();
			}
		}

		public void EndEdit()
		{
			if (mEditLevel > 0 && --mEditLevel == 0)
			{
				EndEditEx();
				var updates = mEditUpdates;
				mEditUpdates = null;
				mFactory.RaiseBusinessObjectsUpdated(mJob, updates);
			}
		}

		#endregion

		#region Units of measure and currency

		public virtual Guid UnitOfMeasureUID
		{
			get { return (mFactory.mUnitOfMeasureColumnIndex < 0 ? Guid.Empty : GetColumnGuid(mFactory.mUnitOfMeasureColumnIndex)); }
			set { SetSafeDbGuidDirect(mFactory.UnitOfMeasureColumnName, value); }
		}

		public virtual Guid AlternateUnitOfMeasureUID
		{
			get { return (mFactory.AlternateUnitOfMeasureColumnName == null ? Guid.Empty : GetColumnGuid(mFactory.AlternateUnitOfMeasureColumnName)); }
			set { SetSafeDbGuidDirect(mFactory.AlternateUnitOfMeasureColumnName, value); }
		}

		/// <summary>
		/// The currency column's value; an object of a factory without one has no currency, and
		/// setting it does nothing.
		/// </summary>
		public virtual Guid CurrencyUID
		{
			get { return (mFactory.CurrencyColumnInfo == null ? Guid.Empty : GetColumnGuid(mFactory.CurrencyColumnInfo.mColumnIndex)); }
			set
			{
				if (mFactory.CurrencyColumnInfo != null)
				{
					SetSafeDbGuidDirect(mFactory.CurrencyColumnInfo.mColumnName, value);
				}
			}
		}

		public UnitOfMeasure UnitOfMeasure
		{
			get { return UnitOfMeasureFactory.GetFactory().GetUnitOfMeasure(mJob, UnitOfMeasureUID); }
			set { UnitOfMeasureUID = (value == null ? Guid.Empty : value.UID); }
		}

		public UnitOfMeasure AlternateUnitOfMeasure
		{
			get { return UnitOfMeasureFactory.GetFactory().GetUnitOfMeasure(mJob, AlternateUnitOfMeasureUID); }
			set { AlternateUnitOfMeasureUID = (value == null ? Guid.Empty : value.UID); }
		}

		public ICurrency Currency
		{
			get { return CurrencyFactory.GetFactory().GetCurrency(mJob, CurrencyUID); }
			set { CurrencyUID = (value == null ? Guid.Empty : value.UID); }
		}

		/// <summary>
		/// The object whose unit of measure the given quantity column is in.
		/// </summary>
		public virtual BusinessObject GetUnitOfMeasureProvider(string columnName)
		{
			return this;
		}

		public virtual Guid GetAlternateUnitOfMeasureUID(string unitOfMeasureColumnName)
		{
			return AlternateUnitOfMeasureUID;
		}

		protected virtual IViewDependentValue CreateViewDependentValue(ColumnInfo info, double columnValue, ViewDependentValueType valueType)
		{
			if (info != null && info.mViewDependency != null && info.mViewDependency.IsUnitValue)
			{
				return new UnitQuantity(this, columnValue, valueType);
			}
			return new Quantity(this, columnValue, valueType);
		}

		public IViewDependentValue CreateViewDependentValue(string columnName, double columnValue, ViewDependentValueType valueType)
		{
			return CreateViewDependentValue(mFactory.GetColumnInfo(columnName), columnValue, valueType);
		}

		internal IViewDependentValue CreateViewDependentValueInternal(ColumnInfo info, double columnValue)
		{
			return CreateViewDependentValue(info, columnValue, ViewDependentValueType.StoredValue);
		}

		public virtual bool IsOkToAskWhenChangingUnitOfMeasure
		{
			get { return false; }
		}

		public virtual bool IsOkToAskWhenChangingCurrency
		{
			get { return false; }
		}

		/// <summary>
		/// Objects whose values change with this object's unit of measure.
		/// </summary>
		protected virtual ArrayList GetUnitOfMeasureLinkedObjects()
		{
			return null;
		}

		protected virtual ArrayList GetCurrencyLinkedObjects()
		{
			return null;
		}

		/// <summary>
		/// A total in the job's base currency as shown in the display currency.
		/// </summary>
		public double GetDisplayedTotalCostValue(double value)
		{
			return value;
		}

		public double GetDisplayedUnitCostValue(double value)
		{
			return value;
		}

		public static bool IsZero(double value)
		{
			return Math.Abs(value) < 1e-9;
		}

		public static bool IsZero(IViewDependentValue value)
		{
			return (value == null || IsZero(value.StoredValue));
		}

		#endregion

		#region Save

		/// <summary>
		/// Called on each object before the job is written.
		/// </summary>
		protected virtual void PrepareToSave()
		{
			StoreCachedValues();
		}

		/// <summary>
		/// Writes values that are calculated on reading into the column values, so they are saved.
		/// </summary>
		protected virtual void StoreCachedValues()
		{
		}

		internal void PrepareToSaveInternal()
		{
			PrepareToSave();
		}

		internal void ClearDirty()
		{
			mIsDirty = false;
			mIsNew = false;
		}

		public void UpdateSecurityFields()
		{
			UpdateSecurityFields(Environment.UserName, DateTime.Now);
		}

		/// <summary>
		/// Stamps who changed the object and when, for factories that keep those fields.
		/// </summary>
		public virtual void UpdateSecurityFields(string userName, DateTime time)
		{
			if (mFactory.HasSecurityFields)
			{
				SetColumnValueDirect("LastChanged", time);
				SetColumnValueDirect("LastChangedBy", userName);
			}
		}

		#endregion

		#region Delete

		public virtual bool CanBeDeleted
		{
			get { return true; }
		}

		/// <summary>
		/// Throws a BusinessObjectDeleteException when the object must not be deleted.
		/// </summary>
		public virtual void VerifyCanBeDeleted()
		{
		}

		public void Delete()
		{
			Delete(null, false);
		}

		/// <summary>
		/// Deletes the object. Without force, CanBeDeleted and VerifyCanBeDeleted must allow it.
		/// </summary>
		public void Delete(object caller, bool force)
		{
			if (!BusinessObjectFactory.IsBusinessObjectThread)
			{
				// Deleting updates the objects that depend on this one: business-object work.
				BusinessObjectFactory.RequestWork(new Job[0], this, "Delete", true, caller, force);
				return;
			}
			if (mIsDeleted || mIsDeleting)
			{
				return;
			}

			if (!force)
			{
				if (!CanBeDeleted)
				{
					throw new BusinessObjectDeleteException(String.Format(UIContent.BusinessObjectCannotBeDeleted, this));
				}
				VerifyCanBeDeleted();
			}

			if (!PreDelete())
			{
				return;
			}
			mIsDeleting = true;
			mFactory.BeginBatchOperation(mJob);
			try
			{
				object[] args = DeleteEx(caller);
				if (mJob != null)
				{
					mFactory.RemoveBusinessObject(mJob, this);
				}
				mIsDeleted = true;
				mFactory.NoteBusinessObjectCreatedOrDeleted(mJob, this, false);
				PostDelete(caller, args);
			}
			finally
			{
				mIsDeleting = false;
				mFactory.EndBatchOperation(mJob);
			}
		}

		protected virtual object[] DeleteEx(object caller)
		{
			return null;
		}

		protected virtual void PostDelete(object caller, object[] args)
		{
		}

		#endregion

		#region Clone

		/// <summary>
		/// The object of the given job that stands for this one (same key), or null.
		/// </summary>
		public virtual BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			return null;
		}

		public virtual bool AllowCloneOverwrite
		{
			get { return false; }
		}

		public virtual bool IsDefaultDragMove
		{
			get { return false; }
		}

		public virtual BusinessObject CloneTo(Job job, bool isMove)
		{
			bool cloned;
			return CloneTo(job, isMove, out cloned);
		}

		public virtual BusinessObject CloneTo(Job job, bool isMove, out bool cloned)
		{
			return CloneTo(job, isMove, out cloned, null, null);
		}

		/// <summary>
		/// Copies the object into the job. When the job already holds a like instance, that one is
		/// returned and cloned is false. The parent column takes newParent; other references are
		/// kept in the same job, mapped to their like instances in another job (cloned there the
		/// same way when it holds none), and dropped when the factory refuses to clone them.
		/// </summary>
		public virtual BusinessObject CloneTo(Job job, bool isMove, out bool cloned, string parentColumnName, BusinessObject newParent)
		{
			cloned = false;
			BusinessObject like = GetLikeInstance(job, newParent);
			if (like != null)
			{
				return like;
			}

			object[] values = new object[mCurrentColumnValues.Length];
			foreach (ColumnInfo info in mFactory.ColumnInfos)
			{
				object value = mCurrentColumnValues[info.mColumnIndex];
				if (info.mColumnIndex == mFactory.mKeyColumnIndex)
				{
					value = Guid.NewGuid();
				}
				else if (value is IViewDependentValue)
				{
					value = ((IViewDependentValue)value).StoredValue;
				}
				else if (info.mColumnName == parentColumnName)
				{
					value = (newParent == null ? null : (object)newParent.UID);
				}
				else if (value is Guid && info.mAttribute.FactoryName != null)
				{
					BusinessObjectFactory factory = BusinessObjectManager.Instance.GetFactoryByTypeName(info.mAttribute.FactoryName);
					BusinessObject referenced = (factory == null ? null : factory.GetBusinessObject(mJob, (Guid)value));
					if (!mFactory.IsAllowedToCloneRelation(job, this, referenced, info.mColumnName) || !IsAllowedToCloneRelation(job, referenced, info.mColumnName))
					{
						value = null;
					}
					else if (job != mJob && referenced != null)
					{
						BusinessObject referencedLike = referenced.GetLikeInstance(job, null) ?? referenced.CloneTo(job, false);
						value = (referencedLike == null ? null : (object)referencedLike.UID);
					}
				}
				values[info.mColumnIndex] = value;
			}

			BusinessObject clone;
			mFactory.BeginBatchOperation(job);
			try
			{
				clone = mFactory.CreateExistingBusinessObjectInternal(job, values);
			}
			finally
			{
				mFactory.EndBatchOperation(job);
			}
			if (clone != null)
			{
				clone.mIsDirty = true;
				cloned = true;
			}
			return clone;
		}

		#endregion
	}
}
