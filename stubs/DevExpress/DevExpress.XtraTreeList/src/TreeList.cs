// Stand-in for DevExpress.XtraTreeList (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns
{
	public class TreeListOptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
		public bool ReadOnly { get; set; }
		public bool AllowMove { get; set; } = true;
		public bool AllowMoveToCustomizationForm { get; set; } = true;
		public bool AllowSize { get; set; } = true;
		public bool AllowSort { get; set; } = true;
		public bool ShowInCustomizationForm { get; set; } = true;
	}

	public class TreeListColumnImageOptions
	{
		public Image Image { get; set; }
		public StringAlignment Alignment { get; set; }
	}

	/// <summary>One column of a tree list: the member of the rows it shows.</summary>
	public partial class TreeListColumn
	{
		private string mFieldName = string.Empty;
		private string mCaption;
		private int mVisibleIndex = -1;
		private int mWidth = 90;
		private readonly TreeListOptionsColumn mOptionsColumn = new TreeListOptionsColumn();
		private readonly TreeListColumnImageOptions mImageOptions = new TreeListColumnImageOptions();
		private readonly FormatInfo mFormat = new FormatInfo();

		internal TreeList mTreeList;

		public string FieldName
		{
			get { return mFieldName; }
			set { mFieldName = value ?? string.Empty; mTreeList?.LayoutChanged(); }
		}

		public string Caption
		{
			get { return mCaption ?? mFieldName; }
			set { mCaption = value; mTreeList?.LayoutChanged(); }
		}

		public int VisibleIndex
		{
			get { return mVisibleIndex; }
			set { mVisibleIndex = value; mTreeList?.LayoutChanged(); }
		}

		public bool Visible
		{
			get { return mVisibleIndex >= 0; }
			set { VisibleIndex = value ? (mVisibleIndex >= 0 ? mVisibleIndex : int.MaxValue / 2) : -1; }
		}

		public int Width
		{
			get { return mWidth; }
			set { mWidth = value; mTreeList?.LayoutChanged(); }
		}

		public TreeListOptionsColumn OptionsColumn
		{
			get { return mOptionsColumn; }
		}

		public bool ReadOnly
		{
			get { return mOptionsColumn.ReadOnly; }
			set { mOptionsColumn.ReadOnly = value; }
		}

		public TreeListColumnImageOptions ImageOptions
		{
			get { return mImageOptions; }
		}

		/// <summary>How the column shows its values.</summary>
		public FormatInfo Format
		{
			get { return mFormat; }
		}

		public RepositoryItem ColumnEdit { get; set; }

		/// <summary>The type of the member the column shows.</summary>
		public Type ColumnType
		{
			get { return mTreeList == null ? typeof(object) : mTreeList.GetMemberType(mFieldName); }
		}

		/// <summary>Sizes the column to its caption and the texts of its cells.</summary>
		public void BestFit()
		{
			mTreeList?.BestFitColumn(this);
		}
	}

	public class TreeListColumnCollection : IEnumerable<TreeListColumn>
	{
		private readonly List<TreeListColumn> mColumns = new List<TreeListColumn>();
		private readonly TreeList mTreeList;

		internal TreeListColumnCollection(TreeList treeList)
		{
			mTreeList = treeList;
		}

		public int Count
		{
			get { return mColumns.Count; }
		}

		public TreeListColumn this[int index]
		{
			get { return mColumns[index]; }
		}

		public TreeListColumn this[string fieldName]
		{
			get { return ColumnByFieldName(fieldName); }
		}

		public TreeListColumn ColumnByFieldName(string fieldName)
		{
			return mColumns.Find(column => column.FieldName == fieldName);
		}

		public void Add(TreeListColumn column)
		{
			mColumns.Add(column);
			column.mTreeList = mTreeList;
			mTreeList.LayoutChanged();
		}

		/// <summary>Adds a shown column for the field.</summary>
		public TreeListColumn AddField(string fieldName)
		{
			TreeListColumn column = new TreeListColumn();
			column.FieldName = fieldName;
			int next = 0;
			foreach (TreeListColumn other in mColumns)
			{
				next = Math.Max(next, other.VisibleIndex + 1);
			}
			column.VisibleIndex = next;
			Add(column);
			return column;
		}

		public void Clear()
		{
			mColumns.Clear();
			mTreeList.LayoutChanged();
		}

		public IEnumerator<TreeListColumn> GetEnumerator()
		{
			return mColumns.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mColumns.GetEnumerator();
		}
	}
}

