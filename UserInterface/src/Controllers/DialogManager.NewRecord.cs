using System.Collections;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public sealed partial class DialogManager
	{
		/// <summary>As ShowRecordDialog(job, objects, navigationList, isNew, re_throw_exception), with no records to step through.</summary>
		public object ShowRecordDialog(Job job, ArrayList businessObjects, bool isNew, bool re_throw_exception)
		{
			return ShowRecordDialog(job, businessObjects, null, isNew, re_throw_exception);
		}
	}
}
