/*
 * Gives one object for settings shared across components. Three properties check the service
 * registry for installed server components, and the rest forward reads and writes to the
 * process-wide AppConfiguration.Instance. SharedConfig keeps no fields of its own, so every
 * instance sees the same values. Save hands persisting to that same instance.
 */
#region Using Directives

using System;
using System.Collections;

using Microsoft.Win32;

using TalvoNix.CommonStrings;
using TalvoNix.UtilityServices.Configuration;

#endregion

namespace TalvoNix.ConfigurationTool
{
  public class SharedConfig
    {
        /// <summary>
        /// A service counts as installed when its key exists under
        /// HKLM\SYSTEM\CurrentControlSet\Services; the registry is read on every access and nothing
        /// is cached.
        /// </summary>
        public bool IsServerInstalled
        {
            get
            {
                using (RegistryKey currentRegistrySet = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services"))
                {
                    // If the Services key cannot be opened, the null-conditional leaves the subkey
                    // null and the property returns false.
                    using (RegistryKey bidBuildServerKey = currentRegistrySet?.OpenSubKey(TalvoNix.CommonStrings.Tokens.Registry.ServiceNameServer))
                    {
                        return null != bidBuildServerKey;
                    }
                }
            }
        }

        /// <summary>
        /// Same registry check as IsServerInstalled, using the license server service name.
        /// </summary>
        public bool IsLicenseServerInstalled
        {
            get
            {
                using (RegistryKey currentRegistrySet = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services"))
                {
                    using (RegistryKey bidBuildServerKey = currentRegistrySet?.OpenSubKey(TalvoNix.CommonStrings.Tokens.Registry.ServiceNameLicenseServer))
                    {
                        return null != bidBuildServerKey;
                    }
                }
            }
        }

        /// <summary>
        /// Same registry check, using the job consolidation service name.
        /// </summary>
        public bool IsJobConsolidationInstalled
        {
            get
            {
                using (RegistryKey currentRegistrySet = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services"))
                {
                    using (RegistryKey jobConsolidationKey = currentRegistrySet?.OpenSubKey(TalvoNix.CommonStrings.Tokens.Registry.ServiceNameJobConsolidation))
                    {
                        return null != jobConsolidationKey;
                    }
                }
            }
        }

        /// <summary>
        /// Choices for the maximum number of concurrent jobs, 1 to 10, held as strings; nothing in
        /// this class applies them.
        /// </summary>
        public ArrayList JCMaxConcurrentJobsOptions = new ArrayList(new string[10] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" });

    #region Public Properties

    /// <summary>
    /// Maps to BidServerHost; the host name passes through unchanged.
    /// </summary>
    public String HDServer
    {
      get
      {
        return AppConfiguration.Instance.BidServerHost;
      }
      set
      {
        AppConfiguration.Instance.BidServerHost = value;
      }
    }

    /// <summary>
    /// The port is a string and is not range-checked here.
    /// </summary>
    public String HDServerPortNumber
    {
      get
      {
        return AppConfiguration.Instance.BidServerPort;
      }
      set
      {
        AppConfiguration.Instance.BidServerPort = value;
      }
    }

    /// <summary>
    /// Host and port of the license server are forwarded without validation.
    /// </summary>
    public String LicenseServer
    {
      get
      {
        return AppConfiguration.Instance.LicenseServerHost;
      }
      set
      {
        AppConfiguration.Instance.LicenseServerHost = value;
      }
    }

    public String LicenseServerPortNumber
    {
      get
      {
        return AppConfiguration.Instance.LicenseServerPort;
      }
      set
      {
        AppConfiguration.Instance.LicenseServerPort = value;
      }
    }

    public String DBInstanceName
    {
      get
      {
        return AppConfiguration.Instance.DBInstanceName;
      }
      set
      {
        AppConfiguration.Instance.DBInstanceName = value;
      }
    }

    public String DBServiceName
    {
      get
      {
        return AppConfiguration.Instance.DBServiceName;
      }
      set
      {
        AppConfiguration.Instance.DBServiceName = value;
      }
    }

    public String DBHost
    {
      get
      {
        return AppConfiguration.Instance.DBHost;
      }
      set
      {
        AppConfiguration.Instance.DBHost = value;
      }
    }

    /// <summary>
    /// Maps to DatabaseUser; DBPassword below maps to DatabasePassword and is passed through as
    /// given.
    /// </summary>
    public String DBUser
    {
      get
      {
        return AppConfiguration.Instance.DatabaseUser;
      }
      set
      {
        AppConfiguration.Instance.DatabaseUser = value;
      }
    }

    public String DBPassword
    {
      get
      {
        return AppConfiguration.Instance.DatabasePassword;
      }
      set
      {
        AppConfiguration.Instance.DatabasePassword = value;
      }
    }

    /// <summary>
    /// Server-side and local locations are separate settings: the database and log paths exist once
    /// for the database server and once locally, and each is stored on its own.
    /// </summary>
    public String DatabaseServerDatabasesPath
    {
      get
      {
        return AppConfiguration.Instance.DatabaseServerDatabasesPath;
      }
      set
      {
        AppConfiguration.Instance.DatabaseServerDatabasesPath = value;
      }
    }

    public String LocalDatabasesPath
    {
      get
      {
        return AppConfiguration.Instance.LocalDatabasesPath;
      }
      set
      {
        AppConfiguration.Instance.LocalDatabasesPath = value;
      }
    }

    public String DatabaseServerDatabaseLogsPath
    {
      get
      {
        return AppConfiguration.Instance.DatabaseServerDatabaseLogsPath;
      }
      set
      {
        AppConfiguration.Instance.DatabaseServerDatabaseLogsPath = value;
      }
    }

    public String LocalDatabaseLogsPath
    {
      get
      {
        return AppConfiguration.Instance.LocalDatabaseLogsPath;
      }
      set
      {
        AppConfiguration.Instance.LocalDatabaseLogsPath = value;
      }
    }

    /// <summary>
    /// The three group names are forwarded as plain strings; UseRoles is a separate flag that none
    /// of these setters change.
    /// </summary>
    public String AdminsGroup
    {
      get
      {
        return AppConfiguration.Instance.AdminsGroup;
      }
      set
      {
        AppConfiguration.Instance.AdminsGroup = value;
      }
    }

    public String JobDeletersGroup
    {
      get
      {
        return AppConfiguration.Instance.JobDeletersGroup;
      }
      set
      {
        AppConfiguration.Instance.JobDeletersGroup = value;
      }
    }

    public String UsersGroup
    {
      get
      {
        return AppConfiguration.Instance.UsersGroup;
      }
      set
      {
        AppConfiguration.Instance.UsersGroup = value;
      }
    }

    public Boolean UseRoles
    {
      get
      {
        return AppConfiguration.Instance.UseRoles;
      }
      set
      {
        AppConfiguration.Instance.UseRoles = value;
      }
    }

    /// <summary>
    /// AttachmentsPath and AttachmentsEnabled are independent; setting one does not change the
    /// other here.
    /// </summary>
    public String AttachmentsPath
    {
      get
      {
        return AppConfiguration.Instance.AttachmentsPath;
      }
      set
      {
        AppConfiguration.Instance.AttachmentsPath = value;
      }
    }

    public Boolean AttachmentsEnabled
    {
      get
      {
        return AppConfiguration.Instance.AttachmentsEnabled;
      }
      set
      {
        AppConfiguration.Instance.AttachmentsEnabled = value;
      }
    }

    /// <summary>
    /// Enum-typed settings such as DefaultArchiveFormat and SpreadsheetApplication are passed
    /// through unchanged.
    /// </summary>
    public JobArchiveType DefaultArchiveFormat
    {
      get
      {
        return AppConfiguration.Instance.DefaultArchiveFormat;
      }
      set
      {
        AppConfiguration.Instance.DefaultArchiveFormat = value;
      }
    }

    public SpreadsheetApplication SpreadsheetApplication
    {
      get
      {
        return AppConfiguration.Instance.SpreadsheetApplication;
      }
      set
      {
        AppConfiguration.Instance.SpreadsheetApplication = value;
      }
    }

    /// <summary>
    /// No range check happens here, so zero or negative values reach AppConfiguration as they are.
    /// </summary>
    public Int32 ForceSaveIntervalMinutes
    {
      get
      {
        return AppConfiguration.Instance.ForceSaveIntervalMinutes;
      }
      set
      {
        AppConfiguration.Instance.ForceSaveIntervalMinutes = value;
      }
    }

    public String CustomSupportPhoneNumber
    {
      get
      {
        return AppConfiguration.Instance.CustomSupportPhoneNumber;
      }
      set
      {
        AppConfiguration.Instance.CustomSupportPhoneNumber = value;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Calls Save on the same AppConfiguration.Instance that every property above writes to.
    /// </summary>
    public void Save()
    {
      AppConfiguration.Instance.Save();
    }

        #endregion
    }
}
