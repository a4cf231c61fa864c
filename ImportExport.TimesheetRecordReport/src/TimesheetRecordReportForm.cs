using System.Drawing;
using System.Windows.Forms;
using TalvoNix.UserInterface;

namespace TalvoNix.ImportExport.TimesheetRecordReport
{
	/// <summary>
	/// The timesheet record report's options: what the report includes, what it leaves out, the
	/// blank rows of a data-entry form and the page orientation. TimesheetRecordReportGenerator
	/// reads them after OK.
	/// </summary>
	public class TimesheetRecordReportForm : HDForm
	{
		#region Fields
		private CheckBox mIncludeTags;
		private CheckBox mIncludeNotes;
		private CheckBox mIncludeStatusNotes;
		private CheckBox mExcludeCost;
		private CheckBox mDataEntryForm;
		private CheckBox mIncludeTimesheetCostPlanned;
		private CheckBox mIncludeTimesheetCostActual;
		private CheckBox mIncludeTimesheetCostBilling;
		private CheckBox mIncludeTrackingItemNotes;
		private CheckBox mIncludeTrackingItemQuantity;
		private CheckBox mIncludeTrackingItemCostPlannedUnit;
		private CheckBox mIncludeTrackingItemCostActualUnit;
		private CheckBox mIncludeTrackingItemCostBillingUnit;
		private CheckBox mIncludeTrackingItemCostPlannedTotal;
		private CheckBox mIncludeTrackingItemCostActualTotal;
		private CheckBox mIncludeTrackingItemCostBillingTotal;
		private CheckBox mIncludeDetails;
		private CheckBox mIncludeDetailNotes;
		private CheckBox mIncludeDetailTags;
		private CheckBox mIncludeDetailAddOnCost;
		private CheckBox mIncludeDetailCostActual;
		private CheckBox mIncludeDetailCostBilling;
		private CheckBox mIncludeExpenses;
		private CheckBox mIncludeExpenseNotes;
		private CheckBox mIncludeExpenseTags;
		private CheckBox mIncludeSeller;
		private CheckBox mIncludeExpenseCostActualUnit;
		private CheckBox mIncludeExpenseCostBillingUnit;
		private CheckBox mIncludeExpenseCostActualTotal;
		private CheckBox mIncludeExpenseCostBillingTotal;
		private CheckBox mIncludeSignatureBlock;
		private CheckBox mIncludeGrandTotal;
		private CheckBox mExcludeBlank;
		private CheckBox mExcludeEmptyDetails;
		private CheckBox mExcludeEmptyExpenses;
		private NumericUpDown mEmptyDetails;
		private NumericUpDown mEmptyTrackingItems;
		private CheckBox mLandscape;
		private Button mOkButton;
		private Button mCancelButton;
		#endregion

