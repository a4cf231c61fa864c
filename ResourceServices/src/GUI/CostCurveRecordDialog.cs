/*
 * Edits a cost curve as a grid of points, each giving a cumulative duration percentage and the
 * value percentage spent in that step. Init takes the first business object from the record dialog
 * controller, fills a DataTable held in percent units and binds it to the grid. A ColumnChanged
 * handler keeps each row's From equal to the previous row's To, keeps durations rising to 100 and
 * clamps values to 0–100, and the points-count box grows or shrinks the table. When the curve is
 * editable, the controller's post-validation requires the values to total 100%, and on commit the
 * description and points are saved as fractions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using Utility=TalvoNix.UserInterface.Utility;

namespace TalvoNix.ResourceServices.GUI
{
	public class CostCurveRecordDialog : CostCurveRecordForm, IRecordDialog
	{
		private Job mJob;
		private RecordDialogController mDialogController;
		private bool mInitialized = false;

		private const string COL_ROW_NUMBER = "RowNumber";
		/// <summary>
		/// Derived column holding each row's starting duration; the column-change pass fills it
		/// from the previous row's To value, and it is never saved.
		/// </summary>
		private const string COL_PREV_DURATION_PCT = "DurationPercentFrom";
		private const string COL_DURATION_PCT = "DurationPercentTo";
		private const string COL_VALUE_PCT = "ValuePercent";

		private CostCurve mCostCurve;
		private DataTable mPointsTable;

		/// <summary>
		/// Re-entrancy guard, set while rows are built or while the handler writes cells itself, so
		/// those writes do not start another pass.
		/// </summary>
		private bool mHandlingColumnChange = false;

		public CostCurveRecordDialog()
		{
			// The grid is a fixed editor: saved views, filtering, grouping, sorting, column moves
			// and the new-item row are all off, so rows stay in point order.
			gridPoints.AllowSavedViews = false;
			gridPoints.AllowFixMenus = false;
			gridPoints.SetSavedViewManagerVisible(false);
		
			GridViewEx view = gridPoints.PrimaryView;
			view.OptionsCustomization.AllowFilter = false;
			view.OptionsCustomization.AllowGroup = false;
			view.OptionsCustomization.AllowSort = false;
			view.OptionsCustomization.AllowColumnMoving = false;
			view.OptionsCustomization.AllowQuickHideColumns = false;
			view.OptionsView.ColumnAutoWidth = true;
			view.OptionsView.ShowGroupPanel = false;
			view.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
			view.OptionsView.NewItemRowPosition = NewItemRowPosition.None;

			view.RowCellStyle += new RowCellStyleEventHandler(HandleRowCellStyle);
			// OK stays disabled until the description has text; txtDescription_TextChanged turns
			// it on.
			btnOk.Enabled = false;
			txtDescription.TextChanged += new EventHandler(txtDescription_TextChanged);
			txtNumberOfPoints.Validating += txtNumberOfPoints_Validating;
		}
		
		#region IRecordDialog Members

		public void Init(RecordDialogController controller)
		{
			mDialogController = controller;

			if( !mInitialized )
			{
				mInitialized = true;
			}

			mJob = mDialogController.Job;
			ArrayList businessObjects = controller.GetBusinessObjects();
			mCostCurve = (CostCurve)businessObjects[0];

			txtDescription.Text = mCostCurve.Description;

			// A curve that cannot be deleted is shown read-only: its columns and text boxes are
			// locked and no validation or commit handlers are attached.
			bool isReadOnly = !mCostCurve.CanBeDeleted;

			ConfigureView(isReadOnly);
			RefreshData(mJob, mCostCurve.GetPoints(), isReadOnly);

			SetControlsEnabled(!isReadOnly, txtDescription, txtNumberOfPoints);

			if (!isReadOnly)
			{
				mDialogController.PostValidate += HandlePostValidate;
				mDialogController.Committed += HandleCommitted;
				// Flags the curve to the controller as changed as soon as the dialog opens.
				mDialogController.SetRecordDirty(mCostCurve);
			}
		}

		#endregion
		
		private void ConfigureView(bool isReadOnly)
		{
			var textEdit = gridPoints.TextEditor;
			
			// From is always added with true, while To and Value take the dialog's read-only flag,
			// so From is only ever derived.
			gridPoints.AddColumn(gridPoints.PrimaryView, COL_PREV_DURATION_PCT, UIContent.CostCurveRecordDialogDurationPercentFrom, textEdit, true);
			gridPoints.AddColumn(gridPoints.PrimaryView, COL_DURATION_PCT,  UIContent.CostCurveRecordDialogDurationPercentTo, textEdit, isReadOnly);
			var valueColumn = gridPoints.AddColumn(gridPoints.PrimaryView, COL_VALUE_PCT, UIContent.CostCurveRecordDialogValuePercent, textEdit, isReadOnly);
			// Adds a sum footer under the value column, which reads 100.00 when the points are
			// valid.
			AddSummary(gridPoints.PrimaryView, valueColumn, "{0:n}");
		}

		private void AddSummary(GridView v, GridColumn column, string summaryFormat)
		{
			v.GroupSummary.Add(DevExpress.Data.SummaryItemType.Sum, column.FieldName, column, summaryFormat);
			v.OptionsView.ShowFooter = true;
			v.OptionsBehavior.AutoUpdateTotalSummary = true;
			v.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
			column.SummaryItem.FieldName = column.FieldName;
			column.SummaryItem.DisplayFormat = summaryFormat;
			column.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
		}

		/// <summary>
		/// The table is built on the first call and only cleared on later ones, so the
		/// ColumnChanged subscription is made once. Stored points are fractions and are shown as
		/// percentages.
		/// </summary>
		private void RefreshData(Job job, CostCurvePoint[] points, bool isReadOnly)
		{
			if (mPointsTable != null)
			{
				mPointsTable.Clear();
			}
			else
			{
				mPointsTable = new DataTable();
				mPointsTable.Columns.Add(COL_ROW_NUMBER, typeof(int));
				mPointsTable.Columns.Add(COL_PREV_DURATION_PCT, typeof(double));
				mPointsTable.Columns.Add(COL_DURATION_PCT, typeof (double));
				mPointsTable.Columns.Add(COL_VALUE_PCT, typeof (double));
				mPointsTable.ColumnChanged += mPointsTable_ColumnChanged;
			}

			if (points.Length > 0)
			{
				for (int i = 0; i < points.Length; i++)
				{
					var point = points[i];
					AddRow(i + 1, point.DurationPercent, point.ValuePercent);
				}
			}
			else if (!isReadOnly)
			{
				// A new editable curve with no points starts as 20 even steps: row i gets duration
				// i × 5% and value 5%, e.g. row 3 shows To 15 and Value 5, and the values total
				// 100.
				const int pointsCount = 20;
				const double defaultPercentage = 1.0 / pointsCount;
				
				for (int i = 1; i <= pointsCount; i++)
				{
					AddRow(i, defaultPercentage * i, defaultPercentage);
				}
			}

			txtNumberOfPoints.Text = mPointsTable.Rows.Count.ToString();
			// Called with no event arguments to run the full pass that fills From and sets the
			// last To to 100.
			mPointsTable_ColumnChanged();
			// Sorting the view by row number fixes the order that the recompute pass walks and the
			// grid shows.
			mPointsTable.DefaultView.Sort = COL_ROW_NUMBER;
			
			if (gridPoints.DataSource != mPointsTable)
				gridPoints.SetDataSource(mPointsTable);

			Utility.OnHideAllSelectionRegisters();
		}

		private DataRow AddRow(int rowNumber, double durationPercent, double valuePercent)
		{
			// The guard keeps the ColumnChanged handler out while fields are set; From is left
			// empty for the caller's later recompute pass.
			mHandlingColumnChange = true;

			DataRow newRow = mPointsTable.NewRow();
			newRow[COL_ROW_NUMBER] = rowNumber;
			newRow[COL_DURATION_PCT] = 100.0 * durationPercent;
			newRow[COL_VALUE_PCT] = 100.0 * valuePercent;
			mPointsTable.Rows.Add(newRow);

			mHandlingColumnChange = false;

			return newRow;
		}

		private void SetNumberOfRows(int newRowCount)
		{
			int rowCount = mPointsTable.Rows.Count;

			if (newRowCount < rowCount)
			{
				// Rows numbered above the new count are gathered into an array first, so deleting
				// them does not alter the sequence being enumerated.
				DataRow[] rowsToBeRemoved = mPointsTable.AsEnumerable().Where(r => (int)r[COL_ROW_NUMBER] > newRowCount).ToList().ToArray();
				foreach (DataRow row in rowsToBeRemoved)
				{
					row.Delete();
				}

				mPointsTable_ColumnChanged();
			}
			else if (newRowCount > rowCount)
			{
				// New rows start at 0 duration and 0 value; the recompute raises each duration to
				// the previous To and sets the last to 100, e.g. growing 30, 60, 100 to four rows
				// gives 30, 60, 100, 100.
				for (int i = rowCount; i < newRowCount; i++)
				{
					AddRow(i + 1, 0, 0);
				}

				mPointsTable_ColumnChanged();
			}
		}

		private void txtNumberOfPoints_Validating(object sender, CancelEventArgs e)
		{
			// Non-numeric text or a count outside 1 to 100 shows a range message and restores the
			// box to the current row count instead of resizing.
			if (!int.TryParse(txtNumberOfPoints.Text, out var newRowCount) || newRowCount < 1 || newRowCount > 100)
			{
				var errorMessage = string.Format(UIContent.ApiValidateNumericRange, 1, 100);
				Utility.MessageBoxShow(this, errorMessage, UIContent.Attention);
				txtNumberOfPoints.Text = mPointsTable.Rows.Count.ToString();
			}
			else
			{
				SetNumberOfRows(newRowCount);
			}
		}

		private void mPointsTable_ColumnChanged(object sender = null, DataColumnChangeEventArgs e = null)
		{
			if (!mHandlingColumnChange)
			{
				mHandlingColumnChange = true;

				try
				{
					// A direct call, or an edit to a To cell, rewrites every row in sorted order:
					// From becomes the previous To, To is clamped between the previous To and 100,
					// and the last To is set to 100. E.g. To values 20, 10, 50 become From 0/20/20
					// and To 20/20/100.
					if (e == null || e.Column.ColumnName == COL_DURATION_PCT)
					{
						var previousDurationPercent = 0.0;

						for (int i = 0; i < mPointsTable.DefaultView.Count; i++)
						{
							var dataRowView = mPointsTable.DefaultView[i];
							dataRowView[COL_PREV_DURATION_PCT] = previousDurationPercent;
							var currentDurationPercent = Math.Min(100, Math.Max(previousDurationPercent, Convert.ToDouble(dataRowView[COL_DURATION_PCT])));
							dataRowView[COL_DURATION_PCT] = (i == mPointsTable.DefaultView.Count - 1) ? 100.0 : currentDurationPercent;
							previousDurationPercent = currentDurationPercent;
						}
					}
					else if (e.Column.ColumnName == COL_VALUE_PCT)
					{
						// An edited value is clamped to 0–100 and written back only when it
						// changed, with the guard set so the write does not re-enter.
						var value = (double) e.Row[e.Column];
						var newValue = Math.Max(0, Math.Min(100, value));
						if (value != newValue)
						{
							e.Row[e.Column] = newValue;
						}
					}
				}
				catch (Exception ex)
				{
					// Errors in the pass are logged and passed to the error handler rather than
					// thrown back into the grid edit.
					LogManager.Log(ex);
					ErrorHandler.Instance.HandleException(ex);
				}
				finally
				{
					// Cleared in finally so a failed pass does not leave the handler switched off.
					mHandlingColumnChange = false;
				}
			}
		}

		public bool HandlePostValidate(Job job, ArrayList businessObjects)
		{
			var costCurve = (CostCurve) businessObjects[0];
			var result = true;
			
			var points = GetPointValues();
			var valuesSum = points.Select(kvp => kvp.Value).Sum();
			// Values are compared as fractions, so 20 points of 5% sum to 1.0, and the difference
			// from 1 is checked with BusinessObject.IsZero. A NaN, which comes from an empty cell,
			// also fails the check.
			if (!BusinessObject.IsZero(valuesSum - 1.0) || points.Any(kvp => double.IsNaN(kvp.Key) || double.IsNaN(kvp.Value)))
			{
				Utility.MessageBoxShow(this, UIContent.CostCurveRecordDialogValidationTotal, UIContent.Attention);
				result = false;
			}

			return result;
		}

		private void HandleCommitted(object sender, EventArgs e)
		{
			SavePoints();
		}

		private void SavePoints()
		{
			// The description goes through a property work request for the curve's job, then the
			// point pairs are handed to the curve.
			BusinessObjectFactory.RequestWorkOnProperty(new Job[] { mCostCurve.JobAttachedTo }, mCostCurve, "Description", true, txtDescription.Text);
			var values = GetPointValues();
			mCostCurve.SavePoints(values);
		}

		private List<KeyValuePair<double, double>> GetPointValues()
		{
			// Turns each row's percentages back into fractions as (duration, value) pairs; an
			// empty cell becomes NaN so post-validation rejects it.
			var result = mPointsTable.AsEnumerable().Select(r => new KeyValuePair<double, double>((r.Field<double?>(COL_DURATION_PCT) ?? double.NaN) / 100, (r.Field<double?>(COL_VALUE_PCT) ?? double.NaN) / 100)).ToList();

			return result;
		}
		
		private void txtDescription_TextChanged(object sender, EventArgs e)
		{
			if (txtDescription.Text.Length > 0)
				btnOk.Enabled = true;
			else
				btnOk.Enabled = false;
		}
		
		private void HandleRowCellStyle(object sender, RowCellStyleEventArgs e)
		{
		    GridViewEx view = (GridViewEx) sender;
			
		    // Locked columns get their own background, with a second shade when the cell is drawn
		    // in the system highlight color.
		    if (!e.Column.OptionsColumn.AllowEdit)
		    {
		        Color backColor = e.Appearance.BackColor;
		        bool isSelectedColor = backColor.ToArgb() == SystemColors.Highlight.ToArgb();
		        e.Appearance.BackColor = isSelectedColor ? Variation.ColorHR : Variation.ColorR;

		    }
		}
	}
}
