/*
 * A serializable business object identified only by its description, created through
 * ResourceFileFactory and edited with ResourceFileRecordDialog.
 */
using System;

using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	[Serializable]
	public class ResourceFile : BareDescription
	{
		protected internal ResourceFile() { }

		protected internal ResourceFile( Job job, string description, ResourceFileFactory factory )
			: base( job, description, factory ) { }

		protected internal ResourceFile( Job job, object[] columnValues, ResourceFileFactory factory )
			: base( job, columnValues, factory ) { }

		public override BusinessObject GetLikeInstance( Job job, BusinessObject parent )
		{
			// The like instance is looked up in the given job by matching Description through the
			// owning factory; the parent argument is not used.
			return ((ResourceFileFactory) mFactory).GetResourceFile( job, this.Description );
		}

		public override Type GetRecordDialogType()
		{
			return typeof( GUI.ResourceFileRecordDialog );
		}
	}
}
