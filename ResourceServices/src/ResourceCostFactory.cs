/*
 * Provides the single shared factory for resource cost business objects in the ResourceCosts
 * table, looked up by resource UID and wage scale. Initialize must run before the factory is used:
 * it binds the instance to its table, sets up fast lookups and subscribes to cost category loads
 * so that column captions are refreshed from the category list. Creation pairs a CreateCommand
 * that builds the object with a GetCommand holding its key values, while insert checks and inserts
 * are passed to the resource factory. Upgrade hooks shift unit cost columns in older data and
 * choose where a stored unit of measure is read from.
 */
using System;
using System.Collections;
using System.Data;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using DevExpress.XtraGrid.Views.Grid;
using TalvoNix.UtilityServices;
using DevExpress.XtraGrid.Columns;
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;
using Configuration = TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
	public class ResourceCostFactory : BusinessObjectFactory, ILockedFactory
	{
		/// <summary>
		/// The constructor is private, so the only instance is mInstance, reached through
		/// GetFactory.
		/// </summary>
		private ResourceCostFactory() {}

		private static readonly ResourceCostFactory mInstance = new ResourceCostFactory();

		/// <summary>
		/// Defaults to false and is only read or written through GetLikeInstanceEnabled.
		/// </summary>
		private bool mGetLikeInstanceEnabled = false;

		public static void Initialize()
		{
			mInstance.Init(new ResourceCost(), "ResourceCosts");

			// Registers ResourceUID as a fast lookup column, then adds WageScale and ResourceUID
			// as lookup sort columns, each tied to ResourceUID.
			mInstance.AddFastLookup(mInstance.GetColumnInfo("ResourceUID"));
			mInstance.AddFastLookupSortColumn(mInstance.GetColumnInfo("WageScale"), new string[] { "ResourceUID" });
			mInstance.AddFastLookupSortColumn(mInstance.GetColumnInfo("ResourceUID"), new string[] { "ResourceUID" });

			// make this factory listen to "job cost categories changed" events
			CostCategoryManager.CostCategoriesLoaded += new EventHandler(HandleJobCostCategoriesLoaded);
		}

		public override Type GetRegisterDialogType()
		{
			return typeof(GUI.ResourceCostRegisterDialog);
		}

		public static ResourceCostFactory GetFactory()
		{
			return mInstance;
		}

		/// <summary>
		/// Holds the key column values for the object being created. With no resource, only
		/// WageScale is set and the scale argument is ignored.
		/// </summary>
		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(Resource resource, int scale)
			{
				if (resource == null)
				{
					mColumnValues["WageScale"] = 666; // our clone key value
				}
				else
				{
					mColumnValues["ResourceUID"] = resource.UID;
					mColumnValues["WageScale"] = scale;
				}
			}
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			public CreateCommand(Job job, Resource resource, int scale)
			{
				mJob = job;
				mResource = resource;
				mScale = scale;
			}

			protected Job GetJob()
			{
				return mJob;
			}

			/// <summary>
			/// A null resource yields a ResourceCost built only from the job and factory; otherwise
			/// the resource and scale are passed in as well.
			/// </summary>
			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return mResource == null ? new ResourceCost(mJob, (ResourceCostFactory) factory) : new ResourceCost(mJob, mResource, mScale, (ResourceCostFactory) factory);
			}

			private Job mJob;
			private Resource mResource;
			private int mScale;
		}

		public override bool AutoPopulateRegisterColumns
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

		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			return CreateResourceCost(job);
		}

		public ResourceCost CreateResourceCost(Job job)
		{
			// Default creation passes no resource, so both commands take their null-resource paths
			// and the scale of 1 is never used.
			return (ResourceCost) CreateBusinessObject(job, new CreateCommand(job, null, 1), new GetCommand(null, 1));
		}

		public ResourceCost CreateResourceCost(Job job, Resource resource, int scale)
		{
			return (ResourceCost) CreateBusinessObject(job, new CreateCommand(job, resource, scale), new GetCommand(resource, scale));
		}

		public ResourceCost GetResourceCost(Job job, Resource resource, int scale)
		{
			ArrayList rcl = GetResourceCosts(job, resource);
			ResourceCost rc = null;

			// Treats scale as a 1-based position in the resource's cost list, so scale 2 returns
			// element 1. A null list or a scale above the count gives null.
			if (rcl != null && scale <= rcl.Count)
			{
				rc = (ResourceCost) rcl[scale - 1];
			}

			return rc;
		}

		public ResourceCost GetResourceCost(Job job, Guid UID)
		{
			return (ResourceCost) GetBusinessObject(job, UID);
		}

		public ArrayList GetResourceCosts(Job job, Resource resource)
		{
			// The resource must not be null, because its UID is read directly.
			return GetBusinessObjects(job, "ResourceUID", resource.UID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new ResourceCost(job, columnValues, this);
		}

		public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			// Both the insert check and the insert itself go to the resource factory;
			// userResponses is not passed on, and the final argument is false.
			return ResourceFactory.GetFactory().GetAllowedInsertAction(job, source, dest);
		}

		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects,
			ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			return ResourceFactory.GetFactory().InsertBusinessObjects(job, parentObjects, objects, action, false);
		}

		public override string ToString()
		{
			return "Resource Cost";
		}

		#region ILockedFactory Members

		protected internal bool GetLikeInstanceEnabled
		{
			get { return mGetLikeInstanceEnabled; }
			set { mGetLikeInstanceEnabled = value; }
		}

		#endregion

		// Added due to changed job cost categories
		private static void HandleJobCostCategoriesLoaded(object sender, EventArgs e)
		{
			// After the categories load, grid captions are reloaded, and the new captions then
			// come from GetCaption.
			GetFactory().ReloadCaptions();		}

		public override string GetCaption(Job job, string baseColumnName, int index)
		{
			// A column whose index falls within the loaded category count takes that category's
			// caption; any other keeps the base name. With 3 categories, index 2 uses category 2
			// and index 3 falls back to the base name.
			return (index < CostCategoryManager.NumberOfCostCategories) 
				? CostCategoryManager.GetCostCategory(index).Caption 
				: baseColumnName;
		}

		protected override IList<GridViewEx> GetGridViewsToReloadCaptions(GridControlEx grid)
		{
			IList<GridViewEx> views = base.GetGridViewsToReloadCaptions(grid);
			// Used only when the base finds no views. The primary view is added if its data
			// source, directly or through a DataView, is a table named ResourceUtilization.
			if (views.Count == 0)
			{
				DataTable table = grid.PrimaryView.DataSource as DataTable;
				if (table == null && grid.PrimaryView.DataSource is DataView)
				{
					table = ((DataView) grid.PrimaryView.DataSource).Table;
				}
				if (table != null && table.TableName == "ResourceUtilization")
				{
					views.Add(grid.PrimaryView);
				}
			}
			return views;
		}
		
		protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
		{
			DataSet ds = table.DataSet;

			// Applies only to data older than 2003.2 for jobs flagged as needing the supplies
			// costs shuffle.
			if(Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2003.2") && job.NeedsSuppliesCostsShuffle)
			{
				DataTable resources = ds.Tables[ResourceFactory.GetFactory().TableName];

				table.BeginLoadData();

				foreach(DataRow row in table.Rows)
				{
					// Finds the owning resource row by UID; cost rows with no matching resource
					// are left unchanged.
					DataRow[] resourceRows = resources.Select("UID='" + row["ResourceUID"] + "'");

					if(resourceRows.Length > 0)
					{
						int resourceType = DataAccessManager.GetSafeDbInt(resourceRows[0]["ResourceType"]);

						if(resourceType == 4)
						{
							// Loops downward so that each source column is read before it is
							// overwritten: @108 takes the old @106, and so on down to @4 taking
							// the old @2.
							for(int colNum = 108; colNum > 3; colNum--)
							{
								row["_UnitCost@" + colNum] = row["_UnitCost@" + (colNum - 2).ToString()];
							}
						}
						else if(resourceType == 1 || resourceType == 5 || resourceType == 3 ||
							resourceType == 6 || resourceType == 7)
						{
							// Moves @75 through @106 up by two into @77 through @108, then clears
							// the two vacated columns.
							for(int colNum = 108; colNum >= 77; colNum--)
							{
								row["_UnitCost@" + colNum] = row["_UnitCost@" + (colNum - 2).ToString()];
							}

							row["_UnitCost@75"] = 0.0;
							row["_UnitCost@76"] = 0.0; 
						}
					}
				}

				table.EndLoadData();
			}
		}

		protected override BusinessObjectFactory GetUnitOfMeasureProviderFactory(string originalVersionNumber, string columnName)
		{
			// Data older than 2003.2.1, or data not needing the unit of measure upgrade, reads
			// units from the resource factory; all other data reads them from this factory.
			return Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2003.2.1")
				|| !NeedsUnitOfMeasureUpgrade(originalVersionNumber)
				? ResourceFactory.GetFactory()
				: (BusinessObjectFactory) this;
		}

		protected override Guid GetStoredUnitOfMeasureUID(DataTable table, DataRow row, string originalVersionNumber, string columnName)
		{
			Guid rcUom = Guid.Empty;
			// Reads this table's own column only when this factory is the provider. An empty
			// result, including the case where it is not the provider, falls back to the linked
			// resource row through ResourceUID.
			if (GetUnitOfMeasureProviderFactory(originalVersionNumber, columnName) == this)
			{
				rcUom = base.GetStoredUnitOfMeasureUID(table, row, originalVersionNumber, columnName);
			}
			if (rcUom == Guid.Empty)
			{
				rcUom = base.GetStoredUnitOfMeasureUID(ResourceFactory.GetFactory(), "ResourceUID", row, originalVersionNumber);
			}
			return rcUom;
		}
	}
}
