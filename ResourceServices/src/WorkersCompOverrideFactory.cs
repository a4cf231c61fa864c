using System;
using System.Collections;
using TalvoNix.CommonStrings;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// One factory for all jobs. It caches each job's area UIDs sorted by Description; that order
	/// defines what every "_Rate@n" index means.
	/// </summary>
	public class WorkersCompOverrideFactory : BusinessObjectFactory, IMergeableFactory
	{
		private static readonly WorkersCompOverrideFactory mInstance = new WorkersCompOverrideFactory();

		//This table (and event handler/delegate in the factory) are used to listen for geographic areas being added or deleted from the Job
		//The bare minimum information is used because only the registercontroller uses it.
		private Hashtable mGeographicAreaUidsByJob = new Hashtable();
		private BusinessObjectFactory.BusinessObjectsChangedEventHandler mGeographicAreasChangedHandler;

		public static void Initialize()
		{
			mInstance.Init(new WorkersCompOverride(), "WorkersCompOverrides");
		}

		private WorkersCompOverrideFactory() : base() {}

		public static WorkersCompOverrideFactory GetFactory() {return mInstance;}

		public override Type GetRegisterDialogType()
		{
			return typeof (StandardRegisterDialog);
		}

		public override Type GetRegisterDialogTypeForEditing()
		{
			return Type.GetType("TalvoNix.MainInterface.GUI.FoundationDataDialog, " +
				Tokens.FoldersAndFiles.EstimateAssemblyName);
		}

		public override bool AutoPopulateRegisterColumns
		{
			get {return false;}
		}

		public override bool IsDataCopiedToNewJobs
		{
			get { return true; }
		}

		public override void HandleJobClosing(Job job)
		{
			//Whenever a Job is going away, stop listening to its geographic areas and forget its cached list.
			GeographicAreaFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, mGeographicAreasChangedHandler);
			mGeographicAreaUidsByJob.Remove(job);
			base.HandleJobClosing (job);
		}

		public override void PostJobLoaded(Job job)
		{
			base.PostJobLoaded(job);

			// The cache must be filled before any GetGeographicAreaUID call; that method
			// dereferences the cached list without a null check.
			RefreshInstances(job);

			if (mGeographicAreasChangedHandler == null)
			{
				mGeographicAreasChangedHandler = new BusinessObjectFactory.BusinessObjectsChangedEventHandler(this.HandleGeographicAreasChanged);
			}
			GeographicAreaFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, mGeographicAreasChangedHandler);
		}

		public override void Merge(Job sourceJob, Job destinationJob)
		{
			base.CloneTo(sourceJob, destinationJob, false, false);
		}

		/// <summary>
		/// Refreshes the destination job's area cache and value rows before any override is cloned
		/// in, so indexes resolve against current areas.
		/// </summary>
		protected override void BeginCloneTo(Job sourceJob, Job destinationJob, bool bareBones, bool overwrite)
		{
			//This is to update the geographic area list of the destination job before anything is cloned into it.
			RefreshInstances(destinationJob);
		}

		/// <summary>
		/// RefreshInstances is called after load, when a Geographic Area is added or deleted,
		///		It synchronizes the work comp overrides to the geographic areas, adding/deleting comps as needed
		/// </summary>
		/// <param name="job"></param>
		private void RefreshInstances(Job job)
		{
			// Sort the Geographic Areas alphabetically, so that we can present the Worker Comp Override dialog boxes showing
			// the Geographic Areas in alphabetical order
			ArrayList geographicAreasForJob = GeographicAreaFactory.GetFactory().GetBusinessObjects(job);
			geographicAreasForJob.Sort(new BusinessObjectFieldComparer(new string[] { "Description" }));

			ArrayList updatedGeographicAreaUids = new ArrayList(geographicAreasForJob.Count);
			foreach (GeographicArea g in geographicAreasForJob)
			{
				updatedGeographicAreaUids.Add(g.UID);
			}

			// The cache is shared between threads; a copy is stored so later changes to the local
			// list do not leak into it.
			lock (mGeographicAreaUidsByJob)
			{
				// Update the reference for this job
				mGeographicAreaUidsByJob[job] = new ArrayList(updatedGeographicAreaUids);
			}

			ArrayList wcis = GetBusinessObjects(job);
			// With no overrides there are no value rows to sync; only the cache above is updated.
			if (wcis.Count > 0) //do nothing to columns with no data.
			{
				BeginBatchOperation(job);
				// The first override stands in for all of them: the areas it knows decide what is
				// deleted and created for every override. This assumes all overrides hold value
				// rows for the same set of areas.
				WorkersCompOverride wci = (WorkersCompOverride)wcis[0];	//we only need one of them - we are going to iterate through all of them

				//create list of geographic areas known by comps!
				ArrayList knownUIDs = new ArrayList();
				foreach (WorkersCompValue wcv in WorkersCompValueFactory.GetFactory().GetBusinessObjects(job, "WorkersCompOverrideUID", wci.UID))
				{
					knownUIDs.Add(wcv.GeographicAreaUID);
				}

				//now determine which ones to delete
				ArrayList deleteUIDs = new ArrayList();
				foreach (Guid uid in knownUIDs)
				{
					if (updatedGeographicAreaUids.IndexOf(uid) < 0)
					{
						deleteUIDs.Add(uid);
					}
				}

				//now determine which ones to create
				ArrayList createUIDs = new ArrayList();
				foreach (Guid uid in updatedGeographicAreaUids)
				{
					if (knownUIDs.IndexOf(uid) < 0)
					{
						createUIDs.Add(uid);
					}
				}

                WorkersCompValueFactory.GetFactory().BeginBatchOperation(job);
                //Foreach WCI, delete the appropriate WCVs using the arraylist, then create using that arraylist

                foreach (WorkersCompOverride workCompOverride in wcis)
                {
                    foreach (Guid uid in deleteUIDs)
                    {
                        WorkersCompValue workersCompOverrideValue = WorkersCompValueFactory.GetFactory().GetWorkersCompValue(job, uid, workCompOverride.UID);
                        if (workersCompOverrideValue != null)
                            workersCompOverrideValue.Delete();
                    }

                    //create the value!
                    foreach (Guid uid in createUIDs)
                    {
                        // Creation is not guarded by a lookup, so if an override already has a row
                        // for this area it gets a second one; CreateCommand always makes a new
                        // row.
                        WorkersCompValueFactory.GetFactory().CreateWorkersCompValue(job, uid, workCompOverride.UID);
                    }
                }

				WorkersCompValueFactory.GetFactory().EndBatchOperation(job);
				EndBatchOperation(job);
			}
		}

		/// <summary>
		/// This method returns an ArrayList of UIDs. Each UID is for one geographic area.
		/// </summary>
		public ArrayList GetGeographicAreaUids(Job job)
		{
			ArrayList areawcguids = null;
			lock (mGeographicAreaUidsByJob)
			{
				areawcguids = (ArrayList)mGeographicAreaUidsByJob[job];
				if (areawcguids != null)
				{
					// Callers get a read-only wrapper over the live cached list, not a copy.
					areawcguids = ArrayList.ReadOnly(areawcguids);	// prevent callers from touching the underlying list
				}
			}
			return areawcguids;
		}

		public int GetGeographicAreaIndex(Job job, Guid uid)
		{
			int index = -1;
			lock (mGeographicAreaUidsByJob)
			{
				ArrayList areawcguids = (ArrayList)mGeographicAreaUidsByJob[job];
				if (areawcguids != null)
				{
					index = areawcguids.IndexOf(uid);
				}
			}
			return index;
		}

		public Guid GetGeographicAreaUID(Job job, int index)
		{
			Guid uid = Guid.Empty;
			lock (mGeographicAreaUidsByJob)
			{
				ArrayList areawcguids = (ArrayList)mGeographicAreaUidsByJob[job];
				// If we don't find a match we should have already created it by this point.
				if (index < areawcguids.Count)
				{
					uid = (Guid)areawcguids[index];
				}
			}
			return uid;
		}

		private void HandleGeographicAreasChanged(BusinessObjectsChangedEventArgs args)
		{
			RefreshInstances(args.Job);
		}
		
		public override ArrayList GetDependentObjects(Job job, string columnName, BusinessObject parentObject)
		{
			ArrayList al = base.GetDependentObjects (job, columnName, parentObject);
			// Only dependencies on a geographic area are filtered here.
			if (al.Count > 0 && parentObject is GeographicArea)
			{
				int index;
				string baseColumnName = GetBaseColumnName(columnName, out index);
				//If this is a rate reference and the rate is zero, don't show it as a dependency.
				if (index >= 0 && baseColumnName == "GeographicAreaUID")
				{
					ArrayList newList = new ArrayList(al);
					for (int i = 0; i < newList.Count; i++)
					{
						// Overrides with a zero rate in that area are dropped from the dependency
						// list. The i-- re-checks the item that moved into the removed slot.
						if (((WorkersCompOverride)newList[i]).GetRate(index) == 0)
						{
							newList.RemoveAt(i--);
						}
					}
					//Sort on Description
					newList.Sort(new BusinessObjectFieldComparer(new string[] { "Description" }));
					return ArrayList.ReadOnly(newList);
				}
			}
			return al;
		}

		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{ 
			return CreateWorkersCompOverride(job, string.Empty);
		}

		public WorkersCompOverride CreateWorkersCompOverride(Job job, string description)
		{
			return (WorkersCompOverride) CreateBusinessObject(job,
				new CreateCommand(job, description),
				new GetCommand(description));
		}

		public WorkersCompOverride GetWorkersCompOverride(Job job, string description)
		{
			return (WorkersCompOverride)base.GetBusinessObject(job, "Description", description);
		}

		public WorkersCompOverride GetWorkersCompOverride(Job job, Guid UID)
		{
			return (WorkersCompOverride) base.GetBusinessObject(job, UID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new WorkersCompOverride(job, columnValues, this);
		}

		public override string GetCaption(Job job, string baseColumnName, int index)
		{
			string caption = null;
			// Only rate columns with a valid index get the area name in their caption; an index
			// with no cached area or no matching area gives a null caption.
			if (job != null && baseColumnName == "Rate" && index >= 0)
			{
				ArrayList uids = GetGeographicAreaUids(job);
				if (uids != null && index < uids.Count)
				{
					GeographicArea ga = GeographicAreaFactory.GetFactory().GetGeographicArea(job, (Guid)uids[index]);
					if (ga != null)
					{
						caption = string.Format(UIContent.WorkersCompOverrideColumnPercent, ga.Description);
					}
				}
			}
			else
			{
				caption = base.GetCaption(job, baseColumnName, index);
			}
			
			return caption;
		}

		public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			InsertActionFlags retval = InsertActionFlags.None;

			WorkersCompOverride sourceObject = source as WorkersCompOverride;
			if (sourceObject != null)
			{
				// Inside the same job the clone keeps the GUID match; across jobs it does not.
				if (sourceObject.JobAttachedTo == job)
				{
					retval = InsertActionFlags.CloneWithGuidMatch;
				}
				else
				{
					retval = InsertActionFlags.CloneWithoutGuidMatch;
				}
			}			

			return retval;
		}

		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			object retval = null;
			ArrayList retvals = new ArrayList();
			BeginBatchOperation(job);
			foreach (object o in objects)
			{
				if (o is WorkersCompOverride)
				{	//objects are -the source objects-			
					// Each source object clones itself, and on a move it also deletes itself. Null
					// results are left out of the list returned.
					retval = ((WorkersCompOverride)o).CloneTo(job, (InsertActionFlags.Move == (InsertActionFlags.Move & action)));
					if (retval != null) retvals.Add(retval);
				}
			}
			EndBatchOperation(job);
			return retvals;
		}

		private class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(string description) : base()
			{
				mColumnValues["Description"] = description;
			}
		}

		private class CreateCommand : CreateBusinessObjectCommand
		{
			private Job mJob;
			private string mDescription;

			public CreateCommand(Job job, string description) : base()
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
				return new WorkersCompOverride(mJob, mDescription, (WorkersCompOverrideFactory)factory);
			}
		}

		public override string ToString()
		{
			return "Worker's Comp Override";
		}
	}
}
