/*
 * Register dialog for resource files that keeps the standard register behaviour but always reports
 * that no menu can be shown.
 */
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;


namespace TalvoNix.ResourceServices.GUI
{
	public class ResourceFileRegisterDialog : StandardRegisterDialog
	{
		#region Constructors

		public ResourceFileRegisterDialog() : base()
		{
		}

		#endregion Constructors

		public override bool CanShowMenu
		{
			get
			{
				return false;
			}
		}
	}
}
