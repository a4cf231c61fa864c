namespace TalvoNix.UserInterface
{
	public partial class TabPageEx
	{
		public TabPageEx()
		{
		}

		/// <summary>A page whose tab shows the text.</summary>
		public TabPageEx(string text)
		{
			Text = text;
		}
	}
}
