/*
 * Reads and writes SAP integration settings in the BidBuildServer executable's configuration file.
 * It covers appSettings keys and WCF client endpoints with their basicHttpBinding entries. When a
 * getter finds its key or endpoint missing, it adds a default, saves the file through SaveConfig
 * (which reloads mConfiguration), and refreshes the matching ConfigurationManager section. A
 * setter on an existing entry only changes the loaded Configuration in memory, so a later
 * SaveConfig call is needed to persist it. Numeric settings are clamped into fixed ranges on both
 * read and write, and AdditionalConfigurations calls four getters to seed their defaults.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Text;

namespace TalvoNix.ConfigurationTool
{
    /// <summary>
    /// Configuration wrapper for the server executable, built on BaseAppConfig; every SAP property
    /// goes through the single mConfiguration object, and a null mConfiguration makes getters
    /// return their fallback and setters return without change.
    /// </summary>
    internal sealed class IntegrationHdServerConfig : BaseAppConfig
    {
        // Fields
        private SharedConfig mSharedConfig;

        /// <summary>
        /// appSettings keys; each getter adds its key with a default the first time it is read, so
        /// these names are what appear in the saved file.
        /// </summary>
        private const string mSAPEnabledKey = "SAPIntegrationEnabled"; //enable or disable the SAP Integration feature
        private const string mSAPSchuleTimespanKey = "SAPScheduleTimespanInMinutes";
        private const string mSAPLogPollIntervalInSeconds = "LogPollIntervalInSeconds";
        private const string mSAPLogPollTimeoutInMinutes = "LogPollTimeoutInMinutes";
        private const string mSAPUserKey = "SAPUserName";
        private const string mSAPPassKey = "SAPPassword";
        /// <summary>
        /// Names matched against the Name of client endpoints in system.serviceModel/client; a
        /// missing name triggers creation of a default endpoint.
        /// </summary>
        private const string mSAPClientEndpointLogMessageName = "MESSAGE_LOGGING";
        private const string mSAPClientEndpointLogDisplayName = "DISPLAY_LOGGING";
        private const string mSAPClientEndpointIntegrationServiceClientName = "SAPIntegrationServiceClient";
        /// <summary>
        /// Placeholder defaults written into the file when a key or endpoint is created, so an
        /// unconfigured value is visible in the file rather than empty.
        /// </summary>
        private const string mDefaultUser = "SAP_USER_NAME_NEEDS_TO_BE_CONFIGURED";
        private const string mDefaultPassword = "SAP_PASSWORD_NEEDS_TO_BE_CONFIGURED";
        private const string mDefaultSAPIntegrationServiceClientUrl = "http://localhost:8081/service/";
        private const string mDefaultLogMessageUrl = "http://MESSAGE_LOGGING_URL_NEEDS_TO_BE_CONFIGURED";
        private const string mDefaultLogDisplayUrl = "http://DISPLAY_LOGGING_URL_NEEDS_TO_BE_CONFIGURED";
        /// <summary>
        /// Each numeric setting has a default, a minimum and a maximum; reads and writes clamp into
        /// the range, e.g. a timeout of 1 becomes 3 and 2000 becomes 1440.
        /// </summary>
        private const int SAPLogPollTimeoutInMinutesDefault = 5;
        private const int SAPLogPollTimeoutInMinutesMin = 3;
        private const int SAPLogPollTimeoutInMinutesMax = 1440; //24hrs
        private const int SAPLogPollIntervalInSecondsDefault = 240; //4mins in seconds is the default
        private const int SAPLogPollIntervalInSecondsMin = 30;
        /// <summary>
        /// 1 * 24 * 3600 = 86400 seconds, so the interval range is 30 to 86400 seconds.
        /// </summary>
        private const int SAPLogPollIntervalInSecondsMax = 1 * 24 * 3600;
        private const int SAPScheduleTimespanInMinutesDefault = 30;
        private const int SAPScheduleTimespanInMinutesMin = 6;
        private const int SAPScheduleTimespanInMinutesMax = 1440;
        /// <summary>
        /// The loaded configuration that all properties read and change; SaveConfig replaces it
        /// with a freshly loaded instance after each successful save.
        /// </summary>
        private System.Configuration.Configuration mConfiguration;

        // Properties
        public SharedConfig SharedConfig
        {
            // Created on first access and then reused for the life of this object.
            get
            {
                // Lazy loading for the SharedConfig field
                return mSharedConfig ?? (mSharedConfig = new SharedConfig());
            }
        }

        /// <summary>
        /// Combined with ".exe" and ConfigFilePath in LoadConfiguration to locate the configuration
        /// file, so changing it changes which file is edited.
        /// </summary>
        public override string ExeName
        {
            get
            {
                return "BidBuildServer";
            }
        }

        /// <summary>
        /// Fixed service registry key name that this class supplies to BaseAppConfig.
        /// </summary>
        public override string ServiceRegistryKeyName
        {
            get
            {
                return "BID-BUILD Server";
            }
        }

        /// <summary>
        /// Returns false when nothing is loaded or when saving throws; on success it reloads, so
        /// references to sections or settings taken before the call belong to the old Configuration
        /// object.
        /// </summary>
        public override bool SaveConfig()
        {
            if (mConfiguration == null)
            {
                return false;
            }

            try
            {
                // Writes every pending in-memory change, including earlier setter changes on
                // existing keys, not only the entry just added by the caller.
                mConfiguration.Save();
                // Reloads from disk so mConfiguration reflects what was actually written; setters
                // that keep editing after a save must fetch sections again from the new object.
                LoadConfiguration();

                return true;
            }
            catch
            {
                return false;
            }
        }

        // Constructors

        /// <summary>
        /// Initializes a new instance of the IntegrationHdServerConfig class.
        /// </summary>
        public IntegrationHdServerConfig()
        {
            // Loads at construction, so every property can use mConfiguration straight away; if
            // loading yields null, properties fall back to defaults.
            LoadConfiguration();
        }

        /// <summary>
        /// Gets or sets the SAP Integration Enabled/Disabled value.
        /// </summary>
        public bool SapIntegrationEnabled
        {
            get
            {
                // Null-conditional access leaves settings null when no configuration is loaded,
                // which the next check turns into a false result.
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return false;
                }

                // Add the key if it doesn't exist
                if (!settings.AllKeys.Contains(mSAPEnabledKey))
                {
                    // Seeds the key with "False", so a file without the key reads as disabled.
                    settings.Add(mSAPEnabledKey, Convert.ToString(false));

                    // Saving writes the new key to disk; settings still points at the old
                    // collection, which already holds the added key, so the read below still finds
                    // it.
                    if (SaveConfig())
                    {
                        // Makes ConfigurationManager.AppSettings in this process reread the
                        // section instead of serving its cached copy.
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }

                var result = settings[mSAPEnabledKey]?.Value;
                // Convert.ToBoolean returns false for a null value and accepts "True"/"False" in
                // any case; other text makes it throw, and this getter does not catch that.
                return Convert.ToBoolean(result);
            }
            set
            {
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return;
                }

                if (!settings.AllKeys.Contains(mSAPEnabledKey))
                {
                    // A missing key is added with the given value and saved at once, while an
                    // existing key is only changed in memory below.
                    settings.Add(mSAPEnabledKey, Convert.ToString(value));

                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }
                else
                {
                    // In-memory change only; nothing reaches disk until SaveConfig runs, either
                    // directly or as a side effect of a getter that adds a missing key.
                    settings[mSAPEnabledKey].Value = Convert.ToString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SAP Log Poll Interval In Seconds value
        /// If no value then sets it to the default
        /// </summary>
        public int SapLogPollIntervalInSeconds
        {
            get
            {
                // Starts from the 240-second default, which is returned unchanged when there is no
                // configuration or the stored text is blank or not an integer.
                int resultInSeconds = SAPLogPollIntervalInSecondsDefault;

                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return resultInSeconds;
                }

                // Adds the default and saves on first read, so the key appears in the file after
                // any read.
                if (!settings.AllKeys.Contains(mSAPLogPollIntervalInSeconds))
                {
                    settings.Add(mSAPLogPollIntervalInSeconds, Convert.ToString(SAPLogPollIntervalInSecondsDefault));

                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }

                // Checked again because the block above can add the key; the key is present here
                // in every case except a missing settings object.
                if (settings.AllKeys.Contains(mSAPLogPollIntervalInSeconds))
                {
                    string logPollIntervalinSeconds = settings[mSAPLogPollIntervalInSeconds]?.Value;
                    if (!string.IsNullOrWhiteSpace(logPollIntervalinSeconds))
                    {
                        try
                        {
                            // A non-integer value such as "4.5" or "abc" throws here before
                            // assignment, so the catch leaves the 240 default in place.
                            resultInSeconds = Convert.ToInt32(logPollIntervalinSeconds);
                            // Clamps into 30..86400, e.g. a stored 10 returns 30 and a stored
                            // 100000 returns 86400; the stored text itself is not rewritten.
                            if (resultInSeconds < SAPLogPollIntervalInSecondsMin)
                            {
                                resultInSeconds = SAPLogPollIntervalInSecondsMin;
                            }
                            else if (resultInSeconds > SAPLogPollIntervalInSecondsMax)
                            {
                                resultInSeconds = SAPLogPollIntervalInSecondsMax;
                            }
                        }
                        catch
                        {
                            //just ignore it
                        }
                    }
                }

                return resultInSeconds;
            }
            set
            {
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return;
                }

                // Clamps before storing so the file never holds an out-of-range interval written
                // through this property, e.g. 5 is saved as 30.
                var valueToSet = value;
                if (valueToSet < SAPLogPollIntervalInSecondsMin)
                {
                    valueToSet = SAPLogPollIntervalInSecondsMin;
                }
                else if (valueToSet > SAPLogPollIntervalInSecondsMax)
                {
                    valueToSet = SAPLogPollIntervalInSecondsMax;
                }

                // A new key is saved immediately; an existing key is only updated in memory and
                // needs a later SaveConfig.
                if (!settings.AllKeys.Contains(mSAPLogPollIntervalInSeconds))
                {
                    settings.Add(mSAPLogPollIntervalInSeconds, Convert.ToString(valueToSet));

                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }
                else
                {
                    // In-memory change only; persist it with SaveConfig.
                    settings[mSAPLogPollIntervalInSeconds].Value = Convert.ToString(valueToSet);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SAP Log Poll Timeout In Minutes value
        /// If no value then sets it to the default
        /// </summary>
        public int SapLogPollTimeoutInMinutes
        {
            get
            {
                // Falls back to the 5-minute default for a missing configuration, blank text or a
                // non-integer value.
                int timeoutInMinutes = SAPLogPollTimeoutInMinutesDefault;
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return timeoutInMinutes;
                }

                // First read adds the key with 5 and saves the file.
                if (!settings.AllKeys.Contains(mSAPLogPollTimeoutInMinutes))
                {
                    settings.Add(mSAPLogPollTimeoutInMinutes, Convert.ToString(SAPLogPollTimeoutInMinutesDefault));

                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }

                if (settings.AllKeys.Contains(mSAPLogPollTimeoutInMinutes))
                {
                    string logPollTimeout = settings[mSAPLogPollTimeoutInMinutes]?.Value;
                    if (!string.IsNullOrWhiteSpace(logPollTimeout))
                    {
                        try
                        {
                            // Parsed and then clamped into 3..1440 minutes, e.g. a stored 0
                            // returns 3; a parse failure leaves the default.
                            timeoutInMinutes = Convert.ToInt32(logPollTimeout);
                            if (timeoutInMinutes < SAPLogPollTimeoutInMinutesMin)
                            {
                                timeoutInMinutes = SAPLogPollTimeoutInMinutesMin;
                            }
                            else if (timeoutInMinutes > SAPLogPollTimeoutInMinutesMax)
                            {
                                timeoutInMinutes = SAPLogPollTimeoutInMinutesMax;
                            }
                        }
                        catch
                        {
                            //just ignore it
                        }
                    }
                }

                return timeoutInMinutes;
            }
            set
            {
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return;
                }

                // Clamped to 3..1440 before storing, e.g. 2000 is saved as 1440.
                var valueToSave = value;
                if (value < SAPLogPollTimeoutInMinutesMin)
                {
                    valueToSave = SAPLogPollTimeoutInMinutesMin;
                }
                else if (value > SAPLogPollTimeoutInMinutesMax)
                {
                    valueToSave = SAPLogPollTimeoutInMinutesMax;
                }

                // Only the add path saves to disk; the else branch changes memory only.
                if (!settings.AllKeys.Contains(mSAPLogPollTimeoutInMinutes))
                {

                    settings.Add(mSAPLogPollTimeoutInMinutes, Convert.ToString(valueToSave));

                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }
                else
                {
                    settings[mSAPLogPollTimeoutInMinutes].Value = Convert.ToString(valueToSave);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SAP Schedule timepsan in minutes.
        /// </summary>
        public int SapScheduleTimespanInMinutes
        {
            get
            {
                // Falls back to the 30-minute default for a missing configuration, blank text or a
                // non-integer value.
                int timespanInMinutes = SAPScheduleTimespanInMinutesDefault;
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return timespanInMinutes;
                }

                // First read adds the key with 30 and saves the file.
                if (!settings.AllKeys.Contains(mSAPSchuleTimespanKey))
                {
                    settings.Add(mSAPSchuleTimespanKey, Convert.ToString(SAPScheduleTimespanInMinutesDefault));

                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }

                if (settings.AllKeys.Contains(mSAPSchuleTimespanKey))
                {
                    string sapScheduleTimespan = settings[mSAPSchuleTimespanKey]?.Value;
                    if (!string.IsNullOrWhiteSpace(sapScheduleTimespan))
                    {
                        try
                        {
                            // Parsed and then clamped into 6..1440 minutes, e.g. a stored 5
                            // returns 6; a parse failure leaves the default.
                            timespanInMinutes = Convert.ToInt32(sapScheduleTimespan);
                            if (timespanInMinutes < SAPScheduleTimespanInMinutesMin)
                            {
                                timespanInMinutes = SAPScheduleTimespanInMinutesMin;
                            }
                            else if (timespanInMinutes > SAPScheduleTimespanInMinutesMax)
                            {
                                timespanInMinutes = SAPScheduleTimespanInMinutesMax;
                            }
                        }
                        catch
                        {
                            //just ignore it
                        }
                    }
                }

                return timespanInMinutes;
            }
            set
            {
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return;
                }

                // Clamped to 6..1440 before storing, e.g. 1 is saved as 6.
                var valueToSave = value;
                if (value < SAPScheduleTimespanInMinutesMin)
                {
                    valueToSave = SAPScheduleTimespanInMinutesMin;
                }
                else if (value > SAPScheduleTimespanInMinutesMax)
                {
                    valueToSave = SAPScheduleTimespanInMinutesMax;
                }

                // Only the add path saves; an existing key is updated in memory and needs a later
                // SaveConfig.
                if (!settings.AllKeys.Contains(mSAPSchuleTimespanKey))
                {
                    settings.Add(mSAPSchuleTimespanKey, Convert.ToString(valueToSave));

                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }
                else
                {
                    settings[mSAPSchuleTimespanKey].Value = Convert.ToString(valueToSave);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SAP User name.
        /// </summary>
        /// <returns>The SAP User name value if set, otherwise the default.</returns>
        /// <value>The value to assign to the SAP user.</value>
        public string SapUser
        {
            get
            {
                // The placeholder user is returned when no configuration is loaded or the stored
                // value is blank or whitespace.
                var result = mDefaultUser;
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return result;
                }

                // Add the key if it doesn't exist
                if (!settings.AllKeys.Contains(mSAPUserKey))
                {
                    // Writes the placeholder into the file on first read, so the file shows that
                    // the user still needs configuring.
                    settings.Add(mSAPUserKey, mDefaultUser);

                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }

                if (settings.AllKeys.Contains(mSAPUserKey))
                {
                    var tmp = settings[mSAPUserKey]?.Value;
                    // Whitespace counts as unset, so a value of "  " yields the placeholder rather
                    // than the blank text.
                    if (!string.IsNullOrWhiteSpace(tmp))
                    {
                        result = tmp;
                    }
                }
                return result;
            }
            set
            {
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return;
                }

                if (!settings.AllKeys.Contains(mSAPUserKey))
                {
                    // The value is stored as given, without trimming or validation.
                    settings.Add(mSAPUserKey, value);

                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }
                else
                {
                    settings[mSAPUserKey].Value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SAP Password.
        /// </summary>
        /// <returns>The SAP Password value if set, otherwise the default.</returns>
        /// <value>The value to assign to the SAP password.</value>
        public string SapPassword
        {
            get
            {
                // The placeholder password is returned when no configuration is loaded or the
                // stored value is blank or whitespace.
                var result = mDefaultPassword;
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return result;
                }

                // Add the key if it doesn't exist
                if (!settings.AllKeys.Contains(mSAPPassKey))
                {
                    // Writes the placeholder into the file on first read so the setting is present
                    // for editing.
                    settings.Add(mSAPPassKey, mDefaultPassword);
                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }

                if (settings.AllKeys.Contains(mSAPPassKey))
                {
                    var tmp = settings[mSAPPassKey]?.Value;
                    // Whitespace counts as unset, so only non-blank stored text replaces the
                    // placeholder.
                    if (!string.IsNullOrWhiteSpace(tmp))
                    {
                        result = tmp;
                    }
                }
                return result;
            }
            set
            {
                var settings = mConfiguration?.AppSettings.Settings;

                if (settings == null)
                {
                    return;
                }

                if (!settings.AllKeys.Contains(mSAPPassKey))
                {
                    // Stored in appSettings as given, without transformation; an existing key is
                    // changed in memory only.
                    settings.Add(mSAPPassKey, value);

                    if (SaveConfig())
                    {
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }
                else
                {
                    settings[mSAPPassKey].Value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SAP Log Message URL.
        /// </summary>
        public string SapLogMessageUrl
        {
            get
            {
                try
                {
                    // The as-cast yields null when there is no configuration or the section is not
                    // a ClientSection, and the getter then returns null rather than a default URL.
                    var serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
                    if (serviceModel == null)
                    {
                        return null;
                    }

                    // Endpoint names are compared exactly; when none matches, a default endpoint
                    // (and, if missing, its binding) is added before saving.
                    if (!serviceModel.Endpoints.Cast<ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointLogMessageName))
                    {
                        // Adds the endpoint to the section of the current mConfiguration, which
                        // serviceModel also refers to, so the First call below finds it even after
                        // SaveConfig reloads.
                        this.CreateDefaultSapLogMessageConfiguration();
                        if (SaveConfig())
                        {
                            ConfigurationManager.RefreshSection("system.serviceModel/client");
                        }
                    }

                    // Returns the endpoint address as text; First throws only if the endpoint is
                    // still absent, and the catch then returns the placeholder URL.
                    return serviceModel.Endpoints.Cast<ChannelEndpointElement>()
                        .First(ep => ep.Name == mSAPClientEndpointLogMessageName).Address.ToString();
                }
                catch
                {
                    // Any failure while reading or creating the endpoint yields the placeholder
                    // URL.
                    return mDefaultLogMessageUrl;
                }

            }
            set
            {
                try
                {
                    // Without a client section the setter returns and nothing is stored.
                    var serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
                    if (serviceModel == null)
                    {
                        return;
                    }

                    if (!serviceModel.Endpoints.Cast<ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointLogMessageName))
                    {
                        // Creates the endpoint with its placeholder address; the value passed in
                        // is applied afterwards.
                        this.CreateDefaultSapLogMessageConfiguration();
                        if (SaveConfig())
                        {
                            ConfigurationManager.RefreshSection("system.serviceModel/client");
                            // Fetched again because SaveConfig replaced mConfiguration, and edits
                            // to the old section object would never be saved.
                            serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
                        }
                    }

                    // new Uri throws for null, relative or malformed text, and the catch discards
                    // it, leaving the address as it was; a valid address is changed in memory only
                    // until SaveConfig runs.
                    serviceModel.Endpoints.Cast<ChannelEndpointElement>()
                            .First(ep => ep.Name == mSAPClientEndpointLogMessageName).Address = new Uri(value);
                }
                catch
                {
                    //do nothing, just keeping it this way won't break us.
                    //this is creating tolerence for junk ok values
                }
            }
        }

        /// <summary>
        /// Gets or sets the SAP Log Display URL.
        /// </summary>
        public string SapLogDisplayUrl
        {
            get
            {
                try
                {
                    // Null is returned when there is no client section; errors after this point
                    // return the placeholder display URL instead.
                    var serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
                    if (serviceModel == null)
                    {
                        return null;
                    }

                    // A missing DISPLAY_LOGGING endpoint is created together with the shared
                    // SAPBinding if that binding is not present.
                    if (!serviceModel.Endpoints.Cast<ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointLogDisplayName))
                    {
                        this.CreateDefaultSapLogDisplayConfiguration();
                        if (SaveConfig())
                        {
                            ConfigurationManager.RefreshSection("system.serviceModel/client");
                        }
                    }

                    // Reads from the section obtained before any save, which already contains a
                    // newly added endpoint.
                    return serviceModel.Endpoints.Cast<ChannelEndpointElement>()
                        .First(ep => ep.Name == mSAPClientEndpointLogDisplayName).Address.ToString();
                }
                catch
                {
                    return mDefaultLogDisplayUrl;
                }

            }
            set
            {
                try
                {
                    // No client section means the setter has nothing to update and returns.
                    var serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
                    if (serviceModel == null)
                    {
                        return;
                    }

                    if (!serviceModel.Endpoints.Cast<ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointLogDisplayName))
                    {
                        this.CreateDefaultSapLogDisplayConfiguration();
                        if (SaveConfig())
                        {
                            ConfigurationManager.RefreshSection("system.serviceModel/client");
                            // Refetched from the reloaded configuration so the address change
                            // lands on the object a later SaveConfig writes.
                            serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
                        }
                    }

                    // An invalid URI throws and is swallowed, so junk input leaves the existing
                    // address untouched.
                    serviceModel.Endpoints.Cast<ChannelEndpointElement>()
                            .First(ep => ep.Name == mSAPClientEndpointLogDisplayName).Address = new Uri(value);
                }
                catch
                {
                    //do nothing, just keeping it this way won't break us.
                    //this is creating tolerence for junk ok values
                }
            }
        }

        /// <summary>
        /// Gets or sets the SAP Integration Service URL.
        /// </summary>
        public string SapIntegrationServiceUrl
        {
            get
            {
                try
                {
                    // Returns null without a client section; any exception afterwards yields the
                    // localhost default URL.
                    var serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
                    if (serviceModel == null)
                    {
                        return null;
                    }

                    // A missing SAPIntegrationServiceClient endpoint is created with its own
                    // SAPIntegrationBinding rather than the shared SAPBinding.
                    if (!serviceModel.Endpoints.Cast<ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointIntegrationServiceClientName))
                    {
                        this.CreateDefaultSapIntegrationServiceClientConfiguration();
                        if (SaveConfig())
                        {
                            ConfigurationManager.RefreshSection("system.serviceModel/client");
                        }
                    }

                    return serviceModel.Endpoints.Cast<ChannelEndpointElement>()
                        .First(ep => ep.Name == mSAPClientEndpointIntegrationServiceClientName).Address.ToString();
                }
                catch
                {
                    // Failure falls back to the same localhost URL that a newly created endpoint
                    // receives.
                    return mDefaultSAPIntegrationServiceClientUrl;
                }

            }
            set
            {
                try
                {
                    var serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
                    if (serviceModel == null)
                    {
                        return;
                    }

                    if (!serviceModel.Endpoints.Cast<ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointIntegrationServiceClientName))
                    {
                        this.CreateDefaultSapIntegrationServiceClientConfiguration();
                        if (SaveConfig())
                        {
                            ConfigurationManager.RefreshSection("system.serviceModel/client");
                            // Refetched because the save reloaded mConfiguration; the new address
                            // below is then in memory only until the next SaveConfig.
                            serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
                        }
                    }

                    // Uri parsing failures are caught, so only absolute, well-formed URLs replace
                    // the stored address.
                    serviceModel.Endpoints.Cast<ChannelEndpointElement>()
                            .First(ep => ep.Name == mSAPClientEndpointIntegrationServiceClientName).Address = new Uri(value);
                }
                catch
                {
                    //do nothing, just keeping it this way won't break us.
                    //this is creating tolerence for junk ok values
                }
            }
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        private void LoadConfiguration()
        {
            // Resolves the configuration for ConfigFilePath combined with "BidBuildServer.exe";
            // this replaces mConfiguration, which callers holding older section references must
            // account for.
            mConfiguration = Utils.GetConfiguration(Path.Combine(ConfigFilePath, ExeName + ".exe"));
        }

        /// <summary>
        /// Creates the default SAP Integration Service client configuration.
        /// </summary>
        private void CreateDefaultSapIntegrationServiceClientConfiguration()
        {
            // Only adds the endpoint; the caller is responsible for saving, and it checks
            // beforehand that no endpoint of this name exists.
            var serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
            if (serviceModel != null)
            {
                ChannelEndpointElement ep = new ChannelEndpointElement
                {
                    Name = mSAPClientEndpointIntegrationServiceClientName,
                    Contract = "TalvoNix.SAPWebServices.ISAPIntegrationService",
                    BindingConfiguration = "SAPIntegrationBinding",
                    Binding = "basicHttpBinding",
                    Address = new Uri(mDefaultSAPIntegrationServiceClientUrl)
                };
                serviceModel.Endpoints.Add(ep);
            }

            // The endpoint's BindingConfiguration names SAPIntegrationBinding, so the binding is
            // added here when the bindings section lacks it.
            var bindingSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
            if (bindingSection != null)
            {
                // Checking by name keeps a second creation from adding a duplicate binding entry.
                if (!bindingSection.BasicHttpBinding.Bindings.Cast<BasicHttpBindingElement>().Any(binding => binding.Name == "SAPIntegrationBinding"))
                {
                    this.CreateDefaultSapIntegrationBinding();
                }
            }
        }

        /// <summary>
        /// Creates the default SAP log message configuration.
        /// </summary>
        private void CreateDefaultSapLogMessageConfiguration()
        {
            // Adds the MESSAGE_LOGGING endpoint with the placeholder address; saving is left to
            // the caller.
            var serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
            if (serviceModel != null)
            {
                ChannelEndpointElement ep = new ChannelEndpointElement
                {
                    Name = mSAPClientEndpointLogMessageName,
                    Contract = "_TORRITEC_MSG_v2_LOGGING",
                    BindingConfiguration = "SAPBinding",
                    Binding = "basicHttpBinding",
                    Address = new Uri(mDefaultLogMessageUrl)
                };
                serviceModel.Endpoints.Add(ep);
            }

            var bindingSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
            if (bindingSection != null)
            {
                // SAPBinding is shared with the display endpoint, so this check stops it being
                // added twice when both endpoints are created.
                if (!bindingSection.BasicHttpBinding.Bindings.Cast<BasicHttpBindingElement>().Any(binding => binding.Name == "SAPBinding"))
                {
                    this.CreateDefaultSapBindings();
                }
            }
        }

        /// <summary>
        /// Creates the default SAP log display configuration.
        /// </summary>
        private void CreateDefaultSapLogDisplayConfiguration()
        {
            // Adds the DISPLAY_LOGGING endpoint with the placeholder address, using the same
            // shared binding as the message endpoint.
            var serviceModel = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
            if (serviceModel != null)
            {
                ChannelEndpointElement ep = new ChannelEndpointElement
                {
                    Name = mSAPClientEndpointLogDisplayName,
                    Contract = "_TORRITEC_DSP_v2_LOGGING",
                    BindingConfiguration = "SAPBinding",
                    Binding = "basicHttpBinding",
                    Address = new Uri(mDefaultLogDisplayUrl)
                };
                serviceModel.Endpoints.Add(ep);
            }

            var bindingSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
            if (bindingSection != null)
            {
                // Skips creation when the message endpoint has already added SAPBinding.
                if (!bindingSection.BasicHttpBinding.Bindings.Cast<BasicHttpBindingElement>().Any(binding => binding.Name == "SAPBinding"))
                {
                    this.CreateDefaultSapBindings();
                }
            }
        }

        /// <summary>
        /// Creates the default SAP Integrtion binding.
        /// </summary>
        private void CreateDefaultSapIntegrationBinding()
        {
            // Adds a binding without checking for an existing one, so callers must check the name
            // first, as CreateDefaultSapIntegrationServiceClientConfiguration does.
            var bindingSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
            if (bindingSection != null)
            {
                var binds = bindingSection.BasicHttpBinding;
                // Close, receive and send timeouts are 2 hours and open is 1 minute; buffer and
                // message size limits are 2147483647 (int.MaxValue).
                var sapBind = new BasicHttpBindingElement
                {
                    Name = "SAPIntegrationBinding",
                    CloseTimeout = new TimeSpan(2, 0, 0),
                    OpenTimeout = new TimeSpan(0, 1, 0),
                    ReceiveTimeout = new TimeSpan(2, 0, 0),
                    SendTimeout = new TimeSpan(2, 0, 0),
                    AllowCookies = false,
                    BypassProxyOnLocal = false,
                    HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                    MaxBufferSize = 2147483647,
                    MaxBufferPoolSize = 2147483647L,
                    MaxReceivedMessageSize = 2147483647L,
                    MessageEncoding = WSMessageEncoding.Text,
                    TextEncoding = Encoding.UTF8,
                    TransferMode = TransferMode.Buffered,
                    UseDefaultWebProxy = true
                };
                // Reader quotas limit XML depth, string length, array length, bytes per read and
                // name table size when messages are deserialized.
                sapBind.ReaderQuotas.MaxDepth = 32;
                sapBind.ReaderQuotas.MaxStringContentLength = 8192;
                sapBind.ReaderQuotas.MaxArrayLength = 16834;
                sapBind.ReaderQuotas.MaxBytesPerRead = 4096;
                sapBind.ReaderQuotas.MaxNameTableCharCount = 16834;
                // Added to the in-memory section only; it reaches disk when the caller's
                // SaveConfig runs.
                binds.Bindings.Add(sapBind);
            }
        }

        /// <summary>
        /// Builds the shared SAPBinding used by both logging endpoints; like the integration
        /// binding, it relies on callers to check that the name is absent.
        /// </summary>
        private void CreateDefaultSapBindings()
        {
            var bindingSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
            if (bindingSection != null)
            {
                var binds = bindingSection.BasicHttpBinding;
                // Timeouts are 5 minutes except open at 1 minute; every size limit is
                // int.MaxValue.
                var hdBind = new BasicHttpBindingElement
                {
                    Name = "SAPBinding",
                    CloseTimeout = new TimeSpan(0, 5, 0),
                    OpenTimeout = new TimeSpan(0, 1, 0),
                    ReceiveTimeout = new TimeSpan(0, 5, 0),
                    SendTimeout = new TimeSpan(0, 5, 0),
                    AllowCookies = false,
                    BypassProxyOnLocal = false,
                    HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                    MaxBufferSize = int.MaxValue,
                    MaxBufferPoolSize = 2147483647L,
                    MaxReceivedMessageSize = 2147483647L,
                    MessageEncoding = WSMessageEncoding.Text,
                    TextEncoding = Encoding.UTF8,
                    TransferMode = TransferMode.Buffered,
                    UseDefaultWebProxy = true
                };
                // All reader quotas are int.MaxValue, so message size is bounded only by the
                // transport limits above.
                hdBind.ReaderQuotas.MaxDepth = int.MaxValue;
                hdBind.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                hdBind.ReaderQuotas.MaxArrayLength = int.MaxValue;
                hdBind.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                hdBind.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                // TransportCredentialOnly with Basic sends credentials in HTTP authentication
                // without message-level security; the user name message credential setting goes
                // with it.
                hdBind.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                hdBind.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                hdBind.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
                // Added to the in-memory bindings section and saved by the caller's SaveConfig.
                binds.Bindings.Add(hdBind);
            }

        }

        /// <summary>
        /// Seeds the file with defaults by reading four getters for their side effects; each getter
        /// that finds its entry missing saves the file separately.
        /// </summary>
        public void AdditionalConfigurations()
        {
            //just to create the default values if they don't exist
            _ = this.SapLogPollTimeoutInMinutes;
            // The user, password, schedule timespan and both logging URLs are not touched here, so
            // their defaults appear only when those properties are read.
            _ = this.SapLogPollIntervalInSeconds;
            _ = this.SapIntegrationServiceUrl;
            _ = this.SapIntegrationEnabled;
        }
    }
}
