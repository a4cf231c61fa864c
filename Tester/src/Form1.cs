/*
 * Provides a desktop tester that reads XML request files, sends them to a server over HTTP or TCP
 * through the HDAPI class, and shows each response both as rendered XML and as plain text.
 * Connection defaults come from a server config file read at startup, and the single request path
 * is kept between sessions in isolated storage. The host, port and protocol controls feed GetUri
 * and the URI label, and UpdateRunnability or UpdateLoadRunnability enables the run buttons from
 * that state. A hidden load-testing group sends every file in a folder for a chosen number of
 * cycles. Each response goes into one shared temp .xml file so a browser control can display it.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Forms;
using System.Xml;
using TalvoNix.API.Common;
using TalvoNix.ServiceProviders.Common.Controls;

namespace Tester
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// The request file that the single run sends. Only the file dialog and the restore from
        /// isolated storage set it; typing in txtRequestPath does not change it, because that box
        /// has no change handler.
        /// </summary>
        private string mRequestFilePath;
        /// <summary>
        /// The folder used by the load runs. The folder dialog sets it, and so does typing in
        /// txtRequestDirectory, through its TextChanged handler.
        /// </summary>
        private string mRequestDirectory;
        /// <summary>
        /// A unique temp path ending in .xml. Every run overwrites it with the latest response, and
        /// it is deleted when the form closes.
        /// </summary>
        private string mTempFileName;
        /// <summary>
        /// Opened once in the constructor and scoped to the user and this assembly.
        /// RestoreRequestFilePath and StoreRequestFilePath both read and write through it.
        /// </summary>
        private System.IO.IsolatedStorage.IsolatedStorageFile mIsolatedStore;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnBrowse;
        /// <summary>
        /// Shows the chosen path. It also serves as the input for the text that reveals the
        /// load-testing group in btnRun_Click.
        /// </summary>
        private System.Windows.Forms.TextBox txtRequestPath;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnRunSingleFile;
        private System.Windows.Forms.TextBox txtResult;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtHost;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.WebBrowser webBrowserResponse;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpRespXml;
        private System.Windows.Forms.TabPage tpRespText;
        private System.Windows.Forms.TabPage tpRequest;
        private System.Windows.Forms.WebBrowser webBrowser2;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rbTcp;
        private System.Windows.Forms.RadioButton rbHttp;
        private System.Windows.Forms.Label lblUri;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.RadioButton rbCustom;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtPwd;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.TextBox txtDomain;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbAnonymous;
        private System.Windows.Forms.RadioButton rbBasic;
        private System.Windows.Forms.Button btnLoadTest;
        private System.Windows.Forms.Button btnBrowseDirectory;
        private System.Windows.Forms.TextBox txtRequestDirectory;
        private System.Windows.Forms.GroupBox grpMessages;
        private System.Windows.Forms.Label lblMessages;
        private System.Windows.Forms.Label lblAllDirectoryCaption;
        private System.Windows.Forms.Label lblSingleFileCaption;
        private System.Windows.Forms.Button btnLoadDirectoryTestingPlusEmptyFiles;
        /// <summary>
        /// The designer sets its default to 10. RunAllFilesInDirectory reads it as the number of
        /// cycles.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numUpDownTestCycles;
        /// <summary>
        /// Hidden when the form is built; only btnRun_Click makes it visible.
        /// </summary>
        private System.Windows.Forms.GroupBox gBoxLoadTesting;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Order matters here. The isolated store must exist before the path is restored, the temp
        /// name must exist before any run, and the URI and button state are computed last, from the
        /// loaded settings.
        /// </summary>
        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The load-testing controls start hidden whatever the designer resources say.
            gBoxLoadTesting.Visible = false;
            mIsolatedStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);

            RestoreRequestFilePath();

            // Both buttons start disabled. The HandleProtocolClicked call below re-enables the run
            // button if the restored path and the connection settings are valid.
            btnRunSingleFile.Enabled = false;

            btnSave.Enabled = false;

            // GetTempFileName creates a zero-byte file, so it is deleted and only its unique name
            // is kept; the .xml extension lets the browser control render the response as XML. The
            // .xml file appears only once a response is written.
            mTempFileName = Path.GetTempFileName();
            File.Delete(mTempFileName);
            mTempFileName = Path.ChangeExtension(mTempFileName, ".xml");

            LoadConfigSettings();
            // This runs after the config is loaded so the URI label and run button reflect the
            // configured protocol and port.
            HandleProtocolClicked(null, EventArgs.Empty);
            // Shows the restored request file on the request tab, if there is one.
            HandleRequestFilePathChanged();
        }

        /// <summary>
        /// Reads the first line of the stored file as the last request path. Any failure, such as a
        /// missing or unreadable store, is swallowed, so the form still opens with no path.
        /// </summary>
        private void RestoreRequestFilePath()
        {
            try
            {
                // The stored path lives in a user- and assembly-scoped isolated storage file named
                // after this form type.
                string fileName = this.GetType().Name;

                string[] files = mIsolatedStore.GetFileNames(fileName);

                if (files != null && files.Length > 0)
                {
                    using (
                        StreamReader reader =
                            new StreamReader(new IsolatedStorageFileStream(fileName, FileMode.Open, FileAccess.ReadWrite, mIsolatedStore)))
                    {
                        // Only one line is read, which matches the single WriteLine in
                        // StoreRequestFilePath.
                        mRequestFilePath = reader.ReadLine();
                    }
                }

                // mRequestFilePath keeps the stored value even when the file is gone, but the box
                // is filled only for an existing file. Every later use checks File.Exists again.
                if (!string.IsNullOrEmpty(mRequestFilePath) && File.Exists(mRequestFilePath))
                {
                    txtRequestPath.Text = mRequestFilePath;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The old file is removed first, so a path that no longer exists clears the stored value
        /// instead of keeping a stale one.
        /// </summary>
        private void StoreRequestFilePath()
        {
            // Must use the same name as RestoreRequestFilePath, or the saved path would never be
            // found.
            string fileName = this.GetType().Name;

            string[] files = mIsolatedStore.GetFileNames(fileName);
            if (files != null && files.Length > 0)
            {
                mIsolatedStore.DeleteFile(fileName);
            }

            if (!string.IsNullOrEmpty(mRequestFilePath) && File.Exists(mRequestFilePath))
            {
                using (
                    StreamWriter writer = new StreamWriter(new IsolatedStorageFileStream(fileName, FileMode.Create, FileAccess.ReadWrite, mIsolatedStore)))
                {
                    writer.WriteLine(mRequestFilePath);
                }
            }
        }

        /// <summary>
        /// Sets HTTP on localhost with the default port, then overrides the protocol and port from
        /// the server config when the file is present. Setting the host and port boxes raises
        /// HandleTextChanged, which refreshes the URI label.
        /// </summary>
        private void LoadConfigSettings()
        {
            string filePath = "HDAPISrv.exe.config";

            // These defaults stand unless the server's config file is found in the current working
            // directory.
            rbHttp.Checked = true;

            txtHost.Text = "localhost";
            txtPort.Text = "8007";

            if (File.Exists(filePath) == true)
            {
                XmlDocument doc = new XmlDocument();

                // A malformed config file throws here. The constructor has no catch, so the
                // exception leaves the constructor.
                doc.Load(filePath);

                XmlNode node = doc.SelectSingleNode("configuration/HDAPI/httpConfig");

                // An HTTP section takes precedence; TCP is selected only when the file has no
                // httpConfig node.
                if (node != null)
                {
                    // The port attribute text is copied as is; GetPort checks it later, and the
                    // run buttons stay disabled if it is not a valid port.
                    txtPort.Text = node.Attributes["port"].Value;
                }
                else
                {
                    node = doc.SelectSingleNode("configuration/HDAPI/tcpConfig");
                    if (node != null)
                    {
                        // Setting Checked in code raises no Click event, so the URI label is
                        // refreshed only by the constructor's explicit HandleProtocolClicked call.
                        rbTcp.Checked = true;
                        txtPort.Text = node.Attributes["port"].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the dialog on the previous file when it still exists. Choosing a file updates the
        /// path, the run button and the request preview. The path is saved only when the form
        /// closes.
        /// </summary>
        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            ClearMessages();

            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                if (!string.IsNullOrEmpty(mRequestFilePath) && File.Exists(mRequestFilePath))
                {
                    dlg.FileName = mRequestFilePath;
                }
                else
                {
                    dlg.InitialDirectory = @"C:\";
                }

                dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    mRequestFilePath = dlg.FileName;
                    txtRequestPath.Text = mRequestFilePath;

                    // The path is set before this call because UpdateRunnability checks
                    // mRequestFilePath.
                    UpdateRunnability();

                    HandleRequestFilePathChanged();
                }
            }
        }

        private void HandleRequestFilePathChanged()
        {
            if (!string.IsNullOrEmpty(mRequestFilePath) && File.Exists(mRequestFilePath))
            {
                webBrowser2.Navigate(mRequestFilePath);
            }
        }

        /// <summary>
        /// Wired to the single-run button.
        /// </summary>
        private void btnRun_Click(object sender, System.EventArgs e)
        {
            ClearMessages();

            // Typing this exact text in the request path box reveals the hidden load-testing group
            // instead of sending anything; the box is then put back to the current request path.
            if (txtRequestPath.Text == "hdbb")
            {
                gBoxLoadTesting.Visible = true;
                txtRequestPath.Text = mRequestFilePath;
            }
            else 
            { 
                RunSingleFileTest(); 
            }
        }

        /// <summary>
        /// Reads the request file, sends it over the selected protocol, and fills the text tab, the
        /// Save button, the temp file and both browser views, in that order. Any exception, from a
        /// missing file or from the send, shows its full text in a message box and skips the rest
        /// of the steps, so the earlier response stays on screen.
        /// </summary>
        private void RunSingleFileTest()
        {
            try
            {
                using (new WaitCursor())
                {
                    // Switches to the rendered response tab before sending, so the result shows
                    // there.
                    tabControl1.SelectedTab = tpRespXml;
                    string xmlIn = File.ReadAllText(mRequestFilePath);
                    DateTime dt = DateTime.Now;
                    // The stopwatch spans only the send, so the reported time excludes file
                    // reading and rendering.
                    string result = !rbTcp.Checked ? SendViaHttp(xmlIn) : HDAPI.SendXMLTcp(GetHost(), GetPort(), xmlIn);
                    // Measured with DateTime.Now; the message shows it in TimeSpan's default
                    // format, such as 00:00:01.2345678.
                    TimeSpan tsRun = (DateTime.Now).Subtract(dt);

                    txtResult.Clear();
                    txtResult.AppendText(result);
                    // Save is enabled only when the server returned some text.
                    btnSave.Enabled = !string.IsNullOrEmpty(txtResult.Text);

                    // The response goes through a temp file because the browser control displays
                    // documents by navigating to a path. Each run overwrites the previous
                    // response.
                    using (StreamWriter writer = new StreamWriter(mTempFileName))
                    {
                        writer.Write(result);
                    }

                    // Reloads the request view too, so it matches the file that was just sent.
                    webBrowser2.Navigate(mRequestFilePath);
                    webBrowserResponse.Navigate(mTempFileName);
                    lblMessages.Text = "Single XML file processed: " + tsRun.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Sends the request to the server via HTTP and returns the response.
        /// </summary>
        /// <param name="xmlIn">The request XML</param>
        /// <returns>The response XML</returns>
        private string SendViaHttp(string xmlIn)
        {
            // Basic sends the user, password and domain boxes; otherwise the request goes without
            // credentials.
            if (rbBasic.Checked)
            {
                // In both HTTP and custom modes the target is the URI label text that GetUri last
                // built.
                return HDAPI.SendXmlHttp(lblUri.Text, xmlIn, txtUser.Text, txtPwd.Text, txtDomain.Text);
            }

            return HDAPI.SendXmlHttp(lblUri.Text, xmlIn);
        }

        /// <summary>
        /// Trims the host text. For example, "  srv01 " becomes "srv01", while an empty box becomes
        /// "localhost".
        /// </summary>
        private string GetHost()
        {
            string host = txtHost.Text;

            if (string.IsNullOrEmpty(host) == false)
            {
                host = host.Trim();
            }

            if (string.IsNullOrEmpty(host) == false)
            {
                return host;
            }
            else
            {
                // An empty or all-blank host falls back to localhost.
                return "localhost";
            }
        }

        /// <summary>
        /// Returns the port only if it parses as an integer from 0 to 65535. For example, "8007"
        /// gives 8007, while "70000", "abc" and an empty box each give -1.
        /// </summary>
        private int GetPort()
        {
            string port = txtPort.Text;

            int result;

            if (string.IsNullOrEmpty(port) == false && int.TryParse(port, out result) && result >= 0 && result <= 65535)
            {
                return result;
            }

            // -1 marks a missing, non-numeric or out-of-range port; callers test for it with
            // GetPort() >= 0.
            return -1;
        }

        /// <summary>
        /// Enables single-file runs when the request file exists and the selected protocol has a
        /// usable target. For example, in TCP mode with host "srv" and port "x", GetPort returns
        /// -1, so the button stays disabled even with a valid file.
        /// </summary>
        private void UpdateRunnability()
        {
            // Both HTTP and custom modes check lblUri, which GetUri builds; TCP mode checks host
            // and port directly because the TCP send does not use the URI.
            btnRunSingleFile.Enabled = !string.IsNullOrEmpty(mRequestFilePath) && File.Exists(mRequestFilePath) &&
                ((rbHttp.Checked && !string.IsNullOrEmpty(lblUri.Text) && Uri.IsWellFormedUriString(lblUri.Text, UriKind.RelativeOrAbsolute))
                 || (rbTcp.Checked && !string.IsNullOrEmpty(GetHost()) && GetPort() >= 0)
                 || (rbCustom.Checked && !string.IsNullOrEmpty(lblUri.Text) && Uri.IsWellFormedUriString(lblUri.Text, UriKind.RelativeOrAbsolute)));
            // The two run buttons are kept mutually exclusive: enabling the single-file run
            // disables the load test, and UpdateLoadRunnability does the reverse. The load test
            // also needs an existing request folder.
            btnLoadTest.Enabled = !btnRunSingleFile.Enabled && !string.IsNullOrEmpty(mRequestDirectory) && Directory.Exists(mRequestDirectory);
        }

        /// <summary>
        /// The same connection checks as UpdateRunnability, but applied to the folder. The
        /// single-run button is then set to the opposite state, whether or not the request file is
        /// valid.
        /// </summary>
        private void UpdateLoadRunnability()
        {
            btnLoadTest.Enabled = !string.IsNullOrEmpty(mRequestDirectory) && Directory.Exists(mRequestDirectory) &&
                ((rbHttp.Checked && !string.IsNullOrEmpty(lblUri.Text) && Uri.IsWellFormedUriString(lblUri.Text, UriKind.RelativeOrAbsolute))
                 || (rbTcp.Checked && !string.IsNullOrEmpty(GetHost()) && GetPort() >= 0)
                 || (rbCustom.Checked && !string.IsNullOrEmpty(lblUri.Text) && Uri.IsWellFormedUriString(lblUri.Text, UriKind.RelativeOrAbsolute)));
            btnRunSingleFile.Enabled = !btnLoadTest.Enabled;
        }

        /// <summary>
        /// Runs on every close. The saved path is the one from the last file dialog or restore.
        /// </summary>
        private void Form1_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // File.Delete does not throw when the file is missing, which covers closing before any
            // response was written.
            File.Delete(mTempFileName);
            StoreRequestFilePath();
        }

        /// <summary>
        /// Writes the text-tab response to a file the user chooses. The button is enabled only
        /// after a run that returned non-empty text.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            ClearMessages();

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.InitialDirectory = @"C:\";
                dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                dlg.OverwritePrompt = true;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // OpenFile opens the chosen file. Disposing the writer also closes that
                    // stream.
                    using (StreamWriter writer = new StreamWriter(dlg.OpenFile()))
                    {
                        // The text box content is saved, not the temp file, though both hold the
                        // same response.
                        writer.Write(txtResult.Text);
                    }

                    lblMessages.Text = @"Success";
                }
            }
        }

        /// <summary>
        /// Wired to the Click events of all three protocol radios. It rebuilds the URI and then the
        /// button states.
        /// </summary>
        private void HandleProtocolClicked(object sender, System.EventArgs e)
        {
            lblUri.Text = GetUri();
            UpdateRunnability();
        }

        /// <summary>
        /// Wired to the host and port boxes, so every keystroke rebuilds the URI label and the
        /// button states.
        /// </summary>
        private void HandleTextChanged(object sender, System.EventArgs e)
        {
            lblUri.Text = GetUri();
            UpdateRunnability();
        }

        private string GetUri()
        {
            if (!rbCustom.Checked)
            {
                string protocol = rbHttp.Checked ? "http://" : "tcp://";
                return string.Format("{0}{1}:{2}", protocol, GetHost(), GetPort());
            }
            else
            {
                // In custom mode the host box holds the whole URI, and SendViaHttp posts to it
                // unchanged.
                return GetHost();
            }
        }

        /// <summary>
        /// Clears the rendered response and the text response. The temp file and the Save button
        /// state are not changed.
        /// </summary>
        private void btnReset_Click(object sender, System.EventArgs e)
        {
            ClearMessages();

            // Clears both response views and returns to the request tab when a valid request file
            // is set.
            webBrowserResponse.Navigate("about:blank");
            txtResult.Text = string.Empty;

            if (!string.IsNullOrEmpty(mRequestFilePath) && File.Exists(mRequestFilePath))
            {
                tabControl1.SelectedTab = tpRequest;
                webBrowser2.Navigate(mRequestFilePath);
            }
        }

        /// <summary>
        /// Wired to both authentication radios, so the credential boxes are enabled only while
        /// Basic is selected.
        /// </summary>
        private void rbBasic_CheckedChanged(object sender, System.EventArgs e)
        {
            txtDomain.Enabled = rbBasic.Checked;
            txtUser.Enabled = rbBasic.Checked;
            txtPwd.Enabled = rbBasic.Checked;
        }

        /// <summary>
        /// Opens the folder dialog on the previous folder, or on the root of C: when there is none.
        /// </summary>
        private void btnBrowseDirectory_Click(object sender, EventArgs e)
        {
            ClearMessages();

            using (FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog())
            {
                if (!string.IsNullOrEmpty(mRequestDirectory) && Directory.Exists(mRequestDirectory))
                {
                    folderBrowserDlg.SelectedPath = mRequestDirectory;
                }
                else
                {
                    folderBrowserDlg.SelectedPath = @"C:\";
                }

                if (folderBrowserDlg.ShowDialog(this) == DialogResult.OK)
                {
                    mRequestDirectory = folderBrowserDlg.SelectedPath;
                    // Setting the text raises txtRequestDirectory_TextChanged, which runs
                    // UpdateRunnability. UpdateLoadRunnability runs after it, so its button states
                    // are the ones that remain.
                    txtRequestDirectory.Text = mRequestDirectory;

                    UpdateLoadRunnability();
                }
            }
        }

        /// <summary>
        /// Same sequence as RunSingleFileTest but for an arbitrary file and without timing or a
        /// status message; the load run sets the status at the end.
        /// </summary>
        private void SendToHDAPIServer(string RequestFilePath)
        {
            try
            {
                using (new WaitCursor())
                {
                    tabControl1.SelectedTab = tpRespXml;
                    string xmlIn = File.ReadAllText(RequestFilePath);
                    string result = !rbTcp.Checked ? SendViaHttp(xmlIn) : HDAPI.SendXMLTcp(GetHost(), GetPort(), xmlIn);

                    txtResult.Clear();
                    txtResult.AppendText(result);
                    btnSave.Enabled = !string.IsNullOrEmpty(txtResult.Text);

                    using (StreamWriter writer = new StreamWriter(mTempFileName))
                    {
                        writer.Write(result);
                    }

                    // Shows the file just sent, which replaces whatever request file was displayed
                    // before.
                    webBrowser2.Navigate(RequestFilePath);
                    webBrowserResponse.Navigate(mTempFileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Keeps the folder field in step with typed text. Because UpdateRunnability runs here,
        /// typing enables the load button only while the single run is not runnable.
        /// </summary>
        private void txtRequestDirectory_TextChanged(object sender, EventArgs e)
        {
            mRequestDirectory = txtRequestDirectory.Text;
            UpdateRunnability();
        }

        /// <summary>
        /// Runs the folder without the empty file and reports the total elapsed time, which
        /// overwrites the completion message set by RunAllFilesInDirectory.
        /// </summary>
        private void btnLoadTest_Click(object sender, EventArgs e)
        {
            DateTime start = DateTime.Now;
            ClearMessages();
            // The total time covers every cycle, including time spent with any error message boxes
            // open.
            RunAllFilesInDirectory(false);
            DateTime end = DateTime.Now;
            lblMessages.Text = @"Total Time: " + (end - start).ToString();
        }

        /// <summary>
        /// Runs the folder with the empty file included. Only the completion message is shown, with
        /// no timing.
        /// </summary>
        private void btnLoadDirectoryTestingPlusEmptyFiles_Click(object sender, EventArgs e)
        {
            ClearMessages();
            RunAllFilesInDirectory(true);
        }
        
        
        private void RunAllFilesInDirectory(bool IncludeBlankXmlFiles)
        {
            // This file lives inside the tested folder, so while it exists GetFiles below picks it
            // up and it is sent on every cycle. The plain load test deletes it so that only real
            // request files are sent.
            if (string.IsNullOrEmpty(mRequestDirectory) || mRequestDirectory.Trim().Length == 0)
            {
                // A blank or whitespace-only folder stops here, before any file is created or
                // deleted.
                lblMessages.Text = @"Directory does not exist";
                return;
            }
            // Both the create and the delete work on this fixed name inside the chosen folder.
            string abortFilePath = Path.Combine(mRequestDirectory, "_____emptyfile.xml");
            if (IncludeBlankXmlFiles)
            {
                CreateEmptyXmlFile(abortFilePath);
            }
            else
            {
                DeleteEmptyXmlFile(abortFilePath);
            }

            if (Directory.Exists(mRequestDirectory))
            {
                DirectoryInfo di = new DirectoryInfo(mRequestDirectory);
                
                // The cycle count comes from the numeric box, which defaults to 10. With zero,
                // nothing is sent but the completion message is still shown.
                for (int i = 0; i < numUpDownTestCycles.Value; i++)
                {
                    if (IncludeBlankXmlFiles)
                    {
                        // Sends mRequestFilePath, the file last picked in the single-file
                        // controls, once per cycle. With 3 request files plus the empty one and 10
                        // cycles, that makes 10 × (1 + 4) = 50 sends.
                        RunSingleFileTest();
                    }
                    // GetFiles is not recursive and has no filter, so every file in the folder is
                    // sent, whatever its extension.
                    foreach (FileInfo fi in di.GetFiles())
                    {
                        // Errors are caught per file inside SendToHDAPIServer, so one failing file
                        // shows a message box and the loop goes on once it is dismissed.
                        SendToHDAPIServer(fi.FullName);
                    }
                    
                }

                // The completion message is set after all cycles, including a run of zero cycles.
                if (IncludeBlankXmlFiles)
                {
                    lblMessages.Text = @"Directory with XML files processed including empty files";
                }
                else
                {
                    lblMessages.Text = @"Directory with XML files processed";
                }
            }
            else
            {
                lblMessages.Text = @"Directory does not exist";
            }
        }

        /// <summary>
        /// Makes sure the folder and an empty file at the given path exist, and puts the path in
        /// the path box.
        /// </summary>
        private void CreateEmptyXmlFile(string targetFilePath)
        {
            string targetDirPath = Path.GetDirectoryName(targetFilePath);
            if (!Directory.Exists(targetDirPath))
            {
                // Creating the folder here means the including-empty-files run never reports a
                // missing directory.
                Directory.CreateDirectory(targetDirPath);
            }
            // The path box is pointed at the empty file, and the file is created only if missing
            // so an existing one is left as is.
            txtRequestPath.Text = targetFilePath;
            if (!File.Exists(targetFilePath))
            {
                // CreateText opens the new file for writing. Disposing it at once releases the
                // handle, so later reads of the empty file are not blocked.
                File.CreateText(targetFilePath).Dispose();
            }
        }

        /// <summary>
        /// Removes the empty file left by an earlier run that included it.
        /// </summary>
        private void DeleteEmptyXmlFile(string targetFilePath)
        {
            string targetDirPath = Path.GetDirectoryName(targetFilePath);

            // Deletes only when the folder and the file both exist, so a missing folder is not an
            // error here.
            if (Directory.Exists(targetDirPath))
            {
                if (File.Exists(targetFilePath))
                {
                    File.Delete(targetFilePath);
                }
            }
        }
        
        /// <summary>
        /// Called at the start of most button handlers, so each action shows only its own status.
        /// </summary>
        private void ClearMessages()
        {
            lblMessages.Text = string.Empty;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer's component container. The isolated store and the temp
            // file are handled elsewhere.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gBoxLoadTesting = new System.Windows.Forms.GroupBox();
            this.lblAllDirectoryCaption = new System.Windows.Forms.Label();
            this.btnLoadTest = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.btnBrowseDirectory = new System.Windows.Forms.Button();
            this.txtRequestDirectory = new System.Windows.Forms.TextBox();
            this.numUpDownTestCycles = new System.Windows.Forms.NumericUpDown();
            this.btnLoadDirectoryTestingPlusEmptyFiles = new System.Windows.Forms.Button();
            this.grpMessages = new System.Windows.Forms.GroupBox();
            this.lblMessages = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.lblUri = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.rbTcp = new System.Windows.Forms.RadioButton();
            this.rbHttp = new System.Windows.Forms.RadioButton();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.txtHost = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRunSingleFile = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblSingleFileCaption = new System.Windows.Forms.Label();
            this.txtRequestPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbAnonymous = new System.Windows.Forms.RadioButton();
            this.rbBasic = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpRequest = new System.Windows.Forms.TabPage();
            this.webBrowser2 = new System.Windows.Forms.WebBrowser();
            this.tpRespXml = new System.Windows.Forms.TabPage();
            this.webBrowserResponse = new System.Windows.Forms.WebBrowser();
            this.tpRespText = new System.Windows.Forms.TabPage();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gBoxLoadTesting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownTestCycles)).BeginInit();
            this.grpMessages.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpRequest.SuspendLayout();
            this.tpRespXml.SuspendLayout();
            this.tpRespText.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tabControl1, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gBoxLoadTesting);
            this.panel1.Controls.Add(this.grpMessages);
            this.panel1.Controls.Add(this.btnReset);
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.btnRunSingleFile);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // gBoxLoadTesting
            // 
            this.gBoxLoadTesting.Controls.Add(this.lblAllDirectoryCaption);
            this.gBoxLoadTesting.Controls.Add(this.btnLoadTest);
            this.gBoxLoadTesting.Controls.Add(this.label7);
            this.gBoxLoadTesting.Controls.Add(this.btnBrowseDirectory);
            this.gBoxLoadTesting.Controls.Add(this.txtRequestDirectory);
            this.gBoxLoadTesting.Controls.Add(this.numUpDownTestCycles);
            this.gBoxLoadTesting.Controls.Add(this.btnLoadDirectoryTestingPlusEmptyFiles);
            resources.ApplyResources(this.gBoxLoadTesting, "gBoxLoadTesting");
            this.gBoxLoadTesting.Name = "gBoxLoadTesting";
            this.gBoxLoadTesting.TabStop = false;
            // 
            // lblAllDirectoryCaption
            // 
            resources.ApplyResources(this.lblAllDirectoryCaption, "lblAllDirectoryCaption");
            this.lblAllDirectoryCaption.Name = "lblAllDirectoryCaption";
            // 
            // btnLoadTest
            // 
            resources.ApplyResources(this.btnLoadTest, "btnLoadTest");
            this.btnLoadTest.Name = "btnLoadTest";
            this.btnLoadTest.UseVisualStyleBackColor = false;
            this.btnLoadTest.Click += new System.EventHandler(this.btnLoadTest_Click);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // btnBrowseDirectory
            // 
            resources.ApplyResources(this.btnBrowseDirectory, "btnBrowseDirectory");
            this.btnBrowseDirectory.Name = "btnBrowseDirectory";
            this.btnBrowseDirectory.UseVisualStyleBackColor = false;
            this.btnBrowseDirectory.Click += new System.EventHandler(this.btnBrowseDirectory_Click);
            // 
            // txtRequestDirectory
            // 
            resources.ApplyResources(this.txtRequestDirectory, "txtRequestDirectory");
            this.txtRequestDirectory.Name = "txtRequestDirectory";
            this.txtRequestDirectory.TextChanged += new System.EventHandler(this.txtRequestDirectory_TextChanged);
            // 
            // numUpDownTestCycles
            // 
            resources.ApplyResources(this.numUpDownTestCycles, "numUpDownTestCycles");
            this.numUpDownTestCycles.Name = "numUpDownTestCycles";
            this.numUpDownTestCycles.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // btnLoadDirectoryTestingPlusEmptyFiles
            // 
            resources.ApplyResources(this.btnLoadDirectoryTestingPlusEmptyFiles, "btnLoadDirectoryTestingPlusEmptyFiles");
            this.btnLoadDirectoryTestingPlusEmptyFiles.Name = "btnLoadDirectoryTestingPlusEmptyFiles";
            this.btnLoadDirectoryTestingPlusEmptyFiles.UseVisualStyleBackColor = false;
            this.btnLoadDirectoryTestingPlusEmptyFiles.Click += new System.EventHandler(this.btnLoadDirectoryTestingPlusEmptyFiles_Click);
            // 
            // grpMessages
            // 
            resources.ApplyResources(this.grpMessages, "grpMessages");
            this.grpMessages.Controls.Add(this.lblMessages);
            this.grpMessages.Name = "grpMessages";
            this.grpMessages.TabStop = false;
            // 
            // lblMessages
            // 
            resources.ApplyResources(this.lblMessages, "lblMessages");
            this.lblMessages.Name = "lblMessages";
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbCustom);
            this.groupBox2.Controls.Add(this.lblUri);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.rbTcp);
            this.groupBox2.Controls.Add(this.rbHttp);
            this.groupBox2.Controls.Add(this.txtPort);
            this.groupBox2.Controls.Add(this.txtHost);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // rbCustom
            // 
            resources.ApplyResources(this.rbCustom, "rbCustom");
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.UseVisualStyleBackColor = false;
            this.rbCustom.Click += new System.EventHandler(this.HandleProtocolClicked);
            // 
            // lblUri
            // 
            resources.ApplyResources(this.lblUri, "lblUri");
            this.lblUri.Name = "lblUri";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // rbTcp
            // 
            resources.ApplyResources(this.rbTcp, "rbTcp");
            this.rbTcp.Name = "rbTcp";
            this.rbTcp.UseVisualStyleBackColor = false;
            this.rbTcp.Click += new System.EventHandler(this.HandleProtocolClicked);
            // 
            // rbHttp
            // 
            resources.ApplyResources(this.rbHttp, "rbHttp");
            this.rbHttp.Checked = true;
            this.rbHttp.Name = "rbHttp";
            this.rbHttp.TabStop = true;
            this.rbHttp.UseVisualStyleBackColor = false;
            this.rbHttp.Click += new System.EventHandler(this.HandleProtocolClicked);
            // 
            // txtPort
            // 
            resources.ApplyResources(this.txtPort, "txtPort");
            this.txtPort.Name = "txtPort";
            this.txtPort.TextChanged += new System.EventHandler(this.HandleTextChanged);
            // 
            // txtHost
            // 
            resources.ApplyResources(this.txtHost, "txtHost");
            this.txtHost.Name = "txtHost";
            this.txtHost.TextChanged += new System.EventHandler(this.HandleTextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnRunSingleFile
            // 
            resources.ApplyResources(this.btnRunSingleFile, "btnRunSingleFile");
            this.btnRunSingleFile.Name = "btnRunSingleFile";
            this.btnRunSingleFile.UseVisualStyleBackColor = false;
            this.btnRunSingleFile.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblSingleFileCaption);
            this.groupBox1.Controls.Add(this.txtRequestPath);
            this.groupBox1.Controls.Add(this.btnBrowse);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblSingleFileCaption
            // 
            resources.ApplyResources(this.lblSingleFileCaption, "lblSingleFileCaption");
            this.lblSingleFileCaption.Name = "lblSingleFileCaption";
            // 
            // txtRequestPath
            // 
            resources.ApplyResources(this.txtRequestPath, "txtRequestPath");
            this.txtRequestPath.Name = "txtRequestPath";
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbAnonymous);
            this.groupBox3.Controls.Add(this.rbBasic);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.txtPwd);
            this.groupBox3.Controls.Add(this.txtDomain);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.txtUser);
            this.groupBox3.Controls.Add(this.label4);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // rbAnonymous
            // 
            resources.ApplyResources(this.rbAnonymous, "rbAnonymous");
            this.rbAnonymous.Checked = true;
            this.rbAnonymous.Name = "rbAnonymous";
            this.rbAnonymous.TabStop = true;
            this.rbAnonymous.UseVisualStyleBackColor = false;
            this.rbAnonymous.CheckedChanged += new System.EventHandler(this.rbBasic_CheckedChanged);
            // 
            // rbBasic
            // 
            resources.ApplyResources(this.rbBasic, "rbBasic");
            this.rbBasic.Name = "rbBasic";
            this.rbBasic.UseVisualStyleBackColor = false;
            this.rbBasic.CheckedChanged += new System.EventHandler(this.rbBasic_CheckedChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtPwd
            // 
            resources.ApplyResources(this.txtPwd, "txtPwd");
            this.txtPwd.Name = "txtPwd";
            // 
            // txtDomain
            // 
            resources.ApplyResources(this.txtDomain, "txtDomain");
            this.txtDomain.Name = "txtDomain";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtUser
            // 
            resources.ApplyResources(this.txtUser, "txtUser");
            this.txtUser.Name = "txtUser";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpRequest);
            this.tabControl1.Controls.Add(this.tpRespXml);
            this.tabControl1.Controls.Add(this.tpRespText);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tpRequest
            // 
            resources.ApplyResources(this.tpRequest, "tpRequest");
            this.tpRequest.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tpRequest.Controls.Add(this.webBrowser2);
            this.tpRequest.Name = "tpRequest";
            this.tpRequest.UseVisualStyleBackColor = false;
            // 
            // webBrowser2
            // 
            resources.ApplyResources(this.webBrowser2, "webBrowser2");
            this.webBrowser2.Name = "webBrowser2";
            // 
            // tpRespXml
            // 
            resources.ApplyResources(this.tpRespXml, "tpRespXml");
            this.tpRespXml.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tpRespXml.Controls.Add(this.webBrowserResponse);
            this.tpRespXml.Name = "tpRespXml";
            this.tpRespXml.UseVisualStyleBackColor = false;
            // 
            // webBrowserResponse
            // 
            resources.ApplyResources(this.webBrowserResponse, "webBrowserResponse");
            this.webBrowserResponse.Name = "webBrowserResponse";
            // 
            // tpRespText
            // 
            resources.ApplyResources(this.tpRespText, "tpRespText");
            this.tpRespText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tpRespText.Controls.Add(this.txtResult);
            this.tpRespText.Name = "tpRespText";
            this.tpRespText.UseVisualStyleBackColor = false;
            // 
            // txtResult
            // 
            this.txtResult.AcceptsReturn = true;
            this.txtResult.AcceptsTab = true;
            this.txtResult.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txtResult, "txtResult");
            this.txtResult.Name = "txtResult";
            this.txtResult.ReadOnly = true;
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.gBoxLoadTesting.ResumeLayout(false);
            this.gBoxLoadTesting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownTestCycles)).EndInit();
            this.grpMessages.ResumeLayout(false);
            this.grpMessages.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tpRequest.ResumeLayout(false);
            this.tpRespXml.ResumeLayout(false);
            this.tpRespText.ResumeLayout(false);
            this.tpRespText.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
