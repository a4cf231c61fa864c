/*
 * Picker dialog for filtering by resource type, using a drop-down list in place of a placeholder
 * label. Type names and ids are loaded once into static arrays, ordered by display order and
 * matched by index, so the combo index maps straight to a type id.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using System.Collections.Generic;
using System.Linq;

namespace TalvoNix.ResourceServices.GUI
{
	public class FilterByResourceTypeDialog : FilterByResourceTypeForm
	{
		private ComboBoxEdit cmbEdit;
		private Job mJob;
		private static int[] mResourceTypes;
		private static string[] mResourceNames;

		public FilterByResourceTypeDialog(Job job, int? resourceType)
		{
			mJob = job;

			SuspendLayout();
			cmbEdit = new ComboBoxEdit();
			cmbEdit.Location = labelEdit.Location;
			cmbEdit.Size = labelEdit.Size;
			cmbEdit.TabIndex = labelEdit.TabIndex;
			// Hiding the text editor makes the combo a pick-only list.
			cmbEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
			labelEdit.Visible = false;
			this.pnlForm.Controls.Add(cmbEdit);
			ResumeLayout(false);

			// The static arrays are filled by the first dialog and shared by every later one.
			if (mResourceTypes == null)
			{
				List<ResourceType> types = ResourceFactory.GetFactory().GetResourceTypesList().Cast<ResourceType>().OrderBy(t => t.DisplayOrder).ToList();

				mResourceNames = new string[types.Count];
				mResourceTypes = new int[types.Count];
				for (int i = 0; i < types.Count; i++)
				{
					mResourceNames[i] = types[i].DisplayName;
					mResourceTypes[i] = types[i].Type;
				}
			}

			cmbEdit.Properties.Items.AddRange(mResourceNames); 

			if (resourceType.HasValue)
			{
				// A type that is not in the list leaves nothing selected, and SelectedResourceType
				// then returns null.
				int i = System.Array.IndexOf(mResourceTypes, resourceType);
				if (i >= 0)
				{
					cmbEdit.SelectedIndex = i;
				}
			}
		}

		public int? SelectedResourceType
		{
			get
			{
				if (cmbEdit.SelectedIndex >= 0)
				{
					return mResourceTypes[cmbEdit.SelectedIndex];
				}
				else
				{
					return null;
				}
			}
		}

		public string SelectedResourceTypeCaption
		{
			get
			{
				return cmbEdit.SelectedItem as string;
			}
		}
	}
}
