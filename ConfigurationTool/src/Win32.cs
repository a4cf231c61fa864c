using System;
using System.Runtime.InteropServices;

namespace TalvoNix.ConfigurationTool
{
    /// <summary>
    /// user32 calls of the program.
    /// </summary>
    internal static class Win32
    {
        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
