using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The product's date editor.
	/// </summary>
	public class DateEditEx : DateEdit
	{
	}
}
