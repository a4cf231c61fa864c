using System;
using ClosedXML.Excel;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Reads cells of an .xlsx workbook, one selected worksheet at a time (rows and columns from 1).
	/// </summary>
	public class ExcelTool
	{
		/// <summary>Visible value of a worksheet that shows in the workbook.</summary>
		public const int kSheetVisible = -1;

		private XLWorkbook mWorkbook;
		private ExcelWorkbook mCurrentWorkbook;
		private ExcelWorksheet mCurrentWorksheet;

		/// <summary>True when the tool can read workbooks.</summary>
		public bool Success
		{
			get { return true; }
		}

		public ExcelWorkbook CurrentWorkbook
		{
			get { return mCurrentWorkbook; }
		}

		public ExcelWorksheet CurrentWorksheet
		{
			get { return mCurrentWorksheet; }
		}

		public void Open(string path)
		{
			Close();
			mWorkbook = new XLWorkbook(path);
			mCurrentWorkbook = new ExcelWorkbook(mWorkbook);
		}

		/// <summary>Selects the worksheet at the position (from 1).</summary>
		public void SelectSheet(int sheetNumber)
		{
			mCurrentWorksheet = new ExcelWorksheet(mWorkbook.Worksheet(sheetNumber));
		}

		/// <summary>The cell's text as shown; an empty cell gives "".</summary>
		public string GetValue(int row, int column)
		{
			IXLCell cell = mCurrentWorksheet.Sheet.Cell(row, column);
			return (cell.IsEmpty() ? string.Empty : cell.GetFormattedString());
		}

		/// <summary>The last row of the column that holds a value; 0 when the column has none.</summary>
		public int GetLastRow(int column)
		{
			IXLCell cell = mCurrentWorksheet.Sheet.Column(column).LastCellUsed(XLCellsUsedOptions.Contents);
			return (cell == null ? 0 : cell.Address.RowNumber);
		}

		/// <summary>
		/// The cell's date; DateTime.MinValue for an empty cell; any other value as it is.
		/// </summary>
		public object GetDateValue(int row, int column)
		{
			IXLCell cell = mCurrentWorksheet.Sheet.Cell(row, column);
			if (cell.IsEmpty())
			{
				return DateTime.MinValue;
			}
			if (cell.DataType == XLDataType.DateTime)
			{
				return cell.GetDateTime();
			}
			return cell.Value.ToString();
		}

		public void Close()
		{
			mCurrentWorksheet = null;
			mCurrentWorkbook = null;
			if (mWorkbook != null)
			{
				mWorkbook.Dispose();
				mWorkbook = null;
			}
		}

		/// <summary>Nothing runs besides the open workbook, so quitting closes it.</summary>
		public void Quit()
		{
			Close();
		}

		public class ExcelWorkbook
		{
			private readonly XLWorkbook mWorkbook;

			internal ExcelWorkbook(XLWorkbook workbook)
			{
				mWorkbook = workbook;
			}

			public IXLWorksheets Worksheets
			{
				get { return mWorkbook.Worksheets; }
			}
		}

		public class ExcelWorksheet
		{
			internal ExcelWorksheet(IXLWorksheet sheet)
			{
				Sheet = sheet;
			}

			internal IXLWorksheet Sheet { get; private set; }

			public string Name
			{
				get { return Sheet.Name; }
			}

			/// <summary>kSheetVisible when the sheet shows; 0 when it is hidden.</summary>
			public int Visible
			{
				get { return (Sheet.Visibility == XLWorksheetVisibility.Visible ? kSheetVisible : 0); }
			}
		}
	}
}
