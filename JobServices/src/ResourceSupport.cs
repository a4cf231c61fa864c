using System;
using System.Collections;

namespace TalvoNix.JobServices
{
	/// <summary>Tells of something that happened to a job.</summary>
	public delegate void JobEventHandler(Job job);

	/// <summary>
	/// Orders business objects by the values of the given columns, the first column first.
	/// </summary>
	public class BusinessObjectFieldComparer : IComparer
	{
		/// <summary>Orders rows by their RowNumber column.</summary>
		public static readonly BusinessObjectFieldComparer RowNumberComparer = new BusinessObjectFieldComparer(new string[] { "RowNumber" });

		private readonly string[] mColumnNames;

		public BusinessObjectFieldComparer(string[] columnNames)
		{
			mColumnNames = columnNames;
		}

		public int Compare(object x, object y)
		{
			BusinessObject first = (BusinessObject)x;
			BusinessObject second = (BusinessObject)y;
			foreach (string columnName in mColumnNames)
			{
				IComparable firstValue = first.GetColumnValue(columnName) as IComparable;
				object secondValue = second.GetColumnValue(columnName);
				int result = (firstValue == null ? (secondValue == null ? 0 : -1) : (secondValue == null ? 1 : firstValue.CompareTo(secondValue)));
				if (result != 0)
				{
					return result;
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// An object's unit of measure or currency changed; dependent values follow by Factor unless
	/// the change only asks for a refresh.
	/// </summary>
	public class ViewColumnUpdatedEventArgs : EventArgs
	{
		public ViewColumnUpdatedEventArgs(string columnName, double factor, bool refreshOnly)
		{
			ColumnName = columnName;
			Factor = factor;
			RefreshOnly = refreshOnly;
		}

		public string ColumnName { get; private set; }
		public double Factor { get; private set; }
		public bool RefreshOnly { get; private set; }
	}
}
