using System.Collections.Generic;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Remembers the edits made through a dialog (column changes, objects made) so that cancelling
	/// the dialog takes them back, last first, together with the edits of its child controllers.
	/// </summary>
	public partial class UndoController
	{
		private readonly List<System.Action> mUndoSteps = new List<System.Action>();
		private readonly List<UndoController> mChildren = new List<UndoController>();

		/// <summary>
		/// Cancelling takes back the edits made in the register too (e.g. the details of a record).
		/// </summary>
		public void AddChildController(RegisterController childController)
		{
			if (!mChildren.Contains(childController.UndoController))
			{
				mChildren.Add(childController.UndoController);
			}
		}

		/// <summary>Cancelling takes back the edits made in the inner record dialog (e.g. a header bound to other objects) too.</summary>
		public void AddChildController(RecordDialogController childController)
		{
			if (!mChildren.Contains(childController.UndoController))
			{
				mChildren.Add(childController.UndoController);
			}
		}

		internal void RecordColumnChange(BusinessObject businessObject, string columnName, object oldValue)
		{
			mUndoSteps.Add(() =>
			{
				if (!businessObject.IsDeleted)
				{
					businessObject.SetColumnValue(columnName, oldValue, -1, true, false);
				}
			});
		}

		internal void RecordCreated(BusinessObject businessObject)
		{
			mUndoSteps.Add(() =>
			{
				if (!businessObject.IsDeleted)
				{
					businessObject.Delete(this, true);
				}
			});
		}

		/// <summary>Takes back every remembered edit, the children's first.</summary>
		public void UndoAll()
		{
			for (int i = mChildren.Count - 1; i >= 0; i--)
			{
				mChildren[i].UndoAll();
			}
			for (int i = mUndoSteps.Count - 1; i >= 0; i--)
			{
				mUndoSteps[i]();
			}
			mUndoSteps.Clear();
			mPushedRequests.Clear();
		}

		/// <summary>Keeps the edits: nothing is left to take back.</summary>
		public void Clear()
		{
			foreach (UndoController child in mChildren)
			{
				child.Clear();
			}
			mUndoSteps.Clear();
			mPushedRequests.Clear();
		}
	}
}
