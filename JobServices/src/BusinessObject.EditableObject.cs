using System.ComponentModel;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Business objects are handed on as IEditableObject by the selection registers
	/// (SelectionRegister.SelectedRows). Their edits go through BeginEdit/EndEdit, which data
	/// binding does not drive: the interface's own calls change nothing.
	/// </summary>
	public partial class BusinessObject : IEditableObject
	{
		void IEditableObject.BeginEdit()
		{
		}

		void IEditableObject.EndEdit()
		{
		}

		void IEditableObject.CancelEdit()
		{
		}
	}
}
