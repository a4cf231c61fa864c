/*
 * Shows one or more progress item detail records, taken from a RecordDialogController, with an
 * expense register grid and a cost category tree. Init detaches from any previous controller,
 * attaches to the new one and binds the shared controls once. It builds the expense register only
 * when exactly one record is shown, then refreshes the quantity bindings, labels, add-expense
 * button and cost tree. HandleBusinessObjectsSet repeats that refresh whenever the controller
 * swaps records. Factory update events and configuration changes refresh the cost tree and labels,
 * and calls from other threads are posted back to the UI thread before they touch controls.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.SecurityServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices.GUI
{
	/// <summary>
	/// Record dialog for progress item details; its behaviour changes between single-record mode,
	/// where expenses can be added, and multiselect mode, where they cannot.
	/// </summary>
	public class JobProgressDetailRecordDialog : ProgressItemDetailRecordForm, IRecordDialog, INavigableRecord
	{
		// Initialized from Init(controller)
		private RecordDialogController mRecordDialogController = null;
		/// <summary>
		/// Cached from the controller in Init and again in HandleBusinessObjectsSet, so these
		/// always reflect the controller's current record set.
		/// </summary>
		private Job mJob = null;
		private Job[] mJobArray = null;
		private bool mIsTimesheet = false;
		private bool mIsMultiselect = false;

		// Initialized from HandleBusinessObjectsSet()
		private ProgressItem mProgressItem = null;

		// Registers.
		private RegisterController mExpenseRegisterController = null;

		// Cost Tree Controllers
		private CostCategoryTreeController mCostTreeController = null;

		//event handler
		private EventHandler mFormAboutToCloseHandler = null;
		/// <summary>
		/// Delegates are created once in the constructor so the same instances are used both to
		/// subscribe and to unsubscribe.
		/// </summary>
		private EventHandler mBusinessObjectsSetHandler = null;
		private BusinessObjectFactory.BusinessObjectsUpdatedEventHandler mBusinessObjectsUpdatedHandler = null;
		private EventHandler<UnitOfMeasureViewModeUpdatedEventArgs> mUnitOfMeasureViewModeUpdatedHandler = null;
		private EventHandler<CurrentDisplayCurrencyChangedEventArgs> mCurrentDisplayCurrencyChangedHandler = null;
		private ControlToFocusRequestedEventHandler mControlToFocusRequestedHandler = null;
		private EventHandler mControlsUpdatedHandler = null;
		private EventHandler mAddExpenseClickedHandler = null;

		/// <summary>
		/// True until Init has run once with a controller stored; it guards the subscriptions,
		/// bindings and button hookup that must happen only once.
		/// </summary>
		private bool mIsFirstTime = true;

		#region Constructors and Initializors
		public JobProgressDetailRecordDialog()
		{
			// Call internationalizable constructors
			btnPrev.Text = UIContent.ButtonPrev;
			btnNext.Text = UIContent.ButtonNext;
			btnNew.Text = UIContent.ButtonNew;

			// initializing handlers
			mFormAboutToCloseHandler = HandleFormAboutToClose;
			mBusinessObjectsSetHandler = HandleBusinessObjectsSet;
			mBusinessObjectsUpdatedHandler = HandleBusinessObjectsUpdated;
			mUnitOfMeasureViewModeUpdatedHandler = HandleUnitOfMeasureViewModeUpdated;
			mCurrentDisplayCurrencyChangedHandler = HandleCurrentDisplayCurrencyChanged;
			mControlToFocusRequestedHandler = HandleControlToFocusRequested;
			mControlsUpdatedHandler = HandleControlsUpdated;
			mAddExpenseClickedHandler = HandleNewExpense;
		}

		public void Init(RecordDialogController controller)
		{
			// Computed before the field is replaced, so every Init after the first sees a stored
			// controller and skips the one-time block.
			mIsFirstTime = (mRecordDialogController == null);

			// Detaches from the previous controller before switching, so its events stop reaching
			// this dialog; on the first call the field is null and nothing is removed.
			RemoveControllerHandlers();

			mRecordDialogController = controller;

			AddHandlers();

			mJob = mRecordDialogController.Job;
			mJobArray = mRecordDialogController.JobArray;
			mIsTimesheet = IsTimesheet;
			// Only the first detail's progress item is tracked, even when several details are
			// selected.
			mProgressItem = (FirstDetail != null ?FirstDetail.ProgressItem : null);
			// More than one detail means multiselect, which makes the quantity fields read-only
			// and blocks expense creation.
			mIsMultiselect = ProgressItemDetails != null && ProgressItemDetails.Count > 1;

			if(mIsFirstTime)
			{
				// Both factories share one handler, which tells detail updates apart from progress
				// item updates.
				ProgressItemDetailFactory.GetFactory().BusinessObjectsUpdated += mBusinessObjectsUpdatedHandler;
				ProgressItemFactory.GetFactory().BusinessObjectsUpdated += mBusinessObjectsUpdatedHandler;

				// Initialize common controls bindings.
				mRecordDialogController.BindControlToProperty(lblEntry, "Entry");
				mRecordDialogController.BindControlToProperty(dtPeriodStart, "PeriodStart");
				mRecordDialogController.BindControlToProperty(dtPeriodEnd, "PeriodEnd");
				mRecordDialogController.BindControlToProperty(txtDuration, "Duration");
				mRecordDialogController.BindControlToProperty(txtQtyCompletePeriod, "QuantityCompletePeriod");
				mRecordDialogController.BindControlToProperty(txtManHours, "ManHours");
				mRecordDialogController.BindControlToProperty(txtEquipHours, "EquipHours");

				// budget editor controls
				mRecordDialogController.BindControlToProperty(lblPreparedBy, "PreparedBy");
				mRecordDialogController.BindControlToProperty(lblPreparedOn, "PreparedOn");
				mRecordDialogController.BindControlToProperty(lblLastChangedBy, "LastChangedBy");
				mRecordDialogController.BindControlToProperty(lblLastChanged, "LastChanged");
				mRecordDialogController.BindControlToProperty(lblUnitCost, "UnitCost");
				mRecordDialogController.BindControlToProperty(lblTotalCost, "TotalCost");
				mRecordDialogController.BindControlToProperty(txtNotes, "Note");

				// weather sheet controls
				mRecordDialogController.BindControlToProperty(txtShiftsPerDay, "ShiftsPerDay");
				mRecordDialogController.BindControlToProperty(txtHoursPerShift, "HoursPerShift");

				// daily tracking controls
				mRecordDialogController.BindControlToProperty(lblPlanQty, "QuantityPlanned");
				mRecordDialogController.BindControlToProperty(txtForeman, "Foreman");
				mRecordDialogController.BindControlToProperty(lkupWeatherTag, "WeatherTagUID");
				mRecordDialogController.BindControlToProperty(lkupCurrency, "CurrencyUID");

				// listen for changes in application configuration values
				AppConfiguration.Instance.UnitOfMeasureViewModeUpdated += mUnitOfMeasureViewModeUpdatedHandler;
				AppConfiguration.Instance.CurrentDisplayCurrencyChanged += mCurrentDisplayCurrencyChangedHandler;
			}

			// Completion work progress item.
			ArrayList businessObjs = mRecordDialogController.GetBusinessObjects();
			// The expense register is built or re-pointed only for a single record; with several
			// records it is left as it was.
			if(businessObjs != null && businessObjs.Count == 1)
			{
				if(mExpenseRegisterController == null)
				{
					bool canEnableComboEditMode = false;
					// The register filters expenses by ProgressItemDetailUID equal to the first
					// detail's UID, with combo edit mode turned off.
					mExpenseRegisterController = new RegisterController(mJob, this, ProgressItemDetailExpenseFactory.GetFactory(), gridExpenses, businessObjs, canEnableComboEditMode, "ProgressItemDetailUID", FirstDetail.UID);
					((JobServices.ActionManager)ActionManager).AddActionConsumer(this, gridExpenses.PrimaryView, mExpenseRegisterController);

					// Every column of the grid's primary view is collected by field name and
					// handed to ReadOnlyWhenInsertColumns.
					ArrayList readOnlyColumns = new ArrayList();
					foreach(GridColumn column in ((ColumnView)gridExpenses.PrimaryView).Columns)
					{
						readOnlyColumns.Add(column.FieldName);
					}
					gridExpenses.ReadOnlyWhenInsertColumns = (string[])readOnlyColumns.ToArray(typeof(string));
					// Makes every expense column read-only unless the progress item is a cost item
					// progress item.
					mExpenseRegisterController.AddBusinessObjectReadOnlyHandler(HandleIsExpenseColumnReadOnly);

					// Registering the register as a child lets the dialog's undo controller
					// include expense edits.
					mRecordDialogController.UndoController.AddChildController(mExpenseRegisterController);

					if(mIsFirstTime)
					{
						// Hides the new button on the CommitmentUID lookup in the expense grid.
						BusinessObjectLookUpController boluc = mExpenseRegisterController.GetBoluc((GridView)gridExpenses.PrimaryView, mExpenseRegisterController.Factory, "CommitmentUID");
						if(boluc != null)
						{
							boluc.CanDisplayNewButton = false;
						}
					}
				}
				else
				{
					// On a later Init the existing register is re-pointed at the new first detail
					// instead of being rebuilt.
					mExpenseRegisterController.SetDefaultFilter("ProgressItemDetailUID", FirstDetail);
					mExpenseRegisterController.RecordBusinessObjects = businessObjs;
				}

				// Only allow new items if we are self consistent.
				if(mExpenseRegisterController.AllowNewItemRow)
				{
					mExpenseRegisterController.AllowNewItemRow = CanCreateExpenses;
				}
			}

			// The cost tree is built once and shows unit and total costs only; scales, rates and
			// subject costs are hidden.
			if(mCostTreeController == null)
			{
				mCostTreeController = new CostCategoryTreeController(mJob, costTreeControl);
				mCostTreeController.ShowUnitCosts = true;
				mCostTreeController.ShowTotalCosts = true;
				mCostTreeController.ShowScales = false;
				mCostTreeController.ShowRates = false;
				mCostTreeController.ShowSubjectCosts = false;

				// rename this column
				mCostTreeController.SetColumnCaption("TotalCost", UIContent.JobProgressDetailRecordTreeColumnTotalCost);
			}

			// Initialize button handler.
			if(mIsFirstTime)
			{
				// Subscribed only on the first Init, so repeated Init calls do not make one click
				// create several expenses.
				btnAddExpense.Click += mAddExpenseClickedHandler;
			}

			// Runs after the cached fields are set, because BindQuantityFields reads
			// mIsMultiselect and the refreshes read mProgressItem.
			BindQuantityFields();
			RefreshProgressItemType();
			RefreshProgressItemDescriptor();
			RefreshProgressItemUnitOfMeasure();
			RefreshAddExpenseButton();
			UpdateCostDetails();
		}

		/// <summary>
		/// Leaves readOnly unchanged for cost item progress items and forces it to true for any
		/// other kind.
		/// </summary>
		private void HandleIsExpenseColumnReadOnly(BusinessObject businessObject, ColumnInfo info, ref bool readOnly)
		{
			if(!(mProgressItem is CostItemProgressItem))
			{
				readOnly = true;
			}
		}

		private ArrayList ProgressItemDetails
		{
			get
			{
				return mRecordDialogController.GetBusinessObjects();
			}
		}

		/// <summary>
		/// Null when the list is null or empty; otherwise the first element, cast to
		/// ProgressItemDetail.
		/// </summary>
		private ProgressItemDetail FirstDetail
		{
			get
			{
				ArrayList progressItemDetails = ProgressItemDetails;
				return ((progressItemDetails != null && progressItemDetails.Count > 0) ? (ProgressItemDetail)progressItemDetails[0] : null);
			}
		}

		/// <summary>
		/// True as soon as any detail has DetailType 1; an empty or null list gives false.
		/// </summary>
		private bool IsTimesheet
		{
			get
			{
				ArrayList progressItemDetails = ProgressItemDetails;
				if(progressItemDetails != null)
				{
					foreach(ProgressItemDetail progressItemDetail in progressItemDetails)
					{
						if(progressItemDetail.DetailType == 1)
						{
							return true;
						}
					}
				}
				return false;
			}
		}
		#endregion Constructors and Initializors

		#region Accessors - Overridden
		protected override void OnLoad(EventArgs e)
		{
			// Tells the progress item factory that a tracking form is open for mJob before the
			// base load runs.
			ProgressItemFactory.GetFactory().HandleJobTrackingFormOpened(mJob);
			base.OnLoad(e);
		}

		public override bool IsActionEnabled(SecurityServices.Action action, ActionEventArgs e)
		{
			// Starts from the base result and can only turn NewExpense off, never on.
			bool isEnabled = base.IsActionEnabled(action, e);

			// override if we're disabled
			if(action.Identifier == "NewExpense")
			{
				if(!CanCreateExpenses)
				{
					isEnabled = false;
				}
			}

			return isEnabled;
		}

		private bool CanCreateExpenses
		{
			get
			{
				// Needs a single selection, a first detail, and that detail's own
				// CanCreateExpenses flag.
				return !mIsMultiselect && FirstDetail != null && FirstDetail.CanCreateExpenses;
			}
		}
		#endregion Accessors

		#region Event Handling
		protected void HandleControlToFocusRequested(RecordDialogController controller, ControlToFocusRequestedEventArgs e)
		{
			// The controller asks which control gets focus; the period start date is always
			// chosen.
			e.ControlToFocus = dtPeriodStart;
		}

		/// <summary>
		/// Repeats Init's refresh for a new record set, but does not rebind the shared controls or
		/// rebuild the expense register.
		/// </summary>
		protected void HandleBusinessObjectsSet(object sender, EventArgs e)
		{
			if(mRecordDialogController != null)
			{
				mJob = mRecordDialogController.Job;
				mJobArray = mRecordDialogController.JobArray;
			}
			mIsTimesheet = IsTimesheet;
			mProgressItem = (FirstDetail != null ? FirstDetail.ProgressItem : null);
			mIsMultiselect = ProgressItemDetails != null && ProgressItemDetails.Count > 1;

			// Only allow new items if we are self consistent.
			if(mExpenseRegisterController != null && mExpenseRegisterController.AllowNewItemRow)
			{
				mExpenseRegisterController.AllowNewItemRow = CanCreateExpenses;
			}
			BindQuantityFields();
			RefreshProgressItemType();
			RefreshProgressItemDescriptor();
			RefreshProgressItemUnitOfMeasure();
			RefreshAddExpenseButton();
			UpdateCostDetails();
		}

		private void RefreshProgressItemType()
		{
			ProgressItemDetail progressItemDetail = FirstDetail;
			if(progressItemDetail != null)
			{
				// ItemType 0 labels the item as an account; any other value labels it as a cost
				// item, for example "Account:".
				Type type = ((progressItemDetail.ItemType == 0)
					? typeof(DataFoundationServices.Account) : typeof(CostItemServices.CostItem));

				lblItemType.Text = String.Format("{0}:", BusinessObject.GetReadableName(type));
			}
			else
			{
				lblItemType.Text = "";
			}
		}

		private void RefreshProgressItemDescriptor()
		{
			// Joins the WBS code and description with two spaces, or shows an empty label when
			// there is no progress item.
			lblItemDescriptor.Text = mProgressItem == null ? "" :
				mProgressItem.WbsCode+"  "+mProgressItem.Description;
		}

		private void RefreshProgressItemUnitOfMeasure()
		{
			// Uses the displayed unit of measure, which is why the unit-of-measure view mode
			// handler calls this again.
			lblUM.Text = (mProgressItem != null ? mProgressItem.DisplayedUnitOfMeasure.Name : "");
		}

		private void RefreshAddExpenseButton()
		{
			btnAddExpense.Enabled = CanCreateExpenses;
		}

		private void BindQuantityFields()
		{
			// Quantities are rebound on every refresh: with multiselect the three fields get a
			// permanent read-only style, and with one record they are bound as normal editable
			// fields.
			Boolean readOnly = mIsMultiselect;
			if(readOnly)
			{
				mRecordDialogController.BindControlToProperty(txtQtyCompleteToDate, "QuantityCompleteToDate")
					.SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
				mRecordDialogController.BindControlToProperty(txtQtyRemaining, "QuantityRemaining")
					.SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
				mRecordDialogController.BindControlToProperty(txtCompletePercent, "QuantityCompletePercent")
					.SetPermanentDisplayStyle(DisplayStyle.ReadOnly);
			}
			else
			{
				mRecordDialogController.BindControlToProperty(txtQtyCompleteToDate, "QuantityCompleteToDate");
				mRecordDialogController.BindControlToProperty(txtQtyRemaining, "QuantityRemaining");
				mRecordDialogController.BindControlToProperty(txtCompletePercent, "QuantityCompletePercent");
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// The base call runs first so a cancelled close is seen, and the factory is told the
			// form closed only when closing goes ahead.
			base.OnFormClosing(e);

			if(!e.Cancel)
			{
				ProgressItemFactory.GetFactory().HandleJobTrackingFormClosed(mJob);
			}
		}

		/// <summary>
		/// Removes the configuration subscriptions here; Init adds them only once, on its first
		/// run.
		/// </summary>
		private void HandleFormAboutToClose(object sender, EventArgs e)
		{
			//stop listening for changes in application configuration values
			AppConfiguration.Instance.UnitOfMeasureViewModeUpdated -= mUnitOfMeasureViewModeUpdatedHandler;
			AppConfiguration.Instance.CurrentDisplayCurrencyChanged -= mCurrentDisplayCurrencyChangedHandler;

			RemoveHandlers();
		}

		private void AddHandlers()
		{
			if(mRecordDialogController != null)
			{
				mRecordDialogController.FormAboutToClose += mFormAboutToCloseHandler;
				mRecordDialogController.BusinessObjectsSet += mBusinessObjectsSetHandler;
				mRecordDialogController.ControlToFocusRequested += mControlToFocusRequestedHandler;
				mRecordDialogController.ControlsUpdated += mControlsUpdatedHandler;
			}
		}

		private void RemoveControllerHandlers()
		{
			if(mRecordDialogController != null)
			{
				mRecordDialogController.FormAboutToClose -= mFormAboutToCloseHandler;
				mRecordDialogController.BusinessObjectsSet -= mBusinessObjectsSetHandler;
				mRecordDialogController.ControlToFocusRequested -= mControlToFocusRequestedHandler;
				mRecordDialogController.ControlsUpdated -= mControlsUpdatedHandler;
			}
		}

		private void RemoveHandlers()
		{
			RemoveControllerHandlers();

			if(mBusinessObjectsUpdatedHandler != null)
			{
				ProgressItemDetailFactory.GetFactory().BusinessObjectsUpdated -= mBusinessObjectsUpdatedHandler;
				ProgressItemFactory.GetFactory().BusinessObjectsUpdated -= mBusinessObjectsUpdatedHandler;
			}

			if(mCostTreeController != null)
			{
				// Clears the cost tree's cost-changed callback along with the event subscriptions.
				mCostTreeController.CostChangedHandler = null;
			}
		}

		/// <summary>
		/// Skips all work once IsHDDisposed is set. A call from another thread is re-posted with
		/// BeginInvoke using the same delegate, and it is dropped if the window handle does not
		/// exist yet.
		/// </summary>
		private void HandleBusinessObjectsUpdated(BusinessObjectsUpdatedEventArgs e)
		{
			if(!IsHDDisposed)
			{
				if(InvokeRequired)
				{
					if(IsHandleCreated)
					{
						BeginInvoke(mBusinessObjectsUpdatedHandler, new Object[] {e});
					}
				}
				else if(!IsDisposed)
				{
					ArrayList progressItemDetails = ProgressItemDetails;
					if(progressItemDetails != null && progressItemDetails.Count > 0 && mProgressItem != null)
					{
						bool foundProgressItem = false;
						bool foundProgressItemDetail = false;

						// Scans the updates until both a shown detail and the shown progress item
						// have been seen. For example, a list that updates only the progress item
						// sets foundProgressItem and refreshes the descriptor, unit label and
						// button, but not the cost tree.
						foreach(BusinessObjectUpdatedEventArgs updatedArgs in e.UpdatedArgsList)
						{
							ProgressItemDetail progressItemDetail = (updatedArgs.UpdatedObject as ProgressItemDetail);
							// A detail counts only if it is in the current list; an object that
							// matches as a detail is not also tested as a progress item.
							if(!foundProgressItemDetail && progressItemDetail != null && progressItemDetails.Contains(progressItemDetail))
							{
								foundProgressItemDetail = true;
							}
							else
							{
								ProgressItem progressItem = (updatedArgs.UpdatedObject as ProgressItem);
								if(!foundProgressItem && progressItem != null && progressItem.Equals(mProgressItem))
								{
									foundProgressItem = true;
								}
							}

							if(foundProgressItemDetail && foundProgressItem)
							{
								// found what we're looking for, break
								break;
							}
						}

						// Detail changes affect costs, so the cost tree is reloaded.
						if(foundProgressItemDetail)
						{
							UpdateCostDetails();
						}

						if(foundProgressItem)
						{
							RefreshProgressItemDescriptor();
							RefreshProgressItemUnitOfMeasure();
						}

						// Either kind of change can alter the detail's CanCreateExpenses, so the
						// button is recomputed.
						if(foundProgressItemDetail || foundProgressItem)
						{
							RefreshAddExpenseButton();
						}
					}
				}
			}
		}

		private void HandleCurrentDisplayCurrencyChanged(object sender, CurrentDisplayCurrencyChangedEventArgs e)
		{
			UpdateCostDetails();
		}

		private void HandleUnitOfMeasureViewModeUpdated(object sender, UnitOfMeasureViewModeUpdatedEventArgs e)
		{
			UpdateCostDetails();
			RefreshProgressItemUnitOfMeasure();
		}

		private void HandleControlsUpdated(object sender, EventArgs e)
		{
			// nothing to do here
		}
		#endregion Event Handling

		#region Helpers
		/// <summary>
		/// Runs on the tree control's thread, re-posting itself through BeginInvoke when called
		/// from elsewhere, and does nothing once IsHDDisposed is set.
		/// </summary>
		private void UpdateCostDetails()
		{
			if(!IsHDDisposed)
			{
				if(costTreeControl.treeListEx1.InvokeRequired)
				{
					if(costTreeControl.treeListEx1.IsHandleCreated)
					{
						costTreeControl.treeListEx1.BeginInvoke(new MethodInvoker(UpdateCostDetails));
					}
				}
				else
				{
					// Remembers the focused control so focus can be given back after the tree is
					// reloaded.
					Control activeControl = (ActiveControl != null && ActiveControl.Focused ? ActiveControl : null);

					mCostTreeController.SetCostItems(ProgressItemDetails);
					// The unit and total cost columns are set read-only again after each
					// SetCostItems call.
					mCostTreeController.SetColumnReadOnly("UnitCost", true);
					mCostTreeController.SetColumnReadOnly("TotalCost", true);

					if(activeControl != null)
					{
						activeControl.Focus();
					}
				}
			}
		}
		#endregion Helpers

		#region Actions
		protected void HandleNewExpense(object sender, EventArgs e)
		{
			// Checks again at click time, because the selection or detail may have changed since
			// the button was last enabled; otherwise the button state is brought back in line.
			if(CanCreateExpenses)
			{
				mExpenseRegisterController.CreateNewBusinessObjectAndOpen();
			}
			else
			{
				RefreshAddExpenseButton();
			}
		}
		#endregion Action Handlers
	}
}
