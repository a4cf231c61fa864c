using System.Linq;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UserInterface
{
	public partial class DecimalPrecisionController
	{
		/// <summary>Forgets the grid columns added (e.g. before the columns of a grid are made again).</summary>
		public void RemoveAllGridColumns()
		{
			foreach (object column in mColumns.Keys.OfType<DevExpress.XtraGrid.Columns.GridColumn>().ToList())
			{
				mColumns.Remove(column);
			}
		}
	}
}
