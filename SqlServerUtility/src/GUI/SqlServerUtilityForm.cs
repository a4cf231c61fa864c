using System;
using System.Windows.Forms;

namespace SqlServerUtility.GUI
{
    /// <summary>
    /// Main window: pick an installed instance (or type its name), see what its config reports, and
    /// run the engine's jobs on it. Every job goes through Configuration.Instance.SqlServerConfig.
    /// </summary>
    public class SqlServerUtilityForm : Form
    {
        private readonly ComboBox cbInstances = new ComboBox();
        private readonly Button btnRefresh = new Button();
        private readonly Button btnReadSettings = new Button();
        private readonly CheckBox chkWindowsAuthentication = new CheckBox();
        private readonly TextBox txtUser = new TextBox();
        private readonly TextBox txtPassword = new TextBox();
        private readonly Label lblVersion = new Label();
        private readonly Label lblMixedMode = new Label();
        private readonly Label lblTraceFlag = new Label();
        private readonly Label lblTcpIp = new Label();
        private readonly Button btnEnableMixedMode = new Button();
        private readonly Button btnSetTraceFlag = new Button();
        private readonly Button btnEnableTcpIp = new Button();
        private readonly Button btnCreateBBUser = new Button();
        private readonly Button btnTestConnection = new Button();
        private readonly TextBox txtStatus = new TextBox();
        private bool mIsRead;

        public SqlServerUtilityForm()
        {
            Text = "SQL Server Utility";
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            var tlpMain = new TableLayoutPanel { AutoSize = true, ColumnCount = 3, Padding = new Padding(8) };
            AddRow(tlpMain, new Label { Text = "Instance:", AutoSize = true, Anchor = AnchorStyles.Left }, cbInstances, btnRefresh);
            AddRow(tlpMain, chkWindowsAuthentication, null, btnReadSettings);
            AddRow(tlpMain, new Label { Text = "User:", AutoSize = true, Anchor = AnchorStyles.Left }, txtUser, null);
            AddRow(tlpMain, new Label { Text = "Password:", AutoSize = true, Anchor = AnchorStyles.Left }, txtPassword, null);
            AddRow(tlpMain, new Label { Text = "Version:", AutoSize = true }, lblVersion, null);
            AddRow(tlpMain, new Label { Text = "Mixed mode:", AutoSize = true }, lblMixedMode, btnEnableMixedMode);
            AddRow(tlpMain, new Label { Text = "Trace flag " + SqlServerSmoHelper.TraceFlag + ":", AutoSize = true }, lblTraceFlag, btnSetTraceFlag);
            AddRow(tlpMain, new Label { Text = "TCP/IP:", AutoSize = true }, lblTcpIp, btnEnableTcpIp);
            AddRow(tlpMain, null, btnTestConnection, btnCreateBBUser);
            tlpMain.Controls.Add(txtStatus, 0, tlpMain.RowCount++);
            tlpMain.SetColumnSpan(txtStatus, 3);
            Controls.Add(tlpMain);

            cbInstances.Width = 200;
            txtUser.Width = txtPassword.Width = 200;
            txtPassword.UseSystemPasswordChar = true;
            chkWindowsAuthentication.Text = "Windows authentication";
            chkWindowsAuthentication.AutoSize = true;
            txtStatus.Multiline = true;
            txtStatus.ReadOnly = true;
            txtStatus.ScrollBars = ScrollBars.Vertical;
            txtStatus.Size = new System.Drawing.Size(420, 60);
            foreach (var label in new[] { lblVersion, lblMixedMode, lblTraceFlag, lblTcpIp })
            {
                label.AutoSize = true;
            }
            SetButton(btnRefresh, "Refresh", (s, e) => LoadInstances());
            SetButton(btnReadSettings, "Read Settings", (s, e) => ReadInstance(cbInstances.Text));
            SetButton(btnEnableMixedMode, "Enable", (s, e) => RunJob("Enable mixed mode", () => Configuration.Instance.SqlServerConfig.EnableMixedMode(), true));
            SetButton(btnSetTraceFlag, "Add -T" + SqlServerSmoHelper.TraceFlag, (s, e) => RunJob("Add trace flag", () => Configuration.Instance.SqlServerConfig.SetTraceFlags(), true));
            SetButton(btnEnableTcpIp, "Enable", (s, e) => RunJob("Enable TCP/IP", () => Configuration.Instance.SqlServerConfig.EnableTcpIp(), true));
            SetButton(btnCreateBBUser, "Create bidbuilduser", (s, e) => RunJob("Create bidbuilduser login", () => Configuration.Instance.SqlServerConfig.CreateBBUser(), false));
            SetButton(btnTestConnection, "Test Connection", (s, e) => RunJob("Test connection", () => Configuration.Instance.SqlServerConfig.TestConnection(), false));

            cbInstances.SelectedIndexChanged += (s, e) => ReadInstance(cbInstances.Text);
            chkWindowsAuthentication.CheckedChanged += (s, e) => UpdateLogin();
            txtUser.TextChanged += (s, e) => UpdateLogin();
            txtPassword.TextChanged += (s, e) => UpdateLogin();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Configuration.Instance.Initialize();
            LoadInstances();
        }

