/*
 * Singleton factory that creates, looks up and upgrades cost curve records. Initialize sets up the
 * shared instance for the CostCurves table and pairs each built-in description with a localized
 * string; callers then reach it through GetFactory. New curves are built from a CreateCommand and
 * GetCommand pair that carry the description, while rows already in storage are wrapped by
 * CreateExistingBusinessObject. UpgradeData rewrites an older job's curve table, and the sibling
 * CostItems and ResourceEmployments tables, in version-gated steps. The insert methods send
 * dragged or pasted curves through CostCurve.CloneTo.
 */
using System;
using System.Data;
using System.Collections;
using System.Resources;

using TalvoNix.JobServices;
using TalvoNix.UtilityServices;
using TalvoNix.DataAccess;
using TalvoNix.CommonStrings;
using TalvoNix.SecurityServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;
using Configuration = TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
	public class CostCurveFactory : BusinessObjectFactory
	{
        /// <summary>
        /// The only instance; the constructor is private, so every caller shares this object
        /// through GetFactory.
        /// </summary>
        private static readonly CostCurveFactory mInstance = new CostCurveFactory();

        public static void Initialize()
        {
            mInstance.Init(new CostCurve(), "CostCurves");

            // Pairs each stored Description constant with its UIContent text, seven pairs in all.
            // The stored value stays the fixed constant that the lookup helpers and UpgradeData
            // compare against, and the UIContent string is its localized counterpart.
            mInstance.AddLocalizedColumnValues("Description",
                                               CostCurve.BackLoaded, UIContent.CostCurveBackLoaded,
                                               CostCurve.BellShaped, UIContent.CostCurveBellShaped,
                                               CostCurve.FrontLoaded, UIContent.CostCurveFrontLoaded,
                                               CostCurve.Linear, UIContent.CostCurveLinear,
                                               CostCurve.EmployedCostItem, UIContent.CostCurveEmployedCostItem,
                                               CostCurve.CostItemPeriods, UIContent.CostCurveCostItemPeriods,
                                               CostCurve.ResourcePeriods, UIContent.CostCurveResourcePeriods);
        }

        private CostCurveFactory()
        {
        }

        public static CostCurveFactory GetFactory()
        {
            return mInstance;
        }

        public override Type GetRegisterDialogType()
        {
            return typeof(StandardRegisterDialog);
        }

        public override Type GetRegisterDialogTypeForEditing()
        {
            // Resolved by assembly-qualified name at run time; this Type.GetType overload returns
            // null rather than throwing when the type cannot be loaded.
            return Type.GetType("TalvoNix.MainInterface.GUI.FoundationDataDialog, " + Tokens.FoldersAndFiles.EstimateAssemblyName);
        }

        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            // Default curves start with an empty Description.
            return CreateCostCurve(job, "");
        }

        public CostCurve CreateCostCurve(Job job, string description)
        {
            // CreateCommand builds the new object and GetCommand carries the same description as
            // the Description column value, so both halves of the create request agree on it.
            return (CostCurve)CreateBusinessObject(job, new CreateCommand(job, description),
                                                   new GetCommand(description));
        }

        public CostCurve GetCostCurve(Job job, string description)
        {
            // Looks up by the Description column, which CostCurve declares unique.
            return (CostCurve)GetBusinessObject(job, "Description", description);
        }

        public CostCurve GetCostCurve(Job job, Guid UID)
        {
            return (CostCurve)GetBusinessObject(job, UID);
        }

        public CostCurve GetLinearCostCurve(Job job)
        {
            // These helpers match by exact description, so they depend on rows stored under these
            // constants, such as the ones UpgradeData keeps or adds.
            return this.GetCostCurve(job, CostCurve.Linear);
        }

        public CostCurve GetEmployedCostItemCostCurve(Job job)
        {
            return this.GetCostCurve(job, CostCurve.EmployedCostItem);
        }

        public CostCurve GetCostItemPeriodsCostCurve(Job job)
        {
            return this.GetCostCurve(job, CostCurve.CostItemPeriods);
        }

        public CostCurve GetResourcePeriodsCostCurve(Job job)
        {
            return this.GetCostCurve(job, CostCurve.ResourcePeriods);
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            // Wraps column values already read from storage, rather than building a new record.
            return new CostCurve(job, columnValues, this);
        }

        /// <summary>
        /// Holds the job and description until the base factory asks for the object;
        /// NewBusinessObject then calls the CostCurve constructor that writes Description directly.
        /// </summary>
        private class CreateCommand : CreateBusinessObjectCommand
        {
			private Job mJob;
			private string mDescription;

            public CreateCommand(Job job, string description)
            {
                mJob = job;
				mDescription = description;
            }

            protected Job GetJob()
            {
                return mJob;
            }

			protected string GetDescription()
			{
				return mDescription;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new CostCurve(GetJob(), GetDescription(), (CostCurveFactory) factory);
			}
        }

		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(string description)
			{
				// mColumnValues is inherited from GetBusinessObjectCommand; only Description is
				// filled in.
				mColumnValues["Description"] = description;
			}
		}

        protected override void UpgradeData(Job job, string originalVersionNumber,
			bool isInternalRelease, DataTable table)
        {
			// The first block reaches the sibling CostItems and ResourceEmployments tables through
			// this DataSet, so the curve table has to belong to a set that contains them.
			DataSet dataSet = table.DataSet;

			// The four blocks run in order, each only when the original version is older than its
			// threshold. A job for which every check holds passes through all of them: custom
			// curves are stripped first, the four originals are then locked, and finally the
			// employed and periods curves are added.
			if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2006.1") == true)
			{
				ArrayList defaultCurves = new ArrayList();
				defaultCurves.Add("Linear");
				defaultCurves.Add("Back Loaded");
				defaultCurves.Add("Front Loaded");
				defaultCurves.Add("Bell Shaped");

				ArrayList defaultCurvesUIDs = new ArrayList();

				Guid linearCurveUID = Guid.Empty;

				ArrayList rows = new ArrayList();

				// Sorts rows in one pass. Any row whose Description is outside the four defaults
				// is queued for deletion. Default rows record their UID, and Linear's UID is also
				// kept separately as the replacement target. Rows with a null Description fall
				// into neither group and are left alone.
				foreach (DataRow row in table.Rows)
				{
					if (row["Description"] != DBNull.Value)
					{
						string description = Convert.ToString(row["Description"]);

						if (defaultCurves.IndexOf(description) < 0)
						{
							rows.Add(row);
						}
						else
						{
							Guid uid = DataAccessManager.GetSafeDbGuid(row["UID"]);

							defaultCurvesUIDs.Add(uid);

							if (description == "Linear")
							{
								linearCurveUID = uid;
							}
						}
					}
				}

				// Deleting in a second loop keeps table.Rows unchanged while the first loop
				// enumerates it.
				foreach (DataRow row in rows)
				{
					row.Delete();
				}

				// A cost item whose default curve is not one of the kept defaults, for example one
				// that points at a just-deleted custom curve, is re-pointed at Linear's UID.
				// Employments below get the same treatment.
				foreach (DataRow row in dataSet.Tables["CostItems"].Rows)
				{
					Guid defaultCostCurveUID = DataAccessManager.GetSafeDbGuid(row["DefaultCostCurveUID"]);

					if (defaultCurvesUIDs.IndexOf(defaultCostCurveUID) < 0)
					{
						row["DefaultCostCurveUID"] = linearCurveUID;
					}
				}

				foreach (DataRow row in dataSet.Tables["ResourceEmployments"].Rows)
				{
					Guid costCurveUID = DataAccessManager.GetSafeDbGuid(row["CostCurveUID"]);

					if (defaultCurvesUIDs.IndexOf(costCurveUID) < 0)
					{
						row["CostCurveUID"] = linearCurveUID;
					}
				}
			}

			if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "11.0") == true)
			{
				string[] defaultCurves = new string[4]{
						CostCurve.Linear,
						CostCurve.BackLoaded,
						CostCurve.FrontLoaded,
						CostCurve.BellShaped
					};

				// Skips rows that the first block marked deleted, and detached rows, because
				// reading a field of a deleted DataRow throws. Only the four originals are locked
				// here; the later curves get CanBeDeleted false when their rows are added.
				foreach (DataRow row in table.Rows)
				{
					if ((row.RowState != DataRowState.Deleted) && (row.RowState != DataRowState.Detached))
					{
						string description = DataAccessManager.GetSafeDbString(row["Description"]);

						if (Array.IndexOf(defaultCurves, description) >= 0)
						{
							row["CanBeDeleted"] = false;
						}
					}
				}
			}

            //The upgrade from 11.1 to version 12.1 will ensure the cost curve 
            //exists satisfying cost driver dependency (upgrade version 12.2).
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.1"))
            {
                // Each added row sets only UID, Description and CanBeDeleted; its other columns
                // keep the defaults that NewRow gives them.
                DataRow defaultRow = table.NewRow();
                defaultRow["UID"] = Guid.NewGuid();
                defaultRow["Description"] = CostCurve.EmployedCostItem;
                defaultRow["CanBeDeleted"] = false;
                table.Rows.Add(defaultRow);
            }

            //Upgrade going to (13.2.0.3) ensures cost curves exist satisfying
            //cost driver dependency.
            if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "13.2.0.3"))
            {
                foreach (string description in new string[] { CostCurve.CostItemPeriods, CostCurve.ResourcePeriods })
                {
                    DataRow row = table.NewRow();
                    row["UID"] = Guid.NewGuid();
                    row["Description"] = description;
                    row["CanBeDeleted"] = false;
                    table.Rows.Add(row);
                }
            }
		}

        public override InsertActionFlags GetAllowedInsertAction(Job job, Object source, Object dest)
        {
            // Zero allows no insert; that is what anything other than a cost curve from this
            // factory gets.
            InsertActionFlags returnValue = 0;

            CostCurve costCurve = source as CostCurve;

            if (costCurve is CostCurve && costCurve.Factory == this)
            {
                // A curve already attached to the target job is moved, and a curve from another
                // job is copied. InsertBusinessObjects turns the Move bit of the chosen action
                // into the isMove argument of CloneTo.
                if (costCurve.JobAttachedTo == job)
                    returnValue = InsertActionFlags.ReloadMove;
                else
                    returnValue = InsertActionFlags.ReloadCopy;
            }
            return returnValue;
        }

        protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects,
            ArrayList objects, InsertActionFlags action, Hashtable userResponses)
        {
            Object result = null;
            ArrayList returnValue = new ArrayList();

            // All clones are made inside one batch; CostCurve.CloneTo also copies each curve's
            // points through SavePoints.
            BeginBatchOperation(job);

            foreach (Object o in objects)
            {
                if (o is CostCurve)
                {
                    // Objects that are not cost curves are skipped, and a null clone is left out
                    // of the returned list.
                    result = ((CostCurve)o).CloneTo(job, ((action & InsertActionFlags.Move) > 0));
                    if (result != null)
                        returnValue.Add(result);
                }
            }

            EndBatchOperation(job);
            return returnValue;
        }


    }
}
