using TalvoNix.JobServices;
using TalvoNix.JobServices.BusinessUnits;
using TalvoNix.JobServices.GUI;
using TalvoNix.ResourceServices.BusinessUnits;

namespace TalvoNix.ResourceServices.GUI
{
	/// <summary>
	/// Edits a plain description-only record; all behaviour comes from the base dialog.
	/// </summary>
	public class OrganizationalCategoryRecordDialog : BareDescriptionRecordDialog
	{
		public OrganizationalCategoryRecordDialog() : base()
		{
		}
	}
}
