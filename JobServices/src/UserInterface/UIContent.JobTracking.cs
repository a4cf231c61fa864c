namespace TalvoNix.UserInterface
{
	public partial class UIContent
	{
		public static string JobTrackingActivationRemovesAllocations
		{
			get { return ResourceManager.GetString("JobTrackingActivationRemovesAllocations", Culture); }
		}
	}
}
