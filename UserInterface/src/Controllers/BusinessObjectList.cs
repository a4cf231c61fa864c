using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;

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

		public BusinessObjectList(BusinessObjectFactory factory)
		{
			mProperties = new PropertyDescriptorCollection(factory.ColumnInfos
				.Select(info => (PropertyDescriptor)new ColumnPropertyDescriptor(factory, info)).ToArray());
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

	/// <summary>A column of a factory's objects as a read-only member.</summary>
	internal class ColumnPropertyDescriptor : PropertyDescriptor
	{
		private readonly BusinessObjectFactory mFactory;
		private readonly ColumnInfo mInfo;

		public ColumnPropertyDescriptor(BusinessObjectFactory factory, ColumnInfo info)
			: base(info.mColumnName, null)
		{
			mFactory = factory;
			mInfo = info;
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

		public override bool IsReadOnly
		{
			get { return true; }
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
			throw new NotSupportedException();
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}
