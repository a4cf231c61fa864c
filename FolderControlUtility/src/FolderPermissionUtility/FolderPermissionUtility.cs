/*
 * Holds two helpers for the folder permission tool. InstalledApp looks up an application's install
 * folder in the local machine registry, under Tokens.Registry.SubKeyCompany plus the app name. It
 * keeps the folder only if it exists and always ends it with a backslash. OperatingSystemEx
 * classifies the OS once in its static constructor: it reads the service pack through the Win32
 * GetVersionEx call, captures Environment.OSVersion, and derives an OSName. Its public static
 * properties then just return those cached values.
 */
using System;
using System.Security;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Windows.Forms;
using System.IO;
using System.Management;
using Microsoft.Win32;
using TalvoNix.CommonStrings;

namespace FolderPermissionUtility
{
	/// <summary>
	/// An installed application and its install path.
	/// </summary>
	public class InstalledApp
	{
		//
		// Member variables
		//
		private string mInstallPath;
		private string mAppName;

		/// <summary>
		/// Only the two-argument constructor sets this; otherwise it is false.
		/// </summary>
		private bool mNetworkServiceOnly;

		/// <summary>
		/// Initializes a new instance of the <see cref="InstalledApp"/> class.
		/// </summary>
		/// <param name="appName">Name of the app.</param>
		/// <param name="networkServiceOnly">if set to <c>true</c> [network service only].</param>
		public InstalledApp(string appName, bool networkServiceOnly):
			this(appName)
		{
			// The chained constructor has already done the registry lookup, so this only adds the
			// flag.
			mNetworkServiceOnly = networkServiceOnly;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InstalledApp"/> class.
		/// </summary>
		/// <param name="appName">Name of the app.</param>
		public InstalledApp(string appName)
		{
			// Stays null unless the registry value names an existing folder, so a null InstallPath
			// means the app or its folder was not found.
			string installPath = null;

			try
			{
				// If the subkey is absent, OpenSubKey gives null and the null-conditional below
				// yields null instead of throwing.
				using(RegistryKey appKey = Registry.LocalMachine.OpenSubKey(Tokens.Registry.SubKeyCompany + "\\" + appName))
				{
					// A missing value, or one that is not a string, becomes null through the as
					// cast.
					string fldrStore = appKey?.GetValue(Tokens.Registry.KeyValueNameInstallPath) as string;
				
					if(string.IsNullOrWhiteSpace(fldrStore) == false && Directory.Exists(fldrStore) == true)
					{
						installPath = fldrStore;
						// Lets callers append file names directly: C:\Apps\Tool becomes
						// C:\Apps\Tool\, while C:\Apps\Tool\ is left unchanged.
						if(installPath.EndsWith("\\") == false)
						{
							installPath = installPath + "\\";
						}
					}
				}

				// Assigned only after the lookup, so if anything above throws, both InstallPath
				// and AppName stay null.
				mInstallPath = installPath;
				mAppName = appName;
			}
			catch
			{
				//
				// No need to report anything, if the install path cannot be read
				// then just exit
				//
			}
		}

		/// <summary>
		/// Gets a value indicating whether [network service only].
		/// </summary>
		/// <value>
		///   <c>true</c> if [network service only]; otherwise, <c>false</c>.
		/// </value>
		public bool NetworkServiceOnly
		{
			get { return mNetworkServiceOnly;}
		}

		/// <summary>
		/// Gets the install path.
		/// </summary>
		/// <value>The install path.</value>
		public string InstallPath
		{
			get { return mInstallPath;}
		}

		/// <summary>
		/// Gets the name of the app.
		/// </summary>
		/// <value>The name of the app.</value>
		public string AppName
		{
			get{ return mAppName;}
		}
	}

	/// <summary>
	/// Operating system helper class
	/// </summary>
	public class OperatingSystemEx
	{
        /// <summary>
        /// OSName Enumeration
        /// </summary>
        public enum OSName { WinXP, Win2000, Win2003Server, Vista, Other }

        //
        // Used to obtain the service pack level
		//
        private struct OSVERSIONINFO
        {
            /// <summary>
            /// Must hold the structure size before GetVersionEx is called, since the API reads it
            /// to know which layout it was given.
            /// </summary>
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
			/// <summary>
			/// Marshalled as an inline buffer of 128 characters matching the native array, and
			/// holds the service pack text.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
        }

