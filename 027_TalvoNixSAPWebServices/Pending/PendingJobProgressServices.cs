// Placeholder for 018's ProgressItemFactory (TalvoNix.JobProgressServices), which is not in the build
// yet: RequestQueueManager calls its tracking-form hooks (errors ignored) when a batch opens and closes.
// When 018 joins the build, delete this file and the <Compile Include="Pending/*.cs" /> line of
// TalvoNix.SAPWebServices.csproj, and reference 018's project instead.
using TalvoNix.JobServices;

namespace TalvoNix.JobProgressServices
{
	public class ProgressItemFactory
	{
		private static readonly ProgressItemFactory mFactory = new ProgressItemFactory();

		public static ProgressItemFactory GetFactory()
		{
			return mFactory;
		}

		public void HandleJobTrackingFormOpened(Job job)
		{
		}

		public void HandleJobTrackingFormClosed(Job job)
		{
		}
	}
}
