using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>Gives a record dialog the records its Previous and Next step through.</summary>
	public interface INavigator
	{
		ArrayList GetNavigationList();
	}

	/// <summary>Steps through the rows a register shows whose record dialog is of the given type.</summary>
	public class GridNavigator : INavigator
	{
		private readonly RegisterController mController;
		private readonly Type mRecordDialogType;

		public GridNavigator(RegisterController controller, Type recordDialogType)
		{
			mController = controller;
			mRecordDialogType = recordDialogType;
		}

		public ArrayList GetNavigationList()
		{
			return new ArrayList(mController.GetShownBusinessObjects().OfType<BusinessObject>().Where(bo => bo.GetRecordDialogType() == mRecordDialogType).ToList());
		}
	}

	public sealed partial class DialogManager
	{
		/// <summary>
		/// The controller of a record dialog: the object's own kind (GetRecordDialogControllerType) with
		/// the arguments given after the standard ones, or the plain one.
		/// </summary>
		private static RecordDialogController CreateRecordDialogController(Job job, Form dialog, BusinessObject first, Type dialogType, object[] arguments)
		{
			Type controllerType = first.GetRecordDialogControllerType();
			if (controllerType == null)
			{
				return new RecordDialogController(job, dialog, first.Factory, dialogType);
			}
			object[] standard = new object[] { job, dialog, first.Factory, dialogType };
			return (RecordDialogController)Activator.CreateInstance(controllerType, standard.Concat(arguments ?? new object[0]).ToArray());
		}

		/// <summary>
		/// Shows the record dialog of the given type for the objects (the navigator gives the records
		/// Previous and Next step through), its controller made with the parameter after the standard
		/// arguments (null: the object's own arguments). isNew: Cancel deletes the objects
		/// (isSelectionMode: opened from a register that picks objects; shown the same way). An error
		/// is shown, or thrown with re_throw_exception. Gives the closed dialog; null when none was shown.
		/// </summary>
		public object ShowRecordDialog(Job job, Type dialogType, ArrayList businessObjects, INavigator navigator, bool isNew, bool isSelectionMode, bool re_throw_exception, object parameter)
		{
			try
			{
				BusinessObject first = (businessObjects == null || businessObjects.Count == 0 ? null : businessObjects[0] as BusinessObject);
				if (first == null || dialogType == null)
				{
					return null;
				}
				using (Form dialog = (Form)Activator.CreateInstance(dialogType))
				{
					RecordDialogController controller = CreateRecordDialogController(job, dialog, first, dialogType,
						(parameter == null ? first.GetRecordDialogControllerArguments() : new object[] { parameter }));
					controller.NavigationList = (navigator == null ? null : navigator.GetNavigationList());
					controller.SetBusinessObjects(businessObjects);
					if (dialog.ShowDialog(Form.ActiveForm) != DialogResult.OK && isNew)
					{
						foreach (BusinessObject created in businessObjects)
						{
							if (!created.IsDeleted)
							{
								created.Delete(this, true);
							}
						}
					}
					return dialog;
				}
			}
			catch (Exception ex) when (!re_throw_exception)
			{
				ErrorHandler.Instance.HandleException(ex);
				return null;
			}
		}
	}
}
