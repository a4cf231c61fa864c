/*
 * Shows an XML file, loaded as DataSet tables, for editing. A tree lists one node per table row
 * under a root labelled with the file name, and a two-column grid shows the selected row's column
 * names and values. A file is loaded from the first command-line argument, the Open menu or a
 * dropped file; each path builds a ConfigFile and then calls InitializeDialog to fill the tree.
 * Each row node's Tag holds its table and row index, and grid edits go back into that row when
 * another node is clicked or on save. Save then copies every tagged row into mConfigFile's tables
 * by table name and writes the file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;

namespace Talvonix.XMLConfigEditor
{
    public class ConfigEditorForm : Form
    {
        #region Member Variables

        /// <summary>
        /// The loaded file, or null until a load succeeds; Save and InitializeDialog return early
        /// while it is null, and a failed Open or drop leaves the previous file in place.
        /// </summary>
        private ConfigFile mConfigFile;
        /// <summary>
        /// The node whose row the grid shows; reset to null on each load so the first click cannot
        /// write back into a table of the previous file.
        /// </summary>
        private TreeNode mCurrentNode;

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.MenuStrip mMenu;
        private System.Windows.Forms.ToolStripMenuItem mMenuFile;
        private System.Windows.Forms.ToolStripMenuItem mMenuFileOpen;
        private System.Windows.Forms.ToolStripMenuItem mMenuFileSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mMenuFileExit;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.DataGridView dgDataValues;
        private System.Windows.Forms.Splitter splMain;
        private System.Windows.Forms.TreeView tvTables;
        private System.Windows.Forms.ToolStripMenuItem mMenuFileSaveAs;

        #endregion

        /// <summary>
        /// Init must run first because it creates the controls that InitializeDialog fills.
        /// </summary>
        public ConfigEditorForm( string[] args )
		{
            Init();
            if ( args.Length > 0 )
            {
                // The first character of the first argument is dropped and the rest is used as the
                // path; a load failure is reported and the form opens empty.
                string cmd = args[ 0 ].Remove( 0, 1 );
                try
                {
                    mConfigFile = new ConfigFile( cmd );
                    InitializeDialog();
                }
                catch ( Exception ex )
                {
                    MessageBox.Show( ex.Message, "The application encountered and error loading the file." );
                }
            }
    }
        public void Init()
        {
            // Required by the windows form designer.
            InitializeComponent();

            // Hook up node clicking event.
            this.tvTables.NodeMouseClick += new TreeNodeMouseClickEventHandler( this.HandleNodeClicked );

            // Hook up datagrid size changed event
            this.dgDataValues.SizeChanged += new EventHandler( this.HandleDataGridSizeChanged );

            // member vars
            mConfigFile = null;
            mCurrentNode = null;

            // Datagrid setup
            this.dgDataValues.AllowUserToAddRows = false;
            // With adding and deleting disabled there is no blank new row and no row can vanish,
            // so Rows.Count stays equal to the table's column count, which WriteCurrentNodeInfo
            // relies on.
            this.dgDataValues.AllowUserToDeleteRows = false;
            this.dgDataValues.AllowUserToOrderColumns = false;
            // Sorting is disabled on both columns so grid row i always stays table column i;
            // column 1 is the only one read back.
            this.dgDataValues.Columns.Add( "KeyColumn", "Key" );
            this.dgDataValues.Columns[ 0 ].ReadOnly = true;
            this.dgDataValues.Columns[ 0 ].SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dgDataValues.Columns.Add( "ValueColumn", "Value" );
            this.dgDataValues.Columns[ 1 ].SortMode = DataGridViewColumnSortMode.NotSortable;
            // Called directly so the value column is sized before any resize event; it must follow
            // both Columns.Add calls because it reads column 1.
            this.HandleDataGridSizeChanged( null, null );

            // menu setup
            mMenuFileSave.Enabled = false;
            mMenuFileSaveAs.Enabled = false;
        }

        #region Menu Handling

        private void mMenuFileExit_Click( object sender, EventArgs e )
        {
            Application.Exit();
        }

        private void mMenuFileOpen_Click( object sender, EventArgs e )
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Filter = "xml files|*.xml";
            if ( fd.ShowDialog( this ) == DialogResult.OK )
            {
                try
                {
                    mConfigFile = new ConfigFile( fd.FileName );
                }
                catch ( Exception ex )
                {
                    MessageBox.Show( ex.Message, "The application encountered and error loading the file." );
                    return;
                }
                // Reached only after a successful load; the tree is cleared here because
                // InitializeDialog appends a new root without removing the old one.
                mCurrentNode = null;

                this.tvTables.Nodes.Clear();
                this.dgDataValues.Rows.Clear();

                InitializeDialog();
            }
        }

        #endregion

        #region Button Handling

        /// <summary>
        /// Exits without saving, so unsaved grid and table edits are discarded.
        /// </summary>
        private void btnCancel_Click( object sender, EventArgs e )
        {
            Application.Exit();
        }

        /// <summary>
        /// If no file is loaded, Save does nothing and the application still exits. A failed save
        /// keeps the editor open.
        /// </summary>
        private void btnOK_Click( object sender, EventArgs e )
        {
            if ( Save() )
                Application.Exit();
        }

        /// <summary>
        /// The result is ignored; Save has already shown any error, and the editor stays open
        /// either way.
        /// </summary>
        private void mMenuFileSave_Click( object sender, EventArgs e )
        {
            Save();
        }

        private void mMenuFileSaveAs_Click( object sender, EventArgs e )
        {
            var fd = new SaveFileDialog
                     {
                         Filter = "xml file | *.xml",
                         AddExtension = true
                     };

            if( fd.ShowDialog() == DialogResult.OK )
            {
                ConfigFile previous = mConfigFile;
                // Clone rereads the original path from disk and only renames it, so the clone
                // holds none of the edits; Save restores them because SaveWork copies each tagged
                // row from the tables the tree still points at into the clone's tables.
                mConfigFile = mConfigFile.Clone( fd.FileName );
                if ( !Save() )
                {
                    // The editor stays on the file it had, which the next Save As clones.
                    mConfigFile = previous;
                    return;
                }

                // The tree is not rebuilt: its nodes keep referring to the old tables, which later
                // saves keep copying into this clone; only the root's label changes.
                this.tvTables.Nodes[ 0 ].Text = mConfigFile.FileName;
            }
        }


        #endregion

        #region DataGrid Handling

        /// <summary>
        /// Gives the value column the width left after the header and key column; a 449-pixel grid
        /// with a 41-pixel header and a 100-pixel key column gives 449 - 41 - 100 - 2 = 306.
        /// </summary>
        private void HandleDataGridSizeChanged( object sender, EventArgs e )
        {
            int gridWidth = this.dgDataValues.Width - this.dgDataValues.TopLeftHeaderCell.Size.Width;
            this.dgDataValues.Columns[ 1 ].Width = gridWidth - this.dgDataValues.Columns[ 0 ].Width - 2;
        }

        /// <summary>
        /// Callers check that mCurrentNode and its Tag are non-null before calling this.
        /// </summary>
        private void WriteCurrentNodeInfo()
        {
            // stop editing on any open cells
            foreach ( DataGridViewCell cell in dgDataValues.SelectedCells )
            {
                if ( cell.IsInEditMode )
                {
                    var currentValue = cell.EditedFormattedValue;
                    cell.Selected = false;
                    cell.Value = currentValue;
                }
            }

            // store the info back to the config file.
            var fieldHelper = ( TagFieldHelper )mCurrentNode.Tag;
            DataTable table = fieldHelper.Table;
            int rowIndex = fieldHelper.RowIndex;

            // Grid row i holds table column i, so the array lines up with the row's ItemArray; an
            // empty cell becomes string.Empty rather than null.
            var arrayValues = new object[ this.dgDataValues.Rows.Count ];
            for ( int i = 0; i < this.dgDataValues.Rows.Count; i++ )
            {
                var value = this.dgDataValues.Rows[ i ].Cells[ 1 ].Value;// text value in cell
                arrayValues[ i ] = ( value == null ) ? string.Empty : value;
            }

            // Update our config file.
            table.Rows[ rowIndex ].ItemArray = arrayValues;
        }

        #endregion

        #region TreeView Handling

        private void HandleNodeClicked( object sender, TreeNodeMouseClickEventArgs e )
        {
            // Clicking the node already shown does nothing, so the grid is not cleared and
            // rebuilt.
            if ( mCurrentNode == e.Node )
                return;

            // Saved the info in the treenode.
            if ( ( mCurrentNode != null ) && ( mCurrentNode.Tag != null ) )            
                WriteCurrentNodeInfo();
            
            // change the background.
            if ( mCurrentNode != null )
                mCurrentNode.BackColor = tvTables.BackColor;

            e.Node.BackColor = Color.LightGray;

            // Clear out the data grid.
            this.dgDataValues.Rows.Clear();
            // The old node's values were written back before the grid was cleared; reversing that
            // order would lose them. Clicking the root, whose Tag is null, leaves the grid empty.
            mCurrentNode = e.Node;

            // If the node has a tag, its a data node, so show its info.
            if ( e.Node.Tag != null )
            {
                var fieldHelper = ( TagFieldHelper )e.Node.Tag;
                DataTable table = fieldHelper.Table;
                int rowIndex = fieldHelper.RowIndex;
                // One grid row per table column, name then value; a table with three columns gives
                // three rows, with grid row 2 showing column 2.
                for ( int i = 0; i < table.Columns.Count; i++ )
                {
                    this.dgDataValues.Rows.Add( new object[]
                                                {
                                                    table.Columns[ i ].ColumnName,
                                                    table.Rows[ rowIndex ].ItemArray[ i ]
                                                } );
                }
            }
        }

        #endregion

        #region Util - Initializers

        /// <summary>
        /// Each table with three rows yields three children named after the table, tagged with row
        /// indexes 0, 1 and 2; the root's null Tag marks it as having no row.
        /// </summary>
        private void InitializeDialog()
        {
            if ( mConfigFile == null )
                return;

            this.mMenuFileSave.Enabled = true;
            this.mMenuFileSaveAs.Enabled = true;

            TreeNode parentNode = new TreeNode( mConfigFile.FileName );
            parentNode.Tag = null;

            foreach ( DataTable dataTable in mConfigFile.Tables )
            {
                for ( int rowIndex = 0; rowIndex < dataTable.Rows.Count; rowIndex++ )
                {
                    TreeNode childNode = new TreeNode( dataTable.TableName );
                    childNode.Tag = new TagFieldHelper( dataTable, rowIndex );
                    parentNode.Nodes.Add( childNode );
                }
            }

            this.tvTables.Nodes.Add( parentNode );
            this.tvTables.ExpandAll();
        }

        #endregion

        #region Util - Xml File Modifiers

        /// <summary>
        /// Returns true when no file or tree exists, so OK still exits; returns false only when
        /// writing the file fails.
        /// </summary>
        private bool Save()
        {
            if ( mConfigFile == null || tvTables.Nodes.Count == 0 )
                return true;

            // The shown row is written back first; otherwise edits still in the grid would not
            // reach the file.
            if ( ( mCurrentNode != null ) && ( mCurrentNode.Tag != null ) )
                WriteCurrentNodeInfo();

            RecurseTreeNodesSave( tvTables.Nodes[ 0 ] );
            try
            {
                mConfigFile.WriteXML();
            }
            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, "The application encountered an error saving the file." );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the table in mConfigFile by table name and namespace, then overwrites the same row
        /// index with the node's values; before any Save As this is the very table the node refers
        /// to, so the row is copied onto itself.
        /// </summary>
        private void SaveWork( TreeNode node )
        {
            if ( node.Tag != null )
            {
                TagFieldHelper fieldHelper = ( TagFieldHelper )node.Tag;
                DataTable table = fieldHelper.Table;
                int rowIndex = fieldHelper.RowIndex;
                int savedIndex = mConfigFile.Tables.IndexOf( table.TableName, table.Namespace );
                mConfigFile.Tables[ savedIndex ].Rows[ rowIndex ].ItemArray = table.Rows[ rowIndex ].ItemArray;
            }
        }

        /// <summary>
        /// Only leaves reach SaveWork; in this two-level tree those are the row nodes, or the root
        /// when the file has no rows, and its null Tag makes SaveWork skip it.
        /// </summary>
        private void RecurseTreeNodesSave( TreeNode node )
        {
            if ( node.Nodes.Count == 0 )
            {
                SaveWork( node );
                return;
            }
            foreach ( TreeNode childNode in node.Nodes )
            {
                RecurseTreeNodesSave( childNode );
            }
        }

        #endregion

        #region Drag Drop Event Handlers

        /// <summary>
        /// Accepts a drag only if it carries file names and the first contains ".xml" after its
        /// first character (IndexOf &gt; 0); "cfg.xml" passes, other data gets the no-drop effect.
        /// </summary>
        private void HandleDragEnter( object sender, DragEventArgs e )
        {
            if ( ( e.Data.GetDataPresent( "FileNameW" ) ) &&
                ( ( ( string[] ) e.Data.GetData( "FileNameW" ) )[ 0 ].ToLower().IndexOf( ".xml" ) > 0 ) )
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Repeats the DragEnter check, then loads the first dropped file; tree and grid are
        /// cleared only after the load succeeds, so a failed load keeps the current file.
        /// </summary>
        private void HandleDragDrop( object sender, DragEventArgs e )
        {
            if ( ( e.Data.GetDataPresent( "FileNameW" ) ) &&
                ( ( ( string[] ) e.Data.GetData( "FileNameW" ) )[ 0 ].ToLower( ).IndexOf( ".xml" ) > 0 ) )
            {
                try
                {
                    mConfigFile = new ConfigFile( ( ( string[] )e.Data.GetData( "FileNameW" ) )[ 0 ] );
                    mCurrentNode = null;

                    this.tvTables.Nodes.Clear();
                    this.dgDataValues.Rows.Clear();
                }
                catch ( Exception ex )
                {
                    MessageBox.Show( ex.Message, "The application encountered and error loading the file." );
                    return;
                }

                InitializeDialog();
            }
        }

        #endregion

        #region Designer

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
                components.Dispose();

            base.Dispose( disposing );
        }

        /// <summary>
        /// The tree docks left, a splitter follows, and the grid fills the right panel; drop events
        /// are wired on both tree and grid, and Save and Save As start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager( typeof( ConfigEditorForm ) );
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.mMenu = new System.Windows.Forms.MenuStrip();
            this.mMenuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mMenuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mMenuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mMenuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mMenuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.dgDataValues = new System.Windows.Forms.DataGridView();
            this.splMain = new System.Windows.Forms.Splitter();
            this.tvTables = new System.Windows.Forms.TreeView();
            this.mMenu.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlRight.SuspendLayout();
            ( ( System.ComponentModel.ISupportInitialize )( this.dgDataValues ) ).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnCancel.Location = new System.Drawing.Point( 571, 460 );
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size( 82, 23 );
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler( this.btnCancel_Click );
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnOK.Location = new System.Drawing.Point( 484, 460 );
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size( 81, 23 );
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
            // 
            // mMenu
            // 
            this.mMenu.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.mMenuFile} );
            this.mMenu.Location = new System.Drawing.Point( 0, 0 );
            this.mMenu.Name = "mMenu";
            this.mMenu.Size = new System.Drawing.Size( 658, 24 );
            this.mMenu.TabIndex = 2;
            this.mMenu.Text = "menuStrip1";
            // 
            // mMenuFile
            // 
            this.mMenuFile.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.mMenuFileOpen,
            this.mMenuFileSave,
            this.mMenuFileSaveAs,
            this.toolStripSeparator1,
            this.mMenuFileExit} );
            this.mMenuFile.Name = "mMenuFile";
            this.mMenuFile.Size = new System.Drawing.Size( 37, 20 );
            this.mMenuFile.Text = "&File";
            // 
            // mMenuFileOpen
            // 
            this.mMenuFileOpen.Name = "mMenuFileOpen";
            this.mMenuFileOpen.Size = new System.Drawing.Size( 114, 22 );
            this.mMenuFileOpen.Text = "&Open";
            this.mMenuFileOpen.Click += new System.EventHandler( this.mMenuFileOpen_Click );
            // 
            // mMenuFileSave
            // 
            this.mMenuFileSave.Enabled = false;
            this.mMenuFileSave.Name = "mMenuFileSave";
            this.mMenuFileSave.Size = new System.Drawing.Size( 114, 22 );
            this.mMenuFileSave.Text = "&Save";
            this.mMenuFileSave.Click += new System.EventHandler( this.mMenuFileSave_Click );
            // 
            // mMenuFileSaveAs
            // 
            this.mMenuFileSaveAs.Enabled = false;
            this.mMenuFileSaveAs.Name = "mMenuFileSaveAs";
            this.mMenuFileSaveAs.Size = new System.Drawing.Size( 114, 22 );
            this.mMenuFileSaveAs.Text = "Save &As";
            this.mMenuFileSaveAs.Click += new System.EventHandler( this.mMenuFileSaveAs_Click );
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size( 111, 6 );
            // 
            // mMenuFileExit
            // 
            this.mMenuFileExit.Name = "mMenuFileExit";
            this.mMenuFileExit.Size = new System.Drawing.Size( 114, 22 );
            this.mMenuFileExit.Text = "E&xit";
            this.mMenuFileExit.Click += new System.EventHandler( this.mMenuFileExit_Click );
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.pnlMain.Controls.Add( this.pnlRight );
            this.pnlMain.Controls.Add( this.splMain );
            this.pnlMain.Controls.Add( this.tvTables );
            this.pnlMain.Location = new System.Drawing.Point( 3, 27 );
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size( 653, 425 );
            this.pnlMain.TabIndex = 3;
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add( this.dgDataValues );
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRight.Location = new System.Drawing.Point( 204, 0 );
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size( 449, 425 );
            this.pnlRight.TabIndex = 2;
            // 
            // dgDataValues
            // 
            this.dgDataValues.AllowDrop = true;
            this.dgDataValues.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgDataValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgDataValues.Location = new System.Drawing.Point( 0, 0 );
            this.dgDataValues.Name = "dgDataValues";
            this.dgDataValues.Size = new System.Drawing.Size( 449, 425 );
            this.dgDataValues.TabIndex = 0;
            this.dgDataValues.DragDrop += new System.Windows.Forms.DragEventHandler( this.HandleDragDrop );
            this.dgDataValues.DragEnter += new System.Windows.Forms.DragEventHandler( this.HandleDragEnter );
            // 
            // splMain
            // 
            this.splMain.Location = new System.Drawing.Point( 201, 0 );
            this.splMain.Name = "splMain";
            this.splMain.Size = new System.Drawing.Size( 3, 425 );
            this.splMain.TabIndex = 1;
            this.splMain.TabStop = false;
            // 
            // tvTables
            // 
            this.tvTables.AllowDrop = true;
            this.tvTables.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvTables.Location = new System.Drawing.Point( 0, 0 );
            this.tvTables.Name = "tvTables";
            this.tvTables.Size = new System.Drawing.Size( 201, 425 );
            this.tvTables.TabIndex = 0;
            this.tvTables.DragDrop += new System.Windows.Forms.DragEventHandler( this.HandleDragDrop );
            this.tvTables.DragEnter += new System.Windows.Forms.DragEventHandler( this.HandleDragEnter );
            // 
            // ConfigEditorForm
            // 
            this.ClientSize = new System.Drawing.Size( 658, 493 );
            this.Controls.Add( this.pnlMain );
            this.Controls.Add( this.btnOK );
            this.Controls.Add( this.btnCancel );
            this.Controls.Add( this.mMenu );
            this.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "$this.Icon" ) ) );
            this.MainMenuStrip = this.mMenu;
            this.Name = "ConfigEditorForm";
            this.Text = "Estimate XML Editor";
            this.mMenu.ResumeLayout( false );
            this.mMenu.PerformLayout();
            this.pnlMain.ResumeLayout( false );
            this.pnlRight.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize )( this.dgDataValues ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }


        #endregion 
    }
}
