using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	public partial class RegisterController
	{
		/// <summary>
		/// A register of the first factory's objects whose rows hold, as detail levels, the objects of
		/// the other factories that the relations tie to them (relation i ties factory i+1): each
		/// relation has a detail view of its child factory's columns.
		/// </summary>
		public RegisterController(Job job, Control parent, BusinessObjectFactory[] factories, IRelation[] relations, GridControlEx grid)
			: this(job, parent, factories[0], grid)
		{
			for (int i = 0; i < relations.Length && i + 1 < factories.Length; i++)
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
		}

		/// <summary>
		/// The editor a grid column of the column gets: a combo box for a column whose values are
		/// picked from those its factory offers; null (the grid's default) for the others.
		/// </summary>
		public static RepositoryItem GetDefaultEditor(GridControlEx grid, ColumnInfo info)
		{
			if (info != null && info.UsePredefinedValues)
			{
				return new RepositoryItemComboBox();
			}
			return null;
		}
	}
}
