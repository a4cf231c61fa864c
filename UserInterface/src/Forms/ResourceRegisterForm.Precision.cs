namespace TalvoNix.UserInterface
{
	public partial class ResourceRegisterForm
	{
		private readonly DecimalPrecisionController mDecimalPrecisionController = new DecimalPrecisionController();

		/// <summary>The number formats of the register's columns.</summary>
		public DecimalPrecisionController DecimalPrecisionController
		{
			get { return mDecimalPrecisionController; }
		}
	}
}
