using System.Collections;
using System.Windows.Forms;

namespace TalvoNix.JobServices
{
	public static partial class DragDropHelper
	{
		/// <summary>The format under which a register drags business objects (an ArrayList of them).</summary>
		public const string kDataFormat = "BidBuildDragAndDropData";

		private const int kShiftKeyState = 4;
		private const int kControlKeyState = 8;

		/// <summary>The business objects being dragged; an empty list when the drag carries none.</summary>
		public static ArrayList GetArrayListFromArgs(DragEventArgs e)
		{
			return (e.Data != null && e.Data.GetDataPresent(kDataFormat) ? e.Data.GetData(kDataFormat) as ArrayList : null) ?? new ArrayList();
		}

		/// <summary>The first business object being dragged; null when the drag carries none.</summary>
		public static object GetFirstObjectFromArgs(DragEventArgs e)
		{
			ArrayList objects = GetArrayListFromArgs(e);
			return (objects.Count == 0 ? null : objects[0]);
		}

		public static bool IsControlHeld(int keyState)
		{
			return (keyState & kControlKeyState) != 0;
		}

		public static bool IsShiftHeld(int keyState)
		{
			return (keyState & kShiftKeyState) != 0;
		}
	}
}
