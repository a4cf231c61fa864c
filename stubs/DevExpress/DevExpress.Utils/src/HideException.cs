// Stand-in for DevExpress.Utils.HideException (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;

namespace DevExpress.Utils
{
	/// <summary>Thrown when the user cancels an edit (e.g. with Escape) while the row is being left.</summary>
	public class HideException : Exception
	{
	}
}
