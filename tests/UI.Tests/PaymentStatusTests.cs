using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraTab;
using TalvoNix.DataAccess;
using TalvoNix.JobProgressServices;
using TalvoNix.JobProgressServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.UserInterface;
using Xunit;
using static TalvoNix.Tests.UIFixture;

namespace TalvoNix.Tests
{
	/// <summary>
	/// The commands of the Payment Status window (Job Tracking > Payment Status) and of its new-entries dialog, on a
	/// tracked job whose file holds two cost items (100 and 20 Each) and a pay item for each (P1, P2 at 12.5),
	/// with 40 and 10 done.
	/// </summary>
	public class PaymentStatusTests
	{
		private static Job CreateTrackedJob(string code)
		{
			UIFixture.Initialize();
			DataSet data = JobFile.Create(code);
			JobFile.AddPayItems(data, JobFile.AddCostItems(data, 100.0, 20.0), 12.5);
			DataTable contacts = data.Tables.Add("Contacts");
			contacts.Columns.Add("UID", typeof(Guid));
			contacts.Columns.Add("CompanyName", typeof(string));
			contacts.Rows.Add(Guid.NewGuid(), "Seller");
			DataAccessManager.SaveDataSet(data);
			Job job = Job.LoadJob(code);
			UIFixture.ActivateJobTracking(job);
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(PaymentStatusTests), "EnterProgress", true, job, "1", 40.0);
			BusinessObjectFactory.RequestWork(new[] { job }, typeof(PaymentStatusTests), "EnterProgress", true, job, "2", 10.0);
			return job;
		}

		/// <summary>A progress entry on the item of the WBS code, with an expense of 250 from the job's seller (on the business-object thread).</summary>
		private static void EnterProgress(Job job, string wbsCode, double quantity)
		{
			ProgressItem item = ProgressItemFactory.GetFactory().GetBusinessObjects(job).Cast<ProgressItem>().Single(pi => pi.WbsCode == wbsCode);
			ProgressItemDetail detail = ProgressItemDetailFactory.GetFactory().CreateProgressItemDetail(job, item, ProgressItemDetail.DetailTypes.Direct);
			detail.QuantityCompletePeriod = new Quantity(detail, quantity);
			ProgressItemDetailExpense expense = ProgressItemDetailExpenseFactory.GetFactory().CreateProgressItemDetailExpense(job, detail, "Ad-hoc");
			expense.ContactUID = ((Contact)ContactFactory.GetFactory().GetBusinessObjects(job)[0]).UID;
			expense.SetCostAmount(CostCategoryManager.GetCostCategory("Labor Base").Index, 250.0, false);
		}

		private static PaymentStatusDialog OpenPaymentStatus(Job job)
		{
			return (PaymentStatusDialog)DialogManager.Instance.ShowRegisterDialog(job, PaymentStatusFactory.GetFactory());
		}

		/// <summary>Selects the rows of the pay items of those IDs (the window's rows are made anew as its objects change).</summary>
		private static void SelectPayItems(PaymentStatusDialog window, params string[] payItemIDs)
		{
			// The rows made anew for the last change are shown once the window has handled its messages.
			Application.DoEvents();
			Select(window, "gridPaymentStatus", h => payItemIDs.Contains(((PaymentStatus)GetView(window, "gridPaymentStatus").GetRow(h)).PayItemID));
		}

		private static GridViewEx GetView(Form window, string gridName)
		{
			return ((GridControlEx)window.Controls.Find(gridName, true).Single()).PrimaryView;
		}

		private static void Select(Form window, string gridName, Func<int, bool> isSelected)
		{
			GridViewEx view = GetView(window, gridName);
			view.ClearSelection();
			foreach (int handle in Enumerable.Range(0, view.RowCount).Where(isSelected))
			{
				view.SelectRow(handle);
			}
		}

