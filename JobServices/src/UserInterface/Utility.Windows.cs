using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	public static partial class Utility
	{
		/// <summary>Raised to close every open selection register (their picks are cancelled).</summary>
		public static event EventHandler HideAllSelectionRegisters;

		/// <summary>Closes every open selection register; their picks are cancelled.</summary>
		public static void OnHideAllSelectionRegisters()
		{
			HideAllSelectionRegisters?.Invoke(null, EventArgs.Empty);
		}

		/// <summary>The program's icon (that of the running program's file); a blank icon when it has none.</summary>
		public static Icon GetAppIcon()
		{
			Assembly entry = Assembly.GetEntryAssembly();
			try
			{
				if (entry != null)
				{
					Icon icon = Icon.ExtractAssociatedIcon(entry.Location);
					if (icon != null)
					{
						return icon;
					}
				}
			}
			catch (ArgumentException)
			{
			}
			return GetIcon(entry == null ? null : entry.GetName().Name);
		}

		/// <summary>Shows the message in front of the window with an OK button.</summary>
		public static DialogResult MessageBoxShow(IWin32Window owner, string text, string caption)
		{
			return MessageBoxShow(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
		}
	}

	/// <summary>The product's images by name; the image files are not part of the sources, so each is a blank placeholder of its size.</summary>
	public static class ImageUtility
	{
		private const int kPickerImageSize = 16;

		/// <summary>The image at the size; scaled: at the screen's scale rather than at 96 dpi.</summary>
		public static Image GetImage(string imageName, Size size, bool isScaled)
		{
			if (isScaled)
			{
				using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
				{
					size = new Size((int)Math.Round(size.Width * graphics.DpiX / 96f), (int)Math.Round(size.Height * graphics.DpiY / 96f));
				}
			}
			Bitmap bitmap = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
			bitmap.Tag = imageName;
			return bitmap;
		}

		/// <summary>The image of a picker (the small image beside a look-up).</summary>
		public static Image GetPickerImage(string imageName, bool isScaled)
		{
			return GetImage(imageName, new Size(kPickerImageSize, kPickerImageSize), isScaled);
		}
	}
}
