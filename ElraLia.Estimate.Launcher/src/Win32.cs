using System;
using System.Runtime.InteropServices;

namespace ElraLia.Estimate.Launcher
{
	/// <summary>
	/// user32 calls that let the borderless forms be dragged by their panels.
	/// </summary>
	internal static class Win32
	{
		[DllImport("user32.dll")]
		internal static extern bool ReleaseCapture();

		[DllImport("user32.dll")]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
	}
}
