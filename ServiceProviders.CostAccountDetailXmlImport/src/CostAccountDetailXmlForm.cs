/*
 * Hosts a TrackingDetailOptionsControl inside the base form's pnlMain and carries one
 * overwrite-or-add-new choice between saved Settings and the radio buttons. The settings
 * constructor reads the saved choice from Settings.Other, OnVisibleChanged puts it into the
 * control once the form is shown, and PopulateSettings writes the control's current state back
 * into Other before the base class fills in the rest. OverwriteExistingEntries exposes the live
 * radio state to the import provider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TalvoNix.ServiceProviders.Common;
using TalvoNix.ServiceProviders.Common.Controls;
using TalvoNix.ServiceProviders.Common.SimpleXmlProvider;

namespace TalvoNix.ServiceProviders.CostAccountDetailXmlImport
{
    public partial class CostAccountDetailXmlForm : BaseXmlForm
    {
        private TrackingDetailOptionsControl mOptionsControl;
        private bool mOverwriteExistingEntries;

        public CostAccountDetailXmlForm()
        {
            InitializeComponent();
        }

        public CostAccountDetailXmlForm(Settings settings) : base(settings)
        {
            InitializeComponent();

            // Overwrite is the default: null or empty Other gives true, "True" or "true" gives
            // true, and any other text, such as "False", gives false.
            mOverwriteExistingEntries = 
                String.IsNullOrEmpty(settings.Other) || 
                String.Compare(settings.Other, Boolean.TrueString, true) == 0;

            mOptionsControl = new TrackingDetailOptionsControl();
            mOptionsControl.Name = "optionsControl";
            mOptionsControl.Location = new Point(0, 0);
            mOptionsControl.Dock = DockStyle.Fill;
            //Layout is suspended and resumed here so the user control shows up in the panel
            SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            pnlMain.SuspendLayout();
            mOptionsControl.SuspendLayout();
            pnlMain.Controls.Add(mOptionsControl);            
            mOptionsControl.BringToFront();
            mOptionsControl.ResumeLayout(false);
            pnlMain.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// The value read from settings is applied each time the form becomes visible, not when it
        /// is hidden.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                mOptionsControl.OverwriteExistingEntries = mOverwriteExistingEntries;
            }
        }

        public bool OverwriteExistingEntries
        {
            get { return mOptionsControl.OverwriteExistingEntries; }
        }

        /// <summary>
        /// Boolean.ToString writes "True" or "False", which the constructor's case-insensitive
        /// compare reads back.
        /// </summary>
        protected override void PopulateSettings(Settings settings)
        {
            // Reusing the 'Other' configuration option to store the overwrite choice.
            settings.Other = mOptionsControl.OverwriteExistingEntries.ToString();

            // Then call the parent method.
            base.PopulateSettings(settings);

        }
    }
}
