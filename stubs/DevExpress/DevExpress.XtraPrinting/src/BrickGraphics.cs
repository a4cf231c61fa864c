// Stand-in for DevExpress.XtraPrinting (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraPrinting
{
	/// <summary>Draws bricks into the printing system's document, in PageUnit units from the top left of
	/// the printable area.</summary>
	public class BrickGraphics
	{
		private readonly PrintingSystem mPrintingSystem;
		private readonly BrickStyle mDefaultBrickStyle = new BrickStyle();
		private GraphicsUnit mPageUnit = GraphicsUnit.Pixel;

		internal BrickGraphics(PrintingSystem printingSystem)
		{
			mPrintingSystem = printingSystem;
			Font = new Font(FontFamily.GenericSansSerif, 8.25f);
			ForeColor = Color.Black;
			BackColor = Color.Transparent;
			BorderWidth = 1f;
		}

		internal List<Brick> Target;

		public GraphicsUnit PageUnit
		{
			get { return mPageUnit; }
			set { mPageUnit = value; }
		}

		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public BrickStringFormat StringFormat { get; set; }
		public float BorderWidth { get; set; }

		public BrickStyle DefaultBrickStyle
		{
			get { return mDefaultBrickStyle; }
		}

		/// <summary>The printable area of a page (paper less margins) in PageUnit units.</summary>
		public SizeF ClientPageSize
		{
			get
			{
				SizeF hundredths = mPrintingSystem.ClientPageSizeInHundredths;
				float scale = UnitsPerInch(mPageUnit) / 100f;
				return new SizeF(hundredths.Width * scale, hundredths.Height * scale);
			}
		}

		internal static float UnitsPerInch(GraphicsUnit unit)
		{
			switch (unit)
			{
				case GraphicsUnit.Document: return 300f;
				case GraphicsUnit.Inch: return 1f;
				case GraphicsUnit.Millimeter: return 25.4f;
				case GraphicsUnit.Point: return 72f;
				default: return 96f;
			}
		}

		public TextBrick DrawString(string text, Color foreColor, RectangleF rect, BorderSide sides)
		{
			TextBrick brick = new TextBrick();
			FillTextBrick(brick, text, foreColor, rect, sides);
			Target.Add(brick);
			return brick;
		}

		public PageInfoBrick DrawPageInfo(PageInfo pageInfo, string format, Color foreColor, RectangleF rect, BorderSide sides)
		{
			PageInfoBrick brick = new PageInfoBrick();
			FillTextBrick(brick, format, foreColor, rect, sides);
			brick.mPageInfo = pageInfo;
			Target.Add(brick);
			return brick;
		}

		private void FillTextBrick(TextBrick brick, string text, Color foreColor, RectangleF rect, BorderSide sides)
		{
			brick.mText = text;
			brick.mFont = Font;
			brick.mForeColor = foreColor;
			brick.mBackColor = BackColor;
			brick.mStringFormat = StringFormat;
			brick.mSides = sides;
			brick.mBorderWidth = BorderWidth;
			brick.Rect = ToDocument(rect);
		}

		public LineBrick DrawLine(PointF start, PointF end, Color color, float width)
		{
			LineBrick brick = new LineBrick();
			brick.mStart = ToDocument(start);
			brick.mEnd = ToDocument(end);
			brick.mColor = color;
			brick.mWidth = width * 300f / UnitsPerInch(mPageUnit);
			brick.Rect = RectangleF.FromLTRB(Math.Min(brick.mStart.X, brick.mEnd.X), Math.Min(brick.mStart.Y, brick.mEnd.Y),
				Math.Max(brick.mStart.X, brick.mEnd.X), Math.Max(brick.mStart.Y, brick.mEnd.Y));
			Target.Add(brick);
			return brick;
		}

		private RectangleF ToDocument(RectangleF rect)
		{
			float scale = 300f / UnitsPerInch(mPageUnit);
			return new RectangleF(rect.X * scale, rect.Y * scale, rect.Width * scale, rect.Height * scale);
		}

		private PointF ToDocument(PointF point)
		{
			float scale = 300f / UnitsPerInch(mPageUnit);
			return new PointF(point.X * scale, point.Y * scale);
		}

		/// <summary>The size the text takes in the unit, wrapped at width (0: no wrapping).</summary>
		public static SizeF MeasureString(string text, Font font, int width, StringFormat format, GraphicsUnit unit)
		{
			using (Bitmap bitmap = new Bitmap(1, 1))
			{
				bitmap.SetResolution(300f, 300f);
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.PageUnit = GraphicsUnit.Pixel;
					float scale = 300f / UnitsPerInch(unit);
					SizeF size = width > 0 ? graphics.MeasureString(text ?? string.Empty, font, (int)(width * scale), format) : graphics.MeasureString(text ?? string.Empty, font, PointF.Empty, format);
					return new SizeF(size.Width / scale, size.Height / scale);
				}
			}
		}
	}
}
