/*
 * Creates, looks up and seeds the points of cost curves, each point being a row tied to its curve
 * by CostCurveUID and ordered by RowNumber. One shared instance, bound to the CostCurvePoints
 * table by Initialize, builds new points through the nested CreateCommand and wraps loaded rows
 * through CreateExistingBusinessObject. Lookups return all points of one curve, which CostCurve
 * then sorts or rewrites. On upgrade from versions older than 11.0 it fills an empty point table
 * from the rows of the CostCurves table, writing fixed points for the four built-in curves through
 * AddRow.
 */
using System;
using System.Data;
using System.Collections;

using TalvoNix.JobServices;
using TalvoNix.UtilityServices;
using TalvoNix.DataAccess;
using Configuration = TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
    public class CostCurvePointFactory : BusinessObjectFactory, IMergeableFactory
    {
        /// <summary>
        /// Single shared instance, reached by every caller through GetFactory.
        /// </summary>
        private static readonly CostCurvePointFactory mInstance = new CostCurvePointFactory();

        public static void Initialize()
        {
            mInstance.Init(new CostCurvePoint(), "CostCurvePoints");
        }

        private CostCurvePointFactory()
        {
        }

        public static CostCurvePointFactory GetFactory()
        {
            return mInstance;
        }
        /// <summary>
        /// Points carry no access control of their own.
        /// </summary>
        public override bool IsAccessControlAllowed
        {
            get
            {
                return (false);
            }
        }


        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return CreateCostCurvePoint(job);
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new CostCurvePoint(job, columnValues, this);
        }

        public CostCurvePoint CreateCostCurvePoint(Job job)
        {
            // The GetCommand passed here sets no column values, unlike the curve factory's, which
            // keys on Description. The new point has no curve or row number until the caller sets
            // CostCurveUID and RowNumber, as CostCurve.SavePoints does.
            return (CostCurvePoint) CreateBusinessObject(job, new CreateCommand(job),
                                                         new GetCommand());
        }

        public CostCurvePoint GetCostCurvePoint(Job job, Guid UID)
        {
            return (CostCurvePoint)GetBusinessObject(job, UID);
        }

        /// <summary>
        /// Both overloads filter on CostCurveUID and return the factory's list as is, with no
        /// ordering; CostCurve.GetPoints does the sorting by RowNumber. This overload reads
        /// CostCurve.UID, so a null curve throws.
        /// </summary>
        public ArrayList GetCostCurvePoints(Job job, CostCurve CostCurve)
        {
            return GetBusinessObjects(job, "CostCurveUID", CostCurve.UID);
        }

        public ArrayList GetCostCurvePoints(Job job, Guid CostCurveUID)
        {
            return GetBusinessObjects(job, "CostCurveUID", CostCurveUID);
        }

        protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand()
			{
			}
		}

        protected class CreateCommand : CreateBusinessObjectCommand
        {
			private Job mJob;

            public CreateCommand(Job job)
            {
                mJob = job;
            }

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new CostCurvePoint(mJob, (CostCurvePointFactory) factory);
			}

            /// <summary>
            /// Null means no duplicate error is raised, because many points may be alike.
            /// </summary>
            public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
            {
                return (null);
            }

        }

        protected override void UpgradeData(Job job, string originalVersionNumber,
			bool isInternalRelease, DataTable table)
        {
			DataSet dataSet = table.DataSet;

			// Points are added only when the table is empty, so running this again does not make
			// duplicate points.
			if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "11.0") == true)
			{
				// If some points already exist, then an upgrade may have already created them

				if (table.Rows.Count > 0)
					return;

				// The curve rows come from the CostCurves table of the same DataSet, so that table
				// must be in it. Deleted and detached rows are skipped, since their column values
				// cannot be read.
				foreach (DataRow curveRow in dataSet.Tables["CostCurves"].Rows)
				{
					if ((curveRow.RowState != DataRowState.Deleted) && (curveRow.RowState != DataRowState.Detached))
					{
						Guid costCurveUID = DataAccessManager.GetSafeDbGuid(curveRow["UID"]);
						string description = DataAccessManager.GetSafeDbString(curveRow["Description"]);

						if (description != null)
						{
							// Matching is on the exact stored English description, so any other
							// curve, including a renamed one, gets no points. In each seeded curve
							// the ValuePercent values add up to 1: 20 × 0.05 for Linear, 1 + 0 for
							// the two loaded curves, and twice 0.5 for Bell Shaped.
							switch (description)
							{
								case "Linear":
									// Linear has 20 points at 5% steps. For example, i = 35 gives
									// row 7, duration 0.35 and value 0.05.
									for (int i = 5; i <= 100; i += 5)
									{
										// i is always a multiple of 5, so the integer division i /
										// 5 is exact, while i / 100.0 stays floating point; i =
										// 100 gives row 20 at duration 1.0.
										AddRow(table, costCurveUID, i / 5, i / 100.0, 0.05);
									}
									break;
								case "Front Loaded":
									// Front Loaded puts the whole value in the first 1% of the
									// duration, and Back Loaded puts it in the last 1%.
									AddRow(table, costCurveUID, 1, 0.01, 1);
									AddRow(table, costCurveUID, 2, 1, 0);
									break;
								case "Back Loaded":
									AddRow(table, costCurveUID, 1, 0.99, 0);
									AddRow(table, costCurveUID, 2, 1, 1);
									break;
								case "Bell Shaped":
									// The Bell Shaped values mirror each other around 50–55%.
									AddRow(table, costCurveUID, 1, 0, 0);
									AddRow(table, costCurveUID, 2, 0.05, 0.0014);
									AddRow(table, costCurveUID, 3, 0.10, 0.0034);
									AddRow(table, costCurveUID, 4, 0.15, 0.0076);
									AddRow(table, costCurveUID, 5, 0.20, 0.0153);
									AddRow(table, costCurveUID, 6, 0.25, 0.0279);
									AddRow(table, costCurveUID, 7, 0.30, 0.0460);
									AddRow(table, costCurveUID, 8, 0.35, 0.0685);
									AddRow(table, costCurveUID, 9, 0.40, 0.0924);
									AddRow(table, costCurveUID, 10, 0.45, 0.1128);
									AddRow(table, costCurveUID, 11, 0.50, 0.1247);
									AddRow(table, costCurveUID, 12, 0.55, 0.1247);
									AddRow(table, costCurveUID, 13, 0.60, 0.1128);
									AddRow(table, costCurveUID, 14, 0.65, 0.0924);
									AddRow(table, costCurveUID, 15, 0.70, 0.0685);
									AddRow(table, costCurveUID, 16, 0.75, 0.0460);
									AddRow(table, costCurveUID, 17, 0.80, 0.0279);
									AddRow(table, costCurveUID, 18, 0.85, 0.0153);
									AddRow(table, costCurveUID, 19, 0.90, 0.0076);
									AddRow(table, costCurveUID, 20, 0.95, 0.0034);
									AddRow(table, costCurveUID, 21, 1.00, 0.0014);
									break;
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Helper function to create and add a data row to a table.
        /// </summary>
        private void AddRow(DataTable table, Guid costCurveUID, int rowNumber, double durationPercent,
            double valuePercent)
        {
            // Only these five columns are written, so any other column keeps the table's default,
            // and the row goes into the table directly rather than through the factory.
            DataRow newRow = table.NewRow();
            newRow["UID"] = Guid.NewGuid();
            newRow["RowNumber"] = rowNumber;
            newRow["CostCurveUID"] = costCurveUID;
            newRow["DurationPercent"] = durationPercent;
            newRow["ValuePercent"] = valuePercent;

            table.Rows.Add(newRow);
        }
    }
}
