/*
 * Record dialog for a default seller setting, with previous, next and new buttons. Init binds the
 * form's lookups and text boxes to the setting's properties through the controller and limits the
 * resource lookup to quoteable resources. It also sends initial focus to the quote group lookup
 * and answers the controller's new-record request by creating another setting for the same
 * contact.
 */
using System.Collections;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices.GUI
{
    public class DefaultSellerSettingRecordDialog : DefaultSellerSettingRecordForm, IRecordDialog, INavigableRecord
    {
        private RecordDialogController mDialogController = null;
        private bool mIsFirstTime = true;
        
        public DefaultSellerSettingRecordDialog()
        {
            btnPrev.Text = UIContent.ButtonPrev;
            btnNext.Text = UIContent.ButtonNext;
            btnNew.Text = UIContent.ButtonNew;
        }

        #region IRecordDialog Members

        public void Init(RecordDialogController controller)
        {
            // Only the first Init, when no controller was held before, counts as the first time;
            // later calls keep the existing bindings.
            mIsFirstTime = (mDialogController == null);
            mDialogController = controller;
            BindControls();

            mDialogController.ControlToFocusRequested += HandleControlToFocusRequested;
            mDialogController.NewBusinessObjectRequest += HandleNewBusinessObjectRequest;
        }
        
        #endregion
        
        private void BindControls()
        {
            if (mIsFirstTime)
            {
                // Each control is bound to the named property of the current business object, once
                // per dialog.
                mDialogController.BindControlToProperty(lkupResource, "ResourceUID");
                mDialogController.BindControlToProperty(txtResourceDescription, "ResourceDescription");
                mDialogController.BindControlToProperty(lkupUM, "UnitOfMeasureUID");
                mDialogController.BindControlToProperty(lkupQuoteGroup, "QuoteGroupUID");
                mDialogController.BindControlToProperty(lkupDefaultQuotedPrice, "DefaultQuotedPriceTypeUID");
                mDialogController.BindControlToProperty(txtSellerListPrice, "SellerListPrice");
                mDialogController.BindControlToProperty(txtSellerAdjustmentPercent, "SellerAdjustmentPercent");
                mDialogController.BindControlToProperty(txtSellerProductReference, "SellerProductReference");
                mDialogController.BindControlToProperty(txtSellerProductDescription, "SellerProductDescription");
                mDialogController.BindControlToProperty(lkupResourceFile, "ResourceFileUID");

                mDialogController.BindControlToProperty(lkupGeographicArea, "GeographicAreaUID");
                mDialogController.BindControlToProperty(lkupOrganizationalCategory, "OrganizationalCategoryUID");
                mDialogController.BindControlToProperty(lkupWageZone, "WageZoneUID");
                mDialogController.BindControlToProperty(lkupTag1, "Tag1UID");
                mDialogController.BindControlToProperty(lkupTag2, "Tag2UID");
                mDialogController.BindControlToProperty(lkupTag3, "Tag3UID");

                // The resource lookup, when the controller has one, offers only resources that
                // match the factory's quoteable filter.
                var bolucResource = mDialogController.GetLookUpController("ResourceUID");
                if (bolucResource != null)
                    bolucResource.RowFilter = ResourceFactory.GetFactory().QuoteableFilter;
            }
        }

        private void HandleControlToFocusRequested(RecordDialogController controller, ControlToFocusRequestedEventArgs e)
        {
            // Initial focus always goes to the quote group lookup.
            e.ControlToFocus = lkupQuoteGroup;
        }
        
        private BusinessObject HandleNewBusinessObjectRequest(RecordDialogController sender)
        {
            // Takes the contact of the first record being edited and inserts one new setting for
            // it in the controller's job. Returns null when there is no record, no contact, or
            // nothing was created.
            var businessObjects = mDialogController.GetBusinessObjects();
            if (businessObjects != null && businessObjects.Count > 0)
            {
                Contact contact = ((DefaultSellerSetting) businessObjects[0]).Contact;
                if (contact != null)
                {
                    var createdBusinessObjects = DefaultSellerSettingFactory.GetFactory().InsertNewObjects(mDialogController.Job, new ArrayList(new Contact[] { contact }), null, null, false);
                    if (createdBusinessObjects != null && createdBusinessObjects.Count > 0)
                    {
                        return createdBusinessObjects[0];
                    }
                }
            }

            return null;
        }
    }
}
