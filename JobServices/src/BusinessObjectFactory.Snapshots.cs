using System;
using System.Collections;

namespace TalvoNix.JobServices
{
	/// <summary>Snapshots of many objects at once, as work on the business-object thread (e.g. a register's Cancel).</summary>
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>Keeps each object's values under the snapshot id at its place.</summary>
		public void StoreSnapshots(ArrayList objects, Guid[] snapshotIds)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				((BusinessObject)objects[i]).StoreSnapshot(snapshotIds[i]);
			}
		}

		/// <summary>Puts each object's values kept under the snapshot id at its place back.</summary>
		public void RestoreSnapshots(Job job, ArrayList objects, Guid[] snapshotIds)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				((BusinessObject)objects[i]).RestoreSnapshot(snapshotIds[i]);
			}
		}

		/// <summary>Drops the snapshots (the changes since they were kept stay).</summary>
		public void RemoveSnapshots(Job job, ArrayList objects, Guid[] snapshotIds)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				((BusinessObject)objects[i]).RemoveSnapshot(snapshotIds[i]);
			}
		}
	}
}
