using System;
using System.Collections;
using System.Collections.Generic;

namespace TalvoNix.JobServices
{
	/// <summary>An object that a factory made in a job (reported at the end of a batch).</summary>
	public class BusinessObjectCreatedEventArgs : BusinessObjectEventArgs
	{
		public BusinessObjectCreatedEventArgs(BusinessObject businessObject)
			: base(businessObject)
		{
		}

		public BusinessObject CreatedObject
		{
			get { return AffectedBusinessObject; }
		}
	}

	/// <summary>An object that was deleted from a job (reported at the end of a batch).</summary>
	public class BusinessObjectDeletedEventArgs : BusinessObjectEventArgs
	{
		public BusinessObjectDeletedEventArgs(BusinessObject businessObject)
			: base(businessObject)
		{
		}

		public BusinessObject DeletedObject
		{
			get { return AffectedBusinessObject; }
		}
	}

	/// <summary>The changes of a factory's objects in a job, told to the factory's listeners.</summary>
	public class BusinessObjectsUpdatedEventArgs : BusinessObjectsChangedEventArgs
	{
		public BusinessObjectsUpdatedEventArgs(Job job, BusinessObjectFactory factory, List<BusinessObjectUpdatedEventArgs> updatedArgsList)
			: base(job, updatedArgsList ?? new List<BusinessObjectUpdatedEventArgs>())
		{
			Factory = factory;
		}
	}

	/// <summary>The objects a factory made in a job.</summary>
	public class BusinessObjectsCreatedEventArgs : EventArgs
	{
		public BusinessObjectsCreatedEventArgs(Job job, BusinessObjectFactory factory, ArrayList businessObjects)
		{
			Job = job;
			Factory = factory;
			BusinessObjects = businessObjects;
		}

		public Job Job { get; private set; }
		public BusinessObjectFactory Factory { get; private set; }
		public ArrayList BusinessObjects { get; private set; }
	}

	/// <summary>The objects deleted from a job.</summary>
	public class BusinessObjectsDeletedEventArgs : EventArgs
	{
		public BusinessObjectsDeletedEventArgs(Job job, BusinessObjectFactory factory, ArrayList businessObjects)
		{
			Job = job;
			Factory = factory;
			BusinessObjects = businessObjects;
		}

		public Job Job { get; private set; }
		public BusinessObjectFactory Factory { get; private set; }
		public ArrayList BusinessObjects { get; private set; }
	}

	public delegate void BusinessObjectUpdatedEventHandler(BusinessObjectUpdatedEventArgs e);
	public delegate void BusinessObjectsCreatedEventHandler(BusinessObjectsCreatedEventArgs e);
	public delegate void BusinessObjectsDeletedEventHandler(BusinessObjectsDeletedEventArgs e);
}
