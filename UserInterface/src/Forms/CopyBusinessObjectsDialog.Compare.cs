using System;
using TalvoNix.JobServices;

namespace TalvoNix.JobServices.GUI
{
	public partial class CopyBusinessObjectsDialog
	{
		public partial class CopyBusinessObjectsHelper
		{
			/// <summary>Fills the dialog's list again (e.g. after an option changed what is compared or shown).</summary>
			public void RefreshData()
			{
				mControl.Populate();
			}
		}

		/// <summary>The helper of the factory's objects in the dialog.</summary>
		protected CopyBusinessObjectsHelper GetHelper(BusinessObjectFactory factory)
		{
			if (mHelper != null && mHelper.mFactory == factory)
			{
				return mHelper;
			}
			return new CopyBusinessObjectsHelper { mControl = this, mFactory = factory };
		}

		/// <summary>True when the two objects show different texts in the column (the comparison made when a subclass does not make its own).</summary>
		protected bool IsDifferentInternal(BusinessObject firstObject, BusinessObject secondObject, string columnName)
		{
			if (firstObject.Factory.GetColumnInfo(columnName) == null)
			{
				return false;
			}
			return !String.Equals(firstObject.GetColumnValueText(columnName), secondObject.GetColumnValueText(columnName));
		}
	}
}
