using System;
using TalvoNix.JobProgressServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using System.Linq;

namespace TalvoNix.JobProgressServices
{
    /// <summary>
    /// Represents the factory which can retrieve and store a instances.
    /// </summary>
    public class ForecastHistoryItemFactory : BusinessObjectFactory, ILockedFactory, ICloudObsoleteFactory
    {
        /// <summary>
        /// The unique static instance for this factory.
        /// This static instance is lazy instantiated.
        /// Therefore it is unsafe to use it to store job-specific information or household items.
        /// To be safe it can only be used for operations.
        /// </summary>
        private static readonly ForecastHistoryItemFactory mInstance = new ForecastHistoryItemFactory();

        /// <summary>
        /// Registers the prototype instance and the table name with the factory base; must run
        /// before the factory is used.
        /// </summary>
        public static void Initialize()
        {
            mInstance.Init(new ForecastHistoryItem(), "ForecastHistoryItems");
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ForecastHistoryItemFactory"/> class.
        /// </summary>
        private ForecastHistoryItemFactory()
            : base()
        {
            // The singleton subscribes once for the process lifetime, so job setting changes reach
            // every open job.
            JobFactory.GetFactory().BusinessObjectsUpdated += new BusinessObjectsUpdatedEventHandler(this.HandleJobsUpdated);
        }
        /// <summary>
        /// Gets the unique factory instance.
        /// </summary>
        /// <returns></returns>
        public static ForecastHistoryItemFactory GetFactory()
        {
            return mInstance;
        }
        /// <summary>
        /// Gets the type of the register definition dialog for the class of this factory.
        /// Override this method whenever the standard type (e.g. ' ClassName'Dialog) is not returned.
        /// </summary>
        /// <returns></returns>
        public override Type GetRegisterDialogType()
        {
            return typeof(ForecastHistoryDialog);
        }
        /// <summary>
        ///	In the case of an unknown request -OR- add job process, this method is called.
        ///	Allows subclasses to return a default instance 
        ///	when no instance could be found for a given job and therefore a new instance will be created with the job.
        ///	This method can implement the typical default handling like in the household setup.
        /// </summary>
        /// <param name="job">The job to which the new instance will be linked.</param>
        /// <returns></returns>
        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            // No default record exists; history rows are only created from a progress item.
            return null;
        }
        /// <summary>
        /// An existing instance has been found in the database for the given job and column-values.
        /// Allows subclasses to return the new matching 'historic' subclass instance,
        /// however this method hardly needs to be overriden.
        /// This method will need to be overriden if the database retrieval needs extra information.
        /// </summary>
        /// <param name="job">The job to which this new existing instance will be linked.</param>
        /// <param name="columnValues">The column-values as loaded from the database.</param>
        /// <returns></returns>
        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new ForecastHistoryItem(job, columnValues, this);
        }
        /// <summary>
        /// Returns the forecast history item requested via its unique identifier.
        /// </summary>
        /// <param name="job">The job (e.g. for getting to the database)</param>
        /// <param name="uid">The primary key of the instance requested (returned as column value)</param>
        /// <returns></returns>
        public ForecastHistoryItem GetForecastHistoryItem(Job job, Guid uid)
        {
            return (ForecastHistoryItem)this.GetBusinessObject(job, uid);
        }
        /// <summary>
        /// Every call adds a new snapshot row, because CreateCommand forces creation even when a
        /// row for the same progress item already exists.
        /// </summary>
        public ForecastHistoryItem CreateForecastHistoryItem(Job job, ProgressItem progressItem)
        {
            return (ForecastHistoryItem)this.CreateBusinessObject(
                job,
                new CreateCommand(job, progressItem),
                new GetCommand(progressItem)
            );
        }
        /// <summary>
        /// Determines whether [is action visible] [the specified action] in factory.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="isDetail">if set to <c>true</c> [is detail].</param>
        /// <param name="chosenInterface">The chosen interface.</param>
        /// <param name="isVisible">if set to <c>true</c> [is visible].</param>
        protected override void VerifyIsActionVisible(TalvoNix.SecurityServices.Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isVisible)
        {
            // Only the View action and its child actions stay visible; every other action is
            // hidden. An action that is already hidden is never made visible here.
            if (isVisible && action.Identifier != "View" && action.ParentIdentifier != "View")
            {
                isVisible = false;
            }
        }
        #region Access Locking
        public override void HandleJobReady(Job job)
        {
            base.HandleJobReady(job);
            // Subscribes per job so progress item code changes can update TrackingCode; the
            // handler is removed again in HandleJobClosing.
            ProgressItemFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(job, this.HandleProgressItemsUpdated);
        }

