/*
 * Applies resource-specific rules to the resource factory's actions and carries out copying
 * resources into a resource file. Inside a compare-award dialog every action is hidden and
 * disabled. CopyToResourceFile needs a selection. EditNew in a ResourceRegisterDialog is off on
 * its all grid. Copying stores the selection, lets the user pick a file, then requests work that
 * clones each resource into the file's job.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using TalvoNix.SecurityServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;

using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.ResourceServices.GUI
{
	public class ResourceFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
		/// <summary>
		/// Set by HandleCopyToResourceFile and read by HandleResourceFilePickFinished, so the two
		/// must run in that order.
		/// </summary>
		ArrayList mObjectsToCopy = null;

		public ResourceFactoryActionConsumer(ResourceFactory factory)
			: base(factory)
		{
		}

		public override bool IsActionVisible(Action action, ActionEventArgs e)
		{
			return !IsCompareAwardDialog(e.ParentForm) && base.IsActionVisible(action, e);
		}

		public override bool IsActionEnabled(Action action, ActionEventArgs e)
		{
			bool isEnabled = base.IsActionEnabled(action, e);
			if (isEnabled)
			{
				BusinessObjectActionEventArgs boActionEventArgs = (BusinessObjectActionEventArgs)e;
				ResourceRegisterDialog parentDialog = e.ParentForm as ResourceRegisterDialog;
				if (IsCompareAwardDialog(boActionEventArgs.ParentForm))
				{
					isEnabled = false;
				}
				else if (action.Identifier == "CopyToResourceFile")
				{
					isEnabled = !((BusinessObjectActionEventArgs)e).IsEmptySelection;
				}
				else if (parentDialog != null && action.Identifier == "EditNew")
				{
					// Allowed when there is no view, or when the view is not on the dialog's all
					// grid.
					isEnabled = boActionEventArgs.View == null || !parentDialog.IsAllGrid(boActionEventArgs.View.GridControlEx);
				}
			}
			return isEnabled;
		}

		private void HandleCopyToResourceFile(object sender, BusinessObjectActionEventArgs e)
		{
			mObjectsToCopy = e.SelectedObjects;
			if (mObjectsToCopy != null && mObjectsToCopy.Count > 0)
			{
				HDBaseForm sr = DialogManager.Instance.ShowSelectionRegisterDialog(e.Job, ResourceFileFactory.GetFactory(), false, e.ParentForm);
				// The dialog's result is read right after ShowSelectionRegisterDialog returns.
				this.HandleResourceFilePickFinished(sr, sr.SelectedRows, sr.Cancelled);
			}
		}

		private void HandleResourceFilePickFinished(HDBaseForm register, System.ComponentModel.IEditableObject[] selectedRows, bool cancelled)
		{
			if (!cancelled && register.SelectedRow != null)
			{
				ResourceFile resourceFile = register.SelectedRow as ResourceFile;
				if (resourceFile != null)
				{
					// Names this type and "CopyResources"; the three trailing arguments line up
					// with that method's parameters.
					BusinessObjectFactory.RequestWork(
						new Job[] { resourceFile.JobAttachedTo },
						this.GetType(),
						"CopyResources",
						true,
						false,
						"Copy Resources",
						null,
						mObjectsToCopy, resourceFile.JobAttachedTo, resourceFile);
				}
			}
		}

		private static void CopyResources(ArrayList sourceResources, Job destJob, ResourceFile destFile)
		{
			// The clones are made between BeginBatchOperation and EndBatchOperation on the
			// destination job.
			ResourceFactory.GetFactory().BeginBatchOperation(destJob);

			foreach (Resource sourceResource in sourceResources)
			{
				// Each clone is made in destJob and then attached to destFile.
				Resource resource = (Resource)sourceResource.CloneTo(destJob, false);
				resource.ResourceFile = destFile;
			}

			ResourceFactory.GetFactory().EndBatchOperation(destJob);
		}

		private bool IsCompareAwardDialog(Form parentForm)
		{
			// Checks whether the full type name contains the given name, so no reference to that
			// type is needed.
			return parentForm != null && parentForm.GetType().FullName.IndexOf("TalvoNix.QuoteServices.GUI.CompareAwardDialog") > -1;
		}
	}
}
