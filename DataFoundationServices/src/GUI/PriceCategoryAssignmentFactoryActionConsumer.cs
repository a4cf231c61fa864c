/*
 * Action consumer for price category assignments that keeps the base factory's enabling rules but
 * never enables New or Paste.
 */
using System;
using TalvoNix.SecurityServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class PriceCategoryAssignmentFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
		public PriceCategoryAssignmentFactoryActionConsumer(PriceCategoryAssignmentFactory factory): base(factory)
		{
		}

		public override bool IsActionEnabled(Action action, ActionEventArgs e)
		{
			bool result = base.IsActionEnabled(action, e);

			// Only an action the base already enables is checked, so this can turn actions off but
			// never on.
			if (result)
			{
				if (action.Identifier == "EditNew" || action.Identifier == "EditPaste")
				{
					result = false;
				}
			}
			return result;
		}
	}
}
