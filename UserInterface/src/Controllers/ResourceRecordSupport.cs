using System.Drawing;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;

namespace TalvoNix.UserInterface
{
	public partial class BusinessObjectLookUpController
	{
		/// <summary>The look-up edit the controller fills; null for a grid column's look-up.</summary>
		public LookUpEdit LookUp
		{
			get { return mLookUpEdit; }
		}
	}

	public partial class TreeListEx
	{
		/// <summary>Gives the named columns (those the user may rename) the captions the user chose under the key.</summary>
		public void InitCustomCaptions(string layoutKey, string[] customizableColumnNames)
		{
			foreach (string[] entry in ReadEntries(layoutKey + ".captions").Where(e => customizableColumnNames.Contains(e[0])))
			{
				TreeListColumn column = Columns[entry[0]];
				if (column != null && entry.Length > 1 && entry[1].Length > 0)
				{
					column.Caption = entry[1];
				}
			}
		}
	}
}
