/*
 * Picker dialog for filtering by resource: a lookup edit with the resources picker image replaces
 * a placeholder label, its caption can be replaced, and the resource with the given code is
 * preselected. The lookup hides its new button, and SetFilter limits it to quoteable resources.
 */
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices.GUI
{
	public class FilterByResourceDialog : FilterByResourceForm
	{
		private LookUpEdit lkupEdit;
		private BusinessObjectLookUpController mBoluc;
		private Job mJob;

		public FilterByResourceDialog(Job job, string code)
			: this(job, code, null)
		{			
		}

		/// <summary>
		/// A null labelText keeps the form's own caption; a null code leaves the lookup with no
		/// resource preselected.
		/// </summary>
		public FilterByResourceDialog(Job job, string code, string labelText)
		{
			mJob = job;

			//
			// lkupEdit
			//
			this.SuspendLayout();
			this.lkupEdit = new LookUpEditEx();
			this.lkupEdit.Location = this.labelEdit.Location;
			this.lkupEdit.Size = this.labelEdit.Size;
			this.lkupEdit.TabIndex = this.labelEdit.TabIndex;

            Image resourceImage = ImageUtility.GetPickerImage("Resources.svg", true);
            EditorButton resourceButton = lkupEdit.Properties.Buttons[lkupEdit.Properties.Buttons.Count - 1];
            resourceButton.Kind = ButtonPredefines.Glyph;
            resourceButton.ImageLocation = ImageLocation.MiddleLeft;
            resourceButton.Image = resourceImage;

			this.labelEdit.Visible = false;
			this.pnlForm.Controls.Add(this.lkupEdit);

			if (labelText != null) this.label1.Text = labelText;
			
			this.ResumeLayout(false);

			Resource resource = null;

			if (code != null)
			{
				// In a library job the code may match several resources, so the first match is
				// taken; other jobs look up a single resource by code.
				if (job.IsLibraryJob)
				{
					// Library resources can have same code. There's no problem in this case
					var
						resources = ResourceFactory.GetFactory().GetBusinessObjects(job, "Code", code);
					if (resources.Count > 0)
					{
						resource = (Resource) resources[0];
					}
				}
				else
				{
					resource = (Resource) ResourceFactory.GetFactory().GetBusinessObject(job, "Code", code);
				}
			}

			mBoluc = new BusinessObjectLookUpController(mJob, ResourceFactory.GetFactory(), resource,
				this.lkupEdit,
				false);
			mBoluc.IsPickRegister = true;
			mBoluc.CanDisplayNewButton = false;
		}


		public void SetFilter(Filter filter)
		{
			// Applies the resource factory's quoteable filter to the lookup, with no sort.
			mBoluc.SetFilterAndSort(ResourceFactory.GetFactory().QuoteableFilter, null);
		}

		public Resource SelectedResource
		{
			get { return (Resource) mBoluc.SelectedValue; }
		}
	}
}
