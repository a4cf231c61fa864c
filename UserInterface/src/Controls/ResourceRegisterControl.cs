using System.Linq;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the resource register: a tab per resource type ("All" first), each holding one grid.
	/// </summary>
	public class ResourceRegisterControl : UserControl
	{
		public TabControlEx mTabControl;
		public TabPageEx mTabPageAll;
		public TabPageEx mTabPageLabor;
		public TabPageEx mTabPageEquipment;
		public TabPageEx mTabPageRentedEquipment;
		public TabPageEx mTabPageInstalledMaterial;
		public TabPageEx mTabPageInstalledEquipment;
		public TabPageEx mTabPageSupply;
		public TabPageEx mTabPageUnique;
		public GridControlEx gridAll;
		public GridControlEx gridLabor;
		public GridControlEx gridEquipment;
		public GridControlEx gridRentedEquipment;
		public GridControlEx gridInstalledMaterial;
		public GridControlEx gridInstalledEquipment;
		public GridControlEx gridSupply;
		public GridControlEx gridUnique;

		public ResourceRegisterControl()
		{
			mTabControl = new TabControlEx();
			mTabControl.Name = "mTabControl";
			mTabControl.Dock = DockStyle.Fill;
			mTabPageAll = AddPage("mTabPageAll", "All", out gridAll, "gridAll");
			mTabPageLabor = AddPage("mTabPageLabor", "Labor", out gridLabor, "gridLabor");
			mTabPageEquipment = AddPage("mTabPageEquipment", "Equipment", out gridEquipment, "gridEquipment");
			mTabPageRentedEquipment = AddPage("mTabPageRentedEquipment", "Rented Equipment", out gridRentedEquipment, "gridRentedEquipment");
			mTabPageInstalledMaterial = AddPage("mTabPageInstalledMaterial", "Installed Material", out gridInstalledMaterial, "gridInstalledMaterial");
			mTabPageInstalledEquipment = AddPage("mTabPageInstalledEquipment", "Installed Equipment", out gridInstalledEquipment, "gridInstalledEquipment");
			mTabPageSupply = AddPage("mTabPageSupply", "Supplies", out gridSupply, "gridSupply");
			mTabPageUnique = AddPage("mTabPageUnique", "Unique", out gridUnique, "gridUnique");
			Controls.Add(mTabControl);
			Dock = DockStyle.Fill;
		}

		private TabPageEx AddPage(string name, string text, out GridControlEx grid, string gridName)
		{
			TabPageEx page = new TabPageEx();
			page.Name = name;
			page.Text = text;
			grid = new GridControlEx();
			grid.Name = gridName;
			grid.Dock = DockStyle.Fill;
			page.Controls.Add(grid);
			mTabControl.TabPages.Add(page);
			return page;
		}

		/// <summary>Every grid of the register, the "All" grid first.</summary>
		public GridControlEx[] Grids
		{
			get { return new GridControlEx[] { gridAll, gridLabor, gridEquipment, gridRentedEquipment, gridInstalledMaterial, gridInstalledEquipment, gridSupply, gridUnique }; }
		}

		/// <summary>The grids that show resources (all of them: the "All" grid shows every type).</summary>
		public GridControlEx[] ResourceGrids
		{
			get { return Grids; }
		}

		/// <summary>The grid on the selected tab.</summary>
		public GridControlEx ActiveGrid
		{
			get
			{
				TabPageEx page = mTabControl.SelectedTabPage as TabPageEx;
				return (page == null ? null : page.Controls.OfType<GridControlEx>().FirstOrDefault());
			}
			set
			{
				TabPageEx page = Grids.Contains(value) ? value.Parent as TabPageEx : null;
				if (page != null)
				{
					mTabControl.SelectedTabPage = page;
				}
			}
		}
	}
}
