/*
 * Holds the single factory for progress item details, the rows under a progress item that own
 * child expenses. It creates details through a CreateCommand and lets Direct details be copied
 * onto a tracking progress item. It also restores deleted details together with their expenses,
 * and upgrades old data by adding a default expense row per detail. During an insert, a conversion
 * factor for each job and progress item is kept in mUnitOfMeasureConversionFactors. It is set
 * before the details are created and removed afterwards, and GetUnitOfMeasureConversionFactor
 * reads it. The constructor subscribes to the job factory, so this factory decides whether a
 * tracking mode is possible for a job.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices;
using Action=TalvoNix.SecurityServices.Action;
using TalvoNix.UserInterface;
using Configuration = TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices
{
	public class ProgressItemDetailFactory : BusinessObjectFactory, ICloudObsoleteFactory
	{
		static readonly ProgressItemDetailFactory mInstance = new ProgressItemDetailFactory();

		// Key is the Job, Value dictionary is ProgressItemUID vs UOM conversion factor
		private Dictionary<Job, Dictionary<Guid, double>> mUnitOfMeasureConversionFactors = new Dictionary<Job, Dictionary<Guid, double>>();

		/// <summary>
		/// Binds the singleton to a prototype detail and the ProgressItemDetails table. The Entry
		/// array alternates a stored value with its localized display text.
		/// </summary>
		public static void Initialize()
		{
			mInstance.Init(new ProgressItemDetail(), "ProgressItemDetails");
			mInstance.AddLocalizedColumnValues("Entry", new string[]
															{
                                                                "Direct Entry", UIContent.ProgressItemDetailEntryDirect,
                                                                "Timesheet", UIContent.ProgressItemDetailEntryTimesheet
															}
			                        );
		}

		private ProgressItemDetailFactory()
		{
			// The singleton answers IsJobTrackingModePossible for every job the job factory raises
			// it for.
			JobFactory.GetFactory().IsJobTrackingModePossible += HandleIsJobTrackingModePossible;
		}

		public static ProgressItemDetailFactory GetFactory()
		{
			return mInstance;
		}

		public override string ToString()
		{
			return UIContent.ProgressItemDetailFactoryToString;
		}

		public override bool HasSecurityFields
		{
			get
			{
				return true;
			}
		}

		public override void HandleJobClosing(Job job)
		{
			// Drops this job's conversion factors so the dictionary does not keep closed jobs as
			// keys.
			mUnitOfMeasureConversionFactors.Remove(job);
			base.HandleJobClosing(job);
		}

		protected override void VerifyIsActionEnabled(Action action, bool isDetail, SecurityServices.InterfaceFlags chosenInterface, ref bool isEnabled)
		{
			// EditNew is always disabled in the detail view. In all other cases isEnabled is left
			// as it was passed in.
			if (isDetail && action.Identifier == "EditNew")
			{
				isEnabled = false;
			}
		}

		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			// The first default parent is treated as the progress item and receives a Direct
			// detail; without one, null is returned.
			ProgressItem progressItem = DefaultParentBusinessObjects != null && DefaultParentBusinessObjects.Count > 0 ? (ProgressItem)DefaultParentBusinessObjects[0] : null;
			if (progressItem != null)
			{
				return CreateProgressItemDetail(job, progressItem, ProgressItemDetail.DetailTypes.Direct);
			}
			return null;
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new ProgressItemDetail(job, columnValues, this);
		}

		public ProgressItemDetail CreateProgressItemDetail(Job job, ProgressItem progressItem, ProgressItemDetail.DetailTypes detailType)
		{
			return (ProgressItemDetail)CreateBusinessObject(job, new CreateCommand(job, progressItem, detailType), new GetCommand());
		}

		public ProgressItemDetail GetProgressItemDetail(Job job, Guid UID)
		{
			return (ProgressItemDetail)GetBusinessObject(job, UID);
		}

		public ProgressItemDetail[] GetProgressItemDetails(Job job, ProgressItem progressItem)
		{
			// Filters on the ProgressItemUID column and copies the resulting ArrayList into a
			// typed array.
			return ConvertArray(GetBusinessObjects(job, "ProgressItemUID", progressItem.UID));
		}

		private ProgressItemDetail[] ConvertArray(ArrayList details)
		{
			return (ProgressItemDetail[])details.ToArray(typeof (ProgressItemDetail));
		}

		protected override object PreDeleteBusinessObjects(Job job, ArrayList businessObjects)
		{
            // A delete is wrapped in a BatchHelper over the progress item and expense factories.
            // PostDeleteBusinessObjects disposes it.
            return new BatchHelper(job, new BusinessObjectFactory[] { ProgressItemFactory.GetFactory(), ProgressItemDetailExpenseFactory.GetFactory() });
		}

		protected override void PostDeleteBusinessObjects(Job job, object args)
		{
            ((BatchHelper)args).Dispose();
		}

		protected override object PreCreateDefaultBusinessObject(Job job)
		{
            return new BatchHelper(job, new BusinessObjectFactory[] { ProgressItemFactory.GetFactory(), ProgressItemDetailExpenseFactory.GetFactory() });
		}

		protected override void PostCreateDefaultBusinessObject(Job job, object args)
		{
            ((BatchHelper)args).Dispose();
		}

		public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			// Only a copy is ever allowed, and it requires several conditions at once. The
			// destination must resolve to a progress item, either directly or through a
			// destination detail, and that item must have tracking mode active. The source must be
			// a Direct detail, and ProgressItemDetail.IsAccessDisabled must be false. Any other
			// combination returns no flags; for example, dropping a Timesheet detail returns 0.
			InsertActionFlags action = (InsertActionFlags)0;
			ProgressItem progressItem = null;
			if (dest is ProgressItem)
			{
				progressItem = (ProgressItem)dest;
			}
			else if (dest is ProgressItemDetail)
			{
				progressItem = ((ProgressItemDetail)dest).ProgressItem;
			}

			if (progressItem != null && progressItem.IsTrackingModeActive && source is ProgressItemDetail && ((ProgressItemDetail)source).DetailType == (int)ProgressItemDetail.DetailTypes.Direct && !ProgressItemDetail.IsAccessDisabled)
			{
				action = InsertActionFlags.Copy;
			}

			return action;
		}

		protected override bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			return PreInsertProgressItemDetails(job, parentObjects, objects, action, userResponses);
		}

		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			return InsertProgressItemDetails(job, parentObjects, objects, action, userResponses);
		}

		/// <summary>
		/// The first parent decides the target progress item and the first object decides the
		/// source unit, so a mixed selection is judged by its first element. A warning from
		/// VerifyCanCreateDetails is shown and cancels the insert with false; every other path
		/// returns true.
		/// </summary>
		internal bool PreInsertProgressItemDetails(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			string warning = null;
			if (parentObjects.Count > 0 && objects.Count > 0)
			{
				ProgressItemDetail parentDetail = parentObjects[0] as ProgressItemDetail;
                ProgressItem progressItem = parentDetail == null ? parentObjects[0] as ProgressItem : parentDetail.ProgressItem;
				if (progressItem != null)
				{
					ProgressItemDetail detail = objects[0] as ProgressItemDetail;
					if (detail != null)
					{
						warning = progressItem.VerifyCanCreateDetails(objects, action);
						if (warning != null)
						{
							ErrorHandler.Instance.ShowError(warning, warning);
							return false;
						}

						UnitOfMeasure sourceUM = detail.UnitOfMeasure;
						UnitOfMeasure destUM = progressItem.UnitOfMeasure;
						// Conversion is considered only when the destination unit is not the same
						// instance as the source unit's like-instance in this job.
						if ((object)destUM != (object)sourceUM.GetLikeInstance(job, null))
						{
							Hashtable factors = new Hashtable();
							// The factor is keyed by the first detail's UID. It starts as NaN when
							// the units are convertible and 1.0 otherwise.
							factors[detail.UID] = sourceUM.IsConvertible(destUM) ? double.NaN : 1.0;
							bool convertUMDependentValues = IsUMDependentValuesConversionRequired(detail, sourceUM, destUM, factors);
							// The decision is stored in userResponses, along with the factors from
							// ModifyConversionFactors when conversion is required, for
							// InsertProgressItemDetails to read back.
							userResponses["Convert UM Dependent Values"] = convertUMDependentValues;
							if (convertUMDependentValues)
							{
								userResponses["UM Conversion Factor"] = ModifyConversionFactors(job, factors);
							}
						}
					}
				}
			}

			return true;
		}

		internal ArrayList InsertProgressItemDetails(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			ArrayList detailsCreated = new ArrayList();
			if (parentObjects.Count > 0 && objects.Count > 0)
			{
                ProgressItemDetail parentDetail = parentObjects[0] as ProgressItemDetail;
                ProgressItem progressItem = parentDetail == null ? parentObjects[0] as ProgressItem : parentDetail.ProgressItem;
				if (progressItem != null)
				{
					ProgressItemDetail detail = objects[0] as ProgressItemDetail;
					if (detail != null)
					{
						bool convertUMDependentValues = Equals(userResponses["Convert UM Dependent Values"], true);
						object factors = userResponses["UM Conversion Factor"];
                        // A factor is used only if conversion was requested and a factor exists
                        // for the first detail's UID; otherwise it is NaN. That single factor then
                        // applies to every detail in the insert.
                        double factor = convertUMDependentValues && factors != null && ((Hashtable)factors).Contains(detail.UID) ? (double)((Hashtable)factors)[detail.UID] : double.NaN;
						// Batches open on the progress item factory and then this one. The factor
						// is registered before any detail is created, so
						// GetUnitOfMeasureConversionFactor can return it while the copies are
						// made.
						ProgressItemFactory.GetFactory().BeginBatchOperation(job);
						BeginBatchOperation(job, true);
						SetUnitOfMeasureConversionFactor(progressItem, factor);
						try
						{
							foreach (ProgressItemDetail sourceDetail in objects)
							{
								ProgressItemDetail newDetail = progressItem.CreateProgressItemDetail(job, sourceDetail, action);
								if (newDetail != null)
								{
									// Sources for which the progress item returns no new detail
									// are left out of the result.
									detailsCreated.Add(newDetail);
								}
							}
						}
						finally
						{
							// In the finally block the factor is removed first and the batches are
							// closed in reverse order, so nothing is left behind after a failure.
							RemoveUnitOfMeasureConversionFactor(progressItem);
							EndBatchOperation(job);
							ProgressItemFactory.GetFactory().EndBatchOperation(job);
						}
					}
				}
			}
			return detailsCreated;
		}

		protected override void RestoreDeletedObjects(ArrayList undeleteInfos)
		{
			// All infos are restored within one batch on this factory, using the job of the first
			// info.
			Job job = ((UndeleteInfo)undeleteInfos[0]).Job;
			try
			{
				BeginBatchOperation(job);
				foreach (UndeleteInfo undeleteInfo in undeleteInfos)
				{
					RestoreDeletedProgressItemDetail(undeleteInfo);
				}
			}
			finally
			{
				EndBatchOperation(job);
			}
		}

		private void RestoreDeletedProgressItemDetail(UndeleteInfo undeleteInfo)
		{
			Job job = undeleteInfo.Job;
			var columnValues = undeleteInfo.ColumnValues;
			ProgressItem progressItem = ProgressItemFactory.GetFactory().GetProgressItem(job, (Guid)columnValues[(int)mColumnValueIndices["ProgressItemUID"]]);
			var detailType = (ProgressItemDetail.DetailTypes)(int)columnValues[(int)mColumnValueIndices["DetailType"]];
			// The detail is recreated under its stored progress item with its stored type, so
			// IsRestorableColumn excludes ProgressItemUID and DetailType from the later copy.
			ProgressItemDetail detail = CreateProgressItemDetail(job, progressItem, detailType);
			RestoreDeletedObjectCore(detail, undeleteInfo, false);
			// Child expenses are restored with this detail passed in, so they attach to it instead
			// of looking up their parent by UID.
			ProgressItemDetailExpenseFactory.GetFactory().RestoreDeletedExpenses(new ArrayList(undeleteInfo.ChildUndeleteInfos), detail);
			detail.RequestRecalculation();
		}

		protected override bool IsRestorableColumn(ColumnInfo info)
		{
			return base.IsRestorableColumn(info) && info.mColumnName != "ProgressItemUID" && info.mColumnName != "DetailType";
		}

		
		protected override void ConvertCurrencyDependentColumnValues(Job job, IEnumerable<BusinessObject> businessObjects, double factor)
		{
            // Values are not converted directly. Each detail's cost is marked dirty, and each
            // distinct parent progress item is asked to recalculate once, all inside a batch over
            // the progress item, detail and expense factories.
            using (new BatchHelper(job, new BusinessObjectFactory[] {
                ProgressItemFactory.GetFactory(),
                this,
                ProgressItemDetailExpenseFactory.GetFactory() }))
            {
                var progressItemDetails = businessObjects.OfType<ProgressItemDetail>();
                
                foreach (ProgressItemDetail progressItemDetail in progressItemDetails)
                {
                    progressItemDetail.mIsCostDirty = true;
                }
				ProgressItemFactory.GetFactory().RequestRecalculation(job, progressItemDetails.Select(detail => detail.ProgressItem).Distinct());
			}
		}

		internal double GetUnitOfMeasureConversionFactor(ProgressItem progressItem)
		{
			// Returns -1 when nothing is registered for the item's job or UID. A stored NaN comes
			// back as NaN, so -1 alone means absent.
			double factor = -1;
			Dictionary<Guid, double> factors;
			if (mUnitOfMeasureConversionFactors.TryGetValue(progressItem.JobAttachedTo, out factors))
			{
				if (factors != null)
				{
					if (factors.ContainsKey(progressItem.UID))
					{
						factor = factors[progressItem.UID];
					}
				}
			}
			return factor;
		}

		internal void SetUnitOfMeasureConversionFactor(ProgressItem progressItem, double factor)
		{
			Dictionary<Guid, double> factors;
			// Creates the per-job dictionary on first use, or replaces a stored null one. Any
			// existing factor for the item's UID is overwritten.
			if (!mUnitOfMeasureConversionFactors.TryGetValue(progressItem.JobAttachedTo, out factors) || factors == null)
			{
				factors = new Dictionary<Guid, double>();
				mUnitOfMeasureConversionFactors[progressItem.JobAttachedTo] = factors;
			}
			factors[progressItem.UID] = factor;
		}

		internal void RemoveUnitOfMeasureConversionFactor(ProgressItem progressItem)
		{
			Dictionary<Guid, double> factors;
			// The per-job dictionary stays in place even when it becomes empty; HandleJobClosing
			// removes it.
			if (mUnitOfMeasureConversionFactors.TryGetValue(progressItem.JobAttachedTo, out factors) && factors != null)
			{
				factors.Remove(progressItem.UID);
			}
		}

		private bool HandleIsJobTrackingModePossible(Job job, bool trackByAccount)
		{
			// Possible only when no detail has the matching ItemType: 1 when tracking by account,
			// 0 otherwise. For example, with trackByAccount true and one detail of ItemType 1, the
			// result is false.
			return GetBusinessObjects(job, "ItemType", trackByAccount ? 1 : 0).Count == 0;
		}

		protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
		{
			// This runs only for data whose original version is older than 2004.3.
			if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2004.3"))
			{
				Guid id = (Guid)table.DataSet.Tables[UnitOfMeasureFactory.GetFactory().TableName].Select("Name='Each'")[0]["UID"];
				DataTable expenseTable = table.DataSet.Tables[ProgressItemDetailExpenseFactory.GetFactory().TableName];
				foreach (DataRow row in table.Rows)
				{
					// Deleted and detached rows are skipped. A Direct or Timesheet detail gets an
					// expense only if no expense row refers to its UID yet, so rerunning adds no
					// duplicates.
					if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
					{
						var detailType = DataAccessManager.GetSafeDbInt(row["DetailType"]);
						if (detailType == (int)ProgressItemDetail.DetailTypes.Direct
							|| detailType == (int)ProgressItemDetail.DetailTypes.Timesheet)
						{
							Guid ID = DataAccessManager.GetSafeDbGuid(row["UID"]);
							if (expenseTable.Select("ProgressItemDetailUID='" + ID + "'").Length == 0)
							{
								// The new expense has quantity 1, uses the unit named Each for
								// both unit columns and is not billable.
								DataRow expense = expenseTable.NewRow();
								expense["UID"] = Guid.NewGuid();
								expense["ProgressItemDetailUID"] = ID;
								expense["Quantity"] = 1.0;
								expense["UnitOfMeasureUID"] = id;
								expense["AlternateUnitOfMeasureUID"] = id;
								expense["IsBillable"] = false;
								if (detailType == (int)ProgressItemDetail.DetailTypes.Timesheet)
								{
									// Timesheet details become Employee / Machine expenses that
									// keep the detail's timesheet number. Direct details become
									// Ad-hoc expenses with timesheet number -1.
									expense["ExpenseType"] = "Employee / Machine";
									expense["IsAdHocExpense"] = false;
									expense["IsResourceExpense"] = false;
									expense["IsCostItemOrAccountExpense"] = false;
									expense["IsEmployeeMachineExpense"] = true;
									expense["TimesheetNumber"] = DataAccessManager.GetSafeDbInt(row["TimesheetNumber"]);
								}
								else
								{
									expense["ExpenseType"] = "Ad-hoc";
									expense["IsAdHocExpense"] = true;
									expense["IsResourceExpense"] = false;
									expense["IsCostItemOrAccountExpense"] = false;
									expense["IsEmployeeMachineExpense"] = false;
                                    expense["TimesheetNumber"] = -1;
								}
								// Copies the cost value columns numbered 0 through 102 from the
								// detail, then TotalCost and UnitCost.
								for (int j = 0; j < 103; j++)
								{
									expense["_CostValue@" + j.ToString()] = DataAccessManager.GetSafeDbDouble(row["_CostValue@" + j.ToString()]);
								}
								expense["TotalCost"] = DataAccessManager.GetSafeDbDouble(row["TotalCost"]);
								expense["UnitCost"] = DataAccessManager.GetSafeDbDouble(row["UnitCost"]);
								expenseTable.Rows.Add(expense);
							}
						}
					}
				}
			}
		}


        public override Type GetEnumeration(string columnName)
        {
            // DetailType resolves to ProgressItemDetail.DetailTypes and ItemType to
            // ProgressItem.PredefinedItemIds; other columns fall back to the base.
            if (columnName == "DetailType")
            {
                return typeof(ProgressItemDetail.DetailTypes);
            }
            if (columnName == "ItemType")
            {
                return typeof(ProgressItem.PredefinedItemIds);
            }
            
            return base.GetEnumeration(columnName);
        }

		#region Command Classes
		/// <summary>
		/// Captures the job, parent progress item and detail type so that the base factory can call
		/// NewBusinessObject with itself as the factory argument.
		/// </summary>
		protected class CreateCommand : CreateBusinessObjectCommand
		{
			Job mJob;
			ProgressItem mProgressItem;
			ProgressItemDetail.DetailTypes mDetailType;
			public CreateCommand(Job job, ProgressItem progressItem, ProgressItemDetail.DetailTypes detailType)
			{
				mJob = job;
				mDetailType = detailType;
				mProgressItem = progressItem;
			}

            /// <summary>
            /// Exposes the captured job to derived commands.
            /// </summary>
            protected Job GetJob()
            {
                return mJob;
            }
            
            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new ProgressItemDetail(mJob, mProgressItem, mDetailType, (ProgressItemDetailFactory)factory);
			}

			public override bool IsAlwaysCreateNew
			{
				get
				{
					return true;
				}
			}
		}

		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand()
			{
			}
		}
		#endregion
	}
}
