/*
 * Details form for a price category, built entirely on BareDescriptionRecordDialog.
 */
using System.Windows.Forms;
using TalvoNix.JobServices.GUI;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class PriceCategoryRecordDialog : BareDescriptionRecordDialog
	{
		public PriceCategoryRecordDialog()
		{
		}
	}
}
