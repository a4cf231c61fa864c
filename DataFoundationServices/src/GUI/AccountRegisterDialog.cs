/*
 * Register grid of accounts. After the standard register setup, Init attaches a collapsible-grid
 * controller built on the account factory as an action consumer on the grid's primary view, tied
 * to the register controller.
 */
using System.Windows.Forms;
using TalvoNix;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.JobServices.GUI;
using TalvoNix.DataAccess;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class AccountRegisterDialog : StandardRegisterDialog
	{
		private CollapsibleGridController mCollapsibleGridController;

		public override void Init(Job job, BusinessObjectFactory factory)
		{
			base.Init(job, factory);

            mCollapsibleGridController = new CollapsibleGridController(mJob, mRegisterController, AccountFactory.GetFactory(), true, false);
		    ActionManager.AddActionConsumer(mCollapsibleGridController, this.gridControl.PrimaryView, mRegisterController);
		}
	}
}
