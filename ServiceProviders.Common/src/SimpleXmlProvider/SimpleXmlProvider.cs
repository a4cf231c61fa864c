using System.IO;
using System.Windows.Forms;

using TalvoNix.ServiceProviders.Common.Controls;

namespace TalvoNix.ServiceProviders.Common.SimpleXmlProvider
{
    /// <summary>
    /// A provider whose request is an XML file the user picks: CreateRequestXml shows the form
    /// (CreateForm), and after OK returns the file's text as PreProcessXml leaves it. The host hands
    /// that to the consumer and the consumer's answer to ProcessResponseXml. The form's settings are
    /// kept in isolated storage, one file per provider type.
    /// </summary>
    public abstract class SimpleXmlProvider : IHDServiceProvider
    {
        private const string kImportPathKey = "ImportPath";
        private const string kOtherKey = "Other";

        #region IHDServiceProvider

        public string[] ServiceTypes
        {
            get { return HDServiceTag.GetHDServiceTag(GetType()).ServiceTypes; }
        }

        public string HumanReadableName
        {
            get { return HDServiceTag.GetHDServiceTag(GetType()).HumanReadableName; }
        }

        public HDServiceMode SupportedModes
        {
            get { return HDServiceMode.Sync; }
        }

        /// <summary>
        /// Returns null when the user cancels the form.
        /// </summary>
        public string CreateRequestXml(IHDServiceRequest request, IWin32Window owner)
        {
            Settings settings = LoadSettings();
            using (BaseXmlForm form = CreateForm(settings))
            {
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    SaveSettings(settings);
                    return PreProcessXml(form, File.ReadAllText(settings.ImportPath));
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true when the provider has handled the response, false when the host must.
        /// </summary>
        public virtual bool ProcessResponseXml(string responseXml)
        {
            return false;
        }

        #endregion // IHDServiceProvider

        protected virtual BaseXmlForm CreateForm(Settings settings)
        {
            return new BaseXmlForm(settings);
        }

        protected virtual string PreProcessXml(BaseXmlForm form, string xml)
        {
            return xml;
        }

        #region Private

        private string SettingsFileName
        {
            get { return GetType().FullName + ".settings"; }
        }

        private Settings LoadSettings()
        {
            StateStorage storage = new StateStorage(SettingsFileName);
            storage.Load();
            Settings settings = new Settings();
            settings.ImportPath = storage.GetValue(kImportPathKey, null);
            settings.Other = storage.GetValue(kOtherKey, null);
            return settings;
        }

        /// <summary>
        /// A value still unset is left out of the file.
        /// </summary>
        private void SaveSettings(Settings settings)
        {
            StateStorage storage = new StateStorage(SettingsFileName);
            if (settings.ImportPath != null)
            {
                storage.AddValue(kImportPathKey, settings.ImportPath);
            }
            if (settings.Other != null)
            {
                storage.AddValue(kOtherKey, settings.Other);
            }
            storage.Save();
        }

        #endregion // Private
    }
}
