// Stand-in for DevExpress.XtraBars.Docking (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System.ComponentModel;

namespace DevExpress.XtraBars.Docking
{
	/// <summary>The docking manager a form hands out through IDockingForm. The callers only pass it on,
	/// so it holds nothing yet.</summary>
	public class DockManager : Component
	{
	}
}
