namespace TalvoNix.UserInterface
{
	public partial class UIContent
	{
		public static string ContactRecordDialogTitle
		{
			get { return ResourceManager.GetString("ContactRecordDialogTitle", Culture); }
		}

		public static string ResourceAssemblyRegisterDialogTitle
		{
			get { return ResourceManager.GetString("ResourceAssemblyRegisterDialogTitle", Culture); }
		}
	}

	public static partial class DefaultFormCaptions
	{
		public static string ContactRecordDialog
		{
			get { return UIContent.ContactRecordDialogTitle; }
		}

		public static string ResourceAssemblyRegisterDialog
		{
			get { return UIContent.ResourceAssemblyRegisterDialogTitle; }
		}
	}
}
