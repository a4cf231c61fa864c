/*
 * Connects a fuel cost entry form to a record dialog controller, setting its default and cancel
 * buttons and binding its text and lookup fields to record properties once.
 */
using System;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.DataAccess;

namespace TalvoNix.ResourceServices.GUI
{
    public class FuelCostRecordDialog : TalvoNix.UserInterface.FuelCostRecordForm, IRecordDialog
    {
        private RecordDialogController mDialogController;

        public FuelCostRecordDialog()
        {
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public void Init(RecordDialogController controller)
        {
            // Bindings are made only on the first call, while no controller is stored yet; later
            // calls replace the stored controller without binding again.
            if (mDialogController == null)
            {
                controller.BindControlToProperty(txtType, "Type");
                controller.BindControlToProperty(txtCost, "Cost");
                controller.BindControlToProperty(lkupUnitOfMeasure, "UnitOfMeasureUID");
                controller.BindControlToProperty(lkupCurrency, "CurrencyUID");
                controller.BindControlToProperty(lkupAccount, "AccountUID");
            }

            mDialogController = controller;
        }
    }
}
