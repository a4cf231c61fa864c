/*
 * Competitor record dialog: Enter and Escape trigger OK and Cancel, and Init binds the number,
 * company, bid, variance, current job price and three tag lookups to business object properties
 * through the record dialog controller.
 */
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.DataAccess;
using TalvoNixUILocalization = TalvoNix.UserInterface.UIContent;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices.GUI
{
  public class CompetitorRecordDialog : CompetitorRecordForm, IRecordDialog
  {
    private RecordDialogController mDialogController;

    public CompetitorRecordDialog() : base()
    {
      this.AcceptButton = this.btnOk;
      this.CancelButton = this.btnCancel;
    }

    #region IRecordDialog Members

    public void Init(RecordDialogController controller)
    {
      // Bindings are made only on the first Init; later calls just replace the stored controller
      // and bind nothing.
      if (this.mDialogController == null)
      {
        controller.BindControlToProperty(this.txtNumber, "Number");
        controller.BindControlToProperty(this.lkupCompany, "ContactUID");
        controller.BindControlToProperty(this.txtBidAmount, "BidAmount");

        controller.BindControlToProperty(this.lkupTag1, "UserTag1UID", this.label2);
        controller.BindControlToProperty(this.lkupTag2, "UserTag2UID", this.label3);
        controller.BindControlToProperty(this.lkupTag3, "UserTag3UID", this.label4);

        controller.BindControlToProperty(this.txtVarianceAmount, "VarianceAmount");
        controller.BindControlToProperty(this.txtVariancePercent, "VariancePercent");
        controller.BindControlToProperty(this.txtCurrentJobPrice, "CurrentJobPrice");
      }

      this.mDialogController = controller;
    }

    #endregion
  }
}
