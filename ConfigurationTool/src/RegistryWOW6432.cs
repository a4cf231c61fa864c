/*
 * Reads one registry value through advapi32, so the caller can pick the 64-bit or 32-bit registry
 * view explicitly rather than the view implied by the process bitness. RegHive supplies the
 * predefined root handles. GetRegKey64 opens the subkey with query rights plus the chosen view
 * flag, reads the value into a string buffer and closes the key.
 */
namespace TalvoNix.ConfigurationTool
{
    using Microsoft.Win32;
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    public static class RegHive
    {
        /// <summary>
        /// The predefined Win32 root key handles, passed as hKey to RegOpenKeyEx.
        /// </summary>
        public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
        public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
    }

    /// <summary>
    /// Provides access to registry keys under Wow6432
    /// 
    /// In Windows 7 for instance, keys under
    /// 
    /// _HKEY_LOCAL_MACHINE_\_SOFTWARE_
    ///      _Wow6432Node_
    /// 
    /// will be considered as 32-bit services. The others are considered 64-bit
    /// services.
    /// 
    /// See http://msdn.microsoft.com/en-us/library/windows/desktop/aa384253(v=vs.85).aspx
    /// for details
    /// </summary>
    public static class RegistryWOW6432
    {
        [DllImport("Advapi32.dll")]
        static extern uint RegOpenKeyEx(UIntPtr hKey, string lpSubKey, uint ulOptions, int samDesired, out UIntPtr phkResult);

        [DllImport("Advapi32.dll")]
        static extern uint RegCloseKey(UIntPtr hKey);

        [DllImport("advapi32.dll")]
        public static extern int RegQueryValueEx(
            UIntPtr hKey,
            string lpValueName,
            int lpReserved,
            ref RegistryValueKind lpType,
            System.Text.StringBuilder lpData,
            ref int lpcbData);


        public static string GetRegKey64(UIntPtr inHive, String inKeyName, string inPropertyName)
        {
            return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_64Key, inPropertyName);
        }

        public static string GetRegKey32(UIntPtr inHive, String inKeyName, string inPropertyName)
        {
            // Routes to the general GetRegKey64 overload with the 32-bit view flag.
            return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_32Key, inPropertyName);
        }

        public static string GetRegKey64(UIntPtr inHive, String inKeyName, RegSAM in32or64key, string inPropertyName)
        {
            UIntPtr hkResult = UIntPtr.Zero;
            try
            {
                uint ERROR_SUCCESS = 0;
                // Access mask 1 is KEY_QUERY_VALUE, combined with the view flag; any non-zero
                // return counts as failure and leads to null.
                if (RegOpenKeyEx(inHive, inKeyName, 0, 1 | (int)in32or64key, out hkResult) == ERROR_SUCCESS)
                {
                    RegistryValueKind type = RegistryValueKind.Unknown;
                    // count starts as the buffer size and is updated by RegQueryValueEx; a value
                    // too large for the buffer fails the query, and the method returns null.
                    int count = 1024;
                    StringBuilder sb = new StringBuilder(count);

                    if (RegQueryValueEx(hkResult, inPropertyName, 0, ref type, sb, ref count) == ERROR_SUCCESS)
                        return sb.ToString();
                }
            }
            finally
            {
                // Closes the key whenever it was opened, including when the query failed.
                if (hkResult != UIntPtr.Zero)
                    RegCloseKey(hkResult);
            }

            return null;
        }
    }
}
