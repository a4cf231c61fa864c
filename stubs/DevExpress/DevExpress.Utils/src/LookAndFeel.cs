// Stand-in for DevExpress.LookAndFeel (DevExpress WinForms), written from the callers in this tree: not DevExpress code.

namespace DevExpress.LookAndFeel
{
	/// <summary>The look that dialogs are shown in. This stand-in draws with plain WinForms, so there is one look.</summary>
	public class UserLookAndFeel
	{
		private static readonly UserLookAndFeel mDefault = new UserLookAndFeel();

		public static UserLookAndFeel Default
		{
			get { return mDefault; }
		}
	}
}
