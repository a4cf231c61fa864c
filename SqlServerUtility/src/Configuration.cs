/*
 * Holds the application's settings as one shared instance: the install folder, values from the XML
 * settings file, the chosen SQL Server instance and the credentials to use with it. Initialize
 * must run first, because ReadConfigurationFile builds its file paths from InstallPath, which
 * GetInstallPath sets. LoadSqlConfig then asks SqlServerManager for a version-specific
 * SqlServerConfig and keeps it only as the current target. The DatabaseUser, DatabasePassword and
 * IsWindowsAuthentication setters copy their value into that config. Values set before
 * LoadSqlConfig are not copied into a newly created config, so they must be set again afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

using TalvoNix.CommonStrings;


namespace SqlServerUtility
{
    public class Configuration
    {
        private string mInstallPath;
        private string mDbName;
        private string mDbHost;
        private string mDbUser;
        private string mDbPassword;
        private bool mIsWindowsAuthentication;
        private string mBBUserPassword = "bidbuilduser";
        private SqlServerConfig mSqlServerConfig = null;
        public SqlServerConfig SqlServerConfig
        {
            get { return mSqlServerConfig; }
        }


        /// <summary>
        /// Names of the settings file and its schema, both looked up in the install folder.
        /// </summary>
        private readonly string TalvoNixConfigFileName = Tokens.FoldersAndFiles.FileNameConfiguration;
        private readonly string TalvoNixConfigSchemaFileName = Tokens.FoldersAndFiles.FileNameConfigurationSchema;


        /// <summary>
        /// Created once, when the class is first used; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static readonly Configuration mInstance = new Configuration();
        private Configuration()
        {
        }

        public void Initialize()
        {
            GetInstallPath();
            ReadConfigurationFile();
        }

        /// <summary>
        /// Replaces the current config even when loading fails. It returns false when
        /// CreateSqlConfig gives null (no SQL Server registry key) or when ReadSettings fails, as
        /// it always does for SqlServerUnknownConfig. Only on success does the instance name
        /// overwrite the DBInstanceName read from the file.
        /// </summary>
        public bool LoadSqlConfig(string instanceName)
        {

            bool bResult = false;
            mSqlServerConfig = SqlServerManager.Instance.CreateSqlConfig(instanceName);
            if( ( mSqlServerConfig != null ) && mSqlServerConfig.ReadSettings() )
            {
                DatabaseInstanceName = instanceName;
                bResult = true;
            }

            return bResult;
        }

        private void GetInstallPath()
        {
            string strInstallPath
                = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "";

            // Adds a trailing separator, so "C:\Tools" becomes "C:\Tools\".
            if (!strInstallPath.EndsWith("\\"))
            {
                strInstallPath += "\\";
            }

            mInstallPath = strInstallPath;
        }

        private void ReadConfigurationFile()
        {
            try
            {
                XmlDataDocument xmlDocument = new XmlDataDocument();
                // The schema is read into the DataSet before Load, so the XML elements fill typed
                // tables that GetSetting can query.
                xmlDocument.DataSet.ReadXmlSchema(Path.Combine(this.InstallPath, TalvoNixConfigSchemaFileName));
                xmlDocument.Load(Path.Combine(this.InstallPath, TalvoNixConfigFileName));

                // Any failure, such as a missing file, a missing "Application" table (Tables
                // returns null, so .Rows throws) or a missing column, is swallowed. Settings that
                // were not yet assigned keep their previous values: null for name and host, and
                // the field initializer for the password.
                mDbName = (string) GetSetting(xmlDocument, "Application", "DBInstanceName", "HDBid");
                mDbHost = (string) GetSetting(xmlDocument, "Application", "DBHost", "(local)");
                mBBUserPassword = (string) GetSetting(xmlDocument, "Application", "DatabasePassword", mBBUserPassword);
            }
            catch { }
        }

        /// <summary>
        /// Reads only the first row of the table. A missing row, a null or a DBNull gives
        /// defaultValue; for example, an empty DBHost cell yields "(local)".
        /// </summary>
        private object GetSetting(XmlDataDocument doc, string tableName, string fieldName, object defaultValue)
        {
            object objResult = null;
            var rows = doc.DataSet.Tables[tableName].Rows;
            if (rows.Count > 0)
            {
                objResult = rows[0][fieldName];
            }
            if (objResult == null || Convert.IsDBNull(objResult))
            {
                objResult = defaultValue;
            }
            return objResult;
        }

        public static Configuration Instance
        {
            get { return mInstance; }
        }

        public string InstallPath
        {
            get { return mInstallPath; }
        }

        public string DatabaseInstanceName
        {
            get { return mDbName; }
            set { mDbName = value; }
        }

        public string DatabaseHost
        {
            get { return mDbHost; }
        }

        /// <summary>
        /// The password CreateBBUser gives the bidbuilduser login: the settings file's
        /// DatabasePassword, the one the product's servers connect with, or "bidbuilduser".
        /// </summary>
        public string BBUserPassword
        {
            get { return mBBUserPassword; }
        }

        public string DatabaseUser
        {
            get { return mDbUser; }
            // The same forwarding pattern is used by the next two setters: the stored value also
            // goes to the loaded config, whose UserName and Password the SMO helper connects with.
            set {
                mDbUser = value;
                if (mSqlServerConfig != null)
                    mSqlServerConfig.UserName = mDbUser;
            }
        }

        public string DatabasePassword
        {
            get { return mDbPassword; }
            set {
                mDbPassword = value;
                if (mSqlServerConfig != null)
                    mSqlServerConfig.Password = mDbPassword;
            }
        }

        public bool IsWindowsAuthentication
        {
            get { return mIsWindowsAuthentication; }
            set
            {
                mIsWindowsAuthentication = value;
                if (mSqlServerConfig != null)
                    mSqlServerConfig.IsWindowsAuthentication = mIsWindowsAuthentication;
            }
        }
    }
}
