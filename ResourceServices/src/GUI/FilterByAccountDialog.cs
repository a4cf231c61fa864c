/*
 * Picker dialog for filtering by account: a lookup edit takes the place, size and tab order of a
 * placeholder label and starts on the account with the given code. Two radio buttons let the user
 * choose between that account and no account.
 */
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices.GUI
{
	public class FilterByAccountDialog : FilterByAccountForm
	{
        DevExpress.XtraEditors.LookUpEdit lkupEdit;
		private BusinessObjectLookUpController mBoluc;
		private Job mJob;

		public FilterByAccountDialog(Job job, string code)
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
			this.labelEdit.Visible = false;
			pnlForm.Controls.Add(lkupEdit);
            this.ResumeLayout(false);

			Account account = (Account) AccountFactory.GetFactory().GetBusinessObject(mJob, "Code", code);

			mBoluc = new BusinessObjectLookUpController(mJob, AccountFactory.GetFactory(), account,
				this.lkupEdit,
				false);
			mBoluc.IsPickRegister = true;

			// An empty code starts the dialog on the no-account option; any other code starts it
			// on the account option.
			rbNoAccount.Checked = code == string.Empty;
			
			rbAccount.Checked = !rbNoAccount.Checked;
		}

		public Account SelectedAccount
		{
			get { return (Account) mBoluc.SelectedValue; }
		}

		public bool FilterByBlank
		{
			get { return rbNoAccount.Checked; }
		}
	}
}
