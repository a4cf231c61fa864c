namespace TalvoNix.SecurityServices
{
	public partial class Action
	{
		/// <summary>True for an action offered as an item of a menu (it has a ParentIdentifier).</summary>
		public bool IsMenu
		{
			get { return !string.IsNullOrEmpty(ParentIdentifier); }
		}
	}
}
