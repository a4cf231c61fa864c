/*
 * Sets up and serves the one shared contact factory. Initialize binds the shared instance to the
 * Contacts table and registers a localized company-name value. PostInit ties each flag column to
 * the fields it enables. Contacts are created through a CreateCommand/GetCommand pair keyed on the
 * outlook entry ID, looked up by entry ID or UID, or cloned from other jobs. InsertBusinessObjects
 * turns Contact and OutlookContact items into job contacts inside paired batch operations, and
 * hands associating inserts to DefaultSellerSettingFactory. Certification columns get captions
 * from the custom minority setup titles, and older stored data is upgraded in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;

using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Consumers reach the factory only through GetFactory; the private constructor keeps mInstance
	/// as the single instance, and Initialize has to run before that instance is used.
	/// </summary>
	public class ContactFactory : BusinessObjectFactory
	{
		#region bcb ----- Constructor -----

		/// <summary>
		/// Binds the shared instance to a prototype Contact and the Contacts table, then registers
		/// a localized value pair for CompanyName that pairs the stored "Unknown" with its
		/// UIContent text.
		/// </summary>
		public static void Initialize()
		{
			mInstance.Init(new Contact(), "Contacts");

			mInstance.AddLocalizedColumnValues("CompanyName", new string[] { "Unknown", UIContent.ContactCompanyNameUnknown });
		}

		public override Type GetRegisterDialogType()
		{
			return typeof(TalvoNix.ResourceServices.GUI.ContactRegisterDialog);
		}

		private ContactFactory()
		{
		}

		#endregion

		#region bcb ----- Public Static Methods -----

		public static ContactFactory GetFactory()
		{
			return mInstance;
		}

		#endregion

		#region bcb ----- Overridden Protected Methods -----

		/// <summary>
		/// Base setup runs first, then each flag column is tied to the columns it governs; for
		/// example IsBonded governs the four bond fields, and IsDBE governs only DBENumber.
		/// </summary>
		protected override void PostInit()
		{
			base.PostInit();

			AddEnablingDependency("IsBonded", new string[] { "BondAgent", "BondCompany", "BondPhoneNumber", "BondRate" });
			AddEnablingDependency("IsDBE", "DBENumber");
			AddEnablingDependency("IsInsured", new string[] { "InsuranceAgent", "InsuranceCompany", "InsurancePhoneNumber" });
			AddEnablingDependency("IsLicensed", new string[] { "LicenseClass", "LicenseID", "Licensor" });
			AddEnablingDependency("IsMBE", "MBENumber");
			AddEnablingDependency("IsOtherCertification1", "OtherCertification1Number");
			AddEnablingDependency("IsOtherCertification2", "OtherCertification2Number");
			AddEnablingDependency("IsOtherCertification3", "OtherCertification3Number");
			AddEnablingDependency("IsOtherCertification4", "OtherCertification4Number");
			AddEnablingDependency("IsOtherCertification5", "OtherCertification5Number");
			AddEnablingDependency("IsOtherCertification6", "OtherCertification6Number");
			AddEnablingDependency("IsOtherCertification7", "OtherCertification7Number");
			AddEnablingDependency("IsWBE", "WBENumber");
		}

		/// <summary>
		/// A default contact has a null outlook entry ID, so it is not matched to any imported
		/// entry.
		/// </summary>
		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			return CreateContact(job, (string)null);
		}

		#endregion

		#region bcb ----- Public Methods -----

		/// <summary>
		/// Pairs a CreateCommand, whose IsAlwaysCreateNew is true, with a GetCommand keyed on
		/// OutlookEntryID; the base CreateBusinessObject decides how the two are used.
		/// </summary>
		public Contact CreateContact(Job job, string outlookEntryID)
		{
			return (Contact)CreateBusinessObject(job, new CreateCommand(job, outlookEntryID), new GetCommand(outlookEntryID));
		}

		/// <summary>
		/// The entry ID is read from outlookContact before anything is built, so a null argument
		/// throws at once. The created contact is then filled from the imported fields.
		/// </summary>
		public Contact CreateContact(Job job, OutlookContact outlookContact)
		{
			Contact contact = (Contact)CreateBusinessObject(job, new CreateCommand(job, outlookContact.mOutlookEntryID), new GetCommand(outlookContact.mOutlookEntryID));
			contact.PopulateFields(outlookContact);
			return contact;
		}

		/// <summary>
		/// Returns the first contact whose OutlookEntryID equals the argument, or null when none
		/// matches; if several match, GetBusinessObjects' order picks the winner.
		/// </summary>
		public Contact GetContact(Job job, string outlookEntryID)
		{
			Contact contact = null;
			ArrayList arr = GetBusinessObjects(job, "OutlookEntryID", outlookEntryID);

			if (arr.Count > 0)
			{
				contact = (Contact)arr[0];
			}

			return contact;
		}

		public Contact GetContact(Job job, Guid UID)
		{
			return (Contact)GetBusinessObject(job, UID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new Contact(job, columnValues, this);
		}

		/// <summary>
		/// Flag and number columns are captioned from the minority setup titles. For example,
		/// "IsOtherCertification3" drops "Is" to give "OtherCertification3" and then becomes
		/// "OBE3". "MBENumber" is cut at "Number" to give "MBE", whose title is formatted into the
		/// number-caption template. Every other column uses the base caption.
		/// </summary>
		public override string GetCaption(Job job, string columnName)
		{
			if (mMinorityCertificationColumnNames.Contains(columnName))
			{
				return CustomTitlesManager.GetMinoritySetupCaption(columnName.Substring("Is".Length).Replace("OtherCertification", "OBE"));
			}
			else if (mMinorityCertificationNumberColumnNames.Contains(columnName))
			{
				string minorityType = CustomTitlesManager.GetMinoritySetupCaption(columnName.Remove(columnName.IndexOf("Number")).Replace("OtherCertification", "OBE"));
				return string.Format(DefaultColumnCaptions.Contacts_MinorityCertificationNumber, minorityType);
			}

			return base.GetCaption(job, columnName);
		}

		/// <summary>
		/// In find mode only active Contact objects are offered, and only when the base check
		/// passes too.
		/// </summary>
		public override bool IsValidInFindMode(Job job, BusinessObject bo)
		{
			return base.IsValidInFindMode(job, bo) && (bo is Contact) && ((Contact)bo).IsActive;
		}

		#endregion

		#region bcb ----- Overridden Public Methods -----

		// We override this property with a return of true so that the GetAllowedInsertAction() will use the 
		// source object to determine what the allowed action should be.
		public override bool UseArrayListInGetAllowedInsertAction
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Only the first source element decides. A Contact from this job is moved and one from
		/// another job is copied. A non-Contact dropped onto a Contact is left to the
		/// seller-setting factory. An empty or non-ArrayList source gives 0, meaning no action is
		/// allowed.
		/// </summary>
		public override BusinessObjectFactory.InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			InsertActionFlags allowedAction = 0;
			ArrayList sourceObjects = source as ArrayList;

			if (sourceObjects != null && sourceObjects.Count > 0)
			{
				if (sourceObjects[0] is Contact)
				{
					if (((Contact)sourceObjects[0]).JobAttachedTo == job)
					{
						allowedAction = InsertActionFlags.MoveObjects;
					}
					else
					{
						allowedAction = InsertActionFlags.CopyObjects;
					}
				}
				else if (dest is Contact)
				{
					allowedAction = DefaultSellerSettingFactory.GetFactory().GetAllowedInsertAction(job, source, dest);
				}
			}

			return allowedAction;
		}

		/// <summary>
		/// The check only applies to associating inserts under parent objects; all other inserts go
		/// ahead unchecked.
		/// </summary>
		protected override bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, BusinessObjectFactory.InsertActionFlags action, Hashtable userResponses)
		{
			return parentObjects == null || (action & InsertActionFlags.Associate) <= 0 || DefaultSellerSettingFactory.GetFactory().PreInsertObjects(job, parentObjects, objects, action, userResponses);
		}

		/// <summary>
		/// Both factories enter batch mode before any work and leave it in reverse order.
		/// Associating inserts with parents go to the seller-setting factory. Otherwise a Contact
		/// is cloned, copying when CopyObjects is set, and an OutlookContact refreshes the existing
		/// contact with its entry ID or creates a new one. A progress bar appears only above 10
		/// objects, so 11 objects give 11 steps.
		/// </summary>
		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			Contact contact = null;
			ArrayList ret = new ArrayList();
			bool useProgressBar = objects.Count > 10;

			if (useProgressBar)
			{
				ProgressBarDialog.Instance.Init(objects.Count, UIContent.ContactFactoryProgressInitImporting);
			}

			BeginBatchOperation(job);
			DefaultSellerSettingFactory.GetFactory().BeginBatchOperation(job);

			if (parentObjects != null && (action & InsertActionFlags.Associate) > 0)
			{
				ret = DefaultSellerSettingFactory.GetFactory().InsertObjects(job, parentObjects, objects, action, userResponses);
			}
			else
			{
				foreach (object obj in objects)
				{
					if (obj is Contact)
					{
						contact = (Contact)((Contact)obj).CloneTo(job, (action & InsertActionFlags.CopyObjects) > 0);
						if (contact != null)
						{
							ret.Add(contact);
						}
					}
					else if (obj is OutlookContact)
					{
						string outlookEntryID = ((OutlookContact)obj).mOutlookEntryID;
						// A null or empty entry ID skips the lookup, so such an import always
						// creates a new contact.
						if (outlookEntryID == null || outlookEntryID == string.Empty)
						{
							contact = null;
						}
						else
						{
							contact = GetContact(job, outlookEntryID);
						}
						if (contact == null)
						{
							contact = CreateContact(job, (OutlookContact)obj);
						}
						else
						{
							contact.PopulateFields((OutlookContact)obj);
							// A matched contact may have been deactivated earlier; importing it
							// again reactivates it.
							contact.IsActive = true;
						}

						ret.Add(contact);
					}

					if (useProgressBar)
					{
						ProgressBarDialog.Instance.Step(string.Format(UIContent.ContactFactoryProgressStepImported, contact != null ? contact.GetFullName(true) : string.Empty));
					}
				}
			}

			DefaultSellerSettingFactory.GetFactory().EndBatchOperation(job);
			EndBatchOperation(job);

			if (useProgressBar)
			{
				ProgressBarDialog.Instance.WorkCompleted();
			}

			return ret;
		}

		/// <summary>
		/// In the library job the register shows only active contacts. A non-empty caller filter is
		/// kept and combined with an IsActive = true filter inside a new Filter. Other jobs use the
		/// base rule.
		/// </summary>
		public override Filter ModifySelectionRegisterFilter(Job job, Filter filter)
		{
			if (job.IsLibraryJob)
			{
				Filter modifiedFilter = new Filter();
				if (filter != null && filter.Conditions.Count > 0)
				{
					modifiedFilter.AddFilter(filter);
				}
				Filter activityFilter = new Filter();
				activityFilter.AddCondition("IsActive", Condition.OperatorType.EqualTo, true);
				modifiedFilter.AddFilter(activityFilter);

				return modifiedFilter;
			}
			
			return base.ModifySelectionRegisterFilter(job, filter);
		}

		#endregion

		#region Upgradeable data
		/// <summary>
		/// Two independent passes run, each gated on the version the data came from. The older gate
		/// rebuilds ContactDescriptor from the company, first and last names. The second gate marks
		/// rows active.
		/// </summary>
		protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
		{
			// In place data upgrade for < 2004.1
			// Re-creates the Contact descriptor to fix those that don not contain the company name
			if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "2004.1"))
			{				
				foreach (DataRow row in table.Rows)
				{
					string companyName = DataAccessManager.GetSafeDbString(row["CompanyName"]);
					string firstName = DataAccessManager.GetSafeDbString(row["FirstName"]);
					string lastName = DataAccessManager.GetSafeDbString(row["LastName"]);
					row["ContactDescriptor"] = Contact.GetContactDescriptor(companyName, firstName, lastName, true);
				}
			}
			// In place upgrade for Contact.IsActive support
			if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "10.0"))
			{
				// Any Contact originally can be reused in the new system
				foreach (DataRow row in table.Rows)
				{
					// Only rows that are neither deleted nor detached are marked active.
					if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
					{
						row["IsActive"] = true;
					}
				}
			}
		}
		#endregion

		#region bcb ----- Private Static Members -----

		/// <summary>
		/// Created when the type is initialized; Initialize then configures it.
		/// </summary>
		private static readonly ContactFactory mInstance = new ContactFactory();

		/// <summary>
		/// Flag columns captioned from the minority setup titles; GetCaption strips their leading
		/// "Is".
		/// </summary>
		private static readonly HashSet<string> mMinorityCertificationColumnNames = new HashSet<string>()
		{
			"IsDBE", "IsMBE", "IsWBE",
			"IsOtherCertification1", "IsOtherCertification2", "IsOtherCertification3", "IsOtherCertification4",
			"IsOtherCertification5", "IsOtherCertification6", "IsOtherCertification7"
		};

		/// <summary>
		/// Number columns that pair with the flags above; GetCaption cuts each name at "Number" to
		/// find the title.
		/// </summary>
		private static readonly HashSet<string> mMinorityCertificationNumberColumnNames = new HashSet<string>()
		{
			"DBENumber", "MBENumber", "WBENumber",
			"OtherCertification1Number", "OtherCertification2Number", "OtherCertification3Number", "OtherCertification4Number",
			"OtherCertification5Number", "OtherCertification6Number", "OtherCertification7Number"
		};

		#endregion

		#region bcb ----- Commands -----

		/// <summary>
		/// The lookup key is the OutlookEntryID column value, which may be null.
		/// </summary>
		protected class GetCommand : BusinessObjectFactory.GetBusinessObjectCommand
		{
			public GetCommand(string outlookEntryID)
			{
				mColumnValues["OutlookEntryID"] = outlookEntryID;
			}
		}

		/// <summary>
		/// Holds the job and entry ID until the base factory asks it for a new object.
		/// </summary>
		protected class CreateCommand : BusinessObjectFactory.CreateBusinessObjectCommand
		{
			private Job mJob;
			private string mOutlookEntryID;

			public CreateCommand(Job job, string outlookEntryID)
			{
				mJob = job;
				mOutlookEntryID = outlookEntryID;
			}

			protected Job GetJob()
			{
				return mJob;
			}

			protected string GetOutlookEntryID()
			{
				return mOutlookEntryID;
			}

			/// <summary>
			/// The factory passed in must be a ContactFactory, or the cast throws.
			/// </summary>
			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new Contact(mJob, mOutlookEntryID, (ContactFactory)factory);
			}

			public override bool IsAlwaysCreateNew
			{
				get
				{
					return true;
				}
			}
		}

		#endregion
	}
}
