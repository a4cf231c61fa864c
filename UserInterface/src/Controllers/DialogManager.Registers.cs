using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;

namespace TalvoNix.UserInterface
{
	/// <summary>The open register dialogs: one per job and factory.</summary>
	public sealed partial class DialogManager
	{
		private static readonly Dictionary<string, Form> mOpenRegisterDialogs = new Dictionary<string, Form>();

		private static string GetRegisterKey(Job job, BusinessObjectFactory factory)
		{
			return job.UID.ToString() + "|" + factory.TableName;
		}

		private static void RegisterOpenDialog(Job job, BusinessObjectFactory factory, Form dialog)
		{
			if (job == null || factory == null)
			{
				return;
			}
			string key = GetRegisterKey(job, factory);
			lock (mOpenRegisterDialogs)
			{
				mOpenRegisterDialogs[key] = dialog;
			}
			dialog.FormClosed += (s, e) =>
			{
				lock (mOpenRegisterDialogs)
				{
					Form registered;
					if (mOpenRegisterDialogs.TryGetValue(key, out registered) && registered == dialog)
					{
						mOpenRegisterDialogs.Remove(key);
					}
				}
			};
		}

		/// <summary>
		/// Initialises the register for the factory's objects of the job: an IRegisterDialog with the
		/// job and factory, a register of one factory (e.g. actual resources) through its Init(Job).
		/// </summary>
		private static void InitRegisterDialog(Form dialog, Job job, BusinessObjectFactory factory)
		{
			IRegisterDialog registerDialog = dialog as IRegisterDialog;
			if (registerDialog != null)
			{
				registerDialog.Init(job, factory);
				return;
			}
			System.Reflection.MethodInfo init = dialog.GetType().GetMethod("Init", new Type[] { typeof(Job) });
			if (init == null)
			{
				throw new ArgumentException(dialog.GetType().FullName);
			}
			init.Invoke(dialog, new object[] { job });
		}

		/// <summary>The open register dialog of the factory's objects of the job; null when none is open.</summary>
		public Form GetRegisterDialog(Job job, BusinessObjectFactory factory)
		{
			if (job == null || factory == null)
			{
				return null;
			}
			lock (mOpenRegisterDialogs)
			{
				Form dialog;
				return (mOpenRegisterDialogs.TryGetValue(GetRegisterKey(job, factory), out dialog) && !dialog.IsDisposed ? dialog : null);
			}
		}

		/// <summary>
		/// Shows the register dialog of the factory's objects of the job (the open one is brought
		/// to the front); it opens beside the main window's other windows when there is one.
		/// </summary>
		public Form ShowRegisterDialog(Job job, BusinessObjectFactory factory)
		{
			if (job == null || factory == null)
			{
				return null;
			}
			Form dialog = GetRegisterDialog(job, factory);
			if (dialog == null)
			{
				dialog = CreateRegisterDialog(job, factory, factory.GetRegisterDialogType());
				Form mainForm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.IsMdiContainer);
				if (mainForm != null)
				{
					dialog.MdiParent = mainForm;
				}
				dialog.Show();
			}
			else
			{
				dialog.Activate();
			}
			return dialog;
		}
	}
}
