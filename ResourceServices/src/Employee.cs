using System;
using TalvoNix.ResourceServices;

namespace TalvoNix.ResourceServices
{
    /// <summary>
    /// Actual resource of type 1. It may only be linked to a labor resource or to none.
    /// </summary>
    [Serializable]
    public class Employee : ActualResource
    {
        /// <summary>
        /// This is required by the ORM.
        /// </summary>
        protected internal Employee()
        {
        }

        /// <summary>
        /// Creates a new employee.
        /// </summary>
        /// <param name="job">The job this employee is being attached to.</param>
        /// <param name="idNumber">The id number.</param>
        /// <param name="name">The name.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="factory">The factory used to create this employee.</param>
        protected internal Employee(TalvoNix.JobServices.Job job, string idNumber, string name, Resource resource, ActualResourceFactory factory)
            : base(job, idNumber, name, resource, factory)
        {
        }

        /// <summary>
        /// Creates an existing employee.
        /// </summary>
        /// <param name="job">The job attached to.</param>
        /// <param name="columnValues">The column values.</param>
        /// <param name="factory">The factory used to create this employee.</param>
        protected internal Employee(TalvoNix.JobServices.Job job, object[] columnValues, ActualResourceFactory factory)
            : base(job, columnValues, factory)
        {
        }

        /// <summary>
        /// Called when the business object needs to set its default values.
        /// </summary>
        protected override void SetDefaultValues()
        {
            // The type column is written directly, ahead of the base defaults.
            SetColumnValueDirect("ActualResourceType", ResourceTypeID);
            base.SetDefaultValues();
        }

		public override bool IsValidResource(Resource resource)
		{
			// A null resource is accepted, so an employee may exist with no resource. Any
			// non-labor resource is refused.
			return resource == null || resource is LaborResource;
		}

        /// <summary>
        /// Used to identify this resource type in the ActualResources column in the database.
        /// </summary>
        public static readonly int ResourceTypeID = 1;

        /// <summary>
        /// Used by the ActualResourceFactory for immediate lookup of Employees.
        /// </summary>
        public static readonly int[] SupportedResourceTypes = new int[] { ResourceTypeID };
    }
}
