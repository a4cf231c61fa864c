/*
 * Creates and finds cost drivers by description or UID, and hands out the four standard drivers of
 * each job. One shared instance, bound to the CostDrivers table by Initialize, registers display
 * text for four descriptions. The four standard drivers are looked up by description together on
 * the first request for any of them, and are kept in a cache per job until the job closes.
 * Upgrading adds a Periods driver row after the base upgrade has run.
 */
using System;
using System.Data;
using System.Collections;
using System.Resources;
using System.Collections.Generic;

using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;
using TalvoNix.DataAccess;
using TalvoNix.CommonStrings;
using TalvoNix.SecurityServices;
using TalvoNix.ResourceServices.GUI;
using Configuration = TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
    public class CostDriverFactory : BareDescriptionFactory, IMergeableFactory, IStaticFactory, IBareBonesFactory, ILockedFactory
    {
        private static readonly CostDriverFactory mInstance = new CostDriverFactory();

        public static void Initialize ()
        {
            mInstance.Init(new CostDriver(), "CostDrivers");

            // Each pair maps a stored description to the display text shown for it.
            mInstance.AddLocalizedColumnValues("Description",
                                               "CI Duration", UIContent.CostDriverDuration,
                                               "Fixed", UIContent.CostDriverFixed,
                                               "CI Quantity", UIContent.CostDriverQuantity,
                                               "CI Scheduled Periods", UIContent.CostDriverPeriods);
        }

        /// <summary>
        /// Per-job cache of the four drivers, indexed by the ids below. It is filled on first use
        /// and cleared when the job closes.
        /// </summary>
        private Hashtable mCostDrivers = new Hashtable();

        /// <summary>
        /// These ids are slot positions in the four-element array that BuildCostDrivers stores for
        /// each job.
        /// </summary>
        private const int mDurationId = 0;
        private const int mQuantityId = 1;
        private const int mFixedId = 2;
        private const int mPeriodId = 3;

        private CostDriverFactory()
        {
        }

        public static CostDriverFactory GetFactory()
        {
            return mInstance;
        }

        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return CreateCostDriver(job, "");
        }

        public CostDriver CreateCostDriver(Job job, string description)
        {
            // The duplicate lookup goes through the base GetCommand keyed on description, while
            // the private CreateCommand below only supplies the CostDriver constructor.
            return (CostDriver) CreateBusinessObject(job, new CreateCommand(job, description),
                                                     new BareDescriptionFactory.GetCommand(description));
        }

        public CostDriver GetCostDriver(Job job, string description)
        {
            return (CostDriver) GetBusinessObject(job, "Description", description);
        }

        public CostDriver GetCostDriver(Job job, Guid UID)
        {
            return (CostDriver) GetBusinessObject(job, UID);
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new CostDriver(job, columnValues, this);
        }

        /// <summary>
        /// A driver that is missing from the job comes back as null, and it stays cached as null
        /// until the job closes.
        /// </summary>
        public CostDriver GetDurationCostDriver(Job job)
        {
            // Example: the first GetFixedCostDriver call on a job runs four description lookups
            // and stores the array, and a later GetDurationCostDriver on that job reads slot 0
            // with no lookup.
            if (!mCostDrivers.Contains(job))
                BuildCostDrivers(job);
            // The cast relies on the entry being the CostDriver array that BuildCostDrivers
            // stored.
            return ((CostDriver[]) mCostDrivers[job])[mDurationId];
        }

        public CostDriver GetQuantityCostDriver(Job job)
        {
            if (!mCostDrivers.Contains(job))
                BuildCostDrivers(job);
            return ((CostDriver[]) mCostDrivers[job])[mQuantityId];
        }
        public CostDriver GetFixedCostDriver(Job job)
        {
            if (!mCostDrivers.Contains(job))
                BuildCostDrivers(job);
            return ((CostDriver[]) mCostDrivers[job])[mFixedId];
        }

        public CostDriver GetPeriodCostDriver(Job job)
        {
            if (!mCostDrivers.Contains(job))
                BuildCostDrivers(job);
            return ((CostDriver[])mCostDrivers[job])[mPeriodId];
        }

        /// <summary>
        /// The array order must match the id constants.
        /// </summary>
        private void BuildCostDrivers (Job job)
        {
            CostDriver[] costDrivers = new CostDriver[4];
            costDrivers[mDurationId] = GetCostDriver(job, CostDriver.Duration);
            costDrivers[mQuantityId] = GetCostDriver(job, CostDriver.Quantity);
            costDrivers[mFixedId] = GetCostDriver(job, CostDriver.Fixed);
            costDrivers[mPeriodId] = GetCostDriver(job, CostDriver.Periods);
            // The array replaces any earlier entry for the job, so a driver created after the
            // first request is not seen until the job closes and the entry is built again.
            mCostDrivers[job] = costDrivers;
        }

        /// <summary>
        /// The cache entry is dropped so that a closed job is not kept alive and is not served
        /// stale drivers.
        /// </summary>
        public override void HandleJobClosing(Job job)
        {
            if (mCostDrivers.Contains(job))
                mCostDrivers.Remove(job);

            base.HandleJobClosing(job);
        }

        private class CreateCommand : BareDescriptionFactory.CreateCommand
        {
            public CreateCommand(Job job, string description) : base(job, description)
            {
            }

            public override BusinessObject NewBusinessObject (BusinessObjectFactory factory)
            {
                // GetJob and GetDescription are inherited from the base command, which receives
                // the job and description from the constructor above.
                return new CostDriver(GetJob(), GetDescription(),
                                      (CostDriverFactory)factory);
            }
        }

        protected override void UpgradeData(Job job, string originalVersionNumber,
			bool isInternalRelease, DataTable table)
        {
			// The base upgrade runs first, and the Periods row is then added to the same table.
			base.UpgradeData (job, originalVersionNumber, isInternalRelease, table);

			// The Periods driver is added without checking whether it already exists.
			if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "13.2.0.1"))
			{
                // Add a cost driver for the scheduled periods.

                DataRow row = table.NewRow();
                row["UID"] = Guid.NewGuid();
                row["Description"] = CostDriver.Periods;
                // Only UID and Description are set, so other columns take the table's defaults,
                // and the row goes straight into the DataTable, not through the factory or its
                // cache.
                table.Rows.Add(row);
			}
		}
    }


}
