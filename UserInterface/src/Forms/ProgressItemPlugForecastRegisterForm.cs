using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the plug forecast register: a menu bar (the window's actions), a grid of the
	/// items, the scale-man-hours choice and OK / Cancel.
	/// </summary>
	public partial class ProgressItemPlugForecastRegisterForm : HDForm
	{
		protected MenuStrip menuStrip;
		protected GridControlEx gridControl;
		protected CheckEdit cbScaleManHours;
		protected Button btnOk;
		protected Button btnCancel;

		public ProgressItemPlugForecastRegisterForm()
		{
			ClientSize = new Size(900, 560);
			menuStrip = new MenuStrip();
			menuStrip.Name = "menuStrip";
			menuStrip.Dock = DockStyle.Top;
			gridControl = new GridControlEx();
			gridControl.Name = "gridControl";
			gridControl.Location = new Point(12, 36);
			gridControl.Size = new Size(876, 476);
			gridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			cbScaleManHours = new CheckEdit();
			cbScaleManHours.Name = "cbScaleManHours";
			cbScaleManHours.Text = "Scale man hours";
			cbScaleManHours.Location = new Point(12, 524);
			cbScaleManHours.Width = 300;
			cbScaleManHours.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnOk = new Button();
			btnOk.Name = "btnOk";
			btnOk.Text = "OK";
			btnOk.Location = new Point(732, 524);
			btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.Location = new Point(813, 524);
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOk.Visible = false;
			btnCancel.Visible = false;
			Controls.Add(gridControl);
			Controls.Add(cbScaleManHours);
			Controls.Add(btnOk);
			Controls.Add(btnCancel);
			Controls.Add(menuStrip);
		}
	}
}
