namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The designer base of the program's options window.
	/// </summary>
	public class OptionsFormEx : HDForm
	{
	}
}
