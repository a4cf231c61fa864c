using System;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Runs work on the thread of the user interface. The program's start calls Initialize on that
	/// thread before any window opens.
	/// </summary>
	public static class GuiThreadInvoker
	{
		private static Control mControl;

		public static void Initialize()
		{
			if (mControl == null)
			{
				mControl = new Control();
				mControl.CreateControl();
			}
		}

		/// <summary>
		/// The user-interface thread is the one the control (the main window) was made on.
		/// </summary>
		public static void Initialize(Control control)
		{
			if (mControl == null)
			{
				mControl = control;
			}
		}

		/// <summary>True off the user-interface thread.</summary>
		public static bool InvokeRequired
		{
			get { return mControl != null && mControl.InvokeRequired; }
		}

		public static IAsyncResult BeginInvoke(Delegate method, params object[] args)
		{
			return mControl.BeginInvoke(method, args);
		}
	}
}