        /// <summary>
        /// Service pack status
        /// </summary>
        public enum SP {None, ServicePack1, ServicePack2, ServicePack3, ServicePack4, ServicePack5, ServicePack6}

		//
		// Member variables
		//
		static private OperatingSystem	mOperatingSystem;
		static private SP			    mServicePack;
		static private OSName		    mOSName;

        [DllImport("kernel32.Dll")]
        private static extern short GetVersionEx(ref OSVERSIONINFO o);

		/// <summary>
		/// GetOSName reads Version and Platform, which dereference mOperatingSystem, so it must run
		/// after that field is set.
		/// </summary>
		static OperatingSystemEx()
		{
            mServicePack = GetServicePack();
			mOperatingSystem = Environment.OSVersion;
            GetOSName();
		}

        //
        // Class accessors
        //

        /// <summary>
        /// Gets the name of the Operating System
        /// </summary>
        static public OSName Name
        {
            get { return mOSName;}
        }

        /// <summary>
        /// Gets the Service Pack level or SP.None
        /// </summary>
        static public SP ServicePack
        {
            get { return mServicePack;}
        }

		static OperatingSystem OperatingSystem
		{
			get { return mOperatingSystem;}
		}

		
		/// <summary>
		/// Gets the Version of the operating system
		/// </summary>
		static public Version Version
		{
			get { return mOperatingSystem.Version;}
		}

		/// <summary>
		/// Gets the Platform ID of the operating system
		/// </summary>
		static public PlatformID Platform
		{
			get { return mOperatingSystem.Platform;}
		}

		/// <summary>
		/// Checks if we support this operating system
		/// </summary>
		static public bool IsSupported
		{
			// Only OSName.Other is rejected; every name GetOSName recognises counts as supported.
			get  
			{ 
				bool value = true;

				if(Name == OSName.Other)
				{
					value = false;
				}

				return value;
			}
		}

        //
        // Private helper methods
        //

        /// <summary>
        /// Finds the OS Name
        ///    Major Version   Minor Version   OS Version
        ///       5               0            Windows 2000
        ///       5               1            Windows XP
        ///       5               2            Windows 2003 Server
        ///       6               0            Vista
        /// </summary>
        static private void GetOSName()
        {
            // For example, 5.1 on Win32NT gives WinXP and 5.3 gives Other, while 6.1 still gives
            // Vista because every 6.x minor maps there. Other majors or platforms assign nothing
            // here.
            if(Version.Major == 5 && OperatingSystemEx.Platform == PlatformID.Win32NT) //if it's OS version 5.x...
            {                
                switch(Version.Minor)
                {
                    case 0:						
                        mOSName = OSName.Win2000;                        
                        break;
                    case 1:						
                        mOSName = OSName.WinXP;						        
                        break;
                    case 2:
                        mOSName = OSName.Win2003Server;						
                        break;
                    default:
                        mOSName = OSName.Other;                        
                        break;
                }
            }
            else if(Version.Major == 6 && OperatingSystemEx.Platform == PlatformID.Win32NT) //if it's OS version 6.x..
            {                
                mOSName = OSName.Vista;
            }
        }

        /// <summary>
        ///  Determines the Service Pack that is installed on the system
        /// </summary>
        static private SP GetServicePack()
        {            
            SP servicePack = SP.None;
            
            try
            {
                OSVERSIONINFO o = new OSVERSIONINFO();
                o.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFO));
                
                // If the call leaves szCSDVersion empty or null, no case below matches and the
                // result is SP.None.
                GetVersionEx(ref o);                                
                
                if(o.szCSDVersion == "")
                {
                    servicePack = SP.None;
                }
                else
                {
                    // Only the exact texts Service Pack 1 through 6 are recognised; any other
                    // wording leaves SP.None.
                    switch(o.szCSDVersion)
                    {
                        case "Service Pack 1":
                            servicePack = SP.ServicePack1;
                            break;
                        case "Service Pack 2":
                            servicePack = SP.ServicePack2;
                            break;
                        case "Service Pack 3":
                            servicePack = SP.ServicePack3;
                            break;
                        case "Service Pack 4":
                            servicePack = SP.ServicePack4;
                            break;
                        case "Service Pack 5":
                            servicePack = SP.ServicePack5;
                            break;
                        case "Service Pack 6":
                            servicePack = SP.ServicePack6;
                            break;
                    }
                }
            }
            catch
            {
            }

            // Any exception, such as a failure to call into kernel32, is swallowed and yields
            // SP.None.
            return servicePack;
        }
	}
}
