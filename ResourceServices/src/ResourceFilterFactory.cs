using System;
using System.Collections.Generic;
using TalvoNix.JobServices;
using System.Collections;
using System.Data;
using TalvoNix.DataAccess;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Singleton store of ResourceFilter rows, with lookups on resource type, field name and filter
	/// type.
	/// </summary>
	public class ResourceFilterFactory : BareDescriptionFactory, IMergeableFactory
	{
		#region Factory attributes
		private static readonly ResourceFilterFactory mInstance = new ResourceFilterFactory();

		public static void Initialize()
		{
			mInstance.Init( new ResourceFilter(), "ResourceFilters" );
			// These fast lookups back GetBusinessObjects calls by ResourceType, FieldName and
			// FilterType below.
			mInstance.AddFastLookup( mInstance.GetColumnInfo( "ResourceType" ) );
			mInstance.AddFastLookup( mInstance.GetColumnInfo( "FieldName" ) );
			mInstance.AddFastLookup( mInstance.GetColumnInfo( "FilterType" ) );
			// Lookup results are sorted by resource type, field name, then filter type.
			mInstance.AddFastLookupSortColumn( mInstance.GetColumnInfo( "FieldName" ),
				new string[] { "ResourceType", "FieldName", "FilterType" } );
			mInstance.AddFastLookupSortColumn( mInstance.GetColumnInfo( "FilterType" ),
				new string[] { "ResourceType", "FieldName", "FilterType" } );
			mInstance.AddFastLookupSortColumn( mInstance.GetColumnInfo( "Description" ),
				new string[] { "ResourceType", "FieldName", "FilterType" } );
		}
		#endregion

		#region Creating BusinessObjects
		/// <summary>
		/// Identifies an existing filter by all four key columns so that creation reuses a matching
		/// row.
		/// </summary>
		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand( FilterableObjectTypes resourceType, FilterFields field, FilterTypes type, string description )
			{
				mColumnValues[ "ResourceType" ] = resourceType;
				mColumnValues[ "FieldName" ] = ResourceFilter.GetFieldName( field );
				mColumnValues[ "FilterType" ] = type;
				mColumnValues[ "Description" ] = description;
			}
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			private Job mJob;

			private FilterableObjectTypes mResourceType;
			private FilterFields mField;
			private FilterTypes mType;
			private string mDescription;

			public CreateCommand( Job job, FilterableObjectTypes resourceType, FilterFields field, FilterTypes type, string description )
			{
				mJob = job;

				mResourceType = resourceType;
				mField = field;
				mType = type;
				mDescription = description;
			}

			protected Job GetJob()
			{
				return this.mJob;
			}

			public override BusinessObject NewBusinessObject( BusinessObjectFactory factory )
			{
				return new ResourceFilter( mJob, mResourceType, mField, mType, mDescription, (ResourceFilterFactory) factory );
			}
		}

		private ResourceFilterFactory() { }

		public static ResourceFilterFactory GetFactory()
		{
			return mInstance;
		}

		protected override BusinessObject CreateDefaultBusinessObject( Job job )
		{
			// The default is an All filter on the resource file field for resource assemblies,
			// with no description.
			return CreateResourceFilter( job, FilterableObjectTypes.ResourceAssembly, FilterFields.ResourceFile, FilterTypes.All, null );
		}

		private ResourceFilter CreateResourceFilter( Job job, FilterableObjectTypes resourceType, FilterFields field, FilterTypes type, string description )
		{
			return (ResourceFilter) CreateBusinessObject( job, new CreateCommand( job, resourceType, field, type, description ), new GetCommand( resourceType, field, type, description ) );
		}
		#endregion

		/// <summary>
		/// Runs after the filter rows load: blanks Value rows whose description no longer exists,
		/// then adds an All row for each missing type and field pair.
		/// </summary>
		protected override void UpgradeData( Job job, string originalVersionNumber, bool isInternalRelease, DataTable table )
		{
			//we've just loaded all the filter rows, make sure they don't reference nonexistant values
			Dictionary<string, DataTable> dataTables = new Dictionary<string, DataTable>();

			//go through all the DataRows in the ResourceFilter DataTable
			foreach( DataRow row in table.Rows )
			{
				//make sure the row is a valid DataRow
				if( row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached )
				{
					//get the description from the row in the ResourceFilter DataTable
					string desc = DataAccess.DataAccessManager.GetSafeDbString( row[ "Description" ] );
					// Rows with no description have nothing to check against a lookup table.
					if( !string.IsNullOrEmpty( desc ) )
					{
						//get the filter field from the current ResourceFilter
						FilterFields field = ResourceFilter.GetFilterField( DataAccessManager.GetSafeDbString( row ["FieldName"] ) );

						string filterFieldTableName = null;

						//determine which table we need to look into based on the filter field
						switch( field )
						{
							case FilterFields.GeographicArea: filterFieldTableName = GeographicAreaFactory.GetFactory().TableName; break;
							case FilterFields.OrganizationalCategory: filterFieldTableName = OrganizationalCategoryFactory.GetFactory().TableName; break;
							case FilterFields.ResourceFile: filterFieldTableName = ResourceFileFactory.GetFactory().TableName; break;
							case FilterFields.WageZone: filterFieldTableName = WageZoneFactory.GetFactory().TableName; break;
						}

						// A field with no lookup table leaves its row unchanged.
						if( filterFieldTableName != null )
						{
							//we found the proper table for this filter field
							DataTable filterFieldTable;

							//we maintain the filter field tables that we need in a dictionary so that we don't have to
							//hit the DB so many times
							if( !dataTables.TryGetValue( filterFieldTableName, out filterFieldTable ) || filterFieldTable == null )
							{
								//we didn't already have it in the cache, see if it is part of the job we are loading
								if( job.IsLibraryJob )
								{
									// A library job already holds the lookup tables in its own
									// data set, so no load is needed.
									filterFieldTable = table.DataSet.Tables[filterFieldTableName];
								}
								else
								{
									//we don't already have it, we need to load it from the library
									filterFieldTable = DataAccessManager.LoadTable( "HDLibrary", filterFieldTableName );
								}
								//store it in the dictionary for the next time through the loop
								dataTables[filterFieldTableName] = filterFieldTable;
							}
							// If the lookup table could not be found the row is kept as it is;
							// otherwise an unmatched description becomes an All filter.
							if( filterFieldTable != null && filterFieldTable.Select( string.Format( "Description={0}", DataAccessManager.PrepForSql(desc) ) ).Length == 0  )
							{
								//the value in this row of the ResourceFilter DataTable doesn't appear in the filter field
								//table, so there is no need to include this filter
								row["Description"] = null;
								row["FilterType"] = (int) FilterTypes.All;
							}
						}
					}
				}
			}

			//make sure we have a ResourceFilter row for all the FilterableObjectTypes and all the FilterFields
			//this way we don't have to check for null anywhere
			foreach( FilterableObjectTypes resourceType in Enum.GetValues(typeof(FilterableObjectTypes)))
			{
				// None is not a filterable type and gets no rows.
				if( resourceType != FilterableObjectTypes.None )
				{
					foreach( FilterFields field in ResourceFilter.FilterFieldsArray )
					{
						// An existing row of any filter type for this pair counts, so only pairs
						// with no row at all are added.
						if( table.Select( string.Format( "ResourceType={0} AND FieldName={1}", (int) resourceType, DataAccessManager.PrepForSql(ResourceFilter.GetFieldName( field ))) ).Length == 0 )
						{
							//no row in the ResourceFilter DataTable with this ResourceType and FilterField exists, so add one
							DataRow row = table.NewRow();
							// New rows carry no description, matching the All type.
							row["UID"] = Guid.NewGuid();
							row["ResourceType"] = (int) resourceType;
							row["FieldName"] = ResourceFilter.GetFieldName( field );
							row["FilterType"] = (int) FilterTypes.All;
							table.Rows.Add( row );
						}
					}
				}
			}
		}

		public override Type GetEnumeration( string columnName )
		{
			if( columnName == "FilterType" ) return typeof( FilterTypes );
			if( columnName == "ResourceType" ) return typeof( FilterableObjectTypes );
			return base.GetEnumeration( columnName );
		}

		/// <summary>
		/// Value filters are matched on field, type and exact description; every other type only on
		/// resource type and field, returning the first match. Null means no match.
		/// </summary>
		public ResourceFilter GetResourceFilter( Job job, FilterableObjectTypes resourceType, FilterFields field, FilterTypes type, string description )
		{
			if( type == FilterTypes.Value )
			{
				//we need exact match
				ArrayList resourceFilters = this.GetBusinessObjects( job, "ResourceType", (int) resourceType );
				foreach( ResourceFilter resourceFilter in resourceFilters )
				{
					if( resourceFilter.FilterField == field && resourceFilter.FilterType == type && resourceFilter.Description == description )
					{
						return resourceFilter;
					}
				}
			}
			else
			{
				ArrayList filters = this.GetBusinessObjects( job, "FilterType", (int) type );
				foreach( ResourceFilter filter in filters )
				{
					if( filter.ResourceType == resourceType && filter.FilterField == field )
					{
						return filter;
					}
				}
			}
			return null;
		}

		public ResourceFilter GetResourceFilter( Job job, Guid UID )
		{
			return (ResourceFilter) this.GetBusinessObject( job, UID );
		}

		/// <summary>
		/// Returns filters of every resource type for this field.
		/// </summary>
		public ArrayList GetResourceFilters( Job job, FilterFields field )
		{
			return base.GetBusinessObjects( job, "FieldName", ResourceFilter.GetFieldName( field ) );
		}

		/// <summary>
		/// Returns all the ResourceFilters for a particular IFilterableFactory and field
		/// </summary>
		/// <returns></returns>
		public ArrayList GetResourceFilters( Job job, FilterableObjectTypes resourceType, FilterFields field )
		{
			ArrayList allFilters = new ArrayList();
			
			//the ResourceType is not unique to each filter
			ArrayList resourceTypeFilters = this.GetBusinessObjects( job, "ResourceType", (int) resourceType );

			string fieldName = ResourceFilter.GetFieldName( field );

			//from this list of ResourceFilters with the proper filterable type
			//pull out the ones that deal with the proper field
			foreach( ResourceFilter filter in resourceTypeFilters )
			{
				if( filter.FieldName == fieldName )
				{
					allFilters.Add( filter );
				}
			}
			return allFilters;
		}

		/// <summary>
		/// Returns the first filter of the given type for this resource type, or null when there is
		/// none.
		/// </summary>
		public ResourceFilter GetResourceFilter( Job job, FilterableObjectTypes resourceType, FilterTypes type )
		{
			ResourceFilter rf = null;
			ArrayList allFilters = this.GetResourceFilters( job, resourceType, type );
			if( allFilters.Count > 0 )
			{
				rf = (ResourceFilter) allFilters[0];
			}
			return rf;
		}

		/// <summary>
		/// Gets all the resource filters of a particular FilterableObjectType
		/// </summary>
		/// <param name="job"></param>
		/// <param name="resourceType"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public ArrayList GetResourceFilters( Job job, FilterableObjectTypes resourceType, FilterTypes type )
		{
			ArrayList allFilters = new ArrayList();

			ArrayList filters = this.GetBusinessObjects( job, "FilterType", (int) type );
			foreach( ResourceFilter filter in filters )
			{
				if( filter.ResourceType == resourceType )
				{
					allFilters.Add( filter );
				}
			}

			return allFilters;
		}

		protected override BusinessObject CreateExistingBusinessObject( Job job, object[] columnValues )
		{
			return new ResourceFilter( job, columnValues, this );
		}

		/// <summary>
		/// This method causes a delete of any old filters that hold constraints that are no longer valid.  So for example, if
		/// someone wants to change the filter from negations to value based then all negation type filters on the ownerFactory would be
		/// removed.  This only causes a delete of regular filters, it doesn't effect live filters.
		/// </summary>
		/// <param name="job"></param>
		/// <param name="resourceType"></param>
		/// <param name="field"></param>
		/// <param name="type"></param>
		/// <param name="description"></param>
		/// <returns></returns>
		public ResourceFilter SetFilter( Job job, FilterableObjectTypes resourceType, FilterFields field, FilterTypes type, string description )
		{
			//SetFilterWork can't be an inner class of the factory because if it is then it also needs to be static and
			//we want to have it act non-statically
			object descObj = description;
			if( descObj == null ) descObj = typeof( string );
			return (ResourceFilter) BusinessObjectFactory.RequestWork( new Job[] { job }, this, "SetFilterWork", true, new object[] { job, resourceType, field, type, description==null?typeof(string):descObj } ); 
		}

		/// <summary>
		/// Clears filters that conflict with the new type, then creates the new one. All or None
		/// replaces every other type; Value or Blanks removes All and None; NonBlanks also removes
		/// Value filters.
		/// </summary>
		private ResourceFilter SetFilterWork( Job job, FilterableObjectTypes resourceType, FilterFields field, FilterTypes type, string description )
		{
			ArrayList allFilters = GetResourceFilters( job, resourceType, field );
			foreach( ResourceFilter filter in allFilters )
			{
				//if this filter is a negation filter
				if( type == FilterTypes.All || type == FilterTypes.None )
				{
					//and we are setting a negation filter
					//and this filter we are skipping is a negation filter
					//let it go.  There can only be one filter per ResourceType and ResourceField combination
					if( filter.FilterType != type )
					{
						filter.Delete();
					}
				}
				else
				{
					if( filter.FilterType == FilterTypes.All || filter.FilterType == FilterTypes.None )
					{
						//remove negation filter
						filter.Delete();
					}
					else
						if( type == FilterTypes.NonBlanks && filter.FilterType == FilterTypes.Value )
						{
							//remove value-based filter
							filter.Delete();
						}
				}
			}

			// A null description is stored as an empty string.
			return CreateResourceFilter( job, resourceType, field, type, description==null?"":description );
		}

		public void ClearFilter( ResourceFilter filter )
		{
			//because this can effect the live levels we need to make it go through get/set
			BusinessObjectFactory.RequestWork( new Job[] { filter.JobAttachedTo }, this, "ClearFilterWork", true, new object[] { filter } );
		}

		/// <summary>
		/// After deleting the last filter of a field, a replacement is added so the field is never
		/// left without a row.
		/// </summary>
		private void ClearFilterWork( ResourceFilter filter )
		{
			Job job = filter.JobAttachedTo;
			FilterableObjectTypes resourceType = filter.ResourceType;
			FilterFields field = filter.FilterField;
			FilterTypes type = filter.FilterType;

			filter.Delete();

			if( GetResourceFilters( job, resourceType, field ).Count == 0 )
			{
				//they deleted the last filter so they don't want to have a filter anymore
				if( type == FilterTypes.All )
				{
					//delete() is not used because the filter matched all so the filter was removed so now we 
					//have to just put in a all filter again
					SetFilter( job, resourceType, field, FilterTypes.None, "" );
				}
				else
				{
					SetFilter( job, resourceType, field, FilterTypes.All, "" );
				}
			}
		}

		/// <summary>
		/// Covers the seven plain resource types only, each filtered on its own, and joins the
		/// lists; assemblies and tables are not included.
		/// </summary>
		public ArrayList GetFilteredResources( Job resourceJob, Job filterJob )
		{
			ResourceFactory resourceFactory = ResourceFactory.GetFactory();

			ArrayList returnValue = GetFilteredResources( resourceJob, filterJob, resourceFactory, FilterableObjectTypes.Labor, null );
			returnValue.AddRange( GetFilteredResources( resourceJob, filterJob, resourceFactory, FilterableObjectTypes.Equipment, null ) );
			returnValue.AddRange( GetFilteredResources( resourceJob, filterJob, resourceFactory, FilterableObjectTypes.RentedEquipment, null ) );
			returnValue.AddRange( GetFilteredResources( resourceJob, filterJob, resourceFactory, FilterableObjectTypes.InstalledMaterial, null ) );
			returnValue.AddRange( GetFilteredResources( resourceJob, filterJob, resourceFactory, FilterableObjectTypes.InstalledEquipment, null ) );
			returnValue.AddRange( GetFilteredResources( resourceJob, filterJob, resourceFactory, FilterableObjectTypes.Supply, null ) );
			returnValue.AddRange( GetFilteredResources( resourceJob, filterJob, resourceFactory, FilterableObjectTypes.Unique, null ) );

			return returnValue;
		}

		/// <summary>
		/// Get a list of filtered ResourceAssemblies.
		/// </summary>
		/// <param name="assemblyJob">The job with the RAB in it in case it is different from the job with the ResourceFilters.</param>
		/// <param name="filterJob">The job with ResourceFilters in it in case it is different from the job with the RAB</param>
		/// <returns>A list of objects that meet the filtering criteria</returns>
		public ArrayList GetFilteredResourceAssemblies( Job assemblyJob, Job filterJob )
		{
			return GetFilteredResources( assemblyJob, filterJob, ResourceAssemblyFactory.GetFactory(),
				FilterableObjectTypes.ResourceAssembly, null );
		}

		/// <summary>
		/// Get a list of filtered resources.
		/// </summary>
		/// <param name="resourceJob">The job with the resources in it in case it is different from the job with the ResourceFilters.</param>
		/// <param name="filterJob">The job with ResourceFilters in it in case it is different from the job with the resources.</param>
		/// <param name="ownerFactory">The factory of the ResourceFilter's owner.</param>
		/// <param name="resourceType">The FilterableObjectType of the ResourceFilter.</param>
		/// <param name="except">The FilterFields type of the ResourceFilters to leave out.</param>
		/// <returns>A list of objects that meet the filtering criteria.</returns>
		public ArrayList GetFilteredResources( Job resourceJob, Job filterJob, BusinessObjectFactory ownerFactory,
			FilterableObjectTypes resourceType, FilterFields except )
		{
			return GetFilteredResources( resourceJob, filterJob, ownerFactory, resourceType, (object) except );
		}

		/// <summary>
		/// Get a list of filtered cost item assemblies.
		/// </summary>
		/// <param name="assemblyJob">The job with the cost item assemblies in it in case it is different from the job with the ResourceFilters.</param>
		/// <param name="filterJob">The job with ResourceFilters in it in case it is different from the job with the cost item assemblies.</param>
		/// <returns>A list of objects that meet the filtering criteria.</returns>
		public ArrayList GetFilteredCostItemAssemblies( Job assemblyJob, Job filterJob )
		{
			return GetFilteredResources( assemblyJob, filterJob, BusinessObjectManager.Instance.GetFactory( "CostItemAssemblies" ),
				FilterableObjectTypes.CostItemAssembly, null );
		}

		/// <summary>
		/// Get a list of filtered cost item assembly tables.
		/// </summary>
		/// <param name="assemblyTableJob">The job with the cost item assembly tables in it in case it is different from the job with the ResourceFilters.</param>
		/// <param name="filterJob">The job with ResourceFilters in it in case it is different from the job with the cost item assemblies tables.</param>
		/// <returns>A list of objects that meet the filtering criteria.</returns>
		public ArrayList GetFilteredCostItemAssemblyTables( Job assemblyTableJob, Job filterJob )
		{
			return GetFilteredResources( assemblyTableJob, filterJob, BusinessObjectManager.Instance.GetFactory( "CostItemAssemblyTables" ),
				FilterableObjectTypes.CostItemAssemblyStandardTable, null );
		}

		/// <summary>
		/// This works for all types.  It's private because the application should call one of the specified filtered resource methods.
		/// </summary>
		/// <param name="resourceJob"></param>
		/// <param name="filterJob"></param>
		/// <param name="ownerFactory">The factory of the owned objects Ex. ResourceAssemblies.</param>
		/// <param name="resourceType"></param>
		/// <returns>ArrayList</returns>
		private ArrayList GetFilteredResources( Job resourceJob, Job filterJob, BusinessObjectFactory ownerFactory,
			FilterableObjectTypes resourceType, object except )
		{
			// The owner factory must implement IFilterableFactory or this cast throws.
			IFilterableFactory filterableFactory = (IFilterableFactory) ownerFactory;
			ArrayList validObjects = new ArrayList();
			ArrayList allFilters = new ArrayList();

			foreach( FilterFields field in ResourceFilter.FilterFieldsArray )
			{
				// Gathers the filters for every field except the one the caller excluded.
				if( except == null || !field.Equals( except ) ) allFilters.AddRange( this.GetResourceFilters( filterJob, resourceType, field ) );
			}

			// With no filters at all the result is empty, not every resource.
			if( allFilters.Count > 0 )
			{
				// Sorting by field name puts all filters for one field together, so each field
				// builds one list.
				allFilters.Sort();

				ResourceFilter lastFilter = null;
				BareDescription lastBare = null;

				ArrayList allresourcesArrayList = new ArrayList();
				ArrayList currentresourcesArrayList = null;

				foreach( ResourceFilter filter in allFilters )
				{
					ArrayList result = null;
					// Each filter yields a list: all objects, none, blank field, non-blank field,
					// or objects matching the named value.
					if( filter.FilterType == FilterTypes.All )
					{
						//results is just going to be all the resources
						result = filterableFactory.GetBusinessObjects( resourceJob, resourceType );
					}
					else if( filter.FilterType == FilterTypes.None )
					{
						//results is nothing
						result = new ArrayList();
					}
					else if( filter.FilterType == FilterTypes.Blanks )
					{
						//results is all the resources associated with the FilterField type of the ResourceFilter with an empty UID
						result = ownerFactory.GetBusinessObjects( resourceJob, filter.FieldName, Guid.Empty );
					}
					else if( filter.FilterType == FilterTypes.NonBlanks )
					{
						result = new ArrayList( filterableFactory.GetBusinessObjects( resourceJob, resourceType ) );
						// Walks backwards so that RemoveAt does not skip the following item.
						for( int i = result.Count - 1; i > -1; i-- )
						{
							if( ( (IFilterable) result[i] ).GetColumnGuid( filter.FieldName ) == Guid.Empty ) result.RemoveAt( i );
						}						
					}
					else
					{
						//FilterType is Value
						lastBare = ( (BareDescriptionFactory) ownerFactory.GetColumnInfo( filter.FieldName ).Factory ).GetBareDescription( resourceJob, filter.Description );
						// A value whose description no longer exists gives a null result, so that
						// filter adds nothing.
						if( lastBare != null )
						{
							result = ownerFactory.GetBusinessObjects( resourceJob, filter.FieldName, lastBare.UID );
						}
					}

					if( result != null )
					{
						// A new list starts when the field changes, so filters on the same field
						// are unioned into one list.
						if( lastFilter == null || lastFilter.FieldName != filter.FieldName )
						{
							currentresourcesArrayList = new ArrayList();
							allresourcesArrayList.Add( currentresourcesArrayList );
						}
						foreach( IFilterable filterableResource in result )
						{
							// Keeps only objects of the requested type, since the field lookups
							// return every type.
							if( filterableResource.ResourceType == resourceType )
							{
								currentresourcesArrayList.Add( filterableResource );
							}
						}
						lastFilter = filter;
					}
				}

				// If any field's list is empty the intersection must be empty, so every list is
				// dropped.
				for( int i = 0; i < allresourcesArrayList.Count; i++ )
				{
					//if zero value 
					if( ( (ArrayList) allresourcesArrayList[i] ).Count == 0 )
					{
						allresourcesArrayList.Clear();
					}
					else
					{
						( (ArrayList) allresourcesArrayList[i] ).Sort();
					}
				}
				// Intersects the field lists. For example, if file gives {A,B,C} and area gives
				// {B,C,D}, the result is {B,C}.
				if( allresourcesArrayList.Count > 0)
				{
					validObjects.AddRange( (ArrayList) allresourcesArrayList[ 0 ] );
					for( int outerIndex = 1; outerIndex < allresourcesArrayList.Count && validObjects.Count > 0; outerIndex++ )
					{
						ArrayList tempValidLabors = (ArrayList) allresourcesArrayList[ outerIndex ];
						for( int innerIndex = 0; innerIndex < validObjects.Count; innerIndex++ )
						{
							if( tempValidLabors.BinarySearch( validObjects[ innerIndex ] ) < 0 )
							{
								// The index is stepped back after removal so the item moved into
								// this slot is checked.
								validObjects.RemoveAt( innerIndex-- );
							}
						}
					}
				}
			}
			return validObjects;
		}
	}
}
