using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// A tree of cost categories with their costs (the tree list a CostCategoryTreeController fills).
	/// </summary>
	public class CostTreeControl : UserControl
	{
		public TreeListEx treeListEx1;

		public CostTreeControl()
		{
			treeListEx1 = new TreeListEx();
			treeListEx1.Name = "treeListEx1";
			treeListEx1.Dock = DockStyle.Fill;
			Controls.Add(treeListEx1);
		}
	}
}