        private static void AddRow(TableLayoutPanel panel, Control first, Control second, Control third)
        {
            var row = panel.RowCount++;
            if (first != null) panel.Controls.Add(first, 0, row);
            if (second != null) panel.Controls.Add(second, 1, row);
            if (third != null) panel.Controls.Add(third, 2, row);
        }

        private static void SetButton(Button button, string text, EventHandler click)
        {
            button.Text = text;
            button.AutoSize = true;
            button.Click += click;
        }

        /// <summary>
        /// Lists the instances WMI reports and reads the configured one, else the default, else the
        /// first. With none listed, the configured name stays in the box to be read by hand.
        /// </summary>
        private void LoadInstances()
        {
            string[] instances;
            string defaultInstanceName = null;
            try
            {
                instances = SqlServerManager.GetInstalledInstances(out bool hasDefault, out defaultInstanceName);
            }
            catch (Exception exc)
            {
                instances = new string[0];
                ShowStatus("Listing instances failed: " + exc.Message);
            }

            cbInstances.Items.Clear();
            cbInstances.Items.AddRange(instances);
            var configured = Array.Find(instances, i => string.Compare(i, Configuration.Instance.DatabaseInstanceName, true) == 0);
            var name = configured ?? defaultInstanceName ?? (instances.Length > 0 ? instances[0] : null);
            if (name == null)
            {
                ShowStatus("No SQL Server instance found on this machine.");
                cbInstances.Text = Configuration.Instance.DatabaseInstanceName;
                ReadInstance(cbInstances.Text);
                return;
            }
            cbInstances.SelectedItem = name;
        }

        private void ReadInstance(string instanceName)
        {
            var read = mIsRead = Configuration.Instance.LoadSqlConfig(instanceName);
            var config = Configuration.Instance.SqlServerConfig;
            if (config != null)
            {
                if (txtUser.Text.Length == 0) txtUser.Text = config.DefaultUserName;
                if (txtPassword.Text.Length == 0) txtPassword.Text = config.DefaultPassword;
            }
            // The new config holds no login yet.
            UpdateLogin();
            ShowStatus(config == null
                ? "No SQL Server is registered on this machine."
                : read ? "Read the settings of " + instanceName + "." : "Could not read the settings of " + instanceName + ".");
        }

        private void UpdateLogin()
        {
            Configuration.Instance.IsWindowsAuthentication = chkWindowsAuthentication.Checked;
            Configuration.Instance.DatabaseUser = txtUser.Text;
            Configuration.Instance.DatabasePassword = txtPassword.Text;
            txtUser.Enabled = txtPassword.Enabled = !chkWindowsAuthentication.Checked;
            UpdateState();
        }

        private void UpdateState()
        {
            var config = Configuration.Instance.SqlServerConfig;
            // Settings that could not be read are unknown, and the actions that depend on them stay off.
            var settings = mIsRead ? config : null;
            var unknown = config == null ? "-" : "Unknown";
            lblVersion.Text = config == null ? "-" : config.IsSqlVersionSupported ? "Supported" : "Not supported";
            lblMixedMode.Text = settings == null ? unknown : settings.IsMixedModeEnabled ? "Enabled" : "Disabled";
            lblTraceFlag.Text = settings == null ? unknown : settings.IsTraceFlagSet ? "Set" : "Not set";
            lblTcpIp.Text = settings == null ? unknown : settings.IsTcpIpEnabled ? "Enabled" : "Disabled";
            btnEnableMixedMode.Enabled = settings != null && settings.CanEnableMixedMode && !settings.IsMixedModeEnabled;
            btnSetTraceFlag.Enabled = settings != null && settings.CanSetTraceFlags && !settings.IsTraceFlagSet;
            btnEnableTcpIp.Enabled = settings != null && settings.CanEnableTcpIp && !settings.IsTcpIpEnabled;
            btnCreateBBUser.Enabled = settings != null && settings.CanCreateBBUser;
            btnTestConnection.Enabled = config != null;
        }

        private void RunJob(string jobName, Func<bool> job, bool needsRestart)
        {
            try
            {
                ShowStatus(job()
                    ? jobName + ": done." + (needsRestart ? " It takes effect when the SQL Server service restarts." : "")
                    : jobName + ": failed or nothing to change.");
            }
            catch (Exception exc)
            {
                ShowStatus(jobName + " failed: " + exc.Message);
            }
            UpdateState();
        }

        private void ShowStatus(string text)
        {
            txtStatus.Text = text;
        }
    }
}
