// Stand-in for DevExpress.Utils (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
	public enum HorzAlignment
	{
		Default,
		Near,
		Center,
		Far
	}

	public enum DefaultBoolean
	{
		Default,
		True,
		False
	}

	public enum FormatType
	{
		None,
		Numeric,
		DateTime,
		Custom
	}

	/// <summary>Which of an appearance's values take effect over the control's own.</summary>
	public class AppearanceOptions
	{
		public bool UseBackColor { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseFont { get; set; }
		public bool UseTextOptions { get; set; }
	}

	public class TextOptions
	{
		private HorzAlignment mHAlignment = HorzAlignment.Default;

		public HorzAlignment HAlignment
		{
			get { return mHAlignment; }
			set { mHAlignment = value; Owner.Options.UseTextOptions = true; }
		}

		internal AppearanceObject Owner;
	}

	/// <summary>Colours, font and text alignment for a cell, a header or an editor. Setting a value
	/// switches its Use flag on, as the callers read it.</summary>
	public class AppearanceObject
	{
		private Color mBackColor = Color.Empty;
		private Color mForeColor = Color.Empty;
		private Font mFont;
		private readonly AppearanceOptions mOptions = new AppearanceOptions();
		private readonly TextOptions mTextOptions = new TextOptions();

		public AppearanceObject()
		{
			mTextOptions.Owner = this;
		}

		public Color BackColor
		{
			get { return mBackColor; }
			set { mBackColor = value; mOptions.UseBackColor = !value.IsEmpty; }
		}

		public Color ForeColor
		{
			get { return mForeColor; }
			set { mForeColor = value; mOptions.UseForeColor = !value.IsEmpty; }
		}

		public Font Font
		{
			get { return mFont; }
			set { mFont = value; mOptions.UseFont = value != null; }
		}

		public AppearanceOptions Options
		{
			get { return mOptions; }
		}

		public TextOptions TextOptions
		{
			get { return mTextOptions; }
		}

		/// <summary>The WinForms alignment for the horizontal alignment set, or the given default.</summary>
		internal System.Windows.Forms.DataGridViewContentAlignment GetAlignment(System.Windows.Forms.DataGridViewContentAlignment defaultAlignment)
		{
			switch (mTextOptions.HAlignment)
			{
				case HorzAlignment.Near: return System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
				case HorzAlignment.Center: return System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
				case HorzAlignment.Far: return System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
				default: return defaultAlignment;
			}
		}
	}

	/// <summary>How a column shows its values: a .NET format string, applied when FormatType is not None.</summary>
	public class FormatInfo
	{
		public FormatType FormatType { get; set; }
		public string FormatString { get; set; } = string.Empty;
		public IFormatProvider Format { get; set; }

		/// <summary>The value as text under this format.</summary>
		internal string GetDisplayText(object value)
		{
			if (value == null || value is DBNull)
			{
				return string.Empty;
			}
			if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString))
			{
				if (FormatString.Contains("{"))
				{
					return string.Format(Format, FormatString, value);
				}
				IFormattable formattable = value as IFormattable;
				if (formattable != null)
				{
					return formattable.ToString(FormatString, Format);
				}
			}
			return Convert.ToString(value);
		}
	}

	/// <summary>A list of images that editors and columns pick from by index.</summary>
	public class ImageCollection
	{
		private readonly List<Image> mImages = new List<Image>();

		public void AddImage(Image image)
		{
			mImages.Add(image);
		}

		internal Image this[int index]
		{
			get { return index >= 0 && index < mImages.Count ? mImages[index] : null; }
		}
	}
}
