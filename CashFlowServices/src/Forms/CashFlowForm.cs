using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the cash flow dialog: the date and cost item range, the finance choices, the job properties,
	/// display settings and export (table) buttons and the chart (its area is named "Default"; titles 0 and 1 hold
	/// the finance cost and the schedule date).
	/// </summary>
	public class CashFlowForm : HDForm
	{
		public Chart mChart;
		public Button btnZoomReset;
		public Button btnJobProperties;
		public Button btnDisplaySettings;
		public Button btnTable;
		public CheckBox cbIncludeFinance;
		public DateEdit deRangeStart;
		public DateEdit deRangeEnd;
		public LookUpEditEx lkupCostItemRangeStart;
		public LookUpEditEx lkupCostItemRangeEnd;
		public RadioButton rbUseCash;
		public RadioButton rbUsePlug;

		public CashFlowForm()
		{
			Text = "CashFlow";
			ClientSize = new Size(1000, 700);
			var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
			deRangeStart = Add(top, new DateEdit(), "");
			deRangeEnd = Add(top, new DateEdit(), "");
			lkupCostItemRangeStart = Add(top, new LookUpEditEx(), "");
			lkupCostItemRangeEnd = Add(top, new LookUpEditEx(), "");
			cbIncludeFinance = Add(top, new CheckBox { AutoSize = true }, "Include finance");
			rbUseCash = Add(top, new RadioButton { AutoSize = true }, "Use cash");
			rbUsePlug = Add(top, new RadioButton { AutoSize = true }, "Use plug");
			btnZoomReset = Add(top, new Button(), "Reset zoom");
			btnJobProperties = Add(top, new Button { AutoSize = true }, "Job properties...");
			btnDisplaySettings = Add(top, new Button { AutoSize = true }, "Display settings...");
			btnTable = Add(top, new Button { AutoSize = true }, "Export table...");
			mChart = new Chart { Dock = DockStyle.Fill };
			mChart.ChartAreas.Add(new ChartArea("Default"));
			mChart.Legends.Add(new Legend("Default"));
			mChart.Titles.Add(new Title());
			mChart.Titles.Add(new Title());
			Controls.Add(mChart);
			Controls.Add(top);
		}

		private static T Add<T>(Control parent, T control, string text) where T : Control
		{
			control.Text = text;
			parent.Controls.Add(control);
			return control;
		}
	}
}