		#region Constructors
		public TimesheetRecordReportForm()
		{
			Text = "Timesheet record report";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;

			var options = new FlowLayoutPanel();
			options.FlowDirection = FlowDirection.TopDown;
			options.WrapContents = true;
			options.Dock = DockStyle.Fill;
			options.Padding = new Padding(8);

			mIncludeTags = NewOption(options, "Include tags", true);
			mIncludeNotes = NewOption(options, "Include notes", true);
			mIncludeStatusNotes = NewOption(options, "Include status notes", true);
			mExcludeCost = NewOption(options, "Exclude cost", false);
			mDataEntryForm = NewOption(options, "Data entry form", false);
			mIncludeTimesheetCostPlanned = NewOption(options, "Include timesheet cost planned", true);
			mIncludeTimesheetCostActual = NewOption(options, "Include timesheet cost actual", true);
			mIncludeTimesheetCostBilling = NewOption(options, "Include timesheet cost billing", true);
			mIncludeTrackingItemNotes = NewOption(options, "Include tracking item notes", true);
			mIncludeTrackingItemQuantity = NewOption(options, "Include tracking item quantity", true);
			mIncludeTrackingItemCostPlannedUnit = NewOption(options, "Include tracking item cost planned unit", true);
			mIncludeTrackingItemCostActualUnit = NewOption(options, "Include tracking item cost actual unit", true);
			mIncludeTrackingItemCostBillingUnit = NewOption(options, "Include tracking item cost billing unit", true);
			mIncludeTrackingItemCostPlannedTotal = NewOption(options, "Include tracking item cost planned total", true);
			mIncludeTrackingItemCostActualTotal = NewOption(options, "Include tracking item cost actual total", true);
			mIncludeTrackingItemCostBillingTotal = NewOption(options, "Include tracking item cost billing total", true);
			mIncludeDetails = NewOption(options, "Include details", true);
			mIncludeDetailNotes = NewOption(options, "Include detail notes", true);
			mIncludeDetailTags = NewOption(options, "Include detail tags", true);
			mIncludeDetailAddOnCost = NewOption(options, "Include detail add-on cost", true);
			mIncludeDetailCostActual = NewOption(options, "Include detail cost actual", true);
			mIncludeDetailCostBilling = NewOption(options, "Include detail cost billing", true);
			mIncludeExpenses = NewOption(options, "Include expenses", true);
			mIncludeExpenseNotes = NewOption(options, "Include expense notes", true);
			mIncludeExpenseTags = NewOption(options, "Include expense tags", true);
			mIncludeSeller = NewOption(options, "Include seller", true);
			mIncludeExpenseCostActualUnit = NewOption(options, "Include expense cost actual unit", true);
			mIncludeExpenseCostBillingUnit = NewOption(options, "Include expense cost billing unit", true);
			mIncludeExpenseCostActualTotal = NewOption(options, "Include expense cost actual total", true);
			mIncludeExpenseCostBillingTotal = NewOption(options, "Include expense cost billing total", true);
			mIncludeSignatureBlock = NewOption(options, "Include signature block", true);
			mIncludeGrandTotal = NewOption(options, "Include grand total", true);
			mExcludeBlank = NewOption(options, "Exclude blank", false);
			mExcludeEmptyDetails = NewOption(options, "Exclude empty details", false);
			mExcludeEmptyExpenses = NewOption(options, "Exclude empty expenses", false);
			mEmptyDetails = NewCount(options, "Empty details");
			mEmptyTrackingItems = NewCount(options, "Empty tracking items");
			mLandscape = NewOption(options, "Landscape", false);

			mOkButton = new Button();
			mOkButton.Text = "OK";
			mOkButton.DialogResult = DialogResult.OK;
			mCancelButton = new Button();
			mCancelButton.Text = "Cancel";
			mCancelButton.DialogResult = DialogResult.Cancel;
			var buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 36;
			buttons.Controls.Add(mCancelButton);
			buttons.Controls.Add(mOkButton);

			Controls.Add(options);
			Controls.Add(buttons);
			AcceptButton = mOkButton;
			CancelButton = mCancelButton;
			ClientSize = new Size(760, 560);
		}
		#endregion

		#region Options
		public bool IncludeTags
		{
			get { return mIncludeTags.Checked; }
		}

		public bool IncludeNotes
		{
			get { return mIncludeNotes.Checked; }
		}

		public bool IncludeStatusNotes
		{
			get { return mIncludeStatusNotes.Checked; }
		}

		public bool ExcludeCost
		{
			get { return mExcludeCost.Checked; }
		}

		public bool DataEntryForm
		{
			get { return mDataEntryForm.Checked; }
		}

		public bool IncludeTimesheetCostPlanned
		{
			get { return mIncludeTimesheetCostPlanned.Checked; }
		}

		public bool IncludeTimesheetCostActual
		{
			get { return mIncludeTimesheetCostActual.Checked; }
		}

		public bool IncludeTimesheetCostBilling
		{
			get { return mIncludeTimesheetCostBilling.Checked; }
		}

		public bool IncludeTrackingItemNotes
		{
			get { return mIncludeTrackingItemNotes.Checked; }
		}

		public bool IncludeTrackingItemQuantity
		{
			get { return mIncludeTrackingItemQuantity.Checked; }
		}

