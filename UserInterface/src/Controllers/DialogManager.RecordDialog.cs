using System;
using System.Collections;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public sealed partial class DialogManager
	{
		/// <summary>
		/// Shows the record dialog of the objects and gives the closed dialog (its DialogResult tells
		/// how it closed); null when the objects name no dialog. isNew tells the dialog the objects
		/// were just made, so Cancel deletes them. An error is shown to the user, or thrown to the
		/// caller with re_throw_exception.
		/// </summary>
		public object ShowRecordDialog(Job job, ArrayList businessObjects, ArrayList navigationList, bool isNew, bool re_throw_exception)
		{
			try
			{
				Form dialog = CreateRecordDialog(job, businessObjects, navigationList);
				if (dialog == null)
				{
					return null;
				}
				using (dialog)
				{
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
				}
				return dialog;
			}
			catch (Exception ex) when (!re_throw_exception)
			{
				ErrorHandler.Instance.HandleException(ex);
				return null;
			}
		}
	}
}
