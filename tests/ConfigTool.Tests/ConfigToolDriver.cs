using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalvoNix.ConfigurationTool;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.Tests
{
    /// <summary>
    /// Run by the tests in a copy of the test output folder: starts as Program.Main does, opens the
    /// dialog, applies the edits given as "control=value" ("#n" picks a combo box item, True/False
    /// a check box), presses OK and prints the tabs shown, any message box text and whether the
    /// dialog closed.
    /// </summary>
    public static class ConfigToolDriver
    {
        [STAThread]
        public static int Main(string[] args)
        {
            AppConfiguration.Initialize(LicenseUsage.ConfigurationTool, false, "ConfigToolDriver", out bool isNew);

            var dialog = new ConfigurationDialog(new string[0]);
            dialog.Show();
            Application.DoEvents();

            var tabs = (TabControl)dialog.Controls.Find("tabMain", true).Single();
            Console.WriteLine("TABS=" + string.Join(",", tabs.TabPages.Cast<TabPage>().Select(page => page.Name)));

            foreach (string edit in args)
            {
                string name = edit.Substring(0, edit.IndexOf('='));
                string value = edit.Substring(name.Length + 1);
                Control control = dialog.Controls.Find(name, true).Single();
                if (control is CheckBox checkBox) checkBox.Checked = bool.Parse(value);
                else if (control is ComboBox comboBox) comboBox.SelectedIndex = int.Parse(value.TrimStart('#'));
                else if (control is NumericUpDown number) number.Value = decimal.Parse(value);
                else control.Text = value;
            }

            // Message boxes run their own loop; this timer reads and closes them (Mono's message
            // box keeps its text in msgbox_text).
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        string text = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        Console.WriteLine("MESSAGE=" + text.Replace(Environment.NewLine, " ").Trim());
                        form.Close();
                    }
                }
            };
            timer.Start();

            ((Button)dialog.Controls.Find("btnOK", true).Single()).PerformClick();
            Application.DoEvents();
            timer.Stop();

            Console.WriteLine("CLOSED=" + (dialog.IsDisposed || !dialog.Visible));
            return 0;
        }
    }
}
