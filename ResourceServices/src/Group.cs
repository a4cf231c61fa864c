/*
 * Defines a read-only group record and its singleton factory, which reads groups by UID and
 * flattens nested membership into lists of active actual resources. Group reads and writes its
 * columns through the base column accessors. The factory builds a Group from stored column values
 * in CreateExistingBusinessObject, or a new one in CreateGroup, which pairs a create command with
 * an empty get command. GetGroupMembers reads GroupMember rows by parent group UID and resolves
 * each actual resource or nested group. For nested groups it recurses with a fresh table and
 * copies the result under the caller's own key.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Collections;

using TalvoNix.UtilityServices;

using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.CommonStrings;
using TalvoNix.JobServices;
using TalvoNix.DataAccess;
using TalvoNix.UtilityServices.Configuration;


namespace TalvoNix.ResourceServices
{
    /// <summary>
    /// A read-only resource group with an ID, description, leader and display attributes. Its
    /// members are GroupMember rows.
    /// </summary>
    [Serializable]
    public class Group : BusinessObject
    {
        public const string kID = "ID";
        public const string kLeaderUID = "LeaderUID";
        public const string kLeaderID = "LeaderID";
        public const string kColor = "Color";
        public const string kIcon = "Icon";
        public const string kResourceUID = "ResourceUID";

        #region Constructors

        protected internal Group()
        {
        }

        protected internal Group(Job job, GroupFactory factory)
            : base(job, factory)
        {
        }

        protected internal Group(Job job, object[] columnValues, GroupFactory factory)
            : base(job, columnValues, factory)
        {
        }

        #endregion //Constructors

        public override Type GetRecordDialogType()
        {
            // No record dialog type is given for a single group. The register dialog comes from
            // the factory's GetRegisterDialogType instead.
            return null;
        }

        #region Properties

        [DatabaseColumn(kID, SqlDbType.NVarChar, 30, HumanReadableIndex = 1,
         IsDisplayField = true, IsReadOnly = true)]
        public string ID
        {
            get { return GetColumnString(kID); }
            set { SetColumnValueDirect(kID, value); }
        }

        [DatabaseColumn(kDescription, SqlDbType.NVarChar, 400, HumanReadableIndex = 2, IsReadOnly = true
        )]
        public string Description
        {
            get { return GetColumnString(kDescription); }
            set { SetColumnValueDirect(kDescription, value); }
        }

        [DatabaseColumn(kLeaderUID, SqlDbType.UniqueIdentifier, 3, FactoryName = ActualResourceFactory.kFactoryName, HumanReadableIndex = 4, IsReadOnly = true)]
        public Guid LeaderUID
        {
            get { return GetColumnGuid(kLeaderUID); }
            set { SetSafeDbGuidDirect(kLeaderUID, value); }
        }

        [DatabaseColumn(kLeaderID, SqlDbType.NVarChar, 50, IsReadOnly = true)]
        public string LeaderID
        {
            get { return GetColumnString(kLeaderID); }
            set { SetColumnValueDirect(kLeaderID, value); }
        }

        /// <summary>
        /// The column name is written as a literal here, and the property has a getter only, so
        /// code outside the base column methods can only read it.
        /// </summary>
        [DatabaseColumn("DisplayStyleUID", SqlDbType.UniqueIdentifier, 3, IsReadOnly = true)]
        public Guid DisplayStyleUID
        {
            get { return GetColumnGuid("DisplayStyleUID"); }
        }

        /// <summary>
        /// Color and Icon are plain integers read straight from their columns, with no setter on
        /// this class.
        /// </summary>
        [DatabaseColumn(kColor, SqlDbType.Int, 4, IsReadOnly = true)]
        public int Color
        {
            get { return GetColumnInt(kColor); }
        }

        [DatabaseColumn(kIcon, SqlDbType.Int, 4, IsReadOnly = true)]
        public int Icon
        {
            get { return GetColumnInt(kIcon); }
        }

        /// <summary>
        /// Not a database column. It exposes the group's own UID under the resource UID column
        /// name.
        /// </summary>
        [DatabaseColumn(kResourceUID, SqlDbType.UniqueIdentifier, 3, IsDatabaseColumn = false)]
        public Guid ResourceUID
        {
            get { return UID; }
        }

        #endregion // Properties
    }

    /// <summary>
    /// Singleton factory for groups. Groups are not copied to new jobs and allow no access control.
    /// </summary>
    public class GroupFactory : BusinessObjectFactory, IGroupFactory, ILockedFactory, ICloudObsoleteFactory
    {
        /// <summary>
        /// Column attributes use this string as FactoryName to link to groups, as GroupMember's
        /// ParentGroupUID and GroupUID columns do.
        /// </summary>
        public const string kFactoryName = "TalvoNix.ResourceServices.GroupFactory";

        #region Constructors and Initialization

        public static void Initialize()
        {
            // Registers the singleton with a prototype Group under the name "Groups".
            mInstance.Init(new Group(), "Groups");

        }

        public override Type GetRegisterDialogType()
        {
            return typeof(JobServices.GUI.StandardRegisterDialog);
        }

        protected GroupFactory()
        {
        }

        /// <summary>
        /// The single instance is built during type initialization. Every caller reaches it through
        /// GetFactory.
        /// </summary>
        private static readonly GroupFactory mInstance = new GroupFactory();

        public static GroupFactory GetFactory()
        {
            return mInstance;
        }

        public override bool IsDataCopiedToNewJobs
        {
            get { return false; }
        }

        public override bool IsAccessControlAllowed
        {
            get { return false; }
        }
        #endregion // Constructors and Initialization


        #region CreateObject methods

        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            // The default group goes through CreateGroup, so it is created like any other group,
            // with no key to match against.
            return CreateGroup(job);
        }

        protected class CreateCommand : CreateBusinessObjectCommand
        {
            /// <summary>
            /// The job is captured here so that NewBusinessObject later builds the group in the job
            /// it was created for.
            /// </summary>
            private Job mJob;

            public CreateCommand(Job job)
            {
                mJob = job;
            }
            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                return new Group(mJob, (GroupFactory)factory);
            }

            /// <summary>
            /// Returning null gives no already-exists message when a group is created.
            /// </summary>
            public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
            {
                return null;
            }
        }

        /// <summary>
        /// An empty get command, so creation does not look up an existing group by any key.
        /// </summary>
        protected class GetCommand : GetBusinessObjectCommand
        {
            public GetCommand()
            {
            }
        }

        public Group CreateGroup(Job job)
        {
            return (Group)CreateBusinessObject(job, new CreateCommand(job), new GetCommand());
        }

        #endregion // CreateObject methods


        #region GetObject methods

        public Group GetGroup(Job job, Guid UID)
        {
            // Looks a group up by UID only. Groups have no other lookup key in this factory.
            return (Group)GetBusinessObject(job, UID);
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new Group(job, columnValues, this);
        }

        #endregion //GetObject methods

        #region Can be Copied When Inserting Methods

        /// <summary>
        /// Adds each active actual resource in the group to the list kept under that top-level
        /// group's UID. Nested groups are walked recursively. The list is created only when a first
        /// active member is found. A group that contains itself, directly or through others, would
        /// recurse without end. A resource reached by two paths is added twice.
        /// </summary>
        public void GetGroupMembers(Group group, Hashtable membersByGroup)
        {
            // Member rows are those whose ParentGroupUID equals this group's UID. A row's actual
            // resource and its nested group are tested separately, so a row that sets both feeds
            // both branches.
            foreach (GroupMember member in GroupMemberFactory.GetFactory().GetBusinessObjects(group.JobAttachedTo, GroupMember.kParentGroupUID, group.UID))
            {
                if (member.ActualResourceUID != Guid.Empty)
                {
                    ActualResource member_actualResource = ActualResourceFactory.GetFactory().GetActualResource(group.JobAttachedTo, member.ActualResourceUID);
                    // Missing or inactive resources are skipped. The group's key therefore appears
                    // in the table only once it has at least one active resource.
                    if (member_actualResource != null && member_actualResource.IsActive)
                    {
                        if (!membersByGroup.ContainsKey(group.UID))
                        {
                            membersByGroup[group.UID] = new ArrayList();
                        }
                        ((ArrayList)membersByGroup[group.UID]).Add(member_actualResource);
                    }
                }
                if (member.GroupUID != Guid.Empty)
                {
                    var member_group = GetFactory().GetGroup(group.JobAttachedTo, member.GroupUID);
                    if (member_group != null)
                    {
                        // Each nested group gets its own fresh table, because the recursive call
                        // stores its list under the nested group's UID. For example, if A holds
                        // active R1 and group B, and B holds active R2 and R3, A's list ends as
                        // R1, R2, R3.
                        Hashtable nestedMembers = new Hashtable();
                        GetGroupMembers(member_group, nestedMembers);
                        // A nested group with no active members leaves no key, so nothing is
                        // copied from it and the caller's key is not created on its account.
                        if (nestedMembers.ContainsKey(member_group.UID))
                        {
                            if (!membersByGroup.ContainsKey(group.UID))
                            {
                                // The caller's list is created lazily here too, the first time a
                                // nested group contributes members.
                                membersByGroup[group.UID] = new ArrayList();
                            }
                            ((ArrayList)membersByGroup[group.UID]).AddRange((ArrayList)nestedMembers[member_group.UID]);
                        }
                    }
                }
            }
        }

        #endregion

    }

}
