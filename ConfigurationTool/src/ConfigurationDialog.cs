/*
 * A Windows Forms dialog that loads settings from several configuration objects into tab pages,
 * lets the user edit them, and writes them back when OK is pressed. The constructor creates the
 * config objects, wires handlers, copies stored values into controls, drops tabs for components
 * that are not installed, and then applies command-line switches. OK runs a chain of validators,
 * may move attachment folders, saves the shared settings, and then saves each installed component
 * while checking whether its service is running. mSecurityGroups ties each role text box to the
 * directory entries its text resolves to. The TextChanged, Validating and browse handlers keep
 * that map in step with the text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using TalvoNix.ActiveDirectoryServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.CommonStrings;
using System.IO;
using System.Reflection;
using System.Security;
using System.ServiceProcess;

namespace TalvoNix.ConfigurationTool
{
	/// <summary>
	/// The controls hold every pending edit. Nothing reaches SharedConfig, the service configs or
	/// the JobConsolidationConfiguration singleton until the OK branch of HandleButtonClicked calls
	/// the save methods.
	/// </summary>
	public class ConfigurationDialog : Form
	{
		/// <summary>
		/// These are the names accepted after /focustab=, matched ignoring case. Each member
		/// selects exactly one designer tab page in ProcessCmdLineArgs.
		/// </summary>
		public enum Tabs
		{
			Network,
			Database,
			File,
			JobConsolidation,
			HDApi,
			PrimaveraIntegration,
			SAPIntegration,
			Support,
		}

		/// <summary>
		/// Set once in the constructor and read only on OK, where it decides whether the restart
		/// notice may be shown.
		/// </summary>
		private bool mHasArgs;

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tpDatabase;
		private System.Windows.Forms.TabPage tpNetwork;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtLicServerName;
		private System.Windows.Forms.TextBox txtLicServerPortNumber;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtHDServerName;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtHDServerPortNumber;
		private System.Windows.Forms.TabPage tpPrimaveraIntegration;
		private System.Windows.Forms.GroupBox gbJava;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtCustomMemoryVal;
		private System.Windows.Forms.RadioButton rbCustom;
		private System.Windows.Forms.RadioButton rbPredefined;
		/// <summary>
		/// Filled from mPrimaConfig.JavaMemoryOptions. The selected text is saved as the memory
		/// value while rbPredefined is checked.
		/// </summary>
		private System.Windows.Forms.ComboBox cbJavaMaxMem;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TabPage tpJobConsolidation;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.Label lblDatabasePathServer;
		private System.Windows.Forms.Label lblDatabasePathLocal;
		private System.Windows.Forms.Label lblHostName;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TextBox txtDatabaseHost;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox txtDatabaseInstance;
		/// <summary>
		/// Designer container; Dispose releases it only when it is non-null.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox gbPaths;
		private System.Windows.Forms.Button btnFindPaths;
		private System.Windows.Forms.Button btnBrowsePrimaAPI;
		private System.Windows.Forms.TextBox txtPISPath;
		private System.Windows.Forms.Label lblPISPath;
		private System.Windows.Forms.Button btnBrowseJava;
		private System.Windows.Forms.TextBox txtJVMPath;
		private System.Windows.Forms.Label lblJVMPath;
		private System.Windows.Forms.GroupBox grpJCPerformance;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox grpJCDBSecurity;
		private System.Windows.Forms.CheckBox chkJCUseWindowsAuthentication;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox txtJCUserName;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox txtJCPassword;
		/// <summary>
		/// Items are the string options from mSharedConfig.JCMaxConcurrentJobsOptions. The selected
		/// item is parsed back to an int on save.
		/// </summary>
		private System.Windows.Forms.ComboBox cbJCMaxConcurrentJobs;
        private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.CheckBox chkUseWindowsAuthentication;
        private System.Windows.Forms.Label lblAccount;
		private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtDatabaseServerDatabasesPath;
		private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtLocalDatabasesPath;
        private System.Windows.Forms.Button btnBrowseServerDataPath;
        private System.Windows.Forms.Button btnBrowseLocalDataPath;
		private System.Windows.Forms.GroupBox grpJCPaths;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtJCDatabasePathServer;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox txtJCDatabasePathLocal;
		private System.Windows.Forms.Button btnJCBrowseServer;
		private System.Windows.Forms.Button btnJCBrowseLocal;
		private System.Windows.Forms.GroupBox grpJCDBServer;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox txtJCDBHost;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox txtJCDBInstance;
		private System.Windows.Forms.CheckBox chkJCUseSeparateDatabaseServer;
		private System.Windows.Forms.CheckBox chkEnableReportWarehouse;
		private System.Windows.Forms.GroupBox grpJCApplication;
		private System.Windows.Forms.TabPage tpHDApi;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.TextBox txtTcpPort;
		private System.Windows.Forms.TextBox txtHttpPort;
		private System.Windows.Forms.CheckBox chkEnableTcp;
		private System.Windows.Forms.CheckBox chkEnableHttp;
		private System.Windows.Forms.Button btnAPIRestore;
		/// <summary>
		/// Folder of the running executable. The jar paths written by
		/// SavePrimaveraIntegrationConfigData are built from it.
		/// </summary>
		private string mInstallPath;
		/// <summary>
		/// Page selected at the end of the constructor. It starts as the network page and /focustab
		/// may replace it.
		/// </summary>
		private TabPage mPageToFocus;
		/// <summary>
		/// Created once in the constructor. InitSharedConfigData and the other Init methods read
		/// it, and SaveConfigXml writes back into the same instance before calling Save.
		/// </summary>
		private readonly SharedConfig mSharedConfig;
		private readonly HDAPIConfig mApiConfig;
        private readonly IntegrationHdServerConfig mIntegrationHdServerConfig;
        private readonly IntegrationApiWebserviceConfig mIntegrationHdApiWebserviceConfig;
		/// <summary>
		/// Key present with an array: the box text was resolved to these entries. Key present with
		/// null: loaded text not yet resolved. Key absent: the text was edited since the last
		/// resolve, so Validating will query the directory.
		/// </summary>
		private Dictionary<TextBox, DirectoryEntryInfo[]> mSecurityGroups = new Dictionary<TextBox, DirectoryEntryInfo[]>();
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.TextBox txtDatabaseServerDatabaseLogsPath;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.TextBox txtLocalDatabaseLogsPath;
		private System.Windows.Forms.Button btnBrowseServerLogPath;
		private System.Windows.Forms.Button btnBrowseLocalLogPath;
		/// <summary>
		/// User control holding the three role group boxes, their browse buttons and chkUseRoles.
		/// All of its events are attached in InitSecurityInformation, not in the designer code.
		/// </summary>
		private NetworkSettingsSecurityRolesControl securityRolesControl;
		private PrimaveraConfig mPrimaConfig;
		private System.Windows.Forms.TabPage tpFile;
		private System.Windows.Forms.GroupBox grpAttachments;
		private System.Windows.Forms.Button btnBrowseAttachments;
		private System.Windows.Forms.TextBox txtAttachmentsPath;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.RadioButton rbAttachmentsEnabled;
		private System.Windows.Forms.RadioButton rbAttachmentsLinkOnly;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Label label24;
		/// <summary>
		/// Minutes between forced saves. The designer caps it at 240, and SaveConfigXml stores the
		/// value cast to int.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudForceSaveInterval;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.TabPage tpSupport;
		private System.Windows.Forms.GroupBox groupBox9;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.TextBox txtCustomSupportPhone;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.GroupBox groupBox10;
		private System.Windows.Forms.TextBox txtPrimaveraInstanceName;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Label label34;
		/// <summary>
		/// Its Tag is set to "disabled" when the configuration type has no IsLibrarySyncEnabled
		/// property. HandleEnableReportWarehouseCheckedChanged checks that tag.
		/// </summary>
		private System.Windows.Forms.CheckBox chkIsLibrarySyncEnabled;
		private System.Windows.Forms.TabPage tpSAPIntegration;
		private System.Windows.Forms.GroupBox gbSapHdWebService;
		private System.Windows.Forms.TextBox txtSapPasswordWebService;
		private System.Windows.Forms.TextBox txtSapUserWebService;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.TextBox txtSapEccLogDisplayUrlWebService;
		private System.Windows.Forms.TextBox txtSapEccLogMessageUrlWebService;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.TextBox txtSapPiSyncUrlWebService;
		private System.Windows.Forms.TextBox txtSapPiAsyncUrlWebService;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.Label label39;
		private System.Windows.Forms.GroupBox gbSapHdServer;
		private System.Windows.Forms.TextBox txtSapEccLogDisplayUrlHdServer;
		private System.Windows.Forms.TextBox txtSapEccLogMessageUrlHdServer;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.TextBox txtSapPasswordHdServer;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.TextBox txtSapUserHdServer;
		private System.Windows.Forms.Label label45;
		private System.Windows.Forms.Label label46;
		/// <summary>
		/// Holds minutes as text. ValidateSapHdServerSettings must accept it before
		/// SaveIntegrationHdServerConfigData converts it.
		/// </summary>
		private System.Windows.Forms.TextBox txtSapSchedulerWakeTimespan;
		private System.Windows.Forms.Label label42;
		private System.Windows.Forms.CheckBox chkEnableSapIntegration;
		private System.Windows.Forms.TableLayoutPanel tlpFile;
		private System.Windows.Forms.TableLayoutPanel tlpGroupAttachmentSettings;
		private GroupBox gbArchives;
		private System.Windows.Forms.TableLayoutPanel tlpArchivesGroup;
		/// <summary>
		/// Items are added in InitJobArchiveConfigData. Their positions are the indexes
		/// SaveConfigXml switches on.
		/// </summary>
		private ComboBox cbDefaultArchiveFormat;
		private Label lblDefaultArchiveFormat;
		private GroupBox grpSpreadsheetApplication;
		private System.Windows.Forms.TableLayoutPanel tlpSpreadsheetApplication;
		private Label lblSpreadsheetApplication;
		/// <summary>
		/// Items are added in InitSpreadsheetConfigData. Their positions are the indexes
		/// SaveConfigXml switches on.
		/// </summary>
		private ComboBox cbSpreadsheetApplication;

		/// <summary>
		/// The steps run in a fixed order: designer controls, config objects, extra event wiring,
		/// control values, tab pruning, then switches. A /setmemory switch ends the process inside
		/// this constructor, so the form is never shown in that case.
		/// </summary>
		public ConfigurationDialog( string[] args )
		{
			// Required for Windows Form Designer support
			this.InitializeComponent();

			// Arguments count as present only when there are at least two. A single argument is
			// treated like a plain interactive start for the restart message.
			this.mHasArgs = args.Length > 1;
			// The Init methods below copy the values these objects expose into the controls. The
			// save methods later write edited values back into these same instances.
			this.mSharedConfig = new SharedConfig();
			this.mPrimaConfig = new PrimaveraConfig();
			this.mApiConfig = new HDAPIConfig();
            this.mIntegrationHdServerConfig = new IntegrationHdServerConfig();
            this.mIntegrationHdApiWebserviceConfig = new IntegrationApiWebserviceConfig();
			// Used later for the jar paths, which therefore always point next to this executable.
			this.mInstallPath = Application.StartupPath;
			// This default is kept unless ProcessCmdLineArgs sees a /focustab switch.
			this.mPageToFocus = this.tpNetwork;

			// Event wiring must come after the config objects are created, because the handlers
			// read them. It must also come before the Init methods, so that setting checkboxes
			// there runs the enable/disable handlers.
			this.InitializeComponentEx();

			// Server, licensing, database and support fields all come from mSharedConfig, whether
			// or not any optional service is installed.
			InitSharedConfigData();
			// Security setup calls chkUseRoles_CheckedChanged directly. If roles are already on,
			// this can prompt for directory login while the dialog is being built.
			InitSecurityInformation();
		 	// InitAttachments attaches its own handlers, and only after filling the controls.
		 	InitAttachments();
			// The archive and spreadsheet combos are filled here. The order of their Add calls
			// fixes the indexes that SaveConfigXml maps back to enum values.
			InitJobArchiveConfigData();
			InitSpreadsheetConfigData();

			// We install Primavera files as part of Scheduling API , so in case of absense of service ... just remove from configuration.
			if (this.mPrimaConfig?.IsServiceInstalled != true)
			{
				// Removed tabs keep their controls alive. Later save code still reads them, but
				// only when the matching service is installed.
				this.tabMain.TabPages.Remove( tpPrimaveraIntegration );
			}
			else
			{
                // Fields on this tab are loaded only when the tab is kept.
                InitPrimaveraIntegrationConfigData();
			}

			if (this.mSharedConfig?.IsJobConsolidationInstalled != true)
			{
				// This tab depends on a flag in mSharedConfig, not on a service check of its own
				// config object.
				this.tabMain.TabPages.Remove(tpJobConsolidation);
			}
			else
			{
				// Only reached when the flag is set, so the JobConsolidationConfiguration
				// singleton is read only for installations that have the component.
				InitJobConsolidationConfigData();
			}

			if (this.mApiConfig?.IsServiceInstalled != true)
			{
				// The API tab follows mApiConfig.IsServiceInstalled, the same test that later
				// decides whether ValidateApiSettings and SaveApiConfigData do anything.
				this.tabMain.TabPages.Remove(tpHDApi);
			}
			else
			{
				InitHDApiConfigData();
			}

            // The SAP tab stays if either SAP service is installed. The web-service fields are
            // loaded only when that service exists, while the server fields are always loaded once
            // the tab is kept.
            if (this.mIntegrationHdServerConfig?.IsServiceInstalled != true && this.mIntegrationHdApiWebserviceConfig?.IsServiceInstalled != true)
            {
                this.tabMain.TabPages.Remove(tpSAPIntegration);
            }
            else
            {

                // Without the web service, its text boxes keep their designer defaults. Its group
                // is disabled below.
                if (this.mIntegrationHdApiWebserviceConfig?.IsServiceInstalled == true) 
                {
                    this.InitSapHdApiWebserviceConfigData();
                }

                // Server fields are loaded even when only the web service is installed, so the
                // shared checkbox reflects the server config.
                this.InitSapHdServerConfigData();

                // SAP integration can only be toggled once a server name is configured.
                chkEnableSapIntegration.Enabled = !string.IsNullOrWhiteSpace(this.mSharedConfig?.HDServer);
                // When the checkbox is disabled because no server name is stored, it still shows
                // the stored integration state.
                chkEnableSapIntegration.Checked = this.mIntegrationHdServerConfig?.SapIntegrationEnabled ?? false;
                // The checkbox was already set in InitSapHdServerConfigData. These lines settle
                // the final group states, because its change handler looks at Visible, which is
                // still false before the form is shown.
                this.gbSapHdServer.Enabled = (this.mIntegrationHdServerConfig?.IsServiceInstalled ?? false) && chkEnableSapIntegration.Checked;
                this.gbSapHdWebService.Enabled = (this.mIntegrationHdApiWebserviceConfig?.IsServiceInstalled ?? false) && chkEnableSapIntegration.Checked;
            }
			
			// Arguments are processed last, so /setmemory can overwrite the loaded memory value
			// before saving, and /focustab can override the default Network page.
			ProcessCmdLineArgs(args);

			// Select the network tab by default
			this.tabMain.SelectedTab = this.mPageToFocus;
		}

		/// <summary>
		/// Attaches handlers that InitializeComponent does not. Every button listed here goes to
		/// HandleButtonClicked, which tells them apart by sender, so a new button needs both a line
		/// here and a branch there.
		/// </summary>
		private void InitializeComponentEx()
		{
			// One delegate instance is shared so that each button subscribes to the same
			// dispatcher.
			EventHandler handleClick = new EventHandler(HandleButtonClicked);

			this.btnOK.Click += handleClick;
			this.btnCancel.Click += handleClick;
			this.btnJCBrowseServer.Click += handleClick;
			this.btnJCBrowseLocal.Click += handleClick;
			this.btnFindPaths.Click += handleClick;
			this.btnBrowseJava.Click += handleClick;
			this.btnBrowsePrimaAPI.Click += handleClick;
			// Both radio buttons share one handler. Switching fires it for both buttons, and each
			// call reads both states, so the result is the same.
			this.rbCustom.CheckedChanged += new System.EventHandler(this.ToggleMemoryChoice);
			this.rbPredefined.CheckedChanged += new System.EventHandler(this.ToggleMemoryChoice);
			// Leave uses the lenient check that accepts a blank box. OK later applies the strict
			// check.
			this.txtCustomMemoryVal.Leave += new System.EventHandler(this.txtCustomMemoryVal_Leave);
			this.btnBrowseServerDataPath.Click += handleClick;
			this.btnBrowseLocalDataPath.Click += handleClick;
			this.btnBrowseServerLogPath.Click += handleClick;
			this.btnBrowseLocalLogPath.Click += handleClick;
			// This handler also recomputes the separate-server groups, because their enabled state
			// depends on this checkbox too.
			this.chkEnableReportWarehouse.CheckedChanged += new System.EventHandler(this.HandleEnableReportWarehouseCheckedChanged);
			// Both authentication checkboxes share a handler that picks its text boxes by sender.
			this.chkJCUseWindowsAuthentication.CheckedChanged += new System.EventHandler(this.HandleUseWinAuthenticationCheckedChanged);
			this.chkUseWindowsAuthentication.CheckedChanged += new System.EventHandler(this.HandleUseWinAuthenticationCheckedChanged);
			this.chkJCUseSeparateDatabaseServer.CheckedChanged += new System.EventHandler(this.chkJCUseSeparateDatabaseServer_CheckedChanged);
			this.chkEnableHttp.CheckedChanged += new System.EventHandler(this.chkEnableHttp_CheckedChanged);
			this.chkEnableTcp.CheckedChanged += new System.EventHandler(this.chkEnableTcp_CheckedChanged);
		}

		/// <summary>
		/// Arguments are handled in order. A later /focustab replaces an earlier one, and unknown
		/// arguments are ignored.
		/// </summary>
		private void ProcessCmdLineArgs( string[] args )
		{
			//if arg "/setmemory=64" 
			//Basically, sets the value for memory.
			foreach ( string arg in args )
			{
				// Arguments are matched case-insensitively. The value keeps the lowercased form,
				// so "/SetMemory=512" stores "512".
				string trimmed = arg.ToLower();
				// For example, "/setmemory=1024" checks rbCustom and puts "1024" into the custom
				// box before saving.
				if (trimmed.StartsWith("/setmemory="))
				{
					// Checking rbCustom fires ToggleMemoryChoice, so the custom box becomes
					// enabled and the combo disabled.
					this.rbCustom.Checked = true;
					this.txtCustomMemoryVal.Text = trimmed.Replace("/setmemory=", string.Empty);
					// /setmemory saves only the Primavera config and then kills its own process.
					// Nothing after this argument runs, and no other settings are saved.
					SavePrimaveraIntegrationConfigData();
					Process.GetCurrentProcess().Kill();
				}
				else if (trimmed == "/createdefaultprimaconfig")
				{
					// /createdefaultprimaconfig writes defaults and continues, so the dialog still
					// opens afterwards.
					this.mPrimaConfig?.LoadDefaultConfig();
					// Writes the defaults through mPrimaConfig itself, independent of the controls
					// already filled from the earlier load.
					this.mPrimaConfig?.SaveConfig();
				}
				else if ( trimmed.StartsWith( "/focustab=" ) )
				{
					// The tab name is parsed ignoring case, for example "/focustab=hdapi" gives
					// HDApi. A name that does not match a Tabs member makes Enum.Parse throw from
					// the constructor.
					switch ( (Tabs) Enum.Parse( typeof( Tabs ), trimmed.Replace( "/focustab=", string.Empty ), true ) )
					{
						// Each member maps to one designer page. The assignment only records the
						// page, and the constructor selects it after all arguments are read.
						case Tabs.Network:
							this.mPageToFocus = this.tpNetwork;
							break;
						case Tabs.Database:
							this.mPageToFocus = tpDatabase;
							break;
                        case Tabs.File:
                            this.mPageToFocus = tpFile;
                            break;
						case Tabs.JobConsolidation:
							this.mPageToFocus = tpJobConsolidation;
							break;
						case Tabs.HDApi:
							this.mPageToFocus = tpHDApi;
							break;
						case Tabs.PrimaveraIntegration:
							this.mPageToFocus = tpPrimaveraIntegration;
							break;
						case Tabs.SAPIntegration:
							this.mPageToFocus = tpSAPIntegration;
							break;
						case Tabs.Support:
							this.mPageToFocus = tpSupport;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Wires the role controls and seeds mSecurityGroups. It runs after InitializeComponentEx
		/// and before the component-specific Init methods.
		/// </summary>
		private void InitSecurityInformation()
		{
			// The group text is loaded as stored text before any TextChanged handler exists, so
			// these assignments leave the map alone.
			this.securityRolesControl.txtAdminsGroup.Text = this.mSharedConfig?.AdminsGroup;
			this.securityRolesControl.txtJobDeletersGroup.Text = this.mSharedConfig?.JobDeletersGroup;
			this.securityRolesControl.txtUsersGroup.Text = this.mSharedConfig?.UsersGroup;
			
			// Checked is set before the CheckedChanged handler is attached, so this line does not
			// prompt. The explicit call at the end of the method does that.
			this.securityRolesControl.chkUseRoles.Checked = this.mSharedConfig?.UseRoles ?? false;
			this.securityRolesControl.chkUseRoles.CheckedChanged += this.chkUseRoles_CheckedChanged;

			// Each browse button targets one role text box through its own small handler.
			this.securityRolesControl.btnBrowseUsers.Click += this.HandleBrowseUsers;
			this.securityRolesControl.btnBrowseAdministrators.Click += this.HandleBrowseAdministrators;
			this.securityRolesControl.btnBrowseDeleters.Click += this.HandleBrowseDeleters;

			// Validating resolves typed group names against the directory when the box loses
			// focus.
			this.securityRolesControl.txtUsersGroup.Validating += new CancelEventHandler(HandleSecurityGroupValidating);
			this.securityRolesControl.txtAdminsGroup.Validating += new CancelEventHandler(HandleSecurityGroupValidating);
			this.securityRolesControl.txtJobDeletersGroup.Validating += new CancelEventHandler(HandleSecurityGroupValidating);

			// TextChanged invalidates a box's cached entries, so edited text is resolved again.
			this.securityRolesControl.txtUsersGroup.TextChanged += new EventHandler(HandleSecurityGroupTextChanged);
			this.securityRolesControl.txtAdminsGroup.TextChanged += new EventHandler(HandleSecurityGroupTextChanged);
			this.securityRolesControl.txtJobDeletersGroup.TextChanged += new EventHandler(HandleSecurityGroupTextChanged);

			// A null entry means that box's text has not yet been resolved against the directory.
			// HandleSecurityGroupValidating only resolves boxes that are missing from the map.
			this.mSecurityGroups.Add(securityRolesControl.txtUsersGroup, null);
			// Add throws on a duplicate key, so this seeding relies on running once per dialog.
			this.mSecurityGroups.Add(securityRolesControl.txtAdminsGroup, null);
			this.mSecurityGroups.Add(securityRolesControl.txtJobDeletersGroup, null);

			// This syncs the role controls with the loaded flag. When roles are on, it also
			// requires directory authentication now.
			chkUseRoles_CheckedChanged(null, null);
		}

		/// <summary>
		/// Copies network, database, save-interval and support settings from mSharedConfig into
		/// their controls.
		/// </summary>
		private void InitSharedConfigData()
		{
			this.txtHDServerName.Text = mSharedConfig?.HDServer;
			this.txtHDServerPortNumber.Text = mSharedConfig?.HDServerPortNumber;
			this.txtLicServerName.Text = mSharedConfig?.LicenseServer;
			this.txtLicServerPortNumber.Text = mSharedConfig?.LicenseServerPortNumber;

			this.txtDatabaseInstance.Text = mSharedConfig?.DBInstanceName;
			this.txtDatabaseHost.Text = mSharedConfig?.DBHost;
			// A blank stored user selects Windows authentication. Because the handler is already
			// attached, this also toggles the credential boxes.
			this.chkUseWindowsAuthentication.Checked = string.IsNullOrWhiteSpace(mSharedConfig?.DBUser);
			this.txtUserName.Text = mSharedConfig?.DBUser;
			this.txtPassword.Text = mSharedConfig?.DBPassword;
			// Set explicitly as well, so the boxes are right even when Checked did not change and
			// the handler did not fire.
			this.txtUserName.Enabled = this.txtPassword.Enabled = !this.chkUseWindowsAuthentication.Checked;
			this.txtDatabaseServerDatabasesPath.Text = mSharedConfig?.DatabaseServerDatabasesPath;
			this.txtLocalDatabasesPath.Text = mSharedConfig?.LocalDatabasesPath;
			this.txtDatabaseServerDatabaseLogsPath.Text = mSharedConfig?.DatabaseServerDatabaseLogsPath;
			this.txtLocalDatabaseLogsPath.Text = mSharedConfig?.LocalDatabaseLogsPath;

			// A missing config shows 30 minutes. The control's maximum is 240, so a larger stored
			// value would be rejected when it is assigned.
			this.nudForceSaveInterval.Value = (decimal)(this.mSharedConfig?.ForceSaveIntervalMinutes ?? 30);
			this.txtCustomSupportPhone.Text = mSharedConfig?.CustomSupportPhoneNumber;
		}

		/// <summary>
		/// Decides the initial attachment mode from the stored flag and from the folder's real
		/// state on disk.
		/// </summary>
		private void InitAttachments()
		{
			bool exists = false;
			bool isShared = false;

			string attachmentsPath = this.mSharedConfig?.AttachmentsPath;
			if (!string.IsNullOrWhiteSpace(attachmentsPath))
			{
				// Only checked for a non-blank path. A blank or missing folder leaves exists
				// false, which forces link-only mode.
				exists = Directory.Exists(attachmentsPath);
				if (exists)
				{
					// The share test runs only for an existing folder, because DirectoryIsShared
					// may query the network.
					isShared = DirectoryIsShared(new DirectoryInfo(attachmentsPath));
				}
			}

			// Attachments start as enabled only if the config says so and the folder both exists
			// and is shared. Otherwise the dialog opens in link-only mode, and pressing OK would
			// save that mode.
			this.rbAttachmentsEnabled.Checked = (this.mSharedConfig?.AttachmentsEnabled ?? false) && exists && isShared;

			this.txtAttachmentsPath.Enabled = this.rbAttachmentsEnabled.Checked;
			// The stored path is shown even in link-only mode, where the box is disabled, so it
			// survives a save.
			this.txtAttachmentsPath.Text = (this.mSharedConfig?.AttachmentsPath ?? string.Empty);

			// A trailing separator is kept on the path everywhere it is set. The old/new
			// comparisons in the copy step rely on both sides having the same form.
			if (!string.IsNullOrWhiteSpace(this.txtAttachmentsPath.Text) && !this.txtAttachmentsPath.Text.EndsWith(string.Format("{0}", Path.DirectorySeparatorChar)))
			{
				this.txtAttachmentsPath.Text += Path.DirectorySeparatorChar;
			}

			// The two radio buttons are set explicitly as opposites.
			this.rbAttachmentsLinkOnly.Checked = !this.rbAttachmentsEnabled.Checked;

			// Handlers are attached after the initial values are set, so loading does not trigger
			// validation or enable-state changes.
			this.btnBrowseAttachments.Click += this.HandleBrowseAttachmentsPath;
			this.rbAttachmentsEnabled.Click += this.HandleAttachmentsEnabledChanged;
			this.rbAttachmentsLinkOnly.Click += this.HandleAttachmentsEnabledChanged;
			this.txtAttachmentsPath.Validated += this.HandleAttachmentsPathValidated;
		}

        /// <summary>
        /// Add returns each item's index. On the empty combo these are 0 for Bacpac and 1 for Mdf.
        /// </summary>
        private void InitJobArchiveConfigData()
        {
            int indexBacpac = this.cbDefaultArchiveFormat.Items.Add(UIContent.FileDescriptionArchivesBacpac);
            int indexMdf = this.cbDefaultArchiveFormat.Items.Add(UIContent.FileDescriptionArchivesMdf);

            // A missing config defaults to Bacpac. Any value other than Mdf selects the Bacpac
            // entry.
            JobArchiveType defaultArchiveFormat = this.mSharedConfig?.DefaultArchiveFormat ?? JobArchiveType.Bacpac;
            if (defaultArchiveFormat != JobArchiveType.Mdf)
            {
                this.cbDefaultArchiveFormat.SelectedIndex = indexBacpac;
            }
            else
            {
                this.cbDefaultArchiveFormat.SelectedIndex = indexMdf;
            }
        }

        /// <summary>
        /// On the empty combo Excel gets index 0 and the built-in spreadsheet gets index 1.
        /// </summary>
        private void InitSpreadsheetConfigData()
        {
            int indexExcel = this.cbSpreadsheetApplication.Items.Add(UIContent.SpreadsheetApplicationMSExcel);
            int indexSpreadsheet = this.cbSpreadsheetApplication.Items.Add(UIContent.SpreadsheetApplicationBuiltinSpreadsheet);

            // A missing config defaults to the built-in spreadsheet. Only Excel selects the Excel
            // entry.
            SpreadsheetApplication spreadsheetApplication = this.mSharedConfig?.SpreadsheetApplication ?? SpreadsheetApplication.Spreadsheet;
            if (spreadsheetApplication != SpreadsheetApplication.Excel)
            {
                this.cbSpreadsheetApplication.SelectedIndex = indexSpreadsheet;
            }
            else
            {
                this.cbSpreadsheetApplication.SelectedIndex = indexExcel;
            }
        }

		/// <summary>
		/// Loads the job consolidation settings from the JobConsolidationConfiguration singleton
		/// and then runs the warehouse handler to settle the enabled states.
		/// </summary>
		private void InitJobConsolidationConfigData()
		{
			// A missing configuration instance converts null to false, so the report warehouse
			// starts disabled.
			this.chkEnableReportWarehouse.Checked = Convert.ToBoolean(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.IsReportWarehouseEnabled);
			SafeInitJobConsolidationIsLibrarySyncEnabled();

			// The separate-server option is derived from the stored host rather than stored as a
			// flag. A non-blank host checks it.
			this.chkJCUseSeparateDatabaseServer.Checked = !string.IsNullOrWhiteSpace(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.DatabaseHost);
			// A blank stored user selects Windows authentication, mirroring what
			// SaveJobConsolidationConfigData writes.
			this.chkJCUseWindowsAuthentication.Checked = string.IsNullOrWhiteSpace(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.DatabaseUser);
			this.txtJCDBHost.Text = ConfigUtils.ConvertToString<string>(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.DatabaseHost);
			this.txtJCDBInstance.Text = ConfigUtils.ConvertToString<string>(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.DatabaseInstance);
			this.txtJCDatabasePathServer.Text = ConfigUtils.ConvertToString<string>(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.DatabaseServerDatabasesPath);
			this.txtJCDatabasePathLocal.Text = ConfigUtils.ConvertToString<string>(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.LocalDatabasesPath);
			this.txtJCPassword.Text = ConfigUtils.ConvertToString<string>(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.DatabasePassword);
			this.txtJCUserName.Text = ConfigUtils.ConvertToString<string>(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.DatabaseUser);
			// Credential boxes are set directly here, since the authentication handler may not
			// fire when Checked is unchanged.
			this.txtJCPassword.Enabled = this.txtJCUserName.Enabled = !this.chkJCUseWindowsAuthentication.Checked;

			// The options are strings, so the stored count is matched as text. For example, 4
			// matches the option "4".
			Array items = this.mSharedConfig?.JCMaxConcurrentJobsOptions.ToArray(typeof(string));
			if (items != null)
			{
				this.cbJCMaxConcurrentJobs.Items.AddRange((string[])items);
			}

			int maxConcurrentJobs;
			// Zero or a negative count falls back to 2.
			if (JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.MaxConcurrentJobs > 0)
			{
				// Reached only when the instance is non-null and the count is positive, so the
				// direct access is covered by the test above.
				maxConcurrentJobs = JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance.MaxConcurrentJobs;
			}
			else
			{
				maxConcurrentJobs = 2;
			}
			// If the value is not among the options, IndexOf gives -1 and the combo is left with
			// no selection.
			this.cbJCMaxConcurrentJobs.SelectedIndex = this.mSharedConfig?.JCMaxConcurrentJobsOptions?.IndexOf(maxConcurrentJobs.ToString()) ?? 0;

			// This is called directly because setting Checked above does not fire the handler when
			// the value is unchanged.
			HandleEnableReportWarehouseCheckedChanged(null, null);
		}

		/// <summary>
		/// Copies IsLibrarySyncEnabled into its checkbox when the property exists, and otherwise
		/// marks the checkbox as unavailable.
		/// </summary>
		private void SafeInitJobConsolidationIsLibrarySyncEnabled()
		{
			// The property is looked up by reflection so this tool still works with configuration
			// builds that lack it. In that case the checkbox is locked and tagged "disabled".
			var property = typeof(JobConsolidation.Server.Configuration.JobConsolidationConfiguration).GetProperty("IsLibrarySyncEnabled", BindingFlags.Instance | BindingFlags.Public);
			if (property == null)
			{
				this.chkIsLibrarySyncEnabled.Enabled = false;
				this.chkIsLibrarySyncEnabled.Tag = "disabled";
				return;
			}
			// The value is read through reflection from the singleton instance, without a
			// compile-time reference to the property.
			this.chkIsLibrarySyncEnabled.Checked = (bool)property.GetValue(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance, null);
		}

		/// <summary>
		/// Copies the web service's credentials and URLs into their boxes. Null values become text
		/// through ConfigUtils.ConvertToString.
		/// </summary>
		private void InitSapHdApiWebserviceConfigData()
		{
            this.txtSapUserWebService.Text = ConfigUtils.ConvertToString<string>(mIntegrationHdApiWebserviceConfig?.SapUser);
            this.txtSapPasswordWebService.Text = ConfigUtils.ConvertToString<string>(mIntegrationHdApiWebserviceConfig?.SapPassword);
            this.txtSapPiAsyncUrlWebService.Text = ConfigUtils.ConvertToString<string>(mIntegrationHdApiWebserviceConfig?.SapAsyncUrl);
            this.txtSapPiSyncUrlWebService.Text = ConfigUtils.ConvertToString<string>(mIntegrationHdApiWebserviceConfig?.SapSyncUrl);
            this.txtSapEccLogMessageUrlWebService.Text = ConfigUtils.ConvertToString<string>(mIntegrationHdApiWebserviceConfig?.SapLogMessageUrl);
            this.txtSapEccLogDisplayUrlWebService.Text = ConfigUtils.ConvertToString<string>(mIntegrationHdApiWebserviceConfig?.SapLogDisplayUrl);
		}

		/// <summary>
		/// Copies the server's integration flag, credentials, URLs and scheduler minutes into the
		/// SAP server group.
		/// </summary>
		private void InitSapHdServerConfigData()
		{
			// Convert.ToBoolean turns a null result into false, so a missing config leaves
			// integration unchecked.
			this.chkEnableSapIntegration.Checked = Convert.ToBoolean(mIntegrationHdServerConfig?.SapIntegrationEnabled);
			this.txtSapUserHdServer.Text = ConfigUtils.ConvertToString<string>(mIntegrationHdServerConfig?.SapUser);
			this.txtSapPasswordHdServer.Text = ConfigUtils.ConvertToString<string>(mIntegrationHdServerConfig?.SapPassword);
			this.txtSapEccLogMessageUrlHdServer.Text = ConfigUtils.ConvertToString<string>(mIntegrationHdServerConfig?.SapLogMessageUrl);
			this.txtSapEccLogDisplayUrlHdServer.Text = ConfigUtils.ConvertToString<string>(mIntegrationHdServerConfig?.SapLogDisplayUrl);
			// The timespan is a number, so the non-generic ConvertToString overload turns it into
			// text for the box.
			this.txtSapSchedulerWakeTimespan.Text = ConfigUtils.ConvertToString(mIntegrationHdServerConfig?.SapScheduleTimespanInMinutes);
		}

		/// <summary>
		/// Shows each API port and uses its blankness as the enable flag, matching how
		/// SaveApiConfigData stores a disabled port.
		/// </summary>
		private void InitHDApiConfigData()
		{
			// Both ports are read as strings, so an empty value can stand for a disabled protocol.
			string HTTPPort = ConfigUtils.ConvertToString<string>(mApiConfig?.HttpPort);
			string TCPPort = ConfigUtils.ConvertToString<string>(mApiConfig?.TcpPort);

			this.chkEnableHttp.Checked = !string.IsNullOrWhiteSpace(HTTPPort);
			this.txtHttpPort.Enabled = this.chkEnableHttp.Checked;
			// A blank stored port means that protocol is off. The box still shows the default so
			// enabling it gives a usable value.
			this.txtHttpPort.Text = string.IsNullOrWhiteSpace(HTTPPort) ? HDAPIConfig.DefaultHttpPort : HTTPPort;

			this.chkEnableTcp.Checked = !string.IsNullOrWhiteSpace(TCPPort);
			this.txtTcpPort.Enabled = this.chkEnableTcp.Checked;
			this.txtTcpPort.Text = string.IsNullOrWhiteSpace(TCPPort) ? HDAPIConfig.DefaultTcpPort : TCPPort;
		}

		/// <summary>
		/// Loads the JVM and API paths, the memory options and the instance name, and chooses
		/// predefined or custom memory mode.
		/// </summary>
		private void InitPrimaveraIntegrationConfigData()
		{
			this.txtJVMPath.Text = ConfigUtils.ConvertToString<string>(mPrimaConfig?.JVMPath);
			this.txtPISPath.Text = ConfigUtils.ConvertToString<string>(mPrimaConfig?.PrimaveraAPIPath);
			// Options come back as an untyped array of strings and are added to the drop-down
			// list.
			Array items = mPrimaConfig?.JavaMemoryOptions?.ToArray(typeof(string));

			if (items != null)
			{
				this.cbJavaMaxMem.Items.AddRange((string[])items);
			}

			string maxMemory = mPrimaConfig?.JavaMemory;
			// A stored value that matches a predefined option selects it. Otherwise a positive
			// number switches to custom mode, and anything else falls back to predefined mode with
			// no selection.
			if (maxMemory != null && (mPrimaConfig?.JavaMemoryOptions?.Contains(maxMemory) ?? false))
			{
				// Reached only when the value is one of the options, so IndexOf finds a valid
				// position.
				this.cbJavaMaxMem.SelectedIndex = mPrimaConfig.JavaMemoryOptions.IndexOf(maxMemory);
			}
			else
			{
				// A failed parse leaves value at 0. For example, stored "1536" that is not an
				// option gives custom mode with "1536", while "abc" or null gives predefined mode.
				long.TryParse(maxMemory, out long value);
				if (value > 0)
				{
					this.rbCustom.Checked = true;
					// Both radios are set explicitly, together with both enabled flags, because
					// ToggleMemoryChoice alone would not cover the unchanged case.
					this.rbPredefined.Checked = !this.rbCustom.Checked;
					this.cbJavaMaxMem.Enabled = false;
					this.txtCustomMemoryVal.Text = Convert.ToString(value);
					this.txtCustomMemoryVal.Enabled = true;
				}
				else
				{
					this.rbCustom.Checked = false;
					this.rbPredefined.Checked = !this.rbCustom.Checked;
					this.cbJavaMaxMem.Enabled = true;
					this.txtCustomMemoryVal.Enabled = false;
				}
			}

			this.txtPrimaveraInstanceName.Text = ConfigUtils.ConvertToString<string>(mPrimaConfig?.InstanceName);
		}

		/// <summary>
		/// Keeps the TCP port box editable only while TCP is ticked.
		/// </summary>
		private void chkEnableTcp_CheckedChanged(object sender, EventArgs e)
		{
			this.txtTcpPort.Enabled = this.chkEnableTcp.Checked;
		}

		/// <summary>
		/// Keeps the HTTP port box editable only while HTTP is ticked.
		/// </summary>
		private void chkEnableHttp_CheckedChanged(object sender, EventArgs e)
		{
			this.txtHttpPort.Enabled = this.chkEnableHttp.Checked;
		}

		/// <summary>
		/// Enables the performance and path groups from the warehouse checkbox. The constructor
		/// also calls it directly with null arguments.
		/// </summary>
		private void HandleEnableReportWarehouseCheckedChanged(object sender, EventArgs e)
		{
			this.grpJCPerformance.Enabled = this.grpJCPaths.Enabled = this.chkEnableReportWarehouse.Checked;
			if (!"disabled".Equals(this.chkIsLibrarySyncEnabled.Tag))
			{
				// Library sync is editable only while the warehouse is enabled.
				this.chkIsLibrarySyncEnabled.Enabled = this.chkEnableReportWarehouse.Checked;
			}
			else
			{
				// When the property is missing, the box is forced on and never follows the
				// warehouse setting.
				this.chkIsLibrarySyncEnabled.Checked = true;
			}
			// Chained so the separate-server groups are recalculated whenever the warehouse
			// setting changes.
			this.chkJCUseSeparateDatabaseServer_CheckedChanged(null, null);
		}

		/// <summary>
		/// Also called with null arguments from HandleEnableReportWarehouseCheckedChanged. The
		/// sender is not used.
		/// </summary>
		private void chkJCUseSeparateDatabaseServer_CheckedChanged(object sender, EventArgs e)
		{
			// Separate server and credential fields are editable only when both the warehouse and
			// the separate-server option are on.
			this.grpJCDBSecurity.Enabled = this.grpJCDBServer.Enabled = this.chkJCUseSeparateDatabaseServer.Checked && this.chkEnableReportWarehouse.Checked;
		}

		/// <summary>
		/// Releases the designer container when disposing, then lets the Form base dispose the
		/// controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates every control, applies localized text and layout from the form's resources, and
		/// builds the tab hierarchy. It also wires btnAPIRestore and chkEnableSapIntegration, which
		/// InitializeComponentEx does not.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationDialog));
            this.lblUser = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblDatabasePathServer = new System.Windows.Forms.Label();
            this.lblDatabasePathLocal = new System.Windows.Forms.Label();
            this.lblHostName = new System.Windows.Forms.Label();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpNetwork = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label24 = new System.Windows.Forms.Label();
            this.nudForceSaveInterval = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.securityRolesControl = new TalvoNix.UserInterface.NetworkSettingsSecurityRolesControl();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtLicServerName = new System.Windows.Forms.TextBox();
            this.txtLicServerPortNumber = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtHDServerName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtHDServerPortNumber = new System.Windows.Forms.TextBox();
            this.tpDatabase = new System.Windows.Forms.TabPage();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label30 = new System.Windows.Forms.Label();
            this.txtDatabaseServerDatabaseLogsPath = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.txtLocalDatabaseLogsPath = new System.Windows.Forms.TextBox();
            this.btnBrowseServerLogPath = new System.Windows.Forms.Button();
            this.btnBrowseLocalLogPath = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtDatabaseServerDatabasesPath = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtLocalDatabasesPath = new System.Windows.Forms.TextBox();
            this.btnBrowseServerDataPath = new System.Windows.Forms.Button();
            this.btnBrowseLocalDataPath = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.chkUseWindowsAuthentication = new System.Windows.Forms.CheckBox();
            this.lblAccount = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtDatabaseHost = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtDatabaseInstance = new System.Windows.Forms.TextBox();
            this.tpFile = new System.Windows.Forms.TabPage();
            this.tlpFile = new System.Windows.Forms.TableLayoutPanel();
            this.grpAttachments = new System.Windows.Forms.GroupBox();
            this.tlpGroupAttachmentSettings = new System.Windows.Forms.TableLayoutPanel();
            this.rbAttachmentsLinkOnly = new System.Windows.Forms.RadioButton();
            this.btnBrowseAttachments = new System.Windows.Forms.Button();
            this.rbAttachmentsEnabled = new System.Windows.Forms.RadioButton();
            this.txtAttachmentsPath = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.gbArchives = new System.Windows.Forms.GroupBox();
            this.tlpArchivesGroup = new System.Windows.Forms.TableLayoutPanel();
            this.cbDefaultArchiveFormat = new System.Windows.Forms.ComboBox();
            this.lblDefaultArchiveFormat = new System.Windows.Forms.Label();
            this.grpSpreadsheetApplication = new System.Windows.Forms.GroupBox();
            this.tlpSpreadsheetApplication = new System.Windows.Forms.TableLayoutPanel();
            this.lblSpreadsheetApplication = new System.Windows.Forms.Label();
            this.cbSpreadsheetApplication = new System.Windows.Forms.ComboBox();
            this.tpJobConsolidation = new System.Windows.Forms.TabPage();
            this.grpJCDBServer = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtJCDBHost = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtJCDBInstance = new System.Windows.Forms.TextBox();
            this.grpJCPaths = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtJCDatabasePathServer = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtJCDatabasePathLocal = new System.Windows.Forms.TextBox();
            this.btnJCBrowseServer = new System.Windows.Forms.Button();
            this.btnJCBrowseLocal = new System.Windows.Forms.Button();
            this.grpJCApplication = new System.Windows.Forms.GroupBox();
            this.chkIsLibrarySyncEnabled = new System.Windows.Forms.CheckBox();
            this.chkEnableReportWarehouse = new System.Windows.Forms.CheckBox();
            this.grpJCPerformance = new System.Windows.Forms.GroupBox();
            this.chkJCUseSeparateDatabaseServer = new System.Windows.Forms.CheckBox();
            this.cbJCMaxConcurrentJobs = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.grpJCDBSecurity = new System.Windows.Forms.GroupBox();
            this.chkJCUseWindowsAuthentication = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtJCUserName = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtJCPassword = new System.Windows.Forms.TextBox();
            this.tpHDApi = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnAPIRestore = new System.Windows.Forms.Button();
            this.txtTcpPort = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.chkEnableHttp = new System.Windows.Forms.CheckBox();
            this.label28 = new System.Windows.Forms.Label();
            this.chkEnableTcp = new System.Windows.Forms.CheckBox();
            this.txtHttpPort = new System.Windows.Forms.TextBox();
            this.tpPrimaveraIntegration = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.txtPrimaveraInstanceName = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.gbPaths = new System.Windows.Forms.GroupBox();
            this.btnFindPaths = new System.Windows.Forms.Button();
            this.btnBrowsePrimaAPI = new System.Windows.Forms.Button();
            this.txtPISPath = new System.Windows.Forms.TextBox();
            this.lblPISPath = new System.Windows.Forms.Label();
            this.btnBrowseJava = new System.Windows.Forms.Button();
            this.txtJVMPath = new System.Windows.Forms.TextBox();
            this.lblJVMPath = new System.Windows.Forms.Label();
            this.gbJava = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCustomMemoryVal = new System.Windows.Forms.TextBox();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.rbPredefined = new System.Windows.Forms.RadioButton();
            this.cbJavaMaxMem = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tpSAPIntegration = new System.Windows.Forms.TabPage();
            this.chkEnableSapIntegration = new System.Windows.Forms.CheckBox();
            this.gbSapHdWebService = new System.Windows.Forms.GroupBox();
            this.txtSapEccLogDisplayUrlWebService = new System.Windows.Forms.TextBox();
            this.txtSapPiSyncUrlWebService = new System.Windows.Forms.TextBox();
            this.txtSapEccLogMessageUrlWebService = new System.Windows.Forms.TextBox();
            this.txtSapPiAsyncUrlWebService = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.txtSapPasswordWebService = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.txtSapUserWebService = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.gbSapHdServer = new System.Windows.Forms.GroupBox();
            this.txtSapSchedulerWakeTimespan = new System.Windows.Forms.TextBox();
            this.txtSapEccLogDisplayUrlHdServer = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.txtSapEccLogMessageUrlHdServer = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.txtSapPasswordHdServer = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.txtSapUserHdServer = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.tpSupport = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label26 = new System.Windows.Forms.Label();
            this.txtCustomSupportPhone = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabMain.SuspendLayout();
            this.tpNetwork.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudForceSaveInterval)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tpDatabase.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tpFile.SuspendLayout();
            this.tlpFile.SuspendLayout();
            this.grpAttachments.SuspendLayout();
            this.tlpGroupAttachmentSettings.SuspendLayout();
            this.gbArchives.SuspendLayout();
            this.tlpArchivesGroup.SuspendLayout();
            this.grpSpreadsheetApplication.SuspendLayout();
            this.tlpSpreadsheetApplication.SuspendLayout();
            this.tpJobConsolidation.SuspendLayout();
            this.grpJCDBServer.SuspendLayout();
            this.grpJCPaths.SuspendLayout();
            this.grpJCApplication.SuspendLayout();
            this.grpJCPerformance.SuspendLayout();
            this.grpJCDBSecurity.SuspendLayout();
            this.tpHDApi.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tpPrimaveraIntegration.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.gbPaths.SuspendLayout();
            this.gbJava.SuspendLayout();
            this.tpSAPIntegration.SuspendLayout();
            this.gbSapHdWebService.SuspendLayout();
            this.gbSapHdServer.SuspendLayout();
            this.tpSupport.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.Name = "lblUser";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblDatabasePathServer
            // 
            resources.ApplyResources(this.lblDatabasePathServer, "lblDatabasePathServer");
            this.lblDatabasePathServer.Name = "lblDatabasePathServer";
            // 
            // lblDatabasePathLocal
            // 
            resources.ApplyResources(this.lblDatabasePathLocal, "lblDatabasePathLocal");
            this.lblDatabasePathLocal.Name = "lblDatabasePathLocal";
            // 
            // lblHostName
            // 
            resources.ApplyResources(this.lblHostName, "lblHostName");
            this.lblHostName.Name = "lblHostName";
            // 
            // tabMain
            // 
            resources.ApplyResources(this.tabMain, "tabMain");
            this.tabMain.Controls.Add(this.tpNetwork);
            this.tabMain.Controls.Add(this.tpDatabase);
            this.tabMain.Controls.Add(this.tpFile);
            this.tabMain.Controls.Add(this.tpJobConsolidation);
            this.tabMain.Controls.Add(this.tpHDApi);
            this.tabMain.Controls.Add(this.tpPrimaveraIntegration);
            this.tabMain.Controls.Add(this.tpSAPIntegration);
            this.tabMain.Controls.Add(this.tpSupport);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            // 
            // tpNetwork
            // 
            this.tpNetwork.Controls.Add(this.groupBox3);
            this.tpNetwork.Controls.Add(this.securityRolesControl);
            this.tpNetwork.Controls.Add(this.groupBox2);
            this.tpNetwork.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.tpNetwork, "tpNetwork");
            this.tpNetwork.Name = "tpNetwork";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.label24);
            this.flowLayoutPanel1.Controls.Add(this.nudForceSaveInterval);
            this.flowLayoutPanel1.Controls.Add(this.label25);
            this.flowLayoutPanel1.Controls.Add(this.label27);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // nudForceSaveInterval
            // 
            resources.ApplyResources(this.nudForceSaveInterval, "nudForceSaveInterval");
            this.nudForceSaveInterval.Maximum = new decimal(new int[] {
            240,
            0,
            0,
            0});
            this.nudForceSaveInterval.Name = "nudForceSaveInterval";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // securityRolesControl
            // 
            resources.ApplyResources(this.securityRolesControl, "securityRolesControl");
            this.securityRolesControl.Name = "securityRolesControl";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.txtLicServerName);
            this.groupBox2.Controls.Add(this.txtLicServerPortNumber);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtLicServerName
            // 
            resources.ApplyResources(this.txtLicServerName, "txtLicServerName");
            this.txtLicServerName.Name = "txtLicServerName";
            // 
            // txtLicServerPortNumber
            // 
            resources.ApplyResources(this.txtLicServerPortNumber, "txtLicServerPortNumber");
            this.txtLicServerPortNumber.Name = "txtLicServerPortNumber";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtHDServerName);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txtHDServerPortNumber);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtHDServerName
            // 
            resources.ApplyResources(this.txtHDServerName, "txtHDServerName");
            this.txtHDServerName.Name = "txtHDServerName";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // txtHDServerPortNumber
            // 
            resources.ApplyResources(this.txtHDServerPortNumber, "txtHDServerPortNumber");
            this.txtHDServerPortNumber.Name = "txtHDServerPortNumber";
            // 
            // tpDatabase
            // 
            this.tpDatabase.Controls.Add(this.groupBox8);
            this.tpDatabase.Controls.Add(this.groupBox7);
            this.tpDatabase.Controls.Add(this.groupBox6);
            this.tpDatabase.Controls.Add(this.groupBox5);
            resources.ApplyResources(this.tpDatabase, "tpDatabase");
            this.tpDatabase.Name = "tpDatabase";
            // 
            // groupBox8
            // 
            resources.ApplyResources(this.groupBox8, "groupBox8");
            this.groupBox8.Controls.Add(this.label30);
            this.groupBox8.Controls.Add(this.txtDatabaseServerDatabaseLogsPath);
            this.groupBox8.Controls.Add(this.label31);
            this.groupBox8.Controls.Add(this.txtLocalDatabaseLogsPath);
            this.groupBox8.Controls.Add(this.btnBrowseServerLogPath);
            this.groupBox8.Controls.Add(this.btnBrowseLocalLogPath);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.TabStop = false;
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // txtDatabaseServerDatabaseLogsPath
            // 
            resources.ApplyResources(this.txtDatabaseServerDatabaseLogsPath, "txtDatabaseServerDatabaseLogsPath");
            this.txtDatabaseServerDatabaseLogsPath.Name = "txtDatabaseServerDatabaseLogsPath";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // txtLocalDatabaseLogsPath
            // 
            resources.ApplyResources(this.txtLocalDatabaseLogsPath, "txtLocalDatabaseLogsPath");
            this.txtLocalDatabaseLogsPath.Name = "txtLocalDatabaseLogsPath";
            // 
            // btnBrowseServerLogPath
            // 
            resources.ApplyResources(this.btnBrowseServerLogPath, "btnBrowseServerLogPath");
            this.btnBrowseServerLogPath.Name = "btnBrowseServerLogPath";
            // 
            // btnBrowseLocalLogPath
            // 
            resources.ApplyResources(this.btnBrowseLocalLogPath, "btnBrowseLocalLogPath");
            this.btnBrowseLocalLogPath.Name = "btnBrowseLocalLogPath";
            // 
            // groupBox7
            // 
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Controls.Add(this.label15);
            this.groupBox7.Controls.Add(this.txtDatabaseServerDatabasesPath);
            this.groupBox7.Controls.Add(this.label18);
            this.groupBox7.Controls.Add(this.txtLocalDatabasesPath);
            this.groupBox7.Controls.Add(this.btnBrowseServerDataPath);
            this.groupBox7.Controls.Add(this.btnBrowseLocalDataPath);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // txtDatabaseServerDatabasesPath
            // 
            resources.ApplyResources(this.txtDatabaseServerDatabasesPath, "txtDatabaseServerDatabasesPath");
            this.txtDatabaseServerDatabasesPath.Name = "txtDatabaseServerDatabasesPath";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // txtLocalDatabasesPath
            // 
            resources.ApplyResources(this.txtLocalDatabasesPath, "txtLocalDatabasesPath");
            this.txtLocalDatabasesPath.Name = "txtLocalDatabasesPath";
            // 
            // btnBrowseServerDataPath
            // 
            resources.ApplyResources(this.btnBrowseServerDataPath, "btnBrowseServerDataPath");
            this.btnBrowseServerDataPath.Name = "btnBrowseServerDataPath";
            // 
            // btnBrowseLocalDataPath
            // 
            resources.ApplyResources(this.btnBrowseLocalDataPath, "btnBrowseLocalDataPath");
            this.btnBrowseLocalDataPath.Name = "btnBrowseLocalDataPath";
            // 
            // groupBox6
            // 
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Controls.Add(this.chkUseWindowsAuthentication);
            this.groupBox6.Controls.Add(this.lblAccount);
            this.groupBox6.Controls.Add(this.txtUserName);
            this.groupBox6.Controls.Add(this.label14);
            this.groupBox6.Controls.Add(this.txtPassword);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // chkUseWindowsAuthentication
            // 
            resources.ApplyResources(this.chkUseWindowsAuthentication, "chkUseWindowsAuthentication");
            this.chkUseWindowsAuthentication.Name = "chkUseWindowsAuthentication";
            // 
            // lblAccount
            // 
            resources.ApplyResources(this.lblAccount, "lblAccount");
            this.lblAccount.Name = "lblAccount";
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.label20);
            this.groupBox5.Controls.Add(this.txtDatabaseHost);
            this.groupBox5.Controls.Add(this.label21);
            this.groupBox5.Controls.Add(this.txtDatabaseInstance);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // txtDatabaseHost
            // 
            resources.ApplyResources(this.txtDatabaseHost, "txtDatabaseHost");
            this.txtDatabaseHost.Name = "txtDatabaseHost";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // txtDatabaseInstance
            // 
            resources.ApplyResources(this.txtDatabaseInstance, "txtDatabaseInstance");
            this.txtDatabaseInstance.Name = "txtDatabaseInstance";
            // 
            // tpFile
            // 
            this.tpFile.Controls.Add(this.tlpFile);
            resources.ApplyResources(this.tpFile, "tpFile");
            this.tpFile.Name = "tpFile";
            // 
            // tlpFile
            // 
            resources.ApplyResources(this.tlpFile, "tlpFile");
            this.tlpFile.Controls.Add(this.grpAttachments, 0, 0);
            this.tlpFile.Controls.Add(this.gbArchives, 0, 1);
            this.tlpFile.Controls.Add(this.grpSpreadsheetApplication, 0, 2);
            this.tlpFile.Name = "tlpFile";
            // 
            // grpAttachments
            // 
            resources.ApplyResources(this.grpAttachments, "grpAttachments");
            this.grpAttachments.Controls.Add(this.tlpGroupAttachmentSettings);
            this.grpAttachments.Name = "grpAttachments";
            this.grpAttachments.TabStop = false;
            // 
            // tlpGroupAttachmentSettings
            // 
            resources.ApplyResources(this.tlpGroupAttachmentSettings, "tlpGroupAttachmentSettings");
            this.tlpGroupAttachmentSettings.Controls.Add(this.rbAttachmentsLinkOnly, 0, 0);
            this.tlpGroupAttachmentSettings.Controls.Add(this.btnBrowseAttachments, 2, 4);
            this.tlpGroupAttachmentSettings.Controls.Add(this.rbAttachmentsEnabled, 0, 1);
            this.tlpGroupAttachmentSettings.Controls.Add(this.txtAttachmentsPath, 0, 4);
            this.tlpGroupAttachmentSettings.Controls.Add(this.label23, 0, 3);
            this.tlpGroupAttachmentSettings.Name = "tlpGroupAttachmentSettings";
            // 
            // rbAttachmentsLinkOnly
            // 
            resources.ApplyResources(this.rbAttachmentsLinkOnly, "rbAttachmentsLinkOnly");
            this.tlpGroupAttachmentSettings.SetColumnSpan(this.rbAttachmentsLinkOnly, 3);
            this.rbAttachmentsLinkOnly.Name = "rbAttachmentsLinkOnly";
            this.rbAttachmentsLinkOnly.TabStop = true;
            this.rbAttachmentsLinkOnly.UseVisualStyleBackColor = false;
            // 
            // btnBrowseAttachments
            // 
            resources.ApplyResources(this.btnBrowseAttachments, "btnBrowseAttachments");
            this.btnBrowseAttachments.Name = "btnBrowseAttachments";
            this.btnBrowseAttachments.UseVisualStyleBackColor = false;
            // 
            // rbAttachmentsEnabled
            // 
            resources.ApplyResources(this.rbAttachmentsEnabled, "rbAttachmentsEnabled");
            this.tlpGroupAttachmentSettings.SetColumnSpan(this.rbAttachmentsEnabled, 3);
            this.rbAttachmentsEnabled.Name = "rbAttachmentsEnabled";
            this.rbAttachmentsEnabled.TabStop = true;
            this.rbAttachmentsEnabled.UseVisualStyleBackColor = false;
            // 
            // txtAttachmentsPath
            // 
            this.tlpGroupAttachmentSettings.SetColumnSpan(this.txtAttachmentsPath, 2);
            resources.ApplyResources(this.txtAttachmentsPath, "txtAttachmentsPath");
            this.txtAttachmentsPath.Name = "txtAttachmentsPath";
            // 
            // label23
            // 
            this.tlpGroupAttachmentSettings.SetColumnSpan(this.label23, 3);
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // gbArchives
            // 
            resources.ApplyResources(this.gbArchives, "gbArchives");
            this.gbArchives.Controls.Add(this.tlpArchivesGroup);
            this.gbArchives.Name = "gbArchives";
            this.gbArchives.TabStop = false;
            // 
            // tlpArchivesGroup
            // 
            resources.ApplyResources(this.tlpArchivesGroup, "tlpArchivesGroup");
            this.tlpArchivesGroup.Controls.Add(this.cbDefaultArchiveFormat, 1, 0);
            this.tlpArchivesGroup.Controls.Add(this.lblDefaultArchiveFormat, 0, 0);
            this.tlpArchivesGroup.Name = "tlpArchivesGroup";
            // 
            // cbDefaultArchiveFormat
            // 
            resources.ApplyResources(this.cbDefaultArchiveFormat, "cbDefaultArchiveFormat");
            this.cbDefaultArchiveFormat.DropDownHeight = 64;
            this.cbDefaultArchiveFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDefaultArchiveFormat.DropDownWidth = 272;
            this.cbDefaultArchiveFormat.FormattingEnabled = true;
            this.cbDefaultArchiveFormat.Name = "cbDefaultArchiveFormat";
            // 
            // lblDefaultArchiveFormat
            // 
            resources.ApplyResources(this.lblDefaultArchiveFormat, "lblDefaultArchiveFormat");
            this.lblDefaultArchiveFormat.Name = "lblDefaultArchiveFormat";
            // 
            // grpSpreadsheetApplication
            // 
            resources.ApplyResources(this.grpSpreadsheetApplication, "grpSpreadsheetApplication");
            this.grpSpreadsheetApplication.Controls.Add(this.tlpSpreadsheetApplication);
            this.grpSpreadsheetApplication.Name = "grpSpreadsheetApplication";
            this.grpSpreadsheetApplication.TabStop = false;
            // 
            // tlpSpreadsheetApplication
            // 
            resources.ApplyResources(this.tlpSpreadsheetApplication, "tlpSpreadsheetApplication");
            this.tlpSpreadsheetApplication.Controls.Add(this.lblSpreadsheetApplication, 0, 0);
            this.tlpSpreadsheetApplication.Controls.Add(this.cbSpreadsheetApplication, 1, 0);
            this.tlpSpreadsheetApplication.Name = "tlpSpreadsheetApplication";
            // 
            // lblSpreadsheetApplication
            // 
            resources.ApplyResources(this.lblSpreadsheetApplication, "lblSpreadsheetApplication");
            this.lblSpreadsheetApplication.Name = "lblSpreadsheetApplication";
            // 
            // cbSpreadsheetApplication
            // 
            resources.ApplyResources(this.cbSpreadsheetApplication, "cbSpreadsheetApplication");
            this.cbSpreadsheetApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSpreadsheetApplication.FormattingEnabled = true;
            this.cbSpreadsheetApplication.Name = "cbSpreadsheetApplication";
            // 
            // tpJobConsolidation
            // 
            this.tpJobConsolidation.Controls.Add(this.grpJCDBServer);
            this.tpJobConsolidation.Controls.Add(this.grpJCPaths);
            this.tpJobConsolidation.Controls.Add(this.grpJCApplication);
            this.tpJobConsolidation.Controls.Add(this.grpJCPerformance);
            this.tpJobConsolidation.Controls.Add(this.grpJCDBSecurity);
            resources.ApplyResources(this.tpJobConsolidation, "tpJobConsolidation");
            this.tpJobConsolidation.Name = "tpJobConsolidation";
            // 
            // grpJCDBServer
            // 
            resources.ApplyResources(this.grpJCDBServer, "grpJCDBServer");
            this.grpJCDBServer.Controls.Add(this.label19);
            this.grpJCDBServer.Controls.Add(this.txtJCDBHost);
            this.grpJCDBServer.Controls.Add(this.label22);
            this.grpJCDBServer.Controls.Add(this.txtJCDBInstance);
            this.grpJCDBServer.Name = "grpJCDBServer";
            this.grpJCDBServer.TabStop = false;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // txtJCDBHost
            // 
            resources.ApplyResources(this.txtJCDBHost, "txtJCDBHost");
            this.txtJCDBHost.Name = "txtJCDBHost";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // txtJCDBInstance
            // 
            resources.ApplyResources(this.txtJCDBInstance, "txtJCDBInstance");
            this.txtJCDBInstance.Name = "txtJCDBInstance";
            // 
            // grpJCPaths
            // 
            resources.ApplyResources(this.grpJCPaths, "grpJCPaths");
            this.grpJCPaths.Controls.Add(this.label12);
            this.grpJCPaths.Controls.Add(this.txtJCDatabasePathServer);
            this.grpJCPaths.Controls.Add(this.label13);
            this.grpJCPaths.Controls.Add(this.txtJCDatabasePathLocal);
            this.grpJCPaths.Controls.Add(this.btnJCBrowseServer);
            this.grpJCPaths.Controls.Add(this.btnJCBrowseLocal);
            this.grpJCPaths.Name = "grpJCPaths";
            this.grpJCPaths.TabStop = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // txtJCDatabasePathServer
            // 
            resources.ApplyResources(this.txtJCDatabasePathServer, "txtJCDatabasePathServer");
            this.txtJCDatabasePathServer.Name = "txtJCDatabasePathServer";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // txtJCDatabasePathLocal
            // 
            resources.ApplyResources(this.txtJCDatabasePathLocal, "txtJCDatabasePathLocal");
            this.txtJCDatabasePathLocal.Name = "txtJCDatabasePathLocal";
            // 
            // btnJCBrowseServer
            // 
            resources.ApplyResources(this.btnJCBrowseServer, "btnJCBrowseServer");
            this.btnJCBrowseServer.Name = "btnJCBrowseServer";
            // 
            // btnJCBrowseLocal
            // 
            resources.ApplyResources(this.btnJCBrowseLocal, "btnJCBrowseLocal");
            this.btnJCBrowseLocal.Name = "btnJCBrowseLocal";
            // 
            // grpJCApplication
            // 
            resources.ApplyResources(this.grpJCApplication, "grpJCApplication");
            this.grpJCApplication.Controls.Add(this.chkIsLibrarySyncEnabled);
            this.grpJCApplication.Controls.Add(this.chkEnableReportWarehouse);
            this.grpJCApplication.Name = "grpJCApplication";
            this.grpJCApplication.TabStop = false;
            // 
            // chkIsLibrarySyncEnabled
            // 
            resources.ApplyResources(this.chkIsLibrarySyncEnabled, "chkIsLibrarySyncEnabled");
            this.chkIsLibrarySyncEnabled.Name = "chkIsLibrarySyncEnabled";
            this.chkIsLibrarySyncEnabled.UseVisualStyleBackColor = false;
            // 
            // chkEnableReportWarehouse
            // 
            resources.ApplyResources(this.chkEnableReportWarehouse, "chkEnableReportWarehouse");
            this.chkEnableReportWarehouse.Name = "chkEnableReportWarehouse";
            this.chkEnableReportWarehouse.UseVisualStyleBackColor = false;
            // 
            // grpJCPerformance
            // 
            resources.ApplyResources(this.grpJCPerformance, "grpJCPerformance");
            this.grpJCPerformance.Controls.Add(this.chkJCUseSeparateDatabaseServer);
            this.grpJCPerformance.Controls.Add(this.cbJCMaxConcurrentJobs);
            this.grpJCPerformance.Controls.Add(this.label3);
            this.grpJCPerformance.Name = "grpJCPerformance";
            this.grpJCPerformance.TabStop = false;
            // 
            // chkJCUseSeparateDatabaseServer
            // 
            resources.ApplyResources(this.chkJCUseSeparateDatabaseServer, "chkJCUseSeparateDatabaseServer");
            this.chkJCUseSeparateDatabaseServer.Name = "chkJCUseSeparateDatabaseServer";
            this.chkJCUseSeparateDatabaseServer.UseVisualStyleBackColor = false;
            // 
            // cbJCMaxConcurrentJobs
            // 
            this.cbJCMaxConcurrentJobs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbJCMaxConcurrentJobs.FormattingEnabled = true;
            resources.ApplyResources(this.cbJCMaxConcurrentJobs, "cbJCMaxConcurrentJobs");
            this.cbJCMaxConcurrentJobs.Name = "cbJCMaxConcurrentJobs";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // grpJCDBSecurity
            // 
            resources.ApplyResources(this.grpJCDBSecurity, "grpJCDBSecurity");
            this.grpJCDBSecurity.Controls.Add(this.chkJCUseWindowsAuthentication);
            this.grpJCDBSecurity.Controls.Add(this.label16);
            this.grpJCDBSecurity.Controls.Add(this.txtJCUserName);
            this.grpJCDBSecurity.Controls.Add(this.label17);
            this.grpJCDBSecurity.Controls.Add(this.txtJCPassword);
            this.grpJCDBSecurity.Name = "grpJCDBSecurity";
            this.grpJCDBSecurity.TabStop = false;
            // 
            // chkJCUseWindowsAuthentication
            // 
            resources.ApplyResources(this.chkJCUseWindowsAuthentication, "chkJCUseWindowsAuthentication");
            this.chkJCUseWindowsAuthentication.Name = "chkJCUseWindowsAuthentication";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // txtJCUserName
            // 
            resources.ApplyResources(this.txtJCUserName, "txtJCUserName");
            this.txtJCUserName.Name = "txtJCUserName";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // txtJCPassword
            // 
            resources.ApplyResources(this.txtJCPassword, "txtJCPassword");
            this.txtJCPassword.Name = "txtJCPassword";
            // 
            // tpHDApi
            // 
            this.tpHDApi.Controls.Add(this.groupBox4);
            resources.ApplyResources(this.tpHDApi, "tpHDApi");
            this.tpHDApi.Name = "tpHDApi";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnAPIRestore);
            this.groupBox4.Controls.Add(this.txtTcpPort);
            this.groupBox4.Controls.Add(this.label29);
            this.groupBox4.Controls.Add(this.chkEnableHttp);
            this.groupBox4.Controls.Add(this.label28);
            this.groupBox4.Controls.Add(this.chkEnableTcp);
            this.groupBox4.Controls.Add(this.txtHttpPort);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // btnAPIRestore
            // 
            resources.ApplyResources(this.btnAPIRestore, "btnAPIRestore");
            this.btnAPIRestore.Name = "btnAPIRestore";
            this.btnAPIRestore.UseVisualStyleBackColor = false;
            this.btnAPIRestore.Click += new System.EventHandler(this.btnAPIRestore_Click);
            // 
            // txtTcpPort
            // 
            resources.ApplyResources(this.txtTcpPort, "txtTcpPort");
            this.txtTcpPort.Name = "txtTcpPort";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // chkEnableHttp
            // 
            resources.ApplyResources(this.chkEnableHttp, "chkEnableHttp");
            this.chkEnableHttp.Name = "chkEnableHttp";
            this.chkEnableHttp.UseVisualStyleBackColor = false;
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // chkEnableTcp
            // 
            resources.ApplyResources(this.chkEnableTcp, "chkEnableTcp");
            this.chkEnableTcp.Name = "chkEnableTcp";
            this.chkEnableTcp.UseVisualStyleBackColor = false;
            // 
            // txtHttpPort
            // 
            resources.ApplyResources(this.txtHttpPort, "txtHttpPort");
            this.txtHttpPort.Name = "txtHttpPort";
            // 
            // tpPrimaveraIntegration
            // 
            this.tpPrimaveraIntegration.Controls.Add(this.groupBox10);
            this.tpPrimaveraIntegration.Controls.Add(this.gbPaths);
            this.tpPrimaveraIntegration.Controls.Add(this.gbJava);
            resources.ApplyResources(this.tpPrimaveraIntegration, "tpPrimaveraIntegration");
            this.tpPrimaveraIntegration.Name = "tpPrimaveraIntegration";
            // 
            // groupBox10
            // 
            resources.ApplyResources(this.groupBox10, "groupBox10");
            this.groupBox10.Controls.Add(this.txtPrimaveraInstanceName);
            this.groupBox10.Controls.Add(this.label33);
            this.groupBox10.Controls.Add(this.label34);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.TabStop = false;
            // 
            // txtPrimaveraInstanceName
            // 
            resources.ApplyResources(this.txtPrimaveraInstanceName, "txtPrimaveraInstanceName");
            this.txtPrimaveraInstanceName.Name = "txtPrimaveraInstanceName";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // gbPaths
            // 
            resources.ApplyResources(this.gbPaths, "gbPaths");
            this.gbPaths.Controls.Add(this.btnFindPaths);
            this.gbPaths.Controls.Add(this.btnBrowsePrimaAPI);
            this.gbPaths.Controls.Add(this.txtPISPath);
            this.gbPaths.Controls.Add(this.lblPISPath);
            this.gbPaths.Controls.Add(this.btnBrowseJava);
            this.gbPaths.Controls.Add(this.txtJVMPath);
            this.gbPaths.Controls.Add(this.lblJVMPath);
            this.gbPaths.Name = "gbPaths";
            this.gbPaths.TabStop = false;
            // 
            // btnFindPaths
            // 
            resources.ApplyResources(this.btnFindPaths, "btnFindPaths");
            this.btnFindPaths.Name = "btnFindPaths";
            this.btnFindPaths.UseVisualStyleBackColor = false;
            // 
            // btnBrowsePrimaAPI
            // 
            resources.ApplyResources(this.btnBrowsePrimaAPI, "btnBrowsePrimaAPI");
            this.btnBrowsePrimaAPI.Name = "btnBrowsePrimaAPI";
            this.btnBrowsePrimaAPI.UseVisualStyleBackColor = false;
            // 
            // txtPISPath
            // 
            resources.ApplyResources(this.txtPISPath, "txtPISPath");
            this.txtPISPath.Name = "txtPISPath";
            // 
            // lblPISPath
            // 
            resources.ApplyResources(this.lblPISPath, "lblPISPath");
            this.lblPISPath.Name = "lblPISPath";
            // 
            // btnBrowseJava
            // 
            resources.ApplyResources(this.btnBrowseJava, "btnBrowseJava");
            this.btnBrowseJava.Name = "btnBrowseJava";
            this.btnBrowseJava.UseVisualStyleBackColor = false;
            // 
            // txtJVMPath
            // 
            resources.ApplyResources(this.txtJVMPath, "txtJVMPath");
            this.txtJVMPath.Name = "txtJVMPath";
            // 
            // lblJVMPath
            // 
            resources.ApplyResources(this.lblJVMPath, "lblJVMPath");
            this.lblJVMPath.Name = "lblJVMPath";
            // 
            // gbJava
            // 
            resources.ApplyResources(this.gbJava, "gbJava");
            this.gbJava.Controls.Add(this.label7);
            this.gbJava.Controls.Add(this.label6);
            this.gbJava.Controls.Add(this.txtCustomMemoryVal);
            this.gbJava.Controls.Add(this.rbCustom);
            this.gbJava.Controls.Add(this.rbPredefined);
            this.gbJava.Controls.Add(this.cbJavaMaxMem);
            this.gbJava.Controls.Add(this.label9);
            this.gbJava.Name = "gbJava";
            this.gbJava.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtCustomMemoryVal
            // 
            resources.ApplyResources(this.txtCustomMemoryVal, "txtCustomMemoryVal");
            this.txtCustomMemoryVal.Name = "txtCustomMemoryVal";
            // 
            // rbCustom
            // 
            resources.ApplyResources(this.rbCustom, "rbCustom");
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.UseVisualStyleBackColor = false;
            // 
            // rbPredefined
            // 
            resources.ApplyResources(this.rbPredefined, "rbPredefined");
            this.rbPredefined.Checked = true;
            this.rbPredefined.Name = "rbPredefined";
            this.rbPredefined.TabStop = true;
            this.rbPredefined.UseVisualStyleBackColor = false;
            // 
            // cbJavaMaxMem
            // 
            this.cbJavaMaxMem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbJavaMaxMem, "cbJavaMaxMem");
            this.cbJavaMaxMem.Name = "cbJavaMaxMem";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tpSAPIntegration
            // 
            this.tpSAPIntegration.Controls.Add(this.chkEnableSapIntegration);
            this.tpSAPIntegration.Controls.Add(this.gbSapHdWebService);
            this.tpSAPIntegration.Controls.Add(this.gbSapHdServer);
            resources.ApplyResources(this.tpSAPIntegration, "tpSAPIntegration");
            this.tpSAPIntegration.Name = "tpSAPIntegration";
            // 
            // chkEnableSapIntegration
            // 
            resources.ApplyResources(this.chkEnableSapIntegration, "chkEnableSapIntegration");
            this.chkEnableSapIntegration.Name = "chkEnableSapIntegration";
            this.chkEnableSapIntegration.UseVisualStyleBackColor = false;
            this.chkEnableSapIntegration.CheckedChanged += new System.EventHandler(this.chkEnableSapIntegration_CheckedChanged);
            // 
            // gbSapHdWebService
            // 
            resources.ApplyResources(this.gbSapHdWebService, "gbSapHdWebService");
            this.gbSapHdWebService.Controls.Add(this.txtSapEccLogDisplayUrlWebService);
            this.gbSapHdWebService.Controls.Add(this.txtSapPiSyncUrlWebService);
            this.gbSapHdWebService.Controls.Add(this.txtSapEccLogMessageUrlWebService);
            this.gbSapHdWebService.Controls.Add(this.txtSapPiAsyncUrlWebService);
            this.gbSapHdWebService.Controls.Add(this.label37);
            this.gbSapHdWebService.Controls.Add(this.label40);
            this.gbSapHdWebService.Controls.Add(this.txtSapPasswordWebService);
            this.gbSapHdWebService.Controls.Add(this.label38);
            this.gbSapHdWebService.Controls.Add(this.label39);
            this.gbSapHdWebService.Controls.Add(this.txtSapUserWebService);
            this.gbSapHdWebService.Controls.Add(this.label36);
            this.gbSapHdWebService.Controls.Add(this.label35);
            this.gbSapHdWebService.Name = "gbSapHdWebService";
            this.gbSapHdWebService.TabStop = false;
            // 
            // txtSapEccLogDisplayUrlWebService
            // 
            resources.ApplyResources(this.txtSapEccLogDisplayUrlWebService, "txtSapEccLogDisplayUrlWebService");
            this.txtSapEccLogDisplayUrlWebService.Name = "txtSapEccLogDisplayUrlWebService";
            // 
            // txtSapPiSyncUrlWebService
            // 
            resources.ApplyResources(this.txtSapPiSyncUrlWebService, "txtSapPiSyncUrlWebService");
            this.txtSapPiSyncUrlWebService.Name = "txtSapPiSyncUrlWebService";
            // 
            // txtSapEccLogMessageUrlWebService
            // 
            resources.ApplyResources(this.txtSapEccLogMessageUrlWebService, "txtSapEccLogMessageUrlWebService");
            this.txtSapEccLogMessageUrlWebService.Name = "txtSapEccLogMessageUrlWebService";
            // 
            // txtSapPiAsyncUrlWebService
            // 
            resources.ApplyResources(this.txtSapPiAsyncUrlWebService, "txtSapPiAsyncUrlWebService");
            this.txtSapPiAsyncUrlWebService.Name = "txtSapPiAsyncUrlWebService";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            // 
            // txtSapPasswordWebService
            // 
            resources.ApplyResources(this.txtSapPasswordWebService, "txtSapPasswordWebService");
            this.txtSapPasswordWebService.Name = "txtSapPasswordWebService";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // txtSapUserWebService
            // 
            resources.ApplyResources(this.txtSapUserWebService, "txtSapUserWebService");
            this.txtSapUserWebService.Name = "txtSapUserWebService";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // gbSapHdServer
            // 
            resources.ApplyResources(this.gbSapHdServer, "gbSapHdServer");
            this.gbSapHdServer.Controls.Add(this.txtSapSchedulerWakeTimespan);
            this.gbSapHdServer.Controls.Add(this.txtSapEccLogDisplayUrlHdServer);
            this.gbSapHdServer.Controls.Add(this.label42);
            this.gbSapHdServer.Controls.Add(this.txtSapEccLogMessageUrlHdServer);
            this.gbSapHdServer.Controls.Add(this.label41);
            this.gbSapHdServer.Controls.Add(this.txtSapPasswordHdServer);
            this.gbSapHdServer.Controls.Add(this.label43);
            this.gbSapHdServer.Controls.Add(this.txtSapUserHdServer);
            this.gbSapHdServer.Controls.Add(this.label45);
            this.gbSapHdServer.Controls.Add(this.label46);
            this.gbSapHdServer.Name = "gbSapHdServer";
            this.gbSapHdServer.TabStop = false;
            // 
            // txtSapSchedulerWakeTimespan
            // 
            resources.ApplyResources(this.txtSapSchedulerWakeTimespan, "txtSapSchedulerWakeTimespan");
            this.txtSapSchedulerWakeTimespan.Name = "txtSapSchedulerWakeTimespan";
            // 
            // txtSapEccLogDisplayUrlHdServer
            // 
            resources.ApplyResources(this.txtSapEccLogDisplayUrlHdServer, "txtSapEccLogDisplayUrlHdServer");
            this.txtSapEccLogDisplayUrlHdServer.Name = "txtSapEccLogDisplayUrlHdServer";
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            // 
            // txtSapEccLogMessageUrlHdServer
            // 
            resources.ApplyResources(this.txtSapEccLogMessageUrlHdServer, "txtSapEccLogMessageUrlHdServer");
            this.txtSapEccLogMessageUrlHdServer.Name = "txtSapEccLogMessageUrlHdServer";
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            // 
            // txtSapPasswordHdServer
            // 
            resources.ApplyResources(this.txtSapPasswordHdServer, "txtSapPasswordHdServer");
            this.txtSapPasswordHdServer.Name = "txtSapPasswordHdServer";
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            // 
            // txtSapUserHdServer
            // 
            resources.ApplyResources(this.txtSapUserHdServer, "txtSapUserHdServer");
            this.txtSapUserHdServer.Name = "txtSapUserHdServer";
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Name = "label46";
            // 
            // tpSupport
            // 
            this.tpSupport.Controls.Add(this.groupBox9);
            resources.ApplyResources(this.tpSupport, "tpSupport");
            this.tpSupport.Name = "tpSupport";
            // 
            // groupBox9
            // 
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Controls.Add(this.label26);
            this.groupBox9.Controls.Add(this.txtCustomSupportPhone);
            this.groupBox9.Controls.Add(this.label32);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // txtCustomSupportPhone
            // 
            resources.ApplyResources(this.txtCustomSupportPhone, "txtCustomSupportPhone");
            this.txtCustomSupportPhone.Name = "txtCustomSupportPhone";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // ConfigurationDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ConfigurationDialog";
            this.tabMain.ResumeLayout(false);
            this.tpNetwork.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudForceSaveInterval)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tpDatabase.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.tpFile.ResumeLayout(false);
            this.tpFile.PerformLayout();
            this.tlpFile.ResumeLayout(false);
            this.tlpFile.PerformLayout();
            this.grpAttachments.ResumeLayout(false);
            this.grpAttachments.PerformLayout();
            this.tlpGroupAttachmentSettings.ResumeLayout(false);
            this.tlpGroupAttachmentSettings.PerformLayout();
            this.gbArchives.ResumeLayout(false);
            this.gbArchives.PerformLayout();
            this.tlpArchivesGroup.ResumeLayout(false);
            this.tlpArchivesGroup.PerformLayout();
            this.grpSpreadsheetApplication.ResumeLayout(false);
            this.grpSpreadsheetApplication.PerformLayout();
            this.tlpSpreadsheetApplication.ResumeLayout(false);
            this.tlpSpreadsheetApplication.PerformLayout();
            this.tpJobConsolidation.ResumeLayout(false);
            this.grpJCDBServer.ResumeLayout(false);
            this.grpJCDBServer.PerformLayout();
            this.grpJCPaths.ResumeLayout(false);
            this.grpJCPaths.PerformLayout();
            this.grpJCApplication.ResumeLayout(false);
            this.grpJCApplication.PerformLayout();
            this.grpJCPerformance.ResumeLayout(false);
            this.grpJCPerformance.PerformLayout();
            this.grpJCDBSecurity.ResumeLayout(false);
            this.grpJCDBSecurity.PerformLayout();
            this.tpHDApi.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tpPrimaveraIntegration.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.gbPaths.ResumeLayout(false);
            this.gbPaths.PerformLayout();
            this.gbJava.ResumeLayout(false);
            this.gbJava.PerformLayout();
            this.tpSAPIntegration.ResumeLayout(false);
            this.tpSAPIntegration.PerformLayout();
            this.gbSapHdWebService.ResumeLayout(false);
            this.gbSapHdWebService.PerformLayout();
            this.gbSapHdServer.ResumeLayout(false);
            this.gbSapHdServer.PerformLayout();
            this.tpSupport.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.ResumeLayout(false);
        }

		/// <summary>
		/// This returns true for any state other than Stopped, including Paused and pending states.
		/// A missing service or an access error counts as not active.
		/// </summary>
		private bool IsServiceActive(string serviceName)
		{
			// Starts as false, so an empty service name returns false without touching the service
			// manager.
			bool serviceActive = false;

			if (!string.IsNullOrWhiteSpace(serviceName))
			{
				try
				{
					// The controller is disposed after the single status read.
					using (ServiceController service = new ServiceController(serviceName))
					{
						// For example, Running, Paused or StartPending all give true.
						serviceActive = (service.Status != ServiceControllerStatus.Stopped);
					}
				}
				catch
				{
				}
			}

			return serviceActive;
		}

		/// <summary>
		/// One handler serves OK, Cancel and all browse buttons, and it dispatches on the sender.
		/// </summary>
		private void HandleButtonClicked( object sender, System.EventArgs e )
		{
			// Cancel closes the form without saving anything.
			if ( sender == this.btnCancel )
			{
				Close();
			}
			else if ( sender == this.btnOK )
			{
				// The validation order is SAP timespan, network ports, API ports, custom Java memory,
				// role membership, then attachment path. The first failure returns and leaves the
				// dialog open with nothing saved.
				if(!ValidateSapHdServerSettings())
				{
					return;
				}

				if (!ValidateNetworkSettings())
				{
					return;
				}

				if (!ValidateApiSettings())
				{
					return;
				}

				// Custom memory is checked only when that service is installed and custom mode is
				// selected. Otherwise the box is ignored.
				if ((this.mPrimaConfig?.IsServiceInstalled ?? false) && this.rbCustom.Checked && !ValidateCustomMemoryValue())
				{
					return;
				}

				if (!ValidateSecurityFields())
				{
					return;
				}

				if (!ValidateAttachmentFields())
				{
					return;
				}

				// Files are moved before anything is saved. A cancelled or failed copy therefore
				// leaves both the config and the old folder as they were.
				if (!CopyAttachmentFiles())
				{
					return;
				}

                // The archive format combo must have a selection before any save begins.
                if (!ValidateJobArchiveFields())
                {
                    return;
                }

				// Shared settings are saved first. Each optional component is then saved only if
				// it is installed.
				SaveConfigXml();

                // Set when any installed service that is about to receive new settings is
                // currently active.
                bool restartNeeded = false;
				// Service state is read before that service's config is written. A running service
				// is flagged for a restart warning because it holds the old values.
				if ( (this.mPrimaConfig?.IsServiceInstalled ?? false) )
				{
                    // ServiceRegistryKeyName is passed as the service name to query.
                    if (IsServiceActive(mPrimaConfig?.ServiceRegistryKeyName))
                    {
                        restartNeeded = true;
                    }

					// Writes the JVM path, memory and instance name from the Primavera tab
					// controls.
					SavePrimaveraIntegrationConfigData();
				}

				// Job consolidation does not add to the restart check.
				if ( (this.mSharedConfig?.IsJobConsolidationInstalled ?? false) )
				{
					// Writes the warehouse, library sync, server, credential, path and job-count
					// controls into the singleton.
					SaveJobConsolidationConfigData();
				}

				if ( (this.mApiConfig?.IsServiceInstalled ?? false) )
				{
                    if (IsServiceActive(mApiConfig?.ServiceRegistryKeyName))
                    {
                        restartNeeded = true;
                    }

					// Writes the ports, with a blank value for each disabled protocol.
					SaveApiConfigData();
				}

                if((this.mIntegrationHdApiWebserviceConfig?.IsServiceInstalled ?? false) )
                {
                    if (IsServiceActive(mIntegrationHdApiWebserviceConfig?.ServiceRegistryKeyName))
                    {
                        restartNeeded = true;
                    }
                    // Web service fields are saved only when that service exists, matching how
                    // they were loaded.
                    SaveIntegrationHdApiWebserviceConfigData();
                }

                if((this.mIntegrationHdServerConfig?.IsServiceInstalled ?? false) )
                {
                    if (IsServiceActive(mIntegrationHdServerConfig?.ServiceRegistryKeyName))
                    {
                        restartNeeded = true;
                    }

                    // The server save also stores the integration checkbox shared by both SAP
                    // groups.
                    SaveIntegrationHdServerConfigData();
                }
				// When the dialog was started with arguments, the restart notice is suppressed so
				// scripted runs are not blocked by a message box.
				if ( !this.mHasArgs && restartNeeded )
                {
					MessageBox.Show( this, "Changes will not take effect until services are restarted.", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
				}

				// Close runs only after every save call has returned.
				Close();
			}
			else if ( sender == this.btnJCBrowseServer || sender == this.btnJCBrowseLocal )
			{
				// Both job-consolidation browse buttons share one prompt. The chosen folder is
				// normalised to backslashes with a trailing separator.
				string title = "Select the folder where HDExecute.mdf is located…";

				// A null result means the folder prompt was cancelled, and then neither box
				// changes.
				string path = Utility.PromptFolderPath( this, title );

				if( path != null )
				{
					if( sender == this.btnJCBrowseServer )
					{
						txtJCDatabasePathServer.Text = Utils.AdjustPath(path, SlashType.Back, true );
					}
					else if( sender == this.btnJCBrowseLocal )
					{
						txtJCDatabasePathLocal.Text = Utils.AdjustPath(path, SlashType.Back, true );
					}
				}
			}
			else if ( sender == this.btnFindPaths )
			{
				// Both boxes are overwritten with detected defaults, even when detection yields
				// nothing.
				txtJVMPath.Text = this.mPrimaConfig?.GetDefaultJVMPath();
				txtPISPath.Text = this.mPrimaConfig?.GetDefaultPrimaveraAPIPath();
			}
			else if ( sender == this.btnBrowseJava )
			{
				using ( OpenFileDialog dlg = new OpenFileDialog() )
				{
					dlg.CheckFileExists = true;
					dlg.CheckPathExists = true;
					// The file dialog opens in the Java folder under Program Files.
					dlg.InitialDirectory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles ), "Java" );
					dlg.AddExtension = false;
					// The JVM path names a library file, unlike the API path, which names a
					// folder.
					dlg.Filter = "DLLs|*.dll";
					dlg.Title = "Java Virtual Machine…";

					if ( dlg.ShowDialog() == DialogResult.OK )
					{
						txtJVMPath.Text = dlg.FileName;
					}
				}
			}
			else if ( sender == this.btnBrowsePrimaAPI )
			{
				// The current text is the fallback when the folder prompt is cancelled.
				string dir = txtPISPath.Text;
				string title = "Primavera Integration Api…";

				string path = Utility.PromptFolderPath( this, title );

				if ( path != null )
				{
					dir = path;
				}

				// A cancelled browse re-normalises the existing text instead of leaving it
				// untouched.
				dir = Utils.AdjustPath(dir, SlashType.Back, true );

				txtPISPath.Text = dir;
			}
			else if( sender == this.btnBrowseServerDataPath || sender == this.btnBrowseLocalDataPath )
			{
				// Data-path browse buttons share one localized title. The sender decides which box
				// receives the folder.
				string title = UIContent.OptionsDialogExBrowseDataPath;

				string path = Utility.PromptFolderPath( this, title );

				if( path != null )
				{
					if( sender == this.btnBrowseServerDataPath )
					{
						txtDatabaseServerDatabasesPath.Text = Utils.AdjustPath(path, SlashType.Back, true );
					}
					else if( sender == this.btnBrowseLocalDataPath )
					{
						txtLocalDatabasesPath.Text = Utils.AdjustPath(path, SlashType.Back, true );
					}
				}
			}
			else if( sender == this.btnBrowseServerLogPath || sender == this.btnBrowseLocalLogPath )
			{
				// Log-path browse buttons work like the data-path ones, with their own title and
				// boxes.
				string title = UIContent.OptionsDialogExBrowseLogPath;

				string path = Utility.PromptFolderPath( this, title );

				if( path != null )
				{
					if( sender == this.btnBrowseServerLogPath )
					{
						txtDatabaseServerDatabaseLogsPath.Text = Utils.AdjustPath(path, SlashType.Back, true );
					}
					else if( sender == this.btnBrowseLocalLogPath )
					{
						txtLocalDatabaseLogsPath.Text = Utils.AdjustPath(path, SlashType.Back, true );
					}
				}
			}
		}

		/// <summary>
		/// Null becomes an empty string. For example, "  srv " becomes "srv".
		/// </summary>
		private string TrimText(string text)
		{
			return text?.Trim() ?? string.Empty;
		}

		#region Primavera Integration
		/// <summary>
		/// Copies the tab's controls into mPrimaConfig and saves it. Only NotImplementedException
		/// is caught and returns false, so any other error propagates to the OK handler or to the
		/// /setmemory path in the constructor.
		/// </summary>
		private bool SavePrimaveraIntegrationConfigData()
		{
			try
			{
				this.mPrimaConfig.JVMPath = this.txtJVMPath.Text;
				this.mPrimaConfig.PrimaveraAPIPath = this.txtPISPath.Text;
				// The mode radio decides which control supplies the value. The custom text is
				// saved as typed.
				this.mPrimaConfig.JavaMemory = this.rbCustom.Checked ? this.txtCustomMemoryVal.Text : this.cbJavaMaxMem.Text;
				// The instance name is trimmed, while the two path boxes are saved as typed.
				this.mPrimaConfig.InstanceName = this.txtPrimaveraInstanceName.Text.Trim();

                // The jar paths always point at the tool's own startup folder, not at anything the
                // user entered.
                this.mPrimaConfig.JNBCore = System.IO.Path.Combine(mInstallPath, "jnbcore.jar");
                this.mPrimaConfig.BCEL = System.IO.Path.Combine(mInstallPath, "bcel-5.1-jnbridge.jar");

				// The config is saved only after every property has been assigned.
				this.mPrimaConfig.SaveConfig();

				return true;
			}
			catch ( NotImplementedException )
			{
			}

			return false;
		}
		#endregion

		#region JobConsolidationIntegration
		/// <summary>
		/// Writes every job consolidation control into the singleton and saves it. Only
		/// NotImplementedException is caught.
		/// </summary>
		private bool SaveJobConsolidationConfigData()
		{
			try
			{
				JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance.IsReportWarehouseEnabled = this.chkEnableReportWarehouse.Checked;
				SafeSaveJobConsolidationIsLibrarySyncEnabled();
				// With the separate-server option off, host and instance are cleared. On load, an
				// empty host is what unchecks that option.
				JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance.DatabaseHost = this.chkJCUseSeparateDatabaseServer.Checked ? TrimText(this.txtJCDBHost.Text) : string.Empty;
				JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance.DatabaseInstance = this.chkJCUseSeparateDatabaseServer.Checked ? TrimText(this.txtJCDBInstance.Text) : string.Empty;
				// Under Windows authentication the credentials are stored empty. On load, an empty
				// user re-selects Windows authentication.
				JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance.DatabaseUser = this.chkJCUseWindowsAuthentication.Checked ? string.Empty : TrimText(this.txtJCUserName.Text);
				JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance.DatabasePassword = this.chkJCUseWindowsAuthentication.Checked ? string.Empty : TrimText(this.txtJCPassword.Text);
				// Both database paths go through Utils.AdjustPath with the same arguments the
				// browse buttons use, so typed and browsed paths are stored in one form.
				JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance.DatabaseServerDatabasesPath = Utils.AdjustPath(this.txtJCDatabasePathServer.Text, SlashType.Back, true );
				JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance.LocalDatabasesPath = Utils.AdjustPath(this.txtJCDatabasePathLocal.Text, SlashType.Back, true );
				// The selected option text is parsed as the job count.
				JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance.MaxConcurrentJobs = Convert.ToInt32(this.cbJCMaxConcurrentJobs.SelectedItem.ToString());

				// Save runs after all properties are set, including the reflected library sync
				// value.
				JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance?.Save();

				return true;
			}
			catch ( NotImplementedException )
			{
			}

			return false;
		}

		/// <summary>
		/// Writes library sync through reflection when the property exists, mirroring
		/// SafeInitJobConsolidationIsLibrarySyncEnabled.
		/// </summary>
		private void SafeSaveJobConsolidationIsLibrarySyncEnabled()
		{
			// The value is written only when the running configuration type exposes the property,
			// matching the load side.
			var property = typeof(JobConsolidation.Server.Configuration.JobConsolidationConfiguration).GetProperty("IsLibrarySyncEnabled", BindingFlags.Instance | BindingFlags.Public);
			if (property != null)
			{
				property.SetValue(JobConsolidation.Server.Configuration.JobConsolidationConfiguration.Instance, this.chkIsLibrarySyncEnabled.Checked, null);
			}
		}
		#endregion

        #region HdApiWebserviceIntegration
        /// <summary>
        /// Copies the web-service group's boxes into its config and saves. NotImplementedException
        /// returns false.
        /// </summary>
        private bool SaveIntegrationHdApiWebserviceConfigData()
        {
            try
            {
				// Additional configuration is applied before this service's fields are set. For
				// the server config below, it runs after saving instead.
				mIntegrationHdApiWebserviceConfig.AdditionalConfigurations();
                mIntegrationHdApiWebserviceConfig.SapUser = this.txtSapUserWebService.Text ;
                mIntegrationHdApiWebserviceConfig.SapPassword =  this.txtSapPasswordWebService.Text;
                mIntegrationHdApiWebserviceConfig.SapLogMessageUrl = this.txtSapEccLogMessageUrlWebService.Text ;
                mIntegrationHdApiWebserviceConfig.SapLogDisplayUrl = this.txtSapEccLogDisplayUrlWebService.Text;
                mIntegrationHdApiWebserviceConfig.SapAsyncUrl = this.txtSapPiAsyncUrlWebService.Text;
                mIntegrationHdApiWebserviceConfig.SapSyncUrl = this.txtSapPiSyncUrlWebService.Text;
                mIntegrationHdApiWebserviceConfig.SaveConfig();
                return true;
            }
            catch (NotImplementedException)
            {
            }
            return false;
        }

        /// <summary>
        /// Copies the SAP server group's boxes and the shared checkbox into the server config,
        /// saves, and then applies additional configuration.
        /// </summary>
        private bool SaveIntegrationHdServerConfigData()
        {
            try
            {
                // This checkbox serves both SAP groups, but its value is stored only in the server
                // config.
                mIntegrationHdServerConfig.SapIntegrationEnabled = this.chkEnableSapIntegration.Checked;
                mIntegrationHdServerConfig.SapUser = this.txtSapUserHdServer.Text;
                mIntegrationHdServerConfig.SapPassword = this.txtSapPasswordHdServer.Text;
                mIntegrationHdServerConfig.SapLogMessageUrl = this.txtSapEccLogMessageUrlHdServer.Text;
                mIntegrationHdServerConfig.SapLogDisplayUrl = this.txtSapEccLogDisplayUrlHdServer.Text;
                // This runs after ValidateSapHdServerSettings on OK, which guarantees an integer
                // from 1 to 1440 here.
                mIntegrationHdServerConfig.SapScheduleTimespanInMinutes = Convert.ToInt32(this.txtSapSchedulerWakeTimespan.Text);
                // Saving comes before AdditionalConfigurations here, the reverse of the
                // web-service save.
                mIntegrationHdServerConfig.SaveConfig();
                mIntegrationHdServerConfig?.AdditionalConfigurations();
                return true;
            }
            catch (NotImplementedException)
            {
            }
            return false;
        }
        #endregion

		#region ApiIntegration
		/// <summary>
		/// Stores a port only when its protocol is ticked. A blank port is what InitHDApiConfigData
		/// reads back as disabled.
		/// </summary>
		private bool SaveApiConfigData()
		{
			try
			{
				this.mApiConfig.HttpPort = this.chkEnableHttp.Checked ? this.txtHttpPort.Text : string.Empty;
				this.mApiConfig.TcpPort = this.chkEnableTcp.Checked ? this.txtTcpPort.Text : string.Empty;
				this.mApiConfig.SaveConfig();

				return true;
			}
			catch ( NotImplementedException )
			{
			}

			return false;
		}
		#endregion
        /// <summary>
        /// Checks the scheduler minutes and shows at most one message. It returns true without
        /// looking at the box when the server service is absent.
        /// </summary>
        private bool ValidateSapHdServerSettings()
        {
			// When the SAP server service is absent, the timespan box is ignored entirely.
			if(!(this.mIntegrationHdServerConfig?.IsServiceInstalled ?? false))
			{
				return true;
			}

			// The message and the result are kept apart so the finally block can show the message
			// once for whichever path failed.
			string ValidationError = string.Empty;
            bool Validated = true;

            try
            {
                // The value must be a whole number of minutes from 1 to 1440, which is one day.
                // Example: "90" passes, "0" and "1441" fail, and "1.5" fails as not an integer.
                int currentTimeSpan = Convert.ToInt32(txtSapSchedulerWakeTimespan.Text);
                int maxTimeSpan = 1440;

                // The bound is inclusive at both ends, so 1 and 1440 pass.
                if ((currentTimeSpan < 1) || (currentTimeSpan > maxTimeSpan))
                {
                    ValidationError = "Scheduler Timespan Error: Entered value must be between 1 and " + 1440 + " minute(s)";
                    Validated = false;
                }
            }
            catch (System.FormatException)
            {
                ValidationError = "Scheduler Timespan Error: Entered value is not a Integer";
                Validated = false;
            }
            catch (System.OverflowException)
            {
                // A number too large for Int32, such as "99999999999", ends up here.
                // ValidationError stays empty, so the finally block shows nothing.
                Validated = false;
            }
            finally
            {
                // The finally block runs after either catch or the range check, so every failure
                // with text is reported here.
                if (string.IsNullOrWhiteSpace(ValidationError) == false)
                {
                    MessageBox.Show(ValidationError);
                }
            }
                return Validated;
        }

		#region Validation

		#region ApiIntegration
		/// <summary>
		/// Collects both port failures into one message so the user sees them together, and returns
		/// false if either fails.
		/// </summary>
		private bool ValidateApiSettings()
		{
			bool ok = true;
			string message = string.Empty;

			if ( this.mApiConfig?.IsServiceInstalled != true )
			{
				return true;
			}

			// A port is checked only while its enable checkbox is Enabled, not Checked. The value
			// is only checked for being numeric; no range is applied here.
			if ( this.chkEnableTcp.Enabled && !int.TryParse( this.txtTcpPort.Text, out int value) )
			{
				// Each failure adds its own line, so both problems appear in one message box.
				message += Environment.NewLine + "TCP port must be numeric";
				ok = false;
			}

			if ( this.chkEnableHttp.Enabled && !int.TryParse( this.txtHttpPort.Text, out value) )
			{
				message += Environment.NewLine + "HTTP port must be numeric";
				ok = false;
			}

			// The message box appears only when at least one port failed.
			if ( !string.IsNullOrEmpty( message ) )
			{
				MessageBox.Show( message );
			}

			return ok;
		}
		#endregion

		#endregion

		/// <summary>
		/// Copies the network, database, role, interval, support, attachment, archive and
		/// spreadsheet controls into mSharedConfig and saves it. Only NotImplementedException is
		/// caught.
		/// </summary>
		private void SaveConfigXml()
		{
			try
			{
				// Server and port text is stored as typed, without trimming.
				this.mSharedConfig.HDServer = this.txtHDServerName.Text;
				this.mSharedConfig.HDServerPortNumber = this.txtHDServerPortNumber.Text;
				this.mSharedConfig.LicenseServer = this.txtLicServerName.Text;
				this.mSharedConfig.LicenseServerPortNumber = this.txtLicServerPortNumber.Text;
				this.mSharedConfig.DBHost = this.txtDatabaseHost.Text;
                // The Windows service name is derived from the instance. A blank instance gives
                // "mssqlserver", and instance "EST" gives "mssql$EST". Whitespace is not trimmed
                // first.
                this.mSharedConfig.DBServiceName = this.txtDatabaseInstance.Text == string.Empty ? "mssqlserver" : "mssql$" + this.txtDatabaseInstance.Text;
                this.mSharedConfig.DBInstanceName = this.txtDatabaseInstance.Text;
                // With Windows authentication, both credentials are saved as empty. On load, an
                // empty user is what selects Windows authentication again.
                this.mSharedConfig.DBPassword = this.chkUseWindowsAuthentication.Checked ? "" : this.txtPassword.Text;
                this.mSharedConfig.DBUser = this.chkUseWindowsAuthentication.Checked ? "" : this.txtUserName.Text;
				this.mSharedConfig.DatabaseServerDatabasesPath = this.txtDatabaseServerDatabasesPath.Text;
                this.mSharedConfig.LocalDatabasesPath = this.txtLocalDatabasesPath.Text;
				this.mSharedConfig.DatabaseServerDatabaseLogsPath = this.txtDatabaseServerDatabaseLogsPath.Text;
				this.mSharedConfig.LocalDatabaseLogsPath = this.txtLocalDatabaseLogsPath.Text;
				// Role groups are stored as the box text, the ";"-joined names, not as the
				// resolved entries in mSecurityGroups.
				this.mSharedConfig.UsersGroup = this.securityRolesControl.txtUsersGroup.Text;
				this.mSharedConfig.JobDeletersGroup = this.securityRolesControl.txtJobDeletersGroup.Text;
				this.mSharedConfig.AdminsGroup = this.securityRolesControl.txtAdminsGroup.Text;
				this.mSharedConfig.UseRoles = this.securityRolesControl.chkUseRoles.Checked;
				// The spinner's decimal value is cast to int minutes.
				this.mSharedConfig.ForceSaveIntervalMinutes = (int)nudForceSaveInterval.Value;
				this.mSharedConfig.CustomSupportPhoneNumber = this.txtCustomSupportPhone.Text;

				this.mSharedConfig.AttachmentsEnabled = this.rbAttachmentsEnabled.Checked;
				// The attachment path is saved even in link-only mode, so switching back later
				// keeps the last folder.
				this.mSharedConfig.AttachmentsPath = GetText(this.txtAttachmentsPath);

                // These indexes follow the Add order in InitJobArchiveConfigData: 0 is Bacpac and
                // 1 is Mdf. Reordering those Adds requires changing this switch too.
                switch (this.cbDefaultArchiveFormat.SelectedIndex)
                {
                    case 0:
                    default:
                        this.mSharedConfig.DefaultArchiveFormat = JobArchiveType.Bacpac;
                        break;
                    case 1:
                        this.mSharedConfig.DefaultArchiveFormat = JobArchiveType.Mdf;
                        break;
                }

                // These indexes follow the Add order in InitSpreadsheetConfigData: 0 is Excel and
                // 1 is the built-in spreadsheet. Anything unselected saves as Excel.
                switch (this.cbSpreadsheetApplication.SelectedIndex)
                {
                    case 0:
                    default:
                        this.mSharedConfig.SpreadsheetApplication = SpreadsheetApplication.Excel;
                        break;
                    case 1:
                        this.mSharedConfig.SpreadsheetApplication = SpreadsheetApplication.Spreadsheet;
                        break;
                }

				// One Save writes every shared field assigned above.
				this.mSharedConfig.Save();
			}
			catch ( NotImplementedException )
			{
			}
		}

		/// <summary>
		/// Serves both authentication checkboxes. Any sender other than the job consolidation one
		/// is treated as the main database checkbox.
		/// </summary>
		private void HandleUseWinAuthenticationCheckedChanged(object sender, EventArgs e)
		{
			if (sender == this.chkJCUseWindowsAuthentication)
			{
				this.txtJCUserName.Enabled = this.txtJCPassword.Enabled = !this.chkJCUseWindowsAuthentication.Checked;
			}
			else
			{
				this.txtUserName.Enabled = this.txtPassword.Enabled = !this.chkUseWindowsAuthentication.Checked;
			}
		}
		
		private string GetJVMPath()
		{
            // A blank stored path falls back to the detected default. The message only warns and
            // the path is still returned.
            string JVMPath = string.IsNullOrWhiteSpace(mPrimaConfig?.JVMPath) ? mPrimaConfig?.GetDefaultJVMPath()  : mPrimaConfig?.JVMPath;
			// The JVM path names a file, so File.Exists is used, while GetPrimaAPIPath checks a
			// folder.
			if ( string.IsNullOrWhiteSpace( JVMPath ) || !System.IO.File.Exists( JVMPath ) )
			{
				MessageBox.Show( "A supported Java Runtime Environment could not be located on this machine." );
			}
			return JVMPath;
		}

		/// <summary>
		/// Works like GetJVMPath, but for the API folder: it falls back to the default when blank
		/// and warns when the folder is missing.
		/// </summary>
		private string GetPrimaAPIPath()
		{
			string PrimaAPIPath = string.IsNullOrWhiteSpace(mPrimaConfig?.PrimaveraAPIPath) ? mPrimaConfig?.GetDefaultPrimaveraAPIPath() : mPrimaConfig?.PrimaveraAPIPath;
			if ( string.IsNullOrWhiteSpace( PrimaAPIPath ) || !System.IO.Directory.Exists( PrimaAPIPath ) )
			{
				MessageBox.Show( "A supported Primavera installation could not be located on this machine." );
			}
			return PrimaAPIPath;
		}

		/// <summary>
		/// Keeps exactly one memory input enabled, depending on which radio button is checked.
		/// </summary>
		private void ToggleMemoryChoice(object sender, System.EventArgs e)
		{
			this.txtCustomMemoryVal.Enabled = this.rbCustom.Checked;
			this.cbJavaMaxMem.Enabled = this.rbPredefined.Checked;
		}

		/// <summary>
		/// Runs the lenient check, which allows a blank box.
		/// </summary>
		private void txtCustomMemoryVal_Leave(object sender, System.EventArgs e)
		{
			// On leaving the box, a blank value is allowed. An invalid value is cleared and focus
			// returns to the box.
			if (!ValidateCustomMemoryValue(true))
			{
				this.txtCustomMemoryVal.Focus();
				this.txtCustomMemoryVal.Text = "";
			}
		}

		/// <summary>
		/// Strict form used by OK: a blank value fails.
		/// </summary>
		private bool ValidateCustomMemoryValue()
		{
			return ValidateCustomMemoryValue(false);
		}

		private bool ValidateCustomMemoryValue(bool allowBlank)
		{
			bool ok = true;
			// For example, "32" and "5000" fail, while "64", "1024" and "4096" pass.
			string val = this.txtCustomMemoryVal.Text;
			if (allowBlank == false)
			{
				// The accepted range is 64 to 4096 inclusive, even though the message says
				// "greater than" and "less than".
				if (val == string.Empty || IsNumeric(val) == false || Convert.ToInt32(val) < 64 || Convert.ToInt32(val) > 4096)
				{
					MessageBox.Show("The value for Java Maximum Memory Custom Value must fit these conditions:" + Environment.NewLine + Environment.NewLine + " - The value may not be blank." + Environment.NewLine + Environment.NewLine + " - The value must be numeric." + Environment.NewLine + Environment.NewLine + " - The value must be greater than 64 and less than 4096." ,"Attention");
					this.txtCustomMemoryVal.Focus();
					this.txtCustomMemoryVal.SelectAll();
					ok = false;
				}
			}
			else if (val != string.Empty)
			{
				// In lenient mode a blank box skips all checks. Only non-blank text is tested for
				// number and range.
				if (IsNumeric(val) == false || Convert.ToInt32(val) < 64 || Convert.ToInt32(val) > 4096)
				{
					MessageBox.Show("The value for Java Maximum Memory Custom Value must fit these conditions:" + Environment.NewLine + Environment.NewLine + " - The value must be numeric." + Environment.NewLine + Environment.NewLine + " - The value must be greater than 64 and less than 4096.", "Attention");
					ok = false;
				}
			}
			return ok;
		}

		/// <summary>
		/// Returns true when Convert.ToInt32 accepts the value. For example, "12" passes, while
		/// "1.5" and "" fail.
		/// </summary>
		private bool IsNumeric(object val)
		{
			bool ok = false;
			try
			{
				// Anything Convert.ToInt32 rejects counts as not numeric, including values outside
				// the Int32 range.
				Convert.ToInt32(val);
				ok = true;
			}
			catch
			{}
			return ok;
		}


		/// <summary>
		/// Each of these three handlers forwards its role's text box to BrowseActiveDirectory.
		/// </summary>
		private void HandleBrowseUsers(object sender, System.EventArgs e)
		{
			this.BrowseActiveDirectory(this.securityRolesControl.txtUsersGroup);
		}

		private void HandleBrowseAdministrators(object sender, System.EventArgs e)
		{
			this.BrowseActiveDirectory(this.securityRolesControl.txtAdminsGroup);
		}

		private void HandleBrowseDeleters(object sender, System.EventArgs e)
		{
			this.BrowseActiveDirectory(this.securityRolesControl.txtJobDeletersGroup);
		}

		/// <summary>
		/// Adds the groups picked in the directory dialog to the groups already held for this box,
		/// then rewrites the box and the map.
		/// </summary>
		private void BrowseActiveDirectory(TextBox groupTextBox)
		{
			// Get the entries from Active Directory
			DirectoryEntryInfo[] selectedEntries = null;

			try
			{
				// A failure to open the picker is shown, and selectedEntries stays null, which
				// ends the method below.
				selectedEntries = ActiveDirectoryUtility.PromptForDirectoryObjects(this, true, true, false);
			}
			catch ( Exception ex )
			{
				ErrorHandler.Instance.ShowError( ex.Message );
			}

			// Cancelling the picker or choosing nothing leaves both the box and the map unchanged.
			if ( selectedEntries == null || selectedEntries.Length == 0 )
			{
				return;
			}

			// Get the existing list of entries
			DirectoryEntryInfo[] currentEntries = null;

			try
			{
				// Entries already chosen are merged with the new picks. If the box was typed
				// instead of browsed, the typed names are looked up first so they are not lost.
				if ( !this.mSecurityGroups.TryGetValue( groupTextBox, out currentEntries ) || currentEntries == null )
				{
					// Typed text has no cached entries, so it is resolved to keep those groups in
					// the merge.
					currentEntries = ActiveDirectoryUtility.CheckIfGroupExists( groupTextBox.Text );
				}
			}
			catch
			{
				// ignore, this a courtesy to determine which entries to select as default
			}

			List<DirectoryEntryInfo> entries = new List<DirectoryEntryInfo>();

			if ( currentEntries != null )
			{
				// Existing entries come first, so the merged text keeps the earlier order and adds
				// new picks at the end.
				entries.AddRange( currentEntries );
			}

			foreach ( DirectoryEntryInfo selectedEntry in selectedEntries )
			{
				// Duplicates are detected by SID, not by name, so the same group picked twice
				// appears once.
				DirectoryEntryInfo entry = entries.Find( delegate(DirectoryEntryInfo info) { return info.ObjectSID == selectedEntry.ObjectSID; } );

				if ( entry == null )
				{
					entries.Add( selectedEntry );
				}
			}

			// Update the entries
			DirectoryEntryInfo[] updatedEntries = entries.ToArray();

			// Setting Text first matters. Its TextChanged handler drops the map key, and only the
			// assignment on the next line stores the merged entries.
			groupTextBox.Text = GetEntryNames( updatedEntries );
			this.mSecurityGroups[ groupTextBox ] = updatedEntries;
		}
		/// <summary>
		/// Enables or disables the role controls and, when roles are turned on, demands directory
		/// authentication.
		/// </summary>
		private void chkUseRoles_CheckedChanged(object sender, EventArgs e)
		{
			bool check = this.securityRolesControl.chkUseRoles.Checked;

			// Role controls follow the checkbox first. If authentication then fails, unchecking
			// fires this handler again and disables them.
			this.securityRolesControl.SetRoleSelectionEnabled( this, check );

			if ( check )
			{
				if ( !Authenticate() )
				{
					// Unchecking re-enters this handler with check false, which disables the role
					// controls and does not prompt again.
					this.securityRolesControl.chkUseRoles.Checked = false;
				}
			}
		}

		/// <summary>
		/// Runs when a role box loses focus.
		/// </summary>
		private void HandleSecurityGroupValidating( object sender, CancelEventArgs args )
		{
			TextBox textBox = (TextBox)sender;

			// A key that is still present means the text came from the browse picker or an earlier
			// lookup, so no directory query is needed.
			if ( !mSecurityGroups.ContainsKey( textBox ) )
			{
				// ValidateSecurityGroup may set Cancel, which keeps focus in the box until its
				// text resolves.
				ValidateSecurityGroup( textBox, args );
			}
		}

		/// <summary>
		/// Any edit drops the cached directory entries for that box. The next Validating pass then
		/// resolves the typed names again.
		/// </summary>
		private void HandleSecurityGroupTextChanged(object sender, EventArgs e)
		{
			// After this the box has no key, so HandleSecurityGroupValidating will resolve it when
			// focus leaves.
			this.mSecurityGroups.Remove((TextBox)sender);
		}

		/// <summary>
		/// Resolves typed group names against the directory and rewrites the box with the names
		/// found.
		/// </summary>
		private void ValidateSecurityGroup( TextBox textBox, CancelEventArgs args )
		{
			//  This method is a courtesy to determine group name when users directly type in the groups text box.

			args.Cancel = true;

			// The text is trimmed before lookup.
			string name = GetText( textBox );

			try
			{
				using ( new WaitCursor() )
				{
					DirectoryEntryInfo[] infos = ActiveDirectoryUtility.CheckIfGroupExists( name );

					// The box is rewritten with the names the directory returned, separated by
					// ";". This TextChanged removes the key, and the next line adds it back.
					textBox.Text = GetEntryNames( infos );
					// The directory result is cached here so later role checks use it without
					// another query.
					this.mSecurityGroups[ textBox ] = infos;

					args.Cancel = false;
				}
			}
			catch ( Exception ex )
			{
				ErrorHandler.Instance.ShowError( ex.Message );
			}
		}

		/// <summary>
		/// Joins the entry names with ";" in array order.
		/// </summary>
		private string GetEntryNames( DirectoryEntryInfo[] entries )
		{
			List<string> names = new List<string>();

			if ( entries != null )
			{
				foreach ( DirectoryEntryInfo entryInfo in entries )
				{
					names.Add( entryInfo.Name );
				}
			}

			// For example, entries "Estimators" and "Admins" become "Estimators;Admins". Null
			// input gives an empty string.
			return string.Join( ";", names.ToArray() );
		}

		/// <summary>
		/// Returns true only when a non-local directory identity is available, either the current
		/// one or one supplied through the login prompt.
		/// </summary>
		private bool Authenticate()
		{
			bool enabled = false;

			try
			{
				// The argument true asks for a prompt only when the current user is unknown or
				// local.
				DirectoryEntryInfo info = this.ImitateBOFAuthenticate( true );

				// A local account cannot be checked against directory groups, so roles cannot be
				// enabled from one.
				if ( info == null || info.IsLocalAccount )
				{
					// The exception routes this message through the same catch, which shows it and
					// leaves the result false.
					throw new ApplicationException( "Enabling Role-based security policies requires authentication by the security provider." );
				}

				enabled = true;
			}
			catch ( Exception ex )
			{
				ErrorHandler.Instance.ShowError( ex.Message );
			}

			return enabled;
		}

		/// <summary>
		/// Returns the current directory user, or the user signed in through the login prompt.
		/// </summary>
		private DirectoryEntryInfo ImitateBOFAuthenticate( bool promptLocalUsersOnly )
		{
			DirectoryEntryInfo info = DirectoryEntryInfo.GetCurrentUser();

			// The login prompt appears only when the current user is unknown or local, or when the
			// caller asks for it regardless. The loop repeats until a login succeeds or the prompt
			// is dismissed.
			if ( info == null || info.IsLocalAccount || !promptLocalUsersOnly )
			{
				string domain, userName, password;

				// If the prompt is dismissed, info keeps what GetCurrentUser returned, which may
				// be null or local. Authenticate then rejects it.
				while ( ActiveDirectoryLoginForm.ShowLoginPrompt( this, out domain, out userName, out password ) )
				{
					try 
					{
						// A failed login shows its error, and the loop prompts again.
						info = DirectoryEntryInfo.SetCurrentUser( domain, userName, password );

						if ( info == null )
						{
							throw new ApplicationException( "Authentication failed." );
						}

						break;
					}
					catch ( Exception ex )
					{
						ErrorHandler.Instance.ShowError( ex.Message );
					}
				}
			}

			return info;
		}

		/// <summary>
		/// Fails only when a server name is given and both name and port match the license
		/// server's, ignoring case and surrounding spaces. For example, "srv":"1234" and
		/// "SRV":"1234" fail, while a blank server name always passes.
		/// </summary>
		private bool ValidateNetworkSettings()
		{
			// Validate that the server and licensing port numbers are not the same
			if ( !string.IsNullOrWhiteSpace( this.GetText( this.txtHDServerName ) ) && string.Compare( this.GetText( this.txtHDServerPortNumber ), this.GetText( this.txtLicServerPortNumber ), true ) == 0 && string.Compare(this.GetText( this.txtHDServerName ), this.GetText( this.txtLicServerName ), true ) == 0 )
			{
				ErrorHandler.Instance.ShowError( "The Estimate Server Port and License Server Port cannot be the same." );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Role membership is checked only while roles are on. Each cached role is checked, and the
		/// first failing role stops the loop and shows its own message.
		/// </summary>
		private bool ValidateSecurityFields()
		{
			if ( !this.securityRolesControl.chkUseRoles.Checked )
			{
				return true;
			}

			// Every role with resolved groups must include the current user. This stops an
			// administrator from saving a role set that would lock them out. Roles left null or
			// empty pass.
			foreach ( DirectoryEntryInfo[] entries in this.mSecurityGroups.Values )
			{
				if ( !CheckSecurityGroupMembership( entries ) )
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns true for null or empty entries. Otherwise the current user must belong to at
		/// least one of them, and a failure names them all, for example "groups 'A;B'".
		/// </summary>
		private bool CheckSecurityGroupMembership( DirectoryEntryInfo[] entries )
		{
			bool result = true;

			if ( entries != null && entries.Length != 0 )
			{
				result = false;

				foreach ( DirectoryEntryInfo entry in entries )
				{
					// Membership in any one of the role's groups is enough.
					if ( DirectoryEntryInfo.IsCurrentUserMemberOf( entry.ObjectSID ) )
					{
						result = true;
						break;
					}
				}

				if ( !result )
				{
					string title = "Security Roles Error";
					string message = string.Format( "You are not a member of the group{0} '{1}'. You must be a member of at least one of the groups specified for each role.", entries.Length == 1 ? string.Empty : "s", GetEntryNames( entries ) );

					ErrorHandler.Instance.ShowError( title, message );
				}
			}

			return result;
		}

		/// <summary>
		/// Trimmed text of the box, with an empty string for null.
		/// </summary>
		private string GetText( TextBox textBox )
		{
			return TrimText(textBox.Text);
		}
		#region API 


		/// <summary>
		/// Resets the port texts for both protocols.
		/// </summary>
		private void btnAPIRestore_Click(object sender, EventArgs e)
		{
			// Restore re-enables both checkboxes and resets both texts to the defaults. It does
			// not tick either checkbox.
			this.chkEnableHttp.Enabled = true;
			this.chkEnableTcp.Enabled = true;
			this.txtHttpPort.Text = HDAPIConfig.DefaultHttpPort ?? string.Empty;
			this.txtTcpPort.Text = HDAPIConfig.DefaultTcpPort ?? string.Empty;
		}
		#endregion

		#region Attachments
		/// <summary>
		/// Lets the user choose the attachment folder, starting from the current path.
		/// </summary>
		private void HandleBrowseAttachmentsPath(object sender, EventArgs e)
		{
			if (this.txtAttachmentsPath.Enabled)
			{
				// Browsing is ignored while in link-only mode. A cancelled browse keeps the
				// current text and still adds the trailing separator.
				string path = Utility.PromptFolderPath(this, null, GetText(this.txtAttachmentsPath));

				if (path != null)
				{
					this.txtAttachmentsPath.Text = path;
				}

				if (!string.IsNullOrWhiteSpace(this.txtAttachmentsPath.Text) && !this.txtAttachmentsPath.Text.EndsWith(string.Format("{0}", Path.DirectorySeparatorChar)))
				{
					this.txtAttachmentsPath.Text += Path.DirectorySeparatorChar;
				}
			}
		}

		/// <summary>
		/// Attached to Click, so either radio button refreshes both the path box and its browse
		/// button.
		/// </summary>
		private void HandleAttachmentsEnabledChanged(object sender, EventArgs e)
		{
			this.txtAttachmentsPath.Enabled = this.rbAttachmentsEnabled.Checked;
			this.btnBrowseAttachments.Enabled = this.rbAttachmentsEnabled.Checked;
		}

		/// <summary>
		/// Reports whether a folder is reachable as a network share: a UNC path, or a path that the
		/// share lookup names on this machine.
		/// </summary>
		private bool DirectoryIsShared(DirectoryInfo dinfo)
		{
			// Any UNC path is treated as shared without querying the server.
			if (dinfo.FullName.StartsWith(@"\\"))
			{
				return true;
			}

			string path = dinfo.FullName;

			// A mapped network drive is translated to its UNC path first, so the share lookup
			// below is asked about the real location. If translation fails, the drive-letter path
			// is looked up instead.
			if (NetApiWrapper.IsNetworkDrive(dinfo.Root.FullName))
			{
				string uncPath = NetApiWrapper.GetUncPath(dinfo.FullName);
				if (!string.IsNullOrWhiteSpace(uncPath))
				{
					path = uncPath;
				}
			}

			try
			{
				// Any error from the share lookup is swallowed and the folder is reported as not
				// shared.
				if (!string.IsNullOrWhiteSpace(NetApiWrapper.GetShareName(Environment.MachineName, path)))
				{
					return true;
				}
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Reacts after the attachment path box loses focus. Validated cannot cancel, so these
		/// checks only inform or restore the text.
		/// </summary>
		private void HandleAttachmentsPathValidated(object sender, EventArgs e)
		{
			// Surrounding quotes, as left by pasted paths, are stripped before checking. A blank
			// entry restores the stored path rather than leaving the box empty.
			string path = GetText(this.txtAttachmentsPath).Trim('"');

			if (string.IsNullOrWhiteSpace(path))
			{
				Utility.MessageBoxShow(UIContent.OptionsDialogExValidateAttachmentPathNotBlank);

				// The restored text comes from mSharedConfig and gets the trailing separator, like
				// the value set on load.
				this.txtAttachmentsPath.Text = this.mSharedConfig?.AttachmentsPath;

				if (!string.IsNullOrWhiteSpace(this.txtAttachmentsPath.Text) && !this.txtAttachmentsPath.Text.EndsWith(string.Format("{0}", Path.DirectorySeparatorChar)))
				{
					this.txtAttachmentsPath.Text += Path.DirectorySeparatorChar;
				}
			}
			else if (!DirectoryIsShared(new DirectoryInfo(path)))
			{
				Utility.MessageBoxShow(string.Format(UIContent.OptionsDialogExValidateAttachmentPathNotShared, Tokens.Components.ProductNameEstimate));
			}
		}

		/// <summary>
		/// In link-only mode the path is not checked at all.
		/// </summary>
		private bool ValidateAttachmentFields()
		{
			return !this.rbAttachmentsEnabled.Checked || ValidateAttachmentsPath();
		}

		/// <summary>
		/// Checks the enabled attachment path and rewrites the box with its network form when it
		/// passes.
		/// </summary>
		private bool ValidateAttachmentsPath()
		{
			string notSharedMessage = string.Format(UIContent.OptionsDialogExValidateAttachmentPathNotShared, Tokens.Components.ProductNameEstimate);
			string path = GetText(this.txtAttachmentsPath);

			// A blank path fails without a message. The Validated handler has already reported
			// blank input and restored the saved path.
			if (string.IsNullOrWhiteSpace(path))
			{
				return false;
			}

			// A missing folder is reported with the not-shared message.
			if (!Directory.Exists(path))
			{
				Utility.MessageBoxShow(notSharedMessage);
				return false;
			}

			if (!Path.IsPathRooted(path))
			{
				Utility.MessageBoxShow(UIContent.OptionsDialogExValidateAttachmentPathNotQualified);
				return false;
			}

			// Each refusal here compares the whole path ignoring case. A subfolder of the install
			// or database folder is therefore not caught by these checks.
			if (path.Equals(AppConfiguration.Instance.InstallPath, StringComparison.InvariantCultureIgnoreCase))
			{
				Utility.MessageBoxShow(string.Format(UIContent.OptionsDialogExValidateAttachmentPathNotInstall, Tokens.Components.ProductNameEstimate));
				return false;
			}

			if (path.Equals(AppConfiguration.Instance.LocalDatabasesPath, StringComparison.InvariantCultureIgnoreCase))
			{
				Utility.MessageBoxShow(string.Format(UIContent.OptionsDialogExValidateAttachmentPathNotDatabase, Tokens.Components.ProductNameEstimate));
				return false;
			}

			if (path.Equals(AppConfiguration.Instance.LocalDatabaseLogsPath, StringComparison.InvariantCultureIgnoreCase))
			{
				Utility.MessageBoxShow(string.Format(UIContent.OptionsDialogExValidateAttachmentPathNotLog, Tokens.Components.ProductNameEstimate));
				return false;
			}

			// A local path is rewritten to the UNC path of its mapped drive, so the saved value is
			// reachable from other machines. A local, unmapped folder must itself be shared, or
			// the save is refused.
			if (!path.StartsWith(@"\\"))
			{
				// For a mapped drive the UNC path is required. If the lookup returns none, the
				// save is refused.
				if (NetApiWrapper.IsNetworkDrive(Directory.GetDirectoryRoot(path)))
				{
					string uncPath = NetApiWrapper.GetUncPath(path);
					if (!string.IsNullOrEmpty(uncPath))
					{
						path = uncPath;
					}
					else
					{
						Utility.MessageBoxShow(string.Format(UIContent.OptionsDialogExValidateAttachmentPathNotUNC, path));
						return false;
					}
				}
				else
				{
					string shareName = null;
					try
					{
						// Lookup errors leave shareName null, which is treated as not shared.
						shareName = NetApiWrapper.GetShareName(Environment.MachineName, path);
					}
					catch
					{
					}

					if (string.IsNullOrEmpty(shareName))
					{
						Utility.MessageBoxShow(notSharedMessage);
						return false;
					}
				}
			}

			// The text box is rewritten with the resolved path and a trailing separator.
			// CopyAttachmentFiles reads it back after this method runs, so this validation must
			// run before the copy step.
			this.txtAttachmentsPath.Text = path;

			if (!string.IsNullOrWhiteSpace(this.txtAttachmentsPath.Text) && !this.txtAttachmentsPath.Text.EndsWith(string.Format("{0}", Path.DirectorySeparatorChar)))
			{
				this.txtAttachmentsPath.Text += Path.DirectorySeparatorChar;
			}

			return true;
		}

		/// <summary>
		/// Decides whether moving to newPath means files must be copied from oldPath.
		/// </summary>
		private bool CheckIfNeedToCopyAttachments(string oldPath, string newPath)
		{
			// A copy is only considered when the old path is a rooted folder that still exists on
			// this machine.
			bool needToCopy = !string.IsNullOrEmpty(oldPath) && Path.IsPathRooted(oldPath) && Directory.Exists(oldPath);

			if (needToCopy)
			{
				// The old path is turned into a UNC form so it can be compared with the new path.
				// That new path was already converted to UNC by ValidateAttachmentsPath. If
				// neither mapping gives a share name, the raw old path is compared instead.
				string uncPath = NetApiWrapper.GetUncPath(oldPath);
				if (string.IsNullOrEmpty(uncPath))
				{
					try
					{
						// This builds "\\" + machine + share name, for example
						// "\\HOST\Attachments" when oldPath is a local shared folder.
						uncPath = @"\\" + Path.Combine(Environment.MachineName, NetApiWrapper.GetShareName(Environment.MachineName, oldPath));
					}
					catch
					{
						uncPath = oldPath;
					}
				}

				// The comparison ignores case. Any difference, including a trailing separator
				// present on one side only, counts as a move.
				needToCopy = string.Compare(uncPath, newPath, true) != 0;
			}

			return needToCopy;
		}

		/// <summary>
		/// Decides whether the attachment location changed and, if so, hands off to the copying
		/// overload.
		/// </summary>
		private bool CopyAttachmentFiles()
		{
			// The old path comes from AppConfiguration.Instance, not from mSharedConfig, so it is
			// whatever the running application currently uses.
			string oldPath = AppConfiguration.Instance.AttachmentsPath;
			string newPath = GetText(this.txtAttachmentsPath);

			// Nothing is copied when the path text is unchanged, when attachments are in link-only
			// mode, or when the old folder resolves to the same location as the new one. Any of
			// these lets the OK sequence continue.
			if (oldPath == newPath || !this.rbAttachmentsEnabled.Checked || !CheckIfNeedToCopyAttachments(oldPath, newPath))
			{
				return true;
			}

			// Reached only for an enabled attachment path that really moves.
			return CopyAttachmentFiles(oldPath, newPath);
		}

		/// <summary>
		/// Asks the user whether to copy, then copies and deletes the old subfolders. It returns
		/// false only for Cancel or a failed copy.
		/// </summary>
		private bool CopyAttachmentFiles(string oldPath, string newPath)
		{
			bool cancelled = false;

			// Yes copies, No saves without copying, and Cancel stops the OK sequence.
			DialogResult result = Utility.MessageBoxShow(string.Format(UIContent.AttachmentFactoryPromptCopyFiles, Tokens.Components.ProductNameEstimate), UIContent.Attention, MessageBoxButtons.YesNoCancel);

			if (result == DialogResult.Yes)
			{
				try
				{
					// A failure here stops before any deletion.
					CopyAttachments(oldPath, newPath);
				}
				catch (Exception ex)
				{
					// A copy failure counts as cancelled. The old folders are then left untouched
					// and the dialog stays open.
					cancelled = true;
					LogManager.Log(ex);
					ErrorHandler.Instance.ShowError(UIContent.Error, UIContent.AttachmentFactoryErrorCopy, ex.Message);
				}

				if (!cancelled)
				{
					try
					{
						// Old subfolders are deleted only after every copy succeeded. A subfolder
						// whose path is a prefix of the new path is kept, because the new location
						// lies inside it and deleting it would remove the files just copied there.
						foreach (string directory in Directory.GetDirectories(oldPath))
						{
							// The comparison ignores case. For example, old "D:\Att\", subfolder
							// "D:\Att\New" and new path "d:\att\new\x\" keep "D:\Att\New".
							if (!newPath.ToLower().StartsWith(directory.ToLower()))
							{
								Directory.Delete(directory, true);
							}
						}
					}
					catch (Exception ex)
					{
						// A deletion error is logged and shown, but the method still returns true,
						// so the settings are saved.
						LogManager.Log(ex);
						ErrorHandler.Instance.ShowError(UIContent.Error, UIContent.AttachmentFactoryErrorMove, ex.Message);
					}
				}
			}
			else
			{
				// Answering No skips the copy but still returns true, so the settings are saved.
				// Only Cancel stops the OK sequence.
				cancelled = result == DialogResult.Cancel;
			}

			return !cancelled;
		}

		/// <summary>
		/// Copies each first-level subfolder's files of source into a folder of the same name under
		/// destination.
		/// </summary>
		private void CopyAttachments(string source, string destination)
		{
			// A missing source folder copies nothing and raises no error.
			if (Directory.Exists(source))
			{
				foreach (string directory in Directory.GetDirectories(source))
				{
					// Only the first level of subfolders is mirrored, and files directly under the
					// source root are not copied. The last segment after a backslash names the
					// target folder, so "X:\Old\Job1" goes to destination + "Job1".
					string targetDirectory = Path.Combine(destination, directory.Substring(directory.LastIndexOf('\\') + 1));

					// CreateDirectory is called only when the target folder is missing.
					if (!Directory.Exists(targetDirectory))
					{
						Directory.CreateDirectory(targetDirectory);
					}

					foreach (string file in Directory.GetFiles(directory))
					{
						// Existing target files are overwritten, so running the copy twice is
						// harmless.
						File.Copy(file, Path.Combine(targetDirectory, Path.GetFileName(file)), true);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Requires a selected, non-blank archive format.
		/// </summary>
		private bool ValidateJobArchiveFields()
		{
			// A missing archive selection stops OK silently, without a message.
			return this.cbDefaultArchiveFormat.SelectedIndex >= 0 && !string.IsNullOrWhiteSpace(this.cbDefaultArchiveFormat.Text);
		}

		/// <summary>
		/// Applies the SAP checkbox to both groups once they are visible.
		/// </summary>
		private void chkEnableSapIntegration_CheckedChanged(object sender, EventArgs e)
		{
			// Group state follows the checkbox only once the group is visible. Before the form is
			// shown, the constructor sets it explicitly.
			if (this.gbSapHdServer.Visible)
			{
				this.gbSapHdServer.Enabled = this.chkEnableSapIntegration.Checked;
			}

			if (this.gbSapHdWebService.Visible)
			{
				this.gbSapHdWebService.Enabled = this.chkEnableSapIntegration.Checked;
			}
		}
    }
}
