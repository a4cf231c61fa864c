// Stand-in for DevExpress.XtraEditors.Controls (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraEditors.Controls
{
	/// <summary>Lets a handler replace the text an editor shows for its value.</summary>
	public class CustomDisplayTextEventArgs : EventArgs
	{
		public CustomDisplayTextEventArgs(object value, string displayText)
		{
			Value = value;
			DisplayText = displayText;
		}

		public object Value { get; private set; }
		public string DisplayText { get; set; }
	}

	public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

	/// <summary>Raised when an editor's drop-down closes, with the value picked in it.</summary>
	public class CloseUpEventArgs : EventArgs
	{
		public CloseUpEventArgs(object value)
		{
			Value = value;
		}

		public object Value { get; set; }
	}

	public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

	public enum ButtonPredefines
	{
		Combo,
		Ellipsis,
		Glyph
	}

	public enum TextEditStyles
	{
		Standard,
		HideTextEditor,
		DisableTextEditor
	}

	/// <summary>A button at the right of an editor's text box.</summary>
	public class EditorButton
	{
		private ButtonPredefines mKind;
		private Image mImage;
		private ImageLocation mImageLocation;
		private bool mVisible = true;

		public EditorButton() : this(ButtonPredefines.Combo)
		{
		}

		public EditorButton(ButtonPredefines kind)
		{
			mKind = kind;
		}

		public ButtonPredefines Kind
		{
			get { return mKind; }
			set { mKind = value; OnChanged(); }
		}

		public Image Image
		{
			get { return mImage; }
			set { mImage = value; OnChanged(); }
		}

		public ImageLocation ImageLocation
		{
			get { return mImageLocation; }
			set { mImageLocation = value; OnChanged(); }
		}

		public bool Visible
		{
			get { return mVisible; }
			set { mVisible = value; OnChanged(); }
		}

		internal event EventHandler Changed;

		private void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class EditorButtonCollection : IEnumerable<EditorButton>
	{
		private readonly List<EditorButton> mButtons = new List<EditorButton>();

		internal event EventHandler Changed;

		public EditorButton this[int index]
		{
			get { return mButtons[index]; }
		}

		public int Count
		{
			get { return mButtons.Count; }
		}

		public void Add(EditorButton button)
		{
			mButtons.Add(button);
			button.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public IEnumerator<EditorButton> GetEnumerator()
		{
			return mButtons.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mButtons.GetEnumerator();
		}
	}

	/// <summary>The items of a combo box editor.</summary>
	public class ComboBoxItemCollection : IEnumerable
	{
		private readonly ArrayList mItems = new ArrayList();

		internal event EventHandler Changed;

		public int Count
		{
			get { return mItems.Count; }
		}

		public object this[int index]
		{
			get { return mItems[index]; }
		}

		public int Add(object item)
		{
			int index = mItems.Add(item);
			Changed?.Invoke(this, EventArgs.Empty);
			return index;
		}

		public void AddRange(ICollection items)
		{
			mItems.AddRange(items);
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public void Clear()
		{
			mItems.Clear();
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public int IndexOf(object item)
		{
			return mItems.IndexOf(item);
		}

		public IEnumerator GetEnumerator()
		{
			return mItems.GetEnumerator();
		}
	}

	/// <summary>An item of an image combo box: a caption, the value it stands for and an image index.</summary>
	public class ImageComboBoxItem
	{
		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			Description = description;
			Value = value;
			ImageIndex = imageIndex;
		}

		public string Description { get; set; }
		public object Value { get; set; }
		public int ImageIndex { get; set; }

		public override string ToString()
		{
			return Description;
		}
	}

	public class ImageComboBoxItemCollection : IEnumerable<ImageComboBoxItem>
	{
		private readonly List<ImageComboBoxItem> mItems = new List<ImageComboBoxItem>();

		public void Add(string description, object value, int imageIndex)
		{
			mItems.Add(new ImageComboBoxItem(description, value, imageIndex));
		}

		public int Count
		{
			get { return mItems.Count; }
		}

		/// <summary>The item whose value equals the given one, or null.</summary>
		internal ImageComboBoxItem GetItem(object value)
		{
			foreach (ImageComboBoxItem item in mItems)
			{
				if (object.Equals(item.Value, value) || (item.Value == null && value is DBNull))
				{
					return item;
				}
			}
			return null;
		}

		public IEnumerator<ImageComboBoxItem> GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mItems.GetEnumerator();
		}
	}
}
