using System;
using System.Data;
using System.Linq;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A directory account (user or group) that records of a job refer to, e.g. an actual resource.
	/// </summary>
	[Serializable]
	public class UserAccount : BusinessObject
	{
		protected internal UserAccount()
		{
		}

		protected internal UserAccount(Job job, string name, string objectType, Guid objectGuid, string objectSID, UserAccountFactory factory)
			: base(job, factory)
		{
			SetColumnValueDirect("Name", name);
			SetColumnValueDirect("ObjectType", objectType);
			SetSafeDbGuidDirect("ObjectGuid", objectGuid);
			SetColumnValueDirect("ObjectSID", objectSID);
		}

		protected internal UserAccount(Job job, object[] columnValues, UserAccountFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 255, HumanReadableIndex = 0, IsDisplayField = true, IsReadOnly = true)]
		public string Name
		{
			get { return GetColumnString("Name"); }
		}

		[DatabaseColumn("ObjectType", SqlDbType.NVarChar, 50, IsReadOnly = true)]
		public string ObjectType
		{
			get { return GetColumnString("ObjectType"); }
		}

		[DatabaseColumn("ObjectGuid", SqlDbType.UniqueIdentifier, 16, IsReadOnly = true)]
		public Guid ObjectGuid
		{
			get { return GetColumnGuid("ObjectGuid"); }
		}

		[DatabaseColumn("ObjectSID", SqlDbType.NVarChar, 200, IsReadOnly = true, IsUnique = true)]
		public string ObjectSID
		{
			get { return GetColumnString("ObjectSID"); }
		}

		/// <summary>Deletes the account when no record of the job refers to it any more.</summary>
		public void DeleteIfUnused()
		{
			if (IsDeleted || mJob == null)
			{
				return;
			}
			foreach (BusinessObjectRelation relation in Factory.ChildRelations)
			{
				BusinessObjectFactory child = BusinessObjectManager.Instance.GetFactory(relation.ChildTableName);
				if (child != null && child.GetBusinessObjectsCount(mJob, relation.ChildColumnName, UID) > 0)
				{
					return;
				}
			}
			Delete(null, true);
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class UserAccountFactory : BusinessObjectFactory
	{
		private static readonly UserAccountFactory mInstance = new UserAccountFactory();

		private UserAccountFactory()
		{
		}

		public static UserAccountFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new UserAccount(), "UserAccounts");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new UserAccount(job, columnValues, this);
		}

		private class CreateCommand : CreateBusinessObjectCommand
		{
			private readonly Job mJob;
			private readonly string mName;
			private readonly string mObjectType;
			private readonly Guid mObjectGuid;
			private readonly string mObjectSID;

			public CreateCommand(Job job, string name, string objectType, Guid objectGuid, string objectSID)
			{
				mJob = job;
				mName = name;
				mObjectType = objectType;
				mObjectGuid = objectGuid;
				mObjectSID = objectSID;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new UserAccount(mJob, mName, mObjectType, mObjectGuid, mObjectSID, (UserAccountFactory)factory);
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

		/// <summary>The job's account of the directory object; an existing one is returned as it is.</summary>
		public UserAccount CreateUserAccount(Job job, string name, string objectType, Guid objectGuid, string objectSID)
		{
			return (UserAccount)CreateBusinessObject(job, new CreateCommand(job, name, objectType, objectGuid, objectSID), new GetCommand(objectSID));
		}

		public UserAccount GetUserAccount(Job job, Guid uid)
		{
			return (UserAccount)GetBusinessObject(job, uid);
		}

		public UserAccount GetUserAccount(Job job, string objectSID)
		{
			return (UserAccount)GetBusinessObject(job, "ObjectSID", objectSID);
		}
	}
}
