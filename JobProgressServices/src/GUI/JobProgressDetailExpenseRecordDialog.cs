/*
 * Edits one or more progress item detail expenses together in a record dialog, driven by a
 * RecordDialogController that supplies the business objects and binds controls to their
 * properties. Init can run more than once. The first call stores the controller, binds the
 * controls and subscribes to the factory and configuration events, while later calls only
 * re-subscribe the controller events and refresh state. Cost edits in the cost tree come back
 * through HandleCostChanged, which passes SetCostAmountWork to BusinessObjectFactory.RequestWork
 * and marks the record dirty. Factory update events then refresh the description and the cost tree
 * on the UI thread. All subscriptions are dropped when the controller raises FormAboutToClose.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices.GUI
{
  public class JobProgressDetailExpenseRecordDialog: JobProgressExpenseRecordForm, IRecordDialog, 
    ICostChangedHandler, INavigableRecord
  {
    private RecordDialogController mRecordDialogController;
    private Job mJob;
    private Job[] mJobArray;
    private CostCategoryTreeController mCostTreeController;
    private bool mIsTimesheet;
    private ProgressItem mProgressItem;
    private ProgressItemDetail mDetail;
    private EventHandler mFormAboutToCloseHandler;
    private EventHandler mBusinessObjectsSetHandler;
    private BusinessObjectFactory.BusinessObjectsUpdatedEventHandler mBusinessObjectsUpdatedHandler;
    private EventHandler<CurrentDisplayCurrencyChangedEventArgs> mCurrentDisplayCurrencyChangedHandler;
    private EventHandler<UnitOfMeasureViewModeUpdatedEventArgs> mUnitOfMeasureViewModeUpdatedHandler;
    private EventHandler mControlsUpdatedHandler;
    /// <summary>
    /// Set again on each Init call, and true only when no controller was stored yet.
    /// </summary>
    private bool mIsFirstTime = true;

    public JobProgressDetailExpenseRecordDialog()
    {
      // The handlers are kept in fields so the same delegate instances are both added and removed.
      mFormAboutToCloseHandler = HandleFormAboutToClose;
      mBusinessObjectsSetHandler = HandleBusinessObjectsSet;
      mBusinessObjectsUpdatedHandler = HandleBusinessObjectsUpdated;
      mUnitOfMeasureViewModeUpdatedHandler = HandleUnitOfMeasureViewModeUpdated;
      mCurrentDisplayCurrencyChangedHandler = HandleCurrentDisplayCurrencyChanged;
      mControlsUpdatedHandler = HandleControlsUpdated;
    }

    #region IRecordDialog Members
    public void Init(RecordDialogController controller)
    {
      mIsFirstTime = mRecordDialogController == null;
      if (!mIsFirstTime)
      {
        // Removing before re-adding keeps repeated Init calls from stacking subscriptions. On
        // these later calls the stored controller is kept and the controller argument goes unused.
        mRecordDialogController.FormAboutToClose -= mFormAboutToCloseHandler;
        mRecordDialogController.BusinessObjectsSet -= mBusinessObjectsSetHandler;
        mRecordDialogController.ControlsUpdated -= mControlsUpdatedHandler;
      }
      else
      {
        mRecordDialogController = controller;
      }

      mRecordDialogController.FormAboutToClose += mFormAboutToCloseHandler;
      mRecordDialogController.BusinessObjectsSet += mBusinessObjectsSetHandler;
      mRecordDialogController.ControlsUpdated += mControlsUpdatedHandler;
      mJob = mRecordDialogController.Job;
      mJobArray = mRecordDialogController.JobArray;

      mIsTimesheet = IsTimesheet;
      // The detail and progress item come only from the first expense. With no expenses both are
      // null and New is disabled.
      mDetail = FirstExpense?.ProgressItemDetail;
      mProgressItem = mDetail?.ProgressItem;
      btnNew.Enabled = mDetail?.CanCreateExpenses ?? false;

      // Only the first time.
      if (mIsFirstTime)
      {
        // One handler serves all three factories. It sorts out which updated objects matter to
        // this dialog.
        ProgressItemDetailExpenseFactory.GetFactory().BusinessObjectsUpdated += mBusinessObjectsUpdatedHandler;
        ProgressItemDetailFactory.GetFactory().BusinessObjectsUpdated += mBusinessObjectsUpdatedHandler;
        ProgressItemFactory.GetFactory().BusinessObjectsUpdated += mBusinessObjectsUpdatedHandler;

        mRecordDialogController.BindControlToProperty(lblTimesheetNumber, "TimesheetNumber");
        mRecordDialogController.BindControlToProperty(rbAdHoc, "IsAdHocExpense");
        mRecordDialogController.BindControlToProperty(rbCostItem, "IsCostItemOrAccountExpense");
        mRecordDialogController.BindControlToProperty(rbEmployeeMachine, "IsEmployeeMachineExpense");
        mRecordDialogController.BindControlToProperty(rbResource, "IsResourceExpense");
        mRecordDialogController.BindControlToProperty(expenseControl.chkBillable, "IsBillable");
        mRecordDialogController.BindControlToProperty(expenseControl.chkIgnoreAccrual, "IgnoreAccrual");
        mRecordDialogController.BindControlToProperty(expenseControl.txtQuantity, "Quantity");
        mRecordDialogController.BindControlToProperty(expenseControl.lblUnitCost, "UnitCost");
        mRecordDialogController.BindControlToProperty(expenseControl.lblTotalExpense, "TotalCost");
        mRecordDialogController.BindControlToProperty(expenseControl.lkupUM, "UnitOfMeasureUID");
        mRecordDialogController.BindControlToProperty(expenseControl.lkupCurrency, "CurrencyUID");
        mRecordDialogController.BindControlToProperty(txtNotes, "Note");
        mRecordDialogController.BindControlToProperty(txtDescription, "Description");
        mRecordDialogController.BindControlToProperty(lkupResource, "ResourceUID");
        mRecordDialogController.BindControlToProperty(lblResourceDescription, "ResourceDescription");
        mRecordDialogController.BindControlToProperty(lblEmployeeMachineDescription, "EmployeeMachineDescription");
        mRecordDialogController.BindControlToProperty(lkupSeller, "ContactUID");
        // The tag lookups are bound together with their captions.
        mRecordDialogController.BindControlToProperty(lkupTag1, "UserTag1UID", lblTag1);
        mRecordDialogController.BindControlToProperty(lkupTag2, "UserTag2UID", lblTag2);
        mRecordDialogController.BindControlToProperty(lkupTag3, "UserTag3UID", lblTag3);
        // Whether the commitment group shows is decided only on the first Init, from that call's
        // progress item.
        if(mProgressItem is CostItemProgressItem)
        {
          // The binding returned for the commitment lookup is cast to LookUpEditPropertyBinding,
          // and the cast throws if it is another kind.
          var cli = ((LookUpEditPropertyBinding)mRecordDialogController.BindControlToProperty(lkupCommitment, "CommitmentUID")).LookUpController;
          if (cli != null)
          {
            cli.CanDisplayNewButton = false;
          }
        }
        else
        {
          grpCommitment.Visible = false;
        }

        AppConfiguration.Instance.UnitOfMeasureViewModeUpdated += mUnitOfMeasureViewModeUpdatedHandler;
        AppConfiguration.Instance.CurrentDisplayCurrencyChanged += mCurrentDisplayCurrencyChangedHandler;
      }

      if (mCostTreeController == null)
      {
        // Created once and reused on later Init calls. The dialog itself, an ICostChangedHandler,
        // is passed as the third argument.
        mCostTreeController = new CostCategoryTreeController(mJob, expenseControl.costTreeControl, this);
        mCostTreeController.ShowUnitCosts = true;
        mCostTreeController.ShowTotalCosts = true;
        mCostTreeController.ShowScales = false;
        mCostTreeController.ShowRates = false;
        mCostTreeController.ShowSubjectCosts = false;
        mCostTreeController.SetColumnCaption("TotalCost", UIContent.JobProgressDetailRecordTreeColumnTotalCost);
      }
      
      FilterAwardedResourcesOnly();
      SetItemCodeDescription();
      UpdateCostDetails();
      // Forces a layout pass after controls may have been shown or hidden.
      OnResize(EventArgs.Empty);
    }
    #endregion

    protected override void OnLoad(EventArgs e)
    {
      // Paired with HandleJobTrackingFormClosed in OnFormClosing.
      ProgressItemFactory.GetFactory().HandleJobTrackingFormOpened(mJob);
      base.OnLoad(e);
    }

    private void SetItemCodeDescription()
    {
      var expense = FirstExpense;
      lblItemCodeDescription.Text = expense != null ? expense.ItemCodeDescription : string.Empty;
    }

    private ArrayList Expenses
    {
      // Fetched from the controller on every access, so it always reflects the current record set.
      get { return mRecordDialogController.GetBusinessObjects(); }
    }

    private ProgressItemDetailExpense FirstExpense
    {
      get 
      {
        ArrayList expenses = Expenses;
        // Returns null for a null or empty list.
        return expenses != null && expenses.Count > 0 ? (ProgressItemDetailExpense)expenses[0] : null; 
      }
    }

    private bool IsTimesheet
    {
      // True only for a detail whose DetailType is Timesheet. A timesheet detail makes both cost
      // columns read-only in UpdateCostDetails.
      get { return FirstExpense != null && FirstExpense.ProgressItemDetail.DetailType == (int)ProgressItemDetail.DetailTypes.Timesheet;}
    }

    /// <summary>
    /// Repeats the state refresh from Init without rebinding controls or re-subscribing.
    /// </summary>
    protected void HandleBusinessObjectsSet(object sender, EventArgs e)
    {
      if (mRecordDialogController != null)
      {
        mJob = mRecordDialogController.Job;
        mJobArray = mRecordDialogController.JobArray;
      }

      mIsTimesheet = IsTimesheet;
      mDetail = FirstExpense?.ProgressItemDetail;
      mProgressItem = mDetail?.ProgressItem;
      btnNew.Enabled = mDetail?.CanCreateExpenses ?? false;

      SetItemCodeDescription();
      UpdateCostDetails();

    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      // Only a close that goes ahead reports the form as closed, keeping the opened and closed
      // calls paired.
      if (!e.Cancel)
      {
        ProgressItemFactory.GetFactory().HandleJobTrackingFormClosed(mJob);
      }
    }

    #region Event Handlers
    /// <summary>
    /// Undoes every subscription made in Init, both the controller events and the shared
    /// configuration and factory events.
    /// </summary>
    private void HandleFormAboutToClose(object sender, EventArgs e)
    {
      AppConfiguration.Instance.UnitOfMeasureViewModeUpdated -= mUnitOfMeasureViewModeUpdatedHandler;
      AppConfiguration.Instance.CurrentDisplayCurrencyChanged -= mCurrentDisplayCurrencyChangedHandler;
      mRecordDialogController.FormAboutToClose -= mFormAboutToCloseHandler;
      mRecordDialogController.BusinessObjectsSet -= mBusinessObjectsSetHandler;
      mRecordDialogController.ControlsUpdated -= mControlsUpdatedHandler;

      if (mBusinessObjectsUpdatedHandler != null)
      {
        ProgressItemDetailExpenseFactory.GetFactory().BusinessObjectsUpdated -= mBusinessObjectsUpdatedHandler;
        ProgressItemDetailFactory.GetFactory().BusinessObjectsUpdated -= mBusinessObjectsUpdatedHandler;
        ProgressItemFactory.GetFactory().BusinessObjectsUpdated -= mBusinessObjectsUpdatedHandler;
      }
    }

    private void HandleBusinessObjectsUpdated(BusinessObjectsUpdatedEventArgs e)
    {
      // IsHDDisposed is checked before any thread handling.
      if (IsHDDisposed)
      {
        return;
      }

      if (InvokeRequired)
      {
        if (IsHandleCreated)
        {
          // Re-queues the same handler on the UI thread. If the handle does not exist yet, the
          // update is dropped.
          BeginInvoke(mBusinessObjectsUpdatedHandler, e);
        }
      }
      else
      {
        // Checked again because the form can be disposed between the queueing and the run on the
        // UI thread.
        if (IsDisposed)
        {
          return;
        }

        ArrayList expenses = Expenses;

        if (FirstExpense != null && mProgressItem != null)
        {
          bool isProgressItemUpdated = false, isExpenseUpdated = false;

          // Each updated object counts as either one of this dialog's expenses or its progress
          // item. The scan stops once both have been seen, for example when the list holds one of
          // the dialog's expenses and its progress item.
          foreach (BusinessObjectUpdatedEventArgs args in e.UpdatedArgsList)
          {
            ProgressItemDetailExpense expense = args.UpdatedObject as ProgressItemDetailExpense;
            ProgressItem progressItem = args.UpdatedObject as ProgressItem;

            if (!isExpenseUpdated && expense != null && expenses.Contains(expense))
            {
              isExpenseUpdated = true;
            }
            else if (!isProgressItemUpdated && progressItem != null && progressItem.Equals(mProgressItem))
            {
              isProgressItemUpdated = true;
            }

            if (isExpenseUpdated && isProgressItemUpdated)
            {
              break;
            }
          }
          
          // A change to either object refreshes the description. Cost details are rebuilt only
          // when an expense changed.
          if (isExpenseUpdated || isProgressItemUpdated)
          {
            SetItemCodeDescription();
          }


          if (isExpenseUpdated)
          {
            FilterAwardedResourcesOnly();
            UpdateCostDetails();
          }
        }
      }
    }
    private void HandleCurrentDisplayCurrencyChanged(object sender, CurrentDisplayCurrencyChangedEventArgs e)
    {
      // Sanity check
      if(e.JobCode != mJob?.Code)
      {  
        return;
      }

      UpdateCostDetails();
    }

    private void HandleUnitOfMeasureViewModeUpdated(object sender, UnitOfMeasureViewModeUpdatedEventArgs e)
    {
      UpdateCostDetails();
    }

    private void HandleControlsUpdated(object sender, System.EventArgs e)
    {
      OnResize(e);
    }
    #endregion Event Handlers

    private void FilterAwardedResourcesOnly()
    {
    }

    private bool CanEnterUnitCosts
    {
      get
      {
        // Unit costs can be edited only if the progress item can record costs and every expense
        // has a non-zero stored quantity. Quantities 5 and 0 give false, and the loop stops at the
        // first zero.
        bool value = FirstExpense != null && FirstExpense.ProgressItemDetail.ProgressItem.CanRecordCosts;
        ArrayList expenses = Expenses;
        for(int i = 0; value && i < expenses.Count; i++)
        {
          if(((ProgressItemDetailExpense) expenses[i]).Quantity.StoredValue == 0)
          {
            value = false;
          }
        }

        return value;
      }
    }

    private void UpdateCostDetails()
    {
      if (IsHDDisposed)
      {
        return;
      }

      // Marshals itself to the UI thread; without a handle the refresh is skipped.
      if (InvokeRequired)
      {
        if (IsHandleCreated)
        {
          BeginInvoke(new MethodInvoker(UpdateCostDetails));
        }

        return;
      }

      // Make sure we keep the focus
      Control activeControl = (ActiveControl != null && ActiveControl.Focused) ? ActiveControl : null;
      // Reloads the tree with the current expenses, which can move focus; the control saved above
      // gets it back afterwards.
      mCostTreeController.SetCostItems(Expenses);
      // Timesheets lock both columns. Otherwise only UnitCost can be locked, through
      // CanEnterUnitCosts.
      mCostTreeController.SetColumnReadOnly("UnitCost", mIsTimesheet || !CanEnterUnitCosts);
      mCostTreeController.SetColumnReadOnly("TotalCost", mIsTimesheet);

      if (activeControl != null)
      {
        activeControl.Focus();
      }
    }

    public void HandleCostChanged(object sender, CostChangedEventArgs e)
    {
      // Passes SetCostAmountWork on this type to RequestWork. The trailing arguments follow its
      // parameters in order, and isUnitCost is true only when the edited column is "UnitCost".
      BusinessObjectFactory.RequestWork(mJobArray,GetType(), "SetCostAmountWork", false, false, null,
        mJob, Expenses, e.CostCategory.Index, e.NewCost, e.ColumnName == "UnitCost");
      // The record is marked dirty straight away, without waiting for the work to run.
      mRecordDialogController.SetRecordDirty();
    }

    /// <summary>
    /// Applies the same category index and amount to every expense inside batch operations on all
    /// three factories. The batches end in reverse order in finally, so they close even if
    /// SetCostAmount throws.
    /// </summary>
    private static void SetCostAmountWork(Job job, ArrayList expenses, int index, double value, bool isUnitCost)
    {
      try
      {
        ProgressItemFactory.GetFactory().BeginBatchOperation(job);
        ProgressItemDetailFactory.GetFactory().BeginBatchOperation(job);
        ProgressItemDetailExpenseFactory.GetFactory().BeginBatchOperation(job);

        foreach(ProgressItemDetailExpense expense in expenses)
        {
          expense.SetCostAmount(index, value, isUnitCost);
        }
      }
      finally
      {
        ProgressItemDetailExpenseFactory.GetFactory().EndBatchOperation(job);
        ProgressItemDetailFactory.GetFactory().EndBatchOperation(job);
        ProgressItemFactory.GetFactory().EndBatchOperation(job);
      }
    }
  }
}
