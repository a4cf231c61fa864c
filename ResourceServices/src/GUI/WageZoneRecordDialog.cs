/*
 * Wage zone record dialog reusing the bare-description record dialog with no additions.
 */
using TalvoNix.JobServices.GUI;

namespace TalvoNix.ResourceServices.GUI
{
	public class WageZoneRecordDialog : BareDescriptionRecordDialog
	{
		public WageZoneRecordDialog() : base()
		{
		}
	}
}
