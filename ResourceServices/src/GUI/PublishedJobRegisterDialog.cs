/*
 * Shows published jobs in a master-detail grid, with each job's actual resource assignments as
 * detail rows joined by job code. Init stores the job and factory, builds the join, and creates
 * the register controller over both factories. It then handles detail views as they load, and also
 * sets up detail view 0 at once. On each detail view, the default assignment columns are hidden.
 * Columns are then added for the actual resource columns that match custom assignment properties,
 * formatted in the job's display currency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices.GUI
{
	public class PublishedJobRegisterDialog : StandardRegisterDialog, ICustomRegisterDialog
	{
		public PublishedJobRegisterDialog()
		{

		}

        public override void Init(Job job, BusinessObjectFactory factory)
        {
            mJob = job;
            mFactory = factory;

            // Joins PublishedJobs.Code as parent to PublishedJobActualResourceAssignments.JobCode
            // as child. The relation name is built from both factories and the "JobCode" key.
            BusinessObjectRelation relation = new BusinessObjectRelation(
                BusinessObjectFactory.BuildDataRelationName(PublishedJobFactory.GetFactory(), PublishedJobActualResourceAssignmentFactory.GetFactory(), "JobCode"),
                "PublishedJobs", "Code",
                "PublishedJobActualResourceAssignments", "JobCode");

            mRegisterController = new RegisterController(mJob, this, new BusinessObjectFactory[] { PublishedJobFactory.GetFactory(), PublishedJobActualResourceAssignmentFactory.GetFactory() }, new IRelation[] { relation }, gridControl);
            // Later detail views are set up through this event, and the next line applies the same
            // setup straight away to detail view 0.
            base.gridControl.ViewLoaded += HandleGridViewLoaded;
            HandleGridViewLoaded(base.gridControl.GetDetailView(0));
        }

        public override void ActivateSelectionMode(bool allowMultiSelect, Filter filter)
        {
            base.ActivateSelectionMode(allowMultiSelect, filter);
        }

        public override void HDDispose()
        {
            base.HDDispose();
        }

        /// <summary>
        /// Fires when a grid view has been loaded; replaces the default detail columns
        /// with the custom actual resource columns.
        /// </summary>
        /// <param name="gridView"></param>
        private void HandleGridViewLoaded(GridViewEx gridView)
        {
            // Only detail views get their columns rebuilt, so the master published-job view keeps
            // its default columns.
            if (!gridView.IsDetailView)
            {
                return;
            }

            PublishedJobActualResourceAssignmentFactory factory = PublishedJobActualResourceAssignmentFactory.GetFactory();
            // Remove all the default columns
            foreach (ColumnInfo info in factory.ReadableColumns)
            {
                // Special case for the EmployeeRoleUID - because it's not custom - it must be handled differently
                if (info.mColumnName != "EmployeeRoleUID")
                {
                    // Columns are hidden, not removed. EmployeeRoleUID is the one column left as
                    // it was.
                    gridView.HideColumn(info.mColumnName);
                }
            }

            Currency displayCurrency;
            HashSet<string> customPropertyNames;
            ActualResourceFactory resultsFactory = ActualResourceFactory.GetFactory();
            displayCurrency = CurrencyFactory.GetFactory().GetDisplayCurrency(mJob, true);
            // The names of the assignment factory's custom properties, kept in a set so each
            // column check below is a single lookup.
            customPropertyNames = new HashSet<string>(factory.PropertyDescriptors.OfType<CustomPropertyDescriptor>().Select(x => x.Name));
            // Now build up all the columns manually
            foreach (ColumnInfo info in resultsFactory.ReadableColumns)
            {
                // Only actual resource columns whose name is also a custom assignment property are
                // shown. For example, if the actual resource columns are A and B and only B is a
                // custom property, only B is added or updated.
                if (customPropertyNames.Contains(info.mColumnName))
                {
                    AddColumnIfMissing(gridView, info, RegisterController.GetDefaultEditor(gridControl, info), displayCurrency);
                }
            }
            // Header height is recalculated after captions may have changed or columns been added.
            gridView.RefreshColumnHeaderHeight();
        }

        /// <summary>
        /// Adds the column to the view if it is missing, otherwise updates its caption and editor.
        /// </summary>
        private GridColumn AddColumnIfMissing(GridViewEx view, ColumnInfo info, DevExpress.XtraEditors.Repository.RepositoryItem editor, Currency currency)
        {
            GridColumn resultColumn = view.Columns.ColumnByFieldName(info.mColumnName);
            // A new column is added and sized to its content. A column that already exists, such
            // as one hidden above, is reused, so repeated view loads do not add duplicates.
            if (resultColumn == null)
            {
                resultColumn = gridControl.AddColumn(view, info.mColumnName, info.mCaption, editor);
                resultColumn.BestFit();
            }
            else
            {
                resultColumn.Caption = info.mCaption;
                resultColumn.ColumnEdit = editor;
            }
            // Format the column.
            if (info.IsFormatable)
            {
                // Formatable columns are registered for precision and format, with the job's
                // display currency passed in both currency arguments.
                mDpController.AddGridColumn(resultColumn, info.DecimalPrecision, info.FieldFormat, currency, currency);
            }
            return resultColumn;
        }

        bool ICustomRegisterDialog.IsCustomColumn(BusinessObjectFactory factory, string columnName)
        {
            // True when the factory has a custom property with exactly this name, and false when
            // it has no custom properties at all.
            return factory.PropertyDescriptors.OfType<CustomPropertyDescriptor>().Any(x => x.Name == columnName);
        }
	}
}
