/*
 * Manages employee roles through one factory instance. Initialize binds the table and registers
 * localized descriptions; CreateEmployeeRole and GetEmployeeRole create or find roles by code or
 * UID. UpgradeData replaces the table contents with seven predefined roles when stored data
 * predates a set version.
 */
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using System.Data;
using System;

namespace TalvoNix.ResourceServices
{
	public class EmployeeRoleFactory : BusinessObjectFactory, IMergeableFactory, ILockedFactory, ICloudObsoleteFactory
	{
        private static readonly EmployeeRoleFactory mInstance = new EmployeeRoleFactory();

        public static void Initialize()
        {
			mInstance.Init(new EmployeeRole(), "EmployeeRoles");
			// Each pair maps a stored description constant to its UI string, so the Description
			// column can be shown localized.
			mInstance.AddLocalizedColumnValues("Description",
				new string[] { EmployeeRole.GeneralForeman, UIContent.EmployeeRoleGeneralForeman,
					EmployeeRole.Foreman, UIContent.EmployeeRoleForeman,
					EmployeeRole.Engineer, UIContent.EmployeeRoleEngineer,
					EmployeeRole.Superintendent, UIContent.EmployeeRoleSuperintendent,
					EmployeeRole.Manager, UIContent.EmployeeRoleManager,
					EmployeeRole.Craft, UIContent.EmployeeRoleCraft,
					EmployeeRole.Other, UIContent.EmployeeRoleOther });
        }

        private EmployeeRoleFactory()
        {
        }

        public static EmployeeRoleFactory GetFactory()
        {
            return mInstance;
        }

        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return CreateEmployeeRole(job, "");
        }

        public EmployeeRole CreateEmployeeRole(Job job, string code)
        {
            // The GetCommand keys the role by Code, the same column GetEmployeeRole searches.
            return (EmployeeRole)CreateBusinessObject(job, new CreateCommand(job, code), new GetCommand(code));
		}

		public EmployeeRole GetEmployeeRole(Job job, string code)
        {
            return (EmployeeRole)GetBusinessObject(job, "Code", code);
        }

        /// <summary>
        /// Looks up by UID alone, independent of Code.
        /// </summary>
        public EmployeeRole GetEmployeeRole(Job job, Guid UID)
        {
            return (EmployeeRole)GetBusinessObject(job, UID);
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new EmployeeRole(job, columnValues, this);
        }

        protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
        {
            // For older data every existing row is dropped and the table reseeded, so roles
            // present before the upgrade do not survive it.
            if (UtilityServices.Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "14.0.0.4"))
            {
                // Remove any existing rows
                foreach (DataRow row in new System.Collections.ArrayList(table.Rows))
                {
                    // Rows are deleted through a copy of the collection so that deletions cannot
                    // disturb the enumeration.
                    row.Delete();
                }

                // Add default rows for each supported role, specific to this factory.
                CreateMissingDataRow(table, "G", EmployeeRole.GeneralForeman);
                CreateMissingDataRow(table, "F", EmployeeRole.Foreman);
                CreateMissingDataRow(table, "E", EmployeeRole.Engineer);
                CreateMissingDataRow(table, "S", EmployeeRole.Superintendent);
                CreateMissingDataRow(table, "M", EmployeeRole.Manager);
                CreateMissingDataRow(table, "C", EmployeeRole.Craft);
                CreateMissingDataRow(table, "O", EmployeeRole.Other);
            }
        }

        /// <summary>
        /// Adds one row with a fresh UID, a one-letter code and a description constant; that
        /// description localizes through the pairs registered in Initialize.
        /// </summary>
        private void CreateMissingDataRow(DataTable table, string code, string description)
        {
            DataRow row = table.NewRow();
            row["UID"] = Guid.NewGuid();
            row["Code"] = code;
            row["Description"] = description;
            table.Rows.Add(row);
        }

        protected class GetCommand : GetBusinessObjectCommand
        {
            public GetCommand(string code)
            {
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

            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                // Builds the role with the code captured when the command was constructed.
                return new EmployeeRole(mJob, mCode, (EmployeeRoleFactory)factory);
            }
        }
    }
}
