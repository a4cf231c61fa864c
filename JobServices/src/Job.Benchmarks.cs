using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using TalvoNix.DataAccess;

namespace TalvoNix.JobServices
{
	/// <summary>Where the historical data that the job's items are benchmarked against comes from.</summary>
	public partial interface IBenchmarkDataSource
	{
		/// <summary>The values the job filter column takes among the historical jobs.</summary>
		object GetJobFilterChoices(string columnName);
	}

	/// <summary>The job's benchmark settings: the data sources and the filters of the historical data.</summary>
	public partial class Job
	{
		[DatabaseColumn("BenchmarkDataSourceAsEstimated", SqlDbType.NVarChar, 100, UsePredefinedValues = true)]
		public string BenchmarkDataSourceAsEstimated { get { return GetColumnString("BenchmarkDataSourceAsEstimated"); } set { SetColumnValueDirect("BenchmarkDataSourceAsEstimated", value); } }

		[DatabaseColumn("BenchmarkDataSourceAsBuilt", SqlDbType.NVarChar, 100, UsePredefinedValues = true)]
		public string BenchmarkDataSourceAsBuilt { get { return GetColumnString("BenchmarkDataSourceAsBuilt"); } set { SetColumnValueDirect("BenchmarkDataSourceAsBuilt", value); } }

		[DatabaseColumn("BenchmarkAsEstimatedCostItemFilter", SqlDbType.NVarChar, 4000)]
		public Filter BenchmarkAsEstimatedCostItemFilter { get { return GetFilterColumn("BenchmarkAsEstimatedCostItemFilter"); } set { SetFilterColumn("BenchmarkAsEstimatedCostItemFilter", value); } }

		[DatabaseColumn("BenchmarkAsEstimatedAccountFilter", SqlDbType.NVarChar, 4000)]
		public Filter BenchmarkAsEstimatedAccountFilter { get { return GetFilterColumn("BenchmarkAsEstimatedAccountFilter"); } set { SetFilterColumn("BenchmarkAsEstimatedAccountFilter", value); } }

		[DatabaseColumn("BenchmarkAsEstimatedJobFilter", SqlDbType.NVarChar, 4000)]
		public Filter BenchmarkAsEstimatedJobFilter { get { return GetFilterColumn("BenchmarkAsEstimatedJobFilter"); } set { SetFilterColumn("BenchmarkAsEstimatedJobFilter", value); } }

		[DatabaseColumn("BenchmarkAsBuiltCostItemFilter", SqlDbType.NVarChar, 4000)]
		public Filter BenchmarkAsBuiltCostItemFilter { get { return GetFilterColumn("BenchmarkAsBuiltCostItemFilter"); } set { SetFilterColumn("BenchmarkAsBuiltCostItemFilter", value); } }

		[DatabaseColumn("BenchmarkAsBuiltAccountFilter", SqlDbType.NVarChar, 4000)]
		public Filter BenchmarkAsBuiltAccountFilter { get { return GetFilterColumn("BenchmarkAsBuiltAccountFilter"); } set { SetFilterColumn("BenchmarkAsBuiltAccountFilter", value); } }

		[DatabaseColumn("BenchmarkAsBuiltJobFilter", SqlDbType.NVarChar, 4000)]
		public Filter BenchmarkAsBuiltJobFilter { get { return GetFilterColumn("BenchmarkAsBuiltJobFilter"); } set { SetFilterColumn("BenchmarkAsBuiltJobFilter", value); } }

		[DatabaseColumn("BenchmarkAsEstimatedItemFilterText", SqlDbType.NVarChar, 4000, IsDatabaseColumn = false, IsReadOnly = true)]
		public string BenchmarkAsEstimatedItemFilterText { get { return GetFilterText(BenchmarkAsEstimatedCostItemFilter); } }

		[DatabaseColumn("BenchmarkAsEstimatedAccountFilterText", SqlDbType.NVarChar, 4000, IsDatabaseColumn = false, IsReadOnly = true)]
		public string BenchmarkAsEstimatedAccountFilterText { get { return GetFilterText(BenchmarkAsEstimatedAccountFilter); } }

		[DatabaseColumn("BenchmarkAsEstimatedJobFilterText", SqlDbType.NVarChar, 4000, IsDatabaseColumn = false, IsReadOnly = true)]
		public string BenchmarkAsEstimatedJobFilterText { get { return GetFilterText(BenchmarkAsEstimatedJobFilter); } }

