/*
 * Fixes an actual resource to type 2, which marks it as a machine. It only accepts equipment or
 * rented-equipment resources as its linked resource, or none. It also forces two account-related
 * columns to read-only, whatever the base class decides.
 */
using System;
using System.Windows.Forms;

using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.DataAccess;
using TalvoNix.SecurityServices;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Represents an machine jobsite resource.
	/// </summary>
	[Serializable()]
	public class Machine : ActualResource
	{
		public static readonly int ResourceTypeID = 2;
		/// <summary>
		/// The type IDs this class lists as supported; 2 matches ResourceTypeID.
		/// </summary>
		public static readonly int[] SupportedResourceTypes = new int[] { 2, 7 };

		#region Constructors / Destructor / Initialization
		protected internal Machine()
		{
		}

		protected internal Machine( Job job, string idNumber, string name, Resource resource, ActualResourceFactory factory )
			:
			base( job, idNumber, name, resource, factory )
		{
		}

		protected internal Machine( Job job, object[] columnValues, ActualResourceFactory factory )
			:
			base( job, columnValues, factory )
		{
		}
		#endregion

		protected override void SetDefaultValues()
		{
			//Type of this ActualResource is fixed.
			SetColumnValueDirect( "ActualResourceType", 2 );
			
			base.SetDefaultValues();
		}

		public override bool IsValidResource( Resource resource )
		{
			// A null resource counts as valid, so a machine may exist without any linked resource.
			return 
				resource == null ||
				resource is EquipmentResource ||
				resource is RentedEquipmentResource;
		}

		public override bool IsColumnReadOnly( string columnName, InputSource inputSource )
		{
			// The base answer is taken first and then overridden to true for the two account
			// columns. All other columns keep the base result.
			bool isReadOnly = base.IsColumnReadOnly( columnName, inputSource );
			if (   columnName == "EmployeeRoleUID"
			    || columnName == "UserAccountUID")
				isReadOnly = true;

			return isReadOnly;
		}
	}
}
