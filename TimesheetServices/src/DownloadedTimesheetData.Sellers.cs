using System;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;

namespace TalvoNix.TimesheetServices
{
	public partial class ExpenseInfo
	{
		/// <summary>
		/// The job's contact for the expense's seller (the library's contact of that company name, linked
		/// into the job through the factory when the job lacks it); Guid.Empty for none.
		/// </summary>
		public Guid RecreateSellerUID(Job job, ContactUserFactory factory)
		{
			Job libraryJob = JobFactory.LibraryJob;
			if (String.IsNullOrEmpty(SellerName) || libraryJob == null)
			{
				return Guid.Empty;
			}
			Contact libraryContact = ContactFactory.GetFactory().GetBusinessObjects(libraryJob).Cast<Contact>()
				.FirstOrDefault(c => String.Equals(c.CompanyName, SellerName, StringComparison.OrdinalIgnoreCase));
			Contact jobContact = factory.GetJobContact(job, libraryContact);
			return (jobContact == null ? Guid.Empty : jobContact.UID);
		}
	}
}
