namespace TalvoNix.UserInterface
{
	public partial class UIContent
	{
		public static string CurrentEstimateTitle
		{
			get { return ResourceManager.GetString("CurrentEstimateTitle", Culture); }
		}

		public static string CurrentBudgetTitle
		{
			get { return ResourceManager.GetString("CurrentBudgetTitle", Culture); }
		}

		public static string JobPropertiesDialogTitle
		{
			get { return ResourceManager.GetString("JobPropertiesDialogTitle", Culture); }
		}
	}

	/// <summary>The captions the product gives its windows before their handlers change them.</summary>
	public static partial class DefaultFormCaptions
	{
		public static string JobPropertiesDialog
		{
			get { return UIContent.JobPropertiesDialogTitle; }
		}
	}

	public static partial class Utility
	{
		/// <summary>The text on one line: each line break (CR, LF or both) becomes a space.</summary>
		public static string RemoveLineFeedCarriageReturn(string text)
		{
			return (text == null ? null : text.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' '));
		}

		/// <summary>
		/// Asks where the job's automatic archives go, starting at the current file; null when the
		/// user cancels.
		/// </summary>
		public static string PromptForAutoArchivePath(System.Windows.Forms.IWin32Window owner, string currentFileName)
		{
			using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
			{
				dialog.OverwritePrompt = false;
				if (!string.IsNullOrEmpty(currentFileName))
				{
					dialog.FileName = System.IO.Path.GetFileName(currentFileName);
					string folder = System.IO.Path.GetDirectoryName(currentFileName);
					if (!string.IsNullOrEmpty(folder) && System.IO.Directory.Exists(folder))
					{
						dialog.InitialDirectory = folder;
					}
				}
				return (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK ? dialog.FileName : null);
			}
		}
	}
}

namespace TalvoNix.JobServices
{
	public static partial class CustomTitlesManager
	{
		public static string CurrentEstimateTitle
		{
			get { return UserInterface.UIContent.CurrentEstimateTitle; }
		}

		public static string CurrentBudgetTitle
		{
			get { return UserInterface.UIContent.CurrentBudgetTitle; }
		}
	}
}
