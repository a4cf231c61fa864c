namespace TalvoNix.UserInterface
{
	public static partial class DefaultFormCaptions
	{
		public static string ContactRecordDialog
		{
			get { return UIContent.ContactRecordDialogTitle; }
		}
	}

	public partial class UIContent
	{
		public static string ContactRecordDialogTitle
		{
			get { return ResourceManager.GetString("ContactRecordDialogTitle", Culture); }
		}
	}
}
