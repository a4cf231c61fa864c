/*
 * A single shared factory creates, finds and copies timesheet add-ons keyed by description.
 * Initialize registers a prototype and the "TimesheetAddOns" table, and it must run before the
 * factory is used. Creation passes the base factory both a command that builds the object and a
 * lookup command by description; rows already stored are rebuilt through
 * CreateExistingBusinessObject. Inserted add-ons are cloned within a job and moved between jobs.
 */
using System;
using System.Collections;
using TalvoNix.JobServices;
using System.Data.SqlTypes;

namespace TalvoNix.ResourceServices
{
	public class TimesheetAddOnFactory : BusinessObjectFactory, IMergeableFactory, ICloudObsoleteFactory
	{
		#region Framework

		private static readonly TimesheetAddOnFactory mInstance = new TimesheetAddOnFactory();

		public static void Initialize()
		{
			mInstance.Init(new TimesheetAddOn(), "TimesheetAddOns");
		}


		private TimesheetAddOnFactory()
		{ }


		public static TimesheetAddOnFactory GetFactory()
		{
			return mInstance;
		}


		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			// The default add-on is created with an empty description.
			return CreateTimesheetAddOn(job, "");
		}
		#endregion


		public TimesheetAddOn CreateTimesheetAddOn(Job job, string description)
		{
			return
				(TimesheetAddOn)this.CreateBusinessObject(job,
				new CreateCommand(job, description),
				new GetCommand(description));
		}


		/// <summary>
		/// Get the TimesheetAddOn with the specified name.
		/// </summary>
		/// <param name="job">The location where the timesheet addon should be retrieved.</param>
		/// <param name="description">The name of the TimesheetAddOn.</param>
		/// <returns>The internal TimesheetAddOn object.</returns>
		public TimesheetAddOn GetTimesheetAddOn(Job job, string description)
		{
			return (TimesheetAddOn)GetBusinessObject(job, new GetCommand(description));
		}


		public TimesheetAddOn GetTimesheetAddOn(Job job, Guid UID)
		{
			return (TimesheetAddOn)GetBusinessObject(job, UID);
		}


		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new TimesheetAddOn(job, columnValues, this);
		}


		#region GetBusinessObjectCommand
		/// <summary>
		/// A lookup that matches on the Description column only.
		/// </summary>
		protected class GetCommand : BusinessObjectFactory.GetBusinessObjectCommand
		{
			public GetCommand(string description)
			{
				this.mColumnValues["Description"] = description;
			}
		}

		/// <summary>
		/// Holds the job and description until the base factory asks for the new object.
		/// </summary>
		protected class CreateCommand : CreateBusinessObjectCommand
		{
			private Job mJob;
			private string mDescription;

			public CreateCommand(Job job, string description)
			{
				this.mJob = job;
				this.mDescription = description;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new TimesheetAddOn(mJob, mDescription, (TimesheetAddOnFactory)factory);
			}
		}
		#endregion


		#region IMergeableFactory

		/// <summary>
		/// Add-ons from the same job may only be cloned, and those from another job may only be
		/// moved; any other source allows no action (0).
		/// </summary>
		public override BusinessObjectFactory.InsertActionFlags GetAllowedInsertAction(
			Job job, object source, object dest)
		{
			InsertActionFlags allowedActions = 0;

			TimesheetAddOn addOn = source as TimesheetAddOn;
			if (addOn != null)
			{
				if (addOn.JobAttachedTo == job)
				{
					allowedActions = InsertActionFlags.Clone;
				}
				else
				{
					allowedActions = InsertActionFlags.Move;
				}
			}

			return allowedActions;
		}


		/// <summary>
		/// Clones each add-on into the job, passing isMove when the Move bit is set. Other objects
		/// are skipped, and null clones are left out of the returned list. All the work runs in one
		/// batch.
		/// </summary>
		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects,
			ArrayList objects, InsertActionFlags action, Hashtable userResponses)
		{
			object o = null;
			ArrayList xlationList = new ArrayList();

			BeginBatchOperation(job);
			foreach (object obj in objects)
			{
				if (obj is TimesheetAddOn)
				{
					o = ((TimesheetAddOn)obj).CloneTo(job, ((action & InsertActionFlags.Move) > 0));

					if (o != null)
					{
						xlationList.Add(o);
					}
				}
			}
			EndBatchOperation(job);

			return xlationList;
		}
		#endregion


		public override string ToString()
		{
			return "Timesheet Add-on";
		}
	}
}
