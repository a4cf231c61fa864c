using System;
using System.Collections;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// What a dialog that holds another record dialog (or a header bound to other objects) asks of
	/// the inner controller: show objects without raising BusinessObjectsSet, keep or take back the
	/// inner edits when the outer dialog decides, and ask the outer dialog whether the record is dirty.
	/// </summary>
	public partial class RecordDialogController
	{
		/// <summary>Asked whether the record is dirty beyond the edits made through the controls (e.g. an open inner editor).</summary>
		public delegate bool IsRecordDirtyEventHandler2(BusinessObject[] businessObjects, Guid[] snapshots);

		/// <summary>Raised after the controls were filled with the objects' values.</summary>
		public event EventHandler ControlsUpdated;

		/// <summary>Asked by IsRecordDirty; the record is dirty when one handler says so.</summary>
		public event IsRecordDirtyEventHandler2 IsRecordDirty2;

		private bool IsRecordDirtyForHandlers()
		{
			IsRecordDirtyEventHandler2 handlers = IsRecordDirty2;
			if (handlers == null)
			{
				return false;
			}
			BusinessObject[] businessObjects = (BusinessObject[])mBusinessObjects.ToArray(typeof(BusinessObject));
			// The controller keeps no snapshots of its objects: each has none (Guid.Empty).
			Guid[] snapshots = new Guid[businessObjects.Length];
			foreach (IsRecordDirtyEventHandler2 handler in handlers.GetInvocationList())
			{
				if (handler(businessObjects, snapshots))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Shows the objects and fills the controls; BusinessObjectsSet only when asked.</summary>
		public void SetBusinessObjects(ArrayList businessObjects, bool raiseBusinessObjectsSet)
		{
			SetBusinessObjects(businessObjects, raiseBusinessObjectsSet, true);
		}

		/// <summary>Shows other objects once the shown values are accepted; false when a value was refused.</summary>
		public bool NavigateToBusinessObject(ArrayList businessObjects, bool raiseBusinessObjectsSet)
		{
			if (!ValidateControls())
			{
				return false;
			}
			SetBusinessObjects(businessObjects, raiseBusinessObjectsSet, true);
			return true;
		}

		/// <summary>Fills the controls with the objects' values; without force, a text the user is changing stays.</summary>
		public void UpdateControls(bool force)
		{
			IsUpdatingControls = true;
			foreach (ControlPropertyBinding binding in mBindings)
			{
				binding.UpdateControl(force);
			}
			IsUpdatingControls = false;
			ControlsUpdated?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Keeps the edits; when the dialog is done with the controller, it lets go of its handlers.</summary>
		public void Commit(bool isDone)
		{
			Commit();
			if (isDone)
			{
				HDDispose();
			}
		}

		/// <summary>Takes the edits back; when the dialog is done with the controller, it lets go of its handlers.</summary>
		public void Reset(bool isDone)
		{
			Cancel();
			if (isDone)
			{
				HDDispose();
			}
		}
	}
}
