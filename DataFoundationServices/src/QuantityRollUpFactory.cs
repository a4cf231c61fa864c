using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;//SqlDbType
using System.Linq;

using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;



namespace TalvoNix.DataFoundationServices
{
	/// <summary><b>(SINGLETON)</b> Provides <see cref="QuantityRollUp"/> instances of
	/// <see cref="TalvoNix.JobServices.BusinessObject"/>.  You should access the public static instance
	/// by using the static <see cref="GetFactory"/> method.</summary>
	public class QuantityRollUpFactory : BusinessObjectFactory, TalvoNix.JobServices.IMergeableFactory
	{
		#region Customizations and required overrides

		/// <summary>Unique factory instance.  This factory is a singleton.</summary>
		private static readonly QuantityRollUpFactory mInstance = new QuantityRollUpFactory();			
		/// <summary>Initializes the single instance of <see cref="QuantityRollUpFactory"/>.</summary>
		public static void Initialize()
		{
			// The ParentUID fast lookup is required by QuantityRollUp.Children and HasChildren.
			mInstance.Init( new QuantityRollUp(), "QuantityRollUps" );
			mInstance.AddFastLookup( mInstance.GetColumnInfo( "ParentUID" ) );
		}
		/// <summary>
		/// Jobs whose hierarchy rebuild was requested during a batch and is waiting for the batch
		/// to end.
		/// </summary>
		private HashSet<Job> mJobsToUpdateHierarchy = new HashSet<Job>();
		private QuantityRollUpFactory() {}

		/// <summary>Gets the unique <see cref="QuantityRollUpFactory"/> instance.</summary>
		public static QuantityRollUpFactory GetFactory() { return mInstance; }
		/// <inheritdoc />
		public override System.Type GetRegisterDialogType()
		{
			return typeof( TalvoNix.DataFoundationServices.GUI.QuantityRollUpRegisterDialog );
		}
		/// <inheritdoc />
		public override System.Type GetRegisterDialogTypeForEditing()
		{
			// The editing dialog is resolved by name from the estimate assembly at run time, so
			// this returns null if that type cannot be loaded.
			return System.Type.GetType( "TalvoNix.MainInterface.GUI.FoundationDataDialog, " + CommonStrings.Tokens.FoldersAndFiles.EstimateAssemblyName );
		}
		/// <inheritdoc />
		public override bool IsDataCopiedToNewJobs { get { return true; } }
		/// <inheritdoc />
		public override bool HasDisplayLevels { get { return true; } }
		#endregion Customizations and required overrides

		#region Singleton Operations

