using System;
using System.Collections.Generic;

namespace TalvoNix.JobServices
{
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>The controlling column of each dependent column.</summary>
		private readonly Dictionary<string, string> mEnablingColumns = new Dictionary<string, string>();

		/// <summary>
		/// The dependent columns may be edited only while the enabling column of the object is set
		/// (true, a reference to an object, or any other value but none).
		/// </summary>
		protected void AddEnablingDependency(string enablingColumnName, params string[] dependentColumnNames)
		{
			foreach (string dependentColumnName in dependentColumnNames)
			{
				mEnablingColumns[dependentColumnName] = enablingColumnName;
			}
		}

		/// <summary>False when the column depends on an enabling column of the object that is not set.</summary>
		internal bool IsEnabledByDependency(BusinessObject businessObject, string columnName)
		{
			string enablingColumnName;
			if (columnName == null || !mEnablingColumns.TryGetValue(columnName, out enablingColumnName))
			{
				return true;
			}
			object value = businessObject.GetColumnValue(enablingColumnName);
			if (value is bool)
			{
				return (bool)value;
			}
			if (value is Guid)
			{
				return (Guid)value != Guid.Empty;
			}
			return value != null && !(value is DBNull);
		}
	}

	public partial class BusinessObject
	{
		/// <summary>The column's caption as text to show.</summary>
		public string GetHumanReadableName(string columnName)
		{
			ColumnInfo info = mFactory.GetColumnInfo(columnName);
			return (info == null || info.CleanCaption == null ? columnName : info.CleanCaption);
		}
	}
}
