using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class JobPropertiesForm
	{
		public FlowLayoutPanel flpAutoSave;
		public TextBox txtbxPricePrecision;
		public CheckBox cbCostTimingUnawarded;
		public CheckBox cbCostDistributionForRevenue;
		public DateEdit dtJobOptBidDueDate;
		public DateEdit dtJobOptProposalExpirationDate;
		public DateEdit dtJobOptMobilizationStartDate;
		public DateEdit dtJobOptOutageStartDate;
		public DateEdit dtJobOptOutageFinishDate;
		public DateEdit dtJobOptDemobilizationEndDate;
		public DateEdit dtJobOptPrepareDate;
		public DateEdit dtJobOptNew3;
		public DateEdit dtJobOptNew4;
		public NumericUpDown nudBenchmarkGreenPercent;
		public NumericUpDown nudBenchmarkYellowPercent;
		public NumericUpDown nudBenchmarkRedPercent;
		public NumericUpDown nudBenchmarkGreenStdDev;
		public NumericUpDown nudBenchmarkYellowStdDev;
		public NumericUpDown nudBenchmarkRedStdDev;
		public NumericUpDown nudHistoricalDataPointsMinimum;
		public TabPageEx tpJobTrackingForecastMethods;

		/// <summary>One row a schedule tag (PrimaveraScheduleHelper.JobScheduleTagColumnNames): caption, value, mapping button.</summary>
		protected List<Label> mScheduleTagLabels = new List<Label>();
		protected List<TextBox> mScheduleTagTextBoxes = new List<TextBox>();
		protected List<Button> mScheduleTagButtons = new List<Button>();

		private void AddJobPropertiesFields()
		{
			ClientSize = new System.Drawing.Size(720, 640);
			flpAutoSave = new FlowLayoutPanel { Name = "flpAutoSave", AutoSize = true };
			chkAutoSave.Parent?.Controls.Remove(chkAutoSave);
			flpAutoSave.Controls.Add(chkAutoSave);
			AddField(null, flpAutoSave);
			txtbxPricePrecision = new TextBox { Name = "txtbxPricePrecision", Width = 260 };
			AddField(NewLabel("Price Precision:"), txtbxPricePrecision);
			cbCostTimingUnawarded = new CheckBox { Name = "cbCostTimingUnawarded", Text = "Cost Timing Unawarded", AutoSize = true };
			AddField(null, cbCostTimingUnawarded);
			cbCostDistributionForRevenue = new CheckBox { Name = "cbCostDistributionForRevenue", Text = "Cost Distribution For Revenue", AutoSize = true };
			AddField(null, cbCostDistributionForRevenue);
			dtJobOptBidDueDate = NewDateField("dtJobOptBidDueDate", lblJobOptBidDueDate);
			dtJobOptProposalExpirationDate = NewDateField("dtJobOptProposalExpirationDate", lblJobOptProposalExpirationDate);
			dtJobOptMobilizationStartDate = NewDateField("dtJobOptMobilizationStartDate", lblJobOptMobilizationStartDate);
			dtJobOptOutageStartDate = NewDateField("dtJobOptOutageStartDate", lblJobOptOutageStartDate);
			dtJobOptOutageFinishDate = NewDateField("dtJobOptOutageFinishDate", lblJobOptOutageFinishDate);
			dtJobOptDemobilizationEndDate = NewDateField("dtJobOptDemobilizationEndDate", lblJobOptDemobilizationEndDate);
			dtJobOptPrepareDate = NewDateField("dtJobOptPrepareDate", lblJobOptPrepareDate);
			dtJobOptNew3 = NewDateField("dtJobOptNew3", lblJobOptNew3);
			dtJobOptNew4 = NewDateField("dtJobOptNew4", lblJobOptNew4);
			nudBenchmarkGreenPercent = NewNumberField("nudBenchmarkGreenPercent", "Benchmark Green Percent:");
			nudBenchmarkYellowPercent = NewNumberField("nudBenchmarkYellowPercent", "Benchmark Yellow Percent:");
			nudBenchmarkRedPercent = NewNumberField("nudBenchmarkRedPercent", "Benchmark Red Percent:");
			nudBenchmarkGreenStdDev = NewNumberField("nudBenchmarkGreenStdDev", "Benchmark Green Std Dev:");
			nudBenchmarkYellowStdDev = NewNumberField("nudBenchmarkYellowStdDev", "Benchmark Yellow Std Dev:");
			nudBenchmarkRedStdDev = NewNumberField("nudBenchmarkRedStdDev", "Benchmark Red Std Dev:");
			nudHistoricalDataPointsMinimum = NewNumberField("nudHistoricalDataPointsMinimum", "Historical Data Points Minimum:");
			tpJobTrackingForecastMethods = new TabPageEx { Name = "tpJobTrackingForecastMethods", Text = "Forecast Methods" };
			tabJobTracking.TabPages.Add(tpJobTrackingForecastMethods);
			for (int i = 0; i < PrimaveraScheduleHelper.JobScheduleTagColumnNames.Length; i++)
			{
				Label label = NewLabel(PrimaveraScheduleHelper.JobScheduleTagColumnNames[i] + ":");
				TextBox textBox = new TextBox { Name = "txtScheduleTag" + (i + 1), Width = 220 };
				Button button = new Button { Name = "btnScheduleTag" + (i + 1), Text = "...", Width = 30 };
				FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
				row.Controls.Add(textBox);
				row.Controls.Add(button);
				AddField(label, row);
				mScheduleTagLabels.Add(label);
				mScheduleTagTextBoxes.Add(textBox);
				mScheduleTagButtons.Add(button);
			}
		}

		private DateEdit NewDateField(string name, Label label)
		{
			DateEdit dateEdit = new DateEdit { Name = name, Width = 260 };
			pnlFields.Controls.Remove(label);
			AddField(label, dateEdit);
			return dateEdit;
		}

		private NumericUpDown NewNumberField(string name, string caption)
		{
			NumericUpDown number = new NumericUpDown { Name = name, Width = 120, DecimalPlaces = 2, Maximum = 1000000 };
			AddField(NewLabel(caption), number);
			return number;
		}

		/// <summary>A row of option buttons in a container of their own, so that they are one group of their own.</summary>
		private FlowLayoutPanel NewOptionGroup(params RadioButton[] options)
		{
			FlowLayoutPanel group = new FlowLayoutPanel { AutoSize = true };
			group.Controls.AddRange(options);
			return group;
		}

		/// <summary>Shows or hides the schedule options that only some schedulers use (resources, price per unit).</summary>
		protected void SetScheduleOptionsVisible(bool isVisible)
		{
			grpScheduleResourceAccountCodes.Visible = isVisible;
			grpScheduleResourceBudgetedUnits.Visible = isVisible;
			grpPrimaveraResourceTypes.Visible = isVisible;
			grpPrimaveraPricePerUnit.Visible = isVisible;
		}
	}
}
