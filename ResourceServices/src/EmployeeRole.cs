/*
 * Represents an employee role as a business object identified by its unique Code, with a localized
 * Description that also serves as its text.
 */
using System.Data;
using TalvoNix.JobServices;
using TalvoNix.DataFoundationServices;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Represents a role that an Employee takes.
	/// </summary>
	public class EmployeeRole : BusinessObject
	{
        /// <summary>
        /// Stored description values of the predefined roles; EmployeeRoleFactory pairs each with a
        /// localized UI string and seeds them on upgrade.
        /// </summary>
        public const string GeneralForeman = "General Foreman";
        public const string Foreman = "Foreman";
        public const string Engineer = "Engineer";
        public const string Superintendent = "Superintendent";
        public const string Manager = "Manager";
        public const string Craft = "Craft";
        public const string Other = "Other";

		protected internal EmployeeRole()
		{
        }

        protected internal EmployeeRole(Job job, string code, EmployeeRoleFactory factory)
            : base(job, factory)
        {
            SetColumnValueDirect("Code", code);
        }

        protected internal EmployeeRole(Job job, object[] columnValues, EmployeeRoleFactory factory)
            : base(job, columnValues, factory)
        {
        }

        public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
        {
            // Maps the role into the given job by Code rather than UID, returning whatever
            // GetEmployeeRole finds for that code.
            return EmployeeRoleFactory.GetFactory().GetEmployeeRole(job, this.Code);
        }

        /// <summary>
        /// Code is unique and not nullable, which lets GetEmployeeRole find a role by it.
        /// </summary>
        [DatabaseColumn("Code", SqlDbType.NVarChar, 50, IsUnique = true, IsUniqueDescriptor = true, IsNullAllowed = false)]
        public virtual string Code
        {
            get
            {
                return GetColumnString("Code");
            }
            set
            {
                SetColumnValueDirect("Code", value);
            }
        }

        [DatabaseColumn("Description", SqlDbType.NVarChar, 200,
            HumanReadableIndex = 0, IsDisplayField = true, IsLocalized = true)]
        public virtual string Description
        {
            get
            {
                return GetColumnString("Description");
            }
            set
            {
                SetColumnValueDirect("Description", value);
            }
        }

        public override string ToString()
        {
            // Shows the Description, which may be localized.
            return Description;
        }
    }
}
