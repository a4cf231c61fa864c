using System;
using System.Collections;
using System.Windows.Forms;
using TalvoNix.SecurityServices;

namespace TalvoNix.JobServices.GUI
{
	/// <summary>An item shown in a collapsible (tree) grid.</summary>
	public interface ICollapsibleItem
	{
		ICollapsibleItem ParentCollapsibleItem { get; }
		ArrayList Children { get; }
		bool HasChildren { get; }
		bool IsDeleted { get; }
		/// <summary>Depth of the item in its hierarchy, as the item counts it.</summary>
		int HierarchyLevel { get; }
	}

	/// <summary>
	/// Decides which user actions apply to a factory's objects.
	/// </summary>
	public class BusinessObjectFactoryActionConsumer : IActionConsumer
	{
		protected BusinessObjectFactory mFactory;

		public BusinessObjectFactoryActionConsumer(BusinessObjectFactory factory)
		{
			mFactory = factory;
		}

		/// <summary>
		/// Visible unless the factory hides the action.
		/// </summary>
		public virtual bool IsActionVisible(SecurityServices.Action action, ActionEventArgs e)
		{
			bool isVisible = true;
			mFactory.VerifyIsActionVisibleInternal(action, false, e.ChosenInterface, ref isVisible);
			return isVisible;
		}

		public virtual bool IsActionEnabled(SecurityServices.Action action, ActionEventArgs e)
		{
			bool isEnabled = true;
			mFactory.VerifyIsActionEnabledInternal(action, false, e.ChosenInterface, ref isEnabled);
			return isEnabled;
		}
	}
}

namespace TalvoNix.SecurityServices
{
	/// <summary>
	/// Something that decides whether a user action is shown and may be used.
	/// </summary>
	public interface IActionConsumer
	{
		bool IsActionVisible(Action action, ActionEventArgs e);
		bool IsActionEnabled(Action action, ActionEventArgs e);
	}
}
