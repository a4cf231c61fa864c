/*
 * Singleton factory that creates and looks up rate rows. A lookup by pair filters on area and then
 * matches the override UID, returning null when there is no match. Because CreateCommand always
 * asks for a new row, a pair stays single only where callers look before creating, as the
 * override's SetRate and CreateChildren do.
 */
using System;
using System.Collections;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Factory for the rates of the workers comp overrides per geographic area.
	/// </summary>
	public class WorkersCompValueFactory : BusinessObjectFactory
	{
		private static readonly WorkersCompValueFactory mInstance = new WorkersCompValueFactory();

		/// <summary>
		/// Registers a prototype row and the name WorkersCompValues with the base factory on the
		/// singleton.
		/// </summary>
		public static void Initialize()
		{
			mInstance.Init(new WorkersCompValue(), "WorkersCompValues");
		}


		#region Constructors
		private WorkersCompValueFactory() : base() {}

		public static WorkersCompValueFactory GetFactory() {return mInstance;}
		#endregion

		public override bool IsDataCopiedToNewJobs
		{
			get { return true; }
		}

		public WorkersCompValue GetWorkersCompValue(Job job, Guid UID)
		{	return (WorkersCompValue) base.GetBusinessObject(job, UID);	}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{	return new WorkersCompValue(job, columnValues, this);	}

		/// <summary>
		/// Default creation uses the job-only CreateCommand, so both UIDs are Guid.Empty and the
		/// new row gets no keys.
		/// </summary>
		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{	return CreateWorkersCompValue(job); }

		public WorkersCompValue CreateWorkersCompValue(Job job, Guid geographicAreaUID,
			Guid wcOverrideUID)
		{
			return (WorkersCompValue) CreateBusinessObject(job,
				new CreateCommand(job, geographicAreaUID, wcOverrideUID),
				new GetCommand());
		}

		public WorkersCompValue CreateWorkersCompValue(Job job)
		{
			return (WorkersCompValue) CreateBusinessObject(job,
				new CreateCommand(job),
				new GetCommand());
		}

		public override Type GetRegisterDialogType()
		{
			return null;
		}

		/// <summary>
		/// Fetches only the rows for this area and returns the first one whose override UID
		/// matches, so the cost grows with the number of overrides per area.
		/// </summary>
		public WorkersCompValue GetWorkersCompValue(Job job, Guid geographicAreaUID, Guid wcOverrideUID)
		{	//find the one that has a matching pair
			foreach (WorkersCompValue wcv in this.GetBusinessObjects(job, "GeographicAreaUID", geographicAreaUID))
			{
				if (wcv.WorkersCompOverrideUID == wcOverrideUID) return wcv;
			}

			return null; // need to return null when not found so that 'on the fly' creation in WorkersCompOverride.cs will work as it should.
		}

		/// <summary>
		/// The job is taken from the area, not from the override.
		/// </summary>
		public WorkersCompValue GetWorkersCompValue(GeographicArea area, WorkersCompOverride wcOverride)
		{
			return GetWorkersCompValue(area.JobAttachedTo, area.UID, wcOverride.UID);
		}

		public ArrayList GetWorkersCompValues(WorkersCompOverride wco)
		{
			return this.GetBusinessObjects(wco.JobAttachedTo, "WorkersCompOverrideUID", wco.UID);
		}

		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand() : base() {} // added for usability (to match create)
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			private Job mJob;
			private Guid mAreaUID;
			private Guid mWorkersCompOverrideUID;

			/// <summary>
			/// Chains with Guid.Empty for both keys, which NewBusinessObject treats as having no
			/// keys.
			/// </summary>
			public CreateCommand(Job job) : this(job, Guid.Empty, Guid.Empty) {} //added for usablility

			public CreateCommand(Job job, Guid geographicAreaUID, Guid wcOverrideUID) : base()
			{
				mJob = job; 
				mAreaUID = geographicAreaUID;
				mWorkersCompOverrideUID = wcOverrideUID;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				// Both UIDs must be set. If only one is set, for example the area but not the
				// override, neither key is written.
				if (mAreaUID != Guid.Empty && mWorkersCompOverrideUID != Guid.Empty)
				{
					return new WorkersCompValue(mJob, mAreaUID, mWorkersCompOverrideUID, (WorkersCompValueFactory)factory);
				}
				return new WorkersCompValue(mJob, (WorkersCompValueFactory)factory);
			}

			public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
			{
				return null;
			}

			/// <summary>
			/// Together with a GetCommand that sets no column values and a null already-exists
			/// message, this command asks for a new row on every create and does no matching on key
			/// columns.
			/// </summary>
			public override bool IsAlwaysCreateNew
			{
				get { return true; }
			}

		} //end of CreateCommand
	}
}
