using System;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Windows.Forms;

namespace TalvoNix.ConfigurationTool
{
	/// <summary>
	/// BaseAppConfig
	/// </summary>
	internal class BaseAppConfig
	{
        private static string ConfigFileExtension = ".exe.config";
        private static string Server2003ConfigFileExtension = ".config";
        protected XmlDocument mConfig;


        /// <summary>
        /// Name of exe file.
        /// </summary>
        public virtual string ExeName
        {
            // Subclasses must override ExeName and ServiceRegistryKeyName. Overriding
            // DefaultConfig is optional, because LoadConfig catches its NotImplementedException.
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Registry key name.
        /// </summary>
        public virtual string ServiceRegistryKeyName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Default XML Configuration.
        /// </summary>
        protected virtual string DefaultConfig
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Path of config file.
        /// </summary>
        public virtual string ConfigFilePath
        {
            get { return Application.StartupPath; }
        }

        /// <summary>
        /// XmlDocument of config file.
        /// </summary>
        public XmlDocument ConfigXML
        {
            get
            {
                // Loads lazily on first access. Every accessor below uses "?." because this can
                // still return null.
                if (mConfig == null)
                {
                    LoadConfig();
                }
                return mConfig;
            }
        }

        /// <summary>
        /// Config file name.
        /// </summary>
        public string Filename
        {
            get { return ExeName + ConfigFileExtension; }
        }

        public string FilenameServer2003
        {
            get { return ExeName + Server2003ConfigFileExtension; }
        }

        /// <summary>
        /// Checks if service is installed.
        /// </summary>
        public virtual bool IsServiceInstalled
        {
            get
            {
                // A service counts as installed when its key exists under Services. A null key is
                // treated as not installed.
                using (RegistryKey services = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services"))
                {
                    using (RegistryKey appKey = services?.OpenSubKey(ServiceRegistryKeyName))
                    {
                        return appKey != null;
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the ".exe.config" file and falls back to ".config". If neither exists, the
        /// subclass's DefaultConfig is parsed instead. If the subclass gives no default, mConfig
        /// stays null and ConfigXML returns null.
        /// </summary>
        private void LoadConfig()
        {
            string config = null;
            string filePath = Path.Combine(ConfigFilePath, Filename);
            if (!File.Exists(filePath))
            {
                filePath = Path.Combine(ConfigFilePath, FilenameServer2003);    //for Server 2003
            }
            if (!File.Exists(filePath))
            {
                try
                {
                    config = DefaultConfig;
                }
                catch (NotImplementedException)
                {
                    return;
                }
            }
            XmlDocument xml = new XmlDocument();
            // An empty config means a file was found or the default was blank. In that case the
            // file at filePath is loaded, even if that file does not exist.
            if (string.IsNullOrWhiteSpace(config)) //DefaultConfig not provided
            {
                // When BeforeLoadConfig returns false, mConfig is still set to an empty document.
                // The getter therefore will not retry loading.
                if (BeforeLoadConfig(filePath))
                {
                    xml.Load(filePath);
                }
            }
            else
            {
                xml.LoadXml(config);
            }
            mConfig = xml;
        }

        /// <summary>
        /// Checks if config is ok to load.
        /// </summary>
        protected virtual bool BeforeLoadConfig(string path)
        {
            return true;
        }

        /// <summary>
        /// Loads default configuration.
        /// </summary>
        public void LoadDefaultConfig()
        {
            // Unlike LoadConfig, a missing DefaultConfig throws here.
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(DefaultConfig);
            mConfig = xml;
        }

        /// <summary>
        /// Saves XmlDocument config to file.
        /// </summary>
        public virtual bool SaveConfig()
        {
            // Writes the same document under both file names, so either name loads identical
            // settings next time.
            if (mConfig != null)
            {
                FileInfo configFile = new FileInfo(Path.Combine(ConfigFilePath, Filename));
                mConfig.Save(configFile.FullName);
                FileInfo configFile2003 = new FileInfo(Path.Combine(ConfigFilePath, FilenameServer2003));
                mConfig.Save(configFile2003.FullName);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Get Node in Xml
        /// </summary>
        public XmlNode GetConfigNode(string xpath)
        {
            return ConfigXML?.SelectSingleNode(xpath);
        }


        /// <summary>
        /// Set value for Xpath in Xml
        /// </summary>
        /// <param name="xpath">xpath</param>
        /// <param name="value">value for assign</param>
        /// <returns>true if path exist, otherwise false</returns>
        public bool SetConfigNode(string xpath, string value)
        {
            XmlNode node = ConfigXML?.SelectSingleNode(xpath);
            if (node != null)
            {
                // Setting Value only has an effect on text, attribute, CDATA or comment nodes. The
                // xpath must select such a node and not an element, or the call fails instead of
                // returning false.
                node.Value = value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get attribute for Xpath in Xml
        /// </summary>
        /// <param name="path">xpath</param>
        /// <param name="attribute">attribute name</param>
        public string GetConfigAttribute(string path, string attribute)
        {
            XmlElement element = ConfigXML?.SelectSingleNode(path) as XmlElement;
            if (element?.Attributes[attribute] != null)
            {
                return element.Attributes[attribute].Value;
            }

            // A missing element and a missing attribute both give an empty string, so they cannot
            // be told apart from an attribute whose value is empty.
            return string.Empty;
        }

        /// <summary>
        /// Change attribute value on path.
        /// </summary>
        public bool SetConfigAttribute(string path, string attribute, string value)
        {
            // A missing element is created together with any missing ancestors. False is returned
            // only when nothing could be created, for example when ConfigXML is null or a missing
            // step is not a plain element name.
            XmlElement element = ConfigXML?.SelectSingleNode(path) as XmlElement;
            if (element == null)
            {
                element = CreateNode(path);
            }

            if (element != null)
            {
                if (element.Attributes[attribute] != null)
                {
                    element.Attributes[attribute].Value = value;
                }
                else
                {
                    element.SetAttribute(attribute, value);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the path one segment at a time from the document root, reusing an existing child
        /// element for each segment and appending a new one otherwise. Each segment is used both as
        /// an XPath step and as an element name, so a leading "/" is skipped, and a missing step
        /// that is no plain element name (a predicate or attribute step) gives null.
        /// </summary>
        private XmlElement CreateNode(string path)
        {
            XmlElement element = null;
            XmlNode position = ConfigXML;
            string[] levels = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string level in levels)
            {
                XmlElement newElement = position?.SelectSingleNode(level) as XmlElement;
                if (newElement == null)
                {
                    if (!XmlReader.IsName(level))
                    {
                        return null;
                    }

                    newElement = position?.AppendChild(ConfigXML.CreateElement(level)) as XmlElement;
                }

                element = newElement;
                position = element;
            }

            return element;
        }
    }
}
