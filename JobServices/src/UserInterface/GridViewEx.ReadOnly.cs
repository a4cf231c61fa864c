namespace TalvoNix.UserInterface
{
	public partial class GridViewEx
	{
		/// <summary>True when the view's cells take no typing.</summary>
		public bool ReadOnly
		{
			get { return !OptionsBehavior.Editable; }
			set { OptionsBehavior.Editable = !value; }
		}
	}
}
