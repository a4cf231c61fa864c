/*
 * Manages a job's resource assemblies through one shared factory instance built on the common
 * business-object factory. It creates assemblies and looks them up by code or UID, and refreshes
 * their unit costs after a job loads. It also decides and carries out inserts of assemblies,
 * members and resources. It watches job updates so that when a job's default maintenance labor
 * assembly code is set but its UID is still empty, a per-job handler waits for assembly updates
 * and re-raises the code change once the UID is known. UpgradeData rewrites saved tables from
 * older versions.
 */
using System;
using System.Data;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.DataAccess;
using System.Collections;
using TalvoNix.UserInterface;
using System.Collections.Generic;
using System.Linq;
using TalvoNix.SecurityServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
	public class ResourceAssemblyFactory : BusinessObjectFactory, IFilterableFactory, IMergeableFactory
	{
		public override Type GetRegisterDialogType()
		{
			return typeof(ResourceAssemblyRegisterDialog);
		}
		
		/// <summary>
		/// Gives the shared instance its prototype object and the "ResourceAssemblies" table name
		/// through the base Init.
		/// </summary>
		public static void Initialize()
		{
			mInstance.Init(new ResourceAssembly(), "ResourceAssemblies");
		}
		
		/// <summary>
		/// The constructor is private and runs only when mInstance is initialized, so the
		/// job-update subscription is made once and stays for the life of the process.
		/// </summary>
		private ResourceAssemblyFactory()
		{
			JobFactory.GetFactory().BusinessObjectsUpdated += new BusinessObjectsUpdatedEventHandler(HandleJobsUpdated);
		}
		
		public static ResourceAssemblyFactory GetFactory()
		{
			return mInstance;
		}
		
		protected override BusinessObjectFactoryActionConsumer CreateActionConsumer()
		{
			return new ResourceAssemblyFactoryActionConsumer(this);
		}
		
		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			// A default assembly goes through the same create path as any other, with an empty
			// code.
			return CreateResourceAssembly(job, "");
		}
		
		public override bool HasSecurityFields
		{
			get
			{
				return true;
			}
		}
		
		public ResourceAssembly CreateResourceAssembly(Job job, string code)
		{
			return (ResourceAssembly)CreateBusinessObject(job, new CreateCommand(job, code), new GetCommand(code));
		}
		
		public ResourceAssembly GetResourceAssembly(Job job, string code)
		{
			return (ResourceAssembly)GetBusinessObject(job, new GetCommand(code));
		}
		
		public ResourceAssembly GetResourceAssembly(Job job, Guid UID)
		{
			return (ResourceAssembly)GetBusinessObject(job, UID);
		}
		
		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new ResourceAssembly(job, columnValues, this);
		}
		
		public override void PostJobLoaded(Job job)
		{
			// All the unit-cost refreshes run inside one batch scope for this factory.
			// base.PostJobLoaded runs only after every assembly has been refreshed.
			using (new BatchHelper(job, this))
			{
				foreach (ResourceAssembly ra in GetBusinessObjects(job))
					ra.RefreshUnitCost();
			}
			
			base.PostJobLoaded(job);
		}
		
		public override void HandlePostJobReady(Job job)
		{
			// The handler is attached before the base ready handling runs.
			AddHandlerForDefaultMaintenenceLaborAssembly(job);
			base.HandlePostJobReady(job);
		}
		
		private void HandleJobsUpdated(BusinessObjectsUpdatedEventArgs args)
		{
			foreach (BusinessObjectUpdatedEventArgs boArgs in args.UpdatedArgsList)
			{
				Job job = (Job)boArgs.UpdatedObject;
				
				// Bid master jobs are skipped. Jobs that are not ready are also skipped here, and
				// they get the handler later through HandlePostJobReady.
				if (job.IsBidMaster || !job.IsJobReady)
					continue;
				
				// If the default maintenance labor assembly has been modified,
				// then there is a good chance that we need to populate it's UID
				if (boArgs.IsChanged("DefaultMaintenanceLaborAssemblyCode"))
					AddHandlerForDefaultMaintenenceLaborAssembly(job);
			}
		}
		
		private void AddHandlerForDefaultMaintenenceLaborAssembly(Job job)
		{
			// The handler only needs to be added once
			if (GetBusinessObjectsUpdatedEventHandler(job) != null)
				return;
			
			if (string.IsNullOrEmpty(job.DefaultMaintenanceLaborAssemblyCode))
				return;
			
			// If the UID is already determined, no need to do anything
			Guid uid = Guid.Empty;
			if (!uid.Equals(job.DefaultMaintenanceLaborAssemblyUID))
				return;
			
			// The handler stays attached until an update finds the code cleared or the UID
			// resolved, or until HandleJobClosing removes it.
			AddBusinessObjectsUpdatedEventHandler(job, HandleResourceAssembliesUpdated);
		}
		
		private void HandleResourceAssembliesUpdated(BusinessObjectsUpdatedEventArgs args)
		{
			// If they cleared the code, then this is no longer needed
			if (string.IsNullOrEmpty(args.Job.DefaultMaintenanceLaborAssemblyCode))
			{
				RemoveBusinessObjectsUpdatedEventHandler(args.Job, HandleResourceAssembliesUpdated);
				return;
			}
			
			Guid uid = args.Job.DefaultMaintenanceLaborAssemblyUID;
			
			// If the uid is not determined yet, there is nothing to do
			Guid emptyUID = Guid.Empty;
			// An empty UID means this round of assembly updates did not resolve it, so the handler
			// stays attached for the next update.
			if (emptyUID.Equals(uid))
				return;
			
			// Update the code field
			args.Job.OnBusinessObjectUpdated("DefaultMaintenanceLaborAssemblyCode", args.Job.DefaultMaintenanceLaborAssemblyCode);
			
			// Remove this handler
			RemoveBusinessObjectsUpdatedEventHandler(args.Job, HandleResourceAssembliesUpdated);
		}
		
		public override void HandleJobClosing(Job job)
		{
			// Detaches the per-job handler on close even when the UID was never resolved.
			RemoveBusinessObjectsUpdatedEventHandler(job, HandleResourceAssembliesUpdated);
			base.HandleJobClosing(job);
		}
		
		public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			// Zero means no action is allowed. It is returned for any pair not matched below, such
			// as a member dropped on a resource, or a resource dropped on something other than an
			// assembly or member.
			InsertActionFlags retVal = 0;
			
			if (source is ResourceAssembly)
			{
				// An assembly from the same job is moved; one from another job is cloned.
				if (((ResourceAssembly)source).JobAttachedTo == job)
					retVal = InsertActionFlags.MoveAllowed;
				else
					retVal = InsertActionFlags.CloneAllowed;
			}
			else if (source is ResourceAssemblyMember)
			{
				if (dest is ResourceAssembly)
				{
					// A member dropped on its own assembly is moved; dropped on a different
					// assembly, it is cloned.
					if (((ResourceAssemblyMember)source).ResourceAssembly != (ResourceAssembly)dest)
						retVal = InsertActionFlags.CloneAllowed;
					else
						retVal = InsertActionFlags.MoveAllowed;
				}
			}
			else if (source is Resource)
			{
				if (dest is ResourceAssembly || dest is ResourceAssemblyMember)
					retVal = InsertActionFlags.InsertAllowed;
			}
			
			return retVal;
		}
		
		protected override bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			try
			{
				// The base check runs first. The member checks below only run if it passes, and
				// every object is still checked after one fails, with the result staying false.
				bool okToPoceed = base.PreInsertBusinessObjects(job, parentObjects, objects, action, userResponses);
				if (okToPoceed)
				{
					ResourceAssemblyMemberFactory raMemberFactory = ResourceAssemblyMemberFactory.GetFactory();
					foreach (object o in objects)
					{
						if (o is ResourceAssembly)
						{
							ResourceAssembly raSource = (ResourceAssembly)o;
							// GetLikeInstance finds the destination job's counterpart. If there is
							// none, this assembly's members are not checked.
							ResourceAssembly raDest = raSource.GetLikeInstance(job, null) as ResourceAssembly;
							if (raDest != null)
							{
								// Each distinct non-null resource used by the source members is
								// checked once, even if several members share it.
								foreach (Resource r in raSource.Members.OfType<ResourceAssemblyMember>().Select(m => m.GetResource()).Where(r => r != null).Distinct())
								{
									Resource destResource = r.GetLikeInstance(job, null) as Resource;
									if (destResource != null && !raMemberFactory.CanCreateAssemblyMember(raDest, destResource, false))
										okToPoceed = false;
								}
							}
						}
						else if (o is ResourceAssemblyMember)
						{
							Resource resource = ((ResourceAssemblyMember)o).GetResource();
							if (resource != null)
								resource = resource.GetLikeInstance(job, null) as Resource;
							
							// Members are checked only against parentObjects[0], cast to an
							// assembly, which matches GetAllowedInsertAction allowing members only
							// onto assemblies.
							if (resource != null && !raMemberFactory.CanCreateAssemblyMember((ResourceAssembly)parentObjects[0], resource, false))
								okToPoceed = false;
						}
						else if (o is Resource)
						{
							// A resource is checked against every parent, and a member parent
							// stands for its owning assembly.
							foreach (object parent in parentObjects)
							{
								ResourceAssembly raDest = null;
								if (parent is ResourceAssembly)
									raDest = (ResourceAssembly)parent;
								else if (parent is ResourceAssemblyMember)
									raDest = ((ResourceAssemblyMember)parent).ResourceAssembly;
								
								if (raDest != null)
								{
									Resource resource = (Resource)o;
									resource = resource.GetLikeInstance(job, null) as Resource;
									if (resource != null && !raMemberFactory.CanCreateAssemblyMember(raDest, resource, false))
										okToPoceed = false;
								}
							}
						}
					}
				}
				
				return okToPoceed;
			}
			catch (BusinessObjectException ex)
			{
				// Any BusinessObjectException ends the check with false. The message is shown only
				// when user interaction is allowed.
				if (UIHelper.IsUserInteractionAllowed)
					ErrorHandler.Instance.ShowError(ex.Message, ex.DetailedMessage);
				
				return false;
			}
		}
		
		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			object retVal = null;
			ArrayList retVals = new ArrayList();
			
			// The progress bar appears only for more than ten objects: eleven shows it, ten does
			// not.
			bool showProgressBar = objects.Count > 10;
			
			if (showProgressBar)
				ProgressBarDialog.Instance.Init(objects.Count, String.Format(UIContent.Reproducing, HumanReadableName));
			
			// The batch covers the member and resource factories, since cloning and inserting
			// create objects through them.
			using (new BatchHelper(job, ResourceAssemblyMemberFactory.GetFactory(), ResourceFactory.GetFactory()))
			{
				foreach (object o in objects)
				{
					if (showProgressBar)
						ProgressBarDialog.Instance.Step(String.Format(UIContent.Reproducing, o.ToString()));
					
					if (o is ResourceAssembly)
					{
						// The result is added to retVals only when the Cloned flag is not set.
						retVal = ((ResourceAssembly)o).CloneTo(job, ((action & InsertActionFlags.Cloned) > 0));
						if (retVal != null && ((action & InsertActionFlags.Cloned) == 0))
							retVals.Add(retVal);
					}
					else if (o is ResourceAssemblyMember)
					{
						bool updateChildren;
						// Member copies are placed under parentObjects[0], which is written into
						// the "ResourceAssemblyUID" column.
						retVal = ((ResourceAssemblyMember)o).CloneTo(job, ((action & InsertActionFlags.Cloned) > 0), out updateChildren, "ResourceAssemblyUID", (ResourceAssembly)parentObjects[0]);
						if (retVal != null && ((action & InsertActionFlags.Cloned) == 0))
							retVals.Add(retVal);
					}
					else if (o is Resource)
					{
						foreach (object parent in parentObjects)
						{
							ResourceAssembly ra = null;
							if (parent is ResourceAssembly)
								ra = (ResourceAssembly)parent;
							else if (parent is ResourceAssemblyMember)
								ra = ((ResourceAssemblyMember)parent).ResourceAssembly;
							
							if (ra != null)
							{
								// Each parent gets its own new member, so one resource dropped on
								// three parents can add three entries.
								ResourceAssemblyMember ram = ra.InsertResource((Resource)o);
								if (ram != null)
									retVals.Add(ram);
							}
						}
					}
				}
				
				if (showProgressBar)
					ProgressBarDialog.Instance.WorkCompleted();
			}
			
			return retVals;
		}
		
		public ArrayList GetBusinessObjects(Job job, FilterableObjectTypes resourceType)
		{
			return GetBusinessObjects(job);
		}
		
		protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
		{
			// Compute the utilization count and hours of each assembly
			// from the crew units of its default members
			if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "10"))
			{
				DataTable raEmplTable = table.DataSet.Tables["ResourceEmployments"];
				DataTable ciTable = table.DataSet.Tables["CostItems"];
				// The Detail cost source is the first row in the cost source table whose
				// Description is "Detail".
				Guid detailUID = (Guid)table.DataSet.Tables[CostSourceFactory.GetFactory().TableName].Select("Description=" + DataAccessManager.PrepForSql("Detail"))[0]["UID"];
				// Maps a cost item UID to its HoursSummary, so each cost item is looked up at most
				// once across all assemblies.
				Dictionary<Guid, double> ciCache = new Dictionary<Guid, double>();
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
						continue;
					
					double utilCount = 0;
					double utilHours = 0;
					
					// Find the default members
					DataRow[] members = raEmplTable.Select(String.Format("ResourceAssemblyUID = {0} AND ResourceUID IS NULL", DataAccessManager.PrepForSql(DataAccessManager.GetSafeDbGuid(row["UID"]))));
					if (members != null && members.Length > 0)
					{
						foreach (DataRow member in members)
						{
							if (member.RowState == DataRowState.Deleted || member.RowState == DataRowState.Detached)
								continue;
							
							// Find the CostItem's CrewUnits
							Guid uid = DataAccessManager.GetSafeDbGuid(member["CostItemUID"]);
							double crewUnits;
							if (!ciCache.TryGetValue(uid, out crewUnits))
							{
								// A cost item counts only if it comes from the Detail source and
								// is not suspended.
								DataRow[] cis = ciTable.Select(String.Format("UID = {0} AND CostSourceUID = {1} AND IsSuspended = false", DataAccessManager.PrepForSql(uid), DataAccessManager.PrepForSql(detailUID)));
								if (cis != null && cis.Length > 0)
								{
									crewUnits = DataAccessManager.GetSafeDbDouble(cis[0]["HoursSummary"]);
									ciCache[uid] = crewUnits;
								}
							}
							
							// A member whose cost item matched nothing adds neither quantity nor
							// hours. For example, default members with quantities 2 and 3, whose
							// cost items have HoursSummary 8 and 4, give UtilizationCount 5 and
							// UtilizationHours 12. Hours are summed per member and are not
							// multiplied by quantity.
							if (ciCache.ContainsKey(uid))
							{
								utilCount += DataAccessManager.GetSafeDbDouble(member["Quantity"]);
								utilHours += crewUnits;
							}
						}
					}
					
					row["UtilizationCount"] = utilCount;
					row["UtilizationHours"] = utilHours;
				}
			}
			
			// This check is separate from the one above, so data older than version 10 gets both
			// upgrades.
			if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "10.2"))
			{
				// Mark all resource assemblies as needing to be refreshed.
				foreach (DataRow row in table.Rows)
				{
					if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
						continue;
					
					row["NeedsRefresh"] = true;
				}
			}
		}
		
		/// <summary>
		/// Created during type initialization, which runs the private constructor and its
		/// job-factory subscription.
		/// </summary>
		private static readonly ResourceAssemblyFactory mInstance = new ResourceAssemblyFactory();
		
		public static readonly string[] ReportTitles = {
		                                               	DefaultFormCaptions.ResourceAssemblyRegisterDialog
		                                               };
		
		protected class GetCommand : BusinessObjectFactory.GetBusinessObjectCommand
		{
			/// <summary>
			/// Lookups made with this command match on the Code column.
			/// </summary>
			public GetCommand(string code)
			{
				mColumnValues["Code"] = code;
			}
		}
		
		protected class CreateCommand : BusinessObjectFactory.CreateBusinessObjectCommand
		{
			private Job mJob;
			private string mCode;
			
			public CreateCommand(Job job, string Code)
			{
				mJob = job;
				mCode = Code;
			}
			
			protected Job GetJob()
			{
				return mJob;
			}
			protected string GetCode()
			{
				return mCode;
			}
			
			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				// The factory argument is cast to ResourceAssemblyFactory, so this command only
				// works with this factory.
				return new ResourceAssembly(mJob, mCode, (ResourceAssemblyFactory)factory);
			}
		}
	}
}
