using System;
using System.Windows.Forms;

using TalvoNix.CommonStrings;

namespace TalvoNix.ServiceProviders.Common.SimpleXmlProvider
{
    /// <summary>
    /// The dialog of a SimpleXmlProvider: the XML file to import, a panel (pnlMain) where a derived
    /// form adds its own options, and OK / Cancel. OK writes the choices into the settings given to
    /// the constructor through PopulateSettings.
    /// </summary>
    public partial class BaseXmlForm : Form
    {
        private Settings mSettings;

        public BaseXmlForm()
        {
            InitializeComponent();

            lblImportPath.Text = CoreContent.BaseXmlFormLabelImportPath;
            btnOk.Text = CoreContent.ButtonOkText;
            btnCancel.Text = CoreContent.ButtonCancelText;
        }

        public BaseXmlForm(Settings settings) : this()
        {
            mSettings = settings;
            txtImportPath.Text = settings.ImportPath;
        }

        /// <summary>
        /// A derived form stores its own options here and then calls this base method.
        /// </summary>
        protected virtual void PopulateSettings(Settings settings)
        {
            settings.ImportPath = txtImportPath.Text;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = string.Format("{0} (*.xml)|*.xml|{1} (*.*)|*.*",
                    CoreContent.FileDescriptionXML, CoreContent.FileDescriptionAllFiles);
                dialog.FileName = txtImportPath.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtImportPath.Text = dialog.FileName;
                }
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            PopulateSettings(mSettings);
        }
    }
}
