using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.CommonStrings;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobProgressServices;
using TalvoNix.JobServices;
using TalvoNix.ImportExport.TimesheetRecordReport;
using TalvoNix.ResourceServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UserInterface;

namespace TalvoNix.MainInterface
{
	/// <summary>
	/// The main window: open or create a job (the library job "HDLibrary" too), save and close it,
	/// and open the registers and record dialogs of the parts in the build for it.
	/// </summary>
	public partial class MainForm : HDForm
	{
		private MenuStrip mnuMain;
		private ToolStripMenuItem mnuJob;
		private ToolStripMenuItem mnuRegisters;
		private ToolStripMenuItem mnuRecords;
		private ToolStripMenuItem mnuReports;
		private StatusStrip stsMain;
		private ToolStripStatusLabel lblJob;
		private Job mJob;

		public MainForm(string jobCode)
		{
			mnuMain = new MenuStrip();
			mnuJob = new ToolStripMenuItem("&Job");
			mnuJob.DropDownItems.Add(new ToolStripMenuItem("&Open or New Job...", null, (s, e) => PromptOpenJob()) { Name = "mnuOpenJob" });
			mnuJob.DropDownItems.Add(new ToolStripMenuItem("Open &Library Job", null, (s, e) => OpenJob(Startup.kLibraryJobCode)) { Name = "mnuOpenLibrary" });
			mnuJob.DropDownItems.Add(new ToolStripMenuItem("&Save", null, (s, e) => SaveJob()) { Name = "mnuSave", ShortcutKeys = Keys.Control | Keys.S });
			mnuJob.DropDownItems.Add(new ToolStripMenuItem("&Close", null, (s, e) => CloseJob()) { Name = "mnuClose" });
			mnuJob.DropDownItems.Add(new ToolStripMenuItem("Job &Properties...", null, (s, e) => ShowJobProperties()) { Name = "mnuJobProperties" });
			mnuJob.DropDownItems.Add(new ToolStripSeparator());
			mnuJob.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, (s, e) => Close()) { Name = "mnuExit" });

			// One command per register of the parts, opened as its factory says.
			mnuRegisters = new ToolStripMenuItem("&Registers");
			AddRegisterCommand("&Accounts", AccountFactory.GetFactory(), false);
			AddRegisterCommand("&WBS Details", WbsDetailFactory.GetFactory(), false);
			AddRegisterCommand("&Quantity Roll-Ups", QuantityRollUpFactory.GetFactory(), false);
			AddRegisterCommand("&Foundation Data", AccountFactory.GetFactory(), true);
			AddRegisterCommand("&Resources", ResourceFactory.GetFactory(), false);
			AddRegisterCommand("Resource &Costs", ResourceCostFactory.GetFactory(), false);
			AddRegisterCommand("C&rews", ResourceAssemblyFactory.GetFactory(), false);
			AddRegisterCommand("C&ontacts", ContactFactory.GetFactory(), false);
			AddRegisterCommand("Cost Cur&ves", CostCurveFactory.GetFactory(), false);
			mnuRegisters.DropDownItems.Add(new ToolStripMenuItem("&Employees and Machines", null, (s, e) =>
			{
				if (mJob != null)
				{
					TalvoNix.ResourceServices.GUI.ActualResourceRegisterDialog register = new TalvoNix.ResourceServices.GUI.ActualResourceRegisterDialog();
					register.Init(mJob);
					register.MdiParent = this;
					register.Show();
				}
			}) { Name = "mnuRegister" + ActualResourceFactory.GetFactory().TableName });
			AddRegisterCommand("&Published Jobs", PublishedJobFactory.GetFactory(), false);

			// One command per record dialog of the parts: the job's objects, each opening its record dialog.
			mnuRecords = new ToolStripMenuItem("Re&cords");
			AddRecordCommand("&Account", AccountFactory.GetFactory(), true);
			AddRecordCommand("&WBS", WbsFactory.GetFactory(), true);
			AddRecordCommand("WBS &Detail", WbsDetailFactory.GetFactory(), false);
			AddRecordCommand("&Quantity Roll-Up", QuantityRollUpFactory.GetFactory(), true);
			AddRecordCommand("&Price Category", PriceCategoryFactory.GetFactory(), true);
			AddRecordCommand("&Labour Burden Class", LaborBurdenClassFactory.GetFactory(), true);
			AddRecordCommand("P&rogress Item", ProgressItemFactory.GetFactory(), false);

