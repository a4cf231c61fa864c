using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the new payment status dialog: a menu bar (the window's actions), the period end
	/// date above a grid of the items, and an OK button.
	/// </summary>
	public class PaymentStatusNewForm : HDForm
	{
		protected MenuStrip menuStrip;
		protected Label lblDate;
		protected DateEditEx dtPeriodEnd;
		protected GridControlEx gridItems;
		protected Button btnOk;

		public PaymentStatusNewForm()
		{
			// The size comes first, so the anchored grid and OK button keep their places in it.
			ClientSize = new Size(800, 560);
			menuStrip = new MenuStrip();
			menuStrip.Name = "menuStrip";
			menuStrip.Dock = DockStyle.Top;
			lblDate = new Label();
			lblDate.Name = "lblDate";
			lblDate.Text = "Period end:";
			lblDate.Location = new Point(12, 39);
			lblDate.AutoSize = true;
			dtPeriodEnd = new DateEditEx();
			dtPeriodEnd.Name = "dtPeriodEnd";
			dtPeriodEnd.Location = new Point(120, 36);
			dtPeriodEnd.Width = 140;
			gridItems = new GridControlEx();
			gridItems.Name = "gridItems";
			gridItems.Location = new Point(12, 68);
			gridItems.Size = new Size(776, 446);
			gridItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			btnOk = new Button();
			btnOk.Name = "btnOk";
			btnOk.Text = "OK";
			// No DialogResult: the dialog gives OK once its checks pass (under Mono a button's DialogResult closes it before they run).
			btnOk.Location = new Point(713, 524);
			btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.Add(lblDate);
			Controls.Add(dtPeriodEnd);
			Controls.Add(gridItems);
			Controls.Add(btnOk);
			Controls.Add(menuStrip);
		}
	}
}
