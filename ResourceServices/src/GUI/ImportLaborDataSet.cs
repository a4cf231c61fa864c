using System;
using System.Data;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices.GUI
{
	/// <summary>
	/// The worksheets of a labour rate workbook (table Sheets) and the checked states of the
	/// import dialog's filter lists (one Text/Checked table per list), saved as XML between imports.
	/// </summary>
	[Serializable]
	public class ImportLaborDataSet : DataSet
	{
		private SheetsDataTable mSheets;

		public ImportLaborDataSet()
		{
			DataSetName = "ImportLaborDataSet";
			mSheets = new SheetsDataTable();
			Tables.Add(mSheets);
			foreach (string name in new string[] { UIContent.ImportLaborExcelDialogTableNameCrafts, UIContent.ImportLaborExcelDialogTableNameRegions,
				UIContent.ImportLaborExcelDialogTableNameOwners, UIContent.ImportLaborExcelDialogTableNamePlants })
			{
				DataTable table = new DataTable(name);
				table.Columns.Add("Text", typeof(string));
				table.Columns.Add("Checked", typeof(bool));
				Tables.Add(table);
			}
		}

		public SheetsDataTable Sheets
		{
			get { return mSheets; }
		}

		public class SheetsDataTable : DataTable
		{
			public SheetsDataTable()
				: base("Sheets")
			{
				Columns.Add("Include", typeof(bool));
				Columns.Add("SheetNumber", typeof(int));
				Columns.Add("Label", typeof(string));
				Columns.Add("Location", typeof(string));
				Columns.Add("Owners", typeof(string));
				Columns.Add("Plants", typeof(string));
				Columns.Add("Craft", typeof(string));
				Columns.Add("StartDate", typeof(DateTime));
				Columns.Add("EndDate", typeof(DateTime));
				Columns.Add("SearchableOwners", typeof(string));
				Columns.Add("SearchablePlants", typeof(string));
			}

			public SheetsRow NewSheetsRow()
			{
				return (SheetsRow)NewRow();
			}

			public void AddSheetsRow(SheetsRow row)
			{
				Rows.Add(row);
			}

			protected override Type GetRowType()
			{
				return typeof(SheetsRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new SheetsRow(builder);
			}
		}

		public class SheetsRow : DataRow
		{
			internal SheetsRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public bool Include
			{
				get { return (this["Include"] is bool ? (bool)this["Include"] : false); }
				set { this["Include"] = value; }
			}

			public int SheetNumber
			{
				get { return (int)this["SheetNumber"]; }
				set { this["SheetNumber"] = value; }
			}

			public string Label
			{
				get { return (string)this["Label"]; }
				set { this["Label"] = value; }
			}

			public string Location
			{
				get { return (string)this["Location"]; }
				set { this["Location"] = value; }
			}

			public string Owners
			{
				get { return (string)this["Owners"]; }
				set { this["Owners"] = value; }
			}

			public string Plants
			{
				get { return (string)this["Plants"]; }
				set { this["Plants"] = value; }
			}

			public string Craft
			{
				get { return (string)this["Craft"]; }
				set { this["Craft"] = value; }
			}

			public DateTime StartDate
			{
				get { return (DateTime)this["StartDate"]; }
				set { this["StartDate"] = value; }
			}

			public DateTime EndDate
			{
				get { return (DateTime)this["EndDate"]; }
				set { this["EndDate"] = value; }
			}

			public string SearchableOwners
			{
				get { return (string)this["SearchableOwners"]; }
				set { this["SearchableOwners"] = value; }
			}

			public string SearchablePlants
			{
				get { return (string)this["SearchablePlants"]; }
				set { this["SearchablePlants"] = value; }
			}

			public bool IsCraftNull() { return IsNull("Craft"); }
			public bool IsLocationNull() { return IsNull("Location"); }
			public bool IsOwnersNull() { return IsNull("Owners"); }
			public bool IsPlantsNull() { return IsNull("Plants"); }
			public bool IsStartDateNull() { return IsNull("StartDate"); }
			public bool IsEndDateNull() { return IsNull("EndDate"); }
		}
	}
}
