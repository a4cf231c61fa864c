using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the payment status register: a tab of payment requests and a tab of approvals,
	/// each a grid.
	/// </summary>
	public class PaymentStatusForm : HDForm
	{
		protected XtraTabControl tabControl1;
		protected XtraTabPage tabRequests;
		protected XtraTabPage tabApprovals;
		protected GridControlEx gridPaymentStatus;
		protected GridControlEx gridPaymentApproval;

		public PaymentStatusForm()
		{
			gridPaymentStatus = new GridControlEx();
			gridPaymentStatus.Name = "gridPaymentStatus";
			gridPaymentStatus.Dock = DockStyle.Fill;
			gridPaymentApproval = new GridControlEx();
			gridPaymentApproval.Name = "gridPaymentApproval";
			gridPaymentApproval.Dock = DockStyle.Fill;
			tabRequests = new XtraTabPage();
			tabRequests.Name = "tabRequests";
			tabRequests.Text = "Requests";
			tabRequests.Controls.Add(gridPaymentStatus);
			tabApprovals = new XtraTabPage();
			tabApprovals.Name = "tabApprovals";
			tabApprovals.Text = "Approvals";
			tabApprovals.Controls.Add(gridPaymentApproval);
			tabControl1 = new XtraTabControl();
			tabControl1.Name = "tabControl1";
			tabControl1.Dock = DockStyle.Fill;
			tabControl1.TabPages.Add(tabRequests);
			tabControl1.TabPages.Add(tabApprovals);
			Controls.Add(tabControl1);
			ClientSize = new Size(900, 560);
		}
	}
}
