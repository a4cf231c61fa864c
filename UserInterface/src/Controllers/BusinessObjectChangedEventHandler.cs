using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>The business object chosen in a look-up changed; newValue is null when none is chosen.</summary>
	public delegate void BusinessObjectChangedEventHandler(object sender, BusinessObject newValue);
}
