/*
 * Creates, loads, upgrades and refreshes resource business objects for a job through one shared
 * factory instance, reached by GetFactory once Initialize has run. Each resource object is built
 * by reflection from a class name derived from its resource type. Those types, and the cost
 * categories and determinants each type contributes to, live in static tables that
 * LoadResourceDataMaps rebuilds from the database or from a loaded job's state, and all jobs share
 * them. UpgradeData rewrites rows saved by older file versions, and after a job loads,
 * PostJobLoaded and RefreshDeterminants recompute costs and report resources whose costs no longer
 * match. Event handlers keep equipment resources in step with fuel cost and job changes, while
 * ImportLabor and InsertBusinessObjects bring resources in from imports or other jobs inside batch
 * operations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;
using Configuration = TalvoNix.UtilityServices.Configuration;
	
namespace TalvoNix.ResourceServices 		
{
	public class ResourceFactory : BusinessObjectFactory, IFilterableFactory, IMergeableFactory, IQuoteableFactory
	{
        /// <summary>
        /// Orders Determinant objects by Name for IComparer-based sorts; both arguments must be
        /// Determinant instances or the casts throw.
        /// </summary>
        private class DeterminantSorter : IComparer
        {
            /// <summary>
            /// A single shared comparer, since it holds no state.
            /// </summary>
            public static readonly DeterminantSorter Instance = new DeterminantSorter();

            public int Compare(object x, object y)
            {
                // string.Compare with no comparison option is culture-sensitive, and a null Name
                // sorts before any other name.
                return string.Compare(((Determinant)x).Name, ((Determinant)y).Name);
            }
        }
        
        /// <summary>
        /// Lookup command that identifies an existing resource by its Code column value.
        /// </summary>
        protected class GetCommand: GetBusinessObjectCommand
        {
            public GetCommand(string code)
            {
                mColumnValues["Code"] = code;
            }
        }
		
		/// <summary>
		/// Carries the data for building one resource, either new from a code or from saved column
		/// values; which constructor was used decides which path NewBusinessObject takes.
		/// </summary>
		protected class CreateCommand: CreateBusinessObjectCommand
		{
			private string mCode;
			private Job mJob;
			private object[] mColumnValues;
			private int mResourceType;
		
			public CreateCommand(Job job, string code, int resourceType)
			{
				mJob = job;
				mCode = code;
				mResourceType = resourceType;
			}
		
			public CreateCommand(Job job, object[] columnValues, int resourceType)
			{
				mJob = job;
				mColumnValues = columnValues;
				mResourceType = resourceType;
			}
		
			/// <summary>
			/// A non-null mCode selects a fresh instance. Otherwise the column-value constructor
			/// was used and an existing resource is rebuilt. An empty code still counts as
			/// non-null, so CreateDefaultResource takes the fresh path.
			/// </summary>
			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				if(mCode != null)
					return ((ResourceFactory)factory).CreateResourceInstance(mJob ,mCode, mResourceType);
				else
					return ((ResourceFactory)factory).CreateExistingResourceInstance(mJob, mColumnValues, mResourceType);
			}
		}
		
		/// <summary>
		/// Holds, for one resource type, the cost categories and the amount, bool and Guid
		/// determinants it contributes to, each list kept in the SortOrder given by the map tables.
		/// </summary>
		private class ResourceDataMap
		{
			private int mResourceType;
			private ArrayList mCostCategories;
			private ArrayList mAmountDeterminants;
			private ArrayList mBoolDeterminants;
			private ArrayList mGuidDeterminants;

			public ResourceDataMap(int resourceType, ArrayList costCategories, ArrayList amountDeterminants, ArrayList boolDeterminants, ArrayList guidDeterminants)
			{
				mResourceType = resourceType;
				mCostCategories = costCategories;
				mAmountDeterminants = amountDeterminants;
				mBoolDeterminants = boolDeterminants;
				mGuidDeterminants = guidDeterminants;
			}

			public ArrayList CostCategories
			{
				get
				{
					return mCostCategories;
				}
			}

			public ArrayList AmountDeterminants
			{
				get
				{
					return mAmountDeterminants;
				}
			}

			public ArrayList BoolDeterminants
			{
				get
				{
					return mBoolDeterminants;
				}
			}

			public ArrayList GuidDeterminants
			{
				get
				{
					return mGuidDeterminants;
				}
			}
		}
		
		/// <summary>
		/// Created in the static initializer, so the private constructor's subscription to job
		/// updates happens once, on first use of the class.
		/// </summary>
		private readonly static ResourceFactory mInstance = new ResourceFactory();
		
		/// <summary>
		/// Keyed by integer resource type, each value a ResourceDataMap. Filled only by
		/// LoadResourceDataMaps and shared by every job.
		/// </summary>
		private static Hashtable mResourceDataMaps = new Hashtable();
		/// <summary>
		/// Resource type to an ArrayList of the integer Index values of that type's cost
		/// categories, in the same order as the ResourceDataMap's categories.
		/// </summary>
		protected internal static Hashtable mResourceCategoryIndices = new Hashtable();
		/// <summary>
		/// Resource type to the cost column names its costs use, such as _UnitCost@n or
		/// _DeterminantAmount@n.
		/// </summary>
		private static Hashtable mResourceCostFieldNames = new Hashtable();
		/// <summary>
		/// Every ResourceType in the order the ResourceTypes table returned them; mResourceTypesMap
		/// indexes the same objects by Type.
		/// </summary>
		private static ArrayList mResourceTypes = new ArrayList();
		private static Hashtable mResourceTypesMap = new Hashtable();
		/// <summary>
		/// Per-job resource type used when a resource is created without an explicit type; entries
		/// are added lazily and removed when the job closes.
		/// </summary>
		private static Hashtable mCurrentResourceTypes = new Hashtable();
		
		/// <summary>
		/// Key under which the user's answer to the non-hourly rate prompt is saved, so that later
		/// prompts can be skipped.
		/// </summary>
		private const string NonHourlyPeriodTypeResponseCode = "Non-Hourly Period Type";
		private bool mSkipResourceCostCreation = false;
		/// <summary>
		/// True only while InsertBusinessObjects is cloning, set from the user's
		/// UseAwardedQuotedCosts answer and reset to false afterwards.
		/// </summary>
		internal bool mCloneAwardedQuoteCosts = false;
		
		/// <summary>
		/// Resources gathered during upgrade; GetZeroCostUpgradedResources hands them out once and
		/// empties the set.
		/// </summary>
		private HashSet<Resource> mUpgradedZeroCostResources = new HashSet<Resource>();
		/// <summary>
		/// Maps a resource or assembly to a two-element array of original and latest utilization,
		/// read and cleared by GetUpgradedUtilizationResources.
		/// </summary>
		private Dictionary<BusinessObject, double[]> mUpgradedUtilizationResources = new Dictionary<BusinessObject, double[]>();

		private Filter mQuoteableFilter;
		private Filter mQuoteGroupFilter;

		/// <summary>
		/// Stored PeriodType values returned as the column's predefined choices; Initialize maps
		/// each one to localized display text.
		/// </summary>
		private static readonly string[] mPredefinedPeriodTypes =
		{
			"Daily",
			"Weekly",
			"Monthly",
			"Yearly"
		};

		private BusinessObjectsUpdatedEventHandler mFuelCostsUpdatedHandler;


		public override Type GetRegisterDialogType()
		{
			return typeof (ResourceRegisterDialog);
		}


        /// <summary>
        /// Must run before the factory is used. It registers the prototype Resource and the
        /// Resources table, supplies display text for the four period types, and subscribes the
        /// static handlers that rebuild the resource data maps when cost categories load or a bid
        /// master job loads.
        /// </summary>
        public static void Initialize()
        {
            mInstance.Init(new Resource(), "Resources");
            mInstance.AddLocalizedColumnValues("PeriodType",
                "Daily", UIContent.ResourcePeriodTypeDaily,
                "Weekly", UIContent.ResourcePeriodTypeWeekly,
                "Monthly", UIContent.ResourcePeriodTypeMonthly,
                "Yearly", UIContent.ResourcePeriodTypeYearly);

            CostCategoryManager.CostCategoriesLoaded += HandleJobCostCategoriesLoaded;

            JobFactory.GetFactory().JobLoaded += HandleJobLoaded;
            Job.SetRecordDialogType(typeof(JobPropertiesDialog));
        }
        
		
		private ResourceFactory()
		{
			// The subscription lasts as long as the single instance, so job changes reach
			// HandleJobsUpdated even for jobs that have not yet used this factory; that method
			// filters them.
			JobFactory.GetFactory().BusinessObjectsUpdated += HandleJobsUpdated;
		}

		
		protected override void PostInit()
		{
			base.PostInit();
			
			// A null FuelCostUID displays as the fuel-plugged text instead of a blank lookup.
			GetColumnInfo("FuelCostUID").LookupNullString = UIContent.LookupResourceFuelPlugged;
			// Ties the award-related columns to IsAwarded, so they are enabled only according to
			// that column; the fuel and period lines below work the same way.
			AddEnablingDependency("IsAwarded", "AwardToUndefined", "AwardToUndefinedSubcontract", "AwardProportionately");
			AddEnablingDependency("FuelCostUID", "FuelConsumption", "FuelTypeUnitOfMeasureName");
            AddEnablingDependency("IsNonHourlyPeriodEnabled", "PeriodType", "AmountPerPeriod", "HoursPerPeriod", "UtilizationCount", "UtilizedPeriods");
		}
		
		
		public static ResourceFactory GetFactory()
		{
			return mInstance;
		}
		

		protected override BusinessObjectFactoryActionConsumer CreateActionConsumer()
		{
			return new ResourceFactoryActionConsumer(this);
		}
		
		
		public override bool HasSecurityFields
		{
			get
			{
				return true;
			}
		}


        /// <summary>
        /// Static and keyed by Job, so one job's current type never affects another's.
        /// </summary>
        public static void SetCurrentResourceType(Job job, int resourceType)
        {
            mCurrentResourceTypes[job] = resourceType;
        }


        /// <summary>
        /// An unseen job gets type 1, which is stored, so later calls for the same job return it
        /// from the table.
        /// </summary>
        public static int GetCurrentResourceType(Job job)
        {
            if (mCurrentResourceTypes.ContainsKey(job))
            {
                return (int)mCurrentResourceTypes[job];
            }
            else
            {
                var labor = 1;
                mCurrentResourceTypes[job] = labor;
                return labor;
            }
        }

        public override string ToString()
        {
            return "Resource";
        }


        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return CreateDefaultResource(job, GetCurrentResourceType(job));
        }


        /// <summary>
        /// Creates with an empty code; an empty string is still non-null, so CreateCommand builds a
        /// fresh instance rather than loading column values.
        /// </summary>
        public Resource CreateDefaultResource(Job job, int resourceType)
        {
            return CreateResource(job, "", resourceType);
        }


        /// <summary>
        /// Both branches create through CreateCommand and differ only in the lookup code. Library
        /// jobs look up by a fixed literal instead of the given code, which ImportLabor matches by
        /// scanning every resource with that code.
        /// </summary>
        public Resource CreateResource(Job job, string code, int resourceType)
        {
            Resource resource = null;

            if (job.IsLibraryJob)
            {
                resource = (Resource)CreateBusinessObject(job,
                    new CreateCommand(job, code, resourceType),
                    new GetCommand("_SHAZBOT_"));
            }
            else
            {
                resource = (Resource)CreateBusinessObject(job,
                    new CreateCommand(job, code, resourceType),
                    new GetCommand(code));
            }
            
            return resource;
        }


        /// <summary>
        /// The lookup code is read out of columnValues at the Code column's index, so the array
        /// must follow this factory's column order.
        /// </summary>
        public Resource CreateResource(Job job, object[] columnValues, int resourceType)
        {
            return (Resource)CreateBusinessObject(job,
                new CreateCommand(job, columnValues, resourceType),
                new GetCommand((string)columnValues[(int)mColumnValueIndices["Code"]]));
        }


        public Resource GetResource(Job job, Guid UID)
        {
            return (Resource)GetBusinessObject(job, UID);
        }
        
        /// <summary>
        /// Adds a prompt to the base handling only on the UI side (not the business object thread),
        /// only when the base returned true, and only when IsNonHourlyPeriodEnabled is being set to
        /// true for at least one resource.
        /// </summary>
        protected override bool PreProcessDataColumnEvents(Job job, string columnName, ArrayList columnChangeInfos)
        {
            bool abort = base.PreProcessDataColumnEvents(job, columnName, columnChangeInfos);

            if (!IsBusinessObjectThread && abort && columnName == "IsNonHourlyPeriodEnabled")
            {
                if (columnChangeInfos.OfType<ColumnChangeInfo>().Any(x => object.Equals(x.mProposedValue, true)))
                {
                    // Finds at most one rented and one plain equipment resource among the changed
                    // rows. Each prompt can turn the result false, and the second prompt runs only
                    // if the first left it true, so the user sees at most two dialogs.
                    RentedEquipmentResource rented = columnChangeInfos.OfType<ColumnChangeInfo>().Select(x => GetResource(job, x.mBusinessObjectUID)).OfType<RentedEquipmentResource>().FirstOrDefault();
                    EquipmentResource equipment = columnChangeInfos.OfType<ColumnChangeInfo>().Select(x => GetResource(job, x.mBusinessObjectUID)).OfType<EquipmentResource>().FirstOrDefault();
                    if (rented != null)
                    {
                        abort = PromptNonHourlyEquipmentRate(rented);
                    }
                    if (abort && equipment != null)
                    {
                        abort = PromptNonHourlyEquipmentRate(equipment);
                    }
                }
            }

            return abort;
        }

        /// <summary>
        /// Returns false only when the dialog was shown and closed with anything but OK. When a
        /// saved response exists the dialog is skipped and true is returned.
        /// </summary>
        private bool PromptNonHourlyEquipmentRate(Resource resource)
        {
            bool result = true;
            bool[] responses = UserPreferences.GetUserResponse(NonHourlyPeriodTypeResponseCode);
            // Any saved response, even one holding false, counts as an answer and suppresses the
            // dialog.
            Boolean showForm = (responses == null || responses.Length == 0);

            if (showForm)
            {
                // The three captions passed to the dialog are those of the resource's equipment,
                // undefined-equipment and operation cost categories.
                string country = CostCategoryManager.GetCostCategory(resource.CostDataEquipmentFieldName).Caption;
                string country1 = CostCategoryManager.GetCostCategory(resource.CostDataUndefinedEquipmentFieldName).Caption;
                string country2 = CostCategoryManager.GetCostCategory(resource.CostDataOperationFieldName).Caption;
                using (EquipmentResourceNonHourlyRateForm f = new EquipmentResourceNonHourlyRateForm(country, country1, country2))
                {
                    if (f.ShowDialog() != DialogResult.OK)
                    {
                        result = false;
                    }
                    // From here showForm holds the never-ask-again choice. When it is set, true is
                    // saved under the response code, so the next call finds a response and skips
                    // the dialog.
                    showForm = f.NeverAskAgain;
                }
                // Repaints the MDI parent after the modal dialog closes; the null-conditional call
                // does nothing when there is none.
                DialogManager.Instance.ActiveMdiParent?.Refresh();

                if (showForm)
                {
                    UserPreferences.SaveUserResponse(NonHourlyPeriodTypeResponseCode, true);
                }
            }
            return result;
        }


        /// <summary>
        /// Creating a resource needs a current type of 0 or more. With a negative type the call is
        /// aborted, returns null, and shows an error when user interaction is allowed. Otherwise
        /// the work runs through RequestWork and exactly one new resource is returned.
        /// </summary>
        protected override List<BusinessObject> PreCreateBusinessObjects(Job job, ArrayList defaultParents, string columnName, ref object proposedValue, out bool aborted)
        {
            if (GetCurrentResourceType(job) > -1)
            {
                aborted = false;
                if (proposedValue == null)
                {
                    proposedValue = typeof(object);
                }
                // The string names PreCreateBusinessObjectWork and must stay in step with that
                // method's name. The argument array carries the job's current type, so the new
                // resource gets the type selected when the request was made.
                Resource resource = (Resource)BusinessObjectFactory.RequestWork(new[] { job }, this, "PreCreateBusinessObjectWork", true, 
                    new object[] { job, GetCurrentResourceType(job), (object)columnName ?? typeof(string), proposedValue });
                return new List<BusinessObject> { resource };
            }
            else
            {
                aborted = true;
                if (UIHelper.IsUserInteractionAllowed)
                {
                    ErrorHandler.Instance.ShowError(UIContent.Attention, UIContent.ResourceFactoryErrorSelectTab);
                }
                return null;
            }
        }

        /// <summary>
        /// Temporarily switches the job's current type so that CreateBusinessObject, through
        /// CreateDefaultBusinessObject, builds a resource of resourceType. It then puts the old
        /// type back before applying the proposed column value.
        /// </summary>
        private Resource PreCreateBusinessObjectWork(Job job, int resourceType, string columnName, object proposedValue)
        {
            int originalResourceType = GetCurrentResourceType(job);
            SetCurrentResourceType(job, resourceType);
            Resource resource = (Resource)CreateBusinessObject(job, (object[])null);
            SetCurrentResourceType(job, originalResourceType);
            if (columnName != null)
            {
                ColumnInfo info = GetColumnInfo(columnName);
                // Only double values for unit-of-measure dependent columns are converted, because
                // the user enters them in display units and the column change expects the storage
                // value.
                if (info != null && info.mIsUnitOfMeasureDependentColumn && proposedValue is double)
                {
                    if (info.mIsViewDependentValue)
                    {
                        proposedValue = resource.CreateViewDependentValue(columnName, (double)proposedValue, ViewDependentValueType.Storage);
                    }
                    else
                    {
                        proposedValue = Quantity.GetStoredValue((double)proposedValue, resource.DefaultUnitOfMeasureProvider, resource.IsUnitValue(info), ViewDependentValueType.Storage);
                    }
                }
                ArrayList infos = new ArrayList();
                // Old value is the new resource's current value; the change is sent as a local
                // request on behalf of the request now in progress.
                infos.Add(new ColumnChangeInfo(resource.UID, resource.GetColumnValue(columnName), proposedValue));
                RequestColumnChange(job, InputSource.Local, columnName, -1, infos, true, CurrentRequest);
            }
            return resource;
        }
        
        
        /// <summary>
        /// Uses the job's current type only as a fallback; CreateExistingResourceInstance prefers
        /// the ResourceType stored in the column values.
        /// </summary>
        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return CreateExistingResourceInstance(job, columnValues, GetCurrentResourceType(job));
        }


        public override bool IsAllowedToCloneRelation(Job job, BusinessObject bo, BusinessObject existingParent, string columnName)
        {
            // The fuel account relation is never cloned with a resource; every other relation
            // follows the base rule.
            if (columnName == "FuelAccountUID")
            {
                return false;
            }
            return base.IsAllowedToCloneRelation(job, bo, existingParent, columnName);
        }
		
		
        internal void AddZeroCostUpgradedResource(Resource resource)
        {
            mUpgradedZeroCostResources.Add(resource);
        }


        /// <summary>
        /// Read-once: the set is sorted by Code into an array and then emptied, so a second call
        /// returns an empty array until more resources are added.
        /// </summary>
        public Resource[] GetZeroCostUpgradedResources()
        {
            var result = mUpgradedZeroCostResources.OrderBy(x => x.Code).ToArray();
			mUpgradedZeroCostResources.Clear();
			return result;
		}


		/// <summary>
		/// Keeps the first old value seen and only moves the new one. For example, 4 then 6 stores
		/// {4, 6}; a later 6 then 8 gives {4, 8}. A change that IsZero treats as no change is
		/// ignored.
		/// </summary>
		internal void AddUtilizationUpgradedResource(BusinessObject resourceOrAssembly, double oldUtilization, double newUtilization)
		{
			if (BusinessObject.IsZero(oldUtilization - newUtilization))
				return;

			double[] pair;
            if (!mUpgradedUtilizationResources.TryGetValue(resourceOrAssembly, out pair))
			{
				pair = new[] {oldUtilization, newUtilization};
				mUpgradedUtilizationResources.Add(resourceOrAssembly, pair);
			}
			else
			{
				pair[1] = newUtilization; // Leave the original one alone, but update the utilization for the recalc.
			}
		}


		/// <summary>
		/// Copies the dictionary and clears it, so each recorded entry is handed out once. The
		/// value arrays are shared with the copy, not duplicated.
		/// </summary>
		public Dictionary<BusinessObject, double[]> GetUpgradedUtilizationResources()
		{
			var result = new Dictionary<BusinessObject, double[]>(mUpgradedUtilizationResources);
			mUpgradedUtilizationResources.Clear();
			return result;
		}


		/// <summary>
		/// Maps a saved column name to the current one; a new table is built on every read.
		/// </summary>
		protected override Hashtable UpgradedColumnNames
		{
			get
			{
				return new Hashtable
				{
                    {"SourceSystemName", "DataSource"}
                };
			}
		}
		
		
		/// <summary>
		/// Each block rewrites rows only for files saved by a version older than its threshold, and
		/// the blocks run in ascending order, so a file older than all of them goes through every
		/// step. Deleted or detached rows are skipped because reading a deleted row's current
		/// values throws.
		/// </summary>
		protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
		{
            DataRow[] equipmentCostRows;

			if(Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2003.2.1"))
			{
				DataTable costsTable = table.DataSet.Tables["ResourceCosts"];
					
				foreach (DataRow resourceRow in table.Rows)
				{
					if (resourceRow.RowState == DataRowState.Deleted || resourceRow.RowState == DataRowState.Detached)
					{
                        continue;
					}
                    // Only awarded resources (non-empty AwardeeUID) take their UnitCost from the
                    // first wage scale 1 cost row's first unit cost column; resources without such
                    // a row keep their value.
                    if (DataAccessManager.GetSafeDbGuid(resourceRow["AwardeeUID"]) != Guid.Empty)
					{
						equipmentCostRows = costsTable.Select("ResourceUID='" + DataAccessManager.GetSafeDbGuid(resourceRow["UID"]) + "' AND WageScale=1");
						if (equipmentCostRows.Length > 0)
						{
							resourceRow["UnitCost"] = DataAccessManager.GetSafeDbDouble(equipmentCostRows[0]["_UnitCost@0"]);
						}
					}
				}
			}
			
			if(Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2004.1"))
			{
				DataTable resourceEmploymentTable = table.DataSet.Tables["ResourceEmployments"];
				DataTable costItemTable = table.DataSet.Tables["CostItems"];
				DataTable costSourceTable = table.DataSet.Tables[CostSourceFactory.GetFactory().TableName];
				// The Detail and Plug cost sources must exist; indexing [0] of an empty Select
				// result throws.
				Guid detailCostSourceUID = (Guid)costSourceTable.Select("Description=" + DataAccessManager.PrepForSql("Detail"))[0]["UID"];
				Guid plugCostSourceUID = (Guid)costSourceTable.Select("Description=" + DataAccessManager.PrepForSql("Plug"))[0]["UID"];
					
				foreach (DataRow resourceRow in table.Rows)
				{
					if (resourceRow.RowState == DataRowState.Deleted || resourceRow.RowState == DataRowState.Detached)
					{
                        continue;
					}
                    if (DataAccessManager.GetSafeDbGuid(resourceRow["AwardeeUID"]) != Guid.Empty)
					{
						resourceRow["AwardToUndefined"] = false;
						resourceRow["AwardToUndefinedSubcontract"] = false;
						resourceRow["AwardProportionately"] = true;

						Guid resourceUid = (Guid)resourceRow["UID"];
						DataRow[] resourceEmploymentRows = resourceEmploymentTable.Select("ResourceUID=" + DataAccessManager.PrepForSql(resourceUid.ToString()));
						// Starts suspended whenever the resource has any employment rows, and
						// unsuspended when it has none. For example, with two employments whose
						// cost items are a suspended Detail item and an unsuspended Plug item, the
						// second one clears the flag.
						bool isSuspended = (resourceEmploymentRows.Length != 0);
						foreach (DataRow resourceEmploymentRow in resourceEmploymentRows)
						{
                            Guid costItemUID = DataAccessManager.GetSafeDbGuid(resourceEmploymentRow["CostItemUID"]);
							DataRow[] costItemRow = costItemTable.Select("UID=" + DataAccessManager.PrepForSql(costItemUID.ToString()));
                            // Only cost items that exist and are not suspended can clear the flag,
                            // and only when their cost source is Detail or Plug; the first such
                            // item ends the search.
                            if (costItemRow.Length != 0 && !DataAccessManager.GetSafeDbBool(costItemRow[0]["IsSuspended"]))
							{
                                Guid costSourceUID = DataAccessManager.GetSafeDbGuid(costItemRow[0]["CostSourceUID"]);
								if (costSourceUID.Equals(detailCostSourceUID) || costSourceUID.Equals(plugCostSourceUID))
								{
									isSuspended = false;
									break;
								}
							}
						}
						resourceRow["IsSuspended"] = isSuspended;
					}
				}
				
				//fuel consumption changes
				const int oeResourceTypeId = 2;
				const int reResourceTypeId = 7;
				const string oeFuelFieldPrefix = "OE Fuel";
				const string reFuelFieldPrefix = "RE Fuel";
				DataTable resourceCostTable = table.DataSet.Tables[ResourceCostFactory.GetFactory().TableName];
				// Fuel consumption is copied only when the resource cost table is in the data set.
				if(resourceCostTable != null)
				{
					UpgradeFuelConsumption(table, resourceCostTable, oeResourceTypeId, oeFuelFieldPrefix);
					UpgradeFuelConsumption(table, resourceCostTable, reResourceTypeId, reFuelFieldPrefix);
				}
			}
			
			if(Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2004.3"))
			{
				DataTable resourceCostTable = table.DataSet.Tables["ResourceCosts"];
				foreach (DataRow resourceRow in table.Rows)
				{
					if (resourceRow.RowState == DataRowState.Deleted || resourceRow.RowState == DataRowState.Detached)
					{
                        continue;
					}
                    // Wage scale 3 rows set rate slot 3, wage scale 2 rows set slot 2, and any
                    // other wage scale fills slot 1. When several rows share a wage scale, the
                    // last one selected wins.
                    resourceRow["IsBillable"] = false;

                    // billing rates are no longer determinant based so they need to be updated with appropriate values
                    // grab the cost data rates for wage scale 1-3 and set them to be billing and charge rates
                    DataRow[] costRows = resourceCostTable.Select(string.Format("ResourceUID='{0}'", DataAccessManager.GetSafeDbGuid(resourceRow["UID"])));
                    for (int i = 0; i < costRows.Length; i++)
                    {
                        // grab the wage scale and rates
                        int rate = DataAccessManager.GetSafeDbInt(costRows[i]["WageScale"]);
                        double value = DataAccessManager.GetSafeDbDouble(costRows[i]["_UnitCost@0"]);
                        if (rate == 3)
                        {
                            resourceRow["BillingRate3"] = value;
                            resourceRow["ChargeRate3"] = value;
                        }
                        else if (rate == 2)
                        {
                            resourceRow["BillingRate2"] = value;
                            resourceRow["ChargeRate2"] = value;
                        }
                        else // set default rates to the columns
                        {
                            resourceRow["BillingRate1"] = value;
                            resourceRow["ChargeRate1"] = value;
                        }
                    }
                    // reset all of the billing markup fields
                    resourceRow["BillingRateMarkup1"] = 0.0;
                    resourceRow["BillingRateMarkupPercent1"] = 0.0;
                    resourceRow["BillingRateMarkup2"] = 0.0;
                    resourceRow["BillingRateMarkupPercent2"] = 0.0;
                    resourceRow["BillingRateMarkup3"] = 0.0;
                    resourceRow["BillingRateMarkupPercent3"] = 0.0;

                    // reset the driver information
                    resourceRow["BillingInfoDriver1"] = 0;
                    resourceRow["BillingInfoDriver2"] = 0;
                    resourceRow["BillingInfoDriver3"] = 0;
				}
			}
			
			if(Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2005.2"))
			{
				// Only resources pointing at a fuel cost are checked; a UID not found in the fuel
				// cost table is cleared to DBNull.
				DataRow[] resourcesWithFuelCosts = table.Select("FuelCostUID IS NOT NULL");
				if(resourcesWithFuelCosts.Length > 0)
				{
					DataTable fuelCostTable = table.DataSet.Tables[FuelCostFactory.GetFactory().TableName];
					// Caches whether each fuel cost UID exists, so resources sharing a fuel cost
					// trigger a single Select.
					Hashtable knownResourceFuelCosts = new Hashtable();
					
					foreach(DataRow resourceRow in resourcesWithFuelCosts)
					{
						if(resourceRow.RowState == DataRowState.Deleted || resourceRow.RowState == DataRowState.Detached)
						{
                            continue;
						}

                        Guid fuelCostUID = DataAccessManager.GetSafeDbGuid(resourceRow["FuelCostUID"]);
                        bool foundGuid = false;
						if(!knownResourceFuelCosts.Contains(fuelCostUID))
						{
							DataRow[] fuelCostRows = fuelCostTable.Select(string.Format("UID='{0}'", fuelCostUID));
							foundGuid = (fuelCostRows.Length > 0);
							knownResourceFuelCosts[fuelCostUID] = foundGuid;
						}
						else
						{
							foundGuid = (bool)knownResourceFuelCosts[fuelCostUID];
						}
						if(!foundGuid)
						{
							resourceRow["FuelCostUID"] = Convert.DBNull;
						}
					}
				}
			}
			
			if(Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2006.2"))
			{
				// Linear cost curve, the three cost drivers and the Hour unit must exist in the
				// data set, since each lookup indexes [0] of the Select result.
				Guid linearCostCurveUID = DataAccessManager.GetSafeDbGuid(table.DataSet.Tables[CostCurveFactory.GetFactory().TableName].Select("Description=" + DataAccessManager.PrepForSql("Linear"))[0]["UID"]);
				DataTable driverTable = table.DataSet.Tables[CostDriverFactory.GetFactory().TableName];
				DataRow[] ciDurationDriver = driverTable.Select("Description=" + DataAccessManager.PrepForSql("CI Duration"));
				DataRow[] ciQuantityDriver = driverTable.Select("Description=" + DataAccessManager.PrepForSql("CI Quantity"));
				DataRow[] fixedCostDriver = driverTable.Select("Description=" + DataAccessManager.PrepForSql("Fixed"));
				Guid ciDurationDriverUID = DataAccessManager.GetSafeDbGuid(ciDurationDriver[0]["UID"]);
				Guid ciQuantityDriverUID = DataAccessManager.GetSafeDbGuid(ciQuantityDriver[0]["UID"]);
				Guid fixedCostDriverUID = DataAccessManager.GetSafeDbGuid(fixedCostDriver[0]["UID"]);
				
				DataTable unitOfMeasureTable = table.DataSet.Tables[UnitOfMeasureFactory.GetFactory().TableName];
				Guid hourUnitOfMeasureUID = DataAccessManager.GetSafeDbGuid(unitOfMeasureTable.Select("Name=" + DataAccessManager.PrepForSql("Hour"))[0]["UID"]);
				
				foreach(DataRow resourceRow in table.Rows)
				{
					if(resourceRow.RowState == DataRowState.Deleted || resourceRow.RowState == DataRowState.Detached)
					{
                        continue;
					}

                    // Every live resource gets the Linear cost curve, whatever it had before.
                    resourceRow["CostCurveUID"] = linearCostCurveUID;
					
                    Guid resourceUOMUID = DataAccessManager.GetSafeDbGuid(resourceRow["UnitOfMeasureUID"]);
					if(Guid.Empty.Equals(resourceUOMUID))
					{
						// Resource types 1, 2 and 7 default to Hour and all others to Each. The
						// chosen UID is also written back into resourceUOMUID so that the driver
						// choice below uses it.
						int resourceType = DataAccessManager.GetSafeDbInt(resourceRow["ResourceType"]);
						string defaultUOMName = "Each";
						if(resourceType == 1 || resourceType == 2 || resourceType == 7)
						{
							defaultUOMName = "Hour";
						}
						DataRow[] defaultUOM = unitOfMeasureTable.Select("Name=" + DataAccessManager.PrepForSql(defaultUOMName));
						resourceRow["UnitOfMeasureUID"] = resourceUOMUID = (Guid)defaultUOM[0]["UID"];
					}
					
					// Hour units get the CI Duration driver, lump-sum unit names get Fixed, and
					// every other unit gets CI Quantity. Rows.Find needs the unit of measure table
					// to have a primary key.
					if(hourUnitOfMeasureUID.Equals(resourceUOMUID))
					{
						resourceRow["CostDriverUID"] = ciDurationDriverUID;
					}
					else
					{
						if(UnitConversionServices.UnitOfMeasure.IsNameLumpSum(unitOfMeasureTable.Rows.Find(resourceUOMUID)["Name"] as string))
						{
							resourceRow["CostDriverUID"] = fixedCostDriverUID;
						}
						else
						{
							resourceRow["CostDriverUID"] = ciQuantityDriverUID;
						}
					}
				}
			}
			
			if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "11.0.2"))
			{
				//Update use default maint labor to true
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
					{
                        continue;
					}

                    row["UseDefaultMaintenanceLaborAssembly"] = true;
				}
			}

			if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "13.1.0.5"))
			{
				//Update productivity factor of existing resources to 1
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
					{
                        continue;
					}

                    row["ProductivityFactor"] = 1.0;
				}
			}
		}

		
		/// <summary>
		/// Copies each resource of the given type's fuel consumption from its first wage scale 1
		/// cost row, reading the amount column at the consumption determinant's index. Nothing
		/// changes when no determinant named prefix plus " Consumption" exists. For example, with
		/// index 4 the value comes from _DeterminantAmount@4.
		/// </summary>
		private void UpgradeFuelConsumption(DataTable resourceTable, DataTable resourceCostTable, int resourceTypeId, string fuelFieldPrefix)
		{
			Determinant consumptionDeterminant = CostCategoryManager.GetAmountDeterminant(fuelFieldPrefix + " Consumption");
			if (consumptionDeterminant != null)
			{
				//for each resource row of the correct type, 
				//find the cost where ws=1 and update fuelconsumption = that value.
				DataRow[] resourceRows = resourceTable.Select("ResourceType='" + resourceTypeId.ToString() + "'");
				foreach (DataRow resourceRow in resourceRows)
				{
					Guid resourceUID = DataAccessManager.GetSafeDbGuid(resourceRow["UID"]);
					DataRow[] fuelCostRows = resourceCostTable.Select("ResourceUID='" + resourceUID.ToString() + "' AND WageScale=1");
					if (fuelCostRows.Length > 0)
					{
						double fuelConsumptionValue = DataAccessManager.GetSafeDbDouble(fuelCostRows[0]["_DeterminantAmount@" + consumptionDeterminant.Index.ToString()]);
						resourceRow["FuelConsumption"] = fuelConsumptionValue;
					}
				}
			}
		}


        protected override bool IsUnitOfMeasureUpgradeRequired(DataColumn column, bool isUnitValue)
        {
            // FuelConsumption needs a unit-of-measure upgrade only when it is not a unit value;
            // other columns follow the base rule.
            if (column.ColumnName == "FuelConsumption")
            {
                return !isUnitValue;
            }
            return base.IsUnitOfMeasureUpgradeRequired(column, isUnitValue);
        }

        protected override BusinessObjectFactory GetUnitOfMeasureProviderFactory(string originalVersionNumber, string columnName)
        {
            if (columnName == "FuelConsumption")
            {
                // For FuelConsumption the fuel cost supplies the unit in files older than 2003.2.1
                // and in files needing no unit upgrade; in every other case this factory supplies
                // it.
                if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2003.2.1") || !NeedsUnitOfMeasureUpgrade(originalVersionNumber))
                {
                    return FuelCostFactory.GetFactory();
                }
            }
            return this;
        }

        /// <summary>
        /// For FuelConsumption the resource's stored fuel-cost unit is kept only when it measures
        /// the same kind of quantity as the fuel cost's current unit. Otherwise, or when it is
        /// missing, the current unit is used. A Guid that is still empty, and every other column,
        /// falls back to the base lookup.
        /// </summary>
        protected override Guid GetStoredUnitOfMeasureUID(DataTable table, DataRow row, string originalVersionNumber, string columnName)
        {
            Guid storedUOM = Guid.Empty;
            if (columnName == "FuelConsumption")
            {
                Guid currentFuelCostUOM = GetStoredUnitOfMeasureUID(FuelCostFactory.GetFactory(), "FuelCostUID", row, originalVersionNumber);
                string fuelCostStoredUOMName = "FuelCostStoredUnitOfMeasureUID";
                if (table.Columns.Contains(fuelCostStoredUOMName))
                {
                    storedUOM = DataAccessManager.GetSafeDbGuid(row[fuelCostStoredUOMName]);
                }
                if (storedUOM != Guid.Empty && currentFuelCostUOM != Guid.Empty)
                {
                    DataTable unitOfMeasureTable = table.DataSet.Tables[UnitOfMeasureFactory.GetFactory().TableName]; 
                    DataRow[] currentUOM = unitOfMeasureTable.Select("UID='" + currentFuelCostUOM + "'");
                    DataRow[] oldUOM = unitOfMeasureTable.Select("UID='" + storedUOM + "'");
                    // Differing MeasurementTypeUID values, for example volume against weight, mean
                    // the stored unit cannot convert to the current one, so the current fuel cost
                    // unit replaces it.
                    if (currentUOM.Length > 0 && oldUOM.Length > 0 && !object.Equals(currentUOM[0]["MeasurementTypeUID"], oldUOM[0]["MeasurementTypeUID"]))
                    {
                        storedUOM = currentFuelCostUOM;
                    }
                }
                if (storedUOM == Guid.Empty)
                {
                    storedUOM = currentFuelCostUOM;
                }
            }
            if (storedUOM == Guid.Empty)
            {
                storedUOM = base.GetStoredUnitOfMeasureUID(table, row, originalVersionNumber, columnName);
            }
            return storedUOM;
        }
    

		/// <summary>
		/// Loads the resource data maps only when none exist, then subscribes this job to fuel cost
		/// updates; HandleJobClosing removes the same handler.
		/// </summary>
		protected override void HandleJobLoadedEx(Job job, CompleteJobState state)
		{
			if (mResourceDataMaps.Count == 0)
			{
				LoadResourceDataMaps(state);
			}
			
			FuelCostFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(job, FuelCostsUpdatedHandler); 
		}


        public override void PostJobLoaded(Job job)
        {
			// Fix any old data...
			ArrayList resources = GetBusinessObjects(job);
            // Only during an upgrade from a version older than 2006.2 are empty cost curve and
            // cost driver UIDs filled from the resource's defaults.
            if (BusinessObjectManager.Instance.IsJobUpgrading(job.Code) && Configuration.BidBuildVersion.IsVersionOlder(job.OriginalVersionNumber, "2006.2"))
			{
				foreach (Resource resource in resources)
				{
					if (Guid.Empty.Equals(resource.CostCurveUID))
					{
						resource.CostCurveUID = resource.GetDefaultCostCurve().UID;
					}
					if (Guid.Empty.Equals(resource.CostDriverUID))
					{
						resource.CostDriverUID = resource.GetDefaultCostDriver().UID;
					}
				}
			}
			
            // The batch helper covers the employment and progress item factories while every
            // resource loads its costs and refreshes its fuel account fields, and the base
            // PostJobLoaded runs only after the batch is disposed.
            using (var commands = new BatchHelper(job, BusinessObjectManager.Instance.GetFactory("ResourceEmployments"), BusinessObjectManager.Instance.GetFactory("ProgressItems")))
			{
				foreach (Resource resource in resources)
				{
					resource.LoadCosts();
					resource.UpdateFuelAccountFields();
				}
			}
			
			base.PostJobLoaded(job);
		}


        public void RefreshLaborRates(Job job)
        {
            foreach (LaborResource r in GetBusinessObjects(job, FilterableObjectTypes.Labor))
            {
                r.UpdateAllCosts();
            }
        }


        /// <summary>
        /// Refreshes only resource types 7 and 5; RefreshDeterminantBasedCosts passes a longer list
        /// of types to the same overload.
        /// </summary>
        public void RefreshTaxedResources(Job job)
        {
            RefreshTaxedResources(job, 7, 5);
        }


        private void RefreshTaxedResources(Job job, params int[] taxedResourceTypes)
        {
            ArrayList lst = new ArrayList();
            foreach (int t in taxedResourceTypes)
            {
                lst.AddRange(GetBusinessObjects(job, t));
            }
            // Every object fetched for the given types must be a TaxedResource or the loop's cast
            // throws. Taxes are computed for wage scale 1 before the unit cost is set from wage
            // scale 1's first cost column.
            foreach (TaxedResource r in lst)
            {
                r.CalcTaxes(1);
                r.UnitCost = new UnitQuantity(r, r.GetUnitCost(1, 0));
            }
        }


        /// <summary>
        /// Refreshes equipment and rented equipment resources; both must implement
        /// IEquipmentResource for the cast in the loop.
        /// </summary>
        private void RefreshEquipmentResources(Job job)
        {
            ArrayList lst = new ArrayList();
            lst.AddRange(GetBusinessObjects(job, FilterableObjectTypes.Equipment));
            lst.AddRange(GetBusinessObjects(job, FilterableObjectTypes.RentedEquipment));
            foreach (IEquipmentResource r in lst)
            {
                r.CalcEquipmentCosts();
            }
        }


        /// <summary>
        /// Snapshots every resource and records each cost's first unit cost, then recalculates
        /// every determinant-based cost. Resources whose unit cost moved, or whose costs hold a
        /// value in a determinant their type does not use, get their determinants remapped and are
        /// recalculated again. Those that then match their original unit costs keep the new state.
        /// The rest are rolled back to their snapshot, listed for review and appended to the review
        /// CSV.
        /// </summary>
        public void RefreshDeterminants(Job job)
        {
            ArrayList relevantDoubleDeterminants;
            ArrayList relevantBoolDeterminants;
            ArrayList relevantGuidDeterminants;

            int[] doubleMap, boolMap, guidMap;
            // The three maps give, for each old determinant slot, the slot its value belongs in;
            // MapValues applies them.
            NonFactoryUpgrade.GetDeterminantMaps(
                out doubleMap,
                out boolMap,
                out guidMap);

            var resources = GetBusinessObjects(job);

            ArrayList recalcSnapshots = new ArrayList();

            ArrayList silentlyRecalcedResources = new ArrayList();
            ArrayList unrecalculableResources = new ArrayList();

            Hashtable originalUnitCosts = new Hashtable();
            foreach (Resource resource in resources)
            {
                // Be sure to copy the determinant values so we can restore them later if we have to.
                resource.StoreSnapshot(resource.UID);
                foreach (ResourceCost cost in resource.Costs)
                {
                    originalUnitCosts[cost] = cost.UnitCost[0];
                }
            }
            RefreshDeterminantBasedCosts(job);

            foreach (ResourceType type in GetResourceTypesList())
            {
                ArrayList boList = GetBusinessObjects(job, type.Type);
                relevantDoubleDeterminants = GetAmountDeterminantsContributedTo(type.Type);
                relevantBoolDeterminants = GetBoolDeterminantsContributedTo(type.Type);
                relevantGuidDeterminants = GetGuidDeterminantsContributedTo(type.Type);
                foreach (Resource resource in boList)
                {
                    bool recalcd = false;
                    foreach (ResourceCost cost in resource.Costs)
                    {
                        // A cost counts as changed when the refresh moved its first unit cost by
                        // more than IsZero tolerates; checking stops at the first changed cost,
                        // and the resource is listed once.
                        if (!BusinessObject.IsZero((cost.UnitCost[0] - (double)originalUnitCosts[cost])))
                        {
                            // If it was recalced, we'll just let the normal update routine handle the rest of the work (i.e. decreasing the unit qty and adding an unusual thing).
                            // Otherwise, we need to silently recalc and check outside this function to see if they even need to be updated.
                            recalcd = true;
                        }
                        else if (!CheckIfDeterminantsLineUp(cost, relevantDoubleDeterminants, relevantBoolDeterminants, relevantGuidDeterminants))
                        {
                            recalcd = true;
                        }
                        if (recalcd)
                        {
                            recalcSnapshots.Add(resource);
                            break;
                        }
                    }
                }
            }

            if (recalcSnapshots.Count > 0)
            {
                //First, we need to clone the input determinants to an old determinants slot and now force
                //the determinant based costs to update based on the old determinants so that we can determine if
                //they are impacted.
                foreach (Resource resource in recalcSnapshots)
                {
                    // Restore then store again resets the resource to its pre-refresh state while
                    // keeping a snapshot for the final restore or removal.
                    resource.RestoreSnapshot(resource.UID);
                    resource.StoreSnapshot(resource.UID);
                    resource.BeginEdit();
                    foreach (ResourceCost cost in resource.Costs)
                    {
                        MapValues(cost.DeterminantAmount, doubleMap);
                        MapValues(cost.DeterminantBool, boolMap);
                        MapValues(cost.DeterminantGuid, guidMap);
                    }
                    resource.EndEdit();
                }

                // Second refresh runs with the remapped determinants, so its unit costs can be
                // compared with the originals recorded before any refresh.
                RefreshDeterminantBasedCosts(job);
                // Now we have a possible set of resources that weren't really affected, and therefore we need to
                // restore their snapshots and move them to a list showing no changes necessary
                foreach (Resource resource in recalcSnapshots)
                {
                    bool silentlyRecalc = true;
                    foreach (ResourceCost cost in resource.Costs)
                    {
                        if (!BusinessObject.IsZero((cost.UnitCost[0] - (double)originalUnitCosts[cost])))
                        {
                            silentlyRecalc = false;
                        }
                    }
                    // A resource whose costs all match the originals after remapping goes to the
                    // silently recalculated list; any mismatch sends it to the list that is
                    // restored and reported.
                    ArrayList lst = silentlyRecalc ? silentlyRecalcedResources : unrecalculableResources;
                    // Lists are kept sorted so the later membership test can use BinarySearch; ~i
                    // turns a not-found result into the insertion index.
                    int i = lst.BinarySearch(resource);
                    lst.Insert(~i, resource);
                }
            }
            foreach (Resource resource in resources)
            {
                // Only unrecalculable resources go back to their snapshot; every other resource
                // keeps its recalculated values and drops its snapshot.
                if (unrecalculableResources.BinarySearch(resource) > -1)
                {
                    resource.RestoreSnapshot(resource.UID);
                }
                else
                {
                    resource.RemoveSnapshot(resource.UID);
                }
            }
            if (unrecalculableResources.Count > 0)
            {
                ArrayList toReview = new ArrayList();
                ArrayList csvList = new ArrayList();
                foreach (Resource resource in unrecalculableResources)
                {
                    string code = resource.Code;
                    var resourceFileUid = GetCsvValue(resource, "ResourceFileUID");
                    var geographicAreaUid = GetCsvValue(resource, "GeographicAreaUID");
                    var wageZoneUid = GetCsvValue(resource, "WageZoneUID");
                    var organizationCategoryUid = GetCsvValue(resource, "OrganizationalCategoryUID");
                    // Each review row holds the job code, resource code and four readable foreign
                    // key values, while the matching CSV line omits the job code, which the logger
                    // adds.
                    toReview.Add(new[] { job.ReadableCode, code, resourceFileUid, geographicAreaUid, wageZoneUid, organizationCategoryUid });
                    csvList.Add($"{code},{resourceFileUid},{geographicAreaUid},{wageZoneUid},{organizationCategoryUid}");
                }
                JobFactory.GetFactory().AddResourceReviewInfo(toReview);
				// Log these resources to the UpgradeResourceReview.csv file so users can see metadata about them
				DataAccessManager.RequestDatabaseWork(typeof(ResourceFactory), "LogResourcesToReview", job.ReadableCode, csvList);
            }
        }

        /// <summary>
        /// Returns the readable value of a foreign key column with commas removed, so it cannot
        /// split a CSV field, or an empty string when there is no value.
        /// </summary>
        private string GetCsvValue(Resource resource, string columnName)
        {
            var value = resource.GetHumanReadableForeignKeyColumnValue(columnName);
            if (value != null)
            {
                return value.ToString().Replace(",", "");
            }
            return string.Empty;
        }

		/// <summary>
		/// Appends to UpgradeResourceReview.csv in the install path, writing the header only when
		/// the file did not exist. A line that fails to write is replaced by an error marker, and
		/// any other failure is logged, not thrown. The string passed to RequestDatabaseWork must
		/// match this method's name.
		/// </summary>
		private static void LogResourcesToReview(string jobCode, ArrayList resourceCsvList)
		{
			string path;
			try
			{
				path = Configuration.AppConfiguration.Instance.InstallPath + "UpgradeResourceReview.csv";
				bool newFile = !File.Exists(path);
				using (StreamWriter sw = new StreamWriter(path, true))
				{
					if (newFile)
					{
						sw.WriteLine("TimeStamp,JobCode,ResourceCode,ResourceFile,GeographicArea,WageZone,OrganizationalCategory");
					}
					foreach (string code in resourceCsvList)
					{
						try
						{
							// Each line is the current time, the job code and the pre-joined
							// resource fields, which already supply the last five header columns.
							sw.WriteLine("{0},{1},{2}", DateTime.Now, jobCode, code);
						}
						catch
						{
							sw.WriteLine("<Error writing line>");
						}
					}
				}
			}
			catch (Exception exc)
			{
				Configuration.LogManager.Log(exc);
			}
		}


        /// <summary>
        /// Recalculates labor, taxed types 7, 3, 6, 4 and 5, and equipment, in that order;
        /// RefreshDeterminants compares unit costs before and after this call.
        /// </summary>
        private void RefreshDeterminantBasedCosts(Job job)
        {
            RefreshLaborRates(job);
            RefreshTaxedResources(job, 7, 3, 6, 4, 5);
            RefreshEquipmentResources(job);
        }


        // Rearrange determinant values to proper slots.
        private void MapValues(DoubleIndexer indexer, int[] map)
        {
            // All values are read before any is written, so a move such as map {1, 0}, which swaps
            // slots 0 and 1, does not overwrite a value still to be moved. The map's length sets
            // how many slots are moved.
            double[] storage = new double[map.Length];
            for (int i = 0; i < map.Length; i++)
            {
                storage[i] = indexer[i]; // Just use the indexers rather than the ArrayList lists so we can access calculated values and such
            }
            for (int i = 0; i < map.Length; i++)
            {
                // Writes old slot i's value into slot map[i], passing true as the indexer's second
                // argument.
                indexer[map[i], true] = storage[i];
            }
        }

        private void MapValues(BoolIndexer indexer, int[] map)
        {
            bool[] storage = new bool[map.Length];
            for (int i = 0; i < map.Length; i++)
            {
                storage[i] = indexer[i]; // Just use the indexers rather than the ArrayList lists so we can access calculated values and such
            }
            for (int i = 0; i < map.Length; i++)
            {
                indexer[map[i], true] = storage[i];
            }
        }

        private void MapValues(GuidIndexer indexer, int[] map)
        {
            Guid[] storage = new Guid[map.Length];
            for (int i = 0; i < map.Length; i++)
            {
                storage[i] = indexer[i]; // Just use the indexers rather than the ArrayList lists so we can access calculated values and such
            }
            for (int i = 0; i < map.Length; i++)
            {
                indexer[map[i], true] = storage[i];
            }
        }

        /// <summary>
        /// Despite the name, returns true only when every determinant outside the given type's
        /// lists holds its default value (0.0, false or the empty Guid). For example, a cost with
        /// 2.5 in an amount determinant its type does not use returns false. Each loop stops once a
        /// non-default value is found.
        /// </summary>
        private bool CheckIfDeterminantsLineUp(ResourceCost cost, ArrayList doubleDeterminants, ArrayList boolDeterminants, ArrayList guidDeterminants)
        {
            bool affected = true;
            for (int d = 0; affected && d < CostCategoryManager.NumberOfAmountDeterminants; d++)
            {
                Determinant determinant = CostCategoryManager.GetAmountDeterminant(d);
                if (!doubleDeterminants.Contains(determinant))
                {
                    if (!0.0.Equals(cost.DeterminantAmount[d]))
                    {
                        affected = false;
                    }
                }
            }
            for (int d = 0; affected && d < CostCategoryManager.NumberOfBoolDeterminants; d++)
            {
                Determinant determinant = CostCategoryManager.GetBoolDeterminant(d);
                if (!boolDeterminants.Contains(determinant))
                {
                    if (!false.Equals(cost.DeterminantBool[d]))
                    {
                        affected = false;
                    }
                }
            }
            for (int d = 0; affected && d < CostCategoryManager.NumberOfGuidDeterminants; d++)
            {
                Determinant determinant = CostCategoryManager.GetGuidDeterminant(d);
                if (!guidDeterminants.Contains(determinant))
                {
                    Guid emptyGuid = DataAccessManager.EmptyGuid;
                    if (!emptyGuid.Equals(cost.DeterminantGuid[d]))
                    {
                        affected = false;
                    }
                }
            }

            return affected;
        }


        /// <summary>
        /// Builds the delegate once, so the same instance is passed to both
        /// AddBusinessObjectsUpdatedEventHandler and RemoveBusinessObjectsUpdatedEventHandler for a
        /// job.
        /// </summary>
        private BusinessObjectsUpdatedEventHandler FuelCostsUpdatedHandler
		{
			get
			{
				if (mFuelCostsUpdatedHandler == null)
				{
					mFuelCostsUpdatedHandler = HandleFuelCostsUpdated;
				}
				return mFuelCostsUpdatedHandler;
			}
		}

		/// <summary>
		/// Ignored while the job is handling a currency conversion factor. Otherwise, for each
		/// updated fuel cost, the equipment resources pointing at it recompute costs when Cost
		/// changed and refresh fuel account fields when the account changed, all inside one
		/// resource cost batch.
		/// </summary>
		private void HandleFuelCostsUpdated(BusinessObjectsUpdatedEventArgs e)
		{
			if (IsHandlingCurrencyConversionFactor(e.Job))
			{
				return;
			}
			using (new BatchHelper(e.Job, ResourceCostFactory.GetFactory()))
			{
				foreach (BusinessObjectUpdatedEventArgs updateArgs in e.UpdatedArgsList)
				{
					bool isRateChanged = updateArgs.Contains("Cost");
					bool isAccountUpdated = updateArgs.Contains("AccountUID") || updateArgs.Contains("AccountDescription");
					// Only resources that implement IEquipmentResource are taken, and each is cast
					// back to Resource for the loop variable.
					foreach (Resource resource in GetBusinessObjects(e.Job, "FuelCostUID", updateArgs.UpdatedObject.UID).OfType<IEquipmentResource>())
					{
                        if (isRateChanged)
						{
							resource.CalcEquipmentCosts();
						}
						if (isAccountUpdated)
						{
							resource.UpdateFuelAccountFields();
						}
					}
				}
			}
		}

		private void HandleJobsUpdated(BusinessObjectsUpdatedEventArgs args)
		{
			foreach (BusinessObjectUpdatedEventArgs ea in args.UpdatedArgsList)
			{
				Job job = (Job)ea.UpdatedObject;
				
				//Only jobs that are ready and in use by this factory are of interest here.
				if (!job.IsJobReady || !mInstances.ContainsKey(job))
				{
                    continue;
				}

                using (new BatchHelper(job, this))
                {
                    if (ea.IsChanged("StandardTax"))
                    {
                        // Reassigns true to resources whose IsTaxStandard is already true, which
                        // re-runs the setter for each of them after the job's standard tax
                        // changed.
                        foreach (TaxedResource resource in GetBusinessObjects(job).OfType<TaxedResource>().Where(r => r.IsTaxStandard))
                        {
                            resource.IsTaxStandard = true;
                        }
                    }

                    if (ea.IsChanged("DefaultMaintenanceLaborAssemblyCode") || ea.IsChanged("AutoCalcMaintenanceLaborManHours"))
                    {
                        foreach (Resource resource in GetBusinessObjects(job).OfType<Resource>().Where(r => (r is IEquipmentResource)))
                        {
                            bool changed = false;
                            if (ea.IsChanged("DefaultMaintenanceLaborAssemblyCode"))
                            {
                                var assemblyUid = resource.DefaultMaintenanceLaborAssemblyUID;
                                // Passes the current value as both old and new, raising an update
                                // for the column without changing it.
                                // ActualMaintenanceLaborAssemblyUID is raised afterwards only when
                                // the resource uses the default assembly or the auto-calc setting
                                // changed.
                                resource.OnBusinessObjectUpdated("DefaultMaintenanceLaborAssemblyUID", assemblyUid, assemblyUid, true);
                                if (resource.UseDefaultMaintenanceLaborAssembly)
                                {
                                    changed = true;
                                }
                            }
                            if (ea.IsChanged("AutoCalcMaintenanceLaborManHours"))
                            {
                                var defaultAutoCalc = resource.DefaultAutoCalcMaintenanceLaborManHours;
                                var actualaAutoCalc = resource.ActualAutoCalcMaintenanceLaborManHours;
                                resource.OnBusinessObjectUpdated("DefaultAutoCalcMaintenanceLaborManHours", defaultAutoCalc, defaultAutoCalc, true);
                                resource.OnBusinessObjectUpdated("ActualAutoCalcMaintenanceLaborManHours", actualaAutoCalc, actualaAutoCalc, true);
                                changed = true;
                            }
                            if (changed)
                            {
                                var actualMaintenanceLaborAssemblyUid = resource.ActualMaintenanceLaborAssemblyUID;
                                resource.OnBusinessObjectUpdated("ActualMaintenanceLaborAssemblyUID", actualMaintenanceLaborAssemblyUid, actualMaintenanceLaborAssemblyUid, true);
                            }
                        }

                    }
				}
			}
		}
		
		/// <summary>
		/// Removes the job's current resource type and its fuel cost subscription before the base
		/// closing logic runs.
		/// </summary>
		public override void HandleJobClosing(Job job)
		{
			mCurrentResourceTypes.Remove(job);
			FuelCostFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(job, FuelCostsUpdatedHandler); 
			base.HandleJobClosing(job);
		}


        #region ResourceFactory special methods
		
        protected internal Resource CreateResourceInstance(Job job, string code, int resourceType)
        {
            // The first three arguments are job, code and this factory, so the reflected
            // CreateInstance must accept the runtime types of those three values.
            object[] constructorParams = new object[] { job, code, this };
            return CreateResourceInstance(job, constructorParams, resourceType);
        }
        
        
        protected internal Resource CreateExistingResourceInstance(Job job, object[] columnValues, int resourceType)
        {
            // A ResourceType stored in the column values overrides the type passed in, and must be
            // a boxed int for the cast.
            if (columnValues[(int)mColumnValueIndices["ResourceType"]] != null)
            {
                resourceType = (int)columnValues[(int)mColumnValueIndices["ResourceType"]];   
            }
            object[] constructorParams = new object[] { job, columnValues, this };
            return CreateResourceInstance(job, constructorParams, resourceType);
        }
        
        
        /// <summary>
        /// Builds the class name from the namespace, the type's Name and the suffix Resource, then
        /// invokes its public static CreateInstance method that matches the runtime types of the
        /// three arguments. A missing class or method yields null. An unknown resourceType makes
        /// resourceTypeObject null, and reading its Name throws.
        /// </summary>
        private Resource CreateResourceInstance(Job job, object[] args, int resourceType)
        {
            try
            {
                Resource resource = null;
                ResourceType resourceTypeObject = (ResourceType)mResourceTypesMap[resourceType];
                // Type.GetType with a name that has no assembly part searches only the calling
                // assembly and the core library.
                Type resourceClass = System.Type.GetType("TalvoNix.ResourceServices." + resourceTypeObject.Name + "Resource");
                
                if (resourceClass != null)
                {
                    // Calling GetType on each argument means none of the three may be null.
                    Type[] parameterTypes = new Type[] { args[0].GetType(), args[1].GetType(), args[2].GetType() };
                    System.Reflection.MethodInfo factory = resourceClass.GetMethod("CreateInstance", parameterTypes);
                    if (factory != null)
                    {
                        resource = (Resource)factory.Invoke(null, args);
                    }
                }
                
                return resource;
            }
            catch (System.Reflection.TargetInvocationException tie)
            {
                Configuration.LogManager.Log(tie);
                throw tie.InnerException;
            }
        }


        /// <summary>
        /// Nests the resource cost batch inside this factory's batch, and EndBatchOperationEx ends
        /// it again, so cost changes are grouped with their resources.
        /// </summary>
        protected override void BeginBatchOperationEx(Job job)
        {
            ResourceCostFactory.GetFactory().BeginBatchOperation(job);
        }


        protected override void EndBatchOperationEx(Job job)
        {
            ResourceCostFactory.GetFactory().EndBatchOperation(job);
        }


        protected internal bool SkipResourceCostCreation
        {
            get
            {
                return this.mSkipResourceCostCreation;
            }
            set
            {
                this.mSkipResourceCostCreation = value;
            }
        }

        /// <summary>
        /// Resources and resource costs can be duplicated, within their own job or into another
        /// one; any other source allows no insert action.
        /// </summary>
        public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
        {
            InsertActionFlags result = InsertActionFlags.None;
            if (source is Resource || source is ResourceCost)
            {
                if (((BusinessObject)source).JobAttachedTo == job)
                {
                    result = InsertActionFlags.DuplicateWithinJob;
                }
                else
                {
                    result = InsertActionFlags.DuplicateAcrossJobs;
                }
            }
            return result;
        }


        /// <summary>
        /// Clones each resource, or the parent resource of each resource cost, into the job, and
        /// returns the list of clones. The three batches open in the order employments, resources,
        /// costs and close in reverse, and a progress bar is shown only for more than ten objects.
        /// </summary>
        protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
        {
            Resource resource;
            Resource clonedResource;

            ArrayList uidsToStore = new ArrayList();

            bool progress = (objects.Count > 10);
            if (progress)
            {
                ProgressBarDialog.Instance.Init(objects.Count, string.Format(UIContent.Reproducing, this.HumanReadableName));
            }
            BusinessObjectManager.Instance.GetFactory("ResourceEmployments").BeginBatchOperation(job);
            BeginBatchOperation(job);
            ResourceCostFactory.GetFactory().BeginBatchOperation(job);
            // True only when the user answered UseAwardedQuotedCosts with true; a missing response
            // table or key leaves it false.
            mCloneAwardedQuoteCosts = userResponses != null && userResponses.ContainsKey("UseAwardedQuotedCosts") && (bool)userResponses["UseAwardedQuotedCosts"];
            foreach (object obj in objects)
            {
                resource = null;
                
                // ResourceCost is the first child. Later if other children are added,
                // we will need a more general way to get the parent directly
                // independent of the child class.
                if (obj is Resource)
                {
                    resource = (Resource)obj;
                }
                else if (obj is ResourceCost)
                {
                    resource = ((ResourceCost)obj).Resource;
                }
                
                if (progress)
                {
                    ProgressBarDialog.Instance.Step(string.Format(UIContent.Reproducing, resource == null ? "" : " " + resource.Code));
                }
                if(resource != null)
                {
                    // The second CloneTo argument is true when the DuplicateAcrossJobs flag is set
                    // in the action; a null clone is left out of the result.
                    clonedResource = (Resource)resource.CloneTo(job, (action & InsertActionFlags.DuplicateAcrossJobs) > 0);
                    if(clonedResource != null)
                    {
                        uidsToStore.Add(clonedResource);
                    }
                }
            }
            if (progress)
            {
                ProgressBarDialog.Instance.WorkCompleted();
            }
            mCloneAwardedQuoteCosts = false; // Reset to default
            ResourceCostFactory.GetFactory().EndBatchOperation(job);
            EndBatchOperation(job);
            BusinessObjectManager.Instance.GetFactory("ResourceEmployments").EndBatchOperation(job);
            return uidsToStore;
        }
		
		
		public ArrayList GetBusinessObjects(Job job, FilterableObjectTypes resourceType)
		{
			return GetBusinessObjects(job, "ResourceType", (int)resourceType);
		}
		
        
		public ArrayList GetBusinessObjects(Job job, int resourceType)
		{
			return GetBusinessObjects(job, "ResourceType", resourceType);
		}


        /// <summary>
        /// Returns the stored list itself, so callers that change it change the shared map. A type
        /// with no map makes the lookup null and the property access throws; the three determinant
        /// getters below work the same way.
        /// </summary>
        public ArrayList GetCostCategoriesContributedTo(int resourceType)
        {
			return ((ResourceDataMap)mResourceDataMaps[resourceType]).CostCategories;
		}


        public ArrayList GetAmountDeterminantsContributedTo(int resourceType)
        {
            return ((ResourceDataMap)mResourceDataMaps[resourceType]).AmountDeterminants;
        }


        public ArrayList GetBoolDeterminantsContributedTo(int resourceType)
        {
            return ((ResourceDataMap)mResourceDataMaps[resourceType]).BoolDeterminants;
        }


        public ArrayList GetGuidDeterminantsContributedTo(int resourceType)
        {
            return ((ResourceDataMap)mResourceDataMaps[resourceType]).GuidDeterminants;
        }


        /// <summary>
        /// Null for a type the maps do not contain, and the stored list itself otherwise.
        /// </summary>
        public ArrayList GetResourceCostFieldNames(int resourceType)
        {
            return (ArrayList)mResourceCostFieldNames[resourceType];
        }


        /// <summary>
        /// A cost category reload rebuilds the maps from the database, because no job state is
        /// passed.
        /// </summary>
        private static void HandleJobCostCategoriesLoaded(object sender, EventArgs e)
        {
            mInstance.LoadResourceDataMaps(null);
        }


        /// <summary>
        /// Only a bid master job's loaded state replaces the maps.
        /// </summary>
        private static void HandleJobLoaded(Job job, CompleteJobState jobState)
        {
            if (job.IsBidMaster)
            {
                mInstance.LoadResourceDataMaps(jobState);
            }
        }


        /// <summary>
        /// Reuses one command for every table: each load command's SQL has its table prefix filled
        /// in and fills a data set table named by the command's key. The string passed to
        /// RequestDatabaseWork must match this method's name.
        /// </summary>
        private DataSet LoadResourceDataSetsWork()
        {
            DataSet ds = new DataSet();
            using (ConnectionContext cc = DataAccessManager.GetConnectionContext(DatabaseServer.BidMasterDatabaseName, NonFactoryUpgrade.CurrentConnection, NonFactoryUpgrade.CurrentTransaction))
            {
                using (SqlCommand cmd = DataAccessManager.CreateSqlCommand("", cc))
                {
                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = cmd;
                    foreach (DictionaryEntry de in StoredJobStateManager.CostCategoryLoadCommands)
                    {
                        cmd.CommandText = ((string)de.Value).Replace("{tablePrefix}", cc.TablePrefix);
                        da.Fill(ds, (string)de.Key);
                    }
                }
            }
            return ds;
        }


        /// <summary>
        /// With no job state the tables come from the database; otherwise they come from the
        /// state's additional data. If any table is missing from the state, the method returns
        /// before clearing, so the existing maps stay in place.
        /// </summary>
        private void LoadResourceDataMaps(CompleteJobState jobState)
        {
			DataSet ds = null;
			if (jobState == null)
			{
                ds = (DataSet)DataAccessManager.RequestDatabaseWork(this, "LoadResourceDataSetsWork");
            }
			else
			{
				ds = new DataSet();
				foreach (string tableName in StoredJobStateManager.CostCategoryLoadCommands.Keys)
				{
					DataTable table = (DataTable)jobState.GetAdditionalData(tableName);
					if (table == null)
					{
						return;
					}
					ds.Tables.Add(table);
				}
			}
			
            // All five static tables are cleared together and rebuilt from scratch, so a type
            // dropped from ResourceTypes loses its entries.
            mResourceTypes.Clear();
            mResourceTypesMap.Clear();
            mResourceCostFieldNames.Clear();
            mResourceDataMaps.Clear();
            mResourceCategoryIndices.Clear();

            //Resource Types
            foreach (DataRow type in ds.Tables["ResourceTypes"].Rows)
            {
                int cType = (int)type["Type"];
                ResourceType rType = new ResourceType(cType, (string)type["Name"]);
                mResourceTypes.Add(rType);
                mResourceTypesMap.Add(rType.Type, rType);
                ArrayList costFieldNames = new ArrayList();
                mResourceCostFieldNames.Add(cType, costFieldNames);

                //Category Map
                //Field Map
                DataRow[] categoryMapRows = ds.Tables["ResourceCategoryMap"].Select("ResourceType='" + cType + "'", "SortOrder");
                ArrayList costCategories = new ArrayList();
                foreach (DataRow categoryMapRow in categoryMapRows)
                {
                    CostCategory cc = CostCategoryManager.GetCostCategoryByUID((int)categoryMapRow["CategoryUID"]);
                    costCategories.Add(cc);
                    costFieldNames.Add("_UnitCost@" + cc.Index);
                }

                //Determinant Map
                //Field Map
                DataRow[] determinantMapRows = ds.Tables["ResourceDeterminantMap"].Select("ResourceType='" + cType + "'", "SortOrder");
                ArrayList doubleDeterminants = new ArrayList();
                ArrayList boolDeterminants = new ArrayList();
                ArrayList guidDeterminants = new ArrayList();
                foreach (DataRow determinantMapRow in determinantMapRows)
                {
                    Determinant d = CostCategoryManager.GetDeterminantByUID((int)determinantMapRow["DeterminantUID"]);
                    // A determinant is sorted by its data type into one of three lists, and its
                    // cost column name uses a matching prefix and its Index. A determinant of any
                    // other data type is left out of every list.
                    if (d.DataValueType == Determinant.DataType.Double)
                    {
                        doubleDeterminants.Add(d);
                        costFieldNames.Add("_DeterminantAmount@" + d.Index);
                    }
                    else if (d.DataValueType == Determinant.DataType.Guid)
                    {
                        guidDeterminants.Add(d);
                        costFieldNames.Add("_DeterminantGuid@" + d.Index);
                    }
                    else if (d.DataValueType == Determinant.DataType.Bool)
                    {
                        boolDeterminants.Add(d);
                        costFieldNames.Add("_DeterminantBool@" + d.Index);
                    }
                }

                // Create the ResourceDataMap Object
                ResourceDataMap resourceMap = new ResourceDataMap(cType, costCategories, doubleDeterminants, boolDeterminants, guidDeterminants);
                mResourceDataMaps.Add(cType, resourceMap);
                ArrayList categoryIndices = new ArrayList();
                foreach (CostCategory category in costCategories)
                {
                    categoryIndices.Add(category.Index);
                }
                mResourceCategoryIndices.Add(cType, categoryIndices);
            }
        }
		
		
		/// <summary>
		/// Returns a copy so callers cannot alter the shared list; a type with no entry passes null
		/// to the ArrayList constructor, which throws.
		/// </summary>
		public static ArrayList GetResourceCategoryIndices(int resourceType)
		{
            return new ArrayList((ArrayList)mResourceCategoryIndices[resourceType]);
        }

        #endregion


        /// <summary>
        /// Only PeriodType has predefined values; the shared static array is returned, and null for
        /// every other column.
        /// </summary>
        protected override object[] GetPredefinedValuesInternal(string columnName)
		{
			if (columnName == "PeriodType")
			{
				var result = mPredefinedPeriodTypes;
				return result;
			}
			return null;
		}


        /// <summary>
        /// Picks the enum used for each coded column; columns not listed fall back to the base
        /// lookup.
        /// </summary>
        public override Type GetEnumeration(string columnName)
        {
            if (columnName == "AwardeeDBEType")
            {
                return typeof(MinorityTypes);
            }
            if (columnName == "BillingInfoDriver1" || columnName == "BillingInfoDriver2" || columnName == "BillingInfoDriver3")
            {
                return typeof(BillingInfoDrivers);
            }
            if (columnName == "PeriodTypeId")
            {
                return typeof(Resource.PeriodTypes);
            }
            return base.GetEnumeration(columnName);
        }


		/// <summary>
		/// Creates or updates one labor resource per import entry inside a resource batch with the
		/// job's import flag set. The finally block ends the batch and clears the flag even when an
		/// entry fails.
		/// </summary>
		public void ImportLabor(Job job, ArrayList laborImportInfoList)
		{
			try
			{
				JobFactory.GetFactory().IsImporting = true;
				UserTag cachedTag = null;
				
				ResourceFactory.GetFactory().BeginBatchOperation(job);
				
				foreach (LaborImportInfo laborImportInfo in laborImportInfoList)
				{
					bool creatingNewResource = false;
					LaborResource laborResource = null;
					
					// See if there is already a resrouce there with the same code
					if(job.IsLibraryJob)
					{
						// A library job can hold several resources with the same code, so the
						// first labor resource among them is taken. In other jobs a single lookup
						// is used, and a non-labor match is treated as not found.
						foreach(Resource testResource in GetBusinessObjects(job, "Code", laborImportInfo.Code))
						{
							if(testResource is LaborResource)
							{
								laborResource = (LaborResource)testResource;
								break;
							}
						}
					}
					else
					{
						Resource testResource = (Resource)GetBusinessObject(job, "Code", laborImportInfo.Code);
						if(testResource is LaborResource)
						{
							laborResource = (LaborResource)testResource;
						}
					}
					
					if(laborResource == null)
					{
						creatingNewResource = true;
						
						laborResource = (LaborResource)CreateResource(job, laborImportInfo.Code, (int)FilterableObjectTypes.Labor);
					}
					
					laborResource.Description = laborImportInfo.Description;
					
					// Set up the weights tag
					
					if(laborImportInfo.WeightsTag != null && laborImportInfo.WeightsTag.Length > 0)
					{
						// First, be certain we have a tag
						if(cachedTag == null || cachedTag.Code != laborImportInfo.WeightsTag)
						{
							// Grab a fresh tag to work with
							cachedTag = UserTagFactory.GetFactory().GetUserTag(job, laborImportInfo.WeightsTag, mTableName, "Tag1UID");
							if(cachedTag == null)
							{
								// We need to create a new tag
								cachedTag = UserTagFactory.GetFactory().CreateUserTag(job, "");
								cachedTag.Description = laborImportInfo.WeightsTag;
								Factory factory = FactoryFactory.GetFactory().GetFactory(job, mTableName);
								if(factory != null)
								{
									cachedTag.RegisterUID = factory.UID;
									cachedTag.FieldUID = FieldFactory.GetFactory().GetField(job, factory.UID, "Tag1UID").UID;
								}
								cachedTag.Code = laborImportInfo.WeightsTag;
							}
						}
						
						// Now set the tag on the resource
						laborResource.Tag1UID = cachedTag.UID;
					}
					
					
					// Import the costs
					for(int i = 0; i < laborImportInfo.CategoryValues1.Length; i++)
					{
						double[] wageScales = new double[3];
						
						wageScales[0] = laborImportInfo.CategoryValues1[i];
						wageScales[1] = laborImportInfo.CategoryValues2[i];
						wageScales[2] = laborImportInfo.CategoryValues3[i];
						
						for(int j = 0; j < 3; j++)
						{
							// New resources skip zero values and keep their defaults; existing
							// resources take every value, so an imported zero overwrites a stored
							// cost.
							if(!creatingNewResource || wageScales[j] != 0)
							{
								laborResource.SetUnitCost(j+1, i, wageScales[j]);
							}
						}
					}
				}
			}
			finally
			{
				ResourceFactory.GetFactory().EndBatchOperation(job);
				JobFactory.GetFactory().IsImporting = false;
			}
		}


		/// <summary>
		/// Shallow copy: the list can be changed freely, but its ResourceType objects are shared
		/// with the factory.
		/// </summary>
		public ArrayList GetResourceTypesList()
		{
			return (ArrayList)mResourceTypes.Clone();
		}


        public Hashtable GetResourceTypesMap()
        {
			return (Hashtable)mResourceTypesMap.Clone();
		}
		

		public Filter QuoteableFilter
		{
			get
			{
				// Built once and cached; matches resources of type 1 or 2. A clone is returned so
				// callers cannot alter the cached filter.
				if (mQuoteableFilter == null)
				{
					mQuoteableFilter = new Filter();
					mQuoteableFilter.AddCondition("ResourceType", Condition.OperatorType.OrEqual, 1);
					mQuoteableFilter.AddCondition("ResourceType", Condition.OperatorType.OrEqual, 2);
				}
				return (Filter)mQuoteableFilter.Clone();
			}
		}

		public Filter QuoteGroupFilter
		{
			get
			{
				// Built once and cached; matches rows whose IsUtilizedByResources is true, and
				// each caller gets its own clone.
				if (mQuoteGroupFilter == null)
				{
					mQuoteGroupFilter = new Filter();
					mQuoteGroupFilter.AddCondition("IsUtilizedByResources", Condition.OperatorType.Equal, true);
				}
				
				return (Filter)mQuoteGroupFilter.Clone();
			}
		}
	}
}
