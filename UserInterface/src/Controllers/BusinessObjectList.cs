using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The business objects a grid shows, with one member per column of their factory: a column
	/// referring to another factory's objects shows that object's text, a view-dependent column its
	/// displayed value.
	/// </summary>
	internal class BusinessObjectList : BusinessObjectView, ITypedList
	{
		private readonly PropertyDescriptorCollection mProperties;

		public BusinessObjectList(BusinessObjectFactory factory, UndoController undoController)
		{
			mProperties = new PropertyDescriptorCollection(factory.ColumnInfos
				.Select(info => (PropertyDescriptor)new ColumnPropertyDescriptor(factory, info, undoController)).ToArray());
			AllowNew = false;
		}

		/// <summary>The members a register shows as columns, in the factory's reading order.</summary>
		public IEnumerable<ColumnPropertyDescriptor> ShownProperties
		{
			get
			{
				var columns = mProperties.Cast<ColumnPropertyDescriptor>().Where(p => p.IsShown).ToList();
				var ordered = columns.Where(p => p.Info.HumanReadableIndex >= 0).OrderBy(p => p.Info.HumanReadableIndex).ToList();
				return (ordered.Count > 0 ? ordered : columns);
			}
		}

		/// <summary>Replaces the shown objects, telling the grid once.</summary>
		public void SetObjects(IEnumerable<BusinessObject> objects)
		{
			RaiseListChangedEvents = false;
			try
			{
				Clear();
				foreach (BusinessObject bo in objects)
				{
					Add(bo);
				}
			}
			finally
			{
				RaiseListChangedEvents = true;
			}
			ResetBindings();
		}

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return mProperties;
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return String.Empty;
		}
	}

	/// <summary>
	/// A column of a factory's objects as a member: one the column's objects may take typing in is
	/// written as the user's change of the column (the factory's and the object's rules apply), and the
	/// register's undo controller keeps what takes it back.
	/// </summary>
	internal class ColumnPropertyDescriptor : PropertyDescriptor
	{
		private readonly BusinessObjectFactory mFactory;
		private readonly ColumnInfo mInfo;
		private readonly UndoController mUndoController;

		public ColumnPropertyDescriptor(BusinessObjectFactory factory, ColumnInfo info, UndoController undoController)
			: base(info.mColumnName, null)
		{
			mFactory = factory;
			mInfo = info;
			mUndoController = undoController;
		}

		public ColumnInfo Info
		{
			get { return mInfo; }
		}

		/// <summary>Keys and Guid columns that refer to no factory are not shown.</summary>
		public bool IsShown
		{
			get { return mInfo.mColumnIndex != mFactory.mKeyColumnIndex && (mInfo.mDotNetType != typeof(Guid) || IsReference) && mInfo.mDotNetType != typeof(byte[]); }
		}

		private bool IsReference
		{
			get { return mInfo.mDotNetType == typeof(Guid) && mInfo.ReferencedFactory != null; }
		}

		public override string DisplayName
		{
			get { return mInfo.mCaption; }
		}

		public override Type ComponentType
		{
			get { return typeof(BusinessObject); }
		}

		public override Type PropertyType
		{
			get { return (IsReference ? typeof(string) : mInfo.mDotNetType); }
		}

		/// <summary>A reference column (shown as its object's text) or one no one may type into (in any job).</summary>
		public override bool IsReadOnly
		{
			get { return IsReference || mInfo.IsReadOnly(null); }
		}

		public override object GetValue(object component)
		{
			BusinessObject bo = (BusinessObject)component;
			if (bo.IsDeleted || bo.JobAttachedTo == null)
			{
				return null;
			}
			if (IsReference)
			{
				return bo.GetColumnValueText(mInfo.mColumnName);
			}
			object value = bo.GetDisplayColumnValue(mInfo.mColumnName);
			if (value is IViewDependentValue)
			{
				value = ((IViewDependentValue)value).DisplayValue;
			}
			return value;
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			BusinessObject bo = (BusinessObject)component;
			// The edit's undo requests (its own and those of what it changed, e.g. a plug forecast's item) are gathered here.
			IRequest edit = BusinessObjectRequestManager.CreateWorkRequest(null, null, bo, "ToString", false, true, false, false, "Edit");
			try
			{
				if (bo.Factory.RequestColumnChange(bo.JobAttachedTo, InputSource.User, mInfo.mColumnName, -1,
					new ArrayList { new ColumnChangeInfo(bo.UID, GetValue(bo), value) }, true, edit))
				{
					foreach (IRequest undo in ((IBusinessObjectRequestData)edit.Data).UndoRequests)
					{
						mUndoController.Push(undo);
					}
				}
			}
			catch (BusinessObjectException exception)
			{
				// The object refuses the value; the cell shows the one it keeps.
				ErrorHandler.Instance.ShowError(exception.Message);
			}
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}
