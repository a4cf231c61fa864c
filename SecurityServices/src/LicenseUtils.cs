using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

using TalvoNix.CommonStrings;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.SecurityServices
{
	/// <summary>
	/// Where the licence file of this machine is kept, and the machine ID a licence is issued to.
	/// </summary>
	public static class LicenseUtils
	{
		private const string kLicenseFileName = "License.xml";

		/// <summary>
		/// The ID of this machine: the hardware address of its first working network adapter
		/// (in groups of four hex digits), or the machine name when it has none.
		/// </summary>
		public static string GetMachineID()
		{
			NetworkInterface adapter = NetworkInterface.GetAllNetworkInterfaces()
				.Where(a => a.NetworkInterfaceType != NetworkInterfaceType.Loopback && a.GetPhysicalAddress().GetAddressBytes().Length > 0)
				.OrderBy(a => a.OperationalStatus == OperationalStatus.Up ? 0 : 1)
				.ThenBy(a => a.Name, StringComparer.Ordinal)
				.FirstOrDefault();
			if (adapter == null)
			{
				return Environment.MachineName.ToUpperInvariant();
			}

			string hex = adapter.GetPhysicalAddress().ToString();
			return string.Join("-", Enumerable.Range(0, (hex.Length + 3) / 4).Select(i => hex.Substring(i * 4, Math.Min(4, hex.Length - i * 4))));
		}

		/// <summary>
		/// The Licenses folder of the install path.
		/// </summary>
		public static string GetLicenseFolderPath()
		{
			return Path.Combine(AppConfiguration.Instance.InstallPath, Tokens.FoldersAndFiles.FolderNameLicenses);
		}

		public static string GetLicenseFilePath()
		{
			return Path.Combine(GetLicenseFolderPath(), kLicenseFileName);
		}
	}
}
