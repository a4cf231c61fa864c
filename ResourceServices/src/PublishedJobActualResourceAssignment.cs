/*
 * Links an actual resource, by UID, to a published job, by JobCode, and records the employee role.
 * The job columns (description, last saved, last published, app version) are not stored. They are
 * looked up again from the job and published-job factories on each read, and fall back to null or
 * an empty date. Editing rules, display styling, the record dialog and security-field updates all
 * go through the linked actual resource.
 */
using System;
using System.Data;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	[Serializable]
	public class PublishedJobActualResourceAssignment : BusinessObject
	{
		#region Initialization
		protected internal PublishedJobActualResourceAssignment()
		{
		}

		protected internal PublishedJobActualResourceAssignment( Job job, PublishedJob publishedJob,
			ActualResource actualResource, PublishedJobActualResourceAssignmentFactory factory )
			:
			base( job, factory )
		{
			// Copies the published job's code, the resource's UID and its employee role into the
			// new row when it is created.
			SetColumnValueDirect( "JobCode", publishedJob.Code );
			SetColumnValueDirect( "ActualResourceUID", actualResource.UID );
			SetColumnValueDirect( "EmployeeRoleUID", actualResource.EmployeeRoleUID );
		}

		protected internal PublishedJobActualResourceAssignment( Job job, object[] columnValues, PublishedJobActualResourceAssignmentFactory factory )
			:
			base( job, columnValues, factory )
		{
		}

		protected override void Init()
		{
			base.Init();
		}
		#endregion


		#region Default Values
		protected override void SetDefaultValues()
		{
			base.SetDefaultValues();
		}
		#endregion

		#region Parameter Modification (Properties)
		[DatabaseColumn( "JobCode", SqlDbType.NVarChar, 200 )]
		public string JobCode
		{
			get
			{
				return GetColumnString( "JobCode" );
			}
			set
			{
				SetColumnValueDirect( "JobCode", value );
			}
		}

		/// <summary>
		/// Marked as the owning link to the actual resource.
		/// </summary>
		[DatabaseColumn( "ActualResourceUID", SqlDbType.UniqueIdentifier, 16,
			FactoryName = "TalvoNix.ResourceServices.ActualResourceFactory", IsOwner = true )]
		public Guid ActualResourceUID
		{
			get
			{
				return GetColumnGuid( "ActualResourceUID" );
			}
			set
			{
				SetSafeDbGuidDirect( "ActualResourceUID", value );
			}
		}

		[DatabaseColumn( "EmployeeRoleUID", SqlDbType.UniqueIdentifier, 16,
			HumanReadableIndex = 9999, FactoryName = "TalvoNix.ResourceServices.EmployeeRoleFactory" )]
		public Guid EmployeeRoleUID
		{
			get
			{
				return GetColumnGuid( "EmployeeRoleUID" );
			}
			set
			{
				SetColumnValueDirect( "EmployeeRoleUID", value );
			}
		}
		#endregion

		#region Parameter Modification (Default)
		public override bool IsColumnReadOnly( string columnName, InputSource inputSource )
		{
			// The role stays editable only when the linked resource is an Employee. If no resource
			// is found, the `is` test is false and the column is read-only.
			if ( columnName == "EmployeeRoleUID" && !(GetActualResource() is Employee) )
			{
				return true;
			}
			if ( columnName == "JobSelector" )
			{
				return true;
			}

			return base.IsColumnReadOnly( columnName, inputSource );
		}

		/// <summary>
		/// A display-only column with no storage. The getter always returns Guid.Empty and the
		/// setter discards its value, while JobCode is what gets shown.
		/// </summary>
		[DatabaseColumn( "JobSelector", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn=false,
			DisplayColumnName="JobCode",  CaptionFactoryName="TalvoNix.JobServices.JobFactory", CaptionColumnName="Code",
			FactoryName="TalvoNix.JobServices.PublishedJobFactory", IsOwner = true,
			HumanReadableIndex = 0, PickRegisterImageName = "NewButtonGlyph")]
		public Guid JobSelector
		{
			get
			{
				return Guid.Empty;
			}
			set
			{
			}
		}

		[DatabaseColumn( "JobDescription", SqlDbType.NVarChar, 200, IsDatabaseColumn=false, IsReadOnly=true,
			HumanReadableIndex = 1, CaptionFactoryName="TalvoNix.JobServices.JobFactory", CaptionColumnName="Description" )]
		public string JobDescription
		{
			get
			{
				// Returns null when no published job matches the current JobCode.
				PublishedJob publishedJob = GetPublishedJob();
				if ( publishedJob != null )
				{
					return publishedJob.Description;
				}
				else
				{
					return null;
				}
			}
		}

		[DatabaseColumn( "JobLastSaved", SqlDbType.DateTime, 8, IsDatabaseColumn=false, IsReadOnly=true,
			HumanReadableIndex = 2, CaptionFactoryName="TalvoNix.JobServices.JobFactory", CaptionColumnName="LastSaved" )]
		public DateTime JobLastSaved
		{
			get
			{
				// Finds the job by code alone, without the current job context.
				Job job = GetAssignedJob();
				if ( job != null )
				{
					return job.LastSaved;
				}
				else
				{
					// Reports the data layer's empty date when the job cannot be found.
					return DataAccessManager.EmptyDateTime;
				}
			}
		}

		[DatabaseColumn( "JobLastPublishedDate", SqlDbType.DateTime, 8, IsDatabaseColumn=false, IsReadOnly=true,
			HumanReadableIndex = 3, CaptionFactoryName="TalvoNix.JobServices.PublishedJobFactory", CaptionColumnName="LastPublishedDate" )]
		public DateTime JobLastPublishedDate
		{
			get
			{
				PublishedJob publishedJob = GetPublishedJob();
				if ( publishedJob != null )
				{
					return publishedJob.LastPublishedDate;
				}
				else
				{
					return DataAccessManager.EmptyDateTime;
				}
			}
		}

		[DatabaseColumn( "JobAppVersion", SqlDbType.NVarChar, 50, IsDatabaseColumn=false, IsReadOnly=true,
			HumanReadableIndex = 4, CaptionFactoryName="TalvoNix.JobServices.JobFactory", CaptionColumnName="AppVersion" )]
		public string JobAppVersion
		{
			get
			{
				Job job = GetAssignedJob();
				if ( job != null )
				{
					return job.AppVersion;
				}
				else
				{
					return null;
				}
			}
		}
		#endregion


		public Job GetAssignedJob()
		{
			return JobFactory.GetFactory().GetJob( JobCode );
		}

		public PublishedJob GetPublishedJob()
		{
			// Looks the published job up within mJob by matching the Code column to JobCode.
			return (PublishedJob)PublishedJobFactory.GetFactory().GetBusinessObject( mJob, "Code", JobCode );
		}

		public ActualResource GetActualResource()
		{
			return ActualResourceFactory.GetFactory().GetActualResource( mJob, ActualResourceUID );
		}


		public override BusinessObject GetRecordDialogBusinessObject()
		{
			// Opens the linked actual resource in the record dialog instead of this assignment
			// row.
			return GetActualResource();
		}

		public override DisplayStyle GetDisplayStyle( string columnName )
		{
			DisplayStyle style = base.GetDisplayStyle( columnName );
			ActualResource actualResource = GetActualResource();
			// Adds strikethrough to every column when the linked resource is inactive. The base
			// style is kept if the resource is missing.
			if ( actualResource != null && !actualResource.IsActive )
			{
				style |= DisplayStyle.Strike;
			}
			return style;
		}

		public override void UpdateSecurityFields( string userName, DateTime time )
		{
			// Forwards the user name and time to the linked actual resource. Nothing is written to
			// this row, and nothing happens if the resource is not found.
			ActualResource actualResource = GetActualResource();
			if ( actualResource != null )
			{
				actualResource.UpdateSecurityFields( userName, time );
			}
		}

		protected override object[] DeleteEx( object caller )
		{
			// Security fields are updated before the base deletion runs.
			UpdateSecurityFields();
			return base.DeleteEx( caller );
		}
	}
}
