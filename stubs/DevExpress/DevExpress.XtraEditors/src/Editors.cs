// Stand-in for DevExpress.XtraEditors (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public enum ImageLocation
	{
		Default,
		MiddleLeft
	}

	/// <summary>An editor of one value (EditValue) drawn with plain WinForms controls.</summary>
	public abstract class BaseEdit : Control
	{
		private object mEditValue;
		private readonly RepositoryItem mProperties;

		protected BaseEdit()
		{
			mProperties = CreateRepositoryItem();
			mProperties.PropertiesChanged += (s, e) => OnPropertiesChanged();
			Size = new Size(150, 21);
		}

		protected abstract RepositoryItem CreateRepositoryItem();

		protected RepositoryItem PropertiesCore
		{
			get { return mProperties; }
		}

		public event EventHandler EditValueChanged;
		public event CustomDisplayTextEventHandler CustomDisplayText;

		public virtual object EditValue
		{
			get { return mEditValue; }
			set
			{
				if (object.Equals(mEditValue, value))
				{
					return;
				}
				mEditValue = value;
				UpdateDisplay();
				OnEditValueChanged();
			}
		}

		protected virtual void OnEditValueChanged()
		{
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			mProperties.RaiseEditValueChanged(this);
		}

		protected virtual void OnPropertiesChanged()
		{
			UpdateDisplay();
		}

		/// <summary>The text shown for the edit value, after CustomDisplayText handlers.</summary>
		protected string GetDisplayText()
		{
			CustomDisplayTextEventArgs args = new CustomDisplayTextEventArgs(mEditValue, mProperties.GetDisplayText(mEditValue));
			CustomDisplayText?.Invoke(this, args);
			return args.DisplayText ?? string.Empty;
		}

		protected abstract void UpdateDisplay();
	}

	/// <summary>A text box editing a string value.</summary>
	public class TextEdit : BaseEdit
	{
		protected readonly TextBox mTextBox = new TextBox();
		private bool mUpdating;

		public TextEdit()
		{
			mTextBox.Dock = DockStyle.Fill;
			mTextBox.TextChanged += HandleTextChanged;
			Controls.Add(mTextBox);
			Height = mTextBox.PreferredHeight;
		}

		protected override RepositoryItem CreateRepositoryItem()
		{
			return new RepositoryItemTextEdit();
		}

		public override string Text
		{
			get { return mTextBox.Text; }
			set { EditValue = value; }
		}

		protected virtual void HandleTextChanged(object sender, EventArgs e)
		{
			if (!mUpdating)
			{
				mUpdating = true;
				try
				{
					EditValue = mTextBox.Text;
				}
				finally
				{
					mUpdating = false;
				}
			}
			OnTextChanged(e);
		}

		protected override void UpdateDisplay()
		{
			if (mUpdating)
			{
				return;
			}
			mUpdating = true;
			try
			{
				mTextBox.Text = GetDisplayText();
			}
			finally
			{
				mUpdating = false;
			}
		}
	}

	/// <summary>A text box with buttons at its right; the combo button opens a drop-down.</summary>
	public class ButtonEdit : TextEdit
	{
		private readonly FlowLayoutPanel mButtonPanel = new FlowLayoutPanel();
		private ToolStripDropDown mDropDown;

		public ButtonEdit()
		{
			mButtonPanel.Dock = DockStyle.Right;
			mButtonPanel.AutoSize = true;
			mButtonPanel.WrapContents = false;
			mButtonPanel.Margin = Padding.Empty;
			mButtonPanel.Padding = Padding.Empty;
			Controls.Add(mButtonPanel);
			mButtonPanel.SendToBack();
			mTextBox.BringToFront();
			RebuildButtons();
		}

		protected override RepositoryItem CreateRepositoryItem()
		{
			return new RepositoryItemButtonEdit();
		}

		protected override void OnPropertiesChanged()
		{
			RebuildButtons();
			base.OnPropertiesChanged();
		}

		private void RebuildButtons()
		{
			mButtonPanel.Controls.Clear();
			foreach (EditorButton editorButton in ((RepositoryItemButtonEdit)PropertiesCore).Buttons)
			{
				if (!editorButton.Visible)
				{
					continue;
				}
				Button button = new Button();
				button.Margin = Padding.Empty;
				button.Padding = Padding.Empty;
				button.FlatStyle = FlatStyle.Flat;
				button.Size = new Size(20, Math.Max(20, mTextBox.PreferredHeight));
				button.Image = editorButton.Image;
				if (editorButton.Image == null)
				{
					ButtonPredefines kind = editorButton.Kind;
					button.Paint += (s, e) => PaintGlyph(e.Graphics, ((Control)s).ClientRectangle, kind);
				}
				if (editorButton.Image != null)
				{
					button.Width = editorButton.Image.Width + 8;
				}
				EditorButton pressed = editorButton;
				button.Click += (s, e) => OnButtonPressed(pressed);
				mButtonPanel.Controls.Add(button);
			}
			ExtraButtons(mButtonPanel);
		}

		/// <summary>Draws a down arrow on a combo button and dots on an ellipsis button.</summary>
		private static void PaintGlyph(Graphics graphics, Rectangle bounds, ButtonPredefines kind)
		{
			int x = bounds.Left + bounds.Width / 2;
			int y = bounds.Top + bounds.Height / 2;
			if (kind == ButtonPredefines.Combo)
			{
				graphics.FillPolygon(SystemBrushes.ControlText, new Point[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) });
			}
			else if (kind == ButtonPredefines.Ellipsis)
			{
				for (int i = -1; i <= 1; i++)
				{
					graphics.FillRectangle(SystemBrushes.ControlText, x + i * 4 - 1, y, 2, 2);
				}
			}
		}

		/// <summary>Adds buttons that an editor shows beside the ones in Properties.Buttons.</summary>
		protected virtual void ExtraButtons(FlowLayoutPanel panel)
		{
		}

		/// <summary>Called when a button is pressed; the combo button opens the drop-down.</summary>
		protected virtual void OnButtonPressed(EditorButton button)
		{
			if (button.Kind == ButtonPredefines.Combo)
			{
				ShowPopup();
			}
		}

		/// <summary>The control shown in the drop-down, or null for none.</summary>
		protected virtual Control CreatePopupControl()
		{
			return null;
		}

		protected void ShowPopup()
		{
			Control popupControl = CreatePopupControl();
			if (popupControl == null)
			{
				return;
			}
			ClosePopup();
			mDropDown = new ToolStripDropDown();
			mDropDown.Padding = Padding.Empty;
			ToolStripControlHost host = new ToolStripControlHost(popupControl);
			host.Margin = Padding.Empty;
			host.Padding = Padding.Empty;
			// The control keeps its own font (the drop-down's larger one would not fit the list's rows).
			host.Font = popupControl.Font;
			mDropDown.Items.Add(host);
			mDropDown.Closed += (s, e) => OnPopupClosed();
			mDropDown.Show(this, new Point(0, Height));
		}

		/// <summary>Closes the drop-down if it is open.</summary>
		protected void ClosePopup()
		{
			if (mDropDown != null)
			{
				ToolStripDropDown dropDown = mDropDown;
				mDropDown = null;
				dropDown.Close();
			}
		}

		protected virtual void OnPopupClosed()
		{
		}
	}

	/// <summary>A drop-down list of rows from Properties.DataSource; EditValue is the picked row's ValueMember.</summary>
	public class LookUpEdit : ButtonEdit
	{
		public LookUpEdit()
		{
			mTextBox.ReadOnly = true;
			mTextBox.BackColor = SystemColors.Window;
		}

		protected override RepositoryItem CreateRepositoryItem()
		{
			return new RepositoryItemLookUpEdit();
		}

		public RepositoryItemLookUpEdit Properties
		{
			get { return (RepositoryItemLookUpEdit)PropertiesCore; }
		}

		public event CloseUpEventHandler CloseUp;

		/// <summary>The first button opens the list whatever its kind (e.g. one given a picker image), as a popup editor's action button.</summary>
		protected override void OnButtonPressed(EditorButton button)
		{
			if (button == Properties.Buttons[0])
			{
				ShowPopup();
			}
			else
			{
				base.OnButtonPressed(button);
			}
		}

		protected override Control CreatePopupControl()
		{
			ListBox list = new ListBox();
			list.IntegralHeight = false;
			list.Width = Math.Max(Width, 120);
			IList rows = Properties.GetRows();
			object current = Properties.GetRowByValue(EditValue);
			foreach (object row in rows)
			{
				list.Items.Add(new PopupItem(row, Properties.GetRowText(row)));
				if (row == current)
				{
					list.SelectedIndex = list.Items.Count - 1;
				}
			}
			list.Height = Math.Min(200, Math.Max(1, rows.Count) * list.ItemHeight + 4);
			list.Click += (s, e) => PickFromList(list);
			list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) PickFromList(list); };
			return list;
		}

		private void PickFromList(ListBox list)
		{
			PopupItem item = list.SelectedItem as PopupItem;
			ClosePopup();
			if (item != null)
			{
				object value = Properties.GetRowValue(item.Row);
				CloseUpEventArgs args = new CloseUpEventArgs(value);
				CloseUp?.Invoke(this, args);
				EditValue = args.Value;
			}
		}

		protected override void HandleTextChanged(object sender, EventArgs e)
		{
			OnTextChanged(e);
		}

		internal class PopupItem
		{
			public PopupItem(object row, string text)
			{
				Row = row;
				Text = text;
			}

			public object Row;
			public string Text;

			public override string ToString()
			{
				return Text;
			}
		}
	}

	/// <summary>A drop-down list of Properties.Items; EditValue is the picked item.</summary>
	public class ComboBoxEdit : ButtonEdit
	{
		protected override RepositoryItem CreateRepositoryItem()
		{
			return new RepositoryItemComboBox();
		}

		public RepositoryItemComboBox Properties
		{
			get { return (RepositoryItemComboBox)PropertiesCore; }
		}

		public event CloseUpEventHandler CloseUp;
		public event EventHandler SelectedIndexChanged;

		/// <summary>Raised before the drop-down opens (e.g. to fill Properties.Items); Cancel keeps it closed.</summary>
		public event System.ComponentModel.CancelEventHandler QueryPopUp;

		protected override void OnPropertiesChanged()
		{
			mTextBox.ReadOnly = Properties.TextEditStyle == TextEditStyles.HideTextEditor;
			mTextBox.BackColor = SystemColors.Window;
			base.OnPropertiesChanged();
		}

		public int SelectedIndex
		{
			get { return EditValue == null ? -1 : Properties.Items.IndexOf(EditValue); }
			set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
		}

		public object SelectedItem
		{
			get { return SelectedIndex >= 0 ? EditValue : null; }
			set { EditValue = value; }
		}

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();
			SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override Control CreatePopupControl()
		{
			System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
			QueryPopUp?.Invoke(this, args);
			if (args.Cancel || !Properties.RaiseQueryPopUp(this))
			{
				return null;
			}
			ListBox list = new ListBox();
			list.IntegralHeight = false;
			list.Width = Math.Max(Width, 120);
			foreach (object item in Properties.Items)
			{
				list.Items.Add(item);
			}
			list.SelectedIndex = SelectedIndex;
			list.Height = Math.Min(200, Math.Max(1, Properties.Items.Count) * list.ItemHeight + 4);
			list.Click += (s, e) => PickFromList(list);
			list.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) PickFromList(list); };
			return list;
		}

		private void PickFromList(ListBox list)
		{
			object item = list.SelectedItem;
			ClosePopup();
			if (item != null)
			{
				CloseUpEventArgs args = new CloseUpEventArgs(item);
				CloseUp?.Invoke(this, args);
				EditValue = args.Value;
			}
		}
	}

	/// <summary>A date typed or picked from a calendar; EditValue is a DateTime or null.</summary>
	public class DateEdit : ButtonEdit
	{
		public DateEdit()
		{
			mTextBox.Leave += (s, e) => ParseTypedText();
		}

		protected override RepositoryItem CreateRepositoryItem()
		{
			return new RepositoryItemDateEdit();
		}

		public RepositoryItemDateEdit Properties
		{
			get { return (RepositoryItemDateEdit)PropertiesCore; }
		}

		/// <summary>The date, or DateTime.MinValue when there is none.</summary>
		public DateTime DateTime
		{
			get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
			set { EditValue = value; }
		}

		protected override void HandleTextChanged(object sender, EventArgs e)
		{
			OnTextChanged(e);
		}

		private void ParseTypedText()
		{
			DateTime date;
			if (mTextBox.Text.Trim().Length == 0)
			{
				EditValue = null;
			}
			else if (DateTime.TryParse(mTextBox.Text, out date))
			{
				EditValue = date;
			}
			else
			{
				UpdateDisplay();
			}
		}

		protected override void ExtraButtons(FlowLayoutPanel panel)
		{
			if (Properties.ShowClear)
			{
				Button clear = new Button();
				clear.Margin = Padding.Empty;
				clear.Padding = Padding.Empty;
				clear.FlatStyle = FlatStyle.Flat;
				clear.Size = new Size(20, Math.Max(20, mTextBox.PreferredHeight));
				clear.Paint += (s, e) =>
				{
					Rectangle bounds = ((Control)s).ClientRectangle;
					int x = bounds.Width / 2;
					int y = bounds.Height / 2;
					e.Graphics.DrawLine(SystemPens.ControlText, x - 3, y - 3, x + 3, y + 3);
					e.Graphics.DrawLine(SystemPens.ControlText, x - 3, y + 3, x + 3, y - 3);
				};
				clear.Click += (s, e) => EditValue = null;
				panel.Controls.Add(clear);
			}
		}

		protected override Control CreatePopupControl()
		{
			MonthCalendar calendar = new MonthCalendar();
			calendar.MaxSelectionCount = 1;
			calendar.ShowToday = Properties.ShowToday;
			if (EditValue is DateTime)
			{
				calendar.SetDate((DateTime)EditValue);
			}
			calendar.DateSelected += (s, e) =>
			{
				ClosePopup();
				EditValue = e.Start.Date;
			};
			return calendar;
		}
	}

	/// <summary>A check box; EditValue is its bool state.</summary>
	public class CheckEdit : BaseEdit
	{
		private readonly CheckBox mCheckBox = new CheckBox();

		public CheckEdit()
		{
			mCheckBox.Dock = DockStyle.Fill;
			mCheckBox.CheckedChanged += (s, e) =>
			{
				if (Checked != mCheckBox.Checked)
				{
					EditValue = mCheckBox.Checked;
				}
			};
			Controls.Add(mCheckBox);
			base.EditValue = false;
		}

		protected override RepositoryItem CreateRepositoryItem()
		{
			return new RepositoryItemCheckEdit();
		}

		public event EventHandler CheckedChanged;

		public bool Checked
		{
			get { return EditValue is bool && (bool)EditValue; }
			set { EditValue = value; }
		}

		public override string Text
		{
			get { return mCheckBox.Text; }
			set { mCheckBox.Text = value; }
		}

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();
			CheckedChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override void UpdateDisplay()
		{
			mCheckBox.Checked = Checked;
		}
	}
}
