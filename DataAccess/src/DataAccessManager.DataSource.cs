using System;

namespace TalvoNix.DataAccess
{
	public static partial class DataAccessManager
	{
		/// <summary>Lets go of a control's data source (a DataTable or DataSet the control was given); other sources are left alone.</summary>
		public static void DisposeDataSource(object dataSource)
		{
			IDisposable disposable = dataSource as System.ComponentModel.MarshalByValueComponent;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}
}
