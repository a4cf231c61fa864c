using System.Collections;

namespace TalvoNix.JobServices
{
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>Inserts the objects when PreInsertBusinessObjects allows it, asking the user nothing; null when it refuses.</summary>
		public ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action)
		{
			return InsertBusinessObjects(job, parentObjects, objects, action, false);
		}
	}

	public partial class BusinessObject
	{
		/// <summary>The object of the job that stands for this one (GetLikeInstance with no parent).</summary>
		public BusinessObject GetLikeInstance(Job job)
		{
			return GetLikeInstance(job, null);
		}
	}
}
