/*
 * Details form for a quantity roll-up record that binds the code, description, notes, last-changed
 * time and user, and the unit-of-measure lookup to the record's properties.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TalvoNix;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.JobServices.GUI;
using TalvoNix.DataAccess;


namespace TalvoNix.DataFoundationServices.GUI
{
	#region QuantityRollUpRecordDialog

	/// <summary>
	/// This is the details view.
	/// </summary>
	public class QuantityRollUpRecordDialog : QuantityRollUpRecordForm, IRecordDialog, INavigableRecord
	{
		private RecordDialogController mDialogController;

	#region Initialization

		public QuantityRollUpRecordDialog()
		{
		}

		public void Init(RecordDialogController controller)
		{
			// Binding happens only on the first Init; a later call with another controller skips
			// it and just replaces the stored one.
			if (mDialogController == null)
			{
			    controller.BindControlToProperty(txtCode, "Code");
			    controller.BindControlToProperty(txtDescription, "Description");
			    controller.BindControlToProperty(txtNotes, "Notes");
			    controller.BindControlToProperty(txtLastChanged, "LastChanged");
			    controller.BindControlToProperty(txtLastChangedBy, "LastChangedBy");
			    controller.BindControlToProperty(lkupUM, "UnitOfMeasureUID");
			}
			mDialogController = controller;
		}

		#endregion
	}
	#endregion
}