		/// <inheritdoc/>
		protected override BusinessObject CreateDefaultBusinessObject( Job job )
		{
			return CreateQuantityRollUp( job );
		}
		/// <summary>Create a needed <see cref="QuantityRollUp"/> object.</summary>
		/// <remarks>
		/// Note that the currentcolumnvalues array is populated with default values that are appropriate for <see cref="QuantityRollUp"/>.
		/// The object that is returned is tracked by the <see cref="Job"/> parameter and is cached as needed.
		/// The <see cref="QuantityRollUp"/> object is not connected to the database and will not be saved when the Save method
		/// is called, unless an explicit update operation takes place.
		/// </remarks>
		/// <param name="job">The <see cref="Job"/> that is requesting the object.</param>
		/// <returns>Object filled with default data values.</returns>
		public QuantityRollUp CreateQuantityRollUp( Job job )
		{
			return (QuantityRollUp) CreateBusinessObject( job, new CreateCommand( job ), new GetCommand() );
		}
		/// <summary>Get an existing <see cref="QuantityRollUp"/> object that has the specified Code.</summary>
		/// <remarks>
		/// The object that is returned is tracked by the <see cref="Job"/> parameter and is cached as needed.
		/// </remarks>
		/// <param name="job">The <see cref="Job"/> that is requesting the object.</param>
		/// <param name="code">The value to match in the database for the Code data column to select the object.</param>
		/// <returns>The existing <see cref="QuantityRollUp"/> given the unique data column value.</returns>
		/// <exception cref="TalvoNix.DataAccess.DataAccessException">Only one object can have a Code of the desired value.</exception>
		public QuantityRollUp GetQuantityRollUp( Job job ,String code )
		{
			return (QuantityRollUp) base.GetBusinessObject( job, "Code", code );
		}
		/// <summary>Get an existing <see cref="QuantityRollUp"/> object that has the specified UID.</summary>
		/// <remarks>
		/// The object that is returned is tracked by the <see cref="Job"/> parameter and is cached as needed.
		/// </remarks>
		/// <param name="job">The <see cref="Job"/> that is requesting the object.</param>
		/// <param name="UID">UID value to match.</param>
		/// <returns>The existing <see cref="QuantityRollUp"/> given the unique data column value.</returns>
		public QuantityRollUp GetQuantityRollUp( Job job , Guid UID )
		{
			return (QuantityRollUp) base.GetBusinessObject( job, UID );
		}
		/// <inheritdoc />
		protected override BusinessObject CreateExistingBusinessObject( Job job, object[] columnValues )
		{
			return new QuantityRollUp( job, columnValues, this );
		}
		/// <inheritdoc />
		public override void PostJobLoaded( Job job )
		{
			base.PostJobLoaded( job );
			// Parent links and sort keys are not stored, so they are rebuilt once after loading.
			using( new BatchHelper( job, this ) )
				UpdateHierarchyInternal( job );
		}
		/// <inheritdoc />
		protected override List<BusinessObject> PreCreateBusinessObjects( Job job, ArrayList defaultParents, String columnName, ref object proposedValue, out bool aborted )
		{
			// Prevent circular stuff.
			if( columnName == "Code" && !OnIsMoveAllowed( job, null, proposedValue as string ) )
			{
				// A code that is not allowed cancels the whole create.
				aborted = true;
				return null;
			}

			return base.PreCreateBusinessObjects( job, defaultParents, columnName, ref proposedValue, out aborted );
		}
		/// <inheritdoc />
		protected override bool PreInsertBusinessObjects( Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses )
		{
			// Prevent circular stuff.
			if( objects != null && objects.OfType<QuantityRollUp>().Any( x => ! OnIsMoveAllowed( job, null, x.Code ) ) )
				return false;
			return base.PreInsertBusinessObjects( job, parentObjects, objects, action, userResponses );
		}

		internal bool OnIsMoveAllowed( Job job, QuantityRollUp QuantityRollUp, string proposedCode ) => true;

		private BusinessObjectFactory mEmploymentFactory;
		private BusinessObjectFactory EmploymentFactory
		{
			get
			{
				if( mEmploymentFactory == null )
					mEmploymentFactory = BusinessObjectManager.Instance.GetFactory( "ResourceEmployments" );
				return mEmploymentFactory;
			}
		}


		/// <inheritdoc />
		protected override void BeginBatchOperationEx( Job job )
		{
			// Employment records are batched together with roll-ups, and their batch is closed
			// after the hierarchy rebuild.
			EmploymentFactory.BeginBatchOperation( job );
		}
		/// <inheritdoc />
		protected override void EndBatchOperationEx( Job job )
		{
			// The job is removed before the rebuild, because the rebuild opens its own batch and
			// must not queue itself again.
			if( mJobsToUpdateHierarchy.Contains( job ) )
			{
				mJobsToUpdateHierarchy.Remove( job );
				UpdateHierarchyInternal( job );
			}
			EmploymentFactory.EndBatchOperation( job );
		}

		/// <inheritdoc />
		public override bool IsAllowedToCloneRelation( Job job, BusinessObject bo, BusinessObject existingParent, String columnName )
		{
			// Parent links are never copied; they are derived again from Code in the target job.
			if( columnName == "ParentUID" ) return false;
			return base.IsAllowedToCloneRelation( job, bo, existingParent, columnName );
		}

		#endregion Singleton Operations

