using System.Collections;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using Xunit;

namespace TalvoNix.Tests
{
	public class JobPropertiesDialogTests
	{
		/// <summary>The job's properties dialog, as the program's Job Properties command makes it (without its modal loop).</summary>
		private static JobPropertiesForm OpenJobProperties(Job job)
		{
			JobPropertiesForm dialog = (JobPropertiesForm)DialogManager.CreateRecordDialog(job, new ArrayList { job }, null);
			dialog.Show();
			Application.DoEvents();
			return dialog;
		}

		[Fact]
		public void JobProperties_EditsAreKeptAndSavedWithTheJob()
		{
			Job job = ResourceFixture.CreateJob();
			JobPropertiesForm dialog = OpenJobProperties(job);
			Assert.Equal("Job Properties - " + job.Code, dialog.Text);

			dialog.txtNotes.Text = "Night shifts in March";
			dialog.txtWorkHrsPerShift.Text = "9.5";
			dialog.btnOK.PerformClick();
			job.Save();
			string code = job.Code;
			job.Close();

			Job reloaded = Job.LoadJob(code);
			Assert.Equal("Night shifts in March", reloaded.Notes);
			Assert.Equal(9.5, reloaded.WorkHoursPerShift);
		}

		[Fact]
		public void JobProperties_TrackingModeBasisAndForAnyItem_AreEachTheirOwnOptionGroup()
		{
			Job job = ResourceFixture.CreateJob();
			JobPropertiesForm dialog = OpenJobProperties(job);
			dialog.rbTrackPhaseCode.PerformClick();
			dialog.rbPercentCompleteManHour.PerformClick();
			dialog.rbForAnyItem.PerformClick();
			dialog.rbPercentCompleteCB.PerformClick();
			dialog.btnOK.PerformClick();
			Assert.True(job.IsUsingPhaseCodes && job.IsPercentCompleteByManHourContribution && job.IsTrackingAllowedForAnyItem && job.IsPercentCompleteByCurrentBudget);

			dialog = OpenJobProperties(job);
			Assert.True(dialog.rbTrackPhaseCode.Checked && dialog.rbPercentCompleteManHour.Checked && dialog.rbForAnyItem.Checked && dialog.rbPercentCompleteCB.Checked);
			dialog.btnCancel.PerformClick();
		}

		[Fact]
		public void PrimaveraSubcontractAndSuppliesBoxes_ShowAndKeepTheirOwnExpenseCategory()
		{
			Job job = ResourceFixture.CreateJob();
			job.PrimaveraExpenseCategorySubcontract = "Subcontracts";
			job.PrimaveraExpenseCategorySupplies = "Consumables";
			JobPropertiesForm dialog = OpenJobProperties(job);
			Assert.Equal("Subcontracts", dialog.cboPrimaveraExpenseCategorySubcontract.Text);
			Assert.Equal("Consumables", dialog.cboPrimaveraExpenseCategorySupplies.Text);

			dialog.cboPrimaveraExpenseCategorySubcontract.Text = "Trade contracts";
			dialog.btnOK.PerformClick();
			Assert.Equal("Trade contracts", job.PrimaveraExpenseCategorySubcontract);
			Assert.Equal("Consumables", job.PrimaveraExpenseCategorySupplies);
		}

		[Fact]
		public void ScheduleTagsToggle_IncludesAllAndCancelPutsEachTagBack()
		{
			Job job = ResourceFixture.CreateJob();
			job.IsScheduleTags = true;
			job.ScheduleTag2 = ((int)PrimaveraScheduleHelper.ScheduleTagFieldType.DoNotInclude).ToString();
			JobPropertiesForm dialog = OpenJobProperties(job);

			// One tag is not included, so the toggle includes them all.
			dialog.btnScheduleTagsToggleIncludeAll.PerformClick();
			Assert.All(PrimaveraScheduleHelper.JobScheduleTagColumnNames, column => Assert.Equal("1", job.GetColumnString(column)));

			dialog.btnCancel.PerformClick();
			Assert.Equal(new string[] { null, "0", null, null, null }, PrimaveraScheduleHelper.JobScheduleTagColumnNames.Select(job.GetColumnString).ToArray());
		}
	}
}
