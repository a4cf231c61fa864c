// Placeholders for the GUI/ types that 011's business objects name (typeof(...) / new ...(this)),
// until the UserInterface issue joins the GUI/ folder to this project: that issue deletes this file
// and the <Compile Include="PendingGui/*.cs" /> line of the project.
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class AccountRecordDialog { }
	public class AccountRegisterDialog { }
	public class LaborBurdenClassRecordDialog { }
	public class PriceCategoryRecordDialog { }
	public class QuantityRollUpRecordDialog { }
	public class QuantityRollUpRegisterDialog { }
	public class WbsRecordDialog { }
	public class WbsDetailRecordDialog { }
	public class WbsDetailRegisterDialog { }

	public class PriceCategoryFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
		public PriceCategoryFactoryActionConsumer(PriceCategoryFactory factory) : base(factory) { }
	}

	public class PriceCategoryAssignmentFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
		public PriceCategoryAssignmentFactoryActionConsumer(PriceCategoryAssignmentFactory factory) : base(factory) { }
	}

	public class WbsDetailFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
		public WbsDetailFactoryActionConsumer(WbsDetailFactory factory) : base(factory) { }
	}
}
