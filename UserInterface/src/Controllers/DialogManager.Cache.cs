using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Modeless dialogs kept one per job and dialog type while they are open, and the program's main
	/// (MDI) window.
	/// </summary>
	public sealed partial class DialogManager
	{
		private readonly Dictionary<Tuple<Job, Type>, Form> mCachedDialogs = new Dictionary<Tuple<Job, Type>, Form>();

		/// <summary>The program's main window (the MDI container): the active one, else the first open; null when none is open.</summary>
		public Form ActiveMdiParent
		{
			get
			{
				Form active = Form.ActiveForm;
				if (active != null && active.IsMdiContainer)
				{
					return active;
				}
				if (active != null && active.MdiParent != null)
				{
					return active.MdiParent;
				}
				return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.IsMdiContainer);
			}
		}

		/// <summary>Repaints the main window (e.g. after a modal dialog closed over it).</summary>
		public void RefreshMainMdiWindow()
		{
			Form mainWindow = ActiveMdiParent;
			if (mainWindow != null)
			{
				mainWindow.Refresh();
			}
		}

		/// <summary>The open dialog of that type for the job; null when none is open.</summary>
		public Form GetCachedDialog(Job job, Type dialogType)
		{
			Form dialog;
			lock (mCachedDialogs)
			{
				if (!mCachedDialogs.TryGetValue(Tuple.Create(job, dialogType), out dialog))
				{
					return null;
				}
			}
			return (dialog.IsDisposed ? null : dialog);
		}

		/// <summary>
		/// Brings the open dialog of that type for the job to the front; when none is open, makes one
		/// (its Init method is given initArgs), keeps it until it closes, and shows it modeless.
		/// </summary>
		public Form ShowFormAndCache(Job job, Type dialogType, params object[] initArgs)
		{
			Form dialog = GetCachedDialog(job, dialogType);
			if (dialog != null)
			{
				dialog.Activate();
				return dialog;
			}

			dialog = (Form)Activator.CreateInstance(dialogType);
			MethodInfo init = dialogType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == "Init" && m.GetParameters().Length == (initArgs == null ? 0 : initArgs.Length));
			if (init != null)
			{
				init.Invoke(dialog, initArgs);
			}
			Tuple<Job, Type> key = Tuple.Create(job, dialogType);
			lock (mCachedDialogs)
			{
				mCachedDialogs[key] = dialog;
			}
			dialog.FormClosed += (sender, e) =>
			{
				lock (mCachedDialogs)
				{
					Form cached;
					if (mCachedDialogs.TryGetValue(key, out cached) && cached == sender)
					{
						mCachedDialogs.Remove(key);
					}
				}
			};
			dialog.Show(ActiveMdiParent);
			return dialog;
		}
	}
}
