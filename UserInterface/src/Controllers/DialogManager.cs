using System;
using System.Collections;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Opens the dialogs the business objects and factories name: a record dialog for objects
	/// (BusinessObject.GetRecordDialogType), a register dialog for a factory's objects
	/// (GetRegisterDialogType, a StandardRegisterDialog when it names none, a SelectionRegister to pick from).
	/// </summary>
	public sealed partial class DialogManager
	{
		private static readonly DialogManager mInstance = new DialogManager();

		private DialogManager()
		{
		}

		/// <summary>The one instance, for the callers that reach the dialogs through it.</summary>
		public static DialogManager Instance
		{
			get { return mInstance; }
		}

		/// <summary>
		/// Shows the register of the factory's objects in the job (those the filter, as the factory
		/// modifies it, lets through) for the user to pick from: the register the factory names (a
		/// SelectionRegister when it names none) in selection mode; the register tells what was picked.
		/// </summary>
		public HDBaseForm ShowSelectionRegisterDialog(Job job, BusinessObjectFactory factory, bool multiSelect, IWin32Window owner, Filter filter = null)
		{
			Type dialogType = factory.GetRegisterDialogType() ?? (factory is JobFactory ? typeof(JobRegisterDialog) : typeof(SelectionRegister));
			HDBaseForm register = (HDBaseForm)NewRegisterDialog(job, factory, dialogType);
			register.ActivateSelectionMode(multiSelect, factory.ModifySelectionRegisterFilter(job, filter ?? new Filter()));
			register.ShowDialog(owner);
			return register;
		}

		/// <summary>
		/// The record dialog of the objects, its controller holding them; null when they name no
		/// dialog. navigationList gives the records Previous and Next step through.
		/// </summary>
		public static Form CreateRecordDialog(Job job, ArrayList businessObjects, ArrayList navigationList)
		{
			BusinessObject first = (businessObjects == null || businessObjects.Count == 0 ? null : businessObjects[0] as BusinessObject);
			Type dialogType = (first == null ? null : first.GetRecordDialogType());
			if (dialogType == null)
			{
				return null;
			}
			Form dialog = (Form)Activator.CreateInstance(dialogType);
			RecordDialogController controller = CreateRecordDialogController(job, dialog, first, dialogType, first.GetRecordDialogControllerArguments());
			controller.NavigationList = navigationList;
			controller.SetBusinessObjects(businessObjects);
			return dialog;
		}

		/// <summary>Shows the record dialog of the objects; OK keeps the edits, Cancel takes them back.</summary>
		public static DialogResult ShowRecordDialog(Job job, ArrayList businessObjects, IWin32Window owner, ArrayList navigationList)
		{
			Form dialog = CreateRecordDialog(job, businessObjects, navigationList);
			if (dialog == null)
			{
				return DialogResult.None;
			}
			using (dialog)
			{
				return dialog.ShowDialog(owner);
			}
		}

		/// <summary>The dialog of the given type (an IRegisterDialog) initialised for the factory's objects of the job.</summary>
		public static Form CreateRegisterDialog(Job job, BusinessObjectFactory factory, Type dialogType)
		{
			Form dialog = NewRegisterDialog(job, factory, dialogType);
			RegisterOpenDialog(job, factory, dialog);
			return dialog;
		}

		/// <summary>The dialog of the given type initialised for the factory's objects of the job, not yet the job's open register of them.</summary>
		private static Form NewRegisterDialog(Job job, BusinessObjectFactory factory, Type dialogType)
		{
			Form dialog = (Form)Activator.CreateInstance(dialogType ?? typeof(StandardRegisterDialog));
			InitRegisterDialog(dialog, job, factory);
			if (String.IsNullOrEmpty(dialog.Text))
			{
				// A register whose window gives itself no title: its objects in words and the job.
				dialog.Text = factory.HumanReadableName + " - " + job.Code;
			}
			return dialog;
		}
	}
}
