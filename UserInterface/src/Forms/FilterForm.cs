using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Edits a Filter: one row per condition, a column out of the given properties and the value
	/// it must equal. The value choices of a column come from GetColumnValueChoices when someone
	/// handles it; allowTypedValues lets values be typed where no choices are given.
	/// </summary>
	public class FilterForm : HDForm
	{
		public delegate object[] GetColumnValueChoicesHandler(string columnName);

		public event GetColumnValueChoicesHandler GetColumnValueChoices;

		private readonly PropertyDescriptorCollection mFilterColumns;
		private readonly bool mAllowTypedValues;
		private readonly DataGridView mGrid;
		private readonly DataGridViewComboBoxColumn mColumnColumn;

		public FilterForm(Filter filter, PropertyDescriptorCollection filterColumns, bool allowTypedValues)
		{
			mFilterColumns = filterColumns;
			mAllowTypedValues = allowTypedValues;
			Text = "Filter";
			ClientSize = new Size(520, 300);
			StartPosition = FormStartPosition.CenterParent;

			mGrid = new DataGridView();
			mGrid.Name = "gridConditions";
			mGrid.Dock = DockStyle.Fill;
			mGrid.AllowUserToAddRows = true;
			mGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			mColumnColumn = new DataGridViewComboBoxColumn();
			mColumnColumn.HeaderText = "Column";
			mColumnColumn.DisplayMember = "Value";
			mColumnColumn.ValueMember = "Key";
			foreach (PropertyDescriptor property in filterColumns)
			{
				mColumnColumn.Items.Add(new System.Collections.Generic.KeyValuePair<string, string>(property.Name, property.DisplayName));
			}
			mGrid.Columns.Add(mColumnColumn);
			DataGridViewTextBoxColumn valueColumn = new DataGridViewTextBoxColumn();
			valueColumn.HeaderText = "Equals";
			mGrid.Columns.Add(valueColumn);
			mGrid.CellValueChanged += HandleCellValueChanged;
			mGrid.DataError += (s, e) => e.ThrowException = false;

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 34;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(mGrid);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;

			if (filter != null)
			{
				foreach (Condition condition in filter.Conditions)
				{
					if (filterColumns.Find(condition.FieldName, false) != null)
					{
						int row = mGrid.Rows.Add(condition.FieldName, condition.FilterValue);
						mGrid.Rows[row].Cells[1].Value = condition.FilterValue;
					}
				}
			}
		}

		/// <summary>The conditions of the rows that name a column, in their order.</summary>
		public Filter GetFilter()
		{
			mGrid.EndEdit();
			Filter filter = new Filter();
			foreach (DataGridViewRow row in mGrid.Rows)
			{
				string columnName = row.IsNewRow ? null : row.Cells[0].Value as string;
				if (!string.IsNullOrEmpty(columnName))
				{
					filter.AddCondition(columnName, Condition.OperatorType.EqualTo, row.Cells[1].Value);
				}
			}
			return filter;
		}

		/// <summary>A chosen column offers its value choices in the row's value cell.</summary>
		private void HandleCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex != 0 || e.RowIndex < 0 || GetColumnValueChoices == null)
			{
				return;
			}
			string columnName = mGrid.Rows[e.RowIndex].Cells[0].Value as string;
			object[] choices = (columnName == null ? null : GetColumnValueChoices(columnName));
			if (choices == null || (choices.Length == 0 && mAllowTypedValues))
			{
				mGrid.Rows[e.RowIndex].Cells[1] = new DataGridViewTextBoxCell();
				return;
			}
			DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
			cell.Items.AddRange(choices);
			mGrid.Rows[e.RowIndex].Cells[1] = cell;
		}
	}
}
