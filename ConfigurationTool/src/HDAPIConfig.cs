/*
 * Describes the configuration file of the HDAPISrv executable, building on BaseAppConfig.
 * DefaultConfig supplies the default XML text: a declared HDAPI section group holding an
 * httpConfig and a tcpConfig element, each with a port attribute. HttpPort and TcpPort read and
 * write those attributes through the base class's GetConfigAttribute and SetConfigAttribute, using
 * the node paths and attribute name held in the static fields.
 */
using System;
using System.Text;

namespace TalvoNix.ConfigurationTool
{
    internal class HDAPIConfig : BaseAppConfig
    {
        /// <summary>
        /// Created on the first read of SharedConfig and reused after that, so all callers of one
        /// instance share the same SharedConfig.
        /// </summary>
        private SharedConfig mSharedConfig = null;
        internal const string ServiceNameAPIServer = "BID-BUILD API Server";
        internal const string ApplicationAPIServer = "HDAPISrv";

        public SharedConfig SharedConfig
        {
            get
            {
                if (mSharedConfig == null)
                {
                    mSharedConfig = new SharedConfig();
                }
                return mSharedConfig;
            }
        }

        public override string ExeName
        {
            get { return ApplicationAPIServer; }
        }
        /// <summary>
        /// These two fields are public, static and writable, and DefaultConfig reads them each time
        /// it is built. Assigning them beforehand changes the ports in the generated XML for every
        /// instance.
        /// </summary>
        public static string DefaultTcpPort = "8006";
        public static string DefaultHttpPort = "8007";
        public static string attrPort = "port";
        /// <summary>
        /// Both paths must follow the nesting that DefaultConfig writes: configuration, then HDAPI,
        /// then httpConfig or tcpConfig. If an element is renamed there and these paths are not,
        /// HttpPort and TcpPort stop finding their node.
        /// </summary>
        public static string nodeHttpPort = "configuration/HDAPI/httpConfig";
        public static string nodeTcpPort = "configuration/HDAPI/tcpConfig";

        public override string ServiceRegistryKeyName
        {
            get { return ServiceNameAPIServer; }
        }

        protected override string DefaultConfig
        {
            get
            {
                StringBuilder myBuffer = new StringBuilder();
                myBuffer.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                myBuffer.Append("<configuration>");
                // The section group must be declared ahead of the HDAPI element, because .NET
                // configuration rejects undeclared sections. SingleTagSectionHandler exposes the
                // attributes of one element.
                myBuffer.Append("\t<configSections>");
                myBuffer.Append("\t\t<sectionGroup name=\"HDAPI\">");
                myBuffer.Append("\t\t\t<section name=\"httpConfig\" type=\"System.Configuration.SingleTagSectionHandler, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\"/>");
                myBuffer.Append("\t\t\t<section name=\"tcpConfig\" type=\"System.Configuration.SingleTagSectionHandler, System, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\"/>");
                myBuffer.Append("\t\t</sectionGroup>");
                myBuffer.Append("\t</configSections>");
                myBuffer.Append("\t<HDAPI>");
                myBuffer.Append("\t\t<!-- Either one of the following sections is optional. The server can handle TCP/IP, HTTP, both or none -->");
                // The port is read at call time, so with DefaultHttpPort "8007" this appends
                // <httpConfig port="8007" />.
                myBuffer.Append(String.Format("\t\t<httpConfig port=\"{0}\" />", DefaultHttpPort));
                myBuffer.Append(String.Format("\t\t<tcpConfig port=\"{0}\" />", DefaultTcpPort));
                myBuffer.Append("\t</HDAPI>");
                myBuffer.Append("</configuration>");
                return myBuffer.ToString();
            }
        }

        public string HttpPort
        {
            get
            {
                return GetConfigAttribute(nodeHttpPort, attrPort);
            }
            set
            {
                SetConfigAttribute(nodeHttpPort, attrPort, value);
            }
        }
        public string TcpPort
        {
            get
            {
                return GetConfigAttribute(nodeTcpPort, attrPort);
            }
            set
            {
                SetConfigAttribute(nodeTcpPort, attrPort, value);
            }
        }

        public HDAPIConfig() : base() { }
    }

}
