namespace TalvoNix.ServiceProviders.Common.SimpleXmlProvider
{
    /// <summary>
    /// The choices of a provider's form, stored between requests: the XML file last imported and
    /// one free value ("Other") that a provider may use for an option of its own.
    /// </summary>
    public class Settings
    {
        private string mImportPath;
        private string mOther;

        public string ImportPath
        {
            get { return mImportPath; }
            set { mImportPath = value; }
        }

        public string Other
        {
            get { return mOther; }
            set { mOther = value; }
        }
    }
}
