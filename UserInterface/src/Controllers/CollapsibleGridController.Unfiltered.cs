using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class CollapsibleGridController
	{
		/// <summary>As the five-argument form, for a register that shows all its items (not one filter value's).</summary>
		public CollapsibleGridController(Job job, RegisterController registerController, BusinessObjectFactory factory, bool isCollapsible)
			: this(job, registerController, factory, isCollapsible, false)
		{
		}
	}
}
