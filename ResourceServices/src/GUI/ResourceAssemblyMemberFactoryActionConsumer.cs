using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;

namespace TalvoNix.ResourceServices.GUI
{
	/// <summary>
	/// Extend the BusinessObjectFactoryActionConsumer to implement and override actions associated with the ResourceAssemblyMemberMenu (see UserInterface.properites)
	/// </summary>
	public class ResourceAssemblyMemberFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
        /// <summary>
        /// Consume menu driven actions associated with the ResourceAssemblyMemberFactory
        /// </summary>
        /// <param name="factory"></param>
		public ResourceAssemblyMemberFactoryActionConsumer(ResourceAssemblyMemberFactory factory)
            :base(factory)
		{}

        /// <summary>
        /// Check visibility of custom actions.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool IsActionVisible(Action action, ActionEventArgs e)
        {
            // The base class decides visibility for every other action.
            bool result = base.IsActionVisible(action, e);

            // the EditNew action is never shown for assembly members
            if (action.Identifier == "EditNew")
            {
                // New members come only through inserting existing resources, not through a blank
                // new record.
                result = false;
            }
            return result;
        }
        
        /// <summary>
        /// Handler for the InsertResource menu action.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleInsertResource(object sender, BusinessObjectActionEventArgs e)
        {
            // The pick register needs a target view; without one the action does nothing.
            if (e.ActualView != null)
            {
                // Opens the resource register for picking, adding chosen resources as members of
                // the active view.
                e.Controller.ShowPickRegister(e.Job, ResourceFactory.GetFactory(), e.ActualView, false, false);
            }
        }
    }
}
