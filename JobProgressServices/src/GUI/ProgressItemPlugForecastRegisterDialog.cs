/*
 * Edits the plug forecasts of a set of progress items of one job in a grid. Init finds each item's
 * existing plug forecast, creates the missing ones in one work request, stores snapshots of the
 * existing ones and limits the grid to these forecasts by UID. Save commits by removing the
 * snapshots. Cancel, or answering No on close, restores the snapshots and runs the undo history,
 * which can hold the deletion of the created forecasts. Each cell whose forecast driver is active
 * gets a colored caret. Three actions toggle these carets and are saved as user preferences on
 * disposal.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.NetworkServices.Common;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using TalvoNix.DataAccess;
using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.JobProgressServices.GUI
{
	/// <summary>
	/// Dialog for registering DetailPlugForecast business objects
	/// </summary>
	public class ProgressItemPlugForecastRegisterDialog : ProgressItemPlugForecastRegisterForm
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ProgressItemPlugForecastRegisterDialog()
		{
			// The window's actions: each shows or hides the caret of its forecast driver.
			foreach (string identifier in new[] { "ShowTotalDriver", "ShowManHoursDriver", "ShowLaborDriver" })
			{
				// All three identifiers share HandleShowCaret, which tells them apart by the
				// action's identifier.
				ActionManager.AddActionHandler(identifier, (sender, e) => HandleShowCaret(sender, e as BusinessObjectActionEventArgs));
			}
		}

		/// <summary>
		/// Caret colors per driver: man-hours, labor cost and total cost; PostDrawRowCell draws
		/// mCaretString in mCaretFont with one of these brushes.
		/// </summary>
		private Brush mManHoursBrush = Brushes.IndianRed;
		private Brush mLaborBrush = Brushes.SkyBlue;
		private Brush mTotalBrush = Brushes.Black;
		private string mCaretString = "►";
		private Font mCaretFont = new Font("Courier New", 12);

		/// <summary>
		/// Set by Init; HandleJobsUpdated treats a null mJob as a closed dialog.
		/// </summary>
		protected Job mJob;
		protected Job[] mJobArray;
		protected BusinessObjectFactory mFactory;

		protected RegisterController mRegisterController;

		/// <summary>
		/// Kept sorted ascending by Init so view_FilterFit can use BinarySearch.
		/// </summary>
		private List<Guid> mVisibleUIDs;

		/// <summary>
		/// Parallel to mSnapshots: snapshot id i belongs to existing object i, and both lists are
		/// passed together to the snapshot work methods.
		/// </summary>
		private ArrayList mExistingObjects;
		private Guid[] mSnapshots;
		private UndoController mUndoController;
		/// <summary>
		/// Set when Save or Cancel has already decided the outcome, so HandleClosing does not
		/// prompt a second time.
		/// </summary>
		private bool mActionChosen;

		/// <summary>
		/// Keys read in Init and written back in HDDispose.
		/// </summary>
		private const string ScaleManHoursPreferenceKey = "ProgressItemPlugForecastScaleManHours";
		private const string ShowTotalDriverPreferenceKey = "ProgressItemPlugForecastShowTotalDriver";
		private const string ShowManHoursDriverPreferenceKey = "ProgressItemPlugForecastShowManHoursDriver";
		private const string ShowLaborDriverPreferenceKey = "ProgressItemPlugForecastShowLaborDriver";
		private bool mShowTotalDriver;
		private bool mShowManHoursDriver;
		private bool mShowLaborDriver;

		#region RegisterForm methods
		/// <summary>
		/// Must run before the dialog is used, since the save, close, filter and draw handlers all
		/// use the controllers and lists set up here.
		/// </summary>
		public void Init(Job job, ArrayList progressItems)
		{
			this.mJob = job;
			this.mJobArray = new Job[] { job };
			this.mFactory = ProgressItemPlugForecastFactory.GetFactory();

			// create new controllers
			this.mRegisterController = new RegisterController(this.mJob,
															  this,
															  (BusinessObjectFactory)ProgressItemPlugForecastFactory.GetFactory(),
															  this.gridControl);
			// Rows are not added in the grid; forecasts are created only for the given progress
			// items below.
			this.mRegisterController.AllowNewItemRow = false;
			this.mRegisterController.StyleController.CustomizeDisplayStyle += this.StyleController_CustomizeDisplayStyle;

			// create undo controller using the cost controller as master since it has the complete collection
			this.mUndoController = new UndoController(this.mRegisterController);

			// add disposal methods to all control button events
			this.btnOk.Click += this.HandleSave;
			this.btnCancel.Click += this.HandleCancel;
			this.Closing += this.HandleClosing;

			base.ShowButtons();
			this.InitCustomDraw();

			mExistingObjects = new ArrayList();
			ArrayList newProgressItems = new ArrayList();
			List<Guid> uidsToBeVisible = new List<Guid>();
			
			// Determine which ProgresssItems already have plug forecasts
			foreach (ProgressItem progressItem in progressItems)
			{
				// A null result means the progress item has no plug forecast yet.
				ProgressItemPlugForecast bo = (ProgressItemPlugForecast)this.mFactory.GetBusinessObject(this.mJob, "ProgressItemUID", progressItem.UID);
				// If the forecast exists, increment counter.  Else, add to the list to be created.
				if (bo == null)
				{
					// newProgressItems holds a list of ProgressItems that do not have forecasts
					// so that they can be gathered together to make one request to Create Plug Forecasts
					newProgressItems.Add(progressItem);
				}
				else
				{
					this.mExistingObjects.Add(bo);
					uidsToBeVisible.Add(bo.UID);
				}
			}

			// Create plug forecasts for ProgressItems without them in a request
			if (newProgressItems.Count > 0)
			{
				// The create request and its undo are built together and linked through
				// UndoOfRequestUID. The create runs via RequestWorkCommon and returns the new
				// forecasts, and pushing the undo request makes HasUndo true, so closing without
				// Save prompts the user.
				IRequest createRequest = BusinessObjectRequestManager.CreateWorkRequest(this.mJobArray, this.mJobArray,
					typeof(ProgressItem), "CreateProgressItemPlugForecasts", false, true, false, false, "Create Plug Forecasts",
					job, newProgressItems);
				IRequest undoCreateRequest = BusinessObjectRequestManager.CreateWorkRequest(this.mJobArray, this.mJobArray,
					typeof(ProgressItem), "DeleteProgressItemPlugForecasts", false, true, false, false, "Undo Create Plug Forecasts",
					job, newProgressItems);
				((IBusinessObjectRequestData)undoCreateRequest.Data).UndoOfRequestUID = createRequest.UID;
				ArrayList newPlugForecasts = (ArrayList)BusinessObjectFactory.RequestWorkCommon(createRequest);
				this.mUndoController.Push(undoCreateRequest);

				// New forecasts are made visible but not added to mExistingObjects, so they get no
				// snapshot; only the undo request removes them again.
				uidsToBeVisible.AddRange(newPlugForecasts.Cast<BusinessObject>().Select(b => b.UID));
			}

			// BinarySearch needs ascending order; with UIDs c, a, b the list becomes a, b, c, and
			// an unsorted list could report a present UID as missing.
			mVisibleUIDs = uidsToBeVisible.OrderBy(g => g).ToList();
			// The filter is hooked up before ResetItems so the reload already applies it.
			this.mRegisterController.View.FilterFit += view_FilterFit;
			((IBusinessObjectDataSource)mRegisterController.View).ResetItems();
			this.gridControl.PrimaryView.EnableHiddenSortColumn("HiddenSort", "WbsCode", ColumnSortOrder.Ascending, true);

			//copy the existing bos to undo
			mSnapshots = Enumerable.Range(0, mExistingObjects.Count).Select(_ => Guid.NewGuid()).ToArray(); ;
			// One fresh id per existing object, for example three existing forecasts give three
			// ids; StoreSnapshots saves their current state under these ids for RestoreSnapshots
			// in Reset.
			BusinessObjectFactory.RequestWork(mJobArray, this.mFactory,
				"StoreSnapshots", false,
				false,
				mExistingObjects, mSnapshots);

			// Man-hour scaling defaults to off and every caret defaults to shown when no valid
			// preference is stored.
			this.ScaleManHours = GetBooleanPreference(ScaleManHoursPreferenceKey, false);
			this.mShowTotalDriver = GetBooleanPreference(ShowTotalDriverPreferenceKey, true);
			this.mShowManHoursDriver = GetBooleanPreference(ShowManHoursDriverPreferenceKey, true);
			this.mShowLaborDriver = GetBooleanPreference(ShowLaborDriverPreferenceKey, true);

			// Both subscriptions are removed in HDDispose.
			JobFactory.GetFactory().BusinessObjectsUpdated += HandleJobsUpdated;
			ProgressItemFactory.GetFactory().DateFilterSettingsChanged += this.HandleDateFilterSettingsChanged;
		}

		/// <summary>
		/// A missing or unparsable preference yields defaultValue; bool.TryParse ignores case, so
		/// the "True" or "False" written by HDDispose reads back.
		/// </summary>
		private bool GetBooleanPreference(string prefName, bool defaultValue)
		{
			bool result;
			var prefString = UserPreferences.GetUserPreference(prefName);
			if (!bool.TryParse(prefString, out result))
			{
				result = defaultValue;
			}
			return result;
		}

		private void HandleJobsUpdated(BusinessObjectsUpdatedEventArgs arg)
		{
			if (this.mJob == null)
			{
				// mJob may be null if we have closed this dialog but not disposed of it yet.
				return;
			}

			foreach (BusinessObjectUpdatedEventArgs updateArgs in arg.UpdatedArgsList)
			{
				// Reacts only to the same job code, when loaded and ready, and when
				// IsJobTrackingActive changed. The commit and close are queued on the GUI thread,
				// and IsAlive is checked because the dialog may be gone by the time the delegate
				// runs.
				Job updatedJob = (Job)updateArgs.UpdatedObject;
				if (updatedJob.IsLoaded &&
					updatedJob.IsJobReady &&
					this.mJob.Code == updatedJob.Code &&
					updateArgs.IsChanged("IsJobTrackingActive"))
				{
					
					GuiThreadInvoker.BeginInvoke(new System.Action(() =>
					{
						if (IsAlive)
						{
							this.Commit(true);
						}
					}));
				}
			}

		}

		/// <summary>
		/// Backed directly by the checkbox; the private setter is used only to apply the stored
		/// preference.
		/// </summary>
		public bool ScaleManHours
		{
			get
			{
				return this.cbScaleManHours.Checked;
			}
			private set
			{
				this.cbScaleManHours.Checked = value;
			}
		}

		/// <summary>
		/// Must be in ascending order for the binary search. PlugForecasts are sorted by UID so that we can show
		/// unsaved PlugForecasts after they have been saved, without reordering them.
		/// </summary>
		public void view_FilterFit(object sender, FilterFitEventArgs e)
		{
			// The AND keeps rejections made by other filters; BinarySearch returns a negative
			// index when the UID is absent.
			e.IsFilterFit &= (mVisibleUIDs.BinarySearch(e.BusinessObject.UID) >= 0);
		}

		#region Save/Close methods (Save, Cancel, DialogClose event)

		private void HandleSave(object sender, EventArgs e)
		{
			// Stays false if editors could not be closed, so the form stays open and a later close
			// still prompts.
			this.mActionChosen = this.Commit(true);
		}

		private void HandleCancel(object sender, EventArgs e)
		{
			// Set before Reset, because Reset closes the form and HandleClosing must not prompt
			// again.
			this.mActionChosen = true;
			this.Reset(true);
		}

		private void HandleClosing(object sender, System.ComponentModel.CancelEventArgs args)
		{
			// Yes commits without a second Close, since the form is already closing, and cancels
			// the close if the commit failed. No restores without closing. Cancel keeps the dialog
			// open.
			if ( !this.mActionChosen && this.mUndoController.HasUndo )
			{
				string text = UIContent.ProgressItemPlugForecastRegisterDialogSaveChanges;

				switch ( Utility.MessageBoxShow( this, text, UIContent.Attention, MessageBoxButtons.YesNoCancel ) )
				{
					case DialogResult.Yes:		args.Cancel = !this.Commit( false );	break;
					case DialogResult.No:		this.Reset( false );					break;
					case DialogResult.Cancel:	args.Cancel = true;						break;
				}
			}
		}

		//****************************************************************
		private bool Commit( bool closeForm )
		{
			bool committed = false;

			// Open editors must close first so pending cell edits are posted; if they cannot
			// close, nothing is committed.
			if ( this.RecurseCloseEditors() )
			{
				committed = true;
				// Clearing the undo history keeps the created forecasts, whose delete request was
				// on it; RemoveSnapshots then drops the stored copies.
				this.mUndoController.ClearUndo();

				//side benifit - ensures all changes are commited
				BusinessObjectFactory.RequestWork(mJobArray,
					this.mFactory, "RemoveSnapshots", false,
					this.mFactory.IsLocalOnly,
					this.mJob,
					new ArrayList(this.mExistingObjects),
					this.mSnapshots );

				if ( closeForm )
				{
					this.Close();
				}
			}

			return committed;
		}

		private void Reset( bool closeForm )
		{
			// Skipped once disposed. Existing objects are restored to the state stored in Init
			// before Undo runs the undo history, which holds the delete request for forecasts
			// created in Init.
			if ( !this.IsHDDisposed )
			{
				BusinessObjectFactory.RequestWork(mJobArray,
					this.mFactory, "RestoreSnapshots", true,
					this.mFactory.IsLocalOnly,
					"Cancel Changes",
					this.mJob,
					new ArrayList(this.mExistingObjects),
					this.mSnapshots );

				this.mUndoController.Undo();

				if ( closeForm )
				{
					this.Close();
				}
			}
		}

		#endregion
		#endregion

		#region form methods
		public override bool CanShowMenu
		{
			get
			{
				return true;
			}
		}
		#endregion

		/// <summary>
		/// The two handlers work as a pair: the display text is indented by four spaces, and the
		/// caret is then drawn over that space at the cell's left edge.
		/// </summary>
		private void InitCustomDraw()
		{
			this.gridControl.PrimaryView.PostDrawRowCell += this.PrimaryView_PostDrawRowCell;
			this.gridControl.PrimaryView.CustomColumnDisplayText += this.PrimaryView_CustomColumnDisplayText;
		}

		private void PrimaryView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			// Convert the list source index to a row handle.
			int rowHandle = ((GridViewEx)sender).GetRowHandle(e.ListSourceRowIndex);

			ProgressItemPlugForecast bo = ((GridView)sender).GetRow(rowHandle) as ProgressItemPlugForecast;
			if (bo != null && e.Column != null)
			{
				string fieldName = e.Column.FieldName;
				var activeColor = this.GetCaretBrush(bo, fieldName);

				if (activeColor != null)
				{
					// Add space to the left of the text if needed.
					string displayText = e.DisplayText;
					// The prefix check keeps text that already starts with four spaces from being
					// indented twice.
					if (displayText != null && !displayText.StartsWith("    "))
					{
						e.DisplayText = "    " + displayText;
					}
				}
			}
		}

		private void PrimaryView_PostDrawRowCell(GridViewEx sender, GridViewEx.PostDrawRowCellEventArgs e)
		{
			ProgressItemPlugForecast bo = ((GridView)sender).GetRow(e.CellInfo.RowHandle) as ProgressItemPlugForecast;
			if (bo != null && e.CellInfo.Column != null)
			{
				string fieldName = e.CellInfo.Column.FieldName;
				var brush = this.GetCaretBrush(bo, fieldName);
				if (brush != null)
				{
					e.DrawArgs.Graphics.DrawString(this.mCaretString, this.mCaretFont, brush, e.CellInfo.Bounds);
				}
			}
		}

		/// <summary>
		/// A null brush means no caret and no indent. For example, a field driven by
		/// ManHoursForecastDriver returns null while mShowManHoursDriver is false.
		/// </summary>
		private Brush GetCaretBrush(ProgressItemPlugForecast bo, string fieldName)
		{
			Brush brush;
			string activeDriver = this.GetActiveForecastDriverForField(bo, fieldName);
			if (activeDriver == "ManHoursForecastDriver")
			{
				brush = this.mShowManHoursDriver ? this.mManHoursBrush : null;
			}
			else if (activeDriver == "LaborCostForecastDriver")
			{
				brush = this.mShowLaborDriver ? this.mLaborBrush : null;
			}
			else if (activeDriver == "TotalCostForecastDriver")
			{
				brush = this.mShowTotalDriver ? this.mTotalBrush : null;
			}
			else
			{
				brush = null;
			}
			return brush;
		}

		/// <summary>
		/// Italic marks the cell of the forecast driver field the user edited last.
		/// </summary>
		private void StyleController_CustomizeDisplayStyle(object sender, GridCellStyleController.CustomizeDisplayStyleEventArgs e)
		{
			ProgressItemPlugForecast bo = e.Row as ProgressItemPlugForecast;
			if (bo != null && e.Column != null)
			{
				if (e.Column.FieldName == bo.LastEditedForecastDriverField)
				{
					e.Style |= DisplayStyle.Italic;
				}
			}
		}

		/// <summary>
		/// If editable forecast field has its forecast driver set to match the given forecast driver field, return
		/// that driver's UI-facing name.
		/// </summary>
		/// <returns>Null if the PlugForecast's forecast driver for the given forecast field doesn't match the given forecast driver field.</returns>
		private string GetActiveForecastDriverForField(ProgressItemPlugForecast bo, string fieldName)
		{
			// Returns the driver field name only when the row's stored value equals the driver
			// enum for that field; GetCaretBrush compares that name against the three driver
			// names.
			string forecastDriverField = null;
			if (ProgressItemPlugForecast.IsEditableForcastField(fieldName))
			{
				string driverField = ProgressItemPlugForecast.GetForecastDriverField(fieldName);
				var driverEnum = ProgressItemPlugForecast.GetForecastDriverEnum(fieldName);
				if (bo.GetColumnInt(driverField) == (int)driverEnum)
				{
					forecastDriverField = driverField;
				}
			}
			return forecastDriverField;
		}

		/// <summary>
		/// Each availability check syncs the check marks of the three toggle actions with the
		/// current flags, and only when the base class enables the action.
		/// </summary>
		public override bool IsActionEnabled(Action action, ActionEventArgs e)
		{
			var result = base.IsActionEnabled(action, e);
			if (result)
			{
				if (action.Identifier == "ShowTotalDriver")
				{
					this.ActionManager.SetCheckStatus(e.Action.Identifier, this.mShowTotalDriver);
				}
				else if (e.Action.Identifier == "ShowManHoursDriver")
				{
					this.ActionManager.SetCheckStatus(e.Action.Identifier, this.mShowManHoursDriver);
				}
				else if (e.Action.Identifier == "ShowLaborDriver")
				{
					this.ActionManager.SetCheckStatus(e.Action.Identifier, this.mShowLaborDriver);
				}
			}
			return result;
		}

		private void HandleShowCaret(object sender, BusinessObjectActionEventArgs e)
		{
			if (e.Action.Identifier == "ShowTotalDriver")
			{
				this.mShowTotalDriver = !this.mShowTotalDriver;
			}
			else if (e.Action.Identifier == "ShowManHoursDriver")
			{
				this.mShowManHoursDriver = !this.mShowManHoursDriver;
			}
			else if (e.Action.Identifier == "ShowLaborDriver")
			{
				this.mShowLaborDriver = !this.mShowLaborDriver;
			}
			// Re-querying availability updates the check marks through IsActionEnabled; Refresh
			// repaints so carets appear or vanish.
			e.ActionManager.UpdateActionAvailability();
			this.Refresh();
		}

		#region date range filtering

		/// <summary>
		/// Reloading the items reapplies view_FilterFit, so only this dialog's forecasts stay
		/// visible.
		/// </summary>
		private void HandleDateFilterSettingsChanged(object sender, EventArgs e)
		{
			((IBusinessObjectDataSource)this.mRegisterController.View).ResetItems();
		}

		#endregion

		#region cleanup methods
		/// <summary>
		/// Unsubscribes from the factory events the dialog joined and writes the caret and scaling
		/// settings with ToString, which GetBooleanPreference reads back.
		/// </summary>
		public override void HDDispose()
		{
			this.mRegisterController.StyleController.CustomizeDisplayStyle -= this.StyleController_CustomizeDisplayStyle;
			this.gridControl.PrimaryView.PostDrawRowCell -= this.PrimaryView_PostDrawRowCell;
			this.gridControl.PrimaryView.CustomColumnDisplayText -= this.PrimaryView_CustomColumnDisplayText;
			JobFactory.GetFactory().BusinessObjectsUpdated -= HandleJobsUpdated;
			ProgressItemFactory.GetFactory().DateFilterSettingsChanged -= this.HandleDateFilterSettingsChanged;

			UserPreferences.SaveUserPreference(ScaleManHoursPreferenceKey, this.ScaleManHours.ToString());
			UserPreferences.SaveUserPreference(ShowTotalDriverPreferenceKey, this.mShowTotalDriver.ToString());
			UserPreferences.SaveUserPreference(ShowManHoursDriverPreferenceKey, this.mShowManHoursDriver.ToString());
			UserPreferences.SaveUserPreference(ShowLaborDriverPreferenceKey, this.mShowLaborDriver.ToString());

            base.HDDispose();
		}
		#endregion
	}
}
