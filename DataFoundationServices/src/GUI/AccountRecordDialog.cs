/*
 * Details form for an account record that ties each input control to a named property of the
 * record through a RecordDialogController. Init does all the binding: code, description and notes
 * boxes, utilization and quantity check boxes, the two quantity boxes, unit-of-measure and
 * currency lookups, twenty user tag lookups and ten user-defined text boxes. The bindings are made
 * only the first time Init runs. Every later call just swaps the stored controller, so the
 * controls stay bound through the controller passed on that first call.
 */
using System.Windows.Forms;
using TalvoNix;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;


namespace TalvoNix.DataFoundationServices.GUI
{
	#region AccountRecordDialog

	/// <summary>
	/// This is the details view.
	/// </summary>
	public class AccountRecordDialog : AccountRecordForm, IRecordDialog, INavigableRecord
	{
		/// <summary>
		/// Stays null until the first Init call, and that null state is what tells Init whether the
		/// controls still need binding.
		/// </summary>
		private RecordDialogController mDialogController;
	#region Initialization

		public AccountRecordDialog()
		{
		}

		public void Init(RecordDialogController controller)
		{
			// Keeps a control from being bound twice when the dialog is reused for another record
			// or selection; e.g. Init(a) binds everything through a, then Init(b) binds nothing.
			if (mDialogController == null)
			{
			    controller.BindControlToProperty(txtCode, "Code");
			    controller.BindControlToProperty(txtDescription, "Description");
			    controller.BindControlToProperty(chkUtilized, "IsUtilized");
			    controller.BindControlToProperty(chkAutoQuantity, "IsQuantityCalculated");
			    controller.BindControlToProperty(chkSecondaryAutoQuantity, "IsSecondaryQuantityCalculated");
			    controller.BindControlToProperty(chkContributePrimary, "IsQuantityContributorPrimary");
			    controller.BindControlToProperty(chkContributePrimaryToSecondary, "IsQuantityContributorPrimaryToSecondary");
			    controller.BindControlToProperty(chkContributeSecondary, "IsQuantityContributorSecondary");
			    controller.BindControlToProperty(txtQuantity, "Quantity");
			    controller.BindControlToProperty(txtSecondaryQuantity, "SecondaryQuantity");
			    controller.BindControlToProperty(lkupUM, "UnitOfMeasureUID");
			    controller.BindControlToProperty(lkupSecondaryUM, "SecondaryUnitOfMeasureUID");
			    controller.BindControlToProperty(lkupCurrency, "CurrencyUID");
			    // From here on each binding also hands over the label beside the control, while
			    // the plain fields above and Notes below are bound without one.
			    controller.BindControlToProperty(lkupUserTag1, "UserTag1UID", lblUserTag1);
			    controller.BindControlToProperty(lkupUserTag2, "UserTag2UID", lblUserTag2);
			    controller.BindControlToProperty(lkupUserTag3, "UserTag3UID", lblUserTag3);
			    controller.BindControlToProperty(lkupUserTag4, "UserTag4UID", lblUserTag4);
			    controller.BindControlToProperty(lkupUserTag5, "UserTag5UID", lblUserTag5);
			    controller.BindControlToProperty(lkupUserTag6, "UserTag6UID", lblUserTag6);
			    controller.BindControlToProperty(lkupUserTag7, "UserTag7UID", lblUserTag7);
			    controller.BindControlToProperty(lkupUserTag8, "UserTag8UID", lblUserTag8);
			    controller.BindControlToProperty(lkupUserTag9, "UserTag9UID", lblUserTag9);
			    controller.BindControlToProperty(lkupUserTag10, "UserTag10UID", lblUserTag10);
			    controller.BindControlToProperty(lkupUserTag11, "UserTag11UID", lblUserTag11);
			    controller.BindControlToProperty(lkupUserTag12, "UserTag12UID", lblUserTag12);
			    controller.BindControlToProperty(lkupUserTag13, "UserTag13UID", lblUserTag13);
			    controller.BindControlToProperty(lkupUserTag14, "UserTag14UID", lblUserTag14);
			    controller.BindControlToProperty(lkupUserTag15, "UserTag15UID", lblUserTag15);
			    controller.BindControlToProperty(lkupUserTag16, "UserTag16UID", lblUserTag16);
			    controller.BindControlToProperty(lkupUserTag17, "UserTag17UID", lblUserTag17);
			    controller.BindControlToProperty(lkupUserTag18, "UserTag18UID", lblUserTag18);
			    controller.BindControlToProperty(lkupUserTag19, "UserTag19UID", lblUserTag19);
			    controller.BindControlToProperty(lkupUserTag20, "UserTag20UID", lblUserTag20);
			    controller.BindControlToProperty(txtUdf1, "UserDefined1", lblUdf1);
			    controller.BindControlToProperty(txtUdf2, "UserDefined2", lblUdf2);
			    controller.BindControlToProperty(txtUdf3, "UserDefined3", lblUdf3);
			    controller.BindControlToProperty(txtUdf4, "UserDefined4", lblUdf4);
			    controller.BindControlToProperty(txtUdf5, "UserDefined5", lblUdf5);
			    controller.BindControlToProperty(txtUdf6, "UserDefined6", lblUdf6);
			    controller.BindControlToProperty(txtUdf7, "UserDefined7", lblUdf7);
			    controller.BindControlToProperty(txtUdf8, "UserDefined8", lblUdf8);
			    controller.BindControlToProperty(txtUdf9, "UserDefined9", lblUdf9);
			    controller.BindControlToProperty(txtUdf10, "UserDefined10", lblUdf10);
			    controller.BindControlToProperty(txtNotes, "Notes");
			}
			// Set after the block, so the stored controller is always the latest one, even though
			// the bindings went through the first.
			mDialogController = controller;
		}

	#endregion
	}
	#endregion
}
