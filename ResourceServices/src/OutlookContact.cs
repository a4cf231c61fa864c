/*
 * Holds a serializable snapshot of an Outlook contact as plain strings. It is filled either from a
 * live ContactItem or from values supplied one by one. After construction it keeps no reference to
 * the ContactItem.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace TalvoNix.ResourceServices
{
	[Serializable()]
	public class OutlookContact
	{
		/// <summary>
		/// The fields are public and can be changed after construction.
		/// </summary>
		public String mOutlookEntryID;
		public String mFirstName;
		public String mLastName;
		public String mEmail;
		public String mCompanyName;
		public String mBusinessAddressStreet;
		public String mBusinessAddressCity;
		public String mBusinessAddressState;
		public String mBusinessAddressPostalCode;
		public String mBusinessAddressCountry;
		public String mBusinessPhoneNumber;
		public String mMobilePhoneNumber;
		public String mBusinessFaxNumber;
		public String mWebSiteURL;

		/// <summary>
		/// Copies fields one by one from the COM ContactItem. Only the first e-mail address
		/// (Email1Address) is taken, and the web page maps to mWebSiteURL.
		/// </summary>
		public OutlookContact( ContactItem contact )
		{
			mOutlookEntryID = contact.EntryID;
			mFirstName = contact.FirstName;
			mLastName = contact.LastName;
			mEmail = contact.Email1Address;
			// A null or zero-length company name is stored as "Unknown". For example, a contact
			// with CompanyName "" ends up with mCompanyName "Unknown".
			if ( contact.CompanyName == null || contact.CompanyName.Length == 0 )
			{
				mCompanyName = "Unknown";
			}
			else
			{
				mCompanyName = contact.CompanyName;
			}
			mBusinessAddressStreet = contact.BusinessAddressStreet;
			mBusinessAddressCity = contact.BusinessAddressCity;
			mBusinessAddressState = contact.BusinessAddressState;
			mBusinessAddressPostalCode = contact.BusinessAddressPostalCode;
			mBusinessAddressCountry = contact.BusinessAddressCountry;
			mBusinessPhoneNumber = contact.BusinessTelephoneNumber;
			mMobilePhoneNumber = contact.MobileTelephoneNumber;
			mBusinessFaxNumber = contact.BusinessFaxNumber;
			mWebSiteURL = contact.WebPage;
		}

		/// <summary>
		/// Stores every argument exactly as given. Unlike the ContactItem constructor, it does not
		/// replace an empty company name with "Unknown".
		/// </summary>
		public OutlookContact(
			String outlookEntryID,
			String firstName,
			String lastName,
			String email,
			String companyName,
			String businessAddressStreet,
			String businessAddressCity,
			String businessAddressState,
			String businessAddressPostalCode,
			String businessAddressCountry,
			String businessPhoneNumber,
			String mobilePhoneNumber,
			String businessFaxNumber,
			String webSiteURL
		)
		{
			mOutlookEntryID = outlookEntryID;
			mFirstName = firstName;
			mLastName = lastName;
			mEmail = email;
			mCompanyName = companyName;
			mBusinessAddressStreet = businessAddressStreet;
			mBusinessAddressCity = businessAddressCity;
			mBusinessAddressState = businessAddressState;
			mBusinessAddressPostalCode = businessAddressPostalCode;
			mBusinessAddressCountry = businessAddressCountry;
			mBusinessPhoneNumber = businessPhoneNumber;
			mMobilePhoneNumber = mobilePhoneNumber;
			mBusinessFaxNumber = businessFaxNumber;
			mWebSiteURL = webSiteURL;
		}
	}
}
