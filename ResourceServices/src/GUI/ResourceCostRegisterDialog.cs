/*
 * Shows the resource-cost register, where each row is a resource cost. It is shown alongside the
 * columns of its resource and one unit-cost column per cost category. Init creates the
 * RegisterController, subscribes ViewLoaded and builds the columns once. PopulateColumns runs
 * again after every view load, so it must be repeatable. Columns that already exist get fresh
 * captions, and missing ones are added. The resource lookup controller is also rebuilt each time.
 */
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices.GUI
{
	public class ResourceCostRegisterDialog : ResourceCostRegisterForm, IRegisterDialog
	{
		#region Member variables

		/// <summary>
		/// Single source for the wage-scale field name, used to find, add and caption that column.
		/// </summary>
		private const string WageScaleFieldName = "WageScale";

		/// <summary>
		/// Both factories are fetched once in the constructor and reused by every column setup
		/// call.
		/// </summary>
		private readonly ResourceFactory mResourceFactory;
		private readonly ResourceCostFactory mResourceCostFactory;

		/// <summary>
		/// Lookup controller for the ResourceUID column; it is disposed and replaced on each
		/// PopulateColumns call.
		/// </summary>
		private BusinessObjectLookUpController mResourceBoluc;
		private Job mJob;
		private RegisterController mResourceCostRegisterController;

		#endregion

		#region Constructors

		public ResourceCostRegisterDialog()
		{
			mResourceFactory = ResourceFactory.GetFactory();
			mResourceCostFactory = ResourceCostFactory.GetFactory();
		}

		#endregion

		#region IControllableForm Members

		/// <summary>
		/// The factory argument is ignored; the cost factory fetched in the constructor is used
		/// instead.
		/// </summary>
		public void Init(Job job, BusinessObjectFactory factory)
		{
			mJob = job;

			//create the register controller
			mResourceCostRegisterController = new RegisterController(mJob, this, mResourceCostFactory, gridResourceCosts, null, false);

			// Hook up the ViewLoaded event-handler after the mResourceCostRegisterController is created,
			// because rebuilding the columns needs the register controller.
			gridResourceCosts.ViewLoaded += HandleViewLoaded;

			// Builds columns for the initial view; later view loads rebuild them through
			// HandleViewLoaded.
			PopulateColumns(gridResourceCosts);

			// Refresh the header height of the column captions.
			gridResourceCosts.PrimaryView.RefreshColumnHeaderHeight();
		}

		private void PopulateColumns(GridControlEx grid)
		{
			// Releases the controller from the previous call before a new lookup editor and
			// controller are made.
			mResourceBoluc?.HDDispose();
			RepositoryItemLookUpEdit resourceBolue = grid.GetLookUpEdit();
			mResourceBoluc = new BusinessObjectLookUpController(mJob, mResourceFactory, grid.PrimaryView, mResourceCostRegisterController, resourceBolue, false);

			GridColumn resourceTypeStringColumn = grid.PrimaryView.Columns.ColumnByFieldName("ResourceTypeString");
			GridColumn resourceUIDColumn = grid.PrimaryView.Columns.ColumnByFieldName("ResourceUID");
			GridColumn wageScaleColumn = grid.PrimaryView.Columns.ColumnByFieldName(WageScaleFieldName);

			// If any of the three key columns is missing, the layout counts as new and all three
			// are pinned and sorted. For example, when only ResourceUID is missing, all three
			// still get positions and sort indexes 0, 1 and 2. When all exist, the user's
			// arrangement is kept.
			bool visiblePlaceholderColumns = resourceTypeStringColumn == null || resourceUIDColumn == null || wageScaleColumn == null;

			if (resourceTypeStringColumn == null)
			{
				resourceTypeStringColumn = grid.AddColumn(grid.PrimaryView, "ResourceTypeString",
					ColumnCaptionManager.GetColumnCaption(mResourceCostFactory.TableName, "ResourceTypeString"),
					grid.TextEditor, true);
			}
			else
			{
				resourceTypeStringColumn.Caption = ColumnCaptionManager.GetColumnCaption(mResourceCostFactory.TableName, "ResourceTypeString");
			}

			if (resourceUIDColumn == null)
			{
				resourceUIDColumn = grid.AddColumn(grid.PrimaryView, "ResourceUID",
					ColumnCaptionManager.GetColumnCaption(mResourceCostFactory.TableName, "ResourceUID"),
					-1, resourceBolue, true);
			}
			else
			{
				// Existing columns must receive the new lookup editor, because the previous
				// controller was just disposed.
				resourceUIDColumn.ColumnEdit = resourceBolue;
				resourceUIDColumn.Caption = ColumnCaptionManager.GetColumnCaption(mResourceCostFactory.TableName, "ResourceUID");
			}

			if (wageScaleColumn == null)
			{
				wageScaleColumn = grid.AddColumn(grid.PrimaryView, WageScaleFieldName,
					ColumnCaptionManager.GetColumnCaption(mResourceCostFactory.TableName, WageScaleFieldName),
					grid.TextEditor, true);
			}
			else
			{
				wageScaleColumn.Caption = ColumnCaptionManager.GetColumnCaption(mResourceCostFactory.TableName, WageScaleFieldName);
			}

			if (visiblePlaceholderColumns)
			{
				wageScaleColumn.Fixed = FixedStyle.Left;
				resourceUIDColumn.Fixed = FixedStyle.Left;
				resourceTypeStringColumn.Fixed = FixedStyle.Left;

				// The chained assignment gives each column the same value for sort position and
				// visible position.
				resourceTypeStringColumn.SortIndex = resourceTypeStringColumn.VisibleIndex = 0;
				resourceUIDColumn.SortIndex = resourceUIDColumn.VisibleIndex = 1;
				wageScaleColumn.SortIndex = wageScaleColumn.VisibleIndex = 2;
				resourceTypeStringColumn.SortOrder = ColumnSortOrder.Ascending;
				resourceUIDColumn.SortOrder = ColumnSortOrder.Ascending;
				wageScaleColumn.SortOrder = ColumnSortOrder.Ascending;
			}
			// Filter the Resource column by its display text
			resourceUIDColumn.FilterMode = ColumnFilterMode.DisplayText;

			// Missing columns are added hidden by the utility; the overloads that take a precision
			// and format also register the column with mDpController.
			SetupResourceColumn("ResourceFileString");

			SetupResourceColumn("ResourceDescription");
			SetupResourceColumn("OrganizationalCategoryString");
			SetupResourceColumn("GeographicAreaString");
			SetupResourceColumn("WageZoneString");
			SetupResourceColumn("AccountCodeString");
			SetupResourceColumn("CostDriverString");
			SetupResourceColumn("CostCurveString");
			SetupResourceColumn("Tag1String");
			SetupResourceColumn("Tag2String");
			SetupResourceColumn("Tag3String");
			SetupResourceColumn("UnitOfMeasureString");
			SetupResourceColumn("ProductivityFactor", DecimalPrecision.FourPoints, FieldFormat.RegularNumber);
			SetupResourceColumn("DefaultQuantity", DecimalPrecision.FourPoints, FieldFormat.RegularNumber);
			SetupResourceColumn("WastePercent", DecimalPrecision.Six, FieldFormat.Percent);
			SetupResourceColumn("ProductivityFactor", DecimalPrecision.FourPoints, FieldFormat.RegularNumber);
			SetupResourceColumn("CurrencyString");
			SetupResourceColumn("MinorityGoalAllowance", DecimalPrecision.Two, FieldFormat.RegularNumber);
			SetupCheckResourceColumn("IsTaxStandard");
			SetupResourceColumn("SalesTaxRate", DecimalPrecision.Two, FieldFormat.RegularNumber);
			SetupResourceColumn("FuelType");
			SetupResourceColumn("FuelConsumption", DecimalPrecision.FourPoints, FieldFormat.RegularNumber);
			SetupResourceColumn("FuelTypeUnitOfMeasureName");
			SetupResourceColumn("FuelAccountCodeString");
			SetupResourceColumn("UtilizationCount", DecimalPrecision.FourPoints, FieldFormat.RegularNumber);
			SetupResourceColumn("UtilizedDays", DecimalPrecision.FourPoints, FieldFormat.RegularNumber);
			SetupResourceColumn("UtilizedWeeks", DecimalPrecision.FourPoints, FieldFormat.RegularNumber);
			SetupResourceColumn("UtilizedMonths", DecimalPrecision.FourPoints, FieldFormat.RegularNumber);
			SetupResourceColumn("UtilizedYears", DecimalPrecision.FourPoints, FieldFormat.RegularNumber);

			// Cost-category unit-cost columns are created editable here, so readOnly false means
			// no summaries or footer.
			ResourceDetailRegisterUtility.PopulateCostCategoryColumns(mJob, grid, mDpController, false);
			SetupResourceColumn("BillingRate", DecimalPrecision.Two, FieldFormat.Currency);
			SetupResourceColumn("BillingRateMarkup", DecimalPrecision.Two, FieldFormat.Currency);
			SetupResourceColumn("BillingRateMarkupPercent", DecimalPrecision.Two, FieldFormat.Percent);

			// Covers UserField1 through UserField10.
			for (int i = 1; i <= 10; i++)
			{
				SetupResourceColumn($"UserField{i}");
			}

			SetupMemoResourceColumn("Notes");
			SetupResourceColumn("SourceJobCode");
			SetupResourceColumn("SourceSystemName");
			SetupResourceColumn("LastChanged");
			SetupResourceColumn("LastChangedBy");

			// Disposes the DataSource column when present; when absent, the null-conditional makes
			// this a no-op.
			grid.PrimaryView.Columns["DataSource"]?.Dispose();
		}

		/// <summary>
		/// These overloads fix the grid to gridResourceCosts and the factory to the cost factory
		/// before delegating to ResourceDetailRegisterUtility.
		/// </summary>
		private GridColumn SetupResourceColumn(string columnName, DecimalPrecision decimalPrecision, FieldFormat fieldFormat)
		{
			return ResourceDetailRegisterUtility.SetupResourceColumn(gridResourceCosts, mDpController, mResourceCostFactory, columnName, decimalPrecision, fieldFormat);
		}

		private GridColumn SetupResourceColumn(string columnName)
		{
			return ResourceDetailRegisterUtility.SetupResourceColumn(gridResourceCosts, mResourceCostFactory, columnName);
		}

		private GridColumn SetupMemoResourceColumn(string columnName)
		{
			return ResourceDetailRegisterUtility.SetupMemoResourceColumn(gridResourceCosts, mResourceCostFactory, columnName);
		}

		private GridColumn SetupCheckResourceColumn(string columnName)
		{
			return ResourceDetailRegisterUtility.SetupCheckResourceColumn(gridResourceCosts, mResourceCostFactory, columnName);
		}

		#endregion

		#region event handling

		/// <summary>
		/// The gridView argument is ignored; every load rebuilds the columns of gridResourceCosts.
		/// </summary>
		private void HandleViewLoaded(GridViewEx gridView)
		{
			// The grid corresponding to the currently visible view is loaded
			PopulateColumns(gridResourceCosts);
		}

		#endregion
	}
}
