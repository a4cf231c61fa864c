/*
 * A wage zone that holds only a description; it finds its counterpart in another job by that
 * description and opens its own record dialog.
 */
using System;
using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	[Serializable]
	public class WageZone : BareDescription
	{
		#region Framework

		protected internal WageZone()
		{ }

		protected internal WageZone(Job job, string description, WageZoneFactory factory)
			: base(job, description, factory)
		{ }

		protected internal WageZone(Job job, object[] columnValues, WageZoneFactory factory)
			: base(job, columnValues, factory)
		{ }
		#endregion


		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			// Returns the zone with the same description in the target job.
			return ((WageZoneFactory)mFactory).GetWageZone(job, Description);
		}

		public override Type GetRecordDialogType()
		{
			return typeof(TalvoNix.ResourceServices.GUI.WageZoneRecordDialog);
		}
	}
}
