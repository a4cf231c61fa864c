/*
 * A singleton factory that creates, finds and restores link records pairing a published job with
 * an actual resource, keyed by the published job's code and the resource's UID. Initialize must
 * run before use: it registers the object prototype and table name, sets the register dialog on
 * the published job factory, and exposes the linked actual resource's columns as virtual columns.
 * Creation goes through CreatePublishedJobActualResourceAssignment, which hands the base a
 * CreateCommand and a GetCommand built from the same pair. Drag-and-drop inserts, the job-selector
 * edit hook and undelete all reach that same method.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.ResourceServices.GUI;

using System.Data;

namespace TalvoNix.ResourceServices
{
    public class PublishedJobActualResourceAssignmentFactory : BusinessObjectFactory, ICloudObsoleteFactory
    {
        /// <summary>
        /// The constructor is private, so this is the only instance and GetFactory returns it on
        /// every call.
        /// </summary>
        private static readonly PublishedJobActualResourceAssignmentFactory mInstance = new PublishedJobActualResourceAssignmentFactory();

        public static void Initialize()
        {
            mInstance.Init(new PublishedJobActualResourceAssignment(), "PublishedJobActualResourceAssignments");
            PublishedJobFactory.GetFactory().SetRegisterDialogType(typeof(PublishedJobRegisterDialog));
            
            // The lambda returns null for any object that is not an assignment, so the virtual
            // actual-resource columns stay empty for other row types.
            mInstance.AddVirtualColumns(ActualResourceFactory.GetFactory(), o => 
            {
                if(!(o is PublishedJobActualResourceAssignment)) return null; return ((PublishedJobActualResourceAssignment)o).GetActualResource();
            });
        }

        private PublishedJobActualResourceAssignmentFactory()
        {
        }

        public static PublishedJobActualResourceAssignmentFactory GetFactory()
        {
            return mInstance;

        }

        /// <summary>
        /// Returning null gives the base no default object, since an assignment cannot exist
        /// without a published job and an actual resource.
        /// </summary>
        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return null;
        }

        public PublishedJobActualResourceAssignment CreatePublishedJobActualResourceAssignment(Job job, PublishedJob publishedJob, ActualResource actualResource)
        {
            return (PublishedJobActualResourceAssignment)CreateBusinessObject(job, new CreateCommand(job, publishedJob, actualResource), new GetCommand(publishedJob, actualResource));
        }

        /// <summary>
        /// The lookup key is the pair JobCode plus ActualResourceUID; RestoreDeletedObjects reads
        /// these same two columns back from deleted rows.
        /// </summary>
        protected class GetCommand : GetBusinessObjectCommand
        {
            public GetCommand(PublishedJob publishedJob, ActualResource actualResource)
            {
                mColumnValues["JobCode"] = publishedJob.Code;
                mColumnValues["ActualResourceUID"] = actualResource.UID;
            }
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new PublishedJobActualResourceAssignment(job, columnValues, this);
        }

        protected class CreateCommand : CreateBusinessObjectCommand
        {
            private Job mJob;
            private PublishedJob mPublishedJob;
            private ActualResource mActualResource;

            public CreateCommand(Job job, PublishedJob publishedJob, ActualResource actualResource)
            {
                mJob = job;
                mPublishedJob = publishedJob;
                mActualResource = actualResource;
            }

            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                return new PublishedJobActualResourceAssignment(mJob, mPublishedJob, mActualResource, (PublishedJobActualResourceAssignmentFactory)factory);
            }

            public override bool IsAlwaysCreateNew
            {
                get
                {
                    return false;
                }
            }

            public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
            {
                return null;
            }
        }

        public PublishedJobActualResourceAssignment GetPublishedJobActualResourceAssignment(Job job, PublishedJob publishedJob, ActualResource actualResource)
        {
            return (PublishedJobActualResourceAssignment)GetBusinessObject(job, new GetCommand(publishedJob, actualResource));
        }

        public PublishedJobActualResourceAssignment GetPublishedJobActualResourceAssignment(Job job, Guid UID)
        {
            return (PublishedJobActualResourceAssignment)GetBusinessObject(job, UID);
        }

        public override bool IsExcelLinkingAllowed
        {
            get
            {
                return false;
            }
        }


        public override bool HasSecurityFields
        {
            get
            {
                return true;
            }
        }

        protected override void VerifyIsActionVisible(SecurityServices.Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isVisible)
        {
            base.VerifyIsActionVisible(action, isDetail, chosenInterface, ref isVisible);
            // Hiding EditNew after the base check means new assignments come from the insert paths
            // rather than from a blank record.
            if(isVisible && action.Identifier == "EditNew") isVisible = false; 
        }

        protected override List<BusinessObject> PreCreateBusinessObjects(Job job, ArrayList defaultParents, string columnName, ref object proposedValue, out bool aborted)
        {
            List<BusinessObject> result = null;

            // Acts only when the JobSelector column receives a Guid and the default parents
            // include at least one ActualResource; the Guid is treated as a published job UID and
            // that job is copy-inserted under those resources.
            if(columnName == "JobSelector" && proposedValue is Guid)
            {
                if(defaultParents != null && defaultParents.OfType<ActualResource>().Any())
                {
                    Guid jobUID = (Guid)proposedValue;
                    var job2 = (PublishedJob)PublishedJobFactory.GetFactory().GetBusinessObject(job, jobUID);
                    var jobs = new ArrayList { job2 };
                    var created = InsertBusinessObjects(job, defaultParents, jobs, InsertActionFlags.Copy, false);
                    if(created != null) result = created.OfType<BusinessObject>().ToList();
                }
            }

            // Aborted is set true on every path, including when the column, value or parents did
            // not match and result is still null.
            aborted = true;
            return result;
        }

        /// <summary>
        /// Only Copy is ever allowed, for three pairings that mirror the branches of
        /// InsertBusinessObjects: a resource onto a published job or an assignment, or a published
        /// job onto a resource; every other pairing gets None.
        /// </summary>
        public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
        {
            if(dest is PublishedJob || dest is PublishedJobActualResourceAssignment)
            {
                if(source is ActualResource) return InsertActionFlags.Copy;
            }
            else if(dest is ActualResource)
            {
                if(source is PublishedJob) return InsertActionFlags.Copy;
            }

            return InsertActionFlags.None;
        }

        protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
        {
            var result = new ArrayList();

            IEnumerable parentObjects_ = null;
            IEnumerable objects_ = null;

            // The three branches normalize every accepted drop into published jobs as parents and
            // actual resources as children.
            if(parentObjects.OfType<PublishedJob>().Any() && objects.OfType<ActualResource>().Any())
            {
                parentObjects_ = parentObjects;
                objects_ = objects;
            }
            else if(parentObjects.OfType<PublishedJobActualResourceAssignment>().Any() && objects.OfType<ActualResource>().Any())
            {
                // Dropping onto an existing assignment uses that assignment's published job as the
                // parent.
                parentObjects_ = parentObjects.OfType<PublishedJobActualResourceAssignment>().Select(x => x.GetPublishedJob());
                objects_ = objects;
            }
            else if(parentObjects.OfType<ActualResource>().Any() && objects.OfType<PublishedJob>().Any())
            {
                // Published jobs dropped onto resources swap roles, so the outer loop still runs
                // over published jobs.
                objects_ = parentObjects;
                parentObjects_ = objects;
            }

            // When no branch matched, both stay null and an empty list is returned, not null.
            if(parentObjects_ != null && objects_ != null)
            {
                using(new BatchHelper(job, this))
                {
                    foreach(var publishedJob in parentObjects_.OfType<PublishedJob>().Where(publishedJob => publishedJob != null))
                    {
                        foreach(var actualResource in objects_.OfType<ActualResource>().Where(actualResource => actualResource != null))
                        {
                            // Existing pairs are skipped, so repeated drops only add missing
                            // links; for example 2 jobs times 3 resources with one pair already
                            // linked creates 5 assignments.
                            if(GetPublishedJobActualResourceAssignment(job, publishedJob, actualResource) == null)
                            {
                                var businessObject = CreatePublishedJobActualResourceAssignment(job, publishedJob, actualResource);
                                if(businessObject != null) result.Add(businessObject);
                            }
                        }
                    }
                }
            }

            return result;
        }

        protected override void RestoreDeletedObjects(ArrayList undeleteInfos)
        {
            // The list must hold at least one entry, and the first entry's job is used for the
            // whole batch.
            var job = ((UndeleteInfo)undeleteInfos[0]).Job;
            try
            {
                // Begin and end sit in try/finally so the batch is closed even if a restore
                // throws.
                BeginBatchOperation(job);
                
                foreach(UndeleteInfo undeleteInfo in undeleteInfos)
                {
                    // Column values are read by the column's index, so this depends on
                    // ColumnValues using the factory's column order.
                    var jobCode = (string)((object[])undeleteInfo.ColumnValues)[GetColumnInfo("JobCode").mColumnIndex];
                    var publishedJob = (PublishedJob)PublishedJobFactory.GetFactory().GetBusinessObject(job, "Code", jobCode);
                    if(publishedJob != null)
                    {
                        var actualResourceUID = (Guid)((object[])undeleteInfo.ColumnValues)[GetColumnInfo("ActualResourceUID").mColumnIndex];
                        var actualResource = ActualResourceFactory.GetFactory().GetActualResource(job, actualResourceUID);
                        // A deleted row is restored only if its published job and actual resource
                        // both still exist and no assignment with that key exists; otherwise it is
                        // skipped without error.
                        if(actualResource != null && GetBusinessObject(job, new GetCommand(publishedJob, actualResource)) == null)
                        {
                            var businessObject = CreatePublishedJobActualResourceAssignment(job, publishedJob, actualResource);
                            // The object is rebuilt through the normal create path first, then the
                            // deleted row's data is restored into it.
                            RestoreDeletedObjectCore(businessObject, undeleteInfo, true);
                        }
                    }
                }
            }
            finally
            {
                EndBatchOperation(job);
            }
        }
    }
}
