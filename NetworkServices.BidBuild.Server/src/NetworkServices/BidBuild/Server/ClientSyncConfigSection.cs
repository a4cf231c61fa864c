/*
 * Reads the "HD.ClientSync" section of the executable's configuration. If the section is missing,
 * it creates one with default timeouts, port and call limit, and writes it back to the file. Each
 * property is stored in the base section's value table under its XML attribute name.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.NetworkServices.BidBuild.Server
{
  /// <summary>
  /// Wrapper class for BidBuild ClientSyncService configuration section (BidBuildServerConfig.exe.Config)
  /// </summary>
  public class ClientSyncConfigSection: ConfigurationSection
  {
    private const string SectionName = "HD.ClientSync";

    public static ClientSyncConfigSection GetSettings()
    {
      System.Configuration.Configuration config = AssemblyHelper.OpenExeConfiguration();
      ClientSyncConfigSection section = config.GetSection(ClientSyncConfigSection.SectionName) as ClientSyncConfigSection;

      // Defaults are applied only when the whole section is absent. An existing section is
      // returned as read from the file.
      if (section == null)
      {
        section = new ClientSyncConfigSection();
        // The section is registered before Save, so the new values are written out and later calls
        // find the section instead of recreating it.
        config.Sections.Add(ClientSyncConfigSection.SectionName, section);
        // The defaults are TicksPerMinute × 10, which is a 10-minute receive timeout, and a
        // 1-minute send timeout.
        section.ReceiveTimeout = TimeSpan.FromTicks(TimeSpan.TicksPerMinute * 10);
        section.SendTimeout = TimeSpan.FromTicks(TimeSpan.TicksPerMinute * 1);
        section.Port = 8008;
        section.MaxConcurrentCalls = 10;

        config.Save();
      }

      return section;
    }

    /// <summary>
    /// The TimeSpanConverter turns the attribute text into the TimeSpan that the getter casts to.
    /// </summary>
    [ConfigurationProperty("receiveTimeout")]
    [TypeConverter(typeof(TimeSpanConverter))]
    public TimeSpan ReceiveTimeout
    {
      get { return (TimeSpan)this["receiveTimeout"]; }
      set { this["receiveTimeout"] = value; }
    }

    [ConfigurationProperty("sendTimeout")]
    [TypeConverter(typeof(TimeSpanConverter))]
    public TimeSpan SendTimeout
    {
      get { return (TimeSpan)this["sendTimeout"]; }
      set { this["sendTimeout"] = value; }
    }

    [ConfigurationProperty("port")]
    public int Port
    {
      get { return (int)this["port"]; }
      set { this["port"] = value; }
    }

    [ConfigurationProperty("maxConcurrentCalls")]
    public int MaxConcurrentCalls
    {
      get { return (int)this["maxConcurrentCalls"]; }
      set { this["maxConcurrentCalls"] = value; }
    }
  }
}
