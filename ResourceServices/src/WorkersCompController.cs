using System;
using System.Collections;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices
{
	#region WorkersCompController class

	/// <summary>
	/// Owns the workers' comp override grid for one job: builds a Description column plus one rate
	/// column per geographic area, and rebuilds it whenever the job's areas change.
	/// </summary>
	public class WorkersCompController : DisposableBaseController
	{
		private Job mJob;
		private GridControlEx mGridWCOverrides;
		private RegisterController mRegisterController;
		private BusinessObjectFactory.BusinessObjectsChangedEventHandler mGeographicAreaChangedHandler;
		private EventHandler mVisibleChangedHandler;
	
		public WorkersCompController(Job job, HDBaseForm parentForm, GridControlEx gridWCOverrides)
		{
			mJob = job;
			mGridWCOverrides = gridWCOverrides;
			mGridWCOverrides.AllowFixMenus = false;
			mGridWCOverrides.AllowSavedViews = false;
			mGridWCOverrides.SetSavedViewManagerVisible(false);

			// Setup the controller that deals with the row headers and data import/export etc.
			mRegisterController = new RegisterController(mJob, parentForm,
				WorkersCompOverrideFactory.GetFactory(), mGridWCOverrides);

			// Clear out the view and add the requisite columns
			RebuildGrid();

			// Rebuild the grid again the next time it becomes visible (to fit to the column width).
			mVisibleChangedHandler = new EventHandler(HandleGridVisibleChanged);
			mGridWCOverrides.VisibleChanged += mVisibleChangedHandler;

			// Add a business object changed handler so we can get updates when geographic areas are
			// added/removed
			mGeographicAreaChangedHandler = new BusinessObjectFactory.BusinessObjectsChangedEventHandler(HandleGeographicAreaChanged);
			// Paired with the removal in HDDispose; without it the factory would keep calling
			// RebuildGrid on this controller after it is gone.
			GeographicAreaFactory.GetFactory().AddBusinessObjectsChangedEventHandler(mJob, mGeographicAreaChangedHandler);
		}	
		
		private void RebuildGrid()
		{
			if (IsHDDisposed) return;

			// Area change events may arrive off the GUI thread; the rebuild is re-posted to it and
			// this call returns at once, so the rebuild happens later.
			if (GuiThreadInvoker.InvokeRequired == true)
			{
				GuiThreadInvoker.BeginInvoke(new System.Windows.Forms.MethodInvoker(RebuildGrid));
				return;
			}

			// Sometimes when a job is renamed, we have multiple FoundationDataDialogs try to update at the same time. This will prevent Thread exceptions from those cases.
			if (mRegisterController.ParentForm.IsDisposed) return;

			// Columns are cleared and re-added inside one update so the grid is not redrawn half
			// built.
			mGridWCOverrides.BeginUpdate();
			mGridWCOverrides.PrimaryView.Columns.Clear();
			// The precision controller keeps its own column list; it is emptied here so it does
			// not hold columns that were just removed.
			mRegisterController.DecimalPrecisionController.RemoveAllGridColumns();

			GridColumn c = CreateGridColumn("Description");
			c.Fixed = FixedStyle.Left;
			// This keeps the user from moving or reordering the column, as it should always be the first column
			c.OptionsColumn.ShowInCustomizationForm = false;
			c.OptionsColumn.AllowShowHide = false;

			// Track the names of the columns we add
			ArrayList news = new ArrayList();

			//create a _Rate column for each geographic area
			ArrayList uidList = WorkersCompOverrideFactory.GetFactory().GetGeographicAreaUids(mJob);
			if (uidList != null)
			{
				for (int i = 0; i < uidList.Count; i++)
				{
					// The column index matches the position in the factory's sorted area list,
					// e.g. "_Rate@0" is the area whose name sorts first.
					c = CreateGridColumn("_Rate@" + i.ToString());
					c.OptionsColumn.AllowGroup = DefaultBoolean.False;
					c.OptionsColumn.AllowMove = false;
					c.OptionsColumn.ShowInCustomizationForm = false;
					c.OptionsColumn.AllowShowHide = false;
					mRegisterController.DecimalPrecisionController.AddGridColumn(c, DecimalPrecision.TwoDecimalDigitDefault, FieldFormat.Percent);

					// Save the name of the column, for ReadOnlyWhenInsert purposes
					news.Add(c.FieldName);
				}
			}

			mGridWCOverrides.PrimaryView.RefreshColumnHeaderHeight();

			// Every rate column is listed here; the Description column is not.
			mGridWCOverrides.ReadOnlyWhenInsertColumns = (string[])news.ToArray(typeof(string));

			mGridWCOverrides.PrimaryView.BestFitColumns();

			// Description is given an ascending sort only when the user has no sort of their own,
			// so a rebuild keeps the user's sort.
			if (mGridWCOverrides.PrimaryView.SortedColumns.Count == 0)
			{
				mGridWCOverrides.PrimaryView.Columns["Description"].SortOrder = ColumnSortOrder.Ascending;
			}

			mGridWCOverrides.EndUpdate();
		}

		private GridColumn CreateGridColumn(string fieldName)
		{
			return mGridWCOverrides.AddColumn(mGridWCOverrides.PrimaryView, fieldName,
				WorkersCompOverrideFactory.GetFactory().GetCaption(mJob, fieldName), mGridWCOverrides.TextEditor);	//all columns are text editors
		}

		// This function is called when geographic areas are added or removed from the job
		private void HandleGeographicAreaChanged(BusinessObjectsChangedEventArgs e)
		{
			RebuildGrid();
		}

		public override void HDDispose()
		{
			if (mGeographicAreaChangedHandler != null)
			{
				GeographicAreaFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(mJob, mGeographicAreaChangedHandler);
			}
			// The grid may already be disposed by its form; unhooking from a disposed control is
			// skipped.
			if (mVisibleChangedHandler != null && mGridWCOverrides.IsDisposed == false)
			{
				mGridWCOverrides.VisibleChanged -= mVisibleChangedHandler;
			}
			
			base.HDDispose();
		}

		private void HandleGridVisibleChanged(object sender, EventArgs e)
		{
			// Runs only once: the handler unhooks itself after the first time the grid is shown,
			// so later visibility changes neither refit columns nor show the bubble help again.
			if (mGridWCOverrides.Visible)
			{
				mGridWCOverrides.PrimaryView.BestFitColumns();
				BubbleHelp.Show("WorkersCompRegisterDisplayed", UIContent.WorkersCompOverrideBubbleHelp, mGridWCOverrides);

				if (mVisibleChangedHandler != null)
				{
					mGridWCOverrides.VisibleChanged -= mVisibleChangedHandler;
				}
			}
		}
	}
	#endregion
}
