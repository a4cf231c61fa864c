/*
 * A stored filter pairs a filterable object type (ResourceType) with one of four link columns
 * (FieldName, kept as column-name text) and a FilterType, plus an optional Description naming a
 * value to match. GetFieldName and GetFilterField translate between FilterFields and those column
 * names, and FilterField wraps that translation over FieldName. CompareTo orders filters by
 * FieldName first, which lets the factory sort its filters and group them by field. Static helpers
 * supply the type order, the display text and the owner factory for each filterable type.
 */
using System;

using TalvoNix.JobServices;
using System.Data;
using TalvoNix.UserInterface;
using TalvoNix.DataAccess;

namespace TalvoNix.ResourceServices
{
	[Serializable]
	public class ResourceFilter : BareDescription
	{
		/// <summary>
		/// Maps each FilterFields value to the UID column name stored in FieldName and used for
		/// owner-object lookups; a value outside these four cases yields null.
		/// </summary>
		public static string GetFieldName( FilterFields field )
		{
			string filterFieldName = null;
			switch ( field )
			{
				case FilterFields.ResourceFile:
					filterFieldName = "ResourceFileUID";
					break;
				case FilterFields.GeographicArea:
					filterFieldName = "GeographicAreaUID";
					break;
				case FilterFields.WageZone:
					filterFieldName = "WageZoneUID";
					break;
				case FilterFields.OrganizationalCategory:
					filterFieldName = "OrganizationalCategoryUID";
					break;
			}
			return filterFieldName;
		}

		/// <summary>
		/// Reverse of GetFieldName: "WageZoneUID" maps to FilterFields.WageZone. The string match
		/// is exact and case-sensitive.
		/// </summary>
		public static FilterFields GetFilterField( string fieldName )
		{
			object fields = null;
			if( fieldName != null)
				switch( fieldName )
				{
					case "ResourceFileUID":
						fields = FilterFields.ResourceFile;
						break;
					case "GeographicAreaUID":
						fields = FilterFields.GeographicArea;
						break;
					case "WageZoneUID":
						fields = FilterFields.WageZone;
						break;
					case "OrganizationalCategoryUID":
						fields = FilterFields.OrganizationalCategory;
						break;
				}
			return (FilterFields) fields;
		}


		/// <summary>
		/// ResourceAssembly, CostItemAssembly and CostItemAssemblyStandardTable each have their own
		/// owner factory; every other type, including Labor and the other resource kinds, falls
		/// through to ResourceFactory.
		/// </summary>
		public static BusinessObjectFactory GetOwnerFactory( FilterableObjectTypes resourceType )
		{
			if( resourceType == FilterableObjectTypes.ResourceAssembly)
				return ResourceAssemblyFactory.GetFactory();
			if( resourceType == FilterableObjectTypes.CostItemAssembly)
				return BusinessObjectManager.Instance.GetFactory( "CostItemAssemblies" );
			if( resourceType == FilterableObjectTypes.CostItemAssemblyStandardTable)
				return BusinessObjectManager.Instance.GetFactory( "CostItemAssemblyTables" );
			
			//default
			return ResourceFactory.GetFactory();
		}

		protected internal ResourceFilter() { }

		protected internal ResourceFilter( Job job, FilterableObjectTypes resourceType, FilterFields field, FilterTypes type, string description, ResourceFilterFactory factory)
			: base( job, description, factory )
		{
			// Values are written straight into the columns, and the field is stored as its column
			// name, so FilterFields.GeographicArea is saved as "GeographicAreaUID".
			SetColumnValueDirect( "ResourceType", (int)resourceType );
			SetColumnValueDirect( "FieldName", GetFieldName( field ) );
			SetColumnValueDirect( "FilterType", (int)type );
		}

		protected internal ResourceFilter( Job job, object[] columnValues, ResourceFilterFactory factory )
			: base( job, columnValues, factory ) { }

		public override Type GetRecordDialogType()
		{
			return null;
		}

		/// <summary>
		/// Filters sort by FieldName, then FilterType, then Description ignoring case, so two
		/// WageZoneUID filters of the same type described "b" and "A" put "A" first. Other
		/// BareDescription, UserTag and string arguments compare by Description, a FilterTypes
		/// value compares against FilterType, and any other object gives -1.
		/// </summary>
		public override int CompareTo( object obj )
		{
			int comparison = -1;
			if ( obj is ResourceFilter )
			{
				comparison = FieldName.CompareTo( ( (ResourceFilter) obj ).FieldName );
				if ( comparison == 0 )
				{
					comparison = FilterType.CompareTo( ( (ResourceFilter) obj ).FilterType );
					if ( comparison == 0 )
					{
						comparison = string.Compare( Description, ( (ResourceFilter) obj ).Description, true );
					}
				}
			}
			else
			{
				if ( obj is BareDescription )
				{
					comparison = Description.CompareTo( ( (BareDescription) obj ).Description );
				}
				else
					if ( obj is UserTag )
					{
						comparison = Description.CompareTo( ( (UserTag) obj ).Description );
					}
					else
						if ( obj is string )
						{
							comparison = Description.CompareTo( obj.ToString() );
						}
						else
							if ( obj is FilterTypes )
							{
								comparison = FilterType.CompareTo( obj );
							}
			}

			return comparison;
		}

