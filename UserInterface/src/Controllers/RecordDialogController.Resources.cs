using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class RecordDialogController
	{
		private static readonly List<RecordDialogController> mOpenControllers = new List<RecordDialogController>();

		/// <summary>The objects the dialog shows.</summary>
		protected ArrayList mObjects
		{
			get { return mBusinessObjects; }
		}

		/// <summary>True while Previous or Next brings the dialog another object.</summary>
		protected bool IsHandlingNavigation { get; private set; }

		/// <summary>Re-raises an input status change on the GUI thread.</summary>
		protected InputStatusChangedEventHandler mInputStatusChangedEventHandler
		{
			get { return HandleInputStatusChanged; }
		}

		private void TrackDialog(Control parent)
		{
			lock (mOpenControllers)
			{
				mOpenControllers.Add(this);
			}
			parent.Disposed += (s, e) =>
			{
				lock (mOpenControllers)
				{
					mOpenControllers.Remove(this);
				}
			};
		}

		/// <summary>The controller of the choices of the look-up bound to the column; null when none is bound to it.</summary>
		public BusinessObjectLookUpController GetLookUpController(string columnName)
		{
			LookUpEditPropertyBinding binding = mBindings.OfType<LookUpEditPropertyBinding>().FirstOrDefault(b => b.Info.mColumnName == columnName);
			return (binding == null ? null : GetLookUpController((DevExpress.XtraEditors.LookUpEdit)binding.Control));
		}

		/// <summary>The shown record dialog that shows one of the objects; null when none does.</summary>
		public static Form GetVisibleDialog(ArrayList businessObjects)
		{
			lock (mOpenControllers)
			{
				RecordDialogController controller = mOpenControllers.FirstOrDefault(c => c.mParent != null && c.mParent.Visible
					&& c.mBusinessObjects.Cast<object>().Any(bo => businessObjects.Contains(bo)));
				return (controller == null ? null : controller.mParent as Form ?? controller.mParent.FindForm());
			}
		}
	}

	public partial class InputStatusEventArgs
	{
		private HashSet<System.Guid> mUIDs = new HashSet<System.Guid>();

		/// <summary>A change of the input of the column of the objects (by UID).</summary>
		public InputStatusEventArgs(Control control, bool enabled, IEnumerable<System.Guid> businessObjectUIDs)
			: this(control, enabled)
		{
			mUIDs = new HashSet<System.Guid>(businessObjectUIDs);
		}

		/// <summary>The name of the control whose input changed.</summary>
		public string ControlName
		{
			get { return (Control == null ? null : Control.Name); }
		}

		/// <summary>True when the input that changed is of one of the objects.</summary>
		public bool ContainsAnyOf(ArrayList businessObjects)
		{
			return businessObjects.OfType<BusinessObject>().Any(bo => mUIDs.Contains(bo.UID));
		}
	}
}