		/// <summary>
		/// Chooses the window's command that opens the new-entries dialog, there does what is asked and gives a comment
		/// to each row that accepts nothing (so it may be saved), then OK.
		/// </summary>
		private static void AddEntries(PaymentStatusDialog window, string identifier, Action<PaymentStatusNewDialog> inDialog = null, string comment = "none accepted")
		{
			Assert.True(WhileWindowOpens<PaymentStatusNewDialog>(() => ChooseAction(window, identifier), f => true, dialog =>
			{
				inDialog?.Invoke(dialog);
				GridViewEx view = GetView(dialog, "gridItems");
				foreach (DataRow row in Enumerable.Range(0, view.RowCount).Select(view.GetDataRow).Where(r => (double)r["QuantityAcceptedPeriod"] == 0))
				{
					row["Comment"] = comment;
				}
				((Button)dialog.Controls.Find("btnOk", true).Single()).PerformClick();
			}));
		}

		private static PaymentStatus GetStatus(Job job, string payItemID)
		{
			return PaymentStatusFactory.GetFactory().GetBusinessObjects(job).Cast<PaymentStatus>().Single(ps => ps.PayItemID == payItemID);
		}

		private static double[] GetAccepted(Job job, string payItemID)
		{
			return GetStatus(job, payItemID).GetOrderedDetails().Select(d => d.QuantityAcceptedPeriod.StoredValue).ToArray();
		}

		[Fact]
		public void AddNewAllThenSelected_MakesEntries_ReplaceRevisesTheLast_KeptWhenSavedAndReopened()
		{
			Job job = CreateTrackedJob("PSAddNew");
			PaymentStatusDialog window = OpenPaymentStatus(job);
			AddEntries(window, "AddNewAll");
			SelectPayItems(window, "P2");
			AddEntries(window, "AddNewSelected");
			SelectPayItems(window, "P2");
			AddEntries(window, "ReplaceSelected", null, "revised");
			window.Close();
			job.Save();
			job.Close();

			Job reopened = Job.LoadJob("PSAddNew");
			Assert.Equal(new[] { "none accepted" }, GetStatus(reopened, "P1").GetOrderedDetails().Select(d => d.Comment));
			Assert.Equal(new[] { "none accepted", "revised" }, GetStatus(reopened, "P2").GetOrderedDetails().Select(d => d.Comment));
			reopened.Close();
		}

		[Fact]
		public void AddNewAll_AcceptedBelowPendingWithoutComment_IsRefused_TheDialogKeepsWhatWasTyped()
		{
			Job job = CreateTrackedJob("PSRefused");
			PaymentStatusDialog window = OpenPaymentStatus(job);
			Assert.True(WhileWindowOpens<PaymentStatusNewDialog>(() => ChooseAction(window, "AddNewAll"), f => true, dialog =>
			{
				GridViewEx view = GetView(dialog, "gridItems");
				DataRow[] rows = Enumerable.Range(0, view.RowCount).Select(view.GetDataRow).OrderBy(r => r["PayItemID"]).ToArray();
				rows[0]["Comment"] = "none accepted";
				rows[1]["QuantityAcceptedPeriod"] = 4.0;
				Button ok = (Button)dialog.Controls.Find("btnOk", true).Single();
				LoggedMessages.Clear();
				ok.PerformClick();
				Assert.Contains(LoggedMessages, message => message.Contains("P2"));
				// After the next message (as the user's next keystroke) the dialog is still open with what was typed.
				dialog.BeginInvoke((System.Action)(() => dialog.BeginInvoke((System.Action)(() =>
				{
					rows[1]["Comment"] = "short delivery";
					ok.PerformClick();
				}))));
			}));

			Assert.Equal(new[] { 4.0 }, GetAccepted(job, "P2"));
			window.Close();
			job.Close();
		}

