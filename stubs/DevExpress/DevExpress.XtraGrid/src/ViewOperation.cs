// Stand-in for DevExpress WinForms (DevExpress.XtraGrid): the view-registered event of a grid, written from its callers.
using System;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
	public class ViewOperationEventArgs : EventArgs
	{
		public ViewOperationEventArgs(BaseView view)
		{
			View = view;
		}

		public BaseView View { get; private set; }
	}

	public delegate void ViewOperationEventHandler(object sender, ViewOperationEventArgs e);
}
