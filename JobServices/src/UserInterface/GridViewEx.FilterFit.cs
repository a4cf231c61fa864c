using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class GridViewEx
	{
		/// <summary>True when the object meets the filter's conditions (as the hidden filter is applied).</summary>
		public static bool IsFilterFit(Filter filter, BusinessObject businessObject)
		{
			return IsFit(filter, businessObject);
		}
	}
}
