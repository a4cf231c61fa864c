/*
 * Record dialog for one or more contacts, driven by a RecordDialogController. Init swaps the
 * controller, subscribes to its BusinessObjectsSet event, binds the contact fields once, and hooks
 * caption customisation to show job details. HandleBusinessObjectsSet runs on each change of the
 * record set: for a single contact it creates, or on later calls refilters, a register controller
 * for the default seller settings grid keyed to that contact and registers it as an undo child.
 * For several contacts it only switches the grid's multi-select display. HDDispose unsubscribes
 * from the controller before the base disposal.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UtilityServices.Configuration;
using TalvoNixUILocalization = TalvoNix.UserInterface.UIContent;
using TalvoNix.UserInterface;
using DevExpress.XtraGrid.Views.Grid;

namespace TalvoNix.ResourceServices.GUI
{
	/// <summary>
	/// Summary description for ContactRecordDialog.
	/// </summary>
	public class ContactRecordDialog : ContactRecordForm, IRecordDialog, INavigableRecord
	{
		private	RecordDialogController	mDialogController;
		/// <summary>
		/// Created on the first single-record set and reused afterwards; stays null while only
		/// multi-record sets have been shown.
		/// </summary>
		private RegisterController			mDefaultSellerSettingRegisterController;
    /// <summary>
    /// True when the controller holds more than one record; set by HandleBusinessObjectsSet.
    /// </summary>
    private bool mIsMultiselect = false;
    private Job mJob;
    /// <summary>
    /// Kept as one delegate instance so the same object can be removed from the event in Init and
    /// HDDispose.
    /// </summary>
    private EventHandler mBusinessObjectsSetHandler;

		public ContactRecordDialog() : base()
		{
			this.btnPrev.Text = TalvoNixUILocalization.ButtonPrev;
			this.btnNext.Text = TalvoNixUILocalization.ButtonNext;
			this.btnNew.Text = TalvoNixUILocalization.ButtonNew;

      this.mBusinessObjectsSetHandler = new EventHandler(this.HandleBusinessObjectsSet);
		}

    #region IRecordDialog Members

		public void Init(RecordDialogController controller)
		{
			// True only on the first call, when no controller is stored yet.
			bool firstTime = (this.mDialogController == null);

      // Unsubscribing from the previous controller first stops it from calling back into this
      // dialog once replaced.
      if (!firstTime)
      {
        this.mDialogController.BusinessObjectsSet -= this.mBusinessObjectsSetHandler;
      }

			this.mDialogController = controller;
      this.mDialogController.BusinessObjectsSet += mBusinessObjectsSetHandler;
      
      this.mJob = this.mDialogController.Job;

      // Called directly so the grid reflects the records already loaded before any event fires.
      this.HandleBusinessObjectsSet(this.mDialogController, EventArgs.Empty);
      this.BindControls(firstTime);

      this.mCaptionController.CustomizeFormCaption += new CustomizeCaptionEventHandler(mCaptionController_CustomizeFormCaption);
      this.mCaptionController.CustomizeTabCaption += new CustomizeCaptionEventHandler(mCaptionController_CustomizeTabCaption);
		}

    private string mCaptionController_CustomizeTabCaption(CaptionController sender, Form form, string proposedCaption)
    {
      // Tab captions always use the plain contact dialog caption.
      return DefaultFormCaptions.ContactRecordDialog;
    }

    /// <summary>
    /// With a job, the form caption adds the job's readable code and description; without one it
    /// returns null.
    /// </summary>
    private string mCaptionController_CustomizeFormCaption(CaptionController sender, Form form, string proposedCaption)
    {
      if (mJob != null)
      {
        return CaptionController.AddJobInfoToCaption(DefaultFormCaptions.ContactRecordDialog, mJob.ReadableCode, mJob.Description);
      }
      return null;
    }

    private void HandleBusinessObjectsSet(object sender, EventArgs e)
    {
      ArrayList objects = this.mDialogController.GetBusinessObjects();

      // For example, three records set multi-select and one record clears it, while a null or
      // empty list clears it and skips the rest.
      this.mIsMultiselect = (objects != null) && (objects.Count > 1);
      
      if ((objects != null) && (objects.Count > 0))
      {
        if (!mIsMultiselect)
        {
          Contact contact = (Contact)objects[0];

          if (this.mDefaultSellerSettingRegisterController == null)
          {
					  this.mDefaultSellerSettingRegisterController = 
						  new RegisterController(this.mJob, this, DefaultSellerSettingFactory.GetFactory(), this.gridDefaultSellerSettings, objects, false, "ContactUID", contact.UID);

						// On insert only resource and quote group can be written; each other
						// column not already read-only is collected below into
						// ReadOnlyWhenInsertColumns.
						this.gridDefaultSellerSettings.WriteWhenInsertColumns = new string[]{"ResourceUID", "QuoteGroupUID"};
						ArrayList readOnlyWhenInsertColumns = new ArrayList();

						foreach (DevExpress.XtraGrid.Columns.GridColumn column in this.gridDefaultSellerSettings.PrimaryView.Columns)				
						{
							if (column.FieldName != "ResourceUID" && column.FieldName != "QuoteGroupUID" && !column.ReadOnly)
							{
								readOnlyWhenInsertColumns.Add(column.FieldName);
							}
						}

						this.gridDefaultSellerSettings.ReadOnlyWhenInsertColumns = (string[])readOnlyWhenInsertColumns.ToArray(typeof(string));

						// The grid's resource lookup hides its New button and is filtered to
						// quoteable resources; if no lookup is returned this step is skipped.
						BusinessObjectLookUpController boluc = mDefaultSellerSettingRegisterController.GetBoluc((GridView)this.gridDefaultSellerSettings.PrimaryView, DefaultSellerSettingFactory.GetFactory(), "ResourceUID");

            if (boluc != null)
            {
              boluc.CanDisplayNewButton = false;
              boluc.SetFilterAndSort(ResourceFactory.GetFactory().QuoteableFilter, null);
            }

					// Registering as a child puts edits in the seller settings grid under the
					// dialog's undo controller.
					this.mDialogController.UndoController.AddChildController(this.mDefaultSellerSettingRegisterController);           
          }
          else
          {
            // Later single records reuse the controller, pointing its ContactUID filter at this
            // contact and replacing its record list.
            this.mDefaultSellerSettingRegisterController.SetDefaultFilter("ContactUID", contact);
					  this.mDefaultSellerSettingRegisterController.RecordBusinessObjects = objects;
          }
        }

        // Runs for any non-empty set, including multi-select, though the register controller is
        // only created or updated for a single contact.
        this.gridDefaultSellerSettings.SetVisibleForMultiSelect(this.mIsMultiselect, DefaultSellerSettingFactory.GetFactory().HumanReadableName);
      }
    }

    /// <summary>
    /// Bindings are made only on the first Init; later calls bind nothing. Each control is tied to
    /// the business object property named in the string.
    /// </summary>
    private void BindControls(bool firstTime)
    {
      if (firstTime)
      {
        this.mDialogController.BindControlToProperty(this.txtAddress, "BusinessAddressStreet");
        this.mDialogController.BindControlToProperty(this.txtBondAgent, "BondAgent");
        this.mDialogController.BindControlToProperty(this.txtBondCompany, "BondCompany");
        this.mDialogController.BindControlToProperty(this.txtBondPhone, "BondPhoneNumber");
        this.mDialogController.BindControlToProperty(this.txtBondRate, "BondRate");
        this.mDialogController.BindControlToProperty(this.txtBusinessPhone, "BusinessPhoneNumber");
        this.mDialogController.BindControlToProperty(this.txtCertComments, "CertificationComment");
        this.mDialogController.BindControlToProperty(this.txtCity, "BusinessAddressCity");
        this.mDialogController.BindControlToProperty(this.txtCompanyName, "CompanyName");
        this.mDialogController.BindControlToProperty(this.txtCountry, "BusinessAddressCountry", true);
        this.mDialogController.BindControlToProperty(this.txtEmail, "Email");
        this.mDialogController.BindControlToProperty(this.txtFax, "BusinessFaxNumber");
        this.mDialogController.BindControlToProperty(this.txtFirstName, "FirstName");
        this.mDialogController.BindControlToProperty(this.txtInsuranceAgent, "InsuranceAgent");
        this.mDialogController.BindControlToProperty(this.txtInsuranceCompany, "InsuranceCompany");
        this.mDialogController.BindControlToProperty(this.txtInsurancePhone, "InsurancePhoneNumber");
        this.mDialogController.BindControlToProperty(this.txtLastName, "LastName");
        this.mDialogController.BindControlToProperty(this.txtLicenseClass, "LicenseClass");
        this.mDialogController.BindControlToProperty(this.txtLicenseId, "LicenseID");
        this.mDialogController.BindControlToProperty(this.txtLicensor, "Licensor");
        this.mDialogController.BindControlToProperty(this.txtMobilePhone, "MobilePhoneNumber");
        this.mDialogController.BindControlToProperty(this.txtNotes, "Notes");
        this.mDialogController.BindControlToProperty(this.txtState, "BusinessAddressState", true);
        this.mDialogController.BindControlToProperty(this.txtWebsiteURL, "WebSiteURL");
        this.mDialogController.BindControlToProperty(this.txtZip, "BusinessAddressPostalCode");
        this.mDialogController.BindControlToProperty(this.txtReferenceNumber, "ReferenceNumber");
        this.mDialogController.BindControlToProperty(this.lkupCurrency, "CurrencyUID");
        this.mDialogController.BindControlToProperty(this.chkDoNotUse, "DoNotUse");
        this.mDialogController.BindControlToProperty(this.chkBonded, "IsBonded");
        this.mDialogController.BindControlToProperty(this.chkInsured, "IsInsured");
        this.mDialogController.BindControlToProperty(this.chkLicensed, "IsLicensed");
        this.mDialogController.BindControlToProperty(this.chkDbeCert, "IsDBE", this.chkDbeCert);
        this.mDialogController.BindControlToProperty(this.txtDbeCert, "DBENumber");
        this.mDialogController.BindControlToProperty(this.chkMbeCert, "IsMBE", this.chkMbeCert);
        this.mDialogController.BindControlToProperty(this.txtMbeCert, "MBENumber");
        this.mDialogController.BindControlToProperty(this.chkWbeCert, "IsWBE", this.chkWbeCert);
        this.mDialogController.BindControlToProperty(this.txtWbeCert, "WBENumber");
        this.mDialogController.BindControlToProperty(this.chkObeCert1, "IsOtherCertification1", this.chkObeCert1);
        this.mDialogController.BindControlToProperty(this.txtObeCert1, "OtherCertification1Number");
        this.mDialogController.BindControlToProperty(this.chkObeCert2, "IsOtherCertification2", this.chkObeCert2);
        this.mDialogController.BindControlToProperty(this.txtObeCert2, "OtherCertification2Number");
        this.mDialogController.BindControlToProperty(this.chkObeCert3, "IsOtherCertification3", this.chkObeCert3);
        this.mDialogController.BindControlToProperty(this.txtObeCert3, "OtherCertification3Number");
        this.mDialogController.BindControlToProperty(this.chkObeCert4, "IsOtherCertification4", this.chkObeCert4);
        this.mDialogController.BindControlToProperty(this.txtObeCert4, "OtherCertification4Number");
        this.mDialogController.BindControlToProperty(this.chkObeCert5, "IsOtherCertification5", this.chkObeCert5);
        this.mDialogController.BindControlToProperty(this.txtObeCert5, "OtherCertification5Number");
        this.mDialogController.BindControlToProperty(this.chkObeCert6, "IsOtherCertification6", this.chkObeCert6);
        this.mDialogController.BindControlToProperty(this.txtObeCert6, "OtherCertification6Number");
        this.mDialogController.BindControlToProperty(this.chkObeCert7, "IsOtherCertification7", this.chkObeCert7);
        this.mDialogController.BindControlToProperty(this.txtObeCert7, "OtherCertification7Number");
        this.mDialogController.BindControlToProperty(this.lkupTag1, "Tag1UID", true, this.label18);
        this.mDialogController.BindControlToProperty(this.lkupTag2, "Tag2UID", true, this.label19);
        this.mDialogController.BindControlToProperty(this.lkupTag3, "Tag3UID", true, this.label20);
      }
    }

    /// <summary>
    /// Detaches the shared handler from the current controller, if there is one, before the base
    /// class disposes.
    /// </summary>
    public override void HDDispose()
    {
      if ((this.mDialogController != null) && (this.mBusinessObjectsSetHandler != null))
      {
        this.mDialogController.BusinessObjectsSet -= this.mBusinessObjectsSetHandler;
      }
      base.HDDispose();
    }

    #endregion
  }
}
