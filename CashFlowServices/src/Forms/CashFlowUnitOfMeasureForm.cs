using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the cash flow unit of measure dialog: one unit lookup and OK.
	/// </summary>
	public class CashFlowUnitOfMeasureForm : HDForm
	{
		public LookUpEditEx lkupUM;

		public CashFlowUnitOfMeasureForm()
		{
			Text = "CashFlowUnitOfMeasure";
			ClientSize = new Size(300, 90);
			var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = true, AutoScroll = true };
			lkupUM = Add(layout, new LookUpEditEx(), "");
			var ok = Add(layout, new Button { DialogResult = DialogResult.OK }, "OK");
			AcceptButton = ok;
			Controls.Add(layout);
		}

		private static T Add<T>(Control parent, T control, string text) where T : Control
		{
			control.Text = text;
			parent.Controls.Add(control);
			return control;
		}
	}
}
