using System;
using System.Collections;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Hooks of a factory that the domain factories refine (captions, enumerations, choices,
	/// registers, cloning and merging jobs, undeleting, upgrading stored data).
	/// </summary>
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>Runs once the factory's columns are known.</summary>
		protected virtual void PostInit()
		{
		}

		/// <summary>The column's caption in the job.</summary>
		public virtual string GetCaption(Job job, string columnName)
		{
			ColumnInfo info = GetColumnInfo(columnName);
			return (info == null ? columnName : info.mCaption);
		}

		/// <summary>The caption of column index of an indexed column ("_Name@").</summary>
		public virtual string GetCaption(Job job, string baseColumnName, int index)
		{
			return GetCaption(job, baseColumnName + index);
		}

		/// <summary>The enum type whose values the column holds; null for other columns.</summary>
		public virtual Type GetEnumeration(string columnName)
		{
			return null;
		}

		/// <summary>Limits the choices a column offers in the job; null offers all of them.</summary>
		public virtual Filter GetValidChoicesFilter(Job job, ColumnInfo columnInfo)
		{
			return null;
		}

		/// <summary>Whether the object shows in the register's find mode.</summary>
		public virtual bool IsValidInFindMode(Job job, BusinessObject bo)
		{
			return true;
		}

		public virtual bool UseArrayListInGetAllowedInsertAction
		{
			get { return false; }
		}

		public virtual bool IsAccessControlAllowed
		{
			get { return true; }
		}

		public virtual bool IsExcelLinkingAllowed
		{
			get { return true; }
		}

		public virtual bool AutoPopulateRegisterColumns
		{
			get { return true; }
		}

		/// <summary>Whether the factory's objects take part in merging jobs.</summary>
		public virtual bool IsMergeableFactory(bool includePublishedJobs, bool includeFuelCosts)
		{
			return this is IMergeableFactory;
		}

		/// <summary>Runs before the factory's objects are cloned from one job into another.</summary>
		protected virtual void BeginCloneTo(Job sourceJob, Job destinationJob, bool bareBones, bool overwrite)
		{
		}

		/// <summary>Merges the factory's objects of the source job into the destination job.</summary>
		public virtual void Merge(Job sourceJob, Job destinationJob)
		{
		}

		/// <summary>The objects of the job whose column refers to the parent object.</summary>
		public virtual ArrayList GetDependentObjects(Job job, string columnName, BusinessObject parentObject)
		{
			return GetBusinessObjects(job, columnName, parentObject.UID);
		}

		/// <summary>Runs after DeleteEx's objects were deleted, with what DeleteEx returned.</summary>
		protected virtual void PostDeleteBusinessObjects(Job job, object args)
		{
		}

		/// <summary>Brings deleted objects back (undo).</summary>
		protected virtual void RestoreDeletedObjects(ArrayList undeleteInfos)
		{
		}

		/// <summary>The values a column offers before any object holds them.</summary>
		protected virtual object[] GetPredefinedValuesInternal(string columnName)
		{
			return null;
		}

		/// <summary>Old column name -> new column name, for tables saved by older versions.</summary>
		protected virtual Hashtable UpgradedColumnNames
		{
			get { return null; }
		}

		/// <summary>Lets the factory act on column changes of the job before they reach the objects; false stops them.</summary>
		protected virtual bool PreProcessDataColumnEvents(Job job, string columnName, ArrayList columnChangeInfos)
		{
			return true;
		}

		/// <summary>Whether a stored unit value column must be converted when an old job is upgraded.</summary>
		protected virtual bool IsUnitOfMeasureUpgradeRequired(DataColumn column, bool isUnitValue)
		{
			return false;
		}

		/// <summary>The factory of the objects that give a stored row its unit of measure (upgrade).</summary>
		protected virtual BusinessObjectFactory GetUnitOfMeasureProviderFactory(string originalVersionNumber, string columnName)
		{
			return this;
		}

		/// <summary>The unit of measure a stored row was saved in (upgrade).</summary>
		protected virtual Guid GetStoredUnitOfMeasureUID(DataTable table, DataRow row, string originalVersionNumber, string columnName)
		{
			return (table.Columns.Contains(columnName) && row[columnName] is Guid ? (Guid)row[columnName] : Guid.Empty);
		}
	}
}
