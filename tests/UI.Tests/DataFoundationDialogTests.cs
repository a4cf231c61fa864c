using System.Linq;
using TalvoNix.DataFoundationServices;
using TalvoNix.DataFoundationServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>
	/// 011's registers and record dialogs as Estimate.exe opens them, on jobs the start makes.
	/// </summary>
	public class DataFoundationDialogTests
	{
		private static Account AddAccount(StandardRegisterDialog register, Job job, string code, string description)
		{
			Account account = (Account)register.RegisterController.CreateNewBusinessObject();
			AccountRecordDialog dialog = UIFixture.OpenRecord<AccountRecordDialog>(job, account);
			dialog.txtCode.Text = code;
			dialog.txtDescription.Text = description;
			dialog.btnOK.PerformClick();
			return account;
		}

		[Fact]
		public void AccountsRegister_AddEditDelete_ChangesStandAfterSaveAndReopen()
		{
			Job job = UIFixture.NewJob("UIAccounts");
			StandardRegisterDialog register = UIFixture.OpenRegister(job, AccountFactory.GetFactory());
			Assert.IsType<AccountRegisterDialog>(register);

			Account site = AddAccount(register, job, "100", "Site work");
			Account spare = AddAccount(register, job, "200", "Spare");
			Assert.Equal("100", site.Code);
			Assert.Equal(2, register.RegisterController.View.RowCount);
			Assert.Contains(register.RegisterController.GetShownBusinessObjects().Cast<Account>(), a => a.Description == "Site work");

			AccountRecordDialog edit = UIFixture.OpenRecord<AccountRecordDialog>(job, site);
			edit.txtDescription.Text = "Site preparation";
			edit.btnOK.PerformClick();
			// The register shows the edits once it has handled its messages, as between the user's clicks.
			System.Windows.Forms.Application.DoEvents();

			register.RegisterController.View.ClearSelection();
			register.RegisterController.View.FocusedRowHandle = register.RegisterController.View.GetRowHandle(register.RegisterController.GetShownBusinessObjects().IndexOf(spare));
			register.RegisterController.DeleteSelectedBusinessObjects();
			Assert.Equal(1, register.RegisterController.View.RowCount);
			register.Close();

			job.Save();
			job.Close();
			Job reopened = Job.LoadJob("UIAccounts");
			Account saved = (Account)AccountFactory.GetFactory().GetBusinessObjects(reopened).Cast<Account>().Single();
			Assert.Equal("100", saved.Code);
			Assert.Equal("Site preparation", saved.Description);
			reopened.Close();
		}

		[Fact]
		public void AccountRecordDialog_ExistingCode_IsRefusedWithItsMessage()
		{
			Job job = UIFixture.NewJob("UIDuplicate");
			StandardRegisterDialog register = UIFixture.OpenRegister(job, AccountFactory.GetFactory());
			AddAccount(register, job, "100", "Site work");

			Account second = (Account)register.RegisterController.CreateNewBusinessObject();
			AccountRecordDialog dialog = UIFixture.OpenRecord<AccountRecordDialog>(job, second);
			dialog.txtCode.Text = "100";
			dialog.btnOK.PerformClick();

			Assert.NotEqual("100", second.Code);
			Assert.Equal("", dialog.txtCode.Text);
			Assert.True(dialog.Visible);
			Assert.Contains(UIFixture.LoggedMessages, m => m.Contains("already has the Code '100'"));
			dialog.Close();
			register.Close();
			job.Close();
		}

		private static WbsDetail[] GetDetails(Job job, Wbs wbs)
		{
			return WbsDetailFactory.GetFactory().GetBusinessObjects(job, "WbsUID", wbs.UID).Cast<WbsDetail>().ToArray();
		}

		[Fact]
		public void WbsRecordDialog_DetailsGridAndDetailDialog_EditTheJobsDetails()
		{
			Job job = UIFixture.NewJob("UIWbs");
			Wbs wbs = (Wbs)WbsFactory.GetFactory().InsertNewObjects(job, null, null, null, false).Single();
			WbsRecordDialog wbsDialog = UIFixture.OpenRecord<WbsRecordDialog>(job, wbs);
			wbsDialog.txtCode.Text = "W1";
			Assert.Equal(1, wbsDialog.gridDetails.PrimaryView.RowCount);

			WbsDetail detail = (WbsDetail)WbsDetailFactory.GetFactory().InsertNewObjects(job, new System.Collections.ArrayList { wbs }, null, null, false).Single();
			System.Windows.Forms.Application.DoEvents();
			Assert.Equal(2, wbsDialog.gridDetails.PrimaryView.RowCount);
			wbsDialog.btnOK.PerformClick();
			Assert.Equal("W1", wbs.Code);
			WbsDetailRecordDialog detailDialog = UIFixture.OpenRecord<WbsDetailRecordDialog>(job, detail);
			detailDialog.txtCode.Text = "D1";
			detailDialog.txtDescription.Text = "Footings";
			detailDialog.btnOK.PerformClick();
			Assert.Equal("D1", detail.Code);

			StandardRegisterDialog register = UIFixture.OpenRegister(job, WbsDetailFactory.GetFactory());
			Assert.IsType<WbsDetailRegisterDialog>(register);
			Assert.Contains(register.RegisterController.GetShownBusinessObjects().Cast<WbsDetail>(), d => d.Description == "Footings");
			register.Close();
			job.Close();
		}

		[Fact]
		public void QuantityRollUpRegister_NewRollUp_IsEditedInItsRecordDialog()
		{
			Job job = UIFixture.NewJob("UIRollUps");
			StandardRegisterDialog register = UIFixture.OpenRegister(job, QuantityRollUpFactory.GetFactory());
			Assert.IsType<QuantityRollUpRegisterDialog>(register);
			QuantityRollUp rollUp = (QuantityRollUp)register.RegisterController.CreateNewBusinessObject();

			QuantityRollUpRecordDialog dialog = UIFixture.OpenRecord<QuantityRollUpRecordDialog>(job, rollUp);
			dialog.txtCode.Text = "QR1";
			dialog.txtDescription.Text = "Concrete";
			dialog.btnOK.PerformClick();

			Assert.Equal("QR1", rollUp.Code);
			Assert.Contains(register.RegisterController.GetShownBusinessObjects().Cast<QuantityRollUp>(), r => r.Description == "Concrete");
			register.Close();
			job.Close();
		}

		[Fact]
		public void PriceCategoryAndLaborBurdenClassDialogs_EditTheJobsObjects()
		{
			Job job = UIFixture.NewJob("UICategories");
			PriceCategory category = (PriceCategory)PriceCategoryFactory.GetFactory().InsertNewObjects(job, null, null, null, false).Single();
			PriceCategoryRecordDialog categoryDialog = UIFixture.OpenRecord<PriceCategoryRecordDialog>(job, category);
			categoryDialog.txtDescription.Text = "Premium";
			categoryDialog.btnOK.PerformClick();
			Assert.Equal("Premium", category.Description);

			LaborBurdenClass burden = (LaborBurdenClass)LaborBurdenClassFactory.GetFactory().InsertNewObjects(job, null, null, null, false).Single();
			LaborBurdenClassRecordDialog burdenDialog = UIFixture.OpenRecord<LaborBurdenClassRecordDialog>(job, burden);
			burdenDialog.txtCode.Text = "LB1";
			burdenDialog.txtAddOnRatePercent.Text = "12.5";
			burdenDialog.btnOK.PerformClick();
			Assert.Equal("LB1", burden.Code);
			Assert.Equal(12.5, burden.AddOnRatePercent);
			job.Close();
		}

		[Fact]
		public void PriceCategoryRegister_New_IsRefusedAtTenCategories()
		{
			Job job = UIFixture.NewJob("UITenCategories");
			StandardRegisterDialog register = UIFixture.OpenRegister(job, PriceCategoryFactory.GetFactory());
			for (int i = 0; i < 10; i++)
			{
				PriceCategory category = (PriceCategory)register.RegisterController.CreateNewBusinessObject();
				category.Description = "Category " + i;
			}
			Assert.False(register.RegisterController.IsActionEnabled(RegisterController.kNewAction));
			Assert.Null(register.RegisterController.CreateNewBusinessObject());
			Assert.Equal(10, register.RegisterController.View.RowCount);
			register.Close();
			job.Close();
		}

		[Fact]
		public void WbsDetailRecordDialog_BlankedCode_IsKeptEmpty()
		{
			Job job = UIFixture.NewJob("UIBlankCode");
			Wbs wbs = (Wbs)WbsFactory.GetFactory().InsertNewObjects(job, null, null, null, false).Single();
			WbsDetail detail = (WbsDetail)WbsDetailFactory.GetFactory().InsertNewObjects(job, new System.Collections.ArrayList { wbs }, null, null, false).Single();
			WbsDetailRecordDialog dialog = UIFixture.OpenRecord<WbsDetailRecordDialog>(job, detail);
			dialog.txtCode.Text = "D1";
			dialog.btnOK.PerformClick();
			Assert.Equal("D1", detail.Code);

			dialog = UIFixture.OpenRecord<WbsDetailRecordDialog>(job, detail);
			dialog.txtCode.Text = "";
			dialog.btnOK.PerformClick();

			Assert.Equal("", detail.Code);
			Assert.False(dialog.Visible);
			job.Close();
		}

		[Fact]
		public void WbsRecordDialog_ViewDefaultDataBlocks_GivesTheDialogItsFirstSize()
		{
			Job job = UIFixture.NewJob("UIWbsLayout");
			Wbs wbs = (Wbs)WbsFactory.GetFactory().InsertNewObjects(job, null, null, null, false).Single();
			WbsRecordDialog dialog = UIFixture.OpenRecord<WbsRecordDialog>(job, wbs);
			System.Drawing.Size size = dialog.ClientSize;
			dialog.ClientSize = new System.Drawing.Size(size.Width + 100, size.Height + 50);

			dialog.menuItemViewDefaultDataBlocks.PerformClick();

			Assert.Equal(size, dialog.ClientSize);
			dialog.Close();
			job.Close();
		}

		[Fact]
		public void RecordDialog_Cancel_TakesBackTheObjectItMade()
		{
			Job job = UIFixture.NewJob("UICancel");
			Wbs wbs = (Wbs)WbsFactory.GetFactory().InsertNewObjects(job, null, null, null, false).Single();
			WbsDetail detail = (WbsDetail)WbsDetailFactory.GetFactory().InsertNewObjects(job, new System.Collections.ArrayList { wbs }, null, null, false).Single();
			WbsDetailRecordDialog dialog = UIFixture.OpenRecord<WbsDetailRecordDialog>(job, detail);
			dialog.btnNew.PerformClick();
			Assert.Equal(3, GetDetails(job, wbs).Length);
			dialog.btnCancel.PerformClick();
			Assert.Equal(2, GetDetails(job, wbs).Length);
			job.Close();
		}
	}
}
