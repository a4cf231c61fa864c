using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// A tree of cost categories with their costs (the tree list a CostCategoryTreeController fills).
	/// </summary>
	public class CostTreeControl : UserControl
	{
		public TreeListEx treeListEx1;
		/// <summary>The editor of cells that are only shown.</summary>
		public RepositoryItemTextEdit repositoryItemReadOnly;

		public CostTreeControl()
		{
			treeListEx1 = new TreeListEx();
			treeListEx1.Name = "treeListEx1";
			treeListEx1.Dock = DockStyle.Fill;
			Controls.Add(treeListEx1);
			repositoryItemReadOnly = new RepositoryItemTextEdit();
			repositoryItemReadOnly.ReadOnly = true;
			treeListEx1.RepositoryItems.Add(repositoryItemReadOnly);
		}
	}
}
