// Stand-in for DevExpress.XtraEditors.Repository (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>The settings of an editor, shared by a stand-alone editor (its Properties) and by grid
	/// or tree cells that edit through it (a column's ColumnEdit).</summary>
	public class RepositoryItem
	{
		/// <summary>Raised when a value edited through this item changes.</summary>
		public event EventHandler EditValueChanged;

		/// <summary>Values are shown but not edited through this item.</summary>
		public bool ReadOnly { get; set; }

		internal event EventHandler PropertiesChanged;

		/// <summary>Raised when a value edited through this item is about to be kept; Cancel refuses it.</summary>
		public event CancelEventHandler Validating;

		public void RaiseValidating(object sender, CancelEventArgs e)
		{
			Validating?.Invoke(sender, e);
		}

		internal void RaiseEditValueChanged(object sender)
		{
			EditValueChanged?.Invoke(sender, EventArgs.Empty);
		}

		/// <summary>Raised when a cell editor that edits through this item loses the focus.</summary>
		public event EventHandler LostFocus;

		internal void RaiseLostFocus(object editor)
		{
			LostFocus?.Invoke(editor, EventArgs.Empty);
		}

		protected void OnPropertiesChanged()
		{
			PropertiesChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>The text this item shows for a value.</summary>
		internal virtual string GetDisplayText(object value)
		{
			return value == null || value is DBNull ? string.Empty : Convert.ToString(value);
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
	}

	public class RepositoryItemMemoEdit : RepositoryItemTextEdit
	{
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		private readonly EditorButtonCollection mButtons = new EditorButtonCollection();

		public RepositoryItemButtonEdit()
		{
			mButtons.Changed += (s, e) => OnPropertiesChanged();
		}

		public EditorButtonCollection Buttons
		{
			get { return mButtons; }
		}
	}

	/// <summary>A drop-down list of rows from a data source: ValueMember gives the edit value,
	/// DisplayMember the text shown.</summary>
	public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
	{
		private object mDataSource;
		private string mDisplayMember = string.Empty;
		private string mValueMember = string.Empty;

		public RepositoryItemLookUpEdit()
		{
			Buttons.Add(new EditorButton(ButtonPredefines.Combo));
		}

		public object DataSource
		{
			get { return mDataSource; }
			set { mDataSource = value; OnPropertiesChanged(); }
		}

		public string DisplayMember
		{
			get { return mDisplayMember; }
			set { mDisplayMember = value ?? string.Empty; OnPropertiesChanged(); }
		}

		public string ValueMember
		{
			get { return mValueMember; }
			set { mValueMember = value ?? string.Empty; OnPropertiesChanged(); }
		}

		/// <summary>The rows of the data source.</summary>
		internal IList GetRows()
		{
			return ListHelper.GetList(mDataSource);
		}

		internal object GetRowValue(object row)
		{
			return ListHelper.GetMemberValue(row, mValueMember);
		}

		internal string GetRowText(object row)
		{
			object text = ListHelper.GetMemberValue(row, mDisplayMember.Length > 0 ? mDisplayMember : mValueMember);
			return text == null || text is DBNull ? string.Empty : Convert.ToString(text);
		}

		/// <summary>The row whose value member equals the value, or null.</summary>
		internal object GetRowByValue(object value)
		{
			if (value == null || value is DBNull)
			{
				return null;
			}
			foreach (object row in GetRows())
			{
				if (object.Equals(GetRowValue(row), value))
				{
					return row;
				}
			}
			return null;
		}

		internal override string GetDisplayText(object value)
		{
			object row = GetRowByValue(value);
			return row != null ? GetRowText(row) : base.GetDisplayText(value);
		}
	}

	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		private readonly ComboBoxItemCollection mItems = new ComboBoxItemCollection();
		private TextEditStyles mTextEditStyle;

		public RepositoryItemComboBox()
		{
			Buttons.Add(new EditorButton(ButtonPredefines.Combo));
			mItems.Changed += (s, e) => OnPropertiesChanged();
		}

		public ComboBoxItemCollection Items
		{
			get { return mItems; }
		}

		public TextEditStyles TextEditStyle
		{
			get { return mTextEditStyle; }
			set { mTextEditStyle = value; OnPropertiesChanged(); }
		}

		/// <summary>False: the user cannot clear the editor to no value.</summary>
		public DefaultBoolean AllowNullInput { get; set; }

		/// <summary>Raised before the editor's drop-down opens (e.g. to fill Items); Cancel keeps it closed.</summary>
		public event System.ComponentModel.CancelEventHandler QueryPopUp;

		internal bool RaiseQueryPopUp(object editor)
		{
			System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
			QueryPopUp?.Invoke(editor, args);
			return !args.Cancel;
		}
	}

	/// <summary>A combo box whose items pair a caption and an image with a value.</summary>
	public class RepositoryItemImageComboBox : RepositoryItemComboBox
	{
		private readonly ImageComboBoxItemCollection mImageItems = new ImageComboBoxItemCollection();

		public new ImageComboBoxItemCollection Items
		{
			get { return mImageItems; }
		}

		public ImageCollection SmallImages { get; set; }

		public HorzAlignment GlyphAlignment { get; set; }

		internal override string GetDisplayText(object value)
		{
			ImageComboBoxItem item = mImageItems.GetItem(value);
			return item != null ? item.Description : base.GetDisplayText(value);
		}

		/// <summary>The image shown for a value, or null.</summary>
		internal System.Drawing.Image GetImage(object value)
		{
			ImageComboBoxItem item = mImageItems.GetItem(value);
			return item != null && SmallImages != null ? SmallImages[item.ImageIndex] : null;
		}
	}

	public class RepositoryItemDateEdit : RepositoryItemButtonEdit
	{
		private bool mShowClear;

		public RepositoryItemDateEdit()
		{
			Buttons.Add(new EditorButton(ButtonPredefines.Combo));
		}

		/// <summary>Shows a button that clears the date.</summary>
		public bool ShowClear
		{
			get { return mShowClear; }
			set { mShowClear = value; OnPropertiesChanged(); }
		}

		/// <summary>Marks today in the drop-down calendar.</summary>
		public bool ShowToday { get; set; } = true;

		internal override string GetDisplayText(object value)
		{
			return value is DateTime ? ((DateTime)value).ToShortDateString() : base.GetDisplayText(value);
		}
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
	}

	/// <summary>Reads rows and members of the lists that editors, grids and trees are bound to.</summary>
	internal static class ListHelper
	{
		internal static IList GetList(object dataSource)
		{
			if (dataSource == null)
			{
				return new object[0];
			}
			IListSource listSource = dataSource as IListSource;
			if (listSource != null)
			{
				return listSource.GetList();
			}
			IList list = dataSource as IList;
			if (list != null)
			{
				return list;
			}
			IEnumerable enumerable = dataSource as IEnumerable;
			if (enumerable != null)
			{
				ArrayList items = new ArrayList();
				foreach (object item in enumerable)
				{
					items.Add(item);
				}
				return items;
			}
			return new object[] { dataSource };
		}

		internal static object GetMemberValue(object row, string member)
		{
			if (row == null)
			{
				return null;
			}
			if (string.IsNullOrEmpty(member))
			{
				return row;
			}
			PropertyDescriptor property = TypeDescriptor.GetProperties(row).Find(member, true);
			return property != null ? property.GetValue(row) : null;
		}
	}
}