		#region Methods
		/// <inheritdoc cref="Wbs.HierarchySeparator" />
		public static string GetHierarchySeparator( Job job ) => ".";
		/// <summary>Whether or not an update to the hierarchies must be completed before the act of committing is allowed.</summary>
		/// <param name="job">The job of the <see cref="QuantityRollUp"/>.</param>
		/// <returns>true or false.</returns>
		internal bool IsUpdateHierarchyPending( TalvoNix.JobServices.Job job ) => mJobsToUpdateHierarchy.Contains( job );
		/// <summary>Updates all the parent/child relationships as required and updates the hidden sort hierarchy.</summary>
		/// <param name="job">The job.</param>
		internal void UpdateHierarchy( Job job )
		{
			// Inside a batch the rebuild is only queued, and EndBatchOperationEx runs it once at
			// the end.
			if( IsBatchOperationInProgress( job ) ) 
				mJobsToUpdateHierarchy.Add( job );
			else 
				UpdateHierarchyInternal( job );
		}
		/// <summary>Updates all the parent/child relationships as required and updates the hidden sort hierarchy.</summary>
		/// <param name="job">The job.</param>
		private void UpdateHierarchyInternal( Job job )
		{
			string sep = GetHierarchySeparator( job );

			using( new BatchHelper( job, this ) )
			{
				foreach( QuantityRollUp item in GetBusinessObjects( job ).OfType<QuantityRollUp>() )
				{
					string code = item.Code;
					// The parent code is everything before the last separator. For example,
					// "10.20.30" has parent "10.20", and "10" has no parent.
					int lastNdx = string.IsNullOrEmpty( sep ) ? -1 : code.LastIndexOf( sep );
					// A result below 1 means there is no separator, or it is the first character
					// as in ".5". Either way the item is top level.
					if( lastNdx < 1 )
						item.SetParent( null );
					else
					{
						string parentCode = code.Substring( 0, lastNdx );
						QuantityRollUp parent = GetQuantityRollUp( job, parentCode );
						item.SetParent( parent );
					}
					// The sort key is recomputed for every item, whether or not its parent
					// changed.
					item.HiddenSort = HiddenSortHelper.GetNonNumericSortableCode( code, sep );
				}
			}
		}

		/// <summary>Gets the parent <see cref="QuantityRollUp"/> of an item based on a given Code.</summary>
		public QuantityRollUp GetParentQuantityRollUp( Job job, string code )
		{
			QuantityRollUp parent = null;
			string sep = GetHierarchySeparator( job );
			// Same parent rule as the hierarchy rebuild: a separator at index 0 or no separator
			// means no parent.
			int lastNdx = string.IsNullOrEmpty( sep ) ? -1 : code.LastIndexOf( sep );
			if( lastNdx > 0 )
			{
				string parentCode = code.Substring( 0, lastNdx );
				parent = GetQuantityRollUp( job, parentCode );
			}
			return parent;
		}
		/// <inheritdoc />
		public override InsertActionFlags GetAllowedInsertAction( Job job, object source, object dest ) 
		{
			InsertActionFlags rtn = InsertActionFlags.NoAction;
			if( source is QuantityRollUp )
			{
				// Within job moves are allowed, but handled elsewhere.
				if( ((QuantityRollUp)source ).JobAttachedTo == job )
					rtn = InsertActionFlags.MoveChildren;
				else
					rtn = InsertActionFlags.CopyChildren;
			}
			return rtn;
		}
		/// <inheritdoc />
		public override ArrayList ProcessDragDrop( DragDropData dragDropData )
		{
			return InsertBusinessObjects( dragDropData.Job, dragDropData.ParentBusinessObjects, dragDropData.BusinessObjects, dragDropData.InsertAction, false );
		}
		/// <inheritdoc />
		protected override ArrayList InsertBusinessObjects( Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses )
		{
			object parent = null;
			ArrayList insertedObjects = new ArrayList();

			// A batch groups the clones so the hierarchy is rebuilt once, after all of them are
			// inserted.
			BeginBatchOperation( job );
			foreach( object obj in objects )
				if( obj is QuantityRollUp quantityRollUp )
				{
					parent = quantityRollUp.CloneTo
					(
						job, 
						( action & InsertActionFlags.CopyChildren ) > 0
					);
					if( parent != null ) insertedObjects.Add( parent );
				}
			EndBatchOperation( job );
			return insertedObjects;
		}


		#endregion Methods

		#region Create and Get Command Classes

		/// <inheritdoc />
		public override bool HasSecurityFields
		{
			get
			{
				return true;
			}
		}
		/// <inheritdoc />
		protected class GetCommand : BusinessObjectFactory.GetBusinessObjectCommand
		{
			/// <inheritdoc />
			public GetCommand()
			{
			}

		}	// End of GetCommand
		/// <inheritdoc />
		protected class CreateCommand : BusinessObjectFactory.CreateBusinessObjectCommand
		{
			Job mJob;
			/// <inheritdoc />
			public CreateCommand( Job job ) { mJob = job; }
			/// <inheritdoc />
			public override BusinessObject NewBusinessObject( BusinessObjectFactory factory )
			{
				return new QuantityRollUp( mJob, (QuantityRollUpFactory) factory );
			}
			/// <inheritdoc />
			public override string AlreadyExistsExceptionMessage( BusinessObject businessObject )
			{
				return null;
			}

		}	// End of CreateCommand

		#endregion Create and Get Command Classes

	}
}
