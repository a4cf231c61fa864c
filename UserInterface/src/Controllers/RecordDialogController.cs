using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Binds the controls of a record dialog to the columns of the business objects it shows, and
	/// pushes the user's edits through the objects' rules (read-only, PreProcessDataColumnEvent,
	/// unique columns). OK keeps the edits; Cancel or closing the dialog takes them back.
	/// </summary>
	public partial class RecordDialogController
	{
		public delegate BusinessObject NewBusinessObjectRequestHandler(RecordDialogController controller);

		protected readonly Job mJob;
		/// <summary>The jobs the dialog's edits go to: its job.</summary>
		protected readonly Job[] mJobArray;
		private readonly Control mParent;
		private readonly BusinessObjectFactory mFactory;
		private readonly Type mDialogType;
		private readonly List<ControlPropertyBinding> mBindings = new List<ControlPropertyBinding>();
		private readonly UndoController mUndoController = new UndoController();
		private ArrayList mBusinessObjects = new ArrayList();
		private ArrayList mNavigationList;
		private bool mIsRecordDirty;
		private bool mIsInitialized;

		public RecordDialogController(Job job, Control parent, BusinessObjectFactory factory, Type dialogType)
		{
			mJob = job;
			mJobArray = new Job[] { job };
			mParent = parent;
			mFactory = factory;
			mDialogType = dialogType;
			RecordForm form = parent as RecordForm;
			if (form != null)
			{
				form.Attach(this);
			}
			if (parent != null)
			{
				parent.VisibleChanged += (s, e) => OnParentFormIsVisibleInternal();
				HookInput(parent);
				TrackDialog(parent);
			}
			if (parent is Form)
			{
				((Form)parent).FormClosing += (s, e) => FormAboutToClose?.Invoke(this, EventArgs.Empty);
			}
			if (factory != null && parent != null)
			{
				BusinessObjectsDeletedEventHandler deletedHandler = HandleBusinessObjectsDeleted;
				factory.BusinessObjectsDeleted += deletedHandler;
				parent.Disposed += (s, e) => factory.BusinessObjectsDeleted -= deletedHandler;
				BusinessObjectFactory.BusinessObjectsUpdatedEventHandler updatedHandler = HandleBusinessObjectsUpdated;
				factory.BusinessObjectsUpdated += updatedHandler;
				parent.Disposed += (s, e) => factory.BusinessObjectsUpdated -= updatedHandler;
			}
		}

		/// <summary>
		/// The controls of the columns that changed in the dialog's objects (by the objects' own rules or
		/// other work) show the new values; a text the user is changing stays.
		/// </summary>
		private void HandleBusinessObjectsUpdated(BusinessObjectsUpdatedEventArgs e)
		{
			if (e.Job != mJob)
			{
				return;
			}
			if (GuiThreadInvoker.InvokeRequired)
			{
				GuiThreadInvoker.BeginInvoke(new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler(HandleBusinessObjectsUpdated), e);
				return;
			}
			HashSet<string> columnNames = new HashSet<string>(e.UpdatedArgsList.Where(a => mBusinessObjects.Contains(a.UpdatedObject)).SelectMany(a => a.ColumnNames));
			foreach (ControlPropertyBinding binding in mBindings.Where(b => columnNames.Contains(b.ColumnName) && !b.Control.IsDisposed))
			{
				binding.UpdateControl(false);
			}
		}

		/// <summary>The dialog lets go of its objects that were deleted (HandleBusinessObjectRemoved for each).</summary>
		private void HandleBusinessObjectsDeleted(BusinessObjectsDeletedEventArgs e)
		{
			if (e.Job != mJob)
			{
				return;
			}
			if (GuiThreadInvoker.InvokeRequired)
			{
				GuiThreadInvoker.BeginInvoke(new BusinessObjectsDeletedEventHandler(HandleBusinessObjectsDeleted), e);
				return;
			}
			foreach (BusinessObject bo in e.BusinessObjects.OfType<BusinessObject>().Where(bo => mBusinessObjects.Contains(bo)))
			{
				mBusinessObjects.Remove(bo);
				HandleBusinessObjectRemoved(bo);
			}
		}

		/// <summary>Asked for the object that the dialog's New command makes; by default the factory makes one.</summary>
		public event NewBusinessObjectRequestHandler NewBusinessObjectRequest;

		public Job Job
		{
			get { return mJob; }
		}

		public BusinessObjectFactory Factory
		{
			get { return mFactory; }
		}

		public UndoController UndoController
		{
			get { return mUndoController; }
		}

		/// <summary>True once an edit was made through the dialog.</summary>
		public bool IsRecordDirty
		{
			get { return mIsRecordDirty || IsRecordDirtyForHandlers(); }
		}

		internal Control Parent
		{
			get { return mParent; }
		}

		/// <summary>The objects the dialog edits (several are edited together).</summary>
		public ArrayList GetBusinessObjects()
		{
			return new ArrayList(mBusinessObjects);
		}

		/// <summary>Shows the objects: the dialog is initialised for them and its controls show their values.</summary>
		public void SetBusinessObjects(ArrayList businessObjects)
		{
			SetBusinessObjects(businessObjects, true, true);
		}

		/// <summary>
		/// Shows the objects; BusinessObjectsSet is raised only when asked, and the controls show the
		/// values only when asked (a caller that binds more controls first updates them itself).
		/// </summary>
		public void SetBusinessObjects(ArrayList businessObjects, bool raiseBusinessObjectsSet, bool updateControls)
		{
			mBusinessObjects = new ArrayList(businessObjects ?? new ArrayList());
			if (!mIsInitialized)
			{
				mIsInitialized = true;
				Init();
			}
			IRecordDialog dialog = mParent as IRecordDialog;
			if (dialog != null)
			{
				dialog.Init(this);
			}
			if (updateControls)
			{
				UpdateControls();
			}
			HandleBusinessObjectsSet();
			if (raiseBusinessObjectsSet)
			{
				BusinessObjectsSet?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>Raised each time the dialog was given its objects.</summary>
		public event EventHandler BusinessObjectsSet;

		/// <summary>Raised when the dialog's window is about to close.</summary>
		public event EventHandler FormAboutToClose;

		/// <summary>Raised when the edits were kept (OK).</summary>
		public event EventHandler Committed;

		/// <summary>True while the controls are being filled with the objects' values.</summary>
		public bool IsUpdatingControls { get; private set; }

		/// <summary>The jobs the dialog's edits go to: its job.</summary>
		public Job[] JobArray
		{
			get { return new Job[] { mJob }; }
		}

		/// <summary>True when the dialog's objects do not all hold the same value in the column.</summary>
		public bool HaveDifferentValues(string columnName)
		{
			return mBusinessObjects.Cast<BusinessObject>().Select(bo => bo.GetColumnValue(columnName)).Distinct().Count() > 1;
		}

		/// <summary>Binds the controller's own controls; runs before the objects are first shown.</summary>
		protected virtual void Init()
		{
		}

		/// <summary>Runs each time the dialog was given its objects.</summary>
		protected virtual void HandleBusinessObjectsSet()
		{
		}

		/// <summary>Runs when one of the dialog's objects went away (deleted).</summary>
		protected virtual void HandleBusinessObjectRemoved(BusinessObject businessObject)
		{
		}

		/// <summary>Runs when one of the dialog's objects changed.</summary>
		protected virtual void HandleBusinessObjectChanged(object sender, BusinessObject businessObject)
		{
		}

		/// <summary>Runs when a bound control's value changed.</summary>
		protected virtual void HandleValueChanged(object sender, EventArgs e)
		{
		}

		/// <summary>A control asks which column its input goes to.</summary>
		protected virtual void HandleInputControlInfoRequested(InputControlEventArgs e)
		{
		}

		/// <summary>The input state of a control changed.</summary>
		protected virtual void HandleInputStatusChanged(InputStatusEventArgs e)
		{
		}

		/// <summary>Runs when the dialog's window is shown or hidden.</summary>
		protected virtual void OnParentFormIsVisibleInternal()
		{
		}

		/// <summary>Lets go of the controller's handlers when its window closes.</summary>
		public virtual void HDDispose()
		{
			IsHDDisposed = true;
		}

		/// <summary>True once the controller let go of its handlers (HDDispose).</summary>
		protected bool IsHDDisposed { get; private set; }

		internal void OnBoundValueChanged(object sender, EventArgs e)
		{
			HandleValueChanged(sender, e);
		}

		/// <summary>The bindings of the other radio buttons of the control's group (its parent).</summary>
		internal List<ControlPropertyBinding> GetRadioButtonBindingsBeside(Control control)
		{
			return mBindings.Where(b => b.Control is RadioButton && b.Control != control && b.Control.Parent == control.Parent).ToList();
		}

		/// <summary>The objects Previous and Next step through (a register's rows).</summary>
		public ArrayList NavigationList
		{
			get { return mNavigationList; }
			set { mNavigationList = value; }
		}

		public ControlPropertyBinding BindControlToProperty(Control control, string columnName)
		{
			return BindControlToProperty(control, columnName, null);
		}

		/// <summary>
		/// The control shows and edits the column; the label (when given) takes the column's caption
		/// when it has no text, and is enabled with the control.
		/// </summary>
		public ControlPropertyBinding BindControlToProperty(Control control, string columnName, Label label)
		{
			ColumnInfo info = mFactory.GetColumnInfo(columnName);
			if (info == null)
			{
				throw new ArgumentException(String.Format(UIContent.UnknownColumn, columnName, mFactory.TableName));
			}
			ControlPropertyBinding binding = ControlPropertyBinding.Create(this, control, info, label);
			mBindings.Add(binding);
			binding.UpdateControl(true);
			return binding;
		}

		public void UpdateControls()
		{
			IsUpdatingControls = true;
			foreach (ControlPropertyBinding binding in mBindings)
			{
				binding.UpdateControl(true);
			}
			IsUpdatingControls = false;
			ControlsUpdated?.Invoke(this, EventArgs.Empty);
		}

		public void SetRecordDirty()
		{
			mIsRecordDirty = true;
		}

		/// <summary>
		/// Pushes every control's changed value into the objects; false when one was refused.
		/// </summary>
		public bool ValidateControls()
		{
			bool isValid = true;
			foreach (ControlPropertyBinding binding in mBindings)
			{
				isValid &= binding.CommitControlValue();
			}
			return isValid;
		}

		/// <summary>
		/// Sets the column of every shown object to the value. Refused (false, with the reason shown)
		/// when an object's rules or a unique column say no; objects that hold the column read-only
		/// are left alone.
		/// </summary>
		internal bool CommitValue(ColumnInfo info, object value)
		{
			string columnName = info.mColumnName;
			foreach (BusinessObject bo in mBusinessObjects)
			{
				if (bo.IsColumnReadOnly(columnName, InputSource.User))
				{
					continue;
				}
				object proposedValue = value;
				ValidationResult validationResult = new ValidationResult();
				if (!bo.PreProcessDataColumnEvent(columnName, InputSource.User, ref proposedValue, ref validationResult))
				{
					if (validationResult != null && validationResult.ErrorText != null)
					{
						ErrorHandler.Instance.ShowError(UIContent.CommonValidation, validationResult.ErrorText, null);
					}
					return false;
				}
				if (info.IsUnique && proposedValue != null)
				{
					string violation = bo.GetUniqueConstraintViolatedText(columnName, proposedValue);
					if (violation != null)
					{
						ErrorHandler.Instance.ShowError(UIContent.CommonValidation, violation, null);
						return false;
					}
				}
				object oldValue = bo.GetPropertyValue(info);
				if (Equals(oldValue, proposedValue))
				{
					// The control shows the value the object holds (e.g. a number box that wrote out an empty 0).
					continue;
				}
				bo.SetColumnValue(columnName, proposedValue, -1, true, false);
				mUndoController.RecordColumnChange(bo, columnName, oldValue);
				SetRecordDirty();
			}
			foreach (ControlPropertyBinding binding in mBindings)
			{
				binding.UpdateControl(false);
			}
			return true;
		}

		/// <summary>
		/// Makes a new object (through NewBusinessObjectRequest, or the factory) and shows it.
		/// </summary>
		public virtual BusinessObject CreateNewBusinessObject()
		{
			BusinessObject created;
			try
			{
				if (NewBusinessObjectRequest != null)
				{
					created = NewBusinessObjectRequest(this);
				}
				else
				{
					List<BusinessObject> list = mFactory.InsertNewObjects(mJob, null, null, null, false);
					created = (list == null ? null : list.FirstOrDefault());
				}
			}
			catch (DataAccess.DataAccessException exception)
			{
				// The factory refuses the new object (e.g. one with the same key exists).
				ErrorHandler.Instance.ShowError(exception.Message);
				return null;
			}
			if (created != null)
			{
				mUndoController.RecordCreated(created);
				SetRecordDirty();
				if (mNavigationList != null)
				{
					mNavigationList.Add(created);
				}
				SetBusinessObjects(new ArrayList { created });
			}
			return created;
		}

		/// <summary>
		/// Shows the object before (-1) or after (+1) the shown one in the navigation list, once the
		/// shown values are accepted; false when there is none or a value was refused.
		/// </summary>
		public bool Navigate(int offset)
		{
			if (mNavigationList == null || mBusinessObjects.Count != 1 || !ValidateControls())
			{
				return false;
			}
			int index = mNavigationList.IndexOf(mBusinessObjects[0]) + offset;
			if (index < 0 || index >= mNavigationList.Count)
			{
				return false;
			}
			IsHandlingNavigation = true;
			try
			{
				SetBusinessObjects(new ArrayList { mNavigationList[index] });
			}
			finally
			{
				IsHandlingNavigation = false;
			}
			return true;
		}

		/// <summary>Keeps the edits (OK).</summary>
		public void Commit()
		{
			mUndoController.Clear();
			Committed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Takes the edits back (Cancel).</summary>
		public void Cancel()
		{
			mUndoController.UndoAll();
			UpdateControls();
		}
	}

	/// <summary>
	/// One control bound to one column: a TextBox, CheckBox or LookUpEditEx.
	/// </summary>
	public partial class ControlPropertyBinding
	{
		private readonly RecordDialogController mController;
		private readonly Control mControl;
		private readonly ColumnInfo mInfo;
		private readonly Label mLabel;
		private string mShownText;
		private bool mUpdating;

		/// <summary>The binding for the kind of control (look-up, combo box, check box or other).</summary>
		internal static ControlPropertyBinding Create(RecordDialogController controller, Control control, ColumnInfo info, Label label)
		{
			if (control is DevExpress.XtraEditors.LookUpEdit)
			{
				return new LookUpEditPropertyBinding(controller, control, info, label);
			}
			if (control is DevExpress.XtraEditors.ComboBoxEdit)
			{
				return new ComboBoxEditPropertyBinding(controller, control, info, label);
			}
			if (control is CheckBox)
			{
				return new CheckBoxPropertyBinding(controller, control, info, label);
			}
			return new ControlPropertyBinding(controller, control, info, label);
		}

		internal ControlPropertyBinding(RecordDialogController controller, Control control, ColumnInfo info, Label label)
		{
			mController = controller;
			mControl = control;
			mInfo = info;
			mLabel = label;
			if (label != null && String.IsNullOrEmpty(label.Text))
			{
				label.Text = info.mCaption;
			}

			if (control is CheckBox)
			{
				((CheckBox)control).CheckedChanged += HandleValueChanged;
			}
			else if (control is RadioButton)
			{
				((RadioButton)control).CheckedChanged += HandleValueChanged;
			}
			else if (control is LookUpEditEx)
			{
				((LookUpEditEx)control).Properties.DisplayMember = "Text";
				((LookUpEditEx)control).Properties.ValueMember = "Value";
				((LookUpEditEx)control).EditValueChanged += HandleValueChanged;
			}
			else
			{
				control.Validating += HandleValidating;
			}
		}

		public Control Control
		{
			get { return mControl; }
		}

		public string ColumnName
		{
			get { return mInfo.mColumnName; }
		}

		/// <summary>
		/// Shows the objects' value: blank (or an unset check box) when they differ. Without force,
		/// a text the user changed and has not yet pushed stays.
		/// </summary>
		public void UpdateControl(bool force)
		{
			if (!force && !(mControl is CheckBox) && !(mControl is RadioButton) && !(mControl is LookUpEditEx) && mControl.Text != mShownText)
			{
				return;
			}
			ArrayList objects = mController.GetBusinessObjects();
			List<object> values = objects.Cast<BusinessObject>().Select(bo => GetValue(bo)).Distinct().ToList();
			object value = (values.Count == 1 ? values[0] : null);
			bool isReadOnly = IsPermanentlyReadOnly || mIsReadOnly || mIsDisabled || objects.Count == 0 || objects.Cast<BusinessObject>().All(bo => bo.IsColumnReadOnly(mInfo.mColumnName, InputSource.User));

			mUpdating = true;
			try
			{
				if (mControl is CheckBox)
				{
					CheckBox check = (CheckBox)mControl;
					check.ThreeState = values.Count > 1;
					check.CheckState = (values.Count > 1 ? CheckState.Indeterminate : (value is bool && (bool)value ? CheckState.Checked : CheckState.Unchecked));
					check.Enabled = !isReadOnly;
				}
				else if (mControl is RadioButton)
				{
					((RadioButton)mControl).Checked = (values.Count == 1 && value is bool && (bool)value);
					mControl.Enabled = !isReadOnly;
				}
				else if (mControl is LookUpEditEx)
				{
					LookUpEditEx lookUp = (LookUpEditEx)mControl;
					lookUp.Properties.DataSource = GetLookUpRows();
					lookUp.EditValue = value;
					lookUp.Enabled = !isReadOnly;
				}
				else
				{
					mShownText = FormatValue(value);
					mControl.Text = mShownText;
					if (mControl is TextBoxBase)
					{
						((TextBoxBase)mControl).ReadOnly = isReadOnly;
					}
					else
					{
						mControl.Enabled = !isReadOnly;
					}
				}
				if (mLabel != null)
				{
					mLabel.Enabled = !isReadOnly;
				}
			}
			finally
			{
				mUpdating = false;
			}
		}

		/// <summary>
		/// Pushes a changed text into the objects; a refused or unreadable value puts the objects'
		/// value back. False when refused.
		/// </summary>
		public bool CommitControlValue()
		{
			if (mControl is CheckBox || mControl is RadioButton || mControl is LookUpEditEx || mControl.Text == mShownText)
			{
				return true;
			}
			object value;
			if (!TryParse(mControl.Text, out value))
			{
				ErrorHandler.Instance.ShowError(UIContent.CommonValidation, String.Format(UIContent.InvalidColumnValue, mControl.Text, mInfo.mCaption), null);
				UpdateControl(true);
				return false;
			}
			bool isCommitted = mController.CommitValue(mInfo, value);
			if (!isCommitted)
			{
				UpdateControl(true);
			}
			return isCommitted;
		}

		private void HandleValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			CommitControlValue();
		}

		private void HandleValueChanged(object sender, EventArgs e)
		{
			if (mUpdating)
			{
				return;
			}
			RadioButton radioButton = mControl as RadioButton;
			if (radioButton != null && !radioButton.Checked && mController.GetRadioButtonBindingsBeside(mControl).Any(b => ((RadioButton)b.Control).Checked))
			{
				// Cleared once the radio button checked in its place is committed; shown again if that is refused.
				return;
			}
			object value = (mControl is CheckBox ? (object)((CheckBox)mControl).Checked : radioButton != null ? (object)radioButton.Checked : ((LookUpEditEx)mControl).EditValue);
			bool isCommitted = mController.CommitValue(mInfo, value);
			if (!isCommitted)
			{
				UpdateControl(true);
			}
			if (radioButton != null && true.Equals(value))
			{
				foreach (ControlPropertyBinding other in mController.GetRadioButtonBindingsBeside(mControl))
				{
					if (!isCommitted || !mController.CommitValue(other.mInfo, false))
					{
						other.UpdateControl(true);
					}
				}
			}
			mController.OnBoundValueChanged(mControl, e);
		}

		private object GetValue(BusinessObject bo)
		{
			object value = bo.GetDisplayColumnValue(mInfo.mColumnName);
			if (value is IViewDependentValue)
			{
				value = ((IViewDependentValue)value).DisplayValue;
			}
			if (value is Guid && (Guid)value == Guid.Empty)
			{
				value = null;
			}
			return value;
		}

		private string FormatValue(object value)
		{
			if (value == null || (value is DateTime && (DateTime)value == DateTime.MinValue))
			{
				return String.Empty;
			}
			if (value is double)
			{
				RecordForm form = mController.Parent as RecordForm;
				string format = (form == null ? null : form.DecimalPrecisionController.GetFormatString(mControl));
				return ((double)value).ToString(format ?? "G", CultureInfo.CurrentCulture);
			}
			return Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		private bool TryParse(string text, out object value)
		{
			value = null;
			Type type = mInfo.mDotNetType;
			if (String.IsNullOrEmpty(text))
			{
				if (type == typeof(double))
				{
					value = 0.0;
				}
				else if (type == typeof(int))
				{
					value = 0;
				}
				else if (type == typeof(string))
				{
					// A text column holds "" when empty, as a new object's does.
					value = String.Empty;
				}
				return true;
			}
			if (type == typeof(double))
			{
				double number;
				bool parsed = Double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number);
				value = number;
				return parsed;
			}
			if (type == typeof(int))
			{
				int number;
				bool parsed = Int32.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number);
				value = number;
				return parsed;
			}
			if (type == typeof(DateTime))
			{
				DateTime date;
				bool parsed = DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
				value = date;
				return parsed;
			}
			value = text;
			return true;
		}

		/// <summary>The objects of the referenced factory in the job, by their text.</summary>
		private IList GetLookUpRows()
		{
			BusinessObjectFactory factory = mInfo.ReferencedFactory;
			Job job = LookUpJob;
			if (factory == null || job == null || mIsDisabled)
			{
				return new LookUpRow[0];
			}
			List<LookUpRow> rows = factory.GetBusinessObjects(job).Cast<BusinessObject>().Where(IsOffered)
				.Select(bo => new LookUpRow(bo.UID, bo.ToString()))
				.OrderBy(r => r.Text, StringComparer.CurrentCulture)
				.ToList();
			if (IsNullAllowed)
			{
				rows.Insert(0, new LookUpRow(Guid.Empty, String.Empty));
			}
			return rows;
		}

		private class LookUpRow
		{
			public LookUpRow(Guid value, string text)
			{
				Value = value;
				Text = text;
			}

			public Guid Value { get; private set; }
			public string Text { get; private set; }
		}
	}

	/// <summary>The binding of a look-up editor.</summary>
	public partial class LookUpEditPropertyBinding : ControlPropertyBinding
	{
		internal LookUpEditPropertyBinding(RecordDialogController controller, Control control, ColumnInfo info, Label label)
			: base(controller, control, info, label)
		{
		}

		/// <summary>
		/// The controller of the editor's list (filters, whether it offers New): the dialog
		/// controller's (GetLookUpController), made on first ask.
		/// </summary>
		public BusinessObjectLookUpController LookUpController
		{
			get { return GetLookUpController(); }
		}
	}

	/// <summary>The binding of a combo box editor.</summary>
	public partial class ComboBoxEditPropertyBinding : ControlPropertyBinding
	{
		internal ComboBoxEditPropertyBinding(RecordDialogController controller, Control control, ColumnInfo info, Label label)
			: base(controller, control, info, label)
		{
			RefreshChoices();
		}
	}

	/// <summary>The binding of a check box.</summary>
	public class CheckBoxPropertyBinding : ControlPropertyBinding
	{
		internal CheckBoxPropertyBinding(RecordDialogController controller, Control control, ColumnInfo info, Label label)
			: base(controller, control, info, label)
		{
		}
	}
}
