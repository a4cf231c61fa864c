using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElraLia.Estimate.Launcher
{
    partial class SelectionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectionForm));
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.btnBeginInstall = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tcSelectionCategories = new System.Windows.Forms.TabControl();
            this.tpClientNetwork = new System.Windows.Forms.TabPage();
            this.tlpTabClientNetwork = new System.Windows.Forms.TableLayoutPanel();
            this.cbClientNetwork = new System.Windows.Forms.CheckBox();
            this.lblClientNetworkInfo = new System.Windows.Forms.Label();
            this.tpServer = new System.Windows.Forms.TabPage();
            this.tlpTabServer = new System.Windows.Forms.TableLayoutPanel();
            this.cbServerService = new System.Windows.Forms.CheckBox();
            this.gbDatabaseInstallOptionServer = new System.Windows.Forms.GroupBox();
            this.tlpDatabaseInstallOptionServer = new System.Windows.Forms.TableLayoutPanel();
            this.rbUseExistingSqlServerServer = new System.Windows.Forms.RadioButton();
            this.rbSqlServerExpressServer = new System.Windows.Forms.RadioButton();
            this.cbLicenseServer = new System.Windows.Forms.CheckBox();
            this.cbNetworkClientPortal = new System.Windows.Forms.CheckBox();
            this.tpClientStandalone = new System.Windows.Forms.TabPage();
            this.tlpTabClientStandalone = new System.Windows.Forms.TableLayoutPanel();
            this.cbClientStandalone = new System.Windows.Forms.CheckBox();
            this.gbDatabaseInstallOptionStandalone = new System.Windows.Forms.GroupBox();
            this.tlpDatabaseInstallOptionStandalone = new System.Windows.Forms.TableLayoutPanel();
            this.rbUseExistingSqlServerStandalone = new System.Windows.Forms.RadioButton();
            this.rbSqlServerExpressStandalone = new System.Windows.Forms.RadioButton();
            this.tpIntegrations = new System.Windows.Forms.TabPage();
            this.tlpPlugins = new System.Windows.Forms.TableLayoutPanel();
            this.gbSAPIntegration = new System.Windows.Forms.GroupBox();
            this.tlpGBSAPIntegration = new System.Windows.Forms.TableLayoutPanel();
            this.cbSAPIntegration = new System.Windows.Forms.CheckBox();
            this.gbPlugins = new System.Windows.Forms.GroupBox();
            this.tlpGBPlugins = new System.Windows.Forms.TableLayoutPanel();
            this.cbPluginInfoMine = new System.Windows.Forms.CheckBox();
            this.cbPluginRSMeans = new System.Windows.Forms.CheckBox();
            this.cbPluginRichardson = new System.Windows.Forms.CheckBox();
            this.cbPluginOnCenter = new System.Windows.Forms.CheckBox();
            this.gbPrimaveraIntegration = new System.Windows.Forms.GroupBox();
            this.tlpGBPrimavera = new System.Windows.Forms.TableLayoutPanel();
            this.cbPrimavera = new System.Windows.Forms.CheckBox();
            this.tpInterfaces = new System.Windows.Forms.TabPage();
            this.tlpTabInterfaces = new System.Windows.Forms.TableLayoutPanel();
            this.gbAPIService = new System.Windows.Forms.GroupBox();
            this.tlpGBAPIService = new System.Windows.Forms.TableLayoutPanel();
            this.cbAPIService = new System.Windows.Forms.CheckBox();
            this.cbAPIHandler = new System.Windows.Forms.CheckBox();
            this.cbAPIWebServices = new System.Windows.Forms.CheckBox();
            this.cbSOAIntegration = new System.Windows.Forms.CheckBox();
            this.cbDataProviderService = new System.Windows.Forms.CheckBox();
            this.tpOther = new System.Windows.Forms.TabPage();
            this.tlpTabOther = new System.Windows.Forms.TableLayoutPanel();
            this.cbTimesheetCollector = new System.Windows.Forms.CheckBox();
            this.cbTimesheetSyncHandler = new System.Windows.Forms.CheckBox();
            this.lblTimesheetSyncHandlerInfo = new System.Windows.Forms.Label();
            this.lblInstallerSelections = new System.Windows.Forms.Label();
            this.tlpMain.SuspendLayout();
            this.tcSelectionCategories.SuspendLayout();
            this.tpClientNetwork.SuspendLayout();
            this.tlpTabClientNetwork.SuspendLayout();
            this.tpServer.SuspendLayout();
            this.tlpTabServer.SuspendLayout();
            this.gbDatabaseInstallOptionServer.SuspendLayout();
            this.tlpDatabaseInstallOptionServer.SuspendLayout();
            this.tpClientStandalone.SuspendLayout();
            this.tlpTabClientStandalone.SuspendLayout();
            this.gbDatabaseInstallOptionStandalone.SuspendLayout();
            this.tlpDatabaseInstallOptionStandalone.SuspendLayout();
            this.tpIntegrations.SuspendLayout();
            this.tlpPlugins.SuspendLayout();
            this.gbSAPIntegration.SuspendLayout();
            this.tlpGBSAPIntegration.SuspendLayout();
            this.gbPlugins.SuspendLayout();
            this.tlpGBPlugins.SuspendLayout();
            this.gbPrimaveraIntegration.SuspendLayout();
            this.tlpGBPrimavera.SuspendLayout();
            this.tpInterfaces.SuspendLayout();
            this.tlpTabInterfaces.SuspendLayout();
            this.gbAPIService.SuspendLayout();
            this.tlpGBAPIService.SuspendLayout();
            this.tpOther.SuspendLayout();
            this.tlpTabOther.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpMain.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tlpMain.BackgroundImage")));
            this.tlpMain.ColumnCount = 6;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 144F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 144F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.Controls.Add(this.btnBeginInstall, 3, 6);
            this.tlpMain.Controls.Add(this.btnCancel, 1, 6);
            this.tlpMain.Controls.Add(this.tcSelectionCategories, 0, 4);
            this.tlpMain.Controls.Add(this.lblInstallerSelections, 0, 2);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.Padding = new System.Windows.Forms.Padding(8, 16, 8, 16);
            this.tlpMain.RowCount = 8;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(784, 524);
            this.tlpMain.TabIndex = 0;
            // 
            // btnBeginInstall
            // 
            this.btnBeginInstall.AutoSize = true;
            this.btnBeginInstall.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnBeginInstall.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBeginInstall.Enabled = false;
            this.btnBeginInstall.Location = new System.Drawing.Point(616, 485);
            this.btnBeginInstall.Margin = new System.Windows.Forms.Padding(0);
            this.btnBeginInstall.Name = "btnBeginInstall";
            this.btnBeginInstall.Size = new System.Drawing.Size(144, 23);
            this.btnBeginInstall.TabIndex = 0;
            this.btnBeginInstall.TabStop = false;
            this.btnBeginInstall.Text = "Begin Installation";
            this.btnBeginInstall.UseVisualStyleBackColor = true;
            this.btnBeginInstall.Click += new System.EventHandler(this.btnBeginInstall_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSize = true;
            this.btnCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.Location = new System.Drawing.Point(456, 485);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(144, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tcSelectionCategories
            // 
            this.tlpMain.SetColumnSpan(this.tcSelectionCategories, 5);
            this.tcSelectionCategories.Controls.Add(this.tpClientNetwork);
            this.tcSelectionCategories.Controls.Add(this.tpServer);
            this.tcSelectionCategories.Controls.Add(this.tpClientStandalone);
            this.tcSelectionCategories.Controls.Add(this.tpIntegrations);
            this.tcSelectionCategories.Controls.Add(this.tpInterfaces);
            this.tcSelectionCategories.Controls.Add(this.tpOther);
            this.tcSelectionCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcSelectionCategories.Location = new System.Drawing.Point(8, 140);
            this.tcSelectionCategories.Margin = new System.Windows.Forms.Padding(0);
            this.tcSelectionCategories.Name = "tcSelectionCategories";
            this.tcSelectionCategories.SelectedIndex = 0;
            this.tcSelectionCategories.Size = new System.Drawing.Size(768, 329);
            this.tcSelectionCategories.TabIndex = 2;
            this.tcSelectionCategories.TabStop = false;
            // 
            // tpClientNetwork
            // 
            this.tpClientNetwork.Controls.Add(this.tlpTabClientNetwork);
            this.tpClientNetwork.Location = new System.Drawing.Point(4, 22);
            this.tpClientNetwork.Name = "tpClientNetwork";
            this.tpClientNetwork.Size = new System.Drawing.Size(760, 303);
            this.tpClientNetwork.TabIndex = 4;
            this.tpClientNetwork.Text = "Network Client";
            this.tpClientNetwork.UseVisualStyleBackColor = true;
            // 
            // tlpTabClientNetwork
            // 
            this.tlpTabClientNetwork.AutoSize = true;
            this.tlpTabClientNetwork.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpTabClientNetwork.ColumnCount = 14;
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTabClientNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTabClientNetwork.Controls.Add(this.cbClientNetwork, 0, 0);
            this.tlpTabClientNetwork.Controls.Add(this.lblClientNetworkInfo, 1, 1);
            this.tlpTabClientNetwork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTabClientNetwork.Location = new System.Drawing.Point(0, 0);
            this.tlpTabClientNetwork.Name = "tlpTabClientNetwork";
            this.tlpTabClientNetwork.Padding = new System.Windows.Forms.Padding(16);
            this.tlpTabClientNetwork.RowCount = 15;
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTabClientNetwork.Size = new System.Drawing.Size(760, 303);
            this.tlpTabClientNetwork.TabIndex = 0;
            // 
            // cbClientNetwork
            // 
            this.cbClientNetwork.AutoSize = true;
            this.tlpTabClientNetwork.SetColumnSpan(this.cbClientNetwork, 6);
            this.cbClientNetwork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbClientNetwork.Location = new System.Drawing.Point(16, 16);
            this.cbClientNetwork.Margin = new System.Windows.Forms.Padding(0);
            this.cbClientNetwork.Name = "cbClientNetwork";
            this.cbClientNetwork.Size = new System.Drawing.Size(348, 20);
            this.cbClientNetwork.TabIndex = 0;
            this.cbClientNetwork.Text = "Install ElraLia Estimate Network Client";
            this.cbClientNetwork.UseVisualStyleBackColor = true;
            this.cbClientNetwork.CheckedChanged += new System.EventHandler(this.cbClientNetwork_CheckedChanged);
            // 
            // lblClientNetworkInfo
            // 
            this.lblClientNetworkInfo.AutoSize = true;
            this.tlpTabClientNetwork.SetColumnSpan(this.lblClientNetworkInfo, 5);
            this.lblClientNetworkInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblClientNetworkInfo.Location = new System.Drawing.Point(36, 36);
            this.lblClientNetworkInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lblClientNetworkInfo.Name = "lblClientNetworkInfo";
            this.lblClientNetworkInfo.Size = new System.Drawing.Size(328, 20);
            this.lblClientNetworkInfo.TabIndex = 1;
            this.lblClientNetworkInfo.Text = "(best for workgroup or enterprise)";
            this.lblClientNetworkInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tpServer
            // 
            this.tpServer.Controls.Add(this.tlpTabServer);
            this.tpServer.Location = new System.Drawing.Point(4, 22);
            this.tpServer.Name = "tpServer";
            this.tpServer.Padding = new System.Windows.Forms.Padding(3);
            this.tpServer.Size = new System.Drawing.Size(760, 303);
            this.tpServer.TabIndex = 1;
            this.tpServer.Text = "Network Server";
            this.tpServer.UseVisualStyleBackColor = true;
            // 
            // tlpTabServer
            // 
            this.tlpTabServer.AutoSize = true;
            this.tlpTabServer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpTabServer.ColumnCount = 14;
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTabServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTabServer.Controls.Add(this.cbServerService, 0, 0);
            this.tlpTabServer.Controls.Add(this.gbDatabaseInstallOptionServer, 1, 1);
            this.tlpTabServer.Controls.Add(this.cbLicenseServer, 0, 6);
            this.tlpTabServer.Controls.Add(this.cbNetworkClientPortal, 0, 8);
            this.tlpTabServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTabServer.Location = new System.Drawing.Point(3, 3);
            this.tlpTabServer.Name = "tlpTabServer";
            this.tlpTabServer.Padding = new System.Windows.Forms.Padding(16);
            this.tlpTabServer.RowCount = 15;
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabServer.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTabServer.Size = new System.Drawing.Size(754, 297);
            this.tlpTabServer.TabIndex = 0;
            // 
            // cbServerService
            // 
            this.cbServerService.AutoSize = true;
            this.tlpTabServer.SetColumnSpan(this.cbServerService, 6);
            this.cbServerService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbServerService.Location = new System.Drawing.Point(16, 16);
            this.cbServerService.Margin = new System.Windows.Forms.Padding(0);
            this.cbServerService.Name = "cbServerService";
            this.cbServerService.Size = new System.Drawing.Size(345, 20);
            this.cbServerService.TabIndex = 0;
            this.cbServerService.Text = "Install ElraLia Estimate Network Server";
            this.cbServerService.UseVisualStyleBackColor = true;
            this.cbServerService.CheckedChanged += new System.EventHandler(this.cbServer_CheckedChanged);
            // 
            // gbDatabaseInstallOptionServer
            // 
            this.gbDatabaseInstallOptionServer.AutoSize = true;
            this.gbDatabaseInstallOptionServer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpTabServer.SetColumnSpan(this.gbDatabaseInstallOptionServer, 5);
            this.gbDatabaseInstallOptionServer.Controls.Add(this.tlpDatabaseInstallOptionServer);
            this.gbDatabaseInstallOptionServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDatabaseInstallOptionServer.Location = new System.Drawing.Point(39, 39);
            this.gbDatabaseInstallOptionServer.Name = "gbDatabaseInstallOptionServer";
            this.tlpTabServer.SetRowSpan(this.gbDatabaseInstallOptionServer, 4);
            this.gbDatabaseInstallOptionServer.Size = new System.Drawing.Size(319, 74);
            this.gbDatabaseInstallOptionServer.TabIndex = 3;
            this.gbDatabaseInstallOptionServer.TabStop = false;
            this.gbDatabaseInstallOptionServer.Text = "Database Installation Option";
            // 
            // tlpDatabaseInstallOptionServer
            // 
            this.tlpDatabaseInstallOptionServer.AutoSize = true;
            this.tlpDatabaseInstallOptionServer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpDatabaseInstallOptionServer.ColumnCount = 1;
            this.tlpDatabaseInstallOptionServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDatabaseInstallOptionServer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpDatabaseInstallOptionServer.Controls.Add(this.rbUseExistingSqlServerServer, 0, 1);
            this.tlpDatabaseInstallOptionServer.Controls.Add(this.rbSqlServerExpressServer, 0, 0);
            this.tlpDatabaseInstallOptionServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDatabaseInstallOptionServer.Location = new System.Drawing.Point(3, 16);
            this.tlpDatabaseInstallOptionServer.Margin = new System.Windows.Forms.Padding(0);
            this.tlpDatabaseInstallOptionServer.Name = "tlpDatabaseInstallOptionServer";
            this.tlpDatabaseInstallOptionServer.Padding = new System.Windows.Forms.Padding(4);
            this.tlpDatabaseInstallOptionServer.RowCount = 2;
            this.tlpDatabaseInstallOptionServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpDatabaseInstallOptionServer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpDatabaseInstallOptionServer.Size = new System.Drawing.Size(313, 55);
            this.tlpDatabaseInstallOptionServer.TabIndex = 0;
            // 
            // rbUseExistingSqlServerServer
            // 
            this.rbUseExistingSqlServerServer.AutoSize = true;
            this.rbUseExistingSqlServerServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbUseExistingSqlServerServer.Enabled = false;
            this.rbUseExistingSqlServerServer.Location = new System.Drawing.Point(4, 27);
            this.rbUseExistingSqlServerServer.Margin = new System.Windows.Forms.Padding(0);
            this.rbUseExistingSqlServerServer.Name = "rbUseExistingSqlServerServer";
            this.rbUseExistingSqlServerServer.Size = new System.Drawing.Size(305, 24);
            this.rbUseExistingSqlServerServer.TabIndex = 3;
            this.rbUseExistingSqlServerServer.TabStop = true;
            this.rbUseExistingSqlServerServer.Text = "Use Existing Microsoft® SQL Server® Installation";
            this.rbUseExistingSqlServerServer.UseVisualStyleBackColor = true;
            // 
            // rbSqlServerExpressServer
            // 
            this.rbSqlServerExpressServer.AutoSize = true;
            this.rbSqlServerExpressServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbSqlServerExpressServer.Enabled = false;
            this.rbSqlServerExpressServer.Location = new System.Drawing.Point(4, 4);
            this.rbSqlServerExpressServer.Margin = new System.Windows.Forms.Padding(0);
            this.rbSqlServerExpressServer.Name = "rbSqlServerExpressServer";
            this.rbSqlServerExpressServer.Size = new System.Drawing.Size(305, 23);
            this.rbSqlServerExpressServer.TabIndex = 2;
            this.rbSqlServerExpressServer.TabStop = true;
            this.rbSqlServerExpressServer.Text = "Install Microsoft® SQL Server® Express";
            this.rbSqlServerExpressServer.UseVisualStyleBackColor = true;
            // 
            // cbLicenseServer
            // 
            this.cbLicenseServer.AutoSize = true;
            this.tlpTabServer.SetColumnSpan(this.cbLicenseServer, 6);
            this.cbLicenseServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbLicenseServer.Location = new System.Drawing.Point(16, 136);
            this.cbLicenseServer.Margin = new System.Windows.Forms.Padding(0);
            this.cbLicenseServer.Name = "cbLicenseServer";
            this.cbLicenseServer.Size = new System.Drawing.Size(345, 20);
            this.cbLicenseServer.TabIndex = 1;
            this.cbLicenseServer.Text = "Install ElraLia License Server";
            this.cbLicenseServer.UseVisualStyleBackColor = true;
            this.cbLicenseServer.CheckedChanged += new System.EventHandler(this.cbLicenseServer_CheckedChanged);
            // 
            // cbNetworkClientPortal
            // 
            this.cbNetworkClientPortal.AutoSize = true;
            this.tlpTabServer.SetColumnSpan(this.cbNetworkClientPortal, 6);
            this.cbNetworkClientPortal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbNetworkClientPortal.Location = new System.Drawing.Point(16, 176);
            this.cbNetworkClientPortal.Margin = new System.Windows.Forms.Padding(0);
            this.cbNetworkClientPortal.Name = "cbNetworkClientPortal";
            this.cbNetworkClientPortal.Size = new System.Drawing.Size(345, 20);
            this.cbNetworkClientPortal.TabIndex = 4;
            this.cbNetworkClientPortal.Text = "Install Network Client Portal";
            this.cbNetworkClientPortal.UseVisualStyleBackColor = true;
            this.cbNetworkClientPortal.CheckedChanged += new System.EventHandler(this.cbNetworkClientPortal_CheckedChanged);
            // 
            // tpClientStandalone
            // 
            this.tpClientStandalone.Controls.Add(this.tlpTabClientStandalone);
            this.tpClientStandalone.Location = new System.Drawing.Point(4, 22);
            this.tpClientStandalone.Name = "tpClientStandalone";
            this.tpClientStandalone.Padding = new System.Windows.Forms.Padding(3);
            this.tpClientStandalone.Size = new System.Drawing.Size(760, 303);
            this.tpClientStandalone.TabIndex = 0;
            this.tpClientStandalone.Text = "Standalone Workstation";
            this.tpClientStandalone.UseVisualStyleBackColor = true;
            // 
            // tlpTabClientStandalone
            // 
            this.tlpTabClientStandalone.AutoSize = true;
            this.tlpTabClientStandalone.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpTabClientStandalone.ColumnCount = 14;
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTabClientStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTabClientStandalone.Controls.Add(this.cbClientStandalone, 0, 0);
            this.tlpTabClientStandalone.Controls.Add(this.gbDatabaseInstallOptionStandalone, 1, 1);
            this.tlpTabClientStandalone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTabClientStandalone.Location = new System.Drawing.Point(3, 3);
            this.tlpTabClientStandalone.Name = "tlpTabClientStandalone";
            this.tlpTabClientStandalone.Padding = new System.Windows.Forms.Padding(16);
            this.tlpTabClientStandalone.RowCount = 15;
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabClientStandalone.Size = new System.Drawing.Size(754, 297);
            this.tlpTabClientStandalone.TabIndex = 0;
            // 
            // cbClientStandalone
            // 
            this.cbClientStandalone.AutoSize = true;
            this.tlpTabClientStandalone.SetColumnSpan(this.cbClientStandalone, 6);
            this.cbClientStandalone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbClientStandalone.Location = new System.Drawing.Point(16, 16);
            this.cbClientStandalone.Margin = new System.Windows.Forms.Padding(0);
            this.cbClientStandalone.Name = "cbClientStandalone";
            this.cbClientStandalone.Size = new System.Drawing.Size(345, 20);
            this.cbClientStandalone.TabIndex = 0;
            this.cbClientStandalone.Text = "Install ElraLia Estimate Standalone Application (for a single user)";
            this.cbClientStandalone.UseVisualStyleBackColor = true;
            this.cbClientStandalone.CheckedChanged += new System.EventHandler(this.cbClientStandalone_CheckedChanged);
            // 
            // gbDatabaseInstallOptionStandalone
            // 
            this.gbDatabaseInstallOptionStandalone.AutoSize = true;
            this.gbDatabaseInstallOptionStandalone.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpTabClientStandalone.SetColumnSpan(this.gbDatabaseInstallOptionStandalone, 5);
            this.gbDatabaseInstallOptionStandalone.Controls.Add(this.tlpDatabaseInstallOptionStandalone);
            this.gbDatabaseInstallOptionStandalone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDatabaseInstallOptionStandalone.Location = new System.Drawing.Point(39, 39);
            this.gbDatabaseInstallOptionStandalone.Name = "gbDatabaseInstallOptionStandalone";
            this.tlpTabClientStandalone.SetRowSpan(this.gbDatabaseInstallOptionStandalone, 4);
            this.gbDatabaseInstallOptionStandalone.Size = new System.Drawing.Size(319, 74);
            this.gbDatabaseInstallOptionStandalone.TabIndex = 1;
            this.gbDatabaseInstallOptionStandalone.TabStop = false;
            this.gbDatabaseInstallOptionStandalone.Text = "Database Installation Option";
            // 
            // tlpDatabaseInstallOptionStandalone
            // 
            this.tlpDatabaseInstallOptionStandalone.AutoSize = true;
            this.tlpDatabaseInstallOptionStandalone.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpDatabaseInstallOptionStandalone.ColumnCount = 1;
            this.tlpDatabaseInstallOptionStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDatabaseInstallOptionStandalone.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpDatabaseInstallOptionStandalone.Controls.Add(this.rbUseExistingSqlServerStandalone, 0, 1);
            this.tlpDatabaseInstallOptionStandalone.Controls.Add(this.rbSqlServerExpressStandalone, 0, 0);
            this.tlpDatabaseInstallOptionStandalone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDatabaseInstallOptionStandalone.Location = new System.Drawing.Point(3, 16);
            this.tlpDatabaseInstallOptionStandalone.Margin = new System.Windows.Forms.Padding(0);
            this.tlpDatabaseInstallOptionStandalone.Name = "tlpDatabaseInstallOptionStandalone";
            this.tlpDatabaseInstallOptionStandalone.Padding = new System.Windows.Forms.Padding(4);
            this.tlpDatabaseInstallOptionStandalone.RowCount = 2;
            this.tlpDatabaseInstallOptionStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpDatabaseInstallOptionStandalone.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpDatabaseInstallOptionStandalone.Size = new System.Drawing.Size(313, 55);
            this.tlpDatabaseInstallOptionStandalone.TabIndex = 0;
            // 
            // rbUseExistingSqlServerStandalone
            // 
            this.rbUseExistingSqlServerStandalone.AutoSize = true;
            this.rbUseExistingSqlServerStandalone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbUseExistingSqlServerStandalone.Enabled = false;
            this.rbUseExistingSqlServerStandalone.Location = new System.Drawing.Point(4, 27);
            this.rbUseExistingSqlServerStandalone.Margin = new System.Windows.Forms.Padding(0);
            this.rbUseExistingSqlServerStandalone.Name = "rbUseExistingSqlServerStandalone";
            this.rbUseExistingSqlServerStandalone.Size = new System.Drawing.Size(305, 24);
            this.rbUseExistingSqlServerStandalone.TabIndex = 4;
            this.rbUseExistingSqlServerStandalone.TabStop = true;
            this.rbUseExistingSqlServerStandalone.Text = "Use Existing Microsoft® SQL Server® Installation";
            this.rbUseExistingSqlServerStandalone.UseVisualStyleBackColor = true;
            // 
            // rbSqlServerExpressStandalone
            // 
            this.rbSqlServerExpressStandalone.AutoSize = true;
            this.rbSqlServerExpressStandalone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbSqlServerExpressStandalone.Enabled = false;
            this.rbSqlServerExpressStandalone.Location = new System.Drawing.Point(4, 4);
            this.rbSqlServerExpressStandalone.Margin = new System.Windows.Forms.Padding(0);
            this.rbSqlServerExpressStandalone.Name = "rbSqlServerExpressStandalone";
            this.rbSqlServerExpressStandalone.Size = new System.Drawing.Size(305, 23);
            this.rbSqlServerExpressStandalone.TabIndex = 3;
            this.rbSqlServerExpressStandalone.TabStop = true;
            this.rbSqlServerExpressStandalone.Text = "Install Microsoft® SQL Server® Express Edition";
            this.rbSqlServerExpressStandalone.UseVisualStyleBackColor = true;
            // 
            // tpIntegrations
            // 
            this.tpIntegrations.Controls.Add(this.tlpPlugins);
            this.tpIntegrations.Location = new System.Drawing.Point(4, 22);
            this.tpIntegrations.Name = "tpIntegrations";
            this.tpIntegrations.Size = new System.Drawing.Size(760, 303);
            this.tpIntegrations.TabIndex = 5;
            this.tpIntegrations.Text = "Integrations";
            this.tpIntegrations.UseVisualStyleBackColor = true;
            // 
            // tlpPlugins
            // 
            this.tlpPlugins.AutoSize = true;
            this.tlpPlugins.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpPlugins.ColumnCount = 14;
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPlugins.Controls.Add(this.gbSAPIntegration, 0, 9);
            this.tlpPlugins.Controls.Add(this.gbPlugins, 0, 0);
            this.tlpPlugins.Controls.Add(this.gbPrimaveraIntegration, 0, 6);
            this.tlpPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPlugins.Location = new System.Drawing.Point(0, 0);
            this.tlpPlugins.Name = "tlpPlugins";
            this.tlpPlugins.Padding = new System.Windows.Forms.Padding(16);
            this.tlpPlugins.RowCount = 15;
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpPlugins.Size = new System.Drawing.Size(760, 303);
            this.tlpPlugins.TabIndex = 0;
            // 
            // gbSAPIntegration
            // 
            this.gbSAPIntegration.AutoSize = true;
            this.gbSAPIntegration.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpPlugins.SetColumnSpan(this.gbSAPIntegration, 6);
            this.gbSAPIntegration.Controls.Add(this.tlpGBSAPIntegration);
            this.gbSAPIntegration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSAPIntegration.Location = new System.Drawing.Point(16, 196);
            this.gbSAPIntegration.Margin = new System.Windows.Forms.Padding(0);
            this.gbSAPIntegration.Name = "gbSAPIntegration";
            this.gbSAPIntegration.Padding = new System.Windows.Forms.Padding(0);
            this.tlpPlugins.SetRowSpan(this.gbSAPIntegration, 2);
            this.gbSAPIntegration.Size = new System.Drawing.Size(348, 40);
            this.gbSAPIntegration.TabIndex = 6;
            this.gbSAPIntegration.TabStop = false;
            this.gbSAPIntegration.Text = "SAP Integration";
            // 
            // tlpGBSAPIntegration
            // 
            this.tlpGBSAPIntegration.AutoSize = true;
            this.tlpGBSAPIntegration.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpGBSAPIntegration.ColumnCount = 1;
            this.tlpGBSAPIntegration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGBSAPIntegration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpGBSAPIntegration.Controls.Add(this.cbSAPIntegration, 0, 0);
            this.tlpGBSAPIntegration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGBSAPIntegration.Location = new System.Drawing.Point(0, 13);
            this.tlpGBSAPIntegration.Margin = new System.Windows.Forms.Padding(0);
            this.tlpGBSAPIntegration.Name = "tlpGBSAPIntegration";
            this.tlpGBSAPIntegration.Padding = new System.Windows.Forms.Padding(8, 4, 8, 4);
            this.tlpGBSAPIntegration.RowCount = 1;
            this.tlpGBSAPIntegration.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGBSAPIntegration.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tlpGBSAPIntegration.Size = new System.Drawing.Size(348, 27);
            this.tlpGBSAPIntegration.TabIndex = 0;
            // 
            // cbSAPIntegration
            // 
            this.cbSAPIntegration.AutoSize = true;
            this.cbSAPIntegration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbSAPIntegration.Location = new System.Drawing.Point(8, 4);
            this.cbSAPIntegration.Margin = new System.Windows.Forms.Padding(0);
            this.cbSAPIntegration.Name = "cbSAPIntegration";
            this.cbSAPIntegration.Size = new System.Drawing.Size(332, 19);
            this.cbSAPIntegration.TabIndex = 0;
            this.cbSAPIntegration.Text = "Install SAP Integration (requires API)";
            this.cbSAPIntegration.UseVisualStyleBackColor = true;
            this.cbSAPIntegration.CheckedChanged += new System.EventHandler(this.cbSAPIntegration_CheckedChanged);
            // 
            // gbPlugins
            // 
            this.gbPlugins.AutoSize = true;
            this.gbPlugins.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpPlugins.SetColumnSpan(this.gbPlugins, 6);
            this.gbPlugins.Controls.Add(this.tlpGBPlugins);
            this.gbPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbPlugins.Location = new System.Drawing.Point(16, 16);
            this.gbPlugins.Margin = new System.Windows.Forms.Padding(0);
            this.gbPlugins.Name = "gbPlugins";
            this.gbPlugins.Padding = new System.Windows.Forms.Padding(0);
            this.tlpPlugins.SetRowSpan(this.gbPlugins, 5);
            this.gbPlugins.Size = new System.Drawing.Size(348, 100);
            this.gbPlugins.TabIndex = 4;
            this.gbPlugins.TabStop = false;
            this.gbPlugins.Text = "Plugins";
            // 
            // tlpGBPlugins
            // 
            this.tlpGBPlugins.AutoSize = true;
            this.tlpGBPlugins.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpGBPlugins.ColumnCount = 1;
            this.tlpGBPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGBPlugins.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpGBPlugins.Controls.Add(this.cbPluginInfoMine, 0, 0);
            this.tlpGBPlugins.Controls.Add(this.cbPluginRSMeans, 0, 3);
            this.tlpGBPlugins.Controls.Add(this.cbPluginRichardson, 0, 2);
            this.tlpGBPlugins.Controls.Add(this.cbPluginOnCenter, 0, 1);
            this.tlpGBPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGBPlugins.Location = new System.Drawing.Point(0, 13);
            this.tlpGBPlugins.Margin = new System.Windows.Forms.Padding(0);
            this.tlpGBPlugins.Name = "tlpGBPlugins";
            this.tlpGBPlugins.Padding = new System.Windows.Forms.Padding(8, 4, 8, 4);
            this.tlpGBPlugins.RowCount = 4;
            this.tlpGBPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGBPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGBPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGBPlugins.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGBPlugins.Size = new System.Drawing.Size(348, 87);
            this.tlpGBPlugins.TabIndex = 0;
            // 
            // cbPluginInfoMine
            // 
            this.cbPluginInfoMine.AutoSize = true;
            this.cbPluginInfoMine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbPluginInfoMine.Location = new System.Drawing.Point(8, 4);
            this.cbPluginInfoMine.Margin = new System.Windows.Forms.Padding(0);
            this.cbPluginInfoMine.Name = "cbPluginInfoMine";
            this.cbPluginInfoMine.Size = new System.Drawing.Size(332, 19);
            this.cbPluginInfoMine.TabIndex = 0;
            this.cbPluginInfoMine.Text = "Install InfoMine Plugin";
            this.cbPluginInfoMine.UseVisualStyleBackColor = true;
            this.cbPluginInfoMine.CheckedChanged += new System.EventHandler(this.cbPluginInfoMine_CheckedChanged);
            // 
            // cbPluginRSMeans
            // 
            this.cbPluginRSMeans.AutoSize = true;
            this.cbPluginRSMeans.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbPluginRSMeans.Location = new System.Drawing.Point(8, 61);
            this.cbPluginRSMeans.Margin = new System.Windows.Forms.Padding(0);
            this.cbPluginRSMeans.Name = "cbPluginRSMeans";
            this.cbPluginRSMeans.Size = new System.Drawing.Size(332, 22);
            this.cbPluginRSMeans.TabIndex = 3;
            this.cbPluginRSMeans.Text = "Install RSMeans Data Plugin";
            this.cbPluginRSMeans.UseVisualStyleBackColor = true;
            this.cbPluginRSMeans.CheckedChanged += new System.EventHandler(this.cbPluginRSMeans_CheckedChanged);
            // 
            // cbPluginRichardson
            // 
            this.cbPluginRichardson.AutoSize = true;
            this.cbPluginRichardson.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbPluginRichardson.Location = new System.Drawing.Point(8, 42);
            this.cbPluginRichardson.Margin = new System.Windows.Forms.Padding(0);
            this.cbPluginRichardson.Name = "cbPluginRichardson";
            this.cbPluginRichardson.Size = new System.Drawing.Size(332, 19);
            this.cbPluginRichardson.TabIndex = 2;
            this.cbPluginRichardson.Text = "Install Richardson Plugin";
            this.cbPluginRichardson.UseVisualStyleBackColor = true;
            this.cbPluginRichardson.CheckedChanged += new System.EventHandler(this.cbPluginRichardson_CheckedChanged);
            // 
            // cbPluginOnCenter
            // 
            this.cbPluginOnCenter.AutoSize = true;
            this.cbPluginOnCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbPluginOnCenter.Location = new System.Drawing.Point(8, 23);
            this.cbPluginOnCenter.Margin = new System.Windows.Forms.Padding(0);
            this.cbPluginOnCenter.Name = "cbPluginOnCenter";
            this.cbPluginOnCenter.Size = new System.Drawing.Size(332, 19);
            this.cbPluginOnCenter.TabIndex = 1;
            this.cbPluginOnCenter.Text = "Install OnCenter Plugin";
            this.cbPluginOnCenter.UseVisualStyleBackColor = true;
            this.cbPluginOnCenter.CheckedChanged += new System.EventHandler(this.cbPluginOnCenter_CheckedChanged);
            // 
            // gbPrimaveraIntegration
            // 
            this.gbPrimaveraIntegration.AutoSize = true;
            this.gbPrimaveraIntegration.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpPlugins.SetColumnSpan(this.gbPrimaveraIntegration, 6);
            this.gbPrimaveraIntegration.Controls.Add(this.tlpGBPrimavera);
            this.gbPrimaveraIntegration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbPrimaveraIntegration.Location = new System.Drawing.Point(16, 136);
            this.gbPrimaveraIntegration.Margin = new System.Windows.Forms.Padding(0);
            this.gbPrimaveraIntegration.Name = "gbPrimaveraIntegration";
            this.gbPrimaveraIntegration.Padding = new System.Windows.Forms.Padding(0);
            this.tlpPlugins.SetRowSpan(this.gbPrimaveraIntegration, 2);
            this.gbPrimaveraIntegration.Size = new System.Drawing.Size(348, 40);
            this.gbPrimaveraIntegration.TabIndex = 5;
            this.gbPrimaveraIntegration.TabStop = false;
            this.gbPrimaveraIntegration.Text = "Primavera Integration";
            // 
            // tlpGBPrimavera
            // 
            this.tlpGBPrimavera.AutoSize = true;
            this.tlpGBPrimavera.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpGBPrimavera.ColumnCount = 1;
            this.tlpGBPrimavera.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGBPrimavera.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpGBPrimavera.Controls.Add(this.cbPrimavera, 0, 0);
            this.tlpGBPrimavera.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGBPrimavera.Location = new System.Drawing.Point(0, 13);
            this.tlpGBPrimavera.Margin = new System.Windows.Forms.Padding(0);
            this.tlpGBPrimavera.Name = "tlpGBPrimavera";
            this.tlpGBPrimavera.Padding = new System.Windows.Forms.Padding(8, 4, 8, 4);
            this.tlpGBPrimavera.RowCount = 1;
            this.tlpGBPrimavera.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGBPrimavera.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tlpGBPrimavera.Size = new System.Drawing.Size(348, 27);
            this.tlpGBPrimavera.TabIndex = 0;
            // 
            // cbPrimavera
            // 
            this.cbPrimavera.AutoSize = true;
            this.cbPrimavera.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbPrimavera.Location = new System.Drawing.Point(8, 4);
            this.cbPrimavera.Margin = new System.Windows.Forms.Padding(0);
            this.cbPrimavera.Name = "cbPrimavera";
            this.cbPrimavera.Size = new System.Drawing.Size(332, 19);
            this.cbPrimavera.TabIndex = 0;
            this.cbPrimavera.Text = "Install Primavera Integration (requires network server)";
            this.cbPrimavera.UseVisualStyleBackColor = true;
            this.cbPrimavera.CheckedChanged += new System.EventHandler(this.cbPrimavera_CheckedChanged);
            // 
            // tpInterfaces
            // 
            this.tpInterfaces.Controls.Add(this.tlpTabInterfaces);
            this.tpInterfaces.Location = new System.Drawing.Point(4, 22);
            this.tpInterfaces.Name = "tpInterfaces";
            this.tpInterfaces.Padding = new System.Windows.Forms.Padding(3);
            this.tpInterfaces.Size = new System.Drawing.Size(760, 303);
            this.tpInterfaces.TabIndex = 2;
            this.tpInterfaces.Text = "External Interfaces";
            this.tpInterfaces.UseVisualStyleBackColor = true;
            // 
            // tlpTabInterfaces
            // 
            this.tlpTabInterfaces.AutoSize = true;
            this.tlpTabInterfaces.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpTabInterfaces.ColumnCount = 14;
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTabInterfaces.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTabInterfaces.Controls.Add(this.gbAPIService, 0, 0);
            this.tlpTabInterfaces.Controls.Add(this.cbDataProviderService, 0, 6);
            this.tlpTabInterfaces.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTabInterfaces.Location = new System.Drawing.Point(3, 3);
            this.tlpTabInterfaces.Name = "tlpTabInterfaces";
            this.tlpTabInterfaces.Padding = new System.Windows.Forms.Padding(16);
            this.tlpTabInterfaces.RowCount = 15;
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabInterfaces.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTabInterfaces.Size = new System.Drawing.Size(754, 297);
            this.tlpTabInterfaces.TabIndex = 0;
            // 
            // gbAPIService
            // 
            this.gbAPIService.AutoSize = true;
            this.gbAPIService.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpTabInterfaces.SetColumnSpan(this.gbAPIService, 6);
            this.gbAPIService.Controls.Add(this.tlpGBAPIService);
            this.gbAPIService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbAPIService.Location = new System.Drawing.Point(16, 16);
            this.gbAPIService.Margin = new System.Windows.Forms.Padding(0);
            this.gbAPIService.Name = "gbAPIService";
            this.gbAPIService.Padding = new System.Windows.Forms.Padding(0);
            this.tlpTabInterfaces.SetRowSpan(this.gbAPIService, 5);
            this.gbAPIService.Size = new System.Drawing.Size(345, 100);
            this.gbAPIService.TabIndex = 2;
            this.gbAPIService.TabStop = false;
            this.gbAPIService.Text = "API Service";
            // 
            // tlpGBAPIService
            // 
            this.tlpGBAPIService.AutoSize = true;
            this.tlpGBAPIService.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpGBAPIService.ColumnCount = 1;
            this.tlpGBAPIService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGBAPIService.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpGBAPIService.Controls.Add(this.cbAPIService, 0, 0);
            this.tlpGBAPIService.Controls.Add(this.cbAPIHandler, 0, 1);
            this.tlpGBAPIService.Controls.Add(this.cbAPIWebServices, 0, 2);
            this.tlpGBAPIService.Controls.Add(this.cbSOAIntegration, 0, 3);
            this.tlpGBAPIService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGBAPIService.Location = new System.Drawing.Point(0, 13);
            this.tlpGBAPIService.Margin = new System.Windows.Forms.Padding(0);
            this.tlpGBAPIService.Name = "tlpGBAPIService";
            this.tlpGBAPIService.Padding = new System.Windows.Forms.Padding(8, 4, 8, 4);
            this.tlpGBAPIService.RowCount = 4;
            this.tlpGBAPIService.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGBAPIService.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGBAPIService.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGBAPIService.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGBAPIService.Size = new System.Drawing.Size(345, 87);
            this.tlpGBAPIService.TabIndex = 0;
            // 
            // cbAPIService
            // 
            this.cbAPIService.AutoSize = true;
            this.cbAPIService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbAPIService.Location = new System.Drawing.Point(8, 4);
            this.cbAPIService.Margin = new System.Windows.Forms.Padding(0);
            this.cbAPIService.Name = "cbAPIService";
            this.cbAPIService.Size = new System.Drawing.Size(329, 19);
            this.cbAPIService.TabIndex = 0;
            this.cbAPIService.Text = "Install ElraLia Estimate API";
            this.cbAPIService.UseVisualStyleBackColor = true;
            this.cbAPIService.CheckedChanged += new System.EventHandler(this.cbAPIService_CheckedChanged);
            // 
            // cbAPIHandler
            // 
            this.cbAPIHandler.AutoSize = true;
            this.cbAPIHandler.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbAPIHandler.Location = new System.Drawing.Point(8, 23);
            this.cbAPIHandler.Margin = new System.Windows.Forms.Padding(0);
            this.cbAPIHandler.Name = "cbAPIHandler";
            this.cbAPIHandler.Size = new System.Drawing.Size(329, 19);
            this.cbAPIHandler.TabIndex = 0;
            this.cbAPIHandler.Text = "Install ElraLia Estimate API Handler";
            this.cbAPIHandler.UseVisualStyleBackColor = true;
            this.cbAPIHandler.CheckedChanged += new System.EventHandler(this.cbAPIHandler_CheckedChanged);
            // 
            // cbAPIWebServices
            // 
            this.cbAPIWebServices.AutoSize = true;
            this.cbAPIWebServices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbAPIWebServices.Location = new System.Drawing.Point(8, 42);
            this.cbAPIWebServices.Margin = new System.Windows.Forms.Padding(0);
            this.cbAPIWebServices.Name = "cbAPIWebServices";
            this.cbAPIWebServices.Size = new System.Drawing.Size(329, 19);
            this.cbAPIWebServices.TabIndex = 0;
            this.cbAPIWebServices.Text = "Install ElraLia Estimate API Web Services";
            this.cbAPIWebServices.UseVisualStyleBackColor = true;
            this.cbAPIWebServices.CheckedChanged += new System.EventHandler(this.cbAPIWebServices_CheckedChanged);
            // 
            // cbSOAIntegration
            // 
            this.cbSOAIntegration.AutoSize = true;
            this.cbSOAIntegration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbSOAIntegration.Location = new System.Drawing.Point(8, 61);
            this.cbSOAIntegration.Margin = new System.Windows.Forms.Padding(0);
            this.cbSOAIntegration.Name = "cbSOAIntegration";
            this.cbSOAIntegration.Size = new System.Drawing.Size(329, 22);
            this.cbSOAIntegration.TabIndex = 0;
            this.cbSOAIntegration.Text = "Install ElraLia Estimate SOA Integration";
            this.cbSOAIntegration.UseVisualStyleBackColor = true;
            this.cbSOAIntegration.CheckedChanged += new System.EventHandler(this.cbSOAIntegration_CheckedChanged);
            // 
            // cbDataProviderService
            // 
            this.cbDataProviderService.AutoSize = true;
            this.tlpTabInterfaces.SetColumnSpan(this.cbDataProviderService, 6);
            this.cbDataProviderService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbDataProviderService.Location = new System.Drawing.Point(16, 136);
            this.cbDataProviderService.Margin = new System.Windows.Forms.Padding(0);
            this.cbDataProviderService.Name = "cbDataProviderService";
            this.cbDataProviderService.Size = new System.Drawing.Size(345, 20);
            this.cbDataProviderService.TabIndex = 1;
            this.cbDataProviderService.Text = "Install ElraLia Estimate Data Provider";
            this.cbDataProviderService.UseVisualStyleBackColor = true;
            this.cbDataProviderService.CheckedChanged += new System.EventHandler(this.cbDataProvider_CheckedChanged);
            // 
            // tpOther
            // 
            this.tpOther.Controls.Add(this.tlpTabOther);
            this.tpOther.Location = new System.Drawing.Point(4, 22);
            this.tpOther.Name = "tpOther";
            this.tpOther.Padding = new System.Windows.Forms.Padding(3);
            this.tpOther.Size = new System.Drawing.Size(760, 303);
            this.tpOther.TabIndex = 3;
            this.tpOther.Text = "Other";
            this.tpOther.UseVisualStyleBackColor = true;
            // 
            // tlpTabOther
            // 
            this.tlpTabOther.AutoSize = true;
            this.tlpTabOther.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpTabOther.ColumnCount = 14;
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpTabOther.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTabOther.Controls.Add(this.cbTimesheetCollector, 0, 0);
            this.tlpTabOther.Controls.Add(this.cbTimesheetSyncHandler, 0, 2);
            this.tlpTabOther.Controls.Add(this.lblTimesheetSyncHandlerInfo, 1, 3);
            this.tlpTabOther.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTabOther.Location = new System.Drawing.Point(3, 3);
            this.tlpTabOther.Name = "tlpTabOther";
            this.tlpTabOther.Padding = new System.Windows.Forms.Padding(16);
            this.tlpTabOther.RowCount = 15;
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpTabOther.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTabOther.Size = new System.Drawing.Size(754, 297);
            this.tlpTabOther.TabIndex = 0;
            // 
            // cbTimesheetCollector
            // 
            this.cbTimesheetCollector.AutoSize = true;
            this.tlpTabOther.SetColumnSpan(this.cbTimesheetCollector, 6);
            this.cbTimesheetCollector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbTimesheetCollector.Location = new System.Drawing.Point(16, 16);
            this.cbTimesheetCollector.Margin = new System.Windows.Forms.Padding(0);
            this.cbTimesheetCollector.Name = "cbTimesheetCollector";
            this.cbTimesheetCollector.Size = new System.Drawing.Size(345, 20);
            this.cbTimesheetCollector.TabIndex = 0;
            this.cbTimesheetCollector.Text = "Install Timesheet Collector (for timesheet synchronization)";
            this.cbTimesheetCollector.UseVisualStyleBackColor = true;
            this.cbTimesheetCollector.CheckedChanged += new System.EventHandler(this.cbTimesheetCollector_CheckedChanged);
            // 
            // cbTimesheetSyncHandler
            // 
            this.cbTimesheetSyncHandler.AutoSize = true;
            this.tlpTabOther.SetColumnSpan(this.cbTimesheetSyncHandler, 6);
            this.cbTimesheetSyncHandler.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbTimesheetSyncHandler.Location = new System.Drawing.Point(16, 56);
            this.cbTimesheetSyncHandler.Margin = new System.Windows.Forms.Padding(0);
            this.cbTimesheetSyncHandler.Name = "cbTimesheetSyncHandler";
            this.cbTimesheetSyncHandler.Size = new System.Drawing.Size(345, 20);
            this.cbTimesheetSyncHandler.TabIndex = 1;
            this.cbTimesheetSyncHandler.Text = "Install Timesheet Sync Handler Service";
            this.cbTimesheetSyncHandler.UseVisualStyleBackColor = true;
            this.cbTimesheetSyncHandler.CheckedChanged += new System.EventHandler(this.cbTimesheetSyncHandler_CheckedChanged);
            // 
            // lblTimesheetSyncHandlerInfo
            // 
            this.lblTimesheetSyncHandlerInfo.AutoSize = true;
            this.tlpTabOther.SetColumnSpan(this.lblTimesheetSyncHandlerInfo, 5);
            this.lblTimesheetSyncHandlerInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTimesheetSyncHandlerInfo.Location = new System.Drawing.Point(36, 76);
            this.lblTimesheetSyncHandlerInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lblTimesheetSyncHandlerInfo.Name = "lblTimesheetSyncHandlerInfo";
            this.lblTimesheetSyncHandlerInfo.Size = new System.Drawing.Size(325, 20);
            this.lblTimesheetSyncHandlerInfo.TabIndex = 2;
            this.lblTimesheetSyncHandlerInfo.Text = "(must be installed on a dedicated HTTP server)";
            this.lblTimesheetSyncHandlerInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInstallerSelections
            // 
            this.lblInstallerSelections.AutoSize = true;
            this.lblInstallerSelections.BackColor = System.Drawing.Color.Transparent;
            this.tlpMain.SetColumnSpan(this.lblInstallerSelections, 4);
            this.lblInstallerSelections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInstallerSelections.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstallerSelections.Location = new System.Drawing.Point(11, 112);
            this.lblInstallerSelections.Name = "lblInstallerSelections";
            this.lblInstallerSelections.Size = new System.Drawing.Size(746, 20);
            this.lblInstallerSelections.TabIndex = 3;
            this.lblInstallerSelections.Text = "Component Selections";
            this.lblInstallerSelections.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(784, 524);
            this.ControlBox = false;
            this.Controls.Add(this.tlpMain);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SelectionForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.tcSelectionCategories.ResumeLayout(false);
            this.tpClientNetwork.ResumeLayout(false);
            this.tpClientNetwork.PerformLayout();
            this.tlpTabClientNetwork.ResumeLayout(false);
            this.tlpTabClientNetwork.PerformLayout();
            this.tpServer.ResumeLayout(false);
            this.tpServer.PerformLayout();
            this.tlpTabServer.ResumeLayout(false);
            this.tlpTabServer.PerformLayout();
            this.gbDatabaseInstallOptionServer.ResumeLayout(false);
            this.gbDatabaseInstallOptionServer.PerformLayout();
            this.tlpDatabaseInstallOptionServer.ResumeLayout(false);
            this.tlpDatabaseInstallOptionServer.PerformLayout();
            this.tpClientStandalone.ResumeLayout(false);
            this.tpClientStandalone.PerformLayout();
            this.tlpTabClientStandalone.ResumeLayout(false);
            this.tlpTabClientStandalone.PerformLayout();
            this.gbDatabaseInstallOptionStandalone.ResumeLayout(false);
            this.gbDatabaseInstallOptionStandalone.PerformLayout();
            this.tlpDatabaseInstallOptionStandalone.ResumeLayout(false);
            this.tlpDatabaseInstallOptionStandalone.PerformLayout();
            this.tpIntegrations.ResumeLayout(false);
            this.tpIntegrations.PerformLayout();
            this.tlpPlugins.ResumeLayout(false);
            this.tlpPlugins.PerformLayout();
            this.gbSAPIntegration.ResumeLayout(false);
            this.gbSAPIntegration.PerformLayout();
            this.tlpGBSAPIntegration.ResumeLayout(false);
            this.tlpGBSAPIntegration.PerformLayout();
            this.gbPlugins.ResumeLayout(false);
            this.gbPlugins.PerformLayout();
            this.tlpGBPlugins.ResumeLayout(false);
            this.tlpGBPlugins.PerformLayout();
            this.gbPrimaveraIntegration.ResumeLayout(false);
            this.gbPrimaveraIntegration.PerformLayout();
            this.tlpGBPrimavera.ResumeLayout(false);
            this.tlpGBPrimavera.PerformLayout();
            this.tpInterfaces.ResumeLayout(false);
            this.tpInterfaces.PerformLayout();
            this.tlpTabInterfaces.ResumeLayout(false);
            this.tlpTabInterfaces.PerformLayout();
            this.gbAPIService.ResumeLayout(false);
            this.gbAPIService.PerformLayout();
            this.tlpGBAPIService.ResumeLayout(false);
            this.tlpGBAPIService.PerformLayout();
            this.tpOther.ResumeLayout(false);
            this.tpOther.PerformLayout();
            this.tlpTabOther.ResumeLayout(false);
            this.tlpTabOther.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TableLayoutPanel tlpMain;
        private Button btnBeginInstall;
        private Button btnCancel;
        private TabControl tcSelectionCategories;
        private TabPage tpClientStandalone;
        private TabPage tpServer;
        private TabPage tpInterfaces;
        private TabPage tpOther;
        private Label lblInstallerSelections;
        private TableLayoutPanel tlpTabClientStandalone;
        private TabPage tpClientNetwork;
        private TableLayoutPanel tlpTabClientNetwork;
        private TableLayoutPanel tlpTabServer;
        private TableLayoutPanel tlpTabInterfaces;
        private TableLayoutPanel tlpTabOther;
        private CheckBox cbClientStandalone;
        private CheckBox cbClientNetwork;
        private CheckBox cbServerService;
        private CheckBox cbLicenseServer;
        private RadioButton rbSqlServerExpressServer;
        private GroupBox gbDatabaseInstallOptionServer;
        private RadioButton rbUseExistingSqlServerServer;
        private GroupBox gbDatabaseInstallOptionStandalone;
        private RadioButton rbSqlServerExpressStandalone;
        private RadioButton rbUseExistingSqlServerStandalone;
        private CheckBox cbTimesheetCollector;
        private CheckBox cbNetworkClientPortal;
        private TabPage tpIntegrations;
        private TableLayoutPanel tlpPlugins;
        private CheckBox cbPluginInfoMine;
        private CheckBox cbPluginOnCenter;
        private CheckBox cbPluginRichardson;
        private CheckBox cbPluginRSMeans;
        private CheckBox cbTimesheetSyncHandler;
        private Label lblTimesheetSyncHandlerInfo;
        private Label lblClientNetworkInfo;
        private CheckBox cbAPIService;
        private CheckBox cbDataProviderService;
        private TableLayoutPanel tlpDatabaseInstallOptionServer;
        private TableLayoutPanel tlpDatabaseInstallOptionStandalone;
        private GroupBox gbPlugins;
        private TableLayoutPanel tlpGBPlugins;
        private GroupBox gbPrimaveraIntegration;
        private TableLayoutPanel tlpGBPrimavera;
        private CheckBox cbPrimavera;
        private GroupBox gbSAPIntegration;
        private TableLayoutPanel tlpGBSAPIntegration;
        private CheckBox cbSAPIntegration;
        private GroupBox gbAPIService;
        private TableLayoutPanel tlpGBAPIService;
        private CheckBox cbAPIHandler;
        private CheckBox cbAPIWebServices;
        private CheckBox cbSOAIntegration;
    }
}
