using System.Collections.Generic;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// One tool tip per control, made when first asked for: setting a text shows it, null removes it.
	/// </summary>
	public static class ManagedToolTip
	{
		private static readonly Dictionary<Control, ToolTip> mToolTips = new Dictionary<Control, ToolTip>();

		public static void SetToolTip(Control control, string text)
		{
			ToolTip toolTip;
			if (!mToolTips.TryGetValue(control, out toolTip))
			{
				if (text == null)
				{
					return;
				}
				toolTip = new ToolTip();
				mToolTips[control] = toolTip;
				control.Disposed += (sender, e) =>
				{
					mToolTips.Remove(control);
					toolTip.Dispose();
				};
			}
			if (toolTip.GetToolTip(control) != text)
			{
				toolTip.SetToolTip(control, text);
			}
		}
	}
}
