/*
 * Picker dialog for filtering by resource assembly: a lookup edit takes the place, size and tab
 * order of a placeholder label, shows the assemblies picker image on its last button, and starts
 * on the assembly with the given code. SelectedAssembly returns whatever the lookup holds when the
 * dialog closes.
 */
using System.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using DevExpress.XtraEditors;

namespace TalvoNix.ResourceServices.GUI
{
	public class FilterByAssemblyDialog : FilterByAssemblyForm
	{
        DevExpress.XtraEditors.LookUpEdit lkupEdit;
		private BusinessObjectLookUpController mBoluc;
		private Job mJob;

		public FilterByAssemblyDialog(Job job, string code)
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

            Image assemblyImage = ImageUtility.GetPickerImage("ResourceAssemblies.svg", true);
            // The last editor button is turned into a glyph button that carries the picker image
            // on its left side.
            EditorButton assemblyButton = lkupEdit.Properties.Buttons[lkupEdit.Properties.Buttons.Count - 1];
            assemblyButton.Kind = ButtonPredefines.Glyph;
            assemblyButton.ImageLocation = ImageLocation.MiddleLeft;
            assemblyButton.Image = assemblyImage;

            this.labelEdit.Visible = false;
            pnlForm.Controls.Add(lkupEdit);
            this.ResumeLayout(false);

            ResourceAssembly resourceAssembly = ResourceAssemblyFactory.GetFactory().GetResourceAssembly(mJob, code);
			mBoluc = new BusinessObjectLookUpController(mJob, ResourceAssemblyFactory.GetFactory(), resourceAssembly, 
				this.lkupEdit, 
				false);
			mBoluc.IsPickRegister = true;
		}

		public ResourceAssembly SelectedAssembly
		{
			get
			{
				return (ResourceAssembly) mBoluc.SelectedValue;
			}
		}
	}
}
