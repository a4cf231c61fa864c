using System;
using System.Collections;
using System.Data;
using TalvoNix.ActiveDirectoryServices;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// This Business Object represents an abstract entity used to consolidate the information
	/// that semantically belongs to both Employees and Machines.
	/// There is a single instance of each ActualResource for each Employee or Machine registered in the system.
	/// An ActualResource is assigned to a Resource during a particular Estimating Version. It is not possible to calculate take-offs 
	/// for an specific actual resource because Dimension and quantity specifications belongs to the corresponding source Resource.
	/// Derived ActualResources may have some extra fields that don't apply to the other one.
	/// This class contains the aspects that are similar to the other ActualResources.
	/// Actual resources are the only Business Object Type that contains an UserAccountUid that is used to
	/// do permissions filtering. They convey the concept of a user having his own Resource!
	/// For example, if a user logged in the system is an employee, the user's ActualResource will contain his UserAccountUid and then
	/// when a search on ActualResources is performed by this user he may only see his ActualResource and not the other employee's ActualResources
	/// if his permissions are configured that way.
	/// </summary>

	public class ActualResource : BusinessObject
	{
		private UserAccount mUserAccount;
		private Resource mResource;

		#region Constructors

		protected internal ActualResource() {}
		protected internal ActualResource(Job job, string idNumber, string name, Resource resource, ActualResourceFactory factory)
			: base(job, factory)
		{
			IdentificationNumber = idNumber;
			Name = name;
			Resource = resource;
		}
		protected internal ActualResource(Job job, object[] columnValues, ActualResourceFactory factory) : base(job, columnValues, factory) {}
		protected internal ActualResource(Job job, ActualResourceFactory factory) : base(job, factory) {	}

		#endregion

		#region Overrides
		public override Type GetRecordDialogType()
		{
			return typeof(ActualResourceRecordDialog);
		}

		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			return ((ActualResourceFactory) mFactory).GetActualResource(job, IdentificationNumber);
		}

		protected override void SetDefaultValues()
		{
			IsActive = true;
			base.SetDefaultValues();
		}

		public override DisplayStyle GetDisplayStyle(string columnName)
		{
			DisplayStyle displayStyle = base.GetDisplayStyle(columnName);
			if (!IsActive)
			{
				displayStyle |= DisplayStyle.Strikeout;
			}
			return displayStyle;
		}
		#endregion

		#region Properties

		#region ViewData / Columns

		[DatabaseColumn("IsActive", SqlDbType.Bit, 1, HumanReadableIndex = 99, IsReadOnly = true)]
		public bool IsActive
		{
			get { return GetColumnBool("IsActive"); }
			set { SetColumnValueDirect("IsActive", value); }
		}

		[DatabaseColumn("IdentificationNumber", SqlDbType.NVarChar, 50, HumanReadableIndex = 0, IsUnique = true, IsUniqueDescriptor = true)]
		public string IdentificationNumber
		{
			get { return GetColumnString("IdentificationNumber"); }
			set { SetColumnValueDirect("IdentificationNumber", value); }
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 200, IsDisplayField = true, HumanReadableIndex = 1, IsNullAllowed = false)]
		public string Name
		{
			set { SetColumnValueDirect("Name", value); }
			get { return GetColumnString("Name"); }
		}

		[DatabaseColumn("ResourceUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 2, FactoryName = "TalvoNix.ResourceServices.ResourceFactory",
			PickRegisterImageName = "Resources.svg", IsPickSettingColumnValue = true, IsNullAllowed = false)]
		public Guid ResourceUID
		{
			get { return GetColumnGuid("ResourceUID"); }
			set
			{
				try
				{
					// Batches the change so the UID write and the Description refresh go out as
					// one update, and EndBatchOperation always runs, even if a step throws.
					Factory.BeginBatchOperation(mJob);
					// The handler is detached before the UID changes, because once it changes
					// Resource resolves to the new resource and the old one could no longer be
					// unsubscribed.
					RemoveResourceUpdatedHandler();
					SetSafeDbGuidDirect("ResourceUID", value);
					var resource = Resource;
					// Description is a read-only copy of the linked resource's description; a null
					// resource clears it.
					SetColumnValueDirect("Description", resource?.Description);
					// Subscribes to the newly linked resource so later description edits keep
					// flowing into this record.
					AddResourceUpdatedHandler();
				}
				finally
				{
					Factory.EndBatchOperation(mJob);
				}
			}
		}

		[DatabaseColumn("PayrollCodeUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 2.1f, 
			FactoryName = "TalvoNix.JobServices.PayrollCodeFactory")]
		public Guid PayrollCodeUID
		{
			get { return GetColumnGuid("PayrollCodeUID"); }
			set { SetSafeDbGuidDirect("PayrollCodeUID", value); }
		}

		[DatabaseColumn("Description", SqlDbType.NVarChar, 1000, HumanReadableIndex = 3, IsReadOnly = true, UseMemoEditor = false)]
		public string Description
		{
			set { SetColumnValueDirect("Description", value); }
			get { return GetColumnString("Description"); }
		}
		[DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 4, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag1UID
		{
			get { return GetColumnGuid("UserTag1UID"); }
			set { SetSafeDbGuidDirect("UserTag1UID", value); }
		}

		[DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 5, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag2UID
		{
			get { return GetColumnGuid("UserTag2UID"); }
			set { SetSafeDbGuidDirect("UserTag2UID", value); }
		}

		[DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 6, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag3UID
		{
			get { return GetColumnGuid("UserTag3UID"); }
			set { SetSafeDbGuidDirect("UserTag3UID", value); }
		}

		[DatabaseColumn("TimesheetAddOn1UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 7, FactoryName = "TalvoNix.ResourceServices.TimesheetAddOnFactory")]
		public Guid TimesheetAddOn1UID
		{
			get { return GetColumnGuid("TimesheetAddOn1UID"); }
			set { SetSafeDbGuidDirect("TimesheetAddOn1UID", value); }
		}

		[DatabaseColumn("TimesheetAddOn2UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 8, FactoryName = "TalvoNix.ResourceServices.TimesheetAddOnFactory")]
		public Guid TimesheetAddOn2UID
		{
			get { return GetColumnGuid("TimesheetAddOn2UID"); }
			set { SetSafeDbGuidDirect("TimesheetAddOn2UID", value); }
		}

		[DatabaseColumn("TimesheetAddOn3UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 9, FactoryName = "TalvoNix.ResourceServices.TimesheetAddOnFactory")]
		public Guid TimesheetAddOn3UID
		{
			get { return GetColumnGuid("TimesheetAddOn3UID"); }
			set { SetSafeDbGuidDirect("TimesheetAddOn3UID", value); }
		}

		// compound columns
		[DatabaseColumn("ResourceFileUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 12,
		IsDatabaseColumn = false, IsReadOnly = true, FactoryName = "TalvoNix.ResourceServices.ResourceFileFactory")]
		public Guid ResourceFileUID
		{
			get
			{
				if (Resource != null)
					return Resource.ResourceFileUID;
				return Guid.Empty;
			}
		}

		[DatabaseColumn("GeographicAreaUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 13,
		 IsDatabaseColumn = false, IsReadOnly = true, FactoryName = "TalvoNix.ResourceServices.GeographicAreaFactory")]
		public Guid GeographicAreaUID
		{
			get
			{
				if (Resource != null)
					return Resource.GeographicAreaUID;
				return Guid.Empty;
			}
		}

		[DatabaseColumn("WageZoneUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 14,
		 IsDatabaseColumn = false, IsReadOnly = true, FactoryName = "TalvoNix.ResourceServices.WageZoneFactory")]
		public Guid WageZoneUID
		{
			get
			{
				if (Resource != null)
					return Resource.WageZoneUID;
				return Guid.Empty;
			}
		}

		[DatabaseColumn("OrganizationalCategoryUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 15,
		 IsDatabaseColumn = false, IsReadOnly = true, FactoryName = "TalvoNix.ResourceServices.OrganizationalCategoryFactory")]
		public Guid OrganizationalCategoryUID
		{
			get
			{
				if (Resource != null)
					return Resource.OrganizationalCategoryUID;
				return Guid.Empty;
			}
		}

		[DatabaseColumn("ActualResourceType", SqlDbType.Int, 4, IsEnumeration = true)]
		public int ActualResourceType
		{
			get { return GetColumnInt("ActualResourceType"); }
			set { SetColumnValueDirect("ActualResourceType", value); }
		}

		[DatabaseColumn("Note", SqlDbType.NVarChar, 1000, HumanReadableIndex = 20)]
		public string Note
		{
			get { return GetColumnString("Note"); }
			set { SetColumnValueDirect("Note", value); }
		}

		[DatabaseColumn("UserAccountUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 21, 
			FactoryName = "TalvoNix.JobServices.UserAccountFactory", PickRegisterImageName = "ADUser.svg", 
			IsPickSettingColumnValue = true, IsCustomPopup = true, IsUnique = true, IsNullAllowed = true)]
		public Guid UserAccountUID
		{
			get { return GetColumnGuid("UserAccountUID"); }
			set 
			{ 
				// Find the old user account in case we need to delete it when it is no longer referenced
				var oldUserAccount = UserAccountFactory.GetFactory().GetUserAccount(mJob, UserAccountUID);
				// Set the UID
				if (SetColumnValueDirect("UserAccountUID", ConvertGuid(value)))
					oldUserAccount?.DeleteIfUnused(); 
			}
		}

		public UserAccount UserAccount
		{
			get
			{
				// The cached account is reloaded whenever the UID column no longer matches it, so
				// writing the UID directly can't leave a stale object here.
				if (mUserAccount == null || mUserAccount.UID != UserAccountUID)
				{
					mUserAccount = UserAccountFactory.GetFactory().GetUserAccount(mJob, UserAccountUID);
				}
				return mUserAccount;
			}
			set
			{
				UserAccountUID = value == null ? Guid.Empty : value.UID; 
			}
		}

		/// <summary>
		/// This column expects a reference to a EmployeeRole BusinessObject
		/// GUID value but can hold a reference to any other GUID.
		/// It is needed to associate a EmployeeRole with a ActualResource
		/// directly (instead of having the relation through a Resource
		/// BusinessObject) because a Payroll provider interface may
		/// deal with ActualResources and not care for Resources, it needs
		/// to be able to provide information of Rate of Pay in the Time Sheet
		/// as the Resource.
		/// </summary>
		[DatabaseColumn("EmployeeRoleUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 22,
		 FactoryName = "TalvoNix.ResourceServices.EmployeeRoleFactory")]
		public Guid EmployeeRoleUID
		{
			get { return GetColumnGuid("EmployeeRoleUID"); }
			set { SetSafeDbGuidDirect("EmployeeRoleUID", value); }
		}

		[DatabaseColumn("LastChanged", SqlDbType.DateTime, 8, HumanReadableIndex = 97, IsDateDefaultNow = true, IsReadOnly = true, IsDisplayedInLookUpEdit = false)]
		public DateTime LastChanged
		{
			get { return GetColumnDateTime("LastChanged"); }
			set { SetColumnValueDirect("LastChanged", value.ToUniversalTime()); }
		}

		[DatabaseColumn("LastChangedBy", SqlDbType.NVarChar, 50, HumanReadableIndex = 98, IsReadOnly = true, IsDisplayedInLookUpEdit = false)]
		public string LastChangedBy
		{
			get { return GetColumnString("LastChangedBy"); }
			set { SetColumnValueDirect("LastChangedBy", value); }
		}

		#endregion

		public Resource Resource
		{
			set
			{
				if (value != null)
				{
					ResourceUID = value.UID;
				}
				else
				{
					ResourceUID = Guid.Empty;
				}
				// Clears the cache; the getter reloads by ResourceUID on next access.
				mResource = null;
			}

			get
			{
				// Same cache rule as UserAccount: reload when the cached resource's UID differs
				// from the column.
				if (mResource == null || mResource.UID != ResourceUID)
				{
					mResource = ResourceFactory.GetFactory().GetResource(mJob, ResourceUID);
				}
				return mResource;
			}
		}

		#endregion

		#region Delete

		/// <summary>
		/// Assignments are deleted in one batch. The list is copied into a new ArrayList first
		/// because deleting an assignment can change the factory's collection while it is being
		/// walked.
		/// </summary>
		protected override object[] DeleteEx(object caller)
		{
			// Relinquish all job assignments associated with this actual resource
			using (new BatchHelper(mJob, PublishedJobActualResourceAssignmentFactory.GetFactory()))
			{
				foreach (PublishedJobActualResourceAssignment assignment in new ArrayList(PublishedJobActualResourceAssignmentFactory.GetFactory().GetBusinessObjects(mJob, "ActualResourceUID", UID)))
				{
					assignment.Delete(this, true);
				}
			}

			// The resource is captured now and handed to PostDelete, which needs it to detach the
			// handler after the delete.
			return new object[] { Resource };
		}

		protected override void PostDelete(object caller, object[] args)
		{
			var resource = args[0] as Resource;
			if (resource != null)
			{
				// As long as the resource isn't being deleted, free up any reference to updated event
				if (!resource.IsDeleted)
				{
					resource.BusinessObjectUpdated -= ResourceUpdatedHandler;
					mResourceUpdatedHandler = null;
				}
			}

			// Ensure that we delete the user account if it was created.
			UserAccountFactory.GetFactory().GetUserAccount(mJob, UserAccountUID)?.DeleteIfUnused();
		}

		#endregion

		protected override void Dispose()
		{
			mResourceUpdatedHandler = null;
			base.Dispose();
		}

		#region Hook up handler for resource updated

		BusinessObjectUpdatedEventHandler mResourceUpdatedHandler;
		internal void AddResourceUpdatedHandler()
		{
			AddResourceUpdatedHandler(Resource);
		}

		private void AddResourceUpdatedHandler(Resource resource)
		{
			if (resource != null)
			{
				resource.BusinessObjectUpdated += ResourceUpdatedHandler;
			}
		}

		internal void RemoveResourceUpdatedHandler()
		{
			RemoveResourceUpdatedHandler(Resource);
		}

		private void RemoveResourceUpdatedHandler(Resource resource)
		{
			if (resource != null)
			{
				resource.BusinessObjectUpdated -= ResourceUpdatedHandler;
			}
		}

		/// <summary>
		/// One cached delegate instance is used for both += and -=, so unsubscribing matches the
		/// delegate that was added.
		/// </summary>
		private BusinessObjectUpdatedEventHandler ResourceUpdatedHandler
		{
			get
			{
				if (mResourceUpdatedHandler == null)
				{
					mResourceUpdatedHandler = HandleResourceUpdated;
				}
				return mResourceUpdatedHandler;
			}
		}

		private void HandleResourceUpdated(BusinessObjectUpdatedEventArgs args)
		{
			// Only a change that includes the Description column is copied; other resource updates
			// are ignored.
			if (args.UpdatedObject is Resource resource && args.Contains("Description"))
			{
				Description = resource.Description;
			}
		}
		#endregion

		#region Validation

		public override bool IsValidated => mIsValidated;

		public override void Validate(ValidationResult result)
		{
			base.Validate(result);

			if (ResourceUID == Guid.Empty)
			{
				result.AddError("ResourceUID", GetHumanReadableName("ResourceUID"), string.Format(UIContent.ValidateRequired, GetHumanReadableName("ResourceUID")));
			}
		}

		#region Validate referenced Resource

		/// <summary>
		/// The base class accepts no resource, so every ResourceUID pick is refused unless a
		/// derived type overrides this.
		/// </summary>
		public virtual bool IsValidResource(Resource resource)
		{
			return false;
		}

		public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource, ref object proposedValue, ref ValidationResult validationResult)
		{
			// An empty GUID skips the type check and is left to Validate, which reports a missing
			// resource as a required-field error.
			if (columnName == "ResourceUID" && proposedValue is Guid uid)
			{
				if (uid != Guid.Empty)
				{
					Resource resource = ResourceFactory.GetFactory().GetResource(mJob, uid);

					// Check that we have a valid derived type
					if (!IsValidResource(resource))
					{
						// Returning false rejects the proposed value before it is written.
						return false;
					}
				}
			}

			return base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult);
		}
		#endregion

		#endregion

		/// <summary>
		/// Verifies that the specified BusinessObject does not have any child records from other
		/// tables.
		/// </summary>
		/// <exception cref="ReferentialIntegrityException">Cannot delete this business object due to associations</exception>
		public override void VerifyCanBeDeleted()
		{
			base.VerifyCanBeDeleted(GroupFactory.GetFactory().TableName, GroupMemberFactory.GetFactory().TableName);
		}
	}
}
