// Stand-in for DevExpress.XtraTab (XtraTabPage.ImageIndex): the index of the tab's image among the
// tab control's images; -1 for none. The stand-in's tabs show their text only.
namespace DevExpress.XtraTab
{
	public partial class XtraTabPage
	{
		public int ImageIndex { get; set; } = -1;
	}
}
