namespace TalvoNix.UserInterface
{
	public partial class UIContent
	{
		public static string CurrentEstimateAbbreviatedTitle
		{
			get { return ResourceManager.GetString("CurrentEstimateAbbreviatedTitle", Culture); }
		}

		public static string CurrentBudgetAbbreviatedTitle
		{
			get { return ResourceManager.GetString("CurrentBudgetAbbreviatedTitle", Culture); }
		}
	}
}

namespace TalvoNix.JobServices
{
	public static partial class CustomTitlesManager
	{
		/// <summary>The short form of CurrentEstimateTitle (e.g. before a tab's caption).</summary>
		public static string CurrentEstimateAbbreviatedTitle
		{
			get { return UserInterface.UIContent.CurrentEstimateAbbreviatedTitle; }
		}

		/// <summary>The short form of CurrentBudgetTitle.</summary>
		public static string CurrentBudgetAbbreviatedTitle
		{
			get { return UserInterface.UIContent.CurrentBudgetAbbreviatedTitle; }
		}
	}
}
