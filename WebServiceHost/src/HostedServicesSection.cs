using System.Configuration;

namespace TalvoNix.WebServiceHost
{
	/// <summary>
	/// The "HostedServices" section of the host's .config: the assembly-qualified name of each service
	/// type to host, e.g.
	/// &lt;HostedServices&gt;&lt;serviceTypes&gt;&lt;add name="TalvoNix.SAPWebServices.QueuedSAPIntegrationService, TalvoNix.SAPWebServices" /&gt;&lt;/serviceTypes&gt;&lt;/HostedServices&gt;
	/// </summary>
	public sealed class HostedServicesSection : ConfigurationSection
	{
		[ConfigurationProperty("serviceTypes")]
		public ServiceTypeCollection ServiceTypes
		{
			get { return (ServiceTypeCollection)this["serviceTypes"]; }
		}
	}

	/// <summary>The add elements of serviceTypes.</summary>
	[ConfigurationCollection(typeof(ServiceTypeElement))]
	public sealed class ServiceTypeCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new ServiceTypeElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((ServiceTypeElement)element).Name;
		}
	}

	/// <summary>One hosted service type by its assembly-qualified name.</summary>
	public sealed class ServiceTypeElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)this["name"]; }
		}
	}
}
