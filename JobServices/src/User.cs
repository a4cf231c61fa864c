using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.ActiveDirectoryServices;
using TalvoNix.NetworkServices.Common;

namespace TalvoNix.JobServices
{
	/// <summary>A directory user (or group) allowed to open a job whose access is restricted (Job.RestrictAccess).</summary>
	[Serializable]
	public class User : BusinessObject
	{
		protected internal User()
		{
		}

		protected internal User(Job job, DirectoryEntryInfo entry, UserFactory factory)
			: base(job, factory)
		{
			SetColumnValueDirect("Name", entry.Name);
			SetColumnValueDirect("ObjectSID", entry.ObjectSID);
			SetColumnValueDirect("IsLocalAccount", entry.IsLocalAccount);
		}

		protected internal User(Job job, object[] columnValues, UserFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 255, HumanReadableIndex = 0, IsDisplayField = true, IsReadOnly = true)]
		public string Name
		{
			get { return GetColumnString("Name"); }
		}

		[DatabaseColumn("ObjectSID", SqlDbType.NVarChar, 200, IsReadOnly = true, IsUnique = true)]
		public string ObjectSID
		{
			get { return GetColumnString("ObjectSID"); }
		}

		[DatabaseColumn("IsLocalAccount", SqlDbType.Bit, 1, IsReadOnly = true)]
		public bool IsLocalAccount
		{
			get { return GetColumnBool("IsLocalAccount"); }
		}

		/// <summary>The directory entry of the user.</summary>
		public DirectoryEntryInfo GetDirectoryEntryInfo()
		{
			return new DirectoryEntryInfo(Name, ObjectSID, IsLocalAccount);
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class UserFactory : BusinessObjectFactory
	{
		private static readonly UserFactory mInstance = new UserFactory();

		private UserFactory()
		{
		}

		public static UserFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new User(), "Users");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new User(job, columnValues, this);
		}

		private class CreateCommand : CreateBusinessObjectCommand
		{
			private readonly Job mJob;
			private readonly DirectoryEntryInfo mEntry;

			public CreateCommand(Job job, DirectoryEntryInfo entry)
			{
				mJob = job;
				mEntry = entry;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new User(mJob, mEntry, (UserFactory)factory);
			}

			public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
			{
				return null;
			}
		}

		private class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(string objectSID)
			{
				mColumnValues["ObjectSID"] = objectSID;
			}
		}

		/// <summary>
		/// Allows the users to open the job, and the current user with them (so the one who restricts
		/// the job keeps access to it). Gives the request that takes the addition back.
		/// </summary>
		public IRequest AddUsers(Job job, DirectoryEntryInfo[] users, DirectoryEntryInfo currentUser)
		{
			List<DirectoryEntryInfo> entries = new List<DirectoryEntryInfo>(users);
			if (currentUser != null && !entries.Any(e => e.ObjectSID == currentUser.ObjectSID))
			{
				entries.Add(currentUser);
			}
			DirectoryEntryInfo[] added = AddUsersCore(job, entries.ToArray());
			return BusinessObjectRequestManager.CreateWorkRequest(new[] { job }, new[] { job }, this, "RemoveUsersCore", false, true, false, false, "Undo Add Users", job, added);
		}

		/// <summary>
		/// Takes the users' access to the job away, except the current user's. Gives the request that
		/// takes the removal back.
		/// </summary>
		public IRequest RemoveUsers(Job job, DirectoryEntryInfo[] users, DirectoryEntryInfo currentUser)
		{
			DirectoryEntryInfo[] removed = RemoveUsersCore(job, users.Where(e => currentUser == null || e.ObjectSID != currentUser.ObjectSID).ToArray());
			return BusinessObjectRequestManager.CreateWorkRequest(new[] { job }, new[] { job }, this, "AddUsersCore", false, true, false, false, "Undo Remove Users", job, removed);
		}

		/// <summary>Adds the users the job does not hold yet; gives those added.</summary>
		private DirectoryEntryInfo[] AddUsersCore(Job job, DirectoryEntryInfo[] users)
		{
			List<DirectoryEntryInfo> added = new List<DirectoryEntryInfo>();
			using (new BatchHelper(job, this))
			{
				foreach (DirectoryEntryInfo entry in users)
				{
					if (GetBusinessObject(job, "ObjectSID", entry.ObjectSID) == null)
					{
						CreateBusinessObject(job, new CreateCommand(job, entry), new GetCommand(entry.ObjectSID));
						added.Add(entry);
					}
				}
			}
			return added.ToArray();
		}

		/// <summary>Deletes the job's users of the entries; gives those deleted.</summary>
		private DirectoryEntryInfo[] RemoveUsersCore(Job job, DirectoryEntryInfo[] users)
		{
			List<DirectoryEntryInfo> removed = new List<DirectoryEntryInfo>();
			using (new BatchHelper(job, this))
			{
				foreach (DirectoryEntryInfo entry in users)
				{
					User user = (User)GetBusinessObject(job, "ObjectSID", entry.ObjectSID);
					if (user != null && !user.IsDeleted)
					{
						user.Delete(this, true);
						removed.Add(entry);
					}
				}
			}
			return removed.ToArray();
		}
	}
}
