using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	public static partial class Utility
	{
		/// <summary>Sets a print dialog up as the program's print dialogs are: the newer dialog, whole documents only.</summary>
		public static void ConfigurePrintDialog(PrintDialog printDialog)
		{
			printDialog.UseEXDialog = true;
			printDialog.AllowSomePages = false;
			printDialog.AllowSelection = false;
		}
	}
}
