using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TalvoNix.NetworkServices.Common;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.PluginServices
{
	/// <summary>
	/// Loads the plug-ins of a folder beside the program: every *.dll in it is loaded, each public
	/// IPluginRequestConsumer type in them is made (public parameterless constructor) and asked to
	/// Load its request consumers. While that runs, PluginFolder names the folder, so a plug-in can
	/// decide by it. A plug-in that fails is logged and left out. The loaded assemblies are given to
	/// the runtime when it asks for them by name (e.g. for a .config section type they define),
	/// since the folder is not probed.
	/// </summary>
	public static class PluginManager
	{
		public const string ServerPluginFolder = "Plugins-Server";

		private static object mLock = new object();
		private static string mPluginFolder;
		private static Dictionary<string, Assembly> mAssemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

		static PluginManager()
		{
			AppDomain.CurrentDomain.AssemblyResolve += HandleAssemblyResolve;
		}

		public static string PluginFolder
		{
			get { return mPluginFolder; }
		}

		public static IRequestConsumer[] LoadRequestConsumers(string pluginFolder)
		{
			List<IRequestConsumer> consumers = new List<IRequestConsumer>();
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pluginFolder);
			if (!Directory.Exists(path))
			{
				return consumers.ToArray();
			}

			lock (mLock)
			{
				mPluginFolder = pluginFolder;
				List<Assembly> assemblies = new List<Assembly>();
				foreach (string file in Directory.GetFiles(path, "*.dll"))
				{
					try
					{
						Assembly assembly = Assembly.LoadFrom(file);
						lock (mAssemblies)
						{
							mAssemblies[assembly.GetName().Name] = assembly;
						}
						assemblies.Add(assembly);
					}
					catch (Exception ex)
					{
						LogManager.Log(Level.Error, "Plug-in file {0} could not be loaded: {1}", file, ex.Message);
					}
				}

				foreach (Assembly assembly in assemblies)
				{
					foreach (Type type in GetPluginTypes(assembly))
					{
						try
						{
							IPluginRequestConsumer plugin = (IPluginRequestConsumer)Activator.CreateInstance(type);
							IRequestConsumer[] loaded = plugin.Load();
							if (loaded != null)
							{
								consumers.AddRange(loaded);
							}
							LogManager.Log(Level.Informative, "Plug-in {0} from {1} gave {2} request consumer(s)", type.FullName, pluginFolder, (loaded == null) ? 0 : loaded.Length);
						}
						catch (Exception ex)
						{
							LogManager.Log(Level.Error, "Plug-in {0} from {1} could not be loaded: {2}", type.FullName, pluginFolder, ex);
						}
					}
				}
			}
			return consumers.ToArray();
		}

		private static IEnumerable<Type> GetPluginTypes(Assembly assembly)
		{
			Type[] types;
			try
			{
				types = assembly.GetExportedTypes();
			}
			catch (Exception ex)
			{
				LogManager.Log(Level.Error, "Plug-in assembly {0} could not be read: {1}", assembly.Location, ex.Message);
				yield break;
			}
			foreach (Type type in types)
			{
				if (type.IsClass && !type.IsAbstract && typeof(IPluginRequestConsumer).IsAssignableFrom(type))
				{
					yield return type;
				}
			}
		}

		private static Assembly HandleAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly assembly;
			lock (mAssemblies)
			{
				mAssemblies.TryGetValue(new AssemblyName(args.Name).Name, out assembly);
			}
			return assembly;
		}
	}
}
