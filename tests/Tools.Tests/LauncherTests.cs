using System.Linq;
using System.Windows.Forms;
using ElraLia.Estimate.Launcher;
using Xunit;

namespace TalvoNix.Tests
{
    /// <summary>
    /// The launcher forms, shown as the installer shows them.
    /// </summary>
    public class LauncherTests
    {
        [Fact]
        public void BeginInstallationListsTheTickedComponentsInFormOrder()
        {
            using (var form = new SelectionForm(null, null))
            {
                form.Show();
                var begin = (Button)form.Controls.Find("btnBeginInstall", true).Single();
                Assert.False(begin.Enabled);
                foreach (var name in new[] { "cbTimesheetSyncHandler", "cbPluginRSMeans", "cbClientNetwork" })
                {
                    ((CheckBox)form.Controls.Find(name, true).Single()).Checked = true;
                }

                begin.PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(new[] { InstallSelections.ClientNetwork, InstallSelections.RSMeans, InstallSelections.TimesheetSyncHandler }, form.Selections.ToArray());
            }
        }

        [Fact]
        public void BeginInstallationListsThePrimaveraApiAndSoaComponents()
        {
            using (var form = new SelectionForm(null, null))
            {
                form.Show();
                var begin = (Button)form.Controls.Find("btnBeginInstall", true).Single();
                foreach (var name in new[] { "cbSOAIntegration", "cbAPIWebServices", "cbAPIHandler", "cbPrimavera" })
                {
                    ((CheckBox)form.Controls.Find(name, true).Single()).Checked = true;
                }

                begin.PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(new[] { "Primavera", "APIHandler", "APIWebServices", "SOAIntegration" }, form.Selections.Select(s => s.ToString()).ToArray());
            }
        }

        [Fact]
        public void ContactFormLinksToTheWebSiteAndSupportAddress()
        {
            using (var form = new ContactForm())
            {
                var website = (LinkLabel)form.Controls.Find("linkWebsite", true).Single();
                var email = (LinkLabel)form.Controls.Find("linkSupportEmail", true).Single();
                Assert.Contains(website.Links.Cast<LinkLabel.Link>(), l => (string)l.LinkData == "http://www.vendor.example");
                Assert.Contains(email.Links.Cast<LinkLabel.Link>(), l => (string)l.LinkData == "support@vendor.example");
            }
        }
    }
}
