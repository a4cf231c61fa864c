using System.ComponentModel;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class RegisterController
	{
		/// <summary>Takes back a rule AddBusinessObjectReadOnlyHandler added.</summary>
		public void RemoveBusinessObjectReadOnlyHandler(BusinessObjectReadOnlyEventHandler handler)
		{
			mReadOnlyHandlers -= handler;
		}

		/// <summary>
		/// A cell's editor opens only when its object does not hold the column read-only for the user,
		/// as the register's read-only rules then say.
		/// </summary>
		private void HandleShowingEditor(object sender, CancelEventArgs e)
		{
			BusinessObject bo = View.GetFocusedRow() as BusinessObject;
			ColumnInfo info = (bo == null || View.FocusedColumn == null ? null : bo.Factory.GetColumnInfo(View.FocusedColumn.FieldName));
			bool readOnly = (info == null || bo.IsColumnReadOnly(info.mColumnName, InputSource.User));
			if (info != null && mReadOnlyHandlers != null)
			{
				mReadOnlyHandlers(bo, info, ref readOnly);
			}
			e.Cancel |= readOnly;
		}
	}
}
