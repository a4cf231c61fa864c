/*
 * A single shared factory for weather tags, registered on the "WeatherTags" table by Initialize,
 * which must run before use. Tags are found by their Description column or by UID. Creation
 * supplies a command that builds the Weather object together with a lookup by description, and
 * stored rows are rebuilt through CreateExistingBusinessObject.
 */
using System;
using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	public class WeatherTagFactory : BareDescriptionFactory, IMergeableFactory
	{
		#region Framework

		private static readonly WeatherTagFactory mInstance = new WeatherTagFactory();

		public static void Initialize()
		{
			mInstance.Init(new Weather(), "WeatherTags");
		}


		private WeatherTagFactory()
		{ }


		public static WeatherTagFactory GetFactory()
		{
			return mInstance;
		}


		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			// The default tag has an empty description.
			return CreateWeather(job, "");
		}
		#endregion


		public Weather CreateWeather(Job job, string description)
		{
			return (Weather)this.CreateBusinessObject(job,
				new CreateCommand(job, description),
				new GetCommand(description));
		}

		
		public Weather GetWeather(Job job, string description)
		{
			return (Weather)GetBusinessObject(job, "Description", description);
		}


		public Weather GetWeather(Job job, Guid UID)
		{
			return (Weather)GetBusinessObject(job, UID);
		}


		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new Weather(job, columnValues, this);
		}


		#region Command Classes

		/// <summary>
		/// Reuses the base command's job and description and only chooses the concrete Weather
		/// type.
		/// </summary>
		private class CreateCommand : BareDescriptionFactory.CreateCommand
		{
			public CreateCommand(Job job, string description) : base(job, description)
			{ }


			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new Weather(GetJob(), GetDescription(), (WeatherTagFactory)factory);
			}
		}
		#endregion
	}
}
