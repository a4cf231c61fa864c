using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalvoNix.SecurityServices;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Hooks of a business object that job tracking refines (delta rows, custom summaries, unit values,
	/// undelete, unit of measure conversion).
	/// </summary>
	public partial class BusinessObject
	{
		/// <summary>True for a row that holds a change against an earlier row rather than a whole value.</summary>
		public virtual bool IsDelta
		{
			get { return false; }
			set { }
		}

		/// <summary>The value, or 0 where a division gave no number (NaN, infinity).</summary>
		public virtual double GetGoodValue(double value)
		{
			return (Double.IsNaN(value) || Double.IsInfinity(value) ? 0.0 : value);
		}

		/// <summary>The value a grid's custom summary adds up for the column.</summary>
		public virtual object GetPropertyValueForCustomSummary(ColumnInfo info, bool isCollapsed)
		{
			return GetPropertyValue(info);
		}

		/// <summary>False while the object cannot yet give the column's custom summary value.</summary>
		public virtual bool IsReadyForCustomSummary(string columnName, bool isUnitOfMeasureDependent, bool isCollapsed)
		{
			return true;
		}

		/// <summary>Converts the object's unit values when its unit of measure provider's unit changes by the factor.</summary>
		protected virtual void ConvertUnitOfMeasureDependentColumnValues(BusinessObject umProvider, double factor)
		{
		}

		/// <summary>Whether the column holds a value per unit of measure (its view dependency says so).</summary>
		public virtual bool IsUnitValue(ColumnInfo info)
		{
			return (info.mViewDependency != null && info.mViewDependency.IsUnitValue);
		}

		/// <summary>False where the user may not choose the object's unit of measure.</summary>
		public virtual bool IsUnitOfMeasureUIDEnabled
		{
			get { return true; }
		}

		internal void ConvertCurrencyDependentColumnValuesInternal(BusinessObject currencyProvider, double factor)
		{
			ConvertCurrencyDependentColumnValues(currencyProvider, factor);
		}

		/// <summary>What undoing the object's delete needs: its values and those of the given objects deleted with it.</summary>
		public virtual UndeleteInfo GetUndeleteInfo()
		{
			return new UndeleteInfo(this);
		}
	}

	/// <summary>
	/// The values of a deleted object (and of the objects deleted with it), kept to bring it back.
	/// </summary>
	public partial class UndeleteInfo
	{
		private readonly Job mJob;
		private readonly object[] mColumnValues;
		private readonly UndeleteInfo[] mChildUndeleteInfos;

		public UndeleteInfo(BusinessObject businessObject, params BusinessObject[] children)
		{
			mJob = businessObject.JobAttachedTo;
			mProtectedColumnNames = businessObject.ProtectedColumnNames;
			mColumnValues = (object[])businessObject.ColumnValues.Clone();
			mChildUndeleteInfos = (children ?? new BusinessObject[0]).Where(child => child != null).Select(child => child.GetUndeleteInfo()).ToArray();
		}

		public Job Job
		{
			get { return mJob; }
		}

		public object[] ColumnValues
		{
			get { return mColumnValues; }
		}

		public UndeleteInfo[] ChildUndeleteInfos
		{
			get { return mChildUndeleteInfos; }
		}
	}

	/// <summary>
	/// Hooks of a factory that job tracking refines (default objects, deletes, currency conversion,
	/// captions, matches, enabled actions).
	/// </summary>
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>Runs once the job's objects are loaded, before HandlePostJobReady.</summary>
		public virtual void HandleJobReady(Job job)
		{
		}

		/// <summary>Runs before the default object is made; what it returns goes to PostCreateDefaultBusinessObject.</summary>
		protected virtual object PreCreateDefaultBusinessObject(Job job)
		{
			return null;
		}

		/// <summary>Runs after the default object was made, with what PreCreateDefaultBusinessObject returned.</summary>
		protected virtual void PostCreateDefaultBusinessObject(Job job, object args)
		{
		}

		/// <summary>Runs before the objects are deleted; what it returns goes to PostDeleteBusinessObjects.</summary>
		protected virtual object PreDeleteBusinessObjects(Job job, ArrayList businessObjects)
		{
			return null;
		}

		/// <summary>Converts the money values of the objects when their currency's rate changes by the factor.</summary>
		protected virtual void ConvertCurrencyDependentColumnValues(Job job, IEnumerable<BusinessObject> businessObjects, double factor)
		{
			foreach (BusinessObject bo in businessObjects)
			{
				bo.ConvertCurrencyDependentColumnValuesInternal(bo.DefaultCurrencyProvider, factor);
			}
		}

		/// <summary>Whether undo brings the column's value back.</summary>
		protected virtual bool IsRestorableColumn(ColumnInfo info)
		{
			return true;
		}

		/// <summary>An existing object the new value of the column would duplicate; null for none.</summary>
		protected virtual BusinessObject GetPotentialMatchEx(BusinessObject bo, ColumnInfo info, object newValue)
		{
			return null;
		}

		/// <summary>Whether the factory's captions follow the provider factory's column captions.</summary>
		protected virtual bool IsCaptionConsumer(BusinessObjectFactory providerFactory, string providerColumnName)
		{
			return false;
		}

		/// <summary>Whether a row's attention style may be cleared.</summary>
		public virtual bool CanRemoveAttentionFromDisplayStyle
		{
			get { return true; }
		}

		protected virtual void VerifyIsActionEnabled(SecurityServices.Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isEnabled)
		{
		}

		internal void VerifyIsActionEnabledInternal(SecurityServices.Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isEnabled)
		{
			VerifyIsActionEnabled(action, isDetail, chosenInterface, ref isEnabled);
		}
	}
}
