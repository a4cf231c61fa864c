using System.Drawing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the new payment status dialog: the period end date above a grid of the items,
	/// and an OK button.
	/// </summary>
	public class PaymentStatusNewForm : HDForm
	{
		protected Label lblDate;
		protected DateEditEx dtPeriodEnd;
		protected GridControlEx gridItems;
		protected Button btnOk;

		public PaymentStatusNewForm()
		{
			lblDate = new Label();
			lblDate.Name = "lblDate";
			lblDate.Text = "Period end:";
			lblDate.Location = new Point(12, 15);
			lblDate.AutoSize = true;
			dtPeriodEnd = new DateEditEx();
			dtPeriodEnd.Name = "dtPeriodEnd";
			dtPeriodEnd.Location = new Point(120, 12);
			dtPeriodEnd.Width = 140;
			gridItems = new GridControlEx();
			gridItems.Name = "gridItems";
			gridItems.Location = new Point(12, 44);
			gridItems.Size = new Size(776, 470);
			gridItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			btnOk = new Button();
			btnOk.Name = "btnOk";
			btnOk.Text = "OK";
			btnOk.Location = new Point(713, 524);
			btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.Add(lblDate);
			Controls.Add(dtPeriodEnd);
			Controls.Add(gridItems);
			Controls.Add(btnOk);
			ClientSize = new Size(800, 560);
		}
	}
}
