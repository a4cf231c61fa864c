/*
 * Starts the configuration tool as a single Windows Forms dialog per session. Main sets the thread
 * principal policy and visual styles, passes the arguments to AppConfiguration, then creates a
 * named mutex. Only the process that created the mutex runs ConfigurationDialog; a later process
 * brings earlier instances forward and exits. Any exception is shown in a message box, and the
 * mutex is closed in finally on every path.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

#endregion

namespace TalvoNix.ConfigurationTool
{
  static class Program
  {
    #region Entry Point

    [STAThread]
    private static void Main( String[] args )
    {
      bool isFirstInstance = false;

      try
      {
        // With this policy, Thread.CurrentPrincipal resolves to the Windows account, so role
        // checks can use Windows groups.
        Thread.GetDomain().SetPrincipalPolicy( System.Security.Principal.PrincipalPolicy.WindowsPrincipal );
        
        // Both calls must come before the first window is created, or
        // SetCompatibleTextRenderingDefault throws.
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault( false );

        AppConfiguration.ForceNetworkMode( args );

        Boolean isNew;
        AppConfiguration.Initialize( LicenseUsage.ConfigurationTool, false, "BidBuildConfigurationTool", out isNew );

        if( CreateSingleInstanceMutex( out isFirstInstance ) )
          Application.Run( new ConfigurationDialog( args ) );
      }
      catch( Exception exception )
      {
        MessageBox.Show( exception.ToString() );
      }
      finally
      {
        // isFirstInstance stays false if something throws before the mutex exists or this process
        // does not own it.
        CloseSingleInstanceMutex( isFirstInstance );
      }
    }

    #endregion

    #region Private Methods

    #region Single Instance

    private static Mutex mSingleInstanceMutex;

    private static Boolean CreateSingleInstanceMutex( out Boolean isFirstInstance )
    {
      Boolean startApp = true;
      // initiallyOwned takes effect only when the mutex is newly created, so isFirstInstance also
      // says whether this thread owns it. Without a Global\ prefix, the name is per session.
      mSingleInstanceMutex = new Mutex( true, "Configuration Tool Single Instance", out isFirstInstance );

      if( !isFirstInstance )
      {
        FocusFirstInstance();
        startApp = false;
      }

      return startApp;
    }

    private static void CloseSingleInstanceMutex( Boolean release )
    {
      if( mSingleInstanceMutex != null )
      {
        // ReleaseMutex throws when the calling thread does not own the mutex, hence the flag.
        if( release )
          mSingleInstanceMutex.ReleaseMutex();

        mSingleInstanceMutex.Close();
      }
    }

    private static void FocusFirstInstance()
    {
      try
      {
        Process currentInstance = Process.GetCurrentProcess();

        foreach( Process instance in Process.GetProcessesByName( Process.GetCurrentProcess().ProcessName ) )
        {
          if( instance == currentInstance )
            continue;

          // Skips this process and any process started later, so only earlier instances are
          // brought forward.
          if( instance.StartTime >= currentInstance.StartTime )
            continue;

          Win32.SetForegroundWindow( instance.MainWindowHandle );
        }
      }
      catch( Exception ex )
      {
        // Errors such as being denied another process's start time are logged; this instance still
        // exits.
        ex.Log();
      }
    }

    #endregion

    #endregion
  }
}
