/*
 * Builds a printable timesheet record report out of DevExpress printing bricks. For each entry in
 * Timesheets it draws a boxed header with totals, period, form ID, tags and notes. Then, for each
 * tracking item, it draws a one-row table followed by indented detail and expense tables, and
 * after those optional employee and machine totals, grand totals and a signature block, with a
 * page break between timesheets. CreateDetailSection first fills FieldInfo columns with
 * FieldValues tagged by a group number. It then drops columns according to the public
 * Include/Exclude flags. DrawSection and DrawTotal then render one group at a time, sharing
 * mPageWidth, mBorderWidth, the fonts and each column's header rectangle.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.TimesheetServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.DataAccess;
using TalvoNix.TimesheetServices.GUI;

namespace TalvoNix.ImportExport.TimesheetRecordReport
{
	/// <summary>
	/// A printing Link whose content comes only from CreateDetail and the inner page footer; the
	/// report header, detail header, detail footer and report footer overrides draw nothing.
	/// </summary>
	internal class TimesheetRecordPrintLink : Link
	{
		#region Fields

		#region Necessary Fields
		/// <summary>
		/// Every element is cast to Timesheet in CreateDetailSection, so the list must hold only
		/// timesheets and must be set before the document is created; each one produces its own
		/// block of output.
		/// </summary>
		public ArrayList Timesheets;
		/// <summary>
		/// Flags set by the caller before printing; each Include flag either turns on a section or,
		/// when false, removes the matching column after the values have been filled.
		/// </summary>
		public bool IncludeStatusNotes, IncludeNotes, IncludeTags;
		public bool IncludeTimesheetCostPlanned, IncludeTimesheetCostActual, IncludeTimesheetCostBilling;
		public bool IncludeTrackingItemNotes;
		public bool IncludeTrackingItemQuantity, IncludeTrackingItemCostPlannedUnit, IncludeTrackingItemCostActualUnit, IncludeTrackingItemCostBillingUnit;
		public bool IncludeTrackingItemCostPlannedTotal, IncludeTrackingItemCostActualTotal, IncludeTrackingItemCostBillingTotal;
		/// <summary>
		/// IncludeDetails controls both whether detail rows are collected and whether detail tables
		/// and employee/machine totals are drawn; the cost and add-on flags only remove columns.
		/// </summary>
		public bool IncludeDetails, IncludeDetailNotes, IncludeDetailTags, IncludeDetailAddOnCost, IncludeDetailCostActual, IncludeDetailCostBilling;
		/// <summary>
		/// IncludeSeller and IncludeExpenseTags remove entries from the expense extra fields, since
		/// expense sections are always drawn with their tag line enabled.
		/// </summary>
		public bool IncludeExpenses, IncludeExpenseNotes, IncludeSeller, IncludeExpenseTags;
		public bool IncludeExpenseCostActualUnit, IncludeExpenseCostBillingUnit;
		public bool IncludeExpenseCostActualTotal, IncludeExpenseCostBillingTotal;
		public bool IncludeSignatureBlock, IncludeGrandTotal;
		/// <summary>
		/// When set, columns whose values are all empty are dropped, and blank header fields, tags
		/// and notes are hidden; data-entry forms override most of these checks.
		/// </summary>
		public bool ExcludeBlank;
		/// <summary>
		/// When set, detail rows with no hours and no add-on are skipped, and that includes the
		/// null placeholder rows.
		/// </summary>
		public bool ExcludeEmptyDetails;
		/// <summary>
		/// When set, an expense is listed under a tracking item only if it has a detail for that
		/// item with a non-zero total cost.
		/// </summary>
		public bool ExcludeEmptyExpenses;
		public bool ExcludeCost;
		/// <summary>
		/// Turns the report into a fill-in form: some columns are removed, others are marked as
		/// data entry so DrawCell draws a bordered box and leaves numbers blank, header fields such
		/// as foreman are hidden, and note areas get extra writing space.
		/// </summary>
		public bool DataEntryForm;
		/// <summary>
		/// Count of null placeholder rows appended to the detail list under each tracking item and
		/// to the list used for employee/machine totals.
		/// </summary>
		public int EmptyDetails;
		/// <summary>
		/// Count of blank tracking-item rows to append; a timesheet with no tracking items still
		/// gets one blank row.
		/// </summary>
		public int EmptyTrackingItems;
		private BorderSide mBorderSide;
		/// <summary>
		/// Both are reset at the start of CreateDetailSection; mPageWidth is the right edge for
		/// every line, table and header block, so nothing may be drawn before that method sets it.
		/// </summary>
		private float mBorderWidth, mPageWidth;
		/// <summary>
		/// Custom caption lookup, created on first use by GetCustomCaption.
		/// </summary>
		private Dictionary<string, string> mLabels;
		#endregion

		#region Configurable Fields
		private Font mRegularFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
		private Font mBoldFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold);
		/// <summary>
		/// Measured in document units, because CreateDetailSection switches the page unit to
		/// Document; it serves as both the minimum cell height and the vertical spacing step.
		/// </summary>
		private float mRowHeight = 50.0f;			// height of rows in report
		/// <summary>
		/// These select how GetDisplayValue formats double values: quantities use the configured
		/// quantity precision, and unit and total values use currency precision.
		/// </summary>
		private NumberFormat mQuantityFormat = NumberFormat.Quantity;
		private NumberFormat mUnitFormat = NumberFormat.Unit;
		private NumberFormat mTotalFormat = NumberFormat.Total;
		#endregion

		#endregion

		#region Constructors and Destructor
		/// <summary>
		/// The constructors only forward to the Link base class; everything the report needs is set
		/// later through the public fields.
		/// </summary>
		public TimesheetRecordPrintLink(IContainer container) : base(container)
		{
		}

		public TimesheetRecordPrintLink()
		{
		}

		public TimesheetRecordPrintLink(PrintingSystem ps) : base(ps)
		{
		}
		#endregion

		/// <summary>
		/// The base call runs the Create* overrides in this class, and CreateDetail is the one that
		/// produces the whole report body.
		/// </summary>
		public override void CreateDocument(PrintingSystem ps)
		{
			_ = ps.Graph;
			base.CreateDocument(ps);
		}

		protected override void CreateReportHeader(BrickGraphics gr)
		{
		}
		
		protected override void CreateDetailHeader(BrickGraphics gr)
		{
		}
		
		protected override void CreateReportFooter(BrickGraphics gr)
		{
		}

		/// <summary>
		/// Any exception raised while drawing is logged and then handed to the application's error
		/// handler instead of propagating to the printing system.
		/// </summary>
		protected override void CreateDetail(BrickGraphics gr)
		{
			try
			{
				CreateDetailSection(gr);
			}
			catch (Exception generalException)
			{
				TalvoNix.UtilityServices.Configuration.LogManager.Log(generalException);
				ErrorHandler.Instance.HandleException(generalException);
			}
		}

		protected override void CreateDetailFooter(BrickGraphics gr)
		{
		}

		protected override void CreateInnerPageFooter(BrickGraphics gr)
		{
			// Page Number
			gr.Font = new Font("Arial Narrow", 7.50f, FontStyle.Regular);
			// Used as the format for PageInfo.NumberOfTotal, so the printing system fills in the
			// current page and the page count.
			string pageNumberString = UIContent.PageXofY;
		
			PageInfoBrick pcBrick = gr.DrawPageInfo(PageInfo.NumberOfTotal, pageNumberString, Color.Black, new RectangleF(0,0,0,20), BorderSide.None);
			pcBrick.Alignment = BrickAlignment.Center;
			pcBrick.AutoWidth = true;

			// Copyright Footer
			PageInfoBrick hdBrick = gr.DrawPageInfo(PageInfo.None, UIContent.HDCopyright, Color.Black, new RectangleF(0,0,0,20), BorderSide.None);
			hdBrick.Alignment = BrickAlignment.Near;
			hdBrick.AutoWidth = true;

			// Date
			DateTime now = System.DateTime.Now;
			// The timestamp is taken from the local clock at the moment this footer is built, with
			// short date and short time joined by a space.
			string dateString = now.ToShortDateString()+" "+now.ToShortTimeString();
			PageInfoBrick dateBrick = gr.DrawPageInfo(PageInfo.None, dateString, Color.Black, new RectangleF(0,0,0,20), BorderSide.None);
			dateBrick.Alignment = BrickAlignment.Far;
			dateBrick.AutoWidth = true;
		}

		#region Custom Draw Methods

		/// <summary>
		/// Fills and draws every timesheet in order on one continuous graph, so currentY keeps
		/// growing across timesheets and page breaks are inserted at its value.
		/// </summary>
		private void CreateDetailSection(BrickGraphics gr)
		{
			// From here on, all coordinates and sizes, including mRowHeight and detailIndent, are
			// in document units of 1/300 inch.
			gr.PageUnit = System.Drawing.GraphicsUnit.Document;

			mBorderWidth = 1.0f;
			// Bricks are drawn without borders by default; only data-entry cells in DrawCell raise
			// the border width, and they reset it afterwards.
			gr.DefaultBrickStyle.BorderWidth = 0;
			// For example, a client width of 2400 gives mPageWidth 2390.
			mPageWidth = (gr.ClientPageSize.Width - 10); //The right margin will take off a little bit too
			// Offset from the left edge for the detail and expense tables, so they sit visibly
			// under their tracking item row.
			float detailIndent = 50.0f;

			gr.BackColor = Color.White;
			gr.ForeColor = Color.Black;
			// LineLimit shows only lines that fit completely in a brick, and near line alignment
			// starts text at the top of its rectangle.
			gr.StringFormat = new BrickStringFormat(StringFormatFlags.LineLimit);
			gr.StringFormat = gr.StringFormat.ChangeLineAlignment(StringAlignment.Near);

			float currentY = 0;

			for (int i = 0; i < Timesheets.Count; i++)
			{
				Timesheet timesheet = (Timesheet)Timesheets[i];
				Job job = timesheet.JobAttachedTo;
				// Used for placeholder rows, for the employee/machine total rows and for every
				// total line drawn for this timesheet.
				ICurrency defaultCurrency = timesheet.DisplayedCurrency;

				// Print Timesheet Information
				currentY = DrawTimesheetInfo(gr, currentY, timesheet);
				// Copied into an ArrayList so that null placeholder rows can be appended after
				// sorting.
				ArrayList cips = new ArrayList(CostItemProgressFactory.GetFactory().GetCostItemProgresses(job, timesheet));
				cips.Sort(TimesheetRecordDialog.CostItemProgressComparer.Instance);		// sorted by accounting codes 
				TimesheetDetailFactory timesheetDetailFactory = TimesheetDetailFactory.GetFactory();
				EmployeeTimeFactory employeeTimeFactory = EmployeeTimeFactory.GetFactory();

				// Timesheet Detail Columns
				List<FieldInfo> detailFields = new List<FieldInfo>();
				// Holds one currency per detail row, in the same order as the values of every
				// detail column; DrawSection reads it with the same row index.
				List<ICurrency> detailCurrencies = new List<ICurrency>();
				List<FieldInfo> detailOtherFields = new List<FieldInfo>();

				// Widths are relative; DrawSection scales them so the visible columns fill the
				// page width minus the indent.
				detailFields.Add(new FieldInfo(timesheetDetailFactory, "RowNumber", UIContent.TimesheetRecordReportColumnRowNumber, 45));
                // Columns built without a caption get theirs later in SetCustomCaption, from the
                // factory's column information or from a custom label.
                detailFields.Add(new FieldInfo(timesheetDetailFactory, "ActualResourceUID", 150));
                detailFields.Add(new FieldInfo(timesheetDetailFactory, "ActualResource1UID", 100));
				detailFields.Add(new FieldInfo(timesheetDetailFactory, "ResourceUID", 100));
				detailFields.Add(new FieldInfo(timesheetDetailFactory, "PayrollCodeUID", 100));

				// The true flag marks summary columns; DrawTotal sums only these, and the first
				// one also marks where the tag text ends.
				detailFields.Add(new FieldInfo(employeeTimeFactory, "AddOnTotal", 75, true, mTotalFormat));
				detailFields.Add(new FieldInfo(employeeTimeFactory, "Hours", UIContent.TimesheetRecordReportColumnHours, 75, true, mQuantityFormat));
                detailFields.Add(new FieldInfo(employeeTimeFactory, "Hours2", UIContent.TimesheetRecordReportColumnHours2, 75, true, mQuantityFormat));
                detailFields.Add(new FieldInfo(employeeTimeFactory, "Hours3", UIContent.TimesheetRecordReportColumnHours3, 75, true, mQuantityFormat));

				detailFields.Add(new FieldInfo(employeeTimeFactory, "IsBillable", UIContent.TimesheetRecordReportColumnIsBillable, 50));
				detailFields.Add(new FieldInfo(employeeTimeFactory, "TotalHours", UIContent.TimesheetRecordReportColumnTotalHours, 75, true, mQuantityFormat));
				detailFields.Add(new FieldInfo(employeeTimeFactory, "TotalCost", UIContent.TimesheetRecordReportColumnTotalCost, 100, true, mTotalFormat));
				detailFields.Add(new FieldInfo(employeeTimeFactory, "TotalCostBilling", UIContent.TimesheetRecordReportColumnTotalCostBilling, 100, true, mTotalFormat));

				// Width 0 marks this as the note field. DrawSection prints notes only when the
				// first extra field has width 0, and it leaves width-0 fields out of the tag line.
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "Note", 0.0f));
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "UserTag1UID", 100));
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "UserTag2UID", 100));
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "UserTag3UID", 100));
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "TimesheetAddOn1UID", 100));
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "TimesheetAddOn2UID", 100));
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "TimesheetAddOn3UID", 100));

				// These have non-zero widths, so they appear in the comma-separated tag line under
				// each detail row when detail tags are included.
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "StartTime", 100));
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "StopTime", 100));
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "Rest1", 100));
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "Lunch", 100));
				detailOtherFields.Add(new FieldInfo(timesheetDetailFactory, "Rest2", 100));

				// Timesheet Expense Columns
				TimesheetExpenseFactory expenseFactory = TimesheetExpenseFactory.GetFactory();
				TimesheetExpenseDetailFactory expenseDetailFactory = TimesheetExpenseDetailFactory.GetFactory();
				List<FieldInfo> expenseFields = new List<FieldInfo>();
				List<ICurrency> expenseCurrencies = new List<ICurrency>();

				// Expense columns mix the expense and expense-detail factories; the factory only
				// affects caption lookup, through GetColumnInfo and the factory's TableName.
				expenseFields.Add(new FieldInfo(expenseFactory, "RowNumber", UIContent.TimesheetRecordReportColumnRowNumber, 40));
				expenseFields.Add(new FieldInfo(expenseFactory, "ExpenseType", 100));
				expenseFields.Add(new FieldInfo(expenseFactory, "Description", 150));
				expenseFields.Add(new FieldInfo(expenseFactory, "ResourceUID", 100));
				expenseFields.Add(new FieldInfo(expenseDetailFactory, "UnitOfMeasureUID", 100));
				// Quantity and unit-cost columns are not summary columns, so only the total
				// columns get a total row.
				expenseFields.Add(new FieldInfo(expenseDetailFactory, "Quantity", UIContent.TimesheetRecordReportColumnQuantity, 75, false, mQuantityFormat));
				expenseFields.Add(new FieldInfo(expenseDetailFactory, "UnitCost", UIContent.TimesheetRecordReportColumnUnitCost, 75, false, mUnitFormat));
				expenseFields.Add(new FieldInfo(expenseDetailFactory, "TotalCost", UIContent.TimesheetRecordReportColumnTotalCost, 75, true, mTotalFormat));
				expenseFields.Add(new FieldInfo(expenseDetailFactory, "UnitCostBilling", UIContent.TimesheetRecordReportColumnUnitCostBilling, 75, false, mUnitFormat));
				expenseFields.Add(new FieldInfo(expenseDetailFactory, "TotalCostBilling", UIContent.TimesheetRecordReportColumnTotalCostBilling, 75, true, mTotalFormat));
				expenseFields.Add(new FieldInfo(expenseDetailFactory, "IsBillable", UIContent.TimesheetRecordReportColumnIsBillable, 50));

				List<FieldInfo> expenseOtherFields = new List<FieldInfo>();
				// As with details, the note sits at index 0 with width 0; the ContactUID entry
				// also ends its line in the tag text.
				expenseOtherFields.Add(new FieldInfo(expenseFactory, "Note", 0.0f));
				expenseOtherFields.Add(new FieldInfo(expenseFactory, "ContactUID", 100));
				expenseOtherFields.Add(new FieldInfo(expenseFactory, "UserTag1UID", 100));
				expenseOtherFields.Add(new FieldInfo(expenseFactory, "UserTag2UID", 100));
				expenseOtherFields.Add(new FieldInfo(expenseFactory, "UserTag3UID", 100));

				// Tracking Items Columns
				List<FieldInfo> cipFields = new List<FieldInfo>();
				List<ICurrency> cipCurrencies = new List<ICurrency>();
				BusinessObjectFactory cipFactory = CostItemProgressFactory.GetFactory();
				cipFields.Add(new FieldInfo(cipFactory, "JobCode", UIContent.TimesheetRecordReportColumnJobCode, 100));
				cipFields.Add(new FieldInfo(cipFactory, "PhaseCode", UIContent.TimesheetRecordReportColumnPhaseCode, 100));
				cipFields.Add(new FieldInfo(cipFactory, "AccountCode", UIContent.TimesheetRecordReportColumnAccountCode, 80));
				cipFields.Add(new FieldInfo(cipFactory, "Description", UIContent.TimesheetRecordReportColumnDescription, 150.0f));
				cipFields.Add(new FieldInfo(cipFactory, "PlannedQuantity", UIContent.TimesheetRecordReportColumnPlannedQuantity, 100, false, mQuantityFormat));
				// This column receives strings, so its quantity format has no effect;
				// GetDisplayValue returns strings unchanged.
				cipFields.Add(new FieldInfo(cipFactory, "PlannedUM", UIContent.TimesheetRecordReportColumnPlannedUM, 100, false, mQuantityFormat));
				cipFields.Add(new FieldInfo(cipFactory, "PeriodQuantity", UIContent.TimesheetRecordReportColumnPeriodQuantity, 100, false, mQuantityFormat));
				cipFields.Add(new FieldInfo(cipFactory, "PlannedUnitCost", UIContent.TimesheetRecordReportColumnPlannedUnitCost, 100, false, mUnitFormat));
				cipFields.Add(new FieldInfo(cipFactory, "PlannedToDateTotalCost", UIContent.TimesheetRecordReportColumnPlannedToDateTotalCost, 100, false, mTotalFormat));
				cipFields.Add(new FieldInfo(cipFactory, "ActualUnitCost", UIContent.TimesheetRecordReportColumnActualUnitCost, 100, false, mUnitFormat));
				cipFields.Add(new FieldInfo(cipFactory, "ActualTotalCost", UIContent.TimesheetRecordReportColumnActualTotalCost, 100, false, mTotalFormat));
				cipFields.Add(new FieldInfo(cipFactory, "BillingUnitCost", UIContent.TimesheetRecordReportColumnBillingUnitCost, 100, false, mUnitFormat));
				cipFields.Add(new FieldInfo(cipFactory, "BillingTotalCost", UIContent.TimesheetRecordReportColumnBillingTotalCost, 100, false, mTotalFormat));

				List<FieldInfo> cipOtherFields = new List<FieldInfo>();
				// The only extra field for tracking items is the comment, drawn as a note when
				// IncludeTrackingItemNotes is set.
				cipOtherFields.Add(new FieldInfo(cipFactory, "Comment", UIContent.TimesheetRecordReportColumnComment, 0.0f));

				// print cost item progress
				bool expenseFound = false;
				// For example, with no tracking items and EmptyTrackingItems 0 one blank row is
				// added; with 3 items and EmptyTrackingItems 2 two blank rows are added after
				// them.
				int emptyCount = System.Math.Max(cips.Count == 0 ? 1 : 0, EmptyTrackingItems);
				for (int j = 0; j < emptyCount; j++)
				{
					// A null entry stands for a blank row, and every fill step below handles cip
					// == null.
					cips.Add(null);
				}

				CostItemProgress cip;
                // The loop index j becomes the group number of this tracking item's row and of
                // every detail and expense row collected under it.
                for (int j = 0; j < cips.Count; j++)
				{
					cip = (CostItemProgress)cips[j];
					// k steps through cipFields in declaration order, so each AddValue must stay
					// in the same order as the column list.
					int k = 0;
					// Appending exactly one currency per tracking item row keeps cipCurrencies
					// aligned with each column's value index.
					cipCurrencies.Add(cip != null ? cip.DisplayedCurrency : defaultCurrency);
					cipFields[k++].AddValue(j, cip == null ? "" : cip.JobCode);
					cipFields[k++].AddValue(j, cip == null ? "" : cip.PhaseCode);
					cipFields[k++].AddValue(j, cip == null ? "" : cip.AccountCode);
					cipFields[k++].AddValue(j, cip == null ? "" : cip.Description);
					// A blank row gets an empty string instead of 0, so nothing is printed in the
					// planned-quantity column.
					if (cip == null) cipFields[k++].AddValue(j, "");
					else cipFields[k++].AddValue(j, cip.PlannedQuantity);
					cipFields[k++].AddValue(j, cip == null ? "" : cip.PlannedUM);
					cipFields[k++].AddValue(j, cip == null ? 0 : cip.PeriodQuantity);
					cipFields[k++].AddValue(j, cip == null ? 0 : cip.PlannedUnitCost);
					cipFields[k++].AddValue(j, cip == null ? 0 : cip.PlannedToDateTotalCost);
					cipFields[k++].AddValue(j, cip == null ? 0 : cip.ActualUnitCost);
					cipFields[k++].AddValue(j, cip == null ? 0 : cip.ActualTotalCost);

					// Billing combines the billable employee time and the expense details recorded
					// against this tracking item.
					double cipBillingTotal = GetTrackingItemBillingTotal(cip);
					// Billing unit cost is the billing total divided by the period quantity, or 0
					// when the quantity is 0; for example, 500 over 20 gives 25.
					cipFields[k++].AddValue(j, (cip == null || cip.PeriodQuantity == 0) ? 0 : cipBillingTotal / cip.PeriodQuantity);
					cipFields[k++].AddValue(j, cip == null ? 0 : cipBillingTotal);

					cipOtherFields[0].AddValue(j, cip == null ? "" : cip.Comment);

					// get timesheet details for cost item
					if (IncludeDetails)
					{
						#region Fill Timesheet Details
						// Fetched again for each tracking item so that placeholders can be
						// appended to a fresh list each time.
						ArrayList timesheetDetails = new ArrayList(TimesheetDetailFactory.GetFactory().GetTimesheetDetails(job, timesheet));
						timesheetDetails.Sort(BusinessObjectFieldComparer.RowNumberComparer);		// sorted in entered order

						
						// The placeholder rows repeat under every tracking item.
						for (int k2 = 0; k2 < EmptyDetails; k2++)
						{
							timesheetDetails.Add(null);
						}
						foreach (TimesheetDetail detail in timesheetDetails)
						{
							// Employee time exists only when both the tracking item and the detail
							// are real rows.
							EmployeeTime employeeTime = cip == null || detail == null ? null : employeeTimeFactory.GetEmployeeTime(cip, detail);
							// Without ExcludeEmptyDetails every row is kept. With it, a row needs
							// employee time that is not empty or that has a non-zero add-on total.
							if (!ExcludeEmptyDetails || (employeeTime != null && (!employeeTime.IsEmpty || employeeTime.AddOnTotal != 0)))
							{
							
							int l = 0;
							// A currency is added only for rows that are kept, so detailCurrencies
							// stays index-aligned with the detail column values across all groups,
							// including the later total groups.
							detailCurrencies.Add(detail == null ? defaultCurrency : detail.DisplayedCurrency);
							// Stored as a string, so the row number is neither summed nor
							// right-aligned by AddValue.
							detailFields[l++].AddValue(j, detail == null ? "" : detail.RowNumber.ToString());
							
							detailFields[l++].AddValue(j, detail == null || detail.ActualResource == null ? "" : detail.ActualResource.Name);
							detailFields[l++].AddValue(j, detail == null || detail.ActualResource == null ? "" : detail.ActualResource.IdentificationNumber);

							detailFields[l++].AddValue(j, detail == null || detail.Resource == null ? "" : detail.Resource.Code);
							detailFields[l++].AddValue(j, detail == null ? "" : detail.PayrollCode);

							detailFields[l++].AddValue(j, employeeTime == null ? 0 : employeeTime.AddOnTotal);
							detailFields[l++].AddValue(j, employeeTime == null ? 0 : employeeTime.Hours);
                            detailFields[l++].AddValue(j, employeeTime == null ? 0 : employeeTime.Hours2);
                            detailFields[l++].AddValue(j, employeeTime == null ? 0 : employeeTime.Hours3);

							// A blank row stores an empty string, and a real row stores the bool,
							// which GetDisplayValue turns into the localized true/false text.
							if (employeeTime == null) detailFields[l++].AddValue(j, "");
							else detailFields[l++].AddValue(j, employeeTime.IsBillable);
							detailFields[l++].AddValue(j, employeeTime == null ? 0 : employeeTime.TotalHours);

							// The actual total is the resource total plus the add-on total; the
							// billing total uses the resource billing rates and counts only
							// billable time.
							double detailActualTotal = GetEmployeeTimeActualTotal(employeeTime);
							detailFields[l++].AddValue(j, detailActualTotal);
							double detailBillingTotal = GetEmployeeTimeBillingTotal(employeeTime);
							detailFields[l++].AddValue(j, detailBillingTotal);

							l = 0;
							detailOtherFields[l++].AddValue(j, detail == null ? "" : detail.Note);
							// GetTagText returns null for an unknown tag, which reaches the string
							// overload and is later shown as an empty value.
							detailOtherFields[l++].AddValue(j, detail == null ? "" : GetTagText(job, detail.UserTag1UID));
							detailOtherFields[l++].AddValue(j, detail == null ? "" : GetTagText(job, detail.UserTag2UID));
							detailOtherFields[l++].AddValue(j, detail == null ? "" : GetTagText(job, detail.UserTag3UID));
							detailOtherFields[l++].AddValue(j, detail == null || detail.TimesheetAddOn1 == null ? null : detail.TimesheetAddOn1.Description);
							detailOtherFields[l++].AddValue(j, detail == null || detail.TimesheetAddOn2 == null ? null : detail.TimesheetAddOn2.Description);
							detailOtherFields[l++].AddValue(j, detail == null || detail.TimesheetAddOn3 == null ? null : detail.TimesheetAddOn3.Description);

							detailOtherFields[l++].AddValue(j, detail == null ? "" : detail.StartTime);
							detailOtherFields[l++].AddValue(j, detail == null ? "" : detail.StopTime);
							detailOtherFields[l++].AddValue(j, detail == null ? "" : detail.Rest1);
							detailOtherFields[l++].AddValue(j, detail == null ? "" : detail.Lunch);
							detailOtherFields[l++].AddValue(j, detail == null ? "" : detail.Rest2);
							}
						}
						#endregion
					}

					// get expense details for cost item
					if (IncludeExpenses)
					{
                        #region Fill Timesheet Expenses
						ArrayList expenses = new ArrayList(TimesheetExpenseFactory.GetFactory().GetTimesheetExpenses(job, timesheet));
	                    expenses.Sort(BusinessObjectFieldComparer.RowNumberComparer);		// sorted in entered order

						foreach (TimesheetExpense expense in expenses)
						{
							// The detail is null for blank tracking item rows, so such rows show
							// the expense with zero amounts unless ExcludeEmptyExpenses drops
							// them.
							TimesheetExpenseDetail expenseDetail = expense == null || cip == null ? null : expenseDetailFactory.GetTimesheetExpenseDetail(job, expense, cip);
							if (!ExcludeEmptyExpenses || (expenseDetail != null && expenseDetail.TotalCost != 0))
							{
							string unitMeasure;
						    double quantity;
							bool isBillable;

							// A detail supplies its own unit, quantity and billable flag. Without
							// one, the unit comes from the tracking item's planned unit for
							// cost-item or account expenses, or from the expense itself, with
							// quantity 0 and not billable.
							if (expenseDetail != null)
							{
								unitMeasure = expenseDetail.UnitOfMeasure.Name;
								quantity = expenseDetail.Quantity.Value;
								isBillable = expenseDetail.IsBillable;
							}
							else
							{
								unitMeasure = expense.IsCostItemOrAccountExpense ? (cip == null ? "" : cip.PlannedUM) : expense.UnitOfMeasure.Name;
								quantity = 0;
								isBillable = false;
							}

							expenseFound = true;
							int l = 0;
							// One currency per kept expense row, which keeps expenseCurrencies
							// aligned with the expense column values.
							expenseCurrencies.Add(expense.DisplayedCurrency);
							expenseFields[l++].AddValue(j, expense.RowNumber.ToString());
							expenseFields[l++].AddValue(j, expense.ExpenseType);
							expenseFields[l++].AddValue(j, expense.Description);
							expenseFields[l++].AddValue(j, expense.Resource == null ? "" : expense.Resource.Code);
							expenseFields[l++].AddValue(j, unitMeasure);
							expenseFields[l++].AddValue(j, quantity);
							// Expenses without a detail show 0 for unit and total cost.
							expenseFields[l++].AddValue(j, expenseDetail == null ? 0 : expenseDetail.UnitCost.Value);
							expenseFields[l++].AddValue(j, expenseDetail == null ? 0 : expenseDetail.TotalCost);

							double expenseBillingTotal = GetExpenseDetailBillingTotal(expenseDetail);
							// Billing unit cost is the billing total divided by the quantity, or 0
							// when the quantity is 0; for example, 120 over 4 gives 30.
							expenseFields[l++].AddValue(j, quantity == 0 ? 0 : expenseBillingTotal / quantity);
							expenseFields[l++].AddValue(j, expenseDetail == null ? 0 : expenseBillingTotal);

							// The billable flag is stored as a bool, which makes this column
							// right-aligned.
							expenseFields[l++].AddValue(j, isBillable);

							l = 0;
							// The extra fields are filled in the same order as expenseOtherFields,
							// and the note is first.
							expenseOtherFields[l++].AddValue(j, expense.Note);
							expenseOtherFields[l++].AddValue(j, expense.Contact == null ? "" : expense.Contact.ContactDescriptor);
							expenseOtherFields[l++].AddValue(j, GetTagText(job, expense.UserTag1UID));
							expenseOtherFields[l++].AddValue(j, GetTagText(job, expense.UserTag2UID));
							expenseOtherFields[l++].AddValue(j, GetTagText(job, expense.UserTag3UID));
							}
						}
						#endregion
					}
				}
	
				// employee and machine totals
				ArrayList timesheetDetails2 = new ArrayList();
				// For the totals section the details are fetched only once, not per tracking item,
				// and they are sorted in the same way.
				timesheetDetails2.AddRange(TimesheetDetailFactory.GetFactory().GetTimesheetDetails(job, timesheet));
				timesheetDetails2.Sort(BusinessObjectFieldComparer.RowNumberComparer);		// sorted in entered order
				
				// The totals section gets the same number of placeholder rows.
				for (int k2 = 0; k2 < EmptyDetails; k2++)
				{
					timesheetDetails2.Add(null);
				}

				// The group numbers cips.Count, cips.Count+1 and cips.Count+2 lie past every
				// tracking item index; for example, with 3 tracking items, groups 3, 4 and 5 hold
				// employees, machines and both.
				for (int k2 = 0; k2 <= 2; k2++)			// employees, machines, then both
				{
					int l = cips.Count + k2;
					foreach (TimesheetDetail detail in timesheetDetails2)
					{
						// Here the emptiness test uses the detail's ST, OT and add-on values
						// instead of employee time, and null placeholders are dropped when
						// ExcludeEmptyDetails is set.
						if (!ExcludeEmptyDetails || (detail != null && (detail.STHours != 0 || detail.OTHours != 0 || detail.AddOnTotal != 0)))
						{
						// An actual resource type of 2 counts as a machine; null placeholders
						// count as employees and also appear in the combined group.
						bool isMachine = detail != null && detail.ActualResourceType == 2;
						if ((!isMachine && k2 == 0) || (isMachine && k2 == 1) || k2 == 2)
						{
						int m = 0;

						// Total rows always use the timesheet's displayed currency.
						detailCurrencies.Add(defaultCurrency);
						detailFields[m++].AddValue(l, detail == null ? "" : detail.RowNumber.ToString());
						detailFields[m++].AddValue(l, detail == null || detail.ActualResource == null ? "" : detail.ActualResource.Name);
						detailFields[m++].AddValue(l, detail == null || detail.ActualResource == null ? "" : detail.ActualResource.IdentificationNumber);
						detailFields[m++].AddValue(l, detail == null || detail.Resource == null ? "" : detail.Resource.Code);
						detailFields[m++].AddValue(l, detail == null ? "" : detail.PayrollCode);
						// Values are written by position: ST, OT and DT hours go into the columns
						// created as Hours, Hours2 and Hours3.
						detailFields[m++].AddValue(l, detail == null ? 0 : detail.AddOnTotal);
						detailFields[m++].AddValue(l, detail == null ? 0 : detail.STHours);
						detailFields[m++].AddValue(l, detail == null ? 0 : detail.OTHours);
						detailFields[m++].AddValue(l, detail == null ? 0 : detail.DTHours);
						// The empty string keeps the running index in step with the column list.
						detailFields[m++].AddValue(l, ""); // IsBillable
						detailFields[m++].AddValue(l, detail == null ? 0 : detail.TotalHours);

						// These totals add up the detail's employee time across all tracking
						// items, not just one.
						double detailActualTotal = GetTimesheetDetailActualTotal(detail);
						detailFields[m++].AddValue(l, detailActualTotal);
						double detailBillingTotal = GetTimesheetDetailBillingTotal(detail);
						detailFields[m++].AddValue(l, detailBillingTotal);
						}
						}
					}
				}
				#region Draw Fields
				// adjust for data entry form and tracking item stuff
				if (DataEntryForm)
				{
					// Columns removed here may be named again by the flag checks below;
					// RemoveColumn does nothing when the name is already gone.
					RemoveColumn(cipFields, "AccountCode");
					RemoveColumn(cipFields, "ActualUnitCost");
					RemoveColumn(cipFields, "ActualTotalCost");
					RemoveColumn(cipFields, "PlannedUnitCost");
					RemoveColumn(cipFields, "PlannedToDateTotalCost");
					// The given width replaces the column's relative width, which widens these
					// entry boxes compared with the other columns.
					SetColumnIsDataEntry(cipFields, "JobCode", 200);
					SetColumnIsDataEntry(cipFields, "PhaseCode", 200);
					// Without a width argument the data-entry flag is set and the width stays as
					// it is.
					SetColumnIsDataEntry(cipFields, "PeriodQuantity");

					RemoveColumn(detailFields, "RowNumber");
					RemoveColumn(detailFields, "ResourceUID");
					RemoveColumn(detailFields, "AddOnTotal");
					SetColumnIsDataEntry(detailFields, "ActualResource1UID");
                    SetColumnIsDataEntry(detailFields, "ActualResourceUID");
					SetColumnIsDataEntry(detailFields, "PayrollCodeUID");
					SetColumnIsDataEntry(detailFields, "Hours");
                    SetColumnIsDataEntry(detailFields, "Hours2");
                    SetColumnIsDataEntry(detailFields, "Hours3");
					SetColumnIsDataEntry(detailFields, "TotalHours");
					SetColumnIsDataEntry(detailFields, "IsBillable");
				}

				// Removing a column after filling is harmless to the layout. Every remaining
				// column still has one value per row at the same index, so rows and the currency
				// lists stay aligned.
				if (!IncludeTrackingItemQuantity) RemoveColumn(cipFields, "PeriodQuantity");
				if (!IncludeTrackingItemCostPlannedUnit) RemoveColumn(cipFields, "PlannedUnitCost");
				if (!IncludeTrackingItemCostPlannedTotal) RemoveColumn(cipFields, "PlannedToDateTotalCost");
				if (!IncludeTrackingItemCostActualUnit) RemoveColumn(cipFields, "ActualUnitCost");
				if (!IncludeTrackingItemCostActualTotal) RemoveColumn(cipFields, "ActualTotalCost");
				if (!IncludeTrackingItemCostBillingUnit) RemoveColumn(cipFields, "BillingUnitCost");
				if (!IncludeTrackingItemCostBillingTotal) RemoveColumn(cipFields, "BillingTotalCost");

				// detail field adjustments
				if (!IncludeDetailAddOnCost) RemoveColumn(detailFields, "AddOnTotal");
				if (!IncludeDetailCostActual) RemoveColumn(detailFields, "TotalCost");
				if (!IncludeDetailCostBilling) RemoveColumn(detailFields, "TotalCostBilling");

				// expense adjustements
				if (!IncludeExpenseCostActualUnit) RemoveColumn(expenseFields, "UnitCost");
				if (!IncludeExpenseCostActualTotal) RemoveColumn(expenseFields, "TotalCost");
				if (!IncludeExpenseCostBillingUnit) RemoveColumn(expenseFields, "UnitCostBilling");
				if (!IncludeExpenseCostBillingTotal) RemoveColumn(expenseFields, "TotalCostBilling");

				// This runs after data-entry marking, and RemoveEmptyColumns keeps data-entry
				// columns, so a blank form still shows its entry boxes.
				if (ExcludeBlank)
				{
					RemoveEmptyColumns(cipFields);
					RemoveEmptyColumns(detailFields);
					RemoveEmptyColumns(expenseFields);
				}

				if (!IncludeSeller) RemoveColumn(expenseOtherFields, "ContactUID");
				if (!IncludeExpenseTags)
				{
					RemoveColumn(expenseOtherFields, "UserTag1UID");
					RemoveColumn(expenseOtherFields, "UserTag2UID");
					RemoveColumn(expenseOtherFields, "UserTag3UID");
				}

				// draw copy for each cost item
				for (int j = 0; j < cips.Count; j++)
				{
					currentY += 10;
					// The tracking item table has no indent, no total row and no tag line; the
					// comment is shown as a note if IncludeTrackingItemNotes is set.
					currentY = DrawSection(gr, j, currentY, 0, cipFields, cipOtherFields, cipCurrencies, false, null, false, IncludeTrackingItemNotes);
					// The row check reads the first column, so a section is skipped when all its
					// columns have been removed.
					if (IncludeDetails && detailFields.Count > 0 && detailFields[0].GetItemCount(j) > 0)
					{
						// Detail tables are indented and end with a total row in the timesheet's
						// default currency.
						currentY = DrawSection(gr, j, currentY, detailIndent, detailFields, detailOtherFields,
							detailCurrencies, true, defaultCurrency, IncludeDetailTags, IncludeDetailNotes);
					}
                    if (IncludeExpenses && expenseFields.Count > 0 && expenseFields[0].GetItemCount(j) > 0)
					{
						// Expense tables always pass true for tags; which extra fields appear was
						// already decided by IncludeSeller and IncludeExpenseTags.
						currentY = DrawSection(gr, j, currentY, detailIndent, expenseFields, expenseOtherFields, 
							expenseCurrencies, true, defaultCurrency, true, IncludeExpenseNotes);
					}
				}

				// print GRAND TOTAL
				if (IncludeGrandTotal)
				{
					ICurrency currency = defaultCurrency;
					// An empty caption is not null, so SetCustomCaption will not refill it from
					// column information; only a custom label could bring a caption back.
					FieldInfo isBillableColumn = GetColumn(detailFields, "IsBillable");
					if (isBillableColumn != null) isBillableColumn.Caption = "";
					
					// print employee total and machine total definition section
					int l = cips.Count + 2;
					if (IncludeDetails && detailFields.Count > 0 && detailFields[0].GetItemCount(l) > 0)
					{
						currentY += mRowHeight;
						gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
						gr.Font = mBoldFont;
						// The heading is left-aligned in a fixed 600-unit wide box, one row high.
						gr.DrawString(GetCustomCaption("Timesheet", "EmployeeAndMachineTotals") ?? UIContent.TimesheetRecordReportLabelEmployeeAndMachineTotals,
							gr.ForeColor, new RectangleF(0, currentY, 600, mRowHeight), mBorderSide);
						currentY += mRowHeight / 2;
						currentY = DrawSection(gr, l, currentY, 0, detailFields, null,
							detailCurrencies, false, null, false, false);
						string[] employeeMachineCaptions = {GetCustomCaption("Timesheet","EmployeeTotal") ?? UIContent.TimesheetRecordReportLabelEmployeeTotal,
														 GetCustomCaption("Timesheet","MachineTotal") ?? UIContent.TimesheetRecordReportLabelMachineTotal,
														 GetCustomCaption("Timesheet","EmployeeAndMachineTotal") ?? UIContent.TimesheetRecordReportLabelEmployeeAndMachineTotal};

						// For each of the employee, machine and combined groups that has rows, one
						// total line is drawn. DrawTotal places its cells using the rectangles
						// from the table header just drawn above.
						for (int k2 = 0; k2 <= 2; k2++)			// employees, machines, then both
						{
							int m = cips.Count + k2;
							if (IncludeDetails && detailFields.Count > 0 && detailFields[0].GetItemCount(m) > 0)
							{
								gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
								gr.Font = mBoldFont;
								currentY += 10;
								currentY = DrawTotal(gr, m, currentY, 0, detailFields, currency, employeeMachineCaptions[k2], false);
							}
						}
					}

					if (expenseFound)
					{
						// This three-argument form falls back to the UIContent label when no
						// custom caption exists.
						string expenseCaption = GetCustomCaption("Timesheet","ExpenseTotal",UIContent.TimesheetRecordReportLabelExpenseTotal);
						currentY += mRowHeight;
						// Group -1 with isGrand set sums every expense value in each summary
						// column across all tracking items, positioned under the header of the
						// last expense table drawn.
						currentY = DrawTotal(gr, -1, currentY, 0, expenseFields, currency, expenseCaption + " ", true);
					}
				}

				#region Signature Block

				if (IncludeSignatureBlock)
				{
					string[] signatureCaptions = {GetCustomCaption("Timesheet","PreparedByName") ?? UIContent.TimesheetRecordReportLabelPreparedByName, 
													 GetCustomCaption("Timesheet","ApprovedByName") ?? UIContent.TimesheetRecordReportLabelApprovedByName,
													 GetCustomCaption("Timesheet","PreparedBySignature") ?? UIContent.TimesheetRecordReportLabelPreparedBySignature,
													 GetCustomCaption("Timesheet","ApprovedBySignature") ?? UIContent.TimesheetRecordReportLabelApprovedBySignature};

					// se ends up as the widest caption and sf as the tallest, measured with zero
					// width so that nothing wraps.
					float se = 0;
					float sf = 0;

					foreach (string capt in signatureCaptions)
					{
						SizeF measure = BrickGraphics.MeasureString(capt, gr.Font, 0, StringFormat.GenericDefault, System.Drawing.GraphicsUnit.Document);
						se = System.Math.Max(measure.Width, se);
						sf = System.Math.Max(measure.Height, sf);
					}

					// print signature block
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
					gr.Font = mRegularFont;

					// For example, with mPageWidth 2390 and se 300 the spacing is (2390 - 600) / 2
					// - 10 = 885.
					float signatureColumnSpacing = (mPageWidth - (2 * se)) / 2 - 10;
					// The first pass draws the name captions and the second the signature
					// captions; the left caption of each pair is at index 2j and the right at
					// 2j+1.
					for (int j = 0; j < 2; j++)
					{
						currentY += mRowHeight;
						currentY += mRowHeight;
						// The signature line is drawn 3 units above the bottom of the caption
						// text, level with its last line.
						float sg = currentY + sf - 3;
						gr.DrawString(signatureCaptions[2 * j], gr.ForeColor, new RectangleF(0, currentY, se + 10, mRowHeight), mBorderSide);
						// The left line starts where the widest caption ends and is spacing - 10
						// units long.
						gr.DrawLine(new PointF(se, sg), new PointF(se - 10 + signatureColumnSpacing, sg), gr.ForeColor, mBorderWidth);
						// The right caption is placed so that its box ends exactly where the
						// right-hand line begins.
						gr.DrawString(signatureCaptions[2 * j + 1], gr.ForeColor, new RectangleF(mPageWidth - signatureColumnSpacing - se - 10, currentY, se + 10, mRowHeight), mBorderSide);
						gr.DrawLine(new PointF(mPageWidth - signatureColumnSpacing, sg), new PointF(mPageWidth, sg), gr.ForeColor, mBorderWidth);
					}

					currentY += mRowHeight;
				}
				#endregion

				// A page break is placed at the current position after every timesheet except the
				// last.
				if (i < Timesheets.Count - 1) ps.InsertPageBreak(currentY);
				#endregion
			}

		}

		/// <summary>
		/// Draws the boxed header for one timesheet and returns the y position just below its
		/// bottom border. It lays out three side-by-side label/value blocks, each starting at the
		/// same top, and continues below the tallest one.
		/// </summary>
		private float DrawTimesheetInfo(BrickGraphics gr, float currentY, Timesheet timesheet)
		{
			Job job = timesheet.JobAttachedTo;
			// The tracking items are fetched and sorted here separately from the caller's list,
			// and no placeholders are added.
			CostItemProgress[] cips = CostItemProgressFactory.GetFactory().GetCostItemProgresses(job, timesheet);
			ArrayList al = new ArrayList(cips);
			al.Sort(TimesheetRecordDialog.CostItemProgressComparer.Instance);

			double totalPlannedCost = 0;
			double totalActualCost = 0;
			double totalBillingCost = 0;
			ICurrency currency = null; 
			bool allCurrenciesEqual = true;
			// The three totals are summed over all tracking items. The first item's currency is
			// compared with each later one by conversion rate and symbol, and any mismatch clears
			// allCurrenciesEqual.
			foreach (CostItemProgress cip in al)
			{
				totalPlannedCost += cip.PlannedToDateTotalCost;
				totalActualCost += cip.ActualTotalCost;
				totalBillingCost += GetTrackingItemBillingTotal(cip);
				
				// check all currencies
				if (currency == null)
				{
					currency = cip.DisplayedCurrency;
				}
				else if (currency.ConversionRate != cip.DisplayedCurrency.ConversionRate 
					|| CurrencyUtils.GetCurrencySymbol(currency) != CurrencyUtils.GetCurrencySymbol(cip.DisplayedCurrency)) // differing currencies
				{
					allCurrenciesEqual = false;
				}
			}

			// Determine Display format
			IFormatProvider format = null;
			// With a single currency, the format comes from the decimal precision settings for
			// that currency. With mixed currencies, Variation.VariationText is used as the
			// composite format for all three totals.
			string displayFormat = (allCurrenciesEqual) 
				? DecimalPrecisionController.GetFormatString(DecimalPrecision.TotalValue, FieldFormat.DisplayedCurrency, currency, out format)
				: Variation.VariationText;

			// Top border
			DevExpress.XtraPrinting.LineBrick line1 = gr.DrawLine(new PointF(0, currentY), new PointF(mPageWidth, currentY), gr.ForeColor, mBorderWidth);
			currentY += mBorderWidth;

			float baseY = currentY;
			float y1 = currentY;
			float x1 = 0;
			// The header is split into sixths; for example, with a page width of 2400 the width is
			// 400, width11 is 500 and width2 is 300, so the third block starts at 1700 and its
			// shift rows end at 2400.
			float width = mPageWidth / 6;

			// Data-entry forms hide these fields; otherwise ExcludeBlank hides foreman, shift and
			// published date only when they are empty, while status and prepared-by always appear.
			bool includeForeman = !DataEntryForm && (!ExcludeBlank || timesheet.Foreman != null);
			bool includeShift = !DataEntryForm && (!ExcludeBlank || (timesheet.ShiftStart + timesheet.ShiftEnd).Trim().Length > 0);
			bool includePublishedOn = !DataEntryForm && (!ExcludeBlank || timesheet.PublishedTime != TalvoNix.DataAccess.DataAccessManager.EmptyDateTime);
			bool includeStatus = !DataEntryForm;
			bool includePreparedBy = !DataEntryForm;

			gr.Font = mBoldFont;
			gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
			{
				string timesheetNumberCaption = GetCustomCaption("Timesheet", "TimesheetNumber", UIContent.TimesheetRecordReportLabelTimesheetNumber);
				gr.DrawString(timesheetNumberCaption + " ", gr.ForeColor, new RectangleF(x1, y1, width, mRowHeight), mBorderSide);
				gr.Font = mRegularFont;
				gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
				// The timesheet number is shown with two decimal places.
				gr.DrawString(timesheet.TimesheetNumber.ToString("F2"), gr.ForeColor, new RectangleF(x1 + width, y1, width, mRowHeight), mBorderSide);
				y1 += mRowHeight;

				if (IncludeTimesheetCostPlanned)
				{
					gr.Font = mBoldFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
					string plannedCost = GetCustomCaption("Timesheet","TotalCostPlanned",UIContent.TimesheetRecordReportLabelTotalCostPlanned);
					gr.DrawString(plannedCost + " ", gr.ForeColor, new RectangleF(x1, y1, width, mRowHeight), mBorderSide);
					gr.Font = mRegularFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
					gr.DrawString(String.Format(format, displayFormat, totalPlannedCost), gr.ForeColor, new RectangleF(x1 + width, y1, width, mRowHeight), mBorderSide);
					y1 += mRowHeight;
				}

				if (IncludeTimesheetCostActual)
				{
					gr.Font = mBoldFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
					string actualCost = GetCustomCaption("Timesheet","TotalCostActual") ?? UIContent.TimesheetRecordReportLabelTotalCostActual;
					gr.DrawString(actualCost + " ", gr.ForeColor, new RectangleF(x1, y1, width, mRowHeight), mBorderSide);
					gr.Font = mRegularFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
					gr.DrawString(String.Format(format, displayFormat, totalActualCost), gr.ForeColor, new RectangleF(x1 + width, y1, width, mRowHeight), mBorderSide);
					y1 += mRowHeight;
				}

				if (IncludeTimesheetCostBilling)
				{
					gr.Font = mBoldFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
					string billingTotalCost = GetCustomCaption("Timesheet","TotalCostBilling") ?? UIContent.TimesheetRecordReportLabelTotalCostBilling;
					gr.DrawString(billingTotalCost + " ", gr.ForeColor, new RectangleF(x1, y1, width, mRowHeight), mBorderSide);
					gr.Font = mRegularFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
					gr.DrawString(String.Format(format, displayFormat, totalBillingCost), gr.ForeColor, new RectangleF(x1 + width, y1, width, mRowHeight), mBorderSide);
					y1 += mRowHeight;
				}

				x1 += 2 * width;
				// Keeps the bottom of the tallest block drawn so far.
				float finalY1 = System.Math.Max(baseY, y1);
				// Each block starts again at the header's top line.
				y1 = currentY;

				float width11 = width * 5F / 4F;
				gr.Font = mBoldFont;


				gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
				string periodCaption = GetCustomCaption("Timesheet","Period",UIContent.TimesheetRecordReportLabelPeriod);
				gr.DrawString(periodCaption + " ", gr.ForeColor, new RectangleF(x1, y1, width, mRowHeight), mBorderSide);
				gr.Font = mRegularFont;
				gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
				{
					// The period is shown as the start and end dates in short date format,
					// separated by a dash.
					string period = timesheet.PeriodStart.ToShortDateString() + " - " + timesheet.PeriodEnd.ToShortDateString();
					gr.DrawString(period, gr.ForeColor, new RectangleF(x1 + width, y1, width11, mRowHeight), mBorderSide);
					y1 += mRowHeight;
					
					if (includeForeman)
					{
						gr.Font = mBoldFont;
						gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
						string foreman = GetCustomCaption("Timesheet","Foreman",UIContent.TimesheetRecordReportLabelForeman);
						gr.DrawString(foreman + " ", gr.ForeColor, new RectangleF(x1, y1, width, mRowHeight), mBorderSide);
						gr.Font = mRegularFont;
						gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
						string foremanText = timesheet.Foreman == null ? "" : timesheet.Foreman.Name;
						gr.DrawString(foremanText, gr.ForeColor, new RectangleF(x1 + width, y1, width11, mRowHeight), mBorderSide);
						y1 += mRowHeight;
					}

					if (includePreparedBy)
					{
						gr.Font = mBoldFont;
						gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
						string preparedBy =  GetCustomCaption("Timesheet","PreparedBy",UIContent.TimesheetRecordReportLabelPreparedBy);
						gr.DrawString(preparedBy + " ", gr.ForeColor, new RectangleF(x1, y1, width, mRowHeight), mBorderSide);
						gr.Font = mRegularFont;
						gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
						gr.DrawString(timesheet.PreparedByUser, gr.ForeColor, new RectangleF(x1 + width, y1, width11, mRowHeight), mBorderSide);
						y1 += mRowHeight;
					}
				}

				x1 += width;
				x1 += width11;
				float finalY2 = System.Math.Max(finalY1, y1);
				y1 = currentY;
				gr.Font = mBoldFont;
				string formIDCaption = GetCustomCaption("Timesheet","FormID", UIContent.TimesheetRecordReportLabelFormID);
				// The form ID number is padded to two digits, so 7 prints as "07" after the
				// operating unit name.
				string formIDText = job.OriginatingFormID.OperatingUnitName + " " + job.OriginatingFormID.FormID.ToString("00");
				gr.DrawString(formIDCaption + " ", gr.ForeColor, new RectangleF(x1, y1, width, mRowHeight), mBorderSide);
				gr.Font = mRegularFont;
				gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
				gr.DrawString(formIDText, gr.ForeColor, new RectangleF(x1 + width, y1, width, mRowHeight), mBorderSide);
				y1 += mRowHeight;

				
				// The shift, published and status rows use a narrower label of 2·width − width11,
				// so the label and value together end at the page width.
				float width2 = 2 * width - width11;
				//Shift and Published
				gr.Font = mBoldFont;
				
				gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
				if (includeShift)
				{
					gr.Font = mBoldFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
					string shiftCaption = GetCustomCaption("Timesheet","Shift",UIContent.TimesheetRecordReportLabelShift);
					gr.DrawString(shiftCaption + " ", gr.ForeColor, new RectangleF(x1, y1, width2, mRowHeight), mBorderSide);
					gr.Font = mRegularFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
					string shiftText = timesheet.ShiftStart + " - " + timesheet.ShiftEnd;
					gr.DrawString(shiftText, gr.ForeColor, new RectangleF(x1 + width2, y1, width, mRowHeight), mBorderSide);
					y1 += mRowHeight;
				}

				if (includePublishedOn)
				{
					gr.Font = mBoldFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
					string publishedCaption = GetCustomCaption("Timesheet","PublishedOn",UIContent.TimesheetRecordReportLabelPublishedOn);
					gr.DrawString(publishedCaption + " ", gr.ForeColor, new RectangleF(x1, y1, width2, mRowHeight), mBorderSide);
					gr.Font = mRegularFont;
					string publishedText = timesheet.PublishedTime == TalvoNix.DataAccess.DataAccessManager.EmptyDateTime ? "" : timesheet.PublishedTime.ToShortDateString();
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
					gr.DrawString(publishedText, gr.ForeColor, new RectangleF(x1 + width2, y1, width, mRowHeight), mBorderSide);
					y1 += mRowHeight;
				}

				if (includeStatus)
				{
					gr.Font = mBoldFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
					string statusCaption = GetCustomCaption("Timesheet","Status",UIContent.TimesheetRecordReportLabelStatus);
					gr.DrawString(statusCaption + " ", gr.ForeColor, new RectangleF(x1, y1, width2, mRowHeight), mBorderSide);
					gr.Font = mRegularFont;
					gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
					string statusText = timesheet.Status == null ? "" : timesheet.Status.Description;
					gr.DrawString(statusText, gr.ForeColor, new RectangleF(x1 + width2, y1, width, mRowHeight), mBorderSide);
					y1 += mRowHeight;
				}

				// The header continues below whichever of the three blocks reached furthest down.
				currentY = System.Math.Max(finalY2, y1);

				if (IncludeTags)
				{
					// All tag slots are printed unless blanks are excluded; on a data-entry form
					// they are always printed.
					bool printAll = ExcludeBlank && !DataEntryForm ? false : true;
					// When not printing all, the tag area appears only if the weather tag or any
					// of UserTag1UID to UserTag15UID is set.
					bool includeTags = printAll || timesheet.WeatherTagUID != Guid.Empty;
					if (!includeTags)
					{
						// look for tag uids
						for (int k = 1; k <= 15; k++)
						{
							if ((Guid)timesheet.GetColumnGuid("UserTag" + k.ToString() + "UID") != Guid.Empty)
							{
								includeTags = true;
								break;
							}
						}
					}

					if (includeTags) // only print if values exist
					{
						currentY += 10; // little margin
						// Each slot is a label/value pair, so the row is split into 2·perRow
						// columns; for example, a portrait page of 2390 gives columns of about 398
						// units.
						int perRow = (Landscape) ? 4 : 3;
						float columnWidth = mPageWidth / (perRow * 2) - 1;
						float maxHeight = 0;
						int count = 0;
						
						//Print Weather Information
						Weather weather = WeatherTagFactory.GetFactory().GetWeather(job, timesheet.WeatherTagUID);

						if (weather != null || printAll)
						{
							string caption = TimesheetFactory.GetFactory().GetColumnInfo("WeatherTagUID").CleanCaption;
							gr.Font = mBoldFont;
							gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
							gr.DrawString(caption + ":", gr.ForeColor, new RectangleF(0, currentY, columnWidth, mRowHeight), mBorderSide);
							gr.Font = mRegularFont;
							gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
							string text = weather == null ? "" : weather.Description;
							maxHeight = System.Math.Max(DrawCell(gr, text, columnWidth, currentY, columnWidth, DataEntryForm), maxHeight);
							count++;
						}

						for (int k = 1; k <= 15; k++)
						{
							string colName = "UserTag" + k.ToString() + "UID";
							Guid tagUID = (Guid)timesheet.GetColumnGuid(colName);
							UserTag tag = UserTagFactory.GetFactory().GetUserTag(job, tagUID);

							if (tag != null || printAll)
							{
								string caption = TimesheetFactory.GetFactory().GetColumnInfo(colName).CleanCaption;
								gr.Font = mBoldFont;
								gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
								// The label goes in column 2·count and its value in the next
								// column.
								gr.DrawString(caption + ":", gr.ForeColor, new RectangleF(columnWidth * 2 * count, currentY, columnWidth, mRowHeight), mBorderSide);
								gr.Font = mRegularFont;
								gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
								string text = tag == null ? "" : tag.Code;
								maxHeight = System.Math.Max(DrawCell(gr, text, columnWidth * (2 * count + 1), currentY, columnWidth, DataEntryForm), maxHeight);
								count++;
								// When a row is full, the position moves down by the tallest value
								// cell in that row and counting starts again.
								if (count == perRow)
								{
									count = 0;
									currentY += maxHeight;
									maxHeight = 0;
								}
							}
						}

						// if not full row, add maxHeight
						currentY += maxHeight;
						currentY += 10; // little margin
					}
				}

				// A null comment is treated as empty text, so the length check below works.
				string notesText = timesheet.Comment == null ? "" : timesheet.Comment;

				if (IncludeNotes)
				{
					// The notes block appears when the flag is set and the form is for data entry,
					// blanks are not excluded, or there is text.
					if (DataEntryForm || !ExcludeBlank || notesText.Length > 0)
					{
						currentY += 10; // little margin
						if (DataEntryForm)
						{
							gr.DrawLine(new PointF(0, currentY), new PointF(mPageWidth, currentY), gr.ForeColor, mBorderWidth);
							currentY += 2 * mBorderWidth;
						}

						gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
						gr.Font = mRegularFont;
						string notesCaption = GetCustomCaption("Timesheet","Notes",UIContent.TimesheetRecordReportLabelNotes);
						// The caption is prefixed to the text, measured across the full page
						// width, and then drawn again in bold over the start of that text.
						notesText = notesCaption + "   " + notesText;
						SizeF sizef = BrickGraphics.MeasureString(notesText, mRegularFont, (int)mPageWidth, StringFormat.GenericDefault, System.Drawing.GraphicsUnit.Document);
						// A data-entry form adds 500 units, ten rows, of writing space below the
						// text; otherwise the block is at least one row high.
						float notesHeight = DataEntryForm ? sizef.Height + 2 * mRowHeight * 5 : System.Math.Max(mRowHeight, sizef.Height);
						TextBrick notesBrick = gr.DrawString(notesText, gr.ForeColor, new RectangleF(0, currentY, mPageWidth, notesHeight), mBorderSide);
						gr.Font = mBoldFont;
						sizef = BrickGraphics.MeasureString(notesCaption, mBoldFont, 0, StringFormat.GenericDefault, System.Drawing.GraphicsUnit.Document);
						gr.DrawString(notesCaption, gr.ForeColor, new RectangleF(0, currentY, sizef.Width + 5, mRowHeight), mBorderSide);
						// The next content starts at the bottom of the notes brick, not at the
						// bottom of the bold caption.
						currentY = notesBrick.Rect.Bottom;
					}
				}

				string statusNotesText = timesheet.StatusNotes == null ? "" : timesheet.StatusNotes;
				if (IncludeStatusNotes)
				{
					if (DataEntryForm || !ExcludeBlank || statusNotesText.Length > 0)
					{
						currentY += 10; // little margin
						if (DataEntryForm)
						{
							gr.DrawLine(new PointF(0, currentY), new PointF(mPageWidth, currentY), gr.ForeColor, mBorderWidth);
							currentY += 2 * mBorderWidth;
						}

						gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
						gr.Font = mRegularFont;
						string notesCaption = GetCustomCaption("Timesheet","StatusNotes",UIContent.TimesheetRecordReportLabelStatusNotes);
						statusNotesText = notesCaption + "    " + statusNotesText;
						SizeF sizef = BrickGraphics.MeasureString(statusNotesText, mRegularFont, (int)mPageWidth, StringFormat.GenericDefault, System.Drawing.GraphicsUnit.Document);
						// Status notes get 300 units, six rows, of extra space on a data-entry
						// form.
						float statusNotesHeight = DataEntryForm ? sizef.Height + 2 * mRowHeight * 3 : System.Math.Max(mRowHeight, sizef.Height);
						TextBrick notesBrick = gr.DrawString(statusNotesText, gr.ForeColor, new RectangleF(0, currentY, mPageWidth, statusNotesHeight), mBorderSide);
						gr.Font = mBoldFont;
						sizef = BrickGraphics.MeasureString(notesCaption, mBoldFont, 0, StringFormat.GenericDefault, System.Drawing.GraphicsUnit.Document);
						gr.DrawString(notesCaption, gr.ForeColor, new RectangleF(0, currentY, sizef.Width + 5, mRowHeight), mBorderSide);
						currentY = notesBrick.Rect.Bottom;
					}
				}

				// Borders
				currentY += mBorderWidth;
				// The bottom line and the two side lines close the box that starts at the top line
				// drawn at the beginning.
				gr.DrawLine(new PointF(0, currentY), new PointF(mPageWidth, currentY), gr.ForeColor, mBorderWidth);
				gr.DrawLine(new PointF(0, line1.Rect.Top), new PointF(0, currentY), gr.ForeColor, mBorderWidth);
				gr.DrawLine(new PointF(mPageWidth, line1.Rect.Top), new PointF(mPageWidth, currentY), gr.ForeColor, mBorderWidth);
				currentY += mBorderWidth;

				return currentY;
			}
		}

		/// <summary>
		/// Draws the header and rows of one group: groupNumber selects the rows, detailIndent moves
		/// the table right, and the first extra field with width 0 is the note. It returns the y
		/// position after the rows, notes, tags and optional total.
		/// </summary>
		private float DrawSection(BrickGraphics gr, int groupNumber, float currentY, float detailIndent,
			List<FieldInfo> detailFields, List<FieldInfo> otherFields, List<ICurrency> currencies, bool includeTotal, 
			ICurrency totalCurrency, bool includeDetailTags, bool includeNotes)
		{
			// Half a row of space is left above each table.
			currentY += mRowHeight / 2;

			// Captions are resolved each time the section is drawn, so custom labels apply even to
			// columns built without a caption.
			foreach (FieldInfo info in detailFields) SetCustomCaption(info);
			if (otherFields != null) foreach (FieldInfo info in otherFields) SetCustomCaption(info);

			// display header
			float widthSum = 0;
			FieldInfo firstSummaryField = null;
			foreach (FieldInfo detailField in detailFields)
			{
				widthSum += detailField.Width;
				if (detailField.IsSummaryField && firstSummaryField == null) firstSummaryField = detailField;
			}

			// Column widths are scaled to fill the space after the indent; for example, widths
			// summing to 1000 with a page width of 2390 and an indent of 50 give a ratio of 2.34,
			// so a 100-wide column becomes 234.
			float ratio = (mPageWidth - detailIndent) / widthSum;
			// Captions sit two rows high with far line alignment, so captions that wrap grow
			// upwards from the underline.
			float height = 2 * mRowHeight;
			float x1 = detailIndent;
			float width;
			float height2 = 2 * mRowHeight;
			gr.Font = mBoldFont;
			gr.StringFormat = gr.StringFormat.ChangeLineAlignment(StringAlignment.Far);

			foreach (FieldInfo info in detailFields)
			{
				width = ratio * info.Width;
				SizeF sz = BrickGraphics.MeasureString(info.Caption, mBoldFont, (int)width, StringFormat.GenericDefault, System.Drawing.GraphicsUnit.Document);
				gr.StringFormat = gr.StringFormat.ChangeAlignment(info.Alignment);
				TextBrick textBrick = gr.DrawString(info.Caption, gr.ForeColor, new RectangleF(x1, currentY, width, height), mBorderSide);
				x1 += width;
				// The header rectangle is kept on the column; DrawTotal and the tag line later
				// take their x positions and widths from it.
				info.Rect = textBrick.Rect;
			}

			currentY += height2;
			gr.DrawLine(new PointF(detailIndent, currentY), new PointF(mPageWidth, currentY), gr.ForeColor, mBorderWidth);
			currentY += 2 * mBorderWidth;

			gr.StringFormat = gr.StringFormat.ChangeLineAlignment(StringAlignment.Near);

			// Walks every stored row across all groups and draws only those in the requested
			// group, using the same index i for each column and for the currencies list.
			for (int i = 0; i < detailFields[0].FieldValues.Count; i++)
			{
				if (detailFields[0].FieldValues[i].GroupNumber == groupNumber)
				{
					ICurrency currency = currencies[i];

					x1 = detailIndent;
					float maxHeight = 0;

					// print detail
					gr.Font = mRegularFont;
					gr.StringFormat = gr.StringFormat.ChangeLineAlignment(StringAlignment.Near);
					foreach (FieldInfo info in detailFields)
					{
						width = ratio * info.Width;
						bool isDataEntry = (DataEntryForm && info.IsDataEntry);
						// On a data-entry form, numeric cells in data-entry columns print as empty
						// boxes.
						string displayValue = (isDataEntry && info.FieldValues[i].Value is double) 
							? "" : info.GetDisplayValue(info.FieldValues[i].Value, currencies[i]);
						gr.StringFormat = gr.StringFormat.ChangeAlignment(info.Alignment);
						float height4 = DrawCell(gr, displayValue, x1, currentY, width, isDataEntry);

						x1 += width;
						maxHeight = System.Math.Max(maxHeight, height4);
					}
					currentY += maxHeight;
						
					// print note if exists and expected
					if (includeNotes && otherFields != null && otherFields.Count > 0 && otherFields[0].Width == 0)
					{
						string note = otherFields[0].GetDisplayValue(otherFields[0].FieldValues[i].Value, null);

						if (!ExcludeBlank || note.Length > 0)
						{
							gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
							gr.Font = mRegularFont;
							string caption = GetCustomCaption("TimesheetDetail","Notes",UIContent.TimesheetRecordReportLabelNotes);
							note = caption + "   " + note;
							SizeF sizef = BrickGraphics.MeasureString(note, mRegularFont, (int)(mPageWidth - detailIndent), StringFormat.GenericDefault, System.Drawing.GraphicsUnit.Document);
							// Data-entry forms leave two more rows of space under each row's note.
							float notesHeight = DataEntryForm ? sizef.Height + 2 * mRowHeight : sizef.Height;
							TextBrick notesBrick = gr.DrawString(note, gr.ForeColor, new RectangleF(detailIndent, currentY, mPageWidth - detailIndent, System.Math.Max(mRowHeight, notesHeight)), mBorderSide);
							gr.Font = mBoldFont;
							sizef = BrickGraphics.MeasureString(caption, mBoldFont, 0, StringFormat.GenericDefault, System.Drawing.GraphicsUnit.Document);
							gr.DrawString(caption, gr.ForeColor, new RectangleF(detailIndent, currentY, sizef.Width + 5, 40), mBorderSide);
							currentY = currentY + notesHeight;
						}
					}

					// print tags if exists and expected
					if (includeDetailTags && otherFields != null)
					{
						StringBuilder tagsString = new StringBuilder();

						foreach (FieldInfo info in otherFields)
						{
							// The width-0 note field is skipped here because it is printed
							// separately above.
							if (info.Width > 0)
							{
								string displayValue = info.GetDisplayValue(info.FieldValues[i].Value, currency);
								if (!ExcludeBlank || (displayValue != null && displayValue.Trim().Length > 0))
								{
									// Non-breaking spaces keep each "Caption: value" pair together
									// when the paragraph wraps, and pairs are separated by ", ".
									displayValue = displayValue.Replace(" ", "\xA0");
									if (tagsString.Length > 0 && tagsString[tagsString.Length - 1] != '\n') tagsString.Append(", ");
									tagsString.Append(info.Caption).Append(":\xA0").Append(displayValue);
									// The seller entry ends its line, so the tags after it start
									// on a new line without a leading comma.
									if (info.FieldName == "ContactUID") tagsString.Append("\n");
								}
							}
						}
						if (tagsString.Length > 0)
						{
							string text = tagsString.ToString().Trim();
							// The tag text spans from the left edge of the second column to the
							// left edge of the first summary column, or to the page edge when
							// there is none.
							float tagsX1 = detailFields[1].Rect.Left;
							float tagsWidth = ((firstSummaryField == null) ? mPageWidth : firstSummaryField.Rect.Left) - tagsX1;
							SizeF size = BrickGraphics.MeasureString(text, mRegularFont, (int)tagsWidth, StringFormat.GenericDefault, System.Drawing.GraphicsUnit.Document);
							gr.Font = mRegularFont;
							gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Near);
							currentY = gr.DrawString(text, gr.ForeColor, new RectangleF(tagsX1, currentY, tagsWidth, size.Height), mBorderSide).Rect.Bottom + 10;
						}
					}
				}
			}

			//Print the totals
			if (includeTotal) currentY = DrawTotal(gr, groupNumber, currentY, detailIndent, detailFields, totalCurrency, UIContent.TimesheetRecordReportLabelTotal, false);

			return currentY;
		}

		/// <summary>
		/// Draws one line of totals for the summary columns at the x positions and widths recorded
		/// in their header rectangles, so the matching table header must be drawn first. It returns
		/// currentY plus the tallest cell, and it leaves currentY unchanged when there are no
		/// summary columns.
		/// </summary>
		float DrawTotal(BrickGraphics gr, int groupNumber, float currentY, float detailIndent, List<FieldInfo> detailFields, ICurrency currency, string caption, bool isGrand)
		{
			//Print the totals
			gr.Font = mBoldFont;
			float maxHeight = 0;
			FieldInfo firstSummaryField = null;
			foreach (FieldInfo info in detailFields)
			{
				if (info.IsSummaryField)
				{
					if (firstSummaryField == null) firstSummaryField = info;
					float xInfo = info.Rect.Left;
					float widthInfo = info.Rect.Width;
					bool isDataEntry = (DataEntryForm && info.IsDataEntry);
					// A grand total adds every value in the column, and a group total adds only
					// double values in that group.
					double total = isGrand ? info.CalculateGrandTotal() : info.CalculateTotal(groupNumber);
					string displayTotal = isDataEntry ? "" : info.GetDisplayValue(total, currency);
					gr.StringFormat = gr.StringFormat.ChangeAlignment(info.Alignment);
					float height2 = DrawCell(gr, displayTotal, xInfo, currentY, widthInfo, isDataEntry);
					maxHeight = System.Math.Max(maxHeight, height2);
				}
			}

			// print caption (total)			
			if (firstSummaryField != null)
			{
				gr.StringFormat = gr.StringFormat.ChangeAlignment(StringAlignment.Far);
				// The caption is right-aligned in a box that ends 5 units before the first summary
				// column.
				gr.DrawString(caption, gr.ForeColor, new RectangleF(detailIndent, currentY, firstSummaryField.Rect.Left - detailIndent - 5, maxHeight), mBorderSide);
			}

			currentY += maxHeight;
			return currentY;
		}

		/// <summary>
		/// Draws one cell and returns the height it took. Plain cells are at least one row high;
		/// data-entry cells are inset 4 units on each side inside a 1.5-wide border, with room for
		/// two more rows. For example, text 30 high gives a box 130 high and a return value of 138.
		/// </summary>
		public float DrawCell(BrickGraphics gr, string displayValue, float x, float y, float width, bool isDataEntry)
		{
			float height;
			int tempInt = (int)(isDataEntry ? width - 8 : width);
			SizeF size = BrickGraphics.MeasureString(displayValue, mRegularFont, tempInt, StringFormat.GenericDefault, System.Drawing.GraphicsUnit.Document);
			if (isDataEntry)
			{
				float tempFloat = System.Math.Max(2 * mRowHeight, size.Height + 2 * mRowHeight);
				gr.BorderWidth = 1.5f;
				gr.DrawString(displayValue, gr.ForeColor, new RectangleF(x + 4, y + 4, tempInt, tempFloat), BorderSide.All);
				// Resetting the border width stops the thick border from carrying over to the next
				// plain brick.
				gr.BorderWidth = 0;
				height = tempFloat + 8;
			}
			else
			{
				height = System.Math.Max(mRowHeight, size.Height);
				gr.DrawString(displayValue, gr.ForeColor, new RectangleF(x, y, tempInt, height), mBorderSide);
			}
			return height;
		}

		private string GetTagText(Job job, Guid tagUID)
		{
			UserTag tag = UserTagFactory.GetFactory().GetUserTag(job, tagUID);
			// Returns null when the job has no tag with this ID; GetDisplayValue shows null as
			// empty.
			return (tag != null) ? tag.Code : null;
		}

		/// <summary>
		/// Removes columns whose every value is empty by FieldValue.IsEmpty, and keeps data-entry
		/// columns. A column of numeric zeros is never removed, because 0 prints as a non-empty
		/// string.
		/// </summary>
		public static void RemoveEmptyColumns(List<FieldInfo> infos)
		{
			// The loop runs over a copy because removing items from a List while enumerating it
			// throws.
			foreach (FieldInfo info in new List<FieldInfo>(infos))
			{
				if (!info.IsDataEntry)
				{
					bool empty = true;

					foreach (FieldValue value in info.FieldValues)
					{
						if (!value.IsEmpty)
						{
							empty = false;
							break;
						}
					}

					if (empty) infos.Remove(info);
				}
			}
		}

		/// <summary>
		/// Returns the first column whose FieldName matches exactly, or null when there is none.
		/// </summary>
		public static FieldInfo GetColumn(List<FieldInfo> infos, string columnName)
		{
			FieldInfo column = null;
			foreach (FieldInfo info in new List<FieldInfo>(infos))
			{
				if (columnName == info.FieldName)
				{
					column = info;
					break;
				}
			}
			return column;
		}

		public static void RemoveColumn(List<FieldInfo> infos, string columnName)
		{
			FieldInfo column = GetColumn(infos, columnName);
			if (column != null) infos.Remove(column);
		}

		public static void SetColumnIsDataEntry(List<FieldInfo> infos, string columnName)
		{
			SetColumnIsDataEntry(infos, columnName, 0);
		}

		/// <summary>
		/// A width of 0 means the column keeps its current width; any other value replaces it.
		/// </summary>
		public static void SetColumnIsDataEntry(List<FieldInfo> infos, string columnName, float newWidth)
		{
			FieldInfo column = GetColumn(infos, columnName);
			if (column != null)
			{
				column.IsDataEntry = true;
				if (newWidth != 0) column.Width = newWidth;
			}
		}
	
		#region Computation Utilities
		/// <summary>
		/// Adds the actual totals of every employee time record linked to this detail by
		/// TimesheetDetailUID, across all tracking items; a null detail gives 0.
		/// </summary>
		public static double GetTimesheetDetailActualTotal(TimesheetDetail detail)
		{
			double total = 0;

			if (detail != null)
			{
				ArrayList eTime = ((BusinessObjectFactory)(EmployeeTimeFactory.GetFactory())).
					GetBusinessObjects(detail.JobAttachedTo, "TimesheetDetailUID", detail.UID);
				foreach (EmployeeTime eTimeDetail in eTime)
				{
					total += GetEmployeeTimeActualTotal(eTimeDetail);
				}
			}
			return total;
		}

		public static double GetEmployeeTimeActualTotal(EmployeeTime employeeTime)
		{
			double total = 0;
			if (employeeTime != null)
			{
				total += employeeTime.ResourceTotal;
				total += employeeTime.AddOnTotal;
			}
			return total;
		}

		public static double GetTimesheetDetailBillingTotal(TimesheetDetail detail)
		{
			double total = 0;
			if (detail != null)
			{
				ArrayList eTimes = ((BusinessObjectFactory)(EmployeeTimeFactory.GetFactory())).
					GetBusinessObjects(detail.JobAttachedTo, "TimesheetDetailUID", detail.UID);
				foreach (EmployeeTime eTime in eTimes)
				{
					total += GetEmployeeTimeBillingTotal(eTime);
				}
			}
			return total;
		}

		/// <summary>
		/// Only billable time that has a detail counts. Hours at the detail resource's three
		/// billing rates are added to the add-on total; for example, 8 h × 50 + 2 h × 75 + 0 h plus
		/// an add-on of 20 gives 570. Without a resource, only the add-on is counted.
		/// </summary>
		public static double GetEmployeeTimeBillingTotal(EmployeeTime employeeTime)
		{
			double total = 0;

			if (employeeTime != null)
			{
				if (employeeTime.IsBillable)
				{
					TimesheetDetail timesheetDetail = employeeTime.TimesheetDetail;
					if (timesheetDetail != null)
					{
						if (timesheetDetail.Resource != null)
						{
							total = employeeTime.Hours * timesheetDetail.Resource.BillingRate1.StoredValue
                                + employeeTime.Hours2 * timesheetDetail.Resource.BillingRate2.StoredValue
                                + employeeTime.Hours3 * timesheetDetail.Resource.BillingRate3.StoredValue;
						}
						total += employeeTime.AddOnTotal;
					}
				}
			}

			return total;
		}

		/// <summary>
		/// A billable expense detail bills its full total cost; anything else bills 0.
		/// </summary>
		public static double GetExpenseDetailBillingTotal(TimesheetExpenseDetail expenseDetail)
		{
			double total = 0;

			if (expenseDetail != null)
			{
				if (expenseDetail.IsBillable)
				{
					total = expenseDetail.TotalCost;
				}
			}

			return total;
		}

		/// <summary>
		/// Adds the billing totals of all employee time and expense details linked to this tracking
		/// item. It returns 0 for placeholder rows and for items with no timesheet.
		/// </summary>
		public static double GetTrackingItemBillingTotal(CostItemProgress cip)
		{
			double total = 0;

			if (cip != null && cip.Timesheet != null)
			{
				ArrayList eTimes = ((BusinessObjectFactory)(EmployeeTimeFactory.GetFactory())).GetBusinessObjects(cip.JobAttachedTo, "CostItemProgressUID", cip.UID);
				foreach (EmployeeTime eTime in eTimes)
				{
					total += GetEmployeeTimeBillingTotal(eTime);
				}

				ArrayList expenseDetails = ((BusinessObjectFactory)(TimesheetExpenseDetailFactory.GetFactory())).GetBusinessObjects(cip.JobAttachedTo, "CostItemProgressUID", cip.UID);
				foreach (TimesheetExpenseDetail expenseDetail in expenseDetails)
				{
					total += GetExpenseDetailBillingTotal(expenseDetail);
				}
			}

			return total;
		}

		#endregion
		#endregion

		#region Nested Types
		/// <summary>
		/// One report column: where its caption comes from, its relative width, whether it is
		/// summed, how numbers are formatted, and every value added for every group in order.
		/// </summary>
		internal class FieldInfo
		{
			public string Caption;
			public float Width;
			public bool IsSummaryField;
			/// <summary>
			/// Set by DrawSection when the header is drawn, and read by DrawTotal and the tag
			/// layout.
			/// </summary>
			public RectangleF Rect;
			/// <summary>
			/// Starts as the enum default, near, and switches to far (right-aligned) as soon as any
			/// bool or double is added, even if other values in the column are strings.
			/// </summary>
			public StringAlignment Alignment;
			public NumberFormat Format;
			public BusinessObjectFactory Factory;
			public string FieldName;
            /// <summary>
            /// Holds the result of the most recent CalculateGrandTotal call.
            /// </summary>
            public double GrandTotal;
			public List<FieldValue> FieldValues = new List<FieldValue>();
			public bool IsDataEntry;
            /// <summary>
            /// Built from the configured quantity precision, with negative values treated as 0; for
            /// example, a precision of 2 gives "{0:N2}".
            /// </summary>
            string quantityFormat = "{0:N" + System.Math.Max(0, AppConfiguration.Instance.QuantityPrecision) + "}";

			/// <summary>
			/// A null caption means SetCustomCaption later takes the caption from the factory's
			/// column information.
			/// </summary>
			public FieldInfo(BusinessObjectFactory factory, string fieldName, float width)
				: this(factory, fieldName, width, false, NumberFormat.None)
			{
			}

			public FieldInfo(BusinessObjectFactory factory, string fieldName, float width, bool isSummary, NumberFormat format)
				: this(factory, fieldName, null, width, isSummary, format)
			{
			}

			public FieldInfo(BusinessObjectFactory factory, string fieldName, string caption, float width)
				: this(factory, fieldName, caption, width, false, NumberFormat.None)
			{
			}

			public FieldInfo(BusinessObjectFactory factory, string fieldName, string caption, float width, bool isSummary, NumberFormat format)
			{
				Factory = factory;
				FieldName = fieldName;
				Caption = caption;
				Width = width;
				IsSummaryField = isSummary;
				Format = format;
			}

			/// <summary>
			/// Adding a string leaves the alignment unchanged.
			/// </summary>
			public void AddValue(int groupNumber, string value)
			{
				FieldValues.Add(new FieldValue(groupNumber, value));
			}

			public void AddValue(int groupNumber, bool value)
			{
				FieldValues.Add(new FieldValue(groupNumber, value));
                Alignment = StringAlignment.Far;
			}

			public void AddValue(int groupNumber, double number)
			{
				FieldValues.Add(new FieldValue(groupNumber, number));
                Alignment = StringAlignment.Far;
			}

			/// <summary>
			/// Counts the rows stored for one group; the callers use it on the first column to
			/// decide whether a section has any rows.
			/// </summary>
			public int GetItemCount(int groupNumber)
			{
				int result = 0;

				foreach (FieldValue v in FieldValues)
				{
					if (v.GroupNumber == groupNumber)
					{
						result++;
					}
				}

				return result;
			}

			/// <summary>
			/// Non-summary columns always total 0, and strings or bools inside the group are
			/// skipped.
			/// </summary>
			public double CalculateTotal(int groupNumber)
			{
				double result = 0;

				if (IsSummaryField)
				{			
					foreach (FieldValue v in FieldValues)
					{
						if (v.GroupNumber == groupNumber && v.Value is double)
						{
							result += (double)v.Value;
						}
					}
				}

				return result;
			}

			/// <summary>
			/// Unlike CalculateTotal, this ignores groups and casts every stored value to double.
			/// </summary>
			public double CalculateGrandTotal()
			{
				double result = 0;

                if (IsSummaryField)
				{		
					foreach (FieldValue v in FieldValues)
					{
						result += (double)v.Value;
					}
				}

                GrandTotal = result;

				return result;
			}

			/// <summary>
			/// Turns one stored value into display text. Bools become the localized true/false
			/// text, doubles follow the column's NumberFormat (unit and total use the given
			/// currency's precision), strings are returned as they are, and null becomes empty.
			/// </summary>
			public string GetDisplayValue(object val, ICurrency currency)
			{
				if (val is bool)
				{
					return ((bool)val) ? UIContent.BooleanTrue : UIContent.BooleanFalse;
				}
				else if (val is double)
				{
					double trackingItemNumber = (double)val;
					if (Format == NumberFormat.Quantity)
					{
                        return String.Format(quantityFormat, trackingItemNumber);
					}
                    else if (Format == NumberFormat.Unit)
					{
						return DecimalPrecisionController.FormatValue(DecimalPrecision.UnitValue, FieldFormat.DisplayedCurrency, currency, trackingItemNumber);
					}
					else if (Format == NumberFormat.Total)
					{
						return DecimalPrecisionController.FormatValue(DecimalPrecision.TotalValue, FieldFormat.DisplayedCurrency, currency, trackingItemNumber);
					}
					else
					{
						return trackingItemNumber.ToString();
					}
				}
				else if (val is string)
				{
					return (val != null) ? (string) val : "";
				}
				else if (val == null)
				{
					return "";
				}
				else
				{
					return val.ToString() ?? "";
				}
			}
		}

		/// <summary>
		/// One cell value, tagged with the group it belongs to: a tracking item index or one of the
		/// total groups.
		/// </summary>
		public class FieldValue
		{
			public object Value;
			public int GroupNumber;

			public FieldValue(int groupNumber, object value)
			{
				Value = value;
				GroupNumber = groupNumber;
			}

			public bool IsEmpty
			{
				get
				{
					// Empty means null, text that prints as empty, or false; a numeric 0 is not
					// empty.
					return Value == null || Value.ToString().Length == 0 || (Value is bool && (bool)Value == false);
				}
			}
		}

		/// <summary>
		/// Chooses the formatting path in GetDisplayValue; None uses the double's own ToString.
		/// </summary>
		internal enum NumberFormat
		{
			None, 
			Quantity, 
			Unit, 
			Total
		}
		#endregion

		#region Localization Methods
		/// <summary>
		/// Fills a missing caption from the factory's column information, then lets a custom label
		/// for the factory table and field replace it.
		/// </summary>
		public void SetCustomCaption(FieldInfo info)
		{
			if (info.Caption == null)
			{
				ColumnInfo columnInfo = info.Factory.GetColumnInfo(info.FieldName);
				info.Caption = columnInfo.mCaption;
			}

			string custom = GetCustomCaption(info.Factory.TableName, info.FieldName);
			info.Caption = custom ?? info.Caption;
		}

		/// <summary>
		/// Falls back to the given default only when no custom label exists for this table and
		/// field.
		/// </summary>
		private string GetCustomCaption(string tableName, string fieldName, string defaultValue)
		{
			return GetCustomCaption(tableName, fieldName) ?? defaultValue;
		}

		private string GetCustomCaption(string tableName, string fieldName)
		{
			if (mLabels == null)
			{
				LoadCustomLabels();
			}

			// For example, table "Timesheet" and field "Period" give the key
			// "TimesheetRecordReport|txtTimesheetPeriod".
			string key = "TimesheetRecordReport" + "|txt" + tableName + fieldName;

			// A key that is present with a null value yields an empty caption, while a missing key
			// yields null so that callers fall back to their default.
			if (mLabels.ContainsKey(key))
			{
				return mLabels[key] ?? "";
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// As written, this creates an empty dictionary, so every lookup returns null and the
		/// default captions are used.
		/// </summary>
		private void LoadCustomLabels()
		{
			mLabels = new Dictionary<string, string>();
		}
		#endregion
	}
}
