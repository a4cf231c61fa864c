/*
 * Builds a modal dialog for entering one new payment period, or re-editing the latest one, across
 * a job's leaf payment statuses, with one editable grid row per status backed by an in-memory
 * DataTable. Init filters and sorts the statuses, fills the table through InitData, picks a
 * default period end after the latest existing one, and binds the table to the grid. Changing the
 * period end recomputes to-date completion from each row's dated progress maps, then
 * ProcessColumnChange derives the period, pending, accepted and revenue figures. The
 * mHandlingColumnChange flag keeps those bulk writes from re-entering through the table's
 * ColumnChanged event. OK checks the period end, then checks that each row's accepted amount
 * matches its pending amount or carries a comment; GetNewRecordInfos converts the rows back to
 * stored units and currency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.DataAccess;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.UnitConversionServices;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace TalvoNix.JobProgressServices.GUI
{
	public class PaymentStatusNewDialog : PaymentStatusNewForm
	{
		/// <summary>
		/// Job used to resolve each row's currency, both for grid display text and for the values
		/// returned by GetNewRecordInfos.
		/// </summary>
		private Job mJob;
		/// <summary>
		/// Created on the first InitData call and only cleared on later calls, so the schema and
		/// the ColumnChanged subscription exist exactly once.
		/// </summary>
		private DataTable mTable = null;
		private GridCellStyleController mStyleController;
		/// <summary>
		/// Latest PeriodEnd among the details that precede the one being entered, or
		/// DateTime.MinValue when there are none; a new period end must be strictly later than
		/// this.
		/// </summary>
		private DateTime mLatestExistingPeriodEnd;
		/// <summary>
		/// Value the date box is reset to when the user enters an empty date or one that is too
		/// early.
		/// </summary>
		private DateTime mDefaultPeriodEnd;
		/// <summary>
		/// Stays null unless Init is called in replace mode; the caption handler returns it as the
		/// form caption.
		/// </summary>
		private string mAlternateCaption = null;
		
		/// <summary>
		/// Both action identifiers route to mnuItemAcceptPending_Click, which branches on which
		/// identifier fired.
		/// </summary>
		public const string ActionUpdateAcceptedAll = "UpdateAcceptedAll";
		public const string ActionUpdateAcceptedSelected = "UpdateAcceptedSelected";

		public PaymentStatusNewDialog() : base()
		{
			gridItems.AllowSavedViews = true;
			gridItems.AllowFixMenus = false;
			gridItems.SetSavedViewManagerVisible(true);

			// The style controller asks HandleGridCustomDisplayStyle, per cell, whether the cell
			// is editable and whether it should show a warning.
			this.mStyleController = new GridCellStyleController(
				this.gridItems);

			this.mStyleController.CustomDisplayStyle +=
				new GridCellStyleController.CustomDisplayStyleHandler(HandleGridCustomDisplayStyle);
			this.gridItems.FocusedCellChanged +=
				new GridControlEx.FocusedCellChangedHandler(HandleFocusedCellChanged);
			this.gridItems.PrimaryView.CustomColumnDisplayText +=
				new CustomColumnDisplayTextEventHandler(HandleCustomColumnDisplayText);

			GridViewEx view = gridItems.PrimaryView;
			view.OptionsCustomization.AllowFilter = false;
			view.OptionsCustomization.AllowGroup = false;
			view.OptionsView.ShowGroupPanel = true;
			view.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
			view.OptionsView.NewItemRowPosition = NewItemRowPosition.None;

			this.btnOk.Click += new EventHandler(btnOk_Click);

			this.dtPeriodEnd.Properties.ShowClear = true;
			this.dtPeriodEnd.Properties.ShowToday = true;

			// The window's actions, under the identifiers the handler checks.
			ActionManager.AddActionHandler(ActionUpdateAcceptedAll, mnuItemAcceptPending_Click);
			ActionManager.AddActionHandler(ActionUpdateAcceptedSelected, mnuItemAcceptPending_Click);
		}

		/// <summary>
		/// Order matters here: InitData must set mLatestExistingPeriodEnd before the default period
		/// end is computed, and the rows must exist before HandlePeriodEndChanged reads their
		/// progress maps. When replace is true, the latest detail of each status is edited rather
		/// than a new one being added.
		/// </summary>
		public void Init(Job job, ArrayList items, bool replace)
		{
			this.mJob = job;
			if (replace)
			{
				mAlternateCaption = UIContent.PaymentStatusNewDialogEditModeCaption;
			}

			ConfigureView();
			// Cast throws if any element of items is not a PaymentStatus; only leaf statuses get
			// rows, in HiddenSort order.
			List<PaymentStatus> paymentStatuses = items.Cast<PaymentStatus>()
				.Where(p => p.IsLeaf)
				.OrderBy(p => p.HiddenSort)
				.ToList();

			InitData(job, paymentStatuses, replace);

			InitSavedViewManager();

			this.dtPeriodEnd.Validating += new CancelEventHandler(HandlePeriodEndValidating);
			DateTime today = DateTime.Now.Date;
			// With no prior details the latest end is MinValue, so the default is today. If the
			// latest end is 10 March and today is 20 March, the default is 20 March; if the latest
			// end is 25 March or is today itself, the default is the next day, which keeps it
			// after the existing end.
			this.mDefaultPeriodEnd = (mLatestExistingPeriodEnd < today ? today : mLatestExistingPeriodEnd.AddDays(1));
			dtPeriodEnd.DateTime = mDefaultPeriodEnd;
			// Called directly so the to-date columns are filled for the default date without
			// waiting for a Validating event.
			HandlePeriodEndChanged();

			gridItems.TextEditor.Validating += new CancelEventHandler(HandleTextEditorValidating);

			// HiddenSort is stored as a string, so this is an ordinal text sort of the view.
			mTable.DefaultView.Sort = COL_HIDDEN_SORT;
			// Skips rebinding when the table is already the grid's data source, so the grid layout
			// is not reset.
			if (gridItems.DataSource != mTable)
			{
				gridItems.SetDataSource(mTable);
			}

			this.mCaptionController.CustomizeFormCaption += new CustomizeCaptionEventHandler(mCaptionController_CustomizeFormCaption);

			// Places the date box 44 pixels right of its label, but no further than Width minus
			// its own width. For example, a width of 600 and a box of 150 give a maximum of 450,
			// so a label at 10 with width 80 puts the box at 134.
			int maxLeft = Width - dtPeriodEnd.Width;
			dtPeriodEnd.Left = Math.Min(maxLeft, lblDate.Left + lblDate.Width + 44);
		}

		/// <summary>
		/// Runs only for double-typed columns while the edit value is still raw text. It accepts
		/// surrounding whitespace, a sign, a decimal point, thousands separators and an exponent.
		/// Setting Cancel on a parse error keeps focus in the editor until the text is corrected.
		/// </summary>
		private void HandleTextEditorValidating(object sender, CancelEventArgs e)
		{
			TextEdit txtEdit = sender as TextEdit;
			if (txtEdit == null || gridItems.PrimaryView.FocusedColumn?.ColumnType != typeof(double)) return;

			string missingTextValue = txtEdit.EditValue as string;
			if (missingTextValue == null) return;

			double parsedDouble;
			const NumberStyles style = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
				| NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint
				| NumberStyles.AllowThousands | NumberStyles.AllowExponent;

			string errorText = NumberParser.ParseDoubleReturnError(missingTextValue, out parsedDouble, null, style);

			if (errorText != null)
			{
				e.Cancel = true;
				ErrorHandler.Instance.ShowError(UIContent.Attention, UIContent.InvalidDataEntered, errorText);
			}
		}

		private string mCaptionController_CustomizeFormCaption(CaptionController sender, Form form, string proposedCaption)
		{
			return this.mAlternateCaption;
		}

		#region Saved Views

		/// <summary>
		/// Saves the grid layout when the form hides, and reapplies the column setup after a saved
		/// layout loads.
		/// </summary>
		protected virtual void InitSavedViewManager()
		{
			this.VisibleChanged += new EventHandler(this.HandleParentVisibleChanged);
			this.gridItems.ViewLoaded += new GridControlEx.ViewLoadedHandler(HandleSavedViewLoaded);
			this.gridItems.SavedViewManager.Init(mSavedViewTableName, this.gridItems, false, null, true);
		}

		private void HandleSavedViewLoaded(GridViewEx gridView)
		{
			// A loaded layout can bring its own editors, captions and edit flags, so the dialog's
			// column rules are applied again on top of it.
			this.ConfigureView();
		}

		protected virtual void HandleParentVisibleChanged(object sender, EventArgs e)
		{
			// Hiding the modal form on close is the point where the user's layout is persisted.
			if (!this.Visible)
			{
				Utility.SaveGridLayout(null, mSavedViewTableName, this.gridItems);
			}
		}
		
		/// <summary>
		/// Layout storage key, and a field initializer, so it is already set when
		/// InitSavedViewManager runs from Init.
		/// </summary>
		private string mSavedViewTableName = "NewPayRequests";

		#endregion

		/// <summary>
		/// Safe to run repeatedly because AddGridColumn reuses existing columns. Only the two
		/// accepted-period columns and the comment are passed as editable; per-row editability is
		/// narrowed further by HandleGridCustomDisplayStyle.
		/// </summary>
		private void ConfigureView()
		{
			if (gridItems.PrimaryView.Columns.ColumnByFieldName(COL_PAYITEM_ID) == null)
			{
				gridItems.AddColumn(gridItems.PrimaryView, COL_PAYITEM_ID, DefaultColumnCaptions.PaymentStatuses_PayItemID, gridItems.TextEditor, true);
			}
		   
			AddGridColumn(COL_POSITION_CODE, DefaultColumnCaptions.PaymentStatuses_PositionCode, true);
			AddGridColumn(COL_PAYITEM_ID, DefaultColumnCaptions.PaymentStatuses_PayItemID, true);
			AddGridColumn(COL_PAYITEM_LINEID, DefaultColumnCaptions.PaymentStatuses_LineID, true);
			AddGridColumn(COL_DESCRIPTION, DefaultColumnCaptions.PaymentStatuses_Description, true);
			AddGridColumn(COL_UM, DefaultColumnCaptions.PaymentStatuses_UnitOfMeasureUID, true);
			AddGridColumn(COL_PERIOD_START, DefaultColumnCaptions.PaymentStatusDetails_PeriodStart, true, typeof(DateTime), null);
			// Quantity columns use two decimals; revenue columns use Zero precision, which
			// AddGridColumn formats as unformatted and which HandleCustomColumnDisplayText then
			// replaces with currency text.
			AddGridColumn(COL_QTY_COMPLETE_PERIOD, DefaultColumnCaptions.PaymentStatusDetails_QuantityCompletePeriod, true, typeof(double), DecimalPrecision.Two);
			AddGridColumn(COL_QTY_COMPLETE_TODATE, DefaultColumnCaptions.PaymentStatusDetails_QuantityCompleteToDate, true, typeof(double), DecimalPrecision.Two);
			AddGridColumn(COL_QTY_PENDING, DefaultColumnCaptions.PaymentStatusDetails_QuantityPendingToDate, true, typeof(double), DecimalPrecision.Two);

			AddGridColumn(COL_QTY_ACCEPTED_PREVIOUS, DefaultColumnCaptions.PaymentStatusDetails_QuantityAcceptedPrevious, true, typeof(double), DecimalPrecision.Two);
			AddGridColumn(COL_QTY_ACCEPTED_PERIOD, DefaultColumnCaptions.PaymentStatusDetails_QuantityAcceptedPeriod, false, typeof(double), DecimalPrecision.Two);
			AddGridColumn(COL_QTY_ACCEPTED_TODATE, DefaultColumnCaptions.PaymentStatusDetails_QuantityAcceptedToDate, true, typeof(double), DecimalPrecision.Two);

			AddGridColumn(COL_REVENUE_EARNED_PERIOD, DefaultColumnCaptions.PaymentStatusDetails_RevenueEarnedPeriod, true, typeof(double), DecimalPrecision.Zero);
			AddGridColumn(COL_REVENUE_EARNED_TODATE, DefaultColumnCaptions.PaymentStatusDetails_RevenueEarnedToDate, true, typeof(double), DecimalPrecision.Zero);
			AddGridColumn(COL_REVENUE_PENDING, DefaultColumnCaptions.PaymentStatusDetails_RevenuePendingToDate, true, typeof(double), DecimalPrecision.Zero);

			AddGridColumn(COL_REVENUE_ACCEPTED_PREVIOUS, DefaultColumnCaptions.PaymentStatusDetails_RevenueAcceptedPrevious, true, typeof(double), DecimalPrecision.Zero);
			AddGridColumn(COL_REVENUE_ACCEPTED_PERIOD, DefaultColumnCaptions.PaymentStatusDetails_RevenueAcceptedPeriod, false, typeof(double), DecimalPrecision.Zero);
			AddGridColumn(COL_REVENUE_ACCEPTED_TODATE, DefaultColumnCaptions.PaymentStatusDetails_RevenueAcceptedToDate, true, typeof(double), DecimalPrecision.Zero);

			AddGridColumn(COL_COMMENT, DefaultColumnCaptions.PaymentStatusDetails_Comment, false);
		}

		public DevExpress.XtraGrid.Columns.GridColumn AddGridColumn(string fieldName, string caption, bool readOnly)
		{
			return  this.AddGridColumn(fieldName, caption, readOnly, typeof(string), null);
		}

		/// <summary>
		/// Chooses the editor by data type, with doubles going through the shared text editor that
		/// HandleTextEditorValidating checks. An existing column only gets its editor swapped, and
		/// AllowEdit and Caption are set every time, so they override whatever a saved layout
		/// carried.
		/// </summary>
		public DevExpress.XtraGrid.Columns.GridColumn AddGridColumn(string fieldName, string caption,
			bool readOnly, Type type, DecimalPrecision? precision)
		{
			GridViewEx view = this.gridItems.PrimaryView;

			RepositoryItem editor;
			if (type == typeof(Boolean))
			{
				editor = this.gridItems.CheckEditor;
			}
			else if (type == typeof(DateTime))
			{
				editor = this.gridItems.DateOnlyEditor;
			}
			else if (type == typeof(Double))
			{
				editor = this.gridItems.TextEditor;
			}
			else
			{
				editor = this.gridItems.TextEditor;
			}

			GridColumn col = view.Columns.ColumnByFieldName(fieldName);

			if (col == null)
			{
				col = this.gridItems.AddColumn(view, fieldName, caption,
					editor, readOnly);
			}
			else
			{
				col.ColumnEdit = editor;
			}

			col.OptionsColumn.AllowEdit = !readOnly;

			col.Caption = caption;

			if (precision != null)
			{
				// Zero and Unformatted precision map to FieldFormat.Unformatted, and every other
				// precision maps to Formatted.
				FieldFormat formType = (precision == DecimalPrecision.Zero 
					|| precision == DecimalPrecision.Unformatted)
					? FieldFormat.Unformatted : FieldFormat.Formatted;

				col.DisplayFormat.FormatType = FormatType.Numeric;
				col.DisplayFormat.FormatString = DecimalPrecisionController.GetFormatString((DecimalPrecision)precision, formType);
			}
			else if (editor is RepositoryItemCheckEdit)
			{
				col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
				col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
			}
			return col;
		}
	
		/// <summary>
		/// Adds one row per status. In replace mode, statuses without details are skipped, and each
		/// status's last detail is taken out of the list as the one being edited. The remaining
		/// details then supply the "previous" totals and the period start.
		/// </summary>
		private void InitData(Job job, List<PaymentStatus> items, bool replace)
		{
			if (mTable != null)
			{
				mTable.Clear();
			}
			else
			{
				mTable = new DataTable();
				mTable.Columns.Add(COL_PAYMENTSTATUS_UID, typeof(Guid));
				mTable.Columns.Add(COL_EXISTING_DETAIL_UID, typeof(Guid));
				mTable.Columns.Add(COL_PAYITEM_ID, typeof(string));
				mTable.Columns.Add(COL_POSITION_CODE, typeof(string));
				mTable.Columns.Add(COL_HIDDEN_SORT, typeof(string));
				mTable.Columns.Add(COL_PAYITEM_LINEID, typeof(string));
				mTable.Columns.Add(COL_DESCRIPTION, typeof(string));
				mTable.Columns.Add(COL_UM, typeof(string));
				mTable.Columns.Add(COL_UM_FACTOR, typeof(double));
				mTable.Columns.Add(COL_PAYITEM_BID_QUANTITY, typeof(double));
				mTable.Columns.Add(COL_PAYITEM_FC_QUANTITY, typeof(double));
				mTable.Columns.Add(COL_PAYITEM_UNITPRICE, typeof(double));
				mTable.Columns.Add(COL_PAYITEM_TOTALPRICE, typeof(double));
				mTable.Columns.Add(COL_IS_TE, typeof(bool));
				mTable.Columns.Add(COL_PAYITEM_CURRENCY_UID, typeof(Guid));
				mTable.Columns.Add(COL_PERIOD_START, typeof(DateTime));
				mTable.Columns.Add(COL_QTY_PENDING, typeof(double));
				mTable.Columns.Add(COL_QTY_ACCEPTED_PREVIOUS, typeof(double));
				mTable.Columns.Add(COL_QTY_ACCEPTED_PERIOD, typeof(double));
				mTable.Columns.Add(COL_QTY_ACCEPTED_TODATE, typeof(double));
				mTable.Columns.Add(COL_QTY_COMPLETE_PREVIOUS, typeof(double));
				mTable.Columns.Add(COL_QTY_COMPLETE_PERIOD, typeof(double));
				mTable.Columns.Add(COL_QTY_COMPLETE_TODATE, typeof(double));
				mTable.Columns.Add(COL_REVENUE_PENDING, typeof(double));
				mTable.Columns.Add(COL_REVENUE_ACCEPTED_PREVIOUS, typeof(double));
				mTable.Columns.Add(COL_REVENUE_ACCEPTED_PERIOD, typeof(double));
				mTable.Columns.Add(COL_REVENUE_ACCEPTED_TODATE, typeof(double));
				mTable.Columns.Add(COL_REVENUE_EARNED_PREVIOUS, typeof(double));
				mTable.Columns.Add(COL_REVENUE_EARNED_PERIOD, typeof(double));
				mTable.Columns.Add(COL_REVENUE_EARNED_TODATE, typeof(double));
				mTable.Columns.Add(COL_BILLED_FLAG, typeof(bool));
				mTable.Columns.Add(COL_COMMENT, typeof(string));
				// Object columns hold per-date dictionaries; no grid column is added for them, and
				// HandlePeriodEndChanged casts them back when the period end moves.
				mTable.Columns.Add(COL_PERCENT_COMPLETE_BY_DATE, typeof(object));
				mTable.Columns.Add(COL_EXPENSE_BY_DATE, typeof(object));
				// Subscribed only when the table is first created, so repeated Init calls do not
				// stack handlers.
				mTable.ColumnChanged += new DataColumnChangeEventHandler(HandleColumnChanged);
			}

			DateTime latestExistingPeriodEnd = DateTime.MinValue;

			// Suppresses recalculation while rows are filled; derived columns are computed
			// afterwards through HandlePeriodEndChanged.
			this.mHandlingColumnChange = true;
			foreach (PaymentStatus status in items)
			{
				List<PaymentStatusDetail> details = status.GetOrderedDetails();
				if (replace && details.Count == 0) continue;

				// Earned progress values are percentages keyed by date (HandlePeriodEndChanged
				// scales them by 0.01). Expense values are converted to the pay item's display
				// currency once here, so later sums are already in display currency.
				status.GetProgressValues(out Dictionary<DateTime, double> earnedProgress, out Dictionary<DateTime, double> expenseProgress);
				ICurrency currency = status.PayItem.DisplayedCurrency;

				Dictionary<DateTime, double> convertedExpenseProgress = expenseProgress
					.ToDictionary(kvp => kvp.Key, kvp => ConvertToCurrency(kvp.Value, currency));

				DataRow row = mTable.NewRow();
				row[COL_PAYMENTSTATUS_UID] = status.UID;
				row[COL_PAYITEM_ID] = status.PayItemID;
				row[COL_POSITION_CODE] = status.PositionCode;
				row[COL_HIDDEN_SORT] = status.HiddenSort;
				row[COL_PAYITEM_LINEID] = status.LineID;
				row[COL_PAYITEM_BID_QUANTITY] = status.Quantity.DisplayValue;
				row[COL_PAYITEM_FC_QUANTITY] = status.ForecastQuantity.DisplayValue;
				row[COL_PAYITEM_UNITPRICE] = ConvertToCurrency(status.UnitPrice.DisplayValue, currency);
				row[COL_PAYITEM_TOTALPRICE] = ConvertToCurrency(status.TotalPrice, currency);
				row[COL_DESCRIPTION] = status.Description;
				row[COL_UM] = status.DisplayedUnitOfMeasure.Name;
				row[COL_UM_FACTOR] = status.DisplayedUnitOfMeasure.Factor;
				row[COL_IS_TE] = status.PayItem.PaymentMethod.IsTimeAndExpenses;
				row[COL_PAYITEM_CURRENCY_UID] = currency.UID;

				PaymentStatusDetail existing = null;
				// Removing the edited detail from the list keeps its own amounts out of the
				// "previous" sums and makes the detail before it the prior one.
				if (replace && details.Count > 0)
				{
					existing = details.Last();
					details.Remove(existing);
					row[COL_EXISTING_DETAIL_UID] = existing.UID;
				}
				PaymentStatusDetail priorDetail = details.LastOrDefault();
				// Period start is the day after the prior detail's end; it stays DBNull when there
				// is no prior detail or its end is the empty date. The running maximum across all
				// rows becomes mLatestExistingPeriodEnd.
				if (priorDetail != null && priorDetail.PeriodEnd != DataAccessManager.EmptyDateTime)
				{
					row[COL_PERIOD_START] = priorDetail.PeriodEnd.AddDays(1);
					if (latestExistingPeriodEnd < priorDetail.PeriodEnd)
					{
						latestExistingPeriodEnd = priorDetail.PeriodEnd;
					}
				}

				// Previous totals are sums of the remaining details' period values; for example,
				// accepted periods of 10 and 15 give a previous total of 25.
				row[COL_QTY_ACCEPTED_PREVIOUS] = details.Sum(d => d.QuantityAcceptedPeriod.DisplayValue);
				// A new period starts with nothing accepted; replace mode preloads the edited
				// detail's accepted amount and comment.
				row[COL_QTY_ACCEPTED_PERIOD] = existing == null ? 0 : existing.QuantityAcceptedPeriod.DisplayValue;
				row[COL_QTY_COMPLETE_PREVIOUS] = details.Sum(d => d.QuantityCompletePeriod.DisplayValue);

				row[COL_REVENUE_ACCEPTED_PREVIOUS] = this.ConvertToCurrency(details.Sum(d => d.RevenueAcceptedPeriod), currency);
				row[COL_REVENUE_ACCEPTED_PERIOD] = this.ConvertToCurrency(existing == null ? 0 : existing.RevenueAcceptedPeriod, currency);
				row[COL_REVENUE_EARNED_PREVIOUS] = this.ConvertToCurrency(details.Sum(d => d.RevenueEarnedPeriod), currency);
				row[COL_BILLED_FLAG] = false;

				row[COL_PERCENT_COMPLETE_BY_DATE] = earnedProgress;
				row[COL_EXPENSE_BY_DATE] = convertedExpenseProgress;

				row[COL_COMMENT] = existing == null ? "" : existing.Comment;
				mTable.Rows.Add(row);
			}
			this.mHandlingColumnChange = false;

			this.mLatestExistingPeriodEnd = latestExistingPeriodEnd;
			Utility.OnHideAllSelectionRegisters();
		}

		#region Handle changes to editable columns

		private void HandlePeriodEndValidating(object sender, CancelEventArgs e)
		{
			ValidatePeriodEnd();
		}

		/// <summary>
		/// Rejects an empty date or one on or before the latest existing end; for example, with a
		/// latest end of 31 March, 31 March is refused and 1 April passes. On rejection it shows a
		/// message and restores the default. The grid is recomputed in both cases, and the
		/// Validating handler ignores the result, so focus is not held.
		/// </summary>
		private bool ValidatePeriodEnd()
		{
			bool result = true;
			DevExpress.XtraEditors.DateEdit dt = this.dtPeriodEnd;
			if (dt.EditValue == null || dt.DateTime <= mLatestExistingPeriodEnd)
			{
				ErrorHandler.Instance.ShowMessage(UIContent.PaymentStatusNewPeriodEndMinimum);
				dt.EditValue = mDefaultPeriodEnd;
				result = false;
			}
			this.HandlePeriodEndChanged();
			return result;
		}

		/// <summary>
		/// Quantity complete to date is the sum of the percentages dated on or before the period
		/// end, times the forecast quantity, divided by 100. Progress of 20 on 1 March, 30 on 15
		/// March and 10 on 5 April with an end of 31 March gives 50%, so a forecast of 200 yields
		/// 100. Time-and-expense rows also sum their expense map into revenue earned to date.
		/// </summary>
		private void HandlePeriodEndChanged()
		{
			if (dtPeriodEnd.EditValue == null) return;
			DateTime periodEnd = dtPeriodEnd.DateTime;

			this.mHandlingColumnChange = true;
			foreach (DataRow row in mTable.Rows)
			{
				bool isTimeAndExpense = GetIsTimeAndExpense(row);

				// Every row gets this dictionary in InitData, so the cast depends on rows coming
				// only from there.
				double totalCompleted = ((Dictionary<DateTime, double>)row[COL_PERCENT_COMPLETE_BY_DATE])
						.Where(p => p.Key <= periodEnd)
						.Sum(p => p.Value);

				double qtyForecast = GetDouble(row[COL_PAYITEM_FC_QUANTITY]);
				double qtyCompleteToDate = 0.01 * totalCompleted * qtyForecast;

				row[COL_QTY_COMPLETE_TODATE] = qtyCompleteToDate;

				if (isTimeAndExpense)
				{
					double earnedToDate = ((Dictionary<DateTime, double>)row[COL_EXPENSE_BY_DATE])
						.Where(p => p.Key <= periodEnd)
						.Sum(p => p.Value);

					row[COL_REVENUE_EARNED_TODATE] = earnedToDate;
				}
			}
			this.mHandlingColumnChange = false;
			// One full recalculation after the flag is lowered, instead of one per cell written
			// above.
			this.ProcessColumnChange(null);
		}

		/// <summary>
		/// Fires for every cell write, including the writes done by ProcessColumnChange itself; the
		/// flag stops that recursion. The column name is not used.
		/// </summary>
		private void HandleColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			ProcessColumnChange(e.Column.ColumnName);
		}

		/// <summary>
		/// Recomputes every row, not just the one that changed. Example for a unit-priced row:
		/// complete to date 100 and previous 60 give a period of 40; accepted previous 50 plus
		/// period 30 give 80 to date; pending is 100 minus 50, which is 50.
		/// </summary>
		private void ProcessColumnChange(string columnName)
		{
			if (mHandlingColumnChange) return;

			this.mHandlingColumnChange = true;
			foreach (DataRow row in mTable.Rows)
			{
				bool isTimeAndExpense = GetIsTimeAndExpense(row);
				row[COL_QTY_COMPLETE_PERIOD] = GetDouble(row[COL_QTY_COMPLETE_TODATE])
					- GetDouble(row[COL_QTY_COMPLETE_PREVIOUS]);
				row[COL_QTY_ACCEPTED_TODATE] = GetDouble(row[COL_QTY_ACCEPTED_PREVIOUS])
					+ GetDouble(row[COL_QTY_ACCEPTED_PERIOD]);
				row[COL_QTY_PENDING] = GetDouble(row[COL_QTY_COMPLETE_TODATE])
					- GetDouble(row[COL_QTY_ACCEPTED_PREVIOUS]);

				// Time-and-expense rows take revenue from expenses and from the accepted revenue
				// the user enters; their quantity columns are still computed but show blank in the
				// grid.
				if (isTimeAndExpense)
				{
					row[COL_REVENUE_EARNED_PERIOD] = GetDouble(row[COL_REVENUE_EARNED_TODATE])
						- GetDouble(row[COL_REVENUE_EARNED_PREVIOUS]);
					row[COL_REVENUE_ACCEPTED_TODATE] = GetDouble(row[COL_REVENUE_ACCEPTED_PREVIOUS])
						+ GetDouble(row[COL_REVENUE_ACCEPTED_PERIOD]);
					row[COL_REVENUE_PENDING] = (GetDouble(row[COL_REVENUE_EARNED_TODATE])
						- GetDouble(row[COL_REVENUE_ACCEPTED_PREVIOUS]));
				}
				else
				{
					// Unit-priced rows recompute every revenue column as unit price times the
					// matching quantity, replacing the previous revenue values loaded in InitData.
					// With a price of 12, the example above gives accepted period 360, earned
					// period 480 and pending 1200 minus 600, which is 600.
					double unitPrice = GetDouble(row[COL_PAYITEM_UNITPRICE]);
					row[COL_REVENUE_ACCEPTED_PERIOD] = unitPrice * GetDouble(row[COL_QTY_ACCEPTED_PERIOD]);
					row[COL_REVENUE_ACCEPTED_PREVIOUS] = unitPrice * GetDouble(row[COL_QTY_ACCEPTED_PREVIOUS]);
					row[COL_REVENUE_ACCEPTED_TODATE] = unitPrice * GetDouble(row[COL_QTY_ACCEPTED_TODATE]);
					row[COL_REVENUE_EARNED_PERIOD] = unitPrice * GetDouble(row[COL_QTY_COMPLETE_PERIOD]);
					row[COL_REVENUE_EARNED_PREVIOUS] = unitPrice * GetDouble(row[COL_QTY_COMPLETE_PREVIOUS]);
					row[COL_REVENUE_EARNED_TODATE] = unitPrice * GetDouble(row[COL_QTY_COMPLETE_TODATE]);
					row[COL_REVENUE_PENDING] = (GetDouble(row[COL_REVENUE_EARNED_TODATE])
						- GetDouble(row[COL_REVENUE_ACCEPTED_PREVIOUS]));
				}
			}
			this.mHandlingColumnChange = false;
		}

		#endregion

		#region Accept pending buttons

		/// <summary>
		/// Copies pending into the accepted-period cell, as revenue for time-and-expense rows and
		/// as quantity otherwise. Each write raises ColumnChanged, which recalculates, and because
		/// pending depends only on the previous accepted amount, the row then passes the OK check.
		/// Selected handles that map to no data row are skipped.
		/// </summary>
		private void mnuItemAcceptPending_Click(object sender, ActionEventArgs e)
		{
			List<DataRow> rowsToProcess = new List<DataRow>();
			if (e.Action.Identifier == ActionUpdateAcceptedAll)
			{
				rowsToProcess.AddRange(mTable.Rows.Cast<DataRow>());
			}
			else
			{
				int[] rowHandles = gridItems.PrimaryView.GetSelectedRows();
				if (rowHandles != null)
				{
					foreach (int rowHandle in rowHandles)
					{
						DataRow row = gridItems.PrimaryView.GetDataRow(rowHandle);
						if (row != null) rowsToProcess.Add(row);
					}
				}
			}
			foreach (DataRow row in rowsToProcess)
			{
				bool isTimeAndExpense = GetIsTimeAndExpense(row);
				if (isTimeAndExpense)
				{
					row[COL_REVENUE_ACCEPTED_PERIOD] = row[COL_REVENUE_PENDING];
				}
				else
				{
					row[COL_QTY_ACCEPTED_PERIOD] = row[COL_QTY_PENDING];
				}
			}
		}

		#endregion

		#region Validation on Ok

		private enum AcceptedValidation { OK = 0, Overbill, Underbill };

		/// <summary>
		/// Revenue columns whose display text is rendered in each row's own pay item currency.
		/// </summary>
		private static string[] mCurrencyFormatColumns = { 
			COL_REVENUE_EARNED_PERIOD, COL_REVENUE_EARNED_TODATE, COL_REVENUE_PENDING,
			COL_REVENUE_ACCEPTED_PREVIOUS, COL_REVENUE_ACCEPTED_PERIOD, COL_REVENUE_ACCEPTED_TODATE
		};

		/// <summary>
		/// Saving is blocked by leaving DialogResult None (OK is given once the checks pass), which
		/// keeps the modal dialog open; an invalid period end is rejected before the billing checks run.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if (!ValidatePeriodEnd())
			{
				this.DialogResult = DialogResult.None;
				return;
			}

			// Captions are cleaned before going into the messages, so multi-line grid headers read
			// as single lines.
			string underMessageUnit = String.Format(UIContent.PaymentStatusNewUnderbilled,
				GetCleanCaption(DefaultColumnCaptions.PaymentStatusDetails_QuantityAcceptedPeriod),
				GetCleanCaption(DefaultColumnCaptions.PaymentStatusDetails_QuantityPendingToDate));
			string underMessageMoney = String.Format(UIContent.PaymentStatusNewUnderbilled,
				GetCleanCaption(DefaultColumnCaptions.PaymentStatusDetails_RevenueAcceptedPeriod),
				GetCleanCaption(DefaultColumnCaptions.PaymentStatusDetails_RevenuePendingToDate));
			string overMessageUnit = String.Format(UIContent.PaymentStatusNewOverbiled,
				GetCleanCaption(DefaultColumnCaptions.PaymentStatusDetails_QuantityAcceptedPeriod),
				GetCleanCaption(DefaultColumnCaptions.PaymentStatusDetails_QuantityPendingToDate));
			string overMessageMoney = String.Format(UIContent.PaymentStatusNewOverbiled,
				GetCleanCaption(DefaultColumnCaptions.PaymentStatusDetails_RevenueAcceptedPeriod),
				GetCleanCaption(DefaultColumnCaptions.PaymentStatusDetails_RevenuePendingToDate));

			List<string> overOrUnderbilledItems = new List<string>();
			// A row that is over- or underbilled still passes when it has a comment; only rows
			// without one are reported.
			foreach (DataRow row in mTable.Rows)
			{
				bool isTimeAndExpense = GetIsTimeAndExpense(row);
				AcceptedValidation result = GetAcceptedValidation(row, isTimeAndExpense);
				bool hasComment = !String.IsNullOrEmpty(GetString(row[COL_COMMENT]));

				if (result == AcceptedValidation.Overbill)
				{
					if (!hasComment)
					{
						overOrUnderbilledItems.Add(GetPayItemText(row) + ":  "
							+ (isTimeAndExpense ? overMessageMoney : overMessageUnit));
					}
				}
				else if (result == AcceptedValidation.Underbill)
				{
					if (!hasComment)
					{
						overOrUnderbilledItems.Add(GetPayItemText(row) + ":  "
							+ (isTimeAndExpense ? underMessageMoney : underMessageUnit));
					}
				}
			}
			// All offending rows are shown in one error, one per line, and DialogResult None keeps
			// the dialog open for correction.
			if (overOrUnderbilledItems.Count > 0)
			{
				ErrorHandler.Instance.ShowError(UIContent.CommonValidation,
					String.Join("\r\n", overOrUnderbilledItems.ToArray()));
				this.DialogResult = DialogResult.None;
			}
			else
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Compares revenue for time-and-expense rows and quantity otherwise, with a tolerance of
		/// 1e-8. Pending 50 against accepted 49.5 is Underbill, against 50.000000001 is OK, and
		/// against 51 is Overbill.
		/// </summary>
		private AcceptedValidation GetAcceptedValidation(DataRow row, bool isTimeAndExpense)
		{
			double pending;
			double accepted;
			if (isTimeAndExpense)
			{
				pending = GetDouble(row[COL_REVENUE_PENDING]);
				accepted = GetDouble(row[COL_REVENUE_ACCEPTED_PERIOD]);
			}
			else
			{
				pending = GetDouble(row[COL_QTY_PENDING]);
				accepted = GetDouble(row[COL_QTY_ACCEPTED_PERIOD]);
			}
			if (Math.Abs(accepted - pending) < 1.0E-8)
			{
				return AcceptedValidation.OK;
			}
			else if (accepted < pending)
			{
				return AcceptedValidation.Underbill;
			}
			return AcceptedValidation.Overbill;
		}

		private string GetPayItemText(DataRow row)
		{
			// Produces text such as the pay item ID, two spaces, then the description in single
			// quotes.
			return row[COL_PAYITEM_ID].ToString() + "  '" + row[COL_DESCRIPTION].ToString() + "'";
		}

		/// <summary>
		/// Repeats the replacement until no double space is left, because one pass over three
		/// spaces still leaves two.
		/// </summary>
		private string GetCleanCaption(string caption)
		{
			caption = Utility.RemoveLineFeedCarriageReturn(caption);
			while (caption.IndexOf("  ") >= 0)
			{
				caption = caption.Replace("  ", " ");
			}
			return caption;
		}

		#endregion

		#region GridViewEx Handlers

		/// <summary>
		/// Blanks quantity cells on time-and-expense rows, relying on every quantity field name
		/// starting with "Quantity". Currency columns are formatted using the currency looked up
		/// from the row's pay item currency UID, for each cell drawn.
		/// </summary>
		private void HandleCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{

			GridViewEx gridView = sender as GridViewEx;
			if (gridView == null || e.Column == null) return;

			// The event gives a data-source index, so it is mapped to a view row handle before the
			// row is read.
			int handle = ((GridViewEx)sender).GetRowHandle(e.ListSourceRowIndex);
			if (gridView.IsValidRowHandle(handle))
			{
				DataRow row = ((DataRowView)gridView.GetRow(handle)).Row;

				if (GetIsTimeAndExpense(row) && e.Column.FieldName.StartsWith("Quantity"))
				{
					e.DisplayText = null;
				}
				if (Array.IndexOf<string>(mCurrencyFormatColumns, e.Column.FieldName) >= 0)
				{
					Guid uid = GetGuid(row[COL_PAYITEM_CURRENCY_UID]);
					Currency currency = CurrencyFactory.GetFactory().GetCurrency(mJob, uid);
					e.DisplayText = DecimalPrecisionController.FormatValue(DecimalPrecision.Zero,
						FieldFormat.Unformatted, currency, e.Value);
				}
			}
		}

		/// <summary>
		/// A column's read-only flag is shared by all rows, so it is reset from the focused row's
		/// display style on every focus change. The two accepted-period columns are named
		/// explicitly because a previous row may already have set them read-only.
		/// </summary>
		private void HandleFocusedCellChanged(GridControlEx sender, GridViewEx focusedView, GridColumn focusedColumn)
		{
			if (focusedColumn != null && (!focusedColumn.ReadOnly
				|| focusedColumn.FieldName == COL_QTY_ACCEPTED_PERIOD
				|| focusedColumn.FieldName == COL_REVENUE_ACCEPTED_PERIOD))
			{
				object rowObj = gridItems.PrimaryView.GetRow(focusedView.FocusedRowHandle);
				if (rowObj != null)
				{
					DisplayStyle formatHint = HandleGridCustomDisplayStyle(focusedColumn, rowObj);
					GridControlEx.SetColumnReadOnly(focusedColumn, (formatHint & DisplayStyle.ReadOnly) == DisplayStyle.ReadOnly);
				}
			}
		}
		
		/// <summary>
		/// Cells default to read-only. Comment is always editable; accepted quantity is editable
		/// only on unit-priced rows, and accepted revenue only on time-and-expense rows. Accepted
		/// columns of the row's kind get a warning under the same rule that makes OK refuse the
		/// row, so warnings preview what blocks saving.
		/// </summary>
		private DisplayStyle HandleGridCustomDisplayStyle(GridColumn column, object rowObj)
		{
			DisplayStyle result = DisplayStyle.ReadOnly;
			if (rowObj != null)
			{
				DataRow row = ((DataRowView)rowObj).Row;
				bool isTimeAndExpenses = GetIsTimeAndExpense(row);
				if (column.FieldName == COL_COMMENT)
				{
					result = DisplayStyle.Editable;
				}
				else if (column.FieldName == COL_QTY_ACCEPTED_PERIOD)
				{
					result = isTimeAndExpenses ? DisplayStyle.ReadOnly : DisplayStyle.Editable;
				}
				else if (column.FieldName == COL_REVENUE_ACCEPTED_PERIOD)
				{
					result = isTimeAndExpenses ? DisplayStyle.Editable : DisplayStyle.ReadOnly;
				}
				if ((isTimeAndExpenses && column.FieldName.StartsWith("RevenueAccepted"))
						|| (!isTimeAndExpenses && column.FieldName.StartsWith("QuantityAccepted")))
				{
					if (GetAcceptedValidation(row, isTimeAndExpenses) != AcceptedValidation.OK
							&& String.IsNullOrEmpty(GetString(row[COL_COMMENT])))
					{
						result |= DisplayStyle.Warning;
					}
				}
			}
			return result;
		}
		#endregion GridViewEx Handlers

		#region Getting results

		/// <summary>
		/// Returns one record per row, including untouched ones, all sharing the dialog's period
		/// end. Quantities are multiplied by the displayed unit's factor, so 100 with a factor of
		/// 0.3048 becomes 30.48, and revenues pass through ConvertFromCurrency, reversing the
		/// display conversions made in InitData.
		/// </summary>
		public PaymentStatusNewRecordInfo[] GetNewRecordInfos()
		{
			List<PaymentStatusNewRecordInfo> result = new List<PaymentStatusNewRecordInfo>();
			foreach (DataRow row in mTable.Rows)
			{
				double unitMultiplier = GetDouble(row[COL_UM_FACTOR]);
				Guid uid = GetGuid(row[COL_PAYITEM_CURRENCY_UID]);
				Currency currency = CurrencyFactory.GetFactory().GetCurrency(mJob, uid);

				PaymentStatusNewRecordInfo info = new PaymentStatusNewRecordInfo();
				info.PeriodStart = DataAccessManager.GetSafeDbDateTime(row[COL_PERIOD_START], false);
				info.PeriodEnd = (dtPeriodEnd.EditValue == null
					? DataAccessManager.EmptyDateTime : dtPeriodEnd.DateTime);
				info.PaymentStatusUID = GetGuid(row[COL_PAYMENTSTATUS_UID]);
				info.ExistingDetailUID = GetGuid(row[COL_EXISTING_DETAIL_UID]);
				info.QuantityCompleteToDate = unitMultiplier * GetDouble(row[COL_QTY_COMPLETE_TODATE]);
				info.QuantityCompletePeriod = unitMultiplier * GetDouble(row[COL_QTY_COMPLETE_PERIOD]);
				info.QuantityAcceptedToDate = unitMultiplier * GetDouble(row[COL_QTY_ACCEPTED_TODATE]);
				info.QuantityAcceptedPeriod = unitMultiplier * GetDouble(row[COL_QTY_ACCEPTED_PERIOD]);
				info.RevenueEarnedToDate = ConvertFromCurrency(GetDouble(row[COL_REVENUE_EARNED_TODATE]), currency);
				info.RevenueEarnedPeriod = ConvertFromCurrency(GetDouble(row[COL_REVENUE_EARNED_PERIOD]), currency);
				info.RevenueAcceptedToDate = ConvertFromCurrency(GetDouble(row[COL_REVENUE_ACCEPTED_TODATE]), currency);
				info.RevenueAcceptedPeriod = ConvertFromCurrency(GetDouble(row[COL_REVENUE_ACCEPTED_PERIOD]), currency);
				info.IsBilled = GetBool(row[COL_BILLED_FLAG]);
				info.Comment = GetString(row[COL_COMMENT]);

				result.Add(info);
			}
			return result.ToArray();
		}

		#endregion

		#region helper funcs

		/// <summary>
		/// ConvertToCurrency and ConvertFromCurrency are the paired display and stored conversions
		/// used when loading rows and when returning results.
		/// </summary>
		private double ConvertToCurrency(double total, ICurrency currency)
		{
			return CurrencyValue.GetDisplayValue(total, currency);
		}

		private double ConvertFromCurrency(double total, ICurrency currency)
		{
			return CurrencyValue.GetStoredValue(total, currency);
		}

		/// <summary>
		/// This flag selects the revenue-based or quantity-based rules throughout calculation,
		/// editing, display and validation.
		/// </summary>
		private bool GetIsTimeAndExpense(DataRow row)
		{
			return GetBool(row[COL_IS_TE]);
		}

		private double GetDouble(object val)
		{
			return DataAccessManager.GetSafeDbDouble(val);
		}

		private Guid GetGuid(object val)
		{
			return DataAccessManager.GetSafeDbGuid(val);
		}

		private bool GetBool(object val)
		{
			return DataAccessManager.GetSafeDbBool(val);
		}

		private string GetString(object val)
		{
			return DataAccessManager.GetSafeDbString(val);
		}

		#endregion helper funcs

		/// <summary>
		/// Column names are also grid field names; the prefix checks on "Quantity" and
		/// "RevenueAccepted" depend on these exact strings.
		/// </summary>
		private const string COL_PAYMENTSTATUS_UID = "PaymentStatusUID";
		private const string COL_EXISTING_DETAIL_UID = "ExistingDetailUID";
		private const string COL_PAYITEM_ID = "PayItemID";
		private const string COL_POSITION_CODE = "PositionCode";
		private const string COL_HIDDEN_SORT = "HiddenSort";
		private const string COL_PAYITEM_LINEID = "LineID";
		private const string COL_DESCRIPTION = "Description";
		private const string COL_PAYITEM_BID_QUANTITY = "PayQuantity";
		private const string COL_PAYITEM_FC_QUANTITY = "ForecastQuantity";
		private const string COL_PAYITEM_UNITPRICE = "UnitPrice";
		private const string COL_PAYITEM_TOTALPRICE = "TotalPrice";
		private const string COL_UM = "UnitOfMeasureName";
		private const string COL_UM_FACTOR = "UnitOfMeasureFactor";
		private const string COL_IS_TE = "IsTimeAndExpense";
		private const string COL_PAYITEM_CURRENCY_UID = "PayItemCurrencyUID";
		private const string COL_PERIOD_START = "PeriodStart";
		private const string COL_QTY_ACCEPTED_PERIOD = "QuantityAcceptedPeriod";
		private const string COL_QTY_ACCEPTED_PREVIOUS = "QuantityAcceptedPrevious";
		private const string COL_QTY_ACCEPTED_TODATE = "QuantityAcceptedToDate";
		private const string COL_QTY_COMPLETE_PERIOD = "QuantityCompletePeriod";
		private const string COL_QTY_COMPLETE_PREVIOUS = "QuantityCompletePrevious";
		private const string COL_QTY_COMPLETE_TODATE = "QuantityCompleteToDate";
		private const string COL_QTY_PENDING = "QuantityPending";
		private const string COL_REVENUE_ACCEPTED_PERIOD = "RevenueAcceptedPeriod";
		private const string COL_REVENUE_ACCEPTED_PREVIOUS = "RevenueAcceptedPrevious";
		private const string COL_REVENUE_ACCEPTED_TODATE = "RevenueAcceptedToDate";
		private const string COL_REVENUE_EARNED_PERIOD = "RevenueEarnedPeriod";
		private const string COL_REVENUE_EARNED_PREVIOUS = "RevenueEarnedPrevious";
		private const string COL_REVENUE_EARNED_TODATE = "RevenueEarnedToDate";
		private const string COL_REVENUE_PENDING = "RevenuePending";
		private const string COL_BILLED_FLAG = "IsBilled";
		private const string COL_COMMENT = "Comment";
		private const string COL_PERCENT_COMPLETE_BY_DATE = "PercentCompleteByDate";
		private const string COL_EXPENSE_BY_DATE = "ExpenseByDate";
		/// <summary>
		/// Set during bulk row writes so that ColumnChanged does not trigger ProcessColumnChange
		/// recursively.
		/// </summary>
		private bool mHandlingColumnChange;
	}
}
