/*
 * Wraps native Windows APIs for these tasks: turning a mapped drive path into its UNC form,
 * creating a network share, finding the share name that exposes a local path, testing for a remote
 * drive, and detecting a running server process or service. The static methods share the DllImport
 * declarations, native structs and error-code constants. Each method marshals managed values into
 * unmanaged buffers, calls the API and frees the buffers in finally blocks. GetUncPath reports
 * failure by returning an empty string, while the share methods throw NetApiWrapperException with
 * the text Win32ErrorCodeToMessage produces for the code.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.ServiceProcess;
using System.Runtime.InteropServices;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// A general exception containing information that is returned by
    /// a native method.
    /// </summary>
    [ComVisible(true)]
    public class NetApiWrapperException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <c>NetApiWrapperException</c> class with the provided message.
        /// </summary>
        public NetApiWrapperException(String Message) : base(Message)
        { }
    }

    /// <summary>
    /// A utility that can be used to interrogate a machine 
    /// about information such as network shares, and services.
    /// </summary>
    [ComVisible(true)]
    public class NetApiWrapper
    {
        /// <summary>
        /// Native return codes compared against the results of WNetGetUniversalName and
        /// NetShareEnum; UNIVERSAL_NAME_INFO_LEVEL requests the UNIVERSAL_NAME_INFO layout declared
        /// below.
        /// </summary>
        protected const int NO_ERROR = 0;
        protected const int ERROR_MORE_DATA = 234;
        protected const int ERROR_NOT_CONNECTED = 2250;
        protected const int UNIVERSAL_NAME_INFO_LEVEL = 1;

        /// <summary>
        /// Can be used to specify the permitions and capabilities 
        /// to control a service.
        /// </summary>
        public enum ServiceControlAccessRights : int
        {
            /// <summary>
            /// The values combine as flags; AllAccess is the bitwise OR of every other member.
            /// </summary>
            StandardRightsRequired = 0xF0000,
            Connect = 0x0001,
            CreateService = 0x0002,
            EnumerateService = 0x0004,
            Lock = 0x0008,
            QueryLockStatus = 0x0010,
            ModifyBootConfig = 0x0020,
            AllAccess = (StandardRightsRequired | Connect | CreateService |
                         EnumerateService | Lock | QueryLockStatus | ModifyBootConfig)
        }
        ///<summary>
        /// Retrieves a handle to the specified service control manager database. 
        /// The service control manager maintains the database of installed services and drivers.
        ///</summary>
        ///<param name="lpMachineName">A null-terminated string that names the target computer. 
        /// If the pointer is NULL or points to an empty string, the function connects to the local computer.</param>
        ///<param name="lpSCDB">A null-terminated string that specifies the name of the service control manager database to open. 
        ///This should be a null pointer.</param>
        ///<param name="desiredAccess">The access to service control manager database.</param>
        ///<returns>If the function succeeds, the return value is a handle to the specified service control manager database. </returns>
        [DllImport("advapi32.dll", EntryPoint = "OpenSCManager")]
        public static extern IntPtr OpenSCManager(string lpMachineName, string lpSCDB, ServiceControlAccessRights desiredAccess);
        ///<summary>
        ///Opens an existing service.
        ///</summary>
        ///<param name="hSCManager">A handle to the service control manager database. </param>
        ///<param name="serviceName">The name of the service to be opened.</param>
        ///<param name="desiredAccess">The desired access right to the service.</param>
        ///<returns>If the function succeeds, the return value is a handle to the service.</returns>
        [DllImport("advapi32.dll", EntryPoint = "OpenService")]
        public static extern IntPtr OpenService(IntPtr hSCManager, string serviceName, ServiceControlAccessRights desiredAccess);
        ///<summary>
        ///Closes a handle to a service control manager or service object. 
        ///</summary>
        ///<param name="hSCObject">Handle to the service control manager database. </param>
        ///<returns>If the function succeeds, the return value is nonzero.</returns>
        [DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle")]
        public static extern bool CloseServiceHandle(IntPtr hSCObject);
        /// <summary>
        /// Sequential layout holding one marshaled string pointer, so PtrToStructure on a filled
        /// buffer copies the name into a managed string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct UNIVERSAL_NAME_INFO
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpUniversalName;
        }

        /// <summary>
        /// Two overloads of the same export: this one lets the marshaler pass the struct directly
        /// on the first attempt, and the IntPtr overload below takes a raw buffer of whatever size
        /// the first call reports.
        /// </summary>
        [DllImport("mpr.dll")]
        private static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel,
                                                        ref UNIVERSAL_NAME_INFO lpBuffer, ref int lpBufferSize);

        [DllImport("mpr", CharSet = CharSet.Auto)]
        protected static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel,
                                                         IntPtr lpBuffer, ref int lpBufferSize);

        [DllImport("Kernel32.dll")]
        private static extern int GetDriveType(string lpRootPathName);

        [DllImport("Kernel32.dll")]
        private static extern int FormatMessage(int flags, IntPtr source, int messageId, int
            languageId, StringBuilder buffer, int size, IntPtr arguments);


        /// <summary>
        /// Frees buffers that the Net API allocates itself, such as the one NetShareEnum returns;
        /// memory allocated through Marshal is freed with the matching Marshal call instead.
        /// </summary>
        [DllImport("Netapi32.dll")]
        private static extern int NetApiBufferFree(
            IntPtr Buffer);

        [DllImport("Netapi32.dll")]
        private static extern int NetShareAdd(
            [MarshalAs(UnmanagedType.LPWStr)] string strServer,
            int dwLevel,
            IntPtr buf,
            IntPtr parm_err);

        [DllImport("Netapi32.dll")]
        private static extern int NetShareEnum(
            [MarshalAs(UnmanagedType.LPWStr)] string strServerName,
            int dwLevel,
            IntPtr buf,
            int prefmaxlen,
            IntPtr entriesread,
            IntPtr totalentries,
            IntPtr resume_handle);

        /// <summary>
        /// these are from winbase.h
        /// </summary>
        public enum DriveType : int
        {
            /// <summary>
            /// Values returned by GetDriveType; IsNetworkDrive checks only for DRIVE_REMOTE.
            /// </summary>
            DRIVE_UNKNOWN = 0,
            DRIVE_NO_ROOT_DIR = 1,
            DRIVE_REMOVABLE = 2,
            DRIVE_FIXED = 3,
            DRIVE_REMOTE = 4,
            DRIVE_CDROM = 5,
            DRIVE_RAMDISK = 6
        }

        private enum NetError : int
        {
            /// <summary>
            /// The offsets from NERR_BASE give 2116, 2118 and 2123; this class compares results
            /// only against NERR_Success.
            /// </summary>
            NERR_Success = 0,
            NERR_BASE = 2100,
            NERR_UnknownDevDir = (NERR_BASE + 16),
            NERR_DuplicateShare = (NERR_BASE + 18),
            NERR_BufTooSmall = (NERR_BASE + 23),
        }

        public enum SHARE_TYPE : ulong
        {
            /// <summary>
            /// CreateShare casts the chosen value to uint for the native type field; STYPE_SPECIAL
            /// is the high bit and still fits in a uint.
            /// </summary>
            STYPE_DISKTREE = 0,
            STYPE_PRINTQ = 1,
            STYPE_DEVICE = 2,
            STYPE_IPC = 3,
            STYPE_SPECIAL = 0x80000000,
        }

        /// <summary>
        /// Checks if the machine has an instance of the BID/BUILD Server running. It checks for both the
        /// service and the process name.
        /// </summary>
        public static bool CheckIsServer()
        {
            // The process name is checked first; if enumerating processes throws, the error is
            // logged and the service scan below still runs.
            string ServerProcessName = "BidBuildServer";
            bool retVal = false;

            try
            {
                retVal = Process.GetProcessesByName(ServerProcessName).Length > 0;
            }
            catch (Exception ex)
            {
                LogManager.Log(ex);
            }

            // Services are scanned only when no process was found; the name comparison is exact
            // and case-sensitive.
            if (!retVal)
            {
                ServiceController[] services = ServiceController.GetServices();
                foreach (ServiceController service in services)
                {
                    if (service.ServiceName == "BID-BUILD Server")
                    {
                        retVal = true;
                        break;
                    }
                }
            }

            return retVal;
        }

        public static string GetUncPath(string mappedDrive)
        {
            try
            {
                // size starts as the managed struct size, and the call updates it to the number of
                // bytes actually needed.
                UNIVERSAL_NAME_INFO ni = new UNIVERSAL_NAME_INFO();
                int size = Marshal.SizeOf(ni);

                // make the API call
                int result = WNetGetUniversalName(mappedDrive, UNIVERSAL_NAME_INFO_LEVEL, ref ni, ref size);

                // if we have more data to get (not sure if this is happening)
                // increase the buffer size and make the call again
                if (ERROR_MORE_DATA == result)
                {
                    // The retry uses the IntPtr overload with a buffer of the reported size. The
                    // struct is read from the buffer only when the call succeeds, and the buffer
                    // is freed either way.
                    IntPtr buffPtr = Marshal.AllocHGlobal(size);

                    try
                    {
                        result = WNetGetUniversalName(mappedDrive, UNIVERSAL_NAME_INFO_LEVEL, buffPtr, ref size);
                        if (result == 0)
                            ni = (UNIVERSAL_NAME_INFO) Marshal.PtrToStructure(buffPtr, typeof (UNIVERSAL_NAME_INFO));

                    }
                    finally
                    {
                        Marshal.FreeHGlobal(buffPtr);
                    }
                }

                // Any result other than success returns an empty string; ERROR_NOT_CONNECTED
                // differs only in the console message it writes.
                switch (result)
                {
                    case NO_ERROR:
                        return ni.lpUniversalName;
                    case ERROR_NOT_CONNECTED:
                        Console.WriteLine(@"Share is not connected");
                        return string.Empty;
                    default:
                        return string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from marshaling or the call are logged and also returned as an empty
                // string.
                LogManager.Log(ex);
                return string.Empty;
            }
        }

        private static string Win32ErrorCodeToMessage(int ErrorCode)
        {
            // The message is whatever FormatMessage writes into this 1024-character buffer for the
            // code; sb.Capacity passes that limit to the call.
            StringBuilder sb = new StringBuilder(1024);
            FormatMessage(0x1000, IntPtr.Zero, ErrorCode, 0, sb, sb.Capacity, IntPtr.Zero);
            return sb.ToString();
        }


        /// <summary>
        /// Field order must follow the native level 502 share record, because the struct is copied
        /// to and from unmanaged memory field by field in sequence; GetShareName also steps through
        /// enumerated entries by its marshaled size.
        /// </summary>
        private struct SHARE_INFO_502
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string netname;
            public uint type;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string remark;
            public Int32 permissions;
            public Int32 max_uses;
            public Int32 current_uses;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string path;
            public IntPtr passwd;
            public Int32 reserved;
            public IntPtr security_descriptor;
        }

        public static void CreateShare(String aServer, String aPath, String aShareName, String aShareDesc, SHARE_TYPE aShareType)
        {
            // aServer must not be null. An empty server becomes null, which the Net API takes as
            // the local computer; otherwise two leading backslashes are added when missing, e.g.
            // host becomes \\host.
            if (aServer.Length == 0)
                aServer = null;
            else if (!aServer.StartsWith(@"\\"))
            {
                aServer = aServer.Insert(0, @"\\");
            }
            // Removes one trailing backslash, e.g. C:\Data\ becomes C:\Data.
            if (aPath.EndsWith("\\"))
                aPath = aPath.Substring(0, aPath.Length - 1);

            SHARE_INFO_502 ssi = new SHARE_INFO_502();
            ssi.netname = aShareName;
            ssi.type = (uint)aShareType;
            ssi.permissions = 0;
            ssi.path = aPath;
            ssi.passwd = (System.IntPtr)0;
            ssi.remark = aShareDesc;
            // A max_uses of -1 is the Net API's value for no connection limit; passwd and
            // security_descriptor stay zero pointers.
            ssi.max_uses = -1;
            ssi.security_descriptor = (System.IntPtr)0;

            Int32 ret = 0;
            Int32 parm_err = 0;
            IntPtr pSsi = IntPtr.Zero;

            // The struct is copied into CoTaskMem memory sized by Marshal.SizeOf, and that memory
            // is freed as soon as NetShareAdd returns, before the result is examined.
            pSsi = Marshal.AllocCoTaskMem(Marshal.SizeOf(ssi));
            try
            {
                Marshal.StructureToPtr(ssi, pSsi, false);
                ret = NetShareAdd(aServer, 502, pSsi, (IntPtr)parm_err);
            }
            finally
            {
                Marshal.FreeCoTaskMem(pSsi);
            }
            // Any nonzero code becomes a NetApiWrapperException whose message is the text
            // Win32ErrorCodeToMessage produces for that code.
            if (ret != 0)
                throw new NetApiWrapperException(Win32ErrorCodeToMessage(ret));
        }

        public static String GetShareName(String aServer, String aPath)
        {
            // Each of the four allocations is one pointer-sized cell that NetShareEnum writes
            // into: the returned buffer pointer, entries read, total entries and the resume
            // handle.
            Int32 bufsize = Marshal.SizeOf(typeof(IntPtr));
            if (aServer.Length == 0)
                aServer = null;
            else if (!aServer.StartsWith(@"\\"))
            {
                aServer = aServer.Insert(0, @"\\");
            }
            if (aPath.EndsWith("\\"))
                aPath = aPath.Substring(0, aPath.Length - 1);
            // Lowercasing the normalized path, together with lowercasing each share path below,
            // makes the match case-insensitive, e.g. both C:\Data\ and c:\data match a share on
            // C:\DATA.
            aPath = aPath.ToLower();
            IntPtr pBuf = Marshal.AllocCoTaskMem(bufsize);
            IntPtr pEnt_r = Marshal.AllocCoTaskMem(bufsize);
            IntPtr pTot_ent = Marshal.AllocCoTaskMem(bufsize);
            IntPtr pResume_handle = Marshal.AllocCoTaskMem(bufsize);
            try
            {
                Int32 ret;
                do
                {
                    Marshal.WriteIntPtr(pBuf, IntPtr.Zero);
                    Marshal.WriteIntPtr(pEnt_r, IntPtr.Zero);
                    Marshal.WriteIntPtr(pTot_ent, IntPtr.Zero);
                    Marshal.WriteIntPtr(pResume_handle, IntPtr.Zero);

                    // A prefmaxlen of -1 asks for all available data in one buffer, which the API
                    // allocates and stores through pBuf; all four cells are zeroed before every
                    // call.
                    ret = NetShareEnum(aServer, 502, pBuf, -1, pEnt_r, pTot_ent, pResume_handle);

                    IntPtr pUsioTemp = Marshal.ReadIntPtr(pBuf);
                    // pUsioBuff keeps the start of the buffer for NetApiBufferFree, while
                    // pUsioTemp walks forward one SHARE_INFO_502 at a time.
                    IntPtr pUsioBuff = pUsioTemp;

                    try
                    {
                        // ERROR_MORE_DATA still delivers entries, so both codes are searched; any
                        // other code throws with Win32ErrorCodeToMessage's text.
                        if ((ret == (Int32)NetError.NERR_Success)
                            || (ret == ERROR_MORE_DATA))
                        {
                            Int32 eRead = Marshal.ReadInt32(pEnt_r);
                            for (Int32 i = 0; i < eRead; i++)
                            {
                                SHARE_INFO_502 si = (SHARE_INFO_502)Marshal.PtrToStructure(pUsioTemp, typeof(SHARE_INFO_502));
                                //Comparing avoiding invariant culture, because we're dealing with a path
                                if (si.path.ToLower().Equals(aPath))
                                {
                                    // Returning here still runs both finally blocks, so the Net
                                    // buffer and the four cells are freed; only the first share
                                    // whose path matches is returned.
                                    return si.netname;
                                }
                                pUsioTemp += Marshal.SizeOf(typeof(SHARE_INFO_502));
                            }
                        }
                        else
                            throw new NetApiWrapperException(Win32ErrorCodeToMessage(ret));
                    }
                    finally
                    {
                        NetApiBufferFree(pUsioBuff);
                    }

                } while (ret == ERROR_MORE_DATA);
            }
            finally
            {
                Marshal.FreeCoTaskMem(pBuf);
                Marshal.FreeCoTaskMem(pEnt_r);
                Marshal.FreeCoTaskMem(pTot_ent);
                Marshal.FreeCoTaskMem(pResume_handle);
            }
            // Reached when every enumerated share has been examined without a match; the message
            // shows the lowercased path.
            throw new NetApiWrapperException("A network share for " + aPath + " was not found.");            
        }

        public static bool IsNetworkDrive(String rootPath)
        {
            // rootPath goes straight to GetDriveType, e.g. Z:\ for a mapped drive; any other type,
            // including unknown, gives false.
            return GetDriveType(rootPath) == (int)DriveType.DRIVE_REMOTE;
        }

    }

}
