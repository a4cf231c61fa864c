/*
 * Shows a report options dialog and, if the user confirms with OK, copies its choices onto a
 * DevExpress print link for the given timesheets, builds the document and opens a ribbon print
 * preview. The dialog is disposed when the using block ends, after every value has been read from
 * it. Cost flags are cleared when either ExcludeCost or DataEntryForm is set. Data entry mode also
 * turns off the expense sections and the blank and empty filters, and passes through the dialog's
 * empty row counts. Paper size and margins are fixed in code rather than taken from the dialog.
 */
using System.Collections;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.LookAndFeel;
using TalvoNix.UserInterface;

namespace TalvoNix.ImportExport.TimesheetRecordReport
{
	/// <summary>
	/// Has no instance state; its only member is the static entry point below.
	/// </summary>
	public class TimesheetRecordReportGenerator
	{
		#region Static Methods

		/// <summary>
		/// Passes timesheets to the link as given, with no null or empty check here, so handling of
		/// such input rests with the link.
		/// </summary>
		public static void GenerateReport( ArrayList timesheets )			
		{
			using ( TimesheetRecordReportForm timesheetRecordReport = new TimesheetRecordReportForm() )
			{
				// Any result other than OK, such as closing or cancelling the dialog, skips report
				// creation entirely and only disposes the form.
				if ( timesheetRecordReport.ShowDialog() == DialogResult.OK )
				{
                    PrintingSystem printingSystem = new PrintingSystem();
                    TimesheetRecordPrintLink link = new TimesheetRecordPrintLink( printingSystem );
                    link.Timesheets = timesheets;
                    link.IncludeTags = timesheetRecordReport.IncludeTags;
                    link.IncludeNotes = timesheetRecordReport.IncludeNotes;
                    link.IncludeStatusNotes = timesheetRecordReport.IncludeStatusNotes;
                    // Each cost flag uses the same nested conditional: false if ExcludeCost is
                    // set, otherwise false if DataEntryForm is set, otherwise the dialog's own
                    // choice. For example, with ExcludeCost false, DataEntryForm true and
                    // IncludeTimesheetCostPlanned true, the link gets false.
                    link.IncludeTimesheetCostPlanned = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeTimesheetCostPlanned;
                    link.IncludeTimesheetCostActual = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeTimesheetCostActual;
                    link.IncludeTimesheetCostBilling = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeTimesheetCostBilling;
                    link.IncludeTrackingItemNotes = timesheetRecordReport.IncludeTrackingItemNotes;
                    link.IncludeTrackingItemQuantity = timesheetRecordReport.IncludeTrackingItemQuantity;
                    link.IncludeTrackingItemCostPlannedUnit = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeTrackingItemCostPlannedUnit;
                    link.IncludeTrackingItemCostActualUnit = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeTrackingItemCostActualUnit;
                    link.IncludeTrackingItemCostBillingUnit = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeTrackingItemCostBillingUnit;
                    link.IncludeTrackingItemCostPlannedTotal = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeTrackingItemCostPlannedTotal;
                    link.IncludeTrackingItemCostActualTotal = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeTrackingItemCostActualTotal;
                    link.IncludeTrackingItemCostBillingTotal = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeTrackingItemCostBillingTotal;
                    link.IncludeDetails = timesheetRecordReport.IncludeDetails;
                    link.IncludeDetailNotes = timesheetRecordReport.IncludeDetailNotes;
                    link.IncludeDetailTags = timesheetRecordReport.IncludeDetailTags;
                    link.IncludeDetailAddOnCost = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeDetailAddOnCost;
                    link.IncludeDetailCostActual = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeDetailCostActual;
                    link.IncludeDetailCostBilling = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeDetailCostBilling;
                    // Expense sections depend only on DataEntryForm and not on ExcludeCost, so
                    // expenses can still print with their cost columns turned off.
                    link.IncludeExpenses = timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeExpenses;
                    link.IncludeExpenseNotes = timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeExpenseNotes;
					link.IncludeExpenseTags = timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeExpenseTags;
					// IncludeSeller, like the tags, notes and signature settings, is copied
					// unconditionally and stays in effect in data entry mode.
					link.IncludeSeller = timesheetRecordReport.IncludeSeller;
					link.IncludeExpenseCostActualUnit = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeExpenseCostActualUnit;
					link.IncludeExpenseCostBillingUnit = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeExpenseCostBillingUnit;
					link.IncludeExpenseCostActualTotal = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeExpenseCostActualTotal;
					link.IncludeExpenseCostBillingTotal = timesheetRecordReport.ExcludeCost ? false : timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.IncludeExpenseCostBillingTotal;
                    link.IncludeSignatureBlock = timesheetRecordReport.IncludeSignatureBlock;
					link.IncludeGrandTotal = timesheetRecordReport.IncludeGrandTotal;
                    // In data entry mode the blank and empty exclusion filters are forced off,
                    // whatever the dialog holds.
                    link.ExcludeBlank = timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.ExcludeBlank;
                    link.ExcludeEmptyDetails = timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.ExcludeEmptyDetails;
                    link.ExcludeEmptyExpenses = timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.ExcludeEmptyExpenses;
					// The link's own ExcludeCost is false in data entry mode, even though every
					// cost flag above is already false in that mode.
					link.ExcludeCost = timesheetRecordReport.DataEntryForm ? false : timesheetRecordReport.ExcludeCost;
					link.DataEntryForm = timesheetRecordReport.DataEntryForm;
					// Empty row counts reach the link only in data entry mode; otherwise 0 is
					// passed regardless of the dialog's values.
					link.EmptyDetails = timesheetRecordReport.DataEntryForm ? timesheetRecordReport.EmptyDetails : 0;
					link.EmptyTrackingItems = timesheetRecordReport.DataEntryForm ? timesheetRecordReport.EmptyTrackingItems : 0;
					link.Landscape = timesheetRecordReport.Landscape;
                    // Every report uses Letter paper with margins of 50 on each side; only
                    // orientation comes from the dialog.
                    link.PaperKind = System.Drawing.Printing.PaperKind.Letter;
                    link.Margins= new Margins( 50, 50, 50, 50 );
                    // Must run after all the properties above are set, since the document is built
                    // from the link's current settings before the preview shows it.
                    link.CreateDocument( printingSystem );
                    link.ShowRibbonPreviewDialog( UserLookAndFeel.Default );
				}
			}
		}

		#endregion
	}
}
