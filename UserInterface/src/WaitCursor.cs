namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The wait cursor of the user interface layer: 009's WaitCursor under this namespace, so
	/// callers here and there share one implementation.
	/// </summary>
	public class WaitCursor : TalvoNix.ServiceProviders.Common.Controls.WaitCursor
	{
	}
}