			mnuReports = new ToolStripMenuItem("Re&ports");
			mnuReports.DropDownItems.Add(new ToolStripMenuItem("&Timesheet Record Report...", null, (s, e) =>
				TimesheetRecordReportGenerator.GenerateReport(TimesheetFactory.GetFactory().GetBusinessObjects(mJob))) { Name = "mnuTimesheetRecordReport" });
			mnuReports.DropDownItems.Add(new ToolStripMenuItem("&Cash Flow...", null, (s, e) => ShowCashFlow()) { Name = "mnuCashFlow" });

			mnuMain.Items.AddRange(new ToolStripItem[] { mnuJob, mnuRegisters, mnuRecords, mnuReports });
			mnuMain.Items.Add(CreateJobTrackingMenu());
			mnuMain.Items.Add(CreateActionMenu());
			mnuMain.Items.Add(CreateHelpMenu());
			stsMain = new StatusStrip();
			lblJob = new ToolStripStatusLabel();
			stsMain.Items.Add(lblJob);
			Controls.Add(stsMain);
			Controls.Add(mnuMain);
			MainMenuStrip = mnuMain;
			IsMdiContainer = true;
			ClientSize = new Size(900, 600);
			StartPosition = FormStartPosition.CenterScreen;
			mnuJob.DropDownOpening += (s, e) => UpdateCommands();
			UpdateCommands();

