/*
 * Manages ResourceFile objects through one shared factory instance registered under the name
 * "ResourceFiles". Initialize binds that instance to a prototype ResourceFile before any objects
 * are made. New objects come from the nested CreateCommand, paired with a GetCommand keyed by
 * description. Lookups go by Description or UID, and stored rows become ResourceFile instances
 * through CreateExistingBusinessObject.
 */
using System;
using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	public class ResourceFileFactory : BareDescriptionFactory, IMergeableFactory
	{
		public static void Initialize()
		{
			mInstance.Init( new ResourceFile(), "ResourceFiles" );
		}

		/// <summary>
		/// The constructor is private, so GetFactory returning this field is the only way callers
		/// reach a factory.
		/// </summary>
		private static readonly ResourceFileFactory mInstance = new ResourceFileFactory();

		private class CreateCommand : BareDescriptionFactory.CreateCommand
		{
			public CreateCommand( Job job, string description ) : base( job, description ) { }

			public override BusinessObject NewBusinessObject( BusinessObjectFactory factory )
			{
				return new ResourceFile( this.GetJob(), this.GetDescription(), (ResourceFileFactory) factory );
			}
		}

		private ResourceFileFactory() { }

		public static ResourceFileFactory GetFactory()
		{
			return mInstance;
		}

		protected override BusinessObject CreateDefaultBusinessObject( Job job )
		{
			// The default object is an ordinary create with an empty description.
			return this.CreateResourceFile( job, "" );
		}

		public ResourceFile CreateResourceFile( Job job, string description )
		{
			// CreateCommand builds the new object, and GetCommand carries the description as the
			// lookup key passed with it to the base creation.
			return (ResourceFile) this.CreateBusinessObject( job, new CreateCommand( job, description ), new GetCommand( description ) );
		}

		public ResourceFile GetResourceFile( Job job, string description )
		{
			return (ResourceFile) this.GetBusinessObject( job, "Description", description );
		}

		public ResourceFile GetResourceFile( Job job, Guid UID )
		{
			return (ResourceFile) this.GetBusinessObject( job, UID );
		}

		protected override BusinessObject CreateExistingBusinessObject( Job job, object[] columnValues )
		{
			return new ResourceFile( job, columnValues, this );
		}

		public override Type GetRegisterDialogType()
		{
			return typeof( GUI.ResourceFileRegisterDialog );
		}
	}
}
