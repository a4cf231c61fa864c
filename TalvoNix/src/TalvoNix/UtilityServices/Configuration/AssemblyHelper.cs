/*
 * Finds the application's entry assembly name even where Assembly.GetEntryAssembly returns null,
 * and uses it to open the exe configuration and to find assemblies by file name beside it. The
 * lookup tries the entry assembly, then the assembly of the HTTP application type's base type,
 * then any loaded assembly carrying an attribute whose type is named OwinStartupAttribute.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;

namespace TalvoNix.UtilityServices.Configuration {
	public static class AssemblyHelper {
		/// <summary>
		/// Lazy runs this factory once, and whatever it returns, null included, is kept for the
		/// process lifetime.
		/// </summary>
		private static readonly Lazy<AssemblyName> mAssembly = new Lazy<AssemblyName>(() => {
			var asm = Assembly.GetEntryAssembly()?.GetName();
			if (asm == null) {
				asm = HttpContext.Current?.ApplicationInstance?.GetType()?.BaseType?.Assembly?.GetName();
				// A base type from mscorlib does not belong to the application, so it is dropped.
				if (asm?.Name == "mscorlib")
					asm = null;
			}
			if (asm == null) {
				var config = AppDomain.CurrentDomain
					.GetAssemblies()
					.FirstOrDefault(asm => asm.GetCustomAttributes().Any(attr => attr.GetType().Name == "OwinStartupAttribute"))
					?.CodeBase;
				if (config != null) 
					asm = AssemblyName.GetAssemblyName(new Uri(config).LocalPath);
			}

			return asm;
		});

		/// <summary>
		/// May return null when no step succeeds; OpenExeConfiguration needs a non-null result.
		/// </summary>
		public static AssemblyName SafeGetEntryAssembly() => mAssembly.Value;

		public static System.Configuration.Configuration OpenExeConfiguration() => ConfigurationManager.OpenExeConfiguration(new Uri(SafeGetEntryAssembly().CodeBase).LocalPath);

		public static Type LoadTypeFromAssembly(string assemblyFileName, string fullTypeName) {
			Assembly assembly;
			try {
				// Only FileNotFoundException leads to the file fallback; other load errors
				// propagate.
				assembly = Assembly.Load(assemblyFileName);
			} catch (FileNotFoundException) {
				assembly = null;
			}
			if (assembly == null) {
				// Example: "Plugins" resolves to Plugins.dll in the folder of the entry assembly,
				// or of this assembly when no entry assembly is known.
				var path = Path.Combine(Path.GetDirectoryName(new Uri((SafeGetEntryAssembly() ?? Assembly.GetExecutingAssembly().GetName()).CodeBase).LocalPath), assemblyFileName + ".dll");
				if (!File.Exists(path))
					throw new FileNotFoundException($"LoadTypeFromAssembly could not find assembly '{assemblyFileName}'.", path);
				assembly = Assembly.LoadFile(path);
			}

			// GetType returns null for a missing type, which is turned into an exception here.
			var type = assembly.GetType(fullTypeName);
			if (type == null)
				throw new Exception($"LoadTypeFromAssembly failed to load type '{fullTypeName}' in assembly '{assemblyFileName}'.");
			return type;
		}
	}
}
