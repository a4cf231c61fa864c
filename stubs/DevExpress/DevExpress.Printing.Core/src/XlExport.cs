// Stand-in for DevExpress.Export.Xl (DevExpress Printing.Core), written from the callers in this tree: not DevExpress code.
// It writes .xlsx files through the ClosedXML package.
using System;
using System.Globalization;
using System.IO;
using ClosedXML.Excel;

namespace DevExpress.Export.Xl
{
	public enum XlDocumentFormat
	{
		Xlsx
	}

	public enum XlThemeColor
	{
		Light2
	}

	public static class XlExport
	{
		public static IXlExporter CreateExporter(XlDocumentFormat format)
		{
			return new XlsxExporter();
		}
	}

	public interface IXlExporter
	{
		IXlDocument CreateDocument(Stream stream);
	}

	/// <summary>A workbook; disposing it writes it to the stream it was created on.</summary>
	public interface IXlDocument : IDisposable
	{
		XlDocumentOptions Options { get; }
		IXlSheet CreateSheet();
	}

	public interface IXlSheet : IDisposable
	{
		string Name { get; set; }
		IXlColumn CreateColumn();
		IXlRow CreateRow();
	}

	public interface IXlColumn : IDisposable
	{
		int WidthInCharacters { get; set; }
	}

	public interface IXlRow : IDisposable
	{
		int HeightInPixels { get; set; }
		IXlCell CreateCell();
	}

	public interface IXlCell : IDisposable
	{
		XlVariantValue Value { get; set; }
		XlCellFormatting Formatting { get; set; }
		void ApplyFormatting(XlCellFormatting formatting);
	}

	public class XlDocumentOptions
	{
		public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;
	}

	/// <summary>A cell value: text or a number.</summary>
	public struct XlVariantValue
	{
		private readonly object mValue;

		private XlVariantValue(object value)
		{
			mValue = value;
		}

		public static implicit operator XlVariantValue(string value)
		{
			return new XlVariantValue(value);
		}

		public static implicit operator XlVariantValue(double value)
		{
			return new XlVariantValue(value);
		}

		internal XLCellValue ToCellValue()
		{
			if (mValue is double)
			{
				return (double)mValue;
			}
			return mValue == null ? Blank.Value : (XLCellValue)(string)mValue;
		}
	}

	public class XlFont
	{
		public bool Bold { get; set; }

		/// <summary>The workbook's body font.</summary>
		public static XlFont BodyFont()
		{
			return new XlFont();
		}
	}

	public class XlCellAlignment
	{
		public bool WrapText { get; set; }
	}

	public class XlColor
	{
		internal XlThemeColor mThemeColor;
		internal double mTint;

		public static XlColor FromTheme(XlThemeColor themeColor, double tint)
		{
			XlColor color = new XlColor();
			color.mThemeColor = themeColor;
			color.mTint = tint;
			return color;
		}

		internal XLColor ToXLColor()
		{
			return XLColor.FromTheme(XLThemeColor.Background2, mTint);
		}
	}

	public class XlFill
	{
		internal XlColor mColor;

		public static XlFill SolidFill(XlColor color)
		{
			XlFill fill = new XlFill();
			fill.mColor = color;
			return fill;
		}
	}

	/// <summary>How a cell looks: font, alignment, fill and number format.</summary>
	public class XlCellFormatting
	{
		public XlFont Font { get; set; }
		public XlCellAlignment Alignment { get; set; }
		public XlFill Fill { get; set; }
		internal string mNetFormat;
		internal bool mIsDateTimeFormat;

		/// <summary>A formatting that shows values with a .NET format string.</summary>
		public static XlCellFormatting FromNetFormat(string netFormat, bool isDateTimeFormat)
		{
			XlCellFormatting formatting = new XlCellFormatting();
			formatting.mNetFormat = netFormat;
			formatting.mIsDateTimeFormat = isDateTimeFormat;
			return formatting;
		}

		internal void ApplyTo(IXLStyle style, CultureInfo culture)
		{
			if (Font != null)
			{
				style.Font.Bold = Font.Bold;
			}
			if (Alignment != null)
			{
				style.Alignment.WrapText = Alignment.WrapText;
			}
			if (Fill != null && Fill.mColor != null)
			{
				style.Fill.BackgroundColor = Fill.mColor.ToXLColor();
			}
			if (!string.IsNullOrEmpty(mNetFormat))
			{
				style.NumberFormat.Format = ToExcelFormat(mNetFormat, mIsDateTimeFormat, culture);
			}
		}

