namespace ElraLia.Core;

/// <summary>
/// A plug-in that PluginLoader finds in the Plugins folder and keeps by its Name.
/// </summary>
public interface ICorePlugin
{
    string Name { get; }
}
