/*
 * Action consumer for price categories that applies the base factory's enabling rules and also
 * disables New once the job holds ten categories.
 */
using System;

using TalvoNix.SecurityServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class PriceCategoryFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
		public PriceCategoryFactoryActionConsumer(PriceCategoryFactory factory): base(factory)
		{
		}

		public override bool IsActionEnabled(Action action, ActionEventArgs e)
		{
			bool result = base.IsActionEnabled(action, e);

			if (result && action.Identifier == "EditNew")
			{
				BusinessObjectActionEventArgs args = (BusinessObjectActionEventArgs)e;
				// Counts at the moment of the check: with 9 categories New stays enabled, with 10
				// it turns off.
				result = PriceCategoryFactory.GetFactory().GetBusinessObjectsCount(args.Job) < 10;
			}
			return result;
		}
	}
}
