using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	public partial class RecordForm
	{
		/// <summary>Enables (or disables) the controls that are not bound to a column, e.g. on a read-only record.</summary>
		protected void SetControlsEnabled(bool isEnabled, params Control[] controls)
		{
			foreach (Control control in controls)
			{
				control.Enabled = isEnabled;
			}
		}
	}
}
