/*
 * Pairs a DataTable with a row index; each row node of the editor's tree stores one in its Tag so
 * the form can show that row and write edits back.
 */
using System.Data;

namespace Talvonix.XMLConfigEditor
{
    public class TagFieldHelper
    {
        private DataTable mTable;
        private int mRowIndex;

        public TagFieldHelper( DataTable table, int rowIndex )
        {
            mTable = table;
            mRowIndex = rowIndex;
        }

        public DataTable Table
        {
            get
            {
                return mTable;
            }
        }
        public int RowIndex
        {
            get
            {
                return mRowIndex;
            }
        }
    }
}
