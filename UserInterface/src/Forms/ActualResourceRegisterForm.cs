using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the actual resource register: the grids of employees, machines and groups.
	/// </summary>
	public class ActualResourceRegisterForm : HDForm
	{
		public GridControlEx gridEmployees;
		public GridControlEx gridMachines;
		public TabControlEx tabs;
		public TabPageEx tabPageGroups;
		public TabPageEx tabPageMachines;
		public TabPageEx tabPageEmployees;
		public GridControlEx gridGroups;
		protected TableLayoutPanel pnlFields;

		public ActualResourceRegisterForm()
		{
			pnlFields = new TableLayoutPanel();
			pnlFields.Dock = DockStyle.Fill;
			pnlFields.AutoScroll = true;
			pnlFields.ColumnCount = 2;
			pnlFields.Padding = new Padding(6);
			gridEmployees = new GridControlEx();
			gridEmployees.Name = "gridEmployees";
			gridEmployees.Size = new Size(520, 200);
			gridMachines = new GridControlEx();
			gridMachines.Name = "gridMachines";
			gridMachines.Size = new Size(520, 200);
			tabs = new TabControlEx();
			tabs.Name = "tabs";
			tabs.Size = new Size(600, 420);
			tabPageGroups = new TabPageEx();
			tabPageGroups.Name = "tabPageGroups";
			tabPageGroups.Text = "Groups";
			tabPageMachines = new TabPageEx();
			tabPageMachines.Name = "tabPageMachines";
			tabPageMachines.Text = "Machines";
			tabPageEmployees = new TabPageEx();
			tabPageEmployees.Name = "tabPageEmployees";
			tabPageEmployees.Text = "Employees";
			gridGroups = new GridControlEx();
			gridGroups.Name = "gridGroups";
			gridGroups.Size = new Size(520, 200);
			gridEmployees.Dock = DockStyle.Fill;
			gridMachines.Dock = DockStyle.Fill;
			gridGroups.Dock = DockStyle.Fill;
			tabPageEmployees.Controls.Add(gridEmployees);
			tabPageMachines.Controls.Add(gridMachines);
			tabPageGroups.Controls.Add(gridGroups);
			tabs.TabPages.Add(tabPageEmployees);
			tabs.TabPages.Add(tabPageMachines);
			tabs.TabPages.Add(tabPageGroups);
			AddRow(null, tabs);
			Controls.Add(pnlFields);
			ClientSize = new Size(640, 480);
			Text = "Employees and Machines";
		}

		private void AddRow(Control caption, Control control)
		{
			int row = pnlFields.RowCount++;
			pnlFields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			if (caption != null)
			{
				pnlFields.Controls.Add(caption, 0, row);
			}
			pnlFields.Controls.Add(control, 1, row);
		}
	}
}
