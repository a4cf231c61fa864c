// Stand-in for DevExpress.XtraTreeList (TreeList.OptionsBehavior, BestFitColumns): whether the tree's
// cells may be edited at all, and sizing every shown column to its texts.
namespace DevExpress.XtraTreeList
{
	public class TreeListOptionsBehavior
	{
		/// <summary>False: no cell of the tree opens an editor.</summary>
		public bool Editable { get; set; } = true;

		/// <summary>True: a tree without columns gets one per member of its data source when the source is set.</summary>
		public bool AutoPopulateColumns { get; set; } = true;
	}

	public partial class TreeList
	{
		private readonly TreeListOptionsBehavior mOptionsBehavior = new TreeListOptionsBehavior();

		public TreeListOptionsBehavior OptionsBehavior
		{
			get { return mOptionsBehavior; }
		}

		/// <summary>Sizes each shown column to its caption and the texts of its cells.</summary>
		public void BestFitColumns()
		{
			foreach (Columns.TreeListColumn column in VisibleColumns)
			{
				BestFitColumn(column);
			}
		}
	}
}
