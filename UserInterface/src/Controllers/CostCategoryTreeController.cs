using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Fills a cost tree with the cost categories and the costs of the cost items it is given: a
	/// category's unit and total cost where every item has the same one, the variation marker where
	/// they differ. A cost typed into the tree goes to the CostChangedHandler (the record dialog
	/// sets it on its objects); without a handler the tree shows the items' costs again.
	/// </summary>
	public class CostCategoryTreeController
	{
		private const string kUnitCostColumn = "UnitCost";
		private const string kTotalCostColumn = "TotalCost";
		private const string kCaptionColumn = "Caption";
		private const string kCategoryColumn = "CostCategoryInstance";
		private const double kEqualityTolerance = 1e-8;

		private readonly TreeListEx mTreeList;
		private readonly DataTable mCostTable;
		private readonly DecimalPrecisionController mDpController = new DecimalPrecisionController();
		private ArrayList mCostItems = new ArrayList();
		private bool mShowUnitCosts = true;
		private bool mShowTotalCosts = true;

		public CostCategoryTreeController(Job job, CostTreeControl costTreeControl)
			: this(job, costTreeControl, null)
		{
		}

		public CostCategoryTreeController(Job job, CostTreeControl costTreeControl, ICostChangedHandler costChangedHandler)
		{
			mTreeList = costTreeControl.treeListEx1;
			CostChangedHandler = costChangedHandler;

			mCostTable = new DataTable("CostCategoryCosts");
			mCostTable.Columns.Add("CostCategoryUID", typeof(int));
			mCostTable.Columns.Add("ParentUID", typeof(int));
			mCostTable.Columns.Add("Index", typeof(int));
			mCostTable.Columns.Add(kCaptionColumn, typeof(string));
			mCostTable.Columns.Add(kUnitCostColumn, typeof(double));
			mCostTable.Columns.Add(kTotalCostColumn, typeof(double));
			mCostTable.Columns.Add(kCategoryColumn, typeof(CostCategory));
			mCostTable.PrimaryKey = new DataColumn[] { mCostTable.Columns["CostCategoryUID"] };

			foreach (CostCategory category in CostCategoryManager.CostCategories)
			{
				DataRow row = mCostTable.NewRow();
				row["CostCategoryUID"] = category.UID;
				// Top-level categories carry the tree's RootValue (-1) as parent.
				row["ParentUID"] = (category.Parent == null ? -1 : category.Parent.UID);
				row["Index"] = category.Index;
				row[kCaptionColumn] = category.Caption;
				row[kUnitCostColumn] = 0.0;
				row[kTotalCostColumn] = 0.0;
				row[kCategoryColumn] = category;
				mCostTable.Rows.Add(row);
			}

			mTreeList.BeginUpdate();
			mTreeList.Columns.Clear();
			mTreeList.KeyFieldName = "CostCategoryUID";
			mTreeList.ParentFieldName = "ParentUID";
			mTreeList.RootValue = -1;

			TreeListColumn column = mTreeList.Columns.AddField(kCaptionColumn);
			column.Caption = UIContent.CostCategory;
			column.OptionsColumn.AllowSort = false;
			TreeListEx.SetColumnReadOnly(column, true);

			column = mTreeList.Columns.AddField(kUnitCostColumn);
			column.Caption = UIContent.CostCategoryTreeControllerCaptionUnitCost;
			column.OptionsColumn.AllowSort = false;
			mDpController.AddTreeListColumn(column, DecimalPrecision.CostPerUnit, FieldFormat.Currency);

			column = mTreeList.Columns.AddField(kTotalCostColumn);
			column.Caption = UIContent.CostCategoryTreeControllerCaptionTotalCost;
			column.OptionsColumn.AllowSort = false;
			mDpController.AddTreeListColumn(column, DecimalPrecision.Financial, FieldFormat.Currency);

			mTreeList.DataSource = mCostTable;
			mTreeList.EndUpdate();

			if (mTreeList.Nodes.Count > 0)
			{
				mTreeList.Nodes[0].Expanded = true;
			}

			mTreeList.GetNodeDisplayValue += HandleGetNodeDisplayValue;
			mTreeList.NodeCellStyle += HandleNodeCellStyle;
			mTreeList.CellValueChanged += HandleCellValueChanged;
		}

		/// <summary>Takes the costs typed into the tree; null when nobody does (the tree then only shows).</summary>
		public ICostChangedHandler CostChangedHandler { get; set; }

		public bool ShowUnitCosts
		{
			get { return mShowUnitCosts; }
			set
			{
				mShowUnitCosts = value;
				mTreeList.Columns[kUnitCostColumn].Visible = value;
			}
		}

		public bool ShowTotalCosts
		{
			get { return mShowTotalCosts; }
			set
			{
				mShowTotalCosts = value;
				mTreeList.Columns[kTotalCostColumn].Visible = value;
			}
		}

		/// <summary>Costs per wage scale; the tree has the unit and total cost columns only.</summary>
		public bool ShowScales { get; set; }

		/// <summary>Rates per category; the tree has the unit and total cost columns only.</summary>
		public bool ShowRates { get; set; }

		/// <summary>Costs of the subject items; the tree has the unit and total cost columns only.</summary>
		public bool ShowSubjectCosts { get; set; }

		public void SetColumnCaption(string columnName, string caption)
		{
			TreeListColumn column = mTreeList.Columns[columnName];

			if (column != null)
			{
				column.Caption = caption;
			}
		}

		public void SetColumnReadOnly(string columnName, bool isReadOnly)
		{
			TreeListColumn column = mTreeList.Columns[columnName];

			if (column != null)
			{
				TreeListEx.SetColumnReadOnly(column, isReadOnly);
			}
		}

		/// <summary>Shows the costs of the items (ICostItem) by category.</summary>
		public void SetCostItems(ArrayList costItems)
		{
			mCostItems = (costItems == null ? new ArrayList() : new ArrayList(costItems));
			UpdateCosts();
		}

		private void UpdateCosts()
		{
			List<double[]> unitCosts = new List<double[]>();
			List<double[]> totalCosts = new List<double[]>();

			foreach (ICostItem costItem in mCostItems)
			{
				// Items without scales are asked for scale -1 (all scales).
				if (mShowUnitCosts)
				{
					unitCosts.Add(costItem.GetDisplayedUnitCosts(-1));
				}
				if (mShowTotalCosts)
				{
					totalCosts.Add(costItem.GetDisplayedTotalCosts(-1));
				}
			}

			mTreeList.BeginUpdate();
			mCostTable.BeginLoadData();

			foreach (DataRow row in mCostTable.Rows)
			{
				int index = (int)row["Index"];
				row[kUnitCostColumn] = GetCommonCost(unitCosts, index);
				row[kTotalCostColumn] = GetCommonCost(totalCosts, index);
			}

			mCostTable.EndLoadData();
			mTreeList.EndUpdate();
		}

		/// <summary>The cost of the category when all items have the same one (NaN when they differ, 0 without items).</summary>
		private static double GetCommonCost(List<double[]> costs, int index)
		{
			if (costs.Count == 0)
			{
				return 0.0;
			}

			double cost = GetCost(costs[0], index);

			for (int i = 1; i < costs.Count; i++)
			{
				if (Math.Abs(cost - GetCost(costs[i], index)) >= kEqualityTolerance)
				{
					return double.NaN;
				}
			}

			return cost;
		}

		private static double GetCost(double[] costs, int index)
		{
			return (costs != null && index < costs.Length ? costs[index] : 0.0);
		}

		private void HandleGetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
		{
			if ((e.Column.FieldName == kUnitCostColumn || e.Column.FieldName == kTotalCostColumn) && double.NaN.Equals(e.Value))
			{
				e.Value = Variation.VariationText;
			}
		}

		private void HandleNodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
		{
			if ((e.Column.FieldName == kUnitCostColumn || e.Column.FieldName == kTotalCostColumn) && double.NaN.Equals(e.Node[e.Column.FieldName]))
			{
				e.Appearance.Options.UseForeColor = true;
				e.Appearance.ForeColor = Variation.ColorV;
			}
		}

		private void HandleCellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			string columnName = e.Column.FieldName;

			if (columnName != kUnitCostColumn && columnName != kTotalCostColumn)
			{
				return;
			}

			if (CostChangedHandler != null && e.Value is double && !double.IsNaN((double)e.Value))
			{
				CostCategory category = (CostCategory)e.Node[kCategoryColumn];
				CostChangedHandler.HandleCostChanged(this, new CostChangedEventArgs(category, columnName, (double)e.Value));
			}
			else
			{
				// Nobody takes the cost (or it is no number): the tree shows the items' costs again.
				UpdateCosts();
			}
		}
	}
}
