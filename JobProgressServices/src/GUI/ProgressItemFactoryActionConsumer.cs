using System;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.JobProgressServices.GUI
{
	/// <summary>
	/// Class for managing the UI state of the actions related to this BusinessObject.
	/// </summary>
	public class ProgressItemFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="factory"></param>
        public ProgressItemFactoryActionConsumer(ProgressItemFactory factory) : base(factory)
		{
		}

		public override bool IsActionEnabled( Action action, ActionEventArgs e )
		{
			bool enabled = base.IsActionEnabled( action, e );

            // RQ.HD.23037
            if (enabled && action.Identifier == "EditOpen" && ((BusinessObjectActionEventArgs)e).SelectedObjectCount > 1)
            {
                enabled = false;
            }
			return enabled;
		}
	}
}
