/*
 * Base for factories whose objects point at a contact through a ContactUID column, keeping each
 * job's contacts tied to the shared HDLibrary job. When a library contact is picked,
 * PreCreateBusinessObjects replaces its UID with the job's own copy, found or cloned by
 * GetJobContact. Loading the library subscribes HandleContactsUpdated to contact changes there.
 * That handler gathers new values per open job and posts them to the GUI thread.
 * HandleUpdateContactsWorkRequest then moves onto the business-object thread, backfills library
 * contacts and writes values through SynchronizeContact. mJobsToRefreshContacts narrows the
 * gathering to one job while that job loads. An upgrade pass relinks contact references in older
 * job data.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using System.Collections;

using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.UserInterface;
using TalvoNix.SecurityServices;

namespace TalvoNix.ResourceServices
{
    /// <summary>
    /// Subclasses may override IsValidToCreate and GetLibraryContactUID; the defaults accept every
    /// creation and match no library contact.
    /// </summary>
    public abstract class ContactUserFactory : BusinessObjectFactory
    {
        #region Constructors

        protected ContactUserFactory()
        { }
        #endregion

        #region Overridden Protected Methods
        /// <summary>
        /// Only a non-empty ContactUID proposal is handled. The action is aborted if the library
        /// job is not loaded, the library contact is missing or inactive, or IsValidToCreate
        /// rejects it. An error is shown only when user interaction is allowed. Otherwise
        /// proposedValue is swapped for the UID of the job's own copy. The method returns null in
        /// every case.
        /// </summary>
        protected override System.Collections.Generic.List<BusinessObject> PreCreateBusinessObjects(Job job, ArrayList defaultParents, string columnName, ref object proposedValue, out bool aborted)
        {
            aborted = false;

            if (columnName == "ContactUID")
            {
                if (Guid.Empty.Equals(proposedValue) == false)
                {
                    // Don't complete action if Library is not yet loaded
                    if (!JobFactory.GetFactory().IsLoaded("HDLibrary"))
                    {
                        aborted = true;
                    }
                    else
                    {
                        // At this point the proposed value is a library UID, so the contact is
                        // looked up in the library job.
                        Contact contact = (Contact)ContactFactory.GetFactory().GetBusinessObject(Job.LoadJob("HDLibrary", true, false), (Guid)proposedValue);
                        if (contact == null || contact.IsActive == false)
                        {
                            aborted = true;
                        }
                        else
                        {
                            Contact jobContact = GetJobContact(job, contact);
                            string errorTitle;
                            string errorMsg;
                            // With no default parents the validity check is skipped and creation
                            // goes ahead.
                            if (defaultParents != null && defaultParents.Count > 0 && !IsValidToCreate(defaultParents, jobContact, out errorTitle, out errorMsg))
                            {
                                aborted = true;
                                if (UIHelper.IsUserInteractionAllowed)
                                {
                                    ErrorHandler.Instance.ShowError(errorTitle, errorMsg);
                                }
                            }
                            else
                            {
                                proposedValue = jobContact.UID;
                            }
                        }
                    } 
                }
            }

            return null;
        }

        /// <summary>
        /// ContactUID choices are limited to active contacts; other columns use the base filter.
        /// </summary>
        public override Filter GetValidChoicesFilter(Job job, ColumnInfo columnInfo)
        {
            if (columnInfo.mColumnName == "ContactUID")
            {
                Filter filter = new Filter();
                filter.AddCondition("IsActive", Condition.OperatorType.EqualTo, true);
                return filter;
            }

            return base.GetValidChoicesFilter(job, columnInfo);
        }

        #endregion

        #region Overridable Protected Methods

        protected virtual bool IsValidToCreate(ArrayList defaultParents, Contact jobContact, out string errorMessageShort, out string errorMessageDetailed)
        {
            errorMessageShort = null;
            errorMessageDetailed = null;

            return true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A null contact, or one already in this job, is returned as is. On the business-object
        /// thread the job's like instance is reused, or else the contact is cloned into the job
        /// without the copy flag. From any other thread the same method is requested as work with
        /// the same arguments, and its result is cast and returned.
        /// </summary>
        public Contact GetJobContact(Job job, Contact contact)
        {
            Contact jobContact = contact;
            if (contact != null)
            {
                if (IsBusinessObjectThread)
                {
                    if (contact.JobAttachedTo != job)
                    {
                        jobContact = (Contact)contact.GetLikeInstance(job);
                        if (jobContact == null)
                        {
                            jobContact = (Contact)contact.CloneTo(job, false);
                        }
                    }
                }
                else
                {
                    jobContact = (Contact)RequestWork(new Job[] { job }, this, "GetJobContact", true, new object[] { job, contact });
                }
            }
            return jobContact;
        }
        #endregion

        #region Upgrading Data

        /// <summary>
        /// Runs only for non-library jobs whose data is older than the threshold and whose version
        /// string lacks one excluded release. Step one fills missing ContactUIDs through
        /// GetLibraryContactUID. Step two copies the referenced library contacts into the job's
        /// Contacts table under new UIDs and repoints or clears each ContactUID. Step three repairs
        /// job contacts whose OutlookEntryID is not a GUID.
        /// </summary>
        protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
        {
            if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "2004.2") &&
                originalVersionNumber.IndexOf("2004.1.5") < 0 && !job.IsLibraryJob)
            {
                DataTable contactsTable = null;
                DataTable libraryTable = null;
                DataRow[] rows = null;
                // Rows with no ContactUID at all are the candidates for step one.
                DataRow[] updatedRows = table.Select("ContactUID IS NULL");
                ArrayList updatedRowsList = new ArrayList();

                // First find any rows that did not have ContactUID set here.  This was a bug in the main factory
                // whereby we did not set the ContactUID if a contact was chosen from the selection register.
                if (updatedRows.Length > 0)
                {
                    libraryTable = DataAccessManager.LoadTable("HDLibrary", "Contacts");
                    foreach (DataRow updatedRow in updatedRows)
                    {
                        Guid libraryContactUID = GetLibraryContactUID(updatedRow, libraryTable);
                        // Rows the subclass cannot match keep their null ContactUID and are left
                        // out of the step-two list.
                        if (libraryContactUID != Guid.Empty)
                        {
                            updatedRow["ContactUID"] = libraryContactUID;
                            updatedRowsList.Add(updatedRow);
                        }
                    }
                }

                // Or let's advance anyone with invalid contactUIDs (bug that persisted through
                // 2004.1.1).
                updatedRows = new DataRow[0];
                // For the oldest data every linked row is relinked; otherwise only rows filled in
                // step one are relinked, and none if step one found nothing.
                if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "2004.1.2"))
                {
                    updatedRows = table.Select("ContactUID IS NOT NULL");
                }
                else if (updatedRowsList.Count > 0)
                {
                    // OK, let's use any updated rows from the first.
                    updatedRows = (DataRow[])updatedRowsList.ToArray(typeof(DataRow));
                }

                if (updatedRows.Length > 0)
                {
                    // OK, let's load our contacts table so we can lookup via contact descriptor...
                    // This is a major hack as we have no way to make sure there isn't another contact of the same
                    // name in our library.
                    StringBuilder filter = new StringBuilder();
                    foreach (DataRow row in updatedRows)
                    {
                        // Builds a filter such as UID IN ('a','b'). Each UID is appended with a
                        // trailing comma, the prefix is inserted at the front, the final comma is
                        // removed, and the bracket closes it. The Length check above guarantees a
                        // comma to remove.
                        filter.Append(String.Format("'{0}',", (Guid)row["ContactUID"]));
                    }
                    filter.Insert(0, "UID IN (");
                    filter.Remove(filter.Length - 1, 1);
                    filter.Append(")");
                    libraryTable = DataAccessManager.LoadTable("HDLibrary", "Contacts", filter.ToString());

                    // Now iterate through our job filtering for contacts.
                    Hashtable contactIDs = new Hashtable();
                    contactsTable = table.DataSet.Tables["Contacts"];
                    // First clean out any contact rows that are not linked to outlook.
                    foreach (DataRow saveRow in contactsTable.Select("OutlookEntryID is NULL"))
                    {
                        // Job contacts without an OutlookEntryID are deleted before the library
                        // copies are added.
                        saveRow.Delete();
                    }
                    foreach (DataRow row in libraryTable.Rows)
                    {
                        DataRow saveRow = contactsTable.NewRow();
                        foreach (DataColumn column in saveRow.Table.Columns)
                        {
                            if (row.Table.Columns.Contains(column.ColumnName))
                            {
                                saveRow[column] = row[column.ColumnName];
                            }
                        }
                        // The copy gets a fresh UID. OutlookEntryID keeps the library UID so the
                        // copy stays linked, and contactIDs maps the old UID to the new one for
                        // repointing below.
                        Guid contactID = (Guid)saveRow["UID"];
                        Guid newContactID = Guid.NewGuid();
                        saveRow["UID"] = newContactID;
                        saveRow["OutlookEntryID"] = contactID.ToString();

                        contactsTable.Rows.Add(saveRow);
                        contactIDs.Add(contactID, newContactID);
                    }

                    // Then process the kiddies.
                    foreach (DataRow updatedRow in updatedRows)
                    {
                        // Rows whose contact was copied point at the new UID. Rows whose UID
                        // matches neither a copy nor an existing job contact are cleared to
                        // DBNull.
                        Guid contactID = (Guid)updatedRow["ContactUID"];
                        if (contactIDs.ContainsKey(contactID))
                        {
                            updatedRow["ContactUID"] = (Guid)contactIDs[contactID];
                        }
                        else if (contactsTable.Rows.Find(contactID) == null)
                        {
                            updatedRow["ContactUID"] = DBNull.Value;
                        }
                    }
                }

                // OK, out of desperation, we're going to try to find some contacts that are
                // based from an invalid OutlookEntryID...that is, they are NOT a guid!
                if (contactsTable == null)
                {
                    // contactsTable is already set only when step two ran.
                    contactsTable = table.DataSet.Tables["Contacts"];
                }
                rows = contactsTable.Select("OutlookEntryID IS NOT NULL");
                if (rows.Length > 0)
                {
                    libraryTable = null;
                    foreach (DataRow row in rows)
                    {
                        string outlookEntryID = DataAccessManager.GetSafeDbString(row["OutlookEntryID"]);
                        Guid uid = Guid.Empty;
                        // Constructing a Guid throws on a non-GUID string, which sends the entry
                        // ID to the catch. There it is matched against the full library Contacts
                        // table, loaded at most once for all rows. On a match the row's
                        // OutlookEntryID becomes that library row's UID as text.
                        try
                        {
                            uid = new Guid(outlookEntryID);
                        }
                        catch
                        { 
                            // OK, this is an invalid contact...let's try to find it by name...
                            if (libraryTable == null)
                            {
                                libraryTable = DataAccessManager.LoadTable("HDLibrary", "Contacts");
                            }
                            outlookEntryID = DataAccessManager.PrepForSql(outlookEntryID);
                            DataRow[] libraryRow = libraryTable.Select(String.Format("OutlookEntryID={0}", outlookEntryID));
                            if (libraryRow.Length > 0)
                            {
                                row["OutlookEntryID"] = DataAccessManager.GetSafeDbGuid(libraryRow[0]["UID"]).ToString();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Guid.Empty means no match; step one leaves such rows unchanged.
        /// </summary>
        protected virtual Guid GetLibraryContactUID(DataRow row, DataTable libraryContactsTable)
        {
            return Guid.Empty;
        }
        #endregion

        #region Synchronization of Job Contacts with Library

        /// <summary>
        /// For the library job, the handler is created once and kept so HandleJobClosing removes
        /// that same delegate. It is attached to library contact updates, and a full refresh runs
        /// with a null update list over all loaded jobs. For any other job loaded while the library
        /// is open, a full refresh covers just that job. mJobsToRefreshContacts is reset to null
        /// afterwards, so later events cover every loaded job.
        /// </summary>
        public override void PostJobLoaded(Job job)
        {
            if (job.IsLibraryJob)
            {
                if (mContactsUpdatedHandler == null)
                {
                    mContactsUpdatedHandler = new BusinessObjectsUpdatedEventHandler(HandleContactsUpdated);
                }
                ContactFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(job, mContactsUpdatedHandler);
                BusinessObjectsUpdatedEventArgs e = new BusinessObjectsUpdatedEventArgs(job, this, null);
                HandleContactsUpdated(e);
            }
            else if (JobFactory.GetFactory().IsLoaded("HDLibrary"))
            {
                BusinessObjectsUpdatedEventArgs e = new BusinessObjectsUpdatedEventArgs(JobFactory.LibraryJob, this, null);
                mJobsToRefreshContacts = new Job[] { job };
                HandleContactsUpdated(e);
            }
            mJobsToRefreshContacts = null;
            base.PostJobLoaded(job);
        }

        /// <summary>
        /// Detaches the handler attached when the library was loaded.
        /// </summary>
        public override void HandleJobClosing(Job job)
        {
            if (job.IsLibraryJob)
            {
                ContactFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(job, mContactsUpdatedHandler);
            }
            base.HandleJobClosing(job);
        }

        /// <summary>
        /// Created on the first library load and reused for both subscribing and unsubscribing.
        /// </summary>
        private BusinessObjectsUpdatedEventHandler mContactsUpdatedHandler;

        /// <summary>
        /// Skips library and thin jobs. A null UpdatedArgsList is a full refresh: it gathers every
        /// library contact the job has a like instance of, plus the UIDs of job contacts with no
        /// library counterpart to backfill. Otherwise it gathers only the changed columns of
        /// updated contacts the job uses. Each job's three lists are stored under its code and
        /// posted to the GUI thread.
        /// </summary>
        private void HandleContactsUpdated(BusinessObjectsUpdatedEventArgs e)
        {
            Hashtable jobs = new Hashtable();
            ICollection coll;

            if (mJobsToRefreshContacts != null)
            {
                coll = mJobsToRefreshContacts;
            }
            else
            {
                ICollection c = JobFactory.GetFactory().GetLoadedJobs();
                coll = c;
            }

            foreach (Job job in coll)
            {
                // Only reflect changes in non-library, non-thin jobs
                if (job.IsLibraryJob == false && job.IsThin == false)
                {
                    ArrayList contactValues = new ArrayList(); // This stores column values only for updated contacts
                    ArrayList columnsForContactValues = new ArrayList(); // This stores a list of columns updated for each updated contact
                    ArrayList backfillContactIDs = new ArrayList(); // This stores updated contacts that do not exist in the library yet

                    if (e.UpdatedArgsList == null)
                    {
                        Job libraryJob = e.Job;
                        foreach (Contact libContact in ContactFactory.GetFactory().GetBusinessObjects(libraryJob))
                        {
                            BusinessObject contact = libContact.GetLikeInstance(job);
                            if (contact != null)
                            {
                                // A full refresh records no column lists, so the apply step later
                                // writes every column of this value set.
                                contactValues.Add(libContact.GetColumnValuesByName());
                            }
                        }

                        foreach (Contact jobContact in ContactFactory.GetFactory().GetBusinessObjects(job))
                        {
                            BusinessObject libContact = jobContact.GetLikeInstance(libraryJob);
                            if (libContact == null)
                            {
                                backfillContactIDs.Add(jobContact.UID);
                            }
                        }
                    }
                    else
                    {
                        foreach (BusinessObjectUpdatedEventArgs updatedArgs in e.UpdatedArgsList)
                        {
                            BusinessObject likeDestContact = updatedArgs.UpdatedObject.GetLikeInstance(job);
                            // Only worry about updating the destination job if we actually use this contact
                            if (likeDestContact != null)
                            {
                                Hashtable newContactValues = new Hashtable();
                                foreach (string columnName in updatedArgs.ColumnNames)
                                {
                                    newContactValues.Add(columnName, updatedArgs.UpdatedObject.GetColumnValue(columnName));
                                }
                                // UID and OutlookEntryID are added even if unchanged because
                                // SynchronizeContact needs both to find the job's contact. The
                                // recorded column list still holds only the changed names.
                                newContactValues["UID"] = updatedArgs.UpdatedObject.UID;
                                newContactValues["OutlookEntryID"] = updatedArgs.UpdatedObject.GetColumnString("OutlookEntryID");
                                contactValues.Add(newContactValues);
                                columnsForContactValues.Add(updatedArgs.ColumnNames);
                            }
                        }
                    }
                    if (contactValues.Count > 0 || backfillContactIDs.Count > 0)
                    {
                        jobs.Add(job.Code, new object[] { contactValues, columnsForContactValues, backfillContactIDs });
                    }
                }
            }

            if (jobs.Count > 0)
            {
                if (mUpdateContactsWorkRequestHandler == null)
                {
                    mUpdateContactsWorkRequestHandler = new UpdateContactsWorkRequestEventHandler(HandleUpdateContactsWorkRequest);
                }
                // The hand-off is asynchronous; this method returns without waiting for the
                // updates to apply.
                GuiThreadInvoker.BeginInvoke(mUpdateContactsWorkRequestHandler, jobs);
            }
        }

        private delegate void UpdateContactsWorkRequestEventHandler(Hashtable updates);
        /// <summary>
        /// Created lazily and reused for every post to the GUI thread.
        /// </summary>
        private UpdateContactsWorkRequestEventHandler mUpdateContactsWorkRequestHandler;
        /// <summary>
        /// When non-null, HandleContactsUpdated gathers updates only for these jobs instead of all
        /// loaded jobs.
        /// </summary>
        private ICollection mJobsToRefreshContacts;

        /// <summary>
        /// First reached on the GUI thread, it re-requests itself on the business-object thread and
        /// returns; the real work happens on that second pass. Nothing is applied unless BidMaster
        /// is loaded, and jobs closed since the updates were gathered are skipped.
        /// </summary>
        private void HandleUpdateContactsWorkRequest(Hashtable updates)
        {
            if (!IsBusinessObjectThread)
            {
                RequestWork(null, this, "HandleUpdateContactsWorkRequest", false, false, null, new object[] { updates });
                return;
            }

            // Make sure we're logged in...
            if (BidMaster.Instance == null || BidMaster.Instance.IsLoaded == false)
            {
                return;
            }

            foreach (DictionaryEntry de in updates)
            {
                string jobCode = (string)de.Key;
                if (JobFactory.GetFactory().IsLoaded(jobCode))
                {
                    Job destJob = JobFactory.GetFactory().GetJob(jobCode);

                    object[] bits = (object[])de.Value;
                    ArrayList contactValues = (ArrayList)bits[0];
                    ArrayList columnsForContactValues = (ArrayList)bits[1];
                    ArrayList toBackfill = (ArrayList)bits[2];

                    // Only a full refresh fills toBackfill. Each job contact lacking a library
                    // counterpart is matched to a library contact: first its like instance, then
                    // the first contact with an equal ContactDescriptor, and otherwise a new clone
                    // in the library. The job contact's OutlookEntryID is then set to that library
                    // UID, linking the two.
                    if (toBackfill.Count > 0 && JobFactory.GetFactory().IsLoaded("HDLibrary"))
                    {
                        Job libraryJob = Job.LoadJob("HDLibrary");

                        ContactFactory.GetFactory().BeginBatchOperation(libraryJob);
                        foreach (Guid toBackfilContactID in toBackfill)
                        {
                            Contact jobContact = ContactFactory.GetFactory().GetContact(destJob, toBackfilContactID);
                            if (jobContact != null)
                            {
                                Contact backfillContact = jobContact.GetLikeInstance(libraryJob) as Contact;
                                if (backfillContact == null)
                                {
                                    ArrayList backfillContacts = ContactFactory.GetFactory().GetBusinessObjects(libraryJob, "ContactDescriptor", jobContact.ContactDescriptor);
                                    if (backfillContacts.Count > 0)
                                    {
                                        backfillContact = (Contact)backfillContacts[0];
                                    }
                                    else
                                    {
                                        bool dummy;
                                        backfillContact = jobContact.CloneTo(libraryJob, false, out dummy) as Contact;
                                    }
                                }
                                if (backfillContact != null)
                                {
                                    jobContact.OutlookEntryID = backfillContact.UID.ToString();
                                }
                            }
                        }
                        ContactFactory.GetFactory().EndBatchOperation(libraryJob);
                    }
                    if (contactValues.Count > 0)
                    {
                        ContactFactory.GetFactory().BeginBatchOperation(destJob);
                        // Value sets and column lists are parallel by index. When no lists were
                        // recorded, as in a full refresh, null tells SynchronizeContact to write
                        // every column.
                        for (int x = 0; x < contactValues.Count; x++)
                        {
                            Hashtable colValues = (Hashtable)contactValues[x];
                            ICollection columnsToUpdate = null;
                            if (columnsForContactValues.Count > 0)
                            {
                                columnsToUpdate = (ICollection)columnsForContactValues[x];
                            }
                            SynchronizeContact(colValues, destJob, columnsToUpdate);
                        }
                        ContactFactory.GetFactory().EndBatchOperation(destJob);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the job's contact from the source UID and entry ID and writes values directly. A
        /// UID value is written into OutlookEntryID to keep the link, and OutlookEntryID, SaveID
        /// and IsActive are never copied from the source.
        /// </summary>
        private void SynchronizeContact(Hashtable sourceColumnValues, Job destinationJob, ICollection columnsToUpdate)
        {
            Guid uid = (Guid)sourceColumnValues["UID"];
            string outlookEntryID = (string)sourceColumnValues["OutlookEntryID"];
            Contact destinationContact = Contact.GetLikeInstance(uid, outlookEntryID, destinationJob);
            if (destinationContact != null)
            {
                if (columnsToUpdate == null)
                {
                    columnsToUpdate = sourceColumnValues.Keys;
                }
                foreach (string columnName in columnsToUpdate)
                {
                    object columnValue = sourceColumnValues[columnName];

                    if (columnName == "UID")
                    {
                        // The OutlookEntryID is used on the action object for lookups...
                        destinationContact.SetColumnValueDirect("OutlookEntryID", columnValue.ToString());
                    }
                    else if (columnName != "OutlookEntryID" && columnName != "SaveID" && columnName != "IsActive")
                    {
                        ColumnInfo columnInfo = ContactFactory.GetFactory().GetColumnInfo(columnName);

                        // If this column is a child and the column value is not null, grab the child from the library
                        // and CloneTo into this job before setting.  This needs to be done because we want to preserve
                        // any changes made to the child, not overwrite it with the version from the library.
                        if (columnInfo != null && columnInfo.Factory != null && columnValue is Guid && !columnValue.Equals(Guid.Empty))
                        {
                            bool shouldSetBO = false;
                            Job libraryJob = JobFactory.GetFactory().GetJob("HDLibrary");
                            if (libraryJob.IsLoaded)
                            {
                                BusinessObject libraryBO = columnInfo.Factory.GetBusinessObject(libraryJob, (Guid)columnValue);
                                if (libraryBO != null)
                                {
                                    BusinessObject boClone = libraryBO.GetLikeInstance(destinationJob) ?? libraryBO.CloneTo(destinationJob, false);
                                    columnValue = boClone != null ? boClone.UID : Guid.Empty;
                                    shouldSetBO = true;
                                }
                            }

                            if (!shouldSetBO)
                            {
                                continue;
                            }
                        }

                        destinationContact.SetColumnValueDirect(columnName, columnValue);
                    }
                }
            }
        }

        #endregion

        #region Selection Register Multi-select overrides

        /// <summary>
        /// Objects from the contact register must be picked one at a time; other registers follow
        /// the base rule.
        /// </summary>
        public override bool AllowSelectionRegisterMultiSelect(ArrayList parentObjects, BusinessObjectFactory selectionRegisterFactory)
        {
            return selectionRegisterFactory is ContactFactory ? false : base.AllowSelectionRegisterMultiSelect(parentObjects, selectionRegisterFactory);
        }
        #endregion
    }
}
