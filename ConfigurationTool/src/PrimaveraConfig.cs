/*
 * Builds and edits the XML configuration of the Primavera integration server, centred on the
 * jnbridge dotNetToJavaConfig element that holds the jvm, jar, class path and JVM option
 * attributes. GetDefaultConfigSections generates the default content from what it finds on the
 * machine. It finds the JVM through three fallbacks (the registry CurrentVersion, a registry
 * version search, then a where search under Program Files\Java) and the API folder through
 * ORACLE_HOME values under HKLM\SOFTWARE\ORACLE. BeforeLoadConfig inserts these defaults into an
 * existing file that lacks configSections. The properties read and write single attributes through
 * the base class helpers, converting between the backslash form returned by getters and the
 * forward-slash form stored in the file. Setting PrimaveraAPIPath also recomputes the class path
 * and boot class path, which are built by splitting the jars of the API lib folder on
 * BootClassPathCandidates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using Microsoft.Win32;

using TalvoNix.CommonStrings;
using TalvoNix.UtilityServices.Configuration;


namespace TalvoNix.ConfigurationTool
{
    /// <summary>
    /// Supplies the executable name, service key name and default XML to BaseAppConfig; mConfig,
    /// ConfigFilePath, GetConfigAttribute and SetConfigAttribute come from the base class.
    /// </summary>
    class PrimaveraConfig : BaseAppConfig
    {
        /// <summary>
        /// File names without extension, matched exactly and case-sensitively; jars in the API lib
        /// folder with these names go to -Xbootclasspath/p and are kept off the ordinary class
        /// path, so each jar lands in exactly one of the two lists.
        /// </summary>
        private static readonly string[] BootClassPathCandidates = new string[]{"xalan", "xercesImpl", "xml-apis" };

        /// <summary>
        /// The element whose absence anywhere in the file makes BeforeLoadConfig insert the default
        /// sections.
        /// </summary>
        const string ConfigSectionsTag = "configSections";
        const string ConfigurationTag = "configuration";

        /// <summary>
        /// Returned by ExeName; internal so other classes in the assembly can use the same name.
        /// </summary>
        internal const string ApplicationPrimaveraServer = "HDPrimaSrv";

        #region Private Members
        /// <summary>
        /// Created on the first read of SharedConfig and reused afterwards.
        /// </summary>
        private SharedConfig mSharedConfig;
        #endregion

        #region Public Properties

        public SharedConfig SharedConfig
        {
            get
            {
                // A SharedConfig has no fields of its own and its properties forward to
                // AppConfiguration.Instance, so this lazy creation holds no separate state.
                if(mSharedConfig == null)
                    mSharedConfig = new SharedConfig();

                return mSharedConfig;
            }
        }

        public override string ExeName
        {
            get
            {
                return ApplicationPrimaveraServer;
            }
        }

        public override string ServiceRegistryKeyName
        {
            get
            {
                return Tokens.Components.WindowsServiceNamePrimavera;
            }
        }
        #endregion

        /// <summary>
        /// Slash-separated path from the configuration root to instanceConfig, handed to the base
        /// class attribute helpers; the default XML creates this element with name="".
        /// </summary>
        static string nodeInstanceConfig = "configuration/PrimaveraIntegrationServerConfig/instanceConfig";

        static string attrInstanceName = "name";


        /// <summary>
        /// Returns three sibling fragments without a common root: configSections, the jnbridge
        /// element and PrimaveraIntegrationServerConfig. Callers must wrap them before parsing, as
        /// DefaultConfig does with configuration and BeforeLoadConfig does with a temporary root.
        /// </summary>
        private string GetDefaultConfigSections()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<configSections>");

            sb.Append(@"	<sectionGroup name=""jnbridge"">");

            // SingleTagSectionHandler reads all attributes of one element as key/value pairs,
            // which is why the JVM options are numbered attributes like jvmOptions.0 rather than
            // child elements.
            sb.Append(@"	<section name=""dotNetToJavaConfig"" type=""System.Configuration.SingleTagSectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089""/>");
            sb.Append(@"	<section name=""javaToDotNetConfig"" type=""System.Configuration.SingleTagSectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089""/>");
            sb.Append(@"	<section name=""tcpNoDelay"" type=""System.Configuration.SingleTagSectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089""/>");
            sb.Append(@"	<section name=""javaSideDeclarations"" type=""System.Configuration.NameValueSectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089""/>");

            sb.Append(@"	<section name=""assemblyList"" type=""com.jnbridge.jnbcore.AssemblyListHandler, JNBShare, Version=7.12.0.0, Culture=neutral, PublicKeyToken=b18a44fb28aea122""/>");

            sb.Append(@"	</sectionGroup>");

            sb.Append(@"	<sectionGroup name=""PrimaveraIntegrationServerConfig"">");
            // instanceConfig is also a single-tag section, so the instance name is simply its name
            // attribute.
            sb.Append(@"	<section name=""instanceConfig"" type=""System.Configuration.SingleTagSectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089""/>");
            sb.Append(@"	</sectionGroup>");

            sb.Append(@"</configSections>");
            
            sb.Append("<jnbridge>");
            // Each attribute is appended with leading tabs and no newline, which keeps the
            // attributes separated inside the single dotNetToJavaConfig start tag.
            sb.Append("	<dotNetToJavaConfig");
            sb.Append(@"		scheme=""sharedmem""");
            // GetDefaultJVMPath returns an empty string when all three lookups fail, giving
            // jvm="".
            sb.Append(string.Format(@"		jvm=""{0}""", this.GetDefaultJVMPath()));
            // ConfigFilePath is joined directly with the jar name, so the result points inside
            // that folder only if ConfigFilePath ends with a separator.
            sb.Append(string.Format(@"		jnbcore=""{0}""", string.Format("{0}{1}", ConfigFilePath, "jnbcore.jar")));
            sb.Append(string.Format(@"		bcel=""{0}""", string.Format("{0}{1}", ConfigFilePath, "bcel-5.1-jnbridge.jar")));
            // When mConfig is null, GetDefaultClassPath returns an empty string and the generated
            // class path is empty.
            sb.Append(string.Format(@"		classpath=""{0}""", this.GetDefaultClassPath()));
            // A found API folder ends with a separator, e.g. D:\P6\api\ gives
            // -Dprimavera.bootstrap.home=D:\P6\api\; when none is found, the option is written
            // with an empty value.
            sb.Append(string.Format(@"		jvmOptions.0=""-Dprimavera.bootstrap.home={0}""", this.GetDefaultPrimaveraAPIPath()));
            // jvmOptions.1 is the heap limit that JavaMemory parses; 512 matches the last
            // JavaMemoryOptions entry.
            sb.Append(@"		jvmOptions.1=""-Xmx512m""");
            // No property edits jvmOptions.2; -Xrs makes the JVM reduce its use of operating
            // system signals.
            sb.Append(@"		jvmOptions.2=""-Xrs""");

            // Index 3 is written only when a boot class path candidate jar exists; otherwise the
            // numbered options stop at jvmOptions.2.
            string bcp = this.GetDefaultBootClassPath();
            if (!string.IsNullOrEmpty(bcp))
                sb.Append(string.Format(@"		jvmOptions.3=""-Xbootclasspath/p:{0}""", bcp));

            sb.Append("	/>");
            sb.Append("</jnbridge>");


            sb.Append("<PrimaveraIntegrationServerConfig>");
            sb.Append(@"	<instanceConfig name=""""/>");
            sb.Append(@"</PrimaveraIntegrationServerConfig>");

            return sb.ToString();
        }

        /// <summary>
        /// The default sections wrapped in the configuration element.
        /// </summary>
        protected override string DefaultConfig
        {
            // With the default sections this yields
            // <configuration><configSections>…</configSections><jnbridge>…</jnbridge><PrimaveraIntegrationServerConfig>…</PrimaveraIntegrationServerConfig></configuration>.
            get { return string.Format("<{0}>{1}</{0}>", ConfigurationTag, GetDefaultConfigSections()); }
        }

        /// <summary>
        /// Returns false only when the file is missing; otherwise it makes sure the file has the
        /// default sections before the base class reads it.
        /// </summary>
        protected override bool BeforeLoadConfig(string path)
        {
            if(!File.Exists(path))
                return false;

            XElement xconfig = XElement.Load(path);

            // Descendants searches the whole tree, so a configSections anywhere counts as present
            // and leaves the file untouched.
            XElement xConfigSections = xconfig.Descendants(ConfigSectionsTag).FirstOrDefault();

            if(xConfigSections == null)
            {
                // The defaults have no single root, so they are wrapped in a temporary root for
                // parsing and its three children are taken as a sequence.
                IEnumerable<XElement> xNewConfigSections = XElement.Parse(string.Format(@"<root> {0} </root>", GetDefaultConfigSections())).Elements();

                // DescendantsAndSelf also matches when the loaded root itself is configuration.
                XElement xConfiguration = xconfig.DescendantsAndSelf(ConfigurationTag).FirstOrDefault();

                // AddFirst keeps the inserted elements in order ahead of the existing children;
                // the .NET configuration system requires configSections to be the first child of
                // configuration and rejects the file otherwise.
                if(xConfiguration != null)
                    xConfiguration.AddFirst(xNewConfigSections);

                // Saving here, before the base class loads the file, makes the loaded content
                // include the inserted sections; the save also runs when no configuration element
                // was found and nothing was added.
                xconfig.Save(path);
            }

            return true;
        }

        #region Public Properties
        /// <summary>
        /// Read and written as the name attribute of instanceConfig, with no path conversion.
        /// </summary>
        public string InstanceName
        {
            get
            {
                return GetConfigAttribute(nodeInstanceConfig, attrInstanceName);
            }
            set
            {

                SetConfigAttribute(nodeInstanceConfig, attrInstanceName, value);
            }
        }

        /// <summary>
        /// All jnbridge attributes below live on this one element.
        /// </summary>
        static string nodeDotNetToJavaConfig = "configuration/jnbridge/dotNetToJavaConfig";

        static string attrJVM = "jvm";
        static string attrJNBCore = "jnbcore";
        static string attrBCEL = "bcel";
        static string attrClassPath = "classpath";
        /// <summary>
        /// These indices must agree with the numbering in GetDefaultConfigSections: 0 is the API
        /// home option, 1 the heap limit, 3 the boot class path.
        /// </summary>
        static string attrPrimaveraAPIPath = "jvmOptions.0";
        static string attrJavaMemory = "jvmOptions.1";
        static string attrBootClassPath = "jvmOptions.3";

        /// <summary>
        /// Stored with forward slashes and returned with backslashes, never with a trailing slash:
        /// setting C:\Java\jre\bin\server\jvm.dll stores C:/Java/jre/bin/server/jvm.dll, and
        /// reading it gives the backslash form back.
        /// </summary>
        public string JVMPath
        {
            get
            {
                string value = GetConfigAttribute(nodeDotNetToJavaConfig, attrJVM);
                if(!string.IsNullOrEmpty(value))
                    value = Utils.AdjustPath(value, SlashType.Back, false);


                return value;
            }
            set
            {
                // Null or empty writes an empty attribute value rather than removing the
                // attribute.
                string config = string.IsNullOrEmpty(value)? "": Utils.AdjustPath(value, SlashType.Forward, false);

                SetConfigAttribute(nodeDotNetToJavaConfig, attrJVM, config);
            }
        }

        /// <summary>
        /// Unlike JVMPath, stored and returned as given, with no slash conversion.
        /// </summary>
        public string JNBCore
        {
            get
            {
                return GetConfigAttribute(nodeDotNetToJavaConfig, attrJNBCore);
            }
            set
            {
                SetConfigAttribute(nodeDotNetToJavaConfig, attrJNBCore, value);
            }
        }

        /// <summary>
        /// Same pass-through as JNBCore.
        /// </summary>
        public string BCEL
        {
            get
            {
                return GetConfigAttribute(nodeDotNetToJavaConfig, attrBCEL);

            }
            set
            {
                SetConfigAttribute(nodeDotNetToJavaConfig, attrBCEL, value);
            }
        }

        /// <summary>
        /// The stored value is the whole JVM option, so the getter strips the prefix and returns a
        /// backslash path with a trailing backslash: -Dprimavera.bootstrap.home=D:/P6/api/ reads as
        /// D:\P6\api\. That trailing separator lets GetDefaultClassPath append lib directly.
        /// </summary>
        public string PrimaveraAPIPath
        {
            get
            {
                string value = GetConfigAttribute(nodeDotNetToJavaConfig, attrPrimaveraAPIPath);

                if(string.IsNullOrEmpty(value))
                    return string.Empty;
                else
                    return Utils.AdjustPath(value.Replace("-Dprimavera.bootstrap.home=", ""), SlashType.Back, true);
            }
            set
            {
                // Null is treated as empty, which AdjustPath turns into an empty string, so the
                // stored option becomes the bare prefix.
                if(value == null)
                    value = string.Empty;

                // Converts to forward slashes with a trailing slash: D:\P6\api becomes D:/P6/api/.
                string newValue =  Utils.AdjustPath(value, SlashType.Forward, true);

                string primaveraApiPathArg = string.Format("-Dprimavera.bootstrap.home={0}", newValue);

                string existingPrimaveraApiPathArg = GetConfigAttribute(nodeDotNetToJavaConfig, attrPrimaveraAPIPath);

                // Compared case-insensitively against the whole stored option; an unchanged path
                // returns early and leaves the class path and boot class path as they are.
                if(existingPrimaveraApiPathArg.Equals(primaveraApiPathArg, StringComparison.InvariantCultureIgnoreCase))
                    return;

                // Must be written before the class paths are recomputed, because
                // GetDefaultClassPath and GetDefaultBootClassPath read PrimaveraAPIPath back from
                // the configuration; reversing the order would build them from the old folder.
                SetConfigAttribute(nodeDotNetToJavaConfig, attrPrimaveraAPIPath, primaveraApiPathArg);

                // Overwrites the stored class path with the non-candidate jars of the new lib
                // folder.
                SetConfigAttribute(nodeDotNetToJavaConfig, attrClassPath, this.GetDefaultClassPath());

                string bcp = this.GetDefaultBootClassPath();
                // With no candidate jars in the new folder, jvmOptions.3 is not touched and keeps
                // its previous value; otherwise the value is written with a trailing semicolon.
                if (!string.IsNullOrEmpty(bcp))
                    SetConfigAttribute(nodeDotNetToJavaConfig, attrBootClassPath, string.Format(@"-Xbootclasspath/p:{0};", bcp));

            }
        }

        /// <summary>
        /// Exposes the heap size in megabytes as a bare number: -Xmx512m reads as 512, and setting
        /// 256 stores -Xmx256m.
        /// </summary>
        public string JavaMemory
        {
            get
            {
                string value = GetConfigAttribute(nodeDotNetToJavaConfig, attrJavaMemory);

                if(string.IsNullOrEmpty(value))
                    return string.Empty;
                else
                    return value.Replace("-Xmx", "").Replace("m", "");
            }
            set
            {
                // The value is inserted into the option as given, without validation.
                SetConfigAttribute(nodeDotNetToJavaConfig, attrJavaMemory,  string.Format("-Xmx{0}m", value));
            }
        }

        /// <summary>
        /// Heap sizes in megabytes offered for JavaMemory, held as strings to match what the getter
        /// returns; this is a public field, so each instance has its own list.
        /// </summary>
        public ArrayList JavaMemoryOptions = new ArrayList(new string[4] { "64", "128", "256", "512" });

        #endregion

        /// <summary>
        /// Gets the path of the jvm named by the CurrentVersion value of the
        /// Java Runtime Environment registry key.
        /// </summary>
        /// <returns>
        /// The path to the Java jvm, or null if the jvm cannot be found.
        /// </returns>
        private string GetJVMPathFromCurrentVersion()
        {
            try
            {
                string currentVersionKey = "SOFTWARE\\JavaSoft\\Java Runtime Environment";
                using (RegistryKey currentVersion = Registry.LocalMachine.OpenSubKey(currentVersionKey))
                {
                    if (currentVersion == null)
                        return null;

                    // CurrentVersion names the subkey of the active runtime, e.g. 1.8, which is
                    // opened next.
                    string version = currentVersion?.GetValue(@"CurrentVersion").ConvertToString();

                    if (!string.IsNullOrWhiteSpace(version))
                    {
                        using (RegistryKey currentVersionChildred = currentVersion?.OpenSubKey(version))
                        {
                            string runTimeLibProperty = currentVersionChildred?.GetValue(@"RunTimeLib").ConvertToString();
                            if (!string.IsNullOrWhiteSpace(runTimeLibProperty))
                            {
                                // Lowercasing lets \client\ match regardless of case before the
                                // path is switched to the server VM:
                                // c:\java\jre\bin\client\jvm.dll becomes
                                // c:\java\jre\bin\server\jvm.dll, and the returned path stays
                                // lowercase.
                                runTimeLibProperty = runTimeLibProperty.ToLowerInvariant().Replace(@"\client\", @"\server\");
                                // The path is returned only if that server jvm.dll exists; a
                                // runtime without a server VM falls through to null.
                                if (File.Exists(runTimeLibProperty))
                                {
                                    return runTimeLibProperty;
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any registry or file error is logged and treated as not found, so
                // GetDefaultJVMPath moves on to the next lookup.
                ex.Log();
            }

            return null;
        }

        /// <summary>
        /// Gets the path of the jvm from the registry keys, searching from
        /// the highest version number down.
        /// </summary>
        /// <returns>
        /// The path to Java jvm of some version between 1.4 and 1.40, or null
        /// if the jvm cannot be found.
        /// </returns>
        private string GetJVMPathFromRegistrySearch()
        {
            try
            {
                // Counting down lets the highest version with a usable server VM win: 1.40 is
                // tried first, down to 1.4, and 1.10 comes before 1.9 because the loop is numeric.
                for (int minorVersion = 40; minorVersion >= 4; minorVersion--)
                {
                    string version = $@"SOFTWARE\JavaSoft\Java Runtime Environment\1.{minorVersion}";

                    using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(version))
                    {
                        // Absent versions are skipped rather than ending the search.
                        if (subKey == null)
                            continue;

                        string runTimeLibProperty = subKey?.GetValue(@"RunTimeLib").ConvertToString();
                        if (!string.IsNullOrWhiteSpace(runTimeLibProperty))
                        {
                            // Same client-to-server substitution as GetJVMPathFromCurrentVersion;
                            // a version without a server jvm.dll does not stop the loop.
                            runTimeLibProperty = runTimeLibProperty.ToLowerInvariant().Replace(@"\client\", @"\server\");

                            if (File.Exists(runTimeLibProperty))
                            {
                                return runTimeLibProperty;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Log();
            }

            return null;
        }

        /// <summary>
        /// Our last alternative at this point is to use the dos where command restricted to 
        /// the Java folder under Program Files.
        /// NOTE: We don't consider that java might be on the PATH, 
        /// our task there is to find the correct java jvm for our Integration Server
        /// </summary>
        private static string GetJVMPathFromWhere()
        {
            try
            {
                System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo();
                start.FileName = "where";
                // restrcit to Program Files folder, we don't consider the PATH variable.
                // We must find the correct jvm for Java Integration Server
                string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                // SpecialFolder.ProgramFiles follows the process bitness, so a 32-bit process
                // searches Program Files (x86)\Java.
                string javaFolder = Path.Combine(programFiles, "Java");
                // /r makes where search the folder recursively for jvm.dll and print one full path
                // per line.
                start.Arguments = $@"/r ""{javaFolder}"" jvm.dll";  
                start.UseShellExecute = false;
                start.CreateNoWindow = true;
                start.RedirectStandardOutput = true;
                using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(start))
                {
                    // Waits at most three seconds; the output is read afterwards whether or not
                    // the search finished.
                    process?.WaitForExit(3000);
                    using (StreamReader reader = process?.StandardOutput)
                    {
                        string result = reader?.ReadToEnd();

                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            using (StringReader resultReader = new StringReader(result))
                            {
                                string lineInFile;
                                while ((lineInFile = resultReader.ReadLine()) != null)
                                {
                                    // Lines are taken in where's output order. The first path that
                                    // contains server but not jdk, in any letter case, and that
                                    // exists is returned.
                                    lineInFile = lineInFile.Trim();

                                    // skip JDK installations and take a server jvm
                                    if (!lineInFile.ToLowerInvariant().Contains("jdk") && lineInFile.ToLowerInvariant().Contains("server"))
                                    {
                                        // FileInfo throws on a malformed path; that line is
                                        // skipped and the next one is tried.
                                        try
                                        {
                                            FileInfo jvmInfo = new FileInfo(lineInFile);
                                            if (jvmInfo.Exists)
                                            {
                                                return jvmInfo.FullName;
                                            }
                                        }
                                        catch
                                        {
                                           // Left intentionally blank.
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures to start or read the process are logged and give null.
                ex.Log();
            }

            return null;
        }

        /// <summary>
        /// Tries both registry lookups before starting a process and re-checks that each result
        /// exists. It returns an empty string rather than null when all three fail.
        /// </summary>
        public string GetDefaultJVMPath()
        {
            // get the default path for the Java jvm from the registry keys
            string path = GetJVMPathFromCurrentVersion();

            if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
            {
                return path;
            }

            path = GetJVMPathFromRegistrySearch();

            if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
            {
                return path;
            }

            path = GetJVMPathFromWhere();

            if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
            {
                return path;
            }

            return "";
        }

        /// <summary>
        /// Walks the subkeys of HKLM\SOFTWARE\ORACLE in enumeration order and stops at the first
        /// ORACLE_HOME folder holding intgclient.jar in one of two layouts. It returns that API
        /// folder with a trailing separator, or an empty string when none matches.
        /// </summary>
        public string GetDefaultPrimaveraAPIPath()
        {
            string api = string.Empty;

            try
            {
                const string keyName = @"SOFTWARE\ORACLE";

                using (RegistryKey vendorRoot = Registry.LocalMachine.OpenSubKey(keyName))
                {
                    if (vendorRoot != null)
                    {
                        // Errors while enumerating or reading subkeys are swallowed here instead
                        // of reaching the outer handler.
                        try
                        {

                            foreach (string subKeyname in vendorRoot.GetSubKeyNames())
                            {

                                using (RegistryKey subKey = vendorRoot.OpenSubKey(subKeyname))
                                {
                                    // The as cast gives null for a missing or non-string value,
                                    // which the next check skips.
                                    string ORACLE_HOME = subKey?.GetValue("ORACLE_HOME") as string;

                                    if (!string.IsNullOrWhiteSpace(ORACLE_HOME) && System.IO.Directory.Exists(ORACLE_HOME))
                                    {
                                        // Layout with an api subfolder: D:\P6 holding
                                        // api\clientlib\intgclient.jar gives D:\P6\api.
                                        if (File.Exists(Path.Combine(ORACLE_HOME, @"api\clientlib\intgclient.jar")))
                                        {
                                            api = Path.Combine(ORACLE_HOME, "api");
                                            break;
                                        }
                                        else if (File.Exists(Path.Combine(ORACLE_HOME, @"clientlib\intgclient.jar")))
                                        {
                                            // Layout in which ORACLE_HOME is itself the API
                                            // folder.
                                            api = ORACLE_HOME;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // left intentionally blank.
                        }
                    }
                }

            }
            catch (Exception getJavaPathException)
            {
                // Errors outside the inner handler, such as opening the ORACLE key, are rethrown
                // as ApplicationException carrying the caught message and the caught exception's
                // inner exception.
                throw new System.ApplicationException(getJavaPathException.Message, getJavaPathException.InnerException);
            }

            // Adds the trailing separator the class path builders rely on: D:\P6\api becomes
            // D:\P6\api\.
            if (!string.IsNullOrWhiteSpace(api) && !api.EndsWith(string.Format(@"{0}", Path.DirectorySeparatorChar)))
                api += string.Format(@"{0}", Path.DirectorySeparatorChar);

            return api;
        }



        /// <summary>
        /// Returns the semicolon-separated forward-slash paths of every jar in the API lib folder
        /// except the boot class path candidates, e.g. D:/P6/api/lib/a.jar;D:/P6/api/lib/b.jar. The
        /// result is empty when mConfig is null, the stored API path is empty or the lib folder is
        /// absent.
        /// </summary>
        public string GetDefaultClassPath()
        {
            // PrimaveraAPIPath reads the stored option, so the result follows the configuration
            // rather than the registry; the null check avoids reading it when mConfig is null.
            string primaveraApiPath = (this.mConfig != null) ? this.PrimaveraAPIPath : null;


            if (!string.IsNullOrEmpty(primaveraApiPath))
            {
                List<string> jars = new List<string>();

                // Relies on the trailing backslash of PrimaveraAPIPath: D:\P6\api\ gives
                // D:\P6\api\lib.
                string libPath = string.Format(@"{0}lib", primaveraApiPath);

                if (Directory.Exists(libPath))
                {
                    foreach (string jarFile in Directory.GetFiles(libPath, "*.jar"))
                    {
                        // Array.IndexOf compares the bare file name exactly, so xalan.jar is
                        // excluded but Xalan.jar or xalan-2.7.jar stays on the class path.
                        if (Array.IndexOf(BootClassPathCandidates, Path.GetFileNameWithoutExtension(jarFile)) < 0)
                            jars.Add(Utils.AdjustPath(jarFile, SlashType.Forward, false));
                    }
                }

                // A lib folder with no remaining jars yields an empty string, the same as no
                // folder.
                return string.Join(";", jars.ToArray());
            }

            return string.Empty;
        }


        /// <summary>
        /// Semicolon-separated, forward-slash paths of the boot class path candidates found in the API
        /// lib folder, e.g. "D:/x/api/lib/xalan.jar;D:/x/api/lib/xml-apis.jar". Empty under the
        /// same conditions as GetDefaultClassPath, or when no candidate is present.
        /// </summary>
        public string GetDefaultBootClassPath()
        {
            string primaveraApiPath = (this.mConfig != null) ? this.PrimaveraAPIPath : null;

            if (!string.IsNullOrEmpty(primaveraApiPath))
            {
                List<string> jars = new List<string>();

                string libPath = string.Format(@"{0}lib", primaveraApiPath);

                if (Directory.Exists(libPath))
                {
                    foreach (string jarFile in Directory.GetFiles(libPath, "*.jar"))
                    {
                        // This is the inverse of the test in GetDefaultClassPath, so the two
                        // methods split the lib jars between them.
                        if (Array.IndexOf(BootClassPathCandidates, Path.GetFileNameWithoutExtension(jarFile)) >= 0)
                            jars.Add(Utils.AdjustPath(jarFile, SlashType.Forward, false));
                    }
                }

                if (jars.Count > 0)
                    return string.Join(";", jars.ToArray());
            }

            return string.Empty;
        }
    }
}
