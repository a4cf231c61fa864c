/*
 * Checks and fills in the SOA integration settings in the configuration file of the entry
 * executable. IntegrationIsConfigured passes only when the enabled app setting equals "True" and
 * the first interface in the SOAIntegration section has a name and every user-interface text.
 * ConfigureIntegrationWithDefaults opens the same file and adds the enabled key as "False" if it
 * is absent. It then fills any missing elements or empty values in the section with defaults and
 * saves the file. Values that are already non-empty are never overwritten.
 */
using SOAIntegrationService;
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace SOAIntegrationServerPlugin
{
	public static class DefaultConfiguration
	{
		private const string INTEGRATION_ENABLED_KEY = "SOAIntegrationEnabled";
		private static Configuration GetConfiguration()
		{
			return ConfigurationManager.OpenExeConfiguration(Assembly.GetEntryAssembly()?.Location);
		}

		public static bool IntegrationIsConfigured()
		{
			var configuration = GetConfiguration();
			var appSettings = configuration.AppSettings.Settings;
			// The comparison is ordinal against "True", so a lowercase "true" counts as not
			// enabled; the key check first avoids indexing a missing setting.
			return appSettings.AllKeys.Contains(INTEGRATION_ENABLED_KEY) && (appSettings[INTEGRATION_ENABLED_KEY].Value == true.ToString()) && SOAIntegrationSectionIsConfigured(configuration);
		}

		private static bool SOAIntegrationSectionIsConfigured(Configuration configuration)
		{
			// A missing section, or one of another type, counts as unconfigured.
			if (!(configuration.GetSection("SOAIntegration") is SOAIntegrationSection section))
			{
				return false;
			}
			if (section.Interfaces.Count == 0)
			{
				return false;
			}
			// Only the first interface is validated; any later interfaces are not checked here.
			var integration = section.Interfaces.Cast<InterfaceElement>().First();
			if (string.IsNullOrEmpty(integration.Name))
			{
				return false;
			}
			if (string.IsNullOrEmpty(integration.UserInterface.ConfirmationMessage.Text))
			{
				return false;
			}
			if (string.IsNullOrEmpty(integration.UserInterface.ConfirmationMessage.Title))
			{
				return false;
			}
			if (string.IsNullOrEmpty(integration.UserInterface.SubmissionMessage.Value))
			{
				return false;
			}
			if (string.IsNullOrEmpty(integration.UserInterface.MenuItem.Caption))
			{
				return false;
			}
			if (string.IsNullOrEmpty(integration.UserInterface.MenuItem.Location))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Changes stay in the passed Configuration object until the caller saves it.
		/// </summary>
		private static void ConfigureSOAIntegrationSection(Configuration configuration)
		{
			if (!(configuration.GetSection("SOAIntegration") is SOAIntegrationSection section))
			{
				section = new SOAIntegrationSection();
				configuration.Sections.Add("SOAIntegration", section);
			}
			var integration = section.Interfaces.Cast<InterfaceElement>().FirstOrDefault();
			if (integration == null)
			{
				integration = new InterfaceElement
				{
					Name = "InterfaceNameHere"
				};
				section.Interfaces.Add(integration);
			}
			if (integration.UserInterface == null)
			{
				integration.UserInterface = new UserInterfaceElement();
			}
			var ui = integration.UserInterface;
			// The ?? assignment creates and attaches an empty element only when the property is
			// null, so existing elements keep their values.
			var menuItem = ui.MenuItem ?? (ui.MenuItem = new MenuItemElement());
			if (string.IsNullOrEmpty(menuItem.Caption))
			{
				menuItem.Caption = "Send Integration Request";
			}
			if (string.IsNullOrEmpty(menuItem.Location))
			{
				menuItem.Location = "Report";
			}
			var submissionMessage = ui.SubmissionMessage ?? (ui.SubmissionMessage = new SubmissionMessageElement());
			if (string.IsNullOrEmpty(submissionMessage.Value))
			{
				submissionMessage.Value = "The integration request has been submitted.";
			}
			var confirmationMessage = ui.ConfirmationMessage ?? (ui.ConfirmationMessage = new ConfirmationMessageElement());
			if (string.IsNullOrEmpty(confirmationMessage.Text))
			{
				confirmationMessage.Text = "Are you sure you want to send an integration request?";
			}
			if (string.IsNullOrEmpty(confirmationMessage.Title))
			{
				confirmationMessage.Title = "Confirm Integration Request";
			}
			if (integration.Relationships == null)
			{
				integration.Relationships = new RelationshipCollection();
			}
			// The default relationship is added only to an empty collection, so any configured
			// relationships are left alone.
			if (integration.Relationships.Count == 0)
			{
				integration.Relationships.Add(new RelationshipElement
				{
					Name = "CurrencyRef",
					IncludeInJob = true
				});
			}
		}

		public static void ConfigureIntegrationWithDefaults()
		{
			var configuration = GetConfiguration();
			var appSettings = configuration.AppSettings.Settings;
			if (!appSettings.AllKeys.Contains(INTEGRATION_ENABLED_KEY))
			{
				// Convert.ToString(false) yields "False", so after defaults are written
				// IntegrationIsConfigured still returns false until the value is changed to
				// "True".
				appSettings.Add(INTEGRATION_ENABLED_KEY, Convert.ToString(false));
			}

			ConfigureSOAIntegrationSection(configuration);
			// Nothing reaches disk before this call.
			configuration.Save();
		}
	}
}
