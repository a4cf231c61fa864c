// Stand-in for Microsoft.Office.Interop.Outlook (Outlook is a host program that is not installed here):
// the types and members the address-book import calls. Starting Outlook fails as it does on a machine
// without Outlook, so no folders and no contacts are ever returned.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlItemType
	{
		olMailItem = 0,
		olContactItem = 2,
	}

	public interface Application
	{
		NameSpace GetNamespace(string type);
		void Quit();
	}

	public class ApplicationClass : Application
	{
		public ApplicationClass()
		{
			throw new COMException("Outlook is not installed on this machine.");
		}

		public NameSpace GetNamespace(string type)
		{
			return null;
		}

		public void Quit()
		{
		}
	}

	public interface NameSpace
	{
		Folders Folders { get; }
	}

	public interface Folders
	{
		int Count { get; }
		MAPIFolder this[object index] { get; }
	}

	public interface Items
	{
		int Count { get; }
		object this[object index] { get; }
	}

	public interface MAPIFolder
	{
		string Name { get; }
		Folders Folders { get; }
		Items Items { get; }
		OlItemType DefaultItemType { get; }
	}

	public interface ContactItem
	{
		string EntryID { get; }
		string FullName { get; }
		string FirstName { get; }
		string LastName { get; }
		string Email1Address { get; }
		string CompanyName { get; }
		string BusinessAddressStreet { get; }
		string BusinessAddressCity { get; }
		string BusinessAddressState { get; }
		string BusinessAddressPostalCode { get; }
		string BusinessAddressCountry { get; }
		string BusinessTelephoneNumber { get; }
		string MobileTelephoneNumber { get; }
		string BusinessFaxNumber { get; }
		string WebPage { get; }
	}
}
