/*
 * Register grid of WBS details. Besides the collapsible-grid setup, it answers the register
 * controller's request for a new record by inserting one under the WBS picked by the grid's WbsUID
 * filter condition.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.DataAccess;

namespace TalvoNix.DataFoundationServices.GUI
{
	public class WbsDetailRegisterDialog : StandardRegisterDialog
	{
		private CollapsibleGridController mCollapsibleGridController;

		public override void Init(Job job, BusinessObjectFactory factory)
		{
			base.Init(job, factory);

            gridControl.PrimaryView.OptionsView.ShowFooter = false;

            mCollapsibleGridController = new CollapsibleGridController(mJob, mRegisterController, WbsDetailFactory.GetFactory(), true, true);
            ActionManager.AddActionConsumer(mCollapsibleGridController, this.gridControl.PrimaryView, mRegisterController);

			mRegisterController.NewBusinessObjectRequest += HandleNewBusinessObjectRequest;
		}

		private BusinessObject HandleNewBusinessObjectRequest(RegisterController sender, BusinessObjectFactory factory, ArrayList defaultParents)
		{
			BusinessObject result = null;
			// Takes the first condition on WbsUID; if there is none, or its value is not a Guid,
			// the as-cast gives null and no record is created.
			var wbsUid = mFilter.Conditions.OfType<Condition>().FirstOrDefault(c => c.FieldName == "WbsUID")?.FilterValue as Guid?;

			if (wbsUid != null)
			{
				var wbs = WbsFactory.GetFactory().GetBusinessObject(mJob, wbsUid.Value);

				if (wbs != null)
				{
					var list = mFactory.InsertNewObjects(mJob, new ArrayList { wbs }, null, null, false);
					if (list != null && list.Count > 0)
					{
						// Only the first inserted object is handed back.
						result = list[0];
					}
				}
			}
			return result;
		}
	}
}
