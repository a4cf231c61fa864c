namespace TalvoNix.UserInterface
{
	public partial class UIContent
	{
		public static string UnitOfMeasureConvertValuesPrompt
		{
			get { return ResourceManager.GetString("UnitOfMeasureConvertValuesPrompt", Culture); }
		}

		public static string UnitOfMeasureConversionFactorPrompt
		{
			get { return ResourceManager.GetString("UnitOfMeasureConversionFactorPrompt", Culture); }
		}
	}
}
