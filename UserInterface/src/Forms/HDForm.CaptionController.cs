using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	public partial class HDForm
	{
		/// <summary>The captions of the window and its tabs, which the window's handlers may change.</summary>
		protected CaptionController mCaptionController;
	}

	public partial class CaptionController
	{
		private readonly Form mForm;
		private string mDefaultCaption;

		public CaptionController()
		{
		}

		/// <summary>The captions of the form; its caption when it is first refreshed is the one proposed to the handlers.</summary>
		public CaptionController(Form form)
		{
			mForm = form;
		}

		/// <summary>Gives the form the caption its handlers make of the proposed one.</summary>
		public void RefreshFormCaption()
		{
			if (mForm == null || mForm.IsDisposed)
			{
				return;
			}
			if (mDefaultCaption == null)
			{
				mDefaultCaption = mForm.Text;
			}
			mForm.Text = GetFormCaption(mForm, mDefaultCaption) ?? mDefaultCaption;
		}
	}
}
