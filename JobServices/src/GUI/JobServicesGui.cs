using System.Collections;

namespace TalvoNix.JobServices.GUI
{
	/// <summary>An item shown in a collapsible (tree) grid.</summary>
	public interface ICollapsibleItem
	{
		ICollapsibleItem ParentCollapsibleItem { get; }
		ArrayList Children { get; }
		bool HasChildren { get; }
		bool IsDeleted { get; }
	}

	/// <summary>
	/// Decides which user actions apply to a factory's objects.
	/// </summary>
	public class BusinessObjectFactoryActionConsumer
	{
		protected BusinessObjectFactory mFactory;

		public BusinessObjectFactoryActionConsumer(BusinessObjectFactory factory)
		{
			mFactory = factory;
		}
	}
}