		/// <summary>The Excel number format for a .NET one: standard date formats become the culture's
		/// patterns; anything else is passed as a custom format.</summary>
		private static string ToExcelFormat(string netFormat, bool isDateTimeFormat, CultureInfo culture)
		{
			if (isDateTimeFormat && netFormat.Length == 1)
			{
				DateTimeFormatInfo info = culture.DateTimeFormat;
				switch (netFormat)
				{
					case "d": return ToExcelDatePattern(info.ShortDatePattern);
					case "D": return ToExcelDatePattern(info.LongDatePattern);
					case "f": return ToExcelDatePattern(info.LongDatePattern + " " + info.ShortTimePattern);
					case "F": return ToExcelDatePattern(info.FullDateTimePattern);
					case "g": return ToExcelDatePattern(info.ShortDatePattern + " " + info.ShortTimePattern);
					case "G": return ToExcelDatePattern(info.ShortDatePattern + " " + info.LongTimePattern);
				}
			}
			return isDateTimeFormat ? ToExcelDatePattern(netFormat) : netFormat;
		}

		private static string ToExcelDatePattern(string pattern)
		{
			return pattern.Replace("tt", "AM/PM").Replace("'", "\"");
		}
	}

	internal class XlsxExporter : IXlExporter
	{
		public IXlDocument CreateDocument(Stream stream)
		{
			return new XlsxDocument(stream);
		}
	}

	internal class XlsxDocument : IXlDocument
	{
		private readonly Stream mStream;
		private readonly XLWorkbook mWorkbook = new XLWorkbook();
		private readonly XlDocumentOptions mOptions = new XlDocumentOptions();

		public XlsxDocument(Stream stream)
		{
			mStream = stream;
		}

		public XlDocumentOptions Options
		{
			get { return mOptions; }
		}

		public IXlSheet CreateSheet()
		{
			return new XlsxSheet(mWorkbook.Worksheets.Add("Sheet" + (mWorkbook.Worksheets.Count + 1)), mOptions);
		}

		public void Dispose()
		{
			mWorkbook.SaveAs(mStream);
			mStream.Flush();
			mWorkbook.Dispose();
		}
	}

	internal class XlsxSheet : IXlSheet
	{
		private readonly IXLWorksheet mSheet;
		private readonly XlDocumentOptions mOptions;
		private int mColumnCount;
		private int mRowCount;

		public XlsxSheet(IXLWorksheet sheet, XlDocumentOptions options)
		{
			mSheet = sheet;
			mOptions = options;
		}

		public string Name
		{
			get { return mSheet.Name; }
			set { mSheet.Name = value.Length > 31 ? value.Substring(0, 31) : value; }
		}

		public IXlColumn CreateColumn()
		{
			return new XlsxColumn(mSheet.Column(++mColumnCount));
		}

		public IXlRow CreateRow()
		{
			return new XlsxRow(mSheet.Row(++mRowCount), mOptions);
		}

		public void Dispose()
		{
		}
	}

	internal class XlsxColumn : IXlColumn
	{
		private readonly IXLColumn mColumn;

		public XlsxColumn(IXLColumn column)
		{
			mColumn = column;
		}

		public int WidthInCharacters
		{
			get { return (int)mColumn.Width; }
			set { mColumn.Width = value; }
		}

		public void Dispose()
		{
		}
	}

	internal class XlsxRow : IXlRow
	{
		private readonly IXLRow mRow;
		private readonly XlDocumentOptions mOptions;
		private int mCellCount;
		private int mHeightInPixels;

		public XlsxRow(IXLRow row, XlDocumentOptions options)
		{
			mRow = row;
			mOptions = options;
		}

		public int HeightInPixels
		{
			get { return mHeightInPixels; }
			set { mHeightInPixels = value; mRow.Height = value * 0.75; }
		}

		public IXlCell CreateCell()
		{
			return new XlsxCell(mRow.Cell(++mCellCount), mOptions);
		}

		public void Dispose()
		{
		}
	}

	internal class XlsxCell : IXlCell
	{
		private readonly IXLCell mCell;
		private readonly XlDocumentOptions mOptions;
		private XlVariantValue mValue;
		private XlCellFormatting mFormatting;

		public XlsxCell(IXLCell cell, XlDocumentOptions options)
		{
			mCell = cell;
			mOptions = options;
		}

		public XlVariantValue Value
		{
			get { return mValue; }
			set { mValue = value; mCell.Value = value.ToCellValue(); }
		}

		public XlCellFormatting Formatting
		{
			get { return mFormatting; }
			set { mFormatting = value; value?.ApplyTo(mCell.Style, mOptions.Culture); }
		}

		public void ApplyFormatting(XlCellFormatting formatting)
		{
			Formatting = formatting;
		}

		public void Dispose()
		{
		}
	}
}
