// Stand-in for DevExpress.Data (DevExpress WinForms), written from the callers in this tree: not DevExpress code.

namespace DevExpress.Data
{
	/// <summary>How a grid column orders its rows; None leaves the list order.</summary>
	public enum ColumnSortOrder
	{
		None,
		Ascending,
		Descending
	}

	/// <summary>What a summary item computes over the rows; None computes nothing.</summary>
	public enum SummaryItemType
	{
		None,
		Sum
	}
}
