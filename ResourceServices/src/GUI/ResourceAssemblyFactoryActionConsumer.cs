using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;

namespace TalvoNix.ResourceServices.GUI
{
	/// <summary>
	/// Extend the BusinessObjectFactoryActionConsumer to implement and override actions associated with the ResourceAssemblyMenu (see UserInterface.properites)
	/// </summary>
	public class ResourceAssemblyFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
        /// <summary>
        /// Consume menu driven acitons associated with the ResourceAssemblyFactory
        /// </summary>
        /// <param name="factory"></param>
		public ResourceAssemblyFactoryActionConsumer(ResourceAssemblyFactory factory)
            :base(factory)
		{}

        /// <summary>
        /// Check enablement of custom actions 
        /// </summary>
        /// <param name="action"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool IsActionEnabled(Action action, ActionEventArgs e)
        {
            // Other actions keep the base answer; InsertResource has its own rule below.
            bool result = base.IsActionEnabled(action, e);
            if (action.Identifier == "InsertResource")
            {
                // InsertResource is enabled only when exactly one assembly is selected, whatever
                // the base class says.
                result = ((BusinessObjectActionEventArgs)e).SelectedObjectCount == 1;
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
            // Nothing opens without a view for the picked resources to go into.
            if (e.ActualView != null)
            {
                // Opens the resource register in pick mode so chosen resources are added to the
                // active view.
                e.Controller.ShowPickRegister(e.Job, ResourceFactory.GetFactory(), e.ActualView, false, false);
            }
        }
    }
}
