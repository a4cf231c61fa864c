/*
 * Register grid of quantity roll-ups: it names the grid, hides the footer of its primary view,
 * hooks up a collapsible-grid controller for the roll-up factory, and uses the Rollup icon.
 */
using System.Drawing;
using System.Windows.Forms;
using TalvoNix;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.JobServices.GUI;
using TalvoNix.DataAccess;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class QuantityRollUpRegisterDialog : StandardRegisterDialog
	{
		private CollapsibleGridController mCollapsibleGridController;

		public QuantityRollUpRegisterDialog()
		{
			// Set in the constructor, before Init runs, so the grid carries this name from the
			// start.
			gridControl.Name = "gridQuantityRollUps";
		}

		public override void Init(Job job, BusinessObjectFactory factory)
		{
			base.Init(job, factory);

			gridControl.PrimaryView.OptionsView.ShowFooter = false;
            mCollapsibleGridController = new CollapsibleGridController(mJob, mRegisterController, QuantityRollUpFactory.GetFactory(), true, false);
		    ActionManager.AddActionConsumer(mCollapsibleGridController, this.gridControl.PrimaryView, mRegisterController);
		}
		
		protected override void HandleVisualStyleChanged()
		{
			this.Icon = Utility.GetIcon("Rollup.svg");
		}
	}
}
