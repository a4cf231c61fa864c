/*
 * Builds and finds GroupMember business objects through one shared factory. Initialize hands that
 * instance a prototype GroupMember and the name "GroupMembers", and callers reach it through
 * GetFactory. New members come from CreateBusinessObject, whose CreateCommand carries the job into
 * each new GroupMember. Existing members are rebuilt from stored column values or fetched by UID.
 * The factory reports that its data is not copied to new jobs and allows no access control.
 */
using System;

using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;

namespace TalvoNix.ResourceServices
{
	public class GroupMemberFactory : BusinessObjectFactory, IGroupFactory, ILockedFactory, ICloudObsoleteFactory
	{
		private static readonly GroupMemberFactory mInstance = new GroupMemberFactory();

		public static void Initialize()
		{
			mInstance.Init(new GroupMember(), "GroupMembers");
		}

		public override Type GetRegisterDialogType()
		{
			return typeof(StandardRegisterDialog);
		}

		protected GroupMemberFactory()
		{
		}

		public static GroupMemberFactory GetFactory()
		{
			return mInstance;
		}

		public override bool IsDataCopiedToNewJobs => false;

		public override bool IsAccessControlAllowed => false;

		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			return CreateGroupMember(job);
		}

		public GroupMember CreateGroupMember(Job job)
		{
			// The cast holds because CreateCommand.NewBusinessObject builds a GroupMember.
			return (GroupMember)CreateBusinessObject(job,
				new CreateCommand(job), new GetCommand());
		}

		public GroupMember GetGroupMember(Job job, Guid UID)
		{
			return (GroupMember)GetBusinessObject(job, UID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job,
			object[] columnValues)
		{
			return new GroupMember(job, columnValues, this);
		}

		protected class GetCommand : GetBusinessObjectCommand
		{
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			private readonly Job mJob;

			public CreateCommand(Job job)
			{
				mJob = job;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new GroupMember(mJob, (GroupMemberFactory)factory);
			}

			public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
			{
				// Returning null supplies no already-exists message for group members.
				return null;
			}
		}
	}
}