        public override void HandleJobClosing(Job job)
        {
            // Unsubscribes before the base closing logic runs, so no events arrive for a job that
            // is closing.
            ProgressItemFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(job, this.HandleProgressItemsUpdated);
            base.HandleJobClosing(job);
        }
        #endregion
        #region CreateCommand
        /// <summary>
        /// Represent the attributes which identify an existing instance.
        ///</summary>
        protected class GetCommand : GetBusinessObjectCommand
        {
            public GetCommand(ProgressItem progressItem)
            {
                // Identifies existing rows by progress item only; IsAlwaysCreateNew stops this
                // from reusing one of them.
                this.mColumnValues["ProgressItemUID"] = progressItem.UID;
            }
        }
        /// <summary>
        /// Represent the attributes which are necessary for the instantiation of a new  instance.
        ///</summary>
        protected class CreateCommand : CreateBusinessObjectCommand
        {
            private Job mJob;
            private ProgressItem mProgressItem;

            public CreateCommand(Job job, ProgressItem progressItem)
            {
                this.mJob = job;
                this.mProgressItem = progressItem;
            }
            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                return new ForecastHistoryItem(this.mJob, this.mProgressItem, (ForecastHistoryItemFactory)factory);
            }
            /// <summary>
            /// A new instance must always be created, even if an instance matching the attributes are found in the database.
            /// </summary>
            public override bool IsAlwaysCreateNew
            {
                get
                {
                    return true;
                }
            }
        }
        #endregion

        #region BusinessObjectsUpdated
        private void HandleJobsUpdated(BusinessObjectsUpdatedEventArgs args)
        {
            // Only single update entries are handled; other entry types in the list are skipped.
            foreach (BusinessObjectUpdatedEventArgs updatedArgs in args.UpdatedArgsList.OfType<BusinessObjectUpdatedEventArgs>())
            {
                Job job = (Job)updatedArgs.UpdatedObject;

                // These settings change whether TrackingCode shows the WBS code or the phase code,
                // so every history row of the job must re-notify its value.
                if (job.IsJobReady && updatedArgs.IsChanged("IsTrackingByAccount", "IsUsingCbsCodes", "IsUsingPhaseCodes"))
                {
                    // Batches the notifications so views receive them as one update rather than
                    // one per row.
                    using (BatchHelper helper = new BatchHelper(job, this))
                    {
                        foreach (ForecastHistoryItem forecastHistoryItem in this.GetBusinessObjects(job).OfType<ForecastHistoryItem>())
                        {
                            forecastHistoryItem.OnBusinessObjectUpdated("TrackingCode", forecastHistoryItem.TrackingCode);
                        }
                    }
                }
            }
        }

        private void HandleProgressItemsUpdated(BusinessObjectsUpdatedEventArgs args)
        {
            foreach (BusinessObjectUpdatedEventArgs updatedArgs in args.UpdatedArgsList.OfType<BusinessObjectUpdatedEventArgs>())
            {
                // Deleted or null progress items are skipped, so TrackingCode is never read for an
                // item that cannot be loaded.
                if (updatedArgs.UpdatedObject != null && !updatedArgs.UpdatedObject.IsDeleted && 
                    updatedArgs.IsChanged("PhaseCode", "WbsCode"))
                {
                    // Only the history rows of the changed progress item are notified.
                    foreach (ForecastHistoryItem forecastHistoryItem in this.GetBusinessObjects(args.Job, "ProgressItemUID", updatedArgs.UpdatedObject.UID).OfType<ForecastHistoryItem>())
                    {
                        forecastHistoryItem.OnBusinessObjectUpdated("TrackingCode", forecastHistoryItem.TrackingCode);
                    }
                }
            }
        }
        #endregion
    }
}