		public bool IncludeTrackingItemCostPlannedUnit
		{
			get { return mIncludeTrackingItemCostPlannedUnit.Checked; }
		}

		public bool IncludeTrackingItemCostActualUnit
		{
			get { return mIncludeTrackingItemCostActualUnit.Checked; }
		}

		public bool IncludeTrackingItemCostBillingUnit
		{
			get { return mIncludeTrackingItemCostBillingUnit.Checked; }
		}

		public bool IncludeTrackingItemCostPlannedTotal
		{
			get { return mIncludeTrackingItemCostPlannedTotal.Checked; }
		}

		public bool IncludeTrackingItemCostActualTotal
		{
			get { return mIncludeTrackingItemCostActualTotal.Checked; }
		}

		public bool IncludeTrackingItemCostBillingTotal
		{
			get { return mIncludeTrackingItemCostBillingTotal.Checked; }
		}

		public bool IncludeDetails
		{
			get { return mIncludeDetails.Checked; }
		}

		public bool IncludeDetailNotes
		{
			get { return mIncludeDetailNotes.Checked; }
		}

		public bool IncludeDetailTags
		{
			get { return mIncludeDetailTags.Checked; }
		}

		public bool IncludeDetailAddOnCost
		{
			get { return mIncludeDetailAddOnCost.Checked; }
		}

		public bool IncludeDetailCostActual
		{
			get { return mIncludeDetailCostActual.Checked; }
		}

		public bool IncludeDetailCostBilling
		{
			get { return mIncludeDetailCostBilling.Checked; }
		}

		public bool IncludeExpenses
		{
			get { return mIncludeExpenses.Checked; }
		}

		public bool IncludeExpenseNotes
		{
			get { return mIncludeExpenseNotes.Checked; }
		}

		public bool IncludeExpenseTags
		{
			get { return mIncludeExpenseTags.Checked; }
		}

		public bool IncludeSeller
		{
			get { return mIncludeSeller.Checked; }
		}

		public bool IncludeExpenseCostActualUnit
		{
			get { return mIncludeExpenseCostActualUnit.Checked; }
		}

		public bool IncludeExpenseCostBillingUnit
		{
			get { return mIncludeExpenseCostBillingUnit.Checked; }
		}

		public bool IncludeExpenseCostActualTotal
		{
			get { return mIncludeExpenseCostActualTotal.Checked; }
		}

		public bool IncludeExpenseCostBillingTotal
		{
			get { return mIncludeExpenseCostBillingTotal.Checked; }
		}

		public bool IncludeSignatureBlock
		{
			get { return mIncludeSignatureBlock.Checked; }
		}

		public bool IncludeGrandTotal
		{
			get { return mIncludeGrandTotal.Checked; }
		}

		public bool ExcludeBlank
		{
			get { return mExcludeBlank.Checked; }
		}

		public bool ExcludeEmptyDetails
		{
			get { return mExcludeEmptyDetails.Checked; }
		}

		public bool ExcludeEmptyExpenses
		{
			get { return mExcludeEmptyExpenses.Checked; }
		}

		public int EmptyDetails
		{
			get { return (int)mEmptyDetails.Value; }
		}

		public int EmptyTrackingItems
		{
			get { return (int)mEmptyTrackingItems.Value; }
		}

		public bool Landscape
		{
			get { return mLandscape.Checked; }
		}

		#endregion

		#region Private Methods
		private static CheckBox NewOption(FlowLayoutPanel panel, string text, bool isChecked)
		{
			var checkBox = new CheckBox();
			checkBox.Text = text;
			checkBox.Checked = isChecked;
			checkBox.Width = 240;
			panel.Controls.Add(checkBox);
			return checkBox;
		}

		private static NumericUpDown NewCount(FlowLayoutPanel panel, string text)
		{
			var label = new Label();
			label.Text = text;
			label.Width = 240;
			label.Height = 16;
			panel.Controls.Add(label);
			var count = new NumericUpDown();
			count.Minimum = 0;
			count.Maximum = 100;
			count.Width = 80;
			panel.Controls.Add(count);
			return count;
		}
		#endregion
	}
}
