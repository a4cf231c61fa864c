using System;

namespace TalvoNix.JobServices
{
	public partial class PublishedJobFactory
	{
		private static Type mRegisterDialogType;

		/// <summary>The dialog that lists the published jobs (the resource part sets it as it starts).</summary>
		public void SetRegisterDialogType(Type registerDialogType)
		{
			mRegisterDialogType = registerDialogType;
		}

		public override Type GetRegisterDialogType()
		{
			return mRegisterDialogType;
		}
	}
}
