using System;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class DialogManager
	{
		/// <summary>
		/// As ShowFormAndCache(job, type, initArgs); with no initArgs the dialog's Init is given the
		/// job. result tells whether a dialog is showing.
		/// </summary>
		public Form ShowFormAndCache(Job job, Type dialogType, object[] initArgs, out bool result)
		{
			Form dialog = ShowFormAndCache(job, dialogType, initArgs ?? new object[] { job });
			result = (dialog != null);
			return dialog;
		}
	}
}
