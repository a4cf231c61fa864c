using System;
using System.Collections;
using DevExpress.XtraGrid.Views.Base;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>A grid asks whether a row's object passes the register's filter.</summary>
	public class FilterFitEventArgs : EventArgs
	{
		public FilterFitEventArgs(BusinessObject businessObject, bool isFilterFit)
		{
			BusinessObject = businessObject;
			IsFilterFit = isFilterFit;
		}

		public BusinessObject BusinessObject { get; private set; }
		public bool IsFilterFit { get; set; }
	}

	public delegate void FilterFitEventHandler(object sender, FilterFitEventArgs e);

	/// <summary>A grid's data source that is asked too whether each of its objects is shown.</summary>
	public interface IFilterFitSource
	{
		bool HasFilterFitHandlers { get; }

		void OnFilterFit(object sender, FilterFitEventArgs e);
	}

	/// <summary>
	/// The rows of business objects a GridViewEx shows: those its hidden filter lets through and
	/// the FilterFit handlers accept.
	/// </summary>
	public partial class GridViewEx
	{
		private Filter mHiddenFilter;

		public GridViewEx()
		{
			CustomRowFilter += HandleCustomRowFilter;
		}

		/// <summary>Asked for each row's object whether the view shows it.</summary>
		public event FilterFitEventHandler FilterFit;

		/// <summary>The filter the user does not see: only objects it lets through are shown.</summary>
		public Filter HiddenFilter
		{
			get { return mHiddenFilter; }
			set { mHiddenFilter = value; RefreshData(); }
		}

		/// <summary>Shows the rows again, asking the filters anew.</summary>
		public void ResetItems()
		{
			RefreshData();
		}

		private void HandleCustomRowFilter(object sender, RowFilterEventArgs e)
		{
			IList rows = DataSource as IList;
			BusinessObject businessObject = (rows == null || e.ListSourceRow >= rows.Count ? null : rows[e.ListSourceRow] as BusinessObject);
			IFilterFitSource source = DataSource as IFilterFitSource;
			if (businessObject == null || (mHiddenFilter == null && FilterFit == null && (source == null || !source.HasFilterFitHandlers)))
			{
				return;
			}
			FilterFitEventArgs args = new FilterFitEventArgs(businessObject, IsFit(mHiddenFilter, businessObject));
			FilterFit?.Invoke(this, args);
			source?.OnFilterFit(this, args);
			e.Visible = args.IsFilterFit;
			e.Handled = true;
		}

		/// <summary>
		/// True when the object meets the filter's conditions: each condition joined by Or is met
		/// when it or the one before is, any other when it and the ones before are.
		/// </summary>
		private static bool IsFit(Filter filter, BusinessObject businessObject)
		{
			bool isFit = true;
			bool isFirst = true;
			foreach (Condition condition in (filter == null ? new System.Collections.Generic.List<Condition>() : filter.Conditions))
			{
				bool isMet = IsMet(condition, GetFilterValue(businessObject, condition.FieldName));
				bool isOr = condition.Boolean == Condition.BooleanType.Or || condition.Operator == Condition.OperatorType.OrEqual;
				isFit = (isFirst ? isMet : (isOr ? isFit || isMet : isFit && isMet));
				isFirst = false;
			}
			return isFit;
		}

		/// <summary>
		/// The object's value of the column as the grid shows it: its property (so computed columns such
		/// as IsLeaf have a value), a view-dependent value as its displayed number.
		/// </summary>
		private static object GetFilterValue(BusinessObject businessObject, string columnName)
		{
			ColumnInfo info = businessObject.Factory.GetColumnInfo(columnName);
			object value = (info == null ? businessObject.GetColumnValue(columnName) : businessObject.GetPropertyValue(info));
			return (value is IViewDependentValue ? ((IViewDependentValue)value).DisplayValue : value);
		}

		private static bool IsMet(Condition condition, object value)
		{
			object filterValue = condition.FilterValue;
			switch (condition.Operator)
			{
				case Condition.OperatorType.NotEqual:
					return !AreEqual(value, filterValue);
				case Condition.OperatorType.GreaterThan:
					return value is IComparable && filterValue != null && ((IComparable)value).CompareTo(Convert.ChangeType(filterValue, value.GetType())) > 0;
				case Condition.OperatorType.Contains:
					return value != null && filterValue != null && value.ToString().IndexOf(filterValue.ToString(), StringComparison.OrdinalIgnoreCase) >= 0;
				case Condition.OperatorType.Exists:
					return value != null && !(value is DBNull) && !(value is Guid && (Guid)value == Guid.Empty);
				default:
					return AreEqual(value, filterValue);
			}
		}

		private static bool AreEqual(object value, object filterValue)
		{
			if (value == null || filterValue == null || value.GetType() == filterValue.GetType() || !(filterValue is IConvertible))
			{
				return Equals(value, filterValue);
			}
			try
			{
				return Equals(value, Convert.ChangeType(filterValue, value.GetType()));
			}
			catch (Exception e) when (e is InvalidCastException || e is FormatException)
			{
				return false;
			}
		}
	}
}