namespace DevExpress.XtraTreeList.Nodes
{
	/// <summary>A row of a tree list; its cells are read by column or field name.</summary>
	public class TreeListNode
	{
		internal readonly TreeNode mTreeNode;
		internal readonly object mRow;
		private readonly TreeList mTreeList;
		private readonly TreeListNodes mNodes;

		internal TreeListNode(TreeList treeList, object row)
		{
			mTreeList = treeList;
			mRow = row;
			mTreeNode = new TreeNode();
			mTreeNode.Tag = this;
			mNodes = new TreeListNodes(mTreeNode.Nodes);
		}

		public TreeListNodes Nodes
		{
			get { return mNodes; }
		}

		public TreeList TreeList
		{
			get { return mTreeList; }
		}

		public bool Expanded
		{
			get { return mTreeNode.IsExpanded; }
			set
			{
				if (value)
				{
					mTreeNode.Expand();
				}
				else
				{
					mTreeNode.Collapse();
				}
			}
		}

		/// <summary>True for the focused node (the tree selects one node at a time).</summary>
		public bool Selected
		{
			get { return mTreeNode.TreeView != null && mTreeNode.TreeView.SelectedNode == mTreeNode; }
			set
			{
				if (value && mTreeNode.TreeView != null)
				{
					mTreeNode.TreeView.SelectedNode = mTreeNode;
				}
			}
		}

		public object this[string fieldName]
		{
			get { return mTreeList.GetMemberValue(mRow, fieldName); }
			set { mTreeList.SetMemberValue(this, fieldName, value); }
		}

		public object this[TreeListColumn column]
		{
			get { return this[column.FieldName]; }
			set { this[column.FieldName] = value; }
		}
	}

	public class TreeListNodes : IEnumerable<TreeListNode>
	{
		private readonly TreeNodeCollection mTreeNodes;

		internal TreeListNodes(TreeNodeCollection treeNodes)
		{
			mTreeNodes = treeNodes;
		}

		public int Count
		{
			get { return mTreeNodes.Count; }
		}

		public TreeListNode this[int index]
		{
			get { return (TreeListNode)mTreeNodes[index].Tag; }
		}

		public TreeListNode FirstNode
		{
			get { return mTreeNodes.Count == 0 ? null : this[0]; }
		}

