/*
 * Sets up grid columns and carries their order and width through a StateStorage. Save and restore
 * key each column as the id, a colon and its DataPropertyName, so columns bound to one property
 * share an entry. Both work only on the storage's memory, so call Load before RestoreState and
 * Save after SaveState.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace TalvoNix.ServiceProviders.Common.Controls
{
    public class GridHelper
    {
        public static DataGridViewColumn SetColumnAttributes(DataGridViewColumn col,
            int displayIndex, string displayText,
            string propertyName, bool readOnly, int width, string fmt,
            DataGridViewContentAlignment alignment)
        {
            col.Resizable = DataGridViewTriState.True;
            col.DisplayIndex = displayIndex;
            col.HeaderText = displayText;
            col.ReadOnly = readOnly;
            col.DataPropertyName = propertyName;
            col.Width = width;
            col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // A null format leaves the template's existing format in place.
            if (fmt != null) col.CellTemplate.Style.Format = fmt;
            col.CellTemplate.Style.Alignment = alignment;
            // The values given here are kept in the column's Tag under the keys width and
            // displayIndex.
            Dictionary<string, object> tags = new Dictionary<string, object>();
            tags.Add("width", width);
            tags.Add("displayIndex", displayIndex);
            col.Tag = tags;
            return col;
        }
        public static void SaveState(StateStorage state, string id, IList<DataGridViewColumn> cols)
        {
            for (int i = 0; i < cols.Count; i++)
            {
                DataGridViewColumn col = cols[i];
                // With id orders and property Amount, the stored names become
                // orders:Amount.DisplayIndex and orders:Amount.Width.
                state.SaveObjectProperty(id + ":" + col.DataPropertyName, col, "DisplayIndex");
                state.SaveObjectProperty(id + ":" + col.DataPropertyName, col, "Width");
            }
        }
        public static void RestoreState(StateStorage state, string id, IList<DataGridViewColumn> cols)
        {
            for (int i = 0; i < cols.Count; i++)
            {
                // Errors are swallowed per column, so one failing column does not stop the others.
                try
                {
                    DataGridViewColumn col = cols[i];
                    state.RestoreObjectProperty(id + ":" + col.DataPropertyName, col, "DisplayIndex");
                    state.RestoreObjectProperty(id + ":" + col.DataPropertyName, col, "Width");
                }
                catch
                {
                }
            }
        }
    }
}