		[Fact]
		public void AcceptPending_SelectedThenAll_FillsTheAcceptedQuantities()
		{
			Job job = CreateTrackedJob("PSAccept");
			PaymentStatusDialog window = OpenPaymentStatus(job);
			AddEntries(window, "AddNewAll", dialog =>
			{
				Select(dialog, "gridItems", h => (string)GetView(dialog, "gridItems").GetDataRow(h)["PayItemID"] == "P1");
				ChooseAction(dialog, "UpdateAcceptedSelected");
			});
			AddEntries(window, "AddNewAll", dialog => ChooseAction(dialog, "UpdateAcceptedAll"));
			window.Close();

			Assert.Equal(new[] { 40.0, 0.0 }, GetAccepted(job, "P1"));
			Assert.Equal(new[] { 0.0, 10.0 }, GetAccepted(job, "P2"));
			Assert.Equal(40.0 * 12.5, GetStatus(job, "P1").RevenueAccepted);
			job.Close();
		}

		[Fact]
		public void UpdateIsBilled_SelectedThenAll_BillsTheEntries()
		{
			Job job = CreateTrackedJob("PSBilled");
			PaymentStatusDialog window = OpenPaymentStatus(job);
			AddEntries(window, "AddNewAll", dialog => ChooseAction(dialog, "UpdateAcceptedAll"));

			SelectPayItems(window, "P2");
			ChooseAction(window, "UpdateIsBilledSelected");
			Assert.Equal(0.0, GetStatus(job, "P1").QuantityBilled.StoredValue);
			Assert.Equal(10.0, GetStatus(job, "P2").QuantityBilled.StoredValue);
			ChooseAction(window, "UpdateIsBilledAll");
			Assert.Equal(40.0, GetStatus(job, "P1").QuantityBilled.StoredValue);
			Assert.Equal(40.0 * 12.5, GetStatus(job, "P1").RevenueBilled);
			window.Close();
			job.Close();
		}

		[Fact]
		public void Approve_SetsWhatIsApproved_UpdateApprovedApprovesIt()
		{
			Job job = CreateTrackedJob("PSApprove");
			PaymentStatusDialog window = OpenPaymentStatus(job);
			PaymentApproval seller = PaymentApprovalFactory.GetFactory().GetBusinessObjects(job).Cast<PaymentApproval>().Single();
			Assert.Equal(500.0, seller.ExpenseTotal);
			((XtraTabControl)window.Controls.Find("tabControl1", true).Single()).SelectedTabPageIndex = 1;
			Select(window, "gridPaymentApproval", h => true);

			ChooseAction(window, "ApproveCurrentSelected");
			Assert.Equal(500.0, seller.Approve);
			ChooseAction(window, "UpdateApprovedAll");
			Assert.Equal(500.0, seller.ApprovedTotal);
			Assert.Equal(0.0, seller.Approve);
			Assert.NotEqual(DataAccessManager.EmptyDateTime, seller.LastApprovalDate);
			window.Close();
			job.Close();
		}

