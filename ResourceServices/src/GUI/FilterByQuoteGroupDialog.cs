/*
 * Picker dialog for filtering by quote group: a lookup edit replaces a placeholder label, shows
 * the setup data picker image on its last button, and starts on the quote group found by the given
 * description. SelectedQuoteGroup returns the lookup's current value.
 */
using System.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using DevExpress.XtraEditors;

namespace TalvoNix.ResourceServices.GUI
{
	public class FilterByQuoteGroupDialog : FilterByQuoteGroupForm
	{
        DevExpress.XtraEditors.LookUpEdit lkupEdit;
		private BusinessObjectLookUpController mBoluc;
		private Job mJob;

		public FilterByQuoteGroupDialog(Job job, string description)
		{
			mJob = job;

			//
			// lkupEdit
            //
            this.SuspendLayout();
            lkupEdit = new LookUpEditEx();
			lkupEdit.Location = this.labelEdit.Location;
			lkupEdit.Size = this.labelEdit.Size;
			lkupEdit.TabIndex = this.labelEdit.TabIndex;

            Image setupDataImage = ImageUtility.GetPickerImage("FoundationSetupData.svg", true);
            EditorButton setupDataButton = lkupEdit.Properties.Buttons[lkupEdit.Properties.Buttons.Count - 1];
            setupDataButton.Kind = ButtonPredefines.Glyph;
            setupDataButton.ImageLocation = ImageLocation.MiddleLeft;
            setupDataButton.Image = setupDataImage;

			this.labelEdit.Visible = false;
			// The lookup goes into the form's own controls rather than into a panel.
			this.Controls.Add(lkupEdit);
            this.ResumeLayout(false);

            QuoteGroupTag quoteGroup = QuoteGroupTagFactory.GetFactory().GetQuoteGroupTag(mJob, description);
			mBoluc = new BusinessObjectLookUpController( mJob,  QuoteGroupTagFactory.GetFactory(), quoteGroup ,
				 this.lkupEdit ,
				 false);
			mBoluc.IsPickRegister = true ;
		}

		public QuoteGroupTag SelectedQuoteGroup
		{
			get
			{
				return (QuoteGroupTag) mBoluc.SelectedValue;
			}
		}
	}
}