		#region IBusinessObject Members

		/// <summary>
		/// Calling this method will return an object that is similar to the current object
		/// </summary>
		/// <param name="job">The job that the new like object will be owned by</param>
		/// <param name="parent">Will be null for records that are unowned</param>
		/// <returns>An object similar to the current object</returns>
		public override BusinessObject GetLikeInstance( Job job, BusinessObject parent )
		{
			// Matching follows the factory's rules: Value filters need the same description, while
			// other filter types only need the same resource type and field.
			return ( (ResourceFilterFactory) mFactory ).GetResourceFilter( job, ResourceType, FilterField, FilterType, Description );
		}
		#endregion

		#region Columns
		[DatabaseColumn( "ResourceType", SqlDbType.Int, 4, IsEnumeration = true )]
		public FilterableObjectTypes ResourceType
		{
			get { return (FilterableObjectTypes) GetColumnInt( "ResourceType" ); }
			set { SetColumnValueDirect( "ResourceType", (int) value ); }
		}

		/// <summary>
		/// Holds a column name such as "ResourceFileUID" rather than display text, and the factory
		/// passes it straight to owner-object lookups as a column name.
		/// </summary>
		[DatabaseColumn( "FieldName", SqlDbType.NVarChar, 30, IsNullAllowed = false )]
		public string FieldName
		{
			get { return GetColumnString( "FieldName" ); }
			set { SetColumnValueDirect( "FieldName", value ); }
		}

		[DatabaseColumn( "FilterType", SqlDbType.Int, 4, IsEnumeration = true )]
		public FilterTypes FilterType
		{
			get { return (FilterTypes) GetColumnInt( "FilterType" ); }
			set { SetColumnValueDirect( "FilterType", (int) value ); }
		}

		/// <summary>
		/// The override only attaches the 50-character column attribute; reading and writing go to
		/// the base Description.
		/// </summary>
		[DatabaseColumn( "Description", SqlDbType.NVarChar, 50 )]
		public override string Description
		{
			get { return base.Description; }
			set { base.Description = value; }
		}
		#endregion

		/// <summary>
		/// Enum view over FieldName; setting it rewrites FieldName through GetFieldName.
		/// </summary>
		public FilterFields FilterField
		{
			get
			{
				return GetFilterField( this.FieldName );
			}
			set
			{
				this.FieldName = GetFieldName( value );
			}
		}

		public override string ToString()
		{
			return "Type=" + this.ResourceType.ToString() + "\tFieldName=" + this.FieldName + "\tDescription=" + this.Description;
		}

		/// <summary>
		/// The ordered list of FilterableObjectTypes.  Currently this list is ordered so that all
		/// resource based types are first.
		/// </summary>
		/// <returns></returns>
		public static FilterableObjectTypes[] GetOrderedFilterableObjectTypes()
		{
			// Resource kinds come first, then the assembly and cost item types; None is not in the
			// list.
			return new FilterableObjectTypes[] {
					FilterableObjectTypes.Labor,
					FilterableObjectTypes.Equipment,
					FilterableObjectTypes.RentedEquipment,
					FilterableObjectTypes.InstalledMaterial,
					FilterableObjectTypes.InstalledEquipment,
					FilterableObjectTypes.Supply,
					FilterableObjectTypes.Unique,
					FilterableObjectTypes.ResourceAssembly,
					FilterableObjectTypes.CostItemAssembly,
					FilterableObjectTypes.CostItemAssemblyStandardTable
			};
		}

		/// <summary>
		/// Gives display text for each listed type; any other value, such as None, falls back to
		/// the enum name.
		/// </summary>
		public static string GetFilterableObjectTypeText( FilterableObjectTypes filterableObjectType )
		{ 
			switch (filterableObjectType)
			{
				case FilterableObjectTypes.Labor: return UIContent.ReadableNameLaborResource;
				case FilterableObjectTypes.Equipment: return UIContent.ReadableNameEquipmentResource;
				case FilterableObjectTypes.RentedEquipment: return UIContent.ReadableNameRentedEquipmentResource;
				case FilterableObjectTypes.InstalledMaterial: return UIContent.ReadableNameInstalledMaterialResource;
				case FilterableObjectTypes.InstalledEquipment: return UIContent.ReadableNameInstalledEquipmentResource;
				case FilterableObjectTypes.Supply: return UIContent.ReadableNameSupplyResource;
				case FilterableObjectTypes.Unique: return UIContent.ReadableNameUniqueResource;
				case FilterableObjectTypes.ResourceAssembly: return UIContent.ReadableNameResourceAssembly;
				case FilterableObjectTypes.CostItemAssembly: return UIContent.ReadableNameCostItemAssembly;
				case FilterableObjectTypes.CostItemAssemblyStandardTable: return UIContent.CostItemAssemblyTableStandardTable;
				default: return filterableObjectType.ToString();
			}
		}

		/// <summary>
		/// These are the four link fields the factory loops over when it collects, checks and adds
		/// filters.
		/// </summary>
		public static readonly FilterFields[] FilterFieldsArray = new FilterFields[]
			{
				FilterFields.ResourceFile,
				FilterFields.GeographicArea,
				FilterFields.WageZone,
				FilterFields.OrganizationalCategory
			};
	}
}
