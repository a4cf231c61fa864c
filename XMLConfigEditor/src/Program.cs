using System;
using System.Windows.Forms;

namespace Talvonix.XMLConfigEditor
{
	internal static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main( string[] args )
		{
            // These must run before any window is created. STAThread is needed by the file dialogs
            // and drag and drop.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );
            Application.Run( new ConfigEditorForm( args ) );
		}
	}
}
