using DevExpress.XtraBars.Docking;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// A window whose panels dock in its DockManager (null while it has none).
	/// </summary>
	public interface IDockingForm
	{
		DockManager DockManager { get; }
	}
}
