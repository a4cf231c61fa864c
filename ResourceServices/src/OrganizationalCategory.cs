using System;
using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// OrganizationalCategory is used to manage OrganizationalCategory values.
	/// </summary>
	[Serializable()]
	public class OrganizationalCategory : BareDescription
	{
		#region Constructors/Destructor
		protected internal OrganizationalCategory()
		{
		}

		protected internal OrganizationalCategory( Job job, string description, OrganizationalCategoryFactory factory )
			:
			base( job, description, factory )
		{
		}

		protected internal OrganizationalCategory( Job job, object[] columnValues, OrganizationalCategoryFactory factory )
			:
			base( job, columnValues, factory )
		{
		}
		#endregion


		#region Overriden Methods
		/// <summary>
		/// The like instance in another job is matched by description, so categories with equal
		/// descriptions are treated as the same one.
		/// </summary>
		public override BusinessObject GetLikeInstance( Job job, BusinessObject parent )
		{
			return ((OrganizationalCategoryFactory)mFactory).GetOrganizationalCategory( job, Description );
		}

		/// <summary>
		/// Gets the Criteria Record Dialog class type of
		/// the Managed Resource Definition.
		/// </summary>
		/// <returns> 
		/// This method returns the <see cref="System.Type"/> of the
		/// <see cref="TalvoNix.ResourceServices.GUI.OrganizationalCategoryRecordDialog"/> class.
		/// </returns>
		public override Type GetRecordDialogType()
		{
			return typeof( GUI.OrganizationalCategoryRecordDialog );
		}
		#endregion
	}
}