		public IEnumerator<TreeListNode> GetEnumerator()
		{
			foreach (TreeNode treeNode in mTreeNodes)
			{
				yield return (TreeListNode)treeNode.Tag;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

namespace DevExpress.XtraTreeList
{
	public class TreeListOptionsView
	{
		internal TreeList mTreeList;
		private bool mAutoWidth = true;

		public bool AutoWidth
		{
			get { return mAutoWidth; }
			set { mAutoWidth = value; mTreeList.LayoutChanged(); }
		}
	}

	public class RepositoryItemCollection : IEnumerable<RepositoryItem>
	{
		private readonly List<RepositoryItem> mItems = new List<RepositoryItem>();

		public void Add(RepositoryItem item)
		{
			mItems.Add(item);
		}

		public IEnumerator<RepositoryItem> GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mItems.GetEnumerator();
		}
	}

	/// <summary>A keyed parent/child list shown as a tree: each row of DataSource is a node under the row
	/// whose KeyFieldName value equals its ParentFieldName value (RootValue: a top node). Columns are
	/// drawn side by side on each node; a double-click on a cell edits it.</summary>
	public partial class TreeList : Control, ISupportInitialize
	{
		private const int kHeaderHeight = 22;
		private const int kIndent = 14;

		private readonly TreeView mTreeView = new TreeView();
		private readonly Panel mHeader = new Panel();
		private readonly TreeListColumnCollection mColumns;
		private readonly TreeListNodes mNodes;
		private readonly TreeListOptionsView mOptionsView = new TreeListOptionsView();
		private readonly RepositoryItemCollection mRepositoryItems = new RepositoryItemCollection();
		private object mDataSource;
		private IList mList = new object[0];
		private PropertyDescriptorCollection mProperties = PropertyDescriptorCollection.Empty;
		private IBindingList mBindingList;
		private string mKeyFieldName = "ID";
		private string mParentFieldName = "ParentID";
		private object mRootValue = 0;
		private int mUpdateCount;
		private TreeListColumn mFocusedColumn;
		private TreeListNode mFocusedNode;
		private TextBox mEditor;
		private TreeListNode mEditedNode;
		private TreeListColumn mEditedColumn;

		public TreeList()
		{
			mColumns = new TreeListColumnCollection(this);
			mNodes = new TreeListNodes(mTreeView.Nodes);
			mOptionsView.mTreeList = this;
			mHeader.Dock = DockStyle.Top;
			mHeader.Height = kHeaderHeight;
			mHeader.BackColor = SystemColors.Control;
			mHeader.Paint += HandleHeaderPaint;
			mHeader.MouseMove += HandleHeaderMouseMove;
			mTreeView.Dock = DockStyle.Fill;
			mTreeView.DrawMode = TreeViewDrawMode.OwnerDrawAll;
			mTreeView.FullRowSelect = true;
			mTreeView.HideSelection = false;
			mTreeView.ShowLines = false;
			mTreeView.ItemHeight = 20;
			mTreeView.DrawNode += HandleDrawNode;
			mTreeView.AfterSelect += HandleAfterSelect;
			mTreeView.NodeMouseClick += HandleNodeMouseClick;
			mTreeView.NodeMouseDoubleClick += HandleNodeMouseDoubleClick;
			mTreeView.AfterExpand += (s, e) => mTreeView.Invalidate();
			Controls.Add(mTreeView);
			Controls.Add(mHeader);
			Size = new Size(400, 250);
		}

		#region Properties

		public TreeListColumnCollection Columns
		{
			get { return mColumns; }
		}

		/// <summary>The shown columns, by VisibleIndex.</summary>
		public List<TreeListColumn> VisibleColumns
		{
			get
			{
				List<TreeListColumn> shown = new List<TreeListColumn>();
				foreach (TreeListColumn column in mColumns)
				{
					if (column.VisibleIndex >= 0)
					{
						shown.Add(column);
					}
				}
				shown.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
				return shown;
			}
		}

		public TreeListNodes Nodes
		{
			get { return mNodes; }
		}

		public TreeListOptionsView OptionsView
		{
			get { return mOptionsView; }
		}

		public RepositoryItemCollection RepositoryItems
		{
			get { return mRepositoryItems; }
		}

		public object DataSource
		{
			get { return mDataSource; }
			set
			{
				if (mBindingList != null)
				{
					mBindingList.ListChanged -= HandleListChanged;
				}
				mDataSource = value;
				mList = ListHelper.GetList(value);
				mProperties = value == null ? PropertyDescriptorCollection.Empty : ListBindingHelper.GetListItemProperties(value);
				mBindingList = mList as IBindingList;
				if (mBindingList != null)
				{
					mBindingList.ListChanged += HandleListChanged;
				}
				if (mColumns.Count == 0 && value != null && mOptionsBehavior.AutoPopulateColumns)
				{
					PopulateColumns();
				}
				BuildNodes();
			}
		}

		public string KeyFieldName
		{
			get { return mKeyFieldName; }
			set { mKeyFieldName = value; BuildNodes(); }
		}

		public string ParentFieldName
		{
			get { return mParentFieldName; }
			set { mParentFieldName = value; BuildNodes(); }
		}

		/// <summary>The ParentFieldName value of the top nodes.</summary>
		public object RootValue
		{
			get { return mRootValue; }
			set { mRootValue = value; BuildNodes(); }
		}

		public TreeListNode FocusedNode
		{
			get { return mFocusedNode; }
			set { mTreeView.SelectedNode = value == null ? null : value.mTreeNode; }
		}

		public TreeListColumn FocusedColumn
		{
			get { return mFocusedColumn; }
			set { mFocusedColumn = value; mTreeView.Invalidate(); }
		}

		/// <summary>The open cell editor, or null.</summary>
		public Control ActiveEditor
		{
			get { return mEditor; }
		}

		#endregion

		#region Events

		public event FocusedNodeChangedEventHandler FocusedNodeChanged;
		public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
		public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
		public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
		public event CellValueChangedEventHandler CellValueChanged;

		#endregion

		#region Data

		public void BeginUpdate()
		{
			mUpdateCount++;
			mTreeView.BeginUpdate();
		}

		public void EndUpdate()
		{
			mTreeView.EndUpdate();
			if (mUpdateCount > 0 && --mUpdateCount == 0)
			{
				BuildNodes();
			}
		}

		public void BeginInit()
		{
			BeginUpdate();
		}

		public void EndInit()
		{
			EndUpdate();
		}

		/// <summary>Adds a shown column for each member of the rows.</summary>
		public void PopulateColumns()
		{
			mUpdateCount++;
			try
			{
				mColumns.Clear();
				foreach (PropertyDescriptor property in mProperties)
				{
					if (!typeof(IList).IsAssignableFrom(property.PropertyType) || property.PropertyType == typeof(string))
					{
						mColumns.AddField(property.Name);
					}
				}
			}
			finally
			{
				mUpdateCount--;
			}
			LayoutChanged();
		}

		private void HandleListChanged(object sender, ListChangedEventArgs e)
		{
			if (mEditedNode == null && e.ListChangedType != ListChangedType.ItemChanged)
			{
				BuildNodes();
			}
			else
			{
				mTreeView.Invalidate();
			}
		}

		internal Type GetMemberType(string fieldName)
		{
			PropertyDescriptor property = mProperties.Find(fieldName, false);
			return property == null ? typeof(object) : property.PropertyType;
		}

		internal object GetMemberValue(object row, string fieldName)
		{
			PropertyDescriptor property = mProperties.Find(fieldName, false);
			return property == null || row == null ? null : property.GetValue(row);
		}

		internal void SetMemberValue(TreeListNode node, string fieldName, object value)
		{
			PropertyDescriptor property = mProperties.Find(fieldName, false);
			if (property == null || property.IsReadOnly)
			{
				return;
			}
			property.SetValue(node.mRow, value);
			if (node.mRow is DataRowView)
			{
				((DataRowView)node.mRow).EndEdit();
			}
			mTreeView.Invalidate();
		}

		/// <summary>Builds the nodes from the rows: a row goes under the row whose key equals its parent
		/// value; rows whose parent value is RootValue, or is no row's key, are top nodes. BeginUpdate
		/// holds the painting only: the nodes are there at once.</summary>
		private void BuildNodes()
		{
			object focusedRow = mFocusedNode == null ? null : mFocusedNode.mRow;
			HashSet<object> expandedRows = new HashSet<object>();
			CollectExpanded(mNodes, expandedRows);
			mTreeView.BeginUpdate();
			try
			{
				mTreeView.Nodes.Clear();
				Dictionary<object, TreeListNode> nodesByKey = new Dictionary<object, TreeListNode>();
				List<TreeListNode> all = new List<TreeListNode>();
				foreach (object row in mList)
				{
					TreeListNode node = new TreeListNode(this, row);
					all.Add(node);
					object key = GetMemberValue(row, mKeyFieldName);
					if (key != null && !(key is DBNull) && !nodesByKey.ContainsKey(key))
					{
						nodesByKey.Add(key, node);
					}
				}
				TreeNode focusedTreeNode = null;
				foreach (TreeListNode node in all)
				{
					object parentKey = GetMemberValue(node.mRow, mParentFieldName);
					TreeListNode parent;
					if (!IsRootValue(parentKey) && parentKey != null && nodesByKey.TryGetValue(parentKey, out parent) && parent != node)
					{
						parent.mTreeNode.Nodes.Add(node.mTreeNode);
					}
					else
					{
						mTreeView.Nodes.Add(node.mTreeNode);
					}
					if (node.mRow == focusedRow)
					{
						focusedTreeNode = node.mTreeNode;
					}
				}
				foreach (TreeListNode node in all)
				{
					if (expandedRows.Contains(node.mRow))
					{
						node.mTreeNode.Expand();
					}
				}
				mTreeView.SelectedNode = focusedTreeNode;
			}
			finally
			{
				mTreeView.EndUpdate();
			}
			if (mTreeView.SelectedNode == null)
			{
				SetFocusedNode(null);
			}
		}

		private bool IsRootValue(object value)
		{
			if (value == null || value is DBNull)
			{
				return mRootValue == null || mRootValue is DBNull;
			}
			return object.Equals(value, mRootValue);
		}

		private static void CollectExpanded(TreeListNodes nodes, HashSet<object> rows)
		{
			foreach (TreeListNode node in nodes)
			{
				if (node.Expanded)
				{
					rows.Add(node.mRow);
				}
				CollectExpanded(node.Nodes, rows);
			}
		}

		#endregion

		#region Drawing

		internal void LayoutChanged()
		{
			if (mUpdateCount > 0)
			{
				return;
			}
			mHeader.Invalidate();
			mTreeView.Invalidate();
		}

		/// <summary>The left edge and width of each shown column, stretched to the width when AutoWidth is on.</summary>
		private List<KeyValuePair<TreeListColumn, Rectangle>> GetColumnBounds(int top, int height)
		{
			List<KeyValuePair<TreeListColumn, Rectangle>> bounds = new List<KeyValuePair<TreeListColumn, Rectangle>>();
			List<TreeListColumn> shown = VisibleColumns;
			int total = 0;
			foreach (TreeListColumn column in shown)
			{
				total += column.Width;
			}
			int available = Math.Max(1, mTreeView.ClientSize.Width);
			double scale = mOptionsView.AutoWidth && total > 0 ? (double)available / total : 1.0;
			int x = 0;
			foreach (TreeListColumn column in shown)
			{
				int width = (int)(column.Width * scale);
				bounds.Add(new KeyValuePair<TreeListColumn, Rectangle>(column, new Rectangle(x, top, width, height)));
				x += width;
			}
			return bounds;
		}

		private void HandleHeaderPaint(object sender, PaintEventArgs e)
		{
			foreach (KeyValuePair<TreeListColumn, Rectangle> pair in GetColumnBounds(0, kHeaderHeight))
			{
				Rectangle cell = pair.Value;
				e.Graphics.DrawRectangle(SystemPens.ControlDark, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
				TextRenderer.DrawText(e.Graphics, pair.Key.Caption, Font, cell, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.Left);
			}
		}

		/// <summary>The text a cell shows: its editor or format, then GetNodeDisplayValue.</summary>
		private string GetDisplayText(TreeListNode node, TreeListColumn column)
		{
			object value = node[column.FieldName];
			GetNodeDisplayValueEventArgs args = new GetNodeDisplayValueEventArgs(node, column, value);
			GetNodeDisplayValue?.Invoke(this, args);
			value = args.Value;
			// A plain text editor shows the value in the column's format.
			if (column.ColumnEdit != null && column.ColumnEdit.GetType() != typeof(RepositoryItemTextEdit))
			{
				return column.ColumnEdit.GetDisplayText(value);
			}
			return column.Format.GetDisplayText(value);
		}

		private void HandleDrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			TreeListNode node = e.Node.Tag as TreeListNode;
			if (node == null || e.Bounds.Height == 0)
			{
				return;
			}
			bool selected = (e.State & TreeNodeStates.Selected) != 0;
			Rectangle row = new Rectangle(0, e.Bounds.Y, mTreeView.ClientSize.Width, e.Bounds.Height);
			e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, row);
			int indent = e.Node.Level * kIndent;
			bool first = true;
			foreach (KeyValuePair<TreeListColumn, Rectangle> pair in GetColumnBounds(row.Y, row.Height))
			{
				TreeListColumn column = pair.Key;
				Rectangle cell = pair.Value;
				bool isTreeColumn = first;
				if (first)
				{
					if (e.Node.Nodes.Count > 0)
					{
						TextRenderer.DrawText(e.Graphics, e.Node.IsExpanded ? "-" : "+", Font, new Rectangle(cell.X + indent, row.Y, kIndent, row.Height), selected ? SystemColors.HighlightText : SystemColors.WindowText, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
					}
					cell = new Rectangle(cell.X + indent + kIndent, cell.Y, Math.Max(1, cell.Width - indent - kIndent), cell.Height);
					first = false;
				}
				AppearanceObject appearance = new AppearanceObject();
				NodeCellStyle?.Invoke(this, new GetCustomNodeCellStyleEventArgs(node, column, appearance));
				if (!selected && appearance.Options.UseBackColor)
				{
					using (Brush brush = new SolidBrush(appearance.BackColor))
					{
						e.Graphics.FillRectangle(brush, cell);
					}
				}
				if (column == mFocusedColumn && selected)
				{
					e.Graphics.DrawRectangle(SystemPens.HighlightText, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
				}
				Color foreColor = selected ? SystemColors.HighlightText : appearance.Options.UseForeColor ? appearance.ForeColor : SystemColors.WindowText;
				Font font = appearance.Options.UseFont && appearance.Font != null ? appearance.Font : Font;
				TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
				HorzAlignment alignment = appearance.Options.UseTextOptions ? appearance.TextOptions.HAlignment : HorzAlignment.Default;
				if (alignment == HorzAlignment.Default && isTreeColumn)
				{
					alignment = HorzAlignment.Near;
				}
				else if (alignment == HorzAlignment.Default)
				{
					Type type = Nullable.GetUnderlyingType(column.ColumnType) ?? column.ColumnType;
					alignment = type == typeof(double) || type == typeof(int) || type == typeof(decimal) ? HorzAlignment.Far : HorzAlignment.Near;
				}
				flags |= alignment == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : alignment == HorzAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left;
				RepositoryItemImageComboBox imageCombo = column.ColumnEdit as RepositoryItemImageComboBox;
				Image image = imageCombo == null ? null : imageCombo.GetImage(node[column.FieldName]);
				if (image != null)
				{
					e.Graphics.DrawImage(image, cell.X + (cell.Width - image.Width) / 2, cell.Y + (cell.Height - image.Height) / 2);
				}
				else
				{
					TextRenderer.DrawText(e.Graphics, GetDisplayText(node, column), font, cell, foreColor, flags);
				}
			}
		}

		internal void BestFitColumn(TreeListColumn column)
		{
			using (Graphics graphics = CreateGraphics())
			{
				int width = TextRenderer.MeasureText(graphics, column.Caption, Font).Width + 12;
				foreach (TreeListNode node in AllNodes(mNodes))
				{
					width = Math.Max(width, TextRenderer.MeasureText(graphics, GetDisplayText(node, column), Font).Width + 12);
				}
				column.Width = width;
			}
		}

		private static IEnumerable<TreeListNode> AllNodes(TreeListNodes nodes)
		{
			foreach (TreeListNode node in nodes)
			{
				yield return node;
				foreach (TreeListNode child in AllNodes(node.Nodes))
				{
					yield return child;
				}
			}
		}

		#endregion

		#region Focus and editing

		private void HandleAfterSelect(object sender, TreeViewEventArgs e)
		{
			SetFocusedNode(e.Node == null ? null : e.Node.Tag as TreeListNode);
		}

		private void SetFocusedNode(TreeListNode node)
		{
			if (node == mFocusedNode)
			{
				return;
			}
			CloseEditor();
			TreeListNode old = mFocusedNode;
			mFocusedNode = node;
			if (mFocusedColumn == null && VisibleColumns.Count > 0)
			{
				mFocusedColumn = VisibleColumns[0];
			}
			FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
		}

		private TreeListColumn ColumnAt(int x)
		{
			foreach (KeyValuePair<TreeListColumn, Rectangle> pair in GetColumnBounds(0, 1))
			{
				if (x >= pair.Value.Left && x < pair.Value.Right)
				{
					return pair.Key;
				}
			}
			return null;
		}

		private void HandleNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			int glyphLeft = e.Node.Level * kIndent;
			if (e.X >= glyphLeft && e.X < glyphLeft + kIndent && e.Node.Nodes.Count > 0)
			{
				e.Node.Toggle();
			}
			TreeListColumn column = ColumnAt(e.X);
			if (column != null)
			{
				FocusedColumn = column;
			}
		}

		private void HandleNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			TreeListNode node = e.Node.Tag as TreeListNode;
			TreeListColumn column = ColumnAt(e.X);
			if (node != null && column != null)
			{
				ShowEditor(node, column);
			}
		}

		/// <summary>Opens a text editor over the cell unless the column or member is read-only.</summary>
		private void ShowEditor(TreeListNode node, TreeListColumn column)
		{
			CloseEditor();
			PropertyDescriptor property = mProperties.Find(column.FieldName, false);
			if (property == null || property.IsReadOnly || column.OptionsColumn.ReadOnly || !column.OptionsColumn.AllowEdit || !mOptionsBehavior.Editable || (column.ColumnEdit != null && column.ColumnEdit.ReadOnly))
			{
				return;
			}
			GetCustomNodeCellEditEventArgs args = new GetCustomNodeCellEditEventArgs(node, column, column.ColumnEdit ?? new RepositoryItemTextEdit());
			CustomNodeCellEdit?.Invoke(this, args);
			foreach (KeyValuePair<TreeListColumn, Rectangle> pair in GetColumnBounds(node.mTreeNode.Bounds.Y, node.mTreeNode.Bounds.Height))
			{
				if (pair.Key == column)
				{
					mEditedNode = node;
					mEditedColumn = column;
					mEditor = new TextBox();
					mEditor.Bounds = pair.Value;
					object value = node[column.FieldName];
					mEditor.Text = value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
					mEditor.KeyDown += (s, e) =>
					{
						if (e.KeyCode == Keys.Enter) CloseEditor();
						else if (e.KeyCode == Keys.Escape) HideEditor();
					};
					mEditor.LostFocus += (s, e) =>
					{
						args.RepositoryItem?.RaiseLostFocus(s);
						CloseEditor();
					};
					mTreeView.Controls.Add(mEditor);
					mEditor.Focus();
					mEditor.SelectAll();
				}
			}
		}

		/// <summary>Writes the open editor's text to the cell (converted to the member's type) and closes it.</summary>
		public void CloseEditor()
		{
			if (mEditor == null)
			{
				return;
			}
			TreeListNode node = mEditedNode;
			TreeListColumn column = mEditedColumn;
			string text = mEditor.Text;
			HideEditor();
			Type type = Nullable.GetUnderlyingType(column.ColumnType) ?? column.ColumnType;
			object value;
			try
			{
				if (text.Length == 0 && type != typeof(string))
				{
					value = node.mRow is DataRowView ? (object)DBNull.Value : null;
				}
				else
				{
					value = type == typeof(object) ? text : TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.CurrentCulture, text);
				}
			}
			catch (Exception)
			{
				return;
			}
			if (object.Equals(value, node[column.FieldName]))
			{
				return;
			}
			node[column.FieldName] = value;
			CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, column, value));
			column.ColumnEdit?.RaiseEditValueChanged(this);
		}

		/// <summary>Closes the open editor without writing its text.</summary>
		public void HideEditor()
		{
			if (mEditor != null)
			{
				TextBox editor = mEditor;
				mEditor = null;
				mEditedNode = null;
				mTreeView.Controls.Remove(editor);
				editor.Dispose();
				mTreeView.Focus();
			}
		}

		#endregion
	}
}
