/*
 * Resource file record dialog, identical in behavior to the bare-description record dialog.
 */
using TalvoNix.JobServices.GUI;

namespace TalvoNix.ResourceServices.GUI
{
	public class ResourceFileRecordDialog : BareDescriptionRecordDialog
	{
		public ResourceFileRecordDialog()
		{
		}
	}
}
