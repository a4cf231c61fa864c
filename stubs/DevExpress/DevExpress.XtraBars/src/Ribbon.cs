// Stand-in for DevExpress.XtraBars.Ribbon (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	/// <summary>A command of a ribbon, known by its name; its caption is what the ribbon shows.</summary>
	public class BarItem
	{
		private string mCaption;

		public BarItem(string name, string caption)
		{
			Name = name;
			mCaption = caption;
		}

		public string Name { get; private set; }

		public string Caption
		{
			get { return mCaption; }
			set
			{
				mCaption = value;
				CaptionChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>Raised when the user chooses the command.</summary>
		public event EventHandler ItemClick;

		internal event EventHandler CaptionChanged;

		internal void PerformClick()
		{
			ItemClick?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace DevExpress.XtraBars.Ribbon
{
	/// <summary>The commands of a ribbon, found by name.</summary>
	public class RibbonBarItems : IEnumerable<BarItem>
	{
		private readonly List<BarItem> mItems = new List<BarItem>();

		internal event EventHandler<BarItemEventArgs> ItemAdded;

		/// <summary>The command of that name; null when the ribbon has none.</summary>
		public BarItem this[string name]
		{
			get { return mItems.Find(item => item.Name == name); }
		}

		public void Add(BarItem item)
		{
			mItems.Add(item);
			ItemAdded?.Invoke(this, new BarItemEventArgs(item));
		}

		public IEnumerator<BarItem> GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mItems.GetEnumerator();
		}
	}

	internal class BarItemEventArgs : EventArgs
	{
		public BarItemEventArgs(BarItem item)
		{
			Item = item;
		}

		public BarItem Item { get; private set; }
	}

	/// <summary>The command bar at the top of a window: a button per command, showing its caption.</summary>
	public class RibbonControl : Control
	{
		private readonly RibbonBarItems mItems = new RibbonBarItems();
		private readonly ToolStrip mToolStrip = new ToolStrip();

		public RibbonControl()
		{
			mToolStrip.Dock = DockStyle.Fill;
			mToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			Controls.Add(mToolStrip);
			mItems.ItemAdded += HandleItemAdded;
		}

		public RibbonBarItems Items
		{
			get { return mItems; }
		}

		private void HandleItemAdded(object sender, BarItemEventArgs e)
		{
			BarItem item = e.Item;
			ToolStripButton button = new ToolStripButton(item.Caption);
			button.Name = item.Name;
			button.Click += (s, args) => item.PerformClick();
			item.CaptionChanged += (s, args) => button.Text = item.Caption;
			mToolStrip.Items.Add(button);
		}
	}
}
