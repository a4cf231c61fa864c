using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class RegisterController
	{
		/// <summary>
		/// A register of the first factory's objects whose filter column holds the filter value, the other
		/// factories' objects being their details (tied by the relations when given, as in the relations
		/// form). Without a filter value the register shows none of the objects, or all of them when
		/// isAllShownWithoutFilterValue.
		/// </summary>
		public RegisterController(Job job, Control parent, BusinessObjectFactory[] factories, IRelation[] relations, GridControlEx grid,
			ArrayList recordBusinessObjects, bool isReadOnly, string filterColumnName, object filterValue, bool isAllShownWithoutFilterValue)
			: this(job, parent, factories, grid, recordBusinessObjects, isReadOnly, filterColumnName, filterValue)
		{
			for (int i = 0; relations != null && i < relations.Length && i + 1 < factories.Length; i++)
			{
				GridViewEx detailView = new GridViewEx();
				foreach (ColumnInfo info in factories[i + 1].ReadableColumns)
				{
					GridColumn column = detailView.Columns.AddField(info.mColumnName);
					column.Caption = info.mCaption;
					RepositoryItem editor = GetDefaultEditor(grid, info);
					if (editor != null)
					{
						column.ColumnEdit = editor;
					}
				}
				grid.Views.Add(detailView);
			}
			if (isAllShownWithoutFilterValue && filterValue == null)
			{
				SetDefaultFilter(null, null);
			}
		}
	}
}