		[DatabaseColumn("BenchmarkAsBuiltItemFilterText", SqlDbType.NVarChar, 4000, IsDatabaseColumn = false, IsReadOnly = true)]
		public string BenchmarkAsBuiltItemFilterText { get { return GetFilterText(BenchmarkAsBuiltCostItemFilter); } }

		[DatabaseColumn("BenchmarkAsBuiltAccountFilterText", SqlDbType.NVarChar, 4000, IsDatabaseColumn = false, IsReadOnly = true)]
		public string BenchmarkAsBuiltAccountFilterText { get { return GetFilterText(BenchmarkAsBuiltAccountFilter); } }

		[DatabaseColumn("BenchmarkAsBuiltJobFilterText", SqlDbType.NVarChar, 4000, IsDatabaseColumn = false, IsReadOnly = true)]
		public string BenchmarkAsBuiltJobFilterText { get { return GetFilterText(BenchmarkAsBuiltJobFilter); } }

		/// <summary>The data source the job's estimated items are benchmarked against; null when none is chosen or known.</summary>
		public IBenchmarkDataSource GetBenchmarkDataSourceAsEstimated()
		{
			return JobFactory.GetFactory().GetBenchmarkDataSource(BenchmarkDataSourceAsEstimated);
		}

		/// <summary>The data source the job's as-built items are benchmarked against; null when none is chosen or known.</summary>
		public IBenchmarkDataSource GetBenchmarkDataSourceAsBuilt()
		{
			return JobFactory.GetFactory().GetBenchmarkDataSource(BenchmarkDataSourceAsBuilt);
		}

		private const char kFieldSeparator = '\t';
		private const char kConditionSeparator = '\n';

		/// <summary>The filter the column keeps as text: one condition a line, its field, operator, joining and value.</summary>
		private Filter GetFilterColumn(string columnName)
		{
			Filter filter = new Filter();
			string text = GetColumnString(columnName);
			if (String.IsNullOrEmpty(text))
			{
				return filter;
			}
			foreach (string line in text.Split(kConditionSeparator))
			{
				string[] parts = line.Split(new[] { kFieldSeparator }, 4);
				if (parts.Length == 4)
				{
					filter.AddCondition(parts[0], (Condition.OperatorType)Enum.Parse(typeof(Condition.OperatorType), parts[1]),
						(Condition.BooleanType)Enum.Parse(typeof(Condition.BooleanType), parts[2]), parts[3]);
				}
			}
			return filter;
		}

		private void SetFilterColumn(string columnName, Filter filter)
		{
			string text = (filter == null ? null : String.Join(kConditionSeparator.ToString(), filter.Conditions.Cast<Condition>()
				.Select(c => String.Join(kFieldSeparator.ToString(), c.FieldName, c.Operator, c.Boolean, Convert.ToString(c.FilterValue, CultureInfo.InvariantCulture)))));
			SetColumnValueDirect(columnName, String.IsNullOrEmpty(text) ? null : text);
		}

		/// <summary>The filter as the user reads it, e.g. "Type = Pipe and Size &lt;&gt; 2".</summary>
		private static string GetFilterText(Filter filter)
		{
			StringBuilder text = new StringBuilder();
			foreach (Condition condition in filter.Conditions)
			{
				if (text.Length > 0)
				{
					text.Append(condition.Boolean == Condition.BooleanType.Or || condition.Operator == Condition.OperatorType.OrEqual ? " or " : " and ");
				}
				text.Append(condition.FieldName).Append(' ').Append(GetOperatorText(condition.Operator)).Append(' ').Append(condition.FilterValue);
			}
			return text.ToString();
		}

		private static string GetOperatorText(Condition.OperatorType operatorType)
		{
			switch (operatorType)
			{
				case Condition.OperatorType.EqualTo:
				case Condition.OperatorType.OrEqual:
					return "=";
				case Condition.OperatorType.NotEqual:
					return "<>";
				case Condition.OperatorType.GreaterThan:
					return ">";
				case Condition.OperatorType.Contains:
					return "contains";
				default:
					return operatorType.ToString();
			}
		}
	}

	public partial class JobFactory
	{
		/// <summary>The data source of that name: none, as no part of this product supplies a benchmark data source.</summary>
		public IBenchmarkDataSource GetBenchmarkDataSource(string name)
		{
			return null;
		}

		internal string[] GetBenchmarkDataSourceNames()
		{
			return new string[0];
		}
	}
}
