/*
 * Creates, loads, upgrades and filters the Employee and Machine records that share one table,
 * choosing the concrete class from a per-job current type or from each row's stored
 * ActualResourceType value. A single static factory instance serves every job, and the current
 * type kept per job in a static dictionary decides which class new records get, which resource
 * types may be dropped onto the register and which types are reported as supported. After a job
 * loads, each loaded record is subscribed to its Resource's update event so its copied Description
 * stays in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using TalvoNix.ActiveDirectoryServices;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices
{
	public class ActualResourceFactory : BusinessObjectFactory, IMergeableFactory, ICloudObsoleteFactory
	{
		public const string kFactoryName = "TalvoNix.ResourceServices.ActualResourceFactory";

		// This class is a singleton and implements a public "Get" method to retrieve the singleton
		private static readonly ActualResourceFactory mInstance = new ActualResourceFactory();

		public static void Initialize()
		{
			// The plain ActualResource instance passed to Init serves only as the prototype for
			// the table named here; real records are always Employee or Machine instances built
			// further down.
			mInstance.Init(new ActualResource(), "ActualResources");
		}

		private ActualResourceFactory() {}

		public static new ActualResourceFactory GetFactory()
		{
			return mInstance;
		}

		protected override BusinessObjectFactoryActionConsumer CreateActionConsumer()
		{
			return new ActualResourceFactoryActionConsumer(this);
		}

		/// <summary>
		/// True because each record carries a UserAccountUID used for permission filtering, so code
		/// that changes IsActive or the user account calls UpdateSecurityFields afterwards.
		/// </summary>
		public override bool HasSecurityFields => true;

		protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
		{
			// Upgrade steps run in order, so data older than both thresholds first has every row
			// marked active and then has EmployeeRoleUID cleared on employee rows.
			if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "2008.1"))
			{
				foreach (DataRow row in table.Rows)
				{
					//Don't set the values on DataRows that are deleted or detached.  this will cause an exception.
					if (row.RowState != DataRowState.Deleted &&
						row.RowState != DataRowState.Detached)
					{
						row["IsActive"] = true;
					}
				}
			}
			if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "14.0.0.4"))
			{
				foreach (DataRow row in table.Rows)
				{
					//Don't set the values on DataRows that are deleted or detached.  this will cause an exception.
					if (row.RowState != DataRowState.Deleted &&
						row.RowState != DataRowState.Detached &&
						DataAccessManager.GetSafeDbInt(row["ActualResourceType"]) == (int)ActualResourceTypes.Employee)
					{
						// Only rows whose ActualResourceType is Employee lose the role reference;
						// machine rows keep theirs.
						row["EmployeeRoleUID"] = Convert.DBNull;
					}
				}
			}
		}

		private void SetIsActive(Job job, ArrayList businessObjects, bool isActive)
		{
			// Wraps all changes in one batch so listeners see a single update; records already at
			// the requested state are left untouched and skip the security refresh.
			BeginBatchOperation(job);

			foreach (ActualResource actualResource in businessObjects)
			{
				if (actualResource.IsActive != isActive)
				{
					actualResource.IsActive = isActive;
					actualResource.UpdateSecurityFields();
				}
			}
			EndBatchOperation(job);
		}

		private void AssignActualResourceUserAccount(Job job, ActualResource actualResource, DirectoryEntryInfo entry)
		{
			// Check to see if we already have the User Account for this Actual Resource
			var userAccount = UserAccountFactory.GetFactory().GetUserAccount(job, entry.ObjectSID);

			// If we don't have one, Create a User Account from the Actual Resource
			userAccount ??= UserAccountFactory.GetFactory().CreateUserAccount(job, entry.Name, entry.ObjectType, 
				entry.ObjectGuid, entry.ObjectSID);

			// Assign the created user account to the user assistant
			if (actualResource.UserAccount != userAccount)
			{
				// Assigning through the UserAccount property goes through the UserAccountUID
				// setter, which deletes the previous account if nothing else references it.
				actualResource.UserAccount = userAccount;
				actualResource.UpdateSecurityFields();
			}
		}

		/// <summary>
		/// This Method is used to validate that the users are only allowed to select Active Actual Resource of the AttachedTo Estimating Version
		/// </summary>
		/// <param name="job"></param>
		/// <param name="actualResourceUid"></param>
		/// <returns></returns>
		public Guid ValidateActualResourceIsActive(Job job, Guid actualResourceUid)
		{
			// If this is an undo request skip this validation because validation error checking will occur with the
			// non-undo request.  Serer validation SHOULD never generate an undo request but this line is here to be safe
			if (!BusinessObjectRequestProcessor.CurrentRequestData.IsUndoRequest)
			{
				// An unknown UID yields null here and is returned unchanged; only a record that
				// exists and is inactive has its UID replaced by Guid.Empty.
				var actualResource = ActualResourceFactory.GetFactory().GetActualResource(job, actualResourceUid);
				if (actualResource != null && !actualResource.IsActive)
				{
					actualResourceUid = Guid.Empty;
				}
			}

			return actualResourceUid;
		}

		/// <summary>
		/// Creates a new filter based on an existing filter, adding the IsActive flag = true
		/// if it is not already contained in the filter
		/// </summary>
		/// <param name="originalFilter"></param>
		/// <returns></returns>
		public Filter CreateValidActualResourceFilter(Filter originalFilter)
		{
			// The conditions are added to the filter that was passed in and that same instance is
			// returned; only a null argument produces a new Filter.
			var addIsActiveCondition = true;
			var addResourceUIDExist = true;
			if (originalFilter == null)
			{
				originalFilter = new Filter();
			}
			else
			{
				foreach (object condition in originalFilter.Conditions)
				{
					// Detection is by text: any condition whose string form mentions [IsActive]
					// counts, and because of the else-if a condition mentioning both columns only
					// suppresses the IsActive condition.
					if (condition.ToString().Contains("[IsActive]"))
					{
						addIsActiveCondition = false;
					}
					else if (condition.ToString().Contains("[ResourceUID]"))
					{
						addResourceUIDExist = false;
					}
				}
			}

			if (addIsActiveCondition)
			{
				originalFilter.AddCondition("IsActive", Condition.OperatorType.Equals, Condition.BooleanType._And, true);
			}

			if (addResourceUIDExist)
			{
				originalFilter.AddCondition("ResourceUID", Condition.OperatorType.Exists, null);
			}

			return originalFilter;
		}

		/// <summary>
		/// Looks records up by IdentificationNumber, the column marked unique, so
		/// CreateBusinessObject can find an existing record with the same number.
		/// </summary>
		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(string idNumber)
			{
				mColumnValues["IdentificationNumber"] = idNumber;
			}
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			private Job mJob;
			private ActualResourceTypes mActualResourceType;
			private string mIdentificationNumber;
			private string mName;
			private Resource mResource;

			public CreateCommand(Job job,ActualResourceTypes actualResourceType, string idNumber, string name, Resource resource)
			{
				mJob = job;
				mIdentificationNumber = idNumber;
				mName = name;
				mActualResourceType = actualResourceType;
				mResource = resource;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				// Returns null when the requested type is neither Employee nor Machine, for
				// example ActualResourceTypes.None.
				return ((ActualResourceFactory)factory).CreateDerivedActualResource(mJob, mActualResourceType, mIdentificationNumber, mName, mResource);
			}

			public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
			{
				return null;
			}
		}

		protected override List<BusinessObject> PreCreateBusinessObjects(Job job, ArrayList defaultParents,
			string columnName, ref object proposedValue, out bool aborted)
		{
			if (proposedValue == null)
			{
				proposedValue = typeof(object);
			}
			// PreCreateBusinessObjectWork is invoked by name through RequestWork together with the
			// job's current type, and the single record it builds is returned with aborted set to
			// true.
			var actualResource = (ActualResource)RequestWork(new Job[] { job },
				this, "PreCreateBusinessObjectWork", true,
				job, GetCurrentActualResourceType(job),
				(object)columnName ?? typeof(string), proposedValue);
			aborted = true;
			return new List<BusinessObject>() { actualResource };
		}

		private ActualResource PreCreateBusinessObjectWork(Job job, ActualResourceTypes actualResourceType,
			string columnName, object proposedValue)
		{
			var actualResource = CreateDefaultActualResource(job, actualResourceType);

			if (columnName != null)
			{
				var changes = new ArrayList();
				// The change runs from the new record's present value in that column to the
				// proposed value, with -1 as the row index, so it goes through the normal
				// column-change request path instead of a direct set.
				changes.Add(new ColumnChangeInfo(actualResource.UID,
					actualResource.GetColumnValue(columnName), proposedValue));
				RequestColumnChange(job, InputSource.UserInterface, columnName, -1, changes, true, CurrentRequest);
			}
			return actualResource;
		}

		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			// New records with no explicit type take the job's current type, which defaults to
			// Employee.
			return CreateActualResource(job, GetCurrentActualResourceType(job), null, null, null);
		}

		public ActualResource CreateDefaultActualResource(Job job, ActualResourceTypes actualResourceType)
		{
			return CreateActualResource(job, actualResourceType, null, null, null);
		}

		public ActualResource CreateActualResource(Job job, ActualResourceTypes actualResourceType, string idNumber, string name, Resource resource)
		{
			return (ActualResource)CreateBusinessObject(job, new CreateCommand(job, actualResourceType, idNumber, name, resource), new GetCommand(idNumber));
		}

		private ActualResource CreateDerivedActualResource(Job job, ActualResourceTypes actualResourceType, string idNumber, string name, Resource resource)
		{
			ActualResource actualResource = null;
			if (actualResourceType == ActualResourceTypes.Employee)
			{
				actualResource = new Employee(job, idNumber, name, resource, this);
			}
			else if (actualResourceType == ActualResourceTypes.Machine)
			{
				actualResource = new Machine(job, idNumber, name, resource, this);
			}

			return actualResource;
		}

		public ActualResource GetActualResource(Job job, string idNumber)
		{
			return (ActualResource)GetBusinessObject(job, new GetCommand(idNumber));
		}

		public ActualResource GetActualResource(Job job, Guid UID)
		{
			return (ActualResource) GetBusinessObject(job, UID);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return CreateExistingActualResourceInstance(job, columnValues, GetCurrentActualResourceType(job));
		}

		protected internal ActualResource CreateExistingActualResourceInstance(Job job, object[] columnValues, ActualResourceTypes actualResourceType)
		{
			ActualResource actualResource = null;
			// The class is picked from the row's own ActualResourceType column value compared as a
			// boxed int, so the actualResourceType argument does not change which class is built;
			// any other stored value returns null.
			if (Equals(columnValues[(int)mColumnValueIndices["ActualResourceType"]], (int)ActualResourceTypes.Employee))
			{
				actualResource = new Employee(job, columnValues, this);
			}
			else if (Equals(columnValues[(int)mColumnValueIndices["ActualResourceType"]], (int)ActualResourceTypes.Machine))
			{
				actualResource = new Machine(job, columnValues, this);
			}
			return actualResource;
		}

		public override void PostJobLoaded(Job job)
		{
			base.PostJobLoaded(job);

			// We need to add an event handler for the resource updated event for each ActualResource
			foreach (ActualResource actualResource in ((Hashtable)mInstances[job]).Values)
			{
				// Without this subscription a loaded record would keep a stale Description when
				// its Resource's Description changes, since ActualResource.HandleResourceUpdated
				// copies that column only on update events.
				actualResource.AddResourceUpdatedHandler();
			}
		}

		/// <summary>
		/// Sets the curent actual resource type for new instances of new actual resources.
		/// </summary>
		/// <param name="job"></param>
		/// <param name="actualResourceType"></param>
		public static void SetCurrentActualResourceType(Job job, ActualResourceTypes actualResourceType)
		{
			mCurrentActualResourceTypes[job] = actualResourceType;
		}

		public static ActualResourceTypes GetCurrentActualResourceType(Job job)
		{
			if (mCurrentActualResourceTypes.Contains(job))
			{
				return (ActualResourceTypes)mCurrentActualResourceTypes[job];
			}
			else
			{
				ActualResourceTypes actualResourceType = ActualResourceTypes.Employee;
				// Storing the default means later calls for this job read the same Employee value
				// until SetCurrentActualResourceType changes it.
				mCurrentActualResourceTypes[job] = actualResourceType;  // We need to store the default type for this job.
				return actualResourceType;
			}
		}

		/// <summary>
		/// Static and keyed by Job, so the entries are shared by every caller and each lookup scans
		/// the list.
		/// </summary>
		private static ListDictionary mCurrentActualResourceTypes =
			new ListDictionary();

		public override Type GetRegisterDialogType()
		{
			return typeof(ActualResourceRegisterDialog);
		}

		public override bool UseArrayListInGetAllowedInsertAction => true;

		public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			InsertActionFlags action = InsertActionFlags.None;

			// Resource assignment
			ArrayList sourceArray = source as ArrayList;
			if (sourceArray != null && sourceArray.Count > 0)
			{
				// Only the first item decides the action for an actual resource source: Move when
				// it already belongs to this job, Copy otherwise.
				if (sourceArray[0] is ActualResource)
				{
					if (((ActualResource)sourceArray[0]).JobAttachedTo == job)
					{
						action = InsertActionFlags.Move;
					}
					else
					{
						action = InsertActionFlags.Copy;
					}
				}
				else
				{
					// Default is to allow assignments from other resources,
					// but check that all the types are of a supported type
					bool allowed = true;
					for (int i = 0; allowed && i < sourceArray.Count; i++)
					{
						Resource sourceResource = sourceArray[i] as Resource;
						// Every item must be a Resource of this same job whose type the current
						// mode supports; for example, with the mode set to Machine, a list holding
						// one employee-type resource yields None.
						if (sourceResource == null || sourceResource.JobAttachedTo != job || !IsResourceSupported(job, sourceResource))
						{
							allowed = false;
						}
					}
					if (allowed)
					{
						action = InsertActionFlags.Insert;
					}
				}
			}

			return action;
		}

		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			object businessObject = null;
			ArrayList createdBusinessObjects = new ArrayList();

			try
			{
				BeginBatchOperation(job);
				foreach (object obj in objects)
				{
					if (obj is ActualResource)
					{
						// The Copy bit of the action flags is passed to CloneTo, so a Move clones
						// with false and a Copy with true; a null clone is left out of the result.
						businessObject = ((ActualResource)obj).CloneTo(job, ((((int)action & (int)InsertActionFlags.Copy) > 0)));

						if (businessObject != null)
						{
							createdBusinessObjects.Add(businessObject);
						}
					}
					else if (obj is Resource)
					{
						// Create a new resource
						ActualResource toAdd = CreateActualResource(job, GetActualResourceType((Resource)obj), null, null, (Resource)obj);
						// The new record's class comes from the dropped resource's type rather
						// than from the job's current type.
						createdBusinessObjects.Add(toAdd);
					}
				}
			}
			finally
			{
				EndBatchOperation(job);
			}

			return createdBusinessObjects;
		}

		private bool IsResourceSupported(Job job, Resource resource)
		{
			int[] supportedResourceTypes = GetSupportedResourceTypes(job);
			// A null or empty list of supported types means no resource is supported.
			if (supportedResourceTypes != null && supportedResourceTypes.Length > 0)
			{
				foreach (int supportedResourceType in supportedResourceTypes)
				{
					if (resource.ResourceType == supportedResourceType)
					{
						return true;
					}
				}
			}
			return false;
		}

		private ActualResourceTypes GetActualResourceType(Resource resource)
		{
			if (resource != null)
			{
				// Employee types are checked before machine types, so a type listed in both maps
				// to Employee; an unmatched or null resource gives None.
				foreach (int employeeResourceType in Employee.SupportedResourceTypes)
				{
					if (resource.ResourceType == employeeResourceType)
					{
						return ActualResourceTypes.Employee;
					}
				}
				foreach (int machineResourceType in Machine.SupportedResourceTypes)
				{
					if (resource.ResourceType == machineResourceType)
					{
						return ActualResourceTypes.Machine;
					}
				}
			}
			return ActualResourceTypes.None;
		}

		public int[] GetSupportedResourceTypes(Job job)
		{
			return GetSupportedResourceTypes(GetCurrentActualResourceType(job));
		}

		public int[] GetSupportedResourceTypes(ActualResourceTypes actualResourceType)
		{
			// Any type other than Employee or Machine gives null, which IsResourceSupported treats
			// as supporting nothing.
			return actualResourceType switch
			{
				ActualResourceTypes.Employee => Employee.SupportedResourceTypes,
				ActualResourceTypes.Machine => Machine.SupportedResourceTypes,
				_ => null,
			};
		}

		public int[] GetSupportedResourceTypes()
		{
			// Unlike the other overloads this ignores the job's current type and always lists the
			// three predefined types.
			return new int[] { (int)PredefinedResourceTypes.Employee,
				(int)PredefinedResourceTypes.BaseMachine,
				(int)PredefinedResourceTypes.HeavyMachine };
		}

		public override Type GetEnumeration(string columnName)
		{
			// Lets the ActualResourceType integer column be shown and edited as the
			// ActualResourceTypes enumeration.
			if (columnName == "ActualResourceType")
			{
				return typeof(ActualResourceTypes);
			}
			else
			{
				return base.GetEnumeration(columnName);
			}
		}
	}
}
