/*
 * Creates and looks up organizational categories through a single shared factory instance.
 * Initialize must run before use; it hands the base an empty prototype and the name
 * "OrganizationalCategories". New categories are built through a nested create command keyed by
 * description. Rows read back from data are turned into objects by CreateExistingBusinessObject.
 */
using System;
using TalvoNix.JobServices;
using TalvoNix.DataAccess;
using TalvoNix.SecurityServices;
using TalvoNix.ResourceServices.GUI;

namespace TalvoNix.ResourceServices
{
	public class OrganizationalCategoryFactory : BareDescriptionFactory, IMergeableFactory
	{
		#region Member Variables
		/// <summary>
		/// This is the only instance, because the constructor is private. GetFactory returns it,
		/// and Initialize configures it.
		/// </summary>
		private static readonly OrganizationalCategoryFactory mInstance = new OrganizationalCategoryFactory();
		#endregion


		#region Construction
		public static void Initialize()
		{
			mInstance.Init( new OrganizationalCategory(), "OrganizationalCategories" );
		}

		private OrganizationalCategoryFactory()
		{
		}

		public static OrganizationalCategoryFactory GetFactory()
		{
			return mInstance;
		}
		#endregion


		#region BusinessObject Creation / Retrieval
		protected override BusinessObject CreateDefaultBusinessObject( Job job )
		{
			// The default category is created with an empty description.
			return CreateOrganizationalCategory( job, "" );
		}
		#endregion


		#region Topmost Create and Get Methods
		public OrganizationalCategory CreateOrganizationalCategory( Job job, string description )
		{
			// Creation is paired with a get command on the same description. The base factory
			// receives both the builder and the lookup key.
			return (OrganizationalCategory)CreateBusinessObject( job, new CreateCommand( job, description ), new GetCommand( description ) );
		}

		public OrganizationalCategory GetOrganizationalCategory( Job job, string description )
		{
			// Matches on the Description column, so the result depends on descriptions being
			// distinct.
			return (OrganizationalCategory)GetBusinessObject( job, "Description", description );
		}

		public OrganizationalCategory GetOrganizationalCategory( Job job, Guid UID )
		{
			return (OrganizationalCategory)GetBusinessObject( job, UID );
		}
		#endregion

		#region Overrides of BusinessObjectFactory

		protected override BusinessObject CreateExistingBusinessObject( Job job, object[] columnValues )
		{
			return new OrganizationalCategory( job, columnValues, this );
		}
		#endregion

		#region Command Classes
		/// <summary>
		/// Overrides only the object construction step. The job and description come from the base
		/// command, and the factory is cast to this type.
		/// </summary>
		private class CreateCommand : BareDescriptionFactory.CreateCommand
		{
			public CreateCommand( Job job, string description )
				:
				base( job, description )
			{
			}

			public override BusinessObject NewBusinessObject( BusinessObjectFactory factory )
			{
				return new OrganizationalCategory( GetJob(), GetDescription(), (OrganizationalCategoryFactory)factory );
			}
		}
		#endregion



	}
}
