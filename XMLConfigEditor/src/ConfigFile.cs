/*
 * Reads an XML file into a DataSet, keeping the full path for writing and the text after the last
 * backslash for display; WriteXML writes the DataSet back to the full path. Clone rereads the
 * original file from disk under a new path.
 */
using System.Data;

namespace Talvonix.XMLConfigEditor
{
    public class ConfigFile
    {
        private string mFileName;
        private string mFullFileName;
        private DataSet mDataSet;

        public ConfigFile( string fileName )
        {
            mDataSet = new DataSet();

            mFullFileName = fileName;

            // With no backslash LastIndexOf gives -1 and ++ makes it 0, keeping the whole string;
            // "cfg\app.xml" gives "app.xml".
            int slash = fileName.LastIndexOf( "\\" );
            mFileName = fileName.Substring( ++slash );

            mDataSet.ReadXml( fileName );
        }

        public DataTableCollection Tables
        {
            get
            {
                return mDataSet.Tables;
            }
        }
        public string FileName
        {
            get
            {
                return mFileName;
            }
        }
        public string FullFileName
        {
            get
            {
                return mFullFileName;
            }
        }

        public ConfigFile Clone( string fileName )
        {
            ConfigFile newConfigFile = new ConfigFile( mFullFileName );

            newConfigFile.mFullFileName = fileName;

            int slash = fileName.LastIndexOf( "\\" );
            newConfigFile.mFileName = fileName.Substring( ++slash );

            return newConfigFile;
        }

        public void WriteXML()
        {
            // A failed write throws, so the caller can report it.
            mDataSet.WriteXml( mFullFileName );
        }
    }
}
