// Stand-in for DevExpress.XtraBars.Ribbon (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	/// <summary>A command of a ribbon, known by its name; its caption is what the ribbon shows.</summary>
	public class BarItem
	{
		public BarItem(string name, string caption)
		{
			Name = name;
			Caption = caption;
		}

		public string Name { get; private set; }

		public string Caption { get; set; }
	}
}

namespace DevExpress.XtraBars.Ribbon
{
	/// <summary>The commands of a ribbon, found by name.</summary>
	public class RibbonBarItems : IEnumerable<BarItem>
	{
		private readonly List<BarItem> mItems = new List<BarItem>();

		/// <summary>The command of that name; null when the ribbon has none.</summary>
		public BarItem this[string name]
		{
			get { return mItems.Find(item => item.Name == name); }
		}

		public void Add(BarItem item)
		{
			mItems.Add(item);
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

	/// <summary>The command bar at the top of a window.</summary>
	public class RibbonControl : Control
	{
		private readonly RibbonBarItems mItems = new RibbonBarItems();

		public RibbonBarItems Items
		{
			get { return mItems; }
		}
	}
}
