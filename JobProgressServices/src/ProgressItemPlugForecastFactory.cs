/*
 * Singleton factory for plug forecast business objects, which attach forecast values to a progress
 * item. It supplies the register dialog and action consumer types, maps the three driver columns
 * to the PlugForecastDriver enumeration, and builds objects either fresh, from a progress item, or
 * from stored column values. Lookups and creation are keyed by ProgressItemUID through the nested
 * GetCommand. UpgradeData migrates older job data by creating plug forecast rows from values held
 * on progress item rows. Initialize must be called before the shared instance is used, since it
 * registers the prototype object and table name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices
{
	public class ProgressItemPlugForecastFactory : BusinessObjectFactory, IDirtyManager, ICloudObsoleteFactory
	{
        public static string PlugForecastScaleManHoursResponseCode = "PlugForecastScaleManHours";

        private static readonly ProgressItemPlugForecastFactory mInstance = new ProgressItemPlugForecastFactory();

		public static void Initialize()
		{
			// Registers a prototype object and the backing table name with the base factory.
			mInstance.Init(new ProgressItemPlugForecast(), "ProgressItemPlugForecasts");
        }

		//This is a singleton. Do not allow instance to be created.
		private ProgressItemPlugForecastFactory() { }

		public static ProgressItemPlugForecastFactory GetFactory()
		{
			return mInstance;
		}

		public override Type GetRegisterDialogType()
		{
            return typeof(GUI.ProgressItemPlugForecastRegisterDialog);
		}

        public override Type GetRegisterDialogTypeForEditing()
        {
            return typeof(GUI.ProgressItemPlugForecastRegisterDialog);
        }

        protected override JobServices.GUI.BusinessObjectFactoryActionConsumer CreateActionConsumer()
		{
            return new GUI.ProgressItemPlugForecastFactoryActionConsumer(this);
		}

		/// <summary>
		/// All three forecast driver columns share the PlugForecastDriver enumeration; other
		/// columns defer to the base factory.
		/// </summary>
		public override Type GetEnumeration(string columnName)
		{
			if (columnName == "LaborCostForecastDriver")
			{
				return typeof(PlugForecastDriver);
			}
            else if (columnName == "ManHoursForecastDriver")
            {
				return typeof(PlugForecastDriver);
            }
            else if (columnName == "TotalCostForecastDriver")
            {
                return typeof(PlugForecastDriver);
            }
			else
			{
				return base.GetEnumeration(columnName);
			}
		}

        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return CreateProgressItemPlugForecast(job);
        }

        protected class GetCommand : GetBusinessObjectCommand
        {
            public GetCommand(ProgressItem progressItem)
            {
                // A null progress item is keyed by Guid.Empty, which is what the parameterless
                // create path passes.
                mColumnValues["ProgressItemUID"] = (progressItem == null) ? Guid.Empty : progressItem.UID;
            }
        }

        protected class CreateCommand : CreateBusinessObjectCommand
        {
            private Job mJob;
            private ProgressItem mProgressItem;

            public CreateCommand(Job job, ProgressItem progressItem)
            {
                mJob = job;
                mProgressItem = progressItem;
            }

            /// <summary>
            /// Picks the constructor that attaches the new plug to the progress item when one was
            /// given.
            /// </summary>
            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                if (mProgressItem == null)
                {
                    return new ProgressItemPlugForecast(mJob, (ProgressItemPlugForecastFactory)factory);
                }
                else
                {
                    return new ProgressItemPlugForecast(mJob, mProgressItem, (ProgressItemPlugForecastFactory)factory);
                }
            }
        }

        public ProgressItemPlugForecast CreateProgressItemPlugForecast(Job job)
        {
            return (ProgressItemPlugForecast)CreateBusinessObject(job, new CreateCommand(job, null), new GetCommand(null));
        }

        public ProgressItemPlugForecast CreateProgressItemPlugForecast(Job job, ProgressItem progressItem)
        {
            return (ProgressItemPlugForecast)CreateBusinessObject(job, new CreateCommand(job, progressItem), new GetCommand(progressItem));
        }

        public ProgressItemPlugForecast GetProgressItemPlugForecast(Job job, ProgressItem progressItem)
        {
            // Finds the plug by its progress item's UID rather than by its own UID; progressItem
            // must not be null here.
            return (ProgressItemPlugForecast)GetBusinessObject(job, "ProgressItemUID", progressItem.UID);
        }

        public ProgressItemPlugForecast GetProgressItemPlugForecast(Job job, Guid UID)
        {
            return (ProgressItemPlugForecast)GetBusinessObject(job, UID);
        }

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new ProgressItemPlugForecast(job, columnValues, this);
		}

		protected override void GetUserResponsesEx(ColumnChangeRequest request)
		{
            // Reads the scale-man-hours choice from the cached register dialog for the job, and
            // records false when no such dialog is cached.
            GUI.ProgressItemPlugForecastRegisterDialog dlg = (GUI.ProgressItemPlugForecastRegisterDialog)DialogManager.Instance.GetCachedDialog(request.Job, typeof(GUI.ProgressItemPlugForecastRegisterDialog));

            request.SetUserResponse(PlugForecastScaleManHoursResponseCode, (dlg == null) ? false : dlg.ScaleManHours);
		}

        protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
        {
            const string hasPlugForecastColumnName = "HasPlugForecast";

            // Runs only for data saved by a version older than the one compared here, and only
            // when the progress item table still carries HasPlugForecast.
            if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "12.0.0.35"))
            {
                const string progressItemUIDColumnName = "ProgressItemUID";
                DataTable progressItemTable = table.DataSet.Tables[ProgressItemFactory.GetFactory().TableName];

                if (progressItemTable.Columns[hasPlugForecastColumnName] != null)
                {
                    List<string> totalCostColumnNames = null;
                    List<string> plugForecastTotalCostColumnNames = null;

                    foreach (DataRow progressItemRow in progressItemTable.Rows.Cast<DataRow>())
                    {
                        // Skips deleted and detached rows and rows whose HasPlugForecast flag is
                        // not set.
                        if (progressItemRow.RowState != DataRowState.Deleted &&
                            progressItemRow.RowState != DataRowState.Detached &&
                            DataAccessManager.GetSafeDbBool(progressItemRow[hasPlugForecastColumnName]))
                        {
                            // The column name lists are built lazily, once, on the first row that
                            // qualifies.
                            if (totalCostColumnNames == null)
                            {
                                totalCostColumnNames = new List<string>();
                                plugForecastTotalCostColumnNames = new List<string>();

                                for (int index = 0; index < 103; ++index)
                                {
                                    // Values are read from the progress item's
                                    // _PlugForecastTotalCost columns and written to the new row's
                                    // _TotalCost columns at the same index.
                                    totalCostColumnNames.Add("_PlugForecastTotalCost@" + index);
                                    plugForecastTotalCostColumnNames.Add("_TotalCost@" + index);
                                }
                            }

                            double[] totalCosts = totalCostColumnNames.Select(name => DataAccessManager.GetSafeDbDouble(progressItemRow[name])).ToArray();
                            double manHours = DataAccessManager.GetSafeDbDouble(progressItemRow["ManHoursForecastPlug"]);

                            // A progress item whose man-hours and every total cost are zero gets
                            // no plug forecast row.
                            if (BusinessObject.IsZero(manHours) && !totalCosts.Any(c => !BusinessObject.IsZero(c)))
                            {
                                continue;
                            }

                            DataRow plugForecast = table.NewRow();

                            plugForecast["UID"] = Guid.NewGuid();

                            plugForecast[progressItemUIDColumnName] = DataAccessManager.GetSafeDbGuid(progressItemRow["UID"]);

                            // Values that pass the IsZero test are stored as an exact 0.
                            plugForecast["ManHours"] = BusinessObject.IsZero(manHours) ? 0 : manHours;

                            for (int index = 0; index < totalCosts.Length; index++)
                            {
                                plugForecast[plugForecastTotalCostColumnNames[index]] = BusinessObject.IsZero(totalCosts[index]) ? 0 : totalCosts[index];
                            }

                            table.Rows.Add(plugForecast);
                        }
                    }
                }
            }
        }

        public override bool CanRemoveAttentionFromDisplayStyle { get { return false; } }

        /// <summary>
        /// Lazily filled cache of float columns that are not read-only in the database.
        /// </summary>
        private LinkedHashSet<string> mForecastColumns;
        public bool IsForecastColumn(string columnName)
        {
            if (mForecastColumns == null)
            {
                mForecastColumns = new LinkedHashSet<string>(ColumnInfos.Where(i => i.IsFloat && !i.mDatabaseColumn.IsReadOnly).Select(i => i.mColumnName));
            }

            // A null column name returns false instead of being looked up.
            return columnName != null && mForecastColumns.Contains(columnName);
        }
	}
}
