/*
 * Edits the configuration of the HDWebServiceHost executable through a
 * System.Configuration.Configuration object held in mConfiguration. SapUser and SapPassword live
 * in appSettings, and the four URL properties map to named WCF client endpoints in
 * system.serviceModel/client. Each getter and setter first makes sure its entry exists; when it is
 * missing, it adds a default key, or a default endpoint plus the binding that endpoint shares, and
 * saves at once. SaveConfig reloads mConfiguration after writing, so section objects fetched
 * before a save belong to the old object. AdditionalConfigurations works on the ConfigXML document
 * instead and adds a service type element under HostedServices/serviceTypes.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Text;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Configuration;

namespace TalvoNix.ConfigurationTool
{
	/// <summary>
	/// SaveConfig is overridden to write mConfiguration. A value changed on an entry that already
	/// exists stays in memory until SaveConfig is called.
	/// </summary>
	internal sealed class IntegrationApiWebserviceConfig : BaseAppConfig
	{
		SharedConfig mSharedConfig = null;
		public SharedConfig SharedConfig
		{
			get
			{
				// Creates the instance on the first read and returns the same one after that.
				return mSharedConfig ?? (mSharedConfig = new SharedConfig());
			}
		}

		/// <summary>
		/// ExeName also builds the path that LoadConfiguration opens, so changing it changes which
		/// configuration is read.
		/// </summary>
		public override string ExeName { get { return "HDWebServiceHost"; } }
		public override string ServiceRegistryKeyName { get { return "BID-BUILD Web Server"; } }

		// When saving other parts of configuration, the nodes are preserved but the file is emptied below them
		// so we'll preserve the other parts and use new properties below for top-level items.
		private const string mSAPUserKey = "SAPUserName";
		private const string mSAPPassKey = "SAPPassword";
		private const string mSAPClientEndpointLogMessageName = "ZCPE_MESSAGE_LOGGING";
		private const string mSAPClientEndpointLogDisplayName = "ZCPE_DISPLAY_LOGGING";
		private const string mSAPClientEndpointSyncOutUrlName = "TalvoNix_Sync_OutPort";
		private const string mSAPClientEndpointAsyncOutUrlName = "TalvoNix_ASync_OutPort";
		private const string mDefaultUser = "SAP_USER_NAME_NEEDS_TO_BE_CONFIGURED";
		private const string mDefaultPassword = "SAP_PASSWORD_NEEDS_TO_BE_CONFIGURED";
		private const string mDefaultLogMessageUrl = "http://MESSAGE_LOGGING_URL_NEEDS_TO_BE_CONFIGURED";
		private const string mDefaultLogDisplayUrl = "http://DISPLAY_LOGGING_URL_NEEDS_TO_BE_CONFIGURED";
		private const string mDefaultSyncUrl = "http://SYNC_PI_URL_NEEDS_TO_BE_CONFIGURED";
		private const string mDefaultAsyncUrl = "http://ASYNC_PI_URL_NEEDS_TO_BE_CONFIGURED";
		/// <summary>
		/// Stays null if Utils.GetConfiguration yields null. In that case SaveConfig returns false,
		/// the appSettings getters return an empty string, the URL getters return null and every
		/// setter does nothing.
		/// </summary>
		private System.Configuration.Configuration mConfiguration = null;

		public override bool SaveConfig()
		{
			if (mConfiguration == null) return false;

			try
			{
				// Any exception from Save is swallowed and reported only as false. mConfiguration
				// is then not reloaded and keeps the unsaved changes.
				mConfiguration.Save();
				// Replaces mConfiguration with a fresh object built from the file just written.
				// Any section or collection obtained before this call no longer belongs to
				// mConfiguration.
				LoadConfiguration();
				return true;
			}
			catch
			{
				return false;
			}
		}

		public IntegrationApiWebserviceConfig()
		{
			// Every property depends on mConfiguration being set by this call.
			LoadConfiguration();
		}

		public string SapUser
		{
			get
			{
				var settings = mConfiguration?.AppSettings.Settings;
				if (settings == null) return string.Empty;

				// Reading has a side effect: a missing key is added with the default value and
				// written to disk at once. The process's cached appSettings section is refreshed
				// only when that write succeeded.
				if (!settings.AllKeys.Contains(mSAPUserKey))
				{
					settings.Add(mSAPUserKey, mDefaultUser);
					if (SaveConfig()) ConfigurationManager.RefreshSection("appSettings");
				}
				// settings is still the collection fetched before SaveConfig reloaded. It already
				// holds the added key, so the lookup finds it.
				return settings[mSAPUserKey]?.Value ?? string.Empty;
			}
			set
			{
				var settings = mConfiguration?.AppSettings.Settings;
				if (settings == null) return;

				// A missing key is added with the given value and saved immediately. An existing
				// key is changed only in memory and reaches the file on the next SaveConfig call.
				if (!settings.AllKeys.Contains(mSAPUserKey))
				{
					settings.Add(mSAPUserKey, value);
					if (SaveConfig()) ConfigurationManager.RefreshSection("appSettings");
				}
				else settings[mSAPUserKey].Value = value;
			}
		}

		public string SapPassword
		{
			get
			{
				var settings = mConfiguration?.AppSettings.Settings;
				if (settings == null) return string.Empty;

				// This follows the same pattern as SapUser, so the first read on a file without
				// the key writes that file.
				if (!settings.AllKeys.Contains(mSAPPassKey))
				{
					settings.Add(mSAPPassKey, mDefaultPassword);
					if (SaveConfig()) ConfigurationManager.RefreshSection("appSettings");
				}
				return settings[mSAPPassKey]?.Value ?? string.Empty;
			}
			set
			{
				var settings = mConfiguration?.AppSettings.Settings;
				if (settings == null) return;

				if (!settings.AllKeys.Contains(mSAPPassKey))
				{
					settings.Add(mSAPPassKey, value);
					if (SaveConfig()) ConfigurationManager.RefreshSection("appSettings");
				}
				else settings[mSAPPassKey].Value = value;
			}
		}

		public string SapLogMessageUrl
		{
			get
			{
				var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
				if (clientSection != null)
				{
					// Endpoints are matched by Name. If none is named ZCPE_MESSAGE_LOGGING, a
					// default endpoint is added and saved before the read, together with the
					// SAPLoggingBinding binding when that binding is absent.
					if (!clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointLogMessageName))
					{
						CreateDefaultSapLogMessageConfiguration();
						if (SaveConfig()) ConfigurationManager.RefreshSection("system.serviceModel/client");
					}

					// clientSection is the pre-save object that received the default endpoint, so
					// First finds it. The address is returned as text, or as an empty string when
					// unset; without any client section the getter returns null, not an empty
					// string.
					return clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>()
						.First(ep => ep.Name == mSAPClientEndpointLogMessageName)?.Address?.ToString() ?? string.Empty;
				}
				return null;
			}
			set
			{
				var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
				if (clientSection != null)
				{
					if (!clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointLogMessageName))
					{
						CreateDefaultSapLogMessageConfiguration();
						if (SaveConfig()) ConfigurationManager.RefreshSection("system.serviceModel/client");
					}

					// SaveConfig above may have reloaded mConfiguration, so the section is fetched
					// again in order to write into the current object. The old one is used only if
					// that lookup fails.
					clientSection = (mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection) ?? clientSection;
					// new Uri throws for null or for text that is not an absolute URI, such as
					// "host/path". The new address stays in memory until SaveConfig.
					clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>()
						.First(ep => ep.Name == mSAPClientEndpointLogMessageName).Address = new Uri(value);
				}
			}
		}

		/// <summary>
		/// This follows the same flow as SapLogMessageUrl, for the ZCPE_DISPLAY_LOGGING endpoint,
		/// which shares the SAPLoggingBinding binding.
		/// </summary>
		public string SapLogDisplayUrl
		{
			get
			{
				var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
				if (clientSection != null)
				{
					if (!clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointLogDisplayName))
					{
						CreateDefaultSapLogDisplayConfiguration();
						if (SaveConfig()) ConfigurationManager.RefreshSection("system.serviceModel/client");
					}

					return clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>()
						.First(ep => ep.Name == mSAPClientEndpointLogDisplayName)?.Address?.ToString() ?? string.Empty;
				}
				return null;
			}
			set
			{
				var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
				if (clientSection != null)
				{
					if (!clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointLogDisplayName))
					{
						CreateDefaultSapLogDisplayConfiguration();
						if (SaveConfig()) ConfigurationManager.RefreshSection("system.serviceModel/client");
					}

					clientSection = (mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection) ?? clientSection;
					clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>()
						.First(ep => ep.Name == mSAPClientEndpointLogDisplayName).Address = new Uri(value);
				}
			}
		}

		/// <summary>
		/// This follows the same flow as SapLogMessageUrl, for the TalvoNix_ASync_OutPort endpoint,
		/// which is bound to PIBinding.
		/// </summary>
		public string SapAsyncUrl
		{
			get
			{
				var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
				if (clientSection != null)
				{
					if (!clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointAsyncOutUrlName))
					{
						CreateDefaultSapAsyncConfiguration();
						if (SaveConfig()) ConfigurationManager.RefreshSection("system.serviceModel/client");
					}

					return clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>()
						.First(ep => ep.Name == mSAPClientEndpointAsyncOutUrlName)?.Address?.ToString() ?? string.Empty;
				}
				return null;
			}
			set
			{
				var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
				if (clientSection != null)
				{
					if (!clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointAsyncOutUrlName))
					{
						CreateDefaultSapAsyncConfiguration();
						if (SaveConfig()) ConfigurationManager.RefreshSection("system.serviceModel/client");
					}

					clientSection = (mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection) ?? clientSection;
					clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>()
						.First(ep => ep.Name == mSAPClientEndpointAsyncOutUrlName).Address = new Uri(value);
				}
			}
		}

		/// <summary>
		/// This follows the same flow as SapLogMessageUrl, for the TalvoNix_Sync_OutPort endpoint,
		/// which also uses PIBinding.
		/// </summary>
		public string SapSyncUrl
		{
			get
			{
				var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
				if (clientSection != null)
				{
					if (!clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointSyncOutUrlName))
					{
						CreateDefaultSapSyncConfiguration();
						if (SaveConfig()) ConfigurationManager.RefreshSection("system.serviceModel/client");
					}

					return clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>()
						.First(ep => ep.Name == mSAPClientEndpointSyncOutUrlName)?.Address?.ToString() ?? string.Empty;
				}
				return null;
			}
			set
			{
				var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
				if (clientSection != null)
				{
					if (!clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>().Any(ep => ep.Name == mSAPClientEndpointSyncOutUrlName))
					{
						CreateDefaultSapSyncConfiguration();
						if (SaveConfig()) ConfigurationManager.RefreshSection("system.serviceModel/client");
					}

					clientSection = (mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection) ?? clientSection;
					clientSection.Endpoints.Cast<System.ServiceModel.Configuration.ChannelEndpointElement>()
						.First(ep => ep.Name == mSAPClientEndpointSyncOutUrlName).Address = new Uri(value);
				}
			}
		}

		private void LoadConfiguration()
		{
			// Utils.GetConfiguration receives the executable's path, for example
			// <ConfigFilePath>\HDWebServiceHost.exe. Every reload after a save goes through here.
			mConfiguration = Utils.GetConfiguration(Path.Combine(ConfigFilePath, $"{ExeName}.exe"));
		}

		/// <summary>
		/// The endpoint is added without checking for an existing one of the same name, so callers
		/// check first. The binding is added only when no basicHttpBinding named SAPLoggingBinding
		/// exists, because both log endpoints share it and a second one with that name would
		/// duplicate it.
		/// </summary>
		private void CreateDefaultSapLogMessageConfiguration()
		{
			var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
			if (clientSection != null)
			{
				var endpoint = new System.ServiceModel.Configuration.ChannelEndpointElement
				{
					Name = mSAPClientEndpointLogMessageName,
					Contract = "_TORRITEC_MSG_v2_LOGGING",
					BindingConfiguration = "SAPLoggingBinding",
					Binding = "basicHttpBinding",
					Address = new Uri(mDefaultLogMessageUrl)
				};
				clientSection.Endpoints.Add(endpoint);
			}

			var bindingsSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
			if (bindingsSection != null)
			{
				if (!bindingsSection.BasicHttpBinding.Bindings.Cast<System.ServiceModel.Configuration.BasicHttpBindingElement>().Any(binding => binding.Name == "SAPLoggingBinding"))
				{
					CreateDefaultSapHttpLoggingBindings();
				}
			}
		}

		private void CreateDefaultSapLogDisplayConfiguration()
		{
			var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
			if (clientSection != null)
			{
				var endpoint = new System.ServiceModel.Configuration.ChannelEndpointElement
				{
					Name = mSAPClientEndpointLogDisplayName,
					Contract = "_TORRITEC_DSP_v2_LOGGING",
					BindingConfiguration = "SAPLoggingBinding",
					Binding = "basicHttpBinding",
					Address = new Uri(mDefaultLogDisplayUrl)
				};
				clientSection.Endpoints.Add(endpoint);
			}

			var bindingsSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
			if (bindingsSection != null)
			{
				if (!bindingsSection.BasicHttpBinding.Bindings.Cast<System.ServiceModel.Configuration.BasicHttpBindingElement>().Any(binding => binding.Name == "SAPLoggingBinding"))
				{
					CreateDefaultSapHttpLoggingBindings();
				}
			}
		}

		/// <summary>
		/// Builds the shared logging binding. Its open timeout is 1 minute, and its close, receive
		/// and send timeouts are 5 minutes each (TimeSpan takes hours, minutes, seconds). Every
		/// buffer and message size limit is 2147483647, the largest Int32.
		/// </summary>
		private void CreateDefaultSapHttpLoggingBindings()
		{
			var bindingsSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
			if (bindingsSection != null)
			{
				var coll = bindingsSection.BasicHttpBinding;
				var bindingElem = new System.ServiceModel.Configuration.BasicHttpBindingElement
				{
					Name = "SAPLoggingBinding",
					CloseTimeout = new TimeSpan(0, 5, 0),
					OpenTimeout = new TimeSpan(0, 1, 0),
					ReceiveTimeout = new TimeSpan(0, 5, 0),
					SendTimeout = new TimeSpan(0, 5, 0),
					AllowCookies = false,
					BypassProxyOnLocal = false,
					HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
					MaxBufferSize = 2147483647,
					MaxBufferPoolSize = 2147483647,
					MaxReceivedMessageSize = 2147483647,
					MessageEncoding = WSMessageEncoding.Text,
					TextEncoding = Encoding.UTF8,
					TransferMode = TransferMode.Buffered,
					UseDefaultWebProxy = true
				};
				// Reader quotas cap how long, deep and large an incoming XML message may be.
				// Setting each one to the Int32 maximum lifts those caps for responses on this
				// binding.
				bindingElem.ReaderQuotas.MaxDepth = 2147483647;
				bindingElem.ReaderQuotas.MaxStringContentLength = 2147483647;
				bindingElem.ReaderQuotas.MaxArrayLength = 2147483647;
				bindingElem.ReaderQuotas.MaxBytesPerRead = 2147483647;
				bindingElem.ReaderQuotas.MaxNameTableCharCount = 2147483647;
				// TransportCredentialOnly sends HTTP Basic credentials over plain http, which
				// matches the http default addresses the endpoints are given.
				bindingElem.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
				bindingElem.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
				bindingElem.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
				coll.Bindings.Add(bindingElem);
			}
		}

		/// <summary>
		/// The async and sync endpoints share PIBinding, so the binding is created only when
		/// neither of them has added it yet.
		/// </summary>
		private void CreateDefaultSapAsyncConfiguration()
		{
			var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
			if (clientSection != null)
			{
				var endpoint = new System.ServiceModel.Configuration.ChannelEndpointElement
				{
					Name = mSAPClientEndpointAsyncOutUrlName,
					Contract = "TalvoNix.SAPWebServices.ITalvoNix_Async_Out",
					BindingConfiguration = "PIBinding",
					Binding = "basicHttpBinding",
					Address = new Uri(mDefaultAsyncUrl)
				};
				clientSection.Endpoints.Add(endpoint);
			}

			var bindingsSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
			if (bindingsSection != null)
			{
				if (!bindingsSection.BasicHttpBinding.Bindings.Cast<System.ServiceModel.Configuration.BasicHttpBindingElement>().Any(binding => binding.Name == "PIBinding"))
				{
					CreateDefautHttpPIBindings();
				}
			}
		}
			
		private void CreateDefaultSapSyncConfiguration()
		{
			var clientSection = mConfiguration?.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection;
			if (clientSection != null)
			{
				var endpoint = new System.ServiceModel.Configuration.ChannelEndpointElement
				{
					Name = mSAPClientEndpointSyncOutUrlName,
					Contract = "SyncProxy.TalvoNix_Sync_Out",
					BindingConfiguration = "PIBinding",
					Binding = "basicHttpBinding",
					Address = new Uri(mDefaultSyncUrl)
				};
				clientSection.Endpoints.Add(endpoint);
			}

			var bindingsSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
			if (bindingsSection != null)
			{
				if (!bindingsSection.BasicHttpBinding.Bindings.Cast<System.ServiceModel.Configuration.BasicHttpBindingElement>().Any(binding => binding.Name == "PIBinding"))
				{
					CreateDefautHttpPIBindings();
				}
			}
		}

		/// <summary>
		/// Same shape as the logging binding but with longer timeouts: close, receive and send are
		/// 2 hours each (TimeSpan(2, 0, 0)), and open stays at 1 minute.
		/// </summary>
		private void CreateDefautHttpPIBindings()
		{
			var bindingsSection = mConfiguration?.GetSection("system.serviceModel/bindings") as System.ServiceModel.Configuration.BindingsSection;
			if (bindingsSection != null)
			{
				var coll = bindingsSection.BasicHttpBinding;
				var bindingElem = new System.ServiceModel.Configuration.BasicHttpBindingElement
				{
					Name = "PIBinding",
					CloseTimeout = new TimeSpan(2, 0, 0),
					OpenTimeout = new TimeSpan(0, 1, 0),
					ReceiveTimeout = new TimeSpan(2, 0, 0),
					SendTimeout = new TimeSpan(2, 0, 0),
					AllowCookies = false,
					BypassProxyOnLocal = false,
					HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
					MaxBufferSize = 2147483647,
					MaxBufferPoolSize = 2147483647,
					MaxReceivedMessageSize = 2147483647,
					MessageEncoding = WSMessageEncoding.Text,
					TextEncoding = Encoding.UTF8,
					TransferMode = TransferMode.Buffered,
					UseDefaultWebProxy = true
				};
				bindingElem.ReaderQuotas.MaxDepth = 2147483647;
				bindingElem.ReaderQuotas.MaxStringContentLength = 2147483647;
				bindingElem.ReaderQuotas.MaxArrayLength = 2147483647;
				bindingElem.ReaderQuotas.MaxBytesPerRead = 2147483647;
				bindingElem.ReaderQuotas.MaxNameTableCharCount = 2147483647;
				bindingElem.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
				bindingElem.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
				bindingElem.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
				coll.Bindings.Add(bindingElem);
			}
		}

		private void CreateDefaultSapServiceType()
		{
			// This method changes the XML document rather than mConfiguration, so the two views
			// must be brought back in step after saving.
			var xmlDoc = ConfigXML;
			if (xmlDoc == null) return;

			var serviceType = xmlDoc.CreateElement("add");
			serviceType.SetAttribute("name", "TalvoNix.SAPWebServices.QueuedSAPIntegrationService, TalvoNix.SAPWebServices");

			// Reuses an existing serviceTypes element. Otherwise it creates HostedServices under
			// configuration if that is missing, then a new serviceTypes element under it.
			var serviceTypeParent = xmlDoc.SelectSingleNode("//HostedServices/serviceTypes");
			if (serviceTypeParent == null)
			{
				var hostedServicesNode = xmlDoc.SelectSingleNode("//HostedServices");
				if (hostedServicesNode == null)
				{
					hostedServicesNode = xmlDoc.CreateElement("HostedServices");

					var configNode = xmlDoc.SelectSingleNode("//configuration");
					configNode?.AppendChild(hostedServicesNode);
				}

				serviceTypeParent = xmlDoc.CreateElement("serviceTypes");
				hostedServicesNode.AppendChild(serviceTypeParent);
			}
			// Appends without checking for duplicates; AdditionalConfigurations performs that
			// check before calling.
			serviceTypeParent.AppendChild(serviceType);

			//Save changes
			if (base.SaveConfig()) LoadConfiguration();
		}

		/// <summary>
		/// Adds the service type only when no add element with exactly this name exists, so
		/// repeated calls add at most one. The name must match character for character, including
		/// the ", TalvoNix.SAPWebServices" part.
		/// </summary>
		public void AdditionalConfigurations()
		{
			var xmlDoc = ConfigXML;
			if (xmlDoc == null) return;

			// The XPath compares the name attribute with a literal inside single quotes. If that
			// literal ever contained a quote, the query would have to change.
			if (xmlDoc.SelectSingleNode("//HostedServices/serviceTypes/add[@name='TalvoNix.SAPWebServices.QueuedSAPIntegrationService, TalvoNix.SAPWebServices']") == null)
			{
				CreateDefaultSapServiceType();
			}
		}
	}
}