		/// <summary>The commands the window's Actions menu shows as it opens.</summary>
		private static string[] GetShownActions(PaymentStatusDialog window)
		{
			ToolStripMenuItem menu = (ToolStripMenuItem)window.Controls.OfType<MenuStrip>().Single().Items["mnuActions"];
			menu.ShowDropDown();
			string[] shown = menu.DropDownItems.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Name).ToArray();
			menu.HideDropDown();
			return shown;
		}

		[Fact]
		public void ActionsMenu_ShowsOnlyTheCommandsOfTheTab_TheSelectedOnesOnlyWithASelection()
		{
			Job job = CreateTrackedJob("PSMenu");
			PaymentStatusDialog window = OpenPaymentStatus(job);
			string[] requests = GetShownActions(window);
			((XtraTabControl)window.Controls.Find("tabControl1", true).Single()).SelectedTabPageIndex = 1;
			DataGridView approvals = window.Controls.Find("gridPaymentApproval", true).Single().Controls.OfType<DataGridView>().Single();
			approvals.CurrentCell = null;
			approvals.ClearSelection();
			string[] approvalsUnselected = GetShownActions(window);
			Select(window, "gridPaymentApproval", h => true);

			Assert.Equal(PaymentStatusDialog.RequestActionIDs, requests.OrderBy(id => id, StringComparer.Ordinal));
			Assert.Equal(PaymentStatusDialog.ApprovalActionIDs.Where(id => !id.EndsWith("Selected")), approvalsUnselected.OrderBy(id => id, StringComparer.Ordinal));
			Assert.Equal(PaymentStatusDialog.ApprovalActionIDs, GetShownActions(window).OrderBy(id => id, StringComparer.Ordinal));
			window.Close();
			job.Close();
		}

		[Fact]
		public void NewEntriesDialog_ShowsTheSameColumnsAtEachOpening()
		{
			Job job = CreateTrackedJob("PSColumns");
			PaymentStatusDialog window = OpenPaymentStatus(job);
			List<string[]> captions = new List<string[]>();
			for (int i = 0; i < 2; i++)
			{
				AddEntries(window, "AddNewAll", dialog => captions.Add(((GridControlEx)dialog.Controls.Find("gridItems", true).Single()).Controls.OfType<DataGridView>().Single()
					.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray()));
			}

			Assert.Equal(captions[0], captions[1]);
			Assert.Single(captions[1], DefaultColumnCaptions.PaymentStatuses_PayItemID);
			window.Close();
			job.Close();
		}

		[Fact]
		public void SellerPickedFromTheLibrarysContacts_IsKept_ShowsItsName_AndHasItsApprovalRow()
		{
			Job job = CreateTrackedJob("PSLibrarySeller");
			Job library = MainInterface.Startup.OpenLibraryJob();
			Contact builder = (Contact)BusinessObjectFactory.RequestWork(new[] { library }, ContactFactory.GetFactory(), "CreateContact", true, library, null);
			builder.CompanyName = "Builder";
			ProgressItemDetailExpense expense = (ProgressItemDetailExpense)ProgressItemDetailExpenseFactory.GetFactory().GetBusinessObjects(job)[0];
			using (JobProgressDetailExpenseRecordDialog dialog = OpenRecord<JobProgressDetailExpenseRecordDialog>(job, expense))
			{
				LookUpEditEx seller = (LookUpEditEx)dialog.Controls.Find("lkupSeller", true).Single();
				seller.EditValue = builder.UID;
				Assert.Equal("Builder", seller.Text);
			}
			Assert.Equal(builder.UID.ToString(), expense.Contact.OutlookEntryID);

			PaymentStatusDialog window = OpenPaymentStatus(job);
			((XtraTabControl)window.Controls.Find("tabControl1", true).Single()).SelectedTabPageIndex = 1;
			GridViewEx approvals = GetView(window, "gridPaymentApproval");
			Assert.Contains("Builder", Enumerable.Range(0, approvals.RowCount).Select(h => ((PaymentApproval)approvals.GetRow(h)).Contact.ToString()));
			window.Close();
			job.Close();
		}

		[Fact]
		public void Delete_SelectedThenAll_RemovesTheLastEntryOfEachItem()
		{
			Job job = CreateTrackedJob("PSDelete");
			PaymentStatusDialog window = OpenPaymentStatus(job);
			AddEntries(window, "AddNewAll");
			AddEntries(window, "AddNewAll");
			SelectPayItems(window, "P1");

			foreach (string identifier in new[] { "DeleteSelected", "DeleteAll" })
			{
				Assert.True(WhileWindowOpens<HDYesNoForm>(() => ChooseAction(window, identifier), f => true, confirm => ((Button)confirm.Controls.Find("btnYes", true).Single()).PerformClick()));
			}
			Assert.Empty(GetStatus(job, "P1").GetOrderedDetails());
			Assert.Single(GetStatus(job, "P2").GetOrderedDetails());
			window.Close();
			job.Close();
		}
	}
}
