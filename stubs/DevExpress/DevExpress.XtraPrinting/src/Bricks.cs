// Stand-in for DevExpress.XtraPrinting (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraPrinting
{
	[Flags]
	public enum BorderSide
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		All = Left | Top | Right | Bottom
	}

	public enum PageInfo
	{
		None,
		NumberOfTotal
	}

	public enum BrickAlignment
	{
		None,
		Near,
		Center,
		Far
	}

	/// <summary>A text layout: alignment, line alignment and flags, changed by copy.</summary>
	public class BrickStringFormat
	{
		private readonly StringFormat mFormat;

		public BrickStringFormat(StringFormatFlags flags)
		{
			mFormat = new StringFormat(flags);
		}

		private BrickStringFormat(StringFormat format)
		{
			mFormat = format;
		}

		public BrickStringFormat ChangeAlignment(StringAlignment alignment)
		{
			StringFormat format = (StringFormat)mFormat.Clone();
			format.Alignment = alignment;
			return new BrickStringFormat(format);
		}

		public BrickStringFormat ChangeLineAlignment(StringAlignment lineAlignment)
		{
			StringFormat format = (StringFormat)mFormat.Clone();
			format.LineAlignment = lineAlignment;
			return new BrickStringFormat(format);
		}

		internal StringFormat Value
		{
			get { return mFormat; }
		}
	}

	public class BrickStyle
	{
		public float BorderWidth { get; set; } = 1f;
	}

	/// <summary>Something drawn on the document at Rect (in the graphics' page units).</summary>
	public abstract class Brick
	{
		public RectangleF Rect { get; set; }

		/// <summary>Draws the brick at rect (in pixels of the graphics); scale turns document units into those pixels.</summary>
		internal abstract void Draw(Graphics graphics, RectangleF rect, float scale, int pageNumber, int pageCount);
	}

	public class TextBrick : Brick
	{
		internal string mText;
		internal Font mFont;
		internal Color mForeColor;
		internal Color mBackColor;
		internal BrickStringFormat mStringFormat;
		internal BorderSide mSides;
		internal float mBorderWidth;

		public string Text
		{
			get { return mText; }
		}

		protected virtual string GetText(int pageNumber, int pageCount)
		{
			return mText;
		}

		internal override void Draw(Graphics graphics, RectangleF rect, float scale, int pageNumber, int pageCount)
		{
			if (mBackColor.A > 0 && mBackColor != Color.White)
			{
				using (Brush back = new SolidBrush(mBackColor))
				{
					graphics.FillRectangle(back, rect);
				}
			}
			using (Brush brush = new SolidBrush(mForeColor))
			{
				graphics.DrawString(GetText(pageNumber, pageCount) ?? string.Empty, mFont, brush, rect, mStringFormat == null ? StringFormat.GenericDefault : mStringFormat.Value);
			}
			if (mSides != BorderSide.None && mBorderWidth > 0)
			{
				using (Pen pen = new Pen(mForeColor, Math.Max(1f, mBorderWidth * scale)))
				{
					if ((mSides & BorderSide.Left) != 0) graphics.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom);
					if ((mSides & BorderSide.Top) != 0) graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Top);
					if ((mSides & BorderSide.Right) != 0) graphics.DrawLine(pen, rect.Right, rect.Top, rect.Right, rect.Bottom);
					if ((mSides & BorderSide.Bottom) != 0) graphics.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
				}
			}
		}
	}

	/// <summary>Text repeated on every page: a page number ("{0} of {1}") or fixed text.</summary>
	public class PageInfoBrick : TextBrick
	{
		internal PageInfo mPageInfo;

		public BrickAlignment Alignment { get; set; }

		/// <summary>Stretches the brick across the page, so Alignment places the text on it.</summary>
		public bool AutoWidth { get; set; }

		protected override string GetText(int pageNumber, int pageCount)
		{
			return mPageInfo == PageInfo.NumberOfTotal ? string.Format(mText ?? "{0} / {1}", pageNumber, pageCount) : mText;
		}
	}

	public class LineBrick : Brick
	{
		internal PointF mStart;
		internal PointF mEnd;
		internal Color mColor;
		internal float mWidth;

		internal override void Draw(Graphics graphics, RectangleF rect, float scale, int pageNumber, int pageCount)
		{
			using (Pen pen = new Pen(mColor, Math.Max(1f, mWidth * scale)))
			{
				graphics.DrawLine(pen, rect.X + (mStart.X - Rect.X) * scale, rect.Y + (mStart.Y - Rect.Y) * scale,
					rect.X + (mEnd.X - Rect.X) * scale, rect.Y + (mEnd.Y - Rect.Y) * scale);
			}
		}
	}
}
