using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class ControlPropertyBinding
	{
		private DisplayStyle mPermanentDisplayStyle = DisplayStyle.None;

		/// <summary>
		/// The control keeps the style whatever the objects say, until it is cleared: with
		/// DisplayStyle.ReadOnly the control only shows the value.
		/// </summary>
		public void SetPermanentDisplayStyle(DisplayStyle displayStyle)
		{
			mPermanentDisplayStyle = displayStyle;
			UpdateControl(true);
		}

		/// <summary>The control follows the objects again.</summary>
		public void ClearPermanentDisplayStyle()
		{
			mPermanentDisplayStyle = DisplayStyle.None;
			UpdateControl(true);
		}

		private bool IsPermanentlyReadOnly
		{
			get { return (mPermanentDisplayStyle & DisplayStyle.ReadOnly) != 0; }
		}
	}
}
