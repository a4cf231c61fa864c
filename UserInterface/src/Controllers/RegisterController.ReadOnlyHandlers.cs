namespace TalvoNix.UserInterface
{
	public partial class RegisterController
	{
		/// <summary>Takes back a rule AddBusinessObjectReadOnlyHandler added.</summary>
		public void RemoveBusinessObjectReadOnlyHandler(BusinessObjectReadOnlyEventHandler handler)
		{
			mReadOnlyHandlers -= handler;
		}
	}
}
