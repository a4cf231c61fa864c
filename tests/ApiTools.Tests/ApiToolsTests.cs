using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using TalvoNix.API.Common;
using TalvoNix.ServiceProviders.BidBuild;
using Xunit;

namespace TalvoNix.Tests
{
    public class ApiToolsTests
    {
        // The ports ResponseReceiver reads from this project's App.config.
        private const int kHttpPort = 18730;
        private const int kTcpPort = 18731;

        private static readonly Type sReceiver = Type.GetType(
            "TalvoNix.API.Server.HDAPITestResponseReceiver.ResponseReceiver, TalvoNix.API.Server.HDAPITestResponseReceiver", true);

        private static T Within<T>(Func<T> call)
        {
            Task<T> task = Task.Run(call);
            Assert.True(task.Wait(TimeSpan.FromSeconds(20)), "no reply in 20 s");
            return task.Result;
        }

        /// <summary>Runs the action on an STA thread, as WinForms wants, failing after 60 s.</summary>
        private static void OnUiThread(Action action)
        {
            Exception error = null;
            Thread thread = new Thread(() => { try { action(); } catch (Exception e) { error = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the form did not finish (a message box may be open)");
            if (error != null)
                throw new Exception("on the UI thread", error);
        }

        private static T Member<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Call(object form, string name)
        {
            form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private static void AssertAcknowledgement(string reply)
        {
            XElement root = XElement.Parse(reply);
            Assert.Equal("HD", root.Name.LocalName);
            Assert.NotNull(root.Element("Timestamp"));
            Assert.Equal("ACKNOWLEDGEMENT", (string)root.Element("acknowledgement"));
        }

        [Fact]
        public void ResponseReceiverAcknowledgesHttpAndTcpRequests()
        {
            sReceiver.GetMethod("Start").Invoke(null, null);
            try
            {
                AssertAcknowledgement(Within(() => HDAPI.SendXmlHttp("http://127.0.0.1:" + kHttpPort + "/", "<HD/>", null, null, null, 10000)));
                AssertAcknowledgement(Within(() => HDAPI.SendXMLTcp("127.0.0.1", kTcpPort, "<HD/>")));
            }
            finally
            {
                sReceiver.GetMethod("Stop").Invoke(null, null);
            }
        }

        private static void StartReceiver() { sReceiver.GetMethod("Start").Invoke(null, null); }
        private static void StopReceiver() { sReceiver.GetMethod("Stop").Invoke(null, null); }

        /// <summary>Runs the receiver in a domain whose config file has no httpPort and tcpPort settings.</summary>
        [Fact]
        public void ResponseReceiverWithoutPortSettingsListensOnItsDefaultPorts()
        {
            string config = Path.GetTempFileName();
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings/></configuration>");
            AppDomain domain = AppDomain.CreateDomain("receiver", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                domain.DoCallBack(StartReceiver);
                try
                {
                    AssertAcknowledgement(Within(() => HDAPI.SendXmlHttp("http://127.0.0.1:8030/", "<HD/>", null, null, null, 10000)));
                    AssertAcknowledgement(Within(() => HDAPI.SendXMLTcp("127.0.0.1", 8031, "<HD/>")));
                }
                finally
                {
                    domain.DoCallBack(StopReceiver);
                }
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        [Fact]
        public void TesterRunSendsTheRequestFileOverHttpAndTcpAndShowsTheReply()
        {
            string request = Path.GetTempFileName();
            File.WriteAllText(request, "<HD><Settings><RequestID>tester</RequestID></Settings></HD>");
            sReceiver.GetMethod("Start").Invoke(null, null);
            try
            {
                OnUiThread(() =>
                {
                    using (Tester.Form1 form = new Tester.Form1())
                    {
                        form.GetType().GetField("mRequestFilePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, request);
                        Member<TextBox>(form, "txtHost").Text = "127.0.0.1";
                        foreach (KeyValuePair<string, int> protocol in new Dictionary<string, int> { { "rbHttp", kHttpPort }, { "rbTcp", kTcpPort } })
                        {
                            Member<RadioButton>(form, protocol.Key).Checked = true;
                            Member<TextBox>(form, "txtPort").Text = protocol.Value.ToString();
                            Call(form, "HandleProtocolClicked");
                            Member<TextBox>(form, "txtResult").Clear();

                            Call(form, "btnRun_Click");

                            AssertAcknowledgement(Member<TextBox>(form, "txtResult").Text);
                            Assert.True(Member<Button>(form, "btnSave").Enabled);
                        }
                    }
                });
            }
            finally
            {
                sReceiver.GetMethod("Stop").Invoke(null, null);
                File.Delete(request);
            }
        }

        [Fact]
        public void TesterRunNeedsAnExistingRequestFileAndAValidAddress()
        {
            string request = Path.GetTempFileName();
            try
            {
                OnUiThread(() =>
                {
                    using (Tester.Form1 form = new Tester.Form1())
                    {
                        Button run = Member<Button>(form, "btnRunSingleFile");
                        form.GetType().GetField("mRequestFilePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, request);
                        Member<RadioButton>(form, "rbTcp").Checked = true;
                        Member<TextBox>(form, "txtPort").Text = "65536";
                        Assert.False(run.Enabled);
                        Assert.Equal("tcp://localhost:-1", Member<Label>(form, "lblUri").Text);

                        Member<TextBox>(form, "txtPort").Text = "8031";
                        Assert.True(run.Enabled);
                        Assert.False(Member<Button>(form, "btnLoadTest").Enabled);

                        File.Delete(request);
                        Member<TextBox>(form, "txtPort").Text = "8030";
                        Assert.False(run.Enabled);
                    }
                });
            }
            finally
            {
                File.Delete(request);
            }
        }

        [Fact]
        public void TesterLoadTestNeedsAnExistingDirectory()
        {
            string directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                OnUiThread(() =>
                {
                    using (Tester.Form1 form = new Tester.Form1())
                    {
                        Button loadTest = Member<Button>(form, "btnLoadTest");
                        Member<RadioButton>(form, "rbTcp").Checked = true;
                        Member<TextBox>(form, "txtPort").Text = "65536";
                        Assert.False(Member<Button>(form, "btnRunSingleFile").Enabled);
                        Assert.False(loadTest.Enabled);

                        Member<TextBox>(form, "txtRequestDirectory").Text = directory;
                        Assert.True(loadTest.Enabled);

                        Member<TextBox>(form, "txtRequestDirectory").Text = Path.Combine(directory, "missing");
                        Assert.False(loadTest.Enabled);
                    }
                });
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void ResponseXmlBuilderListsOnlyNonBlankErrorsAsXmlSafeText()
        {
            string xml = ResponseXmlBuilder.ToUTF8(new List<string> { "bad <Jobs> \u0001element", "", null }, new List<string>());

            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>", xml);
            XElement root = XElement.Parse(xml);
            Assert.Equal(new[] { "bad <Jobs> element" }, root.Element("Errors").Elements("Error").Select(e => e.Value));
            Assert.Null(root.Element("Warnings"));
        }
    }
}
