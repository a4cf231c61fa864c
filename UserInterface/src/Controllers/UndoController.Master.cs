namespace TalvoNix.UserInterface
{
	/// <summary>
	/// An undo controller over a register's edits (the master of a dialog that edits in a register):
	/// it tells whether there is anything to take back, takes it all back, or keeps it.
	/// </summary>
	public partial class UndoController
	{
		public UndoController()
		{
		}

		/// <summary>An undo controller over the edits made in the register (its UndoController's steps are this one's).</summary>
		public UndoController(RegisterController masterController)
		{
			AddChildController(masterController);
		}

		/// <summary>True when there is an edit to take back, here or in a child controller.</summary>
		public bool HasUndo
		{
			get { return mUndoSteps.Count > 0 || mChildren.Exists(child => child.HasUndo); }
		}

		/// <summary>Takes back every remembered edit.</summary>
		public void Undo()
		{
			UndoAll();
		}

		/// <summary>Keeps the edits: nothing is left to take back.</summary>
		public void ClearUndo()
		{
			Clear();
		}
	}
}
