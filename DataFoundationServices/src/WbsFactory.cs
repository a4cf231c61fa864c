/*
 * Singleton factory for WBS records that creates them by code, copies them on insert, hides Cut,
 * and keeps a per-job array of WBS UIDs sorted by code. The array is rebuilt after a job loads and
 * after each batch operation ends. GetWbsUids, GetWbsIndex and GetWbsUID read it under the same
 * lock to map between positions and UIDs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.DataFoundationServices
{

	#region WbsFactory

	public class WbsFactory: BusinessObjectFactory, IMergeableFactory
	{
		public const int MaxNumberOfVisibleColumns = 10;


	#region static methods

		/// <summary>
		/// Created when the class is loaded; Initialize still has to fill it in before use.
		/// </summary>
		private static readonly WbsFactory mInstance = new WbsFactory();

		/// <summary>
		/// Must be called once before working with this object.
		/// </summary>
		public static new void Initialize()
		{
			mInstance.Init(new Wbs(), "Wbses");
		}

		public override Type GetRegisterDialogType()
		{
			if (mRegType == null)
			{
				// Type.GetType returns null rather than throwing when the type or assembly is not
				// found, so a failed lookup is tried again on the next call.
				mRegType = Type.GetType("TalvoNix.CostItemServices.GUI.WbsViewRegisterDialog,PayItemServices");
			}
			return mRegType;
		}

		private Type mRegType;
		#endregion
		
	#region singleton stuff

		/// <summary>
		/// Per-job UIDs in Code order; every read and write goes through a lock on this dictionary.
		/// </summary>
		private Dictionary<Job, Guid[]> mWbsUidsByJob = new Dictionary<Job, Guid[]>();

		/// <summary>
		/// Only called internally in providing singleton access.
		/// </summary>
		private WbsFactory()
		{
		}

		/// <summary>
		/// Returns the one and only this type in existence.
		/// </summary>
		public static WbsFactory GetFactory()
		{
			return mInstance;
		}

		#endregion

		public override bool IsDataCopiedToNewJobs
		{
			get
			{
				return true;
			}
		}

		public override bool HasSecurityFields
		{
			get
			{
				return true;
			}
		}

		public Wbs CreateWbs(Job job, string code)
		{
			return (Wbs)CreateBusinessObject(job, new CreateCommand(job, code), new GetCommand(code));
		}

		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			return this.CreateWbs(job, null);
		}

		public Wbs GetWbs(Job job, Guid UID)
		{
		    return (Wbs)GetBusinessObject(job, UID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new Wbs(job, columnValues, this);
		}

		protected override void VerifyIsActionVisible(Action action, bool isDetail, InterfaceFlags chosenInterface, ref bool isVisible)
		{
			// Visibility: Cut is never available at this level.

			if (action.Identifier == "EditCut")
			{
				isVisible = false;	
			}
		}

		public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			InsertActionFlags result = InsertActionFlags.None;

			// Only a Wbs source may be inserted, and only as a copy; any other source gives None.
			if (source is Wbs)
			{
				result = InsertActionFlags.Copy;
			}

			return result;
		}

		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action,
			Hashtable userResponses)
		{
			object inserted = null;
			ArrayList al = new ArrayList();

			// Both this factory and the WBS detail factory are batched for the whole loop.
			using (new BatchHelper(job, new BusinessObjectFactory[] { this, WbsDetailFactory.GetFactory() }))
			{
				foreach (object obj in objects)
				{
					Wbs wbs = obj as Wbs;

					if (wbs != null)
					{
						// Children are cloned only when the action carries IncludeChildren; a null
						// clone is left out of the result.
						inserted = wbs.CloneTo(job, ((action & InsertActionFlags.IncludeChildren) > 0));
						if (inserted != null)
						{
							al.Add(inserted);
						}
					}
				}
			}
			return al;
		}

		private void RefreshInstances(Job job)
		{
			// e.g. WBS codes B, A, C give the UIDs of A, B, C in that order, so index 0 is the
			// lowest code.
			var uids = GetBusinessObjects(job).Cast<Wbs>().OrderBy(e => e.Code).Select(e => e.UID).ToArray();
			lock (mWbsUidsByJob)
			{
				mWbsUidsByJob[job] = uids;
			}
		}

		public Guid[] GetWbsUids(Job job)
		{
			Guid[] uids = null;
			lock (mWbsUidsByJob)
			{
				mWbsUidsByJob.TryGetValue(job, out uids);
			}
			// Null for a job whose array has not been built yet.
			return uids;
		}

		public int GetWbsIndex(Job job, Guid uid)
		{
			// Stays -1 when the job has no array or the UID is not in it.
			int index = -1;
			lock (mWbsUidsByJob)
			{
                mWbsUidsByJob.TryGetValue(job, out Guid[] uids);
				if (uids != null)
				{
					index = Array.IndexOf(uids, uid);
				}
			}
			return index;
		}

		public Guid GetWbsUID(Job job, int index)
		{
			Guid uid = Guid.Empty;
			lock (mWbsUidsByJob)
			{
                mWbsUidsByJob.TryGetValue(job, out Guid[] uids);
                // An unknown job or an index outside the array, e.g. 3 with three WBS records,
                // leaves the initial Guid.Empty.
                if (uids != null && index >= 0 && index < uids.Length)
				{
					uid = uids[index];
				}
			}
			return uid;
		}

		public override void PostJobLoaded(Job job)
		{
			base.PostJobLoaded(job);

			RefreshInstances(job);
		}

		protected override void EndBatchOperationEx(Job job)
		{
			base.EndBatchOperationEx(job);

			// Rebuilt after the base processing, so the sorted array reflects the records as they
			// stand once the batch is done.
			RefreshInstances(job);
		}

		#region Nested Classes

		protected class GetCommand: GetBusinessObjectCommand
		{
			public GetCommand(string code)
			{
				// Looks the record up by its Code column.
				mColumnValues["Code"] = code;
			}
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			private Job mJob;
			private string mCode;

			public CreateCommand(Job job, string code)
			{
				mJob = job;
				mCode = code;
			}

			protected Job GetJob()
			{
				return mJob;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new Wbs(mJob, (WbsFactory)factory, mCode);
			}
		}
		#endregion
	}
	#endregion
}
