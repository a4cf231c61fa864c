namespace TalvoNix.UserInterface
{
	public partial class UIContent
	{
		public static string JobTrackingActivationRemovesAllocations
		{
			get { return ResourceManager.GetString("JobTrackingActivationRemovesAllocations", Culture); }
		}

		public static string JobTrackingModeNotPossible
		{
			get { return ResourceManager.GetString("JobTrackingModeNotPossible", Culture); }
		}
	}
}
