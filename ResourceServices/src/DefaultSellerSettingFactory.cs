/*
 * Creates, looks up and validates DefaultSellerSetting objects, each tying a Contact to either a
 * Resource or a Quote Group, through a single factory instance. Creation goes through
 * CreateBusinessObject with a CreateCommand that builds the object and a GetCommand that carries
 * its ContactUID plus a ResourceUID or QuoteGroupUID. Before rows are created or pasted,
 * PreCreateBusinessObjects and PreInsertBusinessObjects use GetDefaultSellerSetting to refuse a
 * second setting for the same Contact and item. Handlers registered in PostJobLoaded and removed
 * in HandleJobClosing show a notice when pricing settings change, and re-announce resource-related
 * columns when a Resource is edited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using System.Windows.Forms;
using TalvoNix.UtilityServices;
using TalvoNix.DataFoundationServices;

namespace TalvoNix.ResourceServices
{
	public class DefaultSellerSettingFactory : BusinessObjectFactory
	{
		/// <summary>
		/// The only instance, returned by GetFactory; the private constructor prevents others, and
		/// Initialize must run before the factory is used.
		/// </summary>
		private static readonly DefaultSellerSettingFactory mInstance = new DefaultSellerSettingFactory();

		private DefaultSellerSettingFactory()
		{
		}

		public static void Initialize()
		{
			mInstance.Init(new DefaultSellerSetting(), "DefaultSellerSettings");
		}

		public static DefaultSellerSettingFactory GetFactory()
		{
			return mInstance;
		}

		protected override void PostInit()
		{
			base.PostInit();
			// ResourceUID and QuoteGroupUID are each registered as enabling dependencies of the
			// other and of the same eleven resource-related columns, so the two item columns are
			// handled symmetrically.
			AddEnablingDependency("ResourceUID", "QuoteGroupUID", "ResourceDescription", "UnitOfMeasureUID", "DefaultQuotedPriceTypeUID",
				"SellerListPrice", "ResourceFileUID", "GeographicAreaUID", "OrganizationalCategoryUID", "WageZoneUID",
				"Tag1UID", "Tag2UID", "Tag3UID");
			AddEnablingDependency("QuoteGroupUID", "ResourceUID", "ResourceDescription", "UnitOfMeasureUID", "DefaultQuotedPriceTypeUID",
				"SellerListPrice", "ResourceFileUID", "GeographicAreaUID", "OrganizationalCategoryUID", "WageZoneUID",
				"Tag1UID", "Tag2UID", "Tag3UID");
			AddEnablingDependency("DefaultQuotedPriceTypeUID", "SellerListPrice");
		}

		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			// Create an instance for the default parent contact, if any
			if (DefaultParentBusinessObjects != null && DefaultParentBusinessObjects.Count > 0 &&
				DefaultParentBusinessObjects[0] is Contact)
			{
				// The (Resource)null cast selects the Resource overload; with both items null,
				// CreateCommand falls through to the Quote Group constructor with a null group,
				// and GetCommand keys on ContactUID plus an empty ResourceUID. Without a Contact
				// as first default parent nothing is created.
				return CreateDefaultSellerSetting(job, ((Contact)DefaultParentBusinessObjects[0]), (Resource)null);
			}
			return null;
		}

		public override void HandleJobClosing(Job job)
		{
			// Unregisters the same delegate instances that PostJobLoaded added, before the base
			// class finishes closing the job.
			RemoveBusinessObjectsChangedEventHandler(job, mDefaultSellerSettingsChangedEventHandler);
			ResourceFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(job, mResourcesUpdatedEventHandler);
			base.HandleJobClosing(job);
		}

		public override void PostJobLoaded(Job job)
		{
			base.PostJobLoaded(job);

			// The delegate is created once and reused for every job, so the instance passed to
			// Remove in HandleJobClosing is the one that was added.
			if (mDefaultSellerSettingsChangedEventHandler == null)
			{
				mDefaultSellerSettingsChangedEventHandler = new BusinessObjectsChangedEventHandler(HandleDefaultSellerSettingsChanged);
			}
			AddBusinessObjectsChangedEventHandler(job, mDefaultSellerSettingsChangedEventHandler);

			if (mResourcesUpdatedEventHandler == null)
			{
				mResourcesUpdatedEventHandler = new BusinessObjectsUpdatedEventHandler(HandleResourcesUpdated);
			}
			// Subscribes to the ResourceFactory, not this factory, so edits to Resources reach
			// HandleResourcesUpdated.
			ResourceFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(job, mResourcesUpdatedEventHandler);
		}

		BusinessObjectsChangedEventHandler mDefaultSellerSettingsChangedEventHandler = null;

		private void HandleDefaultSellerSettingsChanged(BusinessObjectsChangedEventArgs args)
		{
			// Changes pass silently when the UI may not interact with the user.
			if (UIHelper.IsUserInteractionAllowed)
			{
				bool needsRefresh = false;
				// Any creation or deletion is enough; an update counts only if one of the three
				// pricing columns changed, and the first match ends the scan.
				if (args.CreatedArgsList.Count > 0 || args.DeletedArgsList.Count > 0)
				{
					needsRefresh = true;
				}
				else if (args.UpdatedArgsList.Count > 0)
				{
					foreach (BusinessObjectUpdatedEventArgs updatedArgs in args.UpdatedArgsList)
					{
						if (updatedArgs.IsChanged("DefaultQuotedPriceTypeUID") ||
							updatedArgs.IsChanged("SellerListPrice") ||
							updatedArgs.IsChanged("SellerAdjustmentPercent"))
						{
							needsRefresh = true;
							break;
						}
					}
				}
				if (needsRefresh)
				{
					// One bubble notice per event, however many settings changed.
					BubbleHelp.Show("DefaultSellerSettingCode", UIContent.DefaultSellerSettingsChanged, (Control)null, true, true);
				}
			}
		}

		BusinessObjectsUpdatedEventHandler mResourcesUpdatedEventHandler = null;

		private void HandleResourcesUpdated(BusinessObjectsUpdatedEventArgs args)
		{
			// Stays null until a relevant Resource change is found, so an event with no such
			// change allocates nothing and opens no batch.
			ArrayList objectsToNotify = null;
			foreach (BusinessObjectUpdatedEventArgs updatedArgs in args.UpdatedArgsList)
			{
				Resource resource = updatedArgs.UpdatedObject as Resource;
				if (resource != null && !resource.IsDeleted)
				{
					// Only Resources that are not deleted and changed one of these eleven columns
					// make their settings need re-announcing; changes to other columns are
					// ignored.
					if (updatedArgs.IsChanged("Description") ||
						updatedArgs.IsChanged("UnitOfMeasureUID") ||
						updatedArgs.IsChanged("QuoteGroupUID") ||
						updatedArgs.IsChanged("ChargeRate1") ||
                        updatedArgs.IsChanged("ResourceFileUID") ||
                        updatedArgs.IsChanged("GeographicAreaUID") ||
                        updatedArgs.IsChanged("OrganizationalCategoryUID") ||
                        updatedArgs.IsChanged("WageZoneUID") ||
                        updatedArgs.IsChanged("Tag1UID") ||
                        updatedArgs.IsChanged("Tag2UID") ||
                        updatedArgs.IsChanged("Tag3UID"))
                    {
                        if (objectsToNotify == null)
						{
							objectsToNotify = new ArrayList();
						}
						// Find all the DefaultSellerSettings for this Resource and call OnBusinessObjectUpdated for the columns that could get changed
						objectsToNotify.AddRange(GetBusinessObjects(args.Job, "ResourceUID", resource.UID));
					}
				}
			}
			// We have to do this outside the loop because we don't want nested iterators.
			if (objectsToNotify != null && objectsToNotify.Count > 0)
			{
				// All notifications are grouped in one batch operation, and every collected
				// setting gets all eleven columns below.
				BeginBatchOperation(args.Job);
				foreach (DefaultSellerSetting dss in objectsToNotify)
				{
					// Old and new values are both the current value, so listeners are told the
					// column changed and re-read it, though no new value is passed.
					dss.OnBusinessObjectUpdated("ResourceDescription", dss.ResourceDescription, dss.ResourceDescription, true);
					dss.OnBusinessObjectUpdated("UnitOfMeasureUID", dss.UnitOfMeasureUID, dss.UnitOfMeasureUID, true);
					dss.OnBusinessObjectUpdated("QuoteGroupUID", dss.QuoteGroupUID, dss.QuoteGroupUID, true);
                    dss.OnBusinessObjectUpdated("ResourceFileUID", dss.ResourceFileUID, dss.ResourceFileUID, true);
                    dss.OnBusinessObjectUpdated("GeographicAreaUID", dss.GeographicAreaUID, dss.GeographicAreaUID, true);
                    dss.OnBusinessObjectUpdated("OrganizationalCategoryUID", dss.OrganizationalCategoryUID, dss.OrganizationalCategoryUID, true);
                    dss.OnBusinessObjectUpdated("WageZoneUID", dss.WageZoneUID, dss.WageZoneUID, true);
                    dss.OnBusinessObjectUpdated("Tag1UID", dss.Tag1UID, dss.Tag1UID, true);
                    dss.OnBusinessObjectUpdated("Tag2UID", dss.Tag2UID, dss.Tag2UID, true);
                    dss.OnBusinessObjectUpdated("Tag3UID", dss.Tag3UID, dss.Tag3UID, true);
					dss.OnBusinessObjectUpdated("SellerListPrice", dss.SellerListPrice, dss.SellerListPrice, true);
				}
				EndBatchOperation(args.Job);
			}
		}

		public DefaultSellerSetting CreateDefaultSellerSetting(Job job, Contact contact, Resource resource)
		{
			// CreateCommand builds the object and GetCommand carries the ContactUID and
			// ResourceUID that identify it; a null resource is keyed as Guid.Empty.
			return (DefaultSellerSetting)CreateBusinessObject(job, new CreateCommand(job, contact, resource), new GetCommand(contact, resource));
		}

		public DefaultSellerSetting CreateDefaultSellerSetting(Job job, Contact contact, QuoteGroupTag quoteGroup)
		{
			return (DefaultSellerSetting)CreateBusinessObject(job, new CreateCommand(job, contact, quoteGroup), new GetCommand(contact, quoteGroup));
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new DefaultSellerSetting(job, columnValues, this);
		}

		/// <summary>
		/// Holds the key values of the object being created: ContactUID and one of ResourceUID or
		/// QuoteGroupUID. The contact must not be null, since its UID is read directly.
		/// </summary>
		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(Contact contact, Resource resource)
			{
				mColumnValues["ContactUID"] = contact.UID;
				mColumnValues["ResourceUID"] = resource != null ? resource.UID : Guid.Empty;
			}

			public GetCommand(Contact contact, QuoteGroupTag quoteGroup)
			{
				mColumnValues["ContactUID"] = contact.UID;
				mColumnValues["QuoteGroupUID"] = quoteGroup != null ? quoteGroup.UID : Guid.Empty;
			}
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			/// <summary>
			/// Each constructor sets only one of mResource or mQuoteGroup; NewBusinessObject
			/// chooses the DefaultSellerSetting constructor by whether mResource is null.
			/// </summary>
			private Job mJob;
			private Contact mContact;
			private Resource mResource;
			private QuoteGroupTag mQuoteGroup;

			public CreateCommand(Job job, Contact contact, Resource resource)
			{
				mJob = job;
				mContact = contact;
				mResource = resource;
			}

			public CreateCommand(Job job, Contact contact, QuoteGroupTag quoteGroup)
			{
				mJob = job;
				mContact = contact;
				mQuoteGroup = quoteGroup;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				if (mResource == null)
				{
					return new DefaultSellerSetting(mJob, mContact, mQuoteGroup, (DefaultSellerSettingFactory)factory);
				}
				else
				{
					return new DefaultSellerSetting(mJob, mContact, mResource, (DefaultSellerSettingFactory)factory);
				}
			}

			public override bool IsAlwaysCreateNew
			{
				get { return true; }
			}
		}

		public DefaultSellerSetting GetDefaultSellerSetting(Job job, Contact contact, Resource resource)
		{
			// Returns null unless both contact and resource are given; the lookup itself is by
			// resource.UID.
			if (contact != null && resource != null)
			{
				return GetDefaultSellerSetting(job, contact, resource.UID);
			}
			return null;
		}

		public DefaultSellerSetting GetDefaultSellerSetting(Job job, Contact contact, QuoteGroupTag quoteGroup)
		{
			if (contact != null && quoteGroup != null)
			{
				return GetDefaultSellerSetting(job, contact, quoteGroup.UID);
			}
			return null;
		}

		/// <summary>
		/// Matches itemUID against both QuoteGroupUID and ResourceUID of each of the contact's
		/// settings, so one method serves both kinds and returns the first match or null. An
		/// itemUID of Guid.Empty would match any setting with an empty item column, and the create
		/// and insert checks below screen it out first.
		/// </summary>
		public DefaultSellerSetting GetDefaultSellerSetting(Job job, Contact contact, Guid itemUID)
		{
			if (contact != null)
			{
				// We don't use GetBusinessObjects("ContactUID", contact.UID, "ResourceUID", itemUID) here because looping
				//	through the Resources is faster and a DefaultSellerSetting can only have one Contact with a Quote Group
				//	or Resource, so it is very unlikely that a foreach iteration will be locked.
				ArrayList objects = GetBusinessObjects(job, "ContactUID", contact.UID);
				foreach (DefaultSellerSetting dss in objects)
				{
					if (dss.QuoteGroupUID == itemUID || dss.ResourceUID == itemUID)
					{
						return dss;
					}
				}
			}
			return null;
		}

		protected override List<BusinessObject> PreCreateBusinessObjects(Job job, ArrayList defaultParents, string columnName,
			ref object proposedValue, out bool aborted)
		{
			// Creating through any column other than ResourceUID or QuoteGroupUID is refused at
			// once; a null columnName is allowed. Example: columnName "SellerListPrice" sets
			// aborted to true and the loop below never runs.
			aborted = (columnName != null) && columnName != "ResourceUID" && columnName != "QuoteGroupUID";

			// Only a non-empty Guid proposed value is checked for duplicates against each Contact
			// among the default parents; the first duplicate stops the check.
			if (defaultParents != null && proposedValue is Guid && !Equals(proposedValue, Guid.Empty))
			{
				// This is for columnValues that don't include the ContactUID which is unnecessary anyway
				for (int i = 0; !aborted && i < defaultParents.Count; i++)
				{
					Contact parent = defaultParents[i] as Contact;
					if (parent != null && GetDefaultSellerSetting(job, parent, (Guid)proposedValue) != null)
					{
						if (UIHelper.IsUserInteractionAllowed)
						{
							// The label reads Resource for ResourceUID and Quote Group otherwise,
							// including a null columnName.
							ErrorHandler.Instance.ShowError(UIContent.InvalidDataEntered, string.Format(
								UIContent.DefaultSellerSettingsItemExists, columnName == "ResourceUID" ? "Resource" : "Quote Group"));
						}
						aborted = true;
					}
				}
			}
			// Supplies no objects of its own; the only outcome is the aborted flag.
			return null;
		}

		/// <summary>
		/// GetAllowedInsertAction below expects source as an ArrayList, matching this returning
		/// true.
		/// </summary>
		public override bool UseArrayListInGetAllowedInsertAction
		{
			get { return true; }
		}

		public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			InsertActionFlags result = 0x0;
			DefaultSellerSetting defaultSellerSetting = dest as DefaultSellerSetting;
			// The destination may be a setting, whose Contact is used, or a Contact itself;
			// anything else yields no allowed action.
			Contact destinationContact = defaultSellerSetting != null ? defaultSellerSetting.Contact : dest as Contact;
			ArrayList sourceObjects = source as ArrayList;
			if (destinationContact != null && sourceObjects != null && sourceObjects.Count > 0)
			{
				bool valid = true;
				for (int i = 0; valid && i < sourceObjects.Count; i++)
				{
					// Every item must be a Resource, Quote Group or setting, and the first other
					// item stops the scan. Example: [Resource, Contact] fails at index 1 and the
					// result stays 0, while [Resource, QuoteGroupTag] gives CutPaste.
					valid = sourceObjects[i] is Resource || sourceObjects[i] is QuoteGroupTag || sourceObjects[i] is DefaultSellerSetting;
				}
				if (valid)
				{
					result = InsertActionFlags.CutPaste;
				}
			}
			return result;
		}

		public bool PreInsertObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			return PreInsertBusinessObjects(job, parentObjects, objects, action, userResponses);
		}

		protected override bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects,
			InsertActionFlags action, Hashtable userResponses)
		{
			// errorMessage carries the outcome: null lets every object be inserted, an empty
			// string rejects without a message, and any other text rejects and is shown when
			// interaction is allowed. The outer loop stops at the first parent that sets it.
			bool result = true;
			string errorMessage = null;
			for (int writeToobjectsIndex = 0; errorMessage == null && writeToobjectsIndex < parentObjects.Count; writeToobjectsIndex++)
			{
				DefaultSellerSetting defaultSetting = parentObjects[writeToobjectsIndex] as DefaultSellerSetting;
				Contact contact = defaultSetting != null ? defaultSetting.Contact : parentObjects[writeToobjectsIndex] as Contact;
				if (contact != null)
				{
                    for (int j = 0; result && j < objects.Count; j++)
					{
						BusinessObject bObject = objects[j] as BusinessObject;
						// Check for a different job
						if (bObject != null && bObject.JobAttachedTo != contact.JobAttachedTo)
						{
							// Objects from a different job than the contact's are rejected
							// silently.
							errorMessage = string.Empty;
						}
						else if (bObject is Resource)	// Check for existing Resource in Contact's DefaultSellerSetting
						{
							// A Resource must be quoteable and must not already have a setting
							// under this contact.
							if (!((Resource)bObject).IsQuoteable)
							{
								errorMessage = string.Format(UIContent.DefaultSellerSettingFactoryErrorInvalidResourceType, ((Resource)bObject).ResourceTypeString);
							}
							else if (GetDefaultSellerSetting(job, contact, (Resource)bObject) != null)
							{
								errorMessage = string.Format(UIContent.DefaultSellerSettingsItemExists, "Resource");
							}
						}
						else if (bObject is QuoteGroupTag)	// Check for existing QuoteGroup in Contact's DefaultSellerSetting
						{
							if (GetDefaultSellerSetting(job, contact, (QuoteGroupTag)bObject) != null)
							{
								errorMessage = string.Format(UIContent.DefaultSellerSettingsItemExists, "Quote Group");
							}
						}
						else if (bObject is DefaultSellerSetting)	// Check for existing Resource or QuoteGroup in Contact's DefaultSellerSetting
						{
							DefaultSellerSetting dss = bObject as DefaultSellerSetting;
							// A pasted setting is a duplicate if its Resource or Quote Group
							// already has a setting under the destination contact; empty UIDs are
							// skipped so they never match.
							if (dss.ResourceUID != Guid.Empty && GetDefaultSellerSetting(job, contact, dss.ResourceUID) != null)
							{
								errorMessage = string.Format(UIContent.DefaultSellerSettingsItemExists, "Resource");
							}
							else if (dss.QuoteGroupUID != Guid.Empty && GetDefaultSellerSetting(job, contact, dss.QuoteGroupUID) != null)
							{
								errorMessage = string.Format(UIContent.DefaultSellerSettingsItemExists, "Quote Group");
							}
						}
						else
						{
							// Anything that is not a Resource, Quote Group or setting, including
							// items that are not business objects, is rejected silently.
							errorMessage = string.Empty;
						}
					}
				}
				else
				{
					// Not a valid contact
					errorMessage = string.Empty;
				}
			}

			if (errorMessage != null && errorMessage.Length > 0 && UIHelper.IsUserInteractionAllowed)
			{
				ErrorHandler.Instance.ShowError(UIContent.InvalidDataEntered, errorMessage);
			}
			// Insertion proceeds only if no check set a message.
			return errorMessage == null;
		}

		protected internal ArrayList InsertObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			return InsertBusinessObjects(job, parentObjects, objects, action, userResponses);
		}

		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects,
			InsertActionFlags action, Hashtable userResponses)
		{
			ArrayList result = new ArrayList();
			try
			{
				// The batch is opened inside try so the finally always closes it, even if creating
				// or cloning throws.
				BeginBatchOperation(job);
				Contact destinationContact = null;
				// Only the first parent decides the destination, so parentObjects must hold at
				// least one item; a Contact is used directly and a setting contributes its
				// Contact.
				if (parentObjects[0] is Contact)
				{
					destinationContact = (Contact)parentObjects[0];
				}
				else if (parentObjects[0] is DefaultSellerSetting)
				{
					destinationContact = ((DefaultSellerSetting)parentObjects[0]).Contact;
				}
				if (destinationContact != null)
				{
					foreach (object sourceObject in objects)
					{
						// Only a cut-paste action inserts anything; other actions return an empty
						// list.
						if ((action & InsertActionFlags.CutPaste) > 0)
						{
							DefaultSellerSetting newDss = null;
							if (sourceObject is Resource)
							{
								newDss = CreateDefaultSellerSetting(job, destinationContact, (Resource)sourceObject);
							}
							else if (sourceObject is QuoteGroupTag)
							{
								newDss = CreateDefaultSellerSetting(job, destinationContact, (QuoteGroupTag)sourceObject);
							}
							else if (sourceObject is DefaultSellerSetting)
							{
								bool dummyBool;
								// A pasted setting is cloned into the job with ContactUID replaced
								// by the destination contact; the out flag is not used.
								newDss = (DefaultSellerSetting)((DefaultSellerSetting)sourceObject).CloneTo(job, false, out dummyBool, "ContactUID", destinationContact);
							}
							if (newDss != null)
							{
								result.Add(newDss);
							}
						}
					}
				}
			}
			finally
			{
				EndBatchOperation(job);
			}
			// Holds only the settings actually created or cloned, in source order.
			return result;
		}
	}
}
