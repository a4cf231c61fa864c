using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using TalvoNix.ServiceProviders.Common;
using TalvoNix.ServiceProviders.CostAccountDetailXmlImport;
using Xunit;

namespace TalvoNix.Tests
{
    /// <summary>
    /// The "ImportJT/XML" provider as the host uses it: found by its tag, asked for its request XML
    /// (its dialog is driven by a timer while CreateRequestXml shows it), the answer going on to the
    /// consumer.
    /// </summary>
    public class CostAccountDetailXmlImportTests
    {
        private const string kJobXml =
            "<HD><Jobs><Job Code=\"J1\"><CreateOrUpdate>" +
            "<TrackingDetail><Start>2026-01-05</Start><End>2026-01-11</End>" +
            "<TrackingItemRef><Key Name=\"Code\" Value=\"100\" /></TrackingItemRef><Quantity>8</Quantity></TrackingDetail>" +
            "<CostAccount><Code>100</Code></CostAccount>" +
            "</CreateOrUpdate></Job></Jobs></HD>";

        private class Request : IHDServiceRequest
        {
            public string ServiceType { get { return "ImportJT"; } }
            public object Data { get { return null; } }
        }

        /// <summary>
        /// Shows the provider's dialog through CreateRequestXml, picks the file and the option, and
        /// presses OK (or Cancel). onOpen receives whether the dialog opened with overwrite chosen.
        /// </summary>
        private static string RunImport(string file, bool overwrite, string button = "btnOk", Action<bool> onOpen = null)
        {
            var provider = new CostAccountDetailXmlImport();
            Exception failure = null;
            int ticks = 0;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<CostAccountDetailXmlForm>().FirstOrDefault(f => f.Visible);
                    if (form == null)
                    {
                        if (++ticks > 200) timer.Stop();
                        return;
                    }
                    timer.Stop();
                    try
                    {
                        var options = (TrackingDetailOptionsControl)form.Controls.Find("optionsControl", true).Single();
                        onOpen?.Invoke(options.OverwriteExistingEntries);
                        form.Controls.Find("txtImportPath", true).Single().Text = file;
                        (overwrite ? options.rbOverwrite : options.rbAddNew).Checked = true;
                        ((Button)form.Controls.Find(button, true).Single()).PerformClick();
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                        form.DialogResult = DialogResult.Abort;
                    }
                };
                timer.Start();
                string xml = provider.CreateRequestXml(new Request(), null);
                if (failure != null) throw new Exception("driving the dialog failed", failure);
                return xml;
            }
        }

        private static string WriteFile(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "costaccount-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void OverwriteMovesEachJobsTrackingDetailsIntoADeleteKeyedByTheirObjectRef()
        {
            string file = WriteFile(kJobXml);
            try
            {
                XElement job = XElement.Parse(RunImport(file, true)).Element("Jobs").Element("Job");

                XElement createOrUpdate = job.Element("CreateOrUpdate");
                Assert.Null(createOrUpdate.Element("TrackingDetail"));
                Assert.NotNull(createOrUpdate.Element("CostAccount"));

                XElement detail = job.Element("Delete").Elements("TrackingDetail").Single();
                Assert.Equal("8", detail.Element("Quantity").Value);
                XElement[] keys = ((XElement)detail.FirstNode).Elements("Key").ToArray();
                Assert.Equal("ObjectRef", ((XElement)detail.FirstNode).Name.LocalName);
                Assert.Equal(new[] { "Start=2026-01-05", "End=2026-01-11", "Code=100 Ref=TrackingItemRef" },
                    keys.Select(k => k.Attribute("Name").Value + "=" + k.Attribute("Value").Value +
                        (k.Attribute("Ref") == null ? "" : " Ref=" + k.Attribute("Ref").Value)).ToArray());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AddingNewEntriesSendsTheFileUnchanged()
        {
            string file = WriteFile(kJobXml);
            try
            {
                Assert.Equal(kJobXml, RunImport(file, false));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheChoiceIsStoredAndOfferedWhenTheDialogNextOpens()
        {
            string file = WriteFile(kJobXml);
            try
            {
                bool? shown = null;
                RunImport(file, false);
                RunImport(file, true, onOpen: o => shown = o);
                Assert.False(shown);
                RunImport(file, true, onOpen: o => shown = o);
                Assert.True(shown);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CancelSendsNothingAndAFileThatIsNotXmlIsRefused()
        {
            string file = WriteFile("<HD><Jobs>");
            try
            {
                Assert.Null(RunImport(file, true, "btnCancel"));
                Assert.Throws<XmlException>(() => RunImport(file, true));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The steps of the host's loader: a tagged assembly, a public concrete IHDServiceProvider
        /// (matched by name), its tag giving the menu's service type, name and licence modules.
        /// </summary>
        [Fact]
        public void TheLoaderFindsTheProviderByItsServiceTag()
        {
            Assembly assembly = Assembly.LoadFrom(typeof(CostAccountDetailXmlImport).Assembly.Location);
            Assert.True(HDServiceTag.HasHDServiceTag(assembly));
            Assert.False(HDServiceTag.HasHDServiceTag(typeof(HDServiceTag).Assembly));

            Type providerType = assembly.GetTypes()
                .Single(t => t.IsPublic && !t.IsAbstract && t.GetInterface(typeof(IHDServiceProvider).Name) != null);
            HDServiceTag tag = HDServiceTag.GetHDServiceTag(providerType);
            Assert.Equal(new[] { "ImportJT" }, tag.ServiceTypes);
            Assert.Equal("XML", tag.HumanReadableName);
            Assert.Equal(new[] { "AccountingInterface|EmploymentTracking" }, tag.LicenseModuleNames);

            var provider = (IHDServiceProvider)Activator.CreateInstance(providerType);
            Assert.Equal("XML", provider.HumanReadableName);
            Assert.Equal(new[] { "ImportJT" }, provider.ServiceTypes);
        }
    }
}
