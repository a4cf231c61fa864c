/*
 * Organizational category record dialog that reuses the bare-description record dialog unchanged.
 */
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;

namespace TalvoNix.ResourceServices.GUI
{
	public class OrganizationalCategoryRecordDialog : BareDescriptionRecordDialog
	{
		public OrganizationalCategoryRecordDialog() : base()
		{
		}
	}
}
