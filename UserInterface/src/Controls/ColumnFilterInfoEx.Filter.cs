using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class ColumnFilterInfoEx
	{
		/// <summary>The column's filter; its conditions are its text.</summary>
		public ColumnFilterInfoEx(Filter filter)
			: this(filter, null)
		{
		}
	}
}
