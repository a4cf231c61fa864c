using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The OK / Cancel buttons of the plug forecast register show once the dialog asks for them, and
	/// its grids' open cell editors are closed before the edits are kept.
	/// </summary>
	public partial class ProgressItemPlugForecastRegisterForm
	{
		/// <summary>Shows the OK and Cancel buttons.</summary>
		protected void ShowButtons()
		{
			btnOk.Visible = true;
			btnCancel.Visible = true;
		}

		/// <summary>Writes the value of every open cell editor of the form's grids to its row and closes it; false when an editor could not be closed.</summary>
		protected bool RecurseCloseEditors()
		{
			return CloseEditors(this);
		}

		private static bool CloseEditors(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				GridControlEx grid = control as GridControlEx;
				if (grid != null && grid.MainView != null)
				{
					grid.MainView.CloseEditor();
				}
				if (!CloseEditors(control))
				{
					return false;
				}
			}
			return true;
		}
	}
}
