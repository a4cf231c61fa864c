// Stand-in for DevExpress.XtraTreeList (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
	public class FocusedNodeChangedEventArgs : EventArgs
	{
		public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
		{
			OldNode = oldNode;
			Node = node;
		}

		public TreeListNode OldNode { get; private set; }
		public TreeListNode Node { get; private set; }
	}

	public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

	/// <summary>Lets a handler replace the value a cell shows.</summary>
	public class GetNodeDisplayValueEventArgs : EventArgs
	{
		public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value)
		{
			Node = node;
			Column = column;
			Value = value;
		}

		public TreeListNode Node { get; private set; }
		public TreeListColumn Column { get; private set; }
		public object Value { get; set; }
	}

	public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);

	/// <summary>Lets a handler colour one cell.</summary>
	public class GetCustomNodeCellStyleEventArgs : EventArgs
	{
		public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance)
		{
			Node = node;
			Column = column;
			Appearance = appearance;
		}

		public TreeListNode Node { get; private set; }
		public TreeListColumn Column { get; private set; }
		public AppearanceObject Appearance { get; private set; }
	}

	public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

	/// <summary>Lets a handler pick the editor of one cell.</summary>
	public class GetCustomNodeCellEditEventArgs : EventArgs
	{
		public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column, RepositoryItem repositoryItem)
		{
			Node = node;
			Column = column;
			RepositoryItem = repositoryItem;
		}

		public TreeListNode Node { get; private set; }
		public TreeListColumn Column { get; private set; }
		public RepositoryItem RepositoryItem { get; set; }
	}

	public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

	public class CellValueChangedEventArgs : EventArgs
	{
		public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value)
		{
			Node = node;
			Column = column;
			Value = value;
		}

		public TreeListNode Node { get; private set; }
		public TreeListColumn Column { get; private set; }
		public object Value { get; private set; }
	}

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
