using System;
using System.IO;

using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.SecurityServices
{
	/// <summary>
	/// The licence of this program: the modules it grants, read from the licence file of this machine
	/// (LicenseUtils.GetLicenseFilePath()) or, for a network licence, from the licence server that
	/// AppConfiguration names. A licence file must carry the vendor's signature; nothing in this build
	/// can verify it, so no file is accepted and no module is licensed.
	/// </summary>
	public class SecurityManager
	{
		#region Constants

		private const string kErrorLicenseFileNotFound = "No licence file was found at {0}.";
		private const string kErrorLicenseFileNotVerified = "The licence file {0} is not valid: its signature cannot be verified.";

		#endregion

		#region Fields

		private static readonly object mLock = new object();
		private static SecurityManager mInstance;

		private ModuleFlags mModuleFlags;
		private string mLicenseError = string.Empty;
		private DateTime mExpirationDate = DateTime.MinValue;
		private string mSerialNumber = string.Empty;
		private string mCompanyName = string.Empty;

		#endregion

		private SecurityManager()
		{
			RefreshLicense();
		}

		public static SecurityManager Instance
		{
			get
			{
				lock (mLock)
				{
					if (mInstance == null)
					{
						mInstance = new SecurityManager();
					}
					return mInstance;
				}
			}
		}

		#region Licence

		/// <summary>
		/// True when the licence comes from a licence server (AppConfiguration names its host).
		/// </summary>
		public bool IsNetworkLicense
		{
			get { return !string.IsNullOrEmpty(AppConfiguration.Instance.LicenseServerHost); }
		}

		/// <summary>
		/// The serial number of the licence; empty when there is none.
		/// </summary>
		public string SerialNumber
		{
			get { return mSerialNumber; }
		}

		/// <summary>
		/// The company the licence is issued to; empty when there is none.
		/// </summary>
		public string CompanyName
		{
			get { return mCompanyName; }
		}

		/// <summary>
		/// The last day of the licence; DateTime.MinValue when there is none.
		/// </summary>
		public DateTime ExpirationDate
		{
			get { return mExpirationDate; }
		}

		/// <summary>
		/// Reads the licence again, from the licence server for a network licence, else from the
		/// licence file. When it can't be had, no module is licensed and GetLicenseError tells why.
		/// </summary>
		public void RefreshLicense()
		{
			string error;
			if (IsNetworkLicense)
			{
				new LicenseServerClient(AppConfiguration.Instance.LicenseServerHost, AppConfiguration.Instance.LicenseServerPort).RequestLicense(out error);
			}
			else
			{
				ReadLicenseFile(out error);
			}

			lock (mLock)
			{
				mModuleFlags = 0;
				mExpirationDate = DateTime.MinValue;
				mSerialNumber = string.Empty;
				mCompanyName = string.Empty;
				mLicenseError = error;
			}
		}

		/// <summary>
		/// The modules of the licence; 0 when there is no valid licence.
		/// </summary>
		public ModuleFlags GetModuleFlags()
		{
			lock (mLock)
			{
				return mModuleFlags;
			}
		}

		/// <summary>
		/// Why the licence is not valid (after RefreshLicense).
		/// </summary>
		public string GetLicenseError()
		{
			lock (mLock)
			{
				return mLicenseError;
			}
		}

		public bool HasModule(ModuleFlags module)
		{
			return module != 0 && (GetModuleFlags() & module) == module;
		}

		/// <summary>
		/// Checks the licence file of a licence server machine. On failure licenseFileName is given
		/// the reason; serialNumber is given the licence's serial number when it is valid.
		/// </summary>
		public bool TestServerLicense(ref string licenseFileName, ref string serialNumber)
		{
			string error;
			if (!ReadLicenseFile(out error))
			{
				licenseFileName = error;
				return false;
			}
			licenseFileName = LicenseUtils.GetLicenseFilePath();
			return true;
		}

		/// <summary>
		/// A licence file is valid only with the vendor's signature, which can't be verified here, so
		/// every file is refused.
		/// </summary>
		private static bool ReadLicenseFile(out string error)
		{
			string path = LicenseUtils.GetLicenseFilePath();
			if (!File.Exists(path))
			{
				error = string.Format(kErrorLicenseFileNotFound, path);
				return false;
			}
			error = string.Format(kErrorLicenseFileNotVerified, path);
			return false;
		}

		#endregion

		#region Check out / check in

		/// <summary>
		/// Takes the modules for the command about to run. No licence is valid here (RefreshLicense
		/// leaves no module licensed), so it is refused with the reason in message.
		/// </summary>
		public bool CheckOut(out string message, params ModuleFlags[] modules)
		{
			message = GetLicenseError();
			return false;
		}

		/// <summary>
		/// Gives back modules taken by CheckOut: none is ever taken.
		/// </summary>
		public void CheckIn(ModuleFlags modules)
		{
		}

		#endregion
	}
}
