/*
 * Shows two radio buttons and exposes a single overwrite-or-add-new flag backed by the rbOverwrite
 * button's state.
 */
using System.Windows.Forms;

namespace TalvoNix.ServiceProviders.CostAccountDetailXmlImport
{
    public partial class TrackingDetailOptionsControl : UserControl
    {
        public TrackingDetailOptionsControl()
        {
            InitializeComponent();
        }

        public bool OverwriteExistingEntries
        {
            get { return rbOverwrite.Checked; }
            // Both buttons are set explicitly so the pair stays consistent even if they are not
            // grouped.
            set 
            {
                rbOverwrite.Checked = value;
                rbAddNew.Checked = !value;
            }
        }
    }
}