			Load += (s, e) => LoadServiceProviders();
			if (jobCode != null)
			{
				Load += (s, e) => OpenJob(jobCode);
			}
		}

		public Job Job
		{
			get { return mJob; }
		}

		private void AddRegisterCommand(string text, BusinessObjectFactory factory, bool isForEditing)
		{
			mnuRegisters.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, e) =>
			{
				if (mJob != null)
				{
					Form register = DialogManager.CreateRegisterDialog(mJob, factory, isForEditing ? factory.GetRegisterDialogTypeForEditing() : factory.GetRegisterDialogType());
					register.MdiParent = this;
					register.Show();
				}
			}) { Name = "mnuRegister" + factory.TableName + (isForEditing ? "Editing" : String.Empty) });
		}

		/// <summary>
		/// A command whose items are the job's objects of the factory (and New when allowed): each
		/// opens its record dialog, with Previous and Next through the others.
		/// </summary>
		private void AddRecordCommand(string text, BusinessObjectFactory factory, bool allowNew)
		{
			ToolStripMenuItem command = new ToolStripMenuItem(text) { Name = "mnuRecord" + factory.TableName };
			command.DropDownItems.Add(new ToolStripMenuItem("(none)"));
			command.DropDownOpening += (s, e) =>
			{
				command.DropDownItems.Clear();
				if (mJob == null)
				{
					return;
				}
				ArrayList objects = new ArrayList(factory.GetBusinessObjects(mJob).Cast<BusinessObject>().OrderBy(bo => bo.ToString(), StringComparer.CurrentCulture).ToList());
				if (allowNew)
				{
					command.DropDownItems.Add(new ToolStripMenuItem("New...", null, (s2, e2) => CreateAndOpenRecord(factory)));
				}
				foreach (BusinessObject bo in objects)
				{
					BusinessObject item = bo;
					command.DropDownItems.Add(new ToolStripMenuItem(bo.ToString(), null, (s2, e2) => DialogManager.ShowRecordDialog(mJob, new ArrayList { item }, this, objects)));
				}
			};
			mnuRecords.DropDownItems.Add(command);
		}

		private void CreateAndOpenRecord(BusinessObjectFactory factory)
		{
			List<BusinessObject> created;
			try
			{
				created = factory.InsertNewObjects(mJob, null, null, null, true);
			}
			catch (DataAccess.DataAccessException exception)
			{
				// The factory refuses the new object (e.g. one with the same key exists).
				ErrorHandler.Instance.ShowError(exception.Message);
				return;
			}
			BusinessObject bo = (created == null ? null : created.FirstOrDefault());
			if (bo != null && DialogManager.ShowRecordDialog(mJob, new ArrayList { bo }, this, null) != DialogResult.OK && !bo.IsDeleted)
			{
				bo.Delete(this, true);
			}
		}

		/// <summary>Opens the properties of the open job in the job's record dialog.</summary>
		private void ShowJobProperties()
		{
			if (mJob != null)
			{
				DialogManager.ShowRecordDialog(mJob, new ArrayList { mJob }, this, null);
				UpdateCommands();
			}
		}

		private void UpdateCommands()
		{
			mnuRegisters.Enabled = mnuRecords.Enabled = mnuReports.Enabled = mnuTracking.Enabled = (mJob != null);
			mnuJob.DropDownItems["mnuSave"].Enabled = mnuJob.DropDownItems["mnuClose"].Enabled = mnuJob.DropDownItems["mnuJobProperties"].Enabled = (mJob != null);
			Text = Tokens.Components.ProductNameEstimate + (mJob == null ? String.Empty : " - " + mJob.Code);
			lblJob.Text = (mJob == null ? "No job is open." : "Job " + mJob.Code + (mJob.IsJobDirty ? " (changed)" : String.Empty));
		}

		private void PromptOpenJob()
		{
			using (Form prompt = new Form())
			{
				ComboBox cboCode = new ComboBox { Left = 12, Top = 30, Width = 260 };
				cboCode.Items.AddRange(JobFactory.GetJobCodes().Cast<object>().ToArray());
				Button btnOK = new Button { Text = "OK", Left = 116, Top = 64, DialogResult = DialogResult.OK };
				Button btnCancel = new Button { Text = "Cancel", Left = 197, Top = 64, DialogResult = DialogResult.Cancel };
				prompt.Controls.AddRange(new Control[] { new Label { Text = "Job code (a new code makes a new job):", Left = 12, Top = 9, AutoSize = true }, cboCode, btnOK, btnCancel });
				prompt.Text = "Open or New Job";
				prompt.AcceptButton = btnOK;
				prompt.CancelButton = btnCancel;
				prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
				prompt.StartPosition = FormStartPosition.CenterParent;
				prompt.ClientSize = new Size(286, 100);
				if (prompt.ShowDialog(this) == DialogResult.OK && cboCode.Text.Trim().Length > 0)
				{
					OpenJob(cboCode.Text.Trim());
				}
			}
		}

		/// <summary>Closes the open job (when the user lets it) and opens or makes the job of the code.</summary>
		public void OpenJob(string code)
		{
			if (!CloseJob())
			{
				return;
			}
			using (new WaitCursor())
			{
				// The library job is loaded beside the job: the registers copy into it (Copy to Library).
				Job library = Startup.OpenLibraryJob();
				mJob = (String.Equals(code, Startup.kLibraryJobCode, StringComparison.OrdinalIgnoreCase) ? library : Startup.OpenOrCreateJob(code));
			}
			UpdateCommands();
		}

		public void SaveJob()
		{
			if (mJob != null)
			{
				mJob.Save();
				UpdateCommands();
			}
		}

		/// <summary>Closes the job's windows and the job, asking first whether to save its changes; false when the user cancels.</summary>
		public bool CloseJob()
		{
			if (mJob == null)
			{
				return true;
			}
			if (mJob.IsJobDirty)
			{
				DialogResult answer = MessageBox.Show(this, "Save the changes to job " + mJob.Code + "?", Tokens.Components.ProductNameEstimate, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (answer == DialogResult.Cancel)
				{
					return false;
				}
				if (answer == DialogResult.Yes)
				{
					mJob.Save();
				}
			}
			foreach (Form child in MdiChildren)
			{
				child.Close();
			}
			mJob.Close();
			mJob = null;
			UpdateCommands();
			return true;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (!CloseJob())
			{
				e.Cancel = true;
			}
			base.OnFormClosing(e);
		}
	}
}
