/*
 * Visibility rules for WBS detail actions on top of the base factory's: Cut is always hidden, and
 * outside a WbsRecordDialog New, Delete and, unless block selection is on, Paste are hidden too.
 */
using System;
using TalvoNix.SecurityServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class WbsDetailFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
		public WbsDetailFactoryActionConsumer(WbsDetailFactory factory): base(factory)
		{
		}

		public override bool IsActionVisible(Action action, ActionEventArgs e)
		{
			bool result = base.IsActionVisible(action, e);

			if (result)
			{
				BusinessObjectActionEventArgs args = (BusinessObjectActionEventArgs)e;

				if (action.Identifier == "EditCut")
				{
					result = false;
				}

				if (!(e.ParentForm is WbsRecordDialog))
				{
					// && binds tighter than ||, so this reads New || Delete || (Paste && block
					// select off); e.g. Paste with block select on stays visible, Delete never
					// does.
					if (action.Identifier == "EditNew" || action.Identifier == "EditDelete" || action.Identifier == "EditPaste" && (!args.View.GridControlEx.IsBlockSelectEnabled))
					{
						result = false;
					}
				}
			}
			return result;
		}

		public override bool IsActionEnabled(Action action, ActionEventArgs e)
		{
			BusinessObjectActionEventArgs args = (BusinessObjectActionEventArgs)e;


			return base.IsActionEnabled(action, e);
		}
	}
}
