/*
 * A weather tag that holds only a description; its counterpart in another job is found by that
 * description through WeatherTagFactory, and it opens its own record dialog.
 */
using System;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices
{
	[Serializable]
	public class Weather : BareDescription
	{
		#region Framework

		protected internal Weather()
		{ }

		protected internal Weather(Job job, string description,
			WeatherTagFactory factory)
			: base(job, description, factory)
		{ }

		protected internal Weather(Job job, object[] columnValues,
			WeatherTagFactory factory)
			: base(job, columnValues, factory)
		{ }

		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			// Looks up the tag with the same description in the target job.
			return ((WeatherTagFactory)mFactory).GetWeather(job, Description);
		}

		public override Type GetRecordDialogType()
		{
			return typeof(TalvoNix.ResourceServices.GUI.WeatherTagRecordDialog);
		}
		#endregion
	}
}
