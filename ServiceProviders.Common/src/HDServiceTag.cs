using System;
using System.Reflection;

namespace TalvoNix.ServiceProviders.Common
{
    /// <summary>
    /// Marks a service provider: the service type it serves (the menu it joins), the name shown for
    /// it, and the licence modules it needs, each a ModuleFlags name or several joined with "|".
    /// The host loads only assemblies that carry a tag, on the assembly or on one of its types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false)]
    public class HDServiceTag : Attribute
    {
        private string[] mServiceTypes;
        private string mHumanReadableName;
        private string[] mLicenseModuleNames;

        public HDServiceTag(string serviceType, string humanReadableName, params string[] licenseModuleNames)
        {
            mServiceTypes = new string[] { serviceType };
            mHumanReadableName = humanReadableName;
            mLicenseModuleNames = licenseModuleNames;
        }

        public string[] ServiceTypes
        {
            get { return mServiceTypes; }
        }

        public string HumanReadableName
        {
            get { return mHumanReadableName; }
        }

        public string[] LicenseModuleNames
        {
            get { return mLicenseModuleNames; }
        }

        /// <summary>
        /// Returns null when the type carries no tag.
        /// </summary>
        public static HDServiceTag GetHDServiceTag(Type type)
        {
            return (HDServiceTag)Attribute.GetCustomAttribute(type, typeof(HDServiceTag));
        }

        public static bool HasHDServiceTag(Assembly assembly)
        {
            if (Attribute.IsDefined(assembly, typeof(HDServiceTag)))
            {
                return true;
            }
            foreach (Type type in assembly.GetTypes())
            {
                if (Attribute.IsDefined(type, typeof(HDServiceTag)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
