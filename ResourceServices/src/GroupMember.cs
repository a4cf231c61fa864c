/*
 * Defines a group membership row that links a parent group, a group and an actual resource, with a
 * row number. Every column is marked read-only. The linked actual resource is looked up lazily,
 * cached, and used for display. A member whose resource is missing, deleted or inactive is drawn
 * crossed out. The member has no record dialog.
 */
using System;
using System.Data;
using System.Data.SqlTypes;

using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.CommonStrings;
using TalvoNix.JobServices;
using TalvoNix.DataAccess;


namespace TalvoNix.ResourceServices
{
    [Serializable]
    public class GroupMember : BusinessObject
    {
        public const string kRowNumber = "RowNumber";
        public const string kParentGroupUID = "ParentGroupUID";
        public const string kGroupUID = "GroupUID";
        public const string kActualResourceUID = "ActualResourceUID";

        #region Member Variables

        /// <summary>
        /// Cache for the resource named by ActualResourceUID; Dispose clears it.
        /// </summary>
        private ActualResource mActualResource;

        #endregion //Member Variables

        #region Constructors

        protected internal GroupMember()
        {
        }

        protected internal GroupMember(Job job, GroupMemberFactory factory)
            : base(job, factory)
        {
        }

        protected internal GroupMember(Job job, object[] columnValues, GroupMemberFactory factory)
            : base(job, columnValues, factory)
        {
        }

        /// <summary>
        /// Drops the cached resource before the base disposal.
        /// </summary>
        protected override void Dispose()
        {
            mActualResource = null;
            base.Dispose();
        }

        #endregion //Constructors

        /// <summary>
        /// Returns null, so no record dialog is offered for a member.
        /// </summary>
        public override Type GetRecordDialogType()
        {
            return null;
        }

        #region Properties

        /// <summary>
        /// Loads the resource only while the cache is empty and the UID is non-empty. A lookup that
        /// returns null leaves the cache empty, so the lookup is tried again on the next read. The
        /// result is true only for a resource that exists, is not deleted and is active.
        /// </summary>
        private bool IsActive
        {
            get
            {
                if (mActualResource == null)
                {
                    Guid guid = Guid.Empty;
                    if (!guid.Equals(ActualResourceUID))
                    {
                        mActualResource = ActualResourceFactory.GetFactory().GetActualResource(mJob, ActualResourceUID);
                    }
                }

                return (mActualResource != null && !mActualResource.IsDeleted && mActualResource.IsActive);
            }
        }

        /// <summary>
        /// Adds Cross to the base style for every column when the member is not active.
        /// </summary>
        public override DisplayStyle GetDisplayStyle(string columnName)
        {
            DisplayStyle displayStyle = base.GetDisplayStyle(columnName);

            if (!IsActive)
            {
                displayStyle |= DisplayStyle.Cross;
            }

            return displayStyle;
        }

        [DatabaseColumn(kRowNumber, SqlDbType.Int, 4, HumanReadableIndex = 0, IsReadOnly = true)]
        public int RowNumber
        {
            get { return GetColumnInt(kRowNumber); }
            set { SetColumnValueDirect(kRowNumber, value); }
        }

        /// <summary>
        /// Marked as the main relation, pointing to the parent group. It is written through
        /// SetSafeDbGuidDirect.
        /// </summary>
        [DatabaseColumn(kParentGroupUID, SqlDbType.UniqueIdentifier, 16, IsReadOnly = true, FactoryName = GroupFactory.kFactoryName, IsMainRelation = true)]
        public Guid ParentGroupUID
        {
            get { return GetColumnGuid(kParentGroupUID); }
            set { SetSafeDbGuidDirect(kParentGroupUID, value); }
        }

        [DatabaseColumn(kGroupUID, SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 12, IsReadOnly = true, FactoryName = GroupFactory.kFactoryName)]
        public Guid GroupUID
        {
            get { return GetColumnGuid(kGroupUID); }
            set { SetSafeDbGuidDirect(kGroupUID, value); }
        }

        /// <summary>
        /// Drives IsActive, which in turn decides the crossed-out display.
        /// </summary>
        [DatabaseColumn(kActualResourceUID, SqlDbType.UniqueIdentifier, 3, HumanReadableIndex = 1, IsReadOnly = true, FactoryName = ActualResourceFactory.kFactoryName)]
        public Guid ActualResourceUID
        {
            get { return GetColumnGuid(kActualResourceUID); }
            set { SetSafeDbGuidDirect(kActualResourceUID, value); }
        }

        #endregion
    }
}
