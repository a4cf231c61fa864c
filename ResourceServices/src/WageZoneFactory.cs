/*
 * A single shared factory for wage zones, registered on the "WageZones" table by Initialize, which
 * must run before use. Zones are found by their Description column or by UID. Creation supplies a
 * command that builds the WageZone together with a lookup by description, and stored rows are
 * rebuilt through CreateExistingBusinessObject.
 */
using System;
using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	public class WageZoneFactory : BareDescriptionFactory, IMergeableFactory
	{
		#region Framework
		private static readonly WageZoneFactory mInstance = new WageZoneFactory();
		
		public static void Initialize()
		{
			mInstance.Init(new WageZone(), "WageZones");
		}


		private WageZoneFactory()
		{ }


		public static WageZoneFactory GetFactory()
		{
			return mInstance;
		}


		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			// The default zone has an empty description.
			return CreateWageZone(job, "");
		}
		#endregion


		public WageZone CreateWageZone(Job job, string description)
		{
			return (WageZone)this.CreateBusinessObject(job,
				new CreateCommand(job, description),
				new GetCommand(description));
		}

		
		public WageZone GetWageZone(Job job, string description)
		{
			return (WageZone)GetBusinessObject(job, "Description", description);
		}


		public WageZone GetWageZone(Job job, Guid UID)
		{
			return (WageZone)GetBusinessObject(job, UID);
		}

		
		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new WageZone(job, columnValues, this);
		}


		#region Command Classes

		/// <summary>
		/// Reuses the base command's job and description and only chooses the concrete WageZone
		/// type.
		/// </summary>
		private class CreateCommand : BareDescriptionFactory.CreateCommand
		{
			public CreateCommand(Job job, string description) : base(job, description)
			{ }


			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new WageZone(GetJob(), GetDescription(), (WageZoneFactory)factory);
			}
		}
		#endregion
	}
}
