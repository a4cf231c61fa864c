using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The base of the product's windows: HDDispose when the window closes, the visual style applied
	/// as it loads, and its first size as the default layout.
	/// </summary>
	public partial class HDForm : HDBaseForm
	{
		private bool mIsHDDisposed;
		private Size mDefaultClientSize;

		public HDForm()
		{
			StartPosition = FormStartPosition.CenterParent;
			Font = new Font(FontFamily.GenericSansSerif, 8.25f);
			mCaptionController = new CaptionController(this);
		}

		public bool IsHDDisposed
		{
			get { return mIsHDDisposed; }
		}

		/// <summary>Lets go of what the window holds (handlers of business objects); called when it closes.</summary>
		public virtual void HDDispose()
		{
			mIsHDDisposed = true;
		}

		/// <summary>Applies the visual style (icon, colours) to the window.</summary>
		protected virtual void HandleVisualStyleChanged()
		{
		}

		/// <summary>Puts the window back to the size it opened with.</summary>
		protected void RestoreDefaultLayout()
		{
			ClientSize = mDefaultClientSize;
		}

		protected override void OnLoad(EventArgs e)
		{
			mDefaultClientSize = ClientSize;
			HandleVisualStyleChanged();
			base.OnLoad(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (!mIsHDDisposed)
			{
				HDDispose();
			}
		}
	}
}
