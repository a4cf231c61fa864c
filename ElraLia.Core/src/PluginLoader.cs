/*
 * Finds plugins by scanning a Plugins folder beside the running assembly for DLLs, loading each
 * one and creating an instance of each concrete type that implements ICorePlugin. The shared
 * instance is created on first access to Instance, runs this scan once in its constructor and
 * stores the results keyed by plugin name. Calling LoadPlugins again returns new instances but
 * does not update AvailablePlugins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ElraLia.Core;

public class PluginLoader
{
    // Constructors

    private PluginLoader()
    {
        AvailablePlugins = new Dictionary<string, ICorePlugin>();
        // LoadPlugins returns null when no DLLs are found, so an empty list takes its place and
        // the dictionary stays empty.
        foreach (ICorePlugin plugin in LoadPlugins() ?? new List<ICorePlugin>())
        {
            // Dictionary.Add throws ArgumentException if two plugins report the same Name, which
            // aborts construction of the instance.
            AvailablePlugins.Add(plugin.Name, plugin);
        }
    }

    // Static Properties

    private static PluginLoader? sInstance;

    public static PluginLoader Instance
    {
        get
        {
            if (sInstance is null)
            {
                sInstance = new PluginLoader();
            }

            return sInstance;
        }
    }


    // Properties

    public Dictionary<string, ICorePlugin> AvailablePlugins { get; }

    private static DirectoryInfo PluginsDirectory
    {
        get
        {
            // CodeBase is a file URI; its local path gives the directory, which Uri takes as a file URI.
            var result = new Uri(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) ?? string.Empty);

            if (result.IsAbsoluteUri)
            {
                return new DirectoryInfo(Path.Combine(result.LocalPath, "Plugins"));
            }
            throw new InvalidOperationException();
        }
    }

    private static List<FileInfo> Plugins
    {
        get
        {
            DirectoryInfo directory = PluginsDirectory;

            // A missing folder yields an empty list rather than an exception, and only top-level
            // *.dll files are considered.
            return directory.Exists ?
                directory.GetFiles("*.dll", SearchOption.TopDirectoryOnly).ToList() :
                new List<FileInfo>();
        }
    }

    // Functions

    public ICollection<ICorePlugin>? LoadPlugins()
    {
        List<FileInfo> corePluginFiles = Plugins;

        if (corePluginFiles.Count > 0)
        {
            ICollection<Assembly> assemblies = new List<Assembly>(corePluginFiles.Count);

            foreach (FileInfo fileInfo in corePluginFiles)
            {
                // A DLL that is not a managed assembly makes GetAssemblyName throw, and that stops
                // the whole scan.
                Assembly assembly = Assembly.Load(AssemblyName.GetAssemblyName(fileInfo.FullName));
                assemblies.Add(assembly);
            }

            Type pluginType = typeof(ICorePlugin);
            var pluginTypes = new List<Type>();

            foreach (Assembly assembly in assemblies)
            {
                if (assembly != null)
                {
                    Type[] types = assembly.GetTypes();

                    foreach (Type type in types)
                    {
                        if (!type.IsInterface && !type.IsAbstract)
                        {
                            // Types are matched by the interface's full name string, so a type
                            // counts if it implements any interface with that name.
                            if (type.GetInterface(pluginType.FullName!) != null)
                            {
                                pluginTypes.Add(type);
                            }
                        }
                    }
                }
            }

            var plugins = new List<ICorePlugin>(pluginTypes.Count);

            foreach (var type in pluginTypes)
            {
                // CreateInstance needs a public parameterless constructor, and a plugin type
                // without one throws here.
                var plugin = (ICorePlugin)Activator.CreateInstance(type)!;
                plugins.Add(plugin);
            }

            return plugins;
        }
        // Null here means no DLLs were present, which the constructor treats as an empty result.
        return null;
    }
}
